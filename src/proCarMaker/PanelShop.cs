/*
 * Shop panel that shows config entry names in a recycling scroll list and freezes game time while
 * it is open. On init it calls LyAds.openAd with the first AdList entry, reads the plant config
 * and wires the list. It sets Time.timeScale to 0 at once and again on every update tick.
 * Destroying the panel restores a timescale of 1 and closes banner ads, and _RemoveAtAll stops the
 * per-tick freeze.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DataBase;
using proCommon;
using LitJson;
using DG.Tweening;

namespace proCarMaker
{
    public class PanelShop : BasePanel
    {
        GameData data;

        List<PlantConfigDefine> m_plantInfo;

        Button m_btnClose;

        InfinityGridLayoutGroupRank carGroup;

        public PanelShop()
        {
            ABpath("Panel/PanelShop");
        }

        protected override void _OnInit()
        {
            welvabex.LyAds.openAd(Const.Instance.AdList[0]);

            data = DataManager.Instance.data;
            m_plantInfo = BinDataReader.Instance.GetPlantConfigList();

            // These paths must match the prefab layout; if Find returns null, GetComponent throws.
            m_btnClose = m_myTran.Find("window/btnClose").GetComponent<Button>();

            carGroup = m_myTran.Find("window/CarList/Viewport/Content").GetComponent<InfinityGridLayoutGroupRank>();
            InitCarList();

            MainManager.Instance.RegisterUpdate(__Update);
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();

            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        void __Update()
        {
            Time.timeScale = 0;
        }

        public void InitCarList()
        {
            // The last two config entries are left out, so 10 entries give 8 list items.
            carGroup.SetAmount(m_plantInfo.Count - 2);
            carGroup.updateChildrenCallback = UpdateCarChildrenCallback;
        }

        /// <summary>
        /// 滚动容器调用方法
        /// </summary>
        /// <param name="index">遍历编号</param>
        private void UpdateCarChildrenCallback(int index, Transform item)
        {
            if (m_plantInfo != null)
            {
                // Items are shown in reverse order: with 8 items, index 0 shows entry 7 and index
                // 7 shows entry 0.
                var realIndex = (m_plantInfo.Count - 2) - 1 - index;
                item.Find("txtName").GetComponent<Text>().text = m_plantInfo[realIndex].Name;
            }
        }

        void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(Const.BtnSFX, false);
            UIManager.Instance.HidePanel<PanelShop>();
        }

        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__Update);
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            Time.timeScale = 1;
            welvabex.LyAds.closeAllBannerAd();
        }
    }
}
