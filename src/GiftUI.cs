/*
 * Shows a purchase panel for one GiftType at a time, through a singleton that Awake registers.
 * Show raises the panel 500 above the current top panel, and ShowPage stores the type and the
 * caller's callback. RefreshPage then fills the background texture, price label, payment note and
 * button layout for that type. OnBuy logs the pay intent and sends the purchase to a path chosen
 * by type; success ends in OnBuyResult, or in OnBuyNewYearGift for the diamond-paid gift, which
 * show a tip, report true and hide the panel. OnClose reports false instead, and every handler
 * reads the mType and callback that ShowPage set.
 */
using UnityEngine;

public class GiftUI : MonoBehaviour
{
    /// <summary>
    /// Panel name given to UIManager for both ShowPanel and HidePanel, so both calls address the
    /// same registered panel.
    /// </summary>
    const string Name = "GiftUI";
    /// <summary>
    /// Assigned in Awake; Show dereferences it straight after ShowPanel, so the panel's Awake must
    /// have run by then.
    /// </summary>
    public static GiftUI instance;
    /// <summary>
    /// Gift type on display; it selects the texture, price label, purchase route and success tip.
    /// </summary>
    GiftType mType;

    public UITexture texture;

    /// <summary>
    /// Caller's callback, which may be null; it gets true after a successful purchase and false
    /// when the panel is closed.
    /// </summary>
    CallBack_Void_B callback;

    public GameObject rlClose;
    public GameObject rlFinger;
    public UILabel labPayAnnotate;
    public UILabel labTitle;
 /////////////用于实现展示动画
    public UITexture m_TextureEffect;  /// 展示动画的背景图
    public UILabel  m_AtOnceGetLab;    /// 直接购买Lable
    public UILabel  m_NotStandardPriceLabel;/// 个性化立即购买显示
    public UITexture TextureNew;
    public UITexture TextureFavourable;

    public Vector3 posPriceValidate;/// 带价格的购买标示按钮的位置
    public Vector3 posBtInfoValidate;/// 价格标示按键文字的位置
    /// 个性化购买的Label
  
 
    public UILabel m_BuyBtnLab;             /// 购买按钮
    public UISprite m_PriceSp;              /// 钻石sprite
    public UILabel  m_NowPriceLab;          /// 显示现价

    /// <summary>
    /// Set by SetNewYearGiftPriceLabel during RefreshPage; its priceInDiamond is both the shown
    /// price and the diamond cost spent in OnBuyNewYearGift, so it must be filled before a new-year
    /// purchase.
    /// </summary>
    PayConfigItem m_payitem;

    public static void Show(GiftType giftType, CallBack_Void_B callback = null)
    {
        // Places the panel above every open panel, e.g. a top depth of 1200 gives 1700.
        int depth = UIManager.instance.GetTopPanelZ();
        
        depth += 500;
        UIManager.instance.ShowPanel(Name, depth);
        // Runs after ShowPanel so that the panel's Awake has set instance.
        instance.ShowPage(giftType, callback);
    }

    /// <summary>
    /// Target of the name-based CancelInvoke in OnClose; reveals the close button.
    /// </summary>
    void ShowCloseBtn()
    {
        rlClose.SetActive(true);
    }

    void Awake()
    {
        instance = this;
    }

    void ShowPage(GiftType type, CallBack_Void_B callback)
    {
        mType = type;
        this.callback = callback;

	// The finger hint's visibility comes from DataController, with false as the default.
	rlFinger.SetActive ((DataController.instance.GetShowFingerInButton (false)));
        RefreshPage(mType);
    }


