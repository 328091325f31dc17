using UnityEngine;

/// <summary>The gift box in the start scene: shows the sprite of the gift it offers.</summary>
public class GiftController : MonoBehaviour
{
    public UISprite spGift;
    public string spriteName;

    public void SetSprite(string name)
    {
        spriteName = name;
        if (spGift == null) spGift = GetComponentInChildren<UISprite>();
        if (spGift != null) spGift.spriteName = name;
    }
}
