/*
 * The dialog tests act on a form's controls from the callback that TestUi.WithDialogs runs while
 * ShowDialog is open. They then check the dialog result and what the form wrote back to its fields
 * or to the objects it was given. The preview test shows its form modelessly instead, so it needs
 * no helper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MelvoVex.LaMP.Tests
{
    public class FormsTests
    {
        [Fact]
        public void UpdateYtvSetsSelectedFromTicksAndShowsErrors()
        {
            // Program.lampUpdater is static, so a fresh updater makes the form list only the three
            // entries added below.
            Program.lampUpdater = new LampUpdater();
            Program.lampUpdater.ytvResponse.AddRange(new[] {
                new ResponseYtvUpdater("id1", "en"), new ResponseYtvUpdater("id2", "zz"), new ResponseYtvUpdater { err = "server down" } });
            var f = new frmUpdateYtv();
            string[] texts = null;
            DialogResult r = DialogResult.None;
            TestUi.WithDialogs(() => r = f.ShowDialog(), d =>
            {
                texts = f.clbClips.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                f.clbClips.SetItemChecked(0, false);
                f.clbClips.SetItemChecked(2, true); // an error entry cannot be ticked
                f.chkClosePeriod.Checked = false;
                f.btnOK.PerformClick();
            });
            // A known language code is shown by its name, an unknown one such as zz as it stands,
            // and an error entry by its message.
            Assert.Equal(new[] { "id1: English", "id2: zz", "Error: server down" }, texts);
            Assert.Equal(DialogResult.OK, r);
            // Item 0 was unticked, item 1 was left as the form set it and stays ticked, and the
            // error entry ignored its tick, so only id2 is selected and selectedCount is 1.
            Assert.Equal(new[] { false, true, false }, Program.lampUpdater.ytvResponse.Select(x => x.selected));
            Assert.Equal(1, f.selectedCount);
            // closePeriod copies the box that was unticked before OK.
            Assert.False(f.closePeriod);
        }

        [Theory, InlineData(false), InlineData(true)]
        public void RecordEditAppliesChangesOnlyOnOk(bool ok)
        {
            // The first subtitle leaves included at its default, which the Cancel case shows to be
            // true; the second starts excluded.
            var v = new YTVideo { id_video = "abcdefghijk", title = "T", category = "Music", video_lang = "en" };
            v.descOfSubtitles.Add(new YTVideo.DescOfSubtitle { lang_code = "en" });
            v.descOfSubtitles.Add(new YTVideo.DescOfSubtitle { lang_code = "ru", name = "Director", included = false });
            var f = new frmYouTubeRecord(YTRecordAction.Edit, new List<string> { "Music" }, v);
            string[] subs = null;
            DialogResult r = DialogResult.None;
            TestUi.WithDialogs(() => r = f.ShowDialog(), d =>
            {
                subs = f.clbSubtitles.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                f.txtTitle.Text = "New";
                f.cboCategory.Text = "Films";
                frmYouTubeRecord.SelectLanguage(f.cboLang, "fr");
                f.clbSubtitles.SetItemChecked(0, false);
                f.clbSubtitles.SetItemChecked(1, true);
                (ok ? f.btnOK : f.btnCancel).PerformClick();
            });
            // A subtitle with a name is listed as its language with the name in brackets.
            Assert.Equal(new[] { "English", "Russian (Director)" }, subs);
            Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, r);
            // The form edits the video it was given in place, so ytv is the same object on both
            // paths; only OK copies the controls into it.
            Assert.Same(v, f.ytv);
            // On Cancel every field keeps its starting value, even though the controls were
            // changed.
            Assert.Equal(ok ? "New|Films|fr|False|True" : "T|Music|en|True|False",
                string.Join("|", v.title, v.category, v.video_lang, v.descOfSubtitles[0].included, v.descOfSubtitles[1].included));
        }

        [Fact]
        public void RecordAddWithoutClipWarnsAndStaysOpen()
        {
            // Add mode starts with no video, so OK has no clip to accept.
            var f = new frmYouTubeRecord(YTRecordAction.Add, new List<string>(), null);
            bool stayedOpen = false;
            DialogResult r = DialogResult.None;
            var msgs = TestUi.WithDialogs(() => r = f.ShowDialog(), d =>
            {
                if (d != f) return;
                // The timer fires after the warning has been answered. It records whether the form
                // is still visible, then cancels it so ShowDialog returns.
                var t = new Timer { Interval = 300 };
                t.Tick += (s, e) => { t.Stop(); stayedOpen = f.Visible; f.btnCancel.PerformClick(); };
                // Clicked outside the answering timer's tick, so that the warning gets answered.
                f.BeginInvoke((MethodInvoker)(() => { f.btnOK.PerformClick(); t.Start(); }));
            });
            Assert.Equal(new[] { "Enter the YouTube id of a clip and press Get first." }, msgs);
            Assert.True(stayedOpen);
            Assert.Equal(DialogResult.Cancel, r);
            // The dialog was cancelled without a clip, so ytv stays null.
            Assert.Null(f.ytv);
        }

        [Fact]
        public void InputBoxReturnsTypedValueOnOk()
        {
            var f = new frmInputBox("Name:", "Publish", "old");
            DialogResult r = DialogResult.None;
            TestUi.WithDialogs(() => r = f.ShowDialog(), d => { f.txtValue.Text = " Ann "; f.btnOK.PerformClick(); });
            Assert.Equal(DialogResult.OK, r);
            // The typed value is trimmed of its spaces and replaces the initial old.
            Assert.Equal("Ann", f.value);
        }

        [Theory, InlineData("", ""), InlineData("abcdefghijk", "No Internet connection.")]
        public void PreviewShowsNoConnectMessageOnlyWhenGiven(string id, string msg)
        {
            // An empty message leaves the label hidden and blank; a given one is shown with that
            // text.
            using (var f = new frmYouTubePreview(id, msg))
            {
                f.Show();
                Assert.Equal(msg.Length > 0, f.lblNoConnect.Visible);
                Assert.Equal(msg, f.lblNoConnect.Text);
                f.Close();
            }
        }
    }
}
