/*
 * Destroys its GameObject once the attached particle system is no longer alive, checked each
 * LateUpdate while enabled and autoDestroy is set.
 */
using UnityEngine;

public class ParticleSystemControl : MonoBehaviour
{
	public bool playOnEnable = true;
	public bool autoDestroy = false;
	
	private ParticleSystem sys;
	
	void OnEnable()
	{
		isEnable = true;
	}
	
	void OnDisable()
	{
		isEnable = false;
	}
	
	void Awake()
	{
		sys = GetComponent<ParticleSystem>();
	}

	bool isEnable = false;
	void LateUpdate () {

		if(!isEnable )return;

		if(!sys.IsAlive())
			if(autoDestroy)Destroy(gameObject);
	}
}
