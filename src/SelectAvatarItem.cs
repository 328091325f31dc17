/*
 * Cell in the avatar selection list. Init shows either an atlas sprite or a texture loaded from
 * Resources, sets the flag sprite and stores the click callback. A marker shows while the bound
 * item's count is above zero, and it is re-checked on every item-count event for that item.
 * PlayAnima sets the slide animation's start and end points, based on the position saved by
 * SavePos and on the first or last avatar positions from UIAvatarChooseController, then plays it
 * in or out. When the cell has no animation object, PlayAnima does nothing and returns false.
 */
using UnityEngine;

/// <summary>
/// 选择头像界面里的头像条目UI控件
/// </summary>
public class SelectAvatarItem : MonoBehaviour
{
    public UISprite spAvatar;
    public UITexture textAvatar;
    public UISprite spFlag;

    /// <summary>
    /// Item id whose count drives the marker; a value of 0 or below never shows it.
    /// </summary>
    public int bindId;
    public UISprite spGetIt;

    private CallBack_Void onClick;

	private void Awake()
	{
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
	}

	private void OnDestroy()
	{
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
	}

	private void CheckFlag()
	{
        if (spGetIt != null)
        {
            // bindId is checked first, so GetItem is only queried for positive ids.
            if (bindId > 0 && ItemManager.instance.GetItem(bindId).Count > 0)
            {
                spGetIt.gameObject.SetActive(true);
            }
            else
            {
                spGetIt.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 选中自己
    /// </summary>
    public void OnChoose()
    {
        if (onClick != null)
        {
            onClick();
        }
    }


    /// <summary>
    /// Start as sentinels, so the first recorded coordinate replaces both.
    /// </summary>
    public float maxX = -9999f, minX = 9999f;                   //记录移动过程中当前的最大最小坐标
    public float animaSpeed = 1500f;              //动画移动速度
    public float accelerate = 2000f;
    private LTSlideAnima2 mAnima;
    CallBack_Void_B OnAnimaResult;
    private Vector3 mPos;
    private UIGrid mGrid;
    public void Init(UIGrid grid, int bindId,string spriteName, string flagName, bool isAtals, CallBack_Void onClick)
    {
        mGrid = grid;
        this.bindId = bindId;
        Vector3 oriScale = spAvatar.transform.localScale;
        if (isAtals)
        {
            textAvatar.gameObject.SetActive(false);
            spAvatar.gameObject.SetActive(true);
            spAvatar.spriteName = spriteName;
            spAvatar.MakePixelPerfect();
        }
        else
        {
            textAvatar.gameObject.SetActive(true);
            spAvatar.gameObject.SetActive(false);
            // The texture is sized to its native pixels with a free aspect ratio. The height is
            // then fixed at 150 with the width following the aspect ratio: a 300x200 texture ends
            // up 225x150.
            textAvatar.mainTexture = Resources.Load<Texture2D>(spriteName);
            textAvatar.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            textAvatar.MakePixelPerfect();
            textAvatar.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            textAvatar.height = 150;
        }
        spFlag.spriteName = flagName;
        spFlag.MakePixelPerfect();
        this.onClick = onClick;
        CheckFlag();
    }

    public void SetMinDepth(int minDepth)
    {
        // Depth is only raised, never lowered: the cell is moved to minDepth only when its avatar
        // sprite is at or below it.
        if (spAvatar.depth<= minDepth)
        {
            UIManager.SetDepth(minDepth, transform, true, false);
        }
    }

    public void AddAnima(int index)
    {
    }

    public bool HasAnima()
    {
        return mAnima != null;
    }

    /// <summary>
    /// 经过多次copy进行多次动画播放但不重置位置时，会有问题，
    /// 暂时解决一次：记录第一次AddAnima时的位置
    /// </summary>
    public void SavePos()
    {
        // Only the first call records a position. Later calls keep it, so repeated animations all
        // end at that first position.
        if(hasSavePos)
        {
            return;
        }
        mPos = transform.localPosition;
        if(mPos == transform.localPosition)
        {
            hasSavePos = true;
        }
        else
        {
            hasSavePos = true;
        }
    }
    private bool hasSavePos = false;
    public bool HasSavePos()
    {
        return hasSavePos;
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="intro">true:进入 false:退出</param>
    /// <param name="timeDelay">动画前等待时长</param>
    /// <param name="isLeft">仅用于bothSide动画模式；true:从列表展开的左边 false:右边</param>
    /// <returns>如果有动画返回true</returns>
    public bool PlayAnima(bool intro, float timeDelay, bool isLeft, CallBack_Void_B OnAnimaEnd, SelectAvatarItemAnimaDirect direct)
    {
        OnAnimaResult = OnAnimaEnd;
        if (mAnima != null)
        {
            // A negative delay is clamped to zero.
            if (timeDelay <= 0f)
            {
                timeDelay = 0f;
            }
            mAnima.timeToShow = timeDelay;
            switch (direct)
            {
                case SelectAvatarItemAnimaDirect.从下到上:
                    // Bottom-to-top slides from y -400 to y 0 at the saved x; the end y is 0, not
                    // the saved y.
                    mAnima.startPos = new Vector3(mPos.x, -400, 0);
                    mAnima.endPos = new Vector3(mPos.x, 0, 0);
                    break;
                case SelectAvatarItemAnimaDirect.从右到左:
                    // Starts 200 units left of the first avatar and slides in to the saved
                    // position.
                    mAnima.startPos = new Vector3(UIAvatarChooseController.Instance.GetFirstAvatarPos().x - 200, mPos.y, 0);
                    mAnima.endPos = new Vector3(mPos.x, mPos.y, 0);
                    break;
                case SelectAvatarItemAnimaDirect.从左到右:
                    // Starts 200 units right of the last avatar.
                    mAnima.startPos = new Vector3(UIAvatarChooseController.Instance.GetLastAvatarPos().x + 200, mPos.y, 0);
                    mAnima.endPos = new Vector3(mPos.x, mPos.y, 0);
                    break;
                case SelectAvatarItemAnimaDirect.从两边到中间:
                    // isLeft only matters in this mode, choosing which end of the list the cell
                    // enters from.
                    if (isLeft)
                    {
                        mAnima.startPos = new Vector3(UIAvatarChooseController.Instance.GetFirstAvatarPos().x - 200, mPos.y, 0);
                    }
                    else
                    {
                        mAnima.startPos = new Vector3(UIAvatarChooseController.Instance.GetLastAvatarPos().x + 200, mPos.y, 0);
                    }
                    mAnima.endPos = new Vector3(mPos.x, mPos.y, 0);
                    break;
            }
            // Reset before starting, so a replay starts again from the new startPos.
            mAnima.reset();
            if (intro)
            {
                mAnima.startIntro(false);
            }
            else
            {
                mAnima.startOutro();
            }
            return true;
        }
        return false;
    }

    private void OnAnimaEnd(LTAnimation anima, bool isIntro, bool isEnd)
    {
        // The stored callback is only told true when an outro finishes; intro ends are not
        // reported.
        if (!isIntro && isEnd)
        {
            if (OnAnimaResult != null)
            {
                OnAnimaResult(true);
            }
        }
    }

    private void OnItemCountChanged(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = evt as ItemCountChangeEvent;
        if ((int)e.itemId == bindId)
        {
            CheckFlag();
        }
    }
}
