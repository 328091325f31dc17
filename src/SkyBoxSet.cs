/*
 * Sets the skybox texture from GroundManager's SceneID, used one-based.
 */
using UnityEngine;

public class SkyBoxSet : MonoBehaviour {
	public Material mat;
	public Texture2D[] skyBoxs = new Texture2D[4];
	public GroundManager groundsManager;
	void OnGUI () {
		mat.mainTexture = skyBoxs[groundsManager.SceneID-1];
	}
}
