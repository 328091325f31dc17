using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Transform helpers for the reward grids: clear a grid, fill it with one cell per item, lay it out.
/// </summary>
public static class UIExtensions
{
    // Children are detached first, so a Reposition in the same frame no longer counts them.
    public static void DeleteAllChild(this Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            Transform c = t.GetChild(i);
            c.parent = null;
            Object.Destroy(c.gameObject);
        }
    }

    // One cell per item: its first sprite shows the item's sprite, its first label "x<count>".
    // With anim the cells scale in.
    public static void AddItemToGrid(this Transform grid, GameObject prefab, List<Item> items, bool anim = true)
    {
        if (items == null) return;
        foreach (Item item in items)
        {
            GameObject cell = Object.Instantiate(prefab) as GameObject;
            cell.transform.parent = grid;
            cell.transform.localPosition = Vector3.zero;
            cell.transform.localScale = Vector3.one;
            cell.SetActive(true);
            UISprite sp = cell.GetComponentInChildren<UISprite>();
            if (sp != null) sp.spriteName = item.spriteName;
            UILabel lab = cell.GetComponentInChildren<UILabel>();
            if (lab != null) lab.text = "x" + item.Count;
            if (anim)
            {
                cell.transform.localScale = Vector3.zero;
                TweenScale.Begin(cell, 0.3f, Vector3.one);
            }
        }
    }

    public static void RefreshUIGrid(this Transform t)
    {
        UIGrid grid = t.GetComponent<UIGrid>();
        if (grid != null) grid.Reposition();
    }
}
