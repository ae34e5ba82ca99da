/*
 * Creates an AdMob banner at start, turns a public flag into a single interstitial request, and
 * shows the interstitial as soon as the plugin reports it loaded.
 */
using UnityEngine;

public class AdMobOn : MonoBehaviour {
   
	AdMobPlugin admob;
	
	private string AD_UNIT_ID = "YOUR_AD_UNIT_ID";
	
	public string INTERSTITIAL_ID = "YOUR_AD_UNIT_ID";
	
	public bool showInterstitialAd = false;
	public int showAdTimeout = 4;
	
	[HideInInspector]
	public bool interstitialLoaded = false;
	
	public bool Test = true;
	
	void Start () {
		
		DontDestroyOnLoad(gameObject);
		
        admob = GetComponent<AdMobPlugin>();
		admob.CreateBanner (AD_UNIT_ID, AdMobPlugin.AdSize.SMART_BANNER, true, INTERSTITIAL_ID, Test);
	
	}
	
	void Update(){
		
		// Clearing the flag makes each true setting send one request, not one per frame.
		if (showInterstitialAd == true) {
			admob.RequestInterstitial();
			showInterstitialAd = false;
		}
		
	}
	
	void OnEnable () {
            // The event is static, so OnDisable must unsubscribe to stop calls reaching a disabled
            // component.
            AdMobPlugin.InterstitialLoaded += HandleInterstitialLoaded;
        }
        void OnDisable () {
            AdMobPlugin.InterstitialLoaded -= HandleInterstitialLoaded;
        }
	
	void HandleInterstitialLoaded () {
		interstitialLoaded = true;
		admob.ShowInterstitial();
	}
}
