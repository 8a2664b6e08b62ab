/*
 * Holds shared constants: sound indexes for the audio handle, the ad slot names, half the side
 * length of the play area and the tip texts shown to the player. Init and UnInit do nothing.
 */
using System.Collections.Generic;

//常量
public class Const : Singleton<Const>
{
    //AudioHandle 音效索引
    public const int BtnSFX = 0;
    public const int OpenSFX = 3;
    public const int LvUpSFX = 3;

    //广告位:横幅、插屏、视频、福利(OpenType)
    public List<string> AdList = new List<string> { "banner", "interstitial", "video", "welfare" };
    //场地半边长
    public float areaLengh = 20;
    public List<string> tipList = new List<string> { "金币不足", "今日次数已用完", "暂无视频广告，请稍后再试" };

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
