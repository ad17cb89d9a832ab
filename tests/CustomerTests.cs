/*
 * Plays customer-side sessions in the Player and checks them from the printed scene and show text.
 * One test instead drives SceneEntityMgr and HallTableEntity directly. Most tests turn on
 * AppConst.DebugMode so each customer prints a state text, which StateLine reads together with its
 * position. States, Positions and Near then match customers across screens by position, within
 * 0.15 on each axis. Where a test must target one customer, a first run finds it, and the same
 * script and seed are replayed with the target added. Results of `call` lines are read back from
 * the "= " lines the Player prints.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using HotFix_Project;
using HotFix_Project.Monster;
using HotFix_Project.SceneEntity;
using UnityEngine;
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    /// <summary>
    /// Customers come in, sit, order and drink; drunk customers; looking around,
    /// played in the Player. The state of each customer is read from the game's own debug texts
    /// (AppConst.DebugMode).
    /// </summary>
    public class CustomerTests
    {
        /// <summary>
        /// Debug mode is switched on before the hall opens so that customers print their state
        /// lines.
        /// </summary>
        private const string OpenHall = "call AppConst.DebugMode true\nclick ABtn\nclick StartBtn\nclick SceneSelectBtn\n";

        /// <summary>
        /// Matches one line per customer object, capturing its name and position; y tells street
        /// from hall, since the camera sits at y -30 on the street and 0 in the hall.
        /// </summary>
        private static readonly Regex MonsterLine = new Regex(
            @"^GameObjectPool/(Monster_\d+) \((-?[\d.]+), (-?[\d.]+)\)", RegexOptions.Multiline);

        /// <summary>
        /// Group 4 is the state word after the label, and groups 2 and 3 are the position of the
        /// text object.
        /// </summary>
        private static readonly Regex StateLine = new Regex(
            @"^GameObjectPool/(Monster_\d+)/TestText\(Clone\) \((-?[\d.]+), (-?[\d.]+)\) text=""状态：(\w+)", RegexOptions.Multiline);

        /// <summary>
        /// Captures each order icon's drink type in printed order.
        /// </summary>
        private static readonly Regex PointIcon = new Regex(
            @"^GameObjectPool/Monster_\d+/UIPoint/MonsterUI/Point/Icon sprite=UI_AlcoholType_(\w+)", RegexOptions.Multiline);

        /// <summary>
        /// States counted as holding a seat, spelled as the game prints them.
        /// </summary>
        private static readonly string[] Seated = { "WaitingShop", "Drinking", "ChackOuting", "Durnking", "Gaming" };

        [Fact]
        public void CustomersPassByBeforeOpeningThenWalkInSitAndOrder()
        {
            // Before StartBtn, customers only walk the street; the two calls print the serial
            // counter and the number of live customers.
            var output = PlayerRun.Run(
                "click ABtn\nwait 20\nscene\n" +
                "call HotFix_Project.GameFacade.monsterMgr._monsterCtrl._monsterSerialNum\n" +
                "call HotFix_Project.GameFacade.monsterMgr._monsterList.Count\n" +
                "click StartBtn\nwait 20\nscene\nshow\n");

            var prepare = Positions(Screen(output, "scene", 1));
            var open = Positions(Screen(output, "scene", 2));
            // counts[0] is the serial counter and counts[1] the list size; more serials than live
            // customers means some passers-by were removed.
            var counts = Regex.Matches(output, @"^= (\d+)", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToList();

            Assert.NotEmpty(prepare);
            // Every customer stays below y -30 until the shop opens.
            Assert.All(prepare, p => Assert.True(p.y < -30, "a customer left the street before the shop opened"));
            Assert.True(counts[0] > counts[1], "no passer-by was collected at the far side");
            Assert.Contains(open, p => p.y < -30);
            Assert.Contains(open, p => p.y > -10);
            Assert.Matches(@"MonsterUI/Point/Icon sprite=UI_AlcoholType_(Beer|Wine|Whisky|CockTail)", Screen(output, "show", 1));
            Assert.Contains("MainMenuPanel(Clone)/Time text=\"01:", Screen(output, "show", 1));
        }

        [Fact]
        public void ServingTakesStockAndPaysAndOutOfStockCustomersLeaveTheirSeatsToOthers()
        {
            var first = PlayerRun.Run(OpenHall + "wait 20\nshow\n");
            // Each waiting customer's drink, in icon order.
            var orders = PointIcon.Matches(Screen(first, "show", 1)).Select(m => m.Groups[1].Value).ToList();
            // Finds the first order that is not a cocktail; adding one makes it the 1-based index
            // for `click Point#k`, and a miss becomes 0, which fails the check below.
            int k = orders.FindIndex(o => o != "CockTail") + 1;
            Assert.True(k > 0, "no customer waits for beer, wine or whisky");
            var drink = orders[k - 1];
            var label = drink + "Count";
            // The inventory field for beer starts in lowercase while the others do not, but the
            // Tips label always uses the capitalised name. "Beer" gives label BeerCount, field
            // beerCount and price beerPrice; "Wine" gives WineCount and WinePrice.
            var count = drink == "Beer" ? "beerCount" : drink + "Count";
            var price = drink == "Beer" ? "beerPrice" : drink + "Price";
            const string data = "call HotFix_Project.GameFacade.playerDataMgr.PlayerInvertoryData.";

            // Replays the first run and prints stock and price. It then serves customer k and
            // prints stock again. Finally it empties all three bottled drinks and clicks the first
            // order three times to reach the out-of-stock path.
            var output = PlayerRun.Run(
                OpenHall + "wait 20\nshow\n" + data + count + "\n" + data + price + "\n" +
                $"click Point#{k}\nshow\nscene\n" + data + count + "\n" +
                data + "beerCount 0\n" + data + "WineCount 0\n" + data + "WhiskyCount 0\n" +
                "click Point#1\nclick Point#1\nclick Point#1\nshow\nwait 1\nscene\nwait 30\nscene\n");

            // values[0] is the stock before serving, [1] the price, [2] the stock after serving.
            var values = Regex.Matches(output, @"^= (\d+)", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.Equal(values[0] - 1, values[2]);
            // Money rises by exactly the drink's price.
            Assert.Equal(Money(Screen(output, "show", 1)) + values[1], Money(Screen(output, "show", 2)));
            Assert.Matches($@"Tips/{label} \([^)]*\) text=""剩 {values[2]}""", Screen(output, "scene", 1));
            Assert.Matches(@"MonsterUI/ZokendSlider/Count text=""\d+/\d+""", Screen(output, "show", 2));

            Assert.Matches(@"TipsText text=""(啤酒|红酒|威士忌)库存不足！""", Screen(output, "show", 3));
            // Scene 1 is right after serving, scene 2 one second after the refused orders, and
            // scene 3 thirty seconds after that.
            var before = States(Screen(output, "scene", 1));
            var after = States(Screen(output, "scene", 2));
            var later = States(Screen(output, "scene", 3));
            Assert.Contains(before, s => s.state == "Drinking");
            Assert.Contains(after, s => s.state == "Exit");
            // freed holds customers waiting at a spot where, one second after the refusals, nobody
            // is seated. The last assertion needs some customer seated at one of those spots
            // later.
            var freed = before.Where(s => s.state == "WaitingShop" && !after.Any(a => Near(a, s) && Seated.Contains(a.state))).ToList();
            Assert.NotEmpty(freed);
            Assert.Contains(freed, f => later.Any(l => Near(l, f) && Seated.Contains(l.state)));
        }

        [Fact]
        public void ADrunkCustomerStaysUntilTappedThenTipsTenCoinsATapAndLeaves()
        {
            // Serves the first order 24 times, two seconds apart, starting after 15 seconds, so
            // that under seed 3 some customer gets drunk.
            var serve = OpenHall + "wait 15\n" + string.Concat(Enumerable.Repeat("click Point#1\nwait 2\n", 24));
            var first = PlayerRun.Run(serve + "scene\n", seed: 3);
            var scene = Screen(first, "scene", 1);
            // First throws if no customer is in the drunk state, which fails the test.
            var drunk = States(scene).First(s => s.state == "Durnking");
            var monsters = MonsterLine.Matches(scene).ToList();
            // Several monster lines can share a name, so the tap needs an occurrence index. It
            // counts the earlier lines with the drunk customer's name, stopping at the line at its
            // position, and adds one. If Monster_4 appears on three lines and the drunk one is the
            // second, nth is 2.
            var nth = monsters.TakeWhile(m => !(m.Groups[1].Value == drunk.name && Near(Pos(m), drunk)))
                .Count(m => m.Groups[1].Value == drunk.name) + 1;
            var tap = $"tap {drunk.name}#{nth}\nshow\n";

            // Same script and seed, then five more seconds to show the customer is still there,
            // two taps each followed by a show, and four seconds to let it leave.
            var output = PlayerRun.Run(serve + "wait 5\nscene\nshow\n" + tap + tap + "wait 4\nscene\n", seed: 3);

            Assert.Contains(States(Screen(output, "scene", 1)), s => Near(s, drunk) && s.state == "Durnking");
            Assert.Contains("MonsterUI/Drunk/Text text=\"喝醉了\"", Screen(output, "show", 1));
            Assert.Contains("MonsterUI/Tap text=\"点我收小费\"", Screen(output, "show", 1));
            var coins = Money(Screen(output, "show", 1));
            // Each tap adds ten coins, so two taps add twenty.
            Assert.Equal(coins + 10, Money(Screen(output, "show", 2)));
            Assert.Equal(coins + 20, Money(Screen(output, "show", 3)));
            var end = States(Screen(output, "scene", 2));
            // Four seconds after the taps, nobody is at the drunk customer's spot and someone is
            // leaving.
            Assert.DoesNotContain(end, s => Near(s, drunk));
            Assert.Contains(end, s => s.state == "Exit");
        }

        [Fact]
        public void TheSceneButtonAndDragsMoveTheCameraAndALockedTableOpensDecorate()
        {
            // SceneSelectBtn switches between street and hall. A locked table is tapped, unlocked
            // through a call, and tapped again, then a second table is tapped; the script ends
            // with a drag back on the street.
            var output = PlayerRun.Run(
                "click ABtn\nclick StartBtn\nscene\nclick SceneSelectBtn\nscene\ndrag 900,900 200,900\nwait 2\nscene\n" +
                "tap Hall_Table1(Clone)\nshow\n" +
                "call HotFix_Project.GameFacade.sceneEntityMgr.UIUnLockSceneEntity Hall_Table1\nwait 2\n" +
                "tap Hall_Table1(Clone)\nshow\ntap Hall_Table2(Clone)\nshow\nclick StaffCloseBtn\n" +
                "click SceneSelectBtn\nscene\ndrag 300,900 900,900\nwait 2\nscene\n");

            // Scenes 1 to 5 are street, hall, hall after the drag, street again, and street after
            // the drag.
            var street = Camera(Screen(output, "scene", 1));
            var hall = Camera(Screen(output, "scene", 2));
            var panned = Camera(Screen(output, "scene", 3));
            // The street camera sits at y -30 and the hall camera at 0.
            Assert.Equal((0f, -30f), street);
            Assert.Equal((0f, 0f), hall);
            Assert.True(panned.x > 0 && panned.y == 0, "a drag in the hall did not pan the camera");
            Assert.Contains("DecoratePanel(Clone)/BG/Title text=\"装修\"", Screen(output, "show", 1));
            Assert.DoesNotContain("DecoratePanel", Screen(output, "show", 2));
            // After unlocking, the table shows sprite _1 at its fixed spot in scene 4, after the
            // return to the street.
            Assert.Contains("HallParent/Hall_Table1(Clone) (-3.5, -2.5) sprite=Hall_Table1_1", Screen(output, "scene", 4));
            Assert.Contains("DecoratePanel(Clone)/BG/Title", Screen(output, "show", 3));
            var back = Camera(Screen(output, "scene", 4));
            var dragged = Camera(Screen(output, "scene", 5));
            Assert.Equal((0f, -30f), back);
            Assert.True(dragged.x < 0 && dragged.y == -30, "a drag on the street did not pan the camera");
            var lvhua = Regex.Match(Screen(output, "scene", 5), @"Lvhua \((-?[\d.]+), ").Groups[1].Value;
            // The object named Lvhua sits at -1.2 times the camera's x, checked to one decimal
            // place; a camera x of -2 puts it at 2.4.
            Assert.Equal(-1.2f * dragged.x, float.Parse(lvhua, CultureInfo.InvariantCulture), 1);
        }

        [Fact]
        public void CustomersSpawnOncePerCooldown()
        {
            const string ctrl = "call HotFix_Project.GameFacade.monsterMgr._monsterCtrl.";
            // Sets the spawn cooldown to one second and reads the serial counter before and after
            // ten seconds.
            var output = PlayerRun.Run(ctrl + "SetCusGenerateTimeCd 1\n" + ctrl + "_monsterSerialNum\nwait 10\n" + ctrl + "_monsterSerialNum\n");

            var serials = Regex.Matches(output, @"^= (\d+)$", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            // One customer per second gives 10; the range also accepts 9 to allow for timing at
            // the edges of the window.
            Assert.InRange(serials[1] - serials[0], 9, 10);
        }

        [Fact]
        public void TheCameraFramesTheSpotItIsSentToAndStaysWithAStillFinger()
        {
            const string cam = "call HotFix_Project.GameFacade.cameraMgr.ChangeSceneByPos ";
            const string input = "call UnityEngine.Input.";
            // Each use prints the camera's position and its orthographic size as two result lines.
            const string at = "call UnityEngine.Camera.main.transform.position\ncall UnityEngine.Camera.main.orthographicSize\n";
            var output = PlayerRun.Run(
                "click ABtn\nclick StartBtn\n" + cam + "Hall 1\n" + at + cam + "OutDoor 5\n" + at +
                input + "SetMousePosition 900,900\n" + input + "SetMouseButton 0 true\nwait 0.5\n" +
                input + "SetMousePosition 840,900\nwait 0.5\n" + at + "wait 1\n" + at + input + "SetMouseButton 0 false\n");

            // Keeps only vector lines and plain number lines. Indices 0 and 1 are the hall read, 2
            // and 3 the street read, 4 and 5 the read after the drag, and 6 and 7 the read one
            // second later.
            var lines = output.Split('\n').Where(l => l.StartsWith("= (") || Regex.IsMatch(l, @"^= [\d.]+$")).ToArray();
            // from the street into the hall at its own size, and back out to the asked spot
            Assert.Equal(new[] { "= (1.00, 0.00, -10.00)", "= 10.5", "= (5.00, -30.00, -10.00)", "= 15" }, lines.Take(4));
            // a finger held still after a short drag leaves the camera where it is
            Assert.NotEqual("= (5.00, -30.00, -10.00)", lines[4]);
            // Indices 4 and 6 are the positions after the drag and one second later with the
            // button still held.
            Assert.Equal(lines[4], lines[6]);
        }

        /// <summary>
        /// The seats of a table are handed out one by one; a full table leaves the list of tables
        /// offered to customers, and a seat freed on checkout brings the table back with that seat.
        /// </summary>
        [Fact]
        public void ASeatFreedOnCheckoutIsOfferedAgain()
        {
            var mgr = new SceneEntityMgr(null);
            // The table is never handed to mgr, yet the assertions find it there; they depend on
            // it reaching mgr through GameFacade.sceneEntityMgr, so this assignment comes before
            // InitWithGo.
            GameFacade.sceneEntityMgr = mgr;
            var go = new GameObject("Table");
            // The seats are children of a child named CusPosList, one at x -1 and one at x 1.
            var seats = new GameObject("CusPosList");
            seats.transform.SetParent(go.transform);
            foreach (var x in new[] { -1f, 1f })
            {
                var seat = new GameObject("Seat");
                seat.transform.SetParent(seats.transform);
                seat.transform.position = new Vector3(x, -2, 0);
            }

            var table = new HallTableEntity();
            table.InitWithGo(new SceneEntityDatas.ItemDetails { ID = 20200, SceneEntityType = "Hall_Table1", SceneType = "Hall" }, go);
            MonsterEntity a = new MonsterEntity(), b = new MonsterEntity(), c = new MonsterEntity();

            var seatA = mgr.FindAvailableSceneEntityForCustomer(a);
            var seatB = mgr.FindAvailableSceneEntityForCustomer(b);
            // The third request finds both seats taken, and the fourth shows that asking again
            // still yields nothing.
            var full = mgr.FindAvailableSceneEntityForCustomer(c);
            var none = mgr.FindAvailableSceneEntityForCustomer(c);
            Assert.Equal(SceneEntityType.Hall_Table1, seatA.seType);
            Assert.Same(table, seatA.seEntity);
            Assert.NotEqual(seatA.seTrans, seatB.seTrans);
            Assert.Equal(SceneEntityType.None, full.seType);
            Assert.Equal(SceneEntityType.None, none.seType);
            Assert.Null(none.seEntity);

            // ExitCustomer returns true only the first time for a seated customer.
            Assert.True(table.ExitCustomer(a));
            Assert.False(table.ExitCustomer(a));
            var again = mgr.FindAvailableSceneEntityForCustomer(c);
            Assert.Same(table, again.seEntity);
            // c gets the very seat a left.
            Assert.Equal(seatA.seTrans, again.seTrans);
        }

        /// <summary>
        /// The position of each customer line in a scene listing.
        /// </summary>
        private static List<(float x, float y)> Positions(string scene)
        {
            return MonsterLine.Matches(scene).Select(Pos).ToList();
        }

        /// <summary>
        /// Parses with the invariant culture so the dot decimals the Player prints read the same
        /// under any locale.
        /// </summary>
        private static (float x, float y) Pos(Match m)
        {
            return (float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture));
        }

        private static List<(string name, float x, float y, string state)> States(string scene)
        {
            return StateLine.Matches(scene).Select(m => (m.Groups[1].Value, Pos(m).x, Pos(m).y, m.Groups[4].Value)).ToList();
        }

        /// <summary>
        /// Ignores name and state and compares only position, within 0.15 on each axis.
        /// </summary>
        private static bool Near((string name, float x, float y, string state) a, (string name, float x, float y, string state) b)
        {
            return Math.Abs(a.x - b.x) < 0.15f && Math.Abs(a.y - b.y) < 0.15f;
        }

        /// <summary>
        /// Overload comparing a bare position from MonsterLine with a state entry.
        /// </summary>
        private static bool Near((float x, float y) a, (string name, float x, float y, string state) b)
        {
            return Math.Abs(a.x - b.x) < 0.15f && Math.Abs(a.y - b.y) < 0.15f;
        }

        private static int Money(string show)
        {
            // Reads the first MoneyText on the screen; if there is none, int.Parse throws.
            return int.Parse(Regex.Match(show, @"MoneyText text=""(\d+)""").Groups[1].Value);
        }

        private static (float x, float y) Camera(string scene)
        {
            // Anchored at line start so that only the camera's own line matches.
            var m = Regex.Match(scene, @"^Main Camera \((-?[\d.]+), (-?[\d.]+)\)", RegexOptions.Multiline);
            return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
        }
    }
}
