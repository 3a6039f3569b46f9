// The renderer's stand-in for the world: what a person sees of a run and cannot read off the
// canvas. It prints the run's moments as they happen, one "[Run] <moment> at <N> m" line each.
using UnityEngine;
using Zalvevex.Common;
using Zalvevex.DolphyDash;

public class RunPrinter : MonoBehaviour
{
    /// <summary>
    /// Indexed by the time state kept in _time: 0 stopped, 1 slow motion, 2 normal.
    /// </summary>
    private static readonly string[] TimeNames = { "time stopped", "slow motion", "normal time" };
    /// <summary>
    /// Starts at normal, so a run that begins at full speed logs no time line.
    /// </summary>
    private int _time = 2;
    /// <summary>
    /// Starts false, so the first frame whose surface material sorts above its underside logs "seen
    /// from above".
    /// </summary>
    private bool _surfaceOnTop;

    private void Awake()
    {
        GameMaster.GameStarted.Add(() => Log("started"));
        GameMaster.GameEnded.Add(() => Log("ended"));
        ObjectManager.ObjectsRemoved.Add(() => Log("world cleared"));
        ObjectManager.ObstacleSpawned.Add(o => Log("obstacle " + o.GetComponent<SceneObject>().objectID + " ahead"));
        PlayerMovementComponent.JumpStarted.Add(() => Log("jump"));
        // A height of negative zero compares equal to 0f, so it prints as "0" rather than "-0".
        PlayerMovementComponent.JumpPeak.Add(height => Log("jump peak " + (height == 0f ? 0f : height)));
        PlayerMovementComponent.JumpEnded.Add(() => Log("landed"));
        DashManager.DashStarted.Add(() => Log("dash"));
        DashManager.HeadStartUsed.Add(() => Log("head start"));
        DashManager.HeadStartEnded.Add(() => Log("head start over"));
        PlayerCollisionComponent.ObjectDashed.Add(o => Log("dashed " + o.objectID));
        PlayerHealthComponent.LifeLost.Add(() => Log("life lost, lives " + Manager<PlayerHealthComponent>.Instance.LifesCount));
        PlayerHealthComponent.Died.Add(() => Log("died"));
        // A count of zero or less, such as a reset, logs nothing.
        PlayerScoreComponent.FishTakenChanged.Add(fish => { if (fish > 0) Log("fish " + fish); });
        CoinSet.Collected.Add(() => Log("coin set"));
        GoldRushManager.ShardCollected.Add(p => Log("shard " + Manager<GoldRushManager>.Instance.CurrentShard));
        GoldRushManager.GoldRushStarted.Add(() => Log("gold rush"));
        GoldRushManager.GoldRushEnded.Add(() => Log("gold rush over"));
        ObjectManager.SharkAttackStarted.Add(() => Log("shark attack"));
        ObjectManager.SharkAttackEnded.Add(() => Log("shark attack survived"));
        // A near miss without an object logs the bare moment.
        NearMiss.NearMissed.Add(o => Log("near miss" + (o == null ? "" : " " + o.objectID)));
        JumpOver.JumpedOver.Add(o => Log("jumped over " + o.objectID));
        DolphinAnimationEvents.SomersaultDone.Add(() => Log("somersault"));
        TutorialManager.TutorialEvent.Add(e => Log("tutorial " + e));
        TutorialManager.SequenceFinished.Add(e => Log("tutorial done " + e));
    }

    private void Update()
    {
        // Scales between 0.5 and 1 keep the previous state. For example, 0.3 logs slow motion, and
        // a later 0.7 stays slow motion until the scale reaches 1.
        int time = Time.timeScale <= 0f ? 0 : Time.timeScale < 0.5f ? 1 : Time.timeScale >= 1f ? 2 : _time;
        // Logs only on a change of state, and the assignment inside the index stores the new
        // state.
        if (time != _time)
            Log(TimeNames[_time = time]);

        // The water line as drawn: the surface over its underside when the materials' order says so.
        Material surface = Zalvevex.Scenes.WorldScene.OceanMaterial;
        // A missing ocean material counts as the underside drawn on top.
        bool surfaceOnTop = surface != null && surface.renderQueue > Zalvevex.Scenes.WorldScene.OceanRantMaterial.renderQueue;
        if (surfaceOnTop != _surfaceOnTop)
            Log((_surfaceOnTop = surfaceOnTop) ? "water drawn as seen from above" : "water drawn as seen from below");
    }

    private static void Log(string moment)
    {
        // The distance is read when the line is written, so each moment carries the distance
        // current at that point.
        Debug.Log("[Run] " + moment + " at " + Manager<PlayerScoreComponent>.Instance.Distance + " m");
    }
}
