/**************************************************************************
 * Загрузка списка клипов YouTube по идентификаторам
/***************************************************************************/

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// Downloads the clips whose YouTube ids are listed (one a line); OK gives those downloaded,
    /// all with the category and video language chosen; where none is chosen, each keeps its own.
    /// </summary>
    public class frmYouTubeDownloadList : System.Windows.Forms.Form
    {
        /// <summary>
        /// id_video -> clip, only the clips downloaded successfully.
        /// </summary>
        public Dictionary<string, YTVideo> lst_ytv = new Dictionary<string, YTVideo>();

        internal System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblIds;
        internal System.Windows.Forms.TextBox txtIds;
        private System.Windows.Forms.Label lblResult;
        internal System.Windows.Forms.ListBox lstResult;
        private System.Windows.Forms.Label lblCategory;
        internal System.Windows.Forms.ComboBox cboCategory;
        private System.Windows.Forms.Label lblLang;
        internal System.Windows.Forms.ComboBox cboLang;
        internal System.Windows.Forms.Button btnDownload;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Of the three arguments only categories is read: its entries fill the editable category
        /// box, where a new category can also be typed, and the language list is filled by
        /// frmYouTubeRecord.FillLanguages with nothing selected.
        /// </summary>
        public frmYouTubeDownloadList(YTRecordAction action, List<string> categories, YTVideo ytv)
        {
            InitializeComponent();
            foreach (string cat in categories)
                cboCategory.Items.Add(cat);
            frmYouTubeRecord.FillLanguages(cboLang);
        }

        /// <summary>
        /// Runs on the UI thread, one blocking download per line; pressing it again keeps earlier
        /// results and retries only the ids that failed, since failed ones never enter lst_ytv.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            foreach (string line in txtIds.Lines)
            {
                // The trimmed line is the key, not the id the download returns. For the lines
                // "abc", "" and " abc ", the blank one is skipped. If the first succeeds, the
                // third is skipped as already downloaded; if it fails, the third is tried again.
                string id_video = line.Trim();
                // An id downloaded already is not fetched again.
                if (id_video.Length == 0 || lst_ytv.ContainsKey(id_video))
                    continue;
                YTVideo ytv = YTVideo.DownloadMetadataAndSubtitles(id_video);
                // An empty id_video in the returned clip is how a failed download shows.
                if (ytv.id_video.Length > 0)
                {
                    lst_ytv[id_video] = ytv;
                    lstResult.Items.Add(id_video + ": " + ytv.title + " (" + ytv.GetDuration_string() + ")");
                }
                else
                    lstResult.Items.Add(id_video + ": download failed");
                // Repaints the list at once, so each result appears while the loop still holds the
                // message queue.
                lstResult.Update();
            }
            this.Cursor = Cursors.Default;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Null when no language was picked, since the DropDownList starts with nothing
            // selected.
            FrmMain.CboLanguage lang = cboLang.SelectedItem as FrmMain.CboLanguage;
            // The clips in lst_ytv are changed in place, and the button's DialogResult then closes
            // the form; an empty category or no language leaves that field of each clip as
            // downloaded.
            foreach (YTVideo ytv in lst_ytv.Values)
            {
                if (cboCategory.Text.Trim().Length > 0)
                    ytv.category = cboCategory.Text.Trim();
                if (lang != null)
                    ytv.video_lang = lang.localeName;
            }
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
            this.lblIds = new System.Windows.Forms.Label();
            this.txtIds = new System.Windows.Forms.TextBox();
            this.lblResult = new System.Windows.Forms.Label();
            this.lstResult = new System.Windows.Forms.ListBox();
            this.lblCategory = new System.Windows.Forms.Label();
            this.cboCategory = new System.Windows.Forms.ComboBox();
            this.lblLang = new System.Windows.Forms.Label();
            this.cboLang = new System.Windows.Forms.ComboBox();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.Lavender;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlMain.Controls.Add(this.lblIds);
            this.pnlMain.Controls.Add(this.txtIds);
            this.pnlMain.Controls.Add(this.lblResult);
            this.pnlMain.Controls.Add(this.lstResult);
            this.pnlMain.Controls.Add(this.lblCategory);
            this.pnlMain.Controls.Add(this.cboCategory);
            this.pnlMain.Controls.Add(this.lblLang);
            this.pnlMain.Controls.Add(this.cboLang);
            this.pnlMain.Controls.Add(this.btnDownload);
            this.pnlMain.Location = new System.Drawing.Point(12, 11);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(536, 330);
            this.pnlMain.TabIndex = 0;
            // 
            // lblIds
            // 
            this.lblIds.AutoSize = true;
            this.lblIds.Location = new System.Drawing.Point(10, 10);
            this.lblIds.Name = "lblIds";
            this.lblIds.TabIndex = 0;
            this.lblIds.Text = "YouTube video ids, one a line:";
            // 
            // txtIds
            // 
            this.txtIds.AcceptsReturn = true;
            this.txtIds.Location = new System.Drawing.Point(10, 28);
            this.txtIds.Multiline = true;
            this.txtIds.Name = "txtIds";
            this.txtIds.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtIds.Size = new System.Drawing.Size(160, 190);
            this.txtIds.TabIndex = 1;
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Location = new System.Drawing.Point(180, 10);
            this.lblResult.Name = "lblResult";
            this.lblResult.TabIndex = 2;
            this.lblResult.Text = "Results:";
            // 
            // lstResult
            // 
            this.lstResult.HorizontalScrollbar = true;
            this.lstResult.IntegralHeight = false;
            this.lstResult.Location = new System.Drawing.Point(180, 28);
            this.lstResult.Name = "lstResult";
            this.lstResult.Size = new System.Drawing.Size(345, 190);
            this.lstResult.TabIndex = 3;
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Location = new System.Drawing.Point(10, 233);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.TabIndex = 4;
            this.lblCategory.Text = "Category:";
            // 
            // cboCategory
            // 
            this.cboCategory.BackColor = System.Drawing.Color.Lavender;
            this.cboCategory.Location = new System.Drawing.Point(120, 230);
            this.cboCategory.Name = "cboCategory";
            this.cboCategory.Size = new System.Drawing.Size(405, 21);
            this.cboCategory.Sorted = true;
            this.cboCategory.TabIndex = 5;
            // 
            // lblLang
            // 
            this.lblLang.AutoSize = true;
            this.lblLang.Location = new System.Drawing.Point(10, 263);
            this.lblLang.Name = "lblLang";
            this.lblLang.TabIndex = 6;
            this.lblLang.Text = "Video language:";
            // 
            // cboLang
            // 
            this.cboLang.BackColor = System.Drawing.Color.Lavender;
            this.cboLang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLang.Location = new System.Drawing.Point(120, 260);
            this.cboLang.Name = "cboLang";
            this.cboLang.Size = new System.Drawing.Size(405, 21);
            this.cboLang.TabIndex = 7;
            // 
            // btnDownload
            // 
            this.btnDownload.Location = new System.Drawing.Point(10, 296);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(100, 23);
            this.btnDownload.TabIndex = 8;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(392, 352);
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
            this.btnCancel.Location = new System.Drawing.Point(473, 352);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmYouTubeDownloadList
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(560, 387);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmYouTubeDownloadList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Download clips by id";
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
