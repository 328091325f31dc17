/*
 * Plays a reward glow. Play starts the background animation and turns on flashing. While flashing
 * is on, Update restarts each of the two flash sprites at a random local position whenever its
 * animation has ended. Stop halts all three animations and turns flashing off.
 */
using System;
using UnityEngine;

public class UIBigWheelRewardEffect : MonoBehaviour
{
	private float minx = -120f;

	private float maxx = -40f;

	private float miny = -100f;

	private float maxy = 100f;

	public GameObject bg_guang;

	public UISprite flashlight1;

	public UISprite flashlight2;

	private bool isFlash;

	public void Stop()
	{
		bg_guang.animation.Stop();
		flashlight1.animation.Stop();
		flashlight2.animation.Stop();
		isFlash = false;
	}

	public void Play()
	{
		bg_guang.animation.Play();
		isFlash = true;
	}

	private void Update()
	{
		if (!isFlash)
		{
			return;
		}
		if (!flashlight1.animation.isPlaying)
		{
			float x = UnityEngine.Random.Range(minx, maxx);
			float y = UnityEngine.Random.Range(miny, maxy);
			flashlight1.transform.localPosition = new Vector3(x, y, 1f);
			flashlight1.animation.Play();
		}
		if (!flashlight2.animation.isPlaying)
		{
			// Negating the x range mirrors flashlight2 onto the right side, between 40 and 120,
			// while flashlight1 stays between -120 and -40.
			float x2 = -UnityEngine.Random.Range(minx, maxx);
			float y2 = UnityEngine.Random.Range(miny, maxy);
			flashlight2.transform.localPosition = new Vector3(x2, y2, 1f);
			flashlight2.animation.Play();
		}
	}
}
