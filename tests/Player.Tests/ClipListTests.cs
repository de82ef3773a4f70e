/*
 * These tests drive the clip list form as a user would. Each test writes three clip records, a, b
 * and c, as .fok files with set file dates into the app-data clip folder, then opens
 * frmYouTubeList and reaches its private controls by field name through reflection. They check
 * rows, groups, combos, filters, adding by id, downloading a list, removal, and picking or
 * cancelling. Dialogs are driven through TestUi.WithDialogs, whose returned list the asserts
 * compare with the expected message texts. Tests that fetch clips run inside a SiteServer scope.
 * Dispose removes every file whose name carries this instance's tag, and the fetch tests delete
 * the file of their fixed id themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MelvoVex.LaMP.Tests
{
    /// <summary>
    /// The clip list (frmYouTubeList) over .fok files written into the app-data clip folder.
    /// Only the rows of the clips written here are looked at, so other files there do not matter.
    /// </summary>
    public class ClipListTests : IDisposable
    {
        /// <summary>
        /// The tag is eight hex digits taken from a GUID in "N" format, so file names and
        /// categories differ between tests and runs. Dispose deletes files by this tag.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Maps the keys a, b and c to the records written. Rows and Row find list rows by
        /// comparing id_video with these.
        /// </summary>
        readonly Dictionary<string, YTVideo> clips = new Dictionary<string, YTVideo>();
        /// <summary>
        /// Holds the form opened last. Open and Dispose dispose it.
        /// </summary>
        frmYouTubeList form;

        // a: category X, video en, subtitles en+ru, made today
        // b: category Y, video de, subtitles de+fr, made 3 days ago, published
        // c: category X, video fr, subtitles es, made 10 days ago
        public ClipListTests()
        {
            // xUnit creates a new instance for each test, so every test starts with these three
            // files freshly written and dated.
            Clip("a", "X", "en", new[] { "en", "ru" }, 0, false);
            Clip("b", "Y", "de", new[] { "de", "fr" }, 3, true);
            Clip("c", "X", "fr", new[] { "es" }, 10, false);
        }

        void Clip(string key, string cat, string lang, string[] subs, int daysAgo, bool published)
        {
            // For example, key "a" with tag "1f2e3d4c" gives "a1f2e3d4czz": 1 + 8 + 2 = 11
            // characters. The category also carries the tag, so a and c share one category that no
            // other test run uses.
            var ytv = new YTVideo
            {
                id_video = key + tag + "zz", // 11 characters, unique per test
                title = "Clip " + key,
                category = "Cat" + cat + tag,
                video_lang = lang,
                dur = "125",
                published = published
            };
            foreach (string s in subs)
                ytv.descOfSubtitles.Add(new YTVideo.DescOfSubtitle { lang_code = s });
            // The assert expects an empty string back from SerializeYTVideoToFile when the file
            // has been written.
            string path = Path.Combine(Globals.appData.YTVideoListFolderPath, ytv.id_video + Globals.extFOK);
            Assert.Equal("", ytv.SerializeYTVideoToFile(path));
            // The list takes File.GetCreationTime. Mono cannot set a creation time and reports the
            // older of the change and modification times, so the modification time is set too.
            DateTime made = DateTime.Now.AddDays(-daysAgo);
            File.SetCreationTime(path, made);
            File.SetLastWriteTime(path, made);
            clips[key] = ytv;
        }

        public void Dispose()
        {
            // IsDisposed is checked because a test may already have closed the form.
            if (form != null && !form.IsDisposed)
                form.Dispose();
            // The "*tag*" pattern catches the a, b and c files and the "old" files of the first
            // test. Clips added by fixed id carry no tag, so their tests delete them in finally.
            foreach (string path in Directory.GetFiles(Globals.appData.YTVideoListFolderPath, "*" + tag + "*"))
                File.Delete(path);
        }

        frmYouTubeList Open()
        {
            // A fresh LampUpdater is assigned before each form is built, so a test that opens the
            // list twice starts both forms the same way.
            Program.lampUpdater = new LampUpdater();
            if (form != null)
                form.Dispose();
            form = new frmYouTubeList(new FrmMain());
            form.Show();
            // Pumps the window messages queued by Show before the test reads the controls.
            Application.DoEvents();
            return form;
        }

        T Get<T>(string field)
        {
            // Reads a public or non-public instance field by name. An unknown name makes GetField
            // return null, and the call then throws NullReferenceException. A field of another
            // type throws InvalidCastException at the cast.
            return (T)typeof(frmYouTubeList).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        ListView List { get { return Get<ListView>("lvVideo"); } }

        /// <summary>The keys (a, b, c) of this test's clips shown in the list, in row order.</summary>
        string Rows()
        {
            var keys = new List<string>();
            // Rows of clips not written by this test are skipped. A key is added once for each row
            // that shows it.
            foreach (ListViewItem item in List.Items)
                foreach (var kv in clips)
                    if (((YTVideo)item.Tag).id_video == kv.Value.id_video)
                        keys.Add(kv.Key);
            // The keys are sorted before joining, so rows shown in the order c, a give "ac".
            keys.Sort();
            return string.Join("", keys);
        }

        ListViewItem Row(string key)
        {
            // First throws when the clip has no row, so calling Row on a clip hidden by a filter
            // fails the test.
            return List.Items.Cast<ListViewItem>().First(i => ((YTVideo)i.Tag).id_video == clips[key].id_video);
        }

        void Select(params string[] keys)
        {
            // Clears all selection first. With no keys the list ends with nothing selected, as the
            // no-selection warning test needs.
            foreach (ListViewItem item in List.Items)
                item.Selected = false;
            foreach (string key in keys)
            {
                Row(key).Selected = true;
                // Each selected row also takes the focus in turn, so the last key given ends
                // focused.
                Row(key).Focused = true;
            }
        }

        static void SelectLang(ComboBox cbo, string code)
        {
            // The combo items are FrmMain.CboLanguage values matched by localeName. A code the
            // combo lacks makes First throw.
            cbo.SelectedItem = cbo.Items.Cast<FrmMain.CboLanguage>().First(l => l.localeName == code);
        }

        [Fact]
        public void OpenListsStoredClipsGroupedByCategoryWithTheirDatesAndLanguages()
        {
            // 100 older files besides: more dates than the list offers, so only the newest are.
            for (int days = 11; days <= 110; days++)
            {
                // The names carry the tag so Dispose removes them. They are empty and not in
                // clips, so Rows ignores them.
                string path = Path.Combine(Globals.appData.YTVideoListFolderPath, "old" + days + tag + Globals.extFOK);
                File.WriteAllText(path, "");
                File.SetLastWriteTime(path, DateTime.Now.AddDays(-days));
            }
            Open();
            Assert.Equal("abc", Rows());
            foreach (string key in new[] { "a", "b", "c" })
            {
                Assert.Equal(clips[key].category, Row(key).Group.Header);
                Assert.Equal(clips[key].title, Row(key).Text);
            }
            // The third column reads the clip's language and then its subtitle languages in upper
            // case: a has video en and subtitles en and ru.
            Assert.Equal("EN, EN, RU", Row("a").SubItems[2].Text);
            // a and c both have category X, so they fall into one group while b has its own.
            Assert.Equal(Row("a").Group, Row("c").Group);
            Assert.Contains(clips["b"].category, Get<ComboBox>("cboCategory").Items.Cast<object>());
            Assert.Contains(Get<ComboBox>("cboLanguageClip").Items.Cast<FrmMain.CboLanguage>(), l => l.localeName == "de");
            Assert.Contains(Get<ComboBox>("cboLanguageSub2").Items.Cast<FrmMain.CboLanguage>(), l => l.localeName == "ru");

            // The combo lists the creation dates newest first; the menu offers the same dates
            // after "show all" and its separator.
            List<DateTime> dates = Get<ComboBox>("cboCalendar").Items.Cast<frmYouTubeList.DateFilter>().Select(d => d.dt).ToList();
            DateTime today = DateTime.Now.Date;
            // a was made today, so today heads the list.
            Assert.Equal(today, dates[0]);
            Assert.True(dates.IndexOf(today.AddDays(-3)) > 0);
            Assert.True(dates.IndexOf(today.AddDays(-10)) > dates.IndexOf(today.AddDays(-3)));
            ToolStripItemCollection menu = Get<ToolStripMenuItem>("menuShowOnDate").DropDownItems;
            // For example, with five dates the menu has seven items: "show all" at 0, the
            // separator at 1, then dates[0] at 2 and dates[1] at 3, which the next line checks
            // using the long date format of the current culture.
            Assert.Equal(dates.Count + 2, menu.Count);
            Assert.Equal(dates[1].ToString("D"), menu[3].Text);
        }

        /// <summary>
        /// Each filter, set the way the user sets it, narrows the rows; the date filter compares
        /// the files' creation dates.
        /// </summary>
        [Theory]
        [InlineData("clip language", "b")]
        [InlineData("subtitle 1", "a")]
        [InlineData("subtitle 2", "c")]
        [InlineData("both subtitles", "ac")]
        [InlineData("category", "ac")]
        [InlineData("date combo", "b")]
        [InlineData("date combo today", "a")]
        [InlineData("date menu", "b")]
        [InlineData("not published", "ac")]
        public void FilterNarrowsTheRows(string filter, string expected)
        {
            Open();
            // This matches b's creation date: the DateFilter values are whole dates, as the
            // comparison with today in the first test shows.
            DateTime threeDaysAgo = DateTime.Now.Date.AddDays(-3);
            switch (filter)
            {
                // The language cases take effect only through btnApplyFilter. The category,
                // checkbox and menu cases act at once.
                case "clip language":
                    SelectLang(Get<ComboBox>("cboLanguageClip"), "de");
                    Get<Button>("btnApplyFilter").PerformClick();
                    break;
                case "subtitle 1":
                    SelectLang(Get<ComboBox>("cboLanguageSub1"), "ru");
                    Get<Button>("btnApplyFilter").PerformClick();
                    break;
                case "subtitle 2":
                    SelectLang(Get<ComboBox>("cboLanguageSub2"), "es");
                    Get<Button>("btnApplyFilter").PerformClick();
                    break;
                case "both subtitles":
                    SelectLang(Get<ComboBox>("cboLanguageSub1"), "ru");
                    // Either subtitle language admits a clip: a has ru and c has es, so both show,
                    // as the expected "ac" says.
                    SelectLang(Get<ComboBox>("cboLanguageSub2"), "es");
                    Get<Button>("btnApplyFilter").PerformClick();
                    break;
                case "category":
                    Get<ComboBox>("cboCategory").SelectedItem = clips["a"].category;
                    break;
                case "date combo":
                // "date combo today" leaves the combo at its first entry, today, so only a, made
                // today, remains once the box is ticked.
                case "date combo today":
                    ComboBox cal = Get<ComboBox>("cboCalendar");
                    if (filter == "date combo")
                        cal.SelectedItem = cal.Items.Cast<frmYouTubeList.DateFilter>().First(d => d.dt == threeDaysAgo);
                    Assert.Equal("abc", Rows()); // the date only counts once the box is ticked
                    Get<CheckBox>("chboxShowDate").Checked = true;
                    break;
                case "date menu":
                    Get<ToolStripMenuItem>("menuShowOnDate").DropDownItems.Cast<ToolStripItem>()
                        .First(i => i.Tag is frmYouTubeList.DateFilter && ((frmYouTubeList.DateFilter)i.Tag).dt == threeDaysAgo).PerformClick();
                    break;
                case "not published":
                    Get<CheckBox>("chboxOnlyNopublished").Checked = true;
                    break;
            }
            // Lets the events raised by the change run before the rows are read.
            Application.DoEvents();
            Assert.Equal(expected, Rows());
        }

        [Fact]
        public void AddByIdDownloadsTheClipAndAsksBeforeOverwritingIt()
        {
            const string id = "kT5vQm2Lw8e"; // in stubs/data/youtube, with en, de and ru subtitles
            string path = Path.Combine(Globals.appData.YTVideoListFolderPath, id + Globals.extFOK);
            // File.Delete does not throw when the file is missing, so a clean start costs nothing.
            File.Delete(path);
            Action<Form> addById = f =>
            {
                // The handler is offered each form the action shows and ignores any that is not
                // the record dialog.
                var rec = f as frmYouTubeRecord;
                if (rec == null) return;
                rec.txtId.Text = id;
                // BeginInvoke queues Get and OK until the dialog's message loop runs, so both
                // clicks act on the open dialog.
                rec.BeginInvoke((MethodInvoker)(() => { rec.btnGet.PerformClick(); rec.btnOK.PerformClick(); }));
            };
            try
            {
                using (new SiteServer())
                {
                    Open();
                    // The first add shows no message box.
                    Assert.Empty(TestUi.WithDialogs(() => Get<ToolStripMenuItem>("btnAdd").PerformClick(), addById));
                    YTVideo stored = YTVideo.DeserializeYTVideoFromFile(path);
                    // The codes are sorted, so the order in the stored file does not matter.
                    Assert.Equal(new[] { "de", "en", "ru" }, stored.descOfSubtitles.Select(d => d.lang_code).OrderBy(c => c));
                    ListViewItem row = List.Items.Cast<ListViewItem>().Single(i => ((YTVideo)i.Tag).id_video == id);
                    Assert.Equal(stored.title, row.Text);
                    // The second column shows the duration text as GetDuration_string gives it.
                    Assert.Equal(stored.GetDuration_string(), row.SubItems[1].Text);

                    // Adding the same id again gives exactly one message, the clip-exists text
                    // with the stored title, and the list keeps a single row.
                    List<string> msgs = TestUi.WithDialogs(() => Get<ToolStripMenuItem>("btnAdd").PerformClick(), addById);
                    Assert.Equal(new[] { string.Format(Properties.Resources.strFrmYTList_ClipExist, stored.title) }, msgs);
                    Assert.Single(List.Items.Cast<ListViewItem>(), i => ((YTVideo)i.Tag).id_video == id);

                    // Hidden by the category filter, it is still asked about and listed once.
                    ComboBox category = Get<ComboBox>("cboCategory");
                    category.SelectedItem = clips["a"].category;
                    msgs = TestUi.WithDialogs(() => Get<ToolStripMenuItem>("btnAdd").PerformClick(), addById);
                    Assert.Equal(new[] { string.Format(Properties.Resources.strFrmYTList_ClipExist, stored.title) }, msgs);
                    // The empty category brings all rows back, so the single row of the added clip
                    // can be checked again.
                    category.SelectedItem = "";
                    Assert.Single(List.Items.Cast<ListViewItem>(), i => ((YTVideo)i.Tag).id_video == id);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DownloadListAddsTheClipsFoundWithTheirOwnCategoryAndReportsTheOthers()
        {
            const string id = "Nx0-emb4dQz"; // in stubs/data/youtube, category Music
            string path = Path.Combine(Globals.appData.YTVideoListFolderPath, id + Globals.extFOK);
            File.Delete(path);
            string[] results = null;
            Action<Form> download = f =>
            {
                var dl = f as frmYouTubeDownloadList;
                if (dl == null) return;
                dl.txtIds.Lines = new[] { id, "badid" };
                dl.BeginInvoke((MethodInvoker)(() =>
                {
                    dl.btnDownload.PerformClick();
                    // The results are read after Download and before OK closes the dialog, since
                    // OK ends the dialog.
                    results = dl.lstResult.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                    dl.btnOK.PerformClick();
                }));
            };
            try
            {
                using (new SiteServer())
                {
                    Open();
                    // The handler is private, so it is found and invoked through reflection with a
                    // null sender.
                    MethodInfo click = typeof(frmYouTubeList).GetMethod("btnSaveToLampForm_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                    Assert.Empty(TestUi.WithDialogs(() => click.Invoke(form, new object[] { null, EventArgs.Empty }), download));
                    // The found clip is reported with its title and duration, and the bad id is
                    // reported as failed.
                    Assert.Equal(new[] { id + ": A concert recording (4:10)", "badid: download failed" }, results);
                    Assert.Equal("Music", YTVideo.DeserializeYTVideoFromFile(path).category);
                    ListViewItem row = List.Items.Cast<ListViewItem>().Single(i => ((YTVideo)i.Tag).id_video == id);
                    // The row is grouped under the clip's own category, Music, as the test name
                    // states.
                    Assert.Equal("Music", row.Group.Header);
                    Assert.DoesNotContain(List.Items.Cast<ListViewItem>(), i => ((YTVideo)i.Tag).id_video == "badid");
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RemoveDeletesTheSelectedClipsFileAndRowAfterYes()
        {
            Open();
            Select("a");
            string path = clips["a"].local_path;
            // With no handler given, the test expects a single question and then the removal of
            // both the file and the row.
            List<string> msgs = TestUi.WithDialogs(() => Get<ToolStripMenuItem>("btnRemove").PerformClick());
            Assert.Equal(new[] { Properties.Resources.strYTListQstRemoveRecord }, msgs);
            Assert.False(File.Exists(path));
            Assert.Equal("bc", Rows());

            // Answering No keeps both.
            Select("b");
            TestUi.WithDialogs(() => Get<ToolStripMenuItem>("btnRemove").PerformClick(),
                f => { f.DialogResult = DialogResult.No; f.Close(); });
            Assert.True(File.Exists(clips["b"].local_path));
            Assert.Equal("bc", Rows());
        }

        [Fact]
        public void OkAndDoubleClickPickTheSelectedClip()
        {
            Open();
            Select("b");
            // btnOK and btnView are ToolStripButton fields, while btnAdd and btnRemove are menu
            // items, and Get must be given the matching type.
            Get<ToolStripButton>("btnOK").PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(clips["b"].id_video, form.selectedYTVideo.id_video);

            // Open disposes the picked form and builds a new one, so the second pick starts with
            // DialogResult None.
            Open();
            Select("c");
            // OnMouseDoubleClick is protected on Control, so it is invoked through reflection with
            // a left-button double click (clicks 2) at point 5,5.
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(List, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(clips["c"].id_video, form.selectedYTVideo.id_video);
        }

        [Theory]
        [InlineData("btnView", "")]
        [InlineData("btnView", "ab")]
        [InlineData("btnOK", "ab")]
        public void WarnsWhenNoOrTooManyRowsAreSelected(string button, string selected)
        {
            Open();
            // "ab" selects a and b. "" leaves nothing selected.
            Select(selected.Select(c => c.ToString()).ToArray());
            List<string> msgs = TestUi.WithDialogs(() => Get<ToolStripButton>(button).PerformClick());
            // No rows give ErrNoRecords. Two rows give ErrTooManyRecords for View and, for OK, the
            // too-many text formatted with the count 2.
            string expected = selected.Length == 0 ? Properties.Resources.strFrmYTList_ErrNoRecords
                : button == "btnView" ? Properties.Resources.strFrmYTList_ErrTooManyRecords
                : string.Format(Properties.Resources.strFrmYTTooManySelectedLines, 2);
            Assert.Equal(new[] { expected }, msgs);
            Assert.Null(form.selectedYTVideo);
            Assert.Equal(DialogResult.None, form.DialogResult); // the list stays open
        }

        [Fact]
        public void CloseCancelsWithoutAPick()
        {
            Open();
            Select("a");
            Get<ToolStripButton>("btnClose").PerformClick();
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            Assert.Null(form.selectedYTVideo);
            // The test expects Close to hide the form as well as cancel it.
            Assert.False(form.Visible);
        }
    }
}
