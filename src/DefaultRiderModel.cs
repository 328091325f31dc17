/*
 * Shows a rider picture as a sprite and keeps a hidden UITexture copy that ShowAsTexture can
 * switch to.
 */
using UnityEngine;

public class DefaultRiderModel : MonoBehaviour
{
    public GameObject rlLogo;

    public SpriteRenderer spLogo;

    public UITexture textLogo;

    public int riderId;

    private void Awake()
    {
        // rlLogo is always replaced here by the sprite's object.
        rlLogo = spLogo.gameObject;
    }

    public void ShowAsTexture()
    {
        textLogo.gameObject.SetActive(true);
        spLogo.gameObject.SetActive(false);
    }

    public virtual void BindPet(int riderId)
    {
        this.riderId = riderId;
        Sprite sprite = null;
        // Ids of 930 and up load petegg/rider_N with N = id - 929, so 931 loads rider_2. Lower ids
        // use one shared gift texture and leave textLogo untouched.
        if(riderId >= 930)
        {
            Item equip = ItemManager.instance.GetItem(riderId);
            Texture2D texture = Resources.Load("petegg/rider_" + ((riderId + 1) - 930)) as Texture2D;
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));   //读取Sprite
            textLogo.mainTexture = texture;
            textLogo.MakePixelPerfect();
            textLogo.gameObject.SetActive(false);

        }
        else
        {
            Texture2D texture = Resources.Load("petegg/riderGift") as Texture2D;
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));   //读取Sprite
        }
        spLogo.sprite = sprite;
    }
}
