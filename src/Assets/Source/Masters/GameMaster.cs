/*
 * Runs one driving level as a state machine. StartGame picks the selected car from parallel
 * per-car arrays and resets it. It then places the car at a career level's start point, with
 * checkpoints, crash limit, timer and optional cargo, or at the free-ride spawn, where logs
 * respawn periodically. Update advances the timers only while in Play and moves to Lose when time
 * runs out or, in career mode, after the car stays tipped over. Other scripts report events
 * through AddCrash, AddLog, RemoveLog, CargoLost and NextCheckPoint. Every state change that
 * should be seen goes through ChangeGameState, which runs the win or lose handling and then raises
 * the static onGameStateChange event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Assets.Source.Utilities;
using Assets.Source.DataControl.GameData;
using Assets.Source.Audio;
using Assets.Source.Misc;
using UnityEngine.UI;

namespace Assets.Source.Masters
{
    /// <summary>
    /// Reached through the static instance, which Awake assigns on every load.
    /// </summary>
    public class GameMaster : MonoBehaviour, ISingleton
    {
        public enum GameState
        {
            StartMenu,
            GameTutorial,
            LevelsMenu,
			Play,
			Pause,
			Win,
            Lose,
            LevelTutorial,
            ShowAd,
            StartLevel,
            ShowAdStart
		}
		public static GameMaster instance;

        [Header("Game Settings")]
        public float defaultEngineTorque = 3000;
        public float defaultBrakeTorque = 5000;
        /// <summary>
        /// Interval at which Update samples the car's height into oldPosY. AddCrash treats the drop
        /// since that sample as a fall, so it compares at most about 0.2 seconds of descent against
        /// fallDelta.
        /// </summary>
        private float fallTime = 0.2f;
        public float fallDelta = 0.15f;
        public float crashSpeedLimit = 50f;
        /// <summary>
        /// After a counted crash, AddCrash ignores further calls for this many seconds, so one
        /// impact that reports several contacts counts once.
        /// </summary>
        public float crashTimeout = 1f;
        /// <summary>
        /// Seconds of Play between fresh sets of logs in free ride. SpawnLogs resets the countdown
        /// to this value.
        /// </summary>
        public float freerideSpawnLogsTimeout = 300f;

		[Header("Game Status")]
        public GameState gameState = GameState.Pause;
        public Transform[] spawnPoints;
        public CheckPoint[] checkPoints;
        public GameObject playerCarGO;
        public float lgMaxSpeed = 15f;
        public float lgTorque = 5000f;
        [HideInInspector]
        public float grip = 1f;
        [HideInInspector]
        public DataContainer.LevelSettings.CargoType cargoType;
        [Header("Kostili")]
        public float[] EngineFloats;
        public float[] BreaksFloats;
        public GameObject[] CarGameObjects;
        public GameObject[] CarExplosGameObjects;
        public GameObject GameCameraGameObject;
        public Transform[] UpCamerTransform;
        public Transform[] WheelCamerTransform;
        public Transform[] CabinaCamerTransform;
        public HeadLights[] HeadLightsesCar;
        public Button LightButtonGameObject;
        public Image DirtImage;
        public AudioSource MudAudioSource;
        public AudioSource SplashAudioSource;

        public bool countTime;
        public float timer;
        public int crashCounter;
        public int crashLimit;
        public Transform target;
        private List<Transform> logsList = new List<Transform>();
        private bool enableCargo;
        private GameObject cargo;
        public GameObject logPrefab;
        public Transform[] logSpawnPoints;
        public GameObject cargoPrefab;

        [Header("Offroad Settings")]
        public bool diffLock;
        public bool lowGear;
        /// <summary>
        /// Remaining crash cooldown. AddCrash ignores crashes while this is above zero.
        /// </summary>
        private float _crashTimeout = 0f;
        private float _fallTimer = 0;
        private float _spawnLogsTimer = 0;
        private float oldPosY;
        /// <summary>
        /// Seconds of free-ride Play between interstitial requests. _adTime counts down from this
        /// value.
        /// </summary>
        private float adTimer = 240;
        private float _adTime = 0;
        private int logsCount;
        /// <summary>
        /// Set once ExplodeCar starts from the tilt check, so it starts only once per run. Both
        /// spawn methods clear it.
        /// </summary>
        private bool carIsRolling;
        /// <summary>
        /// Values saved by LowGear before it applies the low-gear torque and speed, and restored
        /// when it is switched off.
        /// </summary>
        private float defMaxSpeed;
        private float defTorque;
		[HideInInspector]
        public bool enableCrashes;
        public bool inSnow = false;
        public bool loadLogs;
        [HideInInspector]
        public DataContainer.LevelSettings ls;
        private Transform finishTransform;

        public int gameLevel;
        /// <summary>
        /// Seconds the car has stayed tipped without interruption in career mode.
        /// </summary>
        private float explosionTime = 0f;

        public static event onGameMaster onGameStateChange;
		void SetGameLevel(int level)
		{
			this.gameLevel = level;
		}

		void Awake()
		{
			// Overwrites any earlier instance. singleton() keeps the first instead.
			instance = this;
		}

        void Update()
        {
            if(gameState == GameState.Play) {
                // Restarts the engine whenever it is found off during Play.
                if(!playerCarGO.GetComponent<RCCCarControllerV2>().engineRunning)
                    playerCarGO.GetComponent<RCCCarControllerV2>().KillOrStartEngine();

                _spawnLogsTimer -= Time.deltaTime;
                if (_spawnLogsTimer < 0 && DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE)
                {
                    SpawnLogs();
                }
                
                // The check runs before the decrement, so the flag is set on the first frame after
                // _adTime falls below zero, and the countdown restarts from adTimer.
                if(_adTime < 0 && DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE) {
                    MenuMaster.instance.adMobMan.showInterstitialAd = true;
                    _adTime = adTimer;
                } 
                _adTime -= Time.deltaTime;

                _crashTimeout -= Time.deltaTime;

                timer -= Time.deltaTime;
                _fallTimer -= Time.deltaTime;
                // Only levels with a positive time limit set countTime, so timer can go negative
                // in other levels without effect.
                if(countTime && timer < 0f) 
                {
                    ChangeGameState(GameState.Lose);
                    Time.timeScale = 0;
                }

                // Refreshes the reference height every fallTime seconds for the fall test in
                // AddCrash.
                if(_fallTimer < 0) 
                {
                    oldPosY = playerCarGO.transform.position.y;
                    _fallTimer = fallTime;
                }
				// A roll angle between 80 and 280 degrees means the car has tipped more than 80
				// degrees either way. For example, 90 (on its side) counts, and 350 (tilted 10
				// degrees the other way) does not.
				if (playerCarGO.transform.rotation.eulerAngles.z > 80) {
					if (playerCarGO.transform.rotation.eulerAngles.z < 280 && !carIsRolling) {
						if (DataContainer.instance.gameMode == DataContainer.GameModes.CAREERMODE) {
							explosionTime += Time.deltaTime;
							if (explosionTime > 1) {
								carIsRolling = true;
								StartCoroutine (ExplodeCar ());
							}
							// Returning skips the reset below, so explosionTime keeps accumulating
							// across frames while the car stays tipped.
							return;
						}
					}
				}
				// Any frame with the car upright, or outside career mode, clears the count, so the
				// tilt must last more than one second in a row.
				explosionTime = 0;
            }
        }
        /// <summary>
        /// Called by name through Invoke in StartGame, so renaming it breaks those calls silently.
        /// </summary>
        private void clearCarVelocity()
        {
            playerCarGO.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        private void clickButtonLight(int idx)
        {
            HeadLightsesCar[idx].ChangeLight();
            Debug.Log("change material to HIT  on material :  " + idx);
        }

        /// <summary>
        /// Called from MenuMaster on StartLevel, after UIMaster.StartGame. Time is frozen while the
        /// car is moved and restored at the end.
        /// </summary>
        public void StartGame()
        {
            this.inSnow = false;
            // Captured by the headlight listener below, so the button keeps targeting this car
            // until the next start.
            int numCar = DataContainer.instance.currentCar;
           

            if (GameCameraGameObject.GetComponent<RCCCamManager>().carCamera != null) {
                GameCameraGameObject.GetComponent<RCCCamManager>().DefaultCamera();
            }
            // Deactivates every car, then activates only the selected one and hands it to the
            // camera.
            foreach(GameObject g in CarGameObjects)
            {
                g.SetActive(false);
            }
            GameCameraGameObject.GetComponent<RCCCarCamera>().playerCar = CarGameObjects[numCar].transform;
            CarGameObjects[numCar].SetActive(true);
            // Per-car base values, which UpdateCarUpgrades scales later in this method.
            defaultEngineTorque = EngineFloats[numCar];
            defaultBrakeTorque = BreaksFloats[numCar];

            playerCarGO = CarGameObjects[numCar];



            RCCCamManager camManager = GameCameraGameObject.GetComponent<RCCCamManager>();
            camManager.currentCabinaCamTransform = CabinaCamerTransform[numCar];
            camManager.currentWheelCamTransform = WheelCamerTransform[numCar];
            camManager.currentUpCamTransform = UpCamerTransform[numCar];
            UIMaster.instance.ApplyControls();
           
            // The listener of the previous start is removed, so the button calls the headlights of
            // this run's car once.
            LightButtonGameObject.onClick.RemoveAllListeners();
            LightButtonGameObject.onClick.AddListener(delegate 
            {
                clickButtonLight(numCar);
            });

            // Velocity is zeroed now and again at several points over the first 0.7 seconds, so
            // the car does not carry motion from before the respawn.
            playerCarGO.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Invoke("clearCarVelocity",0.1f);
            Invoke("clearCarVelocity", 0.2f);
            Invoke("clearCarVelocity",0.3f);
            Invoke("clearCarVelocity", 0.5f);
            Invoke("clearCarVelocity",0.7f);
            
            GMHZ_Show.Instance.show_on_timer = DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE;
            GMHZ_Show.Instance.ShowNow();

            // Removes the logs of the previous run, and logsCount restarts from zero.
            foreach (Log g in GameObject.FindObjectsOfType<Log>())
            {
                Destroy(g.gameObject);
            }
            
            logsCount = 0;
			// Time is frozen while the car is repositioned. The Play change raises the event, so
			// the game UI shows.
			Time.timeScale = 0;
			ChangeGameState (GameState.Play);
            // Strips the FinishContainer left on spawn points by the previous run and hides its
            // arrow. The spawn methods then add fresh ones.
            foreach(Transform s in spawnPoints) 
            {
                if (s.gameObject.GetComponent<FinishContainer>())
                {
                    s.gameObject.GetComponent<FinishContainer>().arrow.transform.position = s.gameObject.GetComponent<FinishContainer>().defPos;
                    s.gameObject.GetComponent<FinishContainer>().arrow.SetActive(false);
                    Destroy(s.gameObject.GetComponent<FinishContainer>());
				}

            }
			// Deactivated before it is moved. Each spawn method reactivates it at the new point.
			playerCarGO.SetActive(false);
			playerCarGO.GetComponent<RCCCarControllerV2> ().currentGear = 0;
			playerCarGO.GetComponent<RCCCarControllerV2> ().changingGear = false;
			playerCarGO.GetComponent<RCCCarControllerV2> ().steerInput = 0;
			
            if(DataContainer.instance.gameMode == DataContainer.GameModes.CAREERMODE)
                SpawnCar();
            else
                SpawnCarFreeride();
            // Runs after spawning, so torques come from this car's base values and its saved
            // upgrade levels.
            UpdateCarUpgrades();
            // On cargo levels the manipulator is released and the crane button is hidden. Other
            // levels show the button.
            if(enableCargo)
			{
                playerCarGO.GetComponent<Manipulator>().ReleaseUp();
                UIMaster.instance.craneButton.SetActive(false);
            }
			else
				UIMaster.instance.craneButton.SetActive(true);
			UIMaster.instance.gearBoxScrollbar.value = 0;
			Time.timeScale = 1;
			playerCarGO.GetComponent<Rigidbody>().isKinematic = false;
		}

		IEnumerator FixInterpolation()
		{
			yield return new WaitForSeconds(1f);
			yield return new WaitForSeconds(2f);
		}

        private void UpdateCarUpgrades()
        {
            int tiresLevel = DataContainer.instance.upgradesData[DataContainer.instance.currentCar].tires;
            int brakeLevel = DataContainer.instance.upgradesData[DataContainer.instance.currentCar].brakes;
            int engineLevel = DataContainer.instance.upgradesData[DataContainer.instance.currentCar].engine;

            // Each upgrade level adds 5 percent of the base. For example, base 3000 at engine
            // level 4 gives 3000 + 4 * 3000 / 20 = 3600, and tires level 5 gives grip 0.95.
            playerCarGO.GetComponent<RCCCarControllerV2>().engineTorque = defaultEngineTorque + engineLevel * defaultEngineTorque / 20;
            playerCarGO.GetComponent<RCCCarControllerV2>().brake = defaultBrakeTorque + brakeLevel * defaultBrakeTorque / 20;
            grip = 0.9f + 0.01f * tiresLevel;
        }

        /// <summary>
        /// Free-ride setup: no cargo, no crashes, no time limit, and no checkpoints.
        /// StopAllCoroutines cancels pending coroutines from the previous run, such as ExplodeCar
        /// or LogsWin.
        /// </summary>
        private void SpawnCarFreeride()
        {
            _adTime = adTimer;
            StopAllCoroutines();
            enableCargo = false;
            enableCrashes = false;
            countTime = false;

            if(cargo) Destroy(cargo);
            // Every spawn point except indices 4 and 6 gets a FinishContainer. The car starts at
            // index 4.
            for(int j = 0;j < spawnPoints.Length;j++)
            {
                if(j != 4 && j != 6)
                {
                    spawnPoints[j].gameObject.AddComponent(typeof(FinishContainer));
                }
            }

            Transform spawnTr = spawnPoints[4];
            playerCarGO.transform.position = spawnTr.position;
            playerCarGO.transform.rotation = spawnTr.rotation;
            playerCarGO.SetActive(true);

            foreach(CheckPoint cp in checkPoints) {
                cp.gameObject.SetActive(false);
            }
            _crashTimeout = 0;
            playerCarGO.GetComponent<RCCCarControllerV2>().canControl = true;
            
            carIsRolling = false;

            // Places the first set of logs and starts the respawn countdown.
            SpawnLogs();
        }

        /// <summary>
        /// Career setup from the current level's settings. Point numbers are 1-based, so
        /// startPointNum 3 selects spawnPoints[2].
        /// </summary>
        private void SpawnCar() {
            StopAllCoroutines();
            ls = DataContainer.instance.levelSettings[DataContainer.instance.currentLevel];

            enableCargo = ls.enableCargo;
            enableCrashes = ls.enableCrashes;
            loadLogs = ls.loadLogs;
            if(DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE)
                loadLogs = false;


            if(cargo) Destroy(cargo);
            Transform spawnTr = spawnPoints[ls.startPointNum - 1];
            playerCarGO.transform.position = spawnTr.position;
            playerCarGO.transform.rotation = spawnTr.rotation;
            playerCarGO.SetActive(true);
            // Log levels hide every checkpoint and are won through AddLog. Otherwise the finish
            // point gets a FinishContainer, and only the level's first checkpoint is activated and
            // targeted.
            if(loadLogs) {
                SpawnLogs();
                foreach(CheckPoint cp in checkPoints) {
                    cp.gameObject.SetActive(false);
                }
            } else {
                finishTransform = spawnPoints[ls.finishPointNum - 1];
                finishTransform.gameObject.AddComponent(typeof(FinishContainer));

                foreach(CheckPoint cp in checkPoints) {
                    cp.gameObject.SetActive(false);
                    if(cp.ind == ls.checkPoints[0]) {
                        target = cp.transform;
                        cp.gameObject.SetActive(true);
                    }
                }
            }
            crashLimit = ls.crashCount;
            // A time limit of zero or less disables the timer.
            countTime = ls.timeLimit > 0;
            timer = ls.timeLimit;
            crashCounter = 0;
            _crashTimeout = 0;
            UIMaster.instance.CountCrashes(0, crashLimit);
            playerCarGO.GetComponent<RCCCarControllerV2>().canControl = true;

            if(!playerCarGO.GetComponent<RCCCarControllerV2>().engineRunning)
                playerCarGO.GetComponent<RCCCarControllerV2>().KillOrStartEngine();

            carIsRolling = false;

            // Cargo levels drop the cargo one second after the spawn.
            if(enableCargo) {
                StartCoroutine(SpawnCargo());
            }
        }

        IEnumerator DisableTopCollider() {
            yield return new WaitForSeconds(1.0f);
        }

        private void SpawnLogs() 
        {
            _spawnLogsTimer = freerideSpawnLogsTimeout;
            foreach (Transform point in logSpawnPoints)
                Instantiate(logPrefab, point.position, point.rotation);
        }

        IEnumerator SpawnLogsFreeride()
        {
            yield return new WaitForEndOfFrame();
        }


        /// <summary>
        /// Places the cargo one unit above the car. The stored reference lets the next spawn
        /// destroy it.
        /// </summary>
        IEnumerator SpawnCargo() 
        {
            yield return new WaitForSeconds(1f);
            cargo = Instantiate(cargoPrefab, playerCarGO.transform.position + Vector3.up, playerCarGO.transform.rotation);
		}

		/// <summary>
		/// Finds the passed checkpoint's position in the level order and activates the next one.
		/// After the last one, the target becomes the finish. For example, with order [2, 5, 7],
		/// passing 5 activates checkpoint 7, and passing 7 targets the finish.
		/// </summary>
		public void NextCheckPoint(CheckPoint oldCP)
		{
			oldCP.gameObject.SetActive (false);
			for (int i = 0; i < ls.checkPoints.Length; i++) {
				if (ls.checkPoints [i] == oldCP.ind) {
					if (i + 1 != ls.checkPoints.Length) {
						foreach (CheckPoint cp in checkPoints) {
							if (cp.ind == ls.checkPoints [i + 1]) {
								target = cp.transform;
								cp.gameObject.SetActive (true);
							}
						}
					} else {
						target = finishTransform;
					}
				}
			}
		}

		/// <summary>
		/// Reaching the level's log count starts a win one second later.
		/// </summary>
		public void AddLog()
		{
			logsCount++;
			if (logsCount >= ls.logsCount) {
				StartCoroutine (LogsWin ());
			}
		}

        /// <summary>
        /// Clamped so the count never goes below zero.
        /// </summary>
        public void RemoveLog()
        {
            logsCount--;
            if(logsCount < 0) { logsCount = 0; }
        }
		IEnumerator LogsWin()
		{
			yield return new WaitForSeconds (1f);
			ChangeGameState (GameState.Win);
            GMHZ_Show.Instance.ShowNow();
        }

		/// <summary>
		/// Ignored during the cooldown or when crashes are disabled, as in free ride. A counted
		/// crash explodes the car when the count reaches the limit, when the car fell at least
		/// fallDelta since the last height sample, or when speed exceeds crashSpeedLimit. With
		/// crashLimit 3, the third crash explodes; one hit at speed 60 explodes at once.
		/// </summary>
		public void AddCrash()
		{
            if (_crashTimeout > 0 || !enableCrashes)
                return;

            _crashTimeout = crashTimeout;
            crashCounter++;
            UIMaster.instance.CountCrashes(crashCounter, crashLimit);
            float curFall = oldPosY - playerCarGO.transform.position.y;
            if (crashCounter >= crashLimit || (curFall >= fallDelta) || playerCarGO.GetComponent<RCCCarControllerV2>().speed > crashSpeedLimit) 
            {
                // ExplodeCar sets Pause, so this check keeps a second explosion from starting.
                if (gameState == GameState.Play)
                {
                    StartCoroutine(ExplodeCar());
                }
            }
		}

		public void CargoLost()
		{
			if (gameState == GameState.Play)
			{
				StartCoroutine(LostCargo());
			}
		}

		/// <summary>
		/// Short delay before Lose. ChangeGameState ignores a repeat if several of these run.
		/// </summary>
		IEnumerator LostCargo()
		{
			yield return new WaitForSeconds (0.7f);
			ChangeGameState (GameState.Lose);
		}



		/// <summary>
		/// Marks the level clear, opens the next level only if it was blocked, adds the bonus and
		/// saves, before the event shows the win screen.
		/// </summary>
		void WinCareer()
		{
			playerCarGO.SetActive(false);
            DataContainer.instance.levelSettings[DataContainer.instance.currentLevel].state = DataContainer.LevelSettings.LevelState.Clear;
            GMHZ_Show.Instance.ShowNow();
            // Level indices are zero-based, so the rating prompt appears after the first, third
            // and fifth levels.
            if (DataContainer.instance.currentLevel == 0 || DataContainer.instance.currentLevel == 2 || DataContainer.instance.currentLevel == 4)
			{
				AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
			}
			// The bounds check keeps the last level from indexing past the array.
			if (DataContainer.instance.currentLevel < DataContainer.instance.levelSettings.Length - 1 && DataContainer.instance.levelSettings[DataContainer.instance.currentLevel + 1].state == DataContainer.LevelSettings.LevelState.Block) {
				DataContainer.instance.levelSettings[DataContainer.instance.currentLevel + 1].state = DataContainer.LevelSettings.LevelState.Open;
			}

			DataContainer.instance.userCash += ls.bonus;
			UIMaster.instance.UpdateWinScreen(ls.bonus);
			DataContainer.instance.saveContainer ();
			AudioMaster.instance.PlayLevelComplete();
            MudAudioSource.Stop();
		}

		void Lose()
		{
			Camera.main.GetComponent<RCCCamManager>().DefaultCamera();
			playerCarGO.SetActive(false);
			AudioMaster.instance.PlayLevelFailed ();
			UIMaster.instance.UpdateLoseScreen ();
            Time.timeScale = 0;
            GMHZ_Show.Instance.ShowNow();
        }

		/// <summary>
		/// A request for the current state does nothing, so repeated Win or Lose requests run their
		/// handling once. The handling runs before listeners are notified.
		/// </summary>
		public void ChangeGameState(GameState state)
		{
			if (gameState != state)
			{
				gameState = state;
				if (state == GameState.Win)
				{
					Camera.main.GetComponent<RCCCamManager> ().DefaultCamera ();
					WinCareer ();
				}
				if (state == GameState.Lose)
				{
					Lose ();
				}
				SendGameState(state);
			}
		}

		/// <summary>
		/// Toggles the low-gear mode. Switching it on saves the current torque and top speed, drops
		/// to the first forward gear unless the car is reversing, and applies the low-gear values.
		/// Switching it off restores the saved values.
		/// </summary>
		public void LowGear()
		{
			RCCCarControllerV2 rcc = playerCarGO.GetComponent<RCCCarControllerV2>();
			if(lowGear)
			{
				rcc.engineTorque = defTorque;
				rcc.maxspeed = defMaxSpeed;
				lowGear = false;
			}
			else
			{
				defMaxSpeed = rcc.maxspeed;
				defTorque = rcc.engineTorque;
				if(!rcc.reverseGear)
					rcc.currentGear = 0;
				rcc.engineTorque = lgTorque;
				rcc.maxspeed = lgMaxSpeed;
				lowGear = true;
			}
		}

		public void DiffLock()
		{
			RCCCarControllerV2 rcc = playerCarGO.GetComponent<RCCCarControllerV2>();
			if(diffLock)
			{
				rcc.diffLock = false;
				diffLock = false;
			}
			else
			{
				rcc.diffLock = true;
				diffLock = true;
			}
		}

		/// <summary>
		/// The warning fires whenever the event has no subscribers, for example when MenuMaster is
		/// disabled.
		/// </summary>
		private void SendGameState(GameState state)
		{
			if(onGameStateChange != null)
			{
				onGameStateChange(state);
			}
			else
			{
				Debug.LogWarning ("No listeners found for event 'onGameStateChange'");
			}
		}

		/// <summary>
		/// Pause is written directly, with no event, so Update, AddCrash and CargoLost stop acting
		/// at once. After 0.7 seconds the state differs from Lose, so the change goes through.
		/// </summary>
		public IEnumerator ExplodeCar()
		{
			gameState = GameState.Pause;
			yield return new WaitForSeconds (0.7f);
			ChangeGameState (GameState.Lose);
            
		}

		/// <summary>
		/// Keeps the first instance and destroys the GameObject of any later one.
		/// </summary>
		public void singleton()
		{
			if (instance == null) {
				instance = this;
			} else {
				DestroyImmediate (gameObject);
			}
		}
	}
}
