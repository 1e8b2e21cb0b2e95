// Stand-in for the Unity engine's immediate GUI: GUI.Label/GUI.Button record their texts; buttons answer EngineHost.ClickGui.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new();

        public static void Label(Rect position, string text) => Label(position, text, skin.label);
        public static void Label(Rect position, string text, GUIStyle style) => EngineHost.GuiTexts.Add((EngineHost.guiOwner, text));

        public static bool Button(Rect position, string text) => Button(position, text, skin.button);
        /// <summary>
        /// The rect and style are ignored here, and a click is matched by the button's text and
        /// used up once. Unity hit-tests the mouse against the rect.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            EngineHost.GuiTexts.Add((EngineHost.guiOwner, text));
            return EngineHost.guiClicks.Remove(text);
        }
    }

    public class GUISkin
    {
        public GUIStyle button = new(), label = new();
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new();
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; normal = new GUIStyleState { textColor = other.normal.textColor }; }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }
}
