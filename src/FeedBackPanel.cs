/*
 * Sets up a feedback panel by finding its submit and close buttons and its two input fields under
 * the bg child. Both buttons clear the fields and deactivate the panel. Submit also shows a toast
 * and logs a message.
 */
using UnityEngine;
using UnityEngine.UI;
using welvabex;

public class FeedBackPanel : MonoBehaviour {

    Button submitBtn;
    Button closeBtn;
    InputField biaoti;
    InputField miaoshu;

    void Start()
    {
        // Transform.Find returns null for a missing path, so these lookups throw if the child
        // hierarchy under bg is renamed.
        submitBtn = transform.Find("bg/submitBtn").GetComponent<Button>();
        closeBtn = transform.Find("bg/closeBtn").GetComponent<Button>();
        biaoti = transform.Find("bg/biaoti/InputField").GetComponent<InputField>();
        miaoshu = transform.Find("bg/miaoshu/InputField").GetComponent<InputField>();

        submitBtn.onClick.AddListener(__Submit);
        closeBtn.onClick.AddListener(__OnExit);
    }

    private void __Submit()
    {
        LyGames.showToast("提交成功");
        biaoti.text = string.Empty;
        miaoshu.text = string.Empty;
        this.gameObject.SetActive(false);
        Debug.Log("提交成功");
    }

    private void __OnExit()
    {
        biaoti.text = string.Empty;
        miaoshu.text = string.Empty;
        this.gameObject.SetActive(false);
    }
}
