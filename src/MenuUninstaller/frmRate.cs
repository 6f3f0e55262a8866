namespace MenuUninstaller
{

    using Session;
    using ShaperRater;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Class frmRate.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    public class frmRate : Form
    {
        /// <summary>The m_ comment</summary>
        private string m_Comment;

        /// <summary>The component components</summary>
        private IContainer components;
        /// <summary>The component cbo reasons</summary>
        private ComboBox cboReasons;
        /// <summary>The component rating1</summary>
        private Rater Rating1;
        /// <summary>The component error provider1</summary>
        private ErrorProvider errorProvider1;
        /// <summary>The component pic ok</summary>
        private PictureBox picOK;
        /// <summary>The component pic cancel</summary>
        private PictureBox picCancel;
        /// <summary>The component pic skip</summary>
        private PictureBox picSkip;
        /// <summary>The component link rate</summary>
        private LinkLabel linkRate;

        /// <summary>Sends the message.</summary>
        /// <param name="hWnd">The h WND.</param>
        /// <param name="Msg">The MSG.</param>
        /// <param name="wParam">The w param.</param>
        /// <param name="lParam">The l param.</param>
        /// <returns>IntPtr.</returns>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg,
       int wParam, int lParam);

        /// <summary>Releases the capture.</summary>
        /// <returns>
        ///   <c>true</c> if the mouse capture was released, <c>false</c> otherwise.</returns>
       
       [DllImport("user32.dll", EntryPoint = "ReleaseCapture", CharSet = CharSet.Auto)]
        public static extern bool ReleaseCapture();

        /// <summary>Initializes a new instance of the <see cref="frmRate" /> class.</summary>
        public frmRate()
        {
            this.m_Comment = "";
            this.InitializeComponent();
            // This must run after InitializeComponent, which sets a white back color. Pixels
            // matching the TransparencyKey are drawn see-through, so only the background image and
            // controls show.
            this.BackColor = Color.FromArgb(64, 77, 109);
            this.TransparencyKey = BackColor;
            // Clears the designer's prompt text so the label stays empty until a star is chosen.
            Rating1.LabelText = "";
        }
        /// <summary>Fills the reasons list.</summary>
        private void PopulateReasons()
        {
            // Item order matters: picOK_Click stores the index as ReasonIndex, and index 5 is the
            // free-comment entry.
            this.cboReasons.Items.Insert(0, Strings.frmRate_cboReasons_Items_0);
            this.cboReasons.Items.Insert(1, Strings.frmRate_cboReasons_Items_1);
            this.cboReasons.Items.Insert(2, Strings.frmRate_cboReasons_Items_2);
            this.cboReasons.Items.Insert(3, Strings.frmRate_cboReasons_Items_3);
            this.cboReasons.Items.Insert(4, Strings.frmRate_cboReasons_Items_4);
            this.cboReasons.Items.Insert(5, Strings.frmRate_cboReasons_Items_5);
            // Subscribed here, on Load, in addition to the designer handler that clears errors.
            // Both run on every selection change.
            this.cboReasons.SelectedIndexChanged += new System.EventHandler(cboReasons_SelectedIndexChanged);
        }

        /// <summary>Handles the Load event of the frmRate control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void frmRate_Load(object sender, EventArgs e)
        {
            this.PopulateReasons();
        }

        /// <summary>Handles the SelectedIndexChanged event of the cboReasons control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void cboReasons_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the free-comment entry prompts for text straight into m_Comment.
            // picOK_Click sends that text instead of the item's caption.
            if (this.cboReasons.SelectedIndex == 5)
            {
                Misc.InputBox(Strings.frmRate_cboReasons_SelectedIndexChanged_InputBox_0, Strings.frmRate_cboReasons_SelectedIndexChanged_InputBox_1, ref this.m_Comment);
            }
        }

        /// <summary>Handles the Click event of the picOK control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picOK_Click(object sender, EventArgs e)
        {
            this.errorProvider1.Clear();
            // SelectedIndex is -1 when no reason is chosen, which fails the ReasonIndex check
            // below.
            SystemHelper.ReasonIndex = this.cboReasons.SelectedIndex;
            SystemHelper.ReasonText = (this.cboReasons.SelectedIndex == 5) ? this.m_Comment : this.cboReasons.Text;
            // RatingIndex holds the zero-based star rating, 0 to 4, set in
            // rating1_CurrentRatingChanged. A negative value shows the rating error instead of
            // closing.
            if (SystemHelper.RatingIndex >= 0)
            {
                if (SystemHelper.ReasonIndex >= 0)
                {
                    SystemHelper.LastDialogResult = DialogResult.OK;
                    base.Close();
                }
                else
                {
                    // A rating was given but no reason was chosen. The dialog stays open with the
                    // error on the combo box.
                    this.errorProvider1.SetError(this.cboReasons, Strings.frmRate_picOK_Click_RateResultError);
                }
            }
            else
            {
                string error = Strings.frmRate_picOK_Click_RateValueError;
                this.errorProvider1.SetError(this.Rating1, error);
            }
        }

        /// <summary>Handles the Click event of the picCancel control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picCancel_Click(object sender, EventArgs e)
        {
            // Cancel, Skip and OK all report OK, so the result alone cannot tell them apart.
            // ReasonIndex and ReasonText are changed only by OK.
            SystemHelper.LastDialogResult = DialogResult.OK;
            base.Close();
        }

        /// <summary>Handles the CurrentRatingChanged event of the rating1 control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void rating1_CurrentRatingChanged(object sender, EventArgs e)
        {
            this.errorProvider1.Clear();
            // Maps stars 1 to 5 onto RatingIndex 0 to 4. For example, 3 stars gives RatingIndex 2 and
            // shows the third label item. Any other rating leaves RatingIndex as it was.
            switch (this.Rating1.CurrentRating)
            {
                case 1:
                    SystemHelper.RatingIndex = 0;
                    break;

                case 2:
                    SystemHelper.RatingIndex = 1;
                    break;

                case 3:
                    SystemHelper.RatingIndex = 2;
                    break;

                case 4:
                    SystemHelper.RatingIndex = 3;
                    break;

                case 5:
                    SystemHelper.RatingIndex = 4;
                    break;
            }
            // This indexes the five LabelTextItems, so RatingIndex must already be between 0 and 4
            // here.
            this.Rating1.LabelText = this.Rating1.LabelTextItems[SystemHelper.RatingIndex];
        }

        /// <summary>Handles the MouseDown event of the Form control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            // if left mouse button then grip the window
            if (e.Button == MouseButtons.Left)
            {
                // The form has no border, so mouse capture is released and a message is sent to
                // the window so that dragging the form body moves it.
                ReleaseCapture();
                SendMessage(this.Handle, 0xA1, 0x2, 0);
            }
        }

        /// <summary>Handles the Click event of the picX control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picX_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>Handles the Click event of the picClose control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>Handles the MouseEnter event of the picCancel control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picCancel_MouseEnter(object sender, EventArgs e)
        {
            this.picCancel.Image = Properties.Resources.cancel_on;
        }

        /// <summary>Handles the MouseLeave event of the picCancel control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picCancel_MouseLeave(object sender, EventArgs e)
        {
            this.picCancel.Image = Properties.Resources.cancel_off;
        }

        /// <summary>Handles the Click event of the picOK control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picOK_Click_1(object sender, EventArgs e)
        {
            // The designer wires the click here, and this delegates so the validation lives in one
            // place.
            this.picOK_Click(sender, e);
        }

        /// <summary>Handles the MouseEnter event of the picOK control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picOK_MouseEnter(object sender, EventArgs e)
        {
            this.picOK.Image = Properties.Resources.GO_ON_1;
        }

        /// <summary>Handles the MouseLeave event of the picOK control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picOK_MouseLeave(object sender, EventArgs e)
        {
            this.picOK.Image = Properties.Resources.GO_OFF_1;
        }

        /// <summary>Handles the SelectedValueChanged event of the cboReasons control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void cboReasons_SelectedValueChanged(object sender, EventArgs e)
        {
            this.errorProvider1.Clear();
        }

        /// <summary>Handles the MouseEnter event of the picSkip control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picSkip_MouseEnter(object sender, EventArgs e)
        {
            this.picSkip.Image = Properties.Resources.skip_on;
        }

        /// <summary>Handles the MouseLeave event of the picSkip control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picSkip_MouseLeave(object sender, EventArgs e)
        {
            this.picSkip.Image = Properties.Resources.skip_off;
        }

        /// <summary>Handles the Click event of the picSkip control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void picSkip_Click(object sender, EventArgs e)
        {
            SystemHelper.LastDialogResult = DialogResult.OK;
            base.Close();
        }

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Handles the LinkClicked event of the linkRate control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void linkRate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the review page through SystemHelper and does not close the dialog.
            SystemHelper.OpenPath(Strings.frmRate_linkRate_LinkClicked_https___www_ghacks_net_);
        }

        /// <summary>Initializes the component.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmRate));
            this.cboReasons = new ComboBox();
            this.Rating1 = new Rater();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.picOK = new PictureBox();
            this.picCancel = new PictureBox();
            this.picSkip = new PictureBox();
            this.linkRate = new LinkLabel();
            ((ISupportInitialize)this.Rating1).BeginInit();
            ((ISupportInitialize)this.errorProvider1).BeginInit();
            ((ISupportInitialize)this.picOK).BeginInit();
            ((ISupportInitialize)this.picCancel).BeginInit();
            ((ISupportInitialize)this.picSkip).BeginInit();
            base.SuspendLayout();
            this.cboReasons.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboReasons.DropDownWidth = 390;
            this.cboReasons.FlatStyle = FlatStyle.System;
            this.cboReasons.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboReasons.FormattingEnabled = true;
            this.cboReasons.Location = new Point(0x35, 0x8d);
            this.cboReasons.Name = "cboReasons";
            this.cboReasons.Size = new Size(390, 0x17);
            this.cboReasons.TabIndex = 2;
            this.cboReasons.SelectedIndexChanged += new EventHandler(this.cboReasons_SelectedValueChanged);
            this.Rating1.BackColor = Color.Transparent;
            this.Rating1.CurrentRating = 0;
            this.Rating1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Italic | FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Rating1.ForeColor = System.Drawing.Color.White;
            this.Rating1.LabelAlignment = ContentAlignment.MiddleCenter;
            this.Rating1.LabelText = "Please select the appropriate rating";
            this.Rating1.LabelTextItems = new string[] { Strings.frmRate_Rating1_LabelTextItems_0, Strings.frmRate_Rating1_LabelTextItems_1, Strings.frmRate_Rating1_LabelTextItems_2, Strings.frmRate_Rating1_LabelTextItems_3, Strings.frmRate_Rating1_LabelTextItems_4 };
            this.Rating1.Location = new System.Drawing.Point(0xe9, 0x3e);
            this.Rating1.Margin = new Padding(4, 4, 4, 4);
            this.Rating1.Name = "Rating1";
            this.Rating1.RadiusInner = 0f;
            this.Rating1.RadiusOuter = 10f;
            this.Rating1.ShapeBorderEmptyColor = System.Drawing.Color.DarkSlateGray;
            this.Rating1.Size = new Size(210, 0x21);
            this.Rating1.TabIndex = 9;
            this.Rating1.CurrentRatingChanged += new EventHandler(this.rating1_CurrentRatingChanged);
            this.errorProvider1.ContainerControl = this;
            this.picOK.BackColor = Color.Transparent;
            this.picOK.Cursor = Cursors.Hand;
            this.picOK.Image = ((Image)(resources.GetObject("picOK.Image")));
            this.picOK.Location = new System.Drawing.Point(0x1e5, 0x29);
            this.picOK.Name = "picOK";
            this.picOK.Size = new Size(0x41, 30);
            this.picOK.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picOK.TabIndex = 0x12;
            this.picOK.TabStop = false;
            this.picOK.Click += new EventHandler(this.picOK_Click_1);
            this.picOK.MouseEnter += new EventHandler(this.picOK_MouseEnter);
            this.picOK.MouseLeave += new EventHandler(this.picOK_MouseLeave);
            this.picCancel.BackColor = Color.Transparent;
            this.picCancel.Cursor = Cursors.Hand;
            this.picCancel.Image = ((Image)(resources.GetObject("picCancel.Image")));
            this.picCancel.Location = new System.Drawing.Point(0x1e5, 150);
            this.picCancel.Name = "picCancel";
            this.picCancel.Size = new Size(0x41, 30);
            this.picCancel.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picCancel.TabIndex = 0x11;
            this.picCancel.TabStop = false;
            this.picCancel.Click += new EventHandler(this.picCancel_Click);
            this.picCancel.MouseEnter += new EventHandler(this.picCancel_MouseEnter);
            this.picCancel.MouseLeave += new EventHandler(this.picCancel_MouseLeave);
            this.picSkip.BackColor = Color.Transparent;
            this.picSkip.Cursor = Cursors.Hand;
            this.picSkip.Image = ((Image)(resources.GetObject("picSkip.Image")));
            this.picSkip.Location = new System.Drawing.Point(0x1e5, 0x60);
            this.picSkip.Name = "picSkip";
            this.picSkip.Size = new Size(0x41, 30);
            this.picSkip.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picSkip.TabIndex = 0x13;
            this.picSkip.TabStop = false;
            this.picSkip.Click += new EventHandler(this.picSkip_Click);
            this.picSkip.MouseEnter += new EventHandler(this.picSkip_MouseEnter);
            this.picSkip.MouseLeave += new EventHandler(this.picSkip_MouseLeave);
            this.linkRate.AutoSize = true;
            this.linkRate.BackColor = Color.Transparent;
            this.linkRate.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.linkRate.LinkBehavior = LinkBehavior.NeverUnderline;
            this.linkRate.LinkColor = System.Drawing.Color.GreenYellow;
            this.linkRate.Location = new System.Drawing.Point(0x18, 0x23);
            this.linkRate.Name = "linkRate";
            this.linkRate.Size = new Size(0x3a, 15);
            this.linkRate.TabIndex = 0x14;
            this.linkRate.TabStop = true;
            this.linkRate.Text = "Rate...";
            this.linkRate.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkRate_LinkClicked);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            base.ClientSize = new Size(0x24f, 0xdd);
            base.Controls.Add(this.linkRate);
            base.Controls.Add(this.picSkip);
            base.Controls.Add(this.picOK);
            base.Controls.Add(this.picCancel);
            base.Controls.Add(this.Rating1);
            base.Controls.Add(this.cboReasons);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            base.Name = "frmRate";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Strings.FRMRATE_TEXT;
            base.Load += new EventHandler(this.frmRate_Load);
            base.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
            ((ISupportInitialize)this.Rating1).EndInit();
            ((ISupportInitialize)this.errorProvider1).EndInit();
            ((ISupportInitialize)this.picOK).EndInit();
            ((ISupportInitialize)this.picCancel).EndInit();
            ((ISupportInitialize)this.picSkip).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

    }
}
