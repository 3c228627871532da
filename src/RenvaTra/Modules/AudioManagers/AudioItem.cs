/*
 * Asset describing one playable sound: its clips, loop flag, play chance from 0 to 100 and default
 * channel. GetAudioClip picks a clip either at random or in turn.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

using RenvaTra.InCommon;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.ProgrammableValidation;
using RenvaTra.ProgrammableResource;

namespace RenvaTra.Modules.AudioManagers {
[Serializable]
public class AudioItem : PRScriptableObject {
	public enum SelectionType
	{
		Random,
		Priority
	}

	public AudioClip[] clips;
	public bool loop;
	[Range(0, 100)] public float probability = 100;
	public AudioChannelDefinition defaultChannel;
	public SelectionType selectionType;
	/// <summary>
	/// Index of the next clip to return in Priority mode.
	/// </summary>
	int index;
	
	public AudioItem()
	{
		index = 0;
	}
	
	public override void OnValidation(OperationResultHandler pHandler)
	{
		// At least one clip is needed, since both branches of GetAudioClip index the array.
		AssertTrue(clips.Length > 0, "audio clips");
		for (int i = 0; i < clips.Length; i++)
			AssertNotNull(clips[i], string.Format("audio clip element[{0}]", i));
		AssertNotNull(defaultChannel, "default channel");
		AssertTrue(probability >= 0 && probability <= 100, "sound play probability");
	}
	
	public AudioClip GetAudioClip()
	{
		// The integer Random.Range excludes its maximum, so it gives 0 to Length-1; Priority steps
		// index and wraps, so three clips come back as 0, 1, 2, 0.
		if (selectionType == SelectionType.Random)
			return clips[UnityEngine.Random.Range(0, clips.Length)];
		else
		{
			AudioClip result = clips[index];
			
			index++;
			
			if (index >= clips.Length)
				index = 0;
			
			return result;
		}
	}
}
}
