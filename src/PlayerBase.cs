/*
 * A leader and its followers. Suan numbers the followers by list position. Die removes the leader.
 * OpenWuDi and OpenJiaSu turn a flag on together with each follower's effect for 5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 首领：带着一队跟随者
/// </summary>
public class PlayerBase : MonoBehaviour
{
    public int ID;
    public int SkinId;
    public List<GameObject> peopleList = new List<GameObject>();
    // 无敌、加速
    public bool isWuDi;
    public bool isJiaSu;
    // 吃尸体的累计值，超过1加一个人
    public float addNum;

    /// <summary>
    /// 按列表顺序重排跟随者序号
    /// </summary>
    public void Suan()
    {
        for (int i = 0; i < peopleList.Count; i++)
        {
            // Each follower's index equals its list position, so Suan must run again after the
            // list is reordered or shortened.
            peopleList[i].GetComponent<PeopleCtrl>().index = i;
        }
    }

    /// <summary>
    /// 最后一个跟随者死了，首领出局
    /// </summary>
    public void Die()
    {
        Destroy(gameObject);
    }

    public void OpenWuDi()
    {
        __SetWuDi(true);
        // A pending close is cancelled first, so a second pickup restarts the full 5 seconds
        // instead of ending at the first timer. Invoke counts scaled time.
        CancelInvoke("CloseWuDi");
        Invoke("CloseWuDi", 5f);
    }

    public void OpenJiaSu()
    {
        __SetJiaSu(true);
        CancelInvoke("CloseJiaSu");
        Invoke("CloseJiaSu", 5f);
    }

    void CloseWuDi()
    {
        __SetWuDi(false);
    }

    void CloseJiaSu()
    {
        __SetJiaSu(false);
    }

    void __SetWuDi(bool isOpen)
    {
        isWuDi = isOpen;
        // Only followers in the list at this moment are changed, so followers added later keep
        // their previous look until the next call.
        foreach (GameObject people in peopleList)
            people.GetComponent<PeopleCtrl>().OpenShield(isOpen);
    }

    void __SetJiaSu(bool isOpen)
    {
        isJiaSu = isOpen;
        foreach (GameObject people in peopleList)
            people.GetComponent<PeopleCtrl>().OpenJiaSuTx(isOpen);
    }
}
