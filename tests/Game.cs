using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's scene on a device, as the program runs it, with the game's shared state back at its start.
public static class Game
{
	public static LoopHandler Build(RuntimePlatform platform = RuntimePlatform.Android, int width = 1920, int height = 1080, float dpi = 440f)
	{
		StageHandler.raceCup = StageHandler.BEACH_CUP;
		StageHandler.stageId = StageHandler.NONE;
		StageHandler.selectedPlayer = RacerHandler.FOX_ROCK;
		AudioManager.playingMusic = AudioManager.NONE;
		AudioManager.playedSoundFX.Clear();
		return Scene.Build(platform, width, height, dpi);
	}

	// Awake and Start, as the engine calls them; returns what the program printed.
	public static string Start(LoopHandler loop)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			loop.Awake();
			loop.Start();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static LoopHandler Started(RuntimePlatform platform = RuntimePlatform.Android, int width = 1920, int height = 1080, float dpi = 440f)
	{
		LoopHandler loop = Build(platform, width, height, dpi);
		Start(loop);
		return loop;
	}

	// The engine's frames for that long on its clock.
	public static void Frames(float seconds)
	{
		for (float time = 0f; time < seconds; time += 1f / 60f) EngineLoop.Frame(1f / 60f);
	}

	public static ButtonStandardHandler Button(SpriteRenderer renderer)
	{
		return (ButtonStandardHandler)renderer.GetComponent(typeof(ButtonStandardHandler));
	}
}
