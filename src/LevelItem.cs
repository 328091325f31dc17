/*
 * Serializable group of a level entry's logo, number label and flag.
 */
using UnityEngine;

using System;
// 精英关卡
[Serializable]
public class LevelItem
{
	public UISprite spLogo;
	public UILabel labNum;
	public UISprite spFlag;
}
