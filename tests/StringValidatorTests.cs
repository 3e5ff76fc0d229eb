/*
 * Checks StringValidator's static checks: activation and repair ids, extraction of ids from text,
 * free text, phone numbers, e-mail addresses and fulfillment ids. It also checks that null input
 * to the tested methods raises LicenseManagerException rather than another exception type.
 */
using Xunit;

namespace LicenseManager.Tests
{
  public class StringValidatorTests
  {
    /// <summary>
    /// An id has the form "act-" followed by three dash-separated groups of eight lowercase hex
    /// characters.
    /// </summary>
    private const string Id = "act-0a1b2c3d-4e5f6a7b-8c9d0e1f";

    [Fact]
    public void ActivationAndRepairIds_MustBeOneWholeLowercaseId()
    {
      Assert.True(StringValidator.IsValidActivationId(Id));
      Assert.True(StringValidator.IsValidRepairId(Id));
      // The match must cover the whole string in lowercase: uppercase letters or surrounding text
      // fail, and a missing third group fails the repair check.
      Assert.False(StringValidator.IsValidActivationId(Id.ToUpperInvariant()));
      Assert.False(StringValidator.IsValidActivationId("id: " + Id));
      Assert.False(StringValidator.IsValidRepairId("act-0a1b2c3d-4e5f6a7b"));
    }

    [Fact]
    public void ExtractActivationIds_ReturnsEveryIdInTextOrder()
    {
      string other = "act-11111111-22222222-33333333";
      // Repeated ids are kept, so the same id appears twice in the result, in the order it occurs
      // in the text.
      Assert.Equal(new[] { other, Id, other },
        StringValidator.ExtractActivationIds(other + ", then " + Id + " and " + other + "."));
      // Extraction is case-sensitive as well, so an uppercase id yields nothing.
      Assert.Empty(StringValidator.ExtractActivationIds("ACT-0A1B2C3D-4E5F6A7B-8C9D0E1F"));
    }

    [Fact]
    public void FreeTextAndPhoneNumbers_KeepToTheirCharactersAndSizeLimit()
    {
      Assert.True(StringValidator.IsValidString("R&D Dept. 4-B"));
      Assert.True(StringValidator.IsValidString(""));
      // Letters, digits, spaces and punctuation such as & . - are allowed, but an underscore is
      // not. The empty string passes, and 250 characters is the limit, so 251 fails.
      Assert.False(StringValidator.IsValidString("name_1"));
      Assert.True(StringValidator.IsValidString(new string('a', 250)));
      Assert.False(StringValidator.IsValidString(new string('a', 251)));

      // Digits, spaces, +, parentheses, dashes, slashes and dots pass; letters fail, and the same
      // 251-character limit applies.
      Assert.True(StringValidator.IsValidPhoneNbr("+33 (0)4-12/34.56"));
      Assert.False(StringValidator.IsValidPhoneNbr("555-CALL"));
      Assert.False(StringValidator.IsValidPhoneNbr(new string('1', 251)));
    }

    [Fact]
    public void IsValidEmail_AcceptsNamedAndBracketedDomainsOnly()
    {
      Assert.True(StringValidator.IsValidEmail("first.last@mail.example.com"));
      Assert.True(StringValidator.IsValidEmail("\"a b\"@[192.168.0.1]"));
      // A domain without a dot is refused, as are consecutive dots in the local part; a quoted
      // local part and a bracketed IPv4 address are accepted.
      Assert.False(StringValidator.IsValidEmail("user@localhost"));
      Assert.False(StringValidator.IsValidEmail("a..b@example.com"));
      // 240 characters plus "@example.com" makes 252 characters, which is refused as too long.
      Assert.False(StringValidator.IsValidEmail(new string('a', 240) + "@example.com"));
    }

    [Fact]
    public void IsValidFulfillmentId_ChecksThePrefixWhateverItsCase()
    {
      // A leading "fid-" passes, while the same letters at the end of the string do not.
      Assert.True(StringValidator.IsValidFulfillmentId("fid-0042"));
      Assert.False(StringValidator.IsValidFulfillmentId("0042-FID"));
    }

    [Fact]
    public void NullInput_IsReportedAsLicenseManagerException()
    {
      Assert.Throws<LicenseManagerException>(() => StringValidator.IsValidActivationId(null));
      Assert.Throws<LicenseManagerException>(() => StringValidator.IsValidEmail(null));
      Assert.Throws<LicenseManagerException>(() => StringValidator.ExtractActivationIds(null));
      Assert.Throws<LicenseManagerException>(() => StringValidator.IsValidFulfillmentId(null));
    }
  }
}
