/*
 * Runs a withdrawal screen with two parts. The first is a row of staged cash-out items, each gated
 * by player level, earlier withdrawals, login days and video counts kept in the shared
 * HB_DataManager data. The second is a grid meter that advances through free uses or rewarded ads.
 * _OnInit pauses the game, collects each item's widgets by their "Item"+i names, and then fills
 * the texts and bars through __UpdateTaskInfo, __TakeWithCheck and __UpdateGridInfo. A withdraw
 * click runs __TiXianTip, then __LoginWeChat, then __UsedOpenId2Server, then __ServerTakeBonus,
 * then __UpdateWithdrawInfo, with the clicked item carried in _index and money. Success and grid
 * progress are written back with SaveByJson.
 */
using DG.Tweening;
using welvabex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using proCommon;

namespace proCarMaker
{
    public class PanelWithdraw : BasePanel
    {//提现界面

        private Transform m_Grids;//格子trans
        /// <summary>
        /// These widget lists run in parallel: entry i of each list belongs to child "Item"+i under
        /// m_Grids, so every list has the same length as m_Grids.childCount.
        /// </summary>
        private List<GameObject> m_imgMask;//遮罩
        private List<GameObject> m_imgObtained;//已完成
        private Button m_btnClose;//关闭按钮
        private List<Button> m_btnsWithdraw;//领取按钮
        private List<Text> m_txtCondition;//任务描述
        private List<Text> m_txtMoney;//现金完成度
        private List<Image> m_sliderMoney;//现金任务条
        /// <summary>
        /// The item whose withdrawal is in progress. __TiXianTip sets it, and every later
        /// asynchronous callback reads it, so it must stay unchanged until that chain ends.
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// The amount in yuan for the current request: 0.3 for items 0 to 2 and 0.5 for items 3 and
        /// 4. __ServerTakeBonus converts it to an integer count of hundredths.
        /// </summary>
        private double money;
        /// <summary>
        /// Filled by Int32.TryParse of the login openId, so it becomes 0 when that text is not an
        /// integer.
        /// </summary>
        private int m_intMyOpenId = 0;//微信登录标识
        private int m_intMyUserId = 0;//服务器验证标识
        /// <summary>
        /// Level thresholds indexed by item. __UpdateTaskInfo reads entries 0 to 4, __TakeWithCheck
        /// reads entry 5 (level 38), and BtnTest reads entries 1 to 5.
        /// </summary>
        private List<int> passLvTarget = new List<int>()
        {
           5,10,15,25,35,38,40,42,45,48,50
        };//通关目标
        /// <summary>
        /// Items 3 and 4 both require at least this many login-day increments before they unlock.
        /// </summary>
        private int loadDate1 = 2;//女武神+步枪+音速二连
        /// <summary>
        /// Video target for item 1. vedioCount2 serves item 2, and vedioCount3 serves both item 3
        /// and item 4.
        /// </summary>
        private int vedioCount1 = 20;//武神任务目标
        private int vedioCount2 = 20;//狙击步枪
        private int vedioCount3 = 30;//音速二连步枪
        /// <summary>
        /// The player level copied from DataManager at init. It is compared against passLvTarget,
        /// and BtnTest raises it locally.
        /// </summary>
        private int m_gameCondition = 1;//解锁游戏关卡数
        /// <summary>
        /// A shared save record; this panel writes to it directly and persists it only where
        /// SaveByJson is called.
        /// </summary>
        private HB_JsonData data;

        private Button m_btnWithdrawByMoney;
        private Button m_btnAddGrid;//加格子
        private Text m_txtCash;//加格子获得的现金红包数量
        private Text m_txtCurrentCash;//现在能获得的现金对应的数值
        private Image m_imgGrid;//加格子进度
        /// <summary>
        /// Indexed by data.cashIndex. Each full meter of 10 steps adds currentCash[cashIndex] to
        /// cashCountByAddGrid and then moves to the next entry, so the first three meters add 5
        /// each.
        /// </summary>
        private List<int> currentCash = new List<int>() { 5, 5, 5, 5, 3, 3, 2, 1, 1};//格子进度对应的价值
        /// <summary>
        /// Label per item, read with index i in _OnInit, so m_Grids must have no more than 11
        /// children or the indexer throws.
        /// </summary>
        private List<string> moneyCount = new List<string>() { "0.3元", "0.3元", "0.3元", "0.5元", "0.5元", "5元", "10元", "50元", "100元", "200元", "300元" };//红包价值

