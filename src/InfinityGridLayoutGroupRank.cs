/*
 * Keeps a list's children in step with a count, using child 0 as the template. SetAmount only adds
 * clones and never removes children, and setting the callback fills the list at once, so the count
 * and the callback can be set in either order.
 */
using System;
using UnityEngine;

/// <summary>
/// 列表：子物体不足 amount 个时由第一个复制补齐，前 amount 个显示并交给回调填充，其余隐藏；回调或数量变化时重新填充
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
        // With 2 children and amount 5, three copies of child 0 are added. The list needs at least
        // one child to copy from.
        for (int i = transform.childCount; i < amount; i++)
        {
            Instantiate(transform.GetChild(0).gameObject, transform);
        }
        __UpdateChildren();
    }

    void __UpdateChildren()
    {
        if (callback == null)
            return;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform item = transform.GetChild(i);
            // Children past amount are hidden rather than destroyed, so a later, larger amount
            // reuses them.
            item.gameObject.SetActive(i < amount);
            if (i < amount)
            {
                callback(i, item);
            }
        }
    }
}
