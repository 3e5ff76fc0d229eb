namespace LicenseManager
{
  /// <summary>
  /// Lets a page ask the main form to show another page, by the page's name.
  /// </summary>
  /// <param name="pageName">Name of the page to show, such as "Dongle" or "DongleLicenses".</param>
  public delegate void ShowPageDelegate(string pageName);
}