        public PanelWithdraw()
        {
            ABpath("Panel/PanelWithdraw");
        }

        protected override void _OnInit()
        {
            data = HB_DataManager.Instance.data;
            // Freezes scaled time while the panel is open; __BtnClose sets it back to 1.
            Time.timeScale = 0;
            m_gameCondition = DataManager.Instance.data.currentPlayerLV;
            //初始化数据
            m_imgMask = new List<GameObject>();
            m_imgObtained = new List<GameObject>();
            m_btnsWithdraw = new List<Button>();
            m_txtCondition = new List<Text>();
            m_txtMoney = new List<Text>();
            m_sliderMoney = new List<Image>();
            // Children must be named Item0, Item1 and so on without gaps. Otherwise Find returns
            // null and the next member access throws.
            m_Grids = m_myGo.transform.Find("Bg/ScrollView/Viewport/Content");
            m_btnClose = m_myGo.transform.Find("Bg/btnClose").GetComponent<Button>();//关闭按钮
            for (int i = 0; i < m_Grids.childCount; i++)
            {
                m_imgMask.Add(m_Grids.Find("Item" + i + "/mask").gameObject);
                m_imgObtained.Add(m_Grids.Find("Item" + i + "/btn/obtainedImg").gameObject);
                m_btnsWithdraw.Add(m_Grids.Find("Item" + i + "/btn/btnGet").GetComponent<Button>());
                Text txtCondition = m_Grids.Find("Item" + i + "/taskTxt").GetComponent<Text>();
                // Cleared here because some locked branches in __UpdateTaskInfo write no text at
                // all.
                txtCondition.text = string.Empty;
                m_txtCondition.Add(txtCondition);
                Text txtMoney = m_Grids.Find("Item" + i + "/Slider/text").GetComponent<Text>();
                m_txtMoney.Add(txtMoney);
                Image sliderMoney = m_Grids.Find("Item" + i + "/Slider/Fill").GetComponent<Image>();
                m_sliderMoney.Add(sliderMoney);
                Text txtMoneyCount = m_Grids.Find("Item" + i + "/Image/Text").GetComponent<Text>();
                txtMoneyCount.text = moneyCount[i];
            }
            // Both updates need the widget lists filled by the loop above. Each sets the enabled
            // state of item buttons and badges for the saved progress.
            __UpdateTaskInfo();
            __TakeWithCheck();
            //按金额提现界面
            m_btnWithdrawByMoney = m_myTran.Find("Bg/btnWithdraw").GetComponent<Button>();//兑换按钮
            m_btnAddGrid = m_myTran.Find("Bg/btnAdd").GetComponent<Button>();//看视频加格子
            m_txtCash = m_myTran.Find("Bg/imgbg/Text").GetComponent<Text>();//现象增加余额
            m_txtCurrentCash = m_myTran.Find("Bg/hbImg/Text").GetComponent<Text>();//现金余额
            m_imgGrid = m_myTran.Find("Bg/img/sld").GetComponent<Image>();//进度条
            // Fills the grid meter from saved data; the meter's widgets are only looked up just
            // above, so this call must come after them.
            __UpdateGridInfo();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            //点击事件
            m_btnClose.onClick.AddListener(__BtnClose);//关闭界面
            // Only items 0 to 4 get a click handler, each with a fixed index. m_btnsWithdraw
            // therefore needs at least five entries.
            m_btnsWithdraw[0].onClick.AddListener(() => { __TiXianTip(0); });
            m_btnsWithdraw[1].onClick.AddListener(() => { __TiXianTip(1); });
            m_btnsWithdraw[2].onClick.AddListener(() => { __TiXianTip(2); });
            m_btnsWithdraw[3].onClick.AddListener(() => { __TiXianTip(3); });
            m_btnsWithdraw[4].onClick.AddListener(() => { __TiXianTip(4); });
            m_btnAddGrid.onClick.AddListener(__AddGrid);//加格子按钮
            m_btnWithdrawByMoney.onClick.AddListener(__WithdrawTip);//免费兑换按钮
        }

