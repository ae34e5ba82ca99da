/*
 * Switches the UI in response to GameMaster's state-change event, which it subscribes to while
 * enabled. Each state shows one screen through ShowScreen. ShowScreen hides every other panel,
 * makes the menu or game camera the MainCamera, and starts or stops the base audio. Some states
 * drive the flow further by calling back into GameMaster. StartLevel starts the UI and then the
 * level. The two ad states show a loading screen, wait for an interstitial, and move on to the
 * next state. The existence of a PlayerPrefs key marks whether the first run has already happened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Assets.Source.Utilities;
using Assets.Source.DataControl.GameData;
using Assets.Source.Audio;
using Assets.Source.Masters;

using AppAdvisory.VSRATE;

public class MenuMaster : MonoBehaviour, IMessaging, ISingleton
{
	public static MenuMaster instance;
	public GameObject UIGame;
	public GameObject UIGameCrane;
    public GameObject UIStartMenu;
    public GameObject UILevelsMenu;
	public GameObject ChangeModeMenu;
    public Tutorial tutorial;
	public GameObject pauseScreen;
    public GameObject winScreen;
    public GameObject loseScreen;
    public GameObject loadingScreen;
    public AdMobOn adMobMan;

	[Header("Cameras")]
	public Camera menuCamera;
	public Camera gameCamera;
	public Camera garageCamera;

    private bool adShowed = false;

	/// <summary>
	/// Start runs after every Awake, so GameMaster.instance is set. The StartMenu change reaches
	/// this class's own handler and shows the start menu.
	/// </summary>
	private void Start()
	{
		AudioMaster.instance.RecreateSources ();
		GameMaster.instance.ChangeGameState(GameMaster.GameState.StartMenu);

        // Only the key's existence matters; the stored value is never read here.
        if (!PlayerPrefs.HasKey("FirstRun"))
        {
            DataContainer.instance.firstRun = true;
            PlayerPrefs.SetInt("FirstRun", 0);
        }
    }

	void Awake()
	{
	   instance = this;
	}

	private void GameStateChanged(object val)
	{
		Debug.Log ("Current game state: " + val.ToString ());
		// Unboxes the state, which arrives as an object.
		GameMaster.GameState state = (GameMaster.GameState)val;
		switch (state)
		{
            case GameMaster.GameState.StartMenu:
                ShowScreen(UIStartMenu);
            break;
            case GameMaster.GameState.LevelsMenu:
                if (!PlayerPrefs.HasKey("FirstRun"))
                {
                    DataContainer.instance.firstRun = true;
                    PlayerPrefs.SetInt("FirstRun", 0);
                }
                // On the first run, saved data is reset and both the controls setup and the main
                // tutorial are enabled, once.
                if (DataContainer.instance.firstRun)
                {
                    DataContainer.instance.showControlsSetup = true;
                    DataContainer.instance.showMainTutorial = true;
                    DataContainer.instance.firstRun = false;
                    DataContainer.instance.resetAllToInitialValues();
                    ShowScreen(ChangeModeMenu);
                }
                else
                {
					ShowScreen(ChangeModeMenu);
				}
            break;

            case GameMaster.GameState.Play:
				ShowScreen (UIGame);
			break;
			case GameMaster.GameState.StartLevel:
                adShowed = false;
				UIMaster.instance.StartGame ();
				GameMaster.instance.StartGame ();
			break;
            case GameMaster.GameState.LevelTutorial:
			// The main tutorial is shown once. Its nextState is LevelTutorial, so when it
			// finishes, this case runs again and takes the level-tutorial branch.
			if(DataContainer.instance.showMainTutorial)
			{
                // Raises the event again while this handler is running. No case here handles
                // GameTutorial, so only the tutorial shown below appears.
                GameMaster.instance.ChangeGameState(GameMaster.GameState.GameTutorial);
                tutorial.nextState = GameMaster.GameState.LevelTutorial;
                tutorial.UpdateTutorText(DataContainer.instance.gameTutorialMessages);
                ShowScreen(tutorial.gameObject);
                DataContainer.instance.showMainTutorial = false;
			    UIGame.SetActive(true);
			}
			else
			{
                if(DataContainer.instance.gameMode == DataContainer.GameModes.CAREERMODE)
                    UIMaster.instance.tutorCanvas.UpdateTutorText(new string[] { DataContainer.instance.levelSettings[DataContainer.instance.currentLevel].tutorial });
                else
                    UIMaster.instance.tutorCanvas.UpdateTutorText(DataContainer.instance.freerideTutorialMessages);

                tutorial.nextState = GameMaster.GameState.StartLevel;
				ShowScreen(tutorial.gameObject);
				UIGame.SetActive(true);
			}
            break;
			case GameMaster.GameState.Win:
				Time.timeScale = 0;
				AudioMaster.instance.PlayLevelComplete();
				ShowScreen (winScreen);
			break;
			case GameMaster.GameState.Lose:
				Time.timeScale = 0;
				ShowScreen (loseScreen);
				AudioMaster.instance.PlayLevelFailed ();
			break;
            case GameMaster.GameState.ShowAd:
                ShowScreen(loadingScreen);
                // Time must run because WaitForAd waits in scaled seconds.
                Time.timeScale = 1;
                
                adMobMan.showInterstitialAd = true;

                StartCoroutine(WaitForAd(GameMaster.GameState.StartLevel));
            break;
            case GameMaster.GameState.ShowAdStart:
                ShowScreen(loadingScreen);
                Time.timeScale = 1;

                adMobMan.showInterstitialAd = true;

                StartCoroutine(WaitForAd(GameMaster.GameState.LevelTutorial));
            break;
            case GameMaster.GameState.Pause:
                ShowScreen(pauseScreen);
            break;
		}
	}

    /// <summary>
    /// Clears the loaded flag, then polls every 0.5 seconds up to showAdTimeout * 2 times. For
    /// example, a timeout of 5 gives 10 polls, about 5 seconds. It moves on to the next state
    /// whether or not an ad loaded.
    /// </summary>
    IEnumerator WaitForAd(GameMaster.GameState nextScreen)
    {
        adMobMan.interstitialLoaded = false;
        for (int i = 0; i < (adMobMan.showAdTimeout*2); i++)
        {
            yield return new WaitForSeconds(0.5f);
            if (adMobMan.interstitialLoaded)
                break;
        }
        adShowed = true;
        GameMaster.instance.ChangeGameState(nextScreen);
    }

    /// <summary>
    /// Every panel is hidden first, so exactly the requested screen stays active.
    /// </summary>
    public void ShowScreen(GameObject screen)
    {
        UIGame.SetActive(false);
        UIGameCrane.SetActive(false);
        UIStartMenu.SetActive(false);
        UILevelsMenu.SetActive(false);
        tutorial.gameObject.SetActive(false);
        pauseScreen.SetActive(false);
        winScreen.SetActive(false);
        loseScreen.SetActive(false);
        loadingScreen.SetActive(false);
		ChangeModeMenu.SetActive (false);
        screen.SetActive(true);
        // Menu screens use the menu camera. The tags are swapped so that Camera.main resolves to
        // the active camera.
        if(screen == UIStartMenu || screen == UILevelsMenu || screen == tutorial.gameObject || screen == ChangeModeMenu)
        {
			menuCamera.gameObject.SetActive (true);
			menuCamera.tag = "MainCamera";
			gameCamera.gameObject.SetActive (false);
			gameCamera.tag = "Untagged";
        }
        else
        {
			menuCamera.gameObject.SetActive (false);
			menuCamera.tag = "Untagged";
			gameCamera.gameObject.SetActive (true);
			gameCamera.tag = "MainCamera";
        }
        if(screen == UIStartMenu || screen == UILevelsMenu || screen == winScreen || screen == loseScreen || screen == tutorial.gameObject)
        {
            if (AudioMaster.instance.basesAudios.Length > 0)
            {
                foreach (AudioSource a in AudioMaster.instance.basesAudios)
                    a.Stop();
            }
        }
        else
        {
			
            if (AudioMaster.instance.basesAudios.Length > 0)
            {
                AudioMaster.instance.levelResultSource.Stop();
                foreach (AudioSource a in AudioMaster.instance.basesAudios)
                    a.Play();
            }
			if (screen == ChangeModeMenu)
			{
				AudioMaster.instance.PlayMenuBG();
			}
        }

		// Checked after the camera swap, so the audio sources are recreated if the new main camera
		// has no AudioSource.
		if(!Camera.main.GetComponent<AudioSource>())
		{
			AudioMaster.instance.RecreateSources();
		}
        
        if (screen == winScreen || screen == loseScreen) {
            AudioMaster.instance.BGSource.Stop();
        }
    }
    /// <summary>
    /// Subscribing only while enabled keeps a disabled menu from handling state changes.
    /// </summary>
    public void OnEnable()
    {
        subscribe();
    }

    public void OnDisable()
    {
        unsubscribe();
    }

    public void subscribe()
    {
        GameMaster.onGameStateChange += GameStateChanged;
    }

    public void unsubscribe()
    {
        GameMaster.onGameStateChange -= GameStateChanged;
    }

    public void singleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }
}
