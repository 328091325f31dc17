/*
 * Plays the map's reveal sequence. PlayAnima hides everything, then each AnimaGroup in turn scales
 * its items up from zero, and PlayGroup waits the group's deltay before PlayNext moves on. After
 * the last group, two callback chains run side by side through levelGroup: one scales in each
 * MapItem background, the other plays each point animation, and each item starts the next when it
 * finishes. onEndCallback fires from whichever chain finishes second. Scales recorded in Awake are
 * the targets for groups whose minSize equals maxSie.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 地图动画播放控制 为地图Root上的组件
/// </summary>
public class MapAnimationControl : MonoBehaviour
{
    /// <summary>
    /// 组列表
    /// </summary>
    public List<AnimaGroup> groups = new List<AnimaGroup>(); 
    /// <summary>
    /// 是否第一次播放
    /// </summary>
    private bool isFirstPlay = true;
    /// <summary>
    /// 当前组id
    /// </summary>
    private int curGroupId = 0;
    /// <summary>
    /// 记录物体初始尺寸
    /// </summary>
    private Dictionary<GameObject, Vector3> sizeMap = new Dictionary<GameObject, Vector3>();
    /// <summary>
    /// 动画是否播放结束
    /// </summary>
    public bool isAnimaFinished = false;
    /// <summary>
    /// 关卡节点帧动画
    /// </summary>
    public LevelAnimaGroup levelGroup;
    /// <summary>
    /// 背景渐隐动画
    /// </summary>
    public AnimationCurve curve;

    /// <summary>
    /// 当前正在播放关卡地图节点序列帧动画的索引
    /// </summary>
    private int curLevelMapPointAnimaIndex = 0;

    /// <summary>
    /// 当前正在播放关卡权杖帧动画的索引
    /// </summary>
    private int curLevelMapStarAnimaIndex = 0;

    /// <summary>
    /// 当前正在播放关卡权杖逐渐变小隐没动画
    /// </summary>
    private int curLevelMapBackAnimaIndex = 0;

    /// <summary>
    ///背景是否播放结束 
    /// </summary>
    private bool isBackAnimaEnd = false;

    /// <summary>
    /// 地图节点动画是否播放结束停止
    /// </summary>
    private bool isPointAnimaEnd = false;

    /// <summary>
    /// Set by PlayAnima; the back and point chains invoke it directly, so PlayAnima needs a
    /// non-null callback.
    /// </summary>
    private CallBack_Void onEndCallback;


    private int curLevelIndex;

    /// <summary>
    /// Records each group item's starting localScale once per object, even if it is listed in
    /// several groups, and strips null entries so later loops and sizeMap lookups see only real
    /// objects; levelGroup is not scanned here.
    /// </summary>
    void Awake()
    {
        int cout = groups.Count;
        AnimaGroup item;
        for (int i = 0; i < cout; i++)
        {
            item = groups[i];
            int scout =item.items.Count; 
            List<GameObject> tmp = new List<GameObject>();
            for (int j = 0; j < scout; j++)
            {
                GameObject go= item.items[j];
                if (go != null)
                {
                    if (!sizeMap.ContainsKey(go))
                    {
                        sizeMap.Add(go, go.transform.localScale);
                    }
                }
                else
                {
                    // Nulls are collected and removed after the loop so the list is not changed
                    // while it is indexed.
                    tmp.Add(go);
                }
            }
            scout = tmp.Count;
            for (int j = 0; j < scout; j++)
            {
                GameObject go = tmp[j];
                item.items.Remove(go);
            }
            tmp.Clear();
            tmp = null;

         
        }
    }

    void OnEnable()
    {
    }

    public void PlayAnima(CallBack_Void onEnd)
    {
        isAnimaFinished = false;
        onEndCallback = onEnd;
        curLevelIndex = 0;
        curLevelMapStarAnimaIndex = curLevelMapPointAnimaIndex= curLevelMapBackAnimaIndex = 0;
        isPointAnimaEnd= isBackAnimaEnd = false;
        curGroupId = 0;
        // StopCoroutine by name stops coroutines started with that same string, as PlayNext does,
        // so a group still waiting from an earlier call cannot call PlayNext again.
        StopCoroutine("PlayGroup");//防止上次的动画还没结束继续播放可能出问题在这里关闭掉
        HideItems();
        PlayNext();
    }


    private void HideItems()
    {
        int cout = groups.Count;
        AnimaGroup item;
        for (int i = 0; i < cout; i++)
        {
            item = groups[i];
            Reset(item);
        }
        ResetMapItem(levelGroup);
    }

    private void Reset(AnimaGroup group)
    {
        int cout = group.items.Count;
        GameObject item;
        for (int i = 0; i < cout; i++)
        {
            item = group.items[i];
            item.transform.localScale =  Vector3.zero;
        }
    }

    /// <summary>
    /// Level items start with their background scaled to zero and their point hidden; every entry
    /// must carry a MapItem.
    /// </summary>
    private void ResetMapItem(AnimaGroup group)
    {
        int cout = group.items.Count;
        GameObject item;
        MapItem mItem;
        for (int i = 0; i < cout; i++)
        {
            item = group.items[i];
            mItem = item.GetComponent<MapItem>();
            mItem.rlBackground.transform.localScale = Vector3.zero;
            mItem.HidePoint();
        }
    }
    /// <summary>
    /// 播放下一组
    /// </summary>
    private void PlayNext()
    {
        // StartCoroutine runs PlayGroup up to its first yield at once, and the increment below
        // happens before that wait ends, so the next PlayNext sees the following index; with two
        // groups, indices 0 and 1 play, then index 2 takes the else branch.
        if (groups.Count > curGroupId)
        {
            StartCoroutine("PlayGroup", groups[curGroupId]);
        }
        else
        {
            int cout = levelGroup.items.Count;
            GameObject item;
            MapItem mItem;
            for (int i = 0; i < cout; i++)
            {
                item = levelGroup.items[i];
                mItem = item.GetComponent<MapItem>();
                mItem.HidePoint();
            }
            // Marks the end of the group stage only; the level chains start right after.
            isAnimaFinished = true;
            PlayNextLevelBackAnima();
            PlayNextLevelPointAnima();
        }
        curGroupId ++;
    }

    /// <summary>
    /// 播放下一个地图点的动画
    /// </summary>
    private void PlayNextLevelPointAnima()
    {
		// Each MapItem gets this method as its completion callback, so items play one after
		// another; the index is advanced before the call so the callback reads the next item.
		if (curLevelMapPointAnimaIndex < levelGroup.items.Count)
		{
            GameObject item = levelGroup.items [curLevelMapPointAnimaIndex].gameObject;
			MapItem mItem = item.GetComponent<MapItem> ();
            curLevelMapPointAnimaIndex++;

			mItem.PlayPointAnima (levelGroup.pointTimeDelay, PlayNextLevelPointAnima);

		}
		else
		{
            // Whichever of the point and back chains ends second triggers onEndCallback, so it
            // fires once per PlayAnima.
            isPointAnimaEnd = true;
            if (isBackAnimaEnd)
            {
                onEndCallback();
            }
		}

    }

    private void PlayNextLevelStarAnima()
    {
        if (curLevelMapStarAnimaIndex < levelGroup.items.Count)
        {
            GameObject item = levelGroup.items[curLevelMapStarAnimaIndex].gameObject;
            MapItem mItem = item.GetComponent<MapItem>();
            // An item plays its star animation only while the Scepter count is at least its level
            // minus one: with 3 scepters a level-4 item plays, a level-5 item stops the chain, and
            // later items are not reached.
            if (ItemManager.instance.GetItem(ItemID.Scepter).Count >= mItem.level-1)
            {
                curLevelMapStarAnimaIndex++;

                mItem.PlayStarAnima(levelGroup.startTimeDelay, curve, PlayNextLevelStarAnima);
            }
            else
            {
                // On stopping, the delayed end callback runs only if the back chain has already
                // ended.
                if (onEndCallback != null && isBackAnimaEnd)
                {
                    StartCoroutine("OnLevelMapEnd");
                }
            }
           
        }
        else
        {
            if (onEndCallback != null && isBackAnimaEnd)
            {
                StartCoroutine("OnLevelMapEnd");
            }
        }
    }

    private void PlayNextLevelBackAnima()
    {
        if (curLevelMapBackAnimaIndex < levelGroup.items.Count)
        {
            GameObject item = levelGroup.items[curLevelMapBackAnimaIndex].gameObject;
            MapItem mItem = item.GetComponent<MapItem>();
            curLevelMapBackAnimaIndex++;
            // Background scale-in uses levelGroup.timeTime and the shared curve, chaining to the
            // next item on completion.
            mItem.PlayBackAnima(levelGroup.timeTime, curve, PlayNextLevelBackAnima);

        }
        else
        {
            isBackAnimaEnd = true;
            if (isPointAnimaEnd)
            {
				onEndCallback();
            }
        }
    }

    // 延迟后回调结束
    IEnumerator OnLevelMapEnd()
    {
        // levelGroup.deltay serves here as the pause before the end callback.
        yield return new WaitForSeconds(levelGroup.deltay);
        onEndCallback();
    }

    // 开始下一个权杖动画
    IEnumerator PlayStarAnima()
    {
        PlayNextLevelStarAnima();
        yield return null;

    }

    /// <summary>
    /// 播放组，即缩放动画
    /// </summary>
    /// <param name="group"></param>
    /// <returns></returns>
    IEnumerator PlayGroup(AnimaGroup group)
    {
        int cout = group.items.Count;
        GameObject g;
        for (int i = 0; i < cout; i++)
        {
            g = group.items[i];
            TweenScale tween = g.GetComponent<TweenScale>();
            // The TweenScale is created once and reused; later plays only rewind it, so from, to,
            // duration and curve keep their first values, including any random size picked then.
            if (tween == null)
            {
                tween = g.AddComponent<TweenScale>();
                
                tween.from = Vector3.zero;
                // Equal bounds return the item to its Awake scale; otherwise it grows to a uniform
                // random scale in [minSize, maxSie], e.g. 0.8..1.2.
                if (group.minSize == group.maxSie)
                {
                    tween.to = sizeMap[g];
                }
                else
                {
                    tween.to = UnityEngine.Random.Range(group.minSize, group.maxSie) * Vector3.one;
                }
                tween.ignoreTimeScale = true;
                tween.duration = group.timeTime;
                tween.animationCurve = curve;
            }
            else
            {
                tween.ResetToBeginning();
            }
            
            if (tween == null)
            {
                Debug.Log("tween is null for " + g.name);
            }
            else
            {
                tween.Play();
            }
        }
        // All items in the group start together; the next group begins after deltay seconds,
        // however long the tweens last.
        yield return new WaitForSeconds(group.deltay);
        PlayNext();
    }
}
/// <summary>
/// 动画组
/// </summary>
[System.Serializable]
public class AnimaGroup
{
    /// <summary>
    /// 物体列表，播放顺序按此索引
    /// </summary>
    public List<GameObject> items;
    /// <summary>
    /// 每一组播放间隔时间
    /// </summary>
    public float deltay = 0.1f;
    /// <summary>
    /// 播放动画时间
    /// </summary>
    public float timeTime = 0.1f;
    /// <summary>
    /// 缩放的最小值
    /// </summary>
    public float minSize = 1;
    /// <summary>
    /// 缩放的最大值
    /// </summary>
    public float maxSie = 1;
}
/// <summary>
/// 关卡动画组
/// </summary>
[System.Serializable]
public class LevelAnimaGroup : AnimaGroup
{

    /// <summary>
    /// 播放关卡节点帧动画的间隔时间
    /// </summary>
    public float pointTimeDelay = 0.1f;


    /// <summary>
    /// 播放权杖的间隔时间
    /// </summary>
    public float startTimeDelay = 0.03f;
}
/// <summary>
/// 引导地图节点
/// </summary>
[System.Serializable]
public class GuidInLevelMap
{
    /// <summary>
    /// 节点
    /// </summary>
    public GameObject rlContent;
    /// <summary>
    /// 底遮罩
    /// </summary>
    public UISprite spShader;
    /// <summary>
    /// 触摸动画
    /// </summary>
    public UISprite spFinger;
}
