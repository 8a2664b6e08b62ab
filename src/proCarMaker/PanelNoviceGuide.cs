/*
 * Steps a new player through a three-stage guide whose progress flags are saved. Stage one's
 * button marks the first guide done, switches to stage two and resumes time. Tapping the finger
 * image in stage two hides it, marks the second guide done, saves, and schedules stage three after
 * 15 seconds; stage three pauses time again. If the first guide was already completed, the panel
 * opens straight on stage three.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace proCarMaker
{
    public class PanelNoviceGuide : BasePanel
    {
        private GameObject m_firstStep;
        private GameObject m_secondStep;
        private GameObject m_thirdStep;
        private Vector2 offsetY = new Vector2(0, 100);

        private Button m_btnBuyCar;

        private EventTriggerListener m_btnPress;
        private Button m_btnStart;
        private Button m_btnClose;
        private Transform m_img;

        private HB_JsonData data;
        public PanelNoviceGuide()
        {
            ABpath("Panel/PanelNoviceGuide");
        }
        protected override void _OnInit()
        {
            //数据
            data = Singleton<HB_DataManager>.Instance.data;
            //面板
            m_firstStep = m_myTran.Find("first").gameObject;
            m_secondStep = m_myTran.Find("second").gameObject;
            m_thirdStep = m_myTran.Find("third").gameObject;

            m_btnBuyCar = m_myTran.Find("first/createBtn").GetComponent<Button>();
            m_img = m_myTran.Find("second/fingerImg");
            // EventTriggerListener exposes a tap on the finger image as its onClick delegate,
            // which _AddEvent sets to HideSecondStep.
            m_btnPress = EventTriggerListener.Get(m_img.gameObject);

            if (data.isCompleteFirstGuide)
            {
                m_firstStep.SetActive(false);
                m_thirdStep.SetActive(true);
            }
            // The guide opens paused; __BuyCar, HideSecondStep and HideThirdStep resume time.
            if (Time.timeScale != 0)
            {
                Time.timeScale = 0;
            }
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnBuyCar.onClick.AddListener(__BuyCar);
            // Assigning rather than adding means this lambda replaces any handler already set on
            // the listener.
            m_btnPress.onClick = (go) => HideSecondStep();
        }

        void __BuyCar()
        {
            data.isCompleteFirstGuide = true;
            Singleton<HB_DataManager>.Instance.SaveByJson();
            m_firstStep.SetActive(false);
            m_secondStep.SetActive(true);
            __ShowSecondStep();
            Time.timeScale = 1;
        }

        public void HideSecondStep()
        {
            m_secondStep.SetActive(false);
            Time.timeScale = 1;
            data.isCompleteSecondGuide = true;
            Singleton<HB_DataManager>.Instance.SaveByJson();
            // Time is resumed before the third stage is scheduled, and __ThirdStep pauses it again
            // when stage three is shown.
            ToolsManager.Instance.DelayCall(15f, __ThirdStep);
        }
        public void HideThirdStep()
        {
            // Stage three is made invisible rather than deactivated. The backdrop and its first
            // child become fully transparent, the listed children are switched off, and then time
            // resumes.
            m_thirdStep.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            m_thirdStep.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            m_thirdStep.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(1).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(2).gameObject.SetActive(false);
            Time.timeScale = 1;
        }
        private void __ShowSecondStep()
        {
        }
        private void __StopTime()
        {
            if (Time.timeScale != 0)
            {
                Time.timeScale = 0;
            }
        }

        void __ThirdStep()
        {
            // Pauses game time while stage three is on screen; HideThirdStep resumes it.
            Time.timeScale = 0;
            m_thirdStep.SetActive(true);
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
