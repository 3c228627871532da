/*
 * Asset holding a list of audio items. GetAudioItem returns the first item whose name equals the
 * given string, or null when none matches.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using RenvaTra.InCommon;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.ProgrammableValidation;
using RenvaTra.ProgrammableResource;
using RenvaTra.Modules.AudioManagers;


public class AudioDatabase : PRScriptableObject {
	public List<AudioItem> audioItems;
	
	public override void OnValidation(OperationResultHandler pHandler)
	{
	}
	
	public AudioItem GetAudioItem(string name)
	{
		AudioItem result = audioItems.Find(
			x => x.name == name
		);
		return result;
	}
}
