/*
 * Draws a row of lit or dark heart or star sprites for a life count, finding children named
 * heart1, heart2 and so on, or start1, start2 and so on, by index.
 */
using UnityEngine;


public class Hearts : MonoBehaviour {


    void UpdateHearts(int life)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < transform.childCount; i ++)
        {
            // Each child index i needs a child named heart(i+1); FindChild returns null for a
            // missing name and the next line then throws.
            Transform t = transform.FindChild("heart" + (i + 1));
            // Example: life 2 with three children lights heart1 and heart2 and darkens heart3.
            t.GetComponent<UISprite>().spriteName = (i < life) ? "blood_light" : "blood_dark";
        }
    }

    void HideAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void UpdateStarts(int life)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.FindChild("start" + (i + 1));
            t.GetComponent<UISprite>().spriteName = (i < life) ? "sj_shixing" : "sj_kongxing";
            t.GetComponent<UISprite>().MakePixelPerfect();
        }
    }
}
