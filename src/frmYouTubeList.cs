/*
 * Loads every clip record saved as a Globals.extFOK file in the clip list folder into ytvList and
 * shows a filtered view of it in lvVideo, where the user can pick, add, edit, remove, preview and
 * publish clips. The constructor first records each file's creation time in ytvFiles_dtCreation,
 * and FillControls then deserializes those same files, so that map must be filled before it runs.
 * ApplyFilter is the one place rows are rebuilt: it clears lvVideo and re-adds each record of
 * ytvList that passes the language, category, publish and date choices, and each row keeps its
 * record in its Tag. Add, edit and remove first write or delete the file, then update the row and
 * ytvList so that later refreshes keep the change. A timer waits for the background updater and
 * then offers newly found clips for download.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MelvoVex.LaMP.Properties;
using System.Diagnostics;
using System.Net;
using System.Xml.Serialization;
using System.Net.Sockets;

namespace MelvoVex.LaMP
{
    public partial class frmYouTubeList : Form
    {
        /// <summary>
        /// Wraps one calendar day so that the same object can sit both in cboCalendar and in a date
        /// menu item's Tag; the menu handler selects the combo entry by handing it that object, and
        /// ApplyFilter compares against dt.
        /// </summary>
        public class DateFilter
        {
            /// <summary>
            /// Holds a date with no time part, because FillControls only passes DateTime.Date
            /// values, so it can be compared with a file's creation date by ==.
            /// </summary>
            public DateTime dt;
            public DateFilter(DateTime dt)
            {
                this.dt = dt;
            }

            public override string ToString()
            {
                // "D" is the current culture's long date pattern, and it is the text that both the
                // combo and the menu show.
                return dt.ToString("D");
            }
        }
        /// <summary>
        /// Upper bound on how many distinct dates the combo and the date menu list.
        /// </summary>
        private const Int32 maxLenShowOnDate = 100;

        /// <summary>
        /// Sub-item indices within a row. Index 0 is the item's own text (the title), so duration
        /// is 1 and the language list is 2, matching the column order clmTitle, clmDuration,
        /// clmLang.
        /// </summary>
        private enum LVColumn { colDuration = 1, colLang};
        private FrmMain frmMain;
        /// <summary>
        /// Set by btnOK_Click to the record of the single selected row. It stays null when the form
        /// closes with no row selected or by cancel.
        /// </summary>
        public YTVideo selectedYTVideo = null;
        /// <summary>
        /// Every loaded record, whether or not the filter shows it. Rows are rebuilt from this
        /// list, and it is kept sorted by category and then title.
        /// </summary>
        List<YTVideo> ytvList = new List<YTVideo>();
        /// <summary>
        /// Maps a file path, as returned by Directory.GetFiles, to that file's creation time. It is
        /// filled once in the constructor and read by FillControls for the date lists and by
        /// EqualYtvDateAndCalendar for the date filter.
        /// </summary>
        Dictionary<String, DateTime> ytvFiles_dtCreation = new Dictionary<String, DateTime>();
        /// <summary>
        /// Each Start and Finish pair times one loading stage, and the result is written to the
        /// console. FillControls both finishes the constructor's last Start and begins another.
        /// </summary>
        PerfCounter timer = new PerfCounter();
        /// <summary>
        /// Replaced by a new preview form each time btnView_Click runs.
        /// </summary>
        private frmYouTubePreview frmPreview = new frmYouTubePreview("", "");

        public frmYouTubeList(FrmMain frmMain)
        {
            timer.Start();
            this.frmMain = frmMain;
            InitializeComponent();
            // The publish buttons, their separator and the unpublished-only box start hidden;
            // lvVideo_KeyDown shows them on Ctrl+Alt+Shift+Delete.
            btnSaveToLamp.Visible = false;
            btnSaveToLampForm.Visible = false;
            toolStripSeparator4.Visible = false;
            chboxOnlyNopublished.Visible = false;

            // The playlist menu opens on hover through menuPlaylist_MouseEnter, so these handlers
            // close the drop-downs when the pointer leaves them.
            menuPlaylist.DropDown.MouseLeave += new EventHandler(DropDown_menuPlaylist_MouseLeave);
            menuShowOnDate.DropDown.MouseLeave += new EventHandler(DropDown_menuShowOnDate_MouseLeave);
            // The check box gets room for two lines of text, and the date combo is placed 2 pixels
            // below its new bottom edge, so the height must be set first.
            chboxShowDate.Height = chboxShowDate.PreferredSize.Height * 2;
            cboCalendar.Top =  chboxShowDate.Bottom + 2;
            Console.WriteLine("Init в секундах: {0:### ### ##0.0000}", timer.Finish());

            timer.Start();
            // Only the top level of the folder is searched, for names ending in Globals.extFOK.
            string[] ytvFiles = Directory.GetFiles(Globals.appData.YTVideoListFolderPath, "*" + Globals.extFOK, SearchOption.TopDirectoryOnly);
            Console.WriteLine("GetFiles в секундах: {0:### ### ##0.0000}", timer.Finish());

            timer.Start();
            this.Cursor = Cursors.WaitCursor;
            foreach (string fpath in ytvFiles)
            {
                // A file listed a moment ago may already be gone; such a path gets no entry and so
                // is never deserialized.
                if (File.Exists(fpath))
                    ytvFiles_dtCreation[fpath] = File.GetCreationTime(fpath);
            }
            Console.WriteLine("foreach (string fpath in ytvFiles) в секундах: {0:### ### ##0.0000}", timer.Finish());

            timer.Start();
            // Needs ytvFiles_dtCreation to be filled, because InitYTVideoList reads its keys to
            // find the files to load.
            FillControls();
            Console.WriteLine("FillControls в секундах: {0:### ### ##0.0000}", timer.Finish());
            this.Cursor = Cursors.Default;
            // Gives the list keyboard focus so that the arrow keys and the key combinations
            // handled in lvVideo_KeyDown work at once.
            lvVideo.Select();
        }

        /// <summary>
        /// Loads the records, then builds the date combo and date menu, the category combo and the
        /// three language combos. The Finish calls here close timings begun by the caller.
        /// </summary>
        private void FillControls()
        {
            InitYTVideoList();
            Console.WriteLine("FillControls--InitYTVideoList в секундах: {0:### ### ##0.0000}", timer.Finish());

            timer.Start();
            // Отбираем уникальные интересуемые даты ytv и сортируем по порядку убывания
            SortedDictionary<DateTime, Int32> dates = new SortedDictionary<DateTime, Int32>();
            // The dictionary serves as a sorted set of days, and its values are never read. Today
            // is always added, so the combo has at least one entry for the SelectedIndex = 0
            // below, and records added during this session, which EqualYtvDateAndCalendar treats
            // as created today, can still be filtered.
            dates[DateTime.Now.Date] = 0; //всегда текущая дата

            foreach (DateTime dt in ytvFiles_dtCreation.Values)
            {
                // Only the date part counts, so two files made on the same day at different hours
                // give a single entry.
                if (!dates.ContainsKey(dt.Date))
                    dates[dt.Date] = 0;
            }
            
            // SortedDictionary keys come out in ascending order, oldest date first.
            List<DateTime> listOfDates = new List<DateTime>(dates.Keys);

            cboCalendar.Items.Clear();
            // Only the last maxLenShowOnDate entries of the ascending list are taken, which are
            // the newest dates. For example, 150 distinct dates give len = 100, so indices 50..149
            // are shown and the 50 oldest are left out.
            Int32 len = (listOfDates.Count >= maxLenShowOnDate) ? maxLenShowOnDate : listOfDates.Count;
            // Resets the date menu to its fixed "show all" item and separator before the date
            // items are appended.
            PrepareMenuItem();
            // Walks back from the newest date, so both the combo and the menu list the newest day
            // first; with 3 dates, i runs 2, 1, 0.
            for (Int32 i = listOfDates.Count - 1; i >= listOfDates.Count - len; i--)
            {
                DateFilter dtFilter = new DateFilter(listOfDates[i]);
                cboCalendar.Items.Add(dtFilter);
                // The index i, a position in the ascending list, makes each menu item's Name
                // unique, and the click handler relies on that to tell the items apart.
                AddToMenuItem(dtFilter, i);
            }
            // Index 0 is the newest day. The change event this raises only filters when the date
            // check box is on.
            cboCalendar.SelectedIndex = 0;

            // The SelectedIndex = 0 inside FillCboCategory raises
            // cboCategory_SelectedIndexChanged, which runs ApplyFilter once more over the full
            // ytvList.
            FillCboCategory();
            // Passing false sets all three language combos to their first item instead of
            // restoring earlier choices.
            FillCboLang(false);
            Console.WriteLine("FillControls--InitYTVideoList--2 в секундах: {0:### ### ##0.0000}", timer.Finish());
            timer.Start();
        }

        /// <summary>
        /// Clear removes every item, including menuShowAll and the separator, so both are added
        /// back. The designer-made objects keep their check state and their Name.
        /// </summary>
        private void PrepareMenuItem()
        {
            menuShowOnDate.DropDownItems.Clear();
            menuShowOnDate.DropDownItems.AddRange(new ToolStripItem[] { menuShowAll, toolStripSeparator6 });
        }

        /// <summary>
        /// The item starts unchecked, shows the date's long text and keeps the DateFilter in Tag,
        /// so that a click can select the same object in cboCalendar.
        /// </summary>
        private void AddToMenuItem(DateFilter dtFilter, Int32 i)
        {
            ToolStripMenuItem itemShowOn = new ToolStripMenuItem();
            itemShowOn.Checked = false;
            itemShowOn.CheckState = CheckState.Unchecked;
            itemShowOn.Name = "menuShowOnDate_" + i.ToString();
            itemShowOn.Size = new Size(152, 22);
            itemShowOn.Text = dtFilter.ToString();
            itemShowOn.Tag = dtFilter;
            menuShowOnDate.DropDownItems.Add(itemShowOn);
        }

        /// <summary>
        /// Does nothing when the folder is missing. Otherwise it deserializes every path the
        /// constructor found, drops files for which DeserializeYTVideoFromFile returns null, and
        /// shows the result through ApplyFilter.
        /// </summary>
        private void InitYTVideoList()
        {
            if (Directory.Exists(Globals.appData.YTVideoListFolderPath))
            {
                foreach (string fok in ytvFiles_dtCreation.Keys)
                {
                    YTVideo ytv = YTVideo.DeserializeYTVideoFromFile(fok);
                    if (ytv != null)
                        ytvList.Add(ytv);
                }
                // The combos are still empty at this point, so no language or category restriction
                // applies. ApplyFilter ends with FillCboLang(true), which fills the language
                // combos from the loaded records.
                ApplyFilter();
            }
        }

        /// <summary>
        /// Lists each category once, compared as an exact string, so names that differ only in
        /// letter case appear separately even though ApplyFilter compares them lower-cased. After
        /// sorting, the empty string comes first, so index 0 selects "any category", and that
        /// selection raises the change event that runs ApplyFilter.
        /// </summary>
        private void FillCboCategory()
        {
            cboCategory.Items.Clear();
            foreach (YTVideo ytv in ytvList)
            {
                if (!cboCategory.Items.Contains(ytv.category))
                    cboCategory.Items.Add(ytv.category);
            }
            //добавляем пустое значение
            cboCategory.Items.Insert(0, "");
            cboCategory.Sorted = true;
            cboCategory.SelectedIndex = 0;
         }

        /// <summary>
        /// With saveSelectedItem true, the locale codes chosen now are remembered, each combo is
        /// rebuilt from ytvList, and the same codes are then looked up again. A code no longer
        /// present gives -1, so that combo ends with no selection, which ApplyFilter reads as
        /// "any". With false, each combo is simply set to index 0.
        /// </summary>
        private void FillCboLang(Boolean saveSelectedItem)
        {
            String clip = "";
            String sub1 = "";
            String sub2 = "";
            if (saveSelectedItem && cboLanguageClip.SelectedItem != null)
                clip = ((FrmMain.CboLanguage)(cboLanguageClip.SelectedItem)).localeName;
            if (saveSelectedItem && cboLanguageSub1.SelectedItem != null)
                sub1 = ((FrmMain.CboLanguage)(cboLanguageSub1.SelectedItem)).localeName;
            if (saveSelectedItem && cboLanguageSub2.SelectedItem != null)
                sub2 = ((FrmMain.CboLanguage)(cboLanguageSub2.SelectedItem)).localeName;

            FillComboWithLanguages(cboLanguageClip, true);
            FillComboWithLanguages(cboLanguageSub1, false);
            FillComboWithLanguages(cboLanguageSub2, false);

            // добавляем пустое значение
            cboLanguageClip.Items.Insert(0, new FrmMain.CboLanguage("", ""));
            // Each combo gets an entry with an empty code. It matches a remembered empty choice
            // and stands for no language restriction.
            cboLanguageSub1.Items.Insert(0, new FrmMain.CboLanguage("", ""));
            cboLanguageSub2.Items.Insert(0, new FrmMain.CboLanguage("", ""));

            // выбираем значения из "запомненных"
            if (!saveSelectedItem)
            {
                cboLanguageClip.SelectedIndex = 0;
                cboLanguageSub1.SelectedIndex = 0;
                cboLanguageSub2.SelectedIndex = 0;
            }
            else
            {
                // GetIndexByLangCode compares codes without regard to case, so a remembered code
                // finds its entry whatever its letter case.
                cboLanguageClip.SelectedIndex = GetIndexByLangCode(cboLanguageClip, clip);
                cboLanguageSub1.SelectedIndex = GetIndexByLangCode(cboLanguageSub1, sub1);
                cboLanguageSub2.SelectedIndex = GetIndexByLangCode(cboLanguageSub2, sub2);
            }
        }

        /// <summary>
        /// Rebuilds one combo from all records, not just the rows shown. The video combo takes each
        /// record's video_lang, and a subtitle combo takes each included subtitle's language code.
        /// A code is added only once, compared without case, and only when
        /// Utilities.GetLanguageNameByLangCode gives a non-empty English name, so unknown codes
        /// never become choices.
        /// </summary>
        private void FillComboWithLanguages(ComboBox comboBox, Boolean videolang_combo)
        {
            comboBox.Items.Clear();
            foreach (YTVideo ytv in ytvList)
            {
                // сначала для "языка видеоряда"
                if (videolang_combo)
                {
                    String s = Utilities.GetLanguageNameByLangCode(ytv.video_lang, LangView.English);
                    if (s.Length > 0 && GetIndexByLangCode(comboBox,ytv.video_lang) == -1) //если нет в списке
                        comboBox.Items.Add(new FrmMain.CboLanguage(s, ytv.video_lang));
                }
                else
                {
                    // теперь для скомпонованных "языков субтитров"
                    List<String> listIdSubs = ytv.GetSubtitlesIDs(YTVideo.SubIncluding.OnlyIncluded);

                    foreach (String idSub in listIdSubs)
                    {
                        String langNameDispl;
                        String langNameEng = "";
                        String langCode = "";
                        // GetLangAndNameFromIdSub splits a subtitle ID into its code and its
                        // English name; any ID it rejects is skipped.
                        if (YTVideo.GetLangAndNameFromIdSub(idSub, ref langCode, ref langNameEng))
                        {
                            langNameDispl = Utilities.GetLanguageNameByLangCode(langCode, LangView.English);
                            // The shown text comes from YTSubFrames.GetDisplaySubName, given the
                            // looked-up name and the subtitle's own name, while the code remains
                            // the value that is matched and filtered on.
                            if (langNameDispl.Length > 0 && GetIndexByLangCode(comboBox, langCode) == -1) //если нет в списке
                                comboBox.Items.Add(new FrmMain.CboLanguage(YTSubFrames.GetDisplaySubName(langNameDispl, langNameEng), langCode));
                        }
                    }
                }
            }

            // сортируем
            comboBox.Sorted = true;
        }

        /// <summary>
        /// Returns the first item whose localeName equals lang_code without regard to case, or -1.
        /// Every item is cast to FrmMain.CboLanguage, so this only suits the three language combos.
        /// </summary>
        private Int32 GetIndexByLangCode(ComboBox comboBox, String lang_code)
        {
            for (Int32 i = 0; i < comboBox.Items.Count; i++)
            {
                FrmMain.CboLanguage cboLangItem = (FrmMain.CboLanguage)comboBox.Items[i];
                if (cboLangItem.localeName.ToLowerInvariant() == lang_code.ToLowerInvariant())
                    return i;
            }
            return -1;
        }

        private void DeleteFile(FileInfo fi)
        {
            try
            {
                fi.Delete();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceInformation(ex.ToString());
            }
        }

        /// <summary>
        /// Returns false after tracing the error when the delete throws. File.Delete does not throw
        /// for a file that does not exist, so true is returned in that case too.
        /// </summary>
        public static bool DeleteFile(String name)
        {
            try
            {
                File.Delete(name);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Не удалось удалить файл '{0}'. Error: {1} ", name, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the folder together with all its contents; any failure yields false, and nothing
        /// is traced.
        /// </summary>
        public static bool DeleteDirectory(String name)
        {
            try
            {
                Directory.Delete(name, true);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the files of the selected records after a single confirmation. A row is removed
        /// only when its file existed and was deleted. Rows with no record, no local path, or a
        /// file that is already missing stay in place, and a failed delete shows an error and
        /// leaves its row.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lvVideo.FocusedItem == null || lvVideo.SelectedItems.Count == 0)
            {
                DialogBox.ShowWarning(MelvoVex.LaMP.Properties.Resources.strFrmYTList_ErrNoRecords);
                return;
            }
            String msg = MelvoVex.LaMP.Properties.Resources.strYTListQstRemoveRecord;
            // The plural question is used when more than one row is selected.
            if (lvVideo.SelectedItems.Count > 1)
                msg = MelvoVex.LaMP.Properties.Resources.strYTListQstRemoveRecords;
            DialogResult dr = DialogBox.ShowYesNo(msg);
            if (dr == DialogResult.No)
                return;

            List<Int32> deletedIndex = new List<int>();
            foreach (ListViewItem lvItem in lvVideo.SelectedItems)
            {
                // local_path is where the record's file lives; a row without one has nothing to
                // delete.
                if (lvItem.Tag != null && ((YTVideo)lvItem.Tag).local_path.Length > 0)
                {
                    YTVideo ytv = ((YTVideo)lvItem.Tag);
                    String fok = ytv.local_path;
                    if (File.Exists(fok))
                    {
                        if (!DeleteFile(fok))
                        {
                            DialogBox.ShowError(String.Format(MelvoVex.LaMP.Properties.Resources.strYTListErrRemoveRecord, ytv.title, ytv.id_video));
                            continue;
                        }
                        else
                        {
                            // The record also leaves ytvList, found by its id, so the next
                            // ApplyFilter does not bring its row back.
                            Int32 i = GetYtvListIndex(ytv.id_video);
                            if (i > -1)
                                ytvList.RemoveAt(i); // чтобы не перезаписался при "сохранении" закрытия формы
                            deletedIndex.Add(lvItem.Index);
                        }
                    }
                }
            }
            // Removing a row by index shifts the later rows up, so the collected indices are
            // removed from the end: with rows 2 and 5 collected, row 5 goes first and row 2 is
            // still at index 2.
            for (Int32 i = deletedIndex.Count - 1; i >= 0; i--)
            {
                lvVideo.Items[deletedIndex[i]].Remove();
            }
            // The language combos are rebuilt from the smaller ytvList and keep the current
            // choices where their codes remain.
            FillCboLang(true);
        }

        /// <summary>
        /// Linear search by exact id; returns the index of the first match, or -1.
        /// </summary>
        Int32 GetYtvListIndex(String id_video)
        {
            Int32 found = -1;
            for (Int32 i = 0; i < ytvList.Count; i++)
            {
                if (ytvList[i].id_video == id_video)
                {
                    found = i;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Edits exactly one selected record. The dialog gets the known categories and the row's
        /// record. On OK, the edited record is saved to the file path of the record the row held,
        /// and it replaces both that row and its ytvList entry.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (lvVideo.FocusedItem == null || lvVideo.SelectedItems.Count == 0)
            {
                DialogBox.ShowWarning(MelvoVex.LaMP.Properties.Resources.strFrmYTList_ErrNoRecords);
                return;
            }
            else if (lvVideo.SelectedItems.Count > 1)
            {
                DialogBox.ShowWarning(MelvoVex.LaMP.Properties.Resources.strFrmYTList_ErrTooManyRecords);
                return;
            }
            frmYouTubeRecord frmYTRecord = new frmYouTubeRecord(YTRecordAction.Edit, GetCategories(), (YTVideo)lvVideo.SelectedItems[0].Tag);
            DialogResult dr = frmYTRecord.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                AddOrEditFokAndListViewRow(frmYTRecord.ytv, YTRecordAction.Edit, ((YTVideo)lvVideo.SelectedItems[0].Tag).local_path);
            }
            // The dialog is disposed here because ShowDialog does not dispose a form when it
            // closes.
            frmYTRecord.Dispose();
            frmYTRecord = null;
        }

        /// <summary>
        /// Collects the distinct non-empty group headers. ApplyFilter's Items.Clear leaves
        /// lvVideo.Groups in place, so this covers every category that has had a row since the form
        /// opened.
        /// </summary>
        private List<String> GetCategories()
        {
            List<String> categories = new List<string>();
            foreach (ListViewGroup lvGroup in lvVideo.Groups)
            {
                if (!String.IsNullOrEmpty(lvGroup.Header) && !categories.Contains(lvGroup.Header))
                    categories.Add(lvGroup.Header);
            }
            return categories;
        }

        /// <summary>
        /// Also handles btnToFavorite. The new record goes through AddYtvFromFormDownloadYT, which
        /// asks before it overwrites a clip that already exists.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            frmYouTubeRecord frmYTRecord = new frmYouTubeRecord(YTRecordAction.Add, GetCategories(), null);
            DialogResult dr = frmYTRecord.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                AddYtvFromFormDownloadYT(frmYTRecord.ytv);
            }
            frmYTRecord.Dispose();
            frmYTRecord = null;
        }

        /// <summary>
        /// Добавить или отредактировать запись
        /// </summary>
        /// <param name="ytRecordAction">Действие - добавить или отредактировать</param>
        private void AddOrEditFokAndListViewRow(YTVideo ytv, YTRecordAction ytRecordAction, String local_path)
        {
            // An empty id means there is no clip to store, so nothing is written or changed.
            if (ytv.id_video.Length > 0) // если не отменено буден и нет выбранных записей, то ничего не изм.
            {
                // The file is written before the row and the list change. It goes to local_path as
                // given: for Add, a new path built by the caller; for Edit, the existing record's
                // path.
                ytv.SerializeYTVideoToFile(local_path); //"сохраняем" в файл
                AddOrEditListViewRow(ytv, ytRecordAction);
                // Add appends the record. Edit replaces the entry with the same id and leaves
                // ytvList unchanged when no entry has that id.
                if (ytRecordAction == YTRecordAction.Add)
                    ytvList.Add(ytv);
                else
                {
                    Int32 index = GetYtvListIndex(ytv.id_video);
                    if (index > -1)
                        ytvList[index] = ytv;
                }

                //--обновляем категории
                ytvList.Sort(CompareYtvByCat);

                //--обновляем ComboBox
                FillCboLang(true);
            } //if (ytv.id_video.Length > 0) // если не отменено буден и нет выбранных записей, то ничего не изм.
        }

        /// <summary>
        /// Handles only Add and Edit. Add appends a row at the end, and Edit rewrites the first
        /// selected row, so a caller using Edit must have the target row selected. The row joins
        /// the group whose header equals the category exactly, and a new group is made when none
        /// does. Any exception is traced and swallowed.
        /// </summary>
        private void AddOrEditListViewRow(YTVideo ytv, YTRecordAction ytRecordAction)
        {
            try
            {
                if (ytRecordAction != YTRecordAction.Add && ytRecordAction != YTRecordAction.Edit)
                    return;

                lvVideo.LabelEdit = true;

                String cat = ytv.category;
                ListViewGroup lvGroup = null;
                foreach (ListViewGroup lvgr in lvVideo.Groups)
                {
                    if (lvgr.Header == cat)
                    {
                        lvGroup = lvgr;
                        break;
                    }
                }
                if (lvGroup == null)
                {
                    lvGroup = new ListViewGroup(cat);
                    lvVideo.Groups.Add(lvGroup);
                }

                // The language column is the upper-cased video code, then ", " only when both
                // parts are non-empty, then the short subtitle list. A video code "en" with
                // subtitle list S gives "EN, " followed by S, and a record with no video code
                // shows S alone.
                String video_lang = ytv.video_lang.ToUpper();
                String subtitles = YTVideo.GetSubLangs(ytv.descOfSubtitles, ", ", LangView.Short);
                if (ytv.video_lang.Length > 0 && subtitles.Length > 0) video_lang += ", ";
                String id_lang = video_lang + subtitles;

                Int32 index = -1;
                if (ytRecordAction == YTRecordAction.Add)
                {
                    lvVideo.Items.Add(ytv.title);
                    index = lvVideo.Items.Count - 1;
                    lvVideo.Items[index].SubItems.Add(ytv.GetDuration_string());
                    lvVideo.Items[index].SubItems.Add(id_lang);
                }
                else // YTRecordAction.Edit
                {
                    index = lvVideo.SelectedItems[0].Index;
                    lvVideo.Items[index].Text = ytv.title;
                    lvVideo.Items[index].SubItems[(Int32)LVColumn.colDuration].Text = ytv.GetDuration_string();
                    lvVideo.Items[index].SubItems[(Int32)LVColumn.colLang].Text = id_lang;
                }
                if (index > -1)
                {
                    // The row keeps the record itself in Tag; other handlers read it back with a
                    // cast to YTVideo.
                    lvVideo.Items[index].Tag = ytv;

                    // A code with no English name appears in the tooltip as the raw code.
                    String s = Utilities.GetLanguageNameByLangCode(ytv.video_lang, LangView.English);
                    if (s.Length == 0)
                        s = ytv.video_lang;
                    lvVideo.Items[index].ToolTipText =
                        MelvoVex.LaMP.Properties.Resources.strWord_Video + " (" + ytv.id_video + "): " + s;

                    // The tooltip uses English subtitle names, while the column uses short codes.
                    subtitles = YTVideo.GetSubLangs(ytv.descOfSubtitles, ", ", LangView.English);
                    lvVideo.Items[index].ToolTipText = lvVideo.Items[index].ToolTipText + Environment.NewLine +
                        MelvoVex.LaMP.Properties.Resources.strWord_Subtitles + ": " + subtitles;
                    lvVideo.Items[index].ToolTipText = lvVideo.Items[index].ToolTipText + Environment.NewLine + Environment.NewLine + ytv.desc;

                    lvVideo.Items[index].Group = lvGroup;
                    // With MultiSelect off, selecting this row clears every other selection, so
                    // afterwards it is the only selected row. AddYtvFromFormDownloadYT relies on
                    // this when it edits SelectedItems[0].
                    lvVideo.MultiSelect = false;
                    lvVideo.Items[index].Selected = true;
                    lvVideo.MultiSelect = true;
                }
                lvVideo.LabelEdit = false;
            }
            catch (Exception ex)
            {
                Trace.TraceError("AddOrEditListViewRow: " + ex.Message + ex.StackTrace);
            }
        }

        private void lvVideo_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double click acts like OK and follows the same rules for the selection.
            btnOK_Click(null, null);
        }

        /// <summary>
        /// With exactly one row selected, the caller can read its record from selectedYTVideo. With
        /// none, the form still closes with OK and selectedYTVideo keeps its old value.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // If more than one row is selected, the method returns before DialogResult is set, so
            // the form stays open and only a warning is shown.
            if (lvVideo.SelectedItems.Count > 0)
            {
                //--если записей НЕ больше одной
                if (lvVideo.SelectedItems.Count == 1)
                    selectedYTVideo = (YTVideo)lvVideo.SelectedItems[0].Tag;
                else if (lvVideo.SelectedItems.Count > 1)
                {
                    DialogBox.ShowWarning(String.Format(MelvoVex.LaMP.Properties.Resources.strFrmYTTooManySelectedLines, lvVideo.SelectedItems.Count));
                    return;
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void textBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        private void menuPlaylist_MouseEnter(object sender, EventArgs e)
        {
            menuPlaylist.ShowDropDown();
        }

        /// <summary>
        /// The date submenu sits inside this drop-down. While its item is selected, the pointer has
        /// moved into it, so the parent stays open.
        /// </summary>
        private void DropDown_menuPlaylist_MouseLeave(object sender, EventArgs e)
        {
            if (!menuShowOnDate.Selected)
                menuPlaylist.HideDropDown();
        }

        private void DropDown_menuShowOnDate_MouseLeave(object sender, EventArgs e)
        {
            menuShowOnDate.HideDropDown();
        }

        private void btnPutFokFromLampToMyList_Click(object sender, EventArgs e)
        {
            DialogBox.ShowInfo(MelvoVex.LaMP.Properties.Resources.strYTListClipToList);
        }

        private void menuShowOnDate_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // ApplyFilter reads the date from the check box and the combo: a date item sets both
            // (its Tag is the combo's item), "show all" clears the check box.
            if (e.ClickedItem.Tag != null) cboCalendar.SelectedItem = e.ClickedItem.Tag;
            // Changing Checked raises chboxShowDate_CheckedChanged, which filters at once; setting
            // SelectedItem can likewise raise the combo's handler.
            chboxShowDate.Checked = e.ClickedItem.Tag != null;
            // Becomes true only when the clicked item was unchecked; only from then on does the
            // loop call ApplyFilter, so clicking the item that is already checked does not filter
            // here.
            Boolean first_check = false;
            foreach (Object obj in menuShowOnDate.DropDownItems)
            {
                // Separators cannot be checked, and every other entry is a ToolStripMenuItem.
                if (obj is ToolStripSeparator) //то делать нечего
                    continue;
                ToolStripMenuItem itemCheck = (ToolStripMenuItem)obj;
                // Items are matched by Name, which AddToMenuItem makes unique for each date; every
                // other item is unchecked.
                if (itemCheck.Name == e.ClickedItem.Name)
                {
                    if (!itemCheck.Checked)
                    {
                        first_check = true;
                        itemCheck.Checked = true;
                    }
                }
                else
                    itemCheck.Checked = false;
                if (first_check)
                    ApplyFilter();
            }
        }

        private void btnApplyFilter_Click(object sender, EventArgs e)
        {
            ApplyFilter();
        }

        /// <summary>
        /// Only checking the box refreshes the list. Unchecking leaves published records hidden
        /// until another filter change runs ApplyFilter.
        /// </summary>
        private void chboxOnlyNopublished_CheckedChanged(object sender, EventArgs e)
        {
            if (chboxOnlyNopublished.Checked)
            {
                ApplyFilter();
            }
        }

        private void chboxShowDate_CheckedChanged(object sender, EventArgs e)
        {
            ApplyFilter();
        }

        private void calendar_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The chosen date only matters while the date check box is on, so no refresh is needed
        /// otherwise.
        /// </summary>
        private void cboCalendar_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (chboxShowDate.Checked)
                ApplyFilter();
        }

        private void cboCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyFilter();
        }

        /// <summary>
        /// Rebuilds lvVideo from ytvList. A record gets a row only if it passes every rule: its
        /// video language equals the clip combo's code, a chosen subtitle code is found, its
        /// category matches without regard to case, it is not published while the unpublished-only
        /// box is checked, and its creation day equals the chosen date while the date box is
        /// checked. An empty choice in a combo applies no rule for that combo.
        /// </summary>
        private void ApplyFilter()
        {
            ytvList.Sort(CompareYtvByCat); // чтобы для случая "показать_все" были свежие категории
            String clip = "";
            String sub1 = "";
            String sub2 = "";
            if (cboLanguageClip.SelectedItem != null)
                clip = ((FrmMain.CboLanguage)(cboLanguageClip.SelectedItem)).localeName.ToLowerInvariant();
            if (cboLanguageSub1.SelectedItem != null)
                sub1 = ((FrmMain.CboLanguage)(cboLanguageSub1.SelectedItem)).localeName.ToLowerInvariant();
            if (cboLanguageSub2.SelectedItem != null)
                sub2 = ((FrmMain.CboLanguage)(cboLanguageSub2.SelectedItem)).localeName.ToLowerInvariant();
            String cat = "";
            // cboCategory holds plain strings, so its item is cast to string; an empty or missing
            // choice leaves cat empty.
            if (!String.IsNullOrEmpty((string)cboCategory.SelectedItem))
                cat = ((string)cboCategory.SelectedItem).ToLowerInvariant();

            lvVideo.Items.Clear();
            foreach (YTVideo ytv in ytvList)
            {
                // When either subtitle combo is set, a record is dropped only if ContainsSubLang
                // is false for both sub1 and sub2, so matching one of the two is enough.
                try
                {
                    //--если не показывать пустое  значение И язык отличается, то пропускаем
                    if (clip.Length > 0 && ytv.video_lang.ToLowerInvariant() != clip) continue;
                    //--или один из языков субтитров указан в комбобоксах, но в lp-записи таких нет, то пропускаем
                    if ((sub1.Length > 0 || sub2.Length > 0) &&
                        !ytv.ContainsSubLang(sub1, YTVideo.SubIncluding.OnlyIncluded) &&
                        !ytv.ContainsSubLang(sub2, YTVideo.SubIncluding.OnlyIncluded)
                        ) continue;
                    //--если категория задана и не совпадает с выбранной
                    if (cat.Length > 0 && cat != ytv.category.ToLowerInvariant()) continue;

                    // Published records are skipped only while the unpublished-only box is
                    // checked.
                    if (chboxOnlyNopublished.Checked && chboxOnlyNopublished.Checked && ytv.published)
                    {
                        continue;
                    }

                    // A row is added when the date box is off, or when EqualYtvDateAndCalendar
                    // finds that the record's day equals the chosen one.
                    if (!(chboxShowDate.Checked && !EqualYtvDateAndCalendar(ytv.id_video)))
                    {
                        AddOrEditListViewRow(ytv, YTRecordAction.Add);
                        // AddOrEditListViewRow leaves the new row selected, so it is deselected
                        // here and the refreshed list starts with no selection.
                        lvVideo.Items[lvVideo.Items.Count - 1].Selected = false;
                    }
                }
                catch (Exception ex)
                {
                    // A record that throws is traced and left out, and the others are still shown.
                    Trace.TraceError("InitYTVideoList()--2: " + ex.ToString());
                }
            }
            //--добавляем пустое значение
            FillCboLang(true);
        }

        /// <summary>
        /// Rebuilds the record's file path from the folder, the id and the extension, and looks it
        /// up as an exact string in ytvFiles_dtCreation. A file listed at startup compares its
        /// creation day: a file made at 14:30 on the chosen day matches, because .Date drops the
        /// time. A record with no entry, such as one added in this session, counts as created
        /// today. A DateFilter must be selected in cboCalendar.
        /// </summary>
        private Boolean EqualYtvDateAndCalendar(String id_video)
        {
            Boolean cond = false;
            String ytvPath = Path.Combine(Globals.appData.YTVideoListFolderPath, id_video + Globals.extFOK);
            if (ytvFiles_dtCreation.ContainsKey(ytvPath))
                cond = ((DateFilter)cboCalendar.SelectedItem).dt == ytvFiles_dtCreation[ytvPath].Date;
            else
                cond = ((DateFilter)cboCalendar.SelectedItem).dt == DateTime.Now.Date;
            return cond;
        }

        /// <summary>
        /// Puts null records first, then orders by category and, within a category, by title, using
        /// String.CompareTo, which follows the current culture.
        /// </summary>
        private static int CompareYtvByCat(YTVideo x, YTVideo y)
        {
            if (x == null)
            {
                if (y == null) return 0;
                else return -1;
            }
            else if (y == null) return 1;
            int retval = x.category.CompareTo(y.category);
            if (retval == 0) retval = x.title.CompareTo(y.title);
            return retval;
        }

        /// <summary>
        /// Previews exactly one selected record. When no connection is found, the preview form gets
        /// the no-connection text; otherwise it gets an empty message. The preview is shown
        /// modeless and owned by this form.
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            if (lvVideo.FocusedItem == null || lvVideo.SelectedItems.Count == 0)
            {
                DialogBox.ShowWarning(MelvoVex.LaMP.Properties.Resources.strFrmYTList_ErrNoRecords);
                return;
            }
            else if (lvVideo.SelectedItems.Count > 1)
            {
                DialogBox.ShowWarning(MelvoVex.LaMP.Properties.Resources.strFrmYTList_ErrTooManyRecords);
                return;
            }
            YTVideo ytv = (YTVideo)lvVideo.SelectedItems[0].Tag;
            String msgNoconnect = (Internet.IsInternetConnected()) ? "" :
                MelvoVex.LaMP.Properties.Resources.strInetNotConnected;

            this.frmPreview = new frmYouTubePreview(ytv.id_video, msgNoconnect);
            frmPreview.Show(this);
        }

        /// <summary>
        /// Publishes each selected record after asking for a poster name, prefilled from
        /// Settings.Default.PosterName. Cancel writes a status message, an empty name is refused,
        /// and a changed name is saved for next time.
        /// </summary>
        private void btnSaveToLamp_Click(object sender, EventArgs e)
        {
            lblStatus.Text = "";
            if (lvVideo.FocusedItem == null || lvVideo.SelectedItems.Count == 0)
            {
                DialogBox.ShowWarning(MelvoVex.LaMP.Properties.Resources.strFrmYTList_ErrNoRecords);
                return;
            }
            frmInputBox frmInp = new frmInputBox(MelvoVex.LaMP.Properties.Resources.strPublisherName,
                MelvoVex.LaMP.Properties.Resources.strPublisherNameTitle, Settings.Default.PosterName);
            DialogResult dr = frmInp.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.Cancel)
            {
                lblStatus.Text = MelvoVex.LaMP.Properties.Resources.strPublishCancel;
                return;
            }
            if (frmInp.value.Length == 0)
            {
                DialogBox.ShowWarning(MelvoVex.LaMP.Properties.Resources.strPublisherNameRequire);
                return;
            }
            if (Settings.Default.PosterName != frmInp.value)
            {
                Settings.Default.PosterName = frmInp.value;
                Settings.Default.Save();
            }
            foreach (ListViewItem lvItem in lvVideo.SelectedItems)
            {
                YTVideo ytvRecord = (YTVideo)lvItem.Tag;
                SendClipToLamp(ytvRecord);
            }
            // ApplyFilter rebuilds the rows and leaves each one deselected, so the check below
            // normally disables the button; selecting a row lets lvVideo_ItemSelectionChanged
            // enable it again.
            ApplyFilter(); //обновим список
            if (lvVideo.SelectedItems.Count == 0)
                btnSaveToLamp.Enabled = false;
        }

        /// <summary>
        /// Posts one record as UTF-8 XML to the publishing address built from resources and reads
        /// back a "code:message" reply. The upload is a full clone with local_path cleared, so the
        /// original keeps its path for the save that follows.
        /// </summary>
        private void SendClipToLamp(YTVideo ytv)
        {
            YTVideo ytvNew = ytv.FullClone();
            ytvNew.local_path = "";

            String url = MelvoVex.LaMP.Properties.Resources.urlLamp + MelvoVex.LaMP.Properties.Resources.urlendYTPublisher;
            HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(url);
            myReq.Method = "POST";
            // The request gives up after 15 seconds, and a timeout surfaces as an exception caught
            // below.
            myReq.Timeout = 15 * 1000; //15 сек.
            myReq.Headers.Add("Pragma", "no-cache");
            InstallInfoFile ii = Globals.ii;
            // Besides the poster name, the headers carry id_install, lic and prog_lang from
            // Globals.ii, the program version, and ltime.
            myReq.Headers.Add("id_install", ii.id_install);

            // Names longer than 25 characters are cut to their first 25, so a 30-character name
            // loses its last 5.
            String postername = (Settings.Default.PosterName.Length <= 25) ? Settings.Default.PosterName : Settings.Default.PosterName.Substring(0, 25);
            myReq.Headers.Add("poster", postername);

            myReq.Headers.Add("ver", Globals.assFileVersion_full);
            myReq.Headers.Add("lic", ii.lic);
            // ltime is the local clock written with the "u" sortable pattern.
            myReq.Headers.Add("ltime", DateTime.Now.ToString("u"));
            myReq.Headers.Add("prog_lang", ii.lang);
            myReq.ContentType = "text/xml";
            
            String xmlStr = ytvNew.SerializeYTVideoToString();
            byte[] data = Encoding.UTF8.GetBytes(xmlStr);
            // ContentLength must be the byte count, not the character count, because UTF-8 uses
            // more than one byte for each non-ASCII character.
            myReq.ContentLength = data.Length;
            
            Stream reqstr = null;
            String respStr = "";
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                reqstr = myReq.GetRequestStream();
                reqstr.Write(data, 0, data.Length);
                WebResponse response = null;
                try
                {
                    response = myReq.GetResponse();
                    using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                    {
                        respStr = stream.ReadToEnd().Trim();
                        stream.Close();
                    }
                    // The reply is parsed as a number, a colon, then text: "1:ok" gives code 1 and
                    // "ok". With no colon, a colon at the start or end, or a non-numeric prefix,
                    // code_err stays 0 and the whole reply is shown.
                    Int32 code_err = 0;
                    Int32 idx_code = respStr.IndexOf(':');
                    String code_msg = respStr;
                    if (idx_code > 0 && respStr.Length > idx_code + 1)
                    {
                        try
                        {
                            code_err = Int32.Parse(respStr.Substring(0, idx_code));
                            code_msg = respStr.Substring(idx_code + 1);
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError("Unable to extract code_err from result '{0}'. End code_err position: {1}\n\r{2}",
                                 respStr, idx_code, ex.ToString());
                        }
                    }
                    // Code 1 swaps in the success text, while -1 and -2 each show a dialog and
                    // clear the status text.
                    if (code_err == 1)
                        code_msg = MelvoVex.LaMP.Properties.Resources.strPublishDone;
                    else if (code_err == -1) //ERR_PARAM_LTIME - повторная попытка отправки в течение получаса
                    {
                        code_msg = "";
                        DialogBox.ShowInfo(MelvoVex.LaMP.Properties.Resources.strPublishExist);
                    }
                    else if (code_err == -2) //ERR_NO_EMBED - видео запрещено к встраиванию
                    {
                        code_msg = "";
                        DialogBox.ShowInfo(MelvoVex.LaMP.Properties.Resources.strNoembed);
                    }

                    // Any reply that arrives, whatever its code, marks the original record
                    // published and saves it to its own file; only an exception leaves the record
                    // unchanged.
                    ytv.published = true;
                    ytv.SerializeYTVideoToFile(ytv.local_path);
                    lblStatus.Text = code_msg;
                }
                catch (Exception ex)
                {
                    // Errors after the body is sent, such as a failed or timed-out response, are
                    // traced, written to the status bar and shown.
                    Trace.TraceInformation("SendClipToLamp() ex: " + ex.ToString());
                    lblStatus.Text = String.Format(MelvoVex.LaMP.Properties.Resources.strPublishErr, ex.Message);
                    DialogBox.ShowWarning(lblStatus.Text);
                }
                finally
                {
                    if (response != null)
                    {
                        response.Close();
                        response = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while opening or writing the request stream are shown the same way but
                // are not traced.
                lblStatus.Text = String.Format(MelvoVex.LaMP.Properties.Resources.strPublishErr, ex.Message);
                DialogBox.ShowWarning(lblStatus.Text);
            }
            finally
            {
                // The request stream is closed whether or not sending succeeded.
                if (reqstr != null) reqstr.Close();
            }
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Runs for each row whose selection changes. With more than one row selected, view and OK
        /// are disabled. Otherwise the publish button follows the published flag of the row whose
        /// state just changed, and view and OK are enabled.
        /// </summary>
        private void lvVideo_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            //--если записей больше одной, то выключаем кнопки
            if (lvVideo.SelectedItems.Count > 1)
            {
                btnView.Enabled = false;
                btnOK.Enabled = false;
            }
            else
            {
                YTVideo ytv = (YTVideo)e.Item.Tag;
                    btnSaveToLamp.Enabled = !ytv.published;
                btnView.Enabled = true;
                btnOK.Enabled = true;
            }
        }

        private void lvVideo_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Alt+Shift+Backspace clears the published flag on the selected clips and saves
            // each cleared clip; clips that are not published are passed over.
            if (e.Control && e.Alt && e.Shift && e.KeyCode == Keys.Back)
            {
                if (lvVideo.FocusedItem == null || lvVideo.SelectedItems.Count == 0) return;
                foreach (ListViewItem lvItem in lvVideo.SelectedItems)
                {
                    YTVideo ytv = (YTVideo)lvItem.Tag;
                    if (!ytv.published) continue;
                    ytv.published = false;
                    ytv.SerializeYTVideoToFile(ytv.local_path);
                }
                // Every cleared record can now be published again, so the publish button is
                // enabled.
                btnSaveToLamp.Enabled = true;
            }
            else if (e.Control && e.Alt && e.Shift && e.KeyCode == Keys.Delete)
            {
                // Ctrl+Alt+Shift+Delete is the only way shown here to reveal the publish buttons,
                // their separator and the unpublished-only box that the constructor hid.
                btnSaveToLamp.Visible = true;
                btnSaveToLampForm.Visible = true;
                toolStripSeparator4.Visible = true;
                chboxOnlyNopublished.Visible = true;
            }
        }

        /// <summary>
        /// On first show, all status texts are cleared and the progress bar is hidden; with both
        /// labels empty, SetStatusStrip hides the strip.
        /// </summary>
        private void frmYouTubeList_Shown(object sender, EventArgs e)
        {
            //--сбрасываем статусные строки
            lblStatus.Text = "";
            lblFilter.Text = "";
            pbarYtv.Visible = false;
            lblGet.Text= "";
            //--убираем и выводим статусную полоску
            SetStatusStrip();
        }

        /// <summary>
        /// Any text change on either label checks again whether the strip should show.
        /// </summary>
        private void lblStatus_TextChanged(object sender, EventArgs e)
        {
            SetStatusStrip();
        }

        private void lblFilter_TextChanged(object sender, EventArgs e)
        {
            SetStatusStrip();
        }

        /// <summary>
        /// The strip shows exactly when lblStatus or lblFilter has text; lblGet is not considered.
        /// </summary>
        private void SetStatusStrip()
        {
            if (lblStatus.Text.Length == 0 && lblFilter.Text.Length == 0)
                statusStrip1.Visible = false;
            if (lblStatus.Text.Length > 0 || lblFilter.Text.Length > 0)
                statusStrip1.Visible = true;
        }

        /// <summary>
        /// Asks for new clip IDs synchronously under a wait cursor and then reads the results from
        /// Program.lampUpdater.ytvResponse. Any entries lead to the selection dialog; none lead to
        /// an info message.
        /// </summary>
        private void btnUpdatePlaylist_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            YtvUpdater ytvUpdater = new YtvUpdater(Program.lampUpdater);
            ytvUpdater.LoadNewYtvIDs();
            Cursor.Current = Cursors.Default;
            if (Program.lampUpdater.ytvResponse.Count > 0)
                AddRowsFromFormYtvUpdater();
            else
                DialogBox.ShowInfo(MelvoVex.LaMP.Properties.Resources.strUpdateNothing);
        }

        /// <summary>
        /// Runs every second from construction, because timerUpd is enabled with a 1000 ms
        /// interval. Until Program.lampUpdater.ytvFirstComplete is set it does nothing; then it
        /// stops itself and enables the update menu item, so the rest runs only once.
        /// </summary>
        private void timerUpd_Tick(object sender, EventArgs e)
        {
            if (Program.lampUpdater.ytvFirstComplete)
            {
                timerUpd.Enabled = false;
                btnUpdatePlaylist.Enabled = true;
            }
            else
                return;

            // When there are no responses, nothing is shown.
            if (Program.lampUpdater.ytvResponse.Count > 0)
            {
                if (Program.lampUpdater.ytvResponse[0].err.Length > 0) //если есть запись err, то это err = ERR_UNKNOWN 
                {
                    lblStatus.Text = MelvoVex.LaMP.Properties.Resources.strUpdateYTUnknown;
                }
                else
                    AddRowsFromFormYtvUpdater();
            }

        }

        /// <summary>
        /// Returns without doing anything while the main form is full screen, and the responses are
        /// then left in place. Otherwise a dialog owned by frmMain lets the user choose clips.
        /// </summary>
        private void AddRowsFromFormYtvUpdater()
        {
            if (frmMain.isFullScreen)
                return;
            frmUpdateYtv frmUpd = new frmUpdateYtv();
            DialogResult dr = frmUpd.ShowDialog(frmMain);
            if (dr == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                ProgressBarInit(frmUpd);
                List<String> lst = new List<string>();
                foreach (ResponseYtvUpdater ytvResp in Program.lampUpdater.ytvResponse)
                    if (ytvResp.selected)
                        lst.Add(ytvResp.id_video);
                Program.lampUpdater.ytvResponse.Clear(); // answered: not offered again until the site is asked again

                // Before downloading, the bar is set to selectedCount / 9 by integer division: 20
                // selected clips start it at 2, and 5 clips at 0.
                ProgressBarSetVal(frmUpd.selectedCount / 9, null);
                List<YTVideo> ytvFiltered = new List<YTVideo>();   
                try
                {
                    // The chosen ids are downloaded in one call on the UI thread, which is why the
                    // progress code forces repaints.
                    ytvFiltered = YTVideo.DownloadFromLampBulk(lst);
                    Int32 count = 0;
                    foreach (YTVideo ytv in ytvFiltered)
                    {
                        ++count;
                        ProgressBarSetVal(count, frmUpd);
                        // A downloaded record is stored only if it is not null, may be embedded
                        // and has at least one subtitle description. Each record kept is marked
                        // published and saved in the folder as its id plus the extension, as a new
                        // row.
                        if (ytv != null && !ytv.noembed && ytv.descOfSubtitles.Count > 0)
                        {
                            ytv.published = true;
                            String fokpath = Globals.appData.YTVideoListFolderPath + "\\" + ytv.id_video + Globals.extFOK;
                            AddOrEditFokAndListViewRow(ytv, YTRecordAction.Add, fokpath);
                        }
                    }
                    // The update date moves only when the dialog reports its period as closed, and
                    // it is stored as UTC.
                    if (frmUpd.closePeriod)
                    {
                        //подвинуть дату обновления при успешном закрытии периода
                        Globals.ii.dt_ytv_update = DateTime.UtcNow;
                        Globals.ii.Save();
                    }
                }
                catch (Exception)
                {
                    // Any failure during download or storing ends the loop with the unknown-update
                    // status; clips stored before the failure stay.
                    lblStatus.Text = MelvoVex.LaMP.Properties.Resources.strUpdateYTUnknown;
                }
                this.Cursor = Cursors.Default;
            }
            frmUpd = null;
        } //private void AddRowsFromFormYtvUpdater()

        /// <summary>
        /// Clearing the labels first raises their TextChanged handlers, which hide the strip, so
        /// the strip is made visible only afterwards. The bar runs from 0 to the number of selected
        /// clips.
        /// </summary>
        private void ProgressBarInit(frmUpdateYtv frmUpd)
        {
            //--сбрасываем статусные строки
            lblStatus.Text = "";
            lblFilter.Text = "";
            //--убираем и выводим статусную полоску
            statusStrip1.Visible = true;
            pbarYtv.Visible = true;
            lblGet.Text = String.Format(MelvoVex.LaMP.Properties.Resources.strFrmYTRecord_NumGetClips, 0, frmUpd.selectedCount);
            pbarYtv.Minimum = 0;
            pbarYtv.Maximum = frmUpd.selectedCount;
            pbarYtv.Value = 0;
            // Update repaints now, because the download that follows blocks the UI thread and
            // would otherwise stop painting.
            statusStrip1.Update();
        }

        /// <summary>
        /// val must lie between 0 and selectedCount, since a ToolStripProgressBar throws for a
        /// value outside Minimum..Maximum. With frmUpd null, only the bar moves and lblGet keeps
        /// its text.
        /// </summary>
        private void ProgressBarSetVal(Int32 val, frmUpdateYtv frmUpd)
        {
            pbarYtv.Value = val;
            if (frmUpd != null)
                lblGet.Text = String.Format(MelvoVex.LaMP.Properties.Resources.strFrmYTRecord_NumGetClips, val, frmUpd.selectedCount);
            statusStrip1.Update();
        }

        /// <summary>
        /// Lets the user gather several clips in one dialog, then adds each returned clip in turn
        /// through AddYtvFromFormDownloadYT, so each clip that already exists brings its own
        /// overwrite question.
        /// </summary>
        private void btnSaveToLampForm_Click(object sender, EventArgs e)
        {
            frmYouTubeDownloadList frmYTList = new frmYouTubeDownloadList(YTRecordAction.Add, GetCategories(), null);
            DialogResult dr = frmYTList.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                foreach (YTVideo ytv in frmYTList.lst_ytv.Values)
                {
                    AddYtvFromFormDownloadYT(ytv);
                }
            }
            frmYTList.Dispose();
            frmYTList = null;
        }

        /// <summary>
        /// Adds a clip with a non-empty id, or offers to overwrite the stored clip with the same
        /// id.
        /// </summary>
        private void AddYtvFromFormDownloadYT(YTVideo ytv)
        {
            //--добавляем в список только, если не существует в файлах, если идентификатор
            if (ytv.id_video.Length > 0)
            {
                Boolean currentRecord = false;
                // Only rows currently shown are searched here; a clip hidden by the filter is
                // found in ytvList below.
                foreach (ListViewItem item in lvVideo.Items)
                {
                    YTVideo record = (YTVideo)item.Tag;
                    if (record.id_video == ytv.id_video)
                    {
                        currentRecord = true;
                        lvVideo.MultiSelect = false;
                        item.Selected = true;
                        lvVideo.MultiSelect = true;
                        break;
                    }
                }
                // A stored clip without a row gets its row back, selected, so it is asked about
                // and overwritten like a shown one instead of being added a second time.
                Int32 iStored = GetYtvListIndex(ytv.id_video);
                if (!currentRecord && iStored > -1)
                {
                    AddOrEditListViewRow(ytvList[iStored], YTRecordAction.Add);
                    currentRecord = true;
                }
                // An existing clip is overwritten only on Yes: the selected row, which is the
                // matching one, is rewritten and its record's file path is reused. On No, the row
                // stays selected and nothing is written.
                if (currentRecord)
                {
                    DialogResult dr = DialogBox.ShowYesNo(String.Format(MelvoVex.LaMP.Properties.Resources.strFrmYTList_ClipExist, ytv.title));
                    if (dr == DialogResult.Yes)
                    {
                        AddOrEditFokAndListViewRow(ytv, YTRecordAction.Edit, ((YTVideo)lvVideo.SelectedItems[0].Tag).local_path);
                    }
                }
                else
                if (!currentRecord)
                {
                    // A new clip is stored as the folder, a backslash, its id and the extension.
                    String fileYtv = Globals.appData.YTVideoListFolderPath + "\\" + ytv.id_video + Globals.extFOK;
                    AddOrEditFokAndListViewRow(ytv, YTRecordAction.Add, fileYtv);
                }

                // Focus returns to the list, and the selected row is scrolled into view.
                lvVideo.Focus();
                if (lvVideo.SelectedItems.Count > 0)
                    lvVideo.EnsureVisible(lvVideo.SelectedItems[0].Index);
            }
        }

        private void UpdateToLamp_TODO()
        {
            lblStatus.Text = "";
            if (lvVideo.FocusedItem == null || lvVideo.SelectedItems.Count == 0)
            {
                DialogBox.ShowWarning(MelvoVex.LaMP.Properties.Resources.strFrmYTList_ErrNoRecords);
                return;
            }
            frmInputBox frmInp = new frmInputBox(MelvoVex.LaMP.Properties.Resources.strPublisherName,
                MelvoVex.LaMP.Properties.Resources.strPublisherNameTitle, Settings.Default.PosterName);
            DialogResult dr = frmInp.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.Cancel)
            {
                lblStatus.Text = MelvoVex.LaMP.Properties.Resources.strPublishCancel;
                return;
            }
            if (frmInp.value.Length == 0)
            {
                DialogBox.ShowWarning(MelvoVex.LaMP.Properties.Resources.strPublisherNameRequire);
                return;
            }
            if (Settings.Default.PosterName != frmInp.value)
            {
                Settings.Default.PosterName = frmInp.value;
                Settings.Default.Save();
            }

            string[] lids = File.ReadAllLines("lids_no_exist.txt");
            List<String> lList = new List<string>(lids);

            Int32 cid = 0;
            String lastProc = "";
            foreach (ListViewItem lvItem in lvVideo.Items)
            {
                YTVideo ytvRecord = (YTVideo)lvItem.Tag;
                if (lList.Contains(ytvRecord.id_video))
                {
                    cid++;
                    lastProc = ytvRecord.id_video;
                    System.Threading.Thread.Sleep(500);
                    SendClipToLamp(ytvRecord);
                }
            }
            MessageBox.Show("cid=" + cid.ToString() + "; last=" + lastProc);
        }        
    }
}
