/*
 * Acts as the final bus in the mixer graph: it has no output, and its output volume is its own
 * clamped volume. Any change to mute or volume asks every registered channel and input bus to
 * recompute its output volume. SetVolume fades over frames in a coroutine and stops a fade that is
 * still running before starting the new one.
 */
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using System.Collections;

public class AudioMasterBus : PVMonoBehaviour, IAudioBus {

    /// <summary>
    /// Changing mute goes through the Mute property so that dependents are refreshed.
    /// </summary>
    private bool mute;
    private float volume;
    /// <summary>
    /// Buses that feed into this one; UpdateOutputVolume refreshes them after the channels.
    /// </summary>
    private List<IAudioBus> input;

    private List<IAudioChannel> channels;

    /// <summary>
    /// Kept so that a later SetVolume can stop a fade still in progress.
    /// </summary>
    private Coroutine fadeCoroutine;

    /// <summary>
    /// Called with no definition, it starts unmuted at volume 1 under the name "Master". AudioMixer
    /// overwrites these values right after instantiating the prefab.
    /// </summary>
    public AudioMasterBus( AudioMasterBusDefinition master = null ) {
        channels = new List<IAudioChannel>();
        input = new List<IAudioBus>();
        if ( master != null ) {
            Mute = master.mute;
            Volume = master.volume;
            Name = master.name;
        }
        else {
            Mute = false;
            Volume = 1f;
            Name = "Master";
        }
    }

    #region IAudioBus implementation

    /// <summary>
    /// Reads and writes the Unity object name, which is the key that AudioMixer.GetBus matches
    /// against.
    /// </summary>
    public string Name {
        get {
            return base.name;
        }
        set {
            base.name = value;
        }
    }

    public bool Mute {
        get {
            return mute;
        }
        set {
            mute = value;
            UpdateOutputVolume();
        }
    }

    public float Volume {
        get {
            return volume;
        }
        set {
            // The value is clamped before it is stored: 1.5 becomes 1 and -0.2 becomes 0.
            volume = Mathf.Clamp01( value );
            UpdateOutputVolume();
        }
    }

    public List<IAudioBus> Input {
        get {
            return input;
        }
    }

    /// <summary>
    /// Output always reads null and ignores assignments, so nothing sits downstream of this bus.
    /// </summary>
    public IAudioBus Output {
        get {
            return null;
        }
        set {
        }
    }

    /// <summary>
    /// With nothing upstream, the output volume is just the stored volume.
    /// </summary>
    public float OutputVolume {
        get {
            return volume;
        }
    }

    public void AddChannel( IAudioChannel channel ) {
        channels.Add( channel );
    }

    public void RemoveChannel( IAudioChannel channel ) {
        channels.Remove( channel );
    }

    public void AddInputBus( IAudioBus bus ) {
        input.Add( bus );
    }

    public void RemoveInputBus( IAudioBus bus ) {
        input.Remove( bus );
    }

    /// <summary>
    /// Recreates either list if it is null before iterating, then refreshes channels first and
    /// input buses second.
    /// </summary>
    public void UpdateOutputVolume() {
        if ( channels == null ) channels = new List<IAudioChannel>();
        for ( int i = 0; i < channels.Count; i++ ) channels[i].UpdateOutputVolume();

        if ( input == null ) input = new List<IAudioBus>();
        for ( int i = 0; i < input.Count; i++ ) input[i].UpdateOutputVolume();
    }

    public void SetVolume(float volume, float fadeTime) {

        // Stopping the previous fade prevents two coroutines from writing Volume on the same
        // frames.
        if ( fadeCoroutine != null ) StopCoroutine( fadeCoroutine);
        fadeCoroutine = StartCoroutine( FadeToVolumeIterator( volume, fadeTime ) );

    } // SetVolume()

    private IEnumerator FadeToVolumeIterator(float volume, float fadeTime ) {

        // A target equal to the stored value ends the fade at once, without refreshing dependents.
        if ( this.volume == volume ) yield break;
        // With fadeTime 0 the volume is set immediately. The loop test then evaluates 0/0, which
        // is NaN and fails the comparison, so the loop is skipped.
        if ( fadeTime == 0f ) Volume = volume;

        float elapsedTime = 0f;
        float startVolume = this.volume;

        // Example: from 1 to 0 over 2 seconds, the volume is 0.5 once 1 second has elapsed. The
        // loop runs while the ratio is at most 1.
        while ( elapsedTime / fadeTime <= 1f ) {

            Volume = Mathf.Lerp( startVolume, volume, elapsedTime / fadeTime );
            elapsedTime += Time.deltaTime;
            yield return null;

        }

        // Snaps to the exact target, because the last frame's ratio is usually just under 1.
        Volume = volume;

        yield break;
    } // FadeToVolumeIterator

    #endregion

    protected override void OnValidation( OperationResultHandler pResultHandler ) {
        
    }

} // Public class AudioMasterBus
