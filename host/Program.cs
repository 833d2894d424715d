// The start: plays the Unity player's part from a console. Options: --data FOLDER (saved profile
// and the server stand-in's store, default ./data), --device ID (the device signing in),
// --server-delay SECONDS (how long the server stand-in takes to answer). Commands come on standard
// input, one per line; see Commands.
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Scenes.Start(Option(args, "--data", "data"), Option(args, "--device", "device-1"),
				float.Parse(Option(args, "--server-delay", "0.1"), CultureInfo.InvariantCulture));
			string line;
			while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				if (!Commands.Run(line)) break;
			}
			return Player.Errors + Commands.Failures > 0 ? 1 : 0;
		}

		static string Option(string[] args, string name, string fallback)
		{
			int at = Array.IndexOf(args, name);
			return at >= 0 && at + 1 < args.Length ? args[at + 1] : fallback;
		}
	}
}
