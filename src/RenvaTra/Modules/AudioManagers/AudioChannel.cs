/*
 * Mixes one channel's sounds. Each Voice pairs an AudioSource on the object with its item, pause
 * and stop flags, and a fade factor. Play takes a free voice, or adds a new source. Apply sets
 * each source to channel volume × output volume × fade, muted if the channel or its bus is. Volume
 * and stop fades run as coroutines, each cancelling the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.Modules.AudioManagers
{
	/// <summary>
	/// Plays audio items on AudioSources of its object at Volume x Output.OutputVolume, silent when
	/// it or its output is muted. Sources are reused once free.
	/// </summary>
	public class AudioChannel : PVMonoBehaviour, IAudioChannel
	{
		class Voice
		{
			public AudioSource source;
			public AudioItem item;
			public bool paused, stopping;
			public float fade = 1;
			/// <summary>
			/// Counts a paused source as taken, because isPlaying is false while paused.
			/// </summary>
			public bool Busy { get { return source.isPlaying || paused; } }
		}

		bool mute;
		float volume = 1;
		IAudioBus output;
		List<Voice> voices;
		Coroutine volumeFade, stopFade;

		/// <summary>
		/// Built on first use from the sources already on the object, so those are reused before
		/// new ones are added.
		/// </summary>
		List<Voice> Voices {
			get {
				if (voices == null) {
					voices = new List<Voice>();
					foreach (AudioSource source in GetComponents<AudioSource>())
						voices.Add(new Voice { source = source });
				}
				return voices;
			}
		}

		public string Name {
			get { return name; }
			set { name = value; }
		}

		public bool Mute {
			get { return mute; }
			set { mute = value; UpdateOutputVolume(); }
		}

		public float Volume {
			get { return volume; }
			// Clamped, so 1.4 becomes 1 and −0.2 becomes 0.
			set { volume = Mathf.Clamp01(value); UpdateOutputVolume(); }
		}

		public IAudioBus Output {
			get { return output; }
			// Moves the channel's registration from the old bus to the new one. With no output,
			// Apply sets volume 0.
			set {
				if (output != null)
					output.RemoveChannel(this);
				output = value;
				if (output != null)
					output.AddChannel(this);
				UpdateOutputVolume();
			}
		}

		protected override void OnValidation(OperationResultHandler pHandler)
		{
		}

		public void SetVolume(float volume, float fadeTime)
		{
			// A new call cancels a running fade; a fadeTime of 0 or less sets the volume at once.
			if (volumeFade != null)
				StopCoroutine(volumeFade);
			volumeFade = null;
			if (fadeTime > 0)
				volumeFade = StartCoroutine(FadeVolume(volume, fadeTime));
			else
				Volume = volume;
		}

		IEnumerator FadeVolume(float target, float fadeTime)
		{
			float start = volume;
			// From 1 to 0 over 2 s, t = 0.5 gives 0.75. The exact target is set after the loop,
			// because the last step stops short of it.
			for (float t = 0; t < fadeTime; t += Time.deltaTime) {
				Volume = Mathf.Lerp(start, target, t / fadeTime);
				yield return null;
			}
			Volume = target;
			volumeFade = null;
		}

		public void UpdateOutputVolume()
		{
			foreach (Voice voice in Voices)
				Apply(voice);
		}

		void Apply(Voice voice)
		{
			// E.g. volume 0.5, OutputVolume 0.8 and fade 0.5 give 0.2.
			voice.source.volume = volume * (output != null ? output.OutputVolume : 0) * voice.fade;
			voice.source.mute = mute || (output != null && output.Mute);
		}

		public void Play(AudioItem item, bool unique)
		{
			// A copy that is fading out does not block a unique play.
			if (unique && Voices.Exists(v => v.item == item && v.Busy && !v.stopping))
				return;
			// Stopping voices are skipped so a fading sound is not taken over mid-fade.
			Voice voice = Voices.Find(v => !v.Busy && !v.stopping);
			if (voice == null)
				Voices.Add(voice = new Voice { source = gameObject.AddComponent<AudioSource>() });
			voice.item = item;
			voice.fade = 1;
			voice.source.clip = item.GetAudioClip();
			voice.source.loop = item.loop;
			Apply(voice);
			voice.source.Play();
		}

		/// <summary>
		/// Plays the item unless it is still playing on this channel.
		/// </summary>
		public void PlayUnique(AudioItem item)
		{
			Play(item, true);
		}

		/// <summary>
		/// Fades every sound of the channel out over the time, then stops them; 0 stops at once.
		/// </summary>
		public void StopAll(float fadeOutTime)
		{
			if (stopFade != null)
				StopCoroutine(stopFade);
			stopFade = null;
			foreach (Voice voice in Voices)
				voice.stopping |= voice.Busy;
			if (fadeOutTime > 0)
				stopFade = StartCoroutine(FadeOut(fadeOutTime));
			else
				StopFaded();
		}

		IEnumerator FadeOut(float fadeOutTime)
		{
			for (float t = 0; t < fadeOutTime; t += Time.deltaTime) {
				// A linear fade: over 1 s, t = 0.25 gives fade 0.75.
				foreach (Voice voice in Voices.FindAll(v => v.stopping)) {
					voice.fade = 1 - t / fadeOutTime;
					Apply(voice);
				}
				yield return null;
			}
			stopFade = null;
			StopFaded();
		}

		void StopFaded()
		{
			foreach (Voice voice in Voices.FindAll(v => v.stopping)) {
				if (voice.Busy)
					voice.source.Stop();
				// Clearing paused frees a voice that was paused and then stopped.
				voice.paused = voice.stopping = false;
				voice.fade = 1;
			}
		}

		public void PauseAll()
		{
			// Only playing sources are paused; the flag lets PlayAll find them again.
			foreach (Voice voice in Voices.FindAll(v => v.source.isPlaying)) {
				voice.source.Pause();
				voice.paused = true;
			}
		}

		/// <summary>
		/// Resumes the paused sounds.
		/// </summary>
		public void PlayAll()
		{
			foreach (Voice voice in Voices.FindAll(v => v.paused)) {
				voice.source.UnPause();
				voice.paused = false;
			}
		}
	}
}
