namespace MelvoVex.LaMP
{
    partial class frmYouTubeList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmYouTubeList));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.cboCategory = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cboCalendar = new System.Windows.Forms.ComboBox();
            this.chboxShowDate = new System.Windows.Forms.CheckBox();
            this.calendar = new System.Windows.Forms.DateTimePicker();
            this.chboxOnlyNopublished = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cboLanguageSub2 = new System.Windows.Forms.ComboBox();
            this.btnApplyFilter = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cboLanguageSub1 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cboLanguageClip = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlYTList = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblFilter = new System.Windows.Forms.ToolStripStatusLabel();
            this.pbarYtv = new System.Windows.Forms.ToolStripProgressBar();
            this.lblGet = new System.Windows.Forms.ToolStripStatusLabel();
            this.lvVideo = new System.Windows.Forms.ListView();
            this.clmTitle = new System.Windows.Forms.ColumnHeader();
            this.clmDuration = new System.Windows.Forms.ColumnHeader();
            this.clmLang = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnOK = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnView = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuPlaylist = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnUpdatePlaylist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuShowOnDate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuShowAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.импортToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSaveToLampForm = new System.Windows.Forms.ToolStripButton();
            this.btnSaveToLamp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnToFavorite = new System.Windows.Forms.ToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timerUpd = new System.Windows.Forms.Timer(this.components);
            this.pnlMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlYTList.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.BackColor = System.Drawing.Color.Lavender;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlMain.Controls.Add(this.cboCategory);
            this.pnlMain.Controls.Add(this.label6);
            this.pnlMain.Controls.Add(this.cboCalendar);
            this.pnlMain.Controls.Add(this.chboxShowDate);
            this.pnlMain.Controls.Add(this.calendar);
            this.pnlMain.Controls.Add(this.chboxOnlyNopublished);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Controls.Add(this.groupBox1);
            this.pnlMain.Controls.Add(this.pnlYTList);
            this.pnlMain.Name = "pnlMain";
            // 
            // cboCategory
            // 
            this.cboCategory.BackColor = System.Drawing.Color.Lavender;
            this.cboCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboCategory, "cboCategory");
            this.cboCategory.FormattingEnabled = true;
            this.cboCategory.Name = "cboCategory";
            this.cboCategory.SelectedIndexChanged += new System.EventHandler(this.cboCategory_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cboCalendar
            // 
            this.cboCalendar.BackColor = System.Drawing.Color.Lavender;
            this.cboCalendar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboCalendar, "cboCalendar");
            this.cboCalendar.FormattingEnabled = true;
            this.cboCalendar.Name = "cboCalendar";
            this.toolTip1.SetToolTip(this.cboCalendar, resources.GetString("cboCalendar.ToolTip"));
            this.cboCalendar.SelectedIndexChanged += new System.EventHandler(this.cboCalendar_SelectedIndexChanged);
            // 
            // chboxShowDate
            // 
            resources.ApplyResources(this.chboxShowDate, "chboxShowDate");
            this.chboxShowDate.Name = "chboxShowDate";
            this.toolTip1.SetToolTip(this.chboxShowDate, resources.GetString("chboxShowDate.ToolTip"));
            this.chboxShowDate.UseVisualStyleBackColor = true;
            this.chboxShowDate.CheckedChanged += new System.EventHandler(this.chboxShowDate_CheckedChanged);
            // 
            // calendar
            // 
            resources.ApplyResources(this.calendar, "calendar");
            this.calendar.Name = "calendar";
            this.calendar.ValueChanged += new System.EventHandler(this.calendar_ValueChanged);
            // 
            // chboxOnlyNopublished
            // 
            resources.ApplyResources(this.chboxOnlyNopublished, "chboxOnlyNopublished");
            this.chboxOnlyNopublished.Name = "chboxOnlyNopublished";
            this.toolTip1.SetToolTip(this.chboxOnlyNopublished, resources.GetString("chboxOnlyNopublished.ToolTip"));
            this.chboxOnlyNopublished.UseVisualStyleBackColor = true;
            this.chboxOnlyNopublished.CheckedChanged += new System.EventHandler(this.chboxOnlyNopublished_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cboLanguageSub2);
            this.groupBox1.Controls.Add(this.btnApplyFilter);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cboLanguageSub1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cboLanguageClip);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cboLanguageSub2
            // 
            this.cboLanguageSub2.BackColor = System.Drawing.Color.Lavender;
            this.cboLanguageSub2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboLanguageSub2, "cboLanguageSub2");
            this.cboLanguageSub2.FormattingEnabled = true;
            this.cboLanguageSub2.Name = "cboLanguageSub2";
            // 
            // btnApplyFilter
            // 
            resources.ApplyResources(this.btnApplyFilter, "btnApplyFilter");
            this.btnApplyFilter.Name = "btnApplyFilter";
            this.btnApplyFilter.UseVisualStyleBackColor = true;
            this.btnApplyFilter.Click += new System.EventHandler(this.btnApplyFilter_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cboLanguageSub1
            // 
            this.cboLanguageSub1.BackColor = System.Drawing.Color.Lavender;
            this.cboLanguageSub1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboLanguageSub1, "cboLanguageSub1");
            this.cboLanguageSub1.FormattingEnabled = true;
            this.cboLanguageSub1.Name = "cboLanguageSub1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cboLanguageClip
            // 
            this.cboLanguageClip.BackColor = System.Drawing.Color.Lavender;
            this.cboLanguageClip.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboLanguageClip, "cboLanguageClip");
            this.cboLanguageClip.FormattingEnabled = true;
            this.cboLanguageClip.Name = "cboLanguageClip";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pnlYTList
            // 
            this.pnlYTList.Controls.Add(this.statusStrip1);
            this.pnlYTList.Controls.Add(this.lvVideo);
            this.pnlYTList.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.pnlYTList, "pnlYTList");
            this.pnlYTList.Name = "pnlYTList";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.lblFilter,
            this.pbarYtv,
            this.lblGet});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.TextChanged += new System.EventHandler(this.lblStatus_TextChanged);
            // 
            // lblFilter
            // 
            this.lblFilter.Name = "lblFilter";
            resources.ApplyResources(this.lblFilter, "lblFilter");
            this.lblFilter.TextChanged += new System.EventHandler(this.lblFilter_TextChanged);
            // 
            // pbarYtv
            // 
            this.pbarYtv.Name = "pbarYtv";
            resources.ApplyResources(this.pbarYtv, "pbarYtv");
            // 
            // lblGet
            // 
            this.lblGet.Name = "lblGet";
            resources.ApplyResources(this.lblGet, "lblGet");
            // 
            // lvVideo
            // 
            this.lvVideo.BackColor = System.Drawing.Color.Lavender;
            this.lvVideo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmTitle,
            this.clmDuration,
            this.clmLang});
            resources.ApplyResources(this.lvVideo, "lvVideo");
            this.lvVideo.FullRowSelect = true;
            this.lvVideo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvVideo.HideSelection = false;
            this.lvVideo.Name = "lvVideo";
            this.lvVideo.ShowItemToolTips = true;
            this.lvVideo.UseCompatibleStateImageBehavior = false;
            this.lvVideo.View = System.Windows.Forms.View.Details;
            this.lvVideo.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvVideo_ItemSelectionChanged);
            this.lvVideo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvVideo_KeyDown);
            this.lvVideo.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvVideo_MouseDoubleClick);
            // 
            // clmTitle
            // 
            resources.ApplyResources(this.clmTitle, "clmTitle");
            // 
            // clmDuration
            // 
            resources.ApplyResources(this.clmDuration, "clmDuration");
            // 
            // clmLang
            // 
            resources.ApplyResources(this.clmLang, "clmLang");
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOK,
            this.toolStripSeparator2,
            this.btnView,
            this.toolStripSeparator1,
            this.menuPlaylist,
            this.toolStripSeparator3,
            this.btnSaveToLampForm,
            this.btnSaveToLamp,
            this.toolStripSeparator4,
            this.btnClose,
            this.btnToFavorite});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Lavender;
            this.btnOK.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnView
            // 
            this.btnView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnView, "btnView");
            this.btnView.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.btnView.Name = "btnView";
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuPlaylist
            // 
            this.menuPlaylist.AutoToolTip = false;
            this.menuPlaylist.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuPlaylist.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnUpdatePlaylist,
            this.menuShowOnDate,
            this.toolStripSeparator5,
            this.btnAdd,
            this.btnEdit,
            this.btnRemove,
            this.импортToolStripMenuItem});
            resources.ApplyResources(this.menuPlaylist, "menuPlaylist");
            this.menuPlaylist.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.menuPlaylist.Name = "menuPlaylist";
            this.menuPlaylist.MouseEnter += new System.EventHandler(this.menuPlaylist_MouseEnter);
            // 
            // btnUpdatePlaylist
            // 
            resources.ApplyResources(this.btnUpdatePlaylist, "btnUpdatePlaylist");
            this.btnUpdatePlaylist.Name = "btnUpdatePlaylist";
            this.btnUpdatePlaylist.Click += new System.EventHandler(this.btnUpdatePlaylist_Click);
            // 
            // menuShowOnDate
            // 
            this.menuShowOnDate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuShowAll,
            this.toolStripSeparator6});
            this.menuShowOnDate.Name = "menuShowOnDate";
            resources.ApplyResources(this.menuShowOnDate, "menuShowOnDate");
            this.menuShowOnDate.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuShowOnDate_DropDownItemClicked);
            // 
            // menuShowAll
            // 
            this.menuShowAll.Checked = true;
            this.menuShowAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuShowAll.Name = "menuShowAll";
            resources.ApplyResources(this.menuShowAll, "menuShowAll");
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // btnAdd
            // 
            this.btnAdd.Name = "btnAdd";
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Name = "btnEdit";
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Name = "btnRemove";
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // импортToolStripMenuItem
            // 
            this.импортToolStripMenuItem.Name = "импортToolStripMenuItem";
            resources.ApplyResources(this.импортToolStripMenuItem, "импортToolStripMenuItem");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnSaveToLampForm
            // 
            this.btnSaveToLampForm.BackColor = System.Drawing.Color.Lavender;
            this.btnSaveToLampForm.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnSaveToLampForm, "btnSaveToLampForm");
            this.btnSaveToLampForm.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.btnSaveToLampForm.Name = "btnSaveToLampForm";
            this.btnSaveToLampForm.Click += new System.EventHandler(this.btnSaveToLampForm_Click);
            // 
            // btnSaveToLamp
            // 
            this.btnSaveToLamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnSaveToLamp, "btnSaveToLamp");
            this.btnSaveToLamp.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.btnSaveToLamp.Name = "btnSaveToLamp";
            this.btnSaveToLamp.Click += new System.EventHandler(this.btnSaveToLamp_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Lavender;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Margin = new System.Windows.Forms.Padding(0, 0, 0, -1);
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnToFavorite
            // 
            this.btnToFavorite.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnToFavorite, "btnToFavorite");
            this.btnToFavorite.Name = "btnToFavorite";
            this.btnToFavorite.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // timerUpd
            // 
            this.timerUpd.Enabled = true;
            this.timerUpd.Interval = 1000;
            this.timerUpd.Tick += new System.EventHandler(this.timerUpd_Tick);
            // 
            // frmYouTubeList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmYouTubeList";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.frmYouTubeList_Shown);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlYTList.ResumeLayout(false);
            this.pnlYTList.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        internal System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.ListView lvVideo;
        private System.Windows.Forms.Panel pnlYTList;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnToFavorite;
        private System.Windows.Forms.ToolStripButton btnOK;
        private System.Windows.Forms.ToolStripButton btnClose;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton menuPlaylist;
        private System.Windows.Forms.ToolStripMenuItem btnAdd;
        private System.Windows.Forms.ToolStripMenuItem btnEdit;
        private System.Windows.Forms.ToolStripMenuItem btnRemove;
        private System.Windows.Forms.ToolStripMenuItem импортToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader clmTitle;
        private System.Windows.Forms.ColumnHeader clmDuration;
        private System.Windows.Forms.ColumnHeader clmLang;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cboLanguageSub2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cboLanguageSub1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cboLanguageClip;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnApplyFilter;
        private System.Windows.Forms.ToolStripButton btnView;
        private System.Windows.Forms.ToolStripButton btnSaveToLamp;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.CheckBox chboxOnlyNopublished;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem btnUpdatePlaylist;
        private System.Windows.Forms.CheckBox chboxShowDate;
        private System.Windows.Forms.Timer timerUpd;
        private System.Windows.Forms.ComboBox cboCalendar;
        private System.Windows.Forms.ToolStripMenuItem menuShowOnDate;
        private System.Windows.Forms.ToolStripMenuItem menuShowAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripStatusLabel lblFilter;
        private System.Windows.Forms.DateTimePicker calendar;
        private System.Windows.Forms.ToolStripProgressBar pbarYtv;
        private System.Windows.Forms.ToolStripStatusLabel lblGet;
        private System.Windows.Forms.ComboBox cboCategory;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ToolStripButton btnSaveToLampForm;
    }
}
