/*
 * Draws GUI lines by stretching a 1×1 texture. The point-to-point overload scales it to the line's
 * length and width, rotates it about the start point, draws it, then restores GUI.matrix and
 * GUI.color. All other overloads fill in the content colour, a width of 1, or the corners of a
 * Rect.
 */
using UnityEngine;

public class Drawing
{
	public static Texture2D lineTex;
	
	public static void DrawLine(Rect rect) { DrawLine(rect, GUI.contentColor, 1.0f); }
	public static void DrawLine(Rect rect, Color color) { DrawLine(rect, color, 1.0f); }
	public static void DrawLine(Rect rect, float width) { DrawLine(rect, GUI.contentColor, width); }
	public static void DrawLine(Rect rect, Color color, float width) { DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width); }
	public static void DrawLine(Vector2 pointA, Vector2 pointB) { DrawLine(pointA, pointB, GUI.contentColor, 1.0f); }
	public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color) { DrawLine(pointA, pointB, color, 1.0f); }
	public static void DrawLine(Vector2 pointA, Vector2 pointB, float width) { DrawLine(pointA, pointB, GUI.contentColor, width); }
	public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
	{
		Matrix4x4 matrix = GUI.matrix;
		// The texture is created once and shared by every call.
		if (!lineTex) { lineTex = new Texture2D(1, 1); }
		Color savedColor = GUI.color;
		GUI.color = color;
		float angle = Vector3.Angle(pointB - pointA, Vector2.right);
		
		// Vector3.Angle is unsigned (0–180), so it is negated when B lies above A, making the
		// rotation follow B's side.
		if (pointA.y > pointB.y) { angle = -angle; }
		
		GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
		GUIUtility.RotateAroundPivot(angle, pointA);
		GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);
		// Restoring the matrix and colour keeps later GUI drawing unaffected.
		GUI.matrix = matrix;
		GUI.color = savedColor;
	}
}
