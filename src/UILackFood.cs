/*
 * Shows a pet food shortage panel with current coin and diamond counts, two buyable foods for a
 * pet, and a VIP offer whose displayed rewards are pet fly food. ShowPage fills the currencies,
 * the food prices and the VIP info in that order. Buying goes through PayItemManager or
 * VIPPayManager. Item count events refresh the currency labels, announce a completed food purchase
 * and refresh the pet fly page. The VIP button either pays for the next level or grants today's
 * rewards for the shown level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILackFood : MonoBehaviour
{

    public static UILackFood instance;

    public UILabel m_CoinLab;

    public UILabel m_DiamondLab;

    public PetFoodInfo m_Food1;

    public PetFoodInfo m_Food2;

    public VipBuyInfo m_VipBuyInfo;

    /// <summary>
    /// The food items, pay configs and fly food configs are filled by ShowFoodPriceInfo and read
    /// later by the buy and item count handlers, so those handlers depend on a page having been
    /// shown.
    /// </summary>
    Item cur_Food1Item;

    Item cur_Food2Item;

    PayConfigItem _food1payCfg;

    PayConfigItem _food2payCfg;

    PetFlyFoodConfig _food1Cfg;

    PetFlyFoodConfig _food2Cfg;

    /// <summary>
    /// Sprite names per VIP level, indexed by level minus 1.
    /// </summary>
    public List<string> m_VipSpriteName = new List<string>();

    int cur_VipLevel;

    /// <summary>
    /// VIP level whose offer is displayed; it is compared with the player's level to choose between
    /// buying and claiming.
    /// </summary>
    int VipLevelToShow;

    VipMessage VipShowMessage;

    PageIDs fromPage;


    void Awake()
    {
        instance = this;
        // Both listeners are added in Awake; OnClickClose removes the item count listener.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnVIPLevelUp);
    }

    public const string Name = "UILackFood";
    public static void Show(int _petId)
    {
        UIManager.instance.ShowPanel(Name, 2000);
        instance.ShowPage(_petId);
    }
    private void ShowPage(int _petId)
    {
        // The source page is fixed to the pet fly page and passed on to VIP payments.
        fromPage = PageIDs.UI_PET_FLY_PAGE;
        ShowCoinAndDiamond();
        ShowFoodPriceInfo(_petId);
        ShowVipInfo();
    }
    private void OnClose()
    {
        OnClickClose();
    }

    public void OnClickClose()
    {
        UIManager.instance.HidePanel(Name, true);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
    }

    private void ShowCoinAndDiamond()
    {
        m_CoinLab.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
        m_DiamondLab.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count.ToString();
    }

    public void ShowShop()
    {
        StoreUI.Show(null);
    }

    private void ShowFoodPriceInfo(int _petId)
    {
        // Resolves both foods from the pet config through their fly food configs, then pay configs
        // and items; each lookup feeds the next.
        PetConfig pc = PetManager.SharedPetManager().GetPetConfig(_petId);
        _food1Cfg = PetManager.SharedPetManager().GetPetFlyFoodConfig(pc.food1Id);
        _food2Cfg = PetManager.SharedPetManager().GetPetFlyFoodConfig(pc.food2Id);
        _food1payCfg = PayConfigManager.getPayConfig(_food1Cfg.priceId);
        _food2payCfg = PayConfigManager.getPayConfig(_food2Cfg.priceId);
        cur_Food1Item = ItemManager.instance.GetItem(_food1Cfg.itemId);
        cur_Food2Item = ItemManager.instance.GetItem(_food2Cfg.itemId);
        m_Food1.m_FoodSprite.spriteName = cur_Food1Item.spriteName;
        // Shows the bundle size, buyNum, followed by a unit suffix.
        m_Food1.m_FoodNumLab.text = _food1Cfg.buyNum.ToString() + "个";
        m_Food1.m_FoodNameLab.text = cur_Food1Item.name;

        SetPriceLabel(m_Food1.m_PriceLab, _food1payCfg);

        m_Food2.m_FoodSprite.spriteName = cur_Food2Item.spriteName;
        m_Food2.m_FoodNumLab.text = _food2Cfg.buyNum.ToString() + "个";
        m_Food2.m_FoodNameLab.text = cur_Food2Item.name;

        SetPriceLabel(m_Food2.m_PriceLab, _food2payCfg);
    }

    private void SetPriceLabel(UILabel _Prcielab,PayConfigItem _payCfg)
    {
        ItemID itemid = ItemID.RMB;
        float price = 0f;
        bool isError = false;

        // Checks coin, then diamond, then money; the first positive price wins, so a config with
        // both coin and diamond prices shows the coin price.
        if (_payCfg.priceInCoin > 0)
        {
            itemid = ItemID.COIN;
            price = _payCfg.priceInCoin;

        }
        else if (_payCfg.priceInDiamond > 0)
        {
            itemid = ItemID.DIAMOND;
            price = _payCfg.priceInDiamond;

        }
        else if (_payCfg.priceInMoney > 0f)
        {
            itemid = ItemID.RMB;
            price = _payCfg.priceInMoney;
        }
        else
        {
            isError = true;
        }

        // Only diamond and coin prices write text; a money price leaves the label as it was, and a
        // config with no positive price logs an error.
        if (isError)
        {
            Debug.LogError("Wrong");
        }
        else
        {
            if(itemid == ItemID.DIAMOND)
            {
                _Prcielab.text = price.ToString() + "钻石";
            }
            else if(itemid == ItemID.COIN)
            {
                _Prcielab.text = price.ToString() + "金币";
            }
        }
        
    }


    public void OnClickBuyFood(int _id)
    {
        DebugLog.SendButtonLog(ButtonID.BUY_PET_FLY_FOOD, "");
        // Argument 1 or 2 picks the food; any other value does nothing.
        if (_id == 1)
        {
            LogSender.SaveIntentPayInfo(PayReason.GAMEPAY, cur_Food1Item.itemId, 1, -2, PayPos.PET_FLY_PAGE, "");
            PayItemManager.dealPay(_food1payCfg, (ItemID)cur_Food1Item.itemId, _food1Cfg.buyNum, false);
        }
        else if (_id == 2)
        {
            LogSender.SaveIntentPayInfo(PayReason.GAMEPAY, cur_Food2Item.itemId, 1, -2, PayPos.PET_FLY_PAGE, "");
            PayItemManager.dealPay(_food2payCfg, (ItemID)cur_Food2Item.itemId, _food2Cfg.buyNum, false);
        }
    }

    public void OnItemCountChanged(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        ItemID id = e.itemId;
        if (id == ItemID.COIN || id == ItemID.DIAMOND)
        {
            ShowCoinAndDiamond();
        }

        // A change to a food item by exactly its bundle size counts as a completed purchase; if
        // food 1 sells 5, a change of 5 shows the alert and a change of 3 does not.
        if ((int)id == cur_Food1Item.itemId && e.nums == _food1Cfg.buyNum || (int)id == cur_Food2Item.itemId && e.nums == _food2Cfg.buyNum)
        {
            Item item = ItemManager.instance.GetItem(id);
            UIManager.instance.showAlertTip("成功购买 " + e.nums + " 个 " + item.name);
        }
        // The pet fly page, when present, refreshes on every item count change.
        if(UIPetFly.instance != null)
        {
            UIPetFly.instance.RefreshFoods();
        }
    }

    private void ShowVipInfo()
    {
        cur_VipLevel = VIPManager.getVipLevel();
        // A VIP who has collected today's reward and has a higher level available sees the next
        // level's offer; other VIPs see their own level, and non-VIPs see level 1.
        if (VIPManager.HasVip())
        {
            if (VIPManager.isTodayHasCollected(cur_VipLevel) && VIPManager.hasNextLevel(cur_VipLevel))
            {
                VipLevelToShow = cur_VipLevel + 1;
            }
            else
            {
                VipLevelToShow = cur_VipLevel;
            }
        }
        else
        {
            VipLevelToShow = 1;
        }
        VipShowMessage = VIPManager.getMessage(VipLevelToShow);
        List<Item> rewards = VipShowMessage.getRewards();
        int count = m_VipBuyInfo.m_RewardFoods.Count;

        // Drops every reward not tagged petFlyFood; i steps back after RemoveAt so the element
        // that moved into slot i is checked too. Tags food, coin, food become food, food.
        for (int i = 0; i < rewards.Count; i++)
        {
            if(rewards[i].tag != "petFlyFood")
            {
                rewards.RemoveAt(i);
                i--;
            }
        }

        m_VipBuyInfo.m_NextVipSp.spriteName = m_VipSpriteName[VipLevelToShow - 1];
        m_VipBuyInfo.m_NextVipSp.MakePixelPerfect();
        // Fills every reward slot of the panel, by index, from the filtered list.
        for (int i = 0; i < count; i++)
        {
            VIPRewardItemUI item = m_VipBuyInfo.m_RewardFoods[i];
            Item _it = rewards[i];
            item.gameObject.SetActive(true);
            item.labNum.text = "x" + _it.Count;
            item.spLogo.spriteName = _it.spriteName;
            item.spLogo.SetDimensions(80, 80);
        }
        SetVipPriceLabel();
    }

    private void SetVipPriceLabel()
    {
        bool isShowNote = false;
        // For the listed channels and SDK checks, the buy text appears when the player's level is
        // below the shown level and a next level exists. Otherwise a VIP below the shown level
        // sees buy, a VIP at or above it sees claim, and a non-VIP sees buy.
        if ((GameDataManager.getCurrentChannel() == GameChannel.CHANNEL_CAOKE
            || AldeniaManager.instance.aldeniaSDK.IsCX()
            || (GameDataManager.getCurrentChannel() == GameChannel.CHANNEL_JaoyiWul && ((int)GameDataManager.getVali(G_DataType.MM_SWITCH_STORE, false) <= 0)) 
            || AldeniaManager.instance.aldeniaSDK.IsCMMM())
            && (VIPManager.getVipLevel() < VipLevelToShow && VIPManager.hasNextLevel()))
        {
            m_VipBuyInfo.m_VipBuyBtnLab.text = "立即购买";
            isShowNote = true;
        }
        else
        {
            if (VIPManager.HasVip())
            {
                if (VIPManager.getVipLevel() < VipLevelToShow)
                {
                    m_VipBuyInfo.m_VipBuyBtnLab.text = "立即购买";
                    isShowNote = true;
                }
                else
                {
                    m_VipBuyInfo.m_VipBuyBtnLab.text = "领 取";
                }
            }
            else
            {
                m_VipBuyInfo.m_VipBuyBtnLab.text = "立即购买";
                isShowNote = true;
            }
        }

        // When buying, the button text becomes the charge config's money cast to int, so 6.5 would
        // read 6; any exception keeps the earlier text.
        if (isShowNote)
        {
            try
            {
                chargeConfig config = PaymentManager.instance.getChargeConfig(ChargeType.CHARGE_TYPE_VIP, 803, VIPManager.getVipLevel());
                VIPManager.mInf.TryShowPaymentNote(m_VipBuyInfo.m_VipPriceLab, 0, -1, 1);
                m_VipBuyInfo.m_VipBuyBtnLab.text = ((int)config.money) + "元立即购买";
            }
            catch (Exception)
            {
            }
        }
        else
        {
            if(m_VipBuyInfo.m_VipPriceLab != null)
            {
                m_VipBuyInfo.m_VipPriceLab.gameObject.SetActive(false);
            }
        }

        
    }

    public void OnClickBuyVipBtn()
    {
        VIPDebugLog.SendButtonLog(VIPButtonID.VIP_PANEL_BUY);
        // Below the shown level, pays for exactly one level above the current one; otherwise
        // claims the shown level's reward.
        if (VIPManager.getVipLevel() < VipLevelToShow)
        {
            VIPPayManager.Pay(VIPManager.getVipLevel() + 1, fromPage, new CallBack_Void_B(OnPayResult));
        }
        else
        {
            GiveVIPReward();
        }
    }

    void GiveVIPReward()
    {
        // Grants the shown level's rewards at most once per day, joining name and count lines with
        // newlines except after the last.
        if (!VIPManager.isTodayHasCollected(VipLevelToShow))
        {
            List<Item> itemList = VipShowMessage.getRewards();
            int count = itemList.Count;
            Item _item = null;
            string showStr = "";
            for (int i = 0; i < count; i++)
            {
                _item = itemList[i];
                ItemManager.instance.AddItem(_item.itemId, _item.Count);
                showStr += _item.name + " x " + _item.Count;
                if (i != count - 1)
                {
                    showStr += "\n";
                }
            }
            UIManager.instance.showAlertTip(showStr);
            VIPManager.setTodayHasCollected(VipLevelToShow, true);
        }
        else
        {
            UIManager.instance.showAlertTip("今日奖励已领取!");
        }
    }

    /// <summary>
    /// After a successful VIP payment, the reward is granted, the offer is redrawn for the new
    /// level, and the pet fly page is refreshed.
    /// </summary>
    void OnPayResult(bool result)
    {
        if (result)
        {
            GiveVIPReward();
            ShowVipInfo();
            if (UIPetFly.instance != null)
            {
                UIPetFly.instance.RefreshFoods();
            }
        }
    }

    public void OnVIPLevelUp(object sender, GameEvent evt)
    {
    }

    /// <summary>
    /// Inspector-serialized group of widgets for one food offer.
    /// </summary>
    [Serializable]
    public class PetFoodInfo
    {
        public UISprite m_FoodSprite;

        public UILabel m_FoodNumLab;

        public UILabel m_FoodNameLab;

        public UILabel m_PriceLab;

        public UIButton m_BuyBtn;
    }

    /// <summary>
    /// Inspector-serialized widgets of the VIP offer; the size of m_RewardFoods sets how many
    /// reward slots ShowVipInfo fills.
    /// </summary>
    [Serializable]
    public class VipBuyInfo
    {
        public List<VIPRewardItemUI> m_RewardFoods;

        public UISprite m_NextVipSp;

        public UIButton m_VipBuyBtn;

        public UILabel m_VipBuyBtnLab;
        public UILabel m_VipPriceLab;

    }
}
