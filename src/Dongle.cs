using System;
using System.Collections.Generic;

namespace LicenseManager
{
  /// <summary>
  /// Name, Serial and Features are a snapshot taken when the list was built. IsEmpty and Activate
  /// query the factory live by Index.
  /// </summary>
  public class Dongle
  {
    private uint index_;
    private Dictionary<String, bool> features_ = new Dictionary<string,bool>();

    public Dongle(uint index)
    {
      index_ = index;
    }

    /// <summary>
    /// 0-based index of dongle
    /// </summary>
    public uint Index
    {
      get
      {
        return index_;
      }
    }

    /// <summary>
    /// User specified name
    /// </summary>
    public String Name
    {
      get;
      set;
    }

    /// <summary>
    /// Serial number of the dongle
    /// </summary>
    public uint Serial
    {
      get;
      set;
    }

    /// <summary>
    /// Internal key number. Needed when dongle enabled for remote licensing
    /// </summary>
    public String InternalKeyNbr
    {
      get;
      set;
    }

    /// <summary>
    /// List of features with status. If a feature has false status then it is disabled
    /// </summary>
    public Dictionary<String, bool> Features
    {
      get
      {
        return features_;
      }
    }

    /// <summary>
    /// Add a feature to supported features list (name + status)
    /// </summary>
    /// <param name="feature">Name of feature.</param>
    /// <param name="status">True if enabled, false otherwise</param>
    public void AddFeature(String feature, bool status)
    {
      // Dictionary.Add throws ArgumentException for a duplicate feature name.
      features_.Add(feature, status);
    }

    /// <summary>
    /// Activate the dongle.
    /// </summary>
    /// <param name="activationCode">The activation code</param>

    public void Activate(String activationCode)
    {
      // The key is addressed by Index only, so Index must still match the factory's numbering.
      // Callers rebuild the list afterwards.
      DongleCoreFacade.DongleFactory.ActivateDongle(Index, activationCode);
    }

    /// <summary>
    /// Check if the dongle is empty.
    /// </summary>
    /// <returns>True if the dongle holds no license.</returns>
    public bool IsEmpty()
    {
      // This is not cached, and each call asks the factory again.
      return DongleCoreFacade.DongleFactory.IsDongleEmpty(Index);
    }
  }
}
