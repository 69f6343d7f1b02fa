// Plays the Unity player's part: registers the scenes, loads the one named on the command line
// (optionally a frame count after it), runs frames and prints what the game drew in the last one.
// What the game prints shows as it happens.
using System;
using StandIn;

public static partial class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.WriteLine("usage: example <scene> [frames]");
			return 1;
		}
		RegisterScenes();
		Host.LoadScene(args[0]);
		Host.Step(args.Length > 1 ? int.Parse(args[1]) : 100);
		Console.WriteLine("-- drawn in the last frame:");
		foreach (string line in Host.Drawn) Console.WriteLine(line);
		return 0;
	}

	public static void RegisterScenes()
	{
		RegisterMDone();
		RegisterGarage();
		RegisterRaces();
	}

	static partial void RegisterMDone();
	static partial void RegisterGarage();
	static partial void RegisterRaces();
}
