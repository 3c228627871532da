using System;
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.AnimatorStateMachines
{
	/// <summary>
	/// Plays tagged Animator states one after another: each queued state plays once it is reached,
	/// and its onComplete runs when its animation has played through.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class AnimatorStateMachine : PVMonoBehaviour
	{
		class Entry
		{
			public string tag;
			public Action onComplete;
		}

		Animator animator;
		Entry current;
		List<Entry> queue = new List<Entry>();

		protected override void OnValidation(OperationResultHandler pHandler)
		{
			animator = GetElement<Animator>();
		}

		public void ChangeState(string tag, Action onComplete = null)
		{
			queue.Add(new Entry { tag = tag, onComplete = onComplete });
			if (current == null)
				PlayNext();
		}

		/// <summary>
		/// Drops the queued states and every pending callback.
		/// </summary>
		public void ClearAll()
		{
			queue.Clear();
			current = null;
		}

		/// <summary>
		/// Jumps to the state at once, without a callback; the queue goes on after it.
		/// </summary>
		public void SetState(string tag)
		{
			current = new Entry { tag = tag };
			animator.Play(tag);
		}

		void PlayNext()
		{
			current = queue[0];
			queue.RemoveAt(0);
			animator.Play(current.tag);
		}

		void Update()
		{
			if (current == null || animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
				return;
			Action onComplete = current.onComplete;
			current = null;
			// The callback may queue states or clear them.
			if (onComplete != null)
				onComplete();
			if (current == null && queue.Count > 0)
				PlayNext();
		}
	}
}
