/*
 * Keeps red-envelope, daily task and withdrawal progress in HB_Data.json under persistentDataPath.
 * Init loads the file or creates defaults and, when the saved login date is not today, resets the
 * daily fields once. Counters change through UpdateDailyTaskData, UpdateVedioData and
 * UpdateWithdrawTaskDate, and each one saves right after. Withdrawal nodes 0 to 4 are gated by the
 * player level from DataManager and by the is…Withdraw flags; once isSecond5Withdraw is set, six
 * later slots each step through goals of type WithdrawTaskDateType.
 */
using System;
using System.IO;
using LitJson;
using proCommon;
using UnityEngine;

namespace proCarMaker
{
    //红包、任务、提现存档:首次访问时读取 persistentDataPath/HB_Data.json,新的一天重置每日数据
    public class HB_DataManager : Singleton<HB_DataManager>
    {
        public HB_JsonData data;
        //每日任务目标(顺序同 PanelTask)
        public int[] taskTargets = { 5, 5, 30, 30, 1, 5, 1, 5, 1, 1, 1, 3 };
        //提现 5..10 各阶段的目标
        public int[] lvTarget = { 38, 40, 42, 45, 48, 50 };
        public int[] loadTarget = { 1, 2, 3, 4, 5, 6 };
        public int[] vedioTarget = { 30, 50, 80, 120, 160, 200 };
        public int[] synthesisTarget = { 50, 100, 150, 200, 300, 400 };
        public int[] passLvTarget = { 5, 10, 15, 20, 30, 40 };
        public int[] boxTarget = { 5, 10, 15, 20, 25, 30 };
        //提现节点 0..5 的等级(同 PanelWithdraw.passLvTarget)
        private int[] m_nodeLv = { 5, 10, 15, 25, 35, 38 };
        private string m_path;

        public void SaveByJson()
        {
            __SaveByJson();
        }

        //date 是今天
        public bool JudgeTime(string date)
        {
            // Compares against the local date as text, so an empty saved date is never today.
            return date == DateTime.Now.ToString("yyyy-MM-dd");
        }

        //1 记录登录日期,2 记录签到日期
        public void UpdateTime(int type)
        {
            if (type == 1) data.loginDate = DateTime.Now.ToString("yyyy-MM-dd");
            if (type == 2) data.signDate = DateTime.Now.ToString("yyyy-MM-dd");
        }

        public float GetRedEnvelopeAmount()
        {
            // Random.Range on floats returns a value from half of max up to max: 5 to 10 here, and
            // 2 to 4 for GetTripleAmount.
            return __Draw(10f);
        }

        public float GetTripleAmount()
        {
            return __Draw(4f);
        }

        public void GetRedEnvelopeSchedule(int n)
        {
            // Adds n to the stored progress and saves at once.
            data.TotleRedMoney += n;
            __SaveByJson();
        }

        public void UpdateVedioData()
        {
            __UpdateVedioData();
        }

        public void UpdateDailyTaskData(int i)
        {
            __UpdateDailyTaskData(i);
        }

        public void UpdateWithdrawTaskDate(WithdrawTaskDateType type)
        {
            // Uses the player's current level from DataManager.
            UpdateWithdrawTaskDate(type, DataManager.Instance.data.currentPlayerLV);
        }

        public void UpdateWithdrawTaskDate(WithdrawTaskDateType type, int lv)
        {
            __UpdateWithdrawTaskDate(type, lv);
            __SaveByJson();
        }

        protected override void Init()
        {
            m_path = Path.Combine(Application.persistentDataPath, "HB_Data.json");
            // A missing file gives the HB_JsonData defaults; their empty loginDate then makes
            // __NewDay run, so a new user's file is written on first access.
            data = File.Exists(m_path) ? JsonMapper.ToObject<HB_JsonData>(File.ReadAllText(m_path)) : new HB_JsonData();
            if (!JudgeTime(data.loginDate))
            {
                __NewDay();
            }
        }

        protected override void UnInit()
        {
        }

        void __SaveByJson()
        {
            // Creates the folder when it is missing; WriteAllText would fail without it.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(m_path, JsonMapper.ToJson(data));
        }

        //抽取红包进度(百分比)
        float __Draw(float max)
        {
            return UnityEngine.Random.Range(max * 0.5f, max);
        }

        //新的一天:重置每日任务、今日宝箱与加格子次数,累计登录一天
        void __NewDay()
        {
            // A fresh object supplies the reset values, so the defaults live only in HB_JsonData:
            // twelve zero task entries, 10 boxes and 10 add-grid chances.
            HB_JsonData fresh = new HB_JsonData();
            data.tasks = fresh.tasks;
            data.taskSld = fresh.taskSld;
            data.dayBoxCount = fresh.dayBoxCount;
            data.AddGridChance = fresh.AddGridChance;
            int lv = DataManager.Instance.data.currentPlayerLV;
            // A login day is counted toward a node only after the player has reached that node's
            // level and taken the previous withdrawal; for example level 15 with isSecond3Withdraw
            // adds to loadDateByThird3.
            if (lv >= m_nodeLv[2] && data.isSecond3Withdraw) data.loadDateByThird3++;
            if (lv >= m_nodeLv[3] && data.isThird3Withdraw) data.loadDateByFirst5++;
            if (lv >= m_nodeLv[4] && data.isFirst5Withdraw) data.loadDateBySecond5++;
            // The login date is saved before loginDays is counted, so a second Init on the same
            // day does not count it again.
            UpdateTime(1);
            __UpdateWithdrawTaskDate(WithdrawTaskDateType.loginDays, lv);
            __SaveByJson();
        }

