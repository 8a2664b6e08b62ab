/*
 * The main menu. _OnInit keeps the game data and the HB data and finds each control by its child
 * path. _OnShow refreshes the gold count and the task hint, and opens the new-user window for new
 * users. _AddEvent ties each menu button to opening its panel as a Window. Other code calls
 * UpdateGold and CheckTaskSchedule to refresh the screen while it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using proCommon;

namespace proCarMaker
{
    /// <summary>
    /// 主界面：金币、各菜单入口与开始游戏
    /// </summary>
    public class PanelMain : BasePanel
    {
        private GameData gameData;
        /// <summary>
        /// Stored once in _OnInit as HB_DataManager.Instance.data; later reads go through this
        /// reference.
        /// </summary>
        private HB_JsonData data;

        private Text m_txtGold;
        private GameObject m_objTaskHint;
        private Button m_btnStart;
        private Button m_btnShop;
        private Button m_btnSetting;
        private Button m_btnSign;
        private Button m_btnTask;
        private Button m_btnWithdraw;
        private Button m_btnRedBox;
        private Button m_btnSkin;
        private Button m_btnGetCoin;

        public PanelMain()
        {
            ABpath("Panel/PanelMain");
        }
        public void UpdateGold()
        {
            __UpdateGold();
        }
        /// <summary>
        /// 有可领取的任务时显示任务提示
        /// </summary>
        public void CheckTaskSchedule()
        {
            // Any task at 1 (claimable) shows the hint; tasks that are only 0 or 2 hide it.
            m_objTaskHint.SetActive(data.tasks.Contains(1));
        }
        protected override void _OnInit()
        {
            gameData = DataManager.Instance.data;
            data = HB_DataManager.Instance.data;
            m_txtGold = m_myTran.Find("txtGold").GetComponent<Text>();
            // The hint is a child of the task button, not of the panel root.
            m_objTaskHint = m_myTran.Find("BtnTask/TaskHint").gameObject;
            m_btnStart = m_myTran.Find("BtnStart").GetComponent<Button>();
            m_btnShop = m_myTran.Find("BtnShop").GetComponent<Button>();
            m_btnSetting = m_myTran.Find("BtnSetting").GetComponent<Button>();
            m_btnSign = m_myTran.Find("BtnSign").GetComponent<Button>();
            m_btnTask = m_myTran.Find("BtnTask").GetComponent<Button>();
            m_btnWithdraw = m_myTran.Find("BtnWithdraw").GetComponent<Button>();
            m_btnRedBox = m_myTran.Find("BtnRedBox").GetComponent<Button>();
            m_btnSkin = m_myTran.Find("BtnSkin").GetComponent<Button>();
            m_btnGetCoin = m_myTran.Find("BtnGetCoin").GetComponent<Button>();
        }
        protected override void _OnShow()
        {
            __UpdateGold();
            CheckTaskSchedule();
            // The window opens on every show for as long as isNewUser stays true.
            if (data.isNewUser)
            {
                UIManager.Instance.ShowPanel<PanelNewUser>(panelLevel.Window);
            }
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnStart.onClick.AddListener(__StartGame);
            m_btnShop.onClick.AddListener(__Open<PanelShop>);
            m_btnSetting.onClick.AddListener(__Open<PanelSetting>);
            m_btnSign.onClick.AddListener(__Open<PanelSign>);
            m_btnTask.onClick.AddListener(__Open<PanelTask>);
            m_btnWithdraw.onClick.AddListener(__Open<PanelWithdraw>);
            m_btnRedBox.onClick.AddListener(__Open<PanelRedBox>);
            m_btnSkin.onClick.AddListener(__Open<PanelSkin>);
            m_btnGetCoin.onClick.AddListener(__Open<PanelGetCoin>);
        }
        private void __UpdateGold()
        {
            // Concatenating with "" turns the count into text.
            m_txtGold.text = "" + gameData.golds;
        }
        /// <summary>
        /// One handler for all menu buttons; the constraints are the ones ShowPanel&lt;T&gt; needs
        /// to create the panel.
        /// </summary>
        private void __Open<T>() where T : class, IBasePanel, new()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            UIManager.Instance.ShowPanel<T>(panelLevel.Window);
        }
        private void __StartGame()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            // The level load and round start run in MainManager and CustomsHandle.
            MainManager.Instance.EnterGame();
        }
    }
}
