/*
 * Static Show opens the panel through UIManager, then fills the registered instance with a message
 * and an item icon and stores a callback. Confirming reports true; Close or a bare OnClose reports
 * false. The flag ensures the callback fires only once per showing.
 */
using UnityEngine;


public class NoticeLogoUI : MonoBehaviour {
    const string Name = "NoticeLogoUI";
    static NoticeLogoUI instance;

    public UISprite spLogo;
    public UILabel labMessage;

    CallBack_Void_B callback;
    int itemId;
    public static void Show(string message, int itemId, CallBack_Void_B callback, int depth = 0) {
        UIManager.instance.ShowPanel(Name, depth);
        // instance is assigned in Awake, so ShowPanel must have activated the panel before this
        // call.
        instance.ShowPage(message, itemId, callback);
    }

    void ShowPage(string message, int itemId, CallBack_Void_B callback) {
        labMessage.text = message;
        this.callback = callback;
        this.itemId = itemId;
        
        // Cleared so this showing can report its result once.
        flag = false;
        RefreshPage();
    }

    void Awake() {
        instance = this;
    }

    void RefreshPage() {
        Item item = ItemManager.instance.GetItem(itemId);
        spLogo.spriteName = item.spriteName;
        spLogo.MakePixelPerfect();
        // Scales the icon to 157 units tall, e.g. a 314-high sprite gets scale 0.5.
        spLogo.transform.localScale = Vector3.one * (157f / spLogo.height);
    }

    public void OnConfirm() {
        flag = true;
        if(callback != null) {
            callback(true);
        }
        OnClose();
    }

    public void Close() {
        flag = true;
        if(callback != null) {
            callback(false);
        }
        OnClose();
    }

    /// <summary>
    /// True once Confirm or Close has already invoked the callback, so OnClose does not send a
    /// second false.
    /// </summary>
    bool flag = false;
    public void OnClose() {
        if(flag == false) {
            if(callback != null) {
                callback(false);
            }
        }

        UIManager.instance.HidePanel(Name);
    }
}
