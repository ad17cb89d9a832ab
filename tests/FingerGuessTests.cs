/*
 * Plays the rock-paper-scissors game with a drunk customer and checks the score, the too-early and
 * too-late messages, the bill or payment at the end, and that closing the panel stops the game.
 * Two tests send one whole script through PlayerRun.Run. The middle test uses Session, a Player
 * process kept open so it can read the customer's revealed hand and then click a hand that wins,
 * ties or loses. Session counts frames at 30 a second and turns target frames into wait commands.
 * Coin totals are read before and after from call results printed as "= value".
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    /// <summary>
    /// Rock-paper-scissors with a drunk customer, played in the Player. A round lasts 210 frames
    /// from the panel's opening (or the round before): the hands are revealed at frame 90 and may be
    /// played until frame 120, the round is scored at frame 135.
    /// </summary>
    public class FingerGuessTests
    {
        /// <summary>
        /// Command prefixes for calling members of the customer waiting to settle and of the game
        /// process entity; the member name follows the dot.
        /// </summary>
        private const string Waiting = "call HotFix_Project.GameFacade.monsterMgr.FindWaitSettleMonster.";
        private const string Process = "call HotFix_Project.GameFacade.gameProcessMgr.GameProcessEntity.";

        // 第一位等酒的客人一杯就醉，醉了头上出“猜拳”
        private const string DrunkCustomer =
            "click ABtn\nclick StartBtn\nwait 20\n" + Waiting + "_zonkendMaxValue 1\n" + Waiting + "DrinkAlcohol\nwait 3\n";

        [Fact]
        public void TheFingerGuessButtonOpensAGameAndTwoLostRoundsBillTheCoins()
        {
            // Btn1 is clicked 1 s after opening and scored at 1 + 3.6 s = frame 138, past round
            // one's scoring at 135, so it counts as too early and is lost. At 10.0333 s ≈ frame
            // 301, just after round two's reveal at 300, Rock is played in time. Two lost rounds
            // end in a bill, which EventCost, read before and after, must grow by.
            var output = PlayerRun.Run(DrunkCustomer + "show\n" + Process + "EventCost\n" +
                "click FingerGuess\nshow\nwait 1\nclick Btn1\nwait 3.6\nshow\n" +
                "wait 5.4333\nshow\nclick Btn1\nwait 1.5\nshow\nwait 2.5\nshow\nwait 7\nshow\n" + Process + "EventCost\n");

            Assert.Contains("MonsterUI/FingerGuess/Text text=\"猜拳\"", Screen(output, "show", 1));
            Assert.Contains("BG/Score text=\"0:0\"", Screen(output, "show", 2));
            Assert.Contains("TipsText text=\"你出快了！\"", Screen(output, "show", 3));
            Assert.Contains("BG/Score text=\"0:1\"", Screen(output, "show", 3));
            var played = Screen(output, "show", 5);
            Assert.Contains("TipsText text=\"出：Rock\"", played);
            Assert.Contains("GameViewAni/P1 sprite=Happy_UI_Rock", played);
            Assert.Matches("TipsText text=\"(赢咯！|平局！|输了！555)\"", played);
            var bill = Regex.Match(output, "TipsText text=\"输了~你为香蕉猫买单(\\d+)元\"");
            Assert.True(bill.Success, output);
            Assert.DoesNotContain("FingerGuessPanel", Screen(output, "show", 7));
            // costs[0] and costs[1] are taken as the two EventCost results. Any other "= number"
            // line printed earlier would shift them.
            var costs = Regex.Matches(output, "^= (\\d+)", RegexOptions.Multiline);
            Assert.Equal(int.Parse(costs[0].Groups[1].Value) + int.Parse(bill.Groups[1].Value), int.Parse(costs[1].Groups[1].Value));
        }

        [Fact]
        public void AHandInTimeWinsLosesOrTiesAndTwoWinsPayTheCustomersMoney()
        {
            // Frame is reset right after FingerGuess opens, so round timings count from the
            // panel's opening, as the class summary requires.
            using var player = new Session();
            player.Send(DrunkCustomer);
            var before = player.Send(Process + "OtherEarn\n");
            player.Send("click FingerGuess\n");
            player.Frame = 0;

            // Round 0 answers with the winning hand and round 1 with the same hand, a tie. Round 2
            // plays the hand that beats the winner: Rock is answered with Scissors, which loses.
            // Round 3 wins again, for 2:1.
            var win = player.Round(0, p2 => Beats(p2));
            var tie = player.Round(1, p2 => p2);
            var lose = player.Round(2, p2 => Beats(Beats(p2)));
            var last = player.Round(3, p2 => Beats(p2));
            // Three more seconds let the game end after the deciding round. Value reads the final
            // OtherEarn, which must exceed the first by the amount paid.
            var end = player.Send("wait 3\nshow\n" + Process + "OtherEarn\n");

            Assert.Contains("TipsText text=\"赢咯！\"", win);
            Assert.Contains("BG/Score text=\"1:0\"", win);
            Assert.Contains("TipsText text=\"平局！\"", tie);
            Assert.Contains("BG/Score text=\"1:0\"", tie);
            Assert.Contains("TipsText text=\"输了！555\"", lose);
            Assert.Contains("BG/Score text=\"1:1\"", lose);
            Assert.Contains("BG/Score text=\"2:1\"", last);
            var pay = Regex.Match(end, "TipsText text=\"赢了！客人买单(\\d+)元\"");
            Assert.True(pay.Success, player.All.ToString());
            Assert.DoesNotContain("FingerGuessPanel", end);
            Assert.Equal(Value(before) + int.Parse(pay.Groups[1].Value), Value(end));
        }

        [Fact]
        public void NoHandOrOneAfterTheRevealIsLateAndClosingStopsTheGame()
        {
            // Two customers are made drunk, so FingerGuess#1 and later FingerGuess each open a
            // game. Round one gets no hand by frame 140. In round two, Btn3 comes at 11.1334 s ≈
            // frame 334, after the play window closes at 330, and is scored by frame 346. The
            // second game is then closed; EventCost must not change across it.
            var output = PlayerRun.Run(DrunkCustomer + Waiting + "_zonkendMaxValue 1\n" + Waiting + "DrinkAlcohol\nwait 3\n" +
                "click FingerGuess#1\nwait 4.6667\nshow\nwait 6.4667\nclick Btn3\nwait 0.4\nshow\nwait 3\n" +
                Process + "EventCost\nclick FingerGuess\nshow\nclick PanelBtn\nshow\nclick CloseBtn\nwait 10\nshow\n" + Process + "EventCost\n");

            Assert.Contains("TipsText text=\"你出慢了！\"", Screen(output, "show", 1));
            Assert.Contains("BG/Score text=\"0:1\"", Screen(output, "show", 1));
            Assert.Contains("TipsText text=\"你出慢了！\"", Screen(output, "show", 2));
            Assert.Contains("BG/Score text=\"0:2\"", Screen(output, "show", 2));
            Assert.Contains("BG/Score text=\"0:0\"", Screen(output, "show", 3));
            Assert.Contains("TipsText text=\"陪我玩别想跑！\"", Screen(output, "show", 4));
            var closed = Screen(output, "show", 5);
            Assert.DoesNotContain("FingerGuessPanel", closed);
            Assert.DoesNotContain("你出", closed);
            Assert.DoesNotContain("买单", closed);
            var costs = Regex.Matches(output, "^= (\\d+)", RegexOptions.Multiline);
            Assert.Equal(costs[0].Groups[1].Value, costs[1].Groups[1].Value);
        }

        /// <summary>
        /// 赢过这只手的那只手（石头 Btn1，剪刀 Btn2，布 Btn3）
        /// </summary>
        private static string Beats(string hand)
        {
            // Rock gives Paper and Paper gives Scissors. Anything else, including Scissors or an
            // empty match, gives Rock.
            return hand == "Rock" ? "Paper" : hand == "Paper" ? "Scissors" : "Rock";
        }

        private static int Value(string output)
        {
            // Takes the last "= number" line of a Send's output, so the call placed at the end of
            // the commands decides the value.
            return int.Parse(Regex.Matches(output, "^= (-?\\d+)", RegexOptions.Multiline).Last().Groups[1].Value);
        }

        /// <summary>
        /// The Player in a process of its own that answers command by command, so that a hand can be
        /// chosen after the customer's is shown.
        /// </summary>
        private sealed class Session : IDisposable
        {
            private readonly Process _process;
            /// <summary>
            /// Everything read from the Player so far; used as the assertion message when a match
            /// fails.
            /// </summary>
            public readonly StringBuilder All = new StringBuilder();
            /// <summary>
            /// Frames already waited since the last reset. WaitTo waits only the difference up to
            /// its target.
            /// </summary>
            public int Frame;

            public Session()
            {
                // Seed 1 and a fresh data folder. Standard error is read asynchronously and
                // dropped so that its buffer cannot fill and stall the Player.
                _process = Start(PlayerRun.NewDataFolder(), 1);
                _process.BeginErrorReadLine();
            }

            public string Send(string commands)
            {
                // Appends "wait 0" as a marker. Reading stops at its echo "> wait 0", so each Send
                // returns only the output of its own commands. If the Player exits first, ReadLine
                // returns null and the partial output is returned.
                _process.StandardInput.Write(commands + "wait 0\n");
                _process.StandardInput.Flush();
                var sb = new StringBuilder();
                string line;
                while ((line = _process.StandardOutput.ReadLine()) != null && line != "> wait 0")
                {
                    sb.AppendLine(line);
                }

                All.Append(sb);
                return sb.ToString();
            }

            /// <summary>
            /// Plays round n: waits for the reveal, answers the customer's hand, and returns the screen
            /// after the round is scored.
            /// </summary>
            public string Round(int n, Func<string, string> answer)
            {
                // Frame 210·n + 93 is three frames after round n's reveal; for n = 1 that is frame
                // 303. The customer's hand is then read from the P2 sprite.
                var shown = Send(WaitTo(210 * n + 93) + "show\n");
                var hand = answer(Regex.Match(shown, "GameViewAni/P2 sprite=Happy_UI_(\\w+)").Groups[1].Value);
                Send($"click Btn{(hand == "Rock" ? 1 : hand == "Scissors" ? 2 : 3)}\n");
                // Counts two frames for the click, which shortens the next wait by as much. Round
                // 0 waits 93 frames, then 140 − 95 = 45.
                Frame += 2;
                // Frame 210·n + 140 is five frames after the round is scored at 135.
                return Send(WaitTo(210 * n + 140) + "show\n");
            }

            private string WaitTo(int frame)
            {
                // Turns the frame gap into seconds at 30 frames a second and prints it round-trip
                // in the invariant culture, so no comma decimal appears; a gap from 0 to 93 gives
                // "wait 3.1".
                var wait = (frame - Frame) / 30.0;
                Frame = frame;
                return "wait " + wait.ToString("R", CultureInfo.InvariantCulture) + "\n";
            }

            public void Dispose()
            {
                // Closing input ends the command stream. The Player gets a minute to exit before
                // it is killed.
                _process.StandardInput.Close();
                if (!_process.WaitForExit(60000))
                {
                    _process.Kill();
                }

                _process.Dispose();
            }
        }
    }
}
