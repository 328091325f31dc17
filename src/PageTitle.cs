/*
 * Serializable references for a page title's sides, level container and number sprites.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
[Serializable]
public class PageTitle
{
	public UISprite spLeft;
	public UISprite spRight;
	public Transform levelContainer;
	public List<UISprite> levelNums;

	/// <summary>
	/// Defaults to 36; a serialized value overrides it.
	/// </summary>
	public float numWidth = 36f;
}
