/*
 * Keeps one full-canvas layer container per panelLevel and one live panel object per panel type.
 * SetComponent must come before Init, which parents the containers under Com.m_tranCanvas. Init
 * must come before any other call, since it creates both dictionaries. ShowPanel builds or reuses
 * a panel, hands it Com and calls Create with the level, while HidePanel unregisters it before
 * tearing it down.
 */
using System.Collections.Generic;
using UnityEngine;

namespace proCarMaker
{
    /// <summary>
    /// 面板管理：每个 panelLevel 一层，面板按类型保存；面板路径由其构造函数给出（"Panel/类型名"）
    /// </summary>
    public class UIManager
    {
        private static UIManager instance;

        public MainMono Com;

        private Dictionary<panelLevel, Transform> m_dicLevel;
        /// <summary>
        /// Keyed by the concrete panel type, so each type has at most one live instance.
        /// </summary>
        private Dictionary<System.Type, IBasePanel> m_dicPanel;

        private UIManager()
        { }
        public static UIManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UIManager();
                }
                return instance;
            }
        }
        public void SetComponent(MainMono com)
        {
            Com = com;
        }
        public void Init()
        {
            __Init();
        }
        public GameObject CreatePanel(string path, panelLevel level)
        {
            return __CreatePanel(path, level);
        }
        public void ShowPanel<T>(panelLevel level) where T : class, IBasePanel, new()
        {
            __ShowPanel<T>(level);
        }
        public void HidePanel<T>() where T : class, IBasePanel
        {
            __HidePanel<T>();
        }
        public T GetPanel<T>() where T : class, IBasePanel
        {
            IBasePanel panel;
            // A type that is not shown leaves panel null, and since entries are stored under
            // typeof(T), the cast yields null only in that case.
            m_dicPanel.TryGetValue(typeof(T), out panel);
            return panel as T;
        }
        public void SetRedEnvelopeCur(float fl, bool isTriple)
        {
            // Assumes PanelRedEnvelope is shown, because GetPanel returns null otherwise and this
            // call then throws a NullReferenceException, unlike AnimatorCol and CheckTaskSchedule
            // below.
            GetPanel<PanelRedEnvelope>().SetCurGet(fl, isTriple);
        }
        public void GetMoney(float num, bool isTriple)
        {
            GetPanel<PanelRedEnvelope>().GetMoney(num, isTriple);
        }
        /// <summary>
        /// 宝箱面板未打开时不做处理
        /// </summary>
        public void AnimatorCol()
        {
            PanelRedBox box = GetPanel<PanelRedBox>();
            if (box != null)
            {
                box.AnimatorCol();
            }
        }
        public void CheckTaskSchedule()
        {
            PanelMain main = GetPanel<PanelMain>();
            if (main != null)
            {
                main.CheckTaskSchedule();
            }
        }
        void __Init()
        {
            m_dicLevel = new Dictionary<panelLevel, Transform>();
            m_dicPanel = new Dictionary<System.Type, IBasePanel>();
            // Containers are appended under the canvas in ascending enum value order, so each
            // later level is drawn above the earlier ones.
            foreach (panelLevel level in System.Enum.GetValues(typeof(panelLevel)))
            {
                RectTransform tran = new GameObject(level.ToString(), typeof(RectTransform)).GetComponent<RectTransform>();
                tran.SetParent(Com.m_tranCanvas, false);
                tran.anchorMin = Vector2.zero;
                tran.anchorMax = Vector2.one;
                tran.sizeDelta = Vector2.zero;
                m_dicLevel.Add(level, tran);
            }
        }
        GameObject __CreatePanel(string path, panelLevel level)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            // A path with no prefab makes Resources.Load return null, and Instantiate then throws.
            GameObject obj = Object.Instantiate(prefab, m_dicLevel[level]);
            obj.name = prefab.name;
            return obj;
        }
        void __ShowPanel<T>(panelLevel level) where T : class, IBasePanel, new()
        {
            // 已打开的面板保留对象，重新执行初始化
            T panel = GetPanel<T>();
            if (panel == null)
            {
                panel = new T();
                m_dicPanel.Add(typeof(T), panel);
            }
            panel.SetCom(Com);
            panel.Create(level);
        }
        void __HidePanel<T>() where T : class, IBasePanel
        {
            T panel = GetPanel<T>();
            if (panel != null)
            {
                // Unregistered first, so the next ShowPanel of this type constructs a new panel
                // object.
                m_dicPanel.Remove(typeof(T));
                panel.RemoveAtAll();
                panel.DestroyMyself();
            }
        }
    }
}
