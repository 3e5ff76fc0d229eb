using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace LicenseManager
{
  public class ActivationCodeParser
  {
    private String                   cleanCode_;
    // A valid code is composed of 6 groups of 4 uppercase hexadecimal digits separated by spaces
    private static Regex validationRegex_s = new Regex(@"^([0-9A-F]{4}\s){5}[0-9A-F]{4}$");
    /// <summary>
    /// This is the same code written as 24 characters with no separators.
    /// </summary>
    private static Regex validationRegexNoSpaces_s = new Regex(@"^([0-9A-F]{4}){6}$");

    // Search pattern in a text buffer
    private static Regex scanRegex_s = new Regex(@"([0-9A-F]{4}\s){5}[0-9A-F]{4}");


    public ActivationCodeParser()
    {
    }

    public String CleanCode
    {
      get
      {
        return cleanCode_;
      }
    }

    /// <summary>
    /// Is the activation code format valid.
    /// </summary>
    /// <param name="code">The activation code.</param>
    /// <returns>True if the code has a valid format.</returns>

    public bool IsFormatValid(String code)
    {
      // Trimming tolerates surrounding whitespace from a paste. A null code throws
      // NullReferenceException here.
      cleanCode_ = code.Trim();
      // \s accepts any whitespace between groups, such as a tab, and CleanCode keeps it as typed.
      // Lowercase hex digits are rejected.
      if (validationRegex_s.IsMatch(cleanCode_))
      {
        return true;
      }
      // An alternative format with groups not separated by spaces is accepted also.
      if (validationRegexNoSpaces_s.IsMatch(cleanCode_))
      {
        // For example, "0123456789ABCDEF01234567" becomes "0123 4567 89AB CDEF 0123 4567".
        ReformatCode();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Insert a space between each group of the code.
    /// </summary>

    private void ReformatCode()
    {
      Match match = validationRegexNoSpaces_s.Match(cleanCode_);
      String newCode = "";
      // The repeated group keeps every iteration in Captures, giving six four-character values.
      // The trailing space is trimmed afterwards.
      foreach (Capture c in match.Groups[1].Captures)
      {
        newCode += c.Value + " ";
      }
      cleanCode_ = newCode.Trim();
    }

    /// <summary>
    /// Parse the clipboard and search for an activation code. Throws a LicenseManagerException
    /// in case of an error.
    /// </summary>

    public void ParseClipboard()
    {
      try
      {
	      if (!(Clipboard.ContainsText()))
	      {
	        throw new LicenseManagerException(Properties.Resources.INVALID_CLIPBOARD_DATA);
	      }
	      string textData = (string) Clipboard.GetData(DataFormats.Text);
	      Extract(textData);
	    }
      catch (SystemException exc)
      {
        // System errors are wrapped here, including ArgumentNullException from Extract when the
        // clipboard text is null.
        throw new LicenseManagerException(Properties.Resources.UNABLE_TO_PARSE_CLIPBOARD, exc);
      }
    }

    /// <summary>
    /// Extract an activation code from the provided text.
    /// </summary>
    /// <param name="text">The text to search.</param>
    /// <exception cref="LicenseManagerException">Raised if no code or more than 1 code is found in the provided text</exception>

    public void Extract(string text)
    {
      // CleanCode is cleared first, so a failed extraction leaves it empty and never holds a
      // previous code.
      cleanCode_ = "";
      // Look for the activation code in the text
      if (!(scanRegex_s.IsMatch(text)))
      {
        throw new LicenseManagerException(Properties.Resources.NO_ACTIVATION_CODE_IN_TEXT);
      }
      MatchCollection codes = scanRegex_s.Matches(text);
      if (codes.Count > 1)
      {
        throw new LicenseManagerException(Properties.Resources.MORE_THAN_ONE_ACT_CODE);
      }
      // The scan is unanchored, so a code embedded in longer text is found. Its separators are
      // kept as they appear.
      cleanCode_ = codes[0].Value;
    }
  }
}
