/*
 * Keeps a single static ClickItem list shared by all code.
 */
using UnityEngine;

using System.Collections.Generic;

public class ClickItemManager  {
	public static List<ClickItem> clickItems = new List<ClickItem>();
	
}
