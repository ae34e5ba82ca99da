/*
 * Checks the finer rules behind the jobs with the same GameTest helpers: checkpoint order, crash
 * counting, unlocking, timer format, gear toggles, the ad timeout, upgrade limits and first-run
 * handling.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using static Assets.Source.Masters.GameMaster.GameState;

/// <summary>The rules the jobs rest on that the job tests do not reach, by part.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void CheckpointsOnlyCountInTheLevelsOrder()
	{
		BeginLater();
		StartLevel(1);
		// A checkpoint entered out of order is ignored, and the target stays on CheckPoint1.
		Do("enter CheckPoint2");
		Assert.Contains("CheckPoint2 is not shown", Printed);
		Assert.Equal(Find("CheckPoint1").transform, GameMaster.instance.target);
		Do("enter CheckPoint1");
		Assert.Equal(Find("CheckPoint2").transform, GameMaster.instance.target);
		Do("enter CheckPoint2");
		Assert.Equal(Find("Spawn2").transform, GameMaster.instance.target);
	}

	[Fact]
	public void CrashesCountOncePerCoolDownAndExplodeOnlyPastTheLimits()
	{
		BeginLater();
		StartLevel(1);
		// Two hits within the cool-down count once. A hit of 45, and a drop of 0.5 followed by a
		// hit, each count one, which reaches 3 of 5, and a drop of 8 still doesn't lose.
		Do("hit 10", "hit 10");
		Assert.Equal("1 / 5", TextOf("CrashCounter"));
		Do("wait 1.1", "hit 45", "wait 1.1", "drop 0.5", "wait 0.3", "hit 10", "wait 1");
		Assert.Equal("3 / 5", TextOf("CrashCounter"));
		Assert.Equal(Play, State);
		Do("drop 8", "wait 1");
		Assert.Equal(Play, State);
	}

	[Fact]
	public void LevelsWithoutCrashesCountNone()
	{
		BeginLater();
		StartLevel(4);
		Do("hit 100", "wait 1");
		Assert.Equal(0, GameMaster.instance.crashCounter);
		Assert.Equal(Play, State);
	}

	[Fact]
	public void WinningOpensTheNextLevelOnlyWhenBlocked()
	{
		// The saved 2 must load as Clear, since winning leaves it Clear rather than Open.
		BeginLater(openLevels: 1, more: "LevelState1=2");
		StartLevel(1);
		Do("enter CheckPoint1", "enter CheckPoint2", "enter Spawn2");
		Assert.Equal(DataContainer.LevelSettings.LevelState.Clear, Data.levelSettings[1].state);
	}

	[Fact]
	public void TheLastLevelHasNoNextLevel()
	{
		BeginLater();
		StartLevel(5);
		Do("enter CheckPoint3", "enter CheckPoint1", "enter Spawn1");
		Assert.Equal(Win, State);
		Assert.False(Find("NextLevelButton").GetComponent<Button>().interactable);
	}

	[Fact]
	public void TheTimerRoundsBeforeSplittingMinutes()
	{
		BeginLater();
		StartLevel(2);
		Assert.True(Shown("TimerPanel"));
		// Waiting the timer minus 59.6 s leaves 59.6 s, which rounds to 60 and shows 01:00;
		// splitting first would give 0 minutes and 59.6 s.
		Do("wait " + (GameMaster.instance.timer - 59.6f).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.Equal("01:00", TextOf("Timer"));
	}

	[Fact]
	public void LowGearAndDiffLockToggleBack()
	{
		BeginLater();
		StartLevel(1);
		Do("click LowOff", "click LowOn", "click DiffOff", "click DiffOn");
		Assert.False(GameMaster.instance.lowGear);
		Assert.Equal(3000, Car.engineTorque);
		Assert.Equal(110, Car.maxspeed);
		Assert.True(Shown("LowOff"));
		Assert.False(Car.diffLock);
		Assert.True(Shown("DiffOff"));
	}

	[Fact]
	public void TheAdWaitEndsOnItsTimeoutWhenNoAdLoads()
	{
		BeginLater();
		// With AdMobOn off, no ad loads, and the wait ends between 3.5 s and 4.1 s.
		Find("AdMob").GetComponent<AdMobOn>().enabled = false;
		Do("click PlayButton", "click CareerButton", "click Level1", "wait 3.5");
		Assert.True(Shown("LoadingScreen"));
		Do("wait 0.6");
		Assert.True(Shown("Tutorial"));
	}

	[Fact]
	public void UpgradesCostingMoreThanTheCashOrPastTheTopAreNotSold()
	{
		BeginLater(cash: 100, more: "Brakes0=3");
		Do("click PlayButton", "click GarageButton", "click EngineButton");
		Assert.Contains("EngineButton takes no click", Printed);
		// Called directly, UpgradeEngine still refuses a 200 engine with 100 cash.
		Find("Garage").GetComponent<UpgradeMaster>().UpgradeEngine();
		Assert.Equal(100, Data.userCash);
		Assert.Equal("LEVEL 1", TextOf("EngineLevel"));
		Assert.False(Shown("BrakesButton"));
		Assert.Equal("LEVEL 3", TextOf("BrakesLevel"));
	}

	[Fact]
	public void OnlyTheFirstVisitOfAFirstRunResetsAndALaterRunSkipsTheIntroductions()
	{
		Begin();
		// Only the first visit resets the cash: 300 less the 200 engine leaves 100.
		Do("click PlayButton", "click GarageButton", "click EngineButton", "click BackButton", "click PlayButton");
		Assert.Equal(100, Data.userCash);
		Begin();
		Do("click PlayButton", "click CareerButton", "click Level1", "wait 1");
		Assert.Equal(Data.levelSettings[0].tutorial, TextOf("TutorialText"));
		Do("click TutorialNext");
		Assert.Equal(Play, State);
		Assert.False(Shown("ChooseSteering"));
	}

	[Fact]
	public void FreeRideAfterATimedLevelRunsPastTheOldTimer()
	{
		BeginLater();
		StartLevel(2);
		Do("click PauseButton", "click PauseMenuButton", "click FreeRideButton");
		PastTutorial();
		// 100 s is past the 91 s wait that loses level 2.
		Do("wait 100");
		Assert.Equal(Play, State);
	}
}
