/*
 * Shows one egg reward entry: an icon scaled to a fixed height, an "x" count label and an optional
 * render queue. ShowAnima then places the entry and replays its scale-in intro.
 */
using UnityEngine;
public class EggRewardItem : MonoBehaviour
{
    public UISprite spLogo;
    public UILabel labNum;
    public LTScaleAnima anima;
    public GameObject effect3;
    public Transform  effectContainer;
    public GameObject effect1;
    public GameObject effect2;

    public RenderQueueSetter renderSetter;

    private Item item;

    void Awake()
    {
        anima = GetComponent<LTScaleAnima>();
    }

    public void BindData(Item item,int renderQ)
    {
        this.item = item;
        spLogo.spriteName = item.spriteName;
        spLogo.MakePixelPerfect();
        // Scales the icon to 120 units tall after the pixel-perfect resize; a native height of 60
        // gives scale 2.
        spLogo.transform.localScale = Vector3.one * (120 / (float)spLogo.height);
        labNum.text = "x" + item.Count;
        // A renderQ of zero or less leaves the setter's current queue in place.
        if (renderQ > 0)
        {
            renderSetter.renderQueue = renderQ;
        }
    }

    public void ShowAnima(Vector3 from, Vector3 to, float speed, float accelerate, float delay)
    {
        // The entry is placed at its final position right away; only the scale animates, from zero
        // after the delay.
        gameObject.transform.localPosition = to;
        anima.transform.localScale = Vector3.zero;
        anima.timeToShow =delay;
        // Stopping and resetting before startIntro lets a replay start again from the beginning.
        anima.stop();
        anima.reset();
        anima.startIntro(false);
    }
}
