// Stands in for Unity's immediate-mode GUI: each draw call appends a readable line to
// StandIn.Host.Drawn (the stand-in's screen); GUIStyle/GUIContent keep what is set on them.
using StandIn;

namespace UnityEngine
{
	public enum TextAnchor { UpperCenter }

	public enum EventType { Repaint }

	// The GUI event that OnGUI is called for; the stand-in host calls OnGUI once a frame, to paint.
	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public class GUIStyleState
	{
		public Color textColor = new Color(0f, 0f, 0f, 1f);
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIContent
	{
		public string text;
	}

	public static class GUI
	{
		static string R(Rect r) { return "(" + r.x + ", " + r.y + ", " + r.width + ", " + r.height + ")"; }
		public static void Label(Rect position, string text, GUIStyle style) { Host.Drawn.Add("Label " + R(position) + " \"" + text + "\""); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Host.Drawn.Add("Box " + R(position) + " \"" + content.text + "\""); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			Host.Drawn.Add("Texture " + R(position) + " " + (image ? image.name : "none") + " uv " + R(texCoords));
		}
	}
}
