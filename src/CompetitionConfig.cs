/*
 * Serializable data holding a competition id, a pay id, and free item id and count strings.
 */
using System;
[Serializable]
public class CompetitionConfig
{
	public int competition_id;

	public int buystar_payid;

	public string freeitem_ids = "";

	public string freeitem_needNums = "";
}
