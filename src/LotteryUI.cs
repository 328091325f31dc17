/*
 * Runs a prize wheel of 36-degree slots that a spin unlocks by using a free ticket, fragments,
 * coins or diamonds. The winning slot is drawn from weighted odds before the needle moves, and the
 * needle is then spun and steered onto that slot. Awake reads the price and subscribes to
 * item-count events, OnEnable takes server odds, and Start builds the prize list from configured
 * LotteryItems or the built-in awards table. Update drives the free spin while startRot is set,
 * AdjustNeedle eases the needle onto the drawn slot, and GetAward grants the slot the needle's
 * angle points at. startRot and isAdjust together block new spins and closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class LotteryUI : MonoBehaviour {
    public GameObject needle;
    public GameObject awardBlock;
    public GameObject[] awardObjects;
    public UILabel awardInfo;
    public Transform targetPos;
    public UILabel coinLabel;
    public UILabel labDiamond;
    public UILabel labPrice;
    public UISprite spLogo;
    public static LotteryUI instance;
    private Item mLottery;
    private PayConfigItem mPayConfig;

    private bool startRot = false;
    private bool isAdjust = false;
    /// <summary>
    /// Fallback prizes as "itemId-count" strings, parsed by initData when no LotteryItems are
    /// configured; the index order matches awardObjects and the slot order.
    /// </summary>
    private string[] awards = { 20 + "-1", 3 + "-1", 21 + "-1", 2 + "-500", 1 + "-20", 2 + "-5000", 51 + "-1", 52 + "-1", 53 + "-1", 56 + "-1" };
    private Item[] awardItems;
    private List<LotteryItem> rewardItems = new List<LotteryItem>();
    /// <summary>
    /// Weights per slot, read as percentage points against a roll of 0 to 99 in CalculateAward;
    /// OnEnable and initData may replace them.
    /// </summary>
    private float[] probabilitys = new float[]{5,5,7,30,0,5,12,12,12,12};
    private int targetAward = 0;
    private float speed = 5f;
    private float rotTime = 0f;

    void Awake() {
        instance = this;
        // Configured prizes replace the built-in awards table only when the list is non-empty.
        if (DataController.lotteryItems != null && DataController.lotteryItems.Count > 0)
        {
            rewardItems = DataController.lotteryItems;
        }
        mLottery = ItemManager.instance.GetItem((ItemID)ItemConstant.ID_GOLD_LOTTERY);
        mPayConfig = PayConfigManager.getPayConfig(mLottery.price);

        // A coin price wins over a diamond price; with neither, the label shows the money price
        // and the currency icon is hidden.
        if (mPayConfig.priceInCoin > 0)
        {
            spLogo.gameObject.SetActive(true);
            spLogo.spriteName = ItemManager.instance.GetItem(ItemConstant.ID_COIN).spriteName;
            spLogo.MakePixelPerfect();
            labPrice.text = mPayConfig.priceInCoin.ToString();
        }
        else if (mPayConfig.priceInDiamond > 0)
        {
            spLogo.gameObject.SetActive(true);
            spLogo.spriteName = ItemManager.instance.GetItem(ItemConstant.ID_DIAMOND).spriteName;
            spLogo.MakePixelPerfect();
            labPrice.text = mPayConfig.priceInDiamond.ToString();
        }
        else
        {
            spLogo.gameObject.SetActive(false);
            labPrice.text = mPayConfig.priceInMoney.ToString();
        }
        
        // Keeps the balance labels current; OnDestroy removes the handler again, so a destroyed
        // panel stays off the dispatcher.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
    }

	// Use this for initialization
	void Start () {
        initData();
        awardInfo.transform.localPosition = Vector3.zero;
    }
    void OnEnable()
    {
        // Server odds replace the local weights only when they have one entry per slot. Unity runs
        // OnEnable before Start, so on first show initData then overwrites these weights with
        // configured LotteryItem rates if any exist.
        float[] rates = ServerData.lotteryProperties;
        if (rates != null && rates.Length == probabilitys.Length)
        {
            probabilitys = rates;
        }
        startRot = false;
        Flush();
    }

    void  Update () {
        if (startRot)
        {
            rotTime += Time.deltaTime;
            if (rotTime > 0.5f)
            {
                // After half a second the speed, in degrees per frame, decays as 25·cos(t/2 −
                // 0.5): about 24 at 0.5 s, falling under 5 near 3.7 s, which hands over to
                // AdjustNeedle.
                speed = 25 * Mathf.Cos(Mathf.Min(rotTime * 0.5f - 0.5f, Mathf.PI / 2));
                if (speed < 5)
                {
                    EndRotate();
                    StartCoroutine("AdjustNeedle");
                }
            }
            else
            {
                // The first half second ramps up as 25·sin(t), reaching about 12 degrees per frame
                // at 0.5 s.
                speed = 25 * Mathf.Sin(Mathf.Min(Mathf.PI / 2, rotTime));
            }
            // A negative angle turns the needle clockwise about its own axis; speed is applied per
            // frame, so spin length depends on frame rate.
            needle.transform.RotateAround(needle.transform.position, needle.transform.forward, -speed);
            // Snaps the highlight block to the nearest 36-degree slot: a needle at 50° gives
            // (50+18)/36 = 1, so 36°.
            awardBlock.transform.localRotation = Quaternion.Euler(0, 0, (int)((needle.transform.localRotation.eulerAngles.z + 18) / 36) * 36);
        }
	}


    IEnumerator AdjustNeedle()
    {
        isAdjust = true;
        float ori = needle.transform.localRotation.eulerAngles.z;
        // Aims near the centre of slot targetAward − 1, with integer jitter from −10 to 9 degrees.
        float target = (targetAward - 1) * 36 + UnityEngine.Random.Range(-10, 10);
        float dist = Mathf.Abs(needle.transform.localRotation.eulerAngles.z - target) / 5f;
        // Keeps turning the same way, a fifth of the remaining gap per frame clamped to 1–5
        // degrees, until within one degree modulo 360.
        while (Mathf.Abs(needle.transform.localRotation.eulerAngles.z - target) % 360 > 1)
        {
            dist = Mathf.Abs(needle.transform.localRotation.eulerAngles.z - target) % 360 / 5f;
            needle.transform.RotateAround(needle.transform.position, needle.transform.forward, -Mathf.Clamp(dist, 1, 5));
            awardBlock.transform.localRotation = Quaternion.Euler(0, 0, (int)((needle.transform.localRotation.eulerAngles.z + 18) / 36) * 36);
            yield return 1;
        }
        isAdjust = false;
        // Stops the waiting Rotate coroutine, then pays out the slot the needle actually rests on.
        StopCoroutine("Rotate");
        GetAward();
        yield return 0;
    }

    /// <summary>
    /// 开始转盘
    /// </summary>
    public void OnStart()
    {
        // Logs the intent on every press, even while a spin is running.
        LogSender.SaveIntentPayInfo((PayReason)1, 801, -1, -1, PayPos.BuyLotteryEnoughItemDialog, "");
        if (!startRot && !isAdjust)
        {
            // A free ticket is used first; only without one is a price charged.
            if (ItemManager.instance.UseItem(ItemConstant.ID_GOLD_LOTTERY, 1))
            {
                StartLottery();
                UIManager.instance.showAlertTip("免费抽奖");
            }
            else if (tryCostPrice())
            {
                StartLottery();
            }
            // Refreshes the balances whether or not the spin started.
            Flush();
        }
    }

    bool tryCostPrice()
    {
        // Fragments are tried first; if that fails, the coin or diamond price is still tried.
        if (mPayConfig.buyInFragmentId > 0)
        {
            if (ItemManager.instance.UseItem(mPayConfig.buyInFragmentId, mPayConfig.priceInFragment))
            {
                return true;
            }
        }

        if (mPayConfig.priceInCoin > 0)
        {
            if (ItemManager.instance.UseItem(ItemConstant.ID_COIN, mPayConfig.priceInCoin))
            {
                SDKManager.instance.sdkInstance.buy("幸运大转盘", 1, "金币", mPayConfig.priceInCoin);
                return true;
            }
            else
            {
                // On a shortfall this opens a purchase screen for the missing amount and reports
                // no spin, so the player must press start again.
                if (DataController.instance.IsUseNewUISystem())
                {
                    NewPaySystemUI.Show((ItemID)ItemConstant.ID_COIN, mPayConfig.priceInLess);
                    return false;
                }
                else
                {
                    PaymentManager.instance.StartBuyItem(130, (ItemID)ItemConstant.ID_COIN, mPayConfig.priceInLess);
                    return false;
                }
            }
        }
        else if (mPayConfig.priceInDiamond > 0)
        {
            if (ItemManager.instance.UseItem(ItemConstant.ID_DIAMOND, mPayConfig.priceInDiamond))
            {
                SDKManager.instance.sdkInstance.buy("幸运大转盘", 1, "钻石", mPayConfig.priceInDiamond);
                return true;
            }
            else
            {
                if (DataController.instance.IsUseNewUISystem())
                {
                    NewPaySystemUI.Show((ItemID)ItemConstant.ID_DIAMOND, mPayConfig.priceInLess);
                    return false;
                }
                else
                {
                    PaymentManager.instance.StartBuyItem(130, (ItemID)ItemConstant.ID_DIAMOND, mPayConfig.priceInLess);
                    return false;
                }
            }
        }
        else
        {
            // With no coin or diamond price, it offers a purchase of one lottery ticket instead.
            if (DataController.instance.IsUseNewUISystem())
            {
                NewPaySystemUI.Show((ItemID)ItemConstant.ID_GOLD_LOTTERY, 1);
                return false;
            }
            else
            {
                PaymentManager.instance.StartBuyItem(130, (ItemID)ItemConstant.ID_GOLD_LOTTERY, 1);
                return false;
            }
        }
    }

    private void StartLottery()
    {
        // Draws the result before the wheel moves, so the animation only shows an outcome already
        // chosen.
        CalculateAward();
        StartCoroutine("Rotate");
    }

    /// <summary>
    /// Sets the flags Update reads, then idles until spinning and adjusting have both ended; it
    /// never moves the needle itself.
    /// </summary>
    IEnumerator Rotate()
    {
        rotTime = 0;
        startRot = true;
        while (startRot || isAdjust)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return 0;
    }

    void EndRotate()
    {
        startRot = false;
    }

    private void initData()
    {
        // Each configured entry sets its slot's weight, prize and label; the list must be no
        // longer than probabilitys or awardObjects, or indexing fails.
        if (rewardItems != null && rewardItems.Count > 0)
        {
            int length = rewardItems.Count;
            awardItems = new Item[length];
            for (int i = 0; i < length; i++)
            {
                LotteryItem lotteryItem = rewardItems[i];
                probabilitys[i] = lotteryItem.rate;
                Item item = ItemManager.instance.CloneItem(lotteryItem.itemId, lotteryItem.nums);
                awardItems[i] = item;

                UILabel label = awardObjects[i].transform.Find("Label").GetComponent<UILabel>();
                label.text = "X" + item.Count;
                UISprite icon = awardObjects[i].transform.Find("Sprite").GetComponent<UISprite>();
                icon.spriteName = item.spriteName;
            }
        }
        else
        {
            awardItems = new Item[awards.Length];
            rewardItems = new List<LotteryItem>();
            for (int i = 0; i < awards.Length; i++)
            {
                // Splitting on '-' gives the item id first, then the count.
                String[] arr = awards[i].Split('-');
                Item item = ItemManager.instance.CloneItem(int.Parse(arr[0]), 0);
                item.Count = int.Parse(arr[1]);
                awardItems[i] = item;

                UILabel label = awardObjects[i].transform.Find("Label").GetComponent<UILabel>();
                label.text = "X" + item.Count;
                UISprite icon = awardObjects[i].transform.Find("Sprite").GetComponent<UISprite>();
                icon.spriteName = item.spriteName;
            }
        }
        
    }

    void Flush()
    {
        coinLabel.text = ItemManager.instance.GetItem(ItemConstant.ID_COIN).Count.ToString();
        labDiamond.text = ItemManager.instance.GetItem(ItemConstant.ID_DIAMOND).Count.ToString();
    }

    void GetAward()
    {
        // Reads the slot from the final angle rather than from targetAward, wrapping by the prize
        // count: 350° gives 368/36 = 10, and 10 % 10 = 0.
        int pos = (int)((needle.transform.localRotation.eulerAngles.z + 18) / 36);
        pos = pos % awardItems.Length;
        Item awardItem = awardItems[pos];
        UIManager.instance.showAlertTip("恭喜您获得" + awardItem.name + "X" + awardItem.Count);
        ItemManager.instance.AddItem(awardItem.itemId, awardItem.Count);
        AldeniaManager.instance.logSender.SendCollectInfo(awardItem, CollectItemReason.ReasonLottery);
    }

    void CalculateAward()
    {
        // Example with the default weights: a roll of 12 passes st = 0, 5 and 10 and stops at t =
        // 3 once st reaches 17, so the needle aims at 72°, slot 2. A roll of 0 stops at t = 0, and
        // a roll above the weight total ends at t = probabilitys.Length.
        int rate = UnityEngine.Random.Range(0, 100);
        float st = 0;
        int t = 0;
        for (t = 0; t < probabilitys.Length; t++)
        {
            if (rate <= st)
            {
                break;
            }
            st += probabilitys[t];
        }
        targetAward = t;
    }

    public void OnClose()
    {
        // Closing is refused while the wheel spins or settles.
        if (!startRot && !isAdjust)
        {
            UIManager.instance.HidePanel("LotteryPanel", false);
        }
    }
    public void OnShowShop()
    {
        StoreUI.Show();
    }

    public void OnItemCountChanged(object sender, GameEvent evt)
    {
        ItemCountChangeEvent itemChangeEvent = (ItemCountChangeEvent)evt;
        // Only coin and diamond changes affect the labels that Flush updates.
        if (itemChangeEvent.itemId == (ItemID)ItemConstant.ID_COIN || itemChangeEvent.itemId == (ItemID)ItemConstant.ID_DIAMOND)
        {
            Flush();
        }
    }
}

[Serializable]
public class LotteryItem {
    public int itemId;
    public int nums;
    public float rate;
}
