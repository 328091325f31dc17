/*
 * Pairs a UISprite with a y value that sorts in descending order, largest first; CompareTo expects
 * another MapDepthItemTmp.
 */
using System;
using UnityEngine;

public class MapDepthItemTmp : IComparable
{
    public float y;
    public UISprite value;

    public int CompareTo(object obj)
    {
        MapDepthItemTmp pd = (MapDepthItemTmp) (obj);
        if (this.y > pd.y)
        {
            return -1;
        }
        else if (this.y == pd.y) //比较相等
        {
            return 0;
        }
        return 1;
    }
}
