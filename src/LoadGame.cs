/*
 * Runs a consent screen whose toggle is cleared on every enable. Agree works only with the toggle
 * ticked: it records consent in PlayerPrefs and LyGames, hides the screen and starts the game
 * loader. Refuse records refusal and quits, and two further buttons open the agreement and privacy
 * pages.
 */
using UnityEngine;
using UnityEngine.UI;
using welvabex;

public class LoadGame : MonoBehaviour
{
    public Toggle choose;
    public Button agreeBtn;
    public Button refuseBtn;
    public Button protocolBtn;
    public Button privacyBtn;
    public GameObject GameLoder;

    private void OnEnable()
    {
        choose.isOn = false;
    }

    private void Start()
    {
        agreeBtn.onClick.AddListener(LoadScene);
        refuseBtn.onClick.AddListener(EscGame);
        protocolBtn.onClick.AddListener(__OpenUserProtocol);
        privacyBtn.onClick.AddListener(__OpenPrivacyPolicy);
    }
   
    void LoadScene()
    {
        if (choose.isOn)
        {
            //选项关联账号功能
            LyGames.setUserAgreement(true); 
            // The flag is stored as the string "true" or "false", not as an int or bool.
            PlayerPrefs.SetString("IsAgreeProtocol", "true");
            this.gameObject.SetActive(false);
            // Requires the GameLoder object to carry a GameLoder component.
            GameLoder.GetComponent<GameLoder>().StartGame();
        }
        else
        {
            LyGames.showToast("请勾选同意并阅读用户协议和隐私政策");
        }
    }

    void EscGame()
    {
        PlayerPrefs.SetString("IsAgreeProtocol", "false");
        LyGames.setUserAgreement(false); 
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    private void __OpenUserProtocol()
    {
        LyGames.openUserAgreement();
    }

    private void __OpenPrivacyPolicy()
    {
        LyGames.openPrivacyPolicy();
    }
}
