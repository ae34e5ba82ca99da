using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using Assets.Source.Libraries.Messenging;

///<summary>
///This class is what shows current money of the player.
///</summary>
public class MoneyCounter : MonoBehaviour {

	///<summary>
	///UI Text component for money.
	///</summary>
	public Text moneyText;

	/// <summary>
	/// Starting at -10 makes the first frame write the text unless the stored cash is also -10.
	/// </summary>
	int userCash = -10;
	
	void Update(){

		// The text is rebuilt only when the cash changes, not every frame.
		if(DataContainer.instance.userCash != userCash){
			userCash = DataContainer.instance.userCash;
			moneyText.text = userCash.ToString();
		}
	}
}
