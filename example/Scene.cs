// Plays the engine's part: builds in code the objects the game's scene holds, joins them as the scene does, runs the frames and acts out the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Source.Audio;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;

public class Scene
{
	/// <summary>
	/// Seconds per frame, passed to Engine.Frame by every Tick. wait turns seconds into frames by
	/// it: wait 1 gives Math.Round(1 / (1/30)) = 30 frames, 29 from its loop and one from the Tick
	/// at the end of Act.
	/// </summary>
	public const float FrameTime = 1f / 30;
	// The car's height when it stands on the terrain, whose top is at 0.
	const float restHeight = 0.5f;
	/// <summary>
	/// The screens Show reports, in this order. Show reads named[n] for each, so every name here
	/// must be one that Create gave to Make; otherwise show throws a KeyNotFoundException, which Do
	/// prints as an error.
	/// </summary>
	static readonly string[] screens = { "UIStartMenu", "ChangeModeMenu", "Garage", "UILevelsMenu", "Tutorial", "LoadingScreen", "UIGame", "UIGameCrane", "Map", "ChooseSteering", "PauseScreen", "WinScreen", "LoseScreen" };

	/// <summary>
	/// Commands whose second word names an object. Act looks that object up and refuses it when it
	/// is missing or not active in the hierarchy.
	/// </summary>
	static readonly string[] withName = { "click", "press", "release", "slide", "enter", "exit" };
	/// <summary>
	/// Commands that take a number. It is the third word when the command also takes a name, as in
	/// slide GearBox 0.5, and the second otherwise, as in wait 2. slide is in both lists.
	/// </summary>
	static readonly string[] withNumber = { "slide", "wait", "hit", "roll", "drop" };

	/// <summary>
	/// Every object made through Make, by name. A later Make with the same name replaces the entry,
	/// and Find scans live objects for any name not found here.
	/// </summary>
	readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
	GameObject car;

