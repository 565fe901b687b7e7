// The Player's start: `dotnet run --project Player [saveFolder] [maxFrames]`. It keeps the game's saves in the folder
// given (a folder of the system's temporary files by default), prints the engine's log, and ends once the menu is
// ready or after the frames given, saying which.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "GunSimulatorSave");
		Directory.CreateDirectory(Application.persistentDataPath);
		int maxFrames = args.Length > 1 ? int.Parse(args[1]) : 3000;
		Levels.Begin();
		bool ready = PlayerLoop.StepUntil(() => MenuInterface.selfReference && MenuInterface.selfReference.gameIsReady, maxFrames);
		Console.WriteLine(ready
			? "Player: the menu is ready (level " + Application.loadedLevelName + ", frame " + Time.frameCount + ")."
			: "Player: the menu was not ready after " + maxFrames + " frames (level " + Application.loadedLevelName + ").");
		return ready ? 0 : 1;
	}
}
