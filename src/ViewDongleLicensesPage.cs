/*
 * User control that lists the detected dongles in a drop-down and the licenses of the selected
 * dongle in a list view, both filled from a DongleManager. When the control becomes visible, or
 * the refresh button is pressed, the manager refreshes and then the drop-down is rebuilt, followed
 * by the license list. A refresh keeps the selected dongle if it is still listed. Changing the
 * selection refills only the license list. LicenseManagerException failures are shown in an error
 * message and not passed on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using LicenseManager.Properties;

namespace LicenseManager
{
  public partial class ViewDongleLicensesPage : UserControl
  {
    /// <summary>
    /// One manager per page, created with the control and kept across refreshes; both lists are
    /// filled from it.
    /// </summary>
    private DongleManager dongleManager_ = new DongleManager();

    #region Public interface
    public ViewDongleLicensesPage()
    {
      InitializeComponent();
    }
    #endregion Public interface

    #region Protected interface
    protected int SelectedDongleIndex
    {
      // Returns -1 when nothing is selected; with no dongle detected it is 0, the placeholder
      // entry.
      get { return dongleCtrl_.SelectedIndex; }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion Protected interface

    #region Event handlers
    private void OnLoad(object sender, EventArgs e)
    {
    }

    // Populate license list
    private void OnSelectDongle(object sender, EventArgs e)
    {
      try
      {
        FillLicenseControl();
      }
      catch (LicenseManagerException lmException)
      {
        ErrorMessage.Show(
          this,
          ErrorMessage.Format("Unable to fill controls", lmException));
      }
    }

    private void OnRefresh(object sender, EventArgs e)
    {
      // The selection is captured by name before Refresh, which may change the list, so it can be
      // selected again after the rebuild.
      string origDongle = RetrieveCurrentlySelectedDongle();
      dongleManager_.Refresh();
      FillControls(origDongle);
    }

    private void OnVisible(object sender, EventArgs e)
    {
      // VisibleChanged also fires when the control is hidden; only becoming visible reloads the
      // lists.
      if (!Visible)
        return;

      dongleManager_.Refresh();

      // An empty name means there is no earlier selection to restore, so the first dongle is
      // selected.
      FillControls("");
    }
    #endregion Event handlers

    private void FillControls(string currentDongle)
    {
      // Skipped in the designer, so no dongle query runs while the control is being edited.
      if (DesignMode)
        return;

      try
      {
        FillDongleControl(currentDongle);
        FillLicenseControl();
      }
      catch (LicenseManagerException lmException)
      {
        // Both lists are cleared on failure, so no half-filled data stays on screen.
        this.dongleCtrl_.Items.Clear();
        this.licenseCtrl_.Items.Clear();
        ErrorMessage.Show(
          this,
          ErrorMessage.Format("Unable to fill controls", lmException));
      }
    }

    // Populate dongle list
    private void FillDongleControl(string currentDongle)
    {
      // Clear resets SelectedIndex to -1, so the later index or item assignment raises
      // SelectedIndexChanged. OnSelectDongle then fills the license list once before FillControls
      // fills it again.
      this.dongleCtrl_.Items.Clear();
      Collection<string> dongles = dongleManager_.FillDongleCollection(true);
      foreach (string dongle in dongles)
      {
        this.dongleCtrl_.Items.Add(dongle);
      }

      // This is evaluated before the placeholder is added, so the placeholder alone never enables
      // the drop-down.
      this.dongleCtrl_.Enabled = this.dongleCtrl_.Items.Count > 0;

      if (this.dongleCtrl_.Enabled == false)
      {
        this.dongleCtrl_.Items.Add("No dongle detected");
        this.dongleCtrl_.SelectedIndex = 0;
      }
      else if (!string.IsNullOrEmpty(currentDongle) &&
        dongleCtrl_.Items.Contains(currentDongle))
      {
        // The item is found by string equality, which selects again the dongle chosen before the
        // refresh.
        dongleCtrl_.SelectedItem = currentDongle;
      }
      else
      {
        this.dongleCtrl_.SelectedIndex = 0;
      }
    }

    // Populate license list
    private void FillLicenseControl()
    {
      // The list is cleared first, so it shows only the licenses of the current selection.
      this.licenseCtrl_.Items.Clear();
      Collection<ListViewItem> licenses =
        dongleManager_.FillLicenseCollection(this.SelectedDongleIndex);
      foreach (ListViewItem license in licenses)
      {
        this.licenseCtrl_.Items.Add(license);
      }
    }

    private string RetrieveCurrentlySelectedDongle()
    {
      if (SelectedDongleIndex != -1)
      {
        // The name is returned only when the index is within the manager's Dongles; a larger index
        // gives an empty string and nothing to restore.
        if (SelectedDongleIndex < dongleManager_.Dongles.Count)
        {
          return dongleCtrl_.SelectedItem.ToString();
        }
      }

      return "";
    }
  }
}
