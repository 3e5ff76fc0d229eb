/*
 * Drives MainForm, AboutForm, Initializer and LanguageHandler directly, with the form tests run
 * inside Sta. Controls are found by name through Controls.Find. Tests that store a language or
 * take the single-instance guard undo it in finally, so later tests start from the same state.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LicenseManager.Properties;
using Xunit;

namespace LicenseManager.Tests
{
  /// <summary>
  /// The start, the main window's navigation, the About box and the language choice, through the
  /// program's own forms.
  /// </summary>
  public class StartTests
  {
    /// <summary>
    /// The search includes nested controls, and Single fails the test unless exactly one control
    /// has the name.
    /// </summary>
    private static T Find<T>(Control parent, string name) where T : Control
    {
      return (T)parent.Controls.Find(name, true).Single();
    }

    private static string[] ToolbarNames(Form form)
    {
      // The item names on the toolbar show which page-specific buttons are present.
      return Find<ToolStrip>(form, "toolBar_").Items.Cast<ToolStripItem>().Select(item => item.Name).ToArray();
    }

    [Fact]
    public void MainForm_OpensHomeAndSwitchesToTheKeyPageAndBack()
    {
      Sta.Run(() =>
      {
        using (MainForm form = new MainForm())
        {
          form.Show();
          Assert.Equal(Resources.MAINFORM_TITLE, form.Text);
          // At start the toolbar holds only Home and the two help items, and the medium selector
          // page is the visible one.
          Assert.Equal(new[] { "Home", "Help", "HelpOptions" }, ToolbarNames(form));
          UserControl home = Find<UserControl>(form, "mediumSelectorPage_");
          UserControl dongle = Find<UserControl>(form, "donglePage_");
          Assert.True(home.Visible);
          Assert.False(dongle.Visible);

          // Clicking the key icon on the home page swaps the visible page and inserts the key
          // page's Activation and Licenses items between Home and Help.
          Find<Button>(home, "dongleIcon_").PerformClick();
          Assert.Equal(new[] { "Home", "Activation", "Licenses", "Help", "HelpOptions" }, ToolbarNames(form));
          Assert.True(dongle.Visible);
          Assert.False(home.Visible);

          // A label's PerformClick does not reach the strip under Mono: raise the strip's
          // ItemClicked as its mouse-up handler does.
          ToolStrip toolBar = Find<ToolStrip>(form, "toolBar_");
          // Clicking Home returns to the home page and removes the key page's items again.
          typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(toolBar, new object[] { new ToolStripItemClickedEventArgs(toolBar.Items["Home"]) });
          Assert.Equal(new[] { "Home", "Help", "HelpOptions" }, ToolbarNames(form));
          Assert.True(home.Visible);
          Assert.False(dongle.Visible);
        }
      });
    }

    [Fact]
    public void Initialize_RefusesASecondInstance()
    {
      // The first call succeeds; Terminate in finally undoes it so that later Initialize calls are
      // not refused.
      Initializer.Initialize();
      try
      {
        LicenseManagerException refused = Assert.Throws<LicenseManagerException>(() => Initializer.Initialize());
        // The second call fails with a critical exception and also sets AnotherInstanceRunning.
        Assert.True(refused.IsCritical);
        Assert.Equal(Resources.ANOTHER_INSTANCE_RUNNING, refused.Message);
        Assert.True(Initializer.AnotherInstanceRunning);
      }
      finally
      {
        Initializer.Terminate();
      }
    }

    [Fact]
    public void AboutForm_ShowsTheAssemblyProductAndVersion()
    {
      Sta.Run(() =>
      {
        using (AboutForm about = new AboutForm())
        {
          Assert.Equal("About License Manager", about.Text);
          Assert.Equal("License Manager", Find<Label>(about, "productName_").Text);
          // The version label reads "Version " followed by the four-part version number.
          Assert.Equal("Version 1.0.0.0", Find<Label>(about, "version_").Text);
        }
      });
    }

    [Fact]
    public void StoredLanguage_IsAppliedAtTheNextStart()
    {
      // Stored the way LanguageSelectionForm's OK stores it.
      Installation.SetValue("Language", "ja-JP");
      try
      {
        Sta.Run(() =>
        {
          // Setting the invariant culture first ensures the expected language can only come from
          // the stored value, not from the thread's culture.
          Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
          LanguageHandler.InitLanguage();
          Assert.Equal("ja-JP", LanguageHandler.CurrentLanguageCode);
        });
      }
      finally
      {
        // An empty stored value counts as no stored language for the tests that follow.
        Installation.SetValue("Language", "");
      }
    }

    [Fact]
    public void SupportedSystemCulture_IsTheLanguageWhenNoneIsStored()
    {
      Sta.Run(() =>
      {
        // With nothing stored, a supported system culture becomes the default language.
        // InitThreadLanguage then applies en-US to the thread even though its culture was changed
        // to invariant in between.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        LanguageHandler.InitLanguage();
        Assert.True(LanguageHandler.IsDefault);
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        LanguageHandler.InitThreadLanguage();
        Assert.Equal("en-US", LanguageHandler.CurrentLanguageCode);
      });
    }
  }
}
