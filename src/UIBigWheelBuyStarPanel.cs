/*
 * Offers the player one more big wheel star. Show stores the current level and a pay config id,
 * rebuilds the star row from the main panel's chance list, and lights the first curLevel stars.
 * The OK button logs the pay intent, loads the pay config into paycfg and passes it to dealPay,
 * which pays with coin, diamond or a direct item purchase. A successful star payment tells the
 * main panel and hides this panel. A successful currency purchase calls dealPay again with the
 * same stored paycfg.
 */
using UnityEngine;
using System;

public class UIBigWheelBuyStarPanel : MonoBehaviour
{
	public const string Name = "UIBigWheelBuyStarPanel";

	public GameObject BuyStarFiveStars;

	public FivestarsDir fivestarsDir;

	public static UIBigWheelBuyStarPanel instance;

	private UIBigWheelMainPanel m_UIBigWheelMainPanel;

	private int curLevel;

	private int payconfigId;

	public UILabel labPayAnnotate;
	
	public UILabel m_BuyLab;

	private PayConfigItem paycfg = new PayConfigItem();

	private void Awake()
	{
		instance = this;
		m_UIBigWheelMainPanel = UIBigWheelMainPanel.SharedBigWheelMain();

		// The price on the buy button is looked up once here for item 2033 with quantity 1. It
		// does not come from the pay config that Show passes in later.
		float priceInMoney = SDKUIController.FindItemBuyMoney(2033,1);
		PayConfigItem configItem = new PayConfigItem();       
		configItem.priceInMoney = priceInMoney;
		Color last = labPayAnnotate.color;

		Color32 dest = new Color32(159, 87, 87, 255);
		m_BuyLab.text = "" + priceInMoney + "元 购买";
	}

	public static void Show(int curLevel, int payid, int depth)
	{
		UIManager.instance.ShowPanel("UIBigWheelBuyStarPanel", depth);
		instance.RefreshPage(curLevel, payid);
	}

	private void RefreshPage(int cLevel, int payid)
	{
		curLevel = cLevel;
		payconfigId = payid;
		// The star row is destroyed and rebuilt on every show, with one star per entry in the main
		// panel's chance list.
		CreateBuyStarPanelFiveStars(m_UIBigWheelMainPanel.bigWheelChanceIdList.Count, fivestarsDir);
		RefreshBuyStarPanel();
	}

	private void OnEnable()
	{

	}

	private void RefreshBuyStarPanel()
	{
		// Lights the yellow star for each index below curLevel. For example, curLevel 2 with 5
		// stars lights FiveStar_0 and FiveStar_1. Stars are found by the names that
		// CreateBuyStarPanelFiveStars gives them.
		for (int i = 0; i < m_UIBigWheelMainPanel.bigWheelChanceIdList.Count; i++)
		{
			Transform transform = BuyStarFiveStars.transform.FindChild("FiveStar_" + i);
			GameObject gameObject = transform.FindChild("YellowFiveStar").gameObject;
			GameObject gameObject2 = transform.FindChild("BlackFiveStar").gameObject;
			if (i >= curLevel)
			{
				gameObject.SetActive(value: false);
			}
			else
			{
				gameObject.SetActive(value: true);
			}
		}
	}

