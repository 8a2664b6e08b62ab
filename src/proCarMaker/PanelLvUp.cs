/*
 * Shows a level-up reward panel. On init it displays the coin reward configured for the player's
 * current level. Its confirm button adds that same reward to the saved coin total, saves, and
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using proCommon;

namespace proCarMaker
{
    public class PanelLvUp : BasePanel
    {
        public Button btnSure;

        private GameData _GameData;
        private Text txtCoins;

        public void CheckIsGetGod()
        {
        }

        public void RefreshLevel()
        {
            __RefreshLevel();
        }

        public PanelLvUp()
        {
            ABpath("Panel/PanelLvUp");
        }
        protected override void _OnInit()
        {
            _GameData = Singleton<DataManager>.Instance.data;
            btnSure = m_myTran.Find("bg/btnSure").GetComponent<Button>();
            txtCoins = m_myTran.Find("bg/txtCoins").GetComponent<Text>();

            txtCoins.text = Singleton<NumberCol>.Instance.NumberFormat(Singleton<BinDataReader>.Instance.GetExpConfigData(_GameData.PlayerLV).CoinReward);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnSure.onClick.AddListener(__BackHome);
        }

        void __RefreshLevel()
        {
        }

        void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(Const.LvUpSFX, false);
            // Coins are stored as a string, so the total is parsed as UInt64, increased by the
            // reward looked up again for the current PlayerLV, and written back as a string. For
            // example, "1500" plus a reward of 200 becomes "1700".
            _GameData.coinsCount = (System.Convert.ToUInt64(_GameData.coinsCount) + Singleton<BinDataReader>.Instance.GetExpConfigData(_GameData.PlayerLV).CoinReward).ToString();

            Singleton<DataManager>.Instance.SaveByJson();
            UIManager.Instance.HidePanel<PanelLvUp>();
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
