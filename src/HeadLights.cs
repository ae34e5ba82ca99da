using UnityEngine;

///<summary>
///The car's headlights: ChangeLight switches all its lights on or off together.
///</summary>
public class HeadLights : MonoBehaviour {

	public GameObject[] lights;
	public bool lightsOn;

	public void ChangeLight(){
		lightsOn = !lightsOn;
		foreach(GameObject l in lights)
			l.SetActive(lightsOn);
	}
}
