/*
 * Shows the car level the player can currently buy and offers to raise it by watching a video ad.
 * On init it reads currentCanBuyCarLv once and puts it in the level text. The up button opens the
 * ad at index 2. A rewarded close increments the level, saves the data and hides the panel, while
 * the close button hides it with no change. This panel neither pauses time nor opens an ad on
 * init.
 */
using UnityEngine.UI;
using proCommon;

namespace proCarMaker
{
    //获得了新汽车
    public class PanelGetLvUpCar : BasePanel
    {
        public int index;
        private GameData _GameData;
        private Text txtSpeed;
        private Text txtIncome;
        private Text txtCarLv;
        private Image imgCar;
        private Button btnUP;
        private Button btnClose;

        public void RefreshLevel()
        {
            __RefreshLevel();
        }

        int carlv;
        public PanelGetLvUpCar()
        {
            ABpath("Panel/PanelGetLvUpCar");
        }

        protected override void _OnInit()
        {
            _GameData = DataManager.Instance.data;

            btnUP = m_myTran.Find("bg/btnUP").GetComponent<Button>();
            txtCarLv = m_myTran.Find("bg/txtCarLv").GetComponent<Text>();
            txtSpeed = m_myTran.Find("bg/txtSpeed").GetComponent<Text>();
            txtIncome = m_myTran.Find("bg/txtIncome").GetComponent<Text>();
            btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            imgCar = m_myTran.Find("bg/imgCar").GetComponent<Image>();
            // A snapshot taken at init; it is not refreshed after the increment because the panel
            // hides right away.
            carlv = _GameData.currentCanBuyCarLv;
            txtCarLv.text = carlv + "";

        }
        protected override void _AddEvent()
        {
            base._AddEvent();

            btnUP.onClick.AddListener(__UP);

            btnClose.onClick.AddListener(__BackHome);

        }

        private void __RefreshLevel()
        {
        }



        int value = 5;
        /// <summary>
        /// Shared by the close button and the reward path; it only hides the panel.
        /// </summary>
        private void __BackHome()
        {
            UIManager.Instance.HidePanel<PanelGetLvUpCar>();
        }

        private void __UP()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            // If the ad cannot open, a toast is shown and the level stays as it was.
            welvabex.OpenAdResultCallback openAdResultCallback = (isSucces) =>
            {
                if (!isSucces)
                {

                    welvabex.LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };

            welvabex.OnAdClosedCallback onAdClosedCallback = (isReward) =>
            {
                // Only a rewarded close raises the level; closing the ad early leaves the data
                // untouched.
                if (isReward)
                {
                    // Increments by exactly one per rewarded ad, then saves before hiding so the
                    // change survives the panel's removal.
                    _GameData.currentCanBuyCarLv++;
                    DataManager.Instance.SaveByJson();
                    __BackHome();
                }
            };
            welvabex.LyAds.openAd(Const.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }

        protected override void _RemoveAtAll()
        {
        }
    }
}
