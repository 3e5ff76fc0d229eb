/*
 * Answers questions about the running system for the UI and for data storage. A single instance,
 * created on first use, holds the OS version read from Environment.OSVersion, and IsWin2K checks
 * it for 5.0. CommonAppDataFolder refuses that version; otherwise it returns a fixed folder under
 * the common application data path, creating it if absent. InitBackColor applies the system
 * control colour only when the registry says no visual theme is active.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace LicenseManager
{
    class OSManager
    {
        /// <summary>
        /// Registry.GetValue needs a full key name starting with a root such as HKEY_CURRENT_USER,
        /// hence the prefix taken from Registry.CurrentUser.Name.
        /// </summary>
        private static string THEME_ACTIVE_KEY_PATH = Microsoft.Win32.Registry.CurrentUser.Name
            + @"\Software\Microsoft\Windows\CurrentVersion\ThemeManager";
        private static Color DEFAULT_BACK_COLOR = SystemColors.Control;

        private static OSManager instance_s;

        private Version osVersion_;

        #region Constructor

        private OSManager()
        {
            OperatingSystem osInfo = Environment.OSVersion;
            osVersion_ = osInfo.Version;
        }
        #endregion

        public static bool IsWin2K
        {
            get
            {
                // Version 5.0 is Windows 2000; 5.1 and later return false.
                return (Instance.osVersion_.Major == 5) && (Instance.osVersion_.Minor == 0);
            }
        }

        public static string CommonAppDataFolder
        {
            get
            {
                if (IsWin2K)
                {
                    throw new LicenseManagerException("Unsupported OS (Win2K)!");
                }
                else
                {
                    string commonAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                        + @"\Euresys\Open eVision\License Manager";
                    // CreateDirectory also creates any missing parent folders, so the returned
                    // path exists when the getter returns.
                    if (!Directory.Exists(commonAppDataFolder))
                    {
                        Directory.CreateDirectory(commonAppDataFolder);
                    }
                    return commonAppDataFolder;
                }
            }
        }

        private static OSManager Instance
        {
            get
            {
                if (instance_s == null)
                {
                    instance_s = new OSManager();
                }
                return instance_s;
            }
        }

        public static void InitBackColor(Control control)
        {
            // Themed controls keep their own back colour; only unthemed ones are set to
            // SystemColors.Control.
            if (IsThemeActive())
            {
                return;
            }
            else
            {
                control.BackColor = DEFAULT_BACK_COLOR;
            }
        }

        private static bool IsThemeActive()
        {
            try
            {
                try
                {
                    // GetValue returns null when the key is missing, and the default 1 when the
                    // key exists but has no ThemeActive value. So a missing key means not themed,
                    // and a missing value means themed.
                    Object value = Microsoft.Win32.Registry.GetValue(THEME_ACTIVE_KEY_PATH,
                        "ThemeActive", 1);
                    if (value == null)
                    {
                        return false;
                    }
                    // The value is compared as text parsed to an integer: "1" is true, and "0" is
                    // false.
                    return Int32.Parse(value.ToString(), CultureInfo.InvariantCulture) == 1;
                }
                catch (SystemException exc)
                {
                    throw new LicenseManagerException(exc);
                }
            }
            catch (LicenseManagerException)
            {
                // Any registry or parse error, such as FormatException on a non-numeric value, is
                // treated as an active theme, so InitBackColor leaves the control's colour
                // unchanged.
                return true;
            }
        }
    }
}
