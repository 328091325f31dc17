/*
 * Serializable group of a level entry's content, number label, background and logo.
 */
using UnityEngine;

using System;
// 普通关卡星星
[Serializable]
public class LevelStarItem
{
	public GameObject rlContent;
	public UILabel labNum;
	public UISprite spBg;
	public UISprite spLogo;
}
