/*
 * Implements IDongleFactory over an INativeHubCaller, turning its integer-status native calls into
 * managed lists of features and dongles. A native call that returns -1 counts as a failure: the
 * native last-error text is read through NativeHelpers and thrown as a LicenseManagerException.
 * Strings are read one index at a time through NativeHelpers.GetIndexedString, using one of the
 * caller's getters and an error-text delegate. Each public method also turns DllNotFoundException
 * and EntryPointNotFoundException into LicenseManagerException, so a missing native library or
 * export surfaces as that type as well.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LicenseManager
{
  public class SentinelFactory : IDongleFactory
  {
    /// <summary>
    /// The native wrapper that every method queries; it is stored as passed in, with no null check.
    /// </summary>
    private INativeHubCaller nativeCaller_;

    public SentinelFactory(INativeHubCaller caller)
    {
      nativeCaller_ = caller;
    }

    public Collection<string> BuildFeatureList()
    {
      try
      {
        Collection<string> result = new Collection<string>();
        // GetFeatureCount returns -1 on failure and otherwise the count, so a count of 0 skips the
        // loop and gives an empty list.
        int featCount = this.nativeCaller_.GetFeatureCount();
        if (featCount == -1)
        {
          throw new LicenseManagerException(GetLastErrorText());
        }

        for (int index = 0; index < featCount; ++index)
        {
          // Indices run from 0 to featCount-1 and are never negative, so the uint cast is exact;
          // for example, featCount 3 asks GetFeatureName for indices 0, 1 and 2.
          result.Add(
            NativeHelpers.GetIndexedString(
              (uint)index,
              new NativeHelpers.GetNativeIndexedStringDelegate(nativeCaller_.GetFeatureName),
              GetErrorDelegate()));
        }

        return result;
      }
      catch (System.DllNotFoundException outerException)
      {
        throw new LicenseManagerException(outerException);
      }
      catch (System.EntryPointNotFoundException outerException)
      {
        throw new LicenseManagerException(outerException);
      }
    }

    public Collection<Dongle> BuildDongleList()
    {
      try
      {
        // The native dongle list is refreshed before counting, so the count and per-index reads
        // below come after the refresh; this failure is thrown without last-error text.
        if (nativeCaller_.RefreshDongleList() == -1)
        {
          throw new LicenseManagerException();
        }

        Collection<Dongle> result = new Collection<Dongle>();
        int dongleCount = nativeCaller_.GetDongleCount();
        if (dongleCount == -1)
        {
          throw new LicenseManagerException(GetLastErrorText());
        }

        for (int index = 0; index < dongleCount; ++index)
        {
          // If CreateDongleData throws partway through, the exception leaves the method and no
          // partial list is returned.
          result.Add(CreateDongleData((uint)index));
        }

        return result;
      }
      catch (System.DllNotFoundException outerException)
      {
        throw new LicenseManagerException(outerException);
      }
      catch (System.EntryPointNotFoundException outerException)
      {
        throw new LicenseManagerException(outerException);
      }
    }

    public void ActivateDongle(uint index, string activationCode)
    {
      try
      {
        if (nativeCaller_.ActivateDongle(index, activationCode) == -1)
        {
          throw new LicenseManagerException(GetLastErrorText());
        }
      }
      catch (System.DllNotFoundException e)
      {
        throw new LicenseManagerException(e);
      }
      catch (System.EntryPointNotFoundException e)
      {
        throw new LicenseManagerException(e);
      }
    }

    public bool IsDongleEmpty(uint index)
    {
      try
      {
        // The native result and the error-text delegate go to
        // NativeHelpers.HandleNativeBooleanMethod, which produces the bool returned here.
        return NativeHelpers.HandleNativeBooleanMethod(
          this.nativeCaller_.IsDongleEmpty(index),
          GetErrorDelegate());
      }
      catch (System.DllNotFoundException outerException)
      {
        throw new LicenseManagerException(outerException);
      }
      catch (System.EntryPointNotFoundException outerException)
      {
        throw new LicenseManagerException(outerException);
      }
    }

    public Dictionary<string, bool> BuildFeatureStatusList()
    {
      try
      {
        // Feature names come from BuildFeatureList, so a failure there is thrown before any
        // availability query runs.
        Collection<string> allFeatures = this.BuildFeatureList();
        Dictionary<string, bool> result = new Dictionary<string, bool>();
        foreach (string feature in allFeatures)
        {
          // Dictionary.Add throws ArgumentException if the native list repeats a name, and that
          // exception is not among those caught below.
          result.Add(
            feature,
            NativeHelpers.HandleNativeBooleanMethod(
              nativeCaller_.IsFeatureAvailable(feature),
              GetErrorDelegate()));
        }
        return result;
      }
      catch (System.DllNotFoundException outerException)
      {
        throw new LicenseManagerException(outerException);
      }
      catch (System.EntryPointNotFoundException outerException)
      {
        throw new LicenseManagerException(outerException);
      }
    }

    /// <summary>
    /// Fills one Dongle in a fixed order: serial number, name, internal key number, then whether
    /// each known feature is available on that dongle. Any -1 status stops the build with a
    /// LicenseManagerException.
    /// </summary>
    private Dongle CreateDongleData(uint index)
    {
      Dongle result = new Dongle(index);

      // Serial number
      uint serialNbr = 0;
      if (nativeCaller_.GetDongleSerialNbr(index, ref serialNbr) == -1)
      {
        throw new LicenseManagerException(GetLastErrorText());
      }

      result.Serial = serialNbr;

      // Name
      result.Name = NativeHelpers.GetIndexedString(
        index,
        new NativeHelpers.GetNativeIndexedStringDelegate(nativeCaller_.GetDongleName),
        GetErrorDelegate());

      // Internal key number
      result.InternalKeyNbr = NativeHelpers.GetIndexedString(
        index,
        new NativeHelpers.GetNativeIndexedStringDelegate(nativeCaller_.GetDongleInternalKeyNbr),
        GetErrorDelegate());

      // Features
      Collection<string> featureList = BuildFeatureList();
      // BuildFeatureList runs again for each dongle, so BuildDongleList queries the feature list
      // once per dongle.
      foreach (string feature in featureList)
      {
        result.AddFeature(
          feature,
          NativeHelpers.HandleNativeBooleanMethod(
            nativeCaller_.IsFeatureAvailableOnDongle(index, feature),
            GetErrorDelegate()));
      }

      return result;
    }

    /// <summary>
    /// Reads the native last error as text right away, for throwing just after a -1 status.
    /// </summary>
    private string GetLastErrorText()
    {
      return NativeHelpers.GetLastErrorText(
        new NativeHelpers.GetNativeErrorDelegate(nativeCaller_.GetLastErrorText));
    }

    /// <summary>
    /// Returns the error getter without calling it, so NativeHelpers calls it itself and does not
    /// receive text fetched in advance.
    /// </summary>
    private NativeHelpers.GetNativeErrorDelegate GetErrorDelegate()
    {
      return new NativeHelpers.GetNativeErrorDelegate(nativeCaller_.GetLastErrorText);
    }
  }
}
