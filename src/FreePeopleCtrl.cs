/*
 * Drives a pooled wandering figure: on enable it listens for the recycle message and starts a
 * repeating random turn. Each frame while the game is playing it walks along its own forward axis,
 * and it is kept inside the square play area. A recycle message unsubscribes it, stops the turning
 * and despawns it.
 */
using PathologicalGames;
using UnityEngine;

public class FreePeopleCtrl : MonoBehaviour
{
    public float Speed = 2;
    Vector3 targetPos;
    private void OnEnable() {
        Info();
    }
    void Info() {
        MessageSingleton<MessageCenter>.Instance.RegisterListener(GameType.RECYCLE, RecycleObj);
        // The interval is drawn once per enable, between 1 and 5 seconds, and the first turn fires
        // immediately.
        InvokeRepeating("ZhuanXiang", 0f, Random.Range(1f, 5f));
    }
    void ZhuanXiang() {
        if (MonoSingleton<GameCtrl>.Instance.isPlaying)
        {
            transform.Rotate(new Vector3(0f, Random.Range(0, 360), 0f));
        }
    }
    Vector3 v3;
    void Update() {
        if (MonoSingleton<GameCtrl>.Instance.isPlaying)
        {
            transform.Translate(Vector3.forward * Speed * Time.deltaTime, Space.Self);
        }
        v3 = transform.position;
        // Clamping also runs while paused; with areaLengh 10, x and z stay within -9..9, one unit
        // in from the edge.
        v3.x = Mathf.Clamp(v3.x, -Singleton<Const>.Instance.areaLengh+1, Singleton<Const>.Instance.areaLengh-1);
        v3.z = Mathf.Clamp(v3.z, -Singleton<Const>.Instance.areaLengh+1, Singleton<Const>.Instance.areaLengh-1);
        transform.position = v3;
    }

    void Recycle() {
        MessageSingleton<MessageCenter>.Instance.RemoveListener(GameType.RECYCLE, RecycleObj);
        CancelInvoke();
        PoolManager.Pools["ObjPool"].Despawn(transform);
    }

    void RecycleObj(Message message) {
        Recycle();
    }
}
