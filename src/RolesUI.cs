/*
 * Role selection panel kept as a singleton. It shows one role at a time, lets the player cycle
 * through roles with buttons, the A/D keys or horizontal swipes, and routes on to upgrading,
 * buying, rides, pets or starting a game. Role item IDs start at 100, so a role's index in the
 * scene, the node strip and the model list is its ID minus 100. Every change of selection goes
 * through SetChoiceRole, which loads the role item and redraws the model, buttons, hearts, labels,
 * node strip and pay area through UpdateRoleModel. Item events refresh the view when they touch
 * the shown role, the balances or fragments.
 */
using UnityEngine;

public class RolesUI : MonoBehaviour
{
    public const string    Name = "RolesPanel";
    /// <summary>
    /// Set in Awake. Show and OnEnable go through it, so they depend on Awake having already run.
    /// </summary>
    public static RolesUI instance;

    /// <summary>
    /// Read once in Awake; valid role IDs run from 100 to 100 + RolesNum - 1.
    /// </summary>
    int            RolesNum;
    public GameObject[] roles;

    public StartSceneCtrl sceneCtrl = null;
	
    public UILabel propLabel = null;
    public UILabel jinbiLabel = null;

    public RolesUIPayArea mRolesUIPayArea = null;

    public RolesButtonArea mButtonArea = null;

    public RolesBottomArea mBottomArea = null;

    public RolesTopArea mTopArea = null;
    public int curRoleId;
    private Item mRole = null;

    private RoleAttr roleAttr = null;

    /// <summary>
    /// Swipe state. mouse is the touch start point, where zero means not yet recorded. mouseUp is
    /// the axis for the angle test, angleValue is the largest allowed vertical part of the unit
    /// swipe direction, and length is the horizontal distance in pixels that changes the page.
    /// </summary>
    private Vector2 mouse = Vector2.zero;
    private Vector2 mouseUp = Vector2.up;
    private float   angleValue = 0.6f;
    private float   length = 20f;
    /// <summary>
    /// _active blocks further swipes until all fingers lift; startTouch records that the current
    /// touch began while this panel was on top.
    /// </summary>
    private bool    _active = true;
    private bool    startTouch = false;

    /// <summary>
    /// Makes UpdateRoleInfoSliderBoard run its hide step once after each enable.
    /// </summary>
    private bool isInit = true;

    private TweenPosition tp = null;

    public static void Show (int roleId, int depth = 0)
    {

        UIManager.instance.ShowPanel (Name, depth);
        // A negative roleId falls back to the role currently selected in LTUIInterface.
        if (roleId < 0)
        {
            instance.curRoleId = LTUIInterface.instance.GetSelectedRoleId ();
          
        }
        else
        {
            instance.curRoleId = roleId;

        }
        instance.ShowPage ();
    }

    void OnEnable ()
    {
        isInit = true;
        instance.ShowPage ();
        
    }

    public static void Hide (bool destroy = false)
    {

        UIManager.instance.HidePanel (Name, destroy);


    }

    public void RefreshPage (System.Collections.Generic.Dictionary<string, string> param)
    {
        // A missing key keeps 100. A value that fails to parse leaves roleId at 0, which ShowPage
        // turns into 100.
        int roleId = 100;

        if (param.ContainsKey ("roleId"))
        {
           int.TryParse(param ["roleId"], out roleId);
        }
		
        curRoleId = roleId;
        this.ShowPage ();
    }

    private void ShowPage ()
    {


        // IDs below 100 are treated as indexes; for example, 2 becomes 102.
        if (curRoleId < 100)
        {
            curRoleId = curRoleId + 100;
        }

        if (this.sceneCtrl == null)
        {
            this.sceneCtrl = GameObject.Find ("Start").GetComponent<StartSceneCtrl> ();
        }

        this.SetChoiceRole ((curRoleId));
        this.Flush ();
        this.RefreshCurrency ();
        // Role 100 is unlocked whenever it isn't owned, so the first role becomes owned once this
        // page is shown.
        if(ItemManager.instance.GetItem((ItemID)100).Count <= 0)
        {
			LTUIInterface.instance.UnlockRole(100, false);
		}
    }

