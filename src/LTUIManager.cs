/*
 * Keeps a single scene-surviving UI controller that loads panel prefabs by name from Resources,
 * caches each instance in a name-keyed pool, and toggles them active instead of reloading. Panels
 * go under UIRoot, and their priority is stored as a negative local z. showUIList records shown
 * panels in first-shown order for the top-panel queries. Alert tips are spawned from a template
 * under AlertTipPanel, either left in place or moved along a timed two-leg path by a coroutine. A
 * few static helpers adjust widget depth and button sprites.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Collections;

public class UIManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it is only usable once this component has woken.
    /// </summary>
    public static UIManager instance;
   
    public Transform UIRoot;
    
    public GameObject AlertTipPanel;
    public GameObject AlertTip;
    public const string UIPrefabPath = "UI/";

    /// <summary>
    /// Hidden panels stay here, so showing them again reuses the same instance.
    /// </summary>
    Dictionary<string, GameObject> PanelsPool = new Dictionary<string, GameObject>();
    List<GameObject> showUIList;

	void Awake () {
        instance = this;
        showUIList = new List<GameObject>();
        // Both objects survive scene loads, so cached panels and tips persist across scenes.
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(AlertTipPanel);
	}

    public void showAlertTip(string tip)
    {
        // This tip is never moved or destroyed here.
        GameObject panel = Instantiate(AlertTip) as GameObject;
        panel.SendMessage("showTip", tip, SendMessageOptions.DontRequireReceiver);
        panel.transform.parent = AlertTipPanel.transform;
        panel.transform.localScale = Vector3.one;
    }
    //显示panel
    public void ShowPanel(string panelName,int priority = 0)
    {
        Debug.Log("ShowPanel : " + panelName);
        if (PanelsPool.ContainsKey(panelName))
        {
            PanelsPool[panelName].SetActive(true);
            // A cached panel only gets reactivated and repositioned; priority 3 gives local z -3.
            PanelsPool[panelName].transform.localPosition = Vector3.zero + Vector3.forward * (-priority);
        }
        else
        {
            GameObject panelPrefab = Resources.Load(UIPrefabPath + panelName, typeof(GameObject)) as GameObject;
            if (panelPrefab == null)
            {
                // A missing prefab is dropped silently and is neither pooled nor listed.
                return;
            }
            GameObject panel = Instantiate(panelPrefab) as GameObject;
            panel.SetActive(true);
            panel.transform.parent = UIRoot;
            panel.transform.localScale = Vector3.one;
            panel.transform.localPosition = Vector3.zero + Vector3.forward * (-priority);
            PanelsPool.Add(panelName, panel);
        }
        // Re-showing a listed panel leaves its place unchanged, so it does not become the top
        // panel again.
        if(!showUIList.Contains(PanelsPool[panelName]))showUIList.Add(PanelsPool[panelName]);
    }

    // A null priority shows the panel at the default priority 0.
    public void ShowPanel(string panelName, int? priority)
    {
        ShowPanel(panelName, priority ?? 0);
    }

    // Priority of the topmost shown panel (the highest -z), 0 when none is shown.
    public int GetTopPanelZ()
    {
        int z = 0;
        // Negative priorities give positive z, so they never raise the result above 0.
        foreach (GameObject p in showUIList) if (p != null) z = Mathf.Max(z, (int)-p.transform.localPosition.z);
        return z;
    }

    // The panel (direct child of UIRoot) that holds t.
    public Transform GetContainerPanel(Transform t)
    {
        while (t != null && t.parent != UIRoot) t = t.parent;
        // Returns null when t is not under UIRoot.
        return t;
    }

    // A tip that waits delay seconds, then moves from start to mid and on to end over time seconds.
    public void ShowAlertTip(string tip, int delay, float time, Vector3 start, Vector3 mid, Vector3 end)
    {
        StartCoroutine(MoveAlertTip(tip, delay, time, start, mid, end));
    }

    IEnumerator MoveAlertTip(string tip, int delay, float time, Vector3 start, Vector3 mid, Vector3 end)
    {
        // A delay of 0 or less spawns the tip in this frame.
        if (delay > 0) yield return new WaitForSeconds(delay);
        GameObject panel = Instantiate(AlertTip) as GameObject;
        panel.SendMessage("showTip", tip, SendMessageOptions.DontRequireReceiver);
        panel.transform.parent = AlertTipPanel.transform;
        panel.transform.localScale = Vector3.one;
        // The loop ends early if the tip is destroyed elsewhere.
        for (float t = 0; t < time && panel != null; t += Time.deltaTime)
        {
            // k runs 0 to 2. With time 2 and t 1.5, k is 1.5, which puts the tip halfway from mid
            // to end.
            float k = t / time * 2;
            panel.transform.localPosition = k < 1 ? Vector3.Lerp(start, mid, k) : Vector3.Lerp(mid, end, k - 1);
            yield return null;
        }
        if (panel != null) Destroy(panel);
    }

    // Raises (up) or lowers every widget under t by depth.
    public static void SetDepth(int depth, Transform t, bool up, bool includeInactive)
    {
        // For example, depth 5 with up false takes 5 from each widget's depth.
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>(includeInactive)) w.depth += up ? depth : -depth;
    }

    // Shows spriteName on the sprite and in every state of the button.
    public static void SetButtonSprite(UIButton button, UISprite sprite, string spriteName)
    {
        sprite.spriteName = spriteName;
        button.normalSprite = button.hoverSprite = button.pressedSprite = button.disabledSprite = spriteName;
    }

    //隐藏panel
    public void HidePanel(string panelName,bool isDestroy = false)
    {
        GameObject destPanel;
        if (PanelsPool.ContainsKey(panelName))
        {
            destPanel = PanelsPool[panelName];
            // The panel leaves the shown list even when it is only deactivated.
            showUIList.Remove(PanelsPool[panelName]);
            if (isDestroy)
            {
                PanelsPool.Remove(panelName);
                Destroy(destPanel);
            }
            else
            {
                destPanel.SetActive(false);                
            }
        }
        else 
        {
            // An unpooled child of UIRoot with this name is hidden and added to the pool, or
            // destroyed.
            if (UIRoot.FindChild(panelName) != null)
            {
                destPanel = UIRoot.FindChild(panelName).gameObject;
                if (isDestroy)
                {
                    Destroy(destPanel);
                }
                else
                {
                    destPanel.SetActive(false);
                    PanelsPool.Add(panelName, destPanel);
                }
            }
            else
            {
                Debug.Log("Can't HidePanel : " + panelName + " Because it not exist!");
            }
        }
    }

    public GameObject GetPanel(string panelName)
    {
        if (PanelsPool.ContainsKey(panelName))
        {
            return PanelsPool[panelName];
        }
        else
        {
            return null;
        }
    }
    
    //获取最上层panel
    public GameObject GetTopPanel()
    {
        // Returns the panel shown first among those still listed last, not the one with the
        // highest priority.
        if (showUIList.Count > 0) return showUIList[showUIList.Count - 1];       
        return null;
    }

    public void CallPanelFunction(string panelName, string function, object param = null)
    {
        GameObject panel = GetPanel(panelName);
        // Nothing happens when the panel is not pooled or has no matching method.
        if (panel != null) panel.SendMessage(function, param, SendMessageOptions.DontRequireReceiver);
    }

    public void DestroyMenuscenePanel()
    {
        HidePanel("MainPanel",true);
        RolesUI.Hide(true);
    }

    public void ShowGameStartPopWindows()
    {
    }
}
