/*
 * Application module that offers audio control through IAudioProvider, passing each call unchanged
 * to the AudioManagerRoot held as its first scene root. When loading completes it hands the
 * module's database to that root.
 */
using RenvaTra.InCommon;
using RenvaTra.Modules.AudioManagers;
using UnityEngine;

namespace RenvaTra.Modules.AudioManagers {
public class AudioManager : ApplicationModule, IAudioProvider
{
	/// <summary>
	/// Read on each access, so sceneRoots must hold an AudioManagerRoot at index 0 before any
	/// forwarded call.
	/// </summary>
	AudioManagerRoot scene { get { return sceneRoots[0] as AudioManagerRoot; } }

    public AudioManager()
    {
    }

	public override void OnValidation(OperationResultHandler pHandler)
	{
		base.OnValidation(pHandler);
	}

	public void Play (string audioItemID)
	{
		scene.Play(audioItemID);
	}

	public void PlayUnique (string audioItemID)
	{
		scene.PlayUnique(audioItemID);
	}

	public void StopChannel(string channel, float fadeOutTime)
	{
		scene.StopChannel(channel, fadeOutTime);
	}

	public override void OnLoadComplete()
	{
		AudioManagerRoot root = sceneRoots[0] as AudioManagerRoot;
		// Set before base.OnLoadComplete, so the root already holds the database when the base
		// completion runs.
		root.audioDatabase = database;
		base.OnLoadComplete();
	}


	// IAudioProvider implementation 

	public void SetChannelMute(string channel, bool value)
	{
		scene.SetChannelMute(channel, value);
	}

	public void SetChannelVolume(string channel, float value, float fadeTime = 0)
	{
		scene.SetChannelVolume(channel, value, fadeTime);
	}

	public void PauseChannel(string channel)
	{
		scene.PauseChannel(channel);
	}

	public void PlayChannel(string channel)
	{
		scene.PlayChannel(channel);
	}

	public void SetBusMute(string bus, bool value)
	{
		scene.SetBusMute(bus, value);
	}

	public void SetBusVolume(string bus, float value, float fadeTime = 0)
	{
		scene.SetBusVolume(bus, value, fadeTime);
	}	
}
}
