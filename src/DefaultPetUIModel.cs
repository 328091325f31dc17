/*
 * Shows a pet's logo as an NGUI sprite from the atlas: the item's own sprite for ids of 31 and
 * above, otherwise the shared gift sprite.
 */
using UnityEngine;
public class DefaultPetUIModel : BasicDefaultPetModel
{

    public UISprite spLogo;

    void Awake()
    {
        rlLogo = spLogo.gameObject;
    }

    public override void BindPet(int petId)
    {
        base.BindPet(petId);
        //宠物蛋使用特殊的图标
        if (petId >= 31)
        {
            Item item = ItemManager.instance.GetItem(petId);
            spLogo.spriteName = item.spriteName;
        }
        else
        {
            spLogo.spriteName = "petGift";
        }
        // Resizes the sprite to the native size of whichever sprite name was chosen.
        spLogo.MakePixelPerfect();
    }
}
