using UnityEngine;

///<summary>
///The truck's crane: each frame the joint at each index turns about its x axis by the offset of
///its ManipulatorScrollbar from the centre times speed; ReleaseUp puts the joints back at rest.
///</summary>
public class Manipulator : MonoBehaviour {

	public Transform[] joints;
	public ManipulatorScrollbar[] scrollbars;
	///<summary>
	///Degrees a second at a scrollbar's end.
	///</summary>
	public float speed = 120f;
	Quaternion[] restRotations;

	void Awake(){
		restRotations = new Quaternion[joints.Length];
		for(int i = 0; i < joints.Length; i++)
			restRotations[i] = joints[i].localRotation;
	}

	void Update(){
		for(int i = 0; i < joints.Length; i++){
			Vector3 angles = joints[i].localRotation.eulerAngles;
			angles.x += (scrollbars[i].value - 0.5f) * speed * Time.deltaTime;
			joints[i].localRotation = Quaternion.Euler(angles);
		}
	}

	public void ReleaseUp(){
		for(int i = 0; i < joints.Length; i++)
			joints[i].localRotation = restRotations[i];
	}
}
