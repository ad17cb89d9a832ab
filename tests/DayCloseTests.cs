/*
 * Drives the Player through whole evenings with command scripts and checks the close-of-day panel,
 * the day-change animation, the next day's rent, bankruptcy and the new round after day 7. Each
 * test builds a script and runs it through PlayerRun.Run, sometimes against a data folder prepared
 * by SavedGame. It then cuts the printed output into the block of the n-th show or scene command
 * with Screen and reads figures from those blocks with Number. Tests that pass a data folder also
 * read the save files back after the run, so the commands sent before the end decide what the
 * files hold.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    /// <summary>
    /// Closing the day, the next day, the round after day 7 and bankruptcy, played in the Player.
    /// </summary>
    public class DayCloseTests
    {
        /// <summary>
        /// Two clicks on the panel button two seconds apart. The tests splice this in after NextBtn
        /// to move from the day's close panel on to the next day's opening screen.
        /// </summary>
        private const string OpenClose = "click PanelBtn\nwait 2\nclick PanelBtn\n";

        /// <summary>
        /// Returns the first integer, possibly negative, directly after pattern in a screen block;
        /// "利润：" before "-250" gives -250. Regex characters in pattern are not escaped. If nothing
        /// matches, the empty group makes int.Parse throw, which fails the test.
        /// </summary>
        private static int Number(string block, string pattern)
        {
            return int.Parse(Regex.Match(block, pattern + "(-?\\d+)").Groups[1].Value);
        }

        /// <summary>
        /// A saved game on the given day and round (the other save files start as in a new game).
        /// </summary>
        private static string SavedGame(int day, int perome)
        {
            // A fresh temp folder, so only the basic data file is written here. The coins,
            // StoreScore and other fields are fixed, so saved games differ only in day and round.
            var data = PlayerRun.NewDataFolder();
            File.WriteAllText(Path.Combine(data, "PlayerBasicData.json"),
                $"{{\"V\":\"1.0.0\",\"level\":0,\"day\":{day},\"Perome\":{perome},\"coin\":10000,\"StoreScore\":3.0,\"isFirstRegistration\":1}}");
            return data;
        }

        [Fact]
        public void NextAfterTheDayShowsItsFiguresAndAClickAfterTheAnimationStartsDayTwo()
        {
            // Buys with BuyBtn#1, starts the evening, clicks the first point after 40 seconds and
            // lets the evening run out. This gives the close panel both drink income and a drink
            // cost to compare with the preparation screen.
            var output = PlayerRun.Run(
                "click ABtn\nshow\nclick BuyBtn#1\nclick StartBtn\nwait 40\nclick Point#1\nwait 85\nshow\n" +
                "click NextBtn\nshow\nclick PanelBtn\nwait 1\nclick PanelBtn\nshow\nwait 1\nclick PanelBtn\nshow\n" +
                "click StartBtn\nshow\n");
            // The show blocks are, in order: preparation, end of the evening, the close panel, the
            // day-change animation, the next day's opening with its rent, and day two after
            // StartBtn.
            var prepare = Screen(output, "show", 1);
            var before = Screen(output, "show", 2);
            var close = Screen(output, "show", 3);
            var profit = Number(close, "利润：");
            // Maps profit to the sprite index, where lower is better. Below -3000 gives 4, -3000
            // to 1000 gives 3, 1001 to 2999 gives 2, 3000 to 9999 gives 1, and 10000 or more gives
            // 0. A profit of 1500 expects Happy_UI_T2.
            var grade = profit < -3000 ? 4 : profit <= 1000 ? 3 : profit < 3000 ? 2 : profit < 10000 ? 1 : 0;

            Assert.Contains("NextBtn/Text text=\"下一步\"", before);
            Assert.Equal(Number(prepare, "BuyText text=\""), Number(close, "酒水成本："));
            Assert.Contains("BasicCost text=\"租金：1000\"", close);
            Assert.True(Number(close, "酒水收入：") > 0);
            // Profit is drink income plus tips minus drink cost minus the rent of 1000; for
            // example 2000 + 300 − 800 − 1000 = 500.
            Assert.Equal(Number(close, "酒水收入：") + Number(close, "小费收入：") - Number(close, "酒水成本：") - 1000, profit);
            // Between the end of the evening and the close panel the balance falls by the rent
            // alone, so income and drink cost are already in it before NextBtn.
            Assert.Equal(Number(before, "MoneyText text=\"") - 1000, Number(close, "MoneyText text=\""));
            Assert.Contains($"TImage sprite=Happy_UI_T{grade}", close);
            Assert.Contains("DayTips text=\"第二天，听说有只黑猫在找工作。\"", close);
            Assert.Contains("DayChangeAni/Text text=\"新的一天\"", Screen(output, "show", 4));
            Assert.Contains("CloseDayPanel(Clone)/BG/Profit", Screen(output, "show", 4));
            Assert.Contains("Context text=\"喵~我是小黑", Screen(output, "show", 5));
            Assert.Contains("今日店租： \n 1200", Screen(output, "show", 5));
            Assert.Contains("Day/DayCount2 sprite=2", Screen(output, "show", 6));
        }

        [Fact]
        public void ASalesmanOnItsWayAtTheCloseDropsTheCustomerAndServesTheNextDay()
        {
            // Staff 10001 is created after the evening starts, and the evening is ended at 124
            // seconds. The test checks only that no exception is printed and that the second
            // evening still earns drink income.
            var output = PlayerRun.Run(
                "click ABtn\nclick StartBtn\ncall HotFix_Project.GameFacade.staffMgr.CreateStaffByID 10001\n" +
                "click SceneSelectBtn\nwait 124\nclick NextBtn\n" + OpenClose + "click StartBtn\nwait 125\nclick NextBtn\nshow\n");

            Assert.DoesNotContain("Exception", output);
            Assert.True(Number(Screen(output, "show", 1), "酒水收入：") > 0);
        }

        [Fact]
        public void WithoutCoinsForTheRentAFreshStartClearsTheDataAndTheAdRevivePaysAndCloses()
        {
            // Two evenings each call CoulmeCoin with 9500 before NextBtn, which brings up the
            // bankruptcy panel. The first is answered with ABtn (fresh start) and the second with
            // BBtn (revive).
            var data = PlayerRun.NewDataFolder();
            var output = PlayerRun.Run(
                "click ABtn\nclick StartBtn\ncall InventoryMgr.CoulmeCoin 9500\nwait 125\n" +
                "call HotFix_Project.GameFacade.staffMgr.CreateStaffByID 10001\nclick NextBtn\nshow\n" +
                "click ABtn\nwait 1\nshow\nscene\nclick ABtn\nclick BuyBtn#1\nclick StartBtn\n" +
                "call InventoryMgr.CoulmeCoin 9500\nwait 125\nshow\nclick NextBtn\nclick BBtn\nshow\n" + OpenClose +
                "show\nquit\n", data);
            // Show blocks are, in order: the bankruptcy panel, the opening after the fresh start,
            // the end of the second evening, the close after the revive, and the next day's
            // opening.
            var bankrupt = Screen(output, "show", 1);
            var before = Screen(output, "show", 3);
            var revive = Screen(output, "show", 4);

            Assert.Contains("Panel/Title text=\"破产\"", bankrupt);
            Assert.Contains("ABtn/Text text=\"猫生大不了重投再来\"", bankrupt);
            Assert.Contains("BBtn/Text text=\"看广告复活\"", bankrupt);
            Assert.Contains("BBtn/VideoIcon", bankrupt);
            Assert.Contains("Panel/Title text=\"开张\"", Screen(output, "show", 2));
            Assert.Contains("\n阿橘 ", Screen(output, "scene", 1));
            Assert.DoesNotContain("\n小黑 ", Screen(output, "scene", 1));
            Assert.Contains("CloseDayPanel(Clone)/BG/Profit", revive);
            // After the revive the shown balance equals the one before NextBtn, unlike a normal
            // close, where the rent is taken.
            Assert.Equal(Number(before, "MoneyText text=\""), Number(revive, "MoneyText text=\""));
            Assert.Contains("Context text=\"喵~我是小黑", Screen(output, "show", 5));
            // Only staff 10000 is saved, so the staff created with 10001 in the first evening did
            // not survive the fresh start.
            Assert.Equal("{\"itemDetailsList\":[{\"ID\":10000,\"Intimacy\":0}]}",
                File.ReadAllText(Path.Combine(data, "playerStaffData.json")));
            // Day 2 of round 1: the fresh start went back to day one, and the revived evening
            // moved on a day.
            Assert.Contains("\"day\":2,\"Perome\":1", File.ReadAllText(Path.Combine(data, "PlayerBasicData.json")));
            Assert.Contains("\"beerCount\":11", File.ReadAllText(Path.Combine(data, "PlayerInvertoryData.json")));
        }

        [Fact]
        public void RentGrowsByRoundAndPart2ComesOnlyFromDayFive()
        {
            // Starts on day four of round two. On day five, NextBtn at 125 seconds finds the
            // second part of the evening running and no NextBtn, so the close comes only after 95
            // more seconds. Rents seen: 3800 on day four, 4200 on day five.
            var output = PlayerRun.Run(
                "click StartBtn\nwait 125\nclick NextBtn\nshow\n" + OpenClose +
                "show\nclick StartBtn\nwait 125\nclick NextBtn\nshow\nwait 95\nclick NextBtn\nshow\n",
                SavedGame(4, 2));
            var dayFour = Screen(output, "show", 1);
            var part2 = Screen(output, "show", 3);

            Assert.Contains("BasicCost text=\"租金：3800\"", dayFour);
            Assert.Contains("今日店租： \n 4200", Screen(output, "show", 2));
            Assert.DoesNotContain("CloseDayPanel", part2);
            Assert.Contains("MainMenuPanel(Clone)/Time text=\"01:29\"", part2);
            Assert.DoesNotContain("NextBtn", part2);
            Assert.Contains("BasicCost text=\"租金：4200\"", Screen(output, "show", 4));
        }

        [Fact]
        public void AfterDaySevenANewRoundStartsOnDayOneWithItsRent()
        {
            // Day 7 also has the second part, so the script waits 125 and then 95 seconds,
            // clicking NextBtn after each, before the close panel shows. Round two then opens on
            // day 1 with a rent of 3000.
            var data = SavedGame(7, 1);
            var output = PlayerRun.Run(
                "click StartBtn\nwait 125\nclick NextBtn\nwait 95\nclick NextBtn\nshow\n" + OpenClose +
                "show\nclick ABtn\nshow\nquit\n", data);
            var close = Screen(output, "show", 1);

            Assert.Contains("BasicCost text=\"租金：3000\"", close);
            Assert.Contains("DayTips text=\"【开启新的周目！】\"", close);
            Assert.Contains("Panel/Title text=\"开张\"", Screen(output, "show", 2));
            Assert.Contains("Perome text=\"(周目 2)\"", Screen(output, "show", 3));
            Assert.Contains("今日店租： \n 3000", Screen(output, "show", 3));
            Assert.Contains("\"day\":1,\"Perome\":2", File.ReadAllText(Path.Combine(data, "PlayerBasicData.json")));
        }
    }
}
