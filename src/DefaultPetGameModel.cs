/*
 * Shows a pet's logo as a Unity sprite, loading the image from Resources by pet id. Ids of 31 and
 * above use a per-pet egg image, which is also placed on a hidden NGUI texture that ShowAsTexture
 * can switch to. Lower ids share one gift image.
 */
using UnityEngine;
public class DefaultPetGameModel : BasicDefaultPetModel
{
    public SpriteRenderer spLogo;
    public UITexture textLogo;

    void Awake()
    {
        // The sprite renderer's object becomes the shared logo object that base-class users act
        // on.
        rlLogo = spLogo.gameObject;
    }

    public void ShowAsTexture()
    {
        textLogo.gameObject.SetActive(true);
        spLogo.gameObject.SetActive(false);
    }

    public override void BindPet(int petId)
    {
        base.BindPet(petId);       
        Sprite s = null;
        //宠物蛋使用特殊的图标
        if (petId >= 31)
        {
            Item item = ItemManager.instance.GetItem(petId);
            // The file number starts at 1 for id 31, so id 33 loads "petegg/pet_3".
            Texture2D _tex = (Texture2D)Resources.Load("petegg/pet_" + (petId+1-31));
            s = Sprite.Create(_tex, new Rect(0, 0, _tex.width, _tex.height), new Vector2(0.5f, 0.5f));
            textLogo.mainTexture = _tex;
            textLogo.MakePixelPerfect();
            // The texture copy stays hidden until ShowAsTexture turns it on and hides the sprite.
            textLogo.gameObject.SetActive(false);
        }
        else
        {           
            Texture2D _tex = (Texture2D)Resources.Load("petegg/petGift");
            s = Sprite.Create(_tex, new Rect(0, 0, _tex.width, _tex.height), new Vector2(0.5f, 0.5f));
        }
        spLogo.sprite = s;
    }
}
