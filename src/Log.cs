using UnityEngine;

///<summary>
///Sets a low sleep threshold on the attached rigidbody.
///</summary>
public class Log : MonoBehaviour {

	Rigidbody rigid;
	
	void Start () {
		rigid = GetComponent<Rigidbody>();
		// The body sleeps once its mass-normalized kinetic energy drops below 0.1, so it settles
		// and stops simulating.
		rigid.sleepThreshold = 0.1f;
	}

	void Update () {
	}
}
