/**************************************************************************          
 * Cтраница справки
/***************************************************************************/

using System;
using System.Windows.Forms;
using System.Drawing;
using MelvoVex.LaMP.Properties;
using System.IO;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// Окно отображения справки
    /// </summary>
	public class frmHelp : System.Windows.Forms.Form
	{
        internal System.Windows.Forms.Panel pnlMain;
        internal System.Windows.Forms.Label lblFeedback;
		private System.Windows.Forms.LinkLabel linkFeedback;
		internal System.Windows.Forms.Label lblAboutProductName;
        private System.Windows.Forms.RichTextBox rtfHelp;
        private System.Windows.Forms.Button btnSaveRtf;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private RichTextBox rtfYT;
        /// <summary>
        /// The full path joins the startup folder and a subpath from resources with a backslash,
        /// and both loading and saving use this same path.
        /// </summary>
        private string pathHelp = Application.StartupPath + "\\" + Resources.strFrmHelpSubpathManagePlayer;
        /// <summary>
        /// Built the same way as pathHelp, but this path is only ever read, into the YouTube tab.
        /// </summary>
        private string pathYT = Application.StartupPath + "\\" + Resources.strFrmHelpSubpathYT;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmHelp()
		{
			// This must run before anything else here, because the lines below use controls it
			// creates and would throw on null fields otherwise.
			InitializeComponent();
            //Инициализация локализуемых объектов и загрузка rtf
            lblAboutProductName.Text = Resources.strFrmHelpHead;
            // Replaces the bracketed placeholder caption set by the designer with the localized
            // text.
            tabPage1.Text = Resources.strFrmHelpControlPlayer;
            // A missing file shows only a warning and the form still opens, so the box keeps the
            // designer text "Help.rtf".
            if (File.Exists(pathHelp))
                rtfHelp.LoadFile(pathHelp, RichTextBoxStreamType.RichText);
            else DialogBox.ShowWarning(String.Format(Resources.strFrmHelpNotFound, pathHelp));
            // Same as for the help file: on a missing file the box still shows "youtube.rtf".
            if (File.Exists(pathYT))
                rtfYT.LoadFile(pathYT, RichTextBoxStreamType.RichText);
            else DialogBox.ShowWarning(String.Format(Resources.strFrmHelpNotFound, pathYT));
            // Puts the link right after the label's right edge so the two read as one sentence;
            // the designer hides both.
            linkFeedback.Left = lblFeedback.Right;
		}
        //Открытие окна нашего сайта
		private void linkLamp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            Utilities.RunInetBrowser(Resources.urlLamp);
        }

        //Открываем страницу обратной связи нашего сайта
		private void linkFeedback_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            // The feedback address is the site URL with a suffix from resources appended.
            Utilities.RunInetBrowser(Resources.urlLamp + Resources.urlendFeedback);
		}

        //Открываем продукты нашего сайта
        private void linkProducts_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Utilities.RunInetBrowser(Resources.urlLamp + Resources.urlendUpdate);
        }

        #region Scale Help file
        /// <summary>
        /// Записать справку в файл
        /// </summary>
        private void btnSaveRtf_Click(object sender, EventArgs e)
        {
            // SaveFile with only a path writes rich text and overwrites the file the constructor
            // loaded; the designer hides this button.
            rtfHelp.SaveFile(pathHelp);
        }

        // Управление интернет-ссылкой в строке rtfHelp
        private void rtfHelp_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // LinkText is the URL the rich text box detected under the click.
            Utilities.RunInetBrowser(e.LinkText);
        }

        /// <summary>
        /// Works the same as rtfHelp_LinkClicked, but for the YouTube tab.
        /// </summary>
        private void rtfYT_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Utilities.RunInetBrowser(e.LinkText);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the form and its child controls.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHelp));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lblFeedback = new System.Windows.Forms.Label();
            this.linkFeedback = new System.Windows.Forms.LinkLabel();
            this.rtfHelp = new System.Windows.Forms.RichTextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.rtfYT = new System.Windows.Forms.RichTextBox();
            this.btnSaveRtf = new System.Windows.Forms.Button();
            this.lblAboutProductName = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.Lavender;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlMain.Controls.Add(this.tabControl1);
            this.pnlMain.Controls.Add(this.btnSaveRtf);
            this.pnlMain.Controls.Add(this.lblAboutProductName);
            this.pnlMain.Location = new System.Drawing.Point(12, 11);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(706, 518);
            this.pnlMain.TabIndex = 1;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 34);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(702, 480);
            this.tabControl1.TabIndex = 137;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Lavender;
            this.tabPage1.Controls.Add(this.lblFeedback);
            this.tabPage1.Controls.Add(this.linkFeedback);
            this.tabPage1.Controls.Add(this.rtfHelp);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(694, 454);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "[Управление плеером]";
            // 
            // lblFeedback
            // 
            this.lblFeedback.AutoSize = true;
            this.lblFeedback.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblFeedback.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFeedback.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFeedback.Location = new System.Drawing.Point(101, 153);
            this.lblFeedback.Name = "lblFeedback";
            this.lblFeedback.Size = new System.Drawing.Size(163, 13);
            this.lblFeedback.TabIndex = 128;
            this.lblFeedback.Text = "_Расширенная онлайн справка";
            this.lblFeedback.Visible = false;
            // 
            // linkFeedback
            // 
            this.linkFeedback.AutoSize = true;
            this.linkFeedback.Location = new System.Drawing.Point(274, 153);
            this.linkFeedback.Name = "linkFeedback";
            this.linkFeedback.Size = new System.Drawing.Size(37, 13);
            this.linkFeedback.TabIndex = 130;
            this.linkFeedback.TabStop = true;
            this.linkFeedback.Text = "здесь";
            this.linkFeedback.Visible = false;
            this.linkFeedback.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFeedback_LinkClicked);
            // 
            // rtfHelp
            // 
            this.rtfHelp.BackColor = System.Drawing.Color.White;
            this.rtfHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfHelp.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rtfHelp.Location = new System.Drawing.Point(3, 3);
            this.rtfHelp.Name = "rtfHelp";
            this.rtfHelp.ReadOnly = true;
            this.rtfHelp.Size = new System.Drawing.Size(688, 448);
            this.rtfHelp.TabIndex = 135;
            this.rtfHelp.Text = "Help.rtf";
            this.rtfHelp.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtfHelp_LinkClicked);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Lavender;
            this.tabPage2.Controls.Add(this.rtfYT);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(694, 454);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "YouTube";
            // 
            // rtfYT
            // 
            this.rtfYT.BackColor = System.Drawing.Color.White;
            this.rtfYT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfYT.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rtfYT.Location = new System.Drawing.Point(3, 3);
            this.rtfYT.Name = "rtfYT";
            this.rtfYT.ReadOnly = true;
            this.rtfYT.Size = new System.Drawing.Size(688, 448);
            this.rtfYT.TabIndex = 136;
            this.rtfYT.Text = "youtube.rtf";
            this.rtfYT.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtfYT_LinkClicked);
            // 
            // btnSaveRtf
            // 
            this.btnSaveRtf.Location = new System.Drawing.Point(14, 4);
            this.btnSaveRtf.Name = "btnSaveRtf";
            this.btnSaveRtf.Size = new System.Drawing.Size(75, 23);
            this.btnSaveRtf.TabIndex = 136;
            this.btnSaveRtf.Text = "_Save rtf";
            this.btnSaveRtf.UseVisualStyleBackColor = true;
            this.btnSaveRtf.Visible = false;
            this.btnSaveRtf.Click += new System.EventHandler(this.btnSaveRtf_Click);
            // 
            // lblAboutProductName
            // 
            this.lblAboutProductName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAboutProductName.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lblAboutProductName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblAboutProductName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAboutProductName.Location = new System.Drawing.Point(0, 0);
            this.lblAboutProductName.Name = "lblAboutProductName";
            this.lblAboutProductName.Size = new System.Drawing.Size(702, 34);
            this.lblAboutProductName.TabIndex = 124;
            this.lblAboutProductName.Text = "[Справка по Lingual Media Player]";
            this.lblAboutProductName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(730, 542);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHelp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Help";
            this.pnlMain.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
