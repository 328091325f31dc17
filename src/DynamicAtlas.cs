/*
 * Loads a UIAtlas by name from an asset bundle at a URL and applies its sprites to UISprite
 * widgets, with one component per atlas kept alive across scenes. Create builds the host object,
 * starts the download through Init and registers the instance by atlas name for Get. SetSprite
 * applies a sprite at once when the atlas is loaded. Otherwise it queues the request and starts a
 * download if none is running, and Download replays the queue once the atlas arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DynamicAtlas : MonoBehaviour {


    private UIAtlas atlas;
    private string url;
    private string atlasName;

    /// <summary>
    /// Registry used by Get; a second Create with the same name replaces the entry.
    /// </summary>
    private static Dictionary<string, DynamicAtlas> mAtlasMap = new Dictionary<string, DynamicAtlas>();
    private static Dictionary<string, string> mDynamicAtlasUrlMap = new Dictionary<string, string>();
    /// <summary>
    /// Requests made before the atlas loaded, keyed by widget, so a later request for the same
    /// widget overwrites the earlier one.
    /// </summary>
    private Dictionary<UISprite,DynamicAtalsCachingItem> caching = new Dictionary<UISprite,DynamicAtalsCachingItem>();

    /// <summary>
    /// True while Download runs, so SetSprite does not start a second download.
    /// </summary>
    private bool isDowning = false;

    /// <summary>
	/// 创建动态图集
	/// </summary>
	/// <param name="url">ulr 形如 http://www.baidu/image/myatlas .. 不需要写图片名称</param>
	/// <param name="atlasName">atlasName 当前图集的名称</param>
	/// <returns>返回动态图集DynamicAtlas</returns>
	public static DynamicAtlas Create(string url, string atlasName)
	{
		DynamicAtlas atlas = null; 
		GameObject atlasRoot = new GameObject("DynamicAtlas");
		atlas = atlasRoot.AddComponent<DynamicAtlas>();
		
		atlas.Init(url, atlasName);
		
		mAtlasMap[atlasName] = atlas;
        mDynamicAtlasUrlMap[atlasName] = url;
        DontDestroyOnLoad(atlasRoot);
		
		return atlas;
	}
	
	public static DynamicAtlas Get(string atlasName)
	{
		if(mAtlasMap.ContainsKey(atlasName))
		{
			return mAtlasMap[atlasName];
		}
		return null;
	}
	
	private void Init(string url, string atlasName)
	{
		this.url = url;
		this.atlasName = atlasName;
		StartCoroutine(Download());
	}

	private IEnumerator Download()
	{
        isDowning = true;
        WWW www = WWW.LoadFromCacheOrDownload(url, 1);
		yield return www;
		try
		{
			if(string.IsNullOrEmpty(www.error))
			{
				AssetBundle assetBundle = www.assetBundle; 
				www.Dispose();
				www = null;
				atlas = assetBundle.Load(atlasName, typeof(UIAtlas)) as UIAtlas;
				// Unloading with false frees the bundle but keeps the atlas already loaded from
				// it.
				assetBundle.Unload(false);

                IEnumerator<UISprite> itor = caching.Keys.GetEnumerator();
                if (itor != null && atlas != null)
                {
                    while (itor.MoveNext())
                    {
                        DynamicAtalsCachingItem item = caching[itor.Current];
                        // atlas is set by now, so each replayed call applies directly instead of
                        // queuing again.
                        SetSprite(item.spLogo, item.spriteName, item.isPerfect);
                        
                    }
                    caching.Clear();
                }
             }
		}
		catch
		{
		}
		finally
		{
			// Cleared even when loading fails, so the next SetSprite made with no atlas retries
			// the download.
			isDowning = false;	
		}
	}

    public void SetSprite(UISprite spLogo, string spriteName, bool perfect)
    {
        try
        {
            if (spLogo != null && atlas != null)
            {
                spLogo.atlas = atlas;
                spLogo.spriteName = spriteName;
                if (perfect)
                {
                    spLogo.MakePixelPerfect();
                }
            }
            else if (atlas == null)
            {
                DynamicAtalsCachingItem item = new DynamicAtalsCachingItem();
                item.spLogo = spLogo;
                item.spriteName = spriteName;
                item.isPerfect = perfect;
                caching[spLogo] = item;

                if (!isDowning)
                {
                    StartCoroutine(Download());
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("加载动态图集报错 ： " + e.Message);
        }
    }
}


internal class DynamicAtalsCachingItem { 

    public UISprite spLogo;
    public string spriteName;
    public bool isPerfect = false;

}
