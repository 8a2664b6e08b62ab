//音效(AudioHandle 索引)
public enum AudioIndex
{
    SE_Click = 0,
    SE_OpenBox = 3,
}

//背景音乐
public enum BgMusicIndex
{
    MainBg = 0,
}

//广告位(Const.AdList 索引)
public enum OpenType
{
    welfare = 3,
}

//协议事件,从 20000 起,与 GameType、BattleEvent 分开
public enum ProtocolEvent
{
    Start = 20000,
}
