/*
 * Switches between the map panels listed in maps and keeps its object across scene loads. ShowMap
 * without arguments picks a map by comparing the bear's standing level with each map's fromLevel,
 * then ShowMap(int) hides the previous panel, shows the chosen one and updates the arrow buttons.
 * ShowPre and ShowNext wrap around the list. Any switch or Hide is refused while the current map's
 * animation is still running.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

[System.Serializable]
public class MapInfo
{
    public string Name;
    public int fromLevel;

}
public class UIMapManager : MonoBehaviour
{
    public static UIMapManager instance;
    /// <summary>
    /// The selection loop in ShowMap assumes ascending fromLevel values.
    /// </summary>
    public List<MapInfo> maps;
    public int curMapIndex; 
    int preMapIndex;
    public LevelMapUI curMap;
    private int lastUnlockLevelId = -1;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
        lastUnlockLevelId = PlayerUtils.GetInt("lastUnlockLevelIdInMap", 0);
    }

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// From the first map this wraps to the last.
    /// </summary>
    public void ShowPre()
    {
        if (curMapIndex == 0)
        {
            curMapIndex = 0;
            ShowMap(maps.Count - 1);
        }
        else
        {
            ShowMap(curMapIndex - 1);
        }

    }
    public void ShowNext()
    {
        // From the last map this wraps to the first.
        if (curMapIndex >= (maps.Count - 1))
        {
            curMapIndex = (maps.Count - 1);
            ShowMap(0);
        }
        else
        {
            ShowMap(curMapIndex + 1);
        }
    }
    public void CheckButton()
    {
        // Only the end maps change the buttons; a middle map leaves them as the previous call set
        // them.
        if (curMapIndex == 0)
        {
            curMap.ShowButton(false, true);
        }
        else if (curMapIndex == maps.Count - 1)
        {
            curMap.ShowButton(true, false);
        }
       
    }
    public void ShowMap(int mapIndex)
    {
        String name = maps[mapIndex].Name;
        // Showing the map already current skips the hide and the animation check.
        if(mapIndex!=curMapIndex){

            String preMap=maps[curMapIndex].Name;
            // A running animation aborts the whole switch, leaving curMapIndex unchanged.
            if (!CheckStatue(preMap))
            {
                return;
            }
            UIManager.instance.HidePanel(preMap, false);
        }

        lastUnlockLevelId = PlayerUtils.GetInt("lastUnlockLevelIdInMap", 0);
        int count = 0;
        if (ModelLevelManager.instance.CurBearStandAt > 0
            || ModelLevelUIController.ModelLevelImpl.KeepLevelPositioinStart())
        {
            count = ModelLevelManager.instance.CurBearStandAt;
        }
        else
        {
            count = ItemManager.instance.GetItem(ItemID.CURBEARSTANDAT).Count;
        }
        count = Math.Min(0, count);
        // True when the panel has not been created yet, which ShowPage receives as its first
        // argument.
        bool needReShow = UIManager.instance.GetPanel(name) == null;
        UIManager.instance.ShowPanel(name, 0);
        LevelMapUI map = UIManager.instance.GetPanel(name).GetComponent<LevelMapUI>();
        curMap = map;
        map.ShowPage(needReShow, true);
        PlayerUtils.Save("lastUnlockLevelIdInMap", count);
        
        // Indices change only after the new panel is shown, so CheckButton sees the new map.
        preMapIndex = curMapIndex;
        curMapIndex = mapIndex;
        CheckButton();

    }
    public void ShowMap()
    {
        int count = 0;
        if (ModelLevelManager.instance.CurBearStandAt > 0
            || ModelLevelUIController.ModelLevelImpl.KeepLevelPositioinStart())
        {
            count = ModelLevelManager.instance.CurBearStandAt;
        }
        else
        {
            count = ItemManager.instance.GetItem(ItemID.CURBEARSTANDAT).Count;
        }
        // The position never exceeds the stored item count.
        count = Math.Min(
            count,
            ItemManager.instance.GetItem(ItemID.CURBEARSTANDAT).Count);
        
        int mapsCount = maps.Count;
        int selectedMapIndex = 0;
        // With fromLevel values 0, 20, 40, a count of 25 selects map 1 and 50 selects map 2; a
        // count below every fromLevel matches nothing and also ends on the last map.
        for (int i = 0; i < mapsCount; i++)
        {
            if (i == mapsCount - 1)
            {
                selectedMapIndex = i;
            }
            else
            {
                if (count >= maps[i].fromLevel && count < maps[i + 1].fromLevel)
                {
                    selectedMapIndex = i;
                    break;
                }
            }
        }
        ShowMap(selectedMapIndex);
    }

    /// <summary>
    /// Returns false only when the panel exists, has a LevelMapUI and an animation controller, and
    /// that animation is unfinished.
    /// </summary>
    private bool CheckStatue(String panelName)
    {
        var panel = UIManager.instance.GetPanel(panelName);
        if (panel != null)
        {
            var mapUI = panel.GetComponent<LevelMapUI>();
            if (mapUI != null)
            {
                if (mapUI.animaControl != null)
                {
                    if (!mapUI.animaControl.isAnimaFinished)
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Uses the same animation guard as switching, so Hide does nothing while the map is animating.
    /// </summary>
    public void Hide(bool backToMenu = false)
    {
        String preMap = maps[curMapIndex].Name;
        if (!CheckStatue(preMap))
        {
            return;
        }
        if (curMap != null && curMap.gameObject.activeSelf)
        {
            // The jump flag is cleared only while the map object is active; the drop box is hidden
            // either way.
            curMap.intentToJump = false;
        }
        if (curMap != null)
        {
            curMap.dropBoxController.Hide();
        }
        UIManager.instance.HidePanel(preMap, false);
        if (backToMenu)
        {
            ModelLevelUIController.ModelLevelImpl.BackToMenu();
        }
    }


}
