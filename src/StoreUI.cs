/*
 * Runs the shop panel. It loads store items from a config, lays them out as pages of w×h tiles
 * inside a draggable panel, and moves between pages by retargeting a SpringPanel. Awake chooses
 * the config name, stores the singleton and loads. The config loader can later call
 * OnConfigUpdateResult, which rebuilds the tiles. Show reaches the panel only through the static
 * instance, so Awake must have run before its second call. A separate coroutine credits coins to
 * the player in small steps along an animation curve, and the panel cannot close until it
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreUI : MonoBehaviour
{

	#region property
	/// <summary>
	/// Filtered store entries shown as tiles. Every non-empty config load refills it, and
	/// BackStoreItemModel returns this same list.
	/// </summary>
	private List<StoreItemModel> items=new List<StoreItemModel>();
	/// <summary>
	/// Base config name. Awake may replace it with a variant name, and OnConfigUpdateResult
	/// compares against the final value.
	/// </summary>
	private string SHOP_CFG_NAME = "shopCfg";
	public Transform DragPanel;
	/// <summary>
	/// Index of the page the panel scrolls to. Each page is w tiles wide, so page n sits at x =
	/// -width*w*n.
	/// </summary>
	public int curColumnId;
	private int preColumnId;
	/// <summary>
	/// Page count: the item count divided by w*h, rounded up. Set in LoadConfig.
	/// </summary>
	private int ColumnNum;
	public int width = 310;
	public int height = 315;
	/// <summary>
	/// Tiles per page are w columns by h rows, so the defaults give 6 items per page.
	/// </summary>
	public int w = 2;
	public int h = 3;
	private List<GameObject> storeItemList;
	public Transform parentTransform;
	public Transform upPos;
    public GameObject preButton;
    public GameObject nextButton;
    private float iconwidth = 650;
	private const string Name = "StorePanel";
    public static StoreUI instance;

    private CallBack_Void mOnClose;
    private float upTime = 0;
    /// <summary>
    /// Total coins one run of the coin animation credits.
    /// </summary>
    private int target = 50000;
    private int cur = 0;
    /// <summary>
    /// Page nearest the panel's drag position. DragIcon computes it and AdjustIconsAfterDrag
    /// applies it.
    /// </summary>
    private int preBoxId;
    private int curBoxId;

    /// <summary>
    /// Parallel arrays: entry i pairs an item type with an amount, so index 4 is 10000 coins.
    /// </summary>
    private ItemID[] ids = {ItemID.diamond,ItemID.diamond,ItemID.diamond,ItemID.diamond,ItemID.coin,ItemID.coin,ItemID.coin};
    private int[] nums = { 20, 70, 180, 600, 10000, 30000, 60000 };


    /// <summary>
    /// Opens the panel at depth 5000, then hands the close callback to the instance. The instance
    /// is set in Awake.
    /// </summary>
    public static void Show(CallBack_Void onCloseCallback = null) {
        UIManager.instance.ShowPanel(Name, 5000);
        instance.ShowPage(onCloseCallback);
    }
    private void ShowPage(CallBack_Void onCloseCallback)
    {
        DebugLog.SendPageLog(PageIDs.Store);
        mOnClose = onCloseCallback;
    }
	
	/// <summary>
	/// Runs only on an existing, active instance, because StartCoroutine fails on an inactive
	/// object.
	/// </summary>
	public static void StartCoinAnim() {
		if(instance!=null && instance.gameObject.activeSelf) {
			instance.ShowCoinAnim();	
		}	
	}
	
	#endregion
	
	#region Unity methods
	private void Awake () {
		
		string scriptDefineSymbol = SDKManager.instance.scriptDefineSymbol;
		
		// If a config named shopCfg-v plus the SDK define symbol exists, it replaces the base
		// name. For a symbol X that is shopCfg-vX.
		string newCfgName = SHOP_CFG_NAME+"-v"+scriptDefineSymbol;
		if(FileUtil.HasCfg(newCfgName))
		{
			SHOP_CFG_NAME = newCfgName;
		}
		instance = this;
		
		LoadConfig ();
		
	}
	
	private void LoadConfig() {
		List<StoreItemModel> models=new List<StoreItemModel>();
		
		// models is filled through ref. OnConfigUpdateResult is passed along, and it reloads when
		// called with this config's name.
		FileUtil.loadConfig(SHOP_CFG_NAME,ref models, OnConfigUpdateResult);
		
		// A null or empty result leaves the earlier items, pages and tiles as they were.
		if(models!=null&&models.Count>0)
		{
			items.Clear();
			for(int i=0;i<models.Count;i++)
			{
                // Users who are not CM users never get the entry with this exact desc. CM users
                // get every entry.
                if (!(PaymentManager.instance.paymentSdk.IsCMUser()))
                {
                    if (models[i].desc != "熊二的小金库")
                    {
                        items.Add(models[i]);
                    }

                }
                else
                {
                    items.Add(models[i]);
                }
			}
			
			// Pages round up: 7 items with w*h = 6 give 7/6+1 = 2 pages, while 6 items give
			// exactly 1.
			if(items.Count%(w*h)>0)
			{
				ColumnNum=items.Count/(w*h)+1;
			}
			else
			{
				ColumnNum=items.Count/(w*h);
			}
			
			// The page buttons are shown only when there is more than one page.
			if(ColumnNum>1)
			{
				preButton.SetActive(true);
				nextButton.SetActive(true);	
			}else {
                preButton.SetActive(false);
                nextButton.SetActive(false);
            }
			OnInitStoreUI();
		}
		
	}


    /**
    * cfgName 配置文件名
    */
    public void OnConfigUpdateResult(string cfgName)
    {

        // Reloads only for this panel's own config name; updates to other configs are ignored.
        if (cfgName == SHOP_CFG_NAME)
        {
            LoadConfig();
        }
    }

    public List<StoreItemModel> BackStoreItemModel()
    {
        return items;
    }
	
	// Update is called once per frame
	void Update () {
		// Each frame the clip offset mirrors the panel's x, so the clipped window stays in place
		// while the content slides under it.
		DragPanel.GetComponent<UIPanel>().clipOffset=new Vector2(-DragPanel.localPosition.x,0);
	}
	
	#endregion
	
	public void NextBtnClick()
	{
		// Moves forward one page unless already on the last. Either way UpdateGoods runs, so on
		// the last page the panel springs back to that page.
		if(curColumnId<ColumnNum-1)
		{
			preColumnId=curColumnId;
			curColumnId++;
			UpdateGoods();
		}else{
            UpdateGoods();
        }
	}
	
	public void PreBtnClick()
	{
		if(curColumnId>0)
		{
			preColumnId=curColumnId;
			curColumnId--;
			UpdateGoods();	
		}else{
            UpdateGoods();
        }

    }
	
	/// <summary>
	/// Cancels pending SpringPanel invokes, sets the target to the current page's x and enables the
	/// spring. With width 310 and w 2, page 2 gives -1240.
	/// </summary>
	private void UpdateGoods()
	{
		DragPanel.GetComponent<SpringPanel>().CancelInvoke();
		DragPanel.GetComponent<SpringPanel>().target=new Vector3(-width*w*curColumnId,0,0);
		DragPanel.GetComponent<SpringPanel>().enabled=true;
	}
	
	/// <summary>
	/// Destroys the old tiles, then creates one StoreItem prefab per item under parentTransform and
	/// binds each to its model.
	/// </summary>
	private void OnInitStoreUI () {
		DestroyRankItem();
		StoreItemModel model = null;
		GameObject item=Resources.Load("UI/StoreItem",typeof(GameObject)) as GameObject;
		storeItemList=new List<GameObject>();
		
		int count = items.Count;
		for(int i = 0 ; i < count ; i++){
			model = items[i];

            // largeCharge entries are skipped unless the payment manager reports that charge.
            // Positions come from the index i, so a skipped entry leaves an empty slot.
            if (model.type == "largeCharge" && !PaymentManager.instance.HasLargeCharge("largeCharge"))
            {
                continue;
            }

			GameObject temp=(GameObject)GameObject.Instantiate(item);
			storeItemList.Add(temp);
			temp.name="good"+(i+1);
		    temp.SetActive(true);
		    temp.transform.parent=parentTransform.transform;
            // x is the page offset plus the column offset, with page = i/(w*h) and column = i%w.
            // With w=2, h=3 and width=310, i=7 is page 1, column 1, so x = upPos.x + 620 + 310.
            float posX = upPos.localPosition.x + (i / (w * h) * w * width + i % w * width);
            // Row is (i%(w*h))/2, which divides by the literal 2, not w. i=4 gives row 2, so y =
            // upPos.y - 630 with height 315.
            float posY = upPos.localPosition.y - (i % (w * h) / 2) * height;
		    temp.transform.localPosition = new Vector3(posX,posY,0);
			temp.transform.localScale=Vector3.one;
			ShopItemUI box=temp.GetComponent<ShopItemUI>();
			box.BindItem(model);
		}
	}

    /// <summary>
    /// Destroys every tile from the last build and clears the list. A second call does nothing,
    /// because the list is null by then.
    /// </summary>
    public void DestroyRankItem()
    {
		if (storeItemList!=null) {
			int count=storeItemList.Count;
			for (int i=0;i<count;i++) {
				Object.Destroy(storeItemList[i]);
			}
			storeItemList=null;
			
			
		}
    }
    /// <summary>
    /// Maps drag position to the nearest page. Any positive x is page 0. Otherwise the page is
    /// |floor((x + half a page width)/page width)|. With a page width of 620, x=-400 gives
    /// floor(-90/620) = -1, which is page 1. The result is capped at the last page.
    /// </summary>
    private void DragIcon()
    {
        int boxId;
        float pos = DragPanel.localPosition.x;
        if (pos > 0)
        {
            boxId = 0;
        }
        else
        {
            boxId = Mathf.Abs(Mathf.FloorToInt((pos+width*w*0.5f) / (width*w)));
        }

        boxId = boxId > (ColumnNum-1) ? (ColumnNum-1) : boxId;
        if (boxId != curBoxId)
        {
            preBoxId = curBoxId;
            curBoxId = boxId;
        }
    }

    /// <summary>
    /// Makes DragIcon's page current and springs the panel to it, the same way UpdateGoods does.
    /// DragIcon must run first for curBoxId to reflect the drag.
    /// </summary>
    private void AdjustIconsAfterDrag()
    {
        if (curColumnId!=curBoxId)
        {
            preColumnId = curColumnId;
            curColumnId = curBoxId;
        }
        DragPanel.GetComponent<SpringPanel>().CancelInvoke();
        DragPanel.GetComponent<SpringPanel>().target = new Vector3(-width*w * curColumnId, 0, 0);
        DragPanel.GetComponent<SpringPanel>().enabled = true;
    }
    public UISprite coinObj;
    public UnityEngine.AnimationCurve aniCurve;

    /**
     * 显示动画
     */
    public void ShowCoinAnim()
    {
        StartCoroutine("showDoubleCoin");
    }

    public GameObject doubleCoinObj;
    public GameObject goldIcon;
    private float p = 0;
    private int pre=0;
    private int add=0;
    private int total = 0;
    private bool canClose=true;

    /// <summary>
    /// Steps curve time by 0.005 until it reaches 1, waiting 0.01 s per step. Each step credits
    /// floor(target*p) minus the previous step's amount, so one run credits in total the final
    /// floor(target*p), at most target. canClose stays false until the loop ends.
    /// </summary>
    private IEnumerator showDoubleCoin()
    {
        canClose = false;
        doubleCoinObj.SetActive(true);
        coinObj.gameObject.SetActive(true);
        // The gold icon's world position, converted into the coin sprite parent's space, so the
        // looping tween moves the coin toward the icon.
        Vector3 to = coinObj.parent.transform.InverseTransformPoint(goldIcon.transform.position);
        TweenPosition.Begin(coinObj.gameObject, 0.1f, to).style = UITweener.Style.Loop;
        upTime = 0;
        pre = 0;
        while (upTime < 1.0f)
        {
            upTime += 0.005f;
            p = Mathf.Clamp01(aniCurve.Evaluate(upTime));
            cur = Mathf.FloorToInt(target * p);
            add = cur - pre;
            pre = cur;
            total += add;
            ItemManager.instance.AddItem(ItemID.coin, add);
            yield return new WaitForSeconds(0.01f);
        }

        Debug.Log(total);
        canClose = true;
        cur = 0;
        doubleCoinObj.SetActive(false);
        coinObj.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Close requests are ignored while the coin animation runs.
	/// </summary>
	public void OnClose() {
        if(canClose)onClose();
    }
	
	/// <summary>
	/// Calls the close callback, if set, before hiding the panel.
	/// </summary>
	public void onClose() {
        if (mOnClose != null)
        {
            mOnClose();
        }
        UIManager.instance.HidePanel(Name, true);
	}
	
	public void BuyGood(GameObject good) {
	}
}
