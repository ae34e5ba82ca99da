/*
 * Runs the upgrade panel for the current car. On enable it reads that car's engine, brake and tire
 * levels, shows each next level with its price, and hides a row's button at the top level. The
 * upgrade methods charge the next price when the player can afford it, then refresh all three
 * rows.
 */
using Assets.Source.DataControl.GameData;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeMaster : MonoBehaviour
{
    /// <summary>
    /// Price to reach each level, indexed by level; four entries give levels 0 to 3.
    /// </summary>
    public int[] prices = { 0, 200, 400, 800 };

    [Header("Buttons")]
    public Button engineBtn;
    public Text enginePriceText;
    public Text engineLevelText;

    public Button brakesBtn;
    public Text brakesPriceText;
    public Text brakesLevelText;

    public Button tiresBtn;
    public Text tiresPriceText;
    public Text tiresLevelText;

    DataContainer.UpgradesData ud;

    void OnEnable()
    {
        // Read again each time the panel is enabled, so the rows follow whichever car is current.
        ud = DataContainer.instance.upgradesData[DataContainer.instance.currentCar];

        UpdateAll();
    }

    void UpdateAll()
    {
        UpdateButton(engineLevelText, ud.engine, engineBtn, enginePriceText);
        UpdateButton(brakesLevelText, ud.brakes, brakesBtn, brakesPriceText);
        UpdateButton(tiresLevelText, ud.tires, tiresBtn, tiresPriceText);
    }

    void UpdateButton(Text lvlText, int level, Button button, Text priceText)
    {
        // Example: level 1 shows LEVEL 2 at 400, enabled only with at least 400 cash; level 3
        // reaches the end of prices, so it shows LEVEL 3 and hides the button.
        if (level + 1 >= prices.Length)
        {
            lvlText.text = "LEVEL " + level;
            button.gameObject.SetActive(false);
        }
        else
        {
            lvlText.text = "LEVEL " + (level + 1);
            button.gameObject.SetActive(true);
            priceText.text = prices[level + 1].ToString();
            if (DataContainer.instance.userCash >= prices[level + 1]) button.interactable = true;
            else button.interactable = false;
        }
    }

    public void UpgradeEngine()
    {
        if (DataContainer.instance.userCash >= prices[ud.engine + 1])
        {
            DataContainer.instance.userCash -= prices[ud.engine + 1];
            ud.engine++;
        }
        UpdateAll();
    }

    public void UpgradeBrakes()
    {
        if (DataContainer.instance.userCash >= prices[ud.brakes + 1])
        {
            DataContainer.instance.userCash -= prices[ud.brakes + 1];
            ud.brakes++;
        }
        UpdateAll();
    }

    public void UpgradeTires()
    {
        if (DataContainer.instance.userCash >= prices[ud.tires + 1])
        {
            DataContainer.instance.userCash -= prices[ud.tires + 1];
            ud.tires++;
        }
        UpdateAll();
    }
}
