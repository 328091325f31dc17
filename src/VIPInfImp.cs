/*
 * Implements VIPInf by forwarding each query to the game's singletons (DataController,
 * ItemManager, the role, pet and rider managers and UI helpers), so the VIP UI can ask for
 * descriptions, flags, payment notes and item preview models without calling them directly.
 * RefreshModel is the one method with its own logic: it picks a preview model by the item's tag
 * and sends it animation messages.
 */
using UnityEngine;

public class VIPInfImp : VIPInf {
    public string GetAdditionDesc(int additionId)
    {
        // Returns the addition's desc, or an empty string when no addition has that id.
        AdditionItem addItem = AdditionManager.instance.GetAddition(additionId);
        if (addItem != null)
        {
            return addItem.desc;
        }
        return "";
    }

    public bool GetCloseAllColliderInVIPUI()
    {
        return DataController.instance.GetCloseAllColliderInVIPUI();
    }

    public bool GetShowFingerInButton()
    {
        return DataController.instance.GetShowFingerInButton();
    }

    /// <summary>
    /// Chooses a preview object by item.tag: role, pet, rider or skin. levelFlag receives that
    /// entry's grade sprite name, and isDefault is false when the model comes as a prefab and true
    /// for the fallback default object. For any other tag no model is loaded and null is returned
    /// with the out values as initialised.
    /// </summary>
    public GameObject RefreshModel(int itemId, int level, bool isNew, out string levelFlag, out bool isDefault)
    {
        GameObject curObj = null;
        Item item = ItemManager.instance.GetItem(itemId);

        // Skin index filled in by findSkinOwner in the skin branch.
        int id = 0;
        levelFlag = "";
        isDefault = true;
        if (item.tag == "role")
        {
			
			RoleAttr roleAttr = RoleManager.instance.getRoleAttr(itemId);
			RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(itemId, level);
			levelFlag = roleAttr.gradeSpriteName;
			
			// curObj is still null at this point, so the role model is always loaded.
			if (curObj == null)
			{
				RoleModelItem roleModel = RoleManager.instance.getRoleModel(itemId);
				if (roleModel.isPrefab)
				{
					curObj = roleModel.prefab;
					isDefault = false;
				}
				else
				{
					curObj = roleModel.defaultObj.gameObject;
					isDefault = true;
				}
			}

			// The animation argument is itemId - 100 + 1, e.g. item 103 gives 4.
			curObj.SendMessage("playSelectRoleAni", itemId - 100 + 1, SendMessageOptions.DontRequireReceiver);
			curObj.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        }
        else if (item.tag == "pet")
        {
            PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(itemId);
            PetLevelConfig petLevelCfg = PetManager.SharedPetManager().GetPetLevelConfig(itemId, level);

            levelFlag = petAttr.m_Config.gradeSpriteName;

            if (curObj == null)
            {
                PetModelItem petModel = PetModelManager.SharedPetModelManager().loadPetModel(itemId);
                if (petModel.isPrefab)
                {
                    curObj = petModel.prefab;
                    isDefault = false;
                }
                else
                {
                    curObj = petModel.defaultObj.gameObject;
                    isDefault = true;
                }
            }

			if(curObj != null)
			{
				curObj.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
			}

        }
        else if (item.tag == "rider")
        {
            Rider rider = RiderManager.instance.getRider(itemId);
            RiderLevelConfig riderLevelCfg = RiderManager.instance.getRiderLevelCfg(itemId, level);

            levelFlag = rider.gradeSpriteName;

            if (curObj == null)
            {
                RiderModelItem riderModel = RiderModelManager.Instance.loadRiderModel(itemId);
                if (riderModel.isPrefab)
                {
                    curObj = riderModel.prefab;
                    isDefault = false;
                }
                else
                {
                    curObj = riderModel.defaultObj.gameObject;
                    isDefault = true;
                }
            }

			if(curObj != null)
			{
				curObj.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
			}
        }
        else if (item.tag == "skin")
        {
            Skin skin = RoleManager.instance.getSkin(itemId);
            levelFlag = skin.gradeSpriteName;
            // findSkinOwner returns the owning role id and writes the skin's index into id; the
            // role's model is then loaded with that skin index.
            int roleId = RoleManager.instance.findSkinOwner(itemId, ref id);

            if (curObj == null)
            {
                RoleModelItem roleModel = RoleManager.instance.getRoleModel(roleId, id);
                if (roleModel.isPrefab)
                {
                    curObj = roleModel.prefab;
                    isDefault = false;
                }
                else
                {
                    curObj = roleModel.defaultObj.gameObject;
                    isDefault = true;
                }
            }

			curObj.SendMessage("playSelectRoleAni", itemId - 100 + 1, SendMessageOptions.DontRequireReceiver);
			curObj.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);

			curObj.SendMessage("UpdateSkin", id, SendMessageOptions.DontRequireReceiver);
			curObj.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);
        }

		// When the object exists and isNew is true, the messages above are the only ones sent;
		// otherwise each tag's messages are sent a second time, the skin case using id + 1 as the
		// animation argument.
		if(curObj != null && isNew)
		{
		}
        else
        {
			if(item.tag == "role")
			{
				curObj.SendMessage("playSelectRoleAni", itemId - 100 + 1, SendMessageOptions.DontRequireReceiver);
				curObj.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
			}
			else if(item.tag == "pet")
			{
				curObj.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
			}
			else if(item.tag == "rider")
			{
				curObj.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
			}
			else if(item.tag == "skin")
			{
				curObj.SendMessage("playSelectRoleAni", id + 1, SendMessageOptions.DontRequireReceiver);
				curObj.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
				
				curObj.SendMessage("UpdateSkin", id, SendMessageOptions.DontRequireReceiver);
				curObj.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);
			}
        }

        return curObj;
    }


    public void TryShowPaymentNote(UILabel lab, int price, int priceInLess, int type)
    {
        // type is cast directly to AnnotateType.
        DataController.instance.TryShowPaymentNote(lab, price, priceInLess, (AnnotateType)type);
    }

    public bool showGuidProgress()
    {
        return DataController.instance.ShowGuidProgress();
    }

    public void RefreshUIVipInfo()
    {
        // When MainUI has no instance, nothing is refreshed.
        if (MainUI.instance != null)
        {
            MainUI.instance.RefreshMainUIVipInfo();
        }
    }

    public bool IsUseValidateUI()
    {
        return DataController.instance.IsUseValidateUI();
    }

    public string GetBuyBtnTextNoSpace()
    {
        return UIUtil.GetBuyBtnTextNoSpace();
    }

    public string GetBuyBtnText()
    {
        return UIUtil.GetBuyBtnText();
    }

    public bool IsNeedShowNewUISystem()
    {
        return DataController.instance.IsUseNewUISystem();
    }

    public void ShowNewUISystem(ItemID itemID, int addNum, CallBack_Void_BII callback)
    {
        NewPaySystemUI.Show(itemID, addNum, callback);
    }
}
