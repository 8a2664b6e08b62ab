/*
 * A new save starts at level 1 with no golds, coins "0", music and sound on, and an empty pack
 * list.
 */
using System.Collections.Generic;

namespace proCommon
{
    //玩家存档(LitJson 存为 GameData.json)
    public class GameData
    {
        public int PlayerLV = 1;
        public int currentPlayerLV = 1;
        public int currentCanBuyCarLv = 1;
        public int golds;
        public string coinsCount = "0";//十进制字符串
        public int yinYueValue = 1;//音乐,0 静音
        public int yinXiaoValue = 1;//音效,0 静音
        public List<int> packList = new List<int>();
    }
}
