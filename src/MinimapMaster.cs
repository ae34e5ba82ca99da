using UnityEngine;
using Assets.Source.Masters;

///<summary>
///This class controls minimap focusing player cars.
///</summary>
public class MinimapMaster : MonoBehaviour {

	///<summary>
	///Transform of the point what players are.
	///</summary>
	public Transform carPoint;

	void Update () {
		// Outside Play the point stays where it last was, and playerCarGO is not read.
		if(GameMaster.instance.gameState != GameMaster.GameState.Play)
			return;

		Vector3 pos = GameMaster.instance.playerCarGO.transform.position;

		// Keeps the point 10 units above the car; a car at y 2 puts it at y 12.
		carPoint.position = new Vector3(pos.x, pos.y + 10f, pos.z);
	}
}
