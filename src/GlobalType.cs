using UnityEngine;
using DataBase;

/// <summary>
/// 枚举
/// </summary>


//每日、周 任务字段
public enum TaskDailyDataType
{
    onLineTime,         //在线时长

    openRedEnvelope,    //开红包
    synthesis,          //合成
    firstPlace,         //第一名
    redEnvelope = openRedEnvelope, //开红包(PanelTask 序号)
    freeBox = 7,        //免费宝箱
    vedioBox,           //视频宝箱
    redEnvelopeTriple = 11, //红包三倍领取
}

/// <summary>
/// Fields tracked for withdrawal task conditions; some names overlap the daily list but are
/// separate enum values.
/// </summary>
public enum WithdrawTaskDateType
{
    playerLv,           //玩家等级

    loginDays,          //累计登录

    vedioCount,         //累计观看
    synthesis,          //累计合成
    firstPlace,         //第一名
    boxLottery,         //开宝箱
}
