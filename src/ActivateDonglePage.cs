/*
 * Lets the user pick a detected dongle and load an activation code into it, typed in or pasted
 * from the clipboard. A DongleManager caches the dongle list. Refresh drops that cache, rebuilds
 * the combo box and can reselect an entry by name, and it runs whenever the page becomes visible
 * or the refresh button is clicked. Combo box positions match the manager's Dongles collection, so
 * SelectedDongleIndex is used directly as a dongle index. Activation checks the code format, sends
 * the code to the dongle, refreshes, and then reports whether the dongle still reads as empty.
 */
using System;
using System.Windows.Forms;

namespace LicenseManager
{
  /// <summary>
  /// Summary description for ActivateDonglePage.
  /// </summary>
  public class ActivateDonglePage : UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label mainDesc_;
    private System.Windows.Forms.Label mainTitle_;
    private System.Windows.Forms.PictureBox pageIcon_;
    private System.Windows.Forms.Label label1;
    private ComboBox dongleCtrl_;
    private Label label2;
    private Label label3;
    private TextBox activationCode_;
    private Button paste_;
    private Button activate_;
    private Label label4;
    private Button refresh_;
    /// <summary>
    /// Holds the cached dongle list for this page. FillDongles adds names to the combo box in the
    /// same order as this collection.
    /// </summary>
    private DongleManager dongleManager_ = new DongleManager();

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivateDonglePage));
      this.mainDesc_ = new System.Windows.Forms.Label();
      this.mainTitle_ = new System.Windows.Forms.Label();
      this.pageIcon_ = new System.Windows.Forms.PictureBox();
      this.label1 = new System.Windows.Forms.Label();
      this.dongleCtrl_ = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.activationCode_ = new System.Windows.Forms.TextBox();
      this.paste_ = new System.Windows.Forms.Button();
      this.activate_ = new System.Windows.Forms.Button();
      this.label4 = new System.Windows.Forms.Label();
      this.refresh_ = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.pageIcon_)).BeginInit();
      this.SuspendLayout();
      // 
      // mainDesc_
      // 
      resources.ApplyResources(this.mainDesc_, "mainDesc_");
      this.mainDesc_.Name = "mainDesc_";
      // 
      // mainTitle_
      // 
      resources.ApplyResources(this.mainTitle_, "mainTitle_");
      this.mainTitle_.Name = "mainTitle_";
      // 
      // pageIcon_
      // 
      this.pageIcon_.Image = global::LicenseManager.Properties.Resources.magic_wand;
      resources.ApplyResources(this.pageIcon_, "pageIcon_");
      this.pageIcon_.Name = "pageIcon_";
      this.pageIcon_.TabStop = false;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // dongleCtrl_
      // 
      this.dongleCtrl_.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.dongleCtrl_.FormattingEnabled = true;
      resources.ApplyResources(this.dongleCtrl_, "dongleCtrl_");
      this.dongleCtrl_.Name = "dongleCtrl_";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // activationCode_
      // 
      resources.ApplyResources(this.activationCode_, "activationCode_");
      this.activationCode_.Name = "activationCode_";
      // 
      // paste_
      // 
      resources.ApplyResources(this.paste_, "paste_");
      this.paste_.Name = "paste_";
      this.paste_.UseVisualStyleBackColor = true;
      this.paste_.Click += new System.EventHandler(this.OnPaste);
      // 
      // activate_
      // 
      resources.ApplyResources(this.activate_, "activate_");
      this.activate_.Name = "activate_";
      this.activate_.UseVisualStyleBackColor = true;
      this.activate_.Click += new System.EventHandler(this.OnActivate);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // refresh_
      // 
      resources.ApplyResources(this.refresh_, "refresh_");
      this.refresh_.Name = "refresh_";
      this.refresh_.UseVisualStyleBackColor = true;
      this.refresh_.Click += new System.EventHandler(this.OnRefresh);
      // 
      // ActivateDonglePage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.refresh_);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.activate_);
      this.Controls.Add(this.paste_);
      this.Controls.Add(this.activationCode_);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.dongleCtrl_);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.mainDesc_);
      this.Controls.Add(this.mainTitle_);
      this.Controls.Add(this.pageIcon_);
      this.Name = "ActivateDonglePage";
      this.VisibleChanged += new System.EventHandler(this.OnVisible);
      ((System.ComponentModel.ISupportInitialize)(this.pageIcon_)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #region Constructor
    //---------------------------------------------------------------------------
    //
    // Constructor
    //

    public ActivateDonglePage()
    {
      InitializeComponent();
    }
    #endregion
    #region Protected properties
    //---------------------------------------------------------------------------
    //
    // Protected properties
    //

    /// <summary>
    /// Zero-based index of the selected dongle in the dongle collection.
    /// </summary>

    protected int SelectedDongleIndex
    {
      get
      {
        return dongleCtrl_.SelectedIndex;
      }
    }
    #endregion
    #region Event handlers
    //---------------------------------------------------------------------------
    //
    // Event handlers
    //

    /// <summary>
    /// Refresh dongle status when the page becomes visible.
    /// </summary>

    private void OnVisible(object sender, System.EventArgs e)
    {
      // VisibleChanged also fires when the page is hidden, and only becoming visible triggers a
      // rescan.
      if (!Visible)
      {
        return;
      }
      Refresh("");
    }

    private void OnRefresh(object sender, System.EventArgs e)
    {
      Refresh("");
    }

    /// <summary>
    /// Refresh dongle status.
    /// </summary>
    /// <param name="previousSelection">Name of the previously selected dongle. If none is provided
    /// then the first dongle is selected.</param>

    private void Refresh(String previousSelection)
    {
      dongleManager_.Refresh();
      FillDongles();
      if (String.IsNullOrEmpty(previousSelection))
      {
        return;
      }
      // Matching uses the exact display string. If that name is missing after the rescan, the
      // first entry, which FillDongles already selected, stays selected.
      int index = dongleCtrl_.Items.IndexOf(previousSelection);
      if (index != -1)
      {
        dongleCtrl_.SelectedIndex = index;
      }
    }

    private void OnPaste(object sender, System.EventArgs e)
    {
      try
      {
        ActivationCodeParser parser = new ActivationCodeParser();
        parser.ParseClipboard();
        activationCode_.Text = parser.CleanCode;
      }
      catch (LicenseManagerException exc)
      {
        ErrorMessage.Show(this, exc.Message);
      }
    }

    private void OnActivate(object sender, EventArgs e)
    {
      try
      {
        // A dongle that already holds a license needs the user's confirmation before a new code is
        // applied. Answering No leaves the dongle untouched.
        if (!(dongleManager_.Dongles[SelectedDongleIndex].IsEmpty()))
        {
          if (System.Windows.Forms.MessageBox.Show(this, Properties.Resources.DONGLE_IS_NOT_EMPTY,
            Properties.Resources.SHORT_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
          {
            return;
          }
        }
        ActivationCodeParser parser = new ActivationCodeParser();
        // IsFormatValid also stores the trimmed code in CleanCode, regrouped with spaces if it was
        // given as 24 unbroken hex digits. That stored form is what gets sent to the dongle.
        if (!(parser.IsFormatValid(activationCode_.Text)))
        {
          ErrorMessage.Show(this, Properties.Resources.INVALID_ACTIVATION_CODE_FORMAT);
          return;
        }
        // Disabling the page blocks further clicks while the activation call runs. If the call
        // throws, the finally block enables the page again.
        Enabled = false;
        dongleManager_.Dongles[SelectedDongleIndex].Activate(parser.CleanCode);
        Enabled = true;
        // Trick: the name is concatenated with the serial number so we keep track of it to refresh the display
        string selectedName = dongleManager_.Dongles[SelectedDongleIndex].Name;
        Refresh(selectedName);
        // After Refresh, SelectedDongleIndex points at the reselected entry in the newly built
        // list, so this check reads the dongle's updated state.
        if (dongleManager_.Dongles[SelectedDongleIndex].IsEmpty())
        {
          System.Windows.Forms.MessageBox.Show(this, Properties.Resources.DONGLE_EMPTY_AFTER_ACTIVATION,
            Properties.Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else
        {
          System.Windows.Forms.MessageBox.Show(this, Properties.Resources.DONGLE_ACTIVATION_SUCCESSFUL,
            Properties.Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
      catch (LicenseManagerException exc)
      {
        // Only LicenseManagerException is reported here. It is shown with an error icon, and its
        // message is appended as details.
        ErrorMessage.Show(this, Properties.Resources.DONGLE_ACTIVATION_FAILED, true, exc);
      }
      finally
      {
        Enabled = true;
      }
    }
    #endregion
    #region Vendor specific
    //---------------------------------------------------------------------------
    //
    // Vendor specific methods and objects
    //

    /// <summary>
    /// Fill the dongle combo box with all the detected dongles. If no dongle is available then a "No dongle detected" message is
    /// displayed.
    /// </summary>

    private void FillDongles()
    {
      dongleCtrl_.Items.Clear();
      foreach (String name in dongleManager_.FillDongleCollection(false))
      {
        dongleCtrl_.Items.Add(name);
      }
      // Every input control is enabled only when at least one dongle was found. With no dongles, a
      // placeholder item is added so the disabled combo box does not look blank.
      dongleCtrl_.Enabled = dongleCtrl_.Items.Count > 0;
      activationCode_.Enabled = dongleCtrl_.Enabled;
      paste_.Enabled = dongleCtrl_.Enabled;
      activate_.Enabled = dongleCtrl_.Enabled;
      if (!dongleCtrl_.Enabled)
      {
        dongleCtrl_.Items.Add(Properties.Resources.NO_DONGLE_DETECTED);
        dongleCtrl_.SelectedIndex = 0;
      }
      else
      {
        // Both branches select the first item, so a selection always exists after filling.
        dongleCtrl_.SelectedIndex = 0;
      }
    }
    #endregion
  }
}
