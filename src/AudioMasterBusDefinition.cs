/*
 * Validates a master bus definition by asserting that its inherited volume lies between 0 and 1
 * inclusive.
 */
using UnityEngine;
using RenvaTra.InCommon;

public class AudioMasterBusDefinition : AudioBusDefinition
{

    public override void OnValidation(RenvaTra.InCommon.OperationResultHandler pHandler)
    {

        AssertTrue( volume >= 0 && volume <= 1, "volume" );

    } // OnValidation()

} // Public class AudioMasterBusDefinition
