// Stand-in for UnityEngine immediate-mode GUI (OnGUI): records what is drawn, answers host clicks and typing; not the real engine.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool enabled { get; set; } = true;
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		/// <summary>
		/// Layout groups, Space and the width options do nothing in this stub; Unity uses them to
		/// place and size the controls drawn after them.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption();
		public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption();
		public static void Label(string text, params GUILayoutOption[] options) { EngineLoop.Draw(text); EngineLoop.label = text; }
		public static void Box(string text, params GUILayoutOption[] options) => EngineLoop.Draw("Box " + text);
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			EngineLoop.Draw("[" + text + "]" + (GUI.enabled ? "" : " (off)"));
			if (!EngineLoop.clicks.Remove(text)) return false;
			if (!GUI.enabled) EngineLoop.Print("Click " + text + ": disabled");
			return GUI.enabled;
		}
		public static string TextField(string text, params GUILayoutOption[] options)
		{
			if (EngineLoop.label != null && EngineLoop.typed.Remove(EngineLoop.label.Trim(), out var t)) text = t;
			EngineLoop.Draw("field: " + text);
			return text;
		}
	}
}
