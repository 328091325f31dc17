/// <summary>Inspector group of the in-run upgrade page's cost widgets (nothing reads it yet).</summary>
[System.Serializable]
public class CostObjInfo
{
}
