/*
 * Shows a level-select button as locked or playable whenever it is enabled, and starts that level
 * in career mode when pressed. The lock state comes from the shared data container unless the
 * button is flagged always open.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using DG.Tweening;

public class LevelButton : MonoBehaviour
{
    /// <summary>
    /// One-based level number, so level 1 maps to settings index 0.
    /// </summary>
    public int levelNum= 1;
    [Header("Spites & Text")]
    public GameObject lockGO;
    public Text lvlText;
    public bool openLevel;

    private DataContainer.LevelSettings ls;
    void OnEnable()
    {
        if (!openLevel)
        {
            // Throws if levelNum is below 1 or past the end of the settings collection.
            ls = DataContainer.instance.levelSettings[levelNum - 1];
            if (ls.state == DataContainer.LevelSettings.LevelState.Block)
            {
                lockGO.SetActive(true);
                lvlText.text = string.Empty;
                GetComponent<Button>().interactable = false;
                GetComponent<ButtonMovement>().pressedOffset = new Vector3(0,0);
            }
            else
            {
                lockGO.SetActive(false);
                lvlText.text = levelNum.ToString();
                GetComponent<Button>().interactable = true;
                GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, -3);
            }
        }
        else
        {
            lockGO.SetActive(false);
            lvlText.text = levelNum.ToString();
            GetComponent<Button>().interactable = true;
            GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, -3);
        }
    }



	public void LoadLevel()
	{
		DataContainer.instance.gameMode = DataContainer.GameModes.CAREERMODE;
		// Both stores get the same zero-based index before the state change.
		DataContainer.instance.currentLevel = levelNum - 1;
		GameMaster.instance.gameLevel = levelNum -1;
		GameMaster.instance.ChangeGameState(GameMaster.GameState.ShowAdStart);
	}
}
