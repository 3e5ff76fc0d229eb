/*
 * Start page for dongles, offering two shortcuts: viewing licenses and activating a dongle. Each
 * shortcut can be reached from an icon button and from a link label, and both the Click and
 * LinkClicked events of each link label are wired. Every handler passes a fixed page name to the
 * delegate given through SetPageDelegate. Until a delegate has been supplied, the handlers do
 * nothing.
 */
using System;
using System.Windows.Forms;

namespace LicenseManager
{
  /// <summary>
  /// Represents the initial page for dongles.
  /// It provides shortcut to activate or see information about the dongle(s).
  /// </summary>
  public class DonglePage : UserControl
  {
    private System.ComponentModel.IContainer components;
    private Button licenseIcon_;
    private Button activateIcon_;
    private LinkLabel licenseTitle_;
    private LinkLabel activateTitle_;
    private Label label9;
    private Label label8;
    private Label label7;
    private PictureBox pictureBox4;
    private Label label4;
    private Label activateDesc_;
    //---------------------------------------------------------------------------
    private ShowPageDelegate showPageDelegate_;

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DonglePage));
      this.licenseIcon_ = new System.Windows.Forms.Button();
      this.activateIcon_ = new System.Windows.Forms.Button();
      this.licenseTitle_ = new System.Windows.Forms.LinkLabel();
      this.activateTitle_ = new System.Windows.Forms.LinkLabel();
      this.label9 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.pictureBox4 = new System.Windows.Forms.PictureBox();
      this.label4 = new System.Windows.Forms.Label();
      this.activateDesc_ = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
      this.SuspendLayout();
      // 
      // licenseIcon_
      // 
      this.licenseIcon_.BackColor = System.Drawing.SystemColors.ControlLight;
      this.licenseIcon_.Cursor = System.Windows.Forms.Cursors.Hand;
      this.licenseIcon_.Image = global::LicenseManager.Properties.Resources.document_certificate_48;
      resources.ApplyResources(this.licenseIcon_, "licenseIcon_");
      this.licenseIcon_.Name = "licenseIcon_";
      this.licenseIcon_.UseVisualStyleBackColor = false;
      this.licenseIcon_.Click += new System.EventHandler(this.OnLicenses);
      // 
      // activateIcon_
      // 
      this.activateIcon_.BackColor = System.Drawing.SystemColors.ControlLight;
      this.activateIcon_.Cursor = System.Windows.Forms.Cursors.Hand;
      this.activateIcon_.Image = global::LicenseManager.Properties.Resources.magic_wand48;
      resources.ApplyResources(this.activateIcon_, "activateIcon_");
      this.activateIcon_.Name = "activateIcon_";
      this.activateIcon_.UseVisualStyleBackColor = false;
      this.activateIcon_.Click += new System.EventHandler(this.OnActivate);
      // 
      // licenseTitle_
      // 
      resources.ApplyResources(this.licenseTitle_, "licenseTitle_");
      this.licenseTitle_.BackColor = System.Drawing.Color.Transparent;
      this.licenseTitle_.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.licenseTitle_.LinkColor = System.Drawing.Color.Black;
      this.licenseTitle_.Name = "licenseTitle_";
      this.licenseTitle_.TabStop = true;
      this.licenseTitle_.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLicensesLink);
      this.licenseTitle_.Click += new System.EventHandler(this.OnLicenses);
      // 
      // activateTitle_
      // 
      resources.ApplyResources(this.activateTitle_, "activateTitle_");
      this.activateTitle_.BackColor = System.Drawing.Color.Transparent;
      this.activateTitle_.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.activateTitle_.LinkColor = System.Drawing.Color.Black;
      this.activateTitle_.Name = "activateTitle_";
      this.activateTitle_.TabStop = true;
      this.activateTitle_.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnActivateLink);
      this.activateTitle_.Click += new System.EventHandler(this.OnActivate);
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // label8
      //
      this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.BackColor = System.Drawing.Color.Transparent;
      this.label7.Name = "label7";
      // 
      // pictureBox4
      // 
      this.pictureBox4.BackColor = System.Drawing.Color.Transparent;
      this.pictureBox4.Image = global::LicenseManager.Properties.Resources.memorystick_32;
      resources.ApplyResources(this.pictureBox4, "pictureBox4");
      this.pictureBox4.Name = "pictureBox4";
      this.pictureBox4.TabStop = false;
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.BackColor = System.Drawing.Color.Transparent;
      this.label4.Name = "label4";
      // 
      // activateDesc_
      // 
      resources.ApplyResources(this.activateDesc_, "activateDesc_");
      this.activateDesc_.BackColor = System.Drawing.Color.Transparent;
      this.activateDesc_.Name = "activateDesc_";
      // 
      // DonglePage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.licenseIcon_);
      this.Controls.Add(this.activateIcon_);
      this.Controls.Add(this.licenseTitle_);
      this.Controls.Add(this.activateTitle_);
      this.Controls.Add(this.label9);
      this.Controls.Add(this.label8);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.pictureBox4);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.activateDesc_);
      this.Name = "DonglePage";
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #region Constructor
    //---------------------------------------------------------------------------
    //
    // Constructor
    //

    public DonglePage()
    {
      InitializeComponent();
    }
    #endregion
    #region Public methods
    //---------------------------------------------------------------------------
    //
    // Public methods
    //

    public void SetPageDelegate(ShowPageDelegate showPageDelegate)
    {
      // Passing null is accepted and makes every shortcut do nothing.
      showPageDelegate_ = showPageDelegate;
    }
    #endregion
    #region Event handlers
    //---------------------------------------------------------------------------
    //
    // Event handlers
    //

    private void OnActivate(object sender, System.EventArgs e)
    {
      if (showPageDelegate_ != null)
      {
        // The target page is identified only by this literal string, so it has to match the name
        // the delegate uses for the activation page.
        showPageDelegate_("DongleActivation");
      }
    }

    private void OnActivateLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (showPageDelegate_ != null)
      {
        showPageDelegate_("DongleActivation");
      }
    }

    private void OnLicenses(object sender, System.EventArgs e)
    {
      if (showPageDelegate_ != null)
      {
        // Like the activation handlers, both license handlers pass the same literal page name.
        showPageDelegate_("DongleLicenses");
      }
    }

    private void OnLicensesLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (showPageDelegate_ != null)
      {
        showPageDelegate_("DongleLicenses");
      }
    }
    #endregion
  }
}
