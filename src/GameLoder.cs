/*
 * Decides at start whether to show the agreement screen. When PlayerPrefs holds IsAgreeProtocol as
 * "true", it hides LoadGame and activates the game root; otherwise the root stays inactive until
 * StartGame is called.
 */
using UnityEngine;

/// <summary>
/// 启动：已同意协议时跳过协议界面直接开始
/// </summary>
public class GameLoder : MonoBehaviour
{
    // 带MainMono的游戏根节点（开始时未激活）
    public GameObject gameRoot;
    // 协议界面（LoadGame）
    public GameObject loadGame;

    void Start()
    {
        if (PlayerPrefs.GetString("IsAgreeProtocol") == "true")
        {
            loadGame.SetActive(false);
            StartGame();
        }
    }

    public void StartGame()
    {
        gameRoot.SetActive(true);
    }
}