    void Awake ()
    {
        instance = this;

        RolesNum = LTUIInterface.instance.GetRolesNum();
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnRoleUnlockEvent);
	


    }

    void OnDestroy ()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnRoleUnlockEvent);
	}
	
    void Update ()
    {
        // Input is handled only while this panel is the top panel.
        if (UIManager.instance.GetTopPanel () != gameObject)
            return;

		if(Input.GetKeyDown(KeyCode.A))
		{
			PreBtnClick();
		}
		else if(Input.GetKeyDown(KeyCode.D))
		{
			NextBtnClick();
		}

		// Lifting all fingers resets the swipe. A single touch must start with a Began phase; the
		// first frame records the start point, and later frames compare against it.
		int touchCount = Input.touchCount;
		if (touchCount == 0)
		{
		    mouse = Vector2.zero;
		    _active = true;
		    startTouch = false;
		}
		else if (touchCount == 1 && _active)
		{
		    Touch touch = Input.GetTouch(0);
		    if (!startTouch)
		    {
		        if (touch.phase == TouchPhase.Began)
		            startTouch = true;
		        else
		        {
		            startTouch = false;
		            return;
		        }
		    }
		
		    if (mouse != Vector2.zero)
		    {
		        Vector2 pos = touch.position;
		        // Dotting with the up vector gives the vertical part of the unit direction, so
		        // values within ±0.6 mean a mostly horizontal drag. Example: start (100,50), now
		        // (70,60) gives a direction y of about 0.32 and a 30 px move left (at least 20),
		        // so NextBtnClick runs.
		        float   angle = Vector2.Dot(mouseUp, (pos - mouse).normalized);
		
		        if (angle > -angleValue && angle < angleValue)
		        {
		            // A leftward drag shows the next role and a rightward drag the previous one.
		            // Either way _active is cleared, so one swipe changes only one role.
		            if (mouse.x - pos.x >= length)
		            {
		
		                NextBtnClick();
		                _active = false;
		                return;
		
		            }
		            if (pos.x - mouse.x >= length)
		            {
		
		                PreBtnClick();
		                _active = false;
		
		            }
		            else
		            {
		                // A drag that is still too short keeps waiting, with the same start point.
		                return;
		            }
		
		        }
		        else
		        {
		            return;
		        }
		    }
		    else
		    {
		        mouse = touch.position;
		    }
		}
    }

    private void ShowBuyOrUpgradeButton ()
    {
        // Buy shows for unowned roles and Upgrade for owned ones. The count of levels left to 5
        // shows only for owned roles below level 5.
        bool isUnlock = (mRole.Count > 0);
        mButtonArea.buttonBuy.gameObject.SetActive (!isUnlock);
        mButtonArea.buttonUpgrade.gameObject.SetActive (isUnlock);
        int Level = mRole.Level;
        if (Level < 5)
        {
            mButtonArea.labNums.text = (5 - Level).ToString ();
            mButtonArea.rlNums.SetActive (true);
        }
        else
        {
            mButtonArea.rlNums.SetActive (false);
        }
        mButtonArea.labNums.gameObject.SetActive (isUnlock && (Level < 5));
    }

    private void Flush ()
    {
    }

    public void PlayRoleMusic ()
    {

    }
    //下一个
    public void NextBtnClick ()
    {
        // Wraps past the last ID back to 100; with 5 roles, 104 goes to 100.
        if (curRoleId < RolesNum - 1 + 100)
        {
            SetChoiceRole (curRoleId + 1);
        }
        else
        {
            SetChoiceRole (100);
        }
    }

    //上一个
    public void PreBtnClick ()
    {
		// Wraps from 100 to the last ID, which is 104 with 5 roles.
		if (curRoleId > 100)
        {
            SetChoiceRole (curRoleId - 1);

        }
        else
        {
            SetChoiceRole (RolesNum - 1 + 100);

        }
    }

    private void SetChoiceRole (int roleId)
    {
        // Single entry point for changing the shown role. Every redraw step reads mRole, so it
        // must be loaded before UpdateRoleModel runs.
        this.curRoleId = roleId;

        this.mRole = ItemManager.instance.GetItem (roleId);

        this.roleAttr = RoleManager.instance.getRoleAttr (roleId);

        this.PlayRoleMusic ();

        UpdateRoleModel ();
    }

    private void RefreshCurrency ()
    {
        mTopArea.labCoin.text = ItemManager.instance.GetItem (ItemID.Coin).Count.ToString ();
        mTopArea.labDiamond.text = ItemManager.instance.GetItem (ItemID.Diamond).Count.ToString ();
    }

    private void UpdatePayInfo ()
    {
        // Shown only for unowned roles. A positive fragment ID shows owned/needed fragments, e.g.
        // 3/10. The price prefers coin, then diamond, then real money. With none of these, the
        // currency row is hidden for fragment-only roles, or otherwise marked as a free purchase.
        if (mRole.Count <= 0)
        {
            RoleAttr attr = RoleManager.instance.getRoleAttr (mRole.itemId);
            mRolesUIPayArea.rlContent.SetActive (true);
            PayConfigItem payConfigItem = PayConfigManager.getPayConfig (attr.unlockPayConfigId);
            if (payConfigItem != null)
            {
                mRolesUIPayArea.rlCurrency.SetActive (true);
                mRolesUIPayArea.labFragment.gameObject.SetActive (true);
                if (payConfigItem.buyInFragmentId > 0)
                {
                    mRolesUIPayArea.rlFragment.SetActive (true);
                    Item fragment = ItemManager.instance.GetItem (payConfigItem.buyInFragmentId);
                    mRolesUIPayArea.spFragment.spriteName = fragment.spriteName;
                    mRolesUIPayArea.labPriceInFragment.text = fragment.Count.ToString () + "/" + payConfigItem.priceInFragment;
                }
                else
                {
                    mRolesUIPayArea.rlFragment.SetActive (false);
                }
                if (payConfigItem.priceInCoin > 0)
                {
                    mRolesUIPayArea.spCurrency.gameObject.SetActive (true);
                    mRolesUIPayArea.spCurrency.spriteName = "js_jinbi";
                    mRolesUIPayArea.labPrice.text = payConfigItem.priceInCoin.ToString ();
                }
                else if (payConfigItem.priceInDiamond > 0)
                {
                    mRolesUIPayArea.spCurrency.gameObject.SetActive (true);
                    mRolesUIPayArea.spCurrency.spriteName = "xr_zuanshi";
                    mRolesUIPayArea.labPrice.text = payConfigItem.priceInDiamond.ToString ();
                }
                else if (payConfigItem.priceInMoney > 0f)
                {
                    mRolesUIPayArea.spCurrency.gameObject.SetActive (false);
                    mRolesUIPayArea.labPrice.text = payConfigItem.priceInMoney + " 元";
                }
                else
                {
                    if (payConfigItem.buyInFragmentId > 0)
                    {
                        mRolesUIPayArea.labFragment.gameObject.SetActive (false);
                        mRolesUIPayArea.rlCurrency.SetActive (false);
                    }
                    else
                    {
                        mRolesUIPayArea.spCurrency.gameObject.SetActive (false);
                        mRolesUIPayArea.labPrice.text = "免费购买";
                    }
                }
            }
            else
            {
                Debug.Log ("获取等级价格配置出错");
            }
        }
        else
        {
            mRolesUIPayArea.rlContent.SetActive (false);
        }
    }

    #region update UI

    private void UpdataLabels ()
    {
        int level = mRole.Level;
        this.jinbiLabel.gameObject.SetActive (true);
        this.propLabel.gameObject.SetActive (true);

        mBottomArea.labSkill.text = "????";
        mBottomArea.labLevel.text = "LV." + mRole.Level;
        // The description shows unless the role is owned and above level 1.
        if (mRole.Count > 0 && mRole.Level > 1)
        {
            mBottomArea.labDesc.gameObject.SetActive (false);
        }
        else
        {
            mBottomArea.labDesc.gameObject.SetActive (true);
            mBottomArea.labDesc.text = mRole.description;
        }
    }

    private void UpdateRoleModel ()
    {
        if (sceneCtrl != null)
        {
            // Scene models are indexed from 0, so the ID offset of 100 is removed.
            sceneCtrl.UpdateBoatAndRoles ((curRoleId - 100), (-1));
        }

        ShowBuyOrUpgradeButton ();
        UpdateRoleInfoSliderBoard ();
        UpdateHearts ();
        UpdataLabels ();
        UpdateNodes ();
        UpdatePayInfo ();
    }

    public void UpdateRoleInfoSliderBoard ()
    {
        // Destroys any leftover position tween. The hide callback runs only on the first refresh
        // after enabling.
        if (tp != null) Destroy(tp);
        if (isInit)
            onHideInfoboardAniOver ();
        isInit = false;
    }

    public void onHideInfoboardAniOver ()
    {
        if (tp != null) Destroy(tp);
    }

    public void onShowInfoBoardAniOver ()
    {
        if (tp != null) Destroy(tp);
    }

    private void UpdateHearts ()
    {
        int level = mRole.Level;
        for (int i = 0; i < mTopArea.lifes.Length; i++)
        {
            // One full heart per level; for example, level 3 with five hearts gives three full and
            // two empty.
            mTopArea.lifes[i].spriteName = (i < level) ? "xr_manxin" : "xr_kongxin";
            mTopArea.lifes[i].MakePixelPerfect ();
        }
    }

    private void UpdateNodes ()
    {
        int count = 0;
        // The strip is built once, when nodes is empty. Each role gets one node holding that
        // role's model named Player_i, and the else branch finds the model by that name to replay
        // a random idle animation.
        if (this.mBottomArea.nodes.Length == 0)
        {
            count = RoleManager.instance.getRoleCount ();
            this.mBottomArea.nodes = new GameObject[count];
            GameObject node = null;
            GameObject player = null;
            for (int i = 0; i < count; ++i)
            {
                node = Instantiate (mBottomArea.nodeItemPrefab) as GameObject;
                node.name = "NodeItem_" + i;
                node.transform.parent = this.mBottomArea.nodeParent;
                player = RoleManager.instance.getRoleModel (i, (-1), false).prefab;
                player.name = "Player_" + i;
                player.transform.parent = node.transform;
                player.transform.localEulerAngles = new Vector3 (1, 180, 0);
                player.SendMessage ("hideWaterParticle");
                // The integer overload excludes the upper bound, so the idle animation is 1 or 2.
                player.SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3));
                NGUITools.SetChildLayer (node.transform, LayerMask.NameToLayer ("UI1"));
                this.mBottomArea.nodes [i] = node;
            }
        }
        else
        {
            count = mBottomArea.nodes.Length;
            for (int i = 0; i < count; i++)
            {
				mBottomArea.nodes[i].transform.FindChild("Player_" + i).SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3));
            }
        }
        // Slides the strip so the selected node sits at the origin; for example, index 2 with
        // cellWidth 100 moves it to x = -200.
        TweenPosition position = TweenPosition.Begin (mBottomArea.nodeParent.gameObject, 0.2f, new Vector3 (-(float)(mRole.itemId - 100) * (float)mBottomArea.nodeParent.GetComponent<UIGrid> ().cellWidth,
                                          48.58f, 0f));
        position.Play (true);
        
        TweenScale scale = null;
        // The selected node scales to nodeFocusSize and all others to nodeNormalSize.
        for (int i=0;i<mBottomArea.nodes.Length;i++) {
            if(i==mRole.itemId-100)
                scale = TweenScale.Begin(mBottomArea.nodes[i],0.2f,Vector3.one*(float)mBottomArea.nodeFocusSize);
            else
                scale = TweenScale.Begin(mBottomArea.nodes[i],0.2f,Vector3.one*(float)mBottomArea.nodeNormalSize);

            scale.Play(true);
        }
    }

    #endregion

    private void OnBuy ()
    {
        startTouch = false;
    }

    private void OnUpgrade ()
    {
		MusicManager.instance.PlayerSound(MusicType.Upgrade);
        
        // Hides this panel before opening the upgrade screen for the shown role.
        UIManager.instance.HidePanel (Name, false);
        UpgradeUI.Show (mRole.itemId, EnterUpgradeUIReason.Normal);

    }

    private void OnClose ()
    {
        GoMenu ();
    }

    private void GoMenu ()
    {
        this.saveRoleUIData ();
        LTUIInterface.instance.SelectRole (mRole.itemId);
        MusicManager.instance.PauseBGM ();
        MusicManager.instance.PlayMenuBGM ();
        UIManager.instance.HidePanel (Name, false);
        sceneCtrl.SendMessage ("cameraBackFromRole");
    }

    private void StartGame ()
    {
        // Owned roles save their selection and branch on Scene_Select_Tag. A tag of 1 hides this
        // panel (and the pet atlas if present) and loads the game scene; 2 opens the level list.
        // An unowned role opens the lock view instead, and BearGameRunPanel is shown in every
        // case.
        if (mRole.Count > 0)
        {
			MusicManager.instance.PauseBGM();
            saveRoleUIData ();
            
            if(GameDataManager.getVali(G_DataType.Scene_Select_Tag) == 1)
            {
                UIManager.instance.HidePanel (Name, true);
				if( UIManager.instance.GetPanel(PetAtlasUI.Name) != null  )
				{
					UIManager.instance.HidePanel (PetAtlasUI.Name, true);
				}
	            LTUIInterface.instance.GotoGameScene();
            }
            else if(GameDataManager.getVali(G_DataType.Scene_Select_Tag) == 2)
            {
                UIManager.instance.HidePanel (Name, true);
                UIManager.instance.ShowPanel("ModelLevelListPanel");
            }

        }
        else
        {
            LockRoleViewUI.Show (mRole.itemId, null, 2000);
        }
		UIManager.instance.ShowPanel("BearGameRunPanel");
    }
   
    /// <summary>
    /// Copies the chosen role, its level and the on-boat pet into GameDataManager for the next run,
    /// and selects the role.
    /// </summary>
    private void saveRoleUIData ()
    {
        LTUIInterface.instance.IsTestPet = false;
        LTUIInterface.instance.DisCheck = 1;
		LTUIInterface.instance.IsPre1000 = true;

		int petID = PetManager.SharedPetManager().m_OnBoatPetId;
		
		Debug.Log("onBoatPet"+petID);
        // Pet IDs above 100 index the model list with the offset removed. A pet whose model isn't
        // loaded is cleared before Choice_Pet is written, so the run starts without it.
        if (petID != -1 && PetModelManager.SharedPetModelManager().m_PetModels[petID>100?petID-100:petID] == null)
        {
			PetManager.SharedPetManager().m_OnBoatPetId =-1;
            UIManager.instance.showAlertTip("宠物未下载，请重新召唤");
        }
        GameDataManager.setVal(G_DataType.Choice_Role, mRole.itemId);
        GameDataManager.setVal(G_DataType.Choice_Pet, PetManager.SharedPetManager().m_OnBoatPetId);
        GameDataManager.setVal(G_DataType.Choice_Role_Lv, mRole.Level);
        // The unlocked max level is stored as the current level.
        GameDataManager.setVal(G_DataType.Choice_Role_UnlockedMaxLevel, mRole.Level);
        Debug.Log("setpetid  " + (GameDataManager.getVali(G_DataType.Choice_Pet)));
        
        LTUIInterface.instance.SelectRole(mRole.itemId);
        LTUIInterface.instance.IsTestPet = false;
    }

    public void BuyGoodsInStore ()
    {
        StoreUI.Show (null);
    }

    #region call ride

    /// <summary>
    /// Moves the camera through the Start object, keeps the current role selected and swaps this
    /// panel for the ride panel; BackFromeRide reverses these steps.
    /// </summary>
    public void OnRide ()
    {
        GameObject.Find ("Start").SendMessage ("LookRide");
        LTUIInterface.instance.SelectRole (curRoleId);
        UIManager.instance.HidePanel (Name, false);
        UIManager.instance.ShowPanel ("RideChoosePanel");
    }

    public void BackFromeRide ()
    {
        GameObject.Find ("Start").SendMessage ("LookXiaoxinFromRide");
        UIManager.instance.HidePanel ("RideChoosePanel", false);
        UIManager.instance.ShowPanel (Name);
    }

    #endregion

    #region call pet

    public void LookOnPet ()
    {
        GameObject.Find ("Start").SendMessage ("LookOnPet");
        LTUIInterface.instance.SelectRole (curRoleId);
        UIManager.instance.HidePanel (Name, false);
        UIManager.instance.ShowPanel ("PetChoosePanel");
    }

    /// <summary>
    /// Only moves the camera back; panels are left as they are.
    /// </summary>
    public void BackFromPet ()
    {
        Debug.Log("BackFromPet");
        GameObject.Find ("Start").SendMessage ("LookXiaoxinFromPet");
    }

    #endregion


    public void OnRoleUpgradeEvent (object sender, GameEvent evt)
    {
        ItemUpgradeEvent itemUpgradeEvent = (ItemUpgradeEvent)evt;
        int itemId = (int)itemUpgradeEvent.itemId;
        // Redraws only when the upgraded item is the shown role.
        if (itemId == mRole.itemId)
        {
            this.UpdateRoleModel ();
        }
    }

    public void OnRoleUnlockEvent (object sender, GameEvent evt)
    {
		ItemCountChangeEvent itemCountChangeEvent = (ItemCountChangeEvent)evt;
		ItemID itemId = itemCountChangeEvent.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
		// A count change on the shown role means it was bought or unlocked, so the view redraws
		// and the lock alert closes. Coin or diamond changes refresh the balances, and fragment
		// changes refresh the pay area.
		if ((int)itemId == mRole.itemId)
        {
            this.UpdateRoleModel ();
			UIManager.instance.HidePanel("LockRoleAlertView");
        }
		else
		{
            if(itemId == ItemID.Coin || itemId == ItemID.Diamond)
			{
                RefreshCurrency();
			}
            else if(item.tag == "fragment")
            {
                UpdatePayInfo();
            }
		}
    }
}