        //看完一次视频,计入各提现节点(规则同 PanelWithdraw.BtnTest)
        void __UpdateVedioData()
        {
            int lv = DataManager.Instance.data.currentPlayerLV;
            // Each video counts toward every node whose level and earlier withdrawal are reached.
            // The third- and fourth-stage nodes also need at least 2 counted login days, and the
            // after-50 counter needs a slot stage above 1.
            if (lv >= m_nodeLv[1] && data.isFirst3Withdraw) data.vedioCountBySecond3++;
            if (lv >= m_nodeLv[2] && data.isSecond3Withdraw && data.loadDateByThird3 > 0) data.vedioCountByThird3++;
            if (lv >= m_nodeLv[3] && data.isThird3Withdraw && data.loadDateByFirst5 >= 2) data.vedioCountByFirst5++;
            if (lv >= m_nodeLv[4] && data.isFirst5Withdraw && data.loadDateBySecond5 >= 2) data.vedioCountBySecond5++;
            if (lv >= m_nodeLv[5] && data.isSecond5Withdraw && data.withdrawTaskIndex[0] > 1) data.vedioCountAfter50++;
            __UpdateWithdrawTaskDate(WithdrawTaskDateType.vedioCount, lv);
            __SaveByJson();
        }

        //每日任务进度,达到目标变为可领取
        void __UpdateDailyTaskData(int i)
        {
            // Only tasks still at 0 count; claimable (1) and claimed (2) tasks are left unchanged.
            if (data.tasks[i] != 0) return;
            data.taskSld[i]++;
            // Task 2 has a target of 30, so its 30th update sets it to 1 and refreshes the main
            // screen's task hint.
            if (data.taskSld[i] >= taskTargets[i])
            {
                data.tasks[i] = 1;
                UIManager.Instance.CheckTaskSchedule();
            }
            __SaveByJson();
        }

        //提现 5..10 的条件统计:当前阶段计数,达标进入下一阶段
        void __UpdateWithdrawTaskDate(WithdrawTaskDateType type, int lv)
        {
            // Nothing is counted before isSecond5Withdraw is set.
            if (data.isSecond5Withdraw)
            {
                for (int i = 0; i < data.withdrawTaskSchedule.Count; i++)
                {
                    // The type's number is compared with each slot's current stage, so one event
                    // adds progress to every slot waiting on that type.
                    if ((int)type == data.withdrawTaskIndex[i])
                    {
                        data.withdrawTaskSchedule[i] += 1;
                    }
                    // Each slot advances at most one stage per call, and its progress restarts at
                    // 0.
                    switch (data.withdrawTaskIndex[i])
                    {
                        case 0:
                            // Stage 0 is passed by player level alone, so lvTarget[0]=38 lets slot
                            // 0 advance at level 38.
                            if (lv >= lvTarget[i])
                            {
                                data.withdrawTaskIndex[i] += 1;
                                data.withdrawTaskSchedule[i] = 0;
                            }
                            break;
                        case 1:
                            if (data.withdrawTaskSchedule[i] >= loadTarget[i])
                            {
                                data.withdrawTaskIndex[i] += 1;
                                data.withdrawTaskSchedule[i] = 0;
                            }
                            break;
                        case 2:
                            // Stage 2 reads the shared vedioCountAfter50 instead of the slot's own
                            // progress; slot 0 advances once 30 such videos are counted in total.
                            if (data.vedioCountAfter50 >= vedioTarget[i])
                            {
                                data.withdrawTaskIndex[i] += 1;
                                data.withdrawTaskSchedule[i] = 0;
                            }
                            break;
                        case 3:
                            if (data.withdrawTaskSchedule[i] >= synthesisTarget[i])
                            {
                                data.withdrawTaskIndex[i] += 1;
                                data.withdrawTaskSchedule[i] = 0;
                            }
                            break;
                        case 4:
                            if (data.withdrawTaskSchedule[i] >= passLvTarget[i])
                            {
                                data.withdrawTaskIndex[i] += 1;
                                data.withdrawTaskSchedule[i] = 0;
                            }
                            break;
                        case 5:
                            if (data.withdrawTaskSchedule[i] >= boxTarget[i])
                            {
                                // Stage 5 sends the slot back to 3, so stages 3 to 5 repeat.
                                data.withdrawTaskIndex[i] = 3;
                                data.withdrawTaskSchedule[i] = 0;
                            }
                            break;
                    }
                }
            }
        }
    }
}
