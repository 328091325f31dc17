/*
 * Singleton tip panel that shows an item sprite and a message. Closing it leaves the run entirely:
 * it returns to the menu scene and hides the game-run panel. Show depends on Awake having set
 * instance.
 */
using UnityEngine;


public class BuyItemTipUI : MonoBehaviour {


	const string Name = "BuyItemTipPanel";

	public UILabel tipInfo;

	public UISprite itemSprite;

	public static BuyItemTipUI instance;

	
	
	void Awake()
	{

		instance = this;
	}
	

	public static void Show(int itemid,string tipinfo)
	{

		UIManager.instance.ShowPanel(Name,0);
		 instance.ShowPage(itemid,tipinfo);
	}

    public void ShowPage(int itemid,string tipinfo)
	{
		tipInfo.text = tipinfo;
		// The sprite comes from the item's own config, so itemid must be known to ItemManager.
		itemSprite.spriteName = ItemManager.instance.GetItem(itemid).spriteName;
	}

	
	public void OnClose()
	{
		UIManager.instance.HidePanel(Name);

		LTUIInterface.instance.GotoMenuScene(false);
		UIManager.instance.HidePanel("BearGameRunPanel");
	}
	
	
}
