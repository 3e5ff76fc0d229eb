/*
 * Offers a choice of two licensing media and reports the choice to the host through a callback.
 * The dongle icon and dongle title request "Dongle", and the PC icon and PC title request
 * "Platform". They do this through the delegate stored by SetPageDelegate; before it is set,
 * clicks do nothing. The PC controls are created disabled in InitializeComponent, so only the
 * dongle choice can be clicked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LicenseManager.Properties;

namespace LicenseManager
{
    /// <summary>
    /// Page to select the licensing medium.
    /// </summary>
    public class MediumSelectorPage : UserControl
    {
        private IContainer components;
        private Button pcIcon_;
        private LinkLabel pcTitle_;
        private Label pcDesc_;

        private Button dongleIcon_;
        private LinkLabel dongleTitle_;
        private Label label9;
        private Label label8;
        private Label label7;
        private PictureBox pictureBox4;
        private Label dongleDesc_;
        /// <summary>
        /// Null until SetPageDelegate is called; every handler checks it before invoking.
        /// </summary>
        private ShowPageDelegate showPageDelegate_;

        #region Constructor & Dispose

        public MediumSelectorPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Methods
        /// <summary>
        /// Replaces any delegate set earlier; passing null silences the page again.
        /// </summary>
        public void SetPageDelegate(ShowPageDelegate showPageDelegate)
        {
            showPageDelegate_ = showPageDelegate;
        }
        #endregion
        #region EventHandling

        /// <summary>
        /// This handles both the dongle icon's Click and the dongle title's Click.
        /// </summary>
        private void OnDongle(object sender, EventArgs e)
        {
            if (showPageDelegate_ != null)
            {
                showPageDelegate_("Dongle");
            }
        }

        /// <summary>
        /// The title's LinkClicked also routes here, so keyboard activation of the link requests
        /// the same page.
        /// </summary>
        private void OnDongleLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (showPageDelegate_ != null)
            {
                showPageDelegate_("Dongle");
            }
        }

        /// <summary>
        /// The "Platform" name has no page of its own in the main form; it only switches the
        /// toolbar to the non-dongle layout.
        /// </summary>
        private void OnPC(object sender, EventArgs e)
        {
            if (showPageDelegate_ != null)
            {
                showPageDelegate_("Platform");
            }
        }

        private void OnPCLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (showPageDelegate_ != null)
            {
                showPageDelegate_("Platform");
            }
        }

        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediumSelectorPage));
            pcIcon_ = new Button();
            pcTitle_ = new LinkLabel();
            pcDesc_ = new Label();
            dongleIcon_ = new Button();
            dongleTitle_ = new LinkLabel();
            label9 = new Label();
            label8 = new Label();
            label7 = new Label();
            pictureBox4 = new PictureBox();
            dongleDesc_ = new Label();
            ((ISupportInitialize)(pictureBox4)).BeginInit();
            SuspendLayout();

            // pcIcon_.
            pcIcon_.Cursor = Cursors.Hand;
            pcIcon_.Image = Resources.workstation;
            resources.ApplyResources(pcIcon_, "pcIcon_");
            pcIcon_.Name = "pcIcon_";
            pcIcon_.UseVisualStyleBackColor = true;
            pcIcon_.Click += OnPC;
            pcIcon_.Enabled = false;

            // pcTitle_
            resources.ApplyResources(pcTitle_, "pcTitle_");
            pcTitle_.BackColor = System.Drawing.Color.Transparent;
            pcTitle_.LinkBehavior = LinkBehavior.HoverUnderline;
            pcTitle_.LinkColor = System.Drawing.Color.Black;
            pcTitle_.Name = "pcTitle_";
            pcTitle_.TabStop = true;
            pcTitle_.LinkClicked += OnPCLink;
            pcTitle_.Click += OnPC;
            pcTitle_.Enabled = false;

            // pcDesc_
            resources.ApplyResources(pcDesc_, "pcDesc_");
            pcDesc_.BackColor = System.Drawing.Color.Transparent;
            pcDesc_.Name = "pcDesc_";
            pcDesc_.Enabled = false;

            // dongleIcon_
            dongleIcon_.BackColor = System.Drawing.SystemColors.ControlLight;
            dongleIcon_.Cursor = Cursors.Hand;
            dongleIcon_.Image = Resources.memorystick;
            resources.ApplyResources(dongleIcon_, "dongleIcon_");
            dongleIcon_.Name = "dongleIcon_";
            dongleIcon_.UseVisualStyleBackColor = false;
            dongleIcon_.Click += OnDongle;

            // dongleTitle_
            resources.ApplyResources(dongleTitle_, "dongleTitle_");
            dongleTitle_.BackColor = System.Drawing.Color.Transparent;
            dongleTitle_.LinkBehavior = LinkBehavior.HoverUnderline;
            dongleTitle_.LinkColor = System.Drawing.Color.Black;
            dongleTitle_.Name = "dongleTitle_";
            dongleTitle_.TabStop = true;
            dongleTitle_.LinkClicked += OnDongleLink;
            dongleTitle_.Click += OnDongle;

            // label9
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";

            // label8
            label8.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";

            // label7
            resources.ApplyResources(label7, "label7");
            label7.BackColor = System.Drawing.Color.Transparent;
            label7.Name = "label7";

            // pictureBox4
            pictureBox4.BackColor = System.Drawing.Color.Transparent;
            pictureBox4.Image = Resources.home;
            resources.ApplyResources(pictureBox4, "pictureBox4");
            pictureBox4.Name = "pictureBox4";
            pictureBox4.TabStop = false;

            // dongleDesc_
            resources.ApplyResources(dongleDesc_, "dongleDesc_");
            dongleDesc_.BackColor = System.Drawing.Color.Transparent;
            dongleDesc_.Name = "dongleDesc_";

            // MediumSelectorPage
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pcIcon_);
            Controls.Add(pcTitle_);
            Controls.Add(pcDesc_);
            Controls.Add(dongleIcon_);
            Controls.Add(dongleTitle_);
            Controls.Add(label9);
            Controls.Add(label8);
            Controls.Add(label7);
            Controls.Add(pictureBox4);
            Controls.Add(dongleDesc_);
            Name = "MediumSelectorPage";
            ((ISupportInitialize)(pictureBox4)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
