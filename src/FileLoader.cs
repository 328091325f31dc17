/*
 * Loads remote images through a disk cache in the persistent data folder, with each file named by
 * its URL's hash code. Callers register either a UITexture or a callback per URL. Each request
 * then starts a load, from disk if the cached file exists or else from the network. The first load
 * to finish for a URL serves every waiter registered so far and removes them. Awake must run
 * before any request, since it creates the folder and both waiter maps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class FileLoader : MonoBehaviour
{
	public static FileLoader instance = null;
	private string path = "";

	public delegate void LoadImgCallback(Texture tex);
	private LoadImgCallback callback;

	private UITexture imgTexture;
	private LoadOverResault loadOverResault;

	private Dictionary<string, List<UITexture>> textureList = null;
	private Dictionary<string, List<LoadImgCallback>> methodList = null;

	public void loadAsyncImage(string url, UITexture _imgTexture)  {

		loadOverResault = LoadOverResault.SET;
		imgTexture = _imgTexture;

		// Waiters are grouped by URL. A second request for the same URL joins the list but still
		// starts its own load.
		if (!textureList.ContainsKey(url)) {
			List<UITexture> _tmpTempList = new List<UITexture>();
			_tmpTempList.Add(_imgTexture);
			textureList.Add(url, _tmpTempList);
		}else {
			textureList[url].Add(_imgTexture);
		}
		loadImg(url);
	}

	public void loadAsyncImage(string url, LoadImgCallback _callback) {

		loadOverResault = LoadOverResault.CALLBACK;
		callback = _callback;

		if (!methodList.ContainsKey(url)) {
			List<LoadImgCallback> _tmpTempList = new List<LoadImgCallback>();
			_tmpTempList.Add(_callback);
			methodList.Add(url, _tmpTempList);
		}else {
			methodList[url].Add(_callback);
		}
		loadImg(url);
	}

	private void loadImg(string url) {
		if (!File.Exists(path + url.GetHashCode())) {
			StartCoroutine(downloadImg(url));
		}else {
			StartCoroutine(loadLocalImg(url));
		}
	}

	IEnumerator downloadImg(string url) {
		var www = new WWW(url);   
		yield return www;
		Texture2D tempTex = www.texture;
		// Only an error-free download is written to the cache. On error the texture is still
		// passed on to the waiters.
		if (string.IsNullOrEmpty(www.error)) {
			byte[] tempBytes = tempTex.EncodeToPNG();
			File.WriteAllBytes (path + url.GetHashCode(), tempBytes);
		}
		onImgLoadComplete(tempTex, url);
	}

	IEnumerator loadLocalImg(string url) {
		// Reads the cached PNG back through WWW using a file URL.
		string imgUrl = "file:///" + path + url.GetHashCode();
		var www = new WWW(imgUrl);
		yield return www;
		onImgLoadComplete(www.texture, url);
	}

	private void onImgLoadComplete(Texture img, string url){
		// Both waiter maps are served for the completed URL.
		if (textureList.ContainsKey(url)) {
			List<UITexture> _list = null;
			List<string> _tmpKeys = new List<string>(textureList.Keys);
			// Keys are copied first so the entry can be removed while looping. Later loads for the
			// same URL then find no waiters.
			foreach (var tempKey in _tmpKeys) 
			{
				var key = tempKey;
				if (key == url)
				{
					if (textureList[key] != null) {
						_list = textureList[key];
						foreach (UITexture tex in _list) {
							if (tex != null) tex.mainTexture = img;
						}
					}
					textureList.Remove(key);
				}
			}
		}
		if (methodList.ContainsKey(url)) {
			List<LoadImgCallback> _list = null;
			List<string> _tmpKeys = new List<string>(methodList.Keys);
			foreach (var tempKey in _tmpKeys) 
			{
				var key = tempKey;
				if (key == url)
				{
					if (methodList[key] != null) {
						if (methodList[key] != null) {
							_list = methodList[key];
							foreach (LoadImgCallback func in _list) {
								if (func != null) func(img);
							}
						}
						methodList.Remove(key);
					}
				}
			}
		}
	}

	void Awake () {
		path = Application.persistentDataPath + "/ImageCache/";
		if (!Directory.Exists(path)) {
			Directory.CreateDirectory(path);
		}
		instance = this;
		textureList = new Dictionary<string, List<UITexture>>();
		methodList = new Dictionary<string, List<LoadImgCallback>>();
	}
}
