/*
 * The data HB_DataManager saves through LitJson. The fields are public so the mapper can read and
 * write them, and their initialisers are a new user's defaults, which HB_DataManager also reuses
 * for the daily reset.
 */
using System.Collections.Generic;

namespace proCarMaker
{
    //红包、任务、提现存档(LitJson 存为 HB_Data.json)
    public class HB_JsonData
    {
        public bool isNewUser = true;
        public bool isCompleteFirstGuide;
        public bool isCompleteSecondGuide;
        public string loginDate = "";//上次登录日期 yyyy-MM-dd
        public string signDate = "";//上次签到日期
        public int NeedSignIndex = 1;//下一个签到日 1..7
        public int closePageCount;
        public double TotleRedMoney;//当前提现节点的红包进度(百分比)
        public int currentMoneyIndex;
        //每日任务(顺序同 PanelTask):0 未完成 1 可领取 2 已领取
        public List<int> tasks = new List<int>(new int[12]);
        public List<int> taskSld = new List<int>(new int[12]);
        //宝箱
        public int freeCountByBox = 3;
        public int dayBoxCount = 10;//每日
        public double cashCountByBox;
        //提现节点 0..4
        public bool isFirst3Withdraw, isSecond3Withdraw, isThird3Withdraw, isFirst5Withdraw, isSecond5Withdraw;
        public int withdrawCount;
        /// <summary>
        /// Per-node login-day and video counters, each filled only once its node is open.
        /// </summary>
        public int vedioCountBySecond3, loadDateByThird3, vedioCountByThird3, loadDateByFirst5, vedioCountByFirst5, loadDateBySecond5, vedioCountBySecond5;
        //提现 5..10 的阶段(WithdrawTaskDateType)与进度
        public int vedioCountAfter50;
        /// <summary>
        /// Six slots, each starting at stage 0 with zero progress.
        /// </summary>
        public List<int> withdrawTaskIndex = new List<int>(new int[6]);
        public List<int> withdrawTaskSchedule = new List<int>(new int[6]);
        //加格子
        public double cashCountByAddGrid;
        public int cashIndex;
        public int gridSchedule;
        public int freeCountByAddGrid = 3;
        public int AddGridChance = 10;//每日
    }
}
