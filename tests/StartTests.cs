/*
 * Plays a new game and saved games through PlayerRun and checks both the text output and the JSON
 * files written to a fresh data folder. Some runs reuse a folder from an earlier run to check what
 * was saved. Seeded runs check exact prices, costs and event answers.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A new game, a saved game, the Prepare day and the evening event, played in the Player.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void NewGameWritesTheDefaultSaveAndShowsTheOpeningChoiceThenTheMainMenu()
        {
            var data = PlayerRun.NewDataFolder();
            var output = PlayerRun.Run("show\nclick ABtn\nclick StartBtn\nshow\n", data, 4);

            Assert.Contains("Title text=\"开张\"", output);
            Assert.Contains("MoneyText text=\"10000\"", output);
            Assert.Contains("ScoreText text=\"3.0/5\"", output);
            Assert.Contains("Day/DayCount2 sprite=1", output);
            Assert.Contains("MainMenuPanel(Clone)/Time text=", output);
            // A new game writes these files with 10000 coins, day 1, the starting staff member
            // 10000 and 10 beers.
            var basic = File.ReadAllText(Path.Combine(data, "PlayerBasicData.json"));
            Assert.Contains("\"coin\":10000", basic);
            Assert.Contains("\"day\":1", basic);
            Assert.Contains("\"ID\":10000", File.ReadAllText(Path.Combine(data, "playerStaffData.json")));
            Assert.Contains("\"beerCount\":10", File.ReadAllText(Path.Combine(data, "PlayerInvertoryData.json")));
            Assert.Contains("OutDoor_CoreBuilding", File.ReadAllText(Path.Combine(data, "playerSceneEntityData.json")));
        }

        [Fact]
        public void ASavedGameIsLoadedAfterQuitOrLosingFocus()
        {
            var quit = PlayerRun.NewDataFolder();
            // The first run saves through quit after one purchase. The second buys twice and ends
            // by losing focus instead.
            PlayerRun.Run("click ABtn\nclick BuyBtn#1\nquit\n", quit);
            var focus = PlayerRun.NewDataFolder();
            PlayerRun.Run("click ABtn\nclick BuyBtn#1\nclick BuyBtn#1\ncall UnityEngine.Engine.SetFocus false\n", focus);

            // Stock starts at 10, so 11 and 12 show that each run's purchases were kept on reload.
            Assert.Contains("Count text=\"库存：11\"", PlayerRun.Run("click ABtn\nshow\n", quit));
            Assert.Contains("Count text=\"库存：12\"", PlayerRun.Run("click ABtn\nshow\n", focus));
        }

        [Fact]
        public void RestockTakesCoinsAndAddsStockUntilTheMoneyRunsOut()
        {
            var output = PlayerRun.Run(
                "click ABtn\nclick BuyBtn#1\nshow\ncall InventoryMgr.CoulmeCoin 9900\nclick BuyBtn#3\nshow\n", seed: 4);

            // With seed 4, one restock costs 61: 10000 − 61 = 9939, which matches the "-61" tip,
            // and the stock goes from 10 to 11.
            Assert.Contains("MoneyText text=\"9939\"", output);
            Assert.Contains("Count text=\"库存：11\"", output);
            Assert.Contains("TipsText text=\"-61\"", output);
            // After the console call, too few coins remain for the second restock, which is
            // refused.
            Assert.Contains("TipsText text=\"你没钱了！\"", output);
        }

        [Fact]
        public void AnEveningEventAppliesTheChosenAnswerAndIsKept()
        {
            var output = PlayerRun.Run(
                "click ABtn\nclick GameEventItem(Clone)\nshow\nclick ABtn\nshow\n" +
                "call HotFix_Project.GameFacade.playerDataMgr.PlayerInvertoryData.beerPrice\n" +
                "call HotFix_Project.GameFacade.gameProcessMgr.GetAllHappyEvent\n", seed: 6);

            Assert.Contains("ABtn/Text text=\"提高售价\"", output);
            Assert.Contains("ContentText text=\"啤酒卖得更贵了【【啤酒价格+20】】\"", output);
            // The beer price reads 118 after the answer that adds 20, and the event list then
            // holds the answered event.
            Assert.Contains("= 118", output);
            Assert.Contains("= [HotFix_Project.HappyEvent+ItemDetail]", output);
        }
    }
}
