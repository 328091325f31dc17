/*
 * One entry of the activity list. BindData keeps the config, applies any non-empty logo,
 * background and title art, and fills the description through RefreshPage, which the owning panel
 * calls again when the ticket count changes. SetGuid lends this entry a shared shader and finger
 * sprite and adjusts its depth, and it tracks whether the entry currently holds them.
 */
using UnityEngine;

public class UIActivityListItem : MonoBehaviour {
	public GameObject rlContent;
	public UITexture texBg;
	public UILabel labDesc;
	public UISprite spLogo;
	public bool pixelPerfect = false;
	public UISprite spTitle;
	public UIButton button;
	public bool isBossItem = false;
	private ActivitListItem mData;
	public void BindData(ActivitListItem config)
	{
		mData = config;
		// An empty sprite name leaves the art already set on the prefab.
		if (!string.IsNullOrEmpty(config.logoSprite))
		{
			spLogo.spriteName = config.logoSprite;
		}
		if (!string.IsNullOrEmpty(config.bgSprite))
		{
            texBg.mainTexture = Resources.Load(config.bgSprite, typeof(Texture2D)) as Texture2D;
		}
		if (!string.IsNullOrEmpty(config.titleSprite))
		{
			spTitle.spriteName = config.titleSprite;
		}
		RefreshPage();
		if (pixelPerfect)
		{
			spLogo.MakePixelPerfect();
			spTitle.MakePixelPerfect();
		}
	}
	
	public void RefreshPage()
	{
		if (isBossItem)
		{
			Item item = ActivityManager.Instance.BossActivityPrice;
			// For the boss entry, a BossActivityPrice itemId of -1 replaces the configured desc
			// with the current BossTicket count.
			if (item.itemId == -1)
			{
				labDesc.text = "入场券：" + ItemManager.instance.GetItem(ItemID.BossTicket).Count + "张";
			}
			else
			{
				labDesc.text = mData.desc;
			}
		}
		else
		{
			labDesc.text = mData.desc;
		}
	}

	/// <summary>
	/// Makes SetGuid idempotent: a repeated true call does not reparent the finger again, and a
	/// false call restores depth only if this entry took the guide.
	/// </summary>
	private bool isCurrentGuid = false;
	
	public void SetGuid(bool isGuid, UISprite spShader, UISprite spFinger)
	{
		if (isGuid)
		{
			if (isCurrentGuid)
			{
				
				return;
			}
			isCurrentGuid = true;
			spShader.gameObject.SetActive(true);
			// The finger is parented under the button and centred on it.
			spFinger.transform.parent = button.transform;
			spFinger.transform.localPosition = Vector3.zero;
			UIManager.SetDepth(spShader.depth, transform, true, true);
            return;
		}
		if (isCurrentGuid)
		{
            UIManager.SetDepth(spShader.depth, transform, false, true);
			isCurrentGuid = false;
		}
		else
		{
			
			return;
		}
	}
}
