/**************************************************************************
 * Добавление и редактирование клипа YouTube
/***************************************************************************/

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using MelvoVex.LaMP.Properties;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// Adds a clip by its YouTube id (metadata and subtitle tracks downloaded) or edits a clip's
    /// title, category, video language and included subtitles. The edits are written into ytv only
    /// on OK, so a cancelled edit leaves the clip as it was.
    /// </summary>
    public class frmYouTubeRecord : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null after a failed Get, which makes OK refuse to close; otherwise it is the clip passed
        /// to the constructor until a successful Get replaces it.
        /// </summary>
        public YTVideo ytv;
        private YTRecordAction action;

        internal System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblId;
        internal System.Windows.Forms.TextBox txtId;
        internal System.Windows.Forms.Button btnGet;
        private System.Windows.Forms.Label lblTitle;
        internal System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblDuration;
        internal System.Windows.Forms.Label lblDurationValue;
        private System.Windows.Forms.Label lblCategory;
        internal System.Windows.Forms.ComboBox cboCategory;
        private System.Windows.Forms.Label lblLang;
        internal System.Windows.Forms.ComboBox cboLang;
        private System.Windows.Forms.Label lblSubtitles;
        internal System.Windows.Forms.CheckedListBox clbSubtitles;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// In Edit mode the id is fixed and Get is hidden, so the clip passed in stays the one
        /// edited and the form shows its values; in Add mode the fields stay empty until Get.
        /// </summary>
        public frmYouTubeRecord(YTRecordAction action, List<string> categories, YTVideo ytv)
        {
            InitializeComponent();
            this.action = action;
            this.ytv = ytv;
            foreach (string cat in categories)
                cboCategory.Items.Add(cat);
            FillLanguages(cboLang);
            if (action == YTRecordAction.Edit)
            {
                this.Text = "Edit the clip";
                txtId.ReadOnly = true;
                btnGet.Visible = false;
                txtId.Text = ytv.id_video;
                FillForm(ytv);
            }
        }

        /// <summary>
        /// The neutral languages by English name, each holding its code.
        /// </summary>
        internal static void FillLanguages(ComboBox comboBox)
        {
            // The invariant culture is among the neutral ones, with an empty Name, and is left
            // out.
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
                if (ci.Name.Length > 0)
                    comboBox.Items.Add(new FrmMain.CboLanguage(ci.EnglishName, ci.Name));
            // Set after the loop, Sorted sorts the items already added; later Items.Add calls then
            // insert in sorted order and return the new index, which SelectLanguage relies on.
            comboBox.Sorted = true;
        }

        /// <summary>
        /// Selects the language with this code; a code not in the list is added to it.
        /// </summary>
        internal static void SelectLanguage(ComboBox comboBox, string lang_code)
        {
            // Clearing first leaves nothing selected for an empty code, so OK then keeps the
            // clip's own video_lang.
            comboBox.SelectedIndex = -1;
            if (lang_code.Length == 0)
                return;
            foreach (FrmMain.CboLanguage item in comboBox.Items)
            {
                // The match ignores case: a clip coded "EN" selects the item "en".
                if (item.localeName.ToLowerInvariant() == lang_code.ToLowerInvariant())
                {
                    comboBox.SelectedItem = item;
                    return;
                }
            }
            // A code not in the neutral list, such as "pt-BR", gets an item of its own. It is
            // named by Utilities.GetLanguageNameByLangCode, or by the code itself when that gives
            // an empty name.
            string name = Utilities.GetLanguageNameByLangCode(lang_code, LangView.English);
            comboBox.SelectedIndex = comboBox.Items.Add(new FrmMain.CboLanguage(name.Length > 0 ? name : lang_code, lang_code));
        }

        private void FillForm(YTVideo v)
        {
            txtTitle.Text = v.title;
            lblDurationValue.Text = v.GetDuration_string();
            // Setting Text on the editable box shows the category even when it is not among the
            // listed ones.
            cboCategory.Text = v.category;
            SelectLanguage(cboLang, v.video_lang);
            clbSubtitles.BeginUpdate();
            clbSubtitles.Items.Clear();
            // Rows are added in the order of descOfSubtitles, and btnOK_Click maps row i back to
            // descOfSubtitles[i], so both must keep the same order and count.
            foreach (YTVideo.DescOfSubtitle ds in v.descOfSubtitles)
            {
                string lang = Utilities.GetLanguageNameByLangCode(ds.lang_code, LangView.English);
                clbSubtitles.Items.Add(YTSubFrames.GetDisplaySubName(lang.Length > 0 ? lang : ds.lang_code, ds.name), ds.included);
            }
            clbSubtitles.EndUpdate();
        }

        private void btnGet_Click(object sender, EventArgs e)
        {
            string id_video = txtId.Text.Trim();
            this.Cursor = Cursors.WaitCursor;
            // The download blocks the UI thread; the wait cursor shows only while it runs.
            YTVideo downloaded = YTVideo.DownloadMetadataAndSubtitles(id_video);
            this.Cursor = Cursors.Default;
            // An empty id_video marks a failed download: the form is cleared so that OK cannot
            // add a clip other than the one the id names.
            if (downloaded.id_video.Length == 0)
            {
                ytv = null;
                FillForm(new YTVideo());
                DialogBox.ShowError(String.Format("The clip '{0}' could not be downloaded from YouTube.", id_video));
                return;
            }
            // A successful Get replaces any clip passed to the constructor.
            ytv = downloaded;
            FillForm(ytv);
            if (ytv.noembed)
                DialogBox.ShowInfo(Resources.strNoembed);
        }

        /// <summary>
        /// The OK button has no DialogResult of its own: the form closes only once a clip is
        /// there (Mono starts closing a modal form as soon as a button's DialogResult is set).
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ytv == null)
            {
                DialogBox.ShowWarning("Enter the YouTube id of a clip and press Get first.");
                return;
            }
            // Title and category are written even when empty, unlike the language, which is
            // written only if one is selected.
            ytv.title = txtTitle.Text.Trim();
            ytv.category = cboCategory.Text.Trim();
            FrmMain.CboLanguage lang = cboLang.SelectedItem as FrmMain.CboLanguage;
            if (lang != null)
                ytv.video_lang = lang.localeName;
            // Row i stands for descOfSubtitles[i], as FillForm built the rows from this same ytv.
            for (int i = 0; i < clbSubtitles.Items.Count; i++)
                ytv.descOfSubtitles[i].included = clbSubtitles.GetItemChecked(i);
            // Setting DialogResult here is what closes the modal form, with ShowDialog returning
            // OK.
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblId = new System.Windows.Forms.Label();
            this.txtId = new System.Windows.Forms.TextBox();
            this.btnGet = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblDuration = new System.Windows.Forms.Label();
            this.lblDurationValue = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.cboCategory = new System.Windows.Forms.ComboBox();
            this.lblLang = new System.Windows.Forms.Label();
            this.cboLang = new System.Windows.Forms.ComboBox();
            this.lblSubtitles = new System.Windows.Forms.Label();
            this.clbSubtitles = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.Lavender;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlMain.Controls.Add(this.lblId);
            this.pnlMain.Controls.Add(this.txtId);
            this.pnlMain.Controls.Add(this.btnGet);
            this.pnlMain.Controls.Add(this.lblTitle);
            this.pnlMain.Controls.Add(this.txtTitle);
            this.pnlMain.Controls.Add(this.lblDuration);
            this.pnlMain.Controls.Add(this.lblDurationValue);
            this.pnlMain.Controls.Add(this.lblCategory);
            this.pnlMain.Controls.Add(this.cboCategory);
            this.pnlMain.Controls.Add(this.lblLang);
            this.pnlMain.Controls.Add(this.cboLang);
            this.pnlMain.Controls.Add(this.lblSubtitles);
            this.pnlMain.Controls.Add(this.clbSubtitles);
            this.pnlMain.Location = new System.Drawing.Point(12, 11);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(436, 330);
            this.pnlMain.TabIndex = 0;
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.Location = new System.Drawing.Point(10, 14);
            this.lblId.Name = "lblId";
            this.lblId.TabIndex = 0;
            this.lblId.Text = "YouTube video id:";
            // 
            // txtId
            // 
            this.txtId.Location = new System.Drawing.Point(120, 11);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(220, 21);
            this.txtId.TabIndex = 1;
            // 
            // btnGet
            // 
            this.btnGet.Location = new System.Drawing.Point(350, 10);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(75, 23);
            this.btnGet.TabIndex = 2;
            this.btnGet.Text = "Get";
            this.btnGet.UseVisualStyleBackColor = true;
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(10, 44);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "Title:";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(120, 41);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(305, 21);
            this.txtTitle.TabIndex = 4;
            // 
            // lblDuration
            // 
            this.lblDuration.AutoSize = true;
            this.lblDuration.Location = new System.Drawing.Point(10, 72);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.TabIndex = 5;
            this.lblDuration.Text = "Duration:";
            // 
            // lblDurationValue
            // 
            this.lblDurationValue.AutoSize = true;
            this.lblDurationValue.Location = new System.Drawing.Point(120, 72);
            this.lblDurationValue.Name = "lblDurationValue";
            this.lblDurationValue.TabIndex = 6;
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Location = new System.Drawing.Point(10, 100);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.TabIndex = 7;
            this.lblCategory.Text = "Category:";
            // 
            // cboCategory
            // 
            this.cboCategory.BackColor = System.Drawing.Color.Lavender;
            this.cboCategory.Location = new System.Drawing.Point(120, 97);
            this.cboCategory.Name = "cboCategory";
            this.cboCategory.Size = new System.Drawing.Size(305, 21);
            this.cboCategory.Sorted = true;
            this.cboCategory.TabIndex = 8;
            // 
            // lblLang
            // 
            this.lblLang.AutoSize = true;
            this.lblLang.Location = new System.Drawing.Point(10, 130);
            this.lblLang.Name = "lblLang";
            this.lblLang.TabIndex = 9;
            this.lblLang.Text = "Video language:";
            // 
            // cboLang
            // 
            this.cboLang.BackColor = System.Drawing.Color.Lavender;
            this.cboLang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLang.Location = new System.Drawing.Point(120, 127);
            this.cboLang.Name = "cboLang";
            this.cboLang.Size = new System.Drawing.Size(305, 21);
            this.cboLang.TabIndex = 10;
            // 
            // lblSubtitles
            // 
            this.lblSubtitles.AutoSize = true;
            this.lblSubtitles.Location = new System.Drawing.Point(10, 160);
            this.lblSubtitles.Name = "lblSubtitles";
            this.lblSubtitles.TabIndex = 11;
            this.lblSubtitles.Text = "Subtitles:";
            // 
            // clbSubtitles
            // 
            this.clbSubtitles.CheckOnClick = true;
            this.clbSubtitles.Location = new System.Drawing.Point(120, 157);
            this.clbSubtitles.Name = "clbSubtitles";
            this.clbSubtitles.Size = new System.Drawing.Size(305, 160);
            this.clbSubtitles.TabIndex = 12;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(292, 352);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(373, 352);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmYouTubeRecord
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 387);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmYouTubeRecord";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add a clip";
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
