using UnityEngine;

/// <summary>Which face animation plays (1, 2, ...), read by HumanFace to pick the mouth.</summary>
public class Animations : MonoBehaviour
{
    public int AnimID;
}
