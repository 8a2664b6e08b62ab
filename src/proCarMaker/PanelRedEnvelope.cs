/*
 * Shows a red envelope reward that adds a percentage to TotleRedMoney and saves it. The panel has
 * two views: obtainUI before opening and Show after. The credit comes from an ad, directly when
 * the panel is marked triple, or at once through GetMoney. On init the panel saves the game state,
 * switches a running game to Stop and freezes time; _OnDestroy restores both. Each close path runs
 * __CheckMoneySchedule, which turns 100 points of progress into one step of currentMoneyIndex.
 */
using welvabex;
using UnityEngine;
using UnityEngine.UI;
using proCommon;

namespace proCarMaker
{
    /// <summary>
    /// 领取红包界面
    /// </summary>
    public class PanelRedEnvelope : BasePanel
    {
        /// <summary>
        /// Index into gameData.packList, reset to -1 in _OnInit, so callers must set it after init.
        /// When it is 0 or more, opening the envelope clears that slot.
        /// </summary>
        public int packIndex;
        private GameObject m_ObjBefore;
        private GameObject m_objAfter;
        private Button m_btnBeforeOpen;
        private Button m_btnBeforeExit;
        private Button m_btnClose;
        private Button m_btnAfterExit;
        private Button m_btnTriple;

        private Text m_txtCur;

        /// <summary>
        /// Percentage to credit. After a triple ad it holds twice the base value, which is the
        /// extra amount added at that point.
        /// </summary>
        private float m_flCur;//当前
        private float m_flTotle;//总共

        private GameData gameData;

        private HB_JsonData data;


        /// <summary>
        /// Set through SetCurGet. When true, the open button credits the reward without an ad and
        /// shows the triple button.
        /// </summary>
        private bool m_isTriple;
        /// <summary>
        /// State saved at init so _OnDestroy can put it back, even if it was changed here to Stop.
        /// </summary>
        private GameState m_originState;

        /// <summary>
        /// Sets the amount and mode shown before the player presses open.
        /// </summary>
        public void SetCurGet(float fl, bool isTriple)
        {
            __SetCurGet(fl, isTriple);
        }
        /// <summary>
        /// Skips the before view and credits the amount at once.
        /// </summary>
        public void GetMoney(float num, bool isTriple)
        {
            __GetMoney(num, isTriple);
        }
        public PanelRedEnvelope()
        {
            ABpath("Panel/PanelRedEnvelope");
        }
        protected override void _OnInit()
        {
            data = HB_DataManager.Instance.data;
            gameData = DataManager.Instance.data;
            packIndex = -1;

            m_ObjBefore = m_myTran.Find("obtainUI").gameObject;
            m_btnBeforeOpen = m_myTran.Find("obtainUI/openBtn").GetComponent<Button>();
            m_btnBeforeExit = m_myTran.Find("obtainUI/closeBtn").GetComponent<Button>();
            m_objAfter = m_myTran.Find("Show").gameObject;
            m_txtCur = m_myTran.Find("Show/Cur").GetComponent<Text>();
            m_btnClose = m_myTran.Find("Show/btns/BtnSure").GetComponent<Button>();
            m_btnAfterExit = m_myTran.Find("Show/btns/BtnExit").GetComponent<Button>();

            m_btnTriple = m_myTran.Find("Show/btns/BtnTriple").GetComponent<Button>();

            m_btnBeforeOpen.interactable = true;
            m_btnTriple.gameObject.SetActive(false);
            m_isTriple = false;
            m_originState = MainManager.Instance.State;

            // Only a running game is stopped; any other state is left as it is.
            if (m_originState == GameState.Runtime)
            {
                MainManager.Instance.State = GameState.Stop;
            }

            LyAds.openAd(Const.Instance.AdList[0]);
            Time.timeScale = 0;
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnBeforeOpen.onClick.AddListener(__Open);
            m_btnBeforeExit.onClick.AddListener(__CloseBeforeOpen);
            m_btnClose.onClick.AddListener(__Close);
            m_btnAfterExit.onClick.AddListener(__Close);
            m_btnTriple.onClick.AddListener(__Triple);
        }

