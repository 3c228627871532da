/*
 * Plays audio items by ID, optionally as unique, and controls named channels and buses. Channels
 * can be stopped with an optional fade-out that defaults to zero, paused, resumed or muted, and
 * both channels and buses take volume changes with a fade time.
 */
namespace RenvaTra.InCommon
{
    public interface IAudioProvider
    {
        void Play(string audioItemID);
        void PlayUnique(string audioItemID);
        void StopChannel(string channel, float fadeOutTime = 0);
        void PauseChannel(string channel);
        void PlayChannel(string channel);
        void SetChannelMute(string channel, bool value);
        void SetChannelVolume(string channel, float value, float fadeTime);
        void SetBusMute(string bus, bool value);
        void SetBusVolume(string bus, float value, float fadeTime);
    }
}
