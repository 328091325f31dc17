using UnityEngine;

/// <summary>
/// Base of the screens' small animations. startIntro waits timeToShow seconds and then plays the
/// intro (progress 0 to 1); the animation then shows (or, with loop, replays the intro) until
/// startOutro plays it back to 0, which starts by itself timerToEnd seconds after the intro when
/// that is above 0. callback gets (this, intro, finish) when each part starts and when it ends.
/// Time is scaled game time.
/// </summary>
public class LTAnimation : MonoBehaviour
{
    public enum AnimaStatus { None, Intro, Looping, Showed, Outro, Hidden }
    public delegate void onAnimaEvent(LTAnimation target, bool intro, bool finish);

    public onAnimaEvent callback;
    public AnimaStatus mStatus = AnimaStatus.None;
    public float timeToShow;
    public float timerToEnd;
    public float duration = 0.3f;

    protected float progress;
    float timer;
    bool loop;

    public void startIntro(bool loop = false)
    {
        this.loop = loop;
        enabled = true;
        timer = -timeToShow;
        progress = 0;
        Apply(0);
        mStatus = AnimaStatus.Intro;
        Raise(true, false);
    }

    public void startOutro()
    {
        enabled = true;
        mStatus = AnimaStatus.Outro;
        Raise(false, false);
    }

    public void reset()
    {
        mStatus = AnimaStatus.None;
        timer = 0;
        progress = 0;
        Apply(0);
    }

    public void stop()
    {
        enabled = false;
    }

    protected void Update()
    {
        float dt = Time.deltaTime;
        switch (mStatus)
        {
            case AnimaStatus.Intro:
            case AnimaStatus.Looping:
                timer += dt;
                if (timer < 0) return;
                progress = Mathf.Min(1, progress + Step(dt));
                Apply(progress);
                if (progress < 1) return;
                if (loop)
                {
                    progress = 0;
                    if (mStatus == AnimaStatus.Intro) { mStatus = AnimaStatus.Looping; Raise(true, true); }
                    return;
                }
                mStatus = AnimaStatus.Showed;
                timer = 0;
                Raise(true, true);
                break;
            case AnimaStatus.Showed:
                timer += dt;
                if (timerToEnd > 0 && timer >= timerToEnd) startOutro();
                break;
            case AnimaStatus.Outro:
                progress = Mathf.Max(0, progress - Step(dt));
                Apply(progress);
                if (progress > 0) return;
                mStatus = AnimaStatus.Hidden;
                enabled = false;
                Raise(false, true);
                break;
        }
    }

    // How far progress moves in dt.
    protected virtual float Step(float dt)
    {
        return duration > 0 ? dt / duration : 1;
    }

    // Puts the object in its state at progress p.
    protected virtual void Apply(float p)
    {
    }

    protected virtual void Raise(bool intro, bool finish)
    {
        if (callback != null) callback(this, intro, finish);
    }
}

/// <summary>Slides from startPos to endPos (local).</summary>
public class LTSlideAnima2 : LTAnimation
{
    public Vector3 startPos;
    public Vector3 endPos;

    protected override void Apply(float p)
    {
        transform.localPosition = Vector3.Lerp(startPos, endPos, p);
    }
}

/// <summary>Slides and grows from startScale to endScale.</summary>
public class LTSlideScaleAnima : LTSlideAnima2
{
    public Vector3 startScale = Vector3.zero;
    public Vector3 endScale = Vector3.one;

    protected override void Apply(float p)
    {
        base.Apply(p);
        transform.localScale = Vector3.Lerp(startScale, endScale, p);
    }
}

/// <summary>Grows from startScale to endScale.</summary>
public class LTScaleAnima : LTAnimation
{
    public Vector3 startScale = Vector3.zero;
    public Vector3 endScale = Vector3.one;

    protected override void Apply(float p)
    {
        transform.localScale = Vector3.Lerp(startScale, endScale, p);
    }
}

/// <summary>A star stamped in: it shrinks from twice its size.</summary>
public class LTStarAnima : LTScaleAnima
{
    public LTStarAnima()
    {
        startScale = Vector3.one * 2f;
    }
}

/// <summary>
/// Pops up from startPos/startScale to endPos/endScale at speed (progress per second) that grows by
/// accelerata per second; with hideAfterFinish the object is hidden when the intro ends.
/// </summary>
public class LTPopUpAnimation : LTAnimation
{
    public Vector3 startPos;
    public Vector3 endPos;
    public Vector3 startScale = Vector3.zero;
    public Vector3 endScale = Vector3.one;
    public int speed = 1;
    public int accelerata;
    public bool hideAfterFinish;
    float curSpeed;

    protected override float Step(float dt)
    {
        if (progress <= 0) curSpeed = speed;
        float s = curSpeed * dt;
        curSpeed += accelerata * dt;
        return s;
    }

    protected override void Apply(float p)
    {
        transform.localPosition = Vector3.Lerp(startPos, endPos, p);
        transform.localScale = Vector3.Lerp(startScale, endScale, p);
    }

    protected override void Raise(bool intro, bool finish)
    {
        base.Raise(intro, finish);
        if (intro && finish && hideAfterFinish) gameObject.SetActive(false);
    }
}

/// <summary>
/// Flips a card about its y axis. During the intro the half event gets 1 when the card stands
/// edge-on (the face is swapped in then) and 2 when the flip has ended.
/// </summary>
public class CardAnima : LTAnimation
{
    public delegate void OnHalfEvent(int times);

    OnHalfEvent onHalf;
    bool halfDone;

    public void SetHalfEvent(OnHalfEvent e)
    {
        onHalf = e;
    }

    protected override void Apply(float p)
    {
        transform.localEulerAngles = new Vector3(0, p < 0.5f ? 180 * p : 180 * p - 180, 0);
        if (p <= 0) halfDone = false;
        if (mStatus != AnimaStatus.Intro || onHalf == null) return;
        if (p >= 0.5f && !halfDone) { halfDone = true; onHalf(1); }
        if (p >= 1) onHalf(2);
    }
}

/// <summary>
/// Moves a widget's alpha at startSpeed per second (its sign gives the direction, accelerate adds
/// to its size each second) between startAlpha and endAlpha, from the bound it moves away from;
/// with revert it turns at each bound and never ends, otherwise it stops at the far bound.
/// </summary>
public class LTAlphaAnima : MonoBehaviour
{
    public float startSpeed = 1;
    public float accelerate;
    public bool revert;
    public float startAlpha = 1;
    public float endAlpha = 0;
    float alpha, speed;
    bool running;

    public void reset()
    {
        speed = startSpeed;
        alpha = speed >= 0 ? Mathf.Min(startAlpha, endAlpha) : Mathf.Max(startAlpha, endAlpha);
        running = false;
        SetAlpha();
    }

    public void startIntro()
    {
        reset();
        running = true;
        enabled = true;
    }

    protected void Update()
    {
        if (!running) return;
        float dt = Time.deltaTime;
        float lo = Mathf.Min(startAlpha, endAlpha), hi = Mathf.Max(startAlpha, endAlpha);
        alpha += speed * dt;
        speed += Mathf.Sign(speed) * accelerate * dt;
        if (alpha <= lo || alpha >= hi)
        {
            alpha = Mathf.Clamp(alpha, lo, hi);
            if (revert) speed = -speed; else running = false;
        }
        SetAlpha();
    }

    void SetAlpha()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = alpha;
    }
}
