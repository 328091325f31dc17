/*
 * Serializable references for one prop slot's UI, its PropType and the game models where the slot
 * is hidden or shown.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class UIPropShownItem
{
    public GameObject rlContent;
    public UILabel labCount;
    public UISprite spLogo;
    public UISprite spCDIcon;

	public PropType mType;
    public List<GameModel> hideInModels;
    public List<GameModel> shownInModels;
}
