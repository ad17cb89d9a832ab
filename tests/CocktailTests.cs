/*
 * Plays scripted sessions of the cocktail lab through PlayerRun.Run and checks the text the game
 * prints for each `show`, `scene` and `call` step. Each test builds one script string and runs it.
 * The first test runs twice with the same seed: the first run finds which customer to serve and
 * the second serves them. Shows cuts the output into one chunk per `show`, and the assertions
 * index those chunks in script order. The tests cover serving a mixed drink end to end, taste
 * tokens and stock, dragging ingredients between box cells and the shaker, hiding the cookware,
 * and a full box.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Mixing a cocktail for a customer, and the lab's token, drag and shaker rules, played in the Player.
    /// </summary>
    public class CocktailTests
    {
        /// <summary>
        /// Pushes the lab panel with a direct call, so the script starts in the lab without the
        /// opening, order and Mix steps the first test goes through.
        /// </summary>
        private const string OpenLab = "call HotFix_Project.GameFacade.uiMgr.PushPanel Development\n";

        /// <summary>Three taste tokens, each turned into an ingredient in the next free cell.</summary>
        private const string ThreeIngredients = "click TasteItem(Clone)#1\nwait 1\nclick TasteItem(Clone)#2\nwait 1\nclick TasteItem(Clone)#5\nwait 1\n";

        /// <summary>
        /// What each `show` printed, in order.
        /// </summary>
        private static string[] Shows(string output)
        {
            // Splitting on the echoed "> show" line leaves the text before the first show as
            // element 0, hence Skip(1); each remaining part is cut at the next echoed command so
            // it holds only that show's printout. For example "> show\nA\n> click X\n> show\nB\n"
            // gives ["A", "B\n"].
            return output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
        }

        private static int Number(string text, string pattern)
        {
            // Reads the first capture group of the first match as an integer; with no match the
            // group is empty and int.Parse throws, which fails the test.
            return int.Parse(Regex.Match(text, pattern).Groups[1].Value);
        }

        [Fact]
        public void ACocktailMixedInTheLabIsServedWithStarsAFaceTheScoreAndItsPrice()
        {
            const string open = "click ABtn\nclick StartBtn\nclick SceneSelectBtn\nwait 20\nshow\n";
            // The first run only locates a customer who wants a cocktail; points lists each order
            // icon's sprite in printed order.
            var points = Regex.Matches(PlayerRun.Run(open, seed: 7), @"/Point/Icon sprite=(\S+)")
                .Select(m => m.Groups[1].Value).ToList();
            // Adding one turns the list position into the 1-based index that `click Point#n`
            // takes: sprites [Beer, CockTail] give 2, and no cocktail order gives 0.
            var nth = points.IndexOf("UI_AlcoholType_CockTail") + 1;
            Assert.True(nth > 0, "no cocktail order after 20 s: " + string.Join(", ", points));

            // Replays the same opening with the same seed so the same customer sits at index nth,
            // then picks that order, opens the lab, makes three tokens from slot 1, drags the
            // three ingredients into the shaker, makes the drink and continues.
            var output = PlayerRun.Run(open + $"click Point#{nth}\nshow\nclick MixButton\nshow\n" +
                                       "click TasteItem(Clone)#1\nwait 1\nclick TasteItem(Clone)#1\nwait 1\nclick TasteItem(Clone)#1\nwait 1\n" +
                                       "drag GridPanels/0/RawItem(Clone) Shaker\ndrag GridPanels/1/RawItem(Clone) Shaker\n" +
                                       "drag GridPanels/2/RawItem(Clone) Shaker\nclick MakeBtn\nshow\n" +
                                       "click ContinueBtn\nshow\nscene\nwait 3\nshow\nwait 3\nshow\n", seed: 7);
            // shows[0] is the opening screen, [1] after picking the order, [2] in the lab, [3] the
            // result, [4] after Continue, and [5] and [6] three and six seconds later.
            var shows = Shows(output);

            Assert.Contains("MonsterUI/Select/MixButton/Text text=\"调酒\"", shows[1]);
            Assert.Contains("DevelopmentPanel(Clone)/RawCount text=\"10\"", shows[2]);
            // Stock falls from 10 to 7, one for each of the three tokens.
            Assert.Contains("DevelopmentPanel(Clone)/RawCount text=\"7\"", shows[3]);
            // The drink's name is read from the result panel so its price can be looked up in the
            // game data below.
            var name = Regex.Match(shows[3], "ResultPanel/AlcoholName text=\"(.+)\"").Groups[1].Value;
            Assert.Matches("ResultPanel/AlcoholDes text=\".+\"", shows[3]);
            Assert.DoesNotContain("DevelopmentPanel", shows[4]);
            // The text after the `scene` echo shows the camera back at the hall origin once the
            // lab closes.
            Assert.Contains("Main Camera (0, 0)", output.Split("> scene\n")[1]);
            Assert.Matches("MonsterUI/Face sprite=UI_face_", shows[5]);
            Assert.Matches("MonsterUI/Stars/Star1 sprite=UI_Star_", shows[5]);
            Assert.DoesNotContain("ScoreText text=\"3.0/5\"", shows[6]);

            // Reads the game's own drink table from the asset files; Single fails the test unless
            // exactly one entry has the served name.
            using var data = JsonDocument.Parse(File.ReadAllText(Path.Combine(UnityEngine.AssetFiles.Root, "AssetsPackage/GameData/AlcoholDatas.json")));
            var price = data.RootElement.GetProperty("itemDetails").EnumerateArray()
                .Single(d => d.GetProperty("Name").GetString() == name).GetProperty("Price").GetInt32();
            Assert.Contains($"Coin/CoinNum text=\"{price}\"", shows[6]);
            // The money after serving must equal the money shown right after Continue plus that
            // drink's price.
            Assert.Equal(Number(shows[4], "MoneyText text=\"(\\d+)\"") + price, Number(shows[6], "MoneyText text=\"(\\d+)\""));
        }

        [Fact]
        public void TasteTokensTakeStockMergeIntoQualityAndRefuseWhenBusyOrOutOfStock()
        {
            // The call that sets CockTailRawCount to 0 just before the last click is what produces
            // the out-of-stock case.
            var shows = Shows(PlayerRun.Run(OpenLab +
                                            "click TasteItem(Clone)#1\nclick TasteItem(Clone)#1\nshow\nwait 1\nshow\n" +
                                            "click TasteItem(Clone)#4\nwait 1\nshow\n" +
                                            "call HotFix_Project.GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount 0\n" +
                                            "click TasteItem(Clone)#1\nshow\n"));

            // a click while equal tokens are merging is refused
            Assert.Contains("RawCount text=\"9\"", shows[0]);
            // Two quick clicks on the same token take stock only once, so 10 becomes 9, and the
            // second click shows the busy tip.
            Assert.Contains("TipsText text=\"加载味道序列中\"", shows[0]);
            // The trailing space in the pattern matches only an ingredient's own line, not its
            // child lines such as /Quality or /Level, so the count is one per ingredient.
            Assert.Single(Regex.Matches(shows[0], @"GridPanels/\d+/RawItem\(Clone\) "));
            // two equal neighbours became one token of better quality, whose ingredient keeps it
            Assert.Contains("RawListPanels/3/TasteItem(Clone)/Tips text=\"品质：1\"", shows[1]);
            // Token #4 adds the second ingredient, in cell 1, and takes stock down to 8.
            Assert.Contains("RawCount text=\"8\"", shows[2]);
            Assert.Contains("GridPanels/1/RawItem(Clone)/Quality text=\"品质:1\"", shows[2]);
            // no stock: nothing is taken, no ingredient is added
            Assert.Contains("TipsText text=\"材料不足！\"", shows[3]);
            // The call set stock to 0 and the refused click leaves it there.
            Assert.Contains("RawCount text=\"0\"", shows[3]);
            // Still only the two ingredients made before stock ran out.
            Assert.Equal(2, Regex.Matches(shows[3], @"GridPanels/\d+/RawItem\(Clone\) ").Count);
        }

        [Fact]
        public void IngredientsMergeOrSwapByDragAndTheShakerTakesThreeBeforeMaking()
        {
            // With seed 432 the three tastes come out sweet, sour, sour, and the merge, swap and
            // move steps below depend on that.
            var shows = Shows(PlayerRun.Run(OpenLab +
                                            ThreeIngredients + "show\n" +
                                            "drag GridPanels/2/RawItem(Clone) GridPanels/1/RawItem(Clone)\nshow\n" +
                                            "drag GridPanels/0/RawItem(Clone) GridPanels/1/RawItem(Clone)\nshow\n" +
                                            "drag GridPanels/1/RawItem(Clone) GridPanels/5\nshow\n" +
                                            "drag GridPanels/0/RawItem(Clone) Shaker\ndrag GridPanels/5/RawItem(Clone) Shaker\nclick MakeBtn\nshow\n" +
                                            "click TasteItem(Clone)#1\nwait 1\nclick TasteItem(Clone)#1\nwait 1\n" +
                                            "drag GridPanels/0/RawItem(Clone) Shaker\ndrag GridPanels/1/RawItem(Clone) Shaker\n" +
                                            "drag ShakerGridPanels/0/RawItem(Clone) GridPanels/9\nshow\n" +
                                            "click MakeBtn\nshow\nclick DropBtn\nshow\n", seed: 432));

            Assert.Contains("GridPanels/0/RawItem(Clone) sprite=UI_Sweet_", shows[0]);
            Assert.Contains("GridPanels/1/RawItem(Clone) sprite=UI_Sour_", shows[0]);
            Assert.Contains("GridPanels/2/RawItem(Clone) sprite=UI_Sour_", shows[0]);
            // equal taste, level and quality: one ingredient a level up where it was dropped
            Assert.Contains("GridPanels/1/RawItem(Clone)/Level text=\"Level:1\"", shows[1]);
            Assert.DoesNotContain("GridPanels/2/RawItem", shows[1]);
            // different ones swap
            Assert.Contains("GridPanels/0/RawItem(Clone)/Level text=\"Level:1\"", shows[2]);
            // The sweet one from cell 0 has taken cell 1, so the two changed places.
            Assert.Contains("GridPanels/1/RawItem(Clone) sprite=UI_Sweet_", shows[2]);
            // onto an empty cell it moves
            Assert.Contains("GridPanels/5/RawItem(Clone) sprite=UI_Sweet_", shows[3]);
            Assert.DoesNotContain("GridPanels/1/RawItem", shows[3]);
            // two in the shaker are not enough
            Assert.Contains("TipsText text=\"需要三件原料！\"", shows[4]);
            Assert.DoesNotContain("ResultPanel", shows[4]);
            // the third fills it, a fourth is refused and stays, one in the shaker does not come out
            Assert.Contains("ShakerGridPanels/2/RawItem(Clone) ", shows[5]);
            Assert.Contains("TipsText text=\"最多使用3种原料调酒\"", shows[5]);
            Assert.Contains("Canvas/DevelopmentPanel(Clone)/GridPanels/1/RawItem(Clone) ", shows[5]);
            Assert.Contains("ShakerGridPanels/0/RawItem(Clone) ", shows[5]);
            Assert.DoesNotContain("GridPanels/9/RawItem", shows[5]);
            // make takes the three and shows the drink; drop puts it away
            Assert.Matches("ResultPanel/AlcoholName text=\".+\"", shows[6]);
            Assert.DoesNotContain("ShakerGridPanels/0/RawItem", shows[6]);
            Assert.DoesNotContain("ResultPanel", shows[7]);
            // After the drink is dropped, the lab is back to showing its Make button.
            Assert.Contains("DevelopmentPanel(Clone)/MakeBtn", shows[7]);
        }

        [Fact]
        public void ADropOnAnOccupiedCellOrIntoTheShakerKeepsEveryIngredient()
        {
            // With seed 17, cell 0 holds a sweet ingredient and cell 1 a sour one.
            var shows = Shows(PlayerRun.Run(OpenLab +
                                            ThreeIngredients +
                                            "drag GridPanels/0/RawItem(Clone) GridPanels/1\nshow\n" +
                                            "drag GridPanels/0/RawItem(Clone) ShakerGridPanels/2\nshow\n" +
                                            "drag GridPanels/2/RawItem(Clone) ShakerGridPanels/0/RawItem(Clone)\nshow\n", seed: 17));

            // onto the rim of a taken cell: it goes back where it was
            Assert.Contains("GridPanels/0/RawItem(Clone) sprite=UI_Sweet_", shows[0]);
            // The ingredient is not left under StorageItemsRect after the refused drop.
            Assert.DoesNotContain("StorageItemsRect/RawItem", shows[0]);
            // onto a cell of the shaker: into the shaker, the box untouched
            Assert.Contains("ShakerGridPanels/0/RawItem(Clone) sprite=UI_Sweet_", shows[1]);
            // It was dropped on shaker cell 2 but landed in slot 0. The leading slash keeps
            // "/GridPanels/" from matching the "ShakerGridPanels/" lines.
            Assert.DoesNotContain("/GridPanels/0/RawItem", shows[1]);
            Assert.Contains("/GridPanels/1/RawItem(Clone) sprite=UI_Sour_", shows[1]);
            // onto an ingredient in the shaker: into the shaker, no box ingredient merged or swapped
            Assert.Contains("ShakerGridPanels/1/RawItem(Clone) sprite=UI_Sour_", shows[2]);
            // It took the next shaker slot, 1, and box cell 1 still shows Level 0, so nothing
            // merged.
            Assert.Contains("/GridPanels/1/RawItem(Clone)/Level text=\"Level:0\"", shows[2]);
            Assert.DoesNotContain("/GridPanels/0/RawItem", shows[2]);
            Assert.DoesNotContain("/GridPanels/2/RawItem", shows[2]);
        }

        [Fact]
        public void TheCookwareHidesAndShowsAgain()
        {
            // SetCookerActive is called on whichever panel is on top of the UI stack, which here
            // is the lab.
            const string cookware = "call HotFix_Project.GameFacade.uiMgr.panelStack.Peek.SetCookerActive ";
            const string find = "call UnityEngine.GameObject.Find Fire1\n";
            // Find runs before the cookware is hidden, after it is hidden, and after a second
            // SetCookerActive call that is sent with no argument.
            var output = PlayerRun.Run(OpenLab + find + cookware + "false\n" + find + cookware + "\n" + find);

            // Skip(1) drops the first result line, which comes before the first Find. Matching
            // exactly three lines also requires the SetCookerActive calls to print no result line.
            Assert.Equal(new[] { "= Fire1 (UnityEngine.GameObject)", "= null", "= Fire1 (UnityEngine.GameObject)" },
                output.Split('\n').Where(l => l.StartsWith("= ")).Skip(1));
        }

        [Fact]
        public void AFullBoxTakesNoStockForATasteToken()
        {
            // Each click is followed by a wait so its token becomes an ingredient before the next
            // click.
            var fill = string.Concat(Enumerable.Repeat("click TasteItem(Clone)#1\nwait 1\n", 24));
            // Stock is raised to 30 first so it cannot run out before the box fills; 30 minus 24
            // leaves 6.
            var shows = Shows(PlayerRun.Run(OpenLab +
                                            "call HotFix_Project.GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount 30\n" +
                                            fill + "show\nclick TasteItem(Clone)#1\nwait 1\nshow\n"));

            Assert.Equal(24, Regex.Matches(shows[0], @"GridPanels/\d+/RawItem\(Clone\) ").Count);
            Assert.Contains("RawCount text=\"6\"", shows[0]);
            Assert.Contains("TipsText text=\"格子已经满了！\"", shows[1]);
            Assert.Contains("RawCount text=\"6\"", shows[1]);
            // The rack still holds six tokens, so the refused click took no token and no stock.
            Assert.Equal(6, Regex.Matches(shows[1], @"RawListPanels/\d/TasteItem\(Clone\) ").Count);
        }
    }
}
