/*
 * Copies the coin and diamond counts from ItemManager into two labels. Update refreshes them every
 * frame, and UpdateUserCurrencyLabel does the same on request.
 */
using UnityEngine;

public class UpdateUserCurrency : MonoBehaviour {

	public UILabel labelCoin;
	public UILabel labelDiamond;
	
	public void UpdateUserCurrencyLabel()
	{
		labelCoin.text = ItemManager.instance.GetItem(ItemID.coin).Count.ToString();
		labelDiamond.text = ItemManager.instance.GetItem(ItemID.diamond).Count.ToString();
	}

    public void Update()
    {
        labelCoin.text = ItemManager.instance.GetItem(ItemID.coin).Count.ToString();
        labelDiamond.text = ItemManager.instance.GetItem(ItemID.diamond).Count.ToString();
    }

}
