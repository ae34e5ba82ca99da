using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Masters;

///<summary>
///Tutorial pages shown one at a time; after the last one UIMaster.CloseTutorial moves the game to
///nextState.
///</summary>
public class Tutorial : MonoBehaviour {

	public Text text;
	[HideInInspector]
	public GameMaster.GameState nextState;
	[HideInInspector]
	public string[] tutText = new string[0];
	[HideInInspector]
	public int currentMessage;

	public void UpdateTutorText(string[] messages){
		tutText = messages;
		currentMessage = 0;
		text.text = tutText[0];
	}

	public void NextMessage(){
		currentMessage++;
		text.text = tutText[currentMessage];
	}
}
