using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene built by the example, with saved progress in a file of its own;
/// the scene before it is destroyed.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected Scene scene;

	protected GameTest()
	{
		File.Delete(prefs);
		Console.SetOut(output);
	}

	/// <summary>Starts the game; saved lines such as "Cash=100" stand in the file as from an earlier run.</summary>
	protected void Begin(params string[] saved)
	{
		if (saved.Length > 0) File.WriteAllLines(prefs, saved);
		PlayerPrefs.file = prefs;
		scene = Scene.Build();
	}

	/// <summary>A later run with that cash and the first levels open.</summary>
	protected void BeginLater(int openLevels = 5, int cash = 300, params string[] more)
	{
		var saved = new List<string> { "FirstRun=0", "Cash=" + cash };
		for (int i = 0; i < openLevels; i++) saved.Add("LevelState" + i + "=1");
		saved.AddRange(more);
		Begin(saved.ToArray());
	}

	protected void Do(params string[] lines) { foreach (var line in lines) scene.Do(line); }

	/// <summary>From the start menu through the level button, the ad wait and every tutorial page, past the countdown.</summary>
	protected void StartLevel(int level)
	{
		if (Shown("UIStartMenu")) Do("click PlayButton");
		Do("click CareerButton", "click Level" + level);
		PastTutorial();
	}

	protected void PastTutorial()
	{
		Do("wait 1");
		while (Find("Tutorial").activeSelf) Do("click TutorialNext");
		Do("wait 3");
	}

	protected GameObject Find(string name) => scene.Find(name);
	protected bool Shown(string name) => Find(name).activeInHierarchy;
	protected string TextOf(string name) => Find(name).GetComponent<Text>().text;
	protected string Printed => output.ToString();
	protected GameMaster.GameState State => GameMaster.instance.gameState;
	protected DataContainer Data => DataContainer.instance;
	protected RCCCarControllerV2 Car => Find("Truck").GetComponent<RCCCarControllerV2>();
	protected string Saved => File.ReadAllText(prefs);

	public void Dispose()
	{
		Engine.Clear();
		Console.SetOut(console);
		File.Delete(prefs);
	}
}
