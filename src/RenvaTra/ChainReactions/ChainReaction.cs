using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.ChainReactions
{
	/// <summary>
	/// Runs its events one after another, each once the one before it is complete; Update drives
	/// it. Events read time through timeProvider (Time.time by default).
	/// </summary>
	public class ChainReaction
	{
		class GameTime : ITimeProvider
		{
			public float Now() { return Time.time; }
		}

		class Delay : IChainReactionEvent
		{
			public ITimeProvider timeProvider { get; set; }
			public float seconds;
			float end;
			public void Begin() { end = timeProvider.Now() + seconds; }
			public void Update() { }
			public void End() { }
			public bool CheckComplete() { return timeProvider.Now() >= end; }
		}

		class ActionEvent : IChainReactionEvent
		{
			public ITimeProvider timeProvider { get; set; }
			public Action action;
			public void Begin() { action(); }
			public void Update() { }
			public void End() { }
			public bool CheckComplete() { return true; }
		}

		public ITimeProvider timeProvider = new GameTime();
		readonly List<IChainReactionEvent> events = new List<IChainReactionEvent>();
		bool begun;

		public void AddDelay(float seconds)
		{
			events.Add(new Delay { seconds = seconds });
		}

		public void AddAction(Action action)
		{
			events.Add(new ActionEvent { action = action });
		}

		public void Clear()
		{
			events.Clear();
			begun = false;
		}

		public void Update()
		{
			while (events.Count > 0) {
				IChainReactionEvent e = events[0];
				if (begun)
					e.Update();
				else {
					begun = true;
					e.timeProvider = timeProvider;
					e.Begin();
				}
				// An event may clear the chain (or refill it) while it runs.
				if (events.Count == 0 || events[0] != e || !e.CheckComplete())
					return;
				events.RemoveAt(0);
				begun = false;
				e.End();
			}
		}
	}
}
