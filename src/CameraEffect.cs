/*
 * Turns off the assigned Sun object at startup whenever QualityManager reports low quality.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour
{
	public Texture2D[] WaterDroplets;
	int ID;
	public Material DropletMat;
	float AppearSpeed = 4;
	float DisappearSpeed = 0.4f;
	float maxAlpha = 0.5f;
	public Color TempColor;
	bool Enabled = false;
	bool Timer;
	float time;
	public CameraEffectPlane camPlane;
	public GameObject Sun;
	void Awake()
	{

	}

	void Start()
	{
		// Sun is read only in this branch, so it must be assigned when low quality can be on.
		if (QualityManager.isLow)
			Sun.SetActive(false);
	}

	void Update()
	{
	}

	public void CamEffect()
	{
	}
}
