/*
 * Remembers which weapon id the UI model is bound to, via BindWeapon.
 */
using UnityEngine;

public class UIDefaultWeaponModel : MonoBehaviour
{
    public UITexture textLogo;
    public UISprite spLogo;
    public int bindWeaponId;

    public void BindWeapon(int weaponId)
    {
        bindWeaponId = weaponId;
    }
}
