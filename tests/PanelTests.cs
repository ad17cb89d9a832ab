/*
 * Drives the Player through the Settings, event log, Decorate and Explain panels and checks the
 * printed screens, the echoed call results and the save files. Each test sends one command script
 * through PlayerRun.Run and reads blocks with Screen. Commands are echoed as "> command" and calls
 * print "= result" or "ok", so several asserts match an exact stretch of the transcript. The
 * settings test runs the Player twice on one data folder: the language saved in the first run
 * shows in the second, which then clears the folder.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    /// <summary>
    /// The Settings panel, the event log, Decorate, Explain and Tips, played in the Player.
    /// </summary>
    public class PanelTests
    {
        /// <summary>
        /// Call texts echoed into the transcript: whether the background music plays, the UI audio
        /// source to query, and a localized string whose text shows the current language.
        /// </summary>
        private const string Bg = "call HotFix_Project.GameFacade.audioMgr.bgAudioSource.isPlaying";
        private const string Ui = "HotFix_Project.GameFacade.audioMgr.UIAudioSource";
        private const string GridFull = "call I18N.GetStr tips_GridFull";

        [Fact]
        public void SettingsSwitchMusicSoundAndLanguageAndClearQuitsWithoutSaveFiles()
        {
            var data = PlayerRun.NewDataFolder();
            // Toggling the music off and on is checked through the background source's isPlaying.
            // The UI source is stopped before InputText is clicked, so a false isPlaying after
            // SoundToggle comes from that click alone. Dropdown 1 switches the GridFull text from
            // Chinese to English.
            var first = PlayerRun.Run(
                "click ABtn\nclick StartBtn\nclick SettingBtn\nshow\n" +
                $"click MusicToggle\n{Bg}\nclick MusicToggle\n{Bg}\n" +
                $"call {Ui}.clip\nclick SoundToggle\ncall {Ui}.Stop\nclick InputText\ncall {Ui}.isPlaying\n" +
                $"{GridFull}\nset Dropdown 1\n{GridFull}\nclick SetCloseBtn\nshow\nclick SettingBtn\nclick SettingHide\nshow\nquit\n",
                data);
            // Read before the second run, which clears the folder.
            var saved = File.ReadAllText(Path.Combine(data, "playerSettingData.json"));
            var second = PlayerRun.Run("click ABtn\nclick StartBtn\nclick SettingBtn\nshow\nclick ClearBtn\nshow\n", data);

            Assert.Contains("BG/VersionText text=\"1.0.0\"", Screen(first, "show", 1));
            Assert.Contains("BG/MusicToggle toggle=on", Screen(first, "show", 1));
            Assert.Contains($"> click MusicToggle\n> {Bg}\n= False\n> click MusicToggle\n> {Bg}\n= True\n", first);
            Assert.Contains($"= Click (UnityEngine.AudioClip)\n> click SoundToggle\n> call {Ui}.Stop\nok\n> click InputText\n> call {Ui}.isPlaying\n= False\n", first);
            Assert.Contains($"> {GridFull}\n= 格子已经满了！\n> set Dropdown 1\n> {GridFull}\n= The grid is full!\n", first);
            Assert.Contains("MainMenuPanel(Clone)/EventBtn", Screen(first, "show", 2));
            Assert.DoesNotContain("SettingPanel", Screen(first, "show", 2));
            Assert.DoesNotContain("SettingPanel", Screen(first, "show", 3));
            Assert.Contains("\"LanguageID\":1", saved);

            Assert.Contains("BG/Dropdown sprite=Btn dropdown=1", Screen(second, "show", 1));
            // Nothing follows the ClearBtn echo, not even error output, which Run appends, and no
            // file is left in the data folder.
            Assert.EndsWith("> click ClearBtn\n", second);
            Assert.Empty(Directory.GetFiles(data));
        }

        [Fact]
        public void TheTimeScaleSliderShowsOnlyInDebugModeAndSetsTheTimeScaleOnClose()
        {
            // The slider appears only after AppConst.DebugMode is set. Setting it to 2 leaves
            // timeScale at 1 until SetCloseBtn is clicked.
            var output = PlayerRun.Run(
                "click ABtn\nclick StartBtn\nclick SettingBtn\nshow\nclick SetCloseBtn\ncall UnityEngine.Time.timeScale\n" +
                "call AppConst.DebugMode true\nclick SettingBtn\nshow\nset TsSlider 2\ncall UnityEngine.Time.timeScale\n" +
                "click SetCloseBtn\ncall UnityEngine.Time.timeScale\n");

            Assert.DoesNotContain("TsSlider", Screen(output, "show", 1));
            Assert.Contains("BG/TsSlider value=1", Screen(output, "show", 2));
            Assert.Contains("> click SetCloseBtn\n> call UnityEngine.Time.timeScale\n= 1\n", output);
            Assert.Contains("> set TsSlider 2\n> call UnityEngine.Time.timeScale\n= 1\n", output);
            Assert.EndsWith("> click SetCloseBtn\n> call UnityEngine.Time.timeScale\n= 2\n", output);
        }

        [Fact]
        public void TheEventLogKeepsEachEveningsOwnAnswer()
        {
            // With seed 107 the same event comes up on both evenings. It is answered with BBtn the
            // first time and ABtn the second, and the log must keep both entries with their own
            // answers.
            var output = PlayerRun.Run(
                "click ABtn\nclick GameEventItem(Clone)\nclick BBtn\nclick TipsPanel(Clone)/BG/CloseBtn\nclick StartBtn\nwait 125\n" +
                "click NextBtn\nclick PanelBtn\nwait 2\nclick PanelBtn\nclick GameEventItem(Clone)#2\nclick ABtn\n" +
                "click TipsPanel(Clone)/BG/CloseBtn\nclick StartBtn\nclick EventBtn\nshow\n", seed: 107);
            var log = Screen(output, "show", 1);

            Assert.Equal(2, Regex.Matches(log, "GameEventItem\\(Clone\\)/Name text=\"供应商涨价\"").Count);
            Assert.Contains("\n 你选择了自己贴钱导致这个月多花了一笔钱\"", log);
            Assert.Contains("\n 你选择了提高售价导致啤酒卖得更贵了\"", log);
        }

        [Fact]
        public void EventLogDecorateExplainAndTipsShowAndClose()
        {
            // Seed 6. Between the checks, the log is opened on a day set to 5, and Decorate is
            // opened and left through StaffPanelBtn; those steps are checked only by the absence
            // of "error:". Explain is then walked through its three pages and closed.
            var output = PlayerRun.Run(
                "click ABtn\nclick GameEventItem(Clone)\nclick BBtn\nshow\nclick TipsPanel(Clone)/BG/CloseBtn\nclick StartBtn\n" +
                "click EventBtn\nclick StaffPanelBtn\nclick EventBtn\nshow\nclick StaffCloseBtn\n" +
                "click SceneSelectBtn\ntap Hall_Table1(Clone)\nshow\nclick StaffCloseBtn\n" +
                "call HotFix_Project.GameFacade.playerDataMgr.PlayerBasicData.day 5\nclick EventBtn\nclick StaffCloseBtn\n" +
                "click DecorateBtn\nclick StaffPanelBtn\n" +
                "call HotFix_Project.GameFacade.uiMgr.PushPanel Explain\nshow\nclick NextBtn\nshow\nclick Next2Btn\nshow\n" +
                "click CloseBtn\nshow\n", seed: 6);

            Assert.Contains("TipsPanel(Clone)/BG/ContentText text=\"这个月多花了一笔钱【【罚款-300元】】\"", Screen(output, "show", 1));
            var log = Screen(output, "show", 2);
            Assert.Single(Regex.Matches(log, "GameEventItem\\(Clone\\)/Name text=\"供应商涨价\""));
            Assert.Contains("GameEventItem(Clone)/Context text=\"事件：啤酒供应商说麦子歉收，要涨价。 \n 你选择了自己贴钱导致这个月多花了一笔钱\"", log);
            Assert.Contains("DecoratePanel(Clone)/BG/Title text=\"装修\"", Screen(output, "show", 3));
            Assert.DoesNotContain("error:", output);
            Assert.Contains("One/Sprite1 sprite=中文_1", Screen(output, "show", 4));
            Assert.Contains("One/NextBtn/Next1 sprite=中文_Next", Screen(output, "show", 4));
            Assert.Contains("Two/Sprite2 sprite=中文_2", Screen(output, "show", 5));
            Assert.DoesNotContain("One/", Screen(output, "show", 5));
            Assert.Contains("Three/Sprite3 sprite=中文_3", Screen(output, "show", 6));
            Assert.Contains("Three/CloseBtn sprite=中文_Sure", Screen(output, "show", 6));
            Assert.DoesNotContain("ExplainPanel", Screen(output, "show", 7));
            Assert.Contains("MainMenuPanel(Clone)/EventBtn", Screen(output, "show", 7));
        }

        [Fact]
        public void ExplainStartsAtPageOneInTheChosenLanguageAndEachPageClosesIt()
        {
            const string explain = "call HotFix_Project.GameFacade.uiMgr.PushPanel Explain\n";
            // The language is switched to English first, so page one shows English sprites. Each
            // page's own button closes Explain, and pushing it again starts at page one. The last
            // push happens over the open Settings panel.
            var output = PlayerRun.Run(
                "click ABtn\nclick StartBtn\nclick SettingBtn\nset Dropdown 1\nclick SetCloseBtn\n" +
                explain + "show\nclick OneBtn\nshow\n" +
                explain + "click NextBtn\nclick TwoBtn\nshow\n" +
                explain + "click NextBtn\nclick Next2Btn\nclick ThreeBtn\n" + explain + "show\n" +
                "click OneBtn\nclick SettingBtn\n" + explain + "click NextBtn\nclick Next2Btn\nclick ThreeBtn\nshow\n");

            Assert.Contains("One/Sprite1 sprite=English_1", Screen(output, "show", 1));
            Assert.DoesNotContain("ExplainPanel", Screen(output, "show", 2));
            Assert.DoesNotContain("ExplainPanel", Screen(output, "show", 3));
            Assert.Contains("One/OneBtn", Screen(output, "show", 4));
            Assert.DoesNotContain("Three/", Screen(output, "show", 4));
            // the last page closes Explain alone, not the panel beneath it
            Assert.DoesNotContain("ExplainPanel", Screen(output, "show", 5));
            Assert.Contains("SettingPanel(Clone)/BG/Title", Screen(output, "show", 5));
            Assert.DoesNotContain("error:", output);
        }
    }
}
