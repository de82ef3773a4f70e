/*
 * Runs the main window end to end on a temporary clip that has an English subtitle file beside it.
 * Each test opens the clip in a shown FrmMain, moves the position bar or presses buttons, and
 * reads the labels the window updates. The tests cover saved subtitle offsets, the offset buttons,
 * translation through a glossary named by an environment variable, and the help window's
 * missing-file warnings. The clip's folder is deleted in finally, and the translation test also
 * restores the shared TaskInfo.ti.appLang.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MelvoVex.LaMP.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// A video (any bytes: the DirectShow stand-in plays any file) with movie.en.srt beside it.
        /// </summary>
        static string NewClip()
        {
            // Each call makes its own folder, which the caller must delete.
            string dir = Path.Combine(Path.GetTempPath(), "mainwin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "movie.avi"), new byte[16]);
            // Two cues, at 1-3 s and 4-6 s, with lines separated by CRLF.
            File.WriteAllText(Path.Combine(dir, "movie.en.srt"),
                "1\r\n00:00:01,000 --> 00:00:03,000\r\nHello world\r\n\r\n2\r\n00:00:04,000 --> 00:00:06,000\r\nGood morning\r\n");
            return Path.Combine(dir, "movie.avi");
        }

        static void InWindow(string clip, Action<FrmMain> action)
        {
            // The using block disposes the window even when the action's assertion fails.
            using (FrmMain w = new FrmMain())
            {
                w.Show();
                w.OpenFile(clip);
                action(w);
                w.Close();
            }
        }

        /// <summary>
        /// Moves the position bar as the user does and returns the first subtitle line.
        /// </summary>
        static string LineAt(FrmMain w, int ms)
        {
            w.trackPosition.Value = ms;
            // Setting Value raises only ValueChanged. OnScroll is protected, so it is invoked by
            // reflection to raise Scroll as dragging the bar would.
            typeof(TrackBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(w.trackPosition, new object[] { EventArgs.Empty });
            return w.lblSub1.Text;
        }

        [Theory]
        [InlineData(3500, "Hello world")]
        [InlineData(6500, "Good morning")]
        [InlineData(1500, "")]
        public void SubtitleLineFollowsPositionWithSavedOffset(int ms, string line)
        {
            string clip = NewClip();
            try
            {
                // A saved 2000 ms offset moves the cues to 3-5 s and 6-8 s. So 3500 falls in the
                // first, 6500 in the second and 1500 before both.
                new SrtInfoFile { sub_offset_ms = 2000 }.Save(Path.ChangeExtension(clip, ".en.srt") + Globals.extSrtSubOffset);
                InWindow(clip, w =>
                {
                    Assert.Equal(line, LineAt(w, ms));
                    // The label shows the position as m:ss against the 2:00 duration. Building it
                    // as "0:0" plus whole seconds holds only for positions under 10 s.
                    Assert.Equal("0:0" + ms / 1000 + " / 2:00", w.lblPosition.Text);
                });
            }
            finally { Directory.Delete(Path.GetDirectoryName(clip), true); }
        }

        [Fact]
        public void OffsetChangeIsSavedAndReadOnReopen()
        {
            string clip = NewClip();
            try
            {
                InWindow(clip, w =>
                {
                    // With no offset the first cue starts at 1000 ms, so nothing shows at 700 ms.
                    Assert.Equal("", LineAt(w, 700));
                    // The minus button moves the offset by -0.5 s, shifting the cue to 500-2500
                    // ms. The label is refreshed at once, without moving the bar.
                    w.btnSub1Minus.PerformClick();
                    Assert.Equal("Hello world", w.lblSub1.Text);
                });
                InWindow(clip, w =>
                {
                    // Reopening reads the offset back from the side file it was saved to.
                    Assert.Equal("-0.5 s", w.lblOffset1.Text);
                    Assert.Equal("Hello world", LineAt(w, 700));
                });
            }
            finally { Directory.Delete(Path.GetDirectoryName(clip), true); }
        }

        [Fact]
        public void TranslatesFirstLineFromItsTrackLanguage()
        {
            string clip = NewClip();
            string glossary = Path.Combine(Path.GetDirectoryName(clip), "glossary.txt");
            // The de entry comes last: it would win if the track's language were not passed.
            File.WriteAllText(glossary, "en ru hello привет\nen ru world мир\nde ru hello hallo\n");
            // appLang lives in the shared TaskInfo.ti, so it is saved here and restored in
            // finally.
            string appLang = TaskInfo.ti.appLang;
            Environment.SetEnvironmentVariable("TRANSLATOR_GLOSSARY", glossary);
            // appLang is the target language, so ru selects the en ru entries.
            TaskInfo.ti.appLang = "ru";
            try
            {
                InWindow(clip, w =>
                {
                    // At 1500 ms the first cue, Hello world, is showing.
                    LineAt(w, 1500);
                    w.btnTranslate.PerformClick();
                    // Each word is looked up in the glossary. The capital of the source's first
                    // word is carried over, while the direct call below keeps lower case.
                    Assert.Equal("Привет мир", w.lblTranslation.Text);
                });
#pragma warning disable 612
                // Called directly, the surrounding spaces are dropped and a line break is
                // appended.
                Assert.Equal("привет мир" + Environment.NewLine, BingTranslator.TranslateText("en", "ru", " hello world "));
#pragma warning restore 612
            }
            finally
            {
                TaskInfo.ti.appLang = appLang;
                Environment.SetEnvironmentVariable("TRANSLATOR_GLOSSARY", null);
                Directory.Delete(Path.GetDirectoryName(clip), true);
            }
        }

        /// <summary>
        /// The help files sit beside the program; under the test host (Application.StartupPath
        /// is its folder) they are missing, so each tab warns once and keeps its placeholder.
        /// </summary>
        [Fact]
        public void HelpOpensWithBothTabsAndWarnsOfMissingFiles()
        {
            int tabs = 0;
            var msgs = TestUi.WithDialogs(() =>
            {
                using (FrmMain w = new FrmMain()) { w.Show(); w.mnuHelpShow.PerformClick(); w.Close(); }
            }, f =>
            {
                // Only the help window is handled here; the warning texts come back in msgs.
                if (!(f is frmHelp)) return;
                tabs = ((TabControl)f.Controls.Find("tabControl1", true)[0]).TabPages.Count;
                // Setting DialogResult to Cancel closes the help window so the menu click can
                // return.
                f.DialogResult = DialogResult.Cancel;
            });
            Assert.Equal(2, tabs);
            Assert.Equal(2, msgs.Count);
            // The warnings come in tab order, with the player help first.
            Assert.Contains("help_player.rtf", msgs[0]);
            Assert.Contains("help_youtube.rtf", msgs[1]);
        }
    }
}
