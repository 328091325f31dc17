/*
 * Drives one flippable reward card with a back face, a content face showing the bound item's
 * sprite and count, and a highlight effect for a granted reward. Awake links the CardAnima half
 * event to OnHalf. OnHalf passes the first half event as false and the second as true to the
 * callback that Show stored, so the owner can swap in the content mid-flip and act once the flip
 * ends. Reset turns the card face down and chooses the back texture. Bind attaches a CardItem,
 * GiveReward adds its item to the inventory, and clicks go to the shared CardUI instance.
 */
using UnityEngine;


public class CardItemUI  : MonoBehaviour {

	public GameObject rlBack;
	public GameObject rlContent;
	public GameObject rlFlag;
	public GameObject rlFlag2;
	public UISprite  spLogo;
	public UILabel labNum;
    public UISprite spBg;
	public GameObject rlEffect;

	public bool isVipItem = false;
    public bool isShowContent = false;

	/// <summary>
	/// Fetched from this GameObject in Awake, which uses it without a check; Show and Hide still
	/// test it for null.
	/// </summary>
	CardAnima anima;

	/// <summary>
	/// Taken from the bound CardItem by Bind, so GiveReward needs a Bind call before it.
	/// </summary>
	Item bindItem;
	public CardItem bindCard;
	public int bindIndex;

    public Animator m_PushTexAnim;
    public UITexture m_PushTex;

    public Texture t_NOVIP;
    public Texture t_VIP;

	void Awake()
	{
		anima = (CardAnima)transform.GetComponent(typeof(CardAnima));
		anima.SetHalfEvent (new CardAnima.OnHalfEvent(OnHalf));
	}

	// 重置
	public void Reset()
	{
		anima.reset();
        // Clearing the stored callback means a half event still pending from the last round
        // reaches no handler.
        onShowResult = null;

		anima.enabled = false;
		
		rlBack.SetActive(true);
        rlContent.SetActive(false);
        isShowContent = false;
		rlFlag2.SetActive(isVipItem);
		
		transform.localEulerAngles = Vector3.zero;
        rlEffect.SetActive(false);
        spBg.spriteName = "seven_day_normal_bg";

        // The VIP back texture appears only when the validate UI is in use and the VIP level is 0.
        // For example, a VIP card at level 0 with that UI gets t_VIP; at level 2, or without that
        // UI, it gets t_NOVIP, the same as normal cards.
        if (isVipItem)
        {
            if (ModelLevelUIController.ModelLevelImpl.IsUseValidateUI())
            {
                rlBack.GetComponent<UITexture>().mainTexture = t_VIP;
                if (VIPManager.getVipLevel() > 0)
                {
                    rlBack.GetComponent<UITexture>().mainTexture = t_NOVIP;
                }
            }
            else
            {
                rlBack.GetComponent<UITexture>().mainTexture = t_NOVIP;
            }
        }
        else
        {
            rlBack.GetComponent<UITexture>().mainTexture = t_NOVIP;
        }
	}

	// 发放奖励
	public void GiveReward(bool showTip)
	{
		// The tip is optional because CollectionAll grants several cards quietly and then shows
		// one combined tip.
		ItemManager.instance.AddItem(bindItem.itemId, bindItem.Count);
		if (showTip) {
			UIManager.instance.showAlertTip("获得" + bindItem.name + " x " + bindItem.Count);
		}

		rlEffect.SetActive(true);
        spBg.spriteName = "seven_day_select_bg";
	}
	// 绑定奖励，updateView 时刷新牌面
	public void Bind(CardItem card, bool updateView)
	{
		bindCard = card;
		bindItem = card.item;
		// CardUI passes true so the sprite and count label already match the new item when the
		// flip reveals the content face.
		if (updateView)
		{
			spLogo.spriteName = bindItem.spriteName;
			labNum.text = "x" + bindItem.Count;
		}
	}
	// 显示牌面
    public void ShowContent(bool isGet)
	{
		rlBack.SetActive(false);
		rlContent.SetActive(true);
		
		rlFlag2.SetActive(isVipItem);
        isShowContent = true;

		if (isGet) 
		{
			rlEffect.SetActive(true);
            spBg.spriteName = "seven_day_select_bg";
		} 
		else 
		{
			rlEffect.SetActive(false);
            spBg.spriteName = "seven_day_normal_bg";
		}
	}

	// 显示
    CallBack_Void_B onShowResult;
	public void Show(CallBack_Void_B callback, float delay = 0.0f)
	{
        onShowResult = callback;
		if (anima != null) 
		{
			anima.timeToShow = delay;
			anima.reset();
			anima.startIntro();
		}
	}
	// 隐藏
	public void Hide()
	{
		if (anima != null) 
		{
			anima.startOutro();
		}
	}

	public void OnHalf(int times)
	{
        // The first half event reports false, which CardUI uses to swap in the content face. The
        // second reports true, which CardUI treats as the finished reveal. Any other count is
        // ignored.
        if (times == 1)
        {
            if (onShowResult != null)
            {
                onShowResult(false);
            }
        }
        else if (times == 2)
        {
            if (onShowResult != null)
            {
                onShowResult(true);
            }
        }
	}

	public void OnClickCard()
	{
		// A revealed card ignores clicks. A VIP card opens the VIP page instead of drawing when
		// the player lacks VIP.
		if (isShowContent) {
			return;
		}
		if (isVipItem)
        {
            if (!VIPManager.HasVip())
            {
                VIPUI.Show(-1, PageIDs.Card);
                return;
			}
		}
		CardUI.instance.OnClickItem(this);
	}

	/// <summary>
	/// On a confirmed prompt, starts a purchase one VIP level above the current one, through the
	/// new UI when it is required or PaymentManager otherwise; on success OnBuyVipResult repeats
	/// the click.
	/// </summary>
	void NoticeResult(bool result)
	{
		if(result)
		{
            LogSender.SaveIntentPayInfo(PayReason.VIPCARD, PaymentManager.vip, 1, -1, PayPos.Card, "");
            if(VIPManager.mInf.IsNeedShowNewUISystem())
            {
                VIPManager.mInf.ShowNewUISystem((ItemID)VIPManager.vip, VIPManager.getVipLevel() + 1, OnBuyVipResult);
            }
            else
			    PaymentManager.instance.StartBuyItem(500, PaymentManager.vip, VIPManager.getVipLevel() + 1, OnBuyVipResult);
		}
	}

	void OnBuyVipResult(bool result, int parma1, int param2)
	{
		if(result)
		{
			OnClickCard();
		}
		else
		{

		}
	}
    private string GetPushTexturePath(int _itemId)
    {
        // Maps pet item ids from 31 and rider ids from 930 to texture paths numbered from 1. For
        // example, 33 gives petegg/pet_3 and 932 gives petegg/rider_3; ids outside both ranges log
        // an error and return an empty path.
        if (_itemId >= 31 && _itemId <= 31 + PetManager.SharedPetManager().PetCount - 1)
        {
            return "petegg/pet_" + (_itemId - 31 + 1);
        }
        else if (_itemId >= 930 && _itemId <= 930 + ModelLevelUIController.ModelLevelImpl.GetRiderCount() - 1)
        {
            return "petegg/rider_" + (_itemId - 930 + 1);
        }
        else
        {
            Debug.LogError("Wrong!!");
            return "";
        }
    }
}
