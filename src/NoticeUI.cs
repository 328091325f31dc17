using UnityEngine;

/// <summary>
/// What a NoticeUI asks: the message, the confirm button's text, the price note, a time after
/// which the notice closes by itself as declined (0 or less: none), and the answer's callback.
/// </summary>
public class NoticeUIParam
{
    public string message;
    public string btnText;
    public string tip;
    public float closeTime;
    public CallBack_Void_B callback;

    public static NoticeUIParam CreateParam(string message, string btnText, string tip, float closeTime, CallBack_Void_B callback)
    {
        NoticeUIParam p = new NoticeUIParam();
        p.message = message;
        p.btnText = btnText;
        p.tip = tip;
        p.closeTime = closeTime;
        p.callback = callback;
        return p;
    }
}

/// <summary>
/// The confirm dialog, optionally with an item's name and picture (a Resources texture path).
/// The callback gets true on confirm and false on any other close, once. A depth below 0 puts
/// the panel 500 above the current top panel.
/// </summary>
public class NoticeUI : MonoBehaviour
{
    public const string Name = "NoticeUI";
    static NoticeUI instance;

    public UILabel labMessage;
    public UILabel labBtn;
    public UILabel labTip;
    public UILabel labName;
    public UITexture texIcon;

    CallBack_Void_B callback;
    bool flag = false;

    public static void Show(NoticeUIParam param, int depth = -1)
    {
        Show(param, null, null, depth);
    }

    public static void Show(string name, string iconPath, NoticeUIParam param, int depth = -1)
    {
        Show(param, name, iconPath, depth);
    }

    public static void Show(string message, CallBack_Void_B callback, float closeTime = -1, int depth = -1)
    {
        Show(NoticeUIParam.CreateParam(message, UIUtil.getConfirmBtnTextNoSpace(), "", closeTime, callback), null, null, depth);
    }

    public static void Show(NoticeUIParam param, string name, string iconPath, int depth = -1)
    {
        if (depth < 0) depth = UIManager.instance.GetTopPanelZ() + 500;
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(param, name, iconPath);
    }

    void Awake()
    {
        instance = this;
    }

    void ShowPage(NoticeUIParam param, string name, string iconPath)
    {
        CancelInvoke("Close");
        flag = false;
        callback = param.callback;
        labMessage.text = param.message;
        labBtn.text = param.btnText;
        labTip.text = param.tip;
        labName.text = name ?? "";
        texIcon.gameObject.SetActive(!string.IsNullOrEmpty(iconPath));
        if (!string.IsNullOrEmpty(iconPath)) texIcon.mainTexture = Resources.Load(iconPath, typeof(Texture2D)) as Texture2D;
        if (param.closeTime > 0) Invoke("Close", param.closeTime);
    }

    public void OnConfirm()
    {
        Answer(true);
    }

    public void Close()
    {
        Answer(false);
    }

    public void OnClose()
    {
        Answer(false);
    }

    void Answer(bool result)
    {
        // Hidden before the answer, so a callback may open the next notice.
        CancelInvoke("Close");
        CallBack_Void_B cb = flag ? null : callback;
        flag = true;
        UIManager.instance.HidePanel(Name);
        if (cb != null) cb(result);
    }
}
