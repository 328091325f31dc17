/*
 * Panel script whose close handler hides GifPanel through UIManager; the buy handler does nothing.
 */
using UnityEngine;

public class GifUI : MonoBehaviour {


    public void OnClose()
    {
        UIManager.instance.HidePanel("GifPanel",false);
    }

    public void OnBuyGif()
    {

    }
}
