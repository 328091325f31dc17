/*
 * Spawns the particle prefab once at particleTr's pose after animClip's normalized playback time
 * passes createTime, for example 0.6 of the clip. Re-enabling the object clears isCreate and arms
 * it again.
 */
using System;
using UnityEngine;

public class OnAnimationEnd : MonoBehaviour
{
	public float createTime = 0.6f;

	public AnimationClip animClip;

	public GameObject particle;

	private Animation anim;

	public Transform particleTr;

	public bool isCreate;

	private void OnEnable()
	{
		this.anim = base.animation;
		this.isCreate = false;
	}

	private void Update()
	{
		if (!this.isCreate && this.anim[this.animClip.name].normalizedTime > this.createTime)
		{
			this.isCreate = true;
			UnityEngine.Object.Instantiate(this.particle, this.particleTr.position, this.particleTr.rotation);
		}
	}
}
