/*
 * Describes one audio channel with a name, mute, fadeable volume and the bus it outputs to.
 */
using UnityEngine;

public interface IAudioChannel
{
    //Channel properties

    string Name { get; set; }
    bool Mute { get; set; }
    float Volume { get; set; }
    IAudioBus Output { get; set; }

    //Channel functionality

    void SetVolume(float volume, float fadeTime);
    void UpdateOutputVolume();
}
