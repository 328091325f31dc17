// Stands in for NGUI's widgets (UIRect, UIWidget, UISprite, UILabel, UITexture, UIPanel, UIAtlas...): they keep their state and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // The nearest UIRect above this one.
    public UIRect parent { get { Transform p = transform.parent; return p != null ? p.GetComponentInParent<UIRect>() : null; } }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;
    public int depth;
    [SerializeField] protected int mWidth = 100, mHeight = 100;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    public int width
    {
        get { return mWidth; }
        // Any value is stored here; NGUI raises a width or height below the widget's minimum,
        // which is 2 by default, to that minimum.
        set { mWidth = value; if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(value / aspectRatio); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(value * aspectRatio); }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w; mHeight = h;
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(w / aspectRatio);
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(h * aspectRatio);
    }

    // Native size is the art's; without art the size stays as it is.
    protected void SetNativeSize(int w, int h)
    {
        if (w <= 0 || h <= 0) return;
        mWidth = w; mHeight = h;
        if (keepAspectRatio == AspectRatioSource.Free) aspectRatio = (float)w / h;
    }

    public virtual void MakePixelPerfect() { }
    public void MarkAsChanged() { }
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    public override void MakePixelPerfect()
    {
        UISpriteData d = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (d != null) SetNativeSize(d.width, d.height);
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;

    public override void MakePixelPerfect()
    {
        Texture2D t = mainTexture as Texture2D;
        if (t != null) SetNativeSize(t.width, t.height);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;

    // Each visible character counts as one font size wide; NGUI colour codes are left out.
    public Vector2 printedSize
    {
        get
        {
            string[] lines = NGUIText.StripSymbols(text ?? "").Split('\n');
            int w = 0;
            foreach (string l in lines) w = Mathf.Max(w, l.Length);
            return new Vector2(w * fontSize, lines.Length * fontSize);
        }
    }
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public int depth;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Vector4 finalClipRegion { get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, width, height); } }
    // An unclipped panel sees the whole screen.
    public float width { get { return baseClipRegion.z > 0 ? baseClipRegion.z : Screen.width; } }
    public float height { get { return baseClipRegion.w > 0 ? baseClipRegion.w : Screen.height; } }
}

public class UIRoot : MonoBehaviour { }

public class UIDrawCall : MonoBehaviour { }

public class UISpriteData
{
    public string name;
    public int width, height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        foreach (UISpriteData d in spriteList) if (d.name == name) return d;
        return null;
    }
}

public static class NGUIText
{
    // Drops [rrggbb], [-], [b], [/b] and the like.
    public static string StripSymbols(string text)
    {
        return System.Text.RegularExpressions.Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?url[^\]]*)\]", "");
    }
}
