using System.Linq;
using UnityEngine;
using Facebook;
using Steamworks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds a scene of the example host from a clean engine and services, as the host loads it.
static class Scene
{
	public static void Load(string scene, params string[] flags)
	{
		EngineLoop.Reset();
		FB.Reset();
		SteamAPI.Reset();
		Unibiller.Reset();
		if (scene == "menu") MenuScene.Build();
		else if (scene == "game") GameScene.Build(flags);
		else FbTestScene.Build();
		EngineLoop.Load();
		EngineLoop.Frames(1);
	}

	// Lines printed since the mark, as the host's console shows them.
	public static int Mark() => EngineLoop.lines.Count;
	public static string[] Since(int mark) => EngineLoop.lines.Skip(mark).ToArray();

	public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	public static void NoErrors() =>
		Assert.DoesNotContain(EngineLoop.lines, l => l.StartsWith("Error") || l.StartsWith("Exception"));
}
