/*
 * Runs the egg-opening panel with a normal and an advanced egg. Show or Init records the entry
 * source, the wanted item and the fragment need, sets the descriptions and title, and RefreshPrice
 * loads the two pay configs and draws each pay button. A click goes through OnGetEgg, which spends
 * coin or diamond directly, starts a money or currency purchase whose callback comes back through
 * Retry, or grants the reward at once when nothing is priced. GetReward adds the rolled items,
 * logs them and passes them to EggRewardUI. A PlayerPrefs counter gives the advanced button the
 * config looked up with price 0 until one advanced egg has been granted.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OpenEggPayButtonUI
{
    public GameObject rlContent;
    
    public GameObject rlPrice;
    public UILabel labPrice;
    public UISprite spLogo;
    public UILabel labNote;
    public UILabel labPayAnnotate;
    /// <summary>
    /// Local position given to labNote when a coin or diamond price is shown beside it;
    /// money-priced and free buttons move the note to local zero instead.
    /// </summary>
    public Vector3 labNotePos = new Vector3(78, 0, 0);
}

[System.Serializable]
public class NoteInfoInOpenGggUI
{
    public UILabel labDiamond;
    public UILabel labCoin;

    public UILabel labDescNormal;
    public UILabel labDescSuper;

    public UISprite spTitle;

    public GameObject rlFinger;

    public OpenEggPayButtonUI rlPayNormal;
    public OpenEggPayButtonUI rlPaySuper;
    
}

public class OpenEggUI : MonoBehaviour
{
    /// <summary>
    /// Panel key passed to UIManager by both Show and OnClose.
    /// </summary>
    public static string Name = "OpenEggPanel";		
	/// <summary>
	/// Assigned in Awake; Show dereferences it right after ShowPanel, so the panel's Awake must
	/// have run by then.
	/// </summary>
	public static OpenEggUI instance;

    /// <summary>
    /// Source used for price and reward lookups: every source except Exchange_Pet is reduced to
    /// Normal here, while enterFrom keeps the raw source for logging and for EggRewardUI.
    /// </summary>
    public OpenEggFrom mOpenEggFrom;

    /// <summary>
    /// The item the caller wants, plus the fragment id and count; GetReward forwards these to
    /// EggRewardUI only while the player holds none of that item.
    /// </summary>
    int requireItemId;
    int fragmentId;
    int fragmentCout;
    OpenEggFrom enterFrom;
    public Vector3 openEggCenter = Vector3.zero;

    PayConfigItem configNormal;
    PayConfigItem configSuper;

    public NoteInfoInOpenGggUI mUIInfo;

    /// <summary>
    /// Set by the two button handlers and read again by Retry and GetReward, so a purchase callback
    /// resumes the same egg type.
    /// </summary>
    EggType curEggType;
    
    void Awake()
    {
        instance = this;        
        	
        // Registered here and removed in OnDestroy, so the currency labels follow item changes for
        // the whole life of the panel object, even while it is hidden.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
    }
    
    void OnDestroy()
    {			        
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
    }

    /// <summary>
    /// A depth of 0 or below becomes 3000; the -1 defaults mean no required item or fragment.
    /// </summary>
    public static void Show(OpenEggFrom from, int itemId = -1, int requireFragmentId = -1, int requireFragmentNum = -1, int depth = 0)
    {
        if (depth <= 0)
        {
            depth = 3000;
        }
        UIManager.instance.ShowPanel(Name, depth);
        OpenEggUI.instance.ShowPage(from, itemId, requireFragmentId, requireFragmentNum);
    }

    /// <summary>
    /// Every one of the keys "from", "itemId", "reqId" and "reqNum" must be present and hold an
    /// integer, otherwise the lookup or int.Parse throws; "from" is cast to the enum without a
    /// range check.
    /// </summary>
    public void Init(Dictionary<string, string> param)
    {        
        OpenEggFrom from = (OpenEggFrom)int.Parse(param["from"]);
        int itemId = int.Parse(param["itemId"]);
        int requireFragmentId = int.Parse(param["reqId"]);
        int requireFragmentNum = int.Parse(param["reqNum"]);
        this.ShowPage(from, itemId, requireFragmentId, requireFragmentNum);
    }

	void ShowPage( OpenEggFrom from, int itemId, int requireFragmentId, int requireFragmentNum )
	{
		PetDebugLog.SendPageLog( PetPageID.十连抽界面 );
        this.enterFrom = from;

        requireItemId = itemId;
        fragmentId = requireFragmentId;
        fragmentCout = requireFragmentNum;

        if (enterFrom != OpenEggFrom.Exchange_Pet)
        {
            // 任务，背包点击等进入蛋界界面
            mOpenEggFrom = OpenEggFrom.Normal;
        }
        else
        {
            // 坐骑或者宠物兑换后进入
            mOpenEggFrom = from;
        }

        // The texts and title follow the raw entry source, not mOpenEggFrom, though both split on
        // Exchange_Pet alone.
        if (from == OpenEggFrom.Exchange_Pet)
        {
            this.mUIInfo.labDescNormal.text = "[ff0000]传说级坐骑、S级坐骑、传说级宠物、S级宠物[-]";
            this.mUIInfo.labDescSuper.text = "[ff0000]传说级坐骑、S级坐骑、传说级宠物、S级宠物[-]";
            this.mUIInfo.spTitle.spriteName = "egg_page_title";
        }
        else
        {
            this.mUIInfo.labDescNormal.text = "[ff0000]任意道具、钻石、金币和神秘礼物[-]";
            this.mUIInfo.labDescSuper.text = "[ff0000]海量道具、钻石、金币和神秘礼物[-]";
            this.mUIInfo.spTitle.spriteName = "egg_page_title2";
        }

        this.mUIInfo.rlFinger.SetActive(PetManager.SharedPetManager().mPetInf.GetShowFinger());
        RefreshPrice();
    }

    /// <summary>
    /// Computed by CalcLogType before each purchase-intent log and reused by GetReward's collect
    /// log; sources outside the switch keep the previous value, which starts at 0.
    /// </summary>
    private int logType = 0;
    //(1="兑换进入一次",2="兑换进入十次",3="升级进入一次",4="兑进进入十次",5="限时进入一次",6="限时进入十次",7="点击精灵进入一次",8="点击精灵进入十次“]</para>
    void CalcLogType(EggType eggType)
    {
        // Each source owns a pair of codes, the advanced egg taking the higher one: for example
        // Lottery with an Advanced egg gives 6, and Lottery with a Normal egg gives 5.
        switch (enterFrom)
        {
            case OpenEggFrom.Exchange_Pet:
                if (eggType == EggType.Advanced)
                {
                    logType = 2;   
                }
                else
                {
                    logType = 1;
                }
                break;
            case OpenEggFrom.Evolue_Pet:
                if (eggType == EggType.Advanced)
                {
                    logType = 4;   
                }
                else
                {
                    logType = 3;
                }
                break;
            case OpenEggFrom.Lottery:
                if (eggType == EggType.Advanced)
                {
                    logType = 6;   
                }
                else
                {
                    logType = 5;
                }
                break;
            case OpenEggFrom.LevelMap:
                if (eggType == EggType.Advanced)
                {
                    logType = 8;   
                }
                else
                {
                    logType = 7;
                }
                break;

            default:                
                break;
        }
    }

    /// <summary>
    /// Count of advanced eggs granted, kept in PlayerPrefs so it survives restarts; it is
    /// incremented in GetReward.
    /// </summary>
    private int OpenTimes
    {
        get
        {
            return PlayerPrefs.GetInt("open_egg_ten__", 0);
        }
        set
        {
            PlayerPrefs.SetInt("open_egg_ten__", value);
        }
    }
	
    /// <summary>
    /// Both prices come from mOpenEggFrom, so any source other than Exchange_Pet is priced as
    /// Normal.
    /// </summary>
    void RefreshPrice()
	{
		int priceNormal = PetRewardManager.SharedPetRewardManager().GetEggPrice(mOpenEggFrom,EggType.Normal);
        int priceSuper = PetRewardManager.SharedPetRewardManager().GetEggPrice(mOpenEggFrom, EggType.Advanced);
        
        this.configNormal = PayConfigManager.getPayConfig(priceNormal);
        this.configSuper = PayConfigManager.getPayConfig(priceSuper);
        
        this.RefreshPay(this.configNormal, this.mUIInfo.rlPayNormal, true);

        // Until the first advanced egg is granted, the advanced button is drawn from the price-0
        // config rather than the real advanced price.
        if (this.OpenTimes <= 0)
        {
            this.configSuper = PayConfigManager.getPayConfig(0);
        }
        this.RefreshPay(this.configSuper, this.mUIInfo.rlPaySuper, false);
    }

    /// <summary>
    /// Only the first positive price is shown, in the order coin, diamond, money, then free; for
    /// example priceInCoin 0 and priceInDiamond 50 show "x50" with the diamond sprite.
    /// </summary>
    void RefreshPay(PayConfigItem payItem, OpenEggPayButtonUI ui, bool isNormal)
    {
        // Hidden first so that a note from an earlier render does not remain; TryShowPaymentNote
        // may show it again on the coin and diamond paths only.
        if(ui.labPayAnnotate != null)
        {
            ui.labPayAnnotate.gameObject.SetActive(false);
        }
                
        if(payItem.priceInCoin > 0)
        {            
            ui.rlPrice.SetActive(true);
            ui.labNote.transform.localPosition = ui.labNotePos;
            
            ui.labPrice.text = "x" + payItem.priceInCoin;
            ui.spLogo.spriteName = ItemManager.instance.GetItem(ItemID.Coin).spriteName;
            if(isNormal == false)
            {
                ui.labNote.text = "超级十连抽";
            }
            else
            {
                ui.labNote.text = "挑战";
            }
            
            PetManager.SharedPetManager().mPetInf.TryShowPaymentNote(ui.labPayAnnotate, payItem.priceInCoin, payItem.priceInLess, (int)PaymentCurrencyType.Coin);
        }        
        else
        {
            if(payItem.priceInDiamond > 0)
            {
                ui.rlPrice.SetActive(true);
                ui.labNote.transform.localPosition = ui.labNotePos;
                
                ui.labPrice.text = "x" + payItem.priceInDiamond;
                ui.spLogo.spriteName = ItemManager.instance.GetItem(ItemID.Diamond).spriteName;

                if (isNormal == false)
                {
                    ui.labNote.text = "超级十连抽";
                }
                else
                {
                    ui.labNote.text = "挑战";
                }

                PetManager.SharedPetManager().mPetInf.TryShowPaymentNote(ui.labPayAnnotate, payItem.priceInDiamond, payItem.priceInLess, (int)PaymentCurrencyType.Diamond);
            }
            else
            {
                // A money price hides the currency row and centres the note, with the amount
                // written into the note text.
                if(payItem.priceInMoney > 0)
                {
                    ui.rlPrice.SetActive(false);
                    ui.labNote.transform.localPosition = Vector3.zero;
                    if (isNormal == false)
                    {
                        ui.labNote.text = "" + payItem.priceInMoney + "元 超级十连抽";
                    }
                    else
                    {
                        ui.labNote.text = "" + payItem.priceInMoney + "元 挑战";
                    }                    
                }                
                else
                {                    
                    ui.rlPrice.SetActive(false);
                    ui.labNote.transform.localPosition = Vector3.zero;
                    // Which free label is used depends only on IsCX.
                    if (AldeniaManager.instance.aldeniaSDK.IsCX() == true)
                    {
                        ui.labNote.text = "免费抽取";
                    }
                    else
                    {
                        ui.labNote.text = "免费挑战";
                    }
                }
            }
        }            
    }

    /// <summary>
    /// Refreshes the balances each time the panel is shown, covering changes made while it was
    /// inactive.
    /// </summary>
    void OnEnable()
    {
        this.RefreshCurrency();
    }
    #region -----按钮大功能-------
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnNormalEgg()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "大冒险界面", "十连抽单次按钮", "");
        PetDebugLog.SendButtonLog(PetButtonID.十连抽单次按钮);
        this.curEggType = EggType.Normal;
        OnGetEgg(EggType.Normal);
    }

    public void OnSuperEgg()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "大冒险界面", "十连抽十次按钮", "");
        PetDebugLog.SendButtonLog(PetButtonID.十连抽十次按钮);
        this.curEggType = EggType.Advanced;
        OnGetEgg(EggType.Advanced);
    }

    /// <summary>
    /// force skips the money purchase and grants the egg directly; OnBuyEggResult passes true after
    /// a bought egg item has been consumed.
    /// </summary>
    public void Retry(bool force = false)
    {
        OnGetEgg(this.curEggType, force);
    }

    void OnGetEgg(EggType eggType, bool force = false)
    {
        // logType must be computed before the intent log below, which reads it.
        CalcLogType(eggType);
        LogSender.SaveIntentPayInfo(PayReason.Get_Wing_Pet, (int)LogConst.Get_wing_or_Pet_Action_1160, logType, requireItemId, PayPos.CheckIn, "");
        
        int priceValue = 0;
        PayConfigItem payItem = null;
        if (EggType.Normal == eggType)
        {
            payItem = this.configNormal;            
        }        
        else
        {
            payItem = this.configSuper;            
        }        
        
        // A value of 0 means no in-game currency price, which skips the direct spend below.
        ItemID currencyType = (ItemID)0;
        
        if (payItem.priceInCoin > 0)
        {
            currencyType = ItemID.Coin;
            priceValue = payItem.priceInCoin;            
        }
        else if (payItem.priceInDiamond > 0)
        {
            currencyType = ItemID.Diamond;
            priceValue = payItem.priceInDiamond;
        }
        else if (payItem.priceInMoney <= 0f)
        {
            this.GetReward();
            return;
        }

        // When UseItem fails, for example from a short balance, control falls through to the
        // purchase paths below.
        if(currencyType > 0)
        {
            //首先直接消耗
            if (ItemManager.instance.UseItem(currencyType, priceValue))
            {
                this.GetReward();
                return;
            }            
        }
        
        // A money price takes precedence over buying currency, even when a coin or diamond price
        // also exists and its spend just failed.
        if (payItem.priceInMoney > 0f)
        {
            if (force)
            {
                this.GetReward();
            }
            else
            {
                if (PetManager.SharedPetManager().mPetInf.IsNeedShowNewUISystem())
                {
                    // The amount is 1 for the normal egg and 2 for the advanced egg; both routes
                    // report to OnBuyEggResult.
                    PetManager.SharedPetManager().mPetInf.ShowNewUISystem(ItemID.itemID_EggNormal, eggType == EggType.Normal ? 1 : 2, OnBuyEggResult);
                }
                else PaymentManager.instance.StartBuyItem(-1, (int)ItemID.itemID_EggNormal, (eggType == EggType.Normal ? 1 : 2), OnBuyEggResult);
            }

            return;
        }
       
        
        // The priceInLess units of the currency are bought, and OnBuyCurrencyResult then retries
        // the direct spend without force.
        if (PetManager.SharedPetManager().mPetInf.IsNeedShowNewUISystem())
        {
            PetManager.SharedPetManager().mPetInf.ShowNewUISystem(currencyType, payItem.priceInLess, OnBuyCurrencyResult);
        }
        else PaymentManager.instance.StartBuyItem(-1, (int)currencyType, payItem.priceInLess, OnBuyCurrencyResult);
    }

    void OnBuyEggResult(bool flag, int param1, int param2)
    {
        // A failed or cancelled purchase does nothing, leaving the panel as it was.
        if (flag)
        {
            ItemManager.instance.UseItem(ItemID.itemID_EggNormal, 1);
            //继续OnGetEgg
            this.Retry(true);
        }
    }

    void OnBuyCurrencyResult(bool flag, int param, int param2)
    {
        if (flag)
        {
            //继续OnGetEgg
            this.Retry();
        }        
    }

    /// <summary>
    /// priceInMoney, moneyNum and priceInLess record how the egg was paid for and go to
    /// EggRewardUI; a fragment price wins over every other price and reports -1 with Empty.
    /// </summary>
    void GetReward()
    {
        List<Item> items = new List<Item>();
        float priceInMoney = 0;
        int moneyNum = -1;
        int priceInLess = -1;

        if(curEggType == EggType.Normal)
        {            
            items.Add(PetRewardManager.SharedPetRewardManager().GetNormalItems(mOpenEggFrom));
            if (this.configNormal.priceInFragment > 0)
            {
                priceInMoney = -1;
                moneyNum = (int)PaymentCurrencyType.Empty;
            }
            else if(this.configNormal.priceInCoin > 0)
            {
                priceInMoney = this.configNormal.priceInCoin;
                moneyNum = (int)PaymentCurrencyType.Coin;
                priceInLess = this.configNormal.priceInLess;
            }
            else if(this.configNormal.priceInDiamond > 0)
            {
                priceInMoney = this.configNormal.priceInDiamond;
                priceInLess = this.configNormal.priceInLess;
                moneyNum = (int)PaymentCurrencyType.Diamond;
            }
            else if(this.configNormal.priceInMoney > 0)
            {
                priceInMoney = this.configNormal.priceInMoney;
                moneyNum = (int)PaymentCurrencyType.RMB;
            }
        }
        else
        {
            // Incremented before the check, so the first advanced grant makes it 1 and re-runs
            // RefreshPrice; the branches below then read the regular advanced config instead of
            // the price-0 one.
            OpenTimes++;
            
            if(OpenTimes <= 1)
            {
                RefreshPrice();
            }
            
            if(this.configSuper.priceInFragment > 0)
            {
                priceInMoney = -1;
                moneyNum = (int)PaymentCurrencyType.Empty;
            }            
            else if(this.configSuper.priceInCoin > 0)
            {
                priceInMoney = this.configSuper.priceInCoin;
                priceInLess = this.configSuper.priceInLess;
                moneyNum = (int)PaymentCurrencyType.Coin;
            }
            else if(this.configSuper.priceInDiamond > 0)
            {
                priceInMoney = this.configSuper.priceInDiamond;
                priceInLess = this.configSuper.priceInLess;
                moneyNum = (int)PaymentCurrencyType.Diamond;
            }
            else if(this.configSuper.priceInMoney > 0)
            {
                priceInMoney = this.configSuper.priceInMoney;
                moneyNum = (int)PaymentCurrencyType.RMB;
            }            
            
            // The advanced egg replaces the list with a whole package, while the normal egg adds a
            // single item.
            items = PetRewardManager.SharedPetRewardManager().getEggPackage(mOpenEggFrom, requireItemId).getItems();
        }
        
        int count = items.Count;
        for (int i = 0; i < count; i++)
        {
            Item tempItem = items[i];
            ItemManager.instance.AddItem(tempItem.itemId, tempItem.Count);
        }
        AldeniaManager.instance.logSender.SendCollectInfo(items, this.logType);
        // Requirement data goes to the reward panel only while the player holds none of the wanted
        // item; otherwise -1 values are sent.
        if (ItemManager.instance.GetItem(this.requireItemId).Count <= 0)
        {
            EggRewardUI.Show(enterFrom, items, requireItemId, this.fragmentId, this.fragmentCout, openEggCenter, priceInMoney, priceInLess, moneyNum);
        }
        else
        {
            EggRewardUI.Show(enterFrom, items, -1, -1, -1, openEggCenter, priceInMoney, priceInLess, moneyNum);
        }
    }
    #endregion

    #region -----货币刷新-------
    void RefreshCurrency()
    {
        // Balances are read through PetManager, not through ItemManager.
        this.mUIInfo.labDiamond.text = PetManager.SharedPetManager().GetItemById((int)ItemID.Diamond).Count.ToString();
        this.mUIInfo.labCoin.text = PetManager.SharedPetManager().GetItemById((int)ItemID.Coin).Count.ToString();
    }
    public void OnItemCountChanged(object sender, GameEvent evt)
    {
        // Only coin and diamond changes trigger a refresh.
        ItemCountChangeEvent e = evt as ItemCountChangeEvent;
        if (e.itemId == ItemID.Coin
            || e.itemId == ItemID.Diamond)
        {
            RefreshCurrency();
        }
    }

    public void OnAddDiamond()
    {
        PetManager.SharedPetManager().mPetInf.AddDiamond( ); 
    }

    public void OnAddCoin()
    {
        PetManager.SharedPetManager().mPetInf.AddCoin( );
    }
    #endregion

}
