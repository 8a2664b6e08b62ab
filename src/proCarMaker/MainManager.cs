/*
 * Lazily created singleton that owns the game's handler objects and three callback events: a
 * per-frame update, a one-second tick and an on/off switch. SetComponent must come before Init,
 * because Init hands Com to each handler. Init also creates the three maps, and a Register call
 * made before Init is dropped. Each map links the caller's delegate to the wrapper added to the
 * event, so a delegate registers only once and unregistering removes exactly the wrapper that was
 * added. MainMono calls InvokeUpdate from Update and InvokeOneSecond from a coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace proCarMaker
{
    public class MainManager
    {
        private static MainManager instance;

        MousePosHandle Mph;
        public CustomsHandle CH;
        public CarHandle CrH;
        public GameState m_state;
        public MainMono Com;

        /// <summary>
        /// Keys are the callers' delegates and values are the wrappers subscribed to m_UpdateEvent;
        /// the key check blocks duplicate registration.
        /// </summary>
        private Dictionary<System.Action, UpdateEvent> m_dicUpdate;
        private Dictionary<System.Action<bool>, EFSwitchEvent> m_dicEFSwitchEvent;
        private Dictionary<System.Action, OneSecondEvent> m_dicOneSecondEvent;

        private MainManager()
        { }
        public static MainManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Created on first access through this property; the constructor is private,
                    // so this is the only instance.
                    instance = new MainManager();
                }
                return instance;
            }
        }
        public void Init()
        {
            // The maps are created before the handlers, so any registration a handler makes during
            // its own Init finds them ready.
            m_dicUpdate = new Dictionary<System.Action, UpdateEvent> { };
            m_dicEFSwitchEvent = new Dictionary<System.Action<bool>, EFSwitchEvent> { };
            m_dicOneSecondEvent = new Dictionary<System.Action, OneSecondEvent> { };
            Mph = new MousePosHandle();
            Mph.SetCom(Com);
            Mph.Init();

            CH = new CustomsHandle();
            CH.SetCom(Com);
            CH.Init();

            CrH = new CarHandle();
            CrH.SetCom(Com);
            CrH.Init();
        }

        void __RemoveAtAll()
        {
            // CrH is not released here; RemoveMap releases it.
            Mph.RemoveAtAll();
            CH.RemoveAtAll();
            // Unused assets are unloaded first and a garbage collection follows, so memory the
            // handlers let go of can be reclaimed.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        public GameState State
        {
            get
            {
                return m_state;
            }
            set
            {
                m_state = value;
            }
        }

        private event UpdateEvent m_UpdateEvent;

        private event EFSwitchEvent m_EFSwitchEvent;

        private event OneSecondEvent m_OneSecondEvent;

        private delegate void UpdateEvent();
        private delegate void EFSwitchEvent(bool bo);
        private delegate void OneSecondEvent();
        /// <summary>
        /// 游戏中的update注册
        /// </summary>
        /// <param name="callback"></param>
        public void RegisterUpdate(System.Action callback)
        {
            __RegisterUpdate(callback);
        }
        /// <summary>
        /// 游戏中的update取消注册
        /// </summary>
        /// <param name="callback"></param>
        public void UnregisterUpdate(System.Action callback)
        {
            __UnregisterUpdate(callback);
        }
        /// <summary>
        /// 游戏中的update执行
        /// </summary>
        public void InvokeUpdate()
        {
            // The event is null while nothing is subscribed, so the check avoids invoking an empty
            // event.
            if (m_UpdateEvent != null)
            {
                m_UpdateEvent();
            }
        }
        public void RegisterOneSecond(System.Action callback)
        {
            __RegisterOneSecond(callback);
        }
        public void UnregisterOneSecond(System.Action callback)
        {
            __UnregisterOneSecond(callback);
        }
        public void InvokeOneSecond()
        {
            if (m_OneSecondEvent != null)
            {
                m_OneSecondEvent();
            }
        }

        public void RegisterEFSwitch(System.Action<bool> callback)
        {
            __RegisterEFSwitch(callback);
        }
        public void UnregisterEFSwitch(System.Action<bool> callback)
        {
            __UnregisterEFSwitch(callback);
        }
        public void InvokeEFSwitch(bool bo)
        {
            if (m_EFSwitchEvent != null)
            {
                m_EFSwitchEvent(bo);
            }
        }
        public void SetComponent(MainMono com)
        {
            Com = com;
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        public void GetWinPictrue(RawImage raw)
        {
            // Passes the image to MainMono, which loads Win.jpg from persistentDataPath into it.
            Com.ReadWinPictrue(raw);
        }
        public void EnterGame()
        {
            CH.EnterGame();
        }
        public void EnterNext()
        {
            CH.EnterNext();
        }
        public void ExitGame()
        {
            CH.ExitGame();
        }
        public void RestartGame()
        {
            CH.RestartGame();
        }

        public void SetMap(GameObject obj)
        {
            CrH.SetMap(obj);
        }
        public void MouseUp(Transform tran, Vector3 start, Vector3 end)
        {
            CrH.MouseUp(tran, start, end);
        }
        public void RemoveMap()
        {
            CrH.RemoveAtAll();
        }
        void __RegisterUpdate(System.Action callback)
        {
            if (m_dicUpdate != null)
            {
                // Delegate keys compare by target and method, so the same delegate registered
                // twice is added to the event only once.
                if (!m_dicUpdate.ContainsKey(callback))
                {
                    // The Action is wrapped in the private delegate type so it can join the event;
                    // the map keeps that wrapper for removal.
                    UpdateEvent _callback = new UpdateEvent(callback);
                    m_dicUpdate.Add(callback, _callback);
                    m_UpdateEvent += _callback;
                }
            }
        }
        /// <summary>
        /// 游戏中的update取消注册(私有)
        /// </summary>
        /// <param name="callback"></param>
        void __UnregisterUpdate(System.Action callback)
        {
            if (m_dicUpdate != null)
            {
                // Unknown callbacks are ignored, so unregistering twice is harmless.
                if (m_dicUpdate.ContainsKey(callback))
                {
                    UpdateEvent _callback = m_dicUpdate[callback];
                    m_UpdateEvent -= _callback;
                    // The entry is removed after the unsubscribe, so the same callback can be
                    // registered again later.
                    m_dicUpdate.Remove(callback);
                }
            }
        }
        void __RegisterOneSecond(System.Action callback)
        {
            if (m_dicOneSecondEvent != null)
            {
                if (!m_dicOneSecondEvent.ContainsKey(callback))
                {
                    // Same pattern as __RegisterUpdate, applied to the one-second tick.
                    OneSecondEvent _callback = new OneSecondEvent(callback);
                    m_dicOneSecondEvent.Add(callback, _callback);
                    m_OneSecondEvent += _callback;
                }
            }
        }
        void __UnregisterOneSecond(System.Action callback)
        {
            if (m_dicOneSecondEvent != null)
            {
                if (m_dicOneSecondEvent.ContainsKey(callback))
                {
                    OneSecondEvent _callback = m_dicOneSecondEvent[callback];
                    m_OneSecondEvent -= _callback;
                    m_dicOneSecondEvent.Remove(callback);
                }
            }
        }
        void __RegisterEFSwitch(System.Action<bool> callback)
        {
            if (m_dicEFSwitchEvent != null)
            {
                if (!m_dicEFSwitchEvent.ContainsKey(callback))
                {
                    // Same pattern, for callbacks that receive the on/off value passed to
                    // InvokeEFSwitch.
                    EFSwitchEvent _callback = new EFSwitchEvent(callback);
                    m_dicEFSwitchEvent.Add(callback, _callback);
                    m_EFSwitchEvent += _callback;
                }
            }
        }
        void __UnregisterEFSwitch(System.Action<bool> callback)
        {
            if (m_dicEFSwitchEvent != null)
            {
                if (m_dicEFSwitchEvent.ContainsKey(callback))
                {
                    EFSwitchEvent _callback = m_dicEFSwitchEvent[callback];
                    m_EFSwitchEvent -= _callback;
                    m_dicEFSwitchEvent.Remove(callback);
                }
            }
        }
    }
}
