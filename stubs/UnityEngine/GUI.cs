// Stand-in for Unity's immediate-mode GUI: GUI.Button answers the clicks the host asked for (EngineHost.ClickGui), Label draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static readonly HashSet<string> pending = new HashSet<string>(), clicks = new HashSet<string>();

        /// <summary>True during the OnGUI pass that follows EngineHost.ClickGui(text).</summary>
        public static bool Button(Rect position, string text) => clicks.Contains(text);
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }
}
