using UnityEngine;

public class QualityItemSetter : MonoBehaviour {
	public bool isDestroyOnLow = false;
	
	public Material setMat;
	// Use this for initialization
	void Start () {
		// On low quality a flagged object is destroyed, and otherwise the shared material's shader
		// becomes Diffuse.
		if(isDestroyOnLow && QualityManager.isLow)
		{
			Destroy(this.gameObject);
		}
		else if(QualityManager.isLow && setMat != null)
			setMat.shader = Shader.Find("Diffuse");
	}
}
