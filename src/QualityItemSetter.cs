using UnityEngine;

public class QualityItemSetter : MonoBehaviour {
	public bool isDestroyOnLow = false;
	
	public Material setMat;
	// Use this for initialization
	void Start () {
		// A flagged object is destroyed whatever the quality. Otherwise, on low quality the shared
		// material's shader becomes Diffuse.
		if(isDestroyOnLow)
		{
			Destroy(this.gameObject);
		}
		else if(QualityManager.isLow && setMat != null)
			setMat.shader = Shader.Find("Diffuse");
	}
}
