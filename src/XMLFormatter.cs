using System;

namespace LicenseManager
{
  internal class XMLFormatter
  {
    private XMLFormatter()
    {
    }

    public static string FormatToXML(string input)
    {
      // Only '&' is escaped, so "R&D" becomes "R&amp;D" and every other character passes through
      // unchanged.
      return input.Replace("&", "&amp;");
    }
  }
}
