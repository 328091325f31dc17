using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so Unity shows these groups in the inspector and stores their references with the
/// scene or prefab.
/// </summary>
[Serializable]
public class LevelGameRunUI
{
    /// <summary>
    /// 左下进度信息
    /// </summary>
    public BottomProgressInfo mProgress;
    /// <summary>
    /// 上方时间值
    /// </summary>
    public TopTimeInfo mTop;
    
    /// <summary>
    /// Top progress panel, kept apart from the bottom-left progress and the top timer.
    /// </summary>
    public LevelGameRunTopProgressUIInfo mTopProgress;
    
    /// <summary>
    /// 相关内容的节点
    /// </summary>
    public GameObject rlContent;
}


/// <summary>
/// References for the top timer area: countdown, fail state and their animations.
/// </summary>
[Serializable]
public class TopTimeInfo
{
    /// <summary>
    /// 相关内容的节点
    /// </summary>
    public GameObject rlContent;
    /// <summary>
    /// 倒计时节点
    /// </summary>
    public GameObject rlTime;
    /// <summary>
    /// 失败
    /// </summary>
    public GameObject rlFail;
    /// <summary>
    /// Transform
    /// </summary>
    public Transform tran;
    /// <summary>
    /// Animation
    /// </summary>
    public LTAnimation anima;

    /// <summary>
    /// 失败动画
    /// </summary>
    public LTAnimation failedAnima;
    /// <summary>
    /// 倒计时用到的精灵
    /// </summary>
    public List<UISprite> spNums;
}

/// <summary>
/// References for the bottom-left panel: progress bar, time display and stars.
/// </summary>
[Serializable]
public class BottomProgressInfo
{
    /// <summary>
    /// 相关内容的节点
    /// </summary>
    public GameObject rlContent;
    /// <summary>
    /// 倒计时节点
    /// </summary>
    public GameObject rlTime;
    /// <summary>
    /// 进度指示器节点
    /// </summary>
    public GameObject rlProgress;
    /// <summary>
    /// 主角精灵
    /// </summary>
    public UISprite spLogo;
    /// <summary>
    /// 目标
    /// </summary>
    public UILabel labTarget;
    /// <summary>
    /// 进度条
    /// </summary>
    public UISlider slider;
    /// <summary>
    /// 进度条文本
    /// </summary>
    public UILabel labProgress;
    /// <summary>
    /// 时间类型
    /// </summary>
    public UILabel labTimeType;
    /// <summary>
    /// 时间信息
    /// </summary>
    public UILabel labTimeMsg;
    /// <summary>
    /// 时间进度
    /// </summary>
    public UISprite spTimeProgress;
    /// <summary>
    /// 显示的星星
    /// </summary>
    public List<ProgressItem> stars;
    
}

/// <summary>
/// References for the top progress bar, its stars and the screen areas it can hide.
/// </summary>
[Serializable]
public class LevelGameRunTopProgressUIInfo
{
    public GameObject rlProgressContent;
    #region progress part

    /// <summary>
    /// 用来显示进度的星星
    /// </summary>
    public List<UISprite> spStars;
    
    /// <summary>
    /// 用来显示进度的星星
    /// </summary>
    public List<UISprite> spStarsAtProgress;

    /// <summary>
    /// 飘动星星
    /// </summary>
    public UISprite spFloatStar;
    /// <summary>
    /// 进度文本
    /// </summary>
    public UILabel labProgress;
    /// <summary>
    /// 存放Logo 的节点
    /// </summary>
    public GameObject rlLogo;
    /// <summary>
    /// 进度条的Logo
    /// </summary>
    public UISprite spLogo;
    /// <summary>
    /// 进度条
    /// </summary>
    public UISlider mSlider;
    /// <summary>
    /// 目标Logo
    /// </summary>
    public Transform tranTargetLogoContainer;
    /// <summary>
    /// Sprite for the target logo; it sits under tranTargetLogoContainer.
    /// </summary>
    public UISprite spTargetLogo;
    /// <summary>
    /// 目标文本
    /// </summary>
    public UILabel labTarget;
    /// <summary>
    /// 进度更新
    /// </summary>
    public GameObject starEffect;

    /// <summary>
    /// 进度条目动画
    /// </summary>
    public List<LTAnimation> anis;
    #endregion

    #region schedule hider

    /// <summary>
    /// These roots are grouped under schedule hider so that whole screen areas can be shown or
    /// hidden as one.
    /// </summary>
    public GameObject rlTopInfo;
    public GameObject rlLeftInfo;
    public GameObject rlBottomInfo;
    public GameObject rlCenterInfo;

    #endregion

    public GameObject testObj;

    /// <summary>
    /// Defaults used when no value is set in the inspector; a value saved on the prefab or scene
    /// takes their place.
    /// </summary>
    public float sliderHeight = 200;

    public int starEffectCount = 4;
    
    /// <summary>
    /// 缓存
    /// </summary>
    public Transform tranCache;

    /// <summary>
    /// 目标动画数量
    /// </summary>
    [NonSerialized]
    public int tarAniCount=0;
}

/// <summary>
/// One star slot in the bottom progress panel; both sprites must be assigned in the inspector
/// before setStatue is called.
/// </summary>
[Serializable]
public class ProgressItem
{
    public GameObject rlContetn;
    public UISprite spBackground;
    public UISprite spStar;
    /// <summary>
    /// The sprite names use level + 1, so level is zero-based: level 0 gives "ye_light_1" or
    /// "ye_dark_1", and a sprite with that suffix must exist in the atlas.
    /// </summary>
    public void setStatue(bool selected,int level)
    {
        // The star and its background always switch together, so a selected item never shows a
        // dark background.
        if (selected)
        {
            spStar.spriteName = "ye_light_" + (level + 1);
            spBackground.spriteName = "star_bg_light";
        }
        else
        {
            spStar.spriteName = "ye_dark_" + (level + 1);
            spBackground.spriteName = "star_bg_dark";
        }
    }
}
