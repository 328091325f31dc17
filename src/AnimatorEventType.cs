using UnityEngine;

/// <summary>
/// Members take implicit values from 0 in declared order, so reordering shifts later values.
/// </summary>
public enum AnimatorEventType
{
    Turn_Left,//向左走
    Turn_Right,//向右走
    Jump,//跳起
    HighJump,//超高跳
    Roll,//俩个侧空翻
    Hurt,//受伤
    Dead,//死亡
    Resurrection,//复活
    SpeedChange,//速度改变
    Rise_To_Air,//上升
    Fall_To_Ground,//下降
    Use_Skill,//使用技能
    Pet_Idle,//宠物站立
    Role_Idle,//玩家站立
	Need_Pet,//下次任务需要宠物
	Mission_Success,//任务成功对话
	Mission_Failed,//任务失败对话
    Throw_Obj,//抛物体
    Prop_Hited,//道具打中
    Prop_Buff_Over,//道具护盾失效
    OpenTresure,//打开宝箱
}
