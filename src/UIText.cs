/*
 * Wires two buttons at start: the first calls GameCtrl.Info, and the second starts play and
 * restores the time scale to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIText : MonoBehaviour
{
    public Button btn1, btn2;
    private void Start() {
        btn1.onClick.AddListener(Btn1);
        btn2.onClick.AddListener(Btn2);
    }
    void Btn1()
    {
        MonoSingleton<GameCtrl>.Instance.Info();
    }
    void Btn2() {
        MonoSingleton<GameCtrl>.Instance.isPlaying = true;
        Time.timeScale = 1;
    }
}
