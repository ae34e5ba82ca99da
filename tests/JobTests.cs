/*
 * Plays the game's main jobs end to end. Each test starts a scene with Begin or BeginLater, drives
 * it with text commands through Do, StartLevel and PastTutorial, then checks the game state, the
 * objects and texts shown, the console output and the saved prefs file. Level buttons count from 1
 * while DataContainer's level list counts from 0, so Level1 is levelSettings[0]. A saved
 * LevelState of 1 stands for Open.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assets.Source.Audio;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using Assets.Source.Misc;
using static Assets.Source.Masters.GameMaster.GameState;
using Object = UnityEngine.Object;

/// <summary>One test a job of the game, from the start to what the player sees.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void StartShowsTheStartMenuMakesAudioRequestsTheBannerAndNotesTheFirstRun()
	{
		// With no saved lines the prefs file stays absent, so this is a first run, and the game
		// writes a FirstRun key back.
		Begin();
		Assert.Equal(StartMenu, State);
		Assert.True(Shown("UIStartMenu"));
		Assert.NotNull(Find("MenuCamera").GetComponent<AudioSource>());
		Assert.Contains("banner requested", Printed);
		Assert.True(Data.firstRun);
		Assert.Contains("FirstRun=", Saved);
	}

	[Fact]
	public void ModeMenuOnAFirstRunResetsTheDataAndGoesBack()
	{
		// There is no FirstRun=0 line, so this is still a first run and the mode menu overwrites
		// the saved values: cash goes back to 300 and level index 1 goes back to Block.
		Begin("Cash=999", "LevelState1=2");
		Do("click PlayButton");
		Assert.True(Shown("ChangeModeMenu"));
		Assert.Equal(300, Data.userCash);
		Assert.Equal(DataContainer.LevelSettings.LevelState.Block, Data.levelSettings[1].state);
		Assert.True(Data.showMainTutorial && Data.showControlsSetup);
		Do("click BackButton");
		Assert.Equal(StartMenu, State);
		Assert.True(Shown("UIStartMenu"));
	}

	[Fact]
	public void LevelButtonsShowLockedOrOpenFromTheSavedStates()
	{
		// openLevels 2 saves levels 0 and 1 as open, so Level2 shows its number. Level3 has
		// nothing saved, so it shows a lock and empty text and takes no click.
		BeginLater(openLevels: 2);
		Do("click PlayButton", "click CareerButton");
		Assert.Equal("2", TextOf("Level2Text"));
		Assert.False(Shown("Lock2"));
		Assert.Equal("", TextOf("Level3Text"));
		Assert.True(Shown("Lock3"));
		Do("click Level3");
		Assert.Contains("Level3 takes no click", Printed);
		Assert.True(Shown("UILevelsMenu"));
	}

	[Fact]
	public void CareerLevelStartsThroughAdTutorialAndCountdown()
	{
		Begin();
		Do("click PlayButton", "click CareerButton", "click Level1");
		Assert.True(Shown("LoadingScreen"));
		// A first run shows gameTutorialMessages pages 0 and 1, then after two more clicks the
		// level's own tutorial; one more click starts play with the countdown at 3.
		Do("wait 1");
		Assert.Equal(Data.gameTutorialMessages[0], TextOf("TutorialText"));
		Do("click TutorialNext");
		Assert.Equal(Data.gameTutorialMessages[1], TextOf("TutorialText"));
		Do("click TutorialNext", "click TutorialNext");
		Assert.Equal(Data.levelSettings[0].tutorial, TextOf("TutorialText"));
		Do("click TutorialNext");
		Assert.Equal(Play, State);
		Assert.Equal("3", TextOf("Countdown"));
		Do("wait 2");
		Assert.Equal("GO!", TextOf("Countdown"));
		Assert.Equal(Find("Spawn1").transform.position, Find("Truck").transform.position);
		Assert.True(Shown("CheckPoint1"));
		Assert.False(Shown("CheckPoint2"));
		// At the start only the first checkpoint is shown, and the counter reads the crashes
		// against level 1's limit of 5.
		Assert.Equal("0 / 5", TextOf("CrashCounter"));
		Assert.True(Shown("ChooseSteering"));
	}

	[Fact]
	public void CheckpointsToTheFinishWinTheLevel()
	{
		BeginLater(openLevels: 1);
		StartLevel(1);
		// Level 1 is won by entering its two checkpoints in order and then Spawn2: 300 cash plus
		// the bonus of 100 gives 400, and Level2 opens and is saved as LevelState1=1.
		Do("enter CheckPoint1", "enter CheckPoint2", "enter Spawn2");
		Assert.Equal(Win, State);
		Assert.True(Shown("WinScreen"));
		Assert.Equal("100", TextOf("BonusText"));
		Assert.Equal(400, Data.userCash);
		Assert.Equal(DataContainer.LevelSettings.LevelState.Clear, Data.levelSettings[0].state);
		Assert.Equal(DataContainer.LevelSettings.LevelState.Open, Data.levelSettings[1].state);
		Assert.Contains("Cash=400", Saved);
		Assert.Contains("LevelState1=1", Saved);
		Assert.Contains("Rate us", Printed);
		Assert.True(Find("NextLevelButton").GetComponent<Button>().interactable);
	}

	/// <summary>
	/// Each row gives a level and commands joined by ';'. Level 2 loses on a 91 s wait, and on
	/// three hits spaced past the crash cool-down. Level 1 loses on a drop of 3 before a hit, on a
	/// lone hit of 60, on a held roll and on a drop of 12. Level 3 loses when its cargo leaves the
	/// bed.
	/// </summary>
	[Theory]
	[InlineData(2, "wait 91")]
	[InlineData(2, "hit 10;wait 1.1;hit 10;wait 1.1;hit 10")]
	[InlineData(1, "drop 3;wait 0.3;hit 10")]
	[InlineData(1, "hit 60")]
	[InlineData(1, "roll 120;wait 1.2")]
	[InlineData(1, "drop 12")]
	[InlineData(3, "exit CargoBed Cargo(Clone)")]
	public void LosingEndsTheRunAndRestartPlaysAgain(int level, string commands)
	{
		BeginLater();
		StartLevel(level);
		Do(commands.Split(';'));
		// The extra second lets a loss that comes after a delay take effect before the checks.
		Do("wait 1");
		Assert.Equal(Lose, State);
		Assert.True(Shown("LoseScreen"));
		Assert.False(Find("Truck").activeSelf);
		Do("click RestartButton", "wait 1");
		Assert.Equal(Play, State);
		Assert.True(Find("Truck").activeSelf);
	}

	[Fact]
	public void CargoLevelsCarryCargoAndLogLevelsWinAtTheLogCount()
	{
		BeginLater();
		// Level 3 spawns cargo and hides the crane button. Level 4, reached through the pause
		// menu, which leads to the mode menu, has no cargo, shows the crane and spawns two logs.
		StartLevel(3);
		Assert.NotNull(Find("Cargo(Clone)"));
		Assert.False(Shown("CraneButton"));
		Do("click PauseButton", "click PauseMenuButton");
		StartLevel(4);
		Assert.Null(Find("Cargo(Clone)"));
		Assert.True(Shown("CraneButton"));
		Assert.Equal(2, Object.FindObjectsOfType<Log>().Length);
		// Enter, exit and enter leave one log in the bed, so play goes on. A second log reaches
		// the count and wins a little over a second later, with a bonus of 250.
		Do("enter CargoBed Log(Clone)", "exit CargoBed Log(Clone)", "enter CargoBed Log(Clone)", "wait 2");
		Assert.Equal(Play, State);
		Do("enter CargoBed Log(Clone)", "wait 1.1");
		Assert.Equal(Win, State);
		Assert.Equal("250", TextOf("BonusText"));
	}

	[Fact]
	public void FreeRidePaysForDeliveredLogsWithoutLimits()
	{
		BeginLater();
		// Free ride starts at Spawn5 and makes Spawn1 the delivery point, with a FinishContainer
		// that Spawn5 lacks.
		Do("click PlayButton", "click FreeRideButton");
		PastTutorial();
		Assert.Equal(Play, State);
		Assert.Equal(Find("Spawn5").transform.position, Find("Truck").transform.position);
		Assert.Null(Find("Spawn5").GetComponent<FinishContainer>());
		Assert.NotNull(Find("Spawn1").GetComponent<FinishContainer>());
		Assert.Equal(2, Object.FindObjectsOfType<Log>().Length);
		// A delivered log pays 100 (300 to 400) and leaves the scene. A hit of 100, more than
		// enough to lose a level, raises no crash panel here.
		Do("enter Spawn1 Log(Clone)");
		Assert.Equal(400, Data.userCash);
		Assert.Single(Object.FindObjectsOfType<Log>());
		Do("hit 100");
		Assert.False(Shown("CrashPanel"));
		// Split gives one more piece than there are matches, so the difference between the two
		// counts is the number of new interstitials, and that is one over the 240 s wait.
		int ads = Printed.Split("interstitial shown").Length;
		Do("wait 240");
		Assert.Equal(ads + 1, Printed.Split("interstitial shown").Length);
		// In 60 s more the logs grow from the one left to three, and there is still no time limit.
		Do("wait 60");
		Assert.Equal(3, Object.FindObjectsOfType<Log>().Length);
		Assert.Equal(Play, State);
	}

	[Fact]
	public void PauseMapMenuAndNextLevel()
	{
		BeginLater();
		StartLevel(1);
		// Both pausing and the map stop time with Time.timeScale 0, and resuming and closing the
		// map set it back to 1.
		Do("click PauseButton");
		Assert.Equal(Pause, State);
		Assert.True(Shown("PauseScreen"));
		Assert.Equal(0, Time.timeScale);
		Do("click ResumeButton");
		Assert.Equal(Play, State);
		Assert.Equal(1, Time.timeScale);
		Do("click MapButton");
		Assert.True(Shown("Map"));
		Assert.Equal(0, Time.timeScale);
		Do("click MapButton");
		Assert.Equal(1, Time.timeScale);
		// After a win, NextLevelButton goes through level 2's tutorial; currentLevel counts from
		// 0, so it reads 1. The pause menu's menu button then hides the truck.
		Do("enter CheckPoint1", "enter CheckPoint2", "enter Spawn2", "click NextLevelButton");
		PastTutorial();
		Assert.Equal(Play, State);
		Assert.Equal(1, Data.currentLevel);
		Assert.True(Shown("TimerPanel"));
		Do("click PauseButton", "click PauseMenuButton");
		Assert.Equal(LevelsMenu, State);
		Assert.True(Shown("ChangeModeMenu"));
		Assert.False(Find("Truck").activeSelf);
	}

	[Fact]
	public void UpgradeShopSellsLevelsThatApplyAtTheNextStart()
	{
		// The first engine, brakes and tires levels spend all 600 cash. The engine's price rises
		// to 400 and its button turns off, since 0 cash can't pay for it.
		BeginLater(cash: 600);
		Do("click PlayButton", "click GarageButton");
		Assert.Equal("200", TextOf("EnginePrice"));
		Assert.Equal("LEVEL 1", TextOf("EngineLevel"));
		Do("click EngineButton", "click BrakesButton", "click TiresButton");
		Assert.Equal(0, Data.userCash);
		Assert.Equal("400", TextOf("EnginePrice"));
		Assert.Equal("LEVEL 2", TextOf("TiresLevel"));
		Assert.False(Find("EngineButton").GetComponent<Button>().interactable);
		Do("click GarageClose");
		// Bought levels apply when the level starts: the engine torque is 3150, against the 3000
		// that the low-gear test restores, with brake 5250 and grip 0.91.
		StartLevel(1);
		Assert.Equal(3150, Car.engineTorque);
		Assert.Equal(5250, Car.brake);
		Assert.Equal(0.91f, GameMaster.instance.grip, 3);
	}

	[Fact]
	public void SteeringChoiceAppliesToTheCarAndTheControls()
	{
		// A saved ControlType of 1 loads as the steering wheel.
		BeginLater(more: "ControlType=1");
		StartLevel(1);
		Assert.True(Shown("SteeringWheel"));
		Assert.False(Shown("LeftArrow"));
		Assert.True(Car.steeringWheelControl);
		// Each choice hides the chooser and sets the car's flags: gyro turns on accelerometer
		// steering and hides the wheel, arrows clears both flags, and wheel is stored as WHEEL.
		Do("click PauseButton", "click PauseMenuButton", "click SteeringButton", "click GyroButton");
		Assert.False(Shown("ChooseSteering"));
		Assert.True(Car.useAccelerometerForSteer);
		Assert.False(Find("SteeringWheel").activeSelf);
		Do("click SteeringButton", "click ArrowsButton");
		Assert.False(Car.steeringWheelControl || Car.useAccelerometerForSteer);
		Assert.True(Find("LeftArrow").activeSelf);
		Do("click SteeringButton", "click WheelButton");
		Assert.True(Car.steeringWheelControl);
		Assert.True(Find("SteeringWheel").activeSelf);
		Assert.Equal(DataContainer.ControlTypes.WHEEL, Data.controlType);
	}

	[Fact]
	public void GearBoxLowGearAndDiffLock()
	{
		BeginLater();
		StartLevel(1);
		Do("slide GearBox 1");
		Assert.True(Car.reverseGear);
		Assert.False(Car.automaticGear);
		Do("slide GearBox 0");
		Assert.False(Car.reverseGear);
		// Low gear caps maxspeed at 15 and raises the torque to 5000. LowOn/LowOff and
		// DiffOn/DiffOff are shown one at a time, one button for each state.
		Do("click LowOff");
		Assert.True(GameMaster.instance.lowGear);
		Assert.Equal(15, Car.maxspeed);
		Assert.Equal(5000, Car.engineTorque);
		Assert.True(Shown("LowOn"));
		Assert.False(Shown("LowOff"));
		Do("click DiffOff");
		Assert.True(Car.diffLock);
		Assert.True(Shown("DiffOn"));
	}

	[Fact]
	public void HeadlightsAndCrane()
	{
		BeginLater();
		StartLevel(1);
		Do("click LightButton");
		Assert.True(Find("HeadLight").activeSelf);
		// After the restart, the click turns the light off, so the restart left it on.
		Do("click PauseButton", "click PauseRestartButton", "wait 1", "click LightButton");
		Assert.False(Find("HeadLight").activeSelf);
		// Holding the slider at 1 for a second turns the joint to between 50 and 70 degrees. On
		// release the slider springs back to 0.5 and the joint keeps its angle.
		Do("click CraneButton", "press CraneArm", "slide CraneArm 1", "wait 1");
		float turned = Find("CraneArmJoint").transform.localRotation.eulerAngles.x;
		Assert.InRange(turned, 50, 70);
		Do("release CraneArm", "wait 1");
		Assert.Equal(0.5f, Find("CraneArm").GetComponent<Scrollbar>().value);
		Assert.Equal(turned, Find("CraneArmJoint").transform.localRotation.eulerAngles.x, 0);
	}

	[Fact]
	public void CashCounterMinimapButtonNudgeAndLevelObjects()
	{
		BeginLater();
		Do("click PlayButton");
		Assert.Equal("300", TextOf("MoneyText"));
		Do("press CareerButton");
		Assert.Equal(-3, Find("CareerButton").transform.position.y);
		Do("release CareerButton");
		Assert.Equal(0, Find("CareerButton").transform.position.y);
		StartLevel(1);
		// The minimap point follows 10 units above the truck.
		Assert.Equal(Find("Truck").transform.position + Vector3.up * 10, Find("CarPoint").transform.position);
		Do("enter CheckPoint1", "enter CheckPoint2", "enter Spawn2");
		Assert.Equal("400", TextOf("MoneyText"));
		Assert.True(Find("LevelObjects1").activeSelf);
		Do("click NextLevelButton");
		Assert.False(Find("LevelObjects1").activeSelf);
		Assert.True(Find("LevelObjects2").activeSelf);
	}

	[Fact]
	public void AdsPromptsMusicAndSounds()
	{
		BeginLater();
		Do("click PlayButton");
		Assert.Equal("MenuMusic", AudioMaster.instance.BGSource.clip.name);
		Assert.True(AudioMaster.instance.BGSource.isPlaying);
		StartLevel(1);
		Assert.Contains("interstitial shown", Printed);
		Assert.Contains("GMHZ: ad shown", Printed);
		Assert.Equal("LevelMusic", AudioMaster.instance.BGSource.clip.name);
		Assert.True(AudioMaster.instance.basesAudios.All(a => a.isPlaying));
		Do("enter CheckPoint1", "enter CheckPoint2", "enter Spawn2");
		Assert.Equal("LevelComplete", AudioMaster.instance.levelResultSource.clip.name);
		Assert.False(AudioMaster.instance.BGSource.isPlaying);
		Assert.Contains("Rate us", Printed);
	}

	[Fact]
	public void ProgressIsKeptAcrossARestart()
	{
		// The first run resets cash to 300, the engine costs 200 and the win pays 100. The second
		// Begin reads the same file without rewriting it, so it loads 200 cash.
		Begin();
		Do("click PlayButton", "click GarageButton", "click EngineButton", "click GarageClose", "click SteeringButton", "click WheelButton");
		StartLevel(1);
		Do("enter CheckPoint1", "enter CheckPoint2", "enter Spawn2");
		Begin();
		Assert.Equal(200, Data.userCash);
		Assert.Equal(DataContainer.LevelSettings.LevelState.Open, Data.levelSettings[1].state);
		Assert.Equal(1, Data.upgradesData[0].engine);
		Assert.Equal(DataContainer.ControlTypes.WHEEL, Data.controlType);
		Assert.False(Data.firstRun);
	}
}
