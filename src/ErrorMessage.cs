using System;
using System.Windows.Forms;

namespace LicenseManager
{
  /// <summary>
  /// Contains utility methods to display error message box.
  /// Adds the exception message to the user message.
  /// </summary>
  public sealed class ErrorMessage
  {
    /// <summary>
    /// The constructor is private because the class holds only static helpers.
    /// </summary>
    private ErrorMessage()
    {
    }

    /// <summary>
    /// Format the error message.
    /// </summary>
    /// <param name="message">Message to be formatted.</param>
    /// <param name="exc">Exception to be formatted.</param>

    public static string Format(string message, Exception exc)
    {
      // The layout is the message, a blank line, "Details:", then the exception text on its own
      // line. A null exc throws NullReferenceException.
      return message + Environment.NewLine + Environment.NewLine + "Details:" + Environment.NewLine + exc.Message;
    }

    /// <summary>
    /// For dialog boxes, uses a warning icon.
    /// </summary>
    /// <param name="message">Message to display.</param>

    public static void Show(string message)
    {
      // Without an explicit choice, the warning icon is used.
      Show(message, false);
    }

    /// <summary>
    /// Display the message.
    /// </summary>
    /// <param name="message">Message to display.</param>
    /// <param name="errorIcon">If true, uses an error icon instead of a warning icon</param>

    public static void Show(string message, bool errorIcon)
    {
      if (errorIcon)
      {
        // These overloads take no owner, so the box is not tied to any window. The owner overloads
        // keep it in front of the given window.
        MessageBox.Show(message, Properties.Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      else
      {
        MessageBox.Show(message, Properties.Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// Display the message followed by the exception details.
    /// </summary>
    /// <param name="message">Message to display.</param>
    /// <param name="errorIcon">If true, uses an error icon instead of a warning icon</param>
    /// <param name="exc">Exception whose message is appended.</param>

    public static void Show(string message, bool errorIcon, Exception exc)
    {
      Show(Format(message, exc), errorIcon);
    }

    /// <summary>
    /// This uses the warning icon, matching the ownerless overload.
    /// </summary>
    public static void Show(IWin32Window owner, string message)
    {
      Show(owner, message, false);
    }

    /// <summary>
    /// Display the message in front of the owner window.
    /// </summary>
    /// <param name="owner">Owner window.</param>
    /// <param name="message">Message to display.</param>
    /// <param name="errorIcon">If true, uses an error icon instead of a warning icon</param>

    public static void Show(IWin32Window owner, string message, bool errorIcon)
    {
      if (errorIcon)
      {
        MessageBox.Show(owner, message, Properties.Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      else
      {
        MessageBox.Show(owner, message, Properties.Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// Display the message followed by the exception details in front of the owner window.
    /// </summary>
    /// <param name="owner">Owner window.</param>
    /// <param name="message">Message to display.</param>
    /// <param name="errorIcon">If true, uses an error icon instead of a warning icon</param>
    /// <param name="exc">Exception whose message is appended.</param>

    public static void Show(IWin32Window owner, string message, bool errorIcon, Exception exc)
    {
      // This composes the same text as Format, so owner and ownerless boxes read alike.
      Show(owner, Format(message, exc), errorIcon);
    }
  }
}
