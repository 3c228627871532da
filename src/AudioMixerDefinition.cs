/*
 * Asset data listing the channel, bus and master bus definitions from which AudioMixer builds its
 * runtime graph in Start. Validation asserts that the master and every list entry are non-null.
 */
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;

public class AudioMixerDefinition : PRScriptableObject {

    public List<AudioChannelDefinition> channels;
    public List<AudioBusDefinition> buses;

    public AudioMasterBusDefinition master;

    public override void OnValidation( RenvaTra.InCommon.OperationResultHandler pHandler ) {

        AssertNotNull<AudioMasterBusDefinition>( master, "master channel" );

        // Failing entries are labelled by index; a null third bus is reported as "audio bus 2".
        // Reading Count requires the lists themselves to exist.
        for ( int i = 0; i < buses.Count; i++ ) AssertNotNull<AudioBusDefinition>( buses[i], string.Format( "audio bus {0}", i ) );

        for ( int i = 0; i < channels.Count; i++ ) AssertNotNull<AudioChannelDefinition>( channels[i], string.Format( "channel {0}", i ) );

    } // OnValidation()

} // Public class AudioMixerDefinition
