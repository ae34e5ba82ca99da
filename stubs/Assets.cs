// Stand-ins for the outside assets the game calls: the AdMob plug-in, the RCC car controller, the GMHZ ad prompt, the rate-us prompt and DOTween's namespace. Plain: no ad network, no vehicle physics.
using System;
using UnityEngine;

public class AdMobPlugin : MonoBehaviour
{
	public enum AdSize { BANNER, SMART_BANNER }
	public static event Action InterstitialLoaded;

	public void CreateBanner(string adUnitId, AdSize size, bool isTop, string interstitialId, bool isTest) =>
		Debug.Log("AdMob: banner requested (" + size + (isTest ? ", test" : "") + ")");

	// A test interstitial loads at once.
	public void RequestInterstitial() => InterstitialLoaded?.Invoke();
	public void ShowInterstitial() => Debug.Log("AdMob: interstitial shown");
}

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool engineRunning, canControl = true, changingGear, automaticGear = true, reverseGear;
	public bool diffLock, steeringWheelControl, useAccelerometerForSteer;
	public int currentGear;
	public float steerInput, engineTorque = 3000, brake = 5000, maxspeed = 110;

	/// <summary>km/h, from the Rigidbody's velocity.</summary>
	public float speed => GetComponent<Rigidbody>().velocity.magnitude * 3.6f;

	public void KillOrStartEngine() => engineRunning = !engineRunning;
}

public class RCCCarCamera : MonoBehaviour
{
	public Transform playerCar;
}

public class RCCCamManager : MonoBehaviour
{
	public RCCCarCamera carCamera;
	public Transform currentCabinaCamTransform, currentWheelCamTransform, currentUpCamTransform;

	// Back to the camera that follows the car.
	public void DefaultCamera() => carCamera.enabled = true;
}

public class RCCUIController : MonoBehaviour
{
	public bool pressing;
	public float input;
}

public class GMHZ_Show : MonoBehaviour
{
	public static GMHZ_Show Instance;
	public bool show_on_timer;
	void Awake() => Instance = this;
	public void ShowNow() => Debug.Log("GMHZ: ad shown" + (show_on_timer ? " (on timer)" : ""));
}

namespace AppAdvisory.VSRATE
{
	public static class RateUsManager
	{
		public static void ShowRateUsMessage() => Debug.Log("Rate us: prompt shown");
	}
}

namespace DG.Tweening
{
	// Nothing of DOTween is called; its namespace is named by a using.
	class Namespace { }
}
