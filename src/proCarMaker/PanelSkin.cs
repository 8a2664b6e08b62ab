/*
 * Skin panel that shows the player's gold from DataManager's GameData and refreshes every SkinItem
 * under Grids. Its ad button plays a rewarded ad. Only when the ad reports a reward does the panel
 * add 500 gold, save, and refresh both the main panel's gold display and this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using welvabex;
using proCommon;

namespace proCarMaker
{
    /// <summary>
    /// 皮肤界面
    /// </summary>
    public class PanelSkin : BasePanel
    {
        private GameData gameData;
        
        private Button btnBack;
        private Button btnADAdd;
        private Text txtGold;
        private Transform Grids;

        public PanelSkin()
        {
            ABpath("Panel/PanelSkin");

        }

        protected override void _OnInit()
        {
            gameData = Singleton<DataManager>.Instance.data;

            btnBack = m_myTran.Find("Panel/btnBack").GetComponent<Button>();
            txtGold = m_myTran.Find("Panel/imgGoldBg/txtGold").GetComponent<Text>();
            btnADAdd = m_myTran.Find("Panel/btnADAdd").GetComponent<Button>();
            Grids = m_myTran.Find("Panel/Grids");

            UpdataUI();
        }

        /// <summary>
        /// Public refresh that rewrites the gold text and calls Info on the SkinItem of every child
        /// of Grids, so each child must carry that component.
        /// </summary>
        public void UpdataUI()
        {
            txtGold.text = "" + gameData.golds;
            for (int i = 0; i < Grids.childCount; i++)
            {
                Grids.GetChild(i).GetComponent<SkinItem>().Info();
            }
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnBack.onClick.AddListener(__BtnBack);
            btnADAdd.onClick.AddListener(__ADAddGold);
        }

        private void __BtnBack()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            __CloseSelf();
        }

        private void __ADAddGold()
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
                    // Gold is granted only when the ad closes with a reward; a failed load just
                    // shows a toast.
                    ADGetGold();
                }
            };
            LyAds.openAd(Singleton<Const>.Instance.AdList[2], openAdCallback, adClosedCallback);
        }

        /// <summary>
        /// 获取广告金币
        /// </summary>
        void ADGetGold()
        {
            // Adds a fixed 500 per watched ad, e.g. 1200 becomes 1700, and saves before any UI
            // refresh reads the new value.
            gameData.golds += 500;
            Singleton<DataManager>.Instance.SaveByJson();
            // Pushes the new total to PanelMain's gold display as well as to this panel's.
            UIManager.Instance.GetPanel<PanelMain>().UpdateGold();
            UpdataUI();
        }

        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelSkin>();
        }
        protected override void _RemoveAtAll()
        {
          
        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }

    }
}
