/*
 * Announces a newly obtained plant. On init it reads the config row for currentPlayerLV to fill in
 * the name, attack interval and attack value. It loads the plant sprite at index currentPlayerLV
 * minus one, opens the ad at index 0 and pauses time. Closing hides this panel and then shows the
 * red envelope panel as a window, with its current amount set from HB_DataManager. _OnDestroy
 * restores timeScale to 1 and closes banner ads.
 */
using UnityEngine.UI;
using proCommon;

namespace proCarMaker
{
    //获得了新植物
    public class PanelGetNewPlant : BasePanel
    {
        public Button btnClose;
        private GameData gameData;
        private Text txtInterval;
        private Text txtAttack;
        private Text txtName;
        private Image imgPlant;

        public void CheckIsGetGod()
        {
        }

        public void RefreshLevel()
        {
            __RefreshLevel();
        }

        public PanelGetNewPlant()
        {
            ABpath("Panel/PanelGetNewPlant");
        }

        protected override void _OnInit()
        {
            ToolsManager.Instance.PlayAudio(Const.OpenSFX);
            gameData = DataManager.Instance.data;
            btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            txtName = m_myTran.Find("bg/txtName").GetComponent<Text>();
            txtInterval = m_myTran.Find("bg/txtInterval").GetComponent<Text>();
            txtAttack = m_myTran.Find("bg/txtAttack").GetComponent<Text>();
            imgPlant = m_myTran.Find("bg/imgPlant").GetComponent<Image>();

            // All three texts read the same config row, so they always describe the same level.
            txtName.text = BinDataReader.Instance.
                GetPlantConfigData(gameData.currentPlayerLV).Name;
            txtInterval.text = "攻击间隔：" + BinDataReader.Instance.
                GetPlantConfigData(gameData.currentPlayerLV).AttackInterval;
            txtAttack.text = "攻击力：" + BinDataReader.Instance.
                GetPlantConfigData(gameData.currentPlayerLV).AttackValue;
            // The sprite index is one below the level, so player level 3 loads sprite 2.
            imgPlant.overrideSprite = ResManager.Instance.
                LoadPlantSprits(gameData.currentPlayerLV - 1);

            welvabex.LyAds.openAd(Const.Instance.AdList[0]);
            //暂停时间
            UnityEngine.Time.timeScale = 0;
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BackHome);
        }

        private void __RefreshLevel()
        {
        }

        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            // This panel is hidden before the red envelope panel is shown, so the two do not
            // overlap.
            UIManager.Instance.HidePanel<PanelGetNewPlant>();
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
            // Sets the amount only after ShowPanel, so the panel it is meant for exists by then.
            UIManager.Instance.SetRedEnvelopeCur
                (HB_DataManager.Instance.GetRedEnvelopeAmount(), false);
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            UnityEngine.Time.timeScale = 1;
            welvabex.LyAds.closeAllBannerAd();
        }
    }
}
