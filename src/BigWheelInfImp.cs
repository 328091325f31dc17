/// <summary>
/// Implements UIBigWheelInf by forwarding its calls to the store, game-state pause, UI-system check
/// and new pay screen.
/// </summary>
public class BigWheelInfImp : UIBigWheelInf
{
    public void OpenShop()
    {
        StoreUI.Show(null);
    }

    public void SaveGameState()
    {
        LTUIInterface.instance.mInf.SaveGameStateAndPause();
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
