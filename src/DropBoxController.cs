using UnityEngine;

/// <summary>
/// The gift box that may drop on the map or a result page, when the server allows drop boxes.
/// Its chance comes from the server switch "dropBoxRate": "map,win,lose" percents.
/// </summary>
public class DropBoxController : MonoBehaviour
{
    public GameObject box;

    /// <summary>enterTimes is the map's entry count; below 0 it is a result page (isWin).</summary>
    public void TryDrop(int enterTimes, bool isWin)
    {
        Hide();
        UI_LevelModelInter impl = ModelLevelUIController.ModelLevelImpl;
        if (impl == null || !impl.DropBox()) return;
        string[] rates = impl.GetDropBoxRate().Split(',');
        int index = enterTimes >= 0 ? 0 : isWin ? 1 : 2;
        int rate = 0;
        if (index < rates.Length) int.TryParse(rates[index], out rate);
        if (box != null && Random.Range(0, 100) < rate) box.SetActive(true);
    }

    public void Hide()
    {
        if (box != null) box.SetActive(false);
    }

    /// <summary>Opening the box offers the pushed gift.</summary>
    public void OnClickBox()
    {
        Hide();
        ModelLevelUIController.ModelLevelImpl.ShowGift("DropBox", true, 0);
    }
}
