/*
 * Implements RowingUIInterface by reading the camera from CameraFollowSc.self and the gold coin
 * count from ItemManager.
 */
using UnityEngine;

public class RowingUIInterfaceImpl : RowingUIInterface
{
	//获取Rowing内部主摄像机
	public Camera GetMainCamera()
	{
		return CameraFollowSc.self.gameObject.GetComponent<Camera>();
	}

	//获取Rowing内部游戏里面的钱钱（金币）数量
	public int GetCoinNum()
	{
		Debug.Log("RowingUIInterfaceImpl->GetCoinNum");
		return ItemManager.instance.GetItem(ItemID.GOLD_COIN).Count;
	}

	//购买物品
	public void PayBuyStoreGoods(Item goodsID)
	{
	}

	public void PayBuyStoreGoods(int goodsId){
	}
}
