/*
 * Builds a panel where collected debris items are traded for reward items. Each time the panel is
 * enabled, it rebuilds one model per pipe-separated config entry, then redraws each row from the
 * models. A button click maps its name to a model, checks that enough debris is held, then deducts
 * the debris through ItemManager. Repeatable trades also grant one reward item and redraw the
 * rows. Other trades unlock a role based on the required count. The models live in modelArr, and
 * the rows in items share the same indexes.
 */
using UnityEngine;
using System;

public class ExchangePanelUI : MonoBehaviour
{
    public ExchangeModel []modelArr;
    string [] strs;
    
    public static ExchangePanelUI instance;
    public GameObject[] items;
    public GameObject goodsReward;

    /// <summary>
    /// Each entry has four fields: reward item id, debris item id, required count, and a repeat
    /// flag. For example, "3|1041|10|1" means reward id 3, debris id 1041, 10 needed, repeatable.
    /// </summary>
    string[] exchangeConfig =
    {
        20+"|"+1040+"|10|1","3"+"|"+1041+"|10|1","4"+"|"+1042+"|10|1"
    };

    public UIScrollView scrollView;

    /// <summary>
    /// Builds a new array on every call, so the Item lookups reflect the current ItemManager state.
    /// The strs field is overwritten for each entry.
    /// </summary>
    void  parseConfig()
    {
         modelArr = new ExchangeModel[exchangeConfig.Length];
         for (int i = 0; i < exchangeConfig.Length; i++)
         {
             strs = exchangeConfig[i].Split('|');
             ExchangeModel model = new ExchangeModel();
             model.exchangeItem = GetItemById(strs[0]);
             model.debrisItem = GetItemById(strs[1]);
             model.exchangeNum = int.Parse(strs[2]);
             model.isExchangeAgain = int.Parse(strs[3]) == 1;
             modelArr[i] = model;
         }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        // The reward shortcut is hidden when the SDK reports IsCM.
        goodsReward.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
        scrollView.ResetPosition();
        // Parsing must run before SetData, which reads modelArr.
        parseConfig();
        SetData();
    }

    /// <summary>
    /// Each row i shows owned/required and a fill ratio. For example, 4 owned of 10 needed gives
    /// "4/10" and a fill of 0.4. items must have at least as many entries as modelArr.
    /// </summary>
    void SetData()
    {
        for (int i = 0; i < modelArr.Length; i++)
        {
            ExchangeModel model = modelArr[i];
            int haveNum = model.debrisItem.Count;
            UILabel numLabel = items[i].transform.FindChild("Text/numLabel").GetComponent<UILabel>();
            numLabel.text = haveNum + "/" + model.exchangeNum;
            UISprite foreground = items[i].transform.Find("ProgressBar/foreground").GetComponent<UISprite>();
            foreground.fillAmount = haveNum * 1.0f / model.exchangeNum;
            items[i].transform.Find("Label").GetComponent<UILabel>().text = model.exchangeItem.name;
            items[i].transform.Find("icon").GetComponent<UISprite>().spriteName = model.exchangeItem.spriteName;
            items[i].transform.Find("Sprite").GetComponent<UISprite>().spriteName = model.debrisItem.spriteName;
            items[i].transform.Find("icon").GetComponent<UISprite>().MakePixelPerfect();

        }
    }

    public void OnClickButton(GameObject obj)
    {
        Debug.Log(obj.name);
        // Everything from the seventh character of the button name is a 1-based row number. For
        // example, a suffix of "2" selects modelArr[1].
        int index = int.Parse(obj.name.Substring(6));
        ExchangeModel model = modelArr[index-1];
        if (model.debrisItem.Count < model.exchangeNum)
        {
            UIManager.instance.showAlertTip(model.debrisItem.name+"不足!");
        }else
        {
            if(model.isExchangeAgain)
            {
                ItemManager.instance.AddItem(model.debrisItem.itemId, -model.exchangeNum);
                ItemManager.instance.AddItem(model.exchangeItem.itemId, 1);
                SetData();
                UIManager.instance.showAlertTip("兑换" + model.exchangeItem.name + "成功!");
            }else
            {
                ItemManager.instance.AddItem(model.debrisItem.itemId, -model.exchangeNum);
                // Non-repeatable trades only deduct debris. The required count decides the unlock:
                // 50 unlocks role 1, and 80 unlocks role 2.
                if(model.exchangeNum == 50)
                {
                    LTUIInterface.instance.UnlockRole(1, false);
                }

                if (model.exchangeNum == 80)
                {
                    LTUIInterface.instance.UnlockRole(2, false);
                }
                UIManager.instance.showAlertTip("兑换" + model.exchangeItem.name + "成功!");
            }
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel("ExchangePanel");
    }

    public void OnGoodsReward()
    {
        UIManager.instance.ShowPanel("ToyExchangePanel", 0);
    }

    int GetItemNum(string itemID)
    {
        return 10;
    }

    Item GetItemById(string itemID)
    {
        return ItemManager.instance.GetItem(int.Parse(itemID));
    }

}
