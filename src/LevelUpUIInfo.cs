/*
 * Serializable set of widgets and layout values for the level-up popup; PlayerLevelUPUI fills the
 * labels and uses posRight and timeForEffect to place buttons and delay the effect.
 */
using UnityEngine;
[System.Serializable]
public class LevelUpUIInfo
{
    //等级
    public UILabel labLevel;

    //表现
    public GameObject rlDesc;           //是否显示描述和底图
    public UILabel labDesc;
    public UISprite spLogo;
    public UIButton btnContinue;    //中间按键 继续/ 领取礼包
    public UIButton btnOK;          //右边的按键

    public UILabel labBtn;

    //经验
    public UISmoothProgressBar proExp;

    public GameObject rlEffect;
    public Vector3 posRight = new Vector3(160, 0, 0);
    public float timeForEffect = 0.1f;
}
