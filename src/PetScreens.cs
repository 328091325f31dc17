/*
 * Pet menu panels that read the PetManager or PetModelManager singleton and close themselves
 * through UIManager.HidePanel with their own Name. CheckPetUI browses pets by 0-based index,
 * starting at the equipped one, and equips through m_OnBoatPetId; BuyPetFoodUI needs Init before
 * OnBuy; CancelLoadPetWarningUI stops the model download and also closes the loading panel.
 */
using UnityEngine;

/// <summary>The pet screen: shows one pet (its level, evolution and whether it is equipped).</summary>
public class CheckPetUI : MonoBehaviour
{
    public static string Name = "CheckPetPanel";
    public UILabel labName;
    public UILabel labLevel;
    public UILabel labEvoLevel;
    public UILabel labState;
    /// <summary>
    /// A 0-based pet index, which PetManager maps to item ids from 31; with nothing equipped it
    /// starts at the first pet.
    /// </summary>
    int showIndex;

    void OnEnable()
    {
        showIndex = PetManager.SharedPetManager().GetSelectedPetId();
        Refresh();
    }

    public void Refresh()
    {
        PetManager mgr = PetManager.SharedPetManager();
        Item pet = mgr.GetPetItem(showIndex);
        if (labName != null) labName.text = pet.name;
        if (labLevel != null) labLevel.text = "等级." + pet.Level;
        if (labEvoLevel != null) labEvoLevel.text = mgr.GetPetAttribute(showIndex).m_EvoLevel.ToString();
        if (labState != null) labState.text = mgr.m_OnBoatPetId == pet.itemId ? "已召唤" : "未召唤";
    }

    public void ShowNext()
    {
        // Wraps around: with 3 pets, index 2 goes to 0; Max(1, ...) avoids a modulo by zero when
        // no pet is configured.
        showIndex = (showIndex + 1) % Mathf.Max(1, PetManager.SharedPetManager().PetCount);
        Refresh();
    }

    /// <summary>Equips the shown pet, if owned (confirmed in ConfirmChangeShowPetPanel).</summary>
    public void ChangeShowPet()
    {
        Item pet = PetManager.SharedPetManager().GetPetItem(showIndex);
        if (pet.Count <= 0)
        {
            UIManager.instance.showAlertTip("请先购买宠物！");
            return;
        }
        // The setter saves the id, updates on-board flags and dispatches OnPetEquipChangeEvent;
        // the already equipped pet changes nothing.
        PetManager.SharedPetManager().m_OnBoatPetId = pet.itemId;
        Refresh();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}

/// <summary>Buys one pet food with the coin or diamond price of the food item's pay config.</summary>
public class BuyPetFoodUI : MonoBehaviour
{
    public static string Name = "BuyPetFoodPanel";
    public UILabel labName;
    public UILabel labPrice;
    Item food;

    /// <summary>
    /// index is a position in m_PetFoodArr, and food.price is used as the pay config id.
    /// </summary>
    public void Init(int index)
    {
        PetFood[] foods = PetManager.SharedPetManager().m_PetConfigs.m_PetFoodArr;
        food = PetManager.SharedPetManager().GetPetFoodItem(foods[index]);
        PayConfigItem pay = PayConfigManager.getPayConfig(food.price);
        if (labName != null) labName.text = food.name;
        // Shows the coin price when positive, otherwise the diamond price.
        if (labPrice != null && pay != null) labPrice.text = (pay.priceInCoin > 0 ? pay.priceInCoin : pay.priceInDiamond).ToString();
    }

    public void OnBuy()
    {
        PayConfigItem pay = PayConfigManager.getPayConfig(food.price);
        // Same choice as Init: coin when priceInCoin is positive, else diamond; a missing pay
        // config counts as unpaid and reports diamonds.
        bool paid = pay != null && (pay.priceInCoin > 0 ? ItemManager.instance.UseItem(ItemID.Coin, pay.priceInCoin)
            : ItemManager.instance.UseItem(ItemID.Diamond, pay.priceInDiamond));
        if (!paid)
        {
            UIManager.instance.showAlertTip((pay != null && pay.priceInCoin > 0 ? "金币" : "钻石") + "不足");
            return;
        }
        ItemManager.instance.AddItem(food.itemId, 1);
        UIManager.instance.showAlertTip("获得 " + food.name);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}

/// <summary>The pet atlas: every pet with whether it is owned.</summary>
public class PetAtlasUI : MonoBehaviour
{
    public static string Name = "PetAtlasPanel";
    public UILabel labCount;

    void OnEnable()
    {
        PetManager mgr = PetManager.SharedPetManager();
        // Recounted on every enable, as owned over configured pets.
        if (labCount != null) labCount.text = mgr.GetUnLockPetNum() + "/" + mgr.PetCount;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, true);
    }
}

/// <summary>Asks whether to stop downloading the pet models.</summary>
public class CancelLoadPetWarningUI : MonoBehaviour
{
    public static string Name = "CancelLoadPetWarningPanel";

    public void OnConfirm()
    {
        PetModelManager mgr = PetModelManager.SharedPetModelManager();
        // The string overload stops only coroutines started by name, which is how LoadPetAsset is
        // started.
        mgr.StopCoroutine("LoadPetAsset");
        if (mgr.m_PetAssetFromWWW != null) mgr.m_PetAssetFromWWW.Dispose();
        UIManager.instance.HidePanel(Name, false);
        UIManager.instance.HidePanel(LoadingAllPetAssetUI.Name, false);
    }

    public void OnCancel()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
