/*
 * Each test writes a temporary keys file, points the LICENSEHUB_KEYS environment variable at it,
 * and then reads keys and licences through DongleManager and Dongle. Dispose clears the variable
 * and deletes the file after every test. The file uses lines of the form "feature <name>", "key
 * <serial> <internal number> <name>" and "enable <feature>", and each enable applies to the key
 * line above it. One test replaces the static DongleCoreFacade.DongleFactory with a factory that
 * throws and restores the original in finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LicenseManager.Properties;
using Xunit;

namespace LicenseManager.Tests
{
  /// <summary>
  /// The keys and their licences through DongleManager, Dongle and the default factory of
  /// DongleCoreFacade, over the key runtime's stand-in and a keys file that each test writes.
  /// </summary>
  public class DongleTests : IDisposable
  {
    /// <summary>
    /// These features are declared for every key file; Barcode is declared but LabKey never enables
    /// it, which is why the lab key's Features entry for it is false.
    /// </summary>
    private const string Features = "feature Measurement\nfeature Matching\nfeature OCR\nfeature Barcode\n";
    private const string LabKey = "key 10203040 4A17-0001 Lab key\nenable Measurement\nenable OCR\n";
    private const string SpareKey = "key 50607080 9C02-0002 Spare key\n";
    /// <summary>
    /// The file exists from construction but stays empty until PlugIn writes to it.
    /// </summary>
    private readonly string keysFile_ = Path.GetTempFileName();

    private void PlugIn(string keys)
    {
      File.WriteAllText(keysFile_, keys);
      // The environment variable is process-wide, which is why Dispose sets it back to null.
      Environment.SetEnvironmentVariable("LICENSEHUB_KEYS", keysFile_);
    }

    public void Dispose()
    {
      Environment.SetEnvironmentVariable("LICENSEHUB_KEYS", null);
      File.Delete(keysFile_);
    }

    private static string[] Licenses(DongleManager manager, int index)
    {
      // Each licence item is rendered as its ImageKey, a colour such as Green or Red, followed by
      // its text, so every entry can be compared as one string.
      return manager.FillLicenseCollection(index).Select(item => item.ImageKey + " " + item.Text).ToArray();
    }

    [Fact]
    public void TwoKeys_AreListedWithTheirLicensesAndAllDongles()
    {
      PlugIn(Features + LabKey + "enable Matching\n" + SpareKey);
      DongleManager manager = new DongleManager();

      // With two keys, passing true appends the ALL_DONGLES entry after them, and each key is
      // shown as "name (serial)".
      Assert.Equal(new[] { "Lab key (10203040)", "Spare key (50607080)", Resources.ALL_DONGLES },
        manager.FillDongleCollection(true));
      Assert.Equal(new[] { "Lab key (10203040)", "Spare key (50607080)" }, manager.FillDongleCollection(false));
      // The lab key enables Measurement, OCR and then Matching, yet the list follows the order in
      // which the features are declared: Measurement, Matching, OCR.
      Assert.Equal(new[] { "Green Measurement", "Green Matching", "Green OCR" }, Licenses(manager, 0));
      // A key with nothing enabled yields a single Red "None" entry rather than an empty list.
      Assert.Equal(new[] { "Red None" }, Licenses(manager, 1));
      // Index 2 is the all-dongles entry, which holds the union of what any key enables; here that
      // equals the lab key's set.
      Assert.Equal(new[] { "Green Measurement", "Green Matching", "Green OCR" }, Licenses(manager, 2));

      Dongle lab = manager.Dongles[0];
      Assert.Equal(10203040u, lab.Serial);
      Assert.Equal("4A17-0001", lab.InternalKeyNbr);
      Assert.False(lab.Features["Barcode"]);
      Assert.False(lab.IsEmpty());
      Assert.True(manager.Dongles[1].IsEmpty());
    }

    [Fact]
    public void OneKey_HasNoAllDonglesEntry_AndAllDonglesListsWhatAnyKeyHolds()
    {
      PlugIn(Features + LabKey);
      DongleManager manager = new DongleManager();
      // A single key gets no all-dongles entry, even when true is passed.
      Assert.Equal(new[] { "Lab key (10203040)" }, manager.FillDongleCollection(true));

      PlugIn(Features + SpareKey + "key 11 B-2 Other key\nenable Barcode\n");
      // Refresh rereads the rewritten file on the same manager. Index 2 is now the all-dongles
      // entry, and only Barcode appears because only the third key enables it.
      manager.Refresh();
      Assert.Equal(new[] { "Green Barcode" }, Licenses(manager, 2));
    }

    [Fact]
    public void NoKeysFile_MeansNoKey()
    {
      DongleManager manager = new DongleManager();
      // With the variable unset, no key is listed, and index 0 gives an empty licence list rather
      // than an exception.
      Assert.Empty(manager.FillDongleCollection(true));
      Assert.Empty(manager.FillLicenseCollection(0));

      PlugIn(Features + LabKey);
      // Deleting the file after the variable points at it also yields no keys after Refresh,
      // rather than a failure.
      File.Delete(keysFile_);
      manager.Refresh();
      Assert.Empty(manager.Dongles);
    }

    [Fact]
    public void Activation_IsRefusedWithTheRuntimesText()
    {
      PlugIn(Features + LabKey);
      Dongle lab = new DongleManager().Dongles[0];
      LicenseManagerException refused = Assert.Throws<LicenseManagerException>(
        () => lab.Activate("0123 4567 89AB CDEF 0123 4567"));
      // The refusal message names the key's serial and the refused code.
      Assert.Equal("The dongle 10203040 refused the activation code 0123 4567 89AB CDEF 0123 4567.", refused.Message);

      // A Dongle built for an index where no key exists fails on Activate with a message naming
      // that index.
      LicenseManagerException noKey = Assert.Throws<LicenseManagerException>(() => new Dongle(5).Activate("code"));
      Assert.Equal("No dongle at index 5.", noKey.Message);
    }

    [Fact]
    public void NamesLongerThanTheFirstBuffer_AreReadWhole()
    {
      // Both lengths are far beyond typical buffer sizes, so any truncated read would fail the
      // equality checks below.
      string longFeature = new string('F', 5000);
      string longName = new string('N', 4200);
      PlugIn("feature " + longFeature + "\nkey 7 K-7 " + longName + "\nenable " + longFeature + "\n");
      DongleManager manager = new DongleManager();
      Assert.Equal(longName + " (7)", manager.Dongles[0].Name);
      Assert.Equal(new[] { "Green " + longFeature }, Licenses(manager, 0));
    }

    /// <summary>
    /// Lists two keys whose combined status can no longer be read, as when they were unplugged.
    /// </summary>
    private class UnpluggedFactory : IDongleFactory
    {
      /// <summary>
      /// Only the key list and the failing status call matter to the page test; activation does
      /// nothing, and every key reports empty.
      /// </summary>
      public Collection<Dongle> BuildDongleList()
      {
        return new Collection<Dongle> { new Dongle(0) { Name = "Lab key (1)" }, new Dongle(1) { Name = "Spare key (2)" } };
      }

      public Dictionary<string, bool> BuildFeatureStatusList()
      {
        throw new LicenseManagerException("The keys were unplugged.");
      }

      public void ActivateDongle(uint index, string activationCode)
      {
      }

      public bool IsDongleEmpty(uint index)
      {
        return true;
      }
    }

    [Fact]
    public void LicensesPage_ShowsAFailureToReadTheSelectedEntry()
    {
      // The factory is static shared state, so the original is saved here and put back in finally
      // even when the test fails.
      IDongleFactory factory = DongleCoreFacade.DongleFactory;
      DongleCoreFacade.DongleFactory = new UnpluggedFactory();
      try
      {
        Sta.Run(() =>
        {
          using (Form host = new Form())
          {
            host.Controls.Add(new ViewDongleLicensesPage());
            host.Show();
            ComboBox dongles = (ComboBox)host.Controls.Find("dongleCtrl_", true).Single();
            // The list holds two keys plus the all-dongles entry.
            Assert.Equal(3, dongles.Items.Count);

            // Closes the message box that the page opens.
            string shown = null;
            // Setting SelectedIndex is expected to open a modal message box that blocks this
            // thread. The timer ticks while the box runs, closes every open form other than host,
            // and records the box's title.
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (sender, e) =>
            {
              foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form != host).ToArray())
              {
                shown = box.Text;
                box.Close();
              }
            };
            closer.Start();
            // Selecting index 2, the all-dongles entry, leads to the throwing
            // BuildFeatureStatusList, and the page must report the failure in a box titled
            // SHORT_TITLE.
            dongles.SelectedIndex = 2;
            closer.Dispose();
            Assert.Equal(Resources.SHORT_TITLE, shown);
          }
        });
      }
      finally
      {
        DongleCoreFacade.DongleFactory = factory;
      }
    }

    [Fact]
    public void UnreadableKeysFile_Fails()
    {
      PlugIn(Features + LabKey + "enable Unknown feature\n");
      DongleManager manager = new DongleManager();
      // An enable for an undeclared feature makes reading Dongles throw; the property is read
      // inside the lambda so the exception is raised there.
      Assert.Throws<LicenseManagerException>(() => manager.Dongles);

      // An unknown line kind makes the file unreadable too, and FillDongleCollection fails without
      // any call to Refresh.
      PlugIn(Features + "unplugged 1 2 3\n");
      Assert.Throws<LicenseManagerException>(() => manager.FillDongleCollection(true));
    }
  }
}
