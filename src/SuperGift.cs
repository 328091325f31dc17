/*
 * Loads a gift bundle config and sells it from a single panel. SuperGiftCfg.Init parses the
 * content string into item and count pairs. SuperGift loads the config in Awake, reloads it when
 * the loader reports an update, and shows the price note from the linked pay config. OnBuy tries
 * coin, then diamond, then a real-money charge. Success grants every configured item and closes
 * the panel with an alert, while a shortfall opens a top-up whose success callback retries with
 * force set.
 */
using System;

using UnityEngine;

using System.Collections.Generic;



public class SuperGiftItem
{
    public int itemId;
    public int count;
}

public class SuperGiftCfg
{
    public int payConfigId;
    public string content;
    public List<SuperGiftItem> items;

    /// <summary>
    /// content holds comma-separated "itemId_count" entries; "101_2,5_10" gives (101,2) and (5,10).
    /// Each entry needs both integer parts for int.Parse, and items is rebuilt on each call.
    /// </summary>
    public void Init()
    {
        string[] strs = content.Split(',');
        int count = strs.Length;
        string itemStr;
        items = new List<SuperGiftItem>();
        string[] itemArr;
        SuperGiftItem item;
        for (int i = 0; i < count; i++)
        {
            itemStr = strs[i];
            itemArr = itemStr.Split('_');
            item = new SuperGiftItem();
            item.itemId = int.Parse(itemArr[0]);
            item.count = int.Parse(itemArr[1]);
            items.Add(item);
        }
    }
}

public class SuperGift:MonoBehaviour
{
    public const String Name = "SuperGift";
    public const String CfgName = "superGift";
    public static SuperGift instance;

    public LTSlideScaleAnima anima;
    public UIButton button;
    public UISprite spBtn;
    public UILabel labPayAnnotate;
    private SuperGiftCfg config;
    private PayConfigItem payItem;

    void Awake()
    {
        instance = this;
        if (anima != null)
        {
            // The panel is hidden once the outro finishes.
            anima.callback += onAnimaEvent; 
        }

        if ( labPayAnnotate != null ) {
            // The price note starts hidden until RefreshPage decides whether to show it.
            labPayAnnotate.gameObject.SetActive( false );
        }
        
        LoadCfg();

    }

    /// <summary>
    /// Starts from a fresh config that FileUtil fills by reference, then parses it and refreshes
    /// the price. onUpdateResult reloads only for this config's name.
    /// </summary>
    private void LoadCfg()
    {
        config = new SuperGiftCfg();
        FileUtil.loadConfig<SuperGiftCfg>( CfgName, ref config, onUpdateResult, false );
        config.Init();

        RefreshPage();
    }

    private void onUpdateResult( string name )
    {
        if ( name == CfgName ) {
            LoadCfg();
        }
    }

    private void RefreshPage()
    {
        payItem = PayConfigManager.getPayConfig( config.payConfigId );
        DataController.instance.TryShowMulPaymentNote( labPayAnnotate, DataController.instance.GetAnnotateText( payItem, false ) );
    }

    public static void Show( int depth = 0 )
    {
        UIManager.instance.ShowPanel( Name, depth );
        instance.ShowPage();
    }

    private void ShowPage()
    {

        if (anima != null)
        {
            anima.startIntro(false);
        }
    }

    public void OnBuy()
    {
		LogSender.SaveIntentPayInfo( PayReason.SuperGift, -124, -1, -1, PayPos.GetSupperGift );
        DealPay(false);
    }


    /// <summary>
    /// force marks a return from a completed external payment, and a money price then counts as
    /// paid. Coin and diamond prices are always spent from inventory.
    /// </summary>
    private void DealPay(bool force)
    {
        bool dealOk = false;
        if (payItem.priceInCoin > 0)
        {
            if (ItemManager.instance.UseItem(ItemID.Coin, payItem.priceInCoin))
            {
                dealOk = true;
            }
        }

        // A diamond payment is taken only when no coin payment succeeded, even when both
        // prices are set.
        if (dealOk || (payItem.priceInDiamond > 0 && ItemManager.instance.UseItem(ItemID.Diamond, payItem.priceInDiamond)))
        {
            dealOk = true;
        }
        else if (payItem.priceInMoney > 0)
        {
            if (force)
            {
                dealOk = true;
            }
            else
            {
                PaymentManager.instance.StartPayByTag( -1, "supergift", 1, OnBuyResult );
            }
        }

        // Every configured item is granted, and one line per item builds the alert text.
        if (dealOk)
        {
            int size = config.items.Count;
            SuperGiftItem item;
            string str = "";
            for (int i = 0; i < size; i++)
            {
                item = config.items[i];
                ItemManager.instance.AddItem(item.itemId, item.count);
                str += "获得 " + ItemManager.instance.GetItem(item.itemId).name + " x " + item.count + "\n";
            }
            //奖励完成 关闭此界面 弹提示
            OnClose();
            UIManager.instance.showAlertTip( str );
            
        }
        else
        {
            // With too little coin or diamond, a purchase for priceInLess of that currency opens.
            // Because force only affects the money branch, the retry spends the currency again.
            if (payItem.priceInCoin > 0)
            {
                if (DataController.instance.IsUseNewUISystem())
                {
                    NewPaySystemUI.Show( ItemID.Coin, payItem.priceInLess, OnBuyResult );
                    return;
                }
                PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Coin, payItem.priceInLess, OnBuyResult);
            }
            else if (payItem.priceInDiamond > 0)
            {
                if (DataController.instance.IsUseNewUISystem())
                {
                    NewPaySystemUI.Show( ItemID.Diamond, payItem.priceInLess, OnBuyResult );
                    return;
                }

                PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Diamond, payItem.priceInLess, OnBuyResult);
            }
        }
    }

    /// <summary>
    /// param1 and param2 are ignored, and a failed purchase leaves the panel open.
    /// </summary>
    private void OnBuyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            DealPay(true);
        }
    }

    public void OnClose()
    {
        if (anima != null)
        {
            anima.startOutro();
        }
        else
        {
            UIManager.instance.HidePanel(Name, false);
        }
    }

    /// <summary>
    /// Intro events and unfinished outros are ignored.
    /// </summary>
    public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
    {
        if (!intro && finish)
        {
            UIManager.instance.HidePanel(Name, false);
        }
    }
}
