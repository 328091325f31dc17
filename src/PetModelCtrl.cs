using UnityEngine;

/// <summary>
/// Shows a pet model's evolution stage: the children "level1".."level5" under the model, one at a
/// time.
/// </summary>
public class PetModelCtrl : MonoBehaviour
{
    public static int MaxPetLevel = 5;
    int level = 1;

    public void SetLevel(int evoLevel)
    {
        level = Mathf.Clamp(evoLevel, 1, MaxPetLevel);
        ShowLevel(level);
    }

    /// <summary>Shows the stage after the current one (the last stays the last).</summary>
    public void ShowNextModel()
    {
        ShowLevel(Mathf.Min(level + 1, MaxPetLevel));
    }

    void ShowLevel(int show)
    {
        Transform root = transform.childCount > 0 ? transform.GetChild(0) : transform;
        for (int i = 1; i <= MaxPetLevel; i++)
        {
            Transform t = root.FindChild("level" + i);
            if (t != null) t.gameObject.SetActive(i == show);
        }
    }
}
