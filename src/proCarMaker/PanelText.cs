/*
 * Minimal panel built from the Panel/PanelText asset. _OnInit only caches DataManager's GameData,
 * and _AddEvent binds nothing beyond the base listeners. _RemoveAtAll is empty, and _OnDestroy
 * only calls the base.
 */
using UnityEngine;
using UnityEngine.UI;
using welvabex;
using proCommon;

namespace proCarMaker
{
    public class PanelText : BasePanel
    {
        private GameData data;
        public PanelText()
        {
            ABpath("Panel/PanelText");
        }

        protected override void _OnInit()
        {
            data = Singleton<DataManager>.Instance.data;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
        }

        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX);
            UIManager.Instance.HidePanel<PanelShop>();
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