	private void CreateBuyStarPanelFiveStars(int fCount, FivestarsDir dir)
	{
		foreach (Transform transform in BuyStarFiveStars.transform)
		{
			UnityEngine.Object.Destroy(transform.gameObject);
		}
		// Stars are spaced 45 units apart and centred on the parent: the first offset is -(n*45/2)
		// + 45/2, so n = 3 gives -45, 0 and 45.
		float num = 45f;
		if (dir == FivestarsDir.Horizontally)
		{
			float x = -(fCount * num / 2f) + num / 2f;
			for (int j = 0; j < fCount; j++)
			{
				GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(m_UIBigWheelMainPanel.starpath + "FiveStar", typeof(GameObject)));
				gameObject2.transform.parent = BuyStarFiveStars.transform;
				gameObject2.name = "FiveStar_" + j;
				gameObject2.transform.localScale = Vector3.one;
				gameObject2.transform.localPosition = new Vector3(x + num * (float)j, 0f, 0f);
			}
		}
		else
		{
			// Uses the same centring as the horizontal case, applied along y.
			float y = -(fCount * num / 2f) + num / 2f;
			for (int k = 0; k < fCount; k++)
			{
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(m_UIBigWheelMainPanel.starpath + "FiveStar", typeof(GameObject)));
				gameObject.transform.parent = BuyStarFiveStars.transform;
				gameObject.name = "FiveStar_" + k;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = new Vector3(0f, y + num * (float)k, 0f);
			}
		}
	}

	public void OnBuyStarCancelClick()
	{
		HideThisPanel();
	}

	private void OnClose()
	{
		OnBuyStarCancelClick();
	}

	private void HideThisPanel()
	{
		UIManager.instance.HidePanel("UIBigWheelBuyStarPanel", true);
	}

	public void OnBuyStarOKClick() 
	{

		LogSender.SaveIntentPayInfo(PayReason.OnlyFreeOrRMBCanBay, 2033, -1, -1, PayPos.bullwheel,"");
        // Kept in the paycfg field so that OnPayCurrencyResult can retry dealPay with the same
        // config.
        paycfg = PayConfigManager.getPayConfig(payconfigId);
		dealPay(paycfg);
	}

	/// <summary>
	/// Picks the currency in order: coin first, then diamond. A null config, or one priced only in
	/// money, leaves mcurrencyid at 0, which buys item 2033 directly. Returns true only when owned
	/// currency paid for the star at once; every path that starts a purchase flow returns false.
	/// </summary>
	public bool dealPay(PayConfigItem paycfg)
    {
        ItemID mcurrencyid = 0;
        int mcurrencyNum = 0;
        if (paycfg == null)
        {
            mcurrencyid = 0;
        }
        else
        {
            if (paycfg.priceInCoin > 0)
            {
                mcurrencyid = ItemID.COIN;
                mcurrencyNum = paycfg.priceInCoin;
            }
            else if (paycfg.priceInDiamond > 0)
            {
                mcurrencyid = ItemID.DIAMOND;
                mcurrencyNum = paycfg.priceInDiamond;
            }
            else if (paycfg.priceInMoney > 0)
            {
                mcurrencyid = 0;
            }
        }
        if (mcurrencyid == 0)
        {
            // When the manager's mInf asks for its new UI system, that flow is used instead of
            // PaymentManager and the method returns straight away.
            if (UIBigWheelManager.SharedUIBigWheelManager().mInf.IsNeedShowNewUISystem())
            {
                UIBigWheelManager.SharedUIBigWheelManager().mInf.ShowNewUISystem((ItemID)2033, 1, OnPayStarResult);
                return false;
            }
            PaymentManager.instance.StartBuyItem(-1, 2033, 1, OnPayStarResult);
        }
        else
        {
            // Enough currency buys the star at once; otherwise the currency is bought and dealPay runs again.
            if (ItemManager.instance.UseItem(mcurrencyid, mcurrencyNum)) { OnPayStarResult(true, 0, 0); return true; }
            if (UIBigWheelManager.SharedUIBigWheelManager().mInf.IsNeedShowNewUISystem())
            {
                UIBigWheelManager.SharedUIBigWheelManager().mInf.ShowNewUISystem(mcurrencyid, mcurrencyNum, OnPayCurrencyResult);
                return false;
            }
            PaymentManager.instance.StartBuyItem(-1, (int)mcurrencyid, mcurrencyNum, OnPayCurrencyResult);
        }
		return false;
	}

    /// <summary>
    /// A failed result is ignored, so the panel stays open for another try.
    /// </summary>
    private void OnPayStarResult(bool result, int param1, int param2)
    {
        if (result)
        {
            m_UIBigWheelMainPanel.doBuyStarSucess();
			HideThisPanel();
        }
    }

    private void OnPayCurrencyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            dealPay(paycfg);
        }
    }
}