/// <summary>
/// Inspector references for the pay area that UpdatePayInfo fills.
/// </summary>
[System.Serializable]
public class RolesUIPayArea
{
    public GameObject rlContent = null;
    public GameObject rlFragment = null;
    public UILabel labPrice = null;
    public UILabel labPriceInFragment = null;
    public UISprite spCurrency = null;
    public UISprite spFragment = null;
    public GameObject rlCurrency = null;
    public UILabel labFragment = null;
}

/// <summary>
/// Buy, upgrade and level-count widgets toggled by ShowBuyOrUpgradeButton.
/// </summary>
[System.Serializable]
public class RolesButtonArea
{
    public GameObject rlContent = null;

    public UIButton buttonBuy = null;
    public UIButton buttonUpgrade = null;

    public GameObject rlNums = null;
    public UILabel    labNums = null;

    public UIButton buttonRide = null;
    public UIButton buttonPet = null;
}

/// <summary>
/// Role strip and labels; nodes is filled by UpdateNodes on first use.
/// </summary>
[System.Serializable]
public class RolesBottomArea
{
    public GameObject rlContent = null;
	
    public UILabel labSkill = null;
    public UILabel labDesc  = null;
    public UIButton buttonStart = null;
    public UILabel labLevel = null;
	
    public Transform nodeParent     = null;
    public GameObject nodeItemPrefab = null;
    public GameObject[] nodes = null;
    /// <summary>
    /// Scales that UpdateNodes applies to unselected and selected nodes.
    /// </summary>
    public float    nodeNormalSize = 40f;
    public float    nodeFocusSize = 60f;
}

/// <summary>
/// Title, balance labels and the heart sprites that UpdateHearts fills.
/// </summary>
[System.Serializable]
public class RolesTopArea
{
    public GameObject	rlContent = null;

    public UILabel	labTitle = null;
    public UILabel	labCoin = null;
    public UILabel	labDiamond = null;
    public UISprite[]	lifes = null;
}
