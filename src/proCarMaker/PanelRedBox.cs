/*
 * Runs a box-opening panel where the player opens a box for free or by watching a rewarded ad,
 * then collects the prize. _OnInit looks up every widget by child path, fills the labels from the
 * shared HB_JsonData and freezes game time. A callback registered with MainManager sets timeScale
 * back to 0 on each update until _RemoveAtAll removes it. A free open plays the normal box and,
 * one second later, shows PanelRedEnvelope. An ad open plays the special box, adds cash and a
 * percentage to the saved data, and after three seconds shows the prize view, where a second ad
 * can triple both amounts.
 */
using welvabex;
using UnityEngine;
using UnityEngine.UI;
namespace proCarMaker
{
    /// <summary>
    /// 开宝箱面板
    /// </summary>
    public class PanelRedBox : BasePanel
    {
        private GameObject m_panelBox;
        private GameObject m_panelPrize;

        private Animator m_aniNormal;
        private Animator m_aniSpecialMove;
        private Animator m_aniSpecial;
        private Button m_btnWithdraw;
        private Button m_btnopenByFree;
        private Button m_btnOpneByAd;
        private Button m_btnTip;
        private Button m_btnClose;
        private Button m_btnTriple;
        private Button m_btnReceive;

        private Text m_txtTotalAmount;
        private Text m_txtBoxCount;
        private Text m_txtCashCount;
        private Text m_txtRedEnvelopeCount;
        private Text m_txtFreeCount;

        private ParticleSystem m_normal;
        private ParticleSystem m_special;

        private GameObject m_boxLight;

        /// <summary>
        /// Cash added by the last ad open; __TripleRecevie adds twice this value so the total
        /// reward becomes three times it.
        /// </summary>
        private float __money;
        /// <summary>
        /// Percentage added to TotleRedMoney by the last ad open; tripled the same way as __money.
        /// </summary>
        private float __schedule;
        /// <summary>
        /// Shared save data from HB_DataManager; changes made through it are written to disk by
        /// SaveByJson.
        /// </summary>
        private HB_JsonData data;

