/*
 * Prompts the player to spend a honey item to gain fight experience. Show opens the panel through
 * UIManager, sets a notice for the reason and subscribes to item-count and fight-level events so
 * that the labels stay current while the panel is open. OnClose hides the panel and removes the
 * same listeners, so every ShowPage call must be matched by an OnClose. When no item can be used,
 * the panel closes and opens the buy panel instead.
 */
using UnityEngine;

public class UIUseHoneyPanel : MonoBehaviour
{

    private const string Name = "UseHoneyPanel";
    private static UIUseHoneyPanel instacne;
    private PayPos mPos;
    private UseHoneyReason reason;
    public UILabel labNotice;
    public UILabel labHoney;
    public UILabel labLevel;
    public UIProgressBar pbBar;
    public UISprite spForeground;

    public UISmoothProgressBar mSmoothPbBar;
    void Awake()
    {
        // Show relies on this static being set, so the panel must already have awakened.
        instacne = this;
    }

    public static void Show(PayPos pos, UseHoneyReason reason)
    {
        UIManager.instance.ShowPanel(Name, 2000);
        instacne.ShowPage(pos, reason);
    }

    private void ShowPage(PayPos pos, UseHoneyReason reason)
    {
        mPos = pos;
        this.reason = reason;
        string notice="";
        // Any other reason leaves the notice empty.
        switch (reason)
        {
            case UseHoneyReason.战斗等级不足:
                notice = "该技能尚未解锁，\n购买蜂蜜升级可以解锁新技能!";
                break;
            case UseHoneyReason.战斗等级限制:
                notice = "技能等级不能超过玩家等级，\n购买蜂蜜来升级吧!";
                break;
        }
        labNotice.text = notice;
        RefreshHoneyCount();
        RefreshLevel();
        GameEventDispatcher.addListener("ItemCountChangeEvent",OnItemCountChanged);
        GameEventDispatcher.addListener("FightExpUpgradeEvent", OnFightLevelUpgraded);
    }

    private void RefreshHoneyCount()
    {
        labHoney.text = ItemManager.instance.GetItem((int)ItemID.Item_2050_MeLon).Count + "";
    }

    private void RefreshLevel() {
        int level = RolePropertyManager.instance.FightLevel;
        labLevel.text = "Lv." + level;
        // Fraction of the current level's experience, passed to the smooth bar as its target.
        float curValue = RolePropertyManager.instance.FightLevelExpVal / RolePropertyManager.instance.FindLevelExp(level);
        // The foreground sprite is enabled in both branches; only the bar call differs, filling it
        // completely at max level.
        if (RolePropertyManager.instance.FightLevel >= RolePropertyManager.instance.MaxLevel)
        {
            //  已满级
            spForeground.gameObject.SetActive(true);
            mSmoothPbBar.SetFull();
        }
        else
        {
            spForeground.gameObject.SetActive(true);
            mSmoothPbBar.SetTarget(curValue, false);
        }
    }

    public void OnUse() {
        // At or above MaxLevel nothing is consumed and only an alert is shown.
        if (!(RolePropertyManager.instance.FightLevel < RolePropertyManager.instance.MaxLevel))
        {
            UIManager.instance.showAlertTip("战斗等级已满级！");
            return;
        }
        if (ItemManager.instance.UseItem((int)ItemID.Item_2050_MeLon,1)) {
            // Each item adds 15 fight experience; the label and bar refresh through the
            // FightExpUpgradeEvent listener.
            RolePropertyManager.instance.FightExp += 15;
        }
        else {
            // A failed UseItem is treated as having none, so the panel closes before the buy panel
            // opens.
            OnClose();
            UIBuyHoneyPanel.Show(mPos, BuyHoneyReason.战斗等级不足);
        }
    }

    private void OnItemCountChanged(object sender, GameEvent evt) {
        ItemCountChangeEvent tmpEvt = (ItemCountChangeEvent)evt;
        ItemID itemID = tmpEvt.itemId;
        // Count changes of other items are ignored.
        if (itemID == ItemID.Item_2050_MeLon)
        {
            RefreshHoneyCount();
        }
    }

    private void OnFightLevelUpgraded(object sender, GameEvent evt) {
        RefreshLevel();
    }

    public void OnClose() {
        UIManager.instance.HidePanel(Name,false);
        // Removes the listeners added in ShowPage; skipping this would leave handlers subscribed
        // after the panel is hidden.
        GameEventDispatcher.removeListener("ItemCountChangeEvent",OnItemCountChanged);
        GameEventDispatcher.removeListener("FightExpUpgradeEvent", OnFightLevelUpgraded);
    }

}
