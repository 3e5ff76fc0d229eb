using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace LicenseManager
{
  public class DongleManager
  {
    private Collection<Dongle> dongles_;

    public Collection<Dongle> Dongles
    {
      get
      {
        // The list is built on first access and cached until Refresh, so indexes stay consistent
        // between refreshes.
        if (dongles_ == null)
        {
          dongles_ = DongleCoreFacade.DongleFactory.BuildDongleList();
        }
        return dongles_;
      }
    }

    /// <summary>
    /// Force status refresh.
    /// </summary>

    public void Refresh()
    {
      dongles_ = null;
    }

    /// <summary>
    /// Fill a collection of dongle names.
    /// </summary>
    /// <param name="viewMode">If true, then an "All dongles" element will be inserted to allow viewing all licenses at once.</param> 

    public Collection<String> FillDongleCollection(bool viewMode)
    {
      Collection<String> names = new Collection<String>();
      foreach (Dongle dongle in Dongles)
      {
        names.Add(dongle.Name);
      }
      // "All dongles" is appended last and only for two or more keys, so its index equals
      // Dongles.Count.
      if (viewMode && Dongles.Count > 1)
      {
        names.Add(Properties.Resources.ALL_DONGLES);
      }
      return names;
    }

    /// <summary>
    /// Fill a license collection
    /// </summary>
    /// <param name="dongleIndex">Index of the selected dongle. Can be the number of dongles, meaning all dongles.</param>

    public Collection<ListViewItem> FillLicenseCollection(int dongleIndex)
    {
      Collection<ListViewItem> list = new Collection<ListViewItem>();
      if (Dongles.Count == 0)
      {
        // With no dongles the result is an empty list, not a "None" entry.
        return list;
      }
      Dictionary<String, bool> features;
      // An index equal to Count means "All dongles". With 3 keys, index 3 lists the combined
      // feature status.
      if (dongleIndex == Dongles.Count)
      {
        features = DongleCoreFacade.DongleFactory.BuildFeatureStatusList();
      }
      else
      {
        features = Dongles[dongleIndex].Features;
      }
      foreach (String feature in features.Keys)
      {
        // Disabled features are left out.
        if (!features[feature])
        {
          continue;
        }
        ListViewItem item = new ListViewItem(feature);
        item.ImageKey = "Green";
        list.Add(item);
      }
      // A red "None" entry keeps the list from being empty when no feature is enabled.
      if (list.Count == 0)
      {
        ListViewItem item = new ListViewItem("None");
        item.ImageKey = "Red";
        list.Add(item);
      }
      return list;
    }
  }
}
