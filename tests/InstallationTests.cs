/*
 * Writes registry values under the key path that InstallationImpl computes for a root, found by
 * reflection on its non-public GetRegistryKeyPath, and checks what the static Installation methods
 * read back. Machine values go under HKLM and user values under HKCU. Dispose deletes the values
 * the tests wrote, sets InstallationImpl.Instance to null and removes the temporary folder.
 */
using System;
using System.IO;
using System.Reflection;
using LicenseManager.Properties;
using Microsoft.Win32;
using Xunit;

namespace LicenseManager.Tests
{
  /// <summary>
  /// InstallationImpl over registry values that the tests write under the keys that it computes.
  /// </summary>
  public class InstallationTests : IDisposable
  {
    /// <summary>
    /// Each test instance gets a fresh empty folder to act as the install folder; the tests create
    /// nothing in it, so Directory.Delete in Dispose can remove it.
    /// </summary>
    private readonly string dir_ = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

    private static string KeyPath(RegistryKey root)
    {
      // The root's Name, such as HKEY_LOCAL_MACHINE, is passed in, and the result is a full key
      // name that starts with it, as Registry.SetValue requires.
      return (string)typeof(InstallationImpl)
        .GetMethod("GetRegistryKeyPath", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null)
        .Invoke(InstallationImpl.Instance, new object[] { root.Name });
    }

    private static void SetMachineValue(string name, string value)
    {
      Registry.SetValue(KeyPath(Registry.LocalMachine), name, value);
    }

    private static void DeleteValues(RegistryKey root, params string[] names)
    {
      // Cutting off the root name and its backslash leaves the subkey path that OpenSubKey
      // expects. The key is null when the subkey does not exist, and DeleteValue with false
      // ignores values that are missing.
      using (RegistryKey key = root.OpenSubKey(KeyPath(root).Substring(root.Name.Length + 1), true))
      {
        foreach (string name in names)
        {
          key?.DeleteValue(name, false);
        }
      }
    }

    public void Dispose()
    {
      DeleteValues(Registry.LocalMachine, "LicenseManagerDir", "ReadmeFile", "Licensed");
      DeleteValues(Registry.CurrentUser, "TestFlag", "TestText");
      InstallationImpl.Instance = null;
      Directory.Delete(dir_);
    }

    [Fact]
    public void RetrieveFileName_JoinsTheStoredFileNameToTheInstallFolder()
    {
      SetMachineValue("LicenseManagerDir", dir_);
      SetMachineValue("ReadmeFile", "readme.txt");
      // The result is the folder, a backslash and the stored file name, for example dir_ +
      // "\readme.txt".
      Assert.Equal(dir_ + "\\readme.txt", Installation.RetrieveFileName("ReadmeFile"));

      LicenseManagerException missing = Assert.Throws<LicenseManagerException>(() => Installation.RetrieveFileName("NoSuchValue"));
      // A missing value is reported as an invalid value, not as a bad installation, so Bad stays
      // false.
      Assert.Equal(Resources.INVALID_VALUE, missing.Message);
      Assert.False(Installation.Bad);
    }

    [Fact]
    public void RetrieveFileName_WithoutTheInstallFolder_MarksTheInstallationBad()
    {
      // The stored folder does not exist, so the call both throws BAD_INSTALLATION and sets Bad.
      SetMachineValue("LicenseManagerDir", Path.Combine(dir_, "missing"));
      SetMachineValue("ReadmeFile", "readme.txt");
      LicenseManagerException bad = Assert.Throws<LicenseManagerException>(() => Installation.RetrieveFileName("ReadmeFile"));
      Assert.Equal(Resources.BAD_INSTALLATION, bad.Message);
      Assert.True(Installation.Bad);
    }

    [Fact]
    public void RetrieveDocFile_NamesTheDocumentationOfTheCurrentCulture()
    {
      SetMachineValue("LicenseManagerDir", dir_);
      string doc = Installation.RetrieveDocFile();
      Assert.StartsWith(dir_ + "\\", doc);
      // The documentation file is a .chm file whose name ends in the current language code, for
      // example ".en-US.chm".
      Assert.EndsWith("." + LanguageHandler.CurrentLanguageCode + ".chm", doc);
    }

    [Fact]
    public void Values_StoredAreReadBack()
    {
      // SetValue writes under HKCU, which is where the GetHKCU readers look and where Dispose
      // cleans up.
      Installation.SetValue("TestFlag", true);
      Installation.SetValue("TestText", "stored text");
      Assert.True(Installation.GetHKCUBooleanValue("TestFlag"));
      Assert.Equal("stored text", Installation.GetHKCUStrValue("TestText"));
      // A missing string value reads as "", and a missing boolean read by GetBooleanValue gives
      // false; text that is not a boolean, however, makes GetHKCUBooleanValue throw.
      Assert.Equal("", Installation.GetHKCUStrValue("NoSuchValue"));

      // The string "True" stored under HKLM reads back as true.
      SetMachineValue("Licensed", "True");
      Assert.True(Installation.GetBooleanValue("Licensed"));
      Assert.False(Installation.GetBooleanValue("NoSuchValue"));
      LicenseManagerException notBool = Assert.Throws<LicenseManagerException>(() => Installation.GetHKCUBooleanValue("TestText"));
      Assert.StartsWith(Resources.FAILED_TO_RETRIEVE_REGKEY, notBool.Message);
    }
  }
}