	/// <summary>
	/// Parenting happens before SetActive, so the change of activeInHierarchy that SetActive
	/// reports is measured within the final hierarchy.
	/// </summary>
	GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent ? parent.transform : null;
		go.SetActive(active);
		named[name] = go;
		return go;
	}

	/// <summary>
	/// A null onClick leaves the button with no listener, for callers that add one later, as the
	/// level buttons do once their LevelButton exists.
	/// </summary>
	Button MakeButton(string name, GameObject parent, UnityAction onClick, bool active = true)
	{
		var go = Make(name, parent, active);
		go.AddComponent<ButtonMovement>();
		var button = go.AddComponent<Button>();
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	Text MakeText(string name, GameObject parent, string text = "", bool active = true)
	{
		var t = Make(name, parent, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// Makes objects named name1 to nameCount and hands each one, with its number counted from 1,
	/// to make, so the array index is that number minus 1. Row("Spawn", 7, ...) puts Spawn1 to
	/// Spawn7 in slots 0 to 6.
	/// </summary>
	T[] Row<T>(string name, int count, Func<GameObject, int, T> make) =>
		Enumerable.Range(1, count).Select(i => make(Make(name + i), i)).ToArray();

	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>Builds the scene, loads it (Awake, OnEnable) and runs its first frame (Start).</summary>
	public static Scene Build()
	{
		Engine.Clear();
		var s = new Scene();
		// Create must run before Engine.Load. AddComponent wakes a Behaviour at once only when the
		// engine is loaded, so each script added here waits for Load, by which time Create has set
		// its fields.
		s.Create();
		Engine.Load();
		s.Tick();
		return s;
	}

	void Create()
	{
		Make("GameData").AddComponent<DataContainer>();
		var audio = Make("Audio").AddComponent<AudioMaster>();
		audio.menuMusic = Clip("MenuMusic");
		audio.levelMusic = Clip("LevelMusic");
		audio.startSound = Clip("StartSound");
		audio.levelComplete = Clip("LevelComplete");
		audio.levelFailed = Clip("LevelFailed");
		audio.buttonClick = Clip("ButtonClick");
		audio.gearShift = Clip("GearShift");
		var gm = Make("GameMaster").AddComponent<GameMaster>();
		var ui = Make("UIMaster").AddComponent<UIMaster>();
		var menu = Make("MenuMaster").AddComponent<MenuMaster>();
		var ads = Make("AdMob");
		ads.AddComponent<AdMobPlugin>();
		menu.adMobMan = ads.AddComponent<AdMobOn>();
		Make("GMHZ").AddComponent<GMHZ_Show>();

		// Tagged MainCamera so that Camera.main, where AudioMaster.RecreateSources adds its
		// sources, is this camera.
		menu.menuCamera = Make("MenuCamera", tag: "MainCamera").AddComponent<Camera>();
		var gameCamera = Make("GameCamera", active: false);
		menu.gameCamera = gameCamera.AddComponent<Camera>();
		gameCamera.AddComponent<RCCCamManager>().carCamera = gameCamera.AddComponent<RCCCarCamera>();
		gm.GameCameraGameObject = gameCamera;

		// The truck.
		car = Make("Truck", tag: "Player");
		// Starts at rest on the terrain at the origin, 100 metres short of Spawn1.
		car.transform.position = new Vector3(0, restHeight, 0);
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		car.AddComponent<RCCCarControllerV2>();
		var hit = car.AddComponent<HitTheGround>();
		hit.explosion = Make("Explosion", car).AddComponent<ParticleSystem>();
		// The truck carries three AudioSources: HitTheGround's, the mud source and the ambient
		// one. GetComponent<AudioSource> on the truck returns the first, HitTheGround's.
		hit.audioSource = car.AddComponent<AudioSource>();
		gm.MudAudioSource = car.AddComponent<AudioSource>();
		audio.basesAudios = new[] { car.AddComponent<AudioSource>() };
		var lights = car.AddComponent<HeadLights>();
		// The light starts hidden, matching HeadLights.lightsOn, which starts false, so the first
		// ChangeLight shows it.
		lights.lights = new[] { Make("HeadLight", car, false) };
		var bed = Make("CargoBed", car);
		bed.AddComponent<Collider>().isTrigger = true;
		bed.AddComponent<CargoCollider>();
		gm.playerCarGO = car;
		// Single-entry arrays. The only car sits at index 0, which is DataContainer's default
		// currentCar and its one UpgradesData entry.
		gm.CarGameObjects = new[] { car };
		gm.EngineFloats = new[] { 3000f };
		gm.BreaksFloats = new[] { 5000f };
		gm.HeadLightsesCar = new[] { lights };
		gm.UpCamerTransform = new[] { Make("UpCam", car).transform };
		gm.WheelCamerTransform = new[] { Make("WheelCam", car).transform };
		gm.CabinaCamerTransform = new[] { Make("CabinCam", car).transform };

		// The world: terrain, seven spawn points with their arrows, checkpoints, log spawns, the objects to copy.
		Make("Terrain", tag: "Terrain").AddComponent<Collider>();
		gm.spawnPoints = Row("Spawn", 7, (g, i) =>
		{
			// Spawn i stands at x = 100 i, so Spawn1 is at 100 and Spawn7 at 700. Its hidden arrow
			// is one metre above it.
			g.transform.position = new Vector3(100 * i, restHeight, 0);
			Make("ArrowGO", g, false).transform.position = g.transform.position + Vector3.up;
			return g.transform;
		});
		gm.checkPoints = Row("CheckPoint", 3, (g, i) =>
		{
			// Checkpoints start hidden. ind counts from 1 (CheckPoint1 has ind 1), the same
			// numbering that levelSettings' checkPoints lists use.
			g.SetActive(false);
			g.AddComponent<Collider>().isTrigger = true;
			var cp = g.AddComponent<CheckPoint>();
			cp.ind = i;
			return cp;
		});
		// LogSpawn1 and LogSpawn2 stand at x 600, z 10 and 20, beside Spawn6, where the
		// log-loading level (startPointNum 6) starts.
		gm.logSpawnPoints = Row("LogSpawn", 2, (g, i) => { g.transform.position = new Vector3(600, 0, 10 * i); return g.transform; });
		gm.logPrefab = Make("Log", tag: "Cargo");
		gm.logPrefab.AddComponent<Collider>();
		gm.logPrefab.AddComponent<Rigidbody>();
		gm.logPrefab.AddComponent<Log>();
		Engine.Prefab(gm.logPrefab);
		gm.cargoPrefab = Make("Cargo", tag: "Cargo");
		gm.cargoPrefab.AddComponent<Collider>();
		gm.cargoPrefab.AddComponent<Rigidbody>();
		Engine.Prefab(gm.cargoPrefab);
		var levelObjects = ui.gameObject.AddComponent<SetObjActiveOnLevel>();
		// Only LevelObjects1, in slot 0, starts shown, as SetActiveAndInactiveObjects would leave
		// it for gameLevel 0.
		levelObjects.levelObjects = Row("LevelObjects", 5, (g, i) => { g.SetActive(i == 1); return g; });
		ui.setActInact = levelObjects;

		// Menus.
		menu.UIStartMenu = Make("UIStartMenu");
		MakeButton("PlayButton", menu.UIStartMenu, ui.OpenLevelsMenu);
		var modeMenu = menu.ChangeModeMenu = Make("ChangeModeMenu", active: false);
		menu.UILevelsMenu = Make("UILevelsMenu", active: false);
		var garage = Make("Garage", modeMenu, false);
		var steering = ui.chooseSteeringScreen = ui.kostilUIcloseWindow = Make("ChooseSteering", active: false);
		MakeButton("CareerButton", modeMenu, () => menu.ShowScreen(menu.UILevelsMenu));
		MakeButton("FreeRideButton", modeMenu, ui.StartFreeride);
		MakeButton("GarageButton", modeMenu, () => garage.SetActive(true));
		MakeButton("SteeringButton", modeMenu, () => steering.SetActive(true));
		MakeButton("BackButton", modeMenu, ui.OpenStartMenu);
		for (int i = 1; i <= 5; i++)
		{
			var level = MakeButton("Level" + i, menu.UILevelsMenu, null).gameObject.AddComponent<LevelButton>();
			level.levelNum = i;
			level.lockGO = Make("Lock" + i, level.gameObject);
			level.lvlText = MakeText("Level" + i + "Text", level.gameObject);
			// Added only after LevelButton exists, since the listener is its LoadLevel.
			level.GetComponent<Button>().onClick.AddListener(level.LoadLevel);
		}
		MakeButton("LevelsBack", menu.UILevelsMenu, () => menu.ShowScreen(modeMenu));
		var shop = garage.AddComponent<UpgradeMaster>();
		shop.engineBtn = MakeButton("EngineButton", garage, shop.UpgradeEngine);
		shop.enginePriceText = MakeText("EnginePrice", shop.engineBtn.gameObject);
		shop.engineLevelText = MakeText("EngineLevel", garage);
		shop.brakesBtn = MakeButton("BrakesButton", garage, shop.UpgradeBrakes);
		shop.brakesPriceText = MakeText("BrakesPrice", shop.brakesBtn.gameObject);
		shop.brakesLevelText = MakeText("BrakesLevel", garage);
		shop.tiresBtn = MakeButton("TiresButton", garage, shop.UpgradeTires);
		shop.tiresPriceText = MakeText("TiresPrice", shop.tiresBtn.gameObject);
		shop.tiresLevelText = MakeText("TiresLevel", garage);
		MakeButton("GarageClose", garage, () => garage.SetActive(false));
		MakeButton("WheelButton", steering, () => { ui.ControlsDriveWheel(); steering.SetActive(false); });
		MakeButton("GyroButton", steering, () => { ui.ControlsGyro(); steering.SetActive(false); });
		MakeButton("ArrowsButton", steering, () => { ui.ControlsArrows(); steering.SetActive(false); });
		// C# evaluates Make("Money").AddComponent<MoneyCounter>() before the right-hand side, so
		// named["Money"] already holds the new object when MakeText reads it.
		Make("Money").AddComponent<MoneyCounter>().moneyText = MakeText("MoneyText", named["Money"]);

		var tutorial = menu.tutorial = ui.tutorCanvas = Make("Tutorial", active: false).AddComponent<Tutorial>();
		tutorial.text = MakeText("TutorialText", tutorial.gameObject);
		MakeButton("TutorialNext", tutorial.gameObject, ui.CloseTutorial);
		menu.loadingScreen = Make("LoadingScreen", active: false);
		MakeText("LoadingText", menu.loadingScreen, "Loading...");

		// The game's screens.
		var game = menu.UIGame = Make("UIGame", active: false);
		// The crane panel sits at the root, not under UIGame, so hiding UIGame leaves its state
		// alone.
		var crane = ui.CraneUI = menu.UIGameCrane = Make("UIGameCrane", active: false);
		var map = Make("Map", game, false);
		MakeButton("PauseButton", game, ui.PauseOn);
		MakeButton("MapButton", game, () => { ui.MapBtn(); map.SetActive(!map.activeSelf); });
		gm.LightButtonGameObject = MakeButton("LightButton", game, null);
		ui.craneButton = MakeButton("CraneButton", game, () => crane.SetActive(!crane.activeSelf)).gameObject;
		Make("Minimap", game).AddComponent<MinimapMaster>().carPoint = Make("CarPoint", game).transform;
		ui.gearBoxScrollbar = Make("GearBox", game).AddComponent<Scrollbar>();
		ui.gearBoxScrollbar.onValueChanged.AddListener(ui.ChangeGear);
		ui.gearBoxButton = MakeButton("GearBoxButton", game, null);
		ui.gearboxD = MakeButton("GearboxD", game, null).gameObject;
		// D starts shown and R hidden. The Off and On buttons below follow the same pattern, and
		// each pair calls one toggle.
		ui.gearboxR = MakeButton("GearboxR", game, null, false).gameObject;
		ui.inputs = new[] { "Gas", "Reverse" }.Select(n =>
		{
			var input = MakeButton(n, game, null).gameObject.AddComponent<RCCUIController>();
			input.gameObject.AddComponent<Image>();
			return input;
		}).ToArray();
		ui.lowOffButton = MakeButton("LowOff", game, ui.LowGear).gameObject;
		ui.lowOnButton = MakeButton("LowOn", game, ui.LowGear, false).gameObject;
		ui.diffLockOffButton = MakeButton("DiffOff", game, ui.DiffLock).gameObject;
		ui.diffLockOnButton = MakeButton("DiffOn", game, ui.DiffLock, false).gameObject;
		ui.steeringWheel = Make("SteeringWheel", game).AddComponent<RectTransform>();
		ui.arrows = new[] { MakeButton("LeftArrow", game, null).gameObject, MakeButton("RightArrow", game, null).gameObject };
		ui.crashCounter = MakeText("CrashCounter", Make("CrashPanel", game));
		ui.timerTexts = new[] { MakeText("Timer", Make("TimerPanel", game)) };
		ui.countDown = MakeText("Countdown", game, active: false).gameObject;
		// Added before Engine.Load, so joints and scrollbars are already set when
		// Manipulator.Awake reads joints.Length.
		var manipulator = car.AddComponent<Manipulator>();
		manipulator.joints = new[] { Make("CraneBaseJoint", car).transform, Make("CraneArmJoint", car).transform };
		// Scrollbar i drives joint i: CraneBase turns CraneBaseJoint and CraneArm turns
		// CraneArmJoint. They sit under UIGameCrane, so slide reaches them only while that panel
		// is shown.
		manipulator.scrollbars = new[] { "CraneBase", "CraneArm" }.Select(n =>
		{
			var bar = Make(n, crane);
			bar.AddComponent<Scrollbar>();
			return bar.AddComponent<ManipulatorScrollbar>();
		}).ToArray();

		menu.pauseScreen = Make("PauseScreen", active: false);
		MakeButton("ResumeButton", menu.pauseScreen, ui.PauseOff);
		MakeButton("PauseRestartButton", menu.pauseScreen, ui.Restart);
		MakeButton("PauseMenuButton", menu.pauseScreen, ui.ToMainMenu);
		menu.winScreen = Make("WinScreen", active: false);
		ui.bonusText = MakeText("BonusText", menu.winScreen);
		ui.nextLevelButton = MakeButton("NextLevelButton", menu.winScreen, ui.NextLevel);
		MakeButton("WinMenuButton", menu.winScreen, ui.ToMainMenu);
		menu.loseScreen = Make("LoseScreen", active: false);
		MakeButton("RestartButton", menu.loseScreen, ui.Restart);
		MakeButton("LoseMenuButton", menu.loseScreen, ui.ToMainMenu);
	}

	/// <summary>One frame; a falling car stops when it reaches the terrain.</summary>
	public void Tick()
	{
		// After the frame, a car below 0.5 is put back at 0.5 and its vertical speed is cleared,
		// with x, z and their speeds kept. After drop 5 the car stands at 2.5 falling at 5 m/s,
		// and whichever frame leaves it under 0.5 ends with it at rest.
		Engine.Frame(FrameTime);
		var rb = car.GetComponent<Rigidbody>();
		if (car.transform.position.y < restHeight)
		{
			car.transform.position = new Vector3(car.transform.position.x, restHeight, car.transform.position.z);
			rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
		}
	}

	/// <summary>The object of that name: one the scene was built with, else a live copy made since.</summary>
	public GameObject Find(string name) =>
		named.TryGetValue(name, out var go) && go ? go
		: Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

	/// <summary>Acts out one command line and then runs a frame.</summary>
	public void Do(string line)
	{
		// Splits on spaces only and drops empty words, so double spaces are accepted but a tab
		// stays inside a word.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// Any exception from Act, or from game code it sets off, is printed after error: and the
		// next line is read. The rest of that command, including its closing Tick, is skipped.
		try { Act(w); }
		catch (Exception e) { Console.WriteLine("error: " + e.Message); }
	}

	void Act(string[] w)
	{
		float number = 0;
		bool needsName = withName.Contains(w[0]), needsNumber = withNumber.Contains(w[0]);
		if (!needsName && !needsNumber && w[0] != "show")
		{
			Console.WriteLine("unknown command " + w[0]);
			return;
		}
		// ElementAtOrDefault gives null for a missing word, and TryParse fails on null. A missing
		// number therefore reports takes a number, and because this check comes first, a bare
		// slide reports that too.
		var numberText = w.ElementAtOrDefault(needsName ? 2 : 1);
		// The invariant culture takes only a point as the decimal mark, so slide GearBox 0,5 is
		// refused.
		if (needsNumber && !float.TryParse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
		{
			Console.WriteLine(w[0] + " takes a number");
			return;
		}
		GameObject target = null;
		if (needsName)
		{
			if (w.Length < 2) { Console.WriteLine(w[0] + " takes a name"); return; }
			target = Find(w[1]);
			if (target == null) { Console.WriteLine("no object named " + w[1]); return; }
			// activeInHierarchy is false when the object or any of its parents is hidden, so a
			// button on a closed screen cannot be used.
			if (!target.activeInHierarchy) { Console.WriteLine(w[1] + " is not shown"); return; }
		}
		var rb = car.GetComponent<Rigidbody>();
		switch (w[0])
		{
			case "click":
				var button = target.GetComponent<Button>();
				if (button == null) { Console.WriteLine(w[1] + " is not a button"); return; }
				// The pointer goes down and up even on a button that then refuses the click.
				Pointer(target, true);
				Pointer(target, false);
				if (button.interactable && button.enabled) button.onClick.Invoke();
				else Console.WriteLine(w[1] + " takes no click");
				break;
			case "press": Pointer(target, true); break;
			case "release": Pointer(target, false); break;
			case "slide":
				var bar = target.GetComponent<Scrollbar>();
				if (bar == null) { Console.WriteLine(w[1] + " is not a scrollbar"); return; }
				bar.value = number;
				break;
			case "wait":
				// The loop runs one frame short of the rounded count, since Act's closing Tick
				// makes up the last frame; wait 0 runs only that closing frame.
				for (int i = 1; i < Math.Round(number / FrameTime); i++) Tick();
				break;
			case "enter":
			case "exit":
				// The other collider comes from the third word when one is given, else from the
				// truck: enter CheckPoint1 hands CheckPoint1 the truck's Collider.
				var who = w.Length > 2 ? Find(w[2]) : car;
				if (who == null) { Console.WriteLine("no object named " + w[2]); return; }
				target.SendMessage(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", who.GetComponent<Collider>());
				break;
			case "hit":
				// The number is in km/h and the velocity in m/s: hit 36 sets 10 m/s along z, which
				// RCCCarControllerV2.speed reads back as 36 while there is no vertical speed.
				// Sideways speed is dropped before the collision and forward speed after it, so
				// the truck is left standing.
				rb.velocity = new Vector3(0, rb.velocity.y, number / 3.6f);
				car.SendMessage("OnCollisionEnter", new Collision());
				rb.velocity = new Vector3(0, rb.velocity.y, 0);
				break;
			// Sets the whole rotation, tilting the truck number degrees about z and clearing any
			// turn about the other axes.
			case "roll": car.transform.rotation = Quaternion.Euler(0, 0, number); break;
			case "drop":
				// Over a two-metre ledge: the car falls at that speed until it reaches the terrain.
				car.transform.position += Vector3.up * 2;
				// The number is a downward speed in m/s; x and z speeds are kept, and Tick ends
				// the fall at rest height.
				rb.velocity = new Vector3(rb.velocity.x, -number, rb.velocity.z);
				break;
			case "show": Show(); break;
		}
		// Each accepted command ends with one frame; the early returns above run none.
		Tick();
	}

	/// <summary>
	/// Reaches only the handlers on the target itself, not on its parents, in the order their
	/// components were added, each time with a fresh default event.
	/// </summary>
	static void Pointer(GameObject target, bool down)
	{
		var data = new PointerEventData();
		if (down) foreach (var h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
		else foreach (var h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
	}

	void Show()
	{
		// currentLevel counts from 0, so level 0 prints as level: 1.
		Console.WriteLine("state: " + GameMaster.instance.gameState + ", mode: " + DataContainer.instance.gameMode
			+ ", level: " + (DataContainer.instance.currentLevel + 1) + ", cash: " + DataContainer.instance.userCash);
		// Lists, in the array's order, the screens active in the hierarchy; Map is listed only
		// while both it and UIGame are shown.
		Console.WriteLine("screens: " + string.Join(", ", screens.Where(n => named[n].activeInHierarchy)));
		foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
			Console.WriteLine("  " + t.gameObject.name + ": " + t.text);
		foreach (var b in Object.FindObjectsOfType<Button>().Where(b => !b.interactable))
			Console.WriteLine("  " + b.gameObject.name + ": greyed");
	}
}
