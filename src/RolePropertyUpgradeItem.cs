/*
 * Drives one row of the role-attribute upgrade list. The row shows the attribute's level, how far
 * the current level has been filled (upgrades done against upgrades needed), the price and a
 * locked state. Init picks the attribute, reads the unlock fight level and the max level, then
 * CheckUnlock switches the row's widgets. OnUpgrade either shows a tip, opens the quick-upgrade
 * purchase, or spends the price through DealUpgrade. A failed spend opens a payment screen whose
 * success callback retries the spend. Listeners added in Awake and removed in OnDestroy refresh
 * the row when an upgrade event for its attribute or a fight-level event arrives.
 */
using System;
using UnityEngine;

public class RolePropertyUpgradeItem : MonoBehaviour
{
    /// <summary>
    /// Can be set in the Inspector or by Init; Init keeps the previous value when it is given Max
    /// or FightExp.
    /// </summary>
    public RolePropType mType;

    public UIProgressBar pbBar;
    public UISmoothProgressBar mSmoothPbBar;
    public UISprite spForeground;

    public GameObject rlLocked;
    public UIButton btnLocked;
    public UIButton btnUpgrade;

    public UILabel labName;
    public UILabel labPrice;
    public UISprite spCurrencyLogo;
    public UILabel labUnlcokLevel;
    public GameObject rlPrice;
    public UILabel labLevel;
    public UILabel labButton;

    /// <summary>
    /// Both stay 0 until Init reads them from RolePropertyManager.
    /// </summary>
    private int unlockLevel = 0;
    private int maxLevel = 0;

    private PayPos mPos;

    private void Awake()
    {
        GameEventDispatcher.addListener("RoleAttrUpgradeEvent", OnRoleAttrUpgraded);
        GameEventDispatcher.addListener("FightExpUpgradeEvent", OnFightLevelUpgraded);
    }

    private void OnDestroy()
    {
        GameEventDispatcher.removeListener("RoleAttrUpgradeEvent", OnRoleAttrUpgraded);
        GameEventDispatcher.removeListener("FightExpUpgradeEvent", OnFightLevelUpgraded);
    }

    /// <summary>
    /// Cached by OnEnable and RefreshPage; OnUpgrade and DealUpgrade read these cached values
    /// rather than asking the manager again.
    /// </summary>
    private int curLevel;
    private int totalUpgradeTimes;
    private int alreadyUpgradeTimes;
    private void OnEnable()
    {
        curLevel = RolePropertyManager.instance.GetRoleAttrLevel(mType);
        totalUpgradeTimes = RolePropertyManager.instance.GetRoleAttrLevelUpgradeTimes(mType, curLevel);
        alreadyUpgradeTimes = RolePropertyManager.instance.GetRoleAttrLevelAlreadyUpgradeTimes(mType, curLevel);
        // Equal counts fill the bar, which also covers 0 of 0 without dividing by zero. Otherwise,
        // for example, 2 of 5 targets 0.4.
        if(alreadyUpgradeTimes == totalUpgradeTimes)
        {
            mSmoothPbBar.SetFull();
        }
        else
        {
            mSmoothPbBar.SetTarget((float)alreadyUpgradeTimes / totalUpgradeTimes, false);
        }
        RefreshPage();
    }

    public void Init(RolePropType type, PayPos pos)
    {
        // Max and FightExp are not upgradable attributes for this row, so the type passed in is
        // ignored for them.
        if (type != RolePropType.Max && type != RolePropType.FightExp)
        {
            mType = type;
        }
        mPos = pos;
        unlockLevel = RolePropertyManager.instance.GetRoleAttrUnlockFightLevel(mType);
        maxLevel = RolePropertyManager.instance.MaxLevel;
        CheckUnlock();
    }

