/*
 * A node in a tree of mixing buses. Each bus registers as an input of its output bus and computes
 * its effective volume by multiplying its own volume by the output's. Changing volume or mute
 * pushes UpdateOutputVolume down to its channels and input buses, so they recompute. SetVolume
 * fades the volume with at most one running coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using UnityEngine;


namespace RenvaTra.Modules.AudioManagers
{
    public class AudioBus : PVMonoBehaviour, IDisposable, IAudioBus
    {
		/// <summary>
		/// The bus's own flag; Mute also reports true when the output reports muted.
		/// </summary>
		bool mute;

        public AudioBus(string name, IAudioBus output, float volume = 1, bool mute = false)
        {
            // This check keeps a bus from becoming its own output and listing itself as an input.
            if (output != this)
                Output = output;
            Name = name;
			Volume = volume;
			Mute = mute;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Mute {
			get { return mute || (Output != null && Output.Mute); }
			set {
				mute = value; 
				UpdateOutputVolume();
			}
		}

		float volume;
		public float Volume
		{
			get { return volume; }
			set { 
				// Clamp01 turns 1.3 into 1 and -0.2 into 0.
				volume = Mathf.Clamp01(value); 
				UpdateOutputVolume();
			}
		}
			
		List<IAudioBus> input = new List<IAudioBus>();
		public List<IAudioBus> Input
		{
			get { return input;  }
		}
		
		IAudioBus output;
		public IAudioBus Output
		{
			get { return output; }
			set
			{
				// Null is ignored, so the current output cannot be cleared through this setter.
				if (value == null)
					return;

				if (output != null)
					output.RemoveInputBus(this);
				
				output = value;
				
				output.AddInputBus(this);
			}
		}

		public float OutputVolume {
			get {
				// Example: volume 0.5 feeding an output that reports 0.8 gives 0.4; a bus with no
				// output reports 0.
				if (output != null)
					return volume * output.OutputVolume;
				return 0;
			}
		}

		
		List<IAudioChannel> channels = new List<IAudioChannel>();
		public void AddChannel(IAudioChannel channel)
		{
			channels.Add(channel);
		}
		
		public void RemoveChannel(IAudioChannel channel)
		{
			channels.Remove(channel);
		}
		
		public void AddInputBus(IAudioBus bus)
		{
			input.Add(bus);
		}
		
		public void RemoveInputBus(IAudioBus bus)
		{
			input.Remove(bus);
		}

		Coroutine fadeCoroutine;
		public void SetVolume(float volume, float fadeTime)  {
			// Stopping the previous fade keeps two coroutines from writing Volume at the same
			// time.
			if (fadeCoroutine != null)
				StopCoroutine(fadeCoroutine);
			fadeCoroutine = StartCoroutine(FadeToVolumeIterator(volume, fadeTime));
		}
		
		IEnumerator FadeToVolumeIterator(float volume, float fadeTime) {
			if (this.volume == volume)
				yield break;
			
			// With fadeTime 0, the ratio below is 0/0, which is NaN, so the loop is skipped and
			// the target is set at once.
			if (fadeTime == 0)
				Volume = volume;
			
			float elapsedTime = 0;
			float startVolume = this.volume;
			
			while (elapsedTime / fadeTime <= 1) {
				// Example: fading from 1 to 0 over 2 seconds gives 0.75 after 0.5 seconds.
				Volume = Mathf.Lerp(startVolume, volume, elapsedTime / fadeTime);
				elapsedTime += Time.deltaTime;
				yield return null;
			}
			
			// Snaps to the exact target, because the last value set in the loop came from a ratio
			// of at most 1.
			Volume = volume;
		}
		
		public void UpdateOutputVolume()
		{
			// Channels are refreshed first, then each input bus recurses down its own subtree.
			if (channels == null)
				channels = new List<IAudioChannel>();
			for (int i = 0; i < channels.Count; i++) {
				channels[i].UpdateOutputVolume();
			}
			
			if (input == null)
				input = new List<IAudioBus>();
			
			for (int i = 0; i < input.Count; i++) {
				input[i].UpdateOutputVolume();
			}
		}


		protected override void OnValidation(OperationResultHandler pResultHandler)
		{
		}

		public void Dispose()
		{
		}
    }

}
