/*
 * Lists pet foods with their icon and count, refreshes the list each time the panel is enabled,
 * and opens the buy panel for a clicked food.
 */
using UnityEngine;

public class PetFoodUI : MonoBehaviour {
    public static string Name = "PetFoodPanel";

    public Transform petTr;//宠物食物列表

    void OnEnable() {
        UpdateFoods();
    }

    private void UpdateFoods() {
        PetFood[] foods = PetManager.SharedPetManager().m_PetConfigs.m_PetFoodArr;
        // Children of petTr pair with foods by index; children past the food count are left
        // unchanged.
        for (int i = 0; i < petTr.childCount; i++) {
            if (i >= foods.Length)
                continue;
            InitFood(petTr.GetChild(i), PetManager.SharedPetManager().GetPetFoodItem(foods[i]));
        }
    }

    public void OnClose() {
        UIManager.instance.HidePanel(Name, false);
    }
    /// <summary>
    /// 初始化食物信息
    /// </summary>
    private void InitFood(Transform foodTr, Item foodItem) {
        UISprite foodSprite = foodTr.FindChild("foodSprite").GetComponent<UISprite>();
        foodSprite.spriteName = foodItem.spriteName;
        foodSprite.MakePixelPerfect();
        UILabel foodNum = foodTr.FindChild("foodNum").GetComponent<UILabel>();
        foodNum.text = "x" + foodItem.Count;
    }

    public void OnClickFood(GameObject obj) {
        int index = 0;
        // The object's name from its fifth character on is a 1-based number, e.g. a suffix of 3
        // sends index 2 to the buy panel; unparsable names do nothing.
        if (int.TryParse(obj.name.Substring(4),out index)) {
            index--;
            UIManager.instance.ShowPanel(BuyPetFoodUI.Name, 3000);
            UIManager.instance.GetPanel(BuyPetFoodUI.Name).SendMessage("Init", index);
        }
    }

}
