// Stand-in for UnityEngine audio (blank clips with a length, sources that print); not the real engine.
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioListener : Behaviour { }

	// Prints when it starts, stops, pauses, resumes, or changes mute while playing.
	public class AudioSource : Behaviour
	{
		float vol = 1f; bool muted, playing, paused;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool mute { get { return muted; } set { if (muted == value) return; muted = value; if (isPlaying) Say("mute"); } }
		public bool isPlaying => playing && !paused;
		void Say(string what)
		{
			EngineLoop.Print(string.Format(CultureInfo.InvariantCulture, "Audio {0}: {1} {2} volume={3:0.00} mute={4}",
				name, what, clip == null ? "(none)" : clip.name, vol, muted));
		}
		public void Play() { playing = true; paused = false; time = 0; Say("play"); }
		public void Stop() { if (playing) Say("stop"); playing = paused = false; time = 0; }
		public void Pause() { if (!isPlaying) return; paused = true; Say("pause"); }
		public void UnPause() { if (!playing || !paused) return; paused = false; Say("unpause"); }
		internal override void Cloned() { playing = paused = false; time = 0; }
		// Audio runs in real time (not scaled by Time.timeScale).
		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			time += dt;
			float len = clip == null ? 0 : clip.length;
			if (time < len) return;
			if (loop && len > 0) time %= len; else Stop();
		}
	}
}
