// Stand-in for the Unity engine: immediate-mode GUI. Nothing is rendered: what each call draws in a
// frame is recorded in Engine.drawn, and that record is the screen.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public string name;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public float fixedWidth;
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
	}

	/// <summary>One thing drawn in a frame; the rect is in GUI space, pixels from the top left.</summary>
	public record Drawn(string kind, Rect rect, string name, string text, float rotation)
	{
		public override string ToString() =>
			$"{kind} {name} {rect}" + (text == "" ? "" : $" \"{text}\"") + (rotation == 0 ? "" : $" rotated {rotation:0.#}");
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix;

		public static void Box(Rect position, string text, GUIStyle style) => Draw("Box", position, style.name, text);
		public static void DrawTexture(Rect position, Texture image) => Draw("Texture", position, image.name, "");

		/// <summary>True in the frame that the first finger lifts, when it both began and lifted inside the rect.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw("Button", position, style.name, text);
			var t = Input.touches;
			return t.Length > 0 && t[0].phase == TouchPhase.Ended && position.Contains(Engine.ToGui(t[0].start)) && position.Contains(Engine.ToGui(t[0].position));
		}

		internal static void Draw(string kind, Rect position, string name, string text)
		{
			Engine.drawn.Add(new Drawn(kind, position, name, text, matrix.rotation));
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text, GUIStyle style) => GUI.Button(new Rect(0, 0, style.fixedWidth, style.fontSize), text, style);
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.matrix.rotation += angle;
	}

	/// <summary>pixelInset is in screen pixels from the bottom left, as touches are.</summary>
	public class GUITexture : Component
	{
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}
}
