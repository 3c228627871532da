/*
 * Describes a mixer bus that takes channels and other buses as inputs and feeds one output bus. It
 * also exposes mute, volume with a fade time, and a read-only output volume.
 */
using UnityEngine;
using System.Collections.Generic;
using RenvaTra.InCommon;

public interface IAudioBus
{
    //Bus properties

    string Name { get; set; }
    bool Mute { get; set; }
    float Volume { get; set; }
    float OutputVolume { get; }
    List<IAudioBus> Input { get; }
    IAudioBus Output { get; set; }

    //Bus functionality

    void AddChannel(IAudioChannel channel);
    void RemoveChannel(IAudioChannel channel);
    void AddInputBus(IAudioBus bus);
    void RemoveInputBus(IAudioBus bus);
    void SetVolume(float volume, float fadeTime);
    void UpdateOutputVolume();
}
