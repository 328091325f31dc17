/*
 * Shows one gift card. Bind picks a scale, a local position and a bundled "petegg/" texture by the
 * config's PropConfigType. It then sets the description text. The per-type sizes and positions
 * come from the inspector.
 */
using UnityEngine;

public class ItemForGift : MonoBehaviour
{
    public float sizeForPet;
    public float sizeForRider;
    public float sizeForRole;
    public float sizeForProp;

    public Vector3 posForPet;
    public Vector3 posForRider;
    public Vector3 posForRole;
    public Vector3 posForProp;

    public UITexture texture;
    public UILabel labDesc;

    public float height = 100f;
    public float startY = -276f;
    public float fixY = 50f;

    PropPageConfig config;

    /// <summary>
    /// A type outside the four cases keeps scale 1, position zero and an empty skin name.
    /// </summary>
    public void Bind(PropPageConfig config)
    {
        float scale = 1f;
        Vector3 pos = Vector3.zero;

        string skinName = "";
        switch ((PropConfigType)config.type)
        {
            case PropConfigType.PetGift:
                scale = sizeForPet;
                pos = posForPet;
                skinName = "petegg/petgift";
                break;
            case PropConfigType.PropGift:
                scale = sizeForProp;
                pos = posForProp;
                skinName = "petegg/propgift";
                break;
            case PropConfigType.RiderGift:
                scale = sizeForRider;
                pos = posForRider;
                skinName = "petegg/ridergift";
                break;
            case PropConfigType.RoleGift:
                scale = sizeForRole;
                pos = posForRole;
                skinName = "petegg/rolegift";
                break;
        }

        texture.mainTexture = Resources.Load(skinName, typeof(Texture2D)) as Texture2D;

        // Applies the scale uniformly, e.g. sizeForPet 0.8 gives (0.8, 0.8, 0.8).
        texture.transform.localScale = scale * Vector3.one;
        texture.transform.localPosition = pos;
        labDesc.text = config.desc;
    }
}
