/*
 * Out-of-time panel that pauses the game on init, sizes a native express ad slot from the AdPage
 * rect and opens it. Back hides the panel and shows the PanelJieSuan panel. The add-time button
 * plays a rewarded ad, and only on reward does it add 30 to GameCtrl.AllTime, resume the game and
 * restore Time.timeScale 1. On destroy the express ad is closed and immediately reloaded under the
 * same "express" key.
 */
using welvabex;
using UnityEngine;
using UnityEngine.UI;
using proCommon;

namespace proCarMaker
{
    /// <summary>
    /// 缺少时间界面
    /// </summary>
    public class PanelTimeOver : BasePanel
    {
        private GameData data;
        private Button btnADAddTime;
        private Button btnBack;

        /// <summary>
        /// 信息流广告参数计算
        /// </summary>
        private int percentWidth;
        private int percentHeight;
        private int percentLeft;
        private int percentTop;

        public PanelTimeOver()
        {
            ABpath("Panel/PanelTimeOver");
        }

        protected override void _OnInit()
        {

            data = Singleton<DataManager>.Instance.data;
            btnADAddTime = m_myTran.Find("Panel/btnADAddTime").GetComponent<Button>();
            btnBack = m_myTran.Find("Panel/btnBack").GetComponent<Button>();
            Time.timeScale = 0;

            // __Calculation must run first, because __OpenExpressAd passes the four percent fields
            // that it sets.
            __Calculation();
            __OpenExpressAd();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnBack.onClick.AddListener(__BtnBack);
            btnADAddTime.onClick.AddListener(__BtnAddTime);
        }

        private void __BtnBack()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            UIManager.Instance.HidePanel<PanelTimeOver>();
            UIManager.Instance.ShowPanel<PanelJieSuan>(panelLevel.Normal);
        }

        private void __BtnAddTime()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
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
                    // The 30 is added before GameContinue, so play resumes with the extended
                    // AllTime.
                    MonoSingleton<GameCtrl>.Instance.AllTime += 30;
                    MonoSingleton<GameCtrl>.Instance.GameContinue();
                    UIManager.Instance.HidePanel<PanelTimeOver>();
                    Time.timeScale = 1;
                }
            };
            LyAds.openAd(Singleton<Const>.Instance.AdList[2], openAdCallback, adClosedCallback);

        }
        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelTimeOver>();
        }
        protected override void _RemoveAtAll()
        {
        }
        protected override void _OnDestroy()
        {
            __CloseExpressAd();
            base._OnDestroy();

        }

        // 参数计算 

        private void __Calculation()
        {
            // All four results are thousandths of the screen size, truncated by the int casts.
            // AdPage's sizeDelta is read as a size in a 1080 by 2248 reference layout.
            RectTransform rectTransform = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            Vector2 vector = new Vector2(Screen.width, Screen.height);

            // Only screens wider than 16:9, e.g. 1600/1080 = 1.48, take this branch; 1920/1080 and
            // 2248/1080 take the other.
            if ((float)Screen.height / Screen.width < 1.77f)
            {
                // Width reduces to sizeDelta.x / 1080 × 0.9 × 1000, so a 900-wide rect gives about
                // 750 here and about 833 in the other branch.
                percentWidth = (int)((rectTransform.sizeDelta.x * (Screen.width / 1080f) / Screen.width) * 0.9f * 1000);
                // Height reduces to sizeDelta.y / 2248 × 1000 in both branches, e.g. 600 gives
                // 266.
                percentHeight = (int)(rectTransform.sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000);
                // Left centers the scaled rect and shifts it 62 px right: on 1080×1600 with a
                // 900-wide rect, ((1080 − 900) / 2 + 62) / 1080 × 1000 gives 140.
                percentLeft = (int)(((vector.x - rectTransform.sizeDelta.x * (Screen.width / 1080f)) / 2 + 62f) / Screen.width * 1000);
                // Top sits 16 px above mid-screen: on 1080×1600 this gives (800 − 16) / 1600 ×
                // 1000 = 490.
                percentTop = (int)((vector.y / 2 - 16f) / Screen.height * 1000);
            }
            else
            {
                percentWidth = (int)(rectTransform.sizeDelta.x * (Screen.width / 1080f) / Screen.width * 1000);
                percentHeight = (int)(rectTransform.sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000);
                percentLeft = (int)((vector.x - rectTransform.sizeDelta.x * (Screen.width / 1080f)) / 2 / Screen.width * 1000);
                // Top sits 106 px below mid-screen: on 1080×2248 this gives (1124 + 106) / 2248 ×
                // 1000 = 547.
                percentTop = (int)((vector.y / 2 + 106f) / Screen.height * 1000);
            }
        }

        /// <summary>
        /// 打开触发Express
        /// </summary>
        private void __OpenExpressAd()
        {
            OpenAdResultCallback openAdCallback = delegate (bool isSucces)
            {
                if (!isSucces)
                {
                    Debug.Log("加载广告失败");
                }
                else
                {
                    Debug.Log("加载广告成功");
                }
            };

            OnAdClosedCallback adClosedCallback = delegate (bool isReward)
            {
            };
            // The "express" key must match the one used by __LoadExpressAd and __CloseExpressAd;
            // the empty close callback means nothing happens when this ad closes.
            LyAds.openExpressAd("express", percentWidth, percentHeight, percentLeft, percentTop, openAdCallback, adClosedCallback);

        }
        private void __LoadExpressAd()
        {
            LyAds.loadExpressAd("express", percentWidth, percentHeight);
        }

        private void __CloseExpressAd()
        {
            // Closing and then loading under the same key with the stored size prepares the next
            // express ad before this panel is destroyed.
            LyAds.closeAd("express");
            Debug.Log("关闭广告后直接再加载广告");
            __LoadExpressAd();
        }
    }
}
