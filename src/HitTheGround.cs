using UnityEngine;
using Assets.Source.Masters;
using Assets.Source.Libraries.Messenging;

///<summary>
///This class is used to hit the grounds.
///</summary>
public class HitTheGround : MonoBehaviour {
	///<summary>
	///Rigidbody component.
	///</summary>
	public Rigidbody rigid;
	///<summary>
	///Downforce of the vehicle.
	///</summary>
	public float downForce;
	///<summary>
	///Flag to control if it touches the terrain.
	///</summary>
	bool hitGround;
	///<summary>
	///Explosion particle.
	///</summary>
	public ParticleSystem explosion;
	///<summary>
	///Audio source what plays explosion sound.
	///</summary>
	public AudioSource audioSource;
	///<summary>
	///Distance to trigger crash.
	///</summary>
	public float distanceForCrash = 3f;
	///<summary>
	///Velocity threshold of the car for crashing.
	///</summary>
	public float crashSpeed = 9f;
	

	///<summary>
	///Init data.
	///</summary>
	void Start () {
		hitGround = false;
		rigid = GetComponent<Rigidbody>();
		Messenger.AddListener("RESTART_CLICKED", RestartClicked);
	}
	
	///<summary>
	///Called when the object destroys.
	///</summary>
	void OnDestroy(){
		hitGround = false;
		Messenger.RemoveListener("RESTART_CLICKED", RestartClicked);
	}
	
	///<summary>
	///Called when the object disable.
	///</summary>
	void OnDisable () {
		explosion.Stop();
	}
	
	///<summary>
	///Runs every frame and checks if the car falls hard onto the terrain.
	///</summary>
	void Update () {
		
		// After a crash the check is skipped until restart clears the flag, so the explosion and
		// coroutine fire once per crash.
		if(hitGround)
			return;
		RaycastHit hit;
		// Only terrain within distanceForCrash below the car counts; falling onto objects with
		// other tags never crashes.
		if(Physics.Raycast(transform.position, Vector3.down, out hit, distanceForCrash) && hit.collider.CompareTag("Terrain")) {
			
			// Falling gives negative y velocity, so with crashSpeed 9 a speed of -10 crashes and
			// -8 does not.
			if(rigid.velocity.y < -crashSpeed){
				hitGround = true;
				Debug.Log("Hit the ground");
				Explode();
				// The coroutine is started by name, so this string must match a coroutine on
				// GameMaster.
				GameMaster.instance.StartCoroutine("ExplodeCar");
			}
		}
		
		Debug.DrawRay (transform.position, Vector3.down, Color.red);
		downForce = rigid.velocity.y;
	}
	
	///<summary>
	///Reports each collision of the car body to GameMaster, which counts the crash.
	///</summary>
	void OnCollisionEnter(Collision collision){
		GameMaster.instance.AddCrash();
	}

	///<summary>
	///Called when clicked the restart button.
	///</summary>
	void RestartClicked(){
		hitGround = false;
	}
	
	///<summary>
	///Called when the vehicle hits grounds heavily.
	///</summary>
	void Explode(){
		
		audioSource.volume = 1f;
		audioSource.loop = false;
		audioSource.Play();
		
		explosion.Play();
	}
}