    /// <summary>
    /// Puts the bundled "petegg/" texture in place at once, then asks FileUtil.getImg for an image
    /// that OnLoadResResult swaps in. MakePixelPerfect runs before SetDimensions, so the final size
    /// is always size x size (710 by default) at local x.
    /// </summary>
    void FillTexture(string textureName, int x = -9, int size = 710)
    {
        texture.mainTexture = Resources.Load("petegg/" + textureName, typeof(Texture2D)) as Texture2D;

        FileUtil.getImg(textureName, OnLoadResResult);

        Vector3 pos = texture.transform.localPosition;
        pos.x = x;
        texture.transform.localPosition = pos;

        texture.MakePixelPerfect();
        texture.SetDimensions(size, size);
    }

    public void OnLoadResResult(Texture ret, bool isNewVerResDirty = false)
    {
        // The loaded texture is applied only while the panel is active and a texture came back;
        // the dirty flag is not read here.
        if (gameObject.activeSelf && ret != null)
        {
            texture.mainTexture = ret;
        }
    }

    public void OnBuy()
    {
        // itemID feeds only the intent log below; a type without a case keeps 0, and the last two
        // types share the same value.
        int itemID = 0;
        switch (mType)
        {
            case GiftType.宠物大礼包:
                itemID = -31;
                break;
            case GiftType.道具礼包:
                itemID = -99;
                break;
            case GiftType.坐骑礼包:
                itemID = -930;
                break;
            case GiftType.人物经典礼包:
                itemID = -102;
                break;
            case GiftType.人物礼包:
                itemID = -100;
                break;
            case GiftType.新年礼包:
                itemID = 2052;
                break;
            case GiftType.超级大礼包:
                itemID = 2052;
                break;

        }

        // The intent is recorded before any purchase starts, tagged with PayPos.GiftUI.
        LogSender.SaveIntentPayInfo (PayReason.Gift, itemID, -1, -1, PayPos.GiftUI,"");

        // The manager-based routes take a one-argument result callback, so each wraps OnBuyResult
        // and passes -1 for both params.
        switch (mType)
        {
            case GiftType.宠物大礼包:
                AldeniaManager.instance.logSender.SendPageLog(false, "大礼包界面", "宠物大礼包购买按钮", "");
                PetUpgradeManager.dealPayGift(PayPos.GiftUI, (result => {
                    OnBuyResult(result, -1, -1);
                }), false);
                break;
            case GiftType.道具礼包:
                // Pays by the "propgift" charge tag and hands OnBuyResult straight to
                // PaymentManager.
                PaymentManager.instance.StartPayByTag(-1, "propgift", 1, OnBuyResult);
                break;
            case GiftType.坐骑礼包:
                AldeniaManager.instance.logSender.SendPageLog(false, "大礼包界面", "坐骑大礼包购买按钮", "");
                RiderUpgradeManager.dealPayGift(PayPos.GiftUI, (result => {
                    OnBuyResult(result, -1, -1);
                }), false);
                break;
            case GiftType.人物经典礼包:
                RoleUpgradeManager.dealClassicRoleGift(PayPos.GiftUI, (result => {
                    OnBuyResult(result, -1, -1);
                }));
                break;
            case GiftType.人物礼包:                              
                RoleUpgradeManager.dealBuySuperRoleGift(PayPos.GiftUI, (result=> {
                    OnBuyResult(result, -1, -1);
                }));
                break;
            case GiftType.新年礼包:
                AldeniaManager.instance.logSender.SendPageLog(false, "大礼包界面", "新年人物大礼包购买按钮", "");
                // The new-year gift is paid in diamonds inside this class and does not go through
                // OnBuyResult.
                OnBuyNewYearGift();
                break;
            case GiftType.超级大礼包:
                PaymentManager.instance.StartPayByTag(-1, "levelgift", 1, OnBuyResult);
                break;
        }
    }

    /// <summary>
    /// On success, restarts OnBuy for the type currently shown.
    /// </summary>
    void OnBuySuperRoleGiftCoinResult(bool result, int param1, int param2)
    {
        if (result)
        {
            OnBuy();
        }
    }

