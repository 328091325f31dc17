/*
 * Tracks the player's hit points and an invincibility countdown in seconds, and exposes the
 * component through a static instance. HasHit costs one point and starts the countdown, but only
 * when the countdown is exactly zero. Update runs the countdown down each frame, marks the
 * character invincible meanwhile and blinks the skinned meshes. Once health reaches zero, Update
 * sets the die state and dispatches the death event a single time. Init and Resurrection set the
 * starting health from the role level.
 */
using UnityEngine;
using System.Collections;


public class Healthy : MonoBehaviour {
    private int _HealthyValue = 3;
    public int HealthyValue
    {
        get
        {
            return _HealthyValue;
        }
        // Negative values are clamped to zero, so repeated hits or SetDead never leave a negative
        // count for the UI or the death check.
        set
        {
            _HealthyValue = value;
            if (_HealthyValue < 0)
                _HealthyValue = 0;
        }
    }
    /// <summary>
    /// time holds the remaining invincibility seconds; zero means the player can be hit again.
    /// </summary>
    private float time, time2;
    public SkinnedMeshRenderer[] renders;//模型数组
    public CharacterControl characterCtrl;
    /// <summary>
    /// ifDie latches so the death event fires once per life; isFlash chooses blinking or steady
    /// models while invincible.
    /// </summary>
    private bool ifDie, isFlash = false;
    public static Healthy instance;
    private void Awake()
    {
        instance = this;
        // Falls back to the parent's PlayerControl when no controller was assigned.
        if (characterCtrl == null) characterCtrl = transform.parent.GetComponent<PlayerControl>();
    }
    public void Init()
    {
        // Without the UI interface, health defaults to 5.
        if (LTUIInterface.instance != null) HealthyValue = LTUIInterface.instance.GetRoleLevel(GameDataManager.getVali(G_DataType.BearHealth, false));
        else HealthyValue = 5;
        renders = GetComponentsInChildren<SkinnedMeshRenderer>();
        if (characterCtrl == null) characterCtrl = transform.parent.GetComponent<PlayerControl>();
    }
    //受到攻击
    public bool HasHit(float t)
    {
        // This is an exact zero test. Update writes 0 back once the countdown expires, so a hit
        // during invincibility returns false and costs nothing.
        if (time == 0)
        {
            time = t;
            HealthyValue -= 1;
            if (LTUIInterface.instance!=null) LTUIInterface.instance.OnPlayerHurt(HealthyValue);
            return true;
        }
        else
        {
            return false;
        }
    }

    IEnumerator doHitFlash(float t)
    {
        yield return new WaitForSeconds(0.5f);
        time = t - 0.5f;
    }

    void Update()
    {
        if (time > 0)//无敌
        {
            characterCtrl.character.isInvicinble = true;
            time -= Time.deltaTime;
            // Blinking stops once health is zero.
            if (HealthyValue > 0 && renders != null) UpdateRenders(showMod());
        }
        else
        {
            characterCtrl.character.isInvicinble = false;
            time = 0;
            // Resetting isFlash restores blinking for the next invincible period after
            // SetInvincible was called with false.
            isFlash = true;
            if (renders != null) UpdateRenders(true);
        }
        //死亡
        if (HealthyValue <= 0 && ifDie == false)
        {
            Debug.Log("死亡!");
            Master.GameState = GameState.Die;
            GameEventDispatcher.dispatcherEvent(this, new CharacterDieEvent());
            ifDie = true;
        }
    }
    float ss;
    bool showMod()
    {
        if (!isFlash) return true;
        // PingPong over 0.2 goes from 0 to 0.2 and back. A value of 0.05 hides the models and 0.15
        // shows them, so they toggle every 0.1 seconds.
        ss = Mathf.PingPong(Time.time, 0.2f);
        return ss > 0.1f;
    }
    void UpdateRenders(bool show)
    {
        for (int i = 0; i < renders.Length; i++)
        {
            if (renders[i] != null)
                renders[i].enabled = show;
        }
    }

    public void Resurrection()
    {
        ifDie = false;
        if (LTUIInterface.instance != null)
        {
            HealthyValue = LTUIInterface.instance.GetRoleLevel(GameDataManager.getVali(G_DataType.BearHealth, false));
            UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("Flush");
        }
        else HealthyValue = 3;
        // Grants three seconds of invincibility after revival.
        time = 3;
    }

    public void SetInvincible(float time,bool _isFlash =true)
    {
        isFlash = _isFlash;
        this.time = time;
    }

   public void SetDead(DeathType deathType)
    {       
        characterCtrl.deathType = deathType;
        HealthyValue = 0;
        // Health is already 0, so the hit only notifies the UI, and only when no countdown is
        // running. The death itself is raised by the next Update.
        HasHit(0);
    }

    [ContextMenu("增加30秒无敌时间")]
    public void TestAddInvincibleTime()
    {
        time +=30;
    }
}
