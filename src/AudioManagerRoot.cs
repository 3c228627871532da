/*
 * Implements IAudioProvider by looking up audio items in a database and sending play, stop, pause,
 * mute and volume commands to the channels and buses of the AudioMixer on the same object. The
 * mixer is cached during scene-root validation, and every command depends on that reference. Each
 * public method wraps its work in try/catch and logs a warning naming the item, channel or bus
 * instead of throwing. An unknown name therefore also ends as a warning: the mixer's lookups
 * return null, and the next member access throws. Pause and play also accept "#all", which reaches
 * every channel.
 */
using System;
using UnityEngine;
using RenvaTra.Applications;
using RenvaTra.Modules.AudioManagers;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// Unity adds an AudioListener and an AudioMixer when this component is added, so
/// GetElement&lt;AudioMixer&gt; has something to find.
/// </summary>
[RequireComponent( typeof( AudioListener ), typeof( AudioMixer ) )]
public class AudioManagerRoot : SceneRoot, IAudioProvider {

    /// <summary>
    /// Source for AudioItem lookups; Play and PlayUnique take the first AudioItem attribute stored
    /// under the given id.
    /// </summary>
    public PRDatabase audioDatabase;

    /// <summary>
    /// Null until OnValidateSceneRoot runs; calls made before that throw inside their try blocks
    /// and only log.
    /// </summary>
    private AudioMixer mixer;

    protected override void OnValidateSceneRoot( OperationResultHandler resultHandler ) {
        mixer = GetElement<AudioMixer>();        
    }

    protected override void OnDisposeSceneRoot() {

    }

    #region IAudioProvider implementation

    public void Play( string audioItemID ) {

        try {
            //Get the audio item
            AudioItem audioItem = audioDatabase.GetFirstAttribute<AudioItem>( audioItemID );

            // Which channel?
            AudioChannel channel = mixer.GetChannel( audioItem.defaultChannel.name );
            // Random.Range with int arguments returns 0 to 99. A probability of 30 plays on rolls
            // 0 to 29, so 30 times in 100. A probability of 100 always plays, and 0 never does.
            if ( audioItem.probability > UnityEngine.Random.Range( 0, 100 ) ) channel.Play( audioItem, false );            
        }
        catch ( Exception ) {
            // Any failure along the lookup chain lands here, including a missing item, a missing
            // default channel, or a channel name the mixer does not know.
            Debug.LogWarning( string.Format( "Failed to play Audio Item: {0}", audioItemID ) );
        }

    } // Play()

    /// <summary>
    /// Same lookup and probability roll as Play, but hands the item to the channel's PlayUnique.
    /// </summary>
    public void PlayUnique( string audioItemID ) {
        try {
            //Get the audio item
            AudioItem audioItem = audioDatabase.GetFirstAttribute<AudioItem>( audioItemID );

            // Which channel?
            AudioChannel channel = mixer.GetChannel( audioItem.defaultChannel.name );
            if ( audioItem.probability > UnityEngine.Random.Range( 0, 100 ) ) channel.PlayUnique( audioItem );
        }
        catch ( Exception ) {
            Debug.LogWarning( string.Format( "Failed to play (unique) Audio Item: {0}", audioItemID ) );
        }
    } // PlayUnique()

    public void StopChannel( string channel, float fadeOutTime ) {

        try {
            // GetChannel returns null for an unknown name, so StopAll throws and the catch logs
            // it.
            mixer.GetChannel( channel ).StopAll( fadeOutTime );
        }
        catch ( Exception ) {
            Debug.LogWarning( string.Format( "Failed to stop channel: {0}", channel ) );
        }

    } // StopChannel()

    public void SetChannelMute( string channel, bool value ) {

        try {
            AudioChannel c = mixer.GetChannel( channel );
            c.Mute = value;
        }
        catch ( Exception ) { 
            Debug.LogWarning( string.Format( "Failed to set mute value for channel: {0}", channel ) );
        }

    } // SetChannelMute()

    /// <summary>
    /// With the default fadeTime of 0 the change is requested without a fade.
    /// </summary>
    public void SetChannelVolume( string channel, float value, float fadeTime = 0f ) {

        try {
            AudioChannel c = mixer.GetChannel( channel );
            c.SetVolume( value, fadeTime );
        }
        catch ( Exception ) {
            Debug.LogWarning( string.Format( "Failed to set volume for channel: {0}", channel ) );
        }

    } // SetChannelVolume()

    public void PauseChannel( string channel ) {

        try {

            // "#all" is checked before any lookup, so a channel actually named "#all" cannot be
            // paused on its own.
            if ( channel == "#all" ) {
                var channels = mixer.GetAllChannels();
                for ( int i = 0; i < channels.Count; i++ ) channels[i].PauseAll();
            }
            else {
                AudioChannel c = mixer.GetChannel( channel );
                c.PauseAll();
            }
        }
        catch ( Exception ) {
            Debug.LogWarning( string.Format( "Failed to pause channel: {0}", channel ) );
        }

    } // PauseChannel()

    public void PlayChannel( string channel ) {

        try {

            if ( channel == "#all" ) {
                var channels = mixer.GetAllChannels();
                for ( int i = 0; i < channels.Count; i++ ) channels[i].PlayAll();
            }
            else {
                AudioChannel c = mixer.GetChannel( channel );
                c.PlayAll();
            }
        }
        catch ( Exception ) {
            Debug.LogWarning( string.Format( "Failed to play channel: {0}", channel ) );
        }

    } // PlayChannel( string channel )

    /// <summary>
    /// GetBus searches every registered bus, the master bus included, by name and takes the first
    /// match.
    /// </summary>
    public void SetBusMute( string bus, bool value ) {

        try {
            IAudioBus b = mixer.GetBus( bus );
            b.Mute = value;
        }
        catch ( Exception ) {
            Debug.LogWarning( string.Format( "Failed to mute bus: {0}", bus ) );
        }

    } // SetBusMute ()

    public void SetBusVolume( string bus, float value, float fadeTime = 0f ) {

        try {
            IAudioBus b = mixer.GetBus( bus );
            b.SetVolume( value, fadeTime );
        }
        catch ( Exception ) {
            Debug.LogWarning( string.Format( "Failed to set volume to bus: {0}", bus ) );
        }

    } // SetBusVolume

    #endregion

}
