/*
 * Unit tests that call game classes directly, without the Player. They cover the monster state
 * machine refusing a transition its current state has no entry for, a timer that fires once or
 * repeatedly, offline time since a past logout, and integer-list parsing.
 */
using System;
using HotFix_Project;
using HotFix_Project.Monster;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        [Fact]
        public void MonsterTransitionWithoutEntryIsRefusedAndStateStays()
        {
            var fsm = new MonsterFSMSystem();
            var passby = new MonsterPassbyState(fsm);
            passby.AddTransition(MonsterTransition.FindOccupy, MonsterStateID.FindOccupyTrans);
            fsm.AddState(passby);
            fsm.AddState(new MonsterFindOccupyTransState(fsm));

            // Passby maps only FindOccupy, so Shop has no entry and the machine stays in
            // Passbying.
            fsm.PerformTransition(MonsterTransition.Shop, null);

            Assert.Equal(MonsterStateID.Passbying, fsm.CurrentStateID);
        }

        [Fact]
        public void TimerRunsOutOnceUnlessLooping()
        {
            var once = new TimerTools();
            once.SetTime(0.05f);
            var loop = new TimerTools();
            loop.SetTime(0.05f, true);

            // Asserted pattern: the one-shot timer gives true once and then false on every later
            // call, while the looping timer alternates true, false, true.
            Assert.True(once.Run());
            Assert.False(once.Run());
            Assert.False(once.Run());

            Assert.True(loop.Run());
            Assert.False(loop.Run());
            Assert.True(loop.Run());
        }

        [Fact]
        public void OfflineTimeSinceAPastLogoutCountsUp()
        {
            var logout = DateTime.Now.AddMinutes(-90);

            // A logout 90 minutes ago gives 90 minutes and 5400 seconds, or 5401 if a second
            // passes during the test.
            Assert.Equal(90, DateTimeUnils.CalculatingOfflineMinutes(logout));
            Assert.InRange(DateTimeUnils.CalculatingOfflineSeconds(logout), 5400, 5401);
        }

        [Fact]
        public void ParseIntArrayGivesNothingForABadNumber()
        {
            Assert.Equal(new[] { 1, 2, 3 }, ConfigUtil.ParseIntArray("1,2,3"));
            // A single bad entry empties the whole result instead of being skipped.
            Assert.Empty(ConfigUtil.ParseIntArray("1,x,3"));
        }
    }
}
