using System;
using System.Windows.Forms;
using LicenseManager.Properties;

namespace LicenseManager
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Everything is handled within the RunApp function so that the exceptions
            // thrown here don't require pop-up messages!
            try
            {
                RunApp();
            }
            catch (LicenseManagerException exc)
            {
                // Catches whatever escapes RunApp, including errors from Initializer.Terminate.
                MessageBox.Show(
                    ErrorMessage.Format(Resources.INITIALIZATION_FAILURE,
                        exc),
                    Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.ExitCode = -1;
            }
        }

        private static void RunApp()
        {
            // Initialize whatever is to be initialized
            try
            {
                LanguageHandler.InitLanguage();

                // Both calls must come before any window is created.
                // SetCompatibleTextRenderingDefault throws after that.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Since InitializeComponent has not been called at the point
                // where we want to execute the recovery mode, we cannot rely
                // on dialog boxes calling BringToFront, hence we will popup
                // the message boxes ourselves, at the beginning.
                Initializer.Initialize();
            }
            catch (LicenseManagerException exc)
            {
                // Critical failures stop before the main form opens and skip
                // Initializer.Terminate. Non-critical ones only warn and go on.
                if (exc.IsCritical)
                {
                    // With another instance running, the message is shown without the
                    // critical-failure wording.
                    if (Initializer.AnotherInstanceRunning)
                    {
                        MessageBox.Show(exc.Message,
                            Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(
                            ErrorMessage.Format(Resources.INITIALIZATION_CRITICAL_FAILURE,
                                exc),
                            Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                }
                else
                {
                    MessageBox.Show(
                        ErrorMessage.Format(Resources.INITIALIZATION_NON_CRITICAL_ERROR,
                            exc),
                        Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // Initializer.Terminate below runs after a normal close or a LicenseManagerException
            // from the form.
            try
            {
                Application.Run(new MainForm());
            }
            catch (LicenseManagerException exc)
            {
                MessageBox.Show(exc.Message,
                    Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Object termination
            Initializer.Terminate();
        }
    }
}
