/*
 * Asset holding a bus's mute flag, volume and output bus; validation requires volume within 0 to 1
 * and a non-null output.
 */
using UnityEngine;
using UnityEngine.Events;

using RenvaTra.InCommon;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.ProgrammableValidation;
using RenvaTra.ProgrammableResource;

public class AudioBusDefinition : PRScriptableObject {
	public bool mute;
	public float volume;
	public AudioBusDefinition output;

	public override void OnValidation(OperationResultHandler pHandler)
	{
		AssertTrue(volume >= 0 && volume <= 1, "volume");
		AssertNotNull(output, "output");
	}
}
