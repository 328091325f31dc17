using UnityEngine;

/// <summary>What the old rowing UI asked of the run: its camera, the coin count and store purchases.</summary>
public interface RowingUIInterface
{
    Camera GetMainCamera();
    int GetCoinNum();
    void PayBuyStoreGoods(Item goodsID);
    void PayBuyStoreGoods(int goodsId);
}
