/*
 * A pooled corpse that can't trigger pickups for 0.2 s after each spawn, because its collider
 * stays off until ActiveColl runs. A recycle message despawns it, and disabling it unsubscribes
 * and cancels that pending call.
 */
using PathologicalGames;
using UnityEngine;

public class ShiTiCtrl : MonoBehaviour
{
    Collider colli;
    void Awake() {
        colli = GetComponent<Collider>();
    }
    private void OnEnable() {
        MessageSingleton<MessageCenter>.Instance.RegisterListener(GameType.RECYCLE, RecycleObj);
        colli.enabled = false;
        Invoke("ActiveColl", 0.2f);
    }
    void ActiveColl() {
        colli.enabled = true;
    }
    private void OnDisable() {
        MessageSingleton<MessageCenter>.Instance.RemoveListener(GameType.RECYCLE, RecycleObj);
        CancelInvoke();
    }
    void RecycleObj(Message message) {
        CancelInvoke();
        PoolManager.Pools["ObjPool"].Despawn(transform);
    }
}
