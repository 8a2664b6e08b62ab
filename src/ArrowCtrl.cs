/*
 * Moves a pooled arrow in a straight line to a target point with a DOTween tween, then despawns it
 * back to the "ObjPool" pool. A RECYCLE message also despawns it. The listener is added in
 * OnEnable and removed in OnDisable, so a pooled arrow only listens while it is active.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 箭头脚本
/// </summary>
public class ArrowCtrl : MonoBehaviour
{
    private float distance = 0;

    private void OnEnable()
    {
        MessageCenter.Instance.RegisterListener(GameType.RECYCLE, RecycleObj);
    }

    /// <summary>
    /// 收到回收消息时回收箭头
    /// </summary>
    /// <param name="message"></param>
    private void RecycleObj(Message message)
    {
        PoolManager.Pools["ObjPool"].Despawn(transform);
    }

    /// <summary>
    /// 箭头移动
    /// </summary>
    public void ArrowMove(Vector3 pos)
    {
        distance = Vector3.Distance(this.transform.position, pos);

        // The duration is distance over 50, so the arrow travels at a constant 50 units per
        // second: a target 100 units away takes 2 seconds.
        transform.DOMove(pos, distance / 50.0f).OnComplete(() =>
        {
            PoolManager.Pools["ObjPool"].Despawn(transform);
        });
    }

    private void OnDisable()
    {
        MessageCenter.Instance.RemoveListener(GameType.RECYCLE, RecycleObj);
    }
}
