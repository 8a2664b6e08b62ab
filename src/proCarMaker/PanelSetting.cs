/*
 * Shows a settings panel with two switches, one for background music and one for sound effects.
 * Each is stored in PlayerPrefs as the string "true" or "false". Each switch's background holds
 * two children: child 0 is shown when the switch is on and child 1 when it is off. Init reads the
 * prefs to pick the visible child, opens an ad and freezes time. The close button hides the panel
 * and the banners, and _OnDestroy lets time run again.
 */
using welvabex;
using UnityEngine;
using UnityEngine.UI;

namespace proCarMaker
{/// <summary>
/// 设置
/// </summary>
    public class PanelSetting : BasePanel
    {
        private Button btnYinYue, btnYinXiao;
        private Transform btnYinYueBg, btnYinXiaoBg;

        private Button m_btnClose;

        public PanelSetting()
        {
            ABpath("Panel/PanelSetting");
        }
        protected override void _OnInit()
        {
            btnYinYueBg = m_myTran.Find("bg/btnYinYueBg");
            btnYinXiaoBg = m_myTran.Find("bg/btnYinXiaoBg");
            btnYinYue = m_myTran.Find("bg/btnYinYueBg/btnYinYue").GetComponent<Button>();
            btnYinXiao = m_myTran.Find("bg/btnYinXiaoBg/btnYinXiao").GetComponent<Button>();
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();

            // Any value other than "true", including an unset key, shows the off child.
            if (PlayerPrefs.GetString("BGSoundSwitch") == "true")
            {
                btnYinYueBg.GetChild(0).gameObject.SetActive(true);
                btnYinYueBg.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                btnYinYueBg.GetChild(0).gameObject.SetActive(false);
                btnYinYueBg.GetChild(1).gameObject.SetActive(true);
            }

            if (PlayerPrefs.GetString("FMouseSwitch") == "true")
            {
                btnYinXiaoBg.GetChild(0).gameObject.SetActive(true);
                btnYinXiaoBg.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                btnYinXiaoBg.GetChild(0).gameObject.SetActive(false);
                btnYinXiaoBg.GetChild(1).gameObject.SetActive(true);
            }

            LyAds.openAd(Const.Instance.AdList[0]);
            Time.timeScale = 0;
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__OnClick);
            btnYinYue.onClick.AddListener(BtnYinYueClick);
            btnYinXiao.onClick.AddListener(BtnYinXiaoClick);
        }



        private void BtnYinYueClick()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            // Turning music off only stops it. Turning it on also starts MainBg before enabling
            // background audio.
            if (PlayerPrefs.GetString("BGSoundSwitch") == "true")
            {
                PlayerPrefs.SetString("BGSoundSwitch", "false");
                ToolsManager.Instance.SwitchBgAudio(false);
                btnYinYueBg.GetChild(0).gameObject.SetActive(false);
                btnYinYueBg.GetChild(1).gameObject.SetActive(true);
                return;
            }
            PlayerPrefs.SetString("BGSoundSwitch", "true");
            ToolsManager.Instance.PlayBgAudio((int)BgMusicIndex.MainBg);
            ToolsManager.Instance.SwitchBgAudio(true);
            btnYinYueBg.GetChild(0).gameObject.SetActive(true);
            btnYinYueBg.GetChild(1).gameObject.SetActive(false);
        }


        private void BtnYinXiaoClick()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            // The effects switch only toggles SwitchAudio; it never touches the background track.
            if (PlayerPrefs.GetString("FMouseSwitch") == "true")
            {
                PlayerPrefs.SetString("FMouseSwitch", "false");
                ToolsManager.Instance.SwitchAudio(false);
                btnYinXiaoBg.GetChild(0).gameObject.SetActive(false);
                btnYinXiaoBg.GetChild(1).gameObject.SetActive(true);
                return;
            }
            PlayerPrefs.SetString("FMouseSwitch", "true");
            ToolsManager.Instance.SwitchAudio(true);
            btnYinXiaoBg.GetChild(0).gameObject.SetActive(true);
            btnYinXiaoBg.GetChild(1).gameObject.SetActive(false);
        }

        
        /// <summary>
        /// 音效开关
        /// </summary>
        /// <param name="bo"></param>
        private void __Tog1Change1(bool bo)
        {
            // Writes the pref from the flag but only switches effects off when the flag is false;
            // passing true only stores the pref.
            ToolsManager.Instance.PlayAudio(3);
            PlayerPrefs.SetString("FMouseSwitch", bo ? "true" : "false");
            if (!bo) ToolsManager.Instance.SwitchAudio(false);
        }
        /// <summary>
        /// 音乐开关
        /// </summary>
        /// <param name="bo"></param>
        private void __Tog1Change2(bool bo)
        {
            ToolsManager.Instance.PlayAudio(3);
            PlayerPrefs.SetString("BGSoundSwitch", bo ? "true" : "false");
            // Starts MainBg whichever way the flag points, then stops background audio when the
            // flag is false.
            ToolsManager.Instance.PlayBgAudio((int)BgMusicIndex.MainBg);
            if (!bo) ToolsManager.Instance.SwitchBgAudio(false);
        }
        private void __OnClick()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            // Hides the panel first; the timeScale of 0 set in _OnInit is reset in _OnDestroy.
            UIManager.Instance.HidePanel<PanelSetting>();
            LyAds.closeAllBannerAd();
        }
        protected override void _RemoveAtAll()
        {
        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
            // Undoes the freeze set in _OnInit.
            Time.timeScale = 1;
        }
    }

}
