/*
 * Shows one of two strings on a UILabel, chosen by SDKUIController.isLegalButton: strLegal when it
 * returns true, strObvious otherwise.
 */
using UnityEngine;
using System;

public class UIButtonLabel : MonoBehaviour {

    private UILabel label;
    private UIButtonLabelMssage message; //映射消息-当消息为空时则用label的text填充
    public int widgetId;
    public string strLegal;
    public string strObvious;

    private void Awake()
    {
        label = GetComponent<UILabel>();
        // The label is cached first because Validate writes to it.
        Validate();
    }

    private UIButtonLabelMssage getMessage()
    {
        return null;
    }

    public void BindData(string strLegal , string strObvious)
    {
        this.strLegal = strLegal;
        this.strObvious = strObvious;
        // Rechecks the mode so the new strings show immediately.
        Validate();
    }

    public void Validate()
    {
        if (SDKUIController.isLegalButton())
        {
            //合法标签
            label.text = strLegal;
        }
        else {
            //无界标签
            label.text = strObvious;
        }
    }
}

[Serializable]
public class UIButtonLabelMssage {
    public int id;
    public string messageLegal;
    public string messageObvious; 
}
