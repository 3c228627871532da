// The example host: builds one scene as Unity would load it, then runs frames from lines typed on standard input.
using System;
using UnityEngine;

static class Program
{
	const string Usage = "usage: dotnet run --project examples/Host -- menu|game|fbtest [flags...]\n" +
		"input, one a line: frames N | key KEYCODE | click NAME | type LABEL|TEXT | quit";

	static int Main(string[] args)
	{
		if (args.Length == 0) { Console.WriteLine(Usage); return 1; }
		EngineLoop.Reset();
		switch (args[0])
		{
			case "menu": MenuScene.Build(); break;
			case "game": GameScene.Build(args[1..]); break;
			case "fbtest": FbTestScene.Build(); break;
			default: Console.WriteLine(Usage); return 1;
		}
		EngineLoop.Load();
		EngineLoop.Frames(1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (cmd)
			{
				case "quit": return 0;
				case "frames" when int.TryParse(arg, out int n) && n > 0: EngineLoop.Frames(n); break;
				// A KeyCode name (e.g. LeftArrow, Space), held for the next frame; one frame runs.
				case "key" when Enum.TryParse(arg, true, out KeyCode key) && !int.TryParse(arg, out _):
					EngineLoop.Hold(key); EngineLoop.Frames(1); break;
				// A Button's GameObject name or an OnGUI button label; one frame runs.
				case "click" when arg != "": EngineLoop.Click(arg); EngineLoop.Frames(1); break;
				// `type LABEL|TEXT`: split at the first '|', so a label may hold spaces; the text goes
				// into the text field drawn after that label; one frame runs.
				case "type" when arg.Contains('|'):
					int bar = arg.IndexOf('|');
					EngineLoop.Type(arg.Substring(0, bar).Trim(), arg.Substring(bar + 1)); EngineLoop.Frames(1); break;
				default: Console.WriteLine(Usage); break;
			}
		}
		return 0;
	}
}
