/*
 * Level flow, starting from level 1. EnterGame and RestartGame rebuild the current level's map
 * under m_tranBg and start a GameCtrl round. EnterNext moves to the next level that loads,
 * wrapping to 1. ExitGame removes the map and stops play.
 */
using UnityEngine;

namespace proCarMaker
{
    /// <summary>
    /// 关卡流程：进入、下一关、重玩、退出
    /// </summary>
    public class CustomsHandle
    {
        MainMono Com;
        // 当前关卡（从1开始）
        int m_level;

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void Init()
        {
            __Init();
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        public void EnterGame()
        {
            __EnterGame();
        }

        public void EnterNext()
        {
            __EnterNext();
        }

        public void RestartGame()
        {
            __EnterGame();
        }

        public void ExitGame()
        {
            __ExitGame();
        }

        void __Init()
        {
            m_level = 1;
        }

        void __EnterGame()
        {
            // The old map is removed before the new one is made, so two maps never exist at once.
            MainManager.Instance.RemoveMap();
            GameObject map = Object.Instantiate(ResManager.Instance.LoadLv(m_level), Com.m_tranBg);
            MainManager.Instance.SetMap(map);
            // The state changes before GameCtrl.Info, so the round starts once MainManager is
            // already in Runtime.
            MainManager.Instance.State = GameState.Runtime;
            MonoSingleton<GameCtrl>.Instance.Info();
        }

        void __EnterNext()
        {
            // 最后一关之后回到第一关
            m_level = ResManager.Instance.LoadLv(m_level + 1) != null ? m_level + 1 : 1;
            __EnterGame();
        }

        void __ExitGame()
        {
            MainManager.Instance.RemoveMap();
            MonoSingleton<GameCtrl>.Instance.isPlaying = false;
            // timeScale is restored in case the game left a paused screen.
            Time.timeScale = 1;
            MainManager.Instance.State = GameState.Stop;
        }

        void __RemoveAtAll()
        {
        }
    }
}
