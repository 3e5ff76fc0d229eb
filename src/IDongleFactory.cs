using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LicenseManager
{
  /// <summary>
  /// Builds the dongle list and queries or activates the dongles by their 0-based index.
  /// </summary>
  public interface IDongleFactory
  {
    Collection<Dongle> BuildDongleList();

    /// <summary>
    /// Status of every known feature over all the dongles: true when any dongle holds it enabled.
    /// </summary>
    Dictionary<string, bool> BuildFeatureStatusList();

    void ActivateDongle(uint index, string activationCode);

    bool IsDongleEmpty(uint index);
  }
}
