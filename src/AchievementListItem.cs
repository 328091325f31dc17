/*
 * Shows one task row (icon, description, reward count and reward icon) and a claim button whose
 * label and collider follow the task's state. Claiming goes through the task manager, shows a tip,
 * and has the task panel rebuild its current tab.
 */
using UnityEngine;

public class AchievementListItem : MonoBehaviour 
{
	private MainTaskModel myModel;
	public UISprite awardSprite;
	public UILabel awardNeed;
	public UILabel awardType;
	public Transform gotBtn;
	public UILabel labBtn;
	public UISprite spLogo;

	public void Refresh(MainTaskModel model)
	{
		myModel = model;
		// CheckIconAtlas maps only three atlas names. Any other name leaves the sprite with a null
		// atlas.
		awardSprite.atlas = CheckIconAtlas(model.taskIconAtlasName);
		awardSprite.spriteName = model.taskIconSpriteName;
		
		awardSprite.MarkAsChanged();
		awardSprite.MakePixelPerfect ();
		// The native size is set first, then the width is fixed at 130 and the height follows the
		// sprite's aspect ratio.
		awardSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		awardSprite.width = 130;

		Item item = model.getItem ();


        // Braces are stripped from the description before it is shown.
        awardNeed.text = myModel.taskDescript.Replace("{", "").Replace("}", "");

		awardType.text = item.Count.ToString ();
		spLogo.spriteName = item.spriteName;

		// Three states: not complete, complete but unclaimed, and claimed. Only the middle state
		// enables the button's collider, so only that state can trigger GetAward.
		if (!myModel.isComplete) {
			labBtn.text = "未达成";
			gotBtn.GetComponent<BoxCollider>().enabled = false;
		} else if (!myModel.isGotAward) {
			labBtn.text = "领 取";
			gotBtn.GetComponent<BoxCollider>().enabled = true;
		}
        else
        {
			labBtn.text = "已领取";
            gotBtn.GetComponent<BoxCollider>().enabled = false;
		}
    }

    public void GetAward()
    {
        Debug.Log("GetAward");
        TaskManager.instance.getTaskAward(myModel);
        UIManager.instance.showAlertTip(WordConfig.GiveAward(myModel.taskRewardStr));//给予奖励提示
        // The rebuild re-sorts the list, so the claimed row moves into the claimed group at the
        // end.
        TaskPanelUI.instance.OnGetReward();
    }

    private UIAtlas CheckIconAtlas(string name)
    {
        if(name == "BearUIAtlas")
        {
            return GameConfig.instance.mainAtals;
        }
        else if(name == "BearPetAtlas")
        {
            return GameConfig.instance.petAtals;
        }else if(name == "ActivityAtlas")
        {
            return GameConfig.instance.activityAtals;
        }
        return null;
    }
}