        /// <summary>
        /// 动画列表
        /// </summary>
        public void AnimatorCol()
        {
            // Public wrapper that shows the box objects again and refreshes the labels; see
            // __AnimatorCol.
            __AnimatorCol();
        }
        public PanelRedBox()
        {
            ABpath("Panel/PanelRedBox");
        }
        protected override void _OnInit()
        {
            LyAds.openAd(Const.Instance.AdList[0]);
            data = HB_DataManager.Instance.data;
            // Every lookup uses a fixed child path, so if a child is renamed in the prefab, Find
            // returns null and the following member access throws.
            m_panelBox = m_myTran.Find("panelBox").gameObject;
            m_panelPrize = m_myTran.Find("panelPrize").gameObject;
            m_aniNormal = m_myTran.Find("panelBox/boxNormal").GetComponent<Animator>();
            // The special box sits outside panelBox, so it stays visible when panelBox is hidden
            // during an ad open.
            m_aniSpecial = m_myTran.Find("boxSpecial/box").GetComponent<Animator>();
            m_aniSpecialMove = m_myTran.Find("boxSpecial").GetComponent<Animator>();
            m_btnWithdraw = m_myTran.Find("panelBox/btnWithdraw").GetComponent<Button>();
            m_btnopenByFree = m_myTran.Find("panelBox/btnFree").GetComponent<Button>();
            m_btnOpneByAd = m_myTran.Find("panelBox/btnOpen").GetComponent<Button>();
            m_btnTip = m_myTran.Find("panelBox/btnTip").GetComponent<Button>();
            m_btnClose = m_myGo.transform.Find("panelBox/btnClose").GetComponent<Button>();
            m_btnTriple = m_myTran.Find("panelPrize/btnTriple").GetComponent<Button>();
            m_btnReceive = m_myTran.Find("panelPrize/btnGet").GetComponent<Button>();
            m_txtTotalAmount = m_myTran.Find("panelBox/imgbg/Text").GetComponent<Text>();
            m_txtBoxCount = m_myTran.Find("panelBox/txtCount").GetComponent<Text>();
            m_txtCashCount = m_myTran.Find("panelPrize/img1/Text").GetComponent<Text>();
            m_txtRedEnvelopeCount = m_myTran.Find("panelPrize/img2/Text").GetComponent<Text>();
            m_txtFreeCount = m_myTran.Find("panelBox/btnFree/Text").GetComponent<Text>();
            m_normal = m_myTran.Find("panelBox/boxNormal/particle").GetComponent<ParticleSystem>();
            m_special = m_myTran.Find("boxSpecial/box/particle").GetComponent<ParticleSystem>();
            m_boxLight = m_myTran.Find("boxSpecial/box/Saoguan").gameObject;
            __UpdateUI();
            //暂停倒计时
            Time.timeScale = 0;
            // __Update sets timeScale to 0 on every update, so the freeze holds even if other code
            // changes timeScale while this panel is open.
            MainManager.Instance.RegisterUpdate(__Update);
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnWithdraw.onClick.AddListener(__WithdrawTip);
            m_btnopenByFree.onClick.AddListener(__OpenForFree);
            m_btnOpneByAd.onClick.AddListener(__OpenByAd);
            m_btnTip.onClick.AddListener(__OpenTipPanel);
            m_btnClose.onClick.AddListener(__BackHome);
            m_btnTriple.onClick.AddListener(__TripleRecevie);
            m_btnReceive.onClick.AddListener(__Recevie);
        }
        /// <summary>
        /// 刷新界面
        /// </summary>
        public void __UpdateUI()
        {
            // A count of 0 disables the matching button below; for example, dayBoxCount 0 leaves
            // only the free button usable, if it still has uses left.
            m_txtFreeCount.text = data.freeCountByBox.ToString();
            // The "0.00" format always shows two decimals; for example, 3.5 is shown as ¥3.50.
            m_txtTotalAmount.text = "¥" + data.cashCountByBox.ToString("0.00");
            m_txtBoxCount.text = "今日剩余次数:" + data.dayBoxCount;
            m_btnopenByFree.interactable = data.freeCountByBox > 0;
            m_btnOpneByAd.interactable = data.dayBoxCount > 0;
        }
        private void __Update()
        {
            Time.timeScale = 0;
        }
        /// <summary>
        /// 余额不足 - 提现
        /// </summary>
        private void __WithdrawTip()
        {
            LyGames.showToast("余额不足，无法提现");
        }
        private void __OpenForFree()
        {
            // The count is checked again here because the button state can lag behind the data
            // between refreshes.
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            if (data.freeCountByBox > 0)
            {
                m_aniNormal.Play("Open");
                m_btnopenByFree.interactable = false;
                // Only the free counter is spent here; no cash is added. The reward comes from
                // __NormalPrizeCol after the one-second delay.
                data.freeCountByBox--;
                ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_OpenBox);
                ToolsManager.Instance.DelayOperation(1.0f, __NormalPrizeCol);
                HB_DataManager.Instance.UpdateDailyTaskData((int)TaskDailyDataType.freeBox);
            }
            // Recomputes each label and each button's interactable state from the new counts.
            __UpdateUI();
        }
        private void __OpenByAd()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            // Disables the ad button once the ad has opened, so it cannot start a second ad; it is
            // enabled again when the ad closes.
            OpenAdResultCallback openAdResultCallback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
                else
                {
                    m_btnOpneByAd.interactable = false;
                }
            };
            // The button is enabled again whether or not the ad paid out; the reward branch runs
            // only when isReward is true.
            OnAdClosedCallback onAdClosedCallback = (bool isReward) =>
            {
                m_btnOpneByAd.interactable = true;
                if (isReward)
                {
                    // Spends one of today's ad opens; the count label is not refreshed until
                    // __AnimatorCol calls __UpdateUI.
                    data.dayBoxCount--;
                    m_aniSpecial.enabled = true;
                    m_aniSpecialMove.enabled = true;
                    m_panelBox.SetActive(false);
                    // The opening sound plays after 1 second and the prize view appears after 3,
                    // which leaves time for the special box animation.
                    ToolsManager.Instance.DelayOperation(1f, __PlayerAudio);
                    ToolsManager.Instance.DelayOperation(3f, __PanelCol);
                    // The amount is drawn from the current total before it is added, so the tier
                    // in __CalculateAmount depends on the balance before this open.
                    __money = __CalculateAmount();
                    data.cashCountByBox += __money;
                    m_txtCashCount.text = __money.ToString("0.00") + "元";

                    // The percentage is shown with a % sign and added straight to TotleRedMoney.
                    __schedule = HB_DataManager.Instance.GetTripleAmount();
                    data.TotleRedMoney += __schedule;
                    m_txtRedEnvelopeCount.text = "+" + __schedule.ToString("0.00") + "%";
                    // The data is saved before the video and task counters are updated.
                    HB_DataManager.Instance.SaveByJson();
                    HB_DataManager.Instance.UpdateVedioData();
                    HB_DataManager.Instance.UpdateDailyTaskData((int)TaskDailyDataType.vedioBox);
                    HB_DataManager.Instance.UpdateWithdrawTaskDate(WithdrawTaskDateType.boxLottery);
                }
            };
            LyAds.openAd(Const.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }
        private void __OpenTipPanel()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            UIManager.Instance.ShowPanel<PanelBoxTip>(panelLevel.Window);
            // Both box objects stay hidden until __AnimatorCol shows them again.
            m_aniNormal.gameObject.SetActive(false);
            m_aniSpecialMove.gameObject.SetActive(false);
        }
        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            UIManager.Instance.HidePanel<PanelRedBox>();
        }
        private void __TripleRecevie()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            OpenAdResultCallback openAdResultCallback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
                else
                {
                    m_btnTriple.interactable = false;
                }
            };
            OnAdClosedCallback onAdClosedCallback = (bool isReward) =>
            {
                m_btnTriple.interactable = true;
                if (isReward)
                {
                    // Adding twice the base value makes the total three times it. For example, if
                    // __money is 0.25, this adds 0.50 and the label shows 0.75元.
                    data.cashCountByBox += __money * 2;
                    m_txtCashCount.text = (__money * 3).ToString("0.00") + "元";

                    data.TotleRedMoney += __schedule * 2;
                    m_txtRedEnvelopeCount.text = "+" + (__schedule * 3).ToString("0.00") + "%";
                    HB_DataManager.Instance.SaveByJson();
                    HB_DataManager.Instance.UpdateVedioData();
                    // Hiding the button means the triple reward can be claimed once for each prize
                    // view.
                    m_btnTriple.gameObject.SetActive(false);
                }
            };
            LyAds.openAd(Const.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }
        private void __Recevie()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_Click);
            UIManager.Instance.HidePanel<PanelRedBox>();
        }
        /// <summary>
        /// 领底奖
        /// </summary>
        private void __PanelCol()
        {
            // The guard skips the prize effects if the prize panel object has been destroyed
            // before the delayed call runs.
            if (m_panelPrize != null)
            {
                m_boxLight.SetActive(false);
                m_special.Play();
                m_panelPrize.SetActive(true);
            }
        }
        private void __PlayerAudio()
        {
            ToolsManager.Instance.PlayAudio((int)AudioIndex.SE_OpenBox);
        }

        /// <summary>
        /// 开普通宝箱
        /// </summary>
        private void __NormalPrizeCol()
        {
            m_normal.Play();
            m_btnopenByFree.interactable = true;
            m_aniNormal.gameObject.SetActive(false);
            m_aniSpecialMove.gameObject.SetActive(false);
            // This path adds no cash; the reward is the GetTripleAmount value passed to
            // UIManager.GetMoney.
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
            UIManager.Instance.GetMoney(HB_DataManager.Instance.GetTripleAmount(), true);
            HB_DataManager.Instance.SaveByJson();
        }
        /// <summary>
        /// Returns a random cash amount that shrinks as the balance grows. At a balance of 8 it is
        /// between 0.1 and 0.4, at 22 between 0.03 and 0.05, and above 29.6 no branch matches, so 0
        /// is returned and nothing is added.
        /// </summary>
        private float __CalculateAmount()
        {
            float temp = 0.0f;
            if (data.cashCountByBox <= 10)
            {
                temp = Random.Range(0.1f, 0.4f);
            }
            else if (data.cashCountByBox <= 20)
            {
                temp = Random.Range(0.1f, 0.2f);
            }
            else if (data.cashCountByBox <= 25)
            {
                temp = Random.Range(0.03f, 0.05f);
            }
            else if (data.cashCountByBox <= 29.6)
            {
                temp = Random.Range(0.01f, 0.03f);
            }
            return temp;
        }
        private void __AnimatorCol()
        {
            __UpdateUI();
            // Restarts the normal box on its "Close" animation and shows the special box holder
            // again.
            m_aniNormal.gameObject.SetActive(true);
            m_aniNormal.Play("Close");
            m_aniSpecialMove.gameObject.SetActive(true);
        }
        protected override void _RemoveAtAll()
        {
            // Once this callback is removed, nothing re-freezes time, so the timeScale of 1 set in
            // _OnDestroy can take effect.
            MainManager.Instance.UnregisterUpdate(__Update);
        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
            // Closes the banner ad opened in _OnInit and lets game time run again.
            LyAds.closeAllBannerAd();
            //恢复时间流速
            Time.timeScale = 1;
        }
    }
}
