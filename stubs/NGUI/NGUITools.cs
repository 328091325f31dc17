// Stands in for NGUI's NGUITools helpers that the game calls.
using UnityEngine;

public static class NGUITools
{
    static AudioSource mSource;

    // A copy of the prefab under the parent, on the parent's layer, at the parent's origin.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        SetChildLayer(go.transform, layer);
    }

    public static void SetChildLayer(Transform t, int layer)
    {
        foreach (Transform child in t) SetLayer(child.gameObject, layer);
    }

    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

    // The camera that sits on that layer, else the main camera.
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
            if (((Camera)o).gameObject.layer == layer) return (Camera)o;
        return Camera.main;
    }

    public static AudioSource PlaySound(AudioClip clip)
    {
        if (clip == null) return null;
        if (mSource == null)
        {
            GameObject go = new GameObject("NGUI Sound");
            Object.DontDestroyOnLoad(go);
            mSource = go.AddComponent<AudioSource>();
        }
        mSource.PlayOneShot(clip);
        return mSource;
    }
}
