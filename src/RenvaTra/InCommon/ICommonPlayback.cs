/*
 * Common playback control: play with a completion callback, pause, complete or cancel. It also
 * exposes length, absolute and normalized position, speed, and a replaceable time function.
 */
using System;

namespace RenvaTra.InCommon
{
    public interface ICommonPlayback
    {
        Func<float> timeProvider { get; set; }
        bool isPlaying { get; }
        void Play(Action pOnComplete);
        void Pause();
        void Complete();
        void Cancel();
        float length { get; }
        float position { get; set; }
        float normalizedPosition { get; set; }
        float speed { get; set; }
    }
}
