/**************************************************************************
 * Выбор новых клипов с сайта
/***************************************************************************/

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// Offers the site's new clips (Program.lampUpdater.ytvResponse); on OK each entry's selected
    /// flag is set from its check box. An entry with an error shows the error and cannot be
    /// selected.
    /// </summary>
    public class frmUpdateYtv : System.Windows.Forms.Form
    {
        /// <summary>
        /// Written only by btnOK_Click; on Cancel it keeps its last value, which is 0 on a new
        /// form.
        /// </summary>
        public int selectedCount = 0;
        /// <summary>
        /// Move the update date on, so that these clips are not offered again.
        /// </summary>
        public bool closePeriod = false;
        /// <summary>
        /// The same list object as Program.lampUpdater.ytvResponse, not a copy, so btnOK_Click
        /// writes the selected flags straight into the shared list.
        /// </summary>
        private List<ResponseYtvUpdater> entries;

        private System.Windows.Forms.Label lblHead;
        internal System.Windows.Forms.CheckedListBox clbClips;
        internal System.Windows.Forms.CheckBox chkClosePeriod;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmUpdateYtv()
        {
            InitializeComponent();
            entries = Program.lampUpdater.ytvResponse;
            // Items are added in list order, one per entry, so item index i matches entries[i];
            // clbClips_ItemCheck and btnOK_Click both rely on this.
            foreach (ResponseYtvUpdater resp in entries)
            {
                // An error entry is added unticked; err must not be null here or in the later
                // checks.
                if (resp.err.Length > 0)
                {
                    clbClips.Items.Add("Error: " + resp.err, false);
                    continue;
                }
                string lang = Utilities.GetLanguageNameByLangCode(resp.lang_code, LangView.English);
                // An unknown code gives "" from GetLanguageNameByLangCode, so the raw code is
                // shown instead. For example, "en" shows as "id: English". Entries without an
                // error start ticked.
                clbClips.Items.Add(resp.id_video + ": " + (lang.Length > 0 ? lang : resp.lang_code), true);
            }
        }

        private void clbClips_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Overriding NewValue keeps error rows unticked even though CheckOnClick lets a single
            // click tick them.
            if (entries[e.Index].err.Length > 0)
                e.NewValue = CheckState.Unchecked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Reset so that the count covers only this press of OK.
            selectedCount = 0;
            for (int i = 0; i < entries.Count; i++)
            {
                // Every entry gets its flag written, so entries left unticked become false, which
                // clears any earlier selection.
                entries[i].selected = clbClips.GetItemChecked(i);
                if (entries[i].selected)
                    selectedCount++;
            }
            // The box starts ticked, so unless the user unticks it, OK asks for the update date to
            // be moved on.
            closePeriod = chkClosePeriod.Checked;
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
            this.lblHead = new System.Windows.Forms.Label();
            this.clbClips = new System.Windows.Forms.CheckedListBox();
            this.chkClosePeriod = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblHead
            // 
            this.lblHead.AutoSize = true;
            this.lblHead.Location = new System.Drawing.Point(12, 12);
            this.lblHead.Name = "lblHead";
            this.lblHead.TabIndex = 0;
            this.lblHead.Text = "New clips on the site. Tick those to add to your list:";
            // 
            // clbClips
            // 
            this.clbClips.CheckOnClick = true;
            this.clbClips.IntegralHeight = false;
            this.clbClips.Location = new System.Drawing.Point(12, 32);
            this.clbClips.Name = "clbClips";
            this.clbClips.Size = new System.Drawing.Size(376, 240);
            this.clbClips.TabIndex = 1;
            this.clbClips.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbClips_ItemCheck);
            // 
            // chkClosePeriod
            // 
            this.chkClosePeriod.AutoSize = true;
            this.chkClosePeriod.Checked = true;
            this.chkClosePeriod.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkClosePeriod.Location = new System.Drawing.Point(12, 282);
            this.chkClosePeriod.Name = "chkClosePeriod";
            this.chkClosePeriod.TabIndex = 2;
            this.chkClosePeriod.Text = "Don't offer these clips again";
            this.chkClosePeriod.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(232, 312);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(313, 312);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmUpdateYtv
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(400, 347);
            this.Controls.Add(this.lblHead);
            this.Controls.Add(this.clbClips);
            this.Controls.Add(this.chkClosePeriod);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUpdateYtv";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New clips";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
