// Stand-in for the SteamManager script that comes with Steamworks.NET: runs the call results each frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	// True while the object SteamAPI.Init() adds is in the scene (so off until Init).
	public static bool Initialized { get { return FindObjectOfType<SteamManager>() != null; } }

	internal static void Create()
	{
		if (!Initialized) new GameObject("SteamManager").AddComponent<SteamManager>();
	}

	void Update() { SteamAPI.RunCallbacks(); }
}