        private void __BtnClose()
        { 
            ToolsManager.Instance.PlayAudio(Const.BtnSFX, false);
            UIManager.Instance.HidePanel<PanelWithdraw>();
            // Restores normal time that _OnInit set to 0.
            Time.timeScale = 1;
        }

        /// <summary>
        /// Advances progress as if one level had been passed, then refreshes the item texts. It
        /// adds a random whole number from 20 to 39 to TotleRedMoney. For example, 85 plus 30 gives
        /// 115, which is 100 or more, so the value resets to 0, the excess is dropped, and
        /// currentMoneyIndex rises by 1.
        /// </summary>
        private void BtnTest()
        {
            data.TotleRedMoney += UnityEngine.Random.Range(20, 40);
            if (data.TotleRedMoney >= 100 && data.currentMoneyIndex < 11)
            {
                data.TotleRedMoney = 0;
                data.currentMoneyIndex += 1;
            }
            // Once the index is past the last item (10), the bar is pinned at 100 instead of
            // rolling over.
            if (data.currentMoneyIndex > 10)
            {
                data.TotleRedMoney = 100;
            }
            m_gameCondition += 1;
            // Each stage's counters only grow once the level reaches that stage's threshold and
            // the previous item has already been withdrawn.
            if (m_gameCondition >= passLvTarget[1] && data.isFirst3Withdraw)
            {
                data.vedioCountBySecond3 += 1;
            }
            if (m_gameCondition >= passLvTarget[2] && data.isSecond3Withdraw)
            {
                data.loadDateByThird3 += 1;
                if (data.loadDateByThird3 > 0)
                {
                    data.vedioCountByThird3 += 1;
                }
            }
            if (m_gameCondition >= passLvTarget[3] && data.isThird3Withdraw)
            {
                data.loadDateByFirst5 += 1;
                // Video counting for item 3 starts only after two login-day increments, matching
                // the loadDate1 requirement.
                if (data.loadDateByFirst5 >= 2)
                {
                    data.vedioCountByFirst5 += 1;
                }
            }
            if (m_gameCondition >= passLvTarget[4] && data.isFirst5Withdraw)
            {
                data.loadDateBySecond5 += 1;
                if (data.loadDateBySecond5 >= 2)
                {
                    data.vedioCountBySecond5 += 1;
                }
            }
            // withdrawTaskIndex[0] greater than 1 means item 5 has reached its video stage (case
            // 2) or a later one.
            if (m_gameCondition >= passLvTarget[5] && data.isSecond5Withdraw && data.withdrawTaskIndex[0] > 1)
            {
                data.vedioCountAfter50 += 1;
            }
            // Each task type is forwarded with the current level to HB_DataManager, which owns the
            // counting.
            UpdateWithdrawTaskDate(WithdrawTaskDateType.loginDays, m_gameCondition);
            UpdateWithdrawTaskDate(WithdrawTaskDateType.synthesis, m_gameCondition);
            UpdateWithdrawTaskDate(WithdrawTaskDateType.firstPlace, m_gameCondition);
            UpdateWithdrawTaskDate(WithdrawTaskDateType.boxLottery, m_gameCondition);
            __UpdateTaskInfo();
            __TakeWithCheck();
        }

