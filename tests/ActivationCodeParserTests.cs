/*
 * Checks that ActivationCodeParser accepts an activation code written as six space-separated
 * groups of four uppercase hex characters, whether it is given directly, found in longer text or
 * read from the clipboard, and that the normalized form ends up in CleanCode. The clipboard test
 * runs inside Sta because the clipboard needs a single-threaded apartment thread.
 */
using System.Windows.Forms;
using LicenseManager.Properties;
using Xunit;

namespace LicenseManager.Tests
{
  public class ActivationCodeParserTests
  {
    private const string Code = "0123 4567 89AB CDEF 0123 4567";

    [Fact]
    public void IsFormatValid_AcceptsSpacedCodeAndTrimsIt()
    {
      ActivationCodeParser parser = new ActivationCodeParser();
      // Leading spaces and a trailing newline around a valid code are accepted, and CleanCode
      // holds the code without them.
      Assert.True(parser.IsFormatValid("  " + Code + "\n"));
      Assert.Equal(Code, parser.CleanCode);
    }

    [Fact]
    public void IsFormatValid_ReformatsUnspacedCodeIntoGroups()
    {
      ActivationCodeParser parser = new ActivationCodeParser();
      // Twenty-four characters with no spaces are accepted and regrouped into six groups of four
      // with single spaces, which gives the same CleanCode as the spaced form.
      Assert.True(parser.IsFormatValid("0123456789ABCDEF01234567"));
      Assert.Equal(Code, parser.CleanCode);
    }

    /// <summary>
    /// Each rejected input breaks one rule: lowercase hex, five groups instead of six, the non-hex
    /// G, 25 unspaced characters, or dashes as separators.
    /// </summary>
    [Theory]
    [InlineData("0123 4567 89ab cdef 0123 4567")]
    [InlineData("0123 4567 89AB CDEF 0123")]
    [InlineData("0123 4567 89AB CDEF 0123 456G")]
    [InlineData("0123456789ABCDEF012345678")]
    [InlineData("0123-4567-89AB-CDEF-0123-4567")]
    public void IsFormatValid_RejectsMalformedCodes(string code)
    {
      Assert.False(new ActivationCodeParser().IsFormatValid(code));
    }

    [Fact]
    public void Extract_FindsTheOneCodeInLongerText()
    {
      ActivationCodeParser parser = new ActivationCodeParser();
      // The code is found between other text, and neither the trailing period nor the CRLF line
      // breaks become part of it.
      parser.Extract("Dear customer,\r\nyour code: " + Code + ".\r\nRegards");
      Assert.Equal(Code, parser.CleanCode);
    }

    [Fact]
    public void Extract_FailsOnNoCodeAndOnTwoCodes()
    {
      ActivationCodeParser parser = new ActivationCodeParser();
      LicenseManagerException none = Assert.Throws<LicenseManagerException>(() => parser.Extract("no code here"));
      Assert.Equal(Resources.NO_ACTIVATION_CODE_IN_TEXT, none.Message);
      // A failed Extract leaves CleanCode as the empty string.
      Assert.Equal("", parser.CleanCode);

      // The same parser is reused, and two valid codes in one text are refused with a message
      // different from the no-code case.
      LicenseManagerException two = Assert.Throws<LicenseManagerException>(
        () => parser.Extract(Code + " and " + "FFFF EEEE DDDD CCCC BBBB AAAA"));
      Assert.Equal(Resources.MORE_THAN_ONE_ACT_CODE, two.Message);
    }

    [Fact]
    public void ParseClipboard_ReadsTheCodeFromClipboardText()
    {
      Sta.Run(() =>
      {
        Clipboard.SetText("Activation code: " + Code);
        ActivationCodeParser parser = new ActivationCodeParser();
        parser.ParseClipboard();
        Assert.Equal(Code, parser.CleanCode);

        // After the clipboard is cleared it holds no text, so the second call fails with the
        // invalid-clipboard message rather than the no-code message.
        Clipboard.Clear();
        LicenseManagerException noText = Assert.Throws<LicenseManagerException>(() => parser.ParseClipboard());
        Assert.Equal(Resources.INVALID_CLIPBOARD_DATA, noText.Message);
      });
    }
  }
}
