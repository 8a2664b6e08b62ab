/*
 * Shows a panel that offers a coin reward for watching a video ad. On init it opens the ad at
 * index 0 of the ad list and sets the reward to 50 times the BasicCoins of the config row for the
 * current buyable car level. It shows that amount formatted and pauses the game by setting
 * Time.timeScale to 0. Pressing get opens the ad at index 2, and coins are added only when the
 * close callback reports a reward. _OnDestroy sets timeScale back to 1 and closes banner ads,
 * undoing what _OnInit started.
 */
using UnityEngine.UI;
using UnityEngine;
using proCommon;

namespace proCarMaker
{
    public class PanelGetCoin : BasePanel
    {
        private Button m_btnGetCoin;
        private Button m_btnClose;
        private Text m_txtCount;

        /// <summary>
        /// Reward amount, fixed once in _OnInit and added unchanged on every rewarded close.
        /// </summary>
        private ulong m_coinCount;

        private GameData data;

        public PanelGetCoin()
        {
            ABpath("Panel/PanelGetCoin");
        }

        protected override void _OnInit()
        {
            welvabex.LyAds.openAd(Const.Instance.AdList[0]);
            data = DataManager.Instance.data;

            m_btnGetCoin = m_myTran.Find("bg/btnGet").GetComponent<Button>();
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            m_txtCount = m_myTran.Find("bg/txtCoins").GetComponent<Text>();

            // For example, a BasicCoins of 120 gives 6000 coins; the level used is the one current
            // when the panel opened.
            m_coinCount = BinDataReader.Instance.GetPlantConfigData(data.
                currentCanBuyCarLv).BasicCoins * 50;
            m_txtCount.text = NumberCol.Instance.NumberFormat(m_coinCount);
            //暂停时间
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnGetCoin.onClick.AddListener(__GetCoin);
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        private void __GetCoin()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            welvabex.OpenAdResultCallback openAdResultCallback = (isSucces) =>
            {
                // A failed ad open only shows a toast; no coins are granted and the panel stays
                // open.
                if (!isSucces)
                {
                    welvabex.LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };

            welvabex.OnAdClosedCallback onAdClosedCallback = (isReward) =>
            {
                if (isReward)
                {
                    ToolsManager.Instance.PlayAudio(Const.LvUpSFX);
                    // The coin total is stored as text, so it is parsed to ulong, increased by the
                    // reward and written back as a string.
                    data.coinsCount = (System.Convert.ToUInt64(data.coinsCount)
                        + m_coinCount).ToString();
                    // Saving happens before the panel is hidden, so the new total is persisted
                    // even though hiding destroys the panel.
                    DataManager.Instance.SaveByJson();
                    HB_DataManager.Instance.UpdateVedioData();
                    UIManager.Instance.HidePanel<PanelGetCoin>();
                }
            };
            welvabex.LyAds.openAd(Const.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }

        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            UIManager.Instance.HidePanel<PanelGetCoin>();
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            // Undoes the pause set in _OnInit; without it the game would stay frozen after the
            // panel closes.
            Time.timeScale = 1;
            welvabex.LyAds.closeAllBannerAd();
        }
    }


}
