/*
 * Checks game calls end to end in two ways: most tests hand PlayerRun.Run a newline-separated
 * script of console commands (click, call, wait, show, scene, quit) and read back its text output,
 * while the rest build GameObjects in-process and call game classes directly without running
 * frames. A call that returns something prints it on a line starting with "= ", and calls with no
 * result print no such line. The Lines helper collects the result lines in order, so one array
 * assertion can check a whole script. Show and scene dumps are split on their echoed command so
 * each dump can be checked on its own. Runs that share a folder from PlayerRun.NewDataFolder see
 * what earlier runs saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using HotFix_Project;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Calls that nothing in the game makes, made through the Player's
    /// console (or, where they take objects the console cannot give, in-process without frames).
    /// </summary>
    public class CallTests
    {
        /// <summary>
        /// Console prefix for calls on the scene entity manager; the method name and its
        /// space-separated arguments follow it.
        /// </summary>
        private const string Scene = "call HotFix_Project.GameFacade.sceneEntityMgr.";
        /// <summary>
        /// On its own this reads the player's coins; followed by a value, as in Coin + " 2000", it
        /// sets them and prints no result line.
        /// </summary>
        private const string Coin = "call HotFix_Project.GameFacade.playerDataMgr.PlayerBasicData.coin";

        [Fact]
        public void UnlockingASceneObjectPaysSwapsItForTheNextLevelAndRecordsThePurchase()
        {
            // The same folder is passed to the last run so that run reloads what this one saved.
            var data = PlayerRun.NewDataFolder();
            var output = PlayerRun.Run(
                "click ABtn\nclick StartBtn\n" +
                Scene + "GetSceneEntityLevelByType Hall_Table1\n" +
                Scene + "SceneEntityBuyedExists 20201\n" +
                Scene + "UIUnLockSceneEntity Hall_Table1\n" + Coin + "\nwait 0.5\nshow\nwait 1.5\nscene\n" +
                Scene + "GetSceneEntityLevelByType Hall_Table1\n" +
                Scene + "SceneEntityBuyedExists 20201\n" +
                Scene + "GetSceneEntityPointPos Hall_Table1 CusPosList/Seat0\n" +
                Scene + "GetSceneEntityPointPos Hall_Table1 Nowhere\n" +
                Coin + " 2000\n" + Scene + "UIUnLockSceneEntity Hall_Table2\n" + Coin + "\n" +
                Scene + "UIJumpToSceneEntity true Hall Hall_Table2 0\nshow\nquit\n", data, 4);

            // In order: Hall_Table1 at level 0 and item 20201 not bought before unlocking, 7000
            // coins after paying, then level 1, 20201 bought, the Seat0 point's position, (0, 0)
            // for a point the object lacks, and coins still at 2000 after asking to unlock
            // Hall_Table2, whose sprite stays at level 0 below.
            Assert.Equal(new[] { "= 0", "= False", "= 7000", "= 1", "= True", "= (-5.40, -2.00)", "= (0.00, 0.00)", "= 2000" },
                Lines(output, "= "));
            // The show after waiting 0.5 finds the floating panel with the +0.5 gain.
            Assert.Contains("Piaofen(Clone)/dianpu/Text text=\"+0.5\"", output);
            Assert.Contains("Hall_Table1(Clone) (-3.5, -2.5) sprite=Hall_Table1_1", output);
            // Searching only from the scene dump on proves the level-0 sprite is gone from the
            // scene, not just that the level-1 one appeared.
            Assert.DoesNotContain("sprite=Hall_Table1_0", output.Substring(output.IndexOf("> scene")));
            Assert.Contains("sprite=Hall_Table2_0", output);
            // After the jump call, the show finds the decorate panel by its title.
            Assert.Contains("DecoratePanel(Clone)/BG/Title text=\"装修\"", output);
            // The save file records the new ID 20201, level 1 and both bought levels, 0 and 1.
            Assert.Matches("\"SceneEntityType\":\"Hall_Table1\",\"currentID\":20201,\"currentLevel\":1,\"buyedList\":\\[0,1\\]",
                File.ReadAllText(Path.Combine(data, "playerSceneEntityData.json")));
            // A fresh run on the same folder loads the save and draws the upgraded table at once.
            Assert.Contains("sprite=Hall_Table1_1", PlayerRun.Run("scene\n", data));
        }

        [Fact]
        public void TheKeyValueStoreKeepsTextAndNumbersWithTheSave()
        {
            // Prefix for the key-value calls on the player data manager.
            const string kv = "call HotFix_Project.GameFacade.playerDataMgr.";
            var data = PlayerRun.NewDataFolder();
            var first = PlayerRun.Run(
                kv + "HasKey guide\n" + kv + "GetValue guide none\n" + kv + "SetValue guide done\n" +
                kv + "SetIntValue visits 7\n" + kv + "GetIntValue guide 5\nquit\n", data);
            var second = PlayerRun.Run(kv + "HasKey guide\n" + kv + "GetValue guide\n" + kv + "GetIntValue visits\n", data);

            // Before anything is stored, HasKey is False and both getters return the defaults they
            // are given; GetIntValue on guide, which by then holds the text done, still returns
            // its default 5.
            Assert.Equal(new[] { "= False", "= none", "= 5" }, Lines(first, "= "));
            // The second run, on the same folder, sees the text and the number the first run
            // stored; here the getters are given no default.
            Assert.Equal(new[] { "= True", "= done", "= 7" }, Lines(second, "= "));
        }

        [Fact]
        public void ARedDotShowsAboveZeroAndItsChildNodeLivesUnderTheParentPath()
        {
            // This runs in-process, so the manager is created here only if an earlier test in the
            // same process has not already set one.
            GameFacade.redDotMgr ??= new RedDotMgr(GameFacade.Instance);
            var bag = DotObject("CallTestsBag");
            var item = DotObject("Item");
            // bagDot has no parent and itemDot is its child, so the item's path joins both object
            // names.
            var bagDot = new ReddotUI(bag.transform);
            var itemDot = new ReddotUI(item.transform, bagDot);
            var dot = item.transform.Find("RedDot").gameObject;
            var count = dot.transform.Find("NumText").GetComponent<Text>();

            Assert.Equal("CallTestsBag/Item", itemDot.GetPath());
            Assert.False(dot.activeSelf);
            // Two increments give 2 and show the dot, while the parent's dot is checked to stay
            // hidden.
            itemDot.ChangeValue();
            itemDot.ChangeValue();
            Assert.True(dot.activeSelf);
            Assert.Equal("2", count.text);
            Assert.False(bag.transform.Find("RedDot").gameObject.activeSelf);
            // Three decrements from 2 end at 0 rather than -1, and the next increment gives 1, so
            // the count does not go below zero.
            for (int i = 0; i < 3; i++)
            {
                itemDot.ChangeValue(false);
            }

            Assert.False(dot.activeSelf);
            Assert.Equal("0", count.text);
            itemDot.ChangeValue();
            Assert.Equal("1", count.text);
        }

        [Fact]
        public void ToolsDoTheirWorkInTheRunningGame()
        {
            const string ui = "call HotFix_Project.GameFacade.uiMgr.";
            // Object path of the cashier entity, passed where a call needs a transform or a
            // target.
            const string cashier = "HotFix_Project.GameFacade.sceneEntityMgr.CashierEntity";
            var output = PlayerRun.Run(
                "click ABtn\nclick StartBtn\n" +
                "call HotFix_Project.ConfigUtil.ParseIntArray 4,5\n" +
                "call HotFix_Project.DateTimeUnils.DateTimeIsItToday 2001-01-01\n" +
                "call HotFix_Project.I18NUtils.GetText seName_20200 Unknown\n" +
                "call HotFix_Project.I18NUtils.GetText noSuchKey Unknown\n" +
                "call HotFix_Project.SpriteTools.GetSprite Image/Explain/中文_1.png\n" +
                "call HotFix_Project.SpriteTools.GetPivotSprite Image/None.png 0.5,0.5\n" +
                "call HotFix_Project.GameFacade.cameraMgr.Game2UISpace 1,2,0\n" +
                "call HotFix_Project.GameFacade.cameraMgr.UI2GameSpace 1000,0,-10\n" +
                ui + "Tips 你好\n" + ui + "PiaoFenTips 好评度/+1 0.5\nshow\nwait 0.5\nshow\n" +
                ui + "PiaoFenTips 100 0 true\nshow\n" +
                "call HotFix_Project.EffCreater.SpineCreateEff NewEff true 1\n" +
                "call HotFix_Project.EffCreater.SpineCreateEff NewEff false 0 " + cashier + ".thisGO.transform\nscene\n" +
                "call HotFix_Project.GameFacade.cameraMgr.CameraFollowTarget " + cashier + "\nwait 2\n" +
                "call UnityEngine.Camera.main.transform.position\n" +
                "call HotFix_Project.GameFacade.cameraMgr.CameraFollowTarget null\n" +
                "call HotFix_Project.DOTweenMoudleBezier.DOFly " + cashier + ".thisGO.transform 1 0,5,0 2\nwait 1.1\n" +
                "call " + cashier + ".thisGO.transform.position\n" +
                Coin + " 100\ncall InventoryMgr.GoldFinger null\n" + Coin + "\n" +
                "call AppConst.DebugMode true\ncall InventoryMgr.GoldFinger null\n" + Coin + "\nwait 10\nscene\n");

            // Results in call order: the parsed array, a past date that is not today, a known
            // key's text and Unknown for a missing key, a found sprite and null for a missing
            // image, the two space conversions, the two created effects, the camera position after
            // following the cashier for 2 seconds, the Tweener from DOFly and the position it
            // reaches, then coins 100 and, once DebugMode is on, 100099.
            Assert.Equal(new[]
            {
                "= [4, 5]", "= False", "= 桌子1", "= Unknown", "= 中文_1 (UnityEngine.Sprite)", "= null",
                "= (1001.00, 32.00, 0.00)", "= (0.00, -30.00, -10.00)", "= NewEff(Clone) (UnityEngine.GameObject)",
                "= NewEff(Clone) (UnityEngine.GameObject)", "= (-2.00, -25.00, -10.00)", "= DG.Tweening.Tweener",
                "= (0.00, 5.00, 0.00)", "= 100", "= 100099",
            }, Lines(output, "= "));
            // Piece n holds the output after the n-th show, so shows[1] follows the first
            // PiaoFenTips call, whose 0.5 delay has not yet passed.
            var shows = output.Split("> show");
            Assert.Contains("Tips(Clone)/TipsText text=\"你好\"", shows[1]);
            Assert.DoesNotContain("Piaofen", shows[1]);
            // After waiting 0.5, the delayed tip shows only the part after the slash.
            Assert.Contains("Piaofen(Clone)/dianpu/Text text=\"+1\"", shows[2]);
            // With true as the third argument, the value goes to the coin text.
            Assert.Contains("Piaofen(Clone)/coin text=\"100\"", shows[3]);
            var scenes = output.Split("> scene");
            // The effect given the cashier's transform is parented under it; the other stands at
            // the root at (0, 0).
            Assert.Contains("Hall_Cashier(Clone)/NewEff(Clone)", scenes[1]);
            Assert.Matches("\nNewEff\\(Clone\\) \\(0, 0\\)", scenes[1]);
            // Ten seconds later the dump has no root-level effect, while the monsters' status
            // labels have appeared.
            Assert.DoesNotMatch("\nNewEff\\(Clone\\)", scenes[2]);
            Assert.Matches("Monster_00\\d/TestText\\(Clone\\) \\(.*\\) text=\"状态：", scenes[2]);
        }

        [Fact]
        public void ToolsThatTakeObjectsWorkOnThem()
        {
            // Graying gives the grey shader to the panel's Image and to its child's Text;
            // SetUIGrey with false takes the material away again, leaving null.
            var panel = new GameObject("GreyPanel", typeof(Image));
            var label = new GameObject("Label", typeof(Text));
            label.transform.SetParent(panel.transform);
            UIGreyUtils.SetUIGreyForChild(panel);
            Assert.Equal("UI/ImageGreyShader", panel.GetComponent<Image>().material.shader.name);
            Assert.Equal("UI/ImageGreyShader", label.GetComponent<Text>().material.shader.name);
            UIGreyUtils.SetUIGrey(label, false);
            Assert.Null(label.GetComponent<Text>().material);

            var particle = new GameObject("Eff").AddComponent<ParticleSystem>();
            var velocity = particle.velocityOverLifetime;
            // Each axis is a flat curve at 1 with multiplier 2.
            velocity.x = Curve(2);
            velocity.y = Curve(2);
            velocity.z = Curve(2);
            var to = new GameObject("To").transform;
            to.position = new Vector3(4, 2, 0);
            var param = new ParticleVelocityParam(particle);
            // From the origin to (4, 2, 0) over 2 is (2, 1, 0) per unit of time, but the curves do
            // not change until Apply.
            param.SetFormToCurve(new GameObject("From").transform, to, 2);
            Assert.Equal(1f, particle.velocityOverLifetime.x.curve.Evaluate(0.5f));
            param.Apply();
            // The asserted values fit each curve rising by its offset over its multiplier: x 1 +
            // 2/2 = 2, y 1 + 1/2 = 1.5, z stays 1.
            Assert.Equal(2f, particle.velocityOverLifetime.x.curve.Evaluate(0.5f));
            Assert.Equal(1.5f, particle.velocityOverLifetime.y.curve.Evaluate(0.5f));
            Assert.Equal(1f, particle.velocityOverLifetime.z.curve.Evaluate(0.5f));
            // constants take the offset as it is
            var steady = new GameObject("SteadyEff").AddComponent<ParticleSystem>();
            var steadyVelocity = steady.velocityOverLifetime;
            steadyVelocity.x = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constant = 1 };
            steadyVelocity.y = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.TwoConstants, constantMax = 1 };
            var steadyParam = new ParticleVelocityParam(steady);
            steadyParam.SetFormToCurve(new GameObject("From").transform, to, 2);
            steadyParam.Apply();
            // Constant 1 + 2 = 3, and TwoConstants (0, 1) + 1 = (1, 2).
            Assert.Equal(3f, steady.velocityOverLifetime.x.constant);
            Assert.Equal((1f, 2f), (steady.velocityOverLifetime.y.constantMin, steady.velocityOverLifetime.y.constantMax));
            var world = new GameObject("WorldEff").AddComponent<ParticleSystem>();
            var worldVelocity = world.velocityOverLifetime;
            worldVelocity.space = ParticleSystemSimulationSpace.World;
            // A system that simulates in world space is refused at construction.
            Assert.Throws<Exception>(() => new ParticleVelocityParam(world));

            // Six lists are taken, one gets an item, and all six go back in order.
            var kept = Enumerable.Range(0, 6).Select(_ => ListPool<CallTests>.Get()).ToList();
            kept[0].Add(this);
            kept.ForEach(ListPool<CallTests>.Back);
            var again = Enumerable.Range(0, 6).Select(_ => ListPool<CallTests>.Get()).ToList();
            // The test expects the first five lists back in reverse order (last in, first out),
            // the one that held an item now empty, and the sixth not kept, so the pool holds at
            // most five.
            Assert.True(kept.Take(5).Reverse().SequenceEqual(again.Take(5), ReferenceEqualityComparer.Instance));
            Assert.Empty(again[4]);
            Assert.DoesNotContain(kept, l => ReferenceEquals(l, again[5]));
        }

        [Fact]
        public void TheRuntimeDemosRunWithTheirMainProjectPartners()
        {
            // the customers' own debug logs are left out
            var output = Regex.Replace(PlayerRun.Run(
                "call GameLogger.s_debugLogEnable true\n" +
                "call HotFix_Project.TestMonoBehaviour.RunTest2 HotFix_Project.GameFacade.uiMgr.CanvasTransform.gameObject\n" +
                "call HotFix_Project.TestCoroutine.RunTest\nwait 2.9\ncall UnityEngine.Time.time\nwait 0.2\n" +
                "call HotFix_Project.TestCLRBinding.RunTest\ncall HotFix_Project.TestCLRRedirection.RunTest\n" +
                "call HotFix_Project.TestInheritance.NewObject.TestAbstract 7\n" +
                "call HotFix_Project.TestInheritance.NewObject.TestVirtual hi\n"), "^(monster register:|_monsterList Count:).*\n", "", RegexOptions.Multiline);
            // Runs in-process without frames to check the component that RunTest adds to a fresh
            // object.
            var go = new GameObject("Demo");
            TestMonoBehaviour.RunTest(go);

            Assert.Contains("!!!TestMonoBehaviour.RunTest2 mb= Canvas (HotFix_Project.SomeMonoBehaviour2)\n!!! SomeMonoBehaviour2.Test2", output);
            // The start time is read from the coroutine's first log line.
            var start = float.Parse(Regex.Match(output, "开始协程,t=([\\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
            // The end line must come after the Time.time call and the 0.2 wait, so the coroutine
            // is still waiting after 2.9 seconds and done within the next 0.2.
            var end = Regex.Match(output, "> call UnityEngine.Time.time\n= [\\d.]+\n> wait 0.2\n等待了3秒,t=([\\d.]+)");
            Assert.True(end.Success);
            // With frames of 1/30 second, the three-second wait ends at 3.0 or up to about one
            // frame later; 2.99 and 3.04 allow for float rounding and that extra frame.
            Assert.InRange(float.Parse(end.Groups[1].Value, CultureInfo.InvariantCulture) - start, 2.99f, 3.04f);
            Assert.Contains("> call HotFix_Project.TestCLRBinding.RunTest\nok\n> call HotFix_Project.TestCLRRedirection.RunTest\n看看这行的详细Log信息", output);
            Assert.Contains("!! TestInheritance.TestAbstract gg =7", output);
            Assert.Contains("!! TestClassBase.TestVirtual str = hi\n!! TestInheritance.TestVirtual str =hi", output);
            Assert.Contains(go.GetComponents<MonoBehaviour>(), c => c.GetType().FullName == "HotFix_Project.SomeMonoBehaviour");
        }

        private static string[] Lines(string output, string prefix)
        {
            // A trailing \r is trimmed so output with Windows line endings still matches; order is
            // kept for the array assertions.
            return output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(prefix)).ToArray();
        }

        private static GameObject DotObject(string name)
        {
            // Builds name/RedDot/NumText with a Text component, the children the red dot test
            // looks up by name.
            var go = new GameObject(name);
            var dot = new GameObject("RedDot");
            dot.transform.SetParent(go.transform);
            new GameObject("NumText", typeof(Text)).transform.SetParent(dot.transform);
            return go;
        }

        private static ParticleSystem.MinMaxCurve Curve(float multiplier)
        {
            // A flat curve at 1 scaled by the multiplier, as the velocity test's axes expect.
            return new ParticleSystem.MinMaxCurve
            {
                mode = ParticleSystemCurveMode.Curve,
                curveMultiplier = multiplier,
                curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)),
            };
        }
    }
}
