/*
 * Applies renderQueue to the renderer's material on Awake, and again whenever the value changes.
 */
using UnityEngine;

public class RenderQueueSetter : MonoBehaviour 
{
	public int renderQueue = 3100;
	private int	PrerenderQueue;
	
	public void Awake()
	{
		PrerenderQueue = renderQueue;
		gameObject.renderer.material.renderQueue = renderQueue;
	}	

	void Update()
	{
		// Skips the material write while the value still matches the last one applied.
		if(PrerenderQueue == renderQueue)
			return;

		PrerenderQueue = renderQueue;
		gameObject.renderer.material.renderQueue = renderQueue;	
	}
}
