// Stand-in for the cash-out server (WeChatNetwork): answers at once and keeps the yuan paid to each user in memory.
using System;
using System.Collections.Generic;

namespace WeChatNetwork
{
    public class WeChatUserData
    {
        public int user_id;
        public double total_amount;
    }

    public class WeChatLoginInfo
    {
        public int code;
        public string msg;
        public WeChatUserData data;
    }

    public class WeChatBonusInfo
    {
        public int code;
        public string msg;
    }

    public class WeChatSingleton : Singleton<WeChatSingleton>
    {
        // user_id -> 已提现（元）
        static readonly Dictionary<int, double> paid = new Dictionary<int, double>();

        protected override void Init() { }

        protected override void UnInit() { }

        public void WeChatLogin(string openId, Action<WeChatLoginInfo> callback)
        {
            int id = int.Parse(openId);
            paid.TryGetValue(id, out double total);
            callback(new WeChatLoginInfo { code = 0, msg = "success", data = new WeChatUserData { user_id = id, total_amount = total } });
        }

        public void WeChatTakeBonus(int userId, int fen, bool isCash, Action<WeChatBonusInfo> callback)
        {
            paid.TryGetValue(userId, out double total);
            paid[userId] = total + fen / 100.0;
            callback(new WeChatBonusInfo { code = 0, msg = "success" });
        }
    }
}
