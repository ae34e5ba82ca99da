using UnityEngine;
using Assets.Source.Masters;

///<summary>
///Holds the objects of each level, one entry a level; only those of GameMaster.gameLevel stay on.
///</summary>
public class SetObjActiveOnLevel : MonoBehaviour {

	public GameObject[] levelObjects;

	public void SetActiveAndInactiveObjects(){
		for(int i = 0; i < levelObjects.Length; i++)
			levelObjects[i].SetActive(i == GameMaster.instance.gameLevel);
	}
}
