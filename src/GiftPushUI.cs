/*
 * Shows a gift-offer panel and runs its purchase flow. The static Show, or TryShowGiftPush, opens
 * the panel and then picks which gift to offer by cycling through a saved index. RefreshPage fills
 * the artwork and price labels for that gift. OnBuy logs the purchase intent and hands off to the
 * manager or payment call for the gift. Each result handler reports success and routes to OnClose,
 * which hides the panel and then runs the stored callback or changes scene. CalcType and CalcType2
 * are separate weighted random pickers driven by config rate strings.
 */
using UnityEngine;
using System.Collections.Generic;
public class GiftPushUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every static entry point reaches the panel through this reference.
    /// </summary>
    public static GiftPushUI instance;
    private const string Name = "GiftPushUI";
    /// <summary>
    /// Keys are the fromPanel values whose activity gift was closed. Being static, it lasts as long
    /// as the app process, and canShowActivityGift treats any entry at all as blocking.
    /// </summary>
    public static Dictionary<string, bool> isCloseActivityPanel = new Dictionary<string, bool>();
    public UITexture texture;
    public UITexture textPrice;
    public GameObject rlFinger;
    public UIButton button;
    public UISprite spBtn;
    public UILabel labPayAnnotate;
    bool isWin = false;
    bool isGameOver = false;

    GiftPushType mType;
    /// <summary>
    /// Has no effect in the code here; it is only a serialized value.
    /// </summary>
    public int bgHeight = 630;
    /// <summary>
    /// Optional intro/outro animator. When it is null, every show and close path falls back to
    /// showing or hiding the panel immediately.
    /// </summary>
    public LTSlideScaleAnima anima;
    bool showAnima = false;
    string fromPanel;
    void Awake()
    {
        // Registering the animation callback here is what lets the outro finish hide the panel in
        // onAnimaEvent.
        instance = this;
        if (anima != null)
        {
            anima.callback += onAnimaEvent;
        }
    }
    /// <summary>
    /// Negative depth, including the default -1, is clamped to 0 before the panel is shown.
    /// </summary>
    public static void Show(string fromPanel, GiftPushType type, bool isGameOver, bool isWin, bool showAnima, CallBack_Void_B callback, int depth = -1)
    {
        if (depth < 0)
        {
            depth = 0;
        }
        // The panel must be shown before instance is used, because instance is only assigned once
        // this component's Awake has run.
        UIManager.instance.ShowPanel(GiftPushUI.Name, depth);


        // The type argument is replaced by the round-robin choice from LoopPushGift, so callers'
        // type values do not decide which gift is shown.
        type = instance.LoopPushGift();
        instance.RefreshPage(fromPanel, type, isGameOver, isWin, showAnima, callback);

        // Counts how many times the panel has been opened. For example, a stored 3 becomes 4
        // before it is saved, because the postfix ++ in the Save call passes the value that was
        // already incremented.
        int cnt = GetEnterGiftPushUITimes();
        cnt++;
        PlayerUtils.Save("giftpushui_entertimes", cnt++);
    }
    public static int GetEnterGiftPushUITimes()
    {
        return PlayerUtils.GetInt("giftpushui_entertimes", 0);
    }
    /// <summary>
    /// Stores the open context that OnClose and OnBuy read later, then fills the visuals for mType.
    /// The ActivityGift and PropGift types have no case in the switch, so their price and texture
    /// keep whatever the previous gift left.
    /// </summary>
    void RefreshPage(string fromPanel, GiftPushType type, bool isGameOver, bool isWin, bool showAnima, CallBack_Void_B callback)
    {
        string panelName = "";
        this.showAnima = showAnima;
        this.fromPanel = fromPanel;
        this.callback = callback;

        if (rlFinger != null)
        {
            // The hand-pointer hint follows the data controller's setting each time the page is
            // refreshed.
            rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
        }
        if (labPayAnnotate != null)
        {
            labPayAnnotate.gameObject.SetActive(false);
        }
        mType = type;
        this.isWin = isWin;
        this.isGameOver = isGameOver;
        // This value is computed but has no effect on the layout below.
        bool hasActivityGift = PaymentManager.instance.HasChargeForTag("activitygift");

        switch (mType)
        {
            case GiftPushType.RoleGift_Classic:
                m_BuyPriceLab.text = DataController.instance.GetGiftPaymentNote("rolegift");
                SetTexture("rolegift", "libao_jingdianjiao", "libao_jingdianan");

                SetNowPriceLabel("rolegift");
                // The display name goes only to the non-validate layout, where it is appended to
                // the "spend ... buy now" label.
                panelName = "经典人物礼包";
                break;
            case GiftPushType.RoleGift_All:
                m_BuyPriceLab.text = DataController.instance.GetGiftPaymentNote("rolegift_all");
                SetTexture("rolegift_all", "libao_chaojirenwujiao", "libao_chaojirenwuan");
                SetNowPriceLabel("rolegift_all");
                panelName = "超级人物礼包";
                break;
            case GiftPushType.RiderGift:
                m_BuyPriceLab.text = DataController.instance.GetGiftPaymentNote("ridergift");
                SetTexture("ridergift", "libao_zuoqijiao", "libao_chongwuan");
                SetNowPriceLabel("ridergift");
                panelName = "坐骑大礼包";
                break;
            case GiftPushType.LevelGift:
                m_BuyPriceLab.text = DataController.instance.GetGiftPaymentNote("levelgift");
                SetTexture("levelgift", "libao_chaojidalijiao", "libao_chaojidalian");
                SetNowPriceLabel("levelgift");
                panelName = "超级大礼包";
                break;
            case GiftPushType.PetGift:
                m_BuyPriceLab.text = DataController.instance.GetGiftPaymentNote("petgift");
                SetTexture("petgift", "libao_chongwujiao", "libao_chongwuan");
                SetNowPriceLabel("petgift");
                panelName = "宠物大礼包";
                break;
        }

        // Picks one of three layouts. The new UI system shows a plain fixed buy caption; the
        // validate UI shows the shared buy text; any other case hides the buy button and shows the
        // full cost sentence instead.
        if (DataController.instance.IsUseNewUISystem())
        {
            SetInfoToBuyOrGet(true, false);
        }
        else if (DataController.instance.IsUseValidateUI())
        {
            SetInfoToBuyOrGet(true);
        }
        else
        {
            SetInfoToBuyOrGet(false, true, panelName);
        }
        // Both badges are reset first, so a badge from a previous gift never carries over; the
        // channel check below turns on at most one of them.
        TextureNew.gameObject.SetActive(false);
        TextureFavourable.gameObject.SetActive(false);

        if (DataController.instance.isOneOfFourChannel())
        {
            if (mType == GiftPushType.RiderGift)
            {
                TextureNew.gameObject.SetActive(true);
            }
            else if (mType == GiftPushType.PetGift)
            {
                TextureFavourable.gameObject.SetActive(true);
            }
        }
        // With animation the intro plays. Without it, the panel is snapped straight to the
        // animator's end position and scale, so a page reused after an outro is still visible.
        if (showAnima && anima != null)
        {
            anima.startIntro();
        }
        else if (anima != null)
        {
            anima.transform.localPosition = anima.endPos;
            anima.transform.localScale = anima.endScale;
        }
    }

    /// <summary>
    /// The buy layout shows the button caption and moves the payment note and caption to the
    /// validate positions. The other layout hides both and builds a sentence from the payment note
    /// text already set in RefreshPage, so RefreshPage must set m_BuyPriceLab.text first.
    /// </summary>
    private void SetInfoToBuyOrGet(bool isShowBuy, bool isNeedShowValidateUI = true, string giftName = "")
    {
        if (isShowBuy)
        {
            m_AtOnceGetLab.gameObject.SetActive(false);
            if (isNeedShowValidateUI)
                m_BuyBtnLab.text = UIUtil.GetBuyBtnTextNoSpace();
            else
                m_BuyBtnLab.text = "购买";

            m_BuyBtnLab.gameObject.SetActive(true);
            m_NotStandardPriceLabel.gameObject.SetActive(false);
            m_NowPriceLab.gameObject.SetActive(false);
            m_PriceSp.gameObject.SetActive(false);

            m_BuyPriceLab.transform.localPosition = posPriceValidate;
            m_BuyBtnLab.transform.localPosition = posBtInfoValidate;
        }
        else
        {        
            m_BuyPriceLab.gameObject.SetActive(false);
            m_BuyBtnLab.gameObject.SetActive(false);

            m_AtOnceGetLab.gameObject.SetActive(true);
            // Reads m_BuyPriceLab.text even though that label is hidden, using it only as the
            // source of the price string.
            m_NotStandardPriceLabel.text = "花费" + m_BuyPriceLab.text + "立即购买" + giftName;
            m_NotStandardPriceLabel.gameObject.SetActive(true);

            m_NowPriceLab.gameObject.SetActive(false);
            m_PriceSp.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// bgUpdateName defaults to bg, so the downloadable image and the bundled fallback share a name
    /// unless a caller overrides it.
    /// </summary>
    void SetTexture(string bg, string price, string buybtn, string bgUpdateName = "")
    {
        if (string.IsNullOrEmpty(bgUpdateName))
        {
            bgUpdateName = bg;
        }
        // Requests a possibly updated image; onLoaded swaps it into the main texture later.
        FileUtil.getImg(bgUpdateName, onLoaded);
        // The bundled image under petegg/ is shown at once, so the panel has artwork even before
        // the request resolves.
        this.texture.mainTexture = Resources.Load("petegg/" + bg, typeof(Texture2D)) as Texture2D;
        // The effect texture copies the bundled image only; onLoaded does not update it.
        m_TextureEffect.mainTexture = texture.mainTexture;
        m_PriceSp.spriteName = price;
    }

    /// <summary>
    /// Uses the first content entry's chargeId to find the charge config, and sets the label to
    /// that config's money value. If the tag has no item or no content, the label keeps its old
    /// text.
    /// </summary>
    private void SetNowPriceLabel(string tag)
    {
        ChargeItem ci = PaymentManager.instance.FindChargeItemByTag(tag);
        if (ci != null && ci.content != null && ci.content.Count > 0)
        {
            int chargeId = ci.content[0].chargeId;
            chargeConfig chargeItem = PaymentManager.instance.getChargeItem(chargeId);
            m_NowPriceLab.text = "现价" + chargeItem.money + "元";
        }
    }

    /// <summary>
    /// Ignores null results and results flagged dirty, so the bundled texture stays in place.
    /// </summary>
    void onLoaded(Texture ret, bool isDirty)
    {
        if (ret != null && !isDirty)
            this.texture.mainTexture = ret;
    }
    /// <summary>
    /// A successful coin step goes on to the real purchase flow through OnBuy.
    /// </summary>
    void OnRoleGiftCoinResult(bool result, int param1, int param2)
    {
        if (result)
        {
            OnBuy();
        }
    }
    void OnRoleGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            UIManager.instance.showAlertTip("成功购买超级人物大礼包");
            OnBuySuccess();
        }
    }
    void OnClassicRoleGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            UIManager.instance.showAlertTip("成功购买经典人物大礼包");
            OnBuySuccess();
        }

    }
    void OnPetGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            UIManager.instance.showAlertTip("成功解锁所有宠物");
            OnBuySuccess();
        }

    }

    void OnRiderGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            UIManager.instance.showAlertTip("成功解锁所有坐骑");
            OnBuySuccess();
        }

    }
    /// <summary>
    /// Builds the alert from every content line of the activitygift charge item, one line per item
    /// with its count, and falls back to a fixed message when there are no lines. The saved
    /// activitygift flag is what CalcType checks before it offers this gift again.
    /// </summary>
    void OnActivityGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            ChargeItem ci = PaymentManager.instance.FindChargeItemByTag("activitygift");
            string text = "";
            if (ci != null && ci.content != null && ci.content.Count > 0)
            {
                int count = ci.content.Count;
                ChargeItemContent content = null;
                for (int i = 0; i < count; i++)
                {
                    content = ci.content[i];
                    // Assumes every content itemId resolves to an item; the name is read directly
                    // from the result.
                    Item item = ItemManager.instance.GetItem(content.itemId);
                    text += "获得" + item.name + " x" + content.nums + "\n";
                }
            }
            if (string.IsNullOrEmpty(text))
            {
                text = "成功购买新手大礼包";
            }
            UIManager.instance.showAlertTip(text);
            PlayerUtils.Save("activitygift", 1);
            OnBuySuccess();
        }

    }
    /// <summary>
    /// Works like the activity handler but writes no saved flag, so nothing here stops the prop
    /// gift from being offered again.
    /// </summary>
    void OnPropGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            ChargeItem ci = PaymentManager.instance.FindChargeItemByTag("propgift");
            string text = "";
            if (ci != null && ci.content != null && ci.content.Count > 0)
            {
                int count = ci.content.Count;
                ChargeItemContent content = null;
                for (int i = 0; i < count; i++)
                {
                    content = ci.content[i];
                    Item item = ItemManager.instance.GetItem(content.itemId);
                    text += "获得" + item.name + " x" + content.nums + "\n";
                }
            }
            if (string.IsNullOrEmpty(text))
            {
                text = "成功购买道具大礼包";
            }
            UIManager.instance.showAlertTip(text);

            OnBuySuccess();
        }

    }

    /// <summary>
    /// Lists the levelgift charge contents the same way, with its own fallback message.
    /// </summary>
    void OnLevelGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            ChargeItem ci = PaymentManager.instance.FindChargeItemByTag("levelgift");
            string text = "";
            if (ci != null && ci.content != null && ci.content.Count > 0)
            {
                int count = ci.content.Count;
                ChargeItemContent content = null;
                for (int i = 0; i < count; i++)
                {
                    content = ci.content[i];
                    Item item = ItemManager.instance.GetItem(content.itemId);
                    text += "获得" + item.name + " x" + content.nums + "\n";
                }
            }
            if (string.IsNullOrEmpty(text))
            {
                text = "成功购买闯关大礼包";
            }
            UIManager.instance.showAlertTip(text);
            OnBuySuccess();
        }
    }

    /// <summary>
    /// Every successful purchase ends by closing the panel, which runs the same navigation as a
    /// manual close.
    /// </summary>
    void OnBuySuccess()
    {
        OnClose();
    }

    /// <summary>
    /// The first switch only picks the chargeId recorded by the intent log. The second switch
    /// starts the real purchase: manager-based gifts report back through lambdas, and tag-based
    /// gifts report through CallBack_Void_BII handlers. A type with no case, such as None, logs
    /// chargeId 0 and starts no purchase.
    /// </summary>
    public void OnBuy()
    {
        int chargeId = 0;
        switch (mType)
        {
            case GiftPushType.RoleGift_Classic:
                chargeId = -102;
                break;
            case GiftPushType.RoleGift_All:
                chargeId = -100;
                break;
            case GiftPushType.RiderGift:
                chargeId = -930;
                break;
            case GiftPushType.LevelGift:
                chargeId = 2052;
                break;
            case GiftPushType.ActivityGift:
                chargeId = 2051;
                break;
            case GiftPushType.PetGift:
                chargeId = -31;
                break;
            case GiftPushType.PropGift:
                chargeId = -99;
                break;
        }
        PayPos payPos = PayPos.Gift;
        // The intent is logged before the purchase starts, so it is recorded even if the payment
        // is never completed.
        LogSender.SaveIntentPayInfo(PayReason.LIBAO, chargeId, -1, -1, payPos);
        switch (mType)
        {
            case GiftPushType.RoleGift_Classic:
                RoleUpgradeManager.dealClassicRoleGift(payPos, (bool result) =>
                {
                    OnClassicRoleGiftResult(result, -1, -1);
                });
                break;
            case GiftPushType.RoleGift_All:
                RoleUpgradeManager.dealBuySuperRoleGift(payPos, (bool result) =>
                {
                    OnRoleGiftResult(result, -1, -1);
                });
                break;
            case GiftPushType.RiderGift:
                RiderUpgradeManager.dealPayGift(payPos, (bool result) =>
                {
                    OnRiderGiftResult(result, -1, -1);
                }, false);
                break;
            case GiftPushType.LevelGift:
                PaymentManager.instance.StartPayByTag(-1, "levelgift", 1, new CallBack_Void_BII(OnLevelGiftResult));
                break;
            case GiftPushType.ActivityGift:
                // ActivityGift is the only tag purchase that passes 500 rather than -1 as the
                // first argument.
                PaymentManager.instance.StartPayByTag(500, "activitygift", 1, new CallBack_Void_BII(OnActivityGiftResult));
                break;
            case GiftPushType.PetGift:
                PetUpgradeManager.dealPayGift(payPos, (bool result) =>
                {
                    OnPetGiftResult(result, -1, -1);
                }, false);
                break;
            case GiftPushType.PropGift:
                PaymentManager.instance.StartPayByTag(-1, "propgift", 1, new CallBack_Void_BII(OnPropGiftResult));
                break;
        }
    }

    /// <summary>
    /// Closing the ActivityGift type records fromPanel so the activity gift is not offered again.
    /// When animating, only the outro starts, and onAnimaEvent later hides the panel; the callback
    /// and scene navigation run only in the non-animated branch.
    /// </summary>
    public void OnClose()
    {
        if (mType == GiftPushType.ActivityGift)
        {
            // 记录已经关闭了指定类型的大礼包，避免重复弹出
            if (!isCloseActivityPanel.ContainsKey(fromPanel))
                isCloseActivityPanel.Add(fromPanel, true);
        }

        if (showAnima && anima != null)
            anima.startOutro();
        else
        {
            UIManager.instance.HidePanel(Name);
            // Navigation order: a stored callback takes priority, then a game-over return to the
            // menu with the win flag, and otherwise the map is hidden and the game mode decides
            // between the game scene and the model level.
            if (callback != null)
            {
                callback(true);
            }
            else if (isGameOver)
            {
                LTUIInterface.instance.GotoMenuScene(isWin);
            }
            else
            {
                UIMapManager.instance.Hide();

                // Game mode values other than 1 and 2 hide the map and navigate nowhere.
                if (GameDataManager.getVali(G_DataType.GAME_MODE_TYPE) == 1)
                {
                    LTUIInterface.instance.GotoGameScene();
                }
                else if (GameDataManager.getVali(G_DataType.GAME_MODE_TYPE) == 2)
                {
                    ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false, false);
                }
            }
        }
    }

    public void Test()
    {
        UIManager.instance.HidePanel(Name);
    }

    /// <summary>
    /// 是否可以展示活动大礼包
    /// </summary>
    public static bool isCanShowActGift()
    {
        // Always returns false, so canShowActivityGift, and with it the activity branch of
        // CalcType2, is never taken.
        return false;
    }

    // 如果本次打开GiftPushUI，尚且不知道要弹出哪种礼包，调用该方法计算可能弹出活动礼包的概率
    public static bool canShowActivityGift()
    {
        // Needs both the global switch above and an empty close record; one closed panel anywhere
        // blocks every panel.
        if (isCanShowActGift() && isCloseActivityPanel.Count == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Weighted random pick. Rates come from an underscore-separated config string in the order
    /// role, pet, prop, level, rider, super role, super gift, with defaults when the string is
    /// empty. The rate of each gift that is already fully owned is shared out over the other
    /// positive rates before a 0–99 roll is compared against the running sums.
    /// </summary>
    public static GiftPushType CalcType2(bool isGameOver, string fromPanel)
    {
        // 先计算是否要弹出活动礼包
        if (canShowActivityGift())
        {
            // When the activity branch applies, there is a 10 percent roll for ActivityGift before
            // any weighting.
            int rand1 = Random.Range(0, 100);
            if (rand1 < 10)
            {
                return GiftPushType.ActivityGift;
            }
        }

        float roleRate = 20;
        float petRate = 20;
        float propRate = 0;
        float levelRate = 20;
        float riderRate = 20;
        float superRoleGift = 20;
        float superGift = 0;

        string rateStr = DataController.instance.GetGiftV2PushRate();
        int resultNum = 0;
        // resultNum counts the parsed entries that are positive; it is the divisor used to share
        // out a removed rate. An entry that is missing from the string keeps its default but is
        // not counted.
        if (!string.IsNullOrEmpty(rateStr))
        {
            string[] strArr = rateStr.Split('_');
            if (strArr.Length > 0)
            {
                // A failed parse writes 0 through out, which drops that gift from the pool.
                float.TryParse(strArr[0], out roleRate);
                if (roleRate > 0)
                {
                    resultNum++;
                }
            }
            if (strArr.Length > 1)
            {
                float.TryParse(strArr[1], out petRate);
                if (petRate > 0)
                {
                    resultNum++;
                }
            }
            if (strArr.Length > 2)
            {
                float.TryParse(strArr[2], out propRate);
                if (propRate > 0)
                {
                    resultNum++;
                }
            }
            if (strArr.Length > 3)
            {
                float.TryParse(strArr[3], out levelRate);
                if (levelRate > 0)
                {
                    resultNum++;
                }
            }
            if (strArr.Length > 4)
            {
                float.TryParse(strArr[4], out riderRate);
                if (riderRate > 0)
                {
                    resultNum++;
                }
            }

            if (strArr.Length > 5)
            {
                float.TryParse(strArr[5], out superRoleGift);
                if (superRoleGift > 0)
                {
                    resultNum++;
                }
            }

            if (strArr.Length > 6)
            {
                float.TryParse(strArr[6], out superGift);
                if (superGift > 0)
                {
                    resultNum++;
                }
            }
        }
        float share;
        // Example with config "20_20_0_20_20_20_0": resultNum is 5. If all classic roles are
        // owned, resultNum becomes 4 and share is 20/4 = 5, so pet, level, rider and super role
        // each become 25 and role becomes 0. The total stays at 100.
        if (RoleManager.instance.isAllClassicRoleGot())
        {
            resultNum--;

            share = roleRate / resultNum;
            if (petRate > 0)
            {
                petRate += share;
            }
            if (propRate > 0)
            {
                propRate += share;
            }
            if (levelRate > 0)
            {
                levelRate += share;
            }
            if (riderRate > 0)
            {
                riderRate += share;
            }
            if (superRoleGift > 0)
            {
                superRoleGift += share;
            }
            if (superGift > 0)
            {
                superGift += share;
            }

            roleRate = 0;
        }
        // The same redistribution for pets. It only adds to rates that are still positive, so
        // gifts already zeroed above stay excluded.
        if (PetManager.SharedPetManager().IsAllPetGot())
        {
            resultNum--;

            share = petRate / resultNum;
            if (roleRate > 0)
            {
                roleRate += share;
            }
            if (propRate > 0)
            {
                propRate += share;
            }
            if (levelRate > 0)
            {
                levelRate += share;
            }
            if (riderRate > 0)
            {
                riderRate += share;
            }
            if (superRoleGift > 0)
            {
                superRoleGift += share;
            }
            if (superGift > 0)
            {
                superGift += share;
            }

            petRate = 0;
        }
        if (RiderManager.instance.isAllRiderGot())
        {
            resultNum--;

            share = riderRate / resultNum;
            if (roleRate > 0)
            {
                roleRate += share;
            }
            if (petRate > 0)
            {
                petRate += share;
            }
            if (propRate > 0)
            {
                propRate += share;
            }
            if (levelRate > 0)
            {
                levelRate += share;
            }

            if (superRoleGift > 0)
            {
                superRoleGift += share;
            }
            if (superGift > 0)
            {
                superGift += share;
            }
            riderRate = 0;
        }

        // Fully owning all roles removes the super role gift rate, using the same share-out rule.
        if (RoleManager.instance.isAllRoleGot())
        {
            resultNum--;

            share = superRoleGift / resultNum;
            if (roleRate > 0)
            {
                roleRate += share;
            }
            if (petRate > 0)
            {
                petRate += share;
            }
            if (propRate > 0)
            {
                propRate += share;
            }
            if (levelRate > 0)
            {
                levelRate += share;
            }
            if (riderRate > 0)
            {
                riderRate += share;
            }
            if (superGift > 0)
            {
                superGift += share;
            }
            superRoleGift = 0;
        }

        // Any positive prop rate is always shared out and zeroed, so PropGift can never come out
        // of this picker.
        if (propRate > 0)
        {
            resultNum--;

            share = propRate / resultNum;
            if (roleRate > 0)
            {
                roleRate += share;
            }
            if (petRate > 0)
            {
                petRate += share;
            }
            if (levelRate > 0)
            {
                levelRate += share;
            }
            if (riderRate > 0)
            {
                riderRate += share;
            }
            if (superGift > 0)
            {
                superGift += share;
            }
            if (superRoleGift > 0)
            {
                superRoleGift += share;
            }
            propRate = 0;
        }
        // Continuing the example after the role step, the cumulative bounds are 0, 25, 25, 50, 75
        // and 100. A roll of 60 misses every bound below 75 and returns RiderGift; a roll that
        // reaches the whole sum falls through to SuperGift.
        int rand = Random.Range(0, 100);
        Debug.Log("roleRate=" + roleRate + ",petRate=" + petRate + ",propRate=" + propRate + ",levelRate=" + levelRate + ",riderRate=" + riderRate + ",superRoleGift=" + superRoleGift + ",superGift=" + superGift + ",total=" + (roleRate + petRate + propRate + levelRate + riderRate + superRoleGift+superGift)+",random="+rand);

        if (rand < roleRate)
        {
            return GiftPushType.RoleGift_Classic;
        }
        else if (rand < roleRate + petRate)
        {
            return GiftPushType.PetGift;
        }
        else if (rand < roleRate + petRate + propRate)
        {
            return GiftPushType.PropGift;
        }
        else if (rand < roleRate + petRate + propRate + levelRate)
        {
            return GiftPushType.LevelGift;
        }
        else if (rand < roleRate + petRate + propRate + levelRate + riderRate)
        {
            return GiftPushType.RiderGift;
        }
        else if (rand < roleRate + petRate + propRate + levelRate + riderRate + superRoleGift)
        {
            return GiftPushType.RoleGift_All;
        }
        return GiftPushType.SuperGift;
    }

    /// <summary>
    /// The older picker. When an activitygift charge exists, it rolls against config bands in the
    /// order role, rider, level, activity, with defaults 30/30/30/10. Otherwise it picks evenly
    /// among the pet, rider and classic role gifts that are not yet fully owned, falling back to
    /// LevelGift.
    /// </summary>
    public static GiftPushType CalcType()
    {
        if (PaymentManager.instance.HasChargeForTag("activitygift"))
        {
            string rateStr = DataController.instance.GetGiftPushRate();

            int roleRate = 30;
            int riderRate = 30;
            int levelRate = 30;
            int activityRate = 10;
            if (!string.IsNullOrEmpty(rateStr))
            {
                string[] strArr = rateStr.Split('_');
                if (strArr.Length > 0)
                {
                    int.TryParse(strArr[0], out roleRate);
                }
                if (strArr.Length > 1)
                {
                    int.TryParse(strArr[1], out riderRate);
                }
                if (strArr.Length > 2)
                {
                    int.TryParse(strArr[2], out levelRate);
                }
                if (strArr.Length > 3)
                {
                    int.TryParse(strArr[3], out activityRate);
                }
            }
            // Example with defaults: a roll of 45 lands in the rider band (30 ≤ 45 < 60). If all
            // riders are owned, no other band is tried and the method returns None.
            int rand = Random.Range(0, 100);
            if (rand < roleRate)
            {
                if (!RoleManager.instance.isAllRoleGot())
                {
                    return GiftPushType.RoleGift_Classic;
                }
            }
            else if (rand < roleRate + riderRate)
            {
                if (!RiderManager.instance.isAllRiderGot())
                {
                    return GiftPushType.RiderGift;
                }
            }
            else if (rand < roleRate + riderRate + levelRate)
            {
                if (PaymentManager.instance.HasChargeForTag("levelgift"))
                {
                    return GiftPushType.LevelGift;
                }
            }
            else if (rand < roleRate + riderRate + levelRate + activityRate)
            {
                // The activity gift also needs the UI switch, the saved activitygift flag still at
                // 0, and the charge tag to be present.
                if (UIUtil.ShowActivityGift() && PlayerUtils.GetInt("activitygift", 0) == 0 && PaymentManager.instance.HasChargeForTag("activitygift"))
                    return GiftPushType.ActivityGift;

            }
        }
        else
        {
            List<GiftPushType> giftTypeList = new List<GiftPushType>();

            if (!PetManager.SharedPetManager().IsAllPetGot())
            {
                giftTypeList.Add(GiftPushType.PetGift);
            }
            if (!RiderManager.instance.isAllRiderGot())
            {
                giftTypeList.Add(GiftPushType.RiderGift);
            }
            if (!RoleManager.instance.isAllRoleGot())
            {
                giftTypeList.Add(GiftPushType.RoleGift_Classic);
            }
            // The list can only be empty when everything is owned, and LevelGift then becomes the
            // only choice, so the Count check below always passes in this branch.
            if (giftTypeList.Count == 0)
            {
                giftTypeList.Add(GiftPushType.LevelGift);
            }
            if (giftTypeList.Count > 0)
            {
                return giftTypeList[Random.Range(0, giftTypeList.Count)];
            }
        }
        return GiftPushType.None;
    }

    /// <summary>
    /// Outside game over the panel always opens. At game over it opens only when a 0–99 roll is
    /// below GetShowPushRate, so a rate of 30 opens it for rolls 0 to 29. wantToShow is not used,
    /// and the None passed on is replaced inside Show.
    /// </summary>
    public static bool TryShowGiftPush(string fromPanel, bool isGameOver, bool isWin, bool ShowAnima, GiftPushType wantToShow, CallBack_Void_B callback, int depth = -1)
    {
        if (!isGameOver || UnityEngine.Random.Range(0, 100) < DataController.instance.GetShowPushRate())
        {
            GiftPushType type = GiftPushType.None;
            Show(fromPanel, type, isGameOver, isWin, ShowAnima, callback, depth);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Order of rotation for LoopPushGift. Entries are cast to GiftPushType, and any value that
    /// CheckGiftIsBuy does not match counts as not yet bought.
    /// </summary>
    List<int> GiftList = new List<int>() { 2, 3, 6, 4 };

    /// <summary>
    /// Round robin starting after the saved index. For example, with a saved 1 and four entries, it
    /// checks 2 and 3 and then 0. The saved index itself is never rechecked. The first unbought
    /// gift is saved and returned. If none qualifies, the saved index is left alone and LevelGift
    /// is returned; a first run from -1 scans the whole list once.
    /// </summary>
    GiftPushType LoopPushGift()
    {
        int curGiftID = PlayerUtils.GetInt("PUSH_GIFT_ID", -1);
        int num = GiftList.Count;
        GiftPushType giftType = GiftPushType.LevelGift;
        for (int i = curGiftID + 1; i < num; i++)
        {
            if (!CheckGiftIsBuy(GiftList[i]))
            {
                giftType = (GiftPushType)GiftList[i];
                PlayerUtils.Save("PUSH_GIFT_ID", i);
                return giftType;
            }
        }

        for (int i = 0; i < curGiftID; i++)
        {
            if (!CheckGiftIsBuy(GiftList[i]))
            {
                giftType = (GiftPushType)GiftList[i];
                PlayerUtils.Save("PUSH_GIFT_ID", i);
                return giftType;
            }
        }
        return giftType;
    }

    /// <summary>
    /// Reports whether the gift behind this enum value is owned or bought. Role and rider gifts
    /// count as bought when everything is collected; the super role and pet gifts also count as
    /// bought when the data controller has recorded a purchase.
    /// </summary>
    bool CheckGiftIsBuy(int i)
    {
        switch ((GiftPushType)i)
        {
            case GiftPushType.RoleGift_Classic:
                return RoleManager.instance.isAllClassicRoleGot();
            case GiftPushType.RoleGift_All:
                return RoleManager.instance.isAllRoleGot() || DataController.instance.CheckGiftIsBuy("rolegift_all");
            case GiftPushType.RiderGift:
                return RiderManager.instance.isAllRiderGot();
            case GiftPushType.PetGift:
                return PetManager.SharedPetManager().IsAllPetGot() || DataController.instance.CheckGiftIsBuy("petgift");
            default:
                return false;
        }
    }

    /// <summary>
    /// Only the end of the outro hides the panel; intro events and unfinished steps are ignored.
    /// </summary>
    public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
    {
        if (!intro && finish)
        {
            UIManager.instance.HidePanel(Name);
        }
    }

    public UISprite m_BuyBtnSp;
    public UILabel m_BuyPriceLab;
    public UILabel m_BuyBtnLab;
    public UILabel m_AtOnceGetLab;

    public UISprite m_PriceSp;
    public UILabel m_NowPriceLab;
    public UITexture m_TextureEffect;
    /// <summary>
    /// 如果不能购买，显示花费
    /// </summary>
    public UILabel m_NotStandardPriceLabel;

    public UITexture TextureNew;
    public UITexture TextureFavourable;

    /// <summary>
    /// Target positions that the buy layout moves the payment note and button caption to.
    /// </summary>
    public Vector3 posPriceValidate;
    public Vector3 posBtInfoValidate;
    /// <summary>
    /// Set on each RefreshPage. When it is not null, OnClose calls it with true instead of doing
    /// any scene navigation.
    /// </summary>
    CallBack_Void_B callback;
}
