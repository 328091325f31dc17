/*
 * Pauses a boss-activity round. While the panel is open, the round's red-paper value is moved from
 * the stored data into the RED_PAPER inventory item so that exchanges spend it there, and
 * ClosePage moves whatever is left back. Each item change seen meanwhile is also reported to the
 * running round as a red-paper cost.
 */
using UnityEngine;
using System;

public class UIBossActivityPausePanel : MonoBehaviour
{
    private const string  Name = "BossActivityPausePanel";
    private static UIBossActivityPausePanel instance;
    public UILabel labRedPaper;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.ShowPage();
    }

    void ShowPage()
    {

        //临时保存红包数
        int redNum = GameDataManager.getVali(G_DataType.RED_PAPER, false);
        // Adds the stored count to the item and zeroes the store before the listener is attached,
        // so this transfer is not reported as a cost.
        ItemManager.instance.AddItem((int)ItemID.RED_PAPER, redNum);
        GameDataManager.setVal(G_DataType.RED_PAPER,0);

        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
        RefreshRedPaper();
    }

    void RefreshRedPaper()
    {
        this.labRedPaper.text = ItemManager.instance.GetItem((int)ItemID.RED_PAPER).Count + "个";
    }
    public void OnExchange()
    {
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.RED_PAPER_DOLL);
    }

    public void ContinueGame()
    {
        ClosePage();
        UIManager.instance.HidePanel(Name, false);
        LTUIInterface.instance.ResumeGame();
    }

    public void OnMenu()
    {
        // The page closes only when the menu dialog returns true; otherwise it stays open.
        BackMenuUI.Show(delegate(bool result)
        {
            if (result)
            {
                ClosePage();
                UIManager.instance.HidePanel(Name, false);
                UIActivityGamePanel.Hide();
            }
        });
    }

    public void OnClose()
    {
        ContinueGame();
    }

    /// <summary>
    /// Removing the listener first keeps the return transfer below out of OnItemCountChanged. For
    /// example, an item count of 7 stores 7 and takes 7 from the item.
    /// </summary>
    void ClosePage()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
        //继续红包
        int redNum = ItemManager.instance.GetItem((int)ItemID.RED_PAPER).Count;
        GameDataManager.setVal(G_DataType.RED_PAPER, redNum);
        ItemManager.instance.AddItem((int)ItemID.RED_PAPER, -redNum);
    }

    void OnItemCountChanged(object sender, GameEvent evt)
    {
        // Math.Abs turns nums of -3 into 3 before it reaches CostRedPaper, so a change in either
        // direction is passed as a positive cost.
        ItemCountChangeEvent itemEvt = (ItemCountChangeEvent)evt;
        if (itemEvt.itemId == ItemID.RED_PAPER)
        {
            //减去负的，增加正的
            LTUIInterface.instance.mInf.CostRedPaper(Math.Abs(itemEvt.nums));
            RefreshRedPaper();
        }
    }
}
