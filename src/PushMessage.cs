/*
 * Holds one push configuration and picks which kind of offer to show. calcType scans every role,
 * pet and rider slot for ones the player lacks, collects candidate PushTypes from the fixed ids
 * and the gift and random flags, and returns one at random, or PushType.Random when none applies.
 * Random choices write the chosen id back into roleId, petId, riderId or skinId, so later calls
 * see those ids as fixed. PushNotice carries a message for the notice UI, with Empty as a shared
 * blank instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
//推送配置
public class PushMessage 
{
	public int id = 0;
	public int levelId = 0;
	public int roleId = 0;
	public int petId = 0;
    public int skinId = 0;
    public int riderId = 0;
	public int isRoleGift = 0;
	public int isPetGift = 0;
    public int isRiderGift = 0;
	public int isRandomRole = 0;
	public int isRandomPet = 0;
    public int isRandomRider = 0;
    public int isRandomSkin = 0;
	public int pushTime = 0;
	public float pushRate = 0f;
	
	public void Init()
	{
		
	}
	
	public PushType calcType()
	{
		List<PushType> ls = new List<PushType>();
		//gift大礼包信息计算
		bool roleValid = true;
		int rcount = RoleManager.instance.getRoleCount();
		List<int> roleIds = new List<int>();
		for(int i = 0; i < rcount; ++i)
		{
			// Role ids run consecutively from role_first; a missing role marks the role gift as
			// available and becomes a random-role candidate.
			if(ItemManager.instance.GetItem(ItemID.role_first+i).Count <= 0)
			{
				roleValid = false;
				roleIds.Add((int)ItemID.role_first + i);
			}
		}

        int petCount = PetManager.SharedPetManager().PetCount;
		
		List<int> petIds = new List<int>();
		bool petValid = true;
			
		for(int i = 0; i < petCount; i++)
		{
			if(ItemManager.instance.GetItem((ItemID)(ItemID.pet_first+i)).Count <= 0)
			{
				petValid = false;
				petIds.Add((int)ItemID.pet_first+i);
			}
		}

        int riderCount = RiderManager.instance.RiderCount;
        List<int> riderIds = new List<int>();
        bool riderValid = true;

        for (int i = 0; i < riderCount; ++i)
        {
            if (ItemManager.instance.GetItem((ItemID)(ItemID.rider_first + i)).Count <= 0)
            {
                riderValid = false;
                riderIds.Add((int)ItemID.rider_first + i);
            }
        }

		if(petId > 0)
		{
			if(ItemManager.instance.GetItem(petId).Count <= 0)
			{
				ls.Add(PushType.Pet);
			}
		}

        if (skinId > 0 && RoleManager.instance.HasSkin())
        {
            if (ItemManager.instance.GetItem(skinId).Count <= 0)
            {
                ls.Add(PushType.Skin);
            }
        }

        if (riderId > 0)
        {
            if (ItemManager.instance.GetItem(riderId).Count <= 0)
            {
                ls.Add(PushType.Rider);
            }
        }

        if (isRiderGift > 0)
        {
            if (!riderValid)
            {
                ls.Add(PushType.RiderGift);
            }
        }

		if(isPetGift > 0)
		{
			if(!petValid)
			{
				ls.Add(PushType.PetGift);
			}
		}
		
		if(isRoleGift > 0)
		{
			if(!roleValid)
			{
				if(!RoleManager.instance.isAllClassicRoleGot())
					ls.Add(PushType.RoleGift_Classic);
			}
		}
		
		// A fixed role is pushed for upgrade while it is below its max level, but only when random
		// skin is off.
		if(roleId > 0 && isRandomSkin <= 0)
		{
			RoleAttr rla = RoleManager.instance.getRoleAttr(roleId);
			if(ItemManager.instance.GetItem(roleId).Level < rla.maxLevel)
			{
				ls.Add(PushType.Role);
			}
		}
        else if (isRandomSkin > 0 && !ls.Contains(PushType.Skin) && RoleManager.instance.HasSkin())
        {
            // With no role configured, skins are drawn from the currently selected role.
            if(roleId <= 0)
                roleId = GameDataManager.getCurrentRoleId();
            RoleAttr rla = RoleManager.instance.getRoleAttr(roleId);
            int skinCnt = rla.skinIds.Count;
            List<int> skins = new List<int>();
            for (int i = 0; i < skinCnt; i++)
            {
                if (ItemManager.instance.GetItem((ItemID)(ItemID.skin_first + rla.skinIds[i])).Count <= 0)
                {
                    skins.Add((int)ItemID.skin_first + rla.skinIds[i]);
                }
            }
            if (skins.Count > 0)
            {
                ls.Add(PushType.Skin);
                // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1
                // can be picked.
                skinId = skins[UnityEngine.Random.Range(0, skins.Count)];
            }
        }

        // petIds is non-empty whenever petValid is false, so the draw always has a candidate; an
        // explicit pet push takes precedence over a random one.
        if (isRandomPet > 0 && !petValid && !ls.Contains(PushType.Pet))
        {
            petId = petIds[UnityEngine.Random.Range(0, petIds.Count)];
            ls.Add(PushType.Pet);
        }
        if (isRandomRider > 0 && !riderValid && !ls.Contains(PushType.Rider))
        {
            riderId = riderIds[UnityEngine.Random.Range(0, riderIds.Count)];
            ls.Add(PushType.Rider);
        }
        if (isRandomRole > 0 && !roleValid && !ls.Contains(PushType.Role))
		{
			roleId = roleIds[UnityEngine.Random.Range(0, roleIds.Count)];
			ls.Add(PushType.Role);
		}
		
		if(ls.Count == 0)
		{
			return PushType.Random;
		}
		
		// Each candidate is equally likely, so with [Pet, Rider] either one is returned half the
		// time.
		return ls[UnityEngine.Random.Range(0, ls.Count)];
	}
}


public class PushNotice 
{
	/// <summary>
	/// Empty uses -1 for both item and type to mark that there is no notice.
	/// </summary>
	public static PushNotice Empty = new PushNotice{message = "", itemId = -1, type = -1};
	public string message = "";
	public int itemId = (int)ItemID.pet_first;
	public int level = -1;
	public int type = 1;  //UI类型   1：提示按钮ui     2：升级按钮ui
	
}
