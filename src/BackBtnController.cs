/*
 * On wake, reads the back-button style from DataController and shows either the close button or
 * the back button. For the back styles, it sets every state sprite of the back button to the same
 * name, so the button looks the same when normal, hovered, pressed or disabled.
 */
using UnityEngine;
 
public class BackBtnController : MonoBehaviour
{
    public UIButton btnClose;
    public UIButton btnBack;
    public UISprite spBtnBack;
    void Awake()
    {
        BackBtnType bt = DataController.instance.GetBackBtnType();
        switch (bt)
        {
            case BackBtnType.Back:
                btnClose.gameObject.SetActive(false);
                btnBack.gameObject.SetActive(true);
                // Only the opaque back style resets colour and alpha; the transparent case keeps
                // whatever was set in the scene.
                btnBack.defaultColor = Color.white;
                spBtnBack.alpha = 255;
                btnBack.normalSprite = "back";
                btnBack.disabledSprite = "back";
                btnBack.hoverSprite = "back";
                btnBack.pressedSprite = "back";
                spBtnBack.spriteName = "back";
                break;
            case BackBtnType.Back_Trans:
                btnClose.gameObject.SetActive(false);
                btnBack.gameObject.SetActive(true);
                btnBack.normalSprite = "back_tran";
                btnBack.disabledSprite = "back_tran";
                btnBack.hoverSprite = "back_tran";
                btnBack.pressedSprite = "back_tran";
                spBtnBack.spriteName = "back_tran";
                break;
            case BackBtnType.Close:
                btnClose.gameObject.SetActive(true);
                btnBack.gameObject.SetActive(false);
                break;
        }
    }
}
