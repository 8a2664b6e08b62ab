/*
 * Runs a two-stage new-user reward popup. The first view offers a rewarded video; only when that
 * ad closes with a reward does the panel switch to the second view, credit a fixed amount to the
 * red-money total and save. Game time is paused when the panel initialises, and it is resumed,
 * with banner ads closed, when the panel is destroyed. Closing the first view counts the dismissal
 * and saves. Confirming the second view hides the panel and then advances the money schedule.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace proCarMaker
{
    public class PanelNewUser : BasePanel
    {
        private GameObject m_panelBefore;
        private GameObject m_panelAfter;
        private Button m_btnClose;
        private Button m_btnOpen;
        private Button m_btnSure;
        /// <summary>
        /// Fixed amount credited to TotleRedMoney for each rewarded video, shown as a percentage
        /// with two decimals, for example "+20.00%".
        /// </summary>
        private float m_money = 20f;
        private Text m_txtMoney;
        private HB_JsonData data;
        public PanelNewUser()
        {
            ABpath("Panel/PanelNewUser");
        }
        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            m_panelBefore = m_myTran.Find("obtainUI").gameObject;
            m_panelAfter = m_myTran.Find("Show").gameObject;
            m_btnOpen = m_myTran.Find("obtainUI/btnOpen").GetComponent<Button>();
            m_btnClose = m_myTran.Find("obtainUI/btnClose").GetComponent<Button>();
            m_btnSure = m_myTran.Find("Show/btnSure").GetComponent<Button>();
            m_txtMoney = m_myTran.Find("Show/CurTxt").GetComponent<Text>();
            welvabex.LyAds.openAd(Singleton<Const>.Instance.AdList[0]);
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnOpen.onClick.AddListener(__Open);
            m_btnSure.onClick.AddListener(__Close);
            m_btnClose.onClick.AddListener(__CloseBefore);
        }


        void __CloseBefore()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX, false);
            data.closePageCount++;
            Singleton<HB_DataManager>.Instance.SaveByJson();
            UIManager.Instance.HidePanel<PanelNewUser>();
        }
        void __Open()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX, false);
            // This callback only reports a failed ad load with a toast; the reward itself is
            // handled in the closed callback below.
            welvabex.OpenAdResultCallback isLoadSuccessCallBack = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    welvabex.LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            welvabex.OnAdClosedCallback onAdClosedCallback = (bool isReward) =>
            {
                // Nothing changes unless the ad finished with a reward, so an early close leaves
                // the first view showing and the data untouched.
                if(isReward)
                {
                    m_panelBefore.SetActive(false);
                    m_panelAfter.SetActive(true);
                    m_txtMoney.text = "+" + m_money.ToString("0.00") + "%";
                    data.isNewUser = false;
                    data.TotleRedMoney += m_money;
                    Singleton<HB_DataManager>.Instance.SaveByJson();
                    Singleton<HB_DataManager>.Instance.UpdateVedioData();
                }
            };
            welvabex.LyAds.openAd(Singleton<Const>.Instance.AdList[(int)OpenType.welfare], isLoadSuccessCallBack, onAdClosedCallback);
        }
        void __Close()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX, false);
            UIManager.Instance.HidePanel<PanelNewUser>();
            __CheckMoneySchedule();
        }

        void __CheckMoneySchedule()
        {
            // At 20 per reward, five rewards reach 100. While the index is below 11, reaching 100
            // steps the index up and restarts the total at 0, so index 10 becomes 11. Once the
            // index is 11 or more, the total is pinned at 100 instead.
            if (data.TotleRedMoney >= 100d && data.currentMoneyIndex < 11)
            {
                data.currentMoneyIndex++;
                data.TotleRedMoney = 0d;
            }
            if (data.currentMoneyIndex >= 11)
            {
                data.TotleRedMoney = 100d;
            }
        }
        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            Time.timeScale = 1;
            welvabex.LyAds.closeAllBannerAd();
        }
    }
}
