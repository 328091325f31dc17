/*
 * Builds a drifting cloud. The first Validate replaces the object's children with a cloud sprite
 * and a shadow sprite placed a random distance below it. It then adds a looping linear
 * TweenPosition that crosses from one side (x between ±400 and ±1200) to the other at a random
 * height. ValidateTween re-aims that tween from the cloud's current spot unless locked, and
 * refreshes topY, which CompareTo uses to put the highest cloud first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CloudItem : MonoBehaviour, IComparable
{
    public TweenPosition tween;
    public UISprite spCloud;
    public UISprite spCloudShadow;
    [HideInInspector]
    public float topY;

    /// <summary>
    /// Vertical gap between cloud and shadow, drawn once in Validate from [minBetween, maxBetween];
    /// ValidateTween reuses it for the low-shadow check.
    /// </summary>
    private float between;

    /// <summary>
    /// When true, ValidateTween leaves the tween endpoints alone and only refreshes topY.
    /// </summary>
    public bool locked = false;

    /// <summary>
    /// 验证
    /// </summary>
    public void Validate(UIAtlas atla, float minBetween, float maxBetween, float centerY)
    {
        // Rebuilds only when fewer than two children exist, so a built cloud keeps its sprites;
        // any partial children are destroyed first, copied to a list so the Transform enumeration
        // is not changed while it is walked.
        if (transform.childCount < 2)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform child in transform)
            {
                list.Add(child.gameObject);
            }
            int cout = list.Count;
            for (int i = 0; i < cout; i++)
            {
                DestroyImmediate(list[i]);
            }
            list.Clear();
            list = null;

            spCloud = new GameObject().AddComponent<UISprite>();
            spCloud.transform.parent = transform;
            spCloud.name = "cloud";
            spCloud.atlas = atla;

            spCloud.spriteName = "daditu_1";
            spCloud.MakePixelPerfect();
            spCloud.depth = 501;

            spCloudShadow = new GameObject().AddComponent<UISprite>();
            spCloudShadow.transform.parent = transform;
            between = UnityEngine.Random.Range(minBetween, maxBetween);
            spCloudShadow.transform.localPosition =new Vector3(0, -between, 0);
            spCloudShadow.name = "cloud_shadow";
            spCloudShadow.atlas = atla;
            spCloudShadow.spriteName = "daditu_16";
            spCloudShadow.MakePixelPerfect();
            spCloudShadow.depth = 500;

            if (GetComponent<TweenPosition>() == null)
            {
                tween = gameObject.AddComponent<TweenPosition>();
                float y = UnityEngine.Random.Range(centerY - 640, centerY + 640);
                // 开始点
                float x = 0f;
                // Integer Random.Range excludes its max, so 51..99 (49 of 100 values) picks the
                // left side and 0..50 the right; start x lands in -1200..-401 or 400..1199.
                if (UnityEngine.Random.Range(0, 100) > 50)
                {
                    x = UnityEngine.Random.Range(-1200, -400);
                }
                else
                {
                    x = UnityEngine.Random.Range(400, 1200);
                }
                // Once from is stored, x is redrawn on the opposite side of zero so the path
                // always crosses the view, e.g. from -800 to a value in 400..1199.
                tween.from = new Vector3(x, y, 0);
                // 结束点
                if (x > 0)
                {
                    x = UnityEngine.Random.Range(-1200, -400);
                }
                else
                {
                    x = UnityEngine.Random.Range(400, 1200);
                }
                tween.to = new Vector3(x, y, 0);
                // Duration is a whole number of seconds in 10..59; Loop restarts at from after
                // each pass, and ignoreTimeScale keeps clouds moving when timeScale is zero.
                tween.duration = UnityEngine.Random.Range(10, 60);
                tween.method = UITweener.Method.Linear;
                tween.ignoreTimeScale = true;
                tween.style = UITweener.Style.Loop;

                // Keeps the shadow from sinking below -620 in the parent's space: with from.y =
                // -300 and between = 400, -700 < -600, so the shadow moves to local -320, which is
                // -620 overall.
                if (tween.from.y - between < -600f)
                {
                    spCloudShadow.transform.localPosition = new Vector3(0, -620 - tween.from.y, 0);
                }
                transform.localPosition = tween.from;

                topY = transform.localPosition.y + spCloud.transform.localPosition.y;
            }

        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void ValidateTween()
    {

        if (!locked)
        {
            // Re-aims only after the cloud has left its recorded start: the current position
            // becomes from, and a new end is drawn on the opposite side, as in Validate.
            if (transform.localPosition != tween.from)
            {
                float y = transform.localPosition.y;
                float x = transform.localPosition.x;
                
                tween.from = new Vector3(x, y, 0);
                // 结束点
                if (x > 0)
                {
                    x = UnityEngine.Random.Range(-1200, -400);
                }
                else
                {
                    x = UnityEngine.Random.Range(400, 1200);
                }
                tween.to = new Vector3(x, y, 0); 

                if (tween.from.y - between < -600f)
                {
                    spCloudShadow.transform.localPosition = new Vector3(0, -620 - tween.from.y, 0);
                }
   
            }
        }

        topY = transform.localPosition.y + spCloud.transform.localPosition.y;
    
    }

    /// <summary>
    /// Sorts by descending topY so the highest cloud comes first; obj must be a CloudItem or the
    /// cast throws.
    /// </summary>
    public int CompareTo(object obj)
    {
        CloudItem pd = (CloudItem)(obj);
        if (this.topY > pd.topY)
        {
            return -1;
        }
        else if (this.topY == pd.topY) //比较相等
        {
            return 0;
        }
        return 1;
    }
}