    /// <summary>
    /// A failed result does nothing: the panel stays open and the callback is not called. On
    /// success the type-specific tip is shown, then callback(true) runs, then the panel hides.
    /// </summary>
    public void OnBuyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            switch (mType)
            {
                case GiftType.宠物大礼包:
                    UIManager.instance.showAlertTip("成功解锁所有宠物");
                    break;
                case GiftType.道具礼包:
                    // No tip is shown for this type.
                    break;
                case GiftType.坐骑礼包:
                    UIManager.instance.showAlertTip("成功解锁所有坐骑");
                    break;
                case GiftType.人物经典礼包:
                    UIManager.instance.showAlertTip("成功购买经典人物大礼包");
                    break;
                case GiftType.人物礼包:
                    UIManager.instance.showAlertTip("成功购买超级人物大礼包");
                    Debug.Log("buy role success");
                    break;
                case GiftType.超级大礼包:
                    // Builds one line "获得<name> x<nums>" per content entry of the "levelgift"
                    // charge item; two entries give a two-line tip. A missing item or empty
                    // content falls back to a fixed text.
                    ChargeItem cfgChargeItem = PaymentManager.instance.FindChargeItemByTag("levelgift");
                    string levelGiftInfo = "";
                    if (cfgChargeItem != null && cfgChargeItem.content != null && cfgChargeItem.content.Count > 0)
                    {
                        int contentCount = cfgChargeItem.content.Count;
                        ChargeItemContent chargeContent = null;
                        for (int chargeContentIndex = 0; chargeContentIndex < contentCount; chargeContentIndex++)
                        {
                            chargeContent = cfgChargeItem.content[chargeContentIndex];
                            Item tempItem = ItemManager.instance.GetItem(chargeContent.itemId);
                            levelGiftInfo += "获得" + tempItem.name + " x" + chargeContent.nums + "\n";
                        }
                    }
                    if (string.IsNullOrEmpty(levelGiftInfo))
                    {
                        levelGiftInfo = "成功购买闯关大礼包";
                    }
                    UIManager.instance.showAlertTip(levelGiftInfo);
                    break;
            }
            // The callback runs before HidePanel, while the panel is still shown.
            if (callback != null)
            {
                callback(true);
            }
            UIManager.instance.HidePanel(Name, true);
        }
    }

    /// <summary>
    /// Cancels any pending ShowCloseBtn invoke so it cannot fire after the panel hides, then
    /// reports false to the callback.
    /// </summary>
    public void OnClose()
    {
        CancelInvoke("ShowCloseBtn");
        if (callback != null)
        {
            callback(false);
        }
        UIManager.instance.HidePanel(Name, true);
    }

    /// <summary>
    /// The bundled bg texture loads at once and is copied to m_TextureEffect. FileUtil.getImg
    /// fetches bgUpdateName, which defaults to bg, and onLoaded replaces only the main texture. The
    /// price argument becomes the diamond sprite name.
    /// </summary>
    void SetTexture(string bg, string price, string buybtn,string bgUpdateName=""){
        if(string.IsNullOrEmpty(bgUpdateName))
           bgUpdateName=bg;
        FileUtil.getImg(bgUpdateName, onLoaded);
        texture.mainTexture = Resources.Load("petegg/" + bg, typeof(Texture2D)) as Texture2D;
        m_TextureEffect.mainTexture=texture.mainTexture;
        m_PriceSp.spriteName = price;
    }

    void onLoaded(Texture ret,bool isDirty){
        // Only non-null, non-dirty results are applied, so m_TextureEffect keeps the bundled
        // image.
        if(ret!=null&&!isDirty){
            texture.mainTexture = ret;   
        }
    }

    void RefreshPage(GiftType type)
    {
        // Hidden first; TryShowGfitPaymentNote below decides whether to show it again for the
        // current type.
        if (labPayAnnotate != null)
        {
            labPayAnnotate.gameObject.SetActive(false);
        }

        // Used only as text in the non-buy layout; the new-year case leaves it empty.
        string bagName = "";
        switch (type)
        {
            case GiftType.人物经典礼包:
               DataController.instance.TryShowGfitPaymentNote(labPayAnnotate, "rolegift");
               SetTexture("rolegift", "libao_jingdianjiao", "libao_jingdianan");
               SetNowPriceLabel("rolegift");
               bagName = "经典人物礼包";
                break;
            case GiftType.人物礼包:
               DataController.instance.TryShowGfitPaymentNote(labPayAnnotate, "rolegift_all");
               SetTexture("rolegift_all", "libao_chaojirenwujiao", "libao_chaojirenwuan");
               SetNowPriceLabel("rolegift_all");
               bagName = "超级人物礼包";
                break;
            case GiftType.坐骑礼包:
               DataController.instance.TryShowGfitPaymentNote(labPayAnnotate, "ridergift");
               SetTexture("ridergift", "libao_zuoqijiao", "libao_chongwuan");
               SetNowPriceLabel("ridergift");
               bagName = "坐骑大礼包";
                break;
            case GiftType.宠物大礼包:         
               DataController.instance.TryShowGfitPaymentNote(labPayAnnotate, "petgift");
               SetTexture("petgift", "libao_chongwujiao", "libao_chongwuan");
               SetNowPriceLabel("petgift");
                 bagName = "宠物大礼包";
                break;
            case GiftType.新年礼包:             
               SetTexture("newyeargift", "libao_xinnianjiao", "libao_xinniananniu");
               // Must run before the next line, which reads m_payitem set here.
               SetNewYearGiftPriceLabel(2052);
               DataController.instance.TryShowPaymentNote (labPayAnnotate, m_payitem.priceInDiamond, 500, AnnotateType.Diamond);
                break;
            case GiftType.超级大礼包:
               DataController.instance.TryShowGfitPaymentNote(labPayAnnotate, "levelgift");
               SetTexture("levelgift", "libao_chaojidalijiao", "libao_chaojidalian");
               SetNowPriceLabel("levelgift");
               bagName = "超级大礼包";
                break;
        }


        // if normal player or old package tester , the private msg function is different;
        if (DataController.instance.IsUseNewUISystem())
        {
            // Three layouts: a buy button with plain text, a buy button with UIUtil text, or the
            // combined "spend and buy" label carrying bagName.
            SetInfoToBuyOrGet(true, false);
        }
        else if (DataController.instance.IsUseValidateUI())
        {
            SetInfoToBuyOrGet(true);
        }
        else
        {
            SetInfoToBuyOrGet(false, true, bagName);
        }

        // Both badges are hidden on every refresh, then at most one is shown by channel and type.
        TextureNew.gameObject.SetActive (false);
        TextureFavourable.gameObject.SetActive (false);
        if(DataController.instance.isOneOfFourChannel()){
            if(type == GiftType.坐骑礼包){
                TextureNew.gameObject.SetActive (true);
            }else if(type == GiftType.宠物大礼包){
                TextureFavourable.gameObject.SetActive (true);
            }                   
        }
    }


    /// <summary>
    /// With isShowBuy, it shows the button, diamond sprite and price, and moves the annotation and
    /// button label to the inspector positions; isNeedShowValidateUI picks UIUtil text over the
    /// fixed "购买". Otherwise it hides those widgets and builds one label from labPayAnnotate.text:
    /// annotation "6元" and giftName G give "花费6元立即购买G".
    /// </summary>
    void SetInfoToBuyOrGet(bool isShowBuy,bool isNeedShowValidateUI = true,string giftName="")
    {
        if (isShowBuy)
        {
            m_AtOnceGetLab.gameObject.SetActive(false);
            m_NotStandardPriceLabel.gameObject.SetActive(false);

            if (isNeedShowValidateUI) // 走publish显示格式
            {
                m_BuyBtnLab.text=UIUtil.GetBuyBtnTextNoSpace();
            }
            else{ //如果在系统1中
                
                m_BuyBtnLab.text = "购买";
            }
            
            m_BuyBtnLab.gameObject.SetActive(true);

            m_PriceSp.gameObject.SetActive(true);
            m_NowPriceLab.gameObject.SetActive(true);

            labPayAnnotate.transform.localPosition = posPriceValidate;
            m_BuyBtnLab.transform.localPosition = posBtInfoValidate;

        }else{
            m_PriceSp.gameObject.SetActive(false);
            m_NowPriceLab.gameObject.SetActive(false);
            labPayAnnotate.gameObject.SetActive (false);
            m_BuyBtnLab.gameObject.SetActive(false);
            m_AtOnceGetLab.gameObject.SetActive(true);
            // Reads the annotation text that TryShowGfitPaymentNote set earlier in RefreshPage,
            // even though the annotation itself is hidden here.
            m_NotStandardPriceLabel.text="花费"+labPayAnnotate.text+"立即购买"+ giftName;
           
            m_NotStandardPriceLabel.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Takes the chargeId of the first content entry, looks up its chargeConfig and shows
    /// "现价&lt;money&gt;元". If the tag is not found or has no content, the label keeps its previous
    /// text.
    /// </summary>
    void SetNowPriceLabel(string tag)
    {
        ChargeItem item=PaymentManager.instance.FindChargeItemByTag(tag);
        if(item!=null&&item.content!=null&&item.content.Count>0){
          int chargeid=item.content[0].chargeId;

          chargeConfig config=PaymentManager.instance.getChargeItem(chargeid);
          m_NowPriceLab. text="现价"+config.money+"元";
        }
    }

    /// <summary>
    /// The item's price is the key into the pay configuration, and the price is shown in diamonds.
    /// </summary>
    void SetNewYearGiftPriceLabel(int id)
    {
        Item item=ItemManager.instance.GetItem(id);
        m_payitem = PayConfigManager.getPayConfig (item.price);
        
        m_NowPriceLab. text="现价"+m_payitem.priceInDiamond+"钻石";
    }

    void OnBuyNewYearGift()
    {

        // UseItem decides whether the diamonds are spent; on success the loop covers the item IDs
        // 109, 110 and 111.
        if (ItemManager.instance.UseItem(ItemID.Diamond, m_payitem.priceInDiamond))
       {
           for (int i = 0; i < 3; ++i)
           {
               Item item = ItemManager.instance.GetItem(109 + i);
               RoleAttr mRoleAttr = RoleManager.instance.getRoleAttr(item.itemId);
              
              
               // An item not owned gets one copy, then its level is raised to the role's minLevel
               // if lower. A freshly added item is checked for level too.
               if (item.Count <= 0)
               {
                   ItemManager.instance.AddItem(item.itemId, 1);
               }              
               if (item.Level < mRoleAttr.minLevel)
               {
                   ItemManager.instance.UpgradeItemTo(item.itemId, mRoleAttr.minLevel);
               }
           }
          
            UIManager.instance.showAlertTip("新年人物大礼包购买成功！");

            if (callback != null)
            {
                callback (true);
            }

             UIManager.instance.HidePanel(Name, true);                 
       
      }
      else
      {
         // With too few diamonds, the player is sent to buy 500 diamonds; OnPayResult then retries
         // the whole purchase.
         if (DataController.instance.IsUseNewUISystem())
         {
            NewPaySystemUI.Show(ItemID.Diamond, 500, OnPayResult);
         }
         else PaymentManager.instance.StartBuyItem(500, 1, 500, OnPayResult);
      }

        
    }


     /// <summary>
     /// A failed top-up ends the flow without a message; a successful one calls OnBuyNewYearGift
     /// again, which spends the diamonds.
     /// </summary>
     void OnPayResult(bool result, int param1, int param2)
     {
         if (result)
         {
             OnBuyNewYearGift();
         }
      }


 }
