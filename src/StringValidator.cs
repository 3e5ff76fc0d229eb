/*
 * Static class that cannot be instantiated, holding regex and prefix checks for user input:
 * activation and repair IDs, free text, phone numbers, email addresses and fulfillment IDs, plus
 * extraction of activation IDs from longer text. Each Regex is built once in a static field and
 * shared by all calls. Every method catches SystemException, which covers the
 * ArgumentNullException or NullReferenceException raised by a null argument, and rethrows it
 * wrapped in LicenseManagerException.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace LicenseManager
{
  public sealed class StringValidator
  {
    /// <summary>
    /// Has no anchors, so Matches finds IDs anywhere in the text; for example, "key
    /// act-0000000a-0000000b-0000000c here" yields one match.
    /// </summary>
    static Regex idScanRegex_s = new Regex(
      "act-[0-9a-f]{8}-[0-9a-f]{8}-[0-9a-f]{8}");

    /// <summary>
    /// Anchored with ^ and $, so the whole string must be exactly one ID: act- followed by three
    /// groups of eight lowercase hex digits. Uppercase hex fails.
    /// </summary>
    static Regex idValidationRegex_s = new Regex(
      "^act-[0-9a-f]{8}-[0-9a-f]{8}-[0-9a-f]{8}$");

    static Regex idRepairValidationRegex_s = new Regex(
      "^act-[0-9a-f]{8}-[0-9a-f]{8}-[0-9a-f]{8}$");

    /// <summary>
    /// Length limit for free text, phone numbers and email. It is checked before the regex, so
    /// longer input is rejected without matching.
    /// </summary>
    private const uint STRING_SIZE_LIMIT = 250;

    /// <summary>
    /// Because of the * quantifier, an empty string passes IsValidString.
    /// </summary>
    static Regex charRegex_s = new Regex("^[A-Za-z0-9 &.-]*$");
    /// <summary>
    /// Readable list of the characters charRegex_s accepts, exposed through CharRange for display.
    /// </summary>
    static string charRange_ = "[A-Z], [a-z], [0-9], [-&. ]";

    /// <summary>
    /// Like charRegex_s, this pattern also accepts an empty string.
    /// </summary>
    static Regex phoneNbrRegex_s = new Regex("^[0-9 ()+\\-./]*$");
    static string phoneNbrRange_ = "[0-9], [()+-/]";

    /// <summary>
    /// The local part is either dot-separated runs of characters other than brackets, quotes,
    /// separators and whitespace, or a quoted string. The domain is either a bracketed four-part
    /// address with 1 to 3 digits per part, or labels ending in at least two letters.
    /// </summary>
    static string emailPattern = "^(([^<>()[\\]\\\\.,;:\\s@\\\"]+(\\.[^<>()[\\]\\\\.,;:\\s@\\\"]+)*)|(\\\".+\\\"))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,}))$";
    static Regex emailRegex_s = new Regex(emailPattern);

    private StringValidator()
    {
    }

    public static string CharRange
    {
      get { return charRange_; }
    }

    public static string PhoneNbrRange
    {
      get { return phoneNbrRange_; }
    }

    public static bool IsValidActivationId(string activationId)
    {
      try
      {
        return idValidationRegex_s.IsMatch(activationId);
      }
      catch (System.SystemException e)
      {
        throw new LicenseManagerException(e);
      }
    }

    public static bool IsValidRepairId(string repairId)
    {
      try
      {
        return idRepairValidationRegex_s.IsMatch(repairId);
      }
      catch (System.SystemException e)
      {
        throw new LicenseManagerException(e);
      }
    }

    public static bool IsValidString(string inputStr)
    {
      try
      {
        // Only longer strings are rejected, so 250 characters pass and 251 return false.
        if (inputStr.Length > STRING_SIZE_LIMIT)
        {
          return false;
        }

        return charRegex_s.IsMatch(inputStr);
      }
      catch (System.SystemException e)
      {
        throw new LicenseManagerException(e);
      }
    }

    public static bool IsValidPhoneNbr(string inputStr)
    {
      try
      {
        if (inputStr.Length > STRING_SIZE_LIMIT)
        {
          return false;
        }

        return phoneNbrRegex_s.IsMatch(inputStr);
      }
      catch (System.SystemException e)
      {
        throw new LicenseManagerException(e);
      }
    }

    public static bool IsValidEmail(string inputStr)
    {
      try
      {
        if (inputStr.Length > STRING_SIZE_LIMIT)
        {
          return false;
        }

        return emailRegex_s.IsMatch(inputStr);
      }
      catch (System.SystemException e)
      {
        throw new LicenseManagerException(e);
      }
    }

    public static Collection<string> ExtractActivationIds(string text)
    {
      try
      {
        Collection<string> result = new Collection<string>();
        // Matches returns matches left to right without overlap, so the result keeps their order
        // and any repeats.
        MatchCollection allMatches = idScanRegex_s.Matches(text);
        foreach (Match match in allMatches)
        {
          result.Add(match.Value);
        }

        return result;
      }
      catch (System.SystemException e)
      {
        throw new LicenseManagerException(e);
      }
    }

    static public bool IsValidFulfillmentId(string id)
    {
      try
      {
        // Only the prefix is tested, ignoring case, so "fid42" and "FID-x" both pass.
        return id.StartsWith("FID", System.StringComparison.OrdinalIgnoreCase);
      }
      catch (System.SystemException e)
      {
        throw new LicenseManagerException(e);
      }
    }
  }
}
