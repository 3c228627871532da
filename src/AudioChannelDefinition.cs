/*
 * Asset holding a channel's mute flag, volume and output bus; validation requires an output bus
 * and a volume within 0 to 1.
 */
using UnityEngine;
using UnityEngine.Events;

using RenvaTra.InCommon;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.ProgrammableValidation;
using RenvaTra.ProgrammableResource;

public class AudioChannelDefinition : PRScriptableObject {
	public bool mute;
	public float volume;
	public AudioBusDefinition output;

	public override void OnValidation(OperationResultHandler pHandler)
	{
		AssertNotNull(output, "output bus");
		AssertTrue(volume >= 0 && volume <= 1, "volume");
	}
}
