using UnityEngine;

/// <summary>
/// 游戏进入状态
/// </summary>
public enum GameType
{
    /// <summary>
    /// Startup states begin at 1000; code may depend on these exact values.
    /// </summary>
    START_UP=1000,  // 开始更新

    UNPACK = 1001,   // 解压本地资源

    UPDATE = 1002,   // 更新
    UPDATE_COMPLETE = 1003, // 更新完成

    RECYCLE = 1004
}
