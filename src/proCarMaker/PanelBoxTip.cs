/*
 * The box tip window. The constructor sets the resource path, _OnInit finds the close button, and
 * closing plays the click sound, hides this panel and asks UIManager to restart the box screen's
 * animator.
 */
using UnityEngine.UI;

namespace proCarMaker
{
    /// <summary>
    /// 宝箱说明窗口，关闭后宝箱界面恢复动画
    /// </summary>
    public class PanelBoxTip : BasePanel
    {
        private Button m_btnClose;

        public PanelBoxTip()
        {
            ABpath("Panel/PanelBoxTip");
        }
        protected override void _OnInit()
        {
            m_btnClose = m_myTran.Find("btnClose").GetComponent<Button>();
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            // The base events are added first, then the close button's.
            m_btnClose.onClick.AddListener(__CloseSelf);
        }
        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            UIManager.Instance.HidePanel<PanelBoxTip>();
            UIManager.Instance.AnimatorCol();
        }
    }
}