        /// <summary>
        /// 提现检测
        /// </summary>
        private void __TakeWithCheck()
        {
            // Draws each item's progress bar from currentMoneyIndex. Items before it are full,
            // items after it are empty, and the item at the index shows TotleRedMoney as a
            // percent. For example, 42.5 gives fill 0.425 and the text "42.50%". The mask is only
            // hidden for reached items; later items keep their current mask state.
            for (int i = 0; i < m_Grids.childCount; i++)
            {
                if (i < data.currentMoneyIndex)
                {
                    m_sliderMoney[i].fillAmount = 1;
                    m_imgMask[i].SetActive(false);
                    m_txtMoney[i].text = "100%";
                }
                else if (i == data.currentMoneyIndex)
                {
                    m_imgMask[i].SetActive(false);
                    m_sliderMoney[i].fillAmount = (float)data.TotleRedMoney * 0.01f;
                    m_txtMoney[i].text = data.TotleRedMoney.ToString("0.00") + "%";
                }
                else
                {
                    m_sliderMoney[i].fillAmount = 0;
                    m_txtMoney[i].text = "0%";
                }
                // Condition texts for items 0 to 4 belong to __UpdateTaskInfo; this loop writes
                // them only for item 5 and beyond.
                if (i <= 4) continue;
                // Default text is a withdrawal-count goal equal to the index. For example, i = 6
                // with 2 withdrawals gives "累积提现6次(2/6)".
                m_txtCondition[i].text = "累积提现" + i + "次(" + data.withdrawCount + "/" + i + ")";
                // Only item 5 has a staged task, and only after item 4 has been withdrawn. Its
                // stage lives in withdrawTaskIndex[0].
                if (i == 5 && data.isSecond5Withdraw)
                {
                    // Moves stage 0 to stage 1 once the level reaches 38. The change goes into
                    // shared data and is not saved here.
                    if (m_gameCondition >= passLvTarget[i] && data.withdrawTaskIndex[i - 5] == 0)//未达成
                    {
                        data.withdrawTaskIndex[i - 5] = 1;
                    }
                    // The stage chooses which HB_DataManager target table and which counter are
                    // shown. Stage 2 reads vedioCountAfter50, and the other stages read
                    // withdrawTaskSchedule[0]. A stage outside 0 to 5 keeps the default text.
                    switch (data.withdrawTaskIndex[i - 5])
                    {
                        case 0:
                            m_txtCondition[i].text = "达到" + passLvTarget[i] + "级(" + m_gameCondition + "/" + passLvTarget[i] + ")";
                            break;
                        case 1:
                            m_txtCondition[i].text = "再登陆" + HB_DataManager.Instance.loadTarget[i - 5] + "天(" + data.withdrawTaskSchedule[i - 5] + "/" + HB_DataManager.Instance.loadTarget[i - 5] + ")";
                            break;
                        case 2:
                            m_txtCondition[i].text = "观看" + HB_DataManager.Instance.vedioTarget[i - 5] + "次视频(" + data.vedioCountAfter50 + "/" + HB_DataManager.Instance.vedioTarget[i - 5] + ")";
                            break;
                        case 3:
                            m_txtCondition[i].text = "进行" + HB_DataManager.Instance.synthesisTarget[i - 5] + "次合成(" + data.withdrawTaskSchedule[i - 5] + "/" + HB_DataManager.Instance.synthesisTarget[i - 5] + ")";
                            break;
                        case 4:
                            m_txtCondition[i].text = "通过" + HB_DataManager.Instance.passLvTarget[i - 5] + "关(" + data.withdrawTaskSchedule[i - 5] + "/" + HB_DataManager.Instance.passLvTarget[i - 5] + ")";
                            break;
                        case 5:
                            m_txtCondition[i].text = "使用现金宝箱抽奖" + HB_DataManager.Instance.boxTarget[i - 5] + "次(" + data.withdrawTaskSchedule[i - 5] + "/" + HB_DataManager.Instance.boxTarget[i - 5] + ")";
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// 更新提现任务进度
        /// </summary>
        private void __UpdateTaskInfo()
        {
            // Items 0 to 4 form a chain. Each needs the previous item's withdrawn flag,
            // currentMoneyIndex above its own index, the level threshold, and its own counters.
            // Once unlocked, an item shows its button until withdrawn, then the obtained badge.
            // Buttons are only switched on here; only __UpdateWithdrawInfo hides them.
            if (data.currentMoneyIndex > 0 && m_gameCondition >= passLvTarget[0])
            {
                m_txtCondition[0].text = "已解锁";
                if (!data.isFirst3Withdraw)
                {
                    m_btnsWithdraw[0].gameObject.SetActive(true);
                }
                else
                {
                    m_imgObtained[0].SetActive(true);
                }
            }
            else
            {
                m_txtCondition[0].text = "达到" + passLvTarget[0] + "级(" + m_gameCondition + "/" + passLvTarget[0] + ")";
            }
            // Example: first item withdrawn, currentMoneyIndex 2, level 12 and 20 videos, so item
            // 1 unlocks.
            if (data.isFirst3Withdraw && data.currentMoneyIndex > 1 && m_gameCondition >= passLvTarget[1] && data.vedioCountBySecond3 >= vedioCount1)//第二个节点
            {
                m_txtCondition[1].text = "已解锁";
                if (!data.isSecond3Withdraw)
                {
                    m_btnsWithdraw[1].gameObject.SetActive(true);
                }
                else
                {
                    m_imgObtained[1].SetActive(true);
                }
            }
            else
            {
                // A locked item shows the first unmet requirement, checked in order: earlier
                // withdrawals, then level, then counters. When all the listed requirements are met
                // but currentMoneyIndex is too low, the text keeps whatever it held before.
                if (data.withdrawCount > 0)
                {
                    if (m_gameCondition < passLvTarget[1])
                    {
                        m_txtCondition[1].text = "达到" + passLvTarget[1] + "级(" + m_gameCondition + "/" + passLvTarget[1] + ")";
                    }
                    else if (data.vedioCountBySecond3 < vedioCount1)
                    {
                        m_txtCondition[1].text = "累计观看" + vedioCount1 + "次视频(" + data.vedioCountBySecond3 + "/" + vedioCount1 + ")";
                    }
                }
                else
                {
                    m_txtCondition[1].text = "累积提现1次(" + data.withdrawCount + "/1)";
                }
            }
            if (data.isSecond3Withdraw && data.currentMoneyIndex > 2 && m_gameCondition >= passLvTarget[2] && data.loadDateByThird3 >= 1 && data.vedioCountByThird3 >= vedioCount2)//第三个节点
            {
                m_txtCondition[2].text = "已解锁";
                if (!data.isThird3Withdraw)
                {
                    m_btnsWithdraw[2].gameObject.SetActive(true);
                }
                else
                {
                    m_imgObtained[2].SetActive(true);
                }
            }
            else
            {
                if (data.withdrawCount > 1)
                {
                    if (m_gameCondition < passLvTarget[2])
                    {
                        m_txtCondition[2].text = "达到" + passLvTarget[2] + "级(" + m_gameCondition + "/" + passLvTarget[2] + ")";
                    }
                    else if (data.loadDateByThird3 < 1)
                    {
                        // The next-day login requirement needs only one increment of
                        // loadDateByThird3.
                        m_txtCondition[2].text = "次日登陆";
                    }
                    else if (data.vedioCountByThird3 < vedioCount2)
                    {
                        m_txtCondition[2].text = "累计观看" + vedioCount2 + "次视频(" + data.vedioCountByThird3 + "/" + vedioCount2 + ")";
                    }
                }
                else
                {
                    m_txtCondition[2].text = "累积提现2次(" + data.withdrawCount + "/2)";
                }
            }
            if (data.isThird3Withdraw && data.currentMoneyIndex > 3 && m_gameCondition >= passLvTarget[3] && data.loadDateByFirst5 >= loadDate1 && data.vedioCountByFirst5 >= vedioCount3)//第四个节点
            {
                m_txtCondition[3].text = "已解锁";
                if (!data.isFirst5Withdraw)
                {
                    m_btnsWithdraw[3].gameObject.SetActive(true);
                }
                else
                {
                    m_imgObtained[3].SetActive(true);
                }
            }
            else
            {
                if (data.withdrawCount > 2)
                {
                    if (m_gameCondition < passLvTarget[3])
                    {
                        m_txtCondition[3].text = "达到" + passLvTarget[3] + "级(" + m_gameCondition + "/" + passLvTarget[3] + ")";
                    }
                    else if (data.loadDateByFirst5 < 2)
                    {
                        // The literal 2 here must match loadDate1, which the unlock test above
                        // uses.
                        m_txtCondition[3].text = "再登录2日(" + data.loadDateByFirst5 + "/2)";
                    }
                    else if (data.vedioCountByFirst5 < vedioCount3)
                    {
                        m_txtCondition[3].text = "累计观看" + vedioCount3 + "次视频(" + data.vedioCountByFirst5 + "/" + vedioCount3 + ")";
                    }
                }
                else
                {
                    m_txtCondition[3].text = "累积提现3次(" + data.withdrawCount + "/3)";
                }
            }
            if (data.isFirst5Withdraw && data.currentMoneyIndex > 4 && m_gameCondition >= passLvTarget[4] && data.loadDateBySecond5 >= loadDate1 && data.vedioCountBySecond5 >= vedioCount3)//第五个节点
            {
                m_txtCondition[4].text = "已解锁";
                if (!data.isSecond5Withdraw)
                {
                    m_btnsWithdraw[4].gameObject.SetActive(true);
                }
                else
                {
                    m_imgObtained[4].SetActive(true);
                }
            }
            else
            {
                if (data.withdrawCount > 3)
                {
                    if (m_gameCondition < passLvTarget[4])
                    {
                        m_txtCondition[4].text = "达到" + passLvTarget[4] + "级(" + m_gameCondition + "/" + passLvTarget[4] + ")";
                    }
                    else if (data.loadDateBySecond5 < 2)
                    {
                        m_txtCondition[4].text = "再登录2日(" + data.loadDateBySecond5 + "/2)";
                    }
                    else if (data.vedioCountBySecond5 < vedioCount3)
                    {
                        m_txtCondition[4].text = "累计观看" + vedioCount3 + "次视频(" + data.vedioCountBySecond5 + "/" + vedioCount3 + ")";
                    }
                }
                else
                {
                    m_txtCondition[4].text = "累积提现4次(" + data.withdrawCount + "/4)";
                }
            }
        }

        /// <summary>
        /// 请求提现
        /// </summary>
        /// <param name="index"></param>
        private void __TiXianTip(int index)
        {
            // Indexes below 3 pay 0.3, and the others pay 0.5, as with money's own rule.
            if (index < 3)
            {
                money = 0.3;
            }
            else
            {
                money = 0.5;
            }
            _index = index;
            // Disabled so repeat clicks do nothing while the asynchronous chain runs. Every
            // failure path below turns it back on.
            m_btnsWithdraw[_index].interactable = false;
            // Starts as true, so an index outside 0 to 4 shows the refusal toast and sends no
            // request.
            bool isWithdrawn = true;
            switch (index)
            {
                case 0:
                    isWithdrawn = data.isFirst3Withdraw;
                    break;
                case 1:
                    isWithdrawn = data.isSecond3Withdraw;
                    break;
                case 2:
                    isWithdrawn = data.isThird3Withdraw;
                    break;
                case 3:
                    isWithdrawn = data.isFirst5Withdraw;
                    break;
                case 4:
                    isWithdrawn = data.isSecond5Withdraw;
                    break;
            }
            if (isWithdrawn)
            {
                m_btnsWithdraw[_index].interactable = true;
                LyGames.showToast("不满足条件，要完成条件才能提现");
            }
            else
            {
                __LoginWeChat();
            }
        }

        private void __LoginWeChat()
        {
            // Without WeChat login support, the request stops here and the button is enabled
            // again.
            if (LyAccount.isSupportLogin("wx"))
            {
                OnLoginSuccessListener __onLoginSuccessListener = (LoginInfo data) =>
                {
                    //成功
                    Int32.TryParse(data.openId, out m_intMyOpenId);
                    // The parsed integer, not the original openId text, is what reaches the server
                    // call.
                    __UsedOpenId2Server(m_intMyOpenId);
                };
                OnLoginFailListener __onLoginFailListener = (string data) =>
                {
                    //失败
                    m_btnsWithdraw[_index].interactable = true;
                    LyGames.showToast("登录微信失败");
                    Debug.Log("登录微信失败:" + data);
                };
                LyAccount.login("wx", __onLoginSuccessListener, __onLoginFailListener);
            }
            else
            {
                m_btnsWithdraw[_index].interactable = true;
                LyGames.showToast("本机不支持登录微信");
            }
        }

        private void __UsedOpenId2Server(int index)
        {
            // The integer is sent as a string; the callback handles a null reply separately from a
            // failing code.
            WeChatNetwork.WeChatSingleton.Instance.WeChatLogin(index.ToString(), (info) =>
            {
                if (info != null)
                {
                    Debug.Log("服务器登录返回：" + info.code + "  id: " + info.data.user_id + "  Msg:" + info.msg);
                    // The total_amount check runs before the code check. A reply with 190 or more
                    // ends the request even when code is 0.
                    if (info.data.total_amount >= 190)
                    {
                        LyGames.showToast("提现超过总额");
                        m_btnsWithdraw[_index].interactable = true;
                        return;
                    }
                    if (info.code == 0)
                    {
                        // Continues to the payout with the same integer this method received.
                        __ServerTakeBonus(index);
                    }
                    else
                    {
                        m_btnsWithdraw[_index].interactable = true;
                    }
                }
                else
                {
                    m_btnsWithdraw[_index].interactable = true;
                    LyGames.showToast("登录返回无数据");
                }
            });


        }

        /// <summary>
        /// 服务器提现
        /// </summary>
        /// <param name="userId">登录标识符</param>
        private void __ServerTakeBonus(int userId)
        {
            // Converts to hundredths and truncates: 0.3 becomes 30 and 0.5 becomes 50.
            int value_cny = (int)(money * 100);
            Debug.Log("开始提现");
            WeChatNetwork.WeChatSingleton.Instance.WeChatTakeBonus(userId, value_cny, true, (info) =>
            {
                // The null-conditional access lets a null reply be logged before the check below.
                Debug.Log("服务器登录返回：" + info?.code + "  Msg:" + info?.msg);
                if (info != null && info.code == 0)
                {
                    LyGames.showToast("提现成功");
                    // The flag and count are updated before SaveByJson so that both are persisted.
                    __UpdateWithdrawInfo();
                    HB_DataManager.Instance.SaveByJson();
                }
                else
                {
                    LyGames.showToast("提现失败");
                    m_btnsWithdraw[_index].interactable = true;
                }

            });
        }

        /// <summary>
        /// 更新提现数据
        /// </summary>
        private void __UpdateWithdrawInfo()
        {
            // _index chooses which withdrawn flag to set, matching the flag __TiXianTip checked
            // for the same index.
            switch (_index)
            {
                case 0:
                    data.isFirst3Withdraw = true;
                    break;
                case 1:
                    data.isSecond3Withdraw = true;
                    break;
                case 2:
                    data.isThird3Withdraw = true;
                    break;
                case 3:
                    data.isFirst5Withdraw = true;
                    break;
                case 4:
                    data.isSecond5Withdraw = true;
                    break;
            }
            data.withdrawCount += 1;
            m_imgObtained[_index].gameObject.SetActive(true);
            m_btnsWithdraw[_index].gameObject.SetActive(false);
            HB_DataManager.Instance.UpdateDailyTaskData(10);//每日提现
            // Refreshes the texts so the next item in the chain can unlock from the new flag and
            // count.
            __UpdateTaskInfo();
            __TakeWithCheck();
        }

        /// <summary>
        /// 更新格子进度
        /// </summary>
        private void __UpdateGridInfo()
        {
            m_txtCash.text = "¥" + data.cashCountByAddGrid.ToString("0.00");
            // cashIndex must lie from 0 to 8. The button hides at cashIndex 8 with schedule 9,
            // which stops the meter one step before the last rollover, so this index never reaches
            // 9.
            m_txtCurrentCash.text = currentCash[data.cashIndex] + "元";
            // gridSchedule runs from 0 to 9, giving a fill from 0 to 0.9. A full meter rolls back
            // to 0 in __AddGrid.
            m_imgGrid.fillAmount = data.gridSchedule * 0.1f;
            if (data.cashIndex == currentCash.Count - 1 && data.gridSchedule == 9)
            {
                m_btnAddGrid.gameObject.SetActive(false);
            }
            // The button's first child is shown only when no free uses remain.
            if (data.freeCountByAddGrid > 0)
            {
                m_btnAddGrid.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                if (!m_btnAddGrid.transform.GetChild(0).gameObject.activeSelf)
                {
                    m_btnAddGrid.transform.GetChild(0).gameObject.SetActive(true);
                }
            }
        }



        /// <summary>
        /// 格子增加
        /// </summary>
        private void __AddGrid()
        {
            // Free uses come first and do not spend AddGridChance.
            if (data.freeCountByAddGrid > 0)
            {
                data.freeCountByAddGrid -= 1;
                data.gridSchedule += 1;
                // Rollover: schedule 9 plus 1 reaches 10, so it resets to 0. At cashIndex 0 this
                // adds 5 to the grid cash, and the index becomes 1.
                if (data.gridSchedule >= 10)
                {
                    data.gridSchedule = 0;
                    data.cashCountByAddGrid += (currentCash[data.cashIndex]);
                    data.cashIndex += 1;
                }
                HB_DataManager.Instance.SaveByJson();
                __UpdateGridInfo();
                return;
            }
            // Only a rewarded ad close spends AddGridChance, so an ad that is closed early does
            // not use up a chance.
            if (data.AddGridChance <= 0)
            {
                LyGames.showToast("今日加格子次数已用完");
                return;
            }
            OpenAdResultCallback openAdResult = (bool isSucces) =>
            {
                //广告播放成功
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                    return;
                }
                // The button stays disabled while the ad plays; both branches of onAdClose enable
                // it again.
                m_btnAddGrid.interactable = false;
            };
            OnAdClosedCallback onAdClose = (bool isReward) =>
            {
                if (isReward)
                {
                    //播放完成
                    m_btnAddGrid.interactable = true;
                    data.gridSchedule += 1;
                    data.AddGridChance -= 1;
                    // Uses the same rollover rule as the free-use path above.
                    if (data.gridSchedule >= 10)
                    {
                        data.gridSchedule = 0;
                        data.cashCountByAddGrid += (currentCash[data.cashIndex]);
                        data.cashIndex += 1;
                    }
                    HB_DataManager.Instance.SaveByJson();
                    __UpdateGridInfo();
                    HB_DataManager.Instance.UpdateDailyTaskData(4);
                    return;
                }
                else
                {
                    //播放中途关闭
                    m_btnAddGrid.interactable = true;
                    return;
                }
            };
            // The ad slot is picked from Const.Instance.AdList by the OpenType.welfare position;
            // the two callbacks above handle its result.
            LyAds.openAd(Const.Instance.AdList[(int)OpenType.welfare], openAdResult, onAdClose);
        }

        /// <summary>
        /// 现金兑换
        /// </summary>
        private void __WithdrawTip()
        {
            LyGames.showToast("现金余额不足!");
        }

        protected override void _RemoveAtAll()
        {

        }

        /// <summary>
        /// 提现条件统计
        /// </summary>
        /// <param name="type"></param>
        /// <param name="lv"></param>
        public void UpdateWithdrawTaskDate(WithdrawTaskDateType type, int lv)
        {
            // Forwards both arguments unchanged to HB_DataManager; BtnTest calls this once per
            // task type with the current level.
            HB_DataManager.Instance.UpdateWithdrawTaskDate(type, lv);
        }
    }

}
