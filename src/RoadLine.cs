/*
 * Keeps an ordered list of route point Transforms. In the editor it draws an icon at each point
 * and a yellow line to the one before. GetChilds rebuilds that list from the children of
 * allPoints, sorted by the number in each name.
 */
using UnityEngine;

public class RoadLine : MonoBehaviour {
    [HideInInspector]
    public GameObject allPoints;
    public ScenePoints ScenesPoint;
    [HideInInspector]
    public Collider[] boxCollider;
    Mesh mesh;
    Vector3[] vertices;
    int id;
    [HideInInspector]
    public Color[] colors;
    [HideInInspector]
    public Vector2[] uv;
    [HideInInspector]
    public Vector3[] nor;

    string nameID = "";

    void OnDrawGizmos()
    {
        if (ScenesPoint != null)
        {
            if (ScenesPoint.Points != null)
            {
                for (int i = 0; i < ScenesPoint.Points.Length; i++)
                {
                    if (ScenesPoint.Points[i])
                    {
                        Gizmos.DrawIcon(ScenesPoint.Points[i].position, "TargetPosition.png");
                        if (i > 0)
                            Debug.DrawLine(ScenesPoint.Points[i].position, ScenesPoint.Points[i - 1].position, Color.yellow);
                    }
                }
            }
        }
    }

    void GetChilds()
    {
        if (ScenesPoint == null) ScenesPoint = new ScenePoints();
        // GetComponentsInChildren also returns allPoints' own Transform first, and it includes
        // grandchildren. The loops therefore start at 1, and the arrays are one shorter.
        Transform[] childs = allPoints.GetComponentsInChildren<Transform>();
        string[] names = new string[childs.Length - 1];
        int[] cnames = new int[childs.Length - 1];
        for (int i = 1; i < childs.Length; i++)
        {
            string nn = childs[i].name;
            int num = 0;
            // A child's rank is how many names carry a smaller number; numbers 5, 2 and 9 get
            // ranks 1, 0 and 2. Two equal numbers share a rank, so one slot stays null.
            for (int j = 1; j < childs.Length; j++)
            {
                if (CompareString(nn, childs[j].name) > 0)
                {
                    num++;
                }
            }
            cnames[i - 1] = num;
            Debug.Log("id:" + num);
        }
        Transform[] nchild = new Transform[childs.Length - 1];
        for (int i = 1; i < childs.Length; i++)
            nchild[cnames[i - 1]] = childs[i];
        ScenesPoint.Points = nchild;
    }
    int CompareString(string strA, string strB)
    {
        // A name must be "ScenePoint__" followed by an integer, or int.Parse throws. The result is
        // never 0: equal numbers give -1.
        int d = "ScenePoint__".Length;
        int id1 = int.Parse(strA.Substring(d));
        int id2 = int.Parse(strB.Substring(d));
        if (id1 > id2) return 1;
        else return -1;
    }
}

/// <summary>
/// Serializable, so Unity stores the name, speed and point list inline on the owning component.
/// </summary>
[System.Serializable]
public class ScenePoints
{
    public string SceneName;
    public float Speed;
    public Transform[] Points;
}
