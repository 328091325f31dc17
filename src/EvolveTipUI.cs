/*
 * Confirmation popup shown when a pet cannot evolve or level up. Show opens the panel and fills
 * the text from the pet's current evolution level and a pay config. The OK button then tries to
 * spend coins or diamonds. If that fails, it starts a money payment or a currency purchase, whose
 * callbacks call OnEvolve again. State set by ShowPage (type, target, pet, pay config) is read by
 * every later handler.
 */
using UnityEngine;
public class EvolveTipUI : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened popup.
    /// </summary>
    protected static EvolveTipUI instance;
    public static string Name = "EvolveTipPanel";
    public UILabel info;

    private string tipInfo = "";
    private int targetLevel;
    private int petId;
    private EvoleType mType;
    private PayConfigItem payConfig;

    public static void Show(EvoleType type, int targetLevel, int petId,int depth=0)
    {
        // ShowPanel must bring the panel up first so that Awake has set instance before ShowPage
        // is called on it.
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(type, targetLevel, petId);
    }

    public void ShowPage(EvoleType type, int targetLevel, int petId)
    {
        mType = type;
        this.petId = petId;
        this.targetLevel = targetLevel;
        int nowLevel = PetManager.SharedPetManager().GetPetAttribute(petId).m_EvoLevel;
        // Evolue_Normal sets no pay config, so OnEvolve should only follow the Level or Suipian
        // types.
        if (mType == EvoleType.Evolue_Normal)
        {
            OnFeedMaxLevel();
        }
        if (mType == EvoleType.Evolue_Level)
        {
            // The level-up price is looked up by the pet's current evolution level; the fragment
            // branch below uses a separate evolution price table.
            int payConfigId = PetManager.SharedPetManager().GetPetAttribute(petId).GetEvoLevelPrice(nowLevel);
            payConfig = PayConfigManager.getPayConfig(payConfigId);
            OnNonQualified();
        }
        if (mType == EvoleType.Evolue_Suipian)
        {
            int payConfigId = PetManager.SharedPetManager().GetPetAttribute(petId).GetEvoPrice(nowLevel);
            payConfig = PayConfigManager.getPayConfig(payConfigId);           
            OnInsufficientPet();
        }
    }
    void Awake()
    {
        instance = this;
    }

    public static EvolveTipUI GetInstance() 
    {
        return instance;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }

    //碎片不足
    public void OnInsufficientPet()
    {
        Debug.Log("label change  over");
        // The currency is picked in order coin, then diamond, then money, the same order OnEvolve
        // uses to decide what to spend.
        if (payConfig.priceInCoin > 0)
        {
            // Here targetLevel carries the required fragment count passed in by EvolveUI, not a
            // level.
            tipInfo = "进化石需要达到" + targetLevel + "个，是否花费" + payConfig.priceInCoin + "金币一键进化";
        }
        else if (payConfig.priceInDiamond > 0)
        {
            tipInfo = "进化石需要达到" + targetLevel + "个，是否花费" + payConfig.priceInDiamond + "钻石一键进化";
        }
        else
        {
            tipInfo = "进化石需要达到" + targetLevel + "个，是否花费" + payConfig.priceInMoney + "元一键进化";
        }
        info.text = tipInfo;
    }

    //等级未达标
    public void OnNonQualified()
    {
        // Same currency order as above, with targetLevel as the pet level to reach.
        if (payConfig.priceInCoin > 0)
        {
            tipInfo = "宠物需要达到" + targetLevel + "级，是否花费" + payConfig.priceInCoin + "金币一键升级到" + targetLevel + "级";
        }
        else if (payConfig.priceInDiamond > 0)
        {
            tipInfo = "宠物需要达到" + targetLevel + "级，是否花费" + payConfig.priceInDiamond + "钻石一键升级到" + targetLevel + "级";
        }
        else
        {
            tipInfo = "宠物需要达到" + targetLevel + "级，是否花费" + payConfig.priceInMoney + "元一键升级到" + targetLevel + "级";
        }
        info.text = tipInfo;
    }

    //喂养达到最大等级
    public void OnFeedMaxLevel()
    {
        info.text = "宠物尚未进化，不能继续喂养，是否进化？";
    }

    //进化碎片不足提示后的点击事件
    public void OnEvolve(bool force=false)
    {
        ItemID buyItemId = ItemID.NONE;
        int buyItemCount = 0;
        // For example coin 0 and diamond 50 picks diamonds with a count of 50; a money-only config
        // leaves buyItemId as NONE.
        if (payConfig.priceInCoin > 0)
        {
            buyItemId = ItemID.CoinID;
            buyItemCount = payConfig.priceInCoin;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            buyItemId = ItemID.DiamondID;
            buyItemCount = payConfig.priceInDiamond;
        }

        // Only a coin or diamond price, or a forced call, reaches the spend step.
        if ((int)buyItemId > 0 || force)
        {
            // A forced call with no currency price evolves without spending, which is how
            // OnBuyPayResult applies a completed money payment. If UseItem fails, control falls
            // through to the purchase branches below.
            if ((force && buyItemId == ItemID.NONE) || ItemManager.instance.UseItem(buyItemId, buyItemCount))
            {
                if (mType == EvoleType.Evolue_Level)
                {
                    PetManager.SharedPetManager().CurPetLevelUpTo(targetLevel);
                }
                else if (mType == EvoleType.Evolue_Suipian)
                {
                    PetManager.SharedPetManager().PetEvolve(petId, EvoMode.Advanced);
                }
                // Refreshes the evolve screen if it is alive so it shows the new level or stars at
                // once.
                if (EvolveUI.instance != null)
                {
                    EvolveUI.instance.Refresh();
                }
                return;
            }
        }

        // With a money price the pet goes through PaymentManager: level type upgrades to
        // targetLevel, fragment type to one above the current evolution level.
        if (payConfig.priceInMoney > 0)
        {
            if (mType == EvoleType.Evolue_Level)
            {
                if (PetManager.SharedPetManager().mPetInf.IsNeedShowNewUISystem())
                {
                    //链接新的界面
                    PetManager.SharedPetManager().mPetInf.ShowNewUISystem(2, 1, buyItemId, OnBuyCurrencyResult, targetLevel);
                    return;
                }
                PaymentManager.instance.StartUpgrade(-1, targetLevel, petId);

            }
            else if (mType == EvoleType.Evolue_Suipian)
            {

                if (PetManager.SharedPetManager().mPetInf.IsNeedShowNewUISystem())
                {
                    //链接新的界面
                    PetManager.SharedPetManager().mPetInf.ShowNewUISystem(2, 1, buyItemId, OnBuyCurrencyResult, PetManager.SharedPetManager().GetPetAttribute(petId).m_EvoLevel + 1);
                    return;
                }
                PaymentManager.instance.StartUpgrade(-1, PetManager.SharedPetManager().GetPetAttribute(petId).m_EvoLevel + 1, petId);
            }
        }
        else
        {
            // No money price: buy the missing currency using priceInLess as the amount. On success
            // OnBuyCurrencyResult runs OnEvolve(false), which then spends the currency just
            // bought.
            if (PetManager.SharedPetManager().mPetInf.IsNeedShowNewUISystem())
            {
                //链接新的界面
                PetManager.SharedPetManager().mPetInf.ShowNewUISystem(buyItemId, payConfig.priceInLess,OnBuyCurrencyResult);
                return;
            }
            PaymentManager.instance.StartBuyItem(-1, (int)buyItemId, payConfig.priceInLess, OnBuyCurrencyResult);
        }
    }

    //货币购买结果回调
    public void OnBuyCurrencyResult(bool flag,int param1,int param2)
    {
        if (flag)
        {
            OnEvolve(false);
        }
    }

    //RMB购买结果回调
    public void OnBuyPayResult(bool flag, int param1, int param2)
    {
        if (flag)
        {
            OnEvolve(true);
        }
    }
    /// <summary>
    /// Level and fragment types both go through OnEvolve; Normal opens the evolve screen at depth
    /// 500. The popup closes in every case, even while a purchase is still pending.
    /// </summary>
    public void OKButtonClick()
    {
        int petId = PetManager.SharedPetManager().GetSelectedPetId();
        switch (mType)
        {
            case EvoleType.Evolue_Suipian:
                OnEvolve();
                break;
            case EvoleType.Evolue_Level:
                OnEvolve();
                break;
            case EvoleType.Evolue_Normal:
                UIManager.instance.ShowPanel(EvolveUI.name, 500);
                break;
        }

        OnClose();
    }

}
