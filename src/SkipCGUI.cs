/*
 * Button handler that ends the cutscene through the interface's overCg.
 */
using UnityEngine;

public class SkipCGUI : MonoBehaviour 
{
    public void SkipCG()
    {
        LTUIInterface.instance.mInf.overCg();
    }
}