    private void CheckUnlock()
    {
        int curFightLevel = RolePropertyManager.instance.FightLevel;
        // Skips all work while the row is already shown locked and the fight level is still below
        // the unlock level.
        if (rlLocked.activeSelf && curFightLevel < unlockLevel)
        {
            return;
        }
        else
        {
            if (curFightLevel < unlockLevel)
            {
                rlLocked.SetActive(true);
                labUnlcokLevel.text = string.Format("{0}", unlockLevel);
                pbBar.gameObject.SetActive(false);
                btnLocked.gameObject.SetActive(true);
                btnUpgrade.gameObject.SetActive(false);
                rlPrice.SetActive(false);
                labLevel.gameObject.SetActive(false);
            }
            else if (curFightLevel >= maxLevel)
            {
                rlLocked.SetActive(false);
                pbBar.gameObject.SetActive(true);
                btnLocked.gameObject.SetActive(false);
                btnUpgrade.gameObject.SetActive(true);
                rlPrice.SetActive(false);
                labLevel.gameObject.SetActive(true);
            }
            else
            {
                rlLocked.SetActive(false);
                pbBar.gameObject.SetActive(true);
                btnLocked.gameObject.SetActive(false);
                btnUpgrade.gameObject.SetActive(true);
                rlPrice.SetActive(true);
                labLevel.gameObject.SetActive(true);
            }
            // Only a row left in the locked state is refreshed here.
            if (rlLocked.activeSelf)
            {
                RefreshPage();
            }
        }
    }

    private void RefreshPage()
    {
        curLevel = RolePropertyManager.instance.GetRoleAttrLevel(mType);
        totalUpgradeTimes = RolePropertyManager.instance.GetRoleAttrLevelUpgradeTimes(mType, curLevel);
        alreadyUpgradeTimes = RolePropertyManager.instance.GetRoleAttrLevelAlreadyUpgradeTimes(mType, curLevel);
        Debug.Log(mType + "_RefreshPage_" + curLevel);
            
        labLevel.text = "等级." + curLevel;
        
        // At max level the bar is forced full, the price is hidden and the button shows the
        // max-level text.
        if (curLevel >= maxLevel)
        {
            spForeground.gameObject.SetActive(true);
            mSmoothPbBar.SetFull();
            rlPrice.SetActive(false);
            labButton.text = "已满级";
        }
        else
        {
            rlPrice.SetActive(true);
            if (alreadyUpgradeTimes == totalUpgradeTimes)
            {
                mSmoothPbBar.SetFull();
            }
            else
            {
                // A level that needs a single upgrade shows a full bar before it is done, not an
                // empty one: 0 of 1 targets 1 instead of 0.
                if (alreadyUpgradeTimes == 0 && totalUpgradeTimes == 1)
                {
                    mSmoothPbBar.SetTarget(1, false);
                }
                else
                {
                    mSmoothPbBar.SetTarget((float)alreadyUpgradeTimes / totalUpgradeTimes, false);
                }
            }

            labButton.text = "强化";
            Item upgradePrice = RolePropertyManager.instance.GetRoleAttrUpgradePrice(mType);
            labPrice.text = string.Format("{0}", upgradePrice.Count);
        }

        // Builds the name label from the attribute's current value and a unit for that type. Types
        // not listed keep their old label.
        switch (mType)
        {
            case RolePropType.CriticalRate:
                labName.text = "暴击加成" + RolePropertyManager.instance.GetRoleAttrVal(mType, true) + "%";
                break;
            case RolePropType.EffectDuration:
                labName.text = "道具持续时间加成" + RolePropertyManager.instance.GetRoleAttrVal(mType, true) + "秒";
                break;
            case RolePropType.GunAttack:
                labName.text = "武器攻击加成" + RolePropertyManager.instance.GetRoleAttrVal(mType, true) + "点";
                break;
            case RolePropType.GunGold:
                labName.text = "金币加成" + RolePropertyManager.instance.GetRoleAttrVal(mType, true) + "%";
                break;
            case RolePropType.Speed:
                labName.text = "速度加成" + RolePropertyManager.instance.GetRoleAttrVal(mType, true) + "%";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Set only after this row's paid upgrade succeeds and cleared after the next upgrade event, so
    /// the level-up tip is shown only for upgrades started here.
    /// </summary>
    bool isClickUpgrade = false;
    public void OnUpgrade()
    {
        // The checks run in order. Max level comes first. Next, an attribute level may not exceed
        // the fight level, so at that cap the quick-upgrade purchase opens instead of spending.
        if (curLevel >= maxLevel)
        {
            UIManager.instance.showAlertTip("当前属性已达到满级！");
        }
        else if (curLevel >= RolePropertyManager.instance.FightLevel)
        {
            BuyQuickUpgradeRoleAttr.Show();
        }
        else
        {
            
            // The logged id is the attribute's enum value plus 2040.
            LogSender.SaveIntentPayInfo(PayReason.EUpgrade, (int)mType + 2040, curLevel, alreadyUpgradeTimes, mPos);
            
            DealUpgrade(false);
        }
        
       
    }
    #region 成长buy
    
    /// <summary>
    /// On a successful spend, this records one more upgrade for the cached curLevel. If there is
    /// not enough of the price item, it opens the new or the old payment UI for the exact price
    /// count. OnBuyResult then calls this method again after a successful purchase.
    /// </summary>
    private void DealUpgrade(bool force)
    {
        Item upgradePrice = RolePropertyManager.instance.GetRoleAttrUpgradePrice(mType);
        if (ItemManager.instance.UseItem(upgradePrice.itemId, upgradePrice.Count))
        {
            isClickUpgrade = true;
            RolePropertyManager.instance.SetRoleAttrLevelAlreadyUpgradeTimes(mType, curLevel, alreadyUpgradeTimes + 1);
        }
        else
        {
            if (DataController.instance.IsUseNewUISystem())
            {
                NewPaySystemUI.Show((ItemID)upgradePrice.itemId, upgradePrice.Count, OnBuyResult);   
            }
            else
                PaymentManager.instance.StartBuyItem(-1, upgradePrice.itemId, upgradePrice.Count, OnBuyResult);
        }
        
    }
    
    void OnBuyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            DealUpgrade(false);
        }
    }
    
