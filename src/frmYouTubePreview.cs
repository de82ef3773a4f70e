/**************************************************************************
 * Просмотр клипа на странице YouTube
/***************************************************************************/

using System;
using System.Windows.Forms;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// Shows the clip's YouTube page; msgNoconnect, when not empty, is shown above it. An id that
    /// is not a YouTube id (as the empty one) leaves the page blank.
    /// </summary>
    public class frmYouTubePreview : System.Windows.Forms.Form
    {
        internal System.Windows.Forms.Label lblNoConnect;
        internal System.Windows.Forms.WebBrowser webBrowser;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmYouTubePreview(string id_video, string msgNoconnect)
        {
            InitializeComponent();
            lblNoConnect.Text = msgNoconnect;
            lblNoConnect.Visible = msgNoconnect.Length > 0;
            string url = YTUtil.GetUrlVideoById(id_video);
            if (url.Length > 0)
                webBrowser.Navigate(url);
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
            this.lblNoConnect = new System.Windows.Forms.Label();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // lblNoConnect
            // 
            this.lblNoConnect.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblNoConnect.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lblNoConnect.ForeColor = System.Drawing.Color.DarkRed;
            this.lblNoConnect.Location = new System.Drawing.Point(0, 0);
            this.lblNoConnect.Name = "lblNoConnect";
            this.lblNoConnect.Size = new System.Drawing.Size(660, 28);
            this.lblNoConnect.TabIndex = 0;
            this.lblNoConnect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNoConnect.Visible = false;
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 28);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.Size = new System.Drawing.Size(660, 412);
            this.webBrowser.TabIndex = 1;
            // 
            // frmYouTubePreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(660, 440);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.lblNoConnect);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.MinimizeBox = false;
            this.Name = "frmYouTubePreview";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preview";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
