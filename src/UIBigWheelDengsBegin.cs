/*
 * Runs the marquee's opening sequence. Start launches a coroutine that waits a frame, deactivates
 * every light, and gives each one a start colour and an alternating flash flag. After another
 * frame it turns the lights back on one at a time, BeginSpeed seconds apart. UIBigWheelDeng lights
 * skip their Update until doingBigWheelDengsBegin becomes false at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class UIBigWheelDengsBegin : MonoBehaviour
{
	public static UIBigWheelDengsBegin instance;

	public bool doingBigWheelDengsBegin = true;

	public float BeginSpeed;

	public float LightSpeed;

	public WheelDeng[] BigWheelDengList;

	private void Awake()
	{
		instance = this;
		doingBigWheelDengsBegin = true;
	}

	private void Start()
	{
		doingBigWheelDengsBegin = true;
		StartCoroutine(DoBigWheelDengsBegin());
	}

	private IEnumerator DoBigWheelDengsBegin()
	{
		yield return null;

		for(int i = 0; i < BigWheelDengList.Length; i++)
		{
			// The lights are deactivated before their start values are set, so that OnEnable
			// applies those values when each light is reactivated below.
			BigWheelDengList[i].BigWheelDengObj.SetActive(false);
			// Colours cycle by index; with 3 colours, lights 0 to 4 start on colours 0, 1, 2, 0
			// and 1.
			BigWheelDengList[i].BigWheelDengObj.GetComponent<UIBigWheelDeng>().mStartColorId = i % UIBigWheelManager.SharedUIBigWheelManager().bwdColorsConfigList.Count;
			BigWheelDengList[i].BigWheelDengObj.GetComponent<UIBigWheelDeng>().mStartFlash = i % 2 == 0 ? false : true;
		}

		yield return null;

		for (int j = 0; j < BigWheelDengList.Length; j++)
		{
			BigWheelDengList[j].BigWheelDengObj.SetActive(value: true);
			BigWheelDengList[j].BigWheelDengObj.GetComponent<UIBigWheelDeng>().ChangeFlash(flash: false);
			yield return new WaitForSeconds(BeginSpeed);
		}

		doingBigWheelDengsBegin = false;
		yield return null;
	}

	public static UIBigWheelDengsBegin SharedBigWheelDengsBegin()
	{
		return instance;
	}
}
