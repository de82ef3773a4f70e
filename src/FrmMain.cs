/**************************************************************************
 * Main window: the video, its controls, two subtitle lines and the translation
/***************************************************************************/

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// Plays a local file or a YouTube clip through IPlayer and shows two of its subtitle tracks
    /// in step with the position.
    /// </summary>
    public class FrmMain : Form
    {
        /// <summary>
        /// Toggled by mnuFullScreen_Click, which passes it to the player and sets the window's
        /// border and state from it.
        /// </summary>
        public bool isFullScreen = false;

        /// <summary>
        /// A language in a list: name is shown, localeName is the code behind it.
        /// </summary>
        public class CboLanguage
        {
            /// <summary>
            /// Text shown in a list, because ToString returns it.
            /// </summary>
            public string name;
            public string localeName;
            public CboLanguage(string name, string localeName) { this.name = name; this.localeName = localeName; }
            public override string ToString() { return name; }
        }

        /// <summary>
        /// The open player, null until the first clip is opened.
        /// </summary>
        internal IPlayer player;

        /// <summary>
        /// The player's subtitle tracks; item i + 1 of each subtitle list is track i, item 0 is "none".
        /// </summary>
        List<KeyValuePair<string, SubStoreType>> subPaths = new List<KeyValuePair<string, SubStoreType>>();
        /// <summary>
        /// The frames shown on each line (index 0 is the first line). ReadSubFrames replaces a list
        /// whenever that line's track or offset changes, and ShowPosition searches it.
        /// </summary>
        List<SubFrame>[] subFrames = { new List<SubFrame>(), new List<SubFrame>() };
        /// <summary>
        /// Per-line shift applied when frames are read. It is loaded from the player for the chosen
        /// track and moved in steps of 500 ms.
        /// </summary>
        TimeSpan[] subOffsets = new TimeSpan[2];
        /// <summary>
        /// These three arrays are indexed by line number, so the combo and button handlers can be
        /// shared by both lines.
        /// </summary>
        ComboBox[] cboSubs;
        Label[] lblSubs;
        Label[] lblOffsets;

        /// <summary>
        /// The YouTube page's player states -1..5, indexed by state + 1.
        /// </summary>
        static readonly string[] ytStates = { "Unstarted", "Ended", "Playing", "Paused", "Buffering", "", "Cued" };

        /// <summary>
        /// Playback controls stay disabled until OpenPlayer succeeds.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
            cboSubs = new ComboBox[] { cboSub1, cboSub2 };
            lblSubs = new Label[] { lblSub1, lblSub2 };
            lblOffsets = new Label[] { lblOffset1, lblOffset2 };
            EnablePlayback(false);
        }

        #region Opening

        private void mnuOpenFile_Click(object sender, EventArgs e)
        {
            if (dlgOpenFile.ShowDialog(this) == DialogResult.OK)
                OpenFile(dlgOpenFile.FileName);
        }

        internal void OpenFile(string path)
        {
            OpenPlayer(new FilePlayer(this, pnlVideo, path));
        }

        private void mnuYouTube_Click(object sender, EventArgs e)
        {
            using (frmYouTubeList frmYTList = new frmYouTubeList(this))
            {
                // OK with no selection opens nothing, and the current clip keeps playing.
                if (frmYTList.ShowDialog(this) == DialogResult.OK && frmYTList.selectedYTVideo != null)
                    OpenPlayer(new YouTubePlayer(this, pnlVideo, frmYTList.selectedYTVideo));
            }
        }

        /// <summary>
        /// Closes the previous player and opens the new one in the video area with its audio
        /// tracks and subtitle tracks.
        /// </summary>
        void OpenPlayer(IPlayer newPlayer)
        {
            // The previous clip is closed before its reference is replaced.
            if (player != null)
                player.Close();
            player = newPlayer;
            // Handlers are attached before Open, so any event Open raises (the title, an error
            // message, a state) reaches this form.
            player.OpenMedia += player_OpenMedia;
            player.ErrorMedia += player_ErrorMedia;
            player.StateMedia += player_StateMedia;

            player.Open();
            ShowState();
            // A failed open drops the player so ShowPosition and the resize handler skip it. It
            // also empties both lines and disables the controls. ShowState ran first, so the
            // status still shows the error.
            if (player.currentState == PlayState.Error)
            {
                player = null;
                subFrames = new List<SubFrame>[] { new List<SubFrame>(), new List<SubFrame>() };
                lblSub1.Text = lblSub2.Text = "";
                EnablePlayback(false);
                return;
            }

            // Fits the video to the current size of the area, since no resize event follows the
            // open.
            player.ResizeVideoByControl(pnlVideoArea.ClientSize);
            EnablePlayback(true);
            // The Mute check mark is cleared for the new clip.
            mnuMute.Checked = false;

            // The audio menu is rebuilt for each clip. Each item's Tag holds the track key that
            // mnuAudioTrack_Click reads back.
            mnuAudio.DropDownItems.Clear();
            foreach (KeyValuePair<int, string> track in player.audioTracks)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(track.Value);
                item.Tag = track.Key;
                item.Checked = track.Key == player.currentAudioTrack;
                item.Click += mnuAudioTrack_Click;
                mnuAudio.DropDownItems.Add(item);
            }

            // Line 1 shows the first track and line 2 the second, when there are that many.
            subPaths = player.GetSubtitlesAllPaths();
            for (int line = 0; line < 2; line++)
            {
                cboSubs[line].Items.Clear();
                cboSubs[line].Items.Add("(none)");
                foreach (KeyValuePair<string, SubStoreType> sub in subPaths)
                    cboSubs[line].Items.Add(sub.Value == SubStoreType.Srt ? Path.GetFileName(sub.Key) : sub.Key);
                cboSubs[line].SelectedIndex = line < subPaths.Count ? line + 1 : 0;
            }
            ShowPosition();
        }

        private void player_OpenMedia(object sender, OpenMediaEventArgs e)
        {
            Text = e.Name;
        }

        private void player_ErrorMedia(object sender, ErrorMediaEventArgs e)
        {
            DialogBox.ShowError(e.msg);
        }

        private void player_StateMedia(object sender, StateMediaEventArgs e)
        {
            // The state is shifted by one to index the table: -1 gives "Unstarted", 1 gives
            // "Playing", 4 gives the empty entry. A value outside -1..5, such as 7, is shown as
            // its number.
            lblStatus.Text = (e.state >= -1 && e.state <= 5) ? ytStates[e.state + 1] : e.state.ToString();
        }

        /// <summary>
        /// The controls and the Play menu's items (their shortcut keys too) work only with a player.
        /// </summary>
        void EnablePlayback(bool on)
        {
            // Disabling the panel disables every control inside it. The menu items are set one by
            // one so their shortcut keys stop working too.
            pnlControls.Enabled = on;
            foreach (ToolStripItem item in mnuPlayback.DropDownItems)
                item.Enabled = on;
        }

        void ShowState()
        {
            lblStatus.Text = player.currentState.ToString();
        }

        #endregion

        #region Playback

        private void btnPlay_Click(object sender, EventArgs e)
        {
            player.Play();
            ShowState();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            player.Pause();
            ShowState();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            player.Stop();
            ShowState();
            // Refreshes the bar and subtitles at once, without waiting for the next timer tick.
            ShowPosition();
        }

        private void trackPosition_Scroll(object sender, EventArgs e)
        {
            // The bar's value is in milliseconds, because ShowPosition sets its Maximum from the
            // duration in milliseconds.
            player.SetCurrentPosition(trackPosition.Value);
            ShowPosition();
        }

        private void mnuVolumeUp_Click(object sender, EventArgs e)
        {
            // IncDecVolume returns the resulting level, which is shown as a percentage.
            lblVolume.Text = "Volume " + player.IncDecVolume(+10) + "%";
        }

        private void mnuVolumeDown_Click(object sender, EventArgs e)
        {
            lblVolume.Text = "Volume " + player.IncDecVolume(-10) + "%";
        }

        private void mnuMute_Click(object sender, EventArgs e)
        {
            // Mute uses CheckOnClick, so Checked has already been toggled when Click runs and
            // holds the new state.
            player.SetMute(mnuMute.Checked);
        }

        private void mnuFullScreen_Click(object sender, EventArgs e)
        {
            isFullScreen = !isFullScreen;
            player.SetFullScreen(isFullScreen);
            mnuFullScreen.Checked = isFullScreen;
            // No border plus maximized makes the window cover the screen; Sizable plus Normal
            // restores it.
            FormBorderStyle = isFullScreen ? FormBorderStyle.None : FormBorderStyle.Sizable;
            WindowState = isFullScreen ? FormWindowState.Maximized : FormWindowState.Normal;
        }

        private void mnuAudioTrack_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem chosen = (ToolStripMenuItem)sender;
            player.EnableAudioTrack((int)chosen.Tag);
            // Only the clicked track keeps a check mark.
            foreach (ToolStripMenuItem item in mnuAudio.DropDownItems)
                item.Checked = item == chosen;
        }

        private void pnlVideoArea_Resize(object sender, EventArgs e)
        {
            // The panel can resize before any clip is open or after a failed open.
            if (player != null)
                player.ResizeVideoByControl(pnlVideoArea.ClientSize);
        }

        private void tmrPosition_Tick(object sender, EventArgs e)
        {
            // Runs every 200 ms, so subtitles change within that much of their start or end.
            ShowPosition();
        }

        /// <summary>
        /// Position bar, "position / duration" and the subtitle frame of each line at the position.
        /// </summary>
        internal void ShowPosition()
        {
            if (player == null)
                return;
            // Negative values from the player become 0.
            int pos = Math.Max(player.GetCurrentPosition(), 0), dur = Math.Max(player.GetDuration(), 0);
            // Maximum is set before Value, because a TrackBar rejects a Value above its Maximum.
            // Min keeps a position past the end on the bar: pos 65000 with dur 60000 puts the bar
            // at 60000.
            trackPosition.Maximum = dur;
            trackPosition.Value = Math.Min(pos, dur);
            lblPosition.Text = Utilities.TimeSpanString(TimeSpan.FromMilliseconds(pos)) + " / " + Utilities.TimeSpanString(TimeSpan.FromMilliseconds(dur));

            TimeSpan at = TimeSpan.FromMilliseconds(pos);
            for (int line = 0; line < 2; line++)
            {
                // The interval is half-open. A frame ending at 5 s and the next starting at 5 s
                // never both match; at exactly 5 s the second one is shown. Find returns the first
                // match, or null when none covers the position.
                SubFrame frame = subFrames[line].Find(sf => sf.startPosition <= at && at < sf.endPosition);
                // A frame's text ends with the line break of its last line.
                lblSubs[line].Text = frame != null ? frame.text.TrimEnd() : "";
            }
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the player so it does not keep playing after the window goes.
            if (player != null)
                player.Close();
        }

        #endregion

        #region Subtitles and translation

        /// <summary>
        /// The track chosen on a line; an empty key for "none".
        /// </summary>
        KeyValuePair<string, SubStoreType> SubKey(int line)
        {
            int i = cboSubs[line].SelectedIndex;
            // Combo index i maps to subPaths[i - 1], because item 0 is "(none)": index 2 gives
            // subPaths[1]. Index 0, and -1 with nothing selected, give the empty key.
            return i > 0 ? subPaths[i - 1] : new KeyValuePair<string, SubStoreType>("", SubStoreType.Srt);
        }

        private void cboSub_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler is shared by both combos. IndexOf gives 0 for cboSub1 and 1 for cboSub2.
            int line = Array.IndexOf(cboSubs, sender);
            KeyValuePair<string, SubStoreType> key = SubKey(line);
            // The offset must be loaded before ReadSubFrames, which passes subOffsets[line] to
            // GetSubFrames.
            subOffsets[line] = TimeSpan.FromMilliseconds(player.GetSubOffset(key));
            ReadSubFrames(line);
            ShowPosition();
        }

        void ReadSubFrames(int line)
        {
            KeyValuePair<string, SubStoreType> key = SubKey(line);
            // "None" yields an empty list, so ShowPosition blanks that line.
            subFrames[line] = key.Key.Length > 0 ? player.GetSubFrames(key, subOffsets[line]) : new List<SubFrame>();
            // Positive, negative and zero sections: 1.5 shows "+1.5 s", -0.5 shows "-0.5 s", and
            // zero shows "0.0 s".
            lblOffsets[line].Text = subOffsets[line].TotalSeconds.ToString("+0.0;-0.0;0.0") + " s";
        }

        /// <summary>
        /// The - and + buttons of both lines: half a second earlier or later, saved for the track.
        /// </summary>
        private void btnSubOffset_Click(object sender, EventArgs e)
        {
            int line = (sender == btnSub1Minus || sender == btnSub1Plus) ? 0 : 1;
            KeyValuePair<string, SubStoreType> key = SubKey(line);
            // A line with no track has nothing to shift or save, so its offset stays as it was.
            if (key.Key.Length == 0)
                return;
            // Example: from 0.0, two clicks on "-" give -1.0 s and "+" then brings it to -0.5 s.
            subOffsets[line] += TimeSpan.FromMilliseconds((sender == btnSub1Minus || sender == btnSub2Minus) ? -500 : 500);
            ReadSubFrames(line);
            ShowPosition();
            // The new offset is already applied to the display, so a failed save only shows its
            // message and the shift stays in effect while the program runs.
            try
            {
                player.SaveSubOffset(key, subOffsets[line]);
            }
            catch (Exception ex)
            {
                DialogBox.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Translates the first line from its track's language (when the file name or id gives
        /// one, as movie.en.srt does) into the program's language.
        /// </summary>
        private void btnTranslate_Click(object sender, EventArgs e)
        {
            KeyValuePair<string, SubStoreType> key = SubKey(0);
            // For a file the language is the second extension: "movie.en.srt" loses ".srt" to
            // "movie.en", whose extension ".en" becomes "en". "movie.srt" and the empty "none" key
            // both give "".
            string lang = key.Value == SubStoreType.YT_CC ? YTVideo.GetLangFromIdSub(key.Key)
                : Path.GetExtension(Path.GetFileNameWithoutExtension(key.Key)).TrimStart('.');
            // A code Utilities does not recognise is passed as an empty language rather than as
            // the guessed text.
            if (Utilities.GetLanguageNameByLangCode(lang, LangView.Short).Length == 0)
                lang = "";

            BingTranslator translator = new BingTranslator();
            // Translates whatever the first line shows at this moment, including an empty label.
            string text = translator.Translate(lblSub1.Text, lang, TaskInfo.ti.appLang);
            // An empty result shows the translator's error text instead.
            lblTranslation.Text = text.Length > 0 ? text : translator.error;
        }

        private void mnuHelpShow_Click(object sender, EventArgs e)
        {
            using (frmHelp frm = new frmHelp())
                frm.ShowDialog(this);
        }

        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenFile;
        private System.Windows.Forms.ToolStripMenuItem mnuYouTube;
        private System.Windows.Forms.ToolStripMenuItem mnuPlayback;
        private System.Windows.Forms.ToolStripMenuItem mnuVolumeUp;
        private System.Windows.Forms.ToolStripMenuItem mnuVolumeDown;
        private System.Windows.Forms.ToolStripMenuItem mnuMute;
        private System.Windows.Forms.ToolStripMenuItem mnuFullScreen;
        private System.Windows.Forms.ToolStripMenuItem mnuAudio;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        internal System.Windows.Forms.ToolStripMenuItem mnuHelpShow;
        private System.Windows.Forms.Panel pnlVideoArea;
        private System.Windows.Forms.Panel pnlVideo;
        private System.Windows.Forms.Panel pnlControls;
        internal System.Windows.Forms.TrackBar trackPosition;
        internal System.Windows.Forms.Label lblPosition;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Button btnStop;
        internal System.Windows.Forms.Button btnTranslate;
        private System.Windows.Forms.ComboBox cboSub1;
        internal System.Windows.Forms.Button btnSub1Minus;
        internal System.Windows.Forms.Label lblOffset1;
        private System.Windows.Forms.Button btnSub1Plus;
        internal System.Windows.Forms.Label lblSub1;
        private System.Windows.Forms.ComboBox cboSub2;
        private System.Windows.Forms.Button btnSub2Minus;
        private System.Windows.Forms.Label lblOffset2;
        private System.Windows.Forms.Button btnSub2Plus;
        private System.Windows.Forms.Label lblSub2;
        internal System.Windows.Forms.Label lblTranslation;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblVolume;
        private System.Windows.Forms.Timer tmrPosition;
        private System.Windows.Forms.OpenFileDialog dlgOpenFile;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the position timer, which is disposed with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuYouTube = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPlayback = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVolumeUp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVolumeDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMute = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAudio = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpShow = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlVideoArea = new System.Windows.Forms.Panel();
            this.pnlVideo = new System.Windows.Forms.Panel();
            this.pnlControls = new System.Windows.Forms.Panel();
            this.trackPosition = new System.Windows.Forms.TrackBar();
            this.lblPosition = new System.Windows.Forms.Label();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnTranslate = new System.Windows.Forms.Button();
            this.cboSub1 = new System.Windows.Forms.ComboBox();
            this.btnSub1Minus = new System.Windows.Forms.Button();
            this.lblOffset1 = new System.Windows.Forms.Label();
            this.btnSub1Plus = new System.Windows.Forms.Button();
            this.lblSub1 = new System.Windows.Forms.Label();
            this.cboSub2 = new System.Windows.Forms.ComboBox();
            this.btnSub2Minus = new System.Windows.Forms.Button();
            this.lblOffset2 = new System.Windows.Forms.Label();
            this.btnSub2Plus = new System.Windows.Forms.Button();
            this.lblSub2 = new System.Windows.Forms.Label();
            this.lblTranslation = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblVolume = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrPosition = new System.Windows.Forms.Timer(this.components);
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip.SuspendLayout();
            this.pnlVideoArea.SuspendLayout();
            this.pnlControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackPosition)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.BackColor = System.Drawing.Color.Lavender;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuPlayback,
            this.mnuHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(800, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpenFile,
            this.mnuYouTube});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            // 
            // mnuOpenFile
            // 
            this.mnuOpenFile.Name = "mnuOpenFile";
            this.mnuOpenFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.mnuOpenFile.Text = "&Open file...";
            this.mnuOpenFile.Click += new System.EventHandler(this.mnuOpenFile_Click);
            // 
            // mnuYouTube
            // 
            this.mnuYouTube.Name = "mnuYouTube";
            this.mnuYouTube.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.mnuYouTube.Text = "&YouTube...";
            this.mnuYouTube.Click += new System.EventHandler(this.mnuYouTube_Click);
            // 
            // mnuPlayback
            // 
            this.mnuPlayback.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuVolumeUp,
            this.mnuVolumeDown,
            this.mnuMute,
            this.mnuFullScreen,
            this.mnuAudio});
            this.mnuPlayback.Name = "mnuPlayback";
            this.mnuPlayback.Text = "&Play";
            // 
            // mnuVolumeUp
            // 
            this.mnuVolumeUp.Name = "mnuVolumeUp";
            this.mnuVolumeUp.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up)));
            this.mnuVolumeUp.Text = "Volume &up";
            this.mnuVolumeUp.Click += new System.EventHandler(this.mnuVolumeUp_Click);
            // 
            // mnuVolumeDown
            // 
            this.mnuVolumeDown.Name = "mnuVolumeDown";
            this.mnuVolumeDown.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down)));
            this.mnuVolumeDown.Text = "Volume &down";
            this.mnuVolumeDown.Click += new System.EventHandler(this.mnuVolumeDown_Click);
            // 
            // mnuMute
            // 
            this.mnuMute.CheckOnClick = true;
            this.mnuMute.Name = "mnuMute";
            this.mnuMute.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.mnuMute.Text = "&Mute";
            this.mnuMute.Click += new System.EventHandler(this.mnuMute_Click);
            // 
            // mnuFullScreen
            // 
            this.mnuFullScreen.Name = "mnuFullScreen";
            this.mnuFullScreen.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.mnuFullScreen.Text = "&Full screen";
            this.mnuFullScreen.Click += new System.EventHandler(this.mnuFullScreen_Click);
            // 
            // mnuAudio
            // 
            this.mnuAudio.Name = "mnuAudio";
            this.mnuAudio.Text = "&Audio track";
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpShow});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpShow
            // 
            this.mnuHelpShow.Name = "mnuHelpShow";
            this.mnuHelpShow.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.mnuHelpShow.Text = "&Help...";
            this.mnuHelpShow.Click += new System.EventHandler(this.mnuHelpShow_Click);
            // 
            // pnlVideoArea
            // 
            this.pnlVideoArea.BackColor = System.Drawing.Color.Black;
            this.pnlVideoArea.Controls.Add(this.pnlVideo);
            this.pnlVideoArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlVideoArea.Location = new System.Drawing.Point(0, 24);
            this.pnlVideoArea.Name = "pnlVideoArea";
            this.pnlVideoArea.Size = new System.Drawing.Size(800, 390);
            this.pnlVideoArea.TabIndex = 1;
            this.pnlVideoArea.Resize += new System.EventHandler(this.pnlVideoArea_Resize);
            // 
            // pnlVideo
            // 
            this.pnlVideo.BackColor = System.Drawing.Color.Black;
            this.pnlVideo.Location = new System.Drawing.Point(0, 0);
            this.pnlVideo.Name = "pnlVideo";
            this.pnlVideo.Size = new System.Drawing.Size(800, 390);
            this.pnlVideo.TabIndex = 0;
            // 
            // pnlControls
            // 
            this.pnlControls.BackColor = System.Drawing.Color.Lavender;
            this.pnlControls.Controls.Add(this.trackPosition);
            this.pnlControls.Controls.Add(this.lblPosition);
            this.pnlControls.Controls.Add(this.btnPlay);
            this.pnlControls.Controls.Add(this.btnPause);
            this.pnlControls.Controls.Add(this.btnStop);
            this.pnlControls.Controls.Add(this.btnTranslate);
            this.pnlControls.Controls.Add(this.cboSub1);
            this.pnlControls.Controls.Add(this.btnSub1Minus);
            this.pnlControls.Controls.Add(this.lblOffset1);
            this.pnlControls.Controls.Add(this.btnSub1Plus);
            this.pnlControls.Controls.Add(this.lblSub1);
            this.pnlControls.Controls.Add(this.cboSub2);
            this.pnlControls.Controls.Add(this.btnSub2Minus);
            this.pnlControls.Controls.Add(this.lblOffset2);
            this.pnlControls.Controls.Add(this.btnSub2Plus);
            this.pnlControls.Controls.Add(this.lblSub2);
            this.pnlControls.Controls.Add(this.lblTranslation);
            this.pnlControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlControls.Location = new System.Drawing.Point(0, 414);
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Size = new System.Drawing.Size(800, 204);
            this.pnlControls.TabIndex = 2;
            // 
            // trackPosition
            // 
            this.trackPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.trackPosition.AutoSize = false;
            this.trackPosition.LargeChange = 10000;
            this.trackPosition.Location = new System.Drawing.Point(4, 4);
            this.trackPosition.Maximum = 0;
            this.trackPosition.Name = "trackPosition";
            this.trackPosition.Size = new System.Drawing.Size(682, 26);
            this.trackPosition.SmallChange = 1000;
            this.trackPosition.TabIndex = 0;
            this.trackPosition.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackPosition.Scroll += new System.EventHandler(this.trackPosition_Scroll);
            // 
            // lblPosition
            // 
            this.lblPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPosition.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblPosition.Location = new System.Drawing.Point(690, 8);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new System.Drawing.Size(104, 18);
            this.lblPosition.TabIndex = 1;
            this.lblPosition.Text = "0:00 / 0:00";
            this.lblPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnPlay
            // 
            this.btnPlay.Location = new System.Drawing.Point(8, 34);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(75, 23);
            this.btnPlay.TabIndex = 2;
            this.btnPlay.Text = "Play";
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnPause
            // 
            this.btnPause.Location = new System.Drawing.Point(89, 34);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(75, 23);
            this.btnPause.TabIndex = 3;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(170, 34);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 4;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnTranslate
            // 
            this.btnTranslate.Location = new System.Drawing.Point(8, 162);
            this.btnTranslate.Name = "btnTranslate";
            this.btnTranslate.Size = new System.Drawing.Size(75, 23);
            this.btnTranslate.TabIndex = 15;
            this.btnTranslate.Text = "Translate";
            this.btnTranslate.UseVisualStyleBackColor = true;
            this.btnTranslate.Click += new System.EventHandler(this.btnTranslate_Click);
            // 
            // cboSub1
            // 
            this.cboSub1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSub1.Location = new System.Drawing.Point(8, 66);
            this.cboSub1.Name = "cboSub1";
            this.cboSub1.Size = new System.Drawing.Size(150, 21);
            this.cboSub1.TabIndex = 5;
            this.cboSub1.SelectedIndexChanged += new System.EventHandler(this.cboSub_SelectedIndexChanged);
            // 
            // btnSub1Minus
            // 
            this.btnSub1Minus.Location = new System.Drawing.Point(164, 65);
            this.btnSub1Minus.Name = "btnSub1Minus";
            this.btnSub1Minus.Size = new System.Drawing.Size(24, 23);
            this.btnSub1Minus.TabIndex = 6;
            this.btnSub1Minus.Text = "-";
            this.btnSub1Minus.UseVisualStyleBackColor = true;
            this.btnSub1Minus.Click += new System.EventHandler(this.btnSubOffset_Click);
            // 
            // lblOffset1
            // 
            this.lblOffset1.Location = new System.Drawing.Point(188, 70);
            this.lblOffset1.Name = "lblOffset1";
            this.lblOffset1.Size = new System.Drawing.Size(46, 13);
            this.lblOffset1.TabIndex = 7;
            this.lblOffset1.Text = "0.0 s";
            this.lblOffset1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSub1Plus
            // 
            this.btnSub1Plus.Location = new System.Drawing.Point(234, 65);
            this.btnSub1Plus.Name = "btnSub1Plus";
            this.btnSub1Plus.Size = new System.Drawing.Size(24, 23);
            this.btnSub1Plus.TabIndex = 8;
            this.btnSub1Plus.Text = "+";
            this.btnSub1Plus.UseVisualStyleBackColor = true;
            this.btnSub1Plus.Click += new System.EventHandler(this.btnSubOffset_Click);
            // 
            // lblSub1
            // 
            this.lblSub1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSub1.BackColor = System.Drawing.Color.White;
            this.lblSub1.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lblSub1.Location = new System.Drawing.Point(266, 62);
            this.lblSub1.Name = "lblSub1";
            this.lblSub1.Size = new System.Drawing.Size(526, 44);
            this.lblSub1.TabIndex = 9;
            this.lblSub1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboSub2
            // 
            this.cboSub2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSub2.Location = new System.Drawing.Point(8, 116);
            this.cboSub2.Name = "cboSub2";
            this.cboSub2.Size = new System.Drawing.Size(150, 21);
            this.cboSub2.TabIndex = 10;
            this.cboSub2.SelectedIndexChanged += new System.EventHandler(this.cboSub_SelectedIndexChanged);
            // 
            // btnSub2Minus
            // 
            this.btnSub2Minus.Location = new System.Drawing.Point(164, 115);
            this.btnSub2Minus.Name = "btnSub2Minus";
            this.btnSub2Minus.Size = new System.Drawing.Size(24, 23);
            this.btnSub2Minus.TabIndex = 11;
            this.btnSub2Minus.Text = "-";
            this.btnSub2Minus.UseVisualStyleBackColor = true;
            this.btnSub2Minus.Click += new System.EventHandler(this.btnSubOffset_Click);
            // 
            // lblOffset2
            // 
            this.lblOffset2.Location = new System.Drawing.Point(188, 120);
            this.lblOffset2.Name = "lblOffset2";
            this.lblOffset2.Size = new System.Drawing.Size(46, 13);
            this.lblOffset2.TabIndex = 12;
            this.lblOffset2.Text = "0.0 s";
            this.lblOffset2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSub2Plus
            // 
            this.btnSub2Plus.Location = new System.Drawing.Point(234, 115);
            this.btnSub2Plus.Name = "btnSub2Plus";
            this.btnSub2Plus.Size = new System.Drawing.Size(24, 23);
            this.btnSub2Plus.TabIndex = 13;
            this.btnSub2Plus.Text = "+";
            this.btnSub2Plus.UseVisualStyleBackColor = true;
            this.btnSub2Plus.Click += new System.EventHandler(this.btnSubOffset_Click);
            // 
            // lblSub2
            // 
            this.lblSub2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSub2.BackColor = System.Drawing.Color.White;
            this.lblSub2.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lblSub2.Location = new System.Drawing.Point(266, 112);
            this.lblSub2.Name = "lblSub2";
            this.lblSub2.Size = new System.Drawing.Size(526, 44);
            this.lblSub2.TabIndex = 14;
            this.lblSub2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTranslation
            // 
            this.lblTranslation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTranslation.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lblTranslation.Location = new System.Drawing.Point(266, 162);
            this.lblTranslation.Name = "lblTranslation";
            this.lblTranslation.Size = new System.Drawing.Size(526, 38);
            this.lblTranslation.TabIndex = 16;
            this.lblTranslation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.Lavender;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.lblVolume});
            this.statusStrip.Location = new System.Drawing.Point(0, 618);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(800, 22);
            this.statusStrip.TabIndex = 3;
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Spring = true;
            this.lblStatus.Text = "No media";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVolume
            // 
            this.lblVolume.Name = "lblVolume";
            // 
            // tmrPosition
            // 
            this.tmrPosition.Enabled = true;
            this.tmrPosition.Interval = 200;
            this.tmrPosition.Tick += new System.EventHandler(this.tmrPosition_Tick);
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.Filter = "Video files|*.avi;*.mp4;*.mkv;*.wmv;*.mpg;*.mpeg;*.mov;*.flv|All files|*.*";
            this.dlgOpenFile.Title = "Open file";
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(800, 640);
            this.Controls.Add(this.pnlVideoArea);
            this.Controls.Add(this.pnlControls);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Media player";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.pnlVideoArea.ResumeLayout(false);
            this.pnlControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackPosition)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
