/*
 * A pooled tip text that, on each enable, starts 400 units below centre and rises 300 over one
 * second on unscaled time, then despawns itself to UIPool.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class UITipCol : MonoBehaviour
{
    Text txt;
    private void OnEnable() {
        txt = GetComponent<Text>();
        transform.localPosition = Vector3.zero+Vector3.down*400;
        transform.DOLocalMoveY(transform.localPosition.y + 300, 1).SetUpdate(true).SetEase(Ease.OutCirc).
            OnComplete(()=> {
                PoolManager.Pools["UIPool"].Despawn(transform);
            });
    }
    public void TxtInfo(int index) {
        // The index must be within tipList.
        txt.text = Singleton<Const>.Instance.tipList[index];
    }
}
