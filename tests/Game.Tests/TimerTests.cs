/*
 * Checks that a Clock advances only the SecondTimers that are running and still registered, while
 * its own millisecond count takes every tick. It then runs the cooltime manager's timers and a
 * play timer through GamePauser on the global clock. Both tests drive time only through FixedTick,
 * so every expected value is a sum of the tick lengths passed in.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.QuaneRio.Heartbeat;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The clock driving the second timers, the combat pause and the deploy cooltimers.</summary>
    public class TimerTests : EngineTest
    {
        [Fact]
        public void TheClockDrivesOnlyItsRunningTimers()
        {
            var clock = new Clock();
            // The flag chooses the starting state: false creates the timer paused, true creates it
            // running.
            clock.CreateTimer(out SecondTimer timer, false);
            clock.CreateTimer(out SecondTimer other, true);

            clock.FixedTick(0.5f);                       // created paused: the tick is dropped
            Assert.Equal(0f, timer.Elapsed);
            Assert.Equal(0.5f, other.Elapsed);

            timer.Resume();
            clock.FixedTick(0.25f);
            timer.Pause();
            clock.FixedTick(1f);
            Assert.Equal(0.25f, timer.Elapsed);
            // LastTick keeps the last tick the timer received (0.25), not the 1 second dropped
            // while it was paused.
            Assert.Equal(0.25f, timer.LastTick);

            timer.Reset(true);
            clock.FixedTick(0.5f);
            Assert.Equal(0.5f, timer.Elapsed);

            Assert.True(clock.RemoveTimer(other));
            clock.FixedTick(1f);
            // Removal stops the final 1 second from reaching it: 0.5 + 0.25 + 1 + 0.5 = 2.25.
            Assert.Equal(2.25f, other.Elapsed);
            Assert.Equal(1, clock.TimerCount);
            // The clock counts every tick, whether or not a timer received it: 0.5 + 0.25 + 1 +
            // 0.5 + 1 = 3.25 s, or 3250 ms.
            Assert.Equal(3250, clock.CurrentMillisecond);
        }

        [Fact]
        public void CooltimersRunOnTheGlobalClockAndStopWhileTheGameIsPaused()
        {
            InstallDataSheets();
            var troop = EntityTypeExtensions.PlayerTroopUnitTypes[0];
            var spell = EntityTypeExtensions.SpellUnitTypes[0];
            float troopCool = EntityEntryAccessorFactory.Instance.Get(troop).CooltimeSeconds;
            float spellCool = EntityEntryAccessorFactory.Instance.Get(spell).CooltimeSeconds;
            Assert.True(troopCool > 0 && spellCool > 0);

            var mgr = new GameObject("CooltimeManager").AddComponent<CooltimeManager>();
            Clock.Global.CreateTimer(out SecondTimer playTimer, true);
            var pauser = new GamePauser(playTimer);
            mgr.Resume();                                // as MainState_Playing does when play starts

            Clock.Global.FixedTick(troopCool / 2);
            // Half the cooltime has passed, so the normalized value is 0.5 to three decimal
            // places.
            Assert.Equal(0.5f, mgr.GetNormalizedValue(troop), 3);
            Assert.False(mgr.CanUse(troop));

            pauser.Pause();
            Assert.Equal(0f, Time.timeScale);
            // A full cooltime here would finish the troop's cooldown, so CanUse staying false
            // proves the pause held.
            Clock.Global.FixedTick(troopCool);
            Assert.False(mgr.CanUse(troop));
            Assert.Equal(troopCool / 2, playTimer.Elapsed, 3);

            pauser.Resume();
            Assert.Equal(1f, Time.timeScale);
            Clock.Global.FixedTick(troopCool / 2);
            Assert.True(mgr.CanUse(troop));

            mgr.ResetTimer(troop);                       // a deploy restarts the cooldown at once
            Assert.False(mgr.CanUse(troop));
            Assert.True(mgr.GetCooltimer(troop).Timer.Running);

            mgr.ResetTimer(spell);                       // (this sets the timer running again)
            mgr.PauseSpell();                            // tutorials hold the spells only
            // The longer of the two cooltimes is enough for either timer, so only the pause can
            // keep the spell unusable.
            Clock.Global.FixedTick(Mathf.Max(troopCool, spellCool));
            Assert.True(mgr.CanUse(troop));
            Assert.False(mgr.CanUse(spell));

            mgr.FillCooltime(spell);                     // filled even while paused
            Assert.True(mgr.CanUse(spell));

            Object.DestroyImmediate(mgr.gameObject);
            // The global clock outlives this test, so the play timer is removed to keep it from
            // running into later tests.
            Clock.Global.RemoveTimer(playTimer);
            Assert.Null(CooltimeManager.Instance);
        }
    }
}
