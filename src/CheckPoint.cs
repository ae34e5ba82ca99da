/*
 * Reports this checkpoint to the game master when a Player-tagged collider enters.
 */
using UnityEngine;
using Assets.Source.Masters;

public class CheckPoint : MonoBehaviour
{
	public int ind;

	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="Player")
		GameMaster.instance.NextCheckPoint(this);
	}
}
