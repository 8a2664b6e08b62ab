using System;
using UnityEngine;

/// <summary>
/// 列表：前 amount 个子物体显示并交给回调填充，其余隐藏；回调或数量变化时重新填充
/// </summary>
public class InfinityGridLayoutGroupRank : MonoBehaviour
{
    private int amount;
    private Action<int, Transform> callback;

    public Action<int, Transform> updateChildrenCallback
    {
        get { return callback; }
        set { callback = value; __UpdateChildren(); }
    }

    public void SetAmount(int count)
    {
        amount = count;
        __UpdateChildren();
    }

    void __UpdateChildren()
    {
        if (callback == null)
            return;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform item = transform.GetChild(i);
            item.gameObject.SetActive(i < amount);
            if (i < amount)
            {
                callback(i, item);
            }
        }
    }
}
