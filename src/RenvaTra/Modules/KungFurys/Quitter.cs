using System;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// Escape asks to quit and Escape again resumes; while asking, Q quits.
	/// </summary>
	public class Quitter : MonoBehaviour
	{
		public event Action onAskQuit;
		public event Action onResume;
		public bool asking;

		void Update () {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				asking = !asking;
				Debug.Log (asking ? "Quit? (Q quits, Escape resumes)" : "Resume");
				Action handler = asking ? onAskQuit : onResume;
				if (handler != null) handler ();
			} else if (asking && Input.GetKeyDown (KeyCode.Q)) {
				Application.Quit ();
			}
		}
	}
}
