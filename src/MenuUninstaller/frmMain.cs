/*
 * A borderless, modal WinForms window that shows a message with a rating control, a feedback list
 * and buttons for Send, Cancel and OK. Callers get a result from showDialogUninstallMode or
 * showDialogErrorMode, which both read SystemHelper.LastDialogResult after the dialog closes. The
 * button handlers set that shared value before closing or hiding the form. The constructor starts
 * a background update check, and its result is marshalled back to the UI thread, where it may
 * raise a Yes/No upgrade prompt. On load, the form also closes ApplicationHost.mainForm, hiding
 * its tray icon first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Session;
using StringLookup;

namespace MenuUninstaller
{
    public class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Used with ReleaseCapture in frmMain_MouseDown so the borderless window can be dragged by
        /// its body.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Opened by picIcon_Click.
        /// </summary>
        static string upgradeUrl = "http://www.vendor.example/download/program_setup.exe";
        int transparency = 0;
        public string usersSay = "";
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.LinkLabel lnkUpgrade;
        public ShaperRater.Rater rater1;
        public System.Windows.Forms.PictureBox picIcon;
        public System.Windows.Forms.Label lblUsersSay;
        private System.Windows.Forms.PictureBox pcbCancel;
        private System.Windows.Forms.PictureBox pcbSend;
        private ComponentOwl.BetterListView.BetterListViewColumnHeader bposCol;
        private ComponentOwl.BetterListView.BetterListViewColumnHeader BetterListViewColumnHeader1;
        private ComponentOwl.BetterListView.BetterListViewColumnHeader BetterListViewColumnHeader2;
        public ComponentOwl.BetterListView.BetterListView lstUserFeedback;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.PictureBox pcbFeature;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public frmMain()
        {
            //
            // Required for Windows Form Designer support
            //
            usersSay = string.Empty;
            // Must run before the next lines, which read and overwrite controls it creates, such
            // as rater1.
            InitializeComponent();
            
            this.BackColor = Color.FromArgb(64, 77, 109);
            // Any pixel painted in exactly this color becomes see-through, so only the background
            // image and the controls show.
            this.TransparencyKey = this.BackColor;

            // Replaces the designer's "Rate It" caption with localized text.
            this.rater1.LabelText = LocalizedStrings.getLangText(0);
            Console.WriteLine(LocalizedStrings.getLangText(22));
            // The handle exists before the check can report, so its BeginInvoke always reaches
            // the dialog, which shows the question once its loop runs.
            CreateHandle();
            // The stopwatch wraps only the creation and start of the thread, not the update check
            // itself, because Stop runs without waiting for the thread.
            SystemHelper.Timer.Reset();
            SystemHelper.Timer.Start();
            Thread thdCheckNewVersion = new Thread(checkNewVersion);
            // As a background thread, it does not keep the process alive if the window closes
            // before the check returns.
            thdCheckNewVersion.IsBackground = true;
            thdCheckNewVersion.Start();
            SystemHelper.Timer.Stop();
            Console.WriteLine(LocalizedStrings.getLangText(60), SystemHelper.Timer.Elapsed);
            this.TopMost = true;
            this.Activate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void checkNewVersion()
        {
            string downloadUrl = string.Empty;
            string newVersion = string.Empty;
            bool isNew = SystemHelper.CheckForUpdate(out newVersion, out downloadUrl);
            // The check runs off the UI thread, so the prompt is posted to this form's thread; if
            // InvokeRequired is false, the result is dropped and no prompt appears.
            if (InvokeRequired)
            {
                BeginInvoke(new VersionCheckCallback(promptUpgrade), isNew, newVersion, downloadUrl);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void promptUpgrade(bool newV, string ver, string url)
        {
            // When an update is found, the form drops its topmost state after the prompt, whatever
            // the answer; otherwise it stays topmost.
            if (newV)
            {
                string message = LocalizedStrings.getLangText(98);
                string upgradeMsg = LocalizedStrings.getLangText(146) + ver + LocalizedStrings.getLangText(202);

                if (DialogResult.Yes == MessageBox.Show(ApplicationHost.sUninstaller, upgradeMsg, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    Uri downloadUri;
                    if (Uri.TryCreate(url, UriKind.Absolute, out downloadUri)
                        && (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
                    {
                        Process.Start(downloadUri.AbsoluteUri);
                    }
                }
                this.TopMost = false;
            }
            else
            {
                this.TopMost = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DialogResult showDialogUninstallMode(string message, Point startupPosition)
        {
            // Restores a minimized or maximized window so that the Top and Left values set next
            // apply.
            WindowState = FormWindowState.Normal;
            this.Top = startupPosition.Y;
            this.Left = startupPosition.X;

            lblMessage.Text = message;
            this.ShowDialog();
            // The value comes from whichever handler ended the dialog: Cancel gives Cancel, the
            // pcbFeature button gives OK, and Send while offline gives OK.
            return SystemHelper.LastDialogResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DialogResult showDialogErrorMode(string message, Point startupPosition)
        {
            WindowState = FormWindowState.Normal;
            this.Top = startupPosition.Y;
            this.Left = startupPosition.X;
            // Error mode has no Send button and an empty rating caption, so only Cancel and OK can
            // end it.
            pcbSend.Visible = false;
            rater1.LabelText = "";
            lblMessage.Text = message;
            picIcon.Image = global::MenuUninstaller.Properties.Resources.error;
            this.ShowDialog();
            return SystemHelper.LastDialogResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pcbSend_Click(object sender, System.EventArgs e)
        {
            sendFeedback();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void sendFeedback()
        {
            // Hiding a modal form ends its ShowDialog loop once this handler returns, so the
            // caller resumes only after any rating dialog below has closed.
            this.Hide();
            if(SystemHelper.IsOnline)
            {
                frmRate fRate = new frmRate();
                fRate.ShowDialog();
            }
            else
            {
                // Offline, no rating dialog is shown, and the result is set to OK directly.
                SystemHelper.LastDialogResult = DialogResult.OK;
            }
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pcbCancel_Click(object sender, System.EventArgs e)
        {
            SystemHelper.LastDialogResult = DialogResult.Cancel;
            this.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void lnkUpgrade_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            SystemHelper.OpenPath(LocalizedStrings.getLangText(290));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void frmMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                ReleaseCapture();
                // 0xA1 is WM_NCLBUTTONDOWN and 2 is HTCAPTION, so Windows treats the press as a
                // click on a title bar and moves the window.
                SendMessage(Handle, 0xA1, 0x2, 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void picIcon_Click(object sender, EventArgs e)
        {
            SystemHelper.OpenPath(upgradeUrl);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void frmMain_Load(object sender, EventArgs e)
        {
            // CloseTrayForm is posted to the main form's own thread only when that form belongs to
            // another thread; otherwise nothing is closed here.
            if (ApplicationHost.mainForm.InvokeRequired)
            {
                ApplicationHost.mainForm.BeginInvoke(new TrayCloseCallback(CloseTrayForm));
            }
        }

        // Method to be accessed from another thread
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseTrayForm()
        {
            // The tray notification is hidden before the main form closes.
            ApplicationHost.mainForm.m_SysTrayNotify.Visibility = false;
            ApplicationHost.mainForm.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pcbCancel_MouseEnter(object sender, EventArgs e)
        {
            // The four mouse handlers swap the hover and normal images of the Cancel and Send
            // buttons.
            pcbCancel.Image = global::MenuUninstaller.Properties.Resources.cancel_on;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pcbCancel_MouseLeave(object sender, EventArgs e)
        {
            pcbCancel.Image = global::MenuUninstaller.Properties.Resources.cancel_off;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pcbSend_MouseEnter(object sender, EventArgs e)
        {
            pcbSend.Image = global::MenuUninstaller.Properties.Resources.GO_ON_1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pcbSend_MouseLeave(object sender, EventArgs e)
        {
            pcbSend.Image = global::MenuUninstaller.Properties.Resources.GO_OFF_1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void lstUserFeedback_ItemMouseHover(object sender, ComponentOwl.BetterListView.BetterListViewItemMouseHoverEventArgs e)
        {
            var item = e.Item;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pcbOk_Click(object sender, EventArgs e)
        {
            // The designer wires this handler to pcbFeature's Click event.
            SystemHelper.LastDialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// These signatures match the methods passed to BeginInvoke, which takes the arguments as a
        /// params array.
        /// </summary>
        private delegate void TrayCloseCallback();
        private delegate void VersionCheckCallback(bool newVersion, string ver, string url);
        private delegate void SimpleCallback();

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The notifyIcon is created with this container, so disposing the container also
            // disposes it; nothing else is released here apart from the base form.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.lblMessage = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.lnkUpgrade = new System.Windows.Forms.LinkLabel();
            this.rater1 = new ShaperRater.Rater();
            this.lblUsersSay = new System.Windows.Forms.Label();
            this.pcbCancel = new System.Windows.Forms.PictureBox();
            this.pcbSend = new System.Windows.Forms.PictureBox();
            this.lstUserFeedback = new ComponentOwl.BetterListView.BetterListView();
            this.bposCol = new ComponentOwl.BetterListView.BetterListViewColumnHeader();
            this.BetterListViewColumnHeader1 = new ComponentOwl.BetterListView.BetterListViewColumnHeader();
            this.BetterListViewColumnHeader2 = new ComponentOwl.BetterListView.BetterListViewColumnHeader();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.pcbFeature = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rater1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbSend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstUserFeedback)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbFeature)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = System.Drawing.Color.Black;
            this.lblMessage.Location = new System.Drawing.Point(57, 72);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(414, 23);
            this.lblMessage.TabIndex = 3;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picIcon
            // 
            this.picIcon.BackColor = System.Drawing.Color.Transparent;
            this.picIcon.Location = new System.Drawing.Point(519, 50);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(48, 48);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picIcon.TabIndex = 4;
            this.picIcon.TabStop = false;
            this.picIcon.Click += new System.EventHandler(this.picIcon_Click);
            // 
            // lnkUpgrade
            // 
            this.lnkUpgrade.AutoSize = true;
            this.lnkUpgrade.BackColor = System.Drawing.Color.Transparent;
            this.lnkUpgrade.Font = new System.Drawing.Font("Tahoma", 9F);
            this.lnkUpgrade.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkUpgrade.LinkColor = System.Drawing.Color.GreenYellow;
            this.lnkUpgrade.Location = new System.Drawing.Point(43, 16);
            this.lnkUpgrade.Name = "lnkUpgrade";
            this.lnkUpgrade.Size = new System.Drawing.Size(58, 15);
            this.lnkUpgrade.TabIndex = 5;
            this.lnkUpgrade.TabStop = true;
            this.lnkUpgrade.Text = "Upgrade";
            this.lnkUpgrade.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkUpgrade_LinkClicked);
            // 
            // rater1
            // 
            this.rater1.BackColor = System.Drawing.Color.Transparent;
            this.rater1.CurrentRating = 0;
            this.rater1.Enabled = false;
            this.rater1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rater1.ForeColor = System.Drawing.Color.White;
            this.rater1.LabelAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.rater1.LabelText = "Rate It";
            this.rater1.LabelTextItems = new string[] {
        "Not Useful",
        "Poor",
        "Average",
        "Very Useful",
        "Excellent!"};
            this.rater1.Location = new System.Drawing.Point(212, 116);
            this.rater1.Margin = new System.Windows.Forms.Padding(4);
            this.rater1.Name = "rater1";
            this.rater1.RadiusInner = 0F;
            this.rater1.RadiusOuter = 10F;
            this.rater1.ShapeBorderEmptyColor = System.Drawing.Color.CadetBlue;
            this.rater1.ShapeColorHover = System.Drawing.Color.Yellow;
            this.rater1.Size = new System.Drawing.Size(290, 23);
            this.rater1.TabIndex = 8;
            // 
            // lblUsersSay
            // 
            this.lblUsersSay.BackColor = System.Drawing.Color.Transparent;
            this.lblUsersSay.Font = new System.Drawing.Font("Tahoma", 9F);
            this.lblUsersSay.ForeColor = System.Drawing.Color.White;
            this.lblUsersSay.Location = new System.Drawing.Point(161, 202);
            this.lblUsersSay.Name = "lblUsersSay";
            this.lblUsersSay.Size = new System.Drawing.Size(283, 21);
            this.lblUsersSay.TabIndex = 14;
            // 
            // pcbCancel
            // 
            this.pcbCancel.BackColor = System.Drawing.Color.Transparent;
            this.pcbCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pcbCancel.Image = ((System.Drawing.Image)(resources.GetObject("p1.Image")));
            this.pcbCancel.Location = new System.Drawing.Point(507, 280);
            this.pcbCancel.Name = "p1";
            this.pcbCancel.Size = new System.Drawing.Size(68, 30);
            this.pcbCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pcbCancel.TabIndex = 12;
            this.pcbCancel.TabStop = false;
            this.pcbCancel.Click += new System.EventHandler(this.pcbCancel_Click);
            this.pcbCancel.MouseEnter += new System.EventHandler(this.pcbCancel_MouseEnter);
            this.pcbCancel.MouseLeave += new System.EventHandler(this.pcbCancel_MouseLeave);
            // 
            // pcbSend
            // 
            this.pcbSend.BackColor = System.Drawing.Color.Transparent;
            this.pcbSend.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pcbSend.Image = ((System.Drawing.Image)(resources.GetObject("pcbSend.Image")));
            this.pcbSend.Location = new System.Drawing.Point(507, 152);
            this.pcbSend.Name = "pcbSend";
            this.pcbSend.Size = new System.Drawing.Size(68, 33);
            this.pcbSend.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pcbSend.TabIndex = 16;
            this.pcbSend.TabStop = false;
            this.pcbSend.Click += new System.EventHandler(this.pcbSend_Click);
            this.pcbSend.MouseEnter += new System.EventHandler(this.pcbSend_MouseEnter);
            this.pcbSend.MouseLeave += new System.EventHandler(this.pcbSend_MouseLeave);
            // 
            // lstUserFeedback
            // 
            this.lstUserFeedback.BackColor = System.Drawing.Color.White;
            this.lstUserFeedback.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstUserFeedback.ColorGridLines = System.Drawing.Color.Lavender;
            this.lstUserFeedback.Columns.AddRange(new object[] {
            this.bposCol,
            this.BetterListViewColumnHeader1,
            this.BetterListViewColumnHeader2});
            this.lstUserFeedback.GridLines = ComponentOwl.BetterListView.BetterListViewGridLines.Both;
            this.lstUserFeedback.Location = new System.Drawing.Point(45, 152);
            this.lstUserFeedback.Name = "lstUserFeedback";
            this.lstUserFeedback.ShowToolTips = true;
            this.lstUserFeedback.ShowToolTipsSubItems = true;
            this.lstUserFeedback.Size = new System.Drawing.Size(431, 158);
            this.lstUserFeedback.TabIndex = 17;
            this.lstUserFeedback.ItemMouseHover += new ComponentOwl.BetterListView.BetterListViewItemMouseHoverEventHandler(this.lstUserFeedback_ItemMouseHover);
            // 
            // bposCol
            // 
            this.bposCol.Name = "bposCol";
            this.bposCol.Text = "Star";
            this.bposCol.Width = 80;
            // 
            // BetterListViewColumnHeader1
            // 
            this.BetterListViewColumnHeader1.Name = "BetterListViewColumnHeader1";
            this.BetterListViewColumnHeader1.Text = "User Feedback";
            this.BetterListViewColumnHeader1.Width = 218;
            // 
            // BetterListViewColumnHeader2
            // 
            this.BetterListViewColumnHeader2.Name = "BetterListViewColumnHeader2";
            this.BetterListViewColumnHeader2.Text = "User";
            this.BetterListViewColumnHeader2.Width = 111;
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.Text = "notifyIcon1";
            this.notifyIcon.Visible = true;
            // 
            // pcbFeature
            // 
            this.pcbFeature.BackColor = System.Drawing.Color.Transparent;
            this.pcbFeature.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pcbFeature.Image = ((System.Drawing.Image)(resources.GetObject("pcbFeature.Image")));
            this.pcbFeature.Location = new System.Drawing.Point(507, 216);
            this.pcbFeature.Name = "pcbFeature";
            this.pcbFeature.Size = new System.Drawing.Size(68, 33);
            this.pcbFeature.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pcbFeature.TabIndex = 18;
            this.pcbFeature.TabStop = false;
            this.pcbFeature.Click += new System.EventHandler(this.pcbOk_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(624, 349);
            this.Controls.Add(this.pcbFeature);
            this.Controls.Add(this.lstUserFeedback);
            this.Controls.Add(this.pcbSend);
            this.Controls.Add(this.lblUsersSay);
            this.Controls.Add(this.rater1);
            this.Controls.Add(this.lnkUpgrade);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pcbCancel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Smart Uninstaller";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmMain_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rater1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbSend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstUserFeedback)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbFeature)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
