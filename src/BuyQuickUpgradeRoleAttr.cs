/*
 * Opens a panel selling a one-step role attribute upgrade for diamonds: Show displays it, the
 * button shows the price from pay config 60, and clicking upgrade calls RoleUpgradeManager.
 */
using UnityEngine;

public class BuyQuickUpgradeRoleAttr : MonoBehaviour {

    public const string Name = "BuyQuickUpgradeRoleAttr";
    public static BuyQuickUpgradeRoleAttr instance;

    public UILabel m_OnKeyButonLab;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(Name, 2000);

        // Relies on Awake having already set instance, so the panel must exist before this call.
        instance.ShowPage();
    }


    void ShowPage()
    {
        PayConfigItem vipConfigData = PayConfigManager.getPayConfig(60);

        m_OnKeyButonLab.text = vipConfigData.priceInDiamond + "钻石\n一键强化";
    }

    public void OnClickClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }

    void OnClose()
    {
        OnClickClose();
    }

    public void OnClickUpgrade()
    {
        RoleUpgradeManager.QuickUpgradeRoleAttr();
    }
}
