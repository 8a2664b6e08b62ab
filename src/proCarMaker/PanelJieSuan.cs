/*
 * The results window. It shows the win picture and offers next level, replay and home. Each button
 * plays the click sound and hides this panel before calling MainManager, so the level change or
 * exit happens with the window already gone.
 */
using UnityEngine.UI;

namespace proCarMaker
{
    /// <summary>
    /// 结算界面：胜利图片，下一关、重玩、回主页
    /// </summary>
    public class PanelJieSuan : BasePanel
    {
        private RawImage m_rawWin;
        private Button m_btnNext;
        private Button m_btnRestart;
        private Button m_btnHome;

        public PanelJieSuan()
        {
            ABpath("Panel/PanelJieSuan");
        }
        protected override void _OnInit()
        {
            m_rawWin = m_myTran.Find("rawWin").GetComponent<RawImage>();
            m_btnNext = m_myTran.Find("btnNext").GetComponent<Button>();
            m_btnRestart = m_myTran.Find("btnRestart").GetComponent<Button>();
            m_btnHome = m_myTran.Find("btnHome").GetComponent<Button>();
            // The picture is fetched in _OnInit, where MainManager fills m_rawWin.
            MainManager.Instance.GetWinPictrue(m_rawWin);
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnNext.onClick.AddListener(__Next);
            m_btnRestart.onClick.AddListener(__Restart);
            m_btnHome.onClick.AddListener(__Home);
        }
        private void __Next()
        {
            __CloseSelf();
            // MainManager decides the next level; wrapping after the last level is handled in
            // CustomsHandle.
            MainManager.Instance.EnterNext();
        }
        private void __Restart()
        {
            __CloseSelf();
            // Replays the same level number.
            MainManager.Instance.RestartGame();
        }
        private void __Home()
        {
            __CloseSelf();
            // Removes the map and stops the round without loading a level.
            MainManager.Instance.ExitGame();
        }
        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            UIManager.Instance.HidePanel<PanelJieSuan>();
        }
    }
}
