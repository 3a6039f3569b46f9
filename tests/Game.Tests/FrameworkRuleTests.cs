// Rules of the game's framework that every job rests on: the Manager singletons, delayed calls,
// pause and slow motion, and the object pools.
using UnityEngine;
using Xunit;
using Zalvevex.Common;

namespace Game.Tests
{
    public class FrameworkRuleTests
    {
        /// <summary>
        /// Each Fact gets a new instance, so every test starts from a reset engine. Prefs are not
        /// cleared here; FirstBootHoldsUntilTheBootIsRecorded clears them itself.
        /// </summary>
        public FrameworkRuleTests()
        {
            Engine.Reset();
        }

        [Fact]
        public void ManagerKeepsTheFirstInstanceAndForgetsItOnQuit()
        {
            var first = new GameObject("First").AddComponent<Timer>();
            var second = new GameObject("Second").AddComponent<Timer>();
            Engine.Step();

            // The check uses == rather than Assert.Null because a destroyed UnityEngine.Object
            // equals null only through the overloaded operator, while the C# reference itself
            // stays set.
            Assert.True(second == null);
            Assert.Same(first, Timer.Instance);
            Assert.True(Timer.HasInstance);

            // After Quit, HasInstance turns false but Instance still returns the first Timer.
            Engine.Quit();
            Assert.False(Timer.HasInstance);
            Assert.Same(first, Timer.Instance);
        }

        [Fact]
        public void InvokeDelayedFollowsScaledOrUnscaledTimeAndCanBeAborted()
        {
            new GameObject("Timer").AddComponent<Timer>();
            int scaled = 0, unscaled = 0, aborted = 0;
            // At half speed, the 1-second scaled delay needs 2 real seconds. After 1.1 s only 0.55
            // scaled seconds have passed, so only the unscaled call has run. After 2.1 s the
            // scaled time is 1.05 and the scaled call runs.
            Time.timeScale = 0.5f;
            var scaledTask = Timer.InvokeDelayed(1f, () => scaled++);
            Timer.InvokeDelayed(1f, () => unscaled++, true);
            var task = Timer.InvokeDelayed(0.5f, () => aborted++);

            // Abort returns true for a task still pending. For the scaled task, which has already
            // run, it returns false.
            Assert.True(task.Abort());
            Engine.Run(1.1f);
            Assert.Equal(0, scaled);
            Assert.Equal(1, unscaled);
            Engine.Run(1f);
            Assert.Equal(1, scaled);
            Assert.Equal(0, aborted);
            Assert.False(scaledTask.Abort());
        }

        [Fact]
        public void SlowMotionFactorsMultiplyAndTheEasingFreezesWhilePaused()
        {
            var services = new GameObject("Services");
            services.AddComponent<Timer>();
            var time = services.AddComponent<TimeManager>();

            // The two factors multiply: 0.5 × 0.4 = 0.2. While paused the scale stays 0. After a
            // second unpaused, the scale has eased to 0.2 and fixedDeltaTime has become 0.2 / 60,
            // about 0.00333.
            time.ApplySloMo(0.5f);
            time.ApplySloMo(0.4f);
            Engine.Step();
            PauseManager.SetPause(true);
            Engine.Run(1f);
            Assert.Equal(0f, Time.timeScale);

            PauseManager.SetPause(false);
            Engine.Run(1f);
            Assert.Equal(0.2f, Time.timeScale, 3);
            Assert.Equal(0.2f / 60f, Time.fixedDeltaTime, 5);

            // Removing 0.4 leaves only 0.5 in effect. ClearSloMo returns the scale to 1 at once,
            // with no engine step.
            time.RemoveSloMo(0.4f);
            Engine.Run(1f);
            Assert.Equal(0.5f, Time.timeScale, 3);
            time.ClearSloMo();
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void PoolsReuseReleasedInstancesAndDestroyOthers()
        {
            var pools = new GameObject("Pools").AddComponent<ObjectPoolManager>();
            var prefab = PrefabAsset.Create("Coin");
            var stranger = new GameObject("Stranger");

            // PrewarmPrefab only queues the request, so the pool holds no children until DoPrewarm
            // creates the two instances.
            pools.PrewarmPrefab(prefab, 2);
            Assert.Equal(0, pools.transform.childCount);
            ObjectPoolManager.DoPrewarm();
            Assert.Equal(2, pools.transform.childCount);

            var coin = ObjectPoolManager.CreatePooled(prefab, Vector3.one, Quaternion.identity);
            // After 0.5 s the coin is still active, and by 1.1 s it is inactive. The next
            // CreatePooled of the same prefab must hand back that same instance, active again.
            ObjectPoolManager.DestroyPooled(coin, 1f);
            Engine.Run(0.5f);
            Assert.True(coin.activeSelf);
            Engine.Run(0.6f);
            Assert.False(coin.activeSelf);
            Assert.Same(coin, ObjectPoolManager.CreatePooled(prefab, Vector3.zero, Quaternion.identity));
            Assert.True(coin.activeSelf);

            // An object that the pool did not create is destroyed rather than pooled, and it reads
            // as null only after a step.
            ObjectPoolManager.DestroyPooled(stranger);
            Engine.Step();
            Assert.True(stranger == null);
        }

        [Fact]
        public void FirstBootHoldsUntilTheBootIsRecorded()
        {
            PlayerPrefs.DeleteAll();
            var firstRun = new GameObject("FirstRun").AddComponent<FirstRunManager>();
            Assert.True(firstRun.IsFirstBoot);

            // IsFirstBoot turns false as soon as the boot is recorded, but IsFirstRun stays true
            // for the rest of the session.
            firstRun.SetBootDone();
            Assert.False(firstRun.IsFirstBoot);
            Assert.True(firstRun.IsFirstRun);

            // The stored boot survives Engine.Reset, so a new manager in the next session no
            // longer reports a first run.
            Engine.Reset();
            var nextSession = new GameObject("FirstRun").AddComponent<FirstRunManager>();
            Assert.False(nextSession.IsFirstRun);
        }
    }
}
