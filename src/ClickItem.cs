/*
 * A timed click target whose sprite changes as it ages; it can be removed at once or after a short
 * scale-and-fade effect. Its owner polls Updata, which compares real time since startTime against
 * lifeTime. Once the target has expired, Updata only clears isShow and leaves destruction to the
 * caller.
 */
using UnityEngine;
using System.Collections;

public class ClickItem : MonoBehaviour
{
    public bool isShow = true;
    public float startTime;
    public float lifeTime;
    public Vector3 position;
    public float clickDistance;

    public int id;
    /// <summary>
    /// 销毁自己
    /// </summary>
    public void Hide()
    {
        Debug.Log("this one is destroy  " + startTime);
        Destroy(gameObject);
    }

    public void ClickDestroy()
    {
        StartCoroutine(HidenAfterTween());
    }

    IEnumerator HidenAfterTween()
    {
        // The target grows to 1.5 times its current scale while fading to transparent, both over
        // 0.1 seconds.
        Vector3 pos = transform.localScale * 1.5f;
        TweenScale.Begin(gameObject, 0.1f, pos);
        TweenAlpha.Begin(gameObject, 0.1f, 0f);
        // The wait before destroying is 1.2 s, although the visible effect ends after 0.1 s.
        yield return new WaitForSeconds(1.2f);
        Destroy(this);
    }

    public void SetSprite(string spriteName)
    {
        GetComponent<UISprite>().spriteName = spriteName;
    }

    public void SetPosition(Vector3 setPosition)
    {
        position = setPosition;
        transform.localPosition = position;
    }

    public void Updata()
    {
        // realtimeSinceStartup keeps aging the target while timeScale is zero. Example: with
        // lifeTime 3, "gq_bossdianjihong" appears after 1 s, "gq_bossdianjihuang" after 2 s, and
        // isShow turns false after 3 s.
        float currentTime = Time.realtimeSinceStartup - startTime;

        if (currentTime > lifeTime)
        {
            isShow = false;
        }
        else if (currentTime > lifeTime * 2f / 3f)
        {
            SetSprite("gq_bossdianjihuang");
        }
        else if (currentTime > lifeTime / 3f)
        {
            SetSprite("gq_bossdianjihong");
        }
    }
}
