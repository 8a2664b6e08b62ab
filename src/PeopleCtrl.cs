/*
 * Controls one follower in a player's crowd, taken from and returned to the object pool. A spawner
 * sets id to the player's index in GameCtrl.AllPlayerList and then calls Info. Info binds the
 * follower to that player, copies its facing, and shows the shield or speed effect if the player
 * has them active. While alive and playing, the follower keeps the player's rotation, stays inside
 * the play area and records nearby People colliders. It dies through SoliderDie and grows the
 * crowd when it touches corpses.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class PeopleCtrl : MonoBehaviour
{
    public int id;
    public int index;
    public PlayerBase playerBase;
    public GameObject headPlayer;
    public bool isDie;
    private GameObject Shield;
    private GameObject JiaSuTX;
    /// <summary>
    /// The children Shield and SpeedUp must exist, because Info and Update use them directly.
    /// </summary>
    void Awake() {
        Shield = transform.Find("Shield").gameObject;
        JiaSuTX = transform.Find("SpeedUp").gameObject;
    }
    Animator animator;
    public Collider[] otherPeople;
    Transform people;
    public void Info() {
        MessageSingleton<MessageCenter>.Instance.RegisterListener(GameType.RECYCLE, RecycleObj);
        animator = GetComponent<Animator>();
        index = 0;
        headPlayer = MonoSingleton<GameCtrl>.Instance.AllPlayerList[id];
        playerBase = headPlayer.GetComponent<PlayerBase>();

        transform.rotation = playerBase.transform.rotation;
        // The name uses the list index passed in, since id is replaced by the player's ID only on
        // the next line.
        gameObject.name ="people_"+id;
        id = playerBase.ID;
        isDie = false;
        Shield.gameObject.SetActive(false);
        JiaSuTX.gameObject.SetActive(false);
        if (playerBase.isWuDi)
        {
            Shield.gameObject.SetActive(true);
        }
        if (playerBase.isJiaSu) {
            JiaSuTX.gameObject.SetActive(true);
        }
    }
    float value;
    Vector3 v3;
    void Update() {
        if (!isDie && MonoSingleton<GameCtrl>.Instance.isPlaying) {
            // Colliders on the People layer within 0.6 units are kept in the public array; the
            // clamp below uses the full area, with no one-unit margin.
            otherPeople = Physics.OverlapSphere(transform.position, 0.6f, (1 << LayerMask.NameToLayer("People")));
            transform.rotation = headPlayer.transform.rotation;
            v3 = transform.position;
            v3.x = Mathf.Clamp(v3.x, -Singleton<Const>.Instance.areaLengh, Singleton<Const>.Instance.areaLengh);
            v3.z = Mathf.Clamp(v3.z, -Singleton<Const>.Instance.areaLengh, Singleton<Const>.Instance.areaLengh);
            transform.position = v3;
            if (Shield.gameObject.activeSelf) {
                Shield.transform.LookAt(playerBase.transform.position + Vector3.up * 0.5f);
            }
        }
    }
    public void OpenShield(bool isOpen) {
        Shield.gameObject.SetActive(isOpen);
    }
    public void OpenJiaSuTx(bool isOpen) {
        JiaSuTX.gameObject.SetActive(isOpen);
    }

    public void SoliderDie(bool isFly) {
        // Does nothing if this follower is already dead or the player is invincible.
        if (!isDie && !playerBase.isWuDi)
        {
            if (isFly)
            {
                animator.SetTrigger("dieFly");
            }
            else
            {
                animator.SetTrigger("die");
            }
            playerBase.peopleList.Remove(this.gameObject);
            playerBase.Suan();
            // Losing the last follower kills the player.
            if (playerBase.peopleList.Count == 0) {
                playerBase.Die();
            }
            isDie = true;
            // The corpse appears at 0.4 s and the follower returns to the pool at 0.8 s.
            Invoke("ChangeBox", 0.4f);
            Invoke("Recycle", 0.8f);
        }
    }
    Transform shiTi;
    void ChangeBox() {
        shiTi=PoolManager.Pools["ObjPool"].Spawn("shiTi");
        shiTi.transform.position = transform.position;
        shiTi.transform.rotation = transform.rotation;
    }
    void Recycle() {
        isDie = true;
        PoolManager.Pools["ObjPool"].Despawn(transform);
        CancelInvoke();
        MessageSingleton<MessageCenter>.Instance.RemoveListener(GameType.RECYCLE, RecycleObj);
    }


    void RecycleObj(Message message) {
        Recycle();
    }

    Transform co_people;
    void OnTriggerEnter(Collider other) {
        if (!isDie) {
            if (other.tag == "shiti")
            {
                PoolManager.Pools["ObjPool"].Despawn(other.transform);
                // Each corpse adds 0.75, and a recruit is made only when the total goes above 1.
                // From 0 the totals run 0.75, 1.5 (recruit, leaves 0.5), 1.25 (recruit, leaves
                // 0.25), 1.0 (none), then 1.75 (recruit, leaves 0.75).
                playerBase.addNum += 0.75f;
                if (playerBase.addNum > 1)
                {
                    co_people = PoolManager.Pools["ObjPool"].Spawn("people_"+ playerBase.SkinId);
                    co_people.position = other.transform.position;
                    // id must be set before Info, which looks up the player with it.
                    co_people.GetComponent<PeopleCtrl>().id = id;
                    co_people.GetComponent<PeopleCtrl>().Info();
                    // The recruit is inserted at this follower's index, which Info resets to 0.
                    playerBase.peopleList.Insert(index,co_people.gameObject);
                    playerBase.Suan();
                    playerBase.addNum--;
                }
            } else if (other.tag == "Shield") {
                playerBase.OpenWuDi();
                PoolManager.Pools["ObjPool"].Despawn(other.transform);
            } else if (other.tag == "jiaSu") {
                playerBase.OpenJiaSu();
                PoolManager.Pools["ObjPool"].Despawn(other.transform);
            }
        }
        
    }
}
