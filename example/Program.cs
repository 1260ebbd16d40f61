// Starts the game as the engine does: loads the scene on a device, calls Awake and Start, runs the frames for
// a few seconds of the engine's clock, then sends the app to the background and back, and quits.
// Arguments, all optional: platform (a RuntimePlatform name, Android by default), screen width and height in
// pixels (1920 1080), dpi (440).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		RuntimePlatform platform = args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.Android;
		int width = args.Length > 1 ? int.Parse(args[1]) : 1920;
		int height = args.Length > 2 ? int.Parse(args[2]) : 1080;
		float dpi = args.Length > 3 ? float.Parse(args[3], CultureInfo.InvariantCulture) : 440f;

		LoopHandler loop = Scene.Build(platform, width, height, dpi);
		loop.Awake();
		loop.Start();
		for (int frame = 0; frame < 6 * 60; frame++) EngineLoop.Frame(1f / 60f);
		loop.OnApplicationPause(true);
		loop.OnApplicationPause(false);
		loop.OnApplicationQuit();
	}
}
