/*
 * Daily sign-in panel over a row of seven reward slots. On init it pauses the game with
 * Time.timeScale 0 and takes the current slot from the saved NeedSignIndex. It shows the sign
 * button only when HB_DataManager's date check allows signing today. Signing plays a rewarded ad,
 * and only when the ad's close callback reports a reward is the slot marked, the index advanced
 * and saved with the sign time, and the panel hidden. _OnDestroy sets timeScale back to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using welvabex;

namespace proCarMaker
{
    /// <summary>
    /// 徽章签到界面
    /// </summary>
    public class PanelSign : BasePanel
    {
        /// <summary>
        /// Seven "getImg" markers, one per slot in order; an active marker means that slot has
        /// already been signed.
        /// </summary>
        private List<GameObject> m_listObj;
        /// <summary>
        /// Seven "currentImg" highlights in the same order as m_listObj; on init at most the slot
        /// equal to m_intNeedSign shows one.
        /// </summary>
        private List<GameObject> m_listCurrentChoose;//进度
        private Button signBtn;
        private Button m_btnClose;
        /// <summary>
        /// 1-based number of the slot to sign next, copied from data.NeedSignIndex; slot i lives at
        /// list index i - 1.
        /// </summary>
        private int m_intNeedSign;//当前签到数

        private HB_JsonData data;

        public PanelSign()
        {
            ABpath("Panel/PanelSign");
        }

        protected override void _OnInit()
        {
            LyAds.openAd(Singleton<Const>.Instance.AdList[0]);
            m_listCurrentChoose = new List<GameObject>();
            data = Singleton<HB_DataManager>.Instance.data;
            Transform tran;

            m_listObj = new List<GameObject>();

            // Signing slot 7 leaves the index at 8, so on the next day that allows signing the
            // cycle restarts at 1 and is saved before the UI reads it.
            if (__CanSign() && data.NeedSignIndex >= 8)
            {
                data.NeedSignIndex = 1;
                Singleton<HB_DataManager>.Instance.SaveByJson();
            }
            m_intNeedSign = data.NeedSignIndex;


            tran = m_myTran.Find("bg/closeBtn");
            m_btnClose = tran.GetComponent<Button>();

            tran = m_myGo.transform.Find("bg/signBtn");
            signBtn = tran.GetComponent<Button>();


            for (int i = 1; i <= 7; i++)
            {
                tran = m_myTran.Find("bg/line/redEnvelope" + i + "/getImg");
                GameObject obj = tran.gameObject;
                // With m_intNeedSign 3, slots 1 and 2 show as signed, and slot 3 is highlighted
                // only if signing is allowed today.
                obj.SetActive(i < m_intNeedSign);
                m_listObj.Add(obj);

                tran = m_myTran.Find("bg/line/redEnvelope" + i + "/currentImg");
                GameObject img = tran.gameObject;
                img.SetActive(i == m_intNeedSign && __CanSign());
                m_listCurrentChoose.Add(img);
            }

            signBtn.gameObject.SetActive(__CanSign());

            //暂停游戏
            Time.timeScale = 0;

        }
        protected override void _AddEvent()
        {
            base._AddEvent();

            signBtn.onClick.AddListener(__Sign);
            m_btnClose.onClick.AddListener(__OnClose);

        }
        //签到
        private void __Sign()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            if (__CanSign())
            {
                if (m_listObj[m_intNeedSign - 1].activeSelf == true)
                    return;
                OpenAdResultCallback openAdCallback = delegate (bool isSucces)
                {
                    if (!isSucces)
                    {
                        //没有视频广告
                        LyGames.showToast("暂无视频广告，请稍后再试");
                    }
                };
                // All progress changes happen in this callback, so an ad that fails to load or
                // closes without a reward leaves the index and sign date unchanged.
                OnAdClosedCallback adClosedCallback = delegate (bool isReward)
                {
                    if (isReward)
                    {
                        m_listObj[m_intNeedSign - 1].SetActive(true);
                        m_listCurrentChoose[m_intNeedSign - 1].SetActive(false);
                        // The index advances before it is saved, so signing slot 3 stores
                        // NeedSignIndex 4, and signing slot 7 stores 8, which _OnInit later
                        // resets.
                        m_intNeedSign++;

                        data.NeedSignIndex = m_intNeedSign;
                        Singleton<HB_DataManager>.Instance.SaveByJson();
                        __SaveSignTime();
                        UIManager.Instance.HidePanel<PanelSign>();
                        Singleton<HB_DataManager>.Instance.GetRedEnvelopeSchedule(2);
                        signBtn.interactable = false;
                        Singleton<HB_DataManager>.Instance.UpdateVedioData();
                        Singleton<HB_DataManager>.Instance.UpdateDailyTaskData(6);
                    }
                };
                LyAds.openAd(Singleton<Const>.Instance.AdList[(int)OpenType.welfare], openAdCallback, adClosedCallback);


            }
        }

        private void __OnClose()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            UIManager.Instance.HidePanel<PanelSign>();
        }

        //判断用户点击是否可以进行签到
        private bool __CanSign()
        {
            //判断玩家今天能不能签到,如果能的话启动签到程序，如果不能的话不允许操作相关按钮
            if (Singleton<HB_DataManager>.Instance.JudgeTime(data.signDate))
            {
                // JudgeTime returning true for the stored signDate means signing is blocked for
                // now.
                return false;
            }
            else
            {
                return true;
            }
        }
        //保存签到时间
        private void __SaveSignTime()
        {
            // Records the sign time through UpdateTime(2), then writes the JSON save so the change
            // persists.
            Singleton<HB_DataManager>.Instance.UpdateTime(2);
            Singleton<HB_DataManager>.Instance.SaveByJson();
        }

        protected override void _RemoveAtAll()
        {
           
        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
            // Undoes the pause applied in _OnInit.
            Time.timeScale = 1;
            LyAds.closeAllBannerAd();
        }

    }
}