        private void __SetCurGet(float fl, bool isTriple)
        {
            m_flCur = fl;
            m_isTriple = isTriple;
            if (isTriple)
            {
                // Hides the open button's first child on the path that needs no ad.
                m_btnBeforeOpen.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        private void UpdataPack()
        {
            // A negative index means no pack slot is tied to this envelope.
            if (packIndex >= 0)
            {
                gameData.packList[packIndex] = 0;
                DataManager.Instance.SaveByJson();
            }
        }

        private void __Open()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            // The triple path credits at once, with no ad, and then offers the triple button.
            if (m_isTriple)
            {
                HB_DataManager.Instance.UpdateVedioData();

                m_txtCur.text = "+" + m_flCur.ToString("0.00") + "%";
                m_ObjBefore.SetActive(false);
                m_objAfter.SetActive(true);
                m_btnTriple.gameObject.SetActive(true);

                //總金額 , 進度條
                __SaveTotleMoney();

                // Any successful open resets the count of closes without opening that
                // __CloseBeforeOpen keeps.
                if (data.closePageCount > 0)
                {
                    data.closePageCount = 0;
                }

                HB_DataManager.Instance.UpdateDailyTaskData((int)TaskDailyDataType.redEnvelope);
                UpdataPack();
                return;
            }
            OpenAdResultCallback openAdResultCallback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            OnAdClosedCallback onAdClosedCallback = (bool isReward) =>
            {
                if (isReward)
                {
                    HB_DataManager.Instance.UpdateVedioData();

                    m_txtCur.text = "+" + m_flCur.ToString("0.00") + "%";
                    m_ObjBefore.SetActive(false);
                    m_objAfter.SetActive(true);

                    //總金額 , 進度條
                    __SaveTotleMoney();

                    if (data.closePageCount > 0)
                    {
                        data.closePageCount = 0;
                    }

                    HB_DataManager.Instance.UpdateDailyTaskData((int)TaskDailyDataType.redEnvelope);
                    UpdataPack();
                }
            };
            LyAds.openAd(Const.Instance.AdList[(int)OpenType.welfare], openAdResultCallback, onAdClosedCallback);
        }

        private void __Triple()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            OpenAdResultCallback openAdResultCallback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            OnAdClosedCallback onAdClosedCallback = (bool isReward) =>
            {
                if (isReward)
                {
                    HB_DataManager.Instance.UpdateVedioData();
                    m_txtCur.text = "+" + (m_flCur * 3).ToString("0.00") + "%";
                    m_ObjBefore.SetActive(false);
                    m_objAfter.SetActive(true);
                    if (m_btnTriple.gameObject.activeSelf)
                    {
                        m_btnTriple.gameObject.SetActive(false);
                    }
                    // Example: a base of 1.5 shows +4.50% and sets m_flCur to 3.0. The save below
                    // adds 3.0, so the total credited is 4.5.
                    m_flCur = m_flCur * 2;
                    //總金額 , 进度条
                    __SaveTotleMoney();
                    HB_DataManager.Instance.UpdateDailyTaskData((int)TaskDailyDataType.redEnvelopeTriple);
                }
            };
            LyAds.openAd(Const.Instance.AdList[(int)OpenType.welfare], openAdResultCallback, onAdClosedCallback);
        }

        /// <summary>
        /// Credits the amount at once; isTriple only decides whether the triple button is offered
        /// afterwards.
        /// </summary>
        private void __GetMoney(float num, bool isTriple)
        {
            m_flCur = num;
            m_ObjBefore.SetActive(false);
            m_objAfter.SetActive(true);
            if (isTriple)
            {
                m_btnTriple.gameObject.SetActive(true);
            }
            m_txtCur.text = "+" + m_flCur.ToString("0.00") + "%";

            //總金額 , 進度条
            __SaveTotleMoney();

            if (data.closePageCount > 0)
            {
                data.closePageCount = 0;
            }

            HB_DataManager.Instance.UpdateDailyTaskData((int)TaskDailyDataType.redEnvelope);
        }

        /// <summary>
        /// 开之前关闭
        /// </summary>
        private void __CloseBeforeOpen()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            // Blocks the open button so it cannot credit a reward while the panel is closing.
            m_btnBeforeOpen.interactable = false;
            data.closePageCount++;
            LyAds.closeAllBannerAd();
            // Shows an ad on every second close without opening: a count of 1 shows none, 2 shows
            // one, 3 shows none.
            if (data.closePageCount % 2 == 0)
            {
                LyAds.openAd(Const.Instance.AdList[1]);
            }
            UIManager.Instance.HidePanel<PanelRedEnvelope>();
            // The check uses this panel's data reference, so it still runs after HidePanel.
            __CheckMoneySchedule();
        }
        private void __Close()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            UIManager.Instance.HidePanel<PanelRedEnvelope>();
            __CheckMoneySchedule();
            UIManager.Instance.AnimatorCol();
            LyAds.closeAllBannerAd();
        }
        private void __SaveTotleMoney()
        {
            data.TotleRedMoney += m_flCur;
            HB_DataManager.Instance.SaveByJson();
        }
        private void __CheckMoneySchedule()
        {
            // Example: a total of 103.2 at index 4 moves to index 5, and the total is reset to 0,
            // dropping the extra 3.2.
            if (data.TotleRedMoney >= 100 && data.currentMoneyIndex < 11)
            {
                data.currentMoneyIndex++;
                data.TotleRedMoney = 0;
            }
            // Once the index reaches 11, the total is held at 100.
            if (data.currentMoneyIndex >= 11)
            {
                data.TotleRedMoney = 100;
            }
            HB_DataManager.Instance.SaveByJson();
        }
        protected override void _RemoveAtAll()
        {
        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
            //恢复时间流速
            Time.timeScale = 1;
            // Restores the game state saved in _OnInit.
            MainManager.Instance.State = m_originState;
            LyAds.closeAllBannerAd();
        }
    }
}
