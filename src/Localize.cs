/*
 * Serializable localize config shape: a channel string owning a list of key-value text items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/** 本地化数据 */
[Serializable]
public class Localize
{
	public List<LocalizeItem> items;

	public string channel = "";
}

/* 本地化数据明细 */
public class LocalizeItem
{
	public string key = "";
	public string value = "";
}
