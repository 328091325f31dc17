/*
 * Switches the run into and out of a rainbow road behind a white flash, and picks random
 * gold-level map configs per scene. Entering and exiting both set flags and start ShowWhiteFlash,
 * which shows a blank view, waits one second, then tells the ground manager to enter or leave the
 * rainbow road according to openSpc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainbowManger : MonoBehaviour {
	public int RainbowRoadID = 0;

	public static RainbowManger instance;

	public Material white;

	public string[] GoldLevels;

	public CameraEffectPlane camPlane;

	float showTime = 0f;

	float alpha = 0f;

	bool Tempshow = false;

	bool showFlash = false;
	
	bool canExit;

	bool openSpc = false;

	public bool isInRainbow = false;

	public float rainbowDuration = 25f;//彩虹公路时间

	public bool Enabled= false;

	void Awake () {
		instance = this;
		canExit = false;
		isInRainbow = false;
		Enabled = false;
	}

	public void EnterRainbowRoad (int rainbowId) {
		isInRainbow = true;
		RainbowRoadID = rainbowId;
		alpha = 0f;
		openSpc = true;
		Tempshow = false;
		StartCoroutine("ShowWhiteFlash");
		
	}

	public void ExitRainbowRoad () {
		if (isInRainbow) {
			isInRainbow = false;
			alpha = 0f;
			openSpc = false;
			showTime = 0f;
			Tempshow = false;
			// Exiting grants invincibility and returns the ground to Normal before the flash.
			PlayerControl.Instance.character.healthy.SetInvincible(5, true);
			GroundManager.instance.groundType = GroundType.Normal;
			StartCoroutine("ShowWhiteFlash");
		}
	}

	IEnumerator ShowWhiteFlash () {
		if (LTUIInterface.instance != null)
			LTUIInterface.instance.ShowBlankView(3f);
		showFlash = true;
		Enabled = true;
		yield return new WaitForSeconds(1f);
		showFlash = false;
		GameControl.instance.groundManger.EnterRainbowRoad(openSpc);
	}

	/// <summary>
	/// GoldLevels is indexed from scene 1 and each entry is a comma list of level_area pairs; for
	/// "3_2,5_1" one pair is picked at random, giving level 3 and area 2 or level 5 and area 1.
	/// </summary>
	public MapConfig GetGoldLevelMapConfig(int sceneID)
	{
		string levelParam = GoldLevels[sceneID - 1];
		string[] levels = levelParam.Split(',');
		string rLevel = levels[UnityEngine.Random.Range(0, levels.Length)];
	    string[] levelAndArea = rLevel.Split('_');
		int level = int.Parse(levelAndArea[0]);
		int area = int.Parse(levelAndArea[1]);
		MapConfig mapC = new MapConfig(MapType.Common, sceneID, level, area, 0);
		return mapC;
	}
}
