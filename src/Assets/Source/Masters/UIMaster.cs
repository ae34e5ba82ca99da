/*
 * Drives the in-game HUD and menu buttons, turning presses into game-state changes on GameMaster
 * and reading mode and control choices from DataContainer. A static instance set in Awake lets
 * other code reach it. StartGame prepares a level: it resets the HUD, passes low gear and diff
 * lock through when GameMaster has them set, and reapplies the chosen steering. It then runs a
 * countdown coroutine that keeps the car's controller disabled until GO. The Controls* methods
 * write the steering choice back to DataContainer.controlType, so ApplyControls restores it on the
 * next start. Once StartFreeride wires them, the gearbox scrollbar and its button feed ChangeGear,
 * which sets the car's drive or reverse flags.
 */
using Assets.Source.Audio;
using Assets.Source.DataControl.GameData;
using Assets.Source.Libraries.Messenging;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Masters
{
    public class UIMaster : MonoBehaviour, Assets.Source.Utilities.ISingleton
    {
        /// <summary>
        /// Awake sets this without any check, so the UIMaster that wakes last is the one other code
        /// reaches.
        /// </summary>
        public static UIMaster instance;

        [Header("Screens")]
        public Tutorial tutorCanvas;
        public GameObject CraneUI;

        public Text bonusText;
        public Text crashCounter;
        /// <summary>
        /// Each text's parent object is the panel that Update shows while timing runs and StartGame
        /// hides.
        /// </summary>
        public Text[] timerTexts;


        /// <summary>
        /// DefaultGear treats index 0 as the drive control and index 1 as the reverse control, so
        /// the array needs at least two entries; UpdateLoseScreen clears every entry.
        /// </summary>
        public RCCUIController[] inputs;

        public GameObject chooseSteeringScreen;

        public GameObject gearboxD;
        public GameObject gearboxR;

        public Button nextLevelButton;

        public Scrollbar gearBoxScrollbar;
        public Button gearBoxButton;

        public GameObject startMenuCar;
        public GameObject countDown;

        [Header("OffRoad Buttons")]
        public GameObject lowOffButton;
        public GameObject lowOnButton;

        public GameObject diffLockOffButton;
        public GameObject diffLockOnButton;

        [Header("Controls")]
        public RectTransform steeringWheel;
        public GameObject[] arrows;
        public GameObject craneButton;

        public GameObject kostilUIcloseWindow;

        public SetObjActiveOnLevel setActInact;

        /// <summary>
        /// Cached car controller, fetched again from the player car on each ChangeGear call.
        /// </summary>
        private RCCCarControllerV2 rcc;

        private void Awake()
        {
            instance = this;
        }

        private void Update()
        {
            // The timer only shows in career mode while GameMaster counts time; e.g. a timer of
            // 125.4 rounds to 125 seconds, giving 2 minutes and 5 seconds, shown as 02:05.
            if (GameMaster.instance.countTime && DataContainer.instance.gameMode == DataContainer.GameModes.CAREERMODE)
            {
                foreach (var item in timerTexts)
                {
                    if (!item.transform.parent.gameObject.activeSelf) item.transform.parent.gameObject.SetActive(true);

                    int seconds = Mathf.RoundToInt(GameMaster.instance.timer);
                    int minutes = seconds/60;
                    seconds = seconds%60;

                    item.text = minutes.ToString("00") + ":" + seconds.ToString("00");
                }
            }
            

            // The crash counter panel is hidden when crashes are off or in free ride and shown
            // otherwise; the activeSelf checks avoid calling SetActive every frame when nothing
            // changes.
            if(!GameMaster.instance.enableCrashes || DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE)
            {
                if (crashCounter.transform.parent.gameObject.activeSelf) crashCounter.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                if (!crashCounter.transform.parent.gameObject.activeSelf) crashCounter.transform.parent.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Resets the gearbox display to drive: the gearboxR object and the reverse control's
        /// button and image are turned off, and the drive ones are turned on.
        /// </summary>
        public void DefaultGear()
        {
            gearboxR.SetActive(false);
            inputs[1].gameObject.GetComponent<Button>().enabled = false;
            inputs[1].gameObject.GetComponent<Image>().enabled = false;
            
            gearboxD.SetActive(true);
            inputs[0].gameObject.GetComponent<Button>().enabled = true;
            inputs[0].gameObject.GetComponent<Image>().enabled = true;
        }

        public void GearBoxEnable(bool param)
        {
            // Only the gearbox object that is currently active has its button toggled; an inactive
            // one keeps its previous enabled state.
            if (gearboxR.activeSelf)
            {
                gearboxR.GetComponent<Button>().enabled = param;
            }
            if (gearboxD.activeSelf)
            {
                gearboxD.GetComponent<Button>().enabled = param;
            }
        }

        public void StartGame()
        {
            // Timer panels start hidden; Update shows them again once GameMaster starts counting
            // time in career mode.
            CraneUI.SetActive(false);

            foreach (var item in timerTexts)
            {
                item.transform.parent.gameObject.SetActive(false);
            }
            AudioMaster.instance.StopPlaying();
            AudioMaster.instance.PlayLevelBG();


            // Low gear and diff lock are only passed through when GameMaster's flags are set,
            // which also brings their on/off buttons in line with those flags.
            if(GameMaster.instance.lowGear)
            {
                LowGear();
            }
            if (GameMaster.instance.diffLock)
            {
                DiffLock();
            }

            ApplyControls();
            // The first level start after a first run asks for the steering once.
            if (DataContainer.instance.showControlsSetup)
            {
                chooseSteeringScreen.SetActive(true);
                DataContainer.instance.showControlsSetup = false;
            }
            // Stopping all coroutines first ends any countdown or close-window coroutine left from
            // an earlier start, so a restart does not leave an older countdown running beside the
            // new one.
            this.StopAllCoroutines();
            this.StartCoroutine(LevelBGMusicOn());
        }

        /// <summary>
        /// Level-start countdown. The engine is marked running but the controller stays disabled
        /// while 3, 2 and 1 show 0.65 s apart. GO! then enables it, and the label hides 0.65 s
        /// later, about 2.6 s in all. WaitForSeconds uses scaled time, so a pause that sets
        /// timeScale to 0 halts the count.
        /// </summary>
        IEnumerator LevelBGMusicOn()
        {
            yield return null;
            countDown.SetActive(true);
            AudioMaster.instance.StopPlaying();

            AudioMaster.instance.PlayLevelBG();
            AudioMaster.instance.PlayStartSound();
            int timer = 3;
            WaitForSeconds wfs = new WaitForSeconds(0.65f);
            var rcc = GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>();
            rcc.engineRunning = true;
            rcc.enabled = false;

            var textCountDown = countDown.GetComponent<Text>();

            while (timer > 0)
            {
                textCountDown.text = (timer--).ToString();
                // If the game leaves Play during a tick, the label is hidden and the controller is
                // enabled again, but the loop still runs its remaining ticks and the final GO!
                // step.
                if (GameMaster.instance.gameState != GameMaster.GameState.Play)
                {
                    countDown.SetActive(false);
                    rcc.enabled = true;
                }
                yield return wfs;
            }
            
            textCountDown.text = "GO!";
            rcc.enabled = true;

            yield return wfs;
            countDown.SetActive(false);
        }

        public void MapBtn()
        {
            // Toggles the time scale for the map: 1 becomes 0, and any other scale, including 0,
            // becomes 1.
            Time.timeScale = Time.timeScale == 1 ? 0 : 1;
        }

        public void StartFreeride()
        {
            DataContainer.instance.gameMode = DataContainer.GameModes.FREERIDE;

            // After the free-ride tutorial's last message, CloseTutorial moves to the levels menu.
            tutorCanvas.nextState = GameMaster.GameState.LevelsMenu;
            tutorCanvas.UpdateTutorText(DataContainer.instance.freerideTutorialMessages);

            AudioMaster.instance.ButtonClick();
            // Listeners are cleared before adding, so calling StartFreeride again does not stack
            // duplicate handlers; RemoveAllListeners only removes listeners added from code.
            gearBoxScrollbar.onValueChanged.RemoveAllListeners();
            gearBoxScrollbar.onValueChanged.AddListener((value) =>
            {
                ChangeGear(value);
            });

            gearBoxButton.onClick.RemoveAllListeners();
            // The button flips the scrollbar between 0 and 1; assigning value fires
            // onValueChanged, so the flip reaches ChangeGear through the listener above.
            gearBoxButton.onClick.AddListener(() =>
            {
                gearBoxScrollbar.value = gearBoxScrollbar.value == 0 ? 1 : 0;
                AudioMaster.instance.GearShift();
            });

            ApplyControls();
            GameMaster.instance.ChangeGameState(GameMaster.GameState.ShowAdStart);
        }

        /// <summary>
        /// Applies the steering stored in DataContainer.controlType to the HUD and the player car;
        /// a control type matching none of the three branches changes nothing.
        /// </summary>
        public void ApplyControls()
        {
            if (DataContainer.instance.controlType == DataContainer.ControlTypes.ARROW)
            {
                steeringWheel.gameObject.SetActive(false);

                foreach (var item in arrows)
                {
                    item.SetActive(true);
                }

                GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
                GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
            }
            else if (DataContainer.instance.controlType == DataContainer.ControlTypes.WHEEL)
            {
                steeringWheel.gameObject.SetActive(true);

                foreach (var item in arrows)
                {
                    item.SetActive(false);
                }

                GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
                GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
            }
            else if(DataContainer.instance.controlType == DataContainer.ControlTypes.GYRO)
            {
                steeringWheel.gameObject.SetActive(false);

                foreach (var item in arrows)
                {
                    item.SetActive(false);
                }
                // Gyro steering leaves steeringWheelControl as it was and only turns the
                // accelerometer on.
                GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
            }
        }

        /// <summary>
        /// For ten frames, hides kostilUIcloseWindow at the end of any frame in which the game is
        /// paused.
        /// </summary>
        private IEnumerator hideCloseWindowEnumerator()
        {
            var i = 0;
            while(i<10)
            {
                
                if (GameMaster.instance.gameState == GameMaster.GameState.Pause) kostilUIcloseWindow.SetActive(false);
                yield return new WaitForEndOfFrame();
                i++;
            }
        }

        /// <summary>
        /// Each Controls* method sets up the HUD and car like the matching ApplyControls branch. It
        /// also stores the choice in DataContainer so later level starts reapply it, and starts the
        /// ten-frame close-window coroutine.
        /// </summary>
        public void ControlsDriveWheel()
        {
            steeringWheel.gameObject.SetActive(true);

            foreach (var item in arrows)
            {
                item.SetActive(false);
            }
            GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
            GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;

            DataContainer.instance.controlType = DataContainer.ControlTypes.WHEEL;
            StartCoroutine(hideCloseWindowEnumerator());
        }

        public void ControlsGyro()
        {
            steeringWheel.gameObject.SetActive(false);

            foreach (var item in arrows)
            {
                item.SetActive(false);
            }
            GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;

            DataContainer.instance.controlType = DataContainer.ControlTypes.GYRO;
            StartCoroutine(hideCloseWindowEnumerator());
        }

        public void ControlsArrows()
        {
            steeringWheel.gameObject.SetActive(false);

            foreach (var item in arrows)
            {
                item.SetActive(true);
            }
            GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
            GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;

            DataContainer.instance.controlType = DataContainer.ControlTypes.ARROW;
            StartCoroutine(hideCloseWindowEnumerator());
        }

        public void CountCrashes(int crashNum, int limit)
        {
            // Shows crashes against the limit; e.g. 2 and 5 give "2 / 5".
            crashCounter.text = crashNum + " / " + limit;
        }

        public void OpenLevelsMenu()
        {
            GameMaster.instance.ChangeGameState(GameMaster.GameState.LevelsMenu);
            AudioMaster.instance.ButtonClick();
        }

        public void OpenStartMenu()
        {
            GameMaster.instance.ChangeGameState(GameMaster.GameState.StartMenu);
            AudioMaster.instance.ButtonClick();
        }

        public void CloseTutorial()
        {
            // Steps through the tutorial messages and switches to nextState after the last one;
            // e.g. with three messages and currentMessage 2, 3 is not below 3, so the state
            // changes.
            if(tutorCanvas.currentMessage + 1 < tutorCanvas.tutText.Length)
            {
                tutorCanvas.NextMessage();
            }
            else
            {
                GameMaster.instance.ChangeGameState(tutorCanvas.nextState);
            }
            AudioMaster.instance.ButtonClick();
        }

        public void NextLevel()
        {
            DefaultGear();

            AudioMaster.instance.ButtonClick();

            // The level only advances when a next one exists; on the last level currentLevel stays
            // put, and that level's tutorial is shown again before the ad state.
            if (DataContainer.instance.currentLevel + 1 < DataContainer.instance.levelSettings.Length)
            {
                DataContainer.instance.currentLevel++;
                Debug.Log("Next level: " + DataContainer.instance.currentLevel);
                GameMaster.instance.gameLevel++;
                setActInact.SetActiveAndInactiveObjects();
            }

            var message = new string[] { DataContainer.instance.levelSettings[DataContainer.instance.currentLevel].tutorial };
            tutorCanvas.UpdateTutorText(message);

            GameMaster.instance.ChangeGameState(GameMaster.GameState.ShowAdStart);
        }

        public void Restart()
        {
            // Notifies any Messenger listeners registered for RESTART_CLICKED before the gearbox
            // is reset and the ad state is entered.
            Messenger.Broadcast("RESTART_CLICKED");
            AudioMaster.instance.ButtonClick();
            DefaultGear();
            GameMaster.instance.ChangeGameState(GameMaster.GameState.ShowAd);
        }

        public void PauseOn()
        {
            AudioMaster.instance.ButtonClick();
            // Scaled time stops, which also freezes the countdown's waits; the countdown label is
            // hidden as well.
            Time.timeScale = 0f;
            GameMaster.instance.ChangeGameState(GameMaster.GameState.Pause);
            countDown.SetActive(false);
        }

        public void PauseOff()
        {
            AudioMaster.instance.ButtonClick();
            Time.timeScale = 1f;
            GameMaster.instance.ChangeGameState(GameMaster.GameState.Play);
        }

        public void UpdateWinScreen(int bonus)
        {
            AudioMaster.instance.ButtonClick();
            bonusText.text = bonus.ToString();
            // Next level is disabled on the last level, the same bound NextLevel uses; e.g. with
            // 10 levels and currentLevel 9, 9 + 1 equals 10.
            if (DataContainer.instance.currentLevel + 1 == DataContainer.instance.levelSettings.Length)
            {
                nextLevelButton.interactable = false;

            }else
            {
                nextLevelButton.interactable = true;
            }
            GameMaster.instance.ChangeGameState(GameMaster.GameState.Win);
        }

        public void UpdateLoseScreen()
        {
            // Clears every on-screen input so no control stays marked as pressed after a loss, and
            // centres the steering wheel graphic.
            foreach (var item in inputs)
            {
                item.pressing = false;
                item.input = 0;
            }
            steeringWheel.localRotation = Quaternion.identity;
            GameMaster.instance.ChangeGameState(GameMaster.GameState.Lose);
        }

        public void ToMainMenu()
        {
            GameMaster.instance.ChangeGameState(GameMaster.GameState.LevelsMenu);
            // Goes to the levels menu, not the start menu, and hides the player car.
            GameMaster.instance.playerCarGO.SetActive(false);
        }

        IEnumerator GearBoxFlipLoop()
        {
            rcc = GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>();

            WaitForSeconds wfs = new WaitForSeconds(0.5f);

            while (true)
            {
                yield return wfs;

                if (rcc.reverseGear)
                {
                    gearBoxScrollbar.value = 0;
                    rcc.changingGear = false;
                    rcc.automaticGear = true;
                    rcc.reverseGear = false;
                }
                else
                {
                    gearBoxScrollbar.value = 1;
                    rcc.changingGear = false;
                    rcc.automaticGear = false;
                    rcc.reverseGear = true;
                }

                gearBoxScrollbar.value = gearBoxScrollbar.value == 0 ? 1 : 0;
            }
        }

        public void ChangeGear(float val)
        {
            rcc = GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>();
            // Mathf.RoundToInt rounds halves to even, so values up to 0.5 give 0 and select
            // automatic drive, and values above give 1 and select reverse; e.g. 0.4 gives drive
            // and 0.6 gives reverse.
            var value = Mathf.RoundToInt(val);
            if (value == 0)
            {
                rcc.changingGear = false;
                rcc.automaticGear = true;
                rcc.reverseGear = false;
            }
            else
            {
                rcc.changingGear = false;
                rcc.automaticGear = false;
                rcc.reverseGear = true;
            }
        }

        /// <summary>
        /// Sets the on/off buttons from the current GameMaster.lowGear value, then asks GameMaster
        /// to apply low gear.
        /// </summary>
        public void LowGear()
        {

            if (GameMaster.instance.lowGear)
            {
                lowOnButton.SetActive(false);
                lowOffButton.SetActive(true);
            }
            else
            {
                lowOnButton.SetActive(true);
                lowOffButton.SetActive(false);
            }
            GameMaster.instance.LowGear();
        }

        /// <summary>
        /// Same pattern as LowGear, using GameMaster.diffLock and its own pair of buttons.
        /// </summary>
        public void DiffLock()
        {
            if (GameMaster.instance.diffLock)
            {
                diffLockOnButton.SetActive(false);
                diffLockOffButton.SetActive(true);
            }
            else
            {
                diffLockOnButton.SetActive(true);
                diffLockOffButton.SetActive(false);
            }
            GameMaster.instance.DiffLock();
            
        }

        #region ISingleton

        /// <summary>
        /// singleton.
        /// </summary>
        public void singleton()
        {
            // Keeps the first registered instance and immediately destroys the GameObject of any
            // later one.
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        #endregion
    }
}
