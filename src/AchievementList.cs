/*
 * Drives a vertically scrolling list container. The task panel calls generalCollider to size a
 * drag collider for the list height. OnDrag moves a target position and asks the task panel
 * whether more achievement items are needed. Update eases the container toward that target and
 * clamps the target to the scrollable range each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementList : MonoBehaviour {
	public Transform _trans;
    private float maxHeight = 800;
    private float panelHeight = 680;
    private bool isRegisterHeight = false;
    private bool isFixed = false;
    public Vector3 targetPos = new Vector3(0, 0, 0);
    
	void Awake () 
	{

		if (this._trans == null) {
			this._trans = this.transform;
		}
	}
	
    //碰撞态势
    public IEnumerator generalCollider(float height)
    {
        if (this._trans == null) {
			this._trans = this.transform;
		}
        // maxHeight is the total content height in pixels, for example 10 items × 170 = 1700.
        maxHeight = height;
        var boxCollider = this._trans.gameObject.GetComponent<BoxCollider>();
        if (this.collider == null)
        { 
            boxCollider = this._trans.gameObject.AddComponent<BoxCollider>();
        }
        UIPanel _panel = this.transform.parent.GetComponent<UIPanel>();
        var _vec = _panel.finalClipRegion;
        // The clip region's w is its height and y its centre offset. The collider is made that
        // much taller than the content and centred at minus half its height, so it reaches
        // downward from the container's origin.
        panelHeight = _vec.w + _vec.y;

        boxCollider.size = new Vector3(634f, maxHeight + panelHeight, 1);
        boxCollider.center = new Vector3(0, -boxCollider.size.y * 0.5f, 0);
        isRegisterHeight = true;
        yield return null;
    }

    //界面回弹为true
    void OnPress(bool isPressed)
    {
            if (!isPressed)
            {
                // Pulling below the top snaps back to 0. With maxHeight 1700 and panelHeight 680,
                // the lower limit is 1700 - 680 - 180 = 840. When the content is shorter than the
                // panel, for example 510 < 680, any position above -350 snaps back to 0.
                if (this._trans.localPosition.y < 0f)
                {
                    targetPos.y = 0f;
                }
                else if(this._trans.localPosition.y > maxHeight-panelHeight-180)
                {
                    if (maxHeight < panelHeight)
                    {
                        targetPos.y = 0f;
                    }
                    else
                    {
                        targetPos.y = maxHeight - panelHeight-180;
                    }
                }

            }
        
    }

    void Update()
    {
        if (isRegisterHeight)
        {
                // The container moves a tenth of the remaining gap each frame, and the clamp runs
                // again on every frame, not only on release.
                this._trans.localPosition += (targetPos - this._trans.localPosition) * 0.1f;
                OnPress(false);
        }
    }
    void OnDrag(Vector2 delta)//裁剪区，才有lastDrag
    {

        // Dragging only moves the target, and Update then eases the real position toward it.
        Vector3 pos = targetPos;
        pos.y = pos.y + delta.y;
        targetPos = pos;

        TaskPanelUI.instance.CreateForAchieve(targetPos.y);      
    }
}
