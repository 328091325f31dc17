/*
 * Shows one item's count and icon in a slot and forwards a buy tap to a stored callback. Bind
 * records the item id and callback, fills the label and sprite, and subscribes to item-count
 * events. OnDisable unsubscribes, so the count follows changes only while bound and enabled.
 */
using UnityEngine;

public class UIPushPorpItem : MonoBehaviour {

    public UILabel labCount;

    public UISprite spLogo;

    public int logoHeight = 70;

    public void Bind(int itemId, CallBack_Void onBuyCallback)
    {
        bindItemId = itemId;
        onClickEvt = onBuyCallback;

        Item item = ItemManager.instance.GetItem(bindItemId);
        labCount.text = "" + item.Count;
        spLogo.spriteName = item.spriteName;
        // Free aspect plus MakePixelPerfect sizes the sprite to its source image. Locking the
        // aspect to height and then setting the height scales the width in proportion to
        // logoHeight.
        spLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        spLogo.MakePixelPerfect();
        spLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        spLogo.height = logoHeight;
        Debug.Log(spLogo.spriteName);

        // This listener is removed only in OnDisable.
        GameEventDispatcher.addListener(ItemCountChangeEvent.name, OnItemCountChanged);

    }

    void OnDisable()
    {
        GameEventDispatcher.removeListener(ItemCountChangeEvent.name, OnItemCountChanged);
    }

    void OnItemCountChanged(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = evt as ItemCountChangeEvent;
        // Events for other items are ignored, and the count is reread from ItemManager rather than
        // taken from the event.
        if((int)e.itemId == bindItemId)
        {
            Item item = ItemManager.instance.GetItem(bindItemId);
            labCount.text = "" + item.Count;
        }
    }




    private int bindItemId;

    private CallBack_Void onClickEvt;

    public void OnBuy()
    {
        if(onClickEvt != null)
        {
            onClickEvt();
        }
    }
}
