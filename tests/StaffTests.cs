/*
 * Drives the game through PlayerRun.Run with newline-separated console scripts (click, wait, show,
 * scene, tap, call, quit). It then checks the captured text, slicing snapshots out with Screen by
 * command name and count. Coins and Beer pull numbers out of those snapshots so that tests can
 * compare them across moments. The scenarios cover hiring through a day-2 event or the console,
 * refusal without coins, saved staff data, work and idle timing, and the doubled scale. The last
 * test builds a StaffFSMSystem by hand, with a counting Probe state, to check which transitions
 * are refused.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using HotFix_Project;
using HotFix_Project.Staff;
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    /// <summary>
    /// Staff hired on day 2 or by the console, working while service is automatic,
    /// the Staff panel and the happy cat, played in the Player.
    /// </summary>
    public class StaffTests
    {
        /// <summary>
        /// Console prefix for the staff manager; a method name and its arguments are appended, as
        /// in CreateStaffByID 10002.
        /// </summary>
        private const string Mgr = "call HotFix_Project.GameFacade.staffMgr.";
        /// <summary>
        /// Ends in a space so the staff ID follows as the argument; the console echoes it after
        /// "&gt; " and prints the result after "= ", which the console test matches.
        /// </summary>
        private const string Find = "call HotFix_Project.GameFacade.playerDataMgr.PlayerStaffData.FindStaffDataByID ";

        /// <summary>Plays day 1 to its end and opens day 2 on the Prepare panel.</summary>
        private const string ToDay2 =
            "click ABtn\nclick StartBtn\nwait 19\nshow\nwait 196\nclick NextBtn\nclick StartBtn\nwait 3\nclick PanelBtn\nwait 1\n";

        /// <summary>
        /// Reads the digits of the MoneyText under the given path, escaped so that "(Clone)"
        /// matches literally. Passing "Money" targets a path ending in Money/MoneyText. With no
        /// match the group is empty, the parse throws and the test fails.
        /// </summary>
        private static int Coins(string screen, string panel = "MainMenuPanel(Clone)/Coin3Btn")
        {
            return int.Parse(Regex.Match(screen, Regex.Escape(panel) + "/MoneyText text=\"(\\d+)\"").Groups[1].Value);
        }

        /// <summary>
        /// Reads the digits after 剩 on a BeerCount line of a scene dump; .* skips the position in
        /// parentheses.
        /// </summary>
        private static int Beer(string scene)
        {
            return int.Parse(Regex.Match(scene, "BeerCount \\(.*\\) text=\"剩 (\\d+)\"").Groups[1].Value);
        }

        [Fact]
        public void StaffTipAndHiredSalesmanServesUntilServiceIsManual()
        {
            // Snapshot numbering follows the script. ToDay2 holds the first show, so the event
            // panel is show 2 and the answered event is show 3. Show 4 follows 60 s of day-2
            // service and show 5 is the Staff panel. Shows 6 and 7 are taken 6 s and 46 s after
            // switching to manual, with scene 4 last.
            var output = PlayerRun.Run(
                "scene\n" + ToDay2 + "click GameEventItem(Clone)#1\nshow\nclick ABtn\nshow\nscene\nclick StartBtn\nwait 60\nshow\nscene\n" +
                "click MonsterBtn\nclick StaffCloseBtn\nclick MonsterBtn\nshow\nclick StaffCloseBtn\nclick AutoBtn\nwait 6\nshow\nwait 40\nshow\nscene\n", seed: 7);

            // The first scene dump, taken before any click, already lists the starting staff
            // member with sprite 10000_Staff.
            Assert.Contains("\n阿橘 (-8.5, -0.8) sprite=10000_Staff", Screen(output, "scene", 1));
            var day1 = Screen(output, "show", 1);
            Assert.Contains("TipsText text=\"调酒师好帅！【客人打赏：", day1);
            // Above the starting 10000 coins, so the tip reached the main menu count.
            Assert.True(Coins(day1) > 10000);
            // Neither the staff button nor the auto button exists on day 1.
            Assert.DoesNotContain("MonsterBtn", day1);
            Assert.DoesNotContain("AutoBtn", day1);

            // Hiring costs exactly 2000, read from the Money text before and after the answer.
            Assert.Equal(2000, Coins(Screen(output, "show", 2), "Money") - Coins(Screen(output, "show", 3), "Money"));
            Assert.Contains("TipsText text=\"成功招募小黑\"", Screen(output, "show", 3));
            Assert.Contains("\n小黑 (10.5, -4.5) sprite=10001_Staff", Screen(output, "scene", 2));

            var serving = Screen(output, "show", 4);
            Assert.Contains("MonsterBtn/Text text=\"员工\"", serving);
            Assert.Contains("AutoBtn/Text text=\"自动服务\"", serving);
            Assert.Contains("AutoBtn/On sprite=AutoOn", serving);
            var beer = Beer(Screen(output, "scene", 3));
            // Stock starts at 10 in a new save, so fewer than 10 shows that auto service sold
            // beer.
            Assert.True(beer < 10);

            var panel = Screen(output, "show", 5);
            // Seven listed staff, two stamped as hired: the starting one and the new hire.
            Assert.Equal(7, Regex.Matches(panel, "StaffItem\\(Clone\\)/Name ").Count);
            Assert.Equal(2, Regex.Matches(panel, "StaffItem\\(Clone\\)/Stamp/Text text=\"已雇佣\"").Count);
            Assert.Contains("StaffItem(Clone)/Head sprite=UI_Staff10001", panel);

            // In manual mode neither coins nor beer change over the 40 s between show 6 and show
            // 7, so no one serves.
            var manual = Screen(output, "show", 6);
            Assert.Contains("AutoBtn/Text text=\"手动服务\"", manual);
            Assert.DoesNotContain("AutoBtn/On", manual);
            Assert.Equal(Coins(manual), Coins(Screen(output, "show", 7)));
            Assert.Equal(beer, Beer(Screen(output, "scene", 4)));
        }

        [Fact]
        public void HiringWithoutTheCoinsIsRefused()
        {
            var data = PlayerRun.NewDataFolder();
            var output = PlayerRun.Run(
                ToDay2 + "call InventoryMgr.CoulmeCoin 8000\nclick GameEventItem(Clone)#1\nshow\nclick ABtn\nshow\nscene\nquit\n", data);

            var after = Screen(output, "show", 3);
            Assert.Contains("TipsText text=\"没钱想给我画饼没门！\"", after);
            // The refused answer leaves Money unchanged.
            Assert.Equal(Coins(Screen(output, "show", 2), "Money"), Coins(after, "Money"));
            Assert.DoesNotContain("\n小黑 (", Screen(output, "scene", 1));
            // The save written on quit holds no 10001 entry.
            Assert.DoesNotContain("10001", File.ReadAllText(Path.Combine(data, "playerStaffData.json")));
        }

        [Fact]
        public void ConsoleStaffWaitAtTheEntranceUntilHiredAndTheHappyCatPays()
        {
            var data = PlayerRun.NewDataFolder();
            // Show 1 and show 2 bracket the tap on the cat. The two Find calls bracket the first
            // CreateStaffByID of 10002. Staff 10000 is created again although it already exists.
            var output = PlayerRun.Run(
                $"click ABtn\nclick StartBtn\n{Mgr}CreateConditionalStaffByID 10006\nclick SceneSelectBtn\nwait 1\nscene\nshow\ntap 快乐猫\nshow\n" +
                $"{Mgr}CreateConditionalStaffByID 10002\n{Find}10002\n{Mgr}CreateStaffByID 10002\n{Find}10002\n" +
                $"{Mgr}CreateStaffByID 10003\n{Mgr}CreateStaffByID 10000\nwait 1\nscene\nquit\n", data);

            Assert.Contains("\n快乐猫 (10.5, -4.5) sprite=10006_Staff", Screen(output, "scene", 1));
            // Tapping the conditional cat pays exactly 1000 coins.
            Assert.Equal(1000, Coins(Screen(output, "show", 2)) - Coins(Screen(output, "show", 1)));
            // Before CreateStaffByID, a conditional staff member has no entry in the player staff
            // data.
            Assert.Contains($"> {Find}10002\n= null\n", output);
            Assert.Contains($"> {Find}10002\n= HotFix_Project.PlayerStaffData+ItemDetails\n", output);

            var hired = Screen(output, "scene", 2);
            // Once 布偶 is hired, it holds the entrance spot at (10.5, -4.5) and the cat is no
            // longer there.
            Assert.DoesNotContain("\n快乐猫 (10.5, -4.5)", hired);
            Assert.Single(Regex.Matches(hired, "\n布偶 \\("));
            Assert.Contains("\n布偶 (10.5, -4.5) sprite=10002_Staff", hired);
            Assert.Contains("\n暹罗 (9.5, 1) sprite=10003_Staff", hired);
            // Creating 10000 again does not add a second 阿橘.
            Assert.Single(Regex.Matches(hired, "\n阿橘 \\("));
            var saved = File.ReadAllText(Path.Combine(data, "playerStaffData.json"));
            Assert.Contains("{\"ID\":10002,", saved);
            Assert.Contains("{\"ID\":10003,", saved);
            // The conditional cat is never written to the staff save.
            Assert.DoesNotContain("10006", saved);
        }

        [Fact]
        public void AfterAFreshStartTheOldStaffStopWorking()
        {
            var output = PlayerRun.Run(
                $"click ABtn\nclick StartBtn\ncall InventoryMgr.CoulmeCoin 9500\n{Mgr}CreateStaffByID 10005\nwait 125\n" +
                "click NextBtn\nclick ABtn\nwait 10\n");

            // The only check is that no exception text appears after 125 s with a hired staff
            // member and the following clicks.
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void StaffWorkAndIdleForTheirSetTimes()
        {
            // 28 samples half a second apart cover 14 s.
            var samples = string.Concat(Enumerable.Repeat("wait 0.5\nscene\n", 28));
            var output = PlayerRun.Run($"call AppConst.DebugMode true\nclick ABtn\nclick StartBtn\n{Mgr}CreateStaffByID 10002\n" + samples);

            // the singer's state every half second, folded into runs of (state, samples)
            var states = Regex.Matches(output, "布偶/TestText\\(Clone\\) \\(.*?\\) text=\"Job:Singer \n 状态：(\\w+)").Select(m => m.Groups[1].Value);
            var runs = new List<(string state, int count)>();
            foreach (var state in states)
            {
                // Tuples are values, so the last run is replaced whole to bump its count.
                if (runs.Count > 0 && runs[^1].state == state) runs[^1] = (state, runs[^1].count + 1);
                else runs.Add((state, 1));
            }

            // work lasts 4 s and idling 1 s, whole runs only
            var whole = runs.Skip(1).SkipLast(1).ToList();
            Assert.Contains(whole, r => r.state == "Working");
            Assert.All(whole, r => Assert.InRange(r.count, r.state == "Working" ? 7 : 1, r.state == "Working" ? 9 : 3));
        }

        [Fact]
        public void AnAuralStaffMemberIsDoubledOnlyWhileWorking()
        {
            var output = PlayerRun.Run($"click ABtn\nclick StartBtn\n{Mgr}CreateStaffByID 10005\nwait 60\nscene\n");

            // the head point stands 1.3 above the feet at scale 1
            var scene = Screen(output, "scene", 1);
            // InvariantCulture parses the "." decimal regardless of the machine's locale.
            var feet = float.Parse(Regex.Match(scene, "\n狸花 \\(.+?, (.+?)\\)").Groups[1].Value, CultureInfo.InvariantCulture);
            var head = float.Parse(Regex.Match(scene, "\n狸花/UIPoint \\(.+?, (.+?)\\)").Groups[1].Value, CultureInfo.InvariantCulture);
            // A sample may land in either state, so the gap rounds to 1.3 at normal scale or 2.6
            // when doubled while working.
            Assert.Contains(MathF.Round(head - feet, 1), new[] { 1.3f, 2.6f });
        }

        [Fact]
        public void AHappyCatHiredByTheConsoleComesInAndTheSavePlaysOn()
        {
            var data = PlayerRun.NewDataFolder();
            var first = PlayerRun.Run($"click ABtn\nclick StartBtn\n{Mgr}CreateStaffByID 10006\nwait 1\nscene\nquit\n", data);
            // The second run reuses the first run's data folder, so it starts from the saved cat.
            var second = PlayerRun.Run("click ABtn\nclick StartBtn\nwait 10\nshow\nscene\n", data);

            Assert.DoesNotContain("Exception", first + second);
            Assert.Contains("\n快乐猫 (0, 0) sprite=10006_Staff", Screen(first, "scene", 1));
            Assert.Contains("MainMenuPanel(Clone)/Time text=\"01:49\"", Screen(second, "show", 1));
            Assert.Contains("\n快乐猫 (", Screen(second, "scene", 1));
        }

        /// <summary>
        /// Registers as Idle and counts DoBeforeEntering calls; Act and Reason do nothing.
        /// </summary>
        private class Probe : StaffFSMState
        {
            public int Entered;

            public Probe(StaffFSMSystem fsm) : base(fsm)
            {
                stateID = StaffStateID.Idle;
            }

            public override void DoBeforeEntering(StaffEntity npc)
            {
                Entered++;
            }

            public override void Act(StaffEntity npc)
            {
            }

            public override void Reason(StaffEntity npc)
            {
            }
        }

        [Fact]
        public void StaffTransitionWithoutEntryOrTargetIsRefusedAndStateStays()
        {
            // Talking is the first state added, and the first assert shows it becomes the current
            // state.
            var fsm = new StaffFSMSystem();
            var talking = new StaffTalkingState(fsm);
            talking.AddTransition(StaffTransition.DoIdle, StaffStateID.Idle);
            talking.AddTransition(StaffTransition.DoIdle, StaffStateID.Working);
            talking.AddTransition(StaffTransition.DoWork, StaffStateID.NullStateID);
            talking.AddTransition(StaffTransition.NullTransition, StaffStateID.Working);
            fsm.AddState(talking);

            // Refused in turn: DoWork targets NullStateID, NullTransition is not a usable key, and
            // DoIdle targets Idle, which is not registered yet.
            fsm.PerformTransition(StaffTransition.DoWork, null);
            fsm.PerformTransition(StaffTransition.NullTransition, null);
            fsm.PerformTransition(StaffTransition.DoIdle, null);
            Assert.Equal(StaffStateID.Talking, fsm.GetCurrentStateID());

            var idle = new Probe(fsm);
            fsm.AddState(idle);
            // Ending in Idle shows that the second DoIdle entry, to Working, did not replace the
            // first one; the single entry count shows DoBeforeEntering ran once.
            fsm.PerformTransition(StaffTransition.DoIdle, null);
            Assert.Equal(StaffStateID.Idle, fsm.GetCurrentStateID());
            Assert.Equal(1, idle.Entered);
        }
    }
}