    #endregion

    /// <summary>
    /// A click on the locked row shows the unlock level and then opens the quick-upgrade purchase.
    /// </summary>
    public void OnLocked()
    {
        UIManager.instance.showAlertTip("需要角色等级达到" + unlockLevel +"级解锁");
        BuyQuickUpgradeRoleAttr.Show();
    }

    private void OnRoleAttrUpgraded(object sender, GameEvent evt)
    {
        RoleAttrUpgradeEvent e = evt as RoleAttrUpgradeEvent;
        
        
        // Every row receives every attribute event, so events for other attributes are ignored.
        if (e.mType != mType) return;
        

        if (e.isLevelUp && isClickUpgrade)
        {
            
                string tip = "";
                float numVal = RolePropertyManager.instance.GetRoleAttrVal(mType, true);

                switch (mType)
                {
                    case RolePropType.CriticalRate:
                        tip = numVal + "%";
                        break;
                    case RolePropType.EffectDuration:
                        tip = numVal + "秒";
                        break;
                    case RolePropType.GunAttack:
                        tip = numVal + "点";
                        break;
                    case RolePropType.GunGold:
                        tip = numVal + "%";
                        break;
                    case RolePropType.Speed:
                        tip = numVal + "%";
                        break;
                    default:
                        break;
                }
                
                // labName still holds the text from the previous RefreshPage, so the tip joins the
                // old value label with the new value. RefreshPage below then rewrites the label.
                UIManager.instance.showAlertTip(labName.text + "提升至" + tip);
            
        }

        RefreshPage();
        isClickUpgrade = false;
    }

    private void OnFightLevelUpgraded(object sender, GameEvent evt)
    {
        // Only rows currently shown locked re-check their state on a fight-level change.
        if (rlLocked.gameObject.activeSelf)
        {
            CheckUnlock();
        }       
    }
}
