/*
 * Shows the item's lock child while the player's golds are below price; having exactly the price
 * counts as unlocked.
 */
using UnityEngine;
using proCommon;

/// <summary>
/// 皮肤格子：金币不足价格时显示锁
/// </summary>
public class SkinItem : MonoBehaviour
{
    public int price;

    public void Info()
    {
        transform.Find("lock").gameObject.SetActive(DataManager.Instance.data.golds < price);
    }
}
