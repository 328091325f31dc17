using UnityEngine;


/// <summary>
/// Character input data.
/// </summary>
public class CharacterInputData  {
	public bool isMouseDown=false;
	public Vector2 targetScreenPos=Vector2.zero;
	/// <summary>
	/// The default world target sits 50 units above the origin.
	/// </summary>
	public Vector3 targetWorldPos=Vector3.zero+Vector3.up*50;
}
