// The start: builds the scene, then plays the player's commands from standard input, one a line, until the input ends.
using System;

public static class Program
{
	public static void Main()
	{
		var scene = Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
			scene.Do(line);
	}
}
