/*
 * Daily task list with twelve fixed descriptions. Each taskItem child of the scroll content shows
 * a description, a progress bar and progress text from data.taskSld measured against
 * HB_DataManager.taskTargets. Its buttons depend on data.tasks, where 1 means claimable and 2
 * means claimed. Claiming plays a rewarded ad, and only on reward is the task marked 2, saved and
 * the list refreshed. __UpdateInfo is registered with MainManager while the panel lives and keeps
 * Time.timeScale at 0; _OnDestroy restores 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using welvabex;

namespace proCarMaker
{
    /// <summary>
    /// 任务界面
    /// </summary>
    public class PanelTask : BasePanel
    {
        private Transform content;
        private Button _btnTest;
        private Button btnClose;

        //任务按钮
        private List<Button> m_btnGet;//"领取"按钮
        private List<Button> m_btnGoFinish;//"去完成"按钮
        private List<Image> m_imgSld;//进度条
        private List<GameObject> m_objComplete;//任务是否完成
        private List<Text> m_txtTask;//进度
        /// <summary>
        /// Descriptions indexed by task number; index i must match the data.tasks, data.taskSld and
        /// taskTargets entries at the same index.
        /// </summary>
        private List<string> m_taskInfo;
        private HB_JsonData data;
        private float __money;

        public PanelTask()
        {
            m_taskInfo = new List<string>();
            m_taskInfo.Add("累计在线5分钟");
            m_taskInfo.Add("累计开启5个红包");
            m_taskInfo.Add("累计合成30次");
            m_taskInfo.Add("累计通过30关");
            m_taskInfo.Add("提现界面加格子一次");
            m_taskInfo.Add("领取5次在线红包");
            m_taskInfo.Add("进行一次签到");
            m_taskInfo.Add("开启5次普通宝箱");
            m_taskInfo.Add("开启1次现金宝箱");
            m_taskInfo.Add("宝箱功能提现一次");
            m_taskInfo.Add("提现功能中提现一次");
            m_taskInfo.Add("三倍领取红包3次");
            ABpath("Panel/PanelTask");
        }

        protected override void _OnInit()
        {
            LyAds.openAd(Singleton<Const>.Instance.AdList[0]);
            data = Singleton<HB_DataManager>.Instance.data;
            content = m_myTran.Find("Bg/ScrollView/Viewport/Content");
            m_btnGet = new List<Button>();
            m_imgSld = new List<Image>();
            m_btnGoFinish = new List<Button>();
            m_objComplete = new List<GameObject>();
            m_txtTask = new List<Text>();
            btnClose = m_myTran.Find("Bg/btnClose").GetComponent<Button>();

            // Walks every child by index, so the content needs children named taskItem0, taskItem1
            // and so on, and no more of them than the twelve descriptions or the data arrays hold.
            for (int i = 0; i < content.childCount; i++)
            {

                //按钮
                Button btnGet = content.Find("taskItem" + i + "/btn/btnGet").GetComponent<Button>();
                // Only state 1 shows the claim button; the alreadyGet marker and the progress text
                // are set later, in __UpdateInfo.
                btnGet.gameObject.SetActive(data.tasks[i] == 1);
                m_btnGet.Add(btnGet);

                //任务文本
                content.Find("taskItem" + i + "/taskTxt").GetComponent<Text>().text = m_taskInfo[i];

              
                //设置进度条
                Image imgSld = content.Find("taskItem" + i + "/sld/fill").GetComponent<Image>();
                // The float cast avoids integer division: progress 3 of target 5 gives 0.6 instead
                // of 0.
                imgSld.fillAmount = (float)data.taskSld[i] / Singleton<HB_DataManager>.Instance.taskTargets[i];
                m_imgSld.Add(imgSld);

                GameObject btnComplete = content.Find("taskItem" + i + "/btn/alreadyGet").gameObject;
                m_objComplete.Add(btnComplete);

                Text txtTask = content.Find("taskItem" + i + "/sld/text").GetComponent<Text>();
                m_txtTask.Add(txtTask);

                Button btnNotComplete = content.Find("taskItem" + i + "/btn/btnNotGet").GetComponent<Button>();
                // Every "go finish" button runs __BackHome, the same handler as the close button.
                btnNotComplete.onClick.AddListener(__BackHome);
                m_btnGoFinish.Add(btnNotComplete);
            }
            // Registered so that MainManager can drive __UpdateInfo; _RemoveAtAll removes the
            // registration.
            MainManager.Instance.RegisterUpdate(__UpdateInfo);
            //暂停游戏
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BackHome);
            // Claim handlers are bound one by one for indexes 0 to 11, so the content must have at
            // least twelve task items or the m_btnGet indexing throws.
            m_btnGet[0].onClick.AddListener(() => {
                __BtnLingQu(0);
            });
            m_btnGet[1].onClick.AddListener(() => {
                __BtnLingQu(1);
            });
            m_btnGet[2].onClick.AddListener(() => {
                __BtnLingQu(2);
            });
            m_btnGet[3].onClick.AddListener(() => {
                __BtnLingQu(3);
            });
            m_btnGet[4].onClick.AddListener(() => {
                __BtnLingQu(4);
            });
            m_btnGet[5].onClick.AddListener(() => {
                __BtnLingQu(5);
            });
            m_btnGet[6].onClick.AddListener(() => {
                __BtnLingQu(6);
            });
            m_btnGet[7].onClick.AddListener(() => {
                __BtnLingQu(7);
            });
            m_btnGet[8].onClick.AddListener(() => {
                __BtnLingQu(8);
            });
            m_btnGet[9].onClick.AddListener(() => {
                __BtnLingQu(9);
            });
            m_btnGet[10].onClick.AddListener(() => {
                __BtnLingQu(10);
            });
            m_btnGet[11].onClick.AddListener(() => {
                __BtnLingQu(11);
            });
        }


        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            UIManager.Instance.CheckTaskSchedule();
            UIManager.Instance.HidePanel<PanelTask>();
        }
        //领取红包
        private void __BtnLingQu(int index)
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            // Taps on tasks that are not in state 1 do nothing, so claimed or unfinished tasks
            // cannot be claimed.
            if (data.tasks[index] == 1)
            {

                OpenAdResultCallback openAdCallback = delegate (bool isSucces)
                {
                    if (!isSucces)
                    {
                        //没有视频广告
                        LyGames.showToast("暂无视频广告，请稍后再试");
                    }
                };
                OnAdClosedCallback adClosedCallback = delegate (bool isReward)
                {
                    if (isReward)
                    {
                        // The reward and the state change happen only here. Setting state 2 before
                        // SaveByJson makes the saved data record the claim, and __UpdateInfo then
                        // replaces the claim button with the alreadyGet marker.
                        Singleton<HB_DataManager>.Instance.GetRedEnvelopeSchedule(2);

                        data.tasks[index] = 2;
                        m_btnGet[index].gameObject.SetActive(false);
                        Singleton<HB_DataManager>.Instance.SaveByJson();
                        Singleton<HB_DataManager>.Instance.UpdateVedioData();
                        __UpdateInfo();
                    }
                };
                LyAds.openAd(Singleton<Const>.Instance.AdList[2], openAdCallback, adClosedCallback);
            }
        }
       

        //更新信息
        private void __UpdateInfo()
        {
            for (int i = 0; i < content.childCount; i++)
            {
                m_btnGet[i].gameObject.SetActive(data.tasks[i] == 1);
                m_objComplete[i].SetActive(data.tasks[i] == 2);
                if (data.tasks[i] == 2)
                {
                    // A claimed task always shows target/target, e.g. 5/5, whatever taskSld holds.
                    m_txtTask[i].text = Singleton<HB_DataManager>.Instance.taskTargets[i] + "/" + Singleton<HB_DataManager>.Instance.taskTargets[i];
                }
                else
                {
                    m_txtTask[i].text = data.taskSld[i] + "/" + Singleton<HB_DataManager>.Instance.taskTargets[i];
                }
                // Progress is not capped here; Image.fillAmount clamps values above 1 to a full
                // bar.
                m_imgSld[i].fillAmount = (float)data.taskSld[i] / Singleton<HB_DataManager>.Instance.taskTargets[i];
            }
            // Each refresh also re-checks the task schedule and then forces Time.timeScale back to
            // 0, keeping the game paused while the panel is open.
            UIManager.Instance.CheckTaskSchedule();

            //暂停游戏
            Time.timeScale = 0;
        }
        protected override void _RemoveAtAll()
        {
            // Removes the registration made in _OnInit so that __UpdateInfo stops running against
            // this panel's lists.
            MainManager.Instance.UnregisterUpdate(__UpdateInfo);
        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
            // Restores normal time after the pause applied in _OnInit and __UpdateInfo.
            Time.timeScale = 1;
            LyAds.closeAllBannerAd();
        }

    }
}
