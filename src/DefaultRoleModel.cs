/*
 * Shows a role picture as a sprite and keeps a hidden UITexture copy that ShowAsTexture can switch
 * to.
 */
using UnityEngine;

public class DefaultRoleModel : MonoBehaviour
{
    public GameObject rlLogo;

    public SpriteRenderer spLogo;

    public UITexture textLogo;

    public int roleId;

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

    public virtual void BindRole(int roleId, int skinIndex)
    {
        this.roleId = roleId;
        Sprite sprite = null;
        // Ids of 100 and up load Avatar/bear_N with N = id - 99, so 102 loads bear_3. Lower ids
        // use one shared gift texture and leave textLogo untouched.
        if(roleId >= 100)
        {
            Item equip = ItemManager.instance.GetItem(roleId);
            Texture2D texture = Resources.Load("Avatar/bear_" + ((roleId + 1) - 100)) as Texture2D;
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));   //读取Sprite
            textLogo.mainTexture = texture;
            textLogo.MakePixelPerfect();
            textLogo.gameObject.SetActive(false);

        }
        else
        {
            Texture2D texture = Resources.Load("petegg/roleGift") as Texture2D;
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));   //读取Sprite
        }
        spLogo.sprite = sprite;
    }
}
