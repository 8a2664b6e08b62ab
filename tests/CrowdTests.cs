/*
 * Tests crowd play in the shared "ObjPool": followers joining from bodies, shield and speed
 * pickups, follower and leader death, a wanderer kept in the arena, bodies and arrows on timers,
 * and the RECYCLE message. Every test begins with Fresh.Start, directly or through Leader, and
 * then moves time on with Fresh.Wait or EngineHost.Step before it checks state. Assert.Same after
 * Despawn or RECYCLE shows that the pool hands back the same instance instead of building a new
 * one.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class CrowdTests
{
    static SpawnPool Pool => PoolManager.Pools["ObjPool"];

    /// <summary>
    /// Calls Fresh.Start and GameCtrl.Instance.Info, then returns the PlayerBase on entry i of
    /// AllPlayerList; the tests use entries 0 and 1.
    /// </summary>
    static PlayerBase Leader(int i)
    {
        Fresh.Start();
        GameCtrl.Instance.Info();
        return GameCtrl.Instance.AllPlayerList[i].GetComponent<PlayerBase>();
    }

    static PeopleCtrl Follower(PlayerBase pb, int i) => pb.peopleList[i].GetComponent<PeopleCtrl>();

    /// <summary>
    /// Lets 0.3 simulated seconds pass after placing the object, so the game has reacted before the
    /// caller checks anything.
    /// </summary>
    static Transform Put(string name, Vector3 at)
    {
        var t = Pool.Spawn(name);
        t.position = at;
        Fresh.Wait(0.3f);
        return t;
    }

    /// <summary>
    /// Transform.Find returns null for a missing child, so a misspelled effect name throws here and
    /// does not read as false.
    /// </summary>
    static bool Fx(PeopleCtrl p, string fx) => p.transform.Find(fx).gameObject.activeSelf;

    [Fact]
    public void FollowerTouchingABodyAddsThreeQuartersAndAFollowerJoinsPastOne()
    {
        var pb = Leader(0);
        var first = Follower(pb, 0);
        // Each body adds 0.75, and a follower joins whenever the sum goes past 1, leaving the
        // remainder: 0.75 gives no join; 1.5 gives a join and 0.5; 1.25 gives a join and 0.25;
        // exactly 1 gives no join; 1.75 gives a join and 0.75.
        foreach (var (add, count) in new[] { (0.75f, 1), (0.5f, 2), (0.25f, 3), (1f, 3), (0.75f, 4) })
        {
            Assert.False(Put("shiTi", first.transform.position).gameObject.activeSelf);
            Assert.Equal(add, pb.addNum);
            Assert.Equal(count, pb.peopleList.Count);
        }
        Assert.Equal(3, first.index);
        Assert.All(pb.peopleList, p => Assert.Same(pb, p.GetComponent<PeopleCtrl>().playerBase));
    }

    [Fact]
    public void ShieldOrSpeedPickupTurnsTheLeadersEffectOnForItsFollowers()
    {
        var pb = Leader(0);
        var at = Follower(pb, 0).transform.position;
        // A plain sphere collider with the pickup's tag is placed on the first follower; it must
        // be gone within 0.1 s.
        foreach (var tag in new[] { "Shield", "jiaSu" })
        {
            var pick = new GameObject("pick", typeof(SphereCollider));
            pick.tag = tag;
            pick.transform.position = at;
            Fresh.Wait(0.1f);
            Assert.False(pick.activeSelf);
        }
        // As the first test shows, two bodies bring one new follower, so the checks below also
        // cover a follower that joined while both effects were on.
        Put("shiTi", at);
        Put("shiTi", at);
        Assert.True(pb.isWuDi && pb.isJiaSu);
        Assert.All(pb.peopleList, p => Assert.True(Fx(p.GetComponent<PeopleCtrl>(), "Shield") && Fx(p.GetComponent<PeopleCtrl>(), "SpeedUp")));
        // Both effects end within five seconds and are switched off on every follower.
        Fresh.Wait(5);
        Assert.False(pb.isWuDi || pb.isJiaSu);
        Assert.All(pb.peopleList, p => Assert.False(Fx(p.GetComponent<PeopleCtrl>(), "Shield") || Fx(p.GetComponent<PeopleCtrl>(), "SpeedUp")));
    }

    [Fact]
    public void DeadFollowerLeavesABodyIsRecycledAndTheLeaderDiesWithItsLast()
    {
        var pb = Leader(1);
        var first = Follower(pb, 0);
        var last = Pool.Spawn("people_1").GetComponent<PeopleCtrl>();
        last.id = 1;
        last.Info();
        pb.peopleList.Add(last.gameObject);
        pb.Suan();
        // While OpenWuDi is on, SoliderDie(false) must not remove the first follower; waiting 5.1
        // s lets that effect run out before the real death.
        pb.OpenWuDi();
        first.SoliderDie(false);
        Assert.Equal(2, pb.peopleList.Count);
        Fresh.Wait(5.1f);
        first.SoliderDie(true);
        Assert.Equal("dieFly", first.GetComponent<Animator>().lastTrigger);
        Assert.Equal(0, last.index);
        // The body appears at the dead follower's spot after 0.5 s; the follower stays visible
        // until 0.9 s and then becomes the next people_1 spawn.
        Fresh.Wait(0.5f);
        Assert.Equal(first.transform.position, GameObject.Find("shiTi(Clone)").transform.position);
        Assert.True(first.gameObject.activeSelf);
        Fresh.Wait(0.4f);
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(first.transform, Pool.Spawn("people_1"));
        // Relies on UnityEngine.Object equality, so the leader compares equal to null once it has
        // been destroyed after its last follower died.
        Assert.True(pb != null);
        last.SoliderDie(false);
        Fresh.Wait(0.1f);
        Assert.True(pb == null);
    }

    [Fact]
    public void WandererTurnsAndStaysInsideTheArena()
    {
        Leader(0);
        var w = new GameObject("free", typeof(FreePeopleCtrl)).transform;
        w.position = new Vector3(50, 0, -50);
        // From the very first step, a wanderer starting at (50, 0, -50) must lie within ±19 on x
        // and z, and it must stay there for all 750 steps.
        for (int i = 0; i < 750; i++)
        {
            EngineHost.Step();
            Assert.InRange(w.position.x, -19, 19);
            Assert.InRange(w.position.z, -19, 19);
        }
        Assert.NotEqual(0, w.eulerAngles.y);
        w.position = Vector3.zero;
        EngineHost.Step();
        // Placed at the origin, one step must move it 0.04 units, checked to three decimals.
        Assert.Equal(0.04f, w.position.magnitude, 3);
    }

    [Fact]
    public void BodyColliderWaitsPointTwoSecondsOnEachSpawn()
    {
        Fresh.Start();
        var c = Pool.Spawn("shiTi").GetComponent<Collider>();
        // Runs twice to show that the collider's 0.2 s delay restarts on each reuse: it is off at
        // 0.18 s and on by 0.22 s.
        for (int i = 0; i < 2; i++)
        {
            Fresh.Wait(0.18f);
            Assert.False(c.enabled);
            Fresh.Wait(0.04f);
            Assert.True(c.enabled);
            Pool.Despawn(c.transform);
            Assert.Same(c.transform, Pool.Spawn("shiTi"));
        }
    }

    [Fact]
    public void ArrowMovesAtFiftyUnitsASecondThenGoesBackToThePool()
    {
        Fresh.Start();
        var a = Pool.Spawn("arrow");
        // With a target 100 units away at 50 units a second, the trip takes 2 s; at 1.9 s the
        // arrow is still flying short of 100, and by 2.1 s it sits at exactly 100 and is back in
        // the pool.
        a.GetComponent<ArrowCtrl>().ArrowMove(new Vector3(100, 0, 0));
        Fresh.Wait(1.9f);
        Assert.True(a.gameObject.activeSelf);
        Assert.InRange(a.position.x, 90, 99.9f);
        Fresh.Wait(0.2f);
        Assert.False(a.gameObject.activeSelf);
        Assert.Equal(100, a.position.x, 3);
        Assert.Same(a, Pool.Spawn("arrow"));
    }

    [Fact]
    public void RecycleSendsEveryPooledObjectBack()
    {
        var pb = Leader(0);
        var followers = GameCtrl.Instance.AllPlayerList.Select(p => p.GetComponent<PlayerBase>().peopleList[0]).ToList();
        var others = new[] { Pool.Spawn("shiTi"), Pool.Spawn("arrow"), new GameObject("free", typeof(FreePeopleCtrl)).transform };
        // One RECYCLE must deactivate the leaders' first followers, a body, an arrow and a
        // wanderer; a second RECYCLE must also catch the arrow that was spawned again.
        MessageCenter.Instance.SendMessage(GameType.RECYCLE);
        Assert.All(followers.Concat(others.Select(t => t.gameObject)), o => Assert.False(o.activeSelf));
        Assert.Same(others[1], Pool.Spawn("arrow"));
        MessageCenter.Instance.SendMessage(GameType.RECYCLE);
        Assert.False(others[1].gameObject.activeSelf);
        // Info must reuse the very same follower objects, in the same order, and make them active
        // again.
        GameCtrl.Instance.Info();
        Assert.Equal(followers, GameCtrl.Instance.AllPlayerList.Select(p => p.GetComponent<PlayerBase>().peopleList[0]));
        Assert.All(followers, o => Assert.True(o.activeSelf));
    }
}
