// Stand-in for UnityEngine.UI and UnityEngine.Events (Button, Text, UnityEvent); not the real engine.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void RemoveAllListeners() => calls.Clear();
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	// The host clicks it with EngineLoop.Click(its GameObject's name).
	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public bool interactable { get; set; } = true;
		internal override void Cloned() => onClick = new ButtonClickedEvent();
	}

	// Prints when its text changes while in the scene.
	public class Text : Behaviour
	{
		string t = "";
		public string text
		{
			get { return t; }
			set { if (t == value) return; t = value; if (EngineLoop.InScene(gameObject)) EngineLoop.Print("Text " + name + ": " + value); }
		}
	}
}
