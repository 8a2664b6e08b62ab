/*
 * Runs one round. Info clears the last round and places one leader per colour on a circle of
 * radius 4, each with one pooled follower, then starts a 60-second countdown. Update lowers the
 * countdown once per second of scaled time and opens PanelTimeOver when it reaches zero.
 * GameContinue resumes the count without resetting it.
 */
using System.Collections.Generic;
using PathologicalGames;
using proCarMaker;
using UnityEngine;

/// <summary>
/// 一局人群对战：每个颜色一个首领（0号是玩家），倒计时到0弹出时间到界面
/// </summary>
public class GameCtrl : MonoSingleton<GameCtrl>
{
    public bool isPlaying;
    public List<GameObject> AllPlayerList = new List<GameObject>();
    // 每个皮肤一种颜色
    public Color[] colors = { Color.blue, Color.red, Color.green, Color.yellow };
    // 剩余秒数
    public int AllTime;
    float m_second;

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }

    public void Info()
    {
        // 上一局的池对象全部回收
        MessageSingleton<MessageCenter>.Instance.SendMessage(GameType.RECYCLE);
        // Leaders from the previous round are destroyed, and null entries are skipped, so the list
        // can be rebuilt from empty.
        foreach (GameObject player in AllPlayerList)
        {
            if (player != null)
                Destroy(player);
        }
        AllPlayerList.Clear();
        for (int i = 0; i < colors.Length; i++)
        {
            GameObject player = Instantiate(ResManager.Instance.LoadPlayerSkin(i));
            // Vector3.back*4 is rotated by i*360/colors.Length degrees around Y. With 4 colours,
            // i=0 gives (0,0,-4) and i=1, at 90 degrees, gives (-4,0,0).
            player.transform.position = Quaternion.Euler(0, i * 360f / colors.Length, 0) * Vector3.back * 4;
            PlayerBase pb = player.GetComponent<PlayerBase>();
            pb.ID = i;
            pb.SkinId = i;
            AllPlayerList.Add(player);
            // The pool entry names follow the colour index, people_0 to people_3, so there must be
            // one pooled follower per entry in colors.
            Transform people = PoolManager.Pools["ObjPool"].Spawn("people_" + i);
            people.position = player.transform.position;
            people.GetComponent<PeopleCtrl>().id = i;
            people.GetComponent<PeopleCtrl>().Info();
            pb.peopleList.Add(people.gameObject);
            pb.Suan();
        }
        AllTime = 60;
        m_second = 0;
        // timeScale goes back to 1, so a round started after a paused screen runs at normal speed.
        Time.timeScale = 1;
        isPlaying = true;
    }

    public void GameContinue()
    {
        isPlaying = true;
    }

    void Update()
    {
        if (!isPlaying)
            return;
        // Subtracting 1 instead of zeroing keeps the leftover fraction: 1.05 seconds leaves 0.05,
        // so the countdown stays in step with elapsed time.
        m_second += Time.deltaTime;
        if (m_second >= 1)
        {
            m_second -= 1;
            AllTime--;
            if (AllTime <= 0)
            {
                AllTime = 0;
                isPlaying = false;
                UIManager.Instance.ShowPanel<PanelTimeOver>(panelLevel.Window);
            }
        }
    }
}
