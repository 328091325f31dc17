/*
 * Gesture hint overlay. ShowWithDuration stores a duration and a click target, then starts the
 * Show coroutine. Show hides every hint panel, activates the panel for the requested gesture, then
 * waits duration seconds. Nothing after the wait hides the panel, so it stays up until Hide or
 * another Show runs.
 */
using UnityEngine;
using System.Collections;

public class TutorialUI : MonoBehaviour {
    public GameObject leftPanel;
    public GameObject rightPanel;
    public GameObject upPanel;
    public GameObject downPanel;
    public GameObject riderPanel;
    public GameObject darkPanel;
    public GameObject cur;
	public GameObject clickTarget;
    private int type = 0;//1手绘 2 构建
    private int path = 0;//1.左右走地面，上下走森林 2.左右走森林
    private float duration;
    private Camera mainCamera;
    public UILabel contentLabel;
    private bool showClick;
    private bool showTip;
    private float showTipTime;
    private Vector3 clickPos;
	/// <summary>
	/// Returns to a blank state each time the panel is enabled.
	/// </summary>
	void OnEnable () {
        mainCamera = Camera.main;
        showClick = false;
        Hide();
	}


    public void SetData(int _type, int _path)
    {
        type = _type;
        path = _path;
    }

    public void ShowWithDuration(Gesture id = Gesture.Left, GameObject _clickTarget = null, float _duration = 2)
    {
        duration = _duration;
        clickTarget = _clickTarget;
        // Started by name, so the string must match the Show method. id is passed as its single
        // argument.
        StartCoroutine("Show", id);
    }
    public IEnumerator Show(Gesture id)
    {
        Hide();
        switch (id)
        {
            case Gesture.Left:
                ShowLeft();
                break;
            case Gesture.Right:
                ShowRight();
                break;
            case Gesture.Click:
                ShowClick();
                break;
            case Gesture.Up:
                ShowUp();
                break;
            case Gesture.Down:
                ShowDown();
                break;
            case Gesture.Dark:
                ShowDark();
                break;
            case Gesture.Slingshot_1:
                ShowSlingshot(1);
                break;
            case Gesture.SlingShot_2:
                ShowSlingshot(2);
                break;
            case Gesture.MeshRoom:
                ShowMeshRoom();
                break;
            // The river gesture uses riderPanel.
            case Gesture.River:
                ShowRiver();
                break;
        }
        yield return new WaitForSeconds(duration);
    }
    public void ShowLeft()
    {
        cur = leftPanel;
        cur.SetActive(true);
    }
    public void ShowRight()
    {
        cur = rightPanel;
        cur.SetActive(true);
    }
    public void ShowUp()
    {
        cur = upPanel;
        cur.SetActive(true);
    }
    public void ShowDown()
    {
        cur = downPanel;
        cur.SetActive(true);
    }
    public void ShowDark()
    {
        cur = darkPanel;
        cur.SetActive(true);
    }
    public void ShowMeshRoom()
    {
      
    }
    public void ShowRiver()
    {
        cur = riderPanel;
        cur.SetActive(true);
    }
    /// <summary>
    /// The slingshot steps reuse existing panels: step 1 shows the down hint and step 2 the up
    /// hint. Any other step shows nothing.
    /// </summary>
    public void ShowSlingshot(int step)
    {
        switch (step)
        {
            case 1:
                ShowDown();
                break;
            case 2:
                ShowUp();
                break;
        }
    }
    public void ShowClick()
    {
        showClick = true;
    }

    /// <summary>
    /// Deactivates all six hint panels. cur still points at the last one shown.
    /// </summary>
    public void Hide()
    {
        leftPanel.SetActive(false);
        rightPanel.SetActive(false);
        upPanel.SetActive(false);
        downPanel.SetActive(false);
        darkPanel.SetActive(false);
        riderPanel.SetActive(false);
    }

    public void ShowTip(string tipString, float time)
    {
        showTip = true;
        contentLabel.text = tipString;
        showTipTime = time;
    }
}
