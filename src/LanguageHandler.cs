/*
 * Chooses the UI language and applies it to the current thread's culture and UI culture. The
 * per-user "Language" registry value wins when present. Otherwise the thread's own culture is kept
 * if it is in the fixed list of supported codes, or else mapped by its language prefix, falling
 * back to en-US. The supported list is built lazily once and shared with the selection form, which
 * shows it with flags.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Threading;
using System.Globalization;
using System.Drawing;

namespace LicenseManager
{
	class LanguageHandler
	{
        /// <summary>
        /// Stays empty until InitLanguage accepts a code. Before then IsDefault is false and
        /// InitThreadLanguage would apply the invariant culture.
        /// </summary>
        static private string currentlyUsedLanguage_ = "";
        public struct LanguageInfo
        {
            public string Code;
            public string displayNameResourceCode_;
            public Icon Flag;

            public LanguageInfo(string code, string displayNameResourceCode, Icon flag)
            {
                Code = code;
                displayNameResourceCode_ = displayNameResourceCode;
                Flag = flag;
            }

            public string DisplayName
            {
                get 
                {
                    // Looked up on each read, in whatever culture Properties.Resources.Culture
                    // holds at that moment.
                    return Properties.Resources.ResourceManager.GetString(displayNameResourceCode_, Properties.Resources.Culture);
                }
            }
        }
        static Collection<LanguageInfo> languages_ = null;
        private const string DEFAULT_LANG = "en-US";

		private LanguageHandler()
		{
		}

		public static Collection<LanguageInfo> Languages
		{
		    get 
		    {
                InitSupportedLanguages();
		        return languages_;
		    }
		}

		public static string CurrentLanguageCode
		{
		    get 
		    {
				return Thread.CurrentThread.CurrentCulture.Name;
		    }
		}

		public static string Default
		{
		    get
		    {
		        return DEFAULT_LANG;
		    }
		}
		
		public static bool IsDefault
		{
		    get
		    {
		        return (currentlyUsedLanguage_.Equals(DEFAULT_LANG));
		    }
		}

		/// <summary>
		/// A failed registry read is swallowed and treated like an absent value. A stored value is
		/// used on its own, so if it is rejected the thread culture is left unchanged.
		/// </summary>
		public static void InitLanguage()
		{
		    try
		    {
		        string lang = Installation.GetHKCUStrValue("Language");
		        if (! string.IsNullOrEmpty(lang))
		        {
		            InitLanguage(lang);
		            return;
		        }
		    }
            catch (LicenseManagerException)
            {
            }

            // Calling GetSupportedLanguages here also fills languages_, which
            // RetrieveBestMatchingLanguage iterates directly.
            if (! GetSupportedLanguages().Contains(CurrentLanguageCode))
                InitLanguage(RetrieveBestMatchingLanguage());
            else
                InitLanguage(CurrentLanguageCode);
		}

		private static void InitLanguage(string language)
		{
            InitSupportedLanguages();
            if (! GetSupportedLanguages().Contains(language))
            {
                ErrorMessage.Show(Properties.Resources.UNRECOGNIZED_LANGUAGE + " " + language, false);
                return;
            }
			
			currentlyUsedLanguage_ = language;
			InitThreadLanguage();
		}
		
		public static void InitThreadLanguage()
		{
		    CultureInfo culture = new CultureInfo(currentlyUsedLanguage_);
  			Thread.CurrentThread.CurrentCulture = culture;
  			Thread.CurrentThread.CurrentUICulture = culture;
		}
		
		private static void InitSupportedLanguages()
		{
		    if (languages_ != null)
		        return;

            languages_ = new Collection<LanguageInfo>();
		    languages_.Add(new LanguageInfo(DEFAULT_LANG, "ENGLISH_DISPLAYNAME", Properties.Resources.flag_usa));
            languages_.Add(new LanguageInfo("ja-JP", "JAPANESE_DISPLAYNAME", Properties.Resources.flag_japan));
            languages_.Add(new LanguageInfo("zh-CN", "CHINESE_DISPLAYNAME", Properties.Resources.flag_china));
		}
		
		/// <summary>
		/// Joins the codes with single spaces, giving "en-US ja-JP zh-CN".
		/// </summary>
		public static string GetSupportedLanguages()
		{
            InitSupportedLanguages();
			string languages = "";
			foreach (LanguageInfo lang in languages_)
			{
				languages += lang.Code;
				languages += ' ';
			}
			return languages.TrimEnd();
		}
		
		/// <summary>
		/// Matches on the part before the first hyphen. For example, "zh-TW" gives "zh" and picks
		/// "zh-CN", while "fr-FR" matches nothing and gives en-US. A name without a hyphen also
		/// gives en-US.
		/// </summary>
		private static string RetrieveBestMatchingLanguage()
		{
			string currentLang = CurrentLanguageCode;
            int hyphen = currentLang.IndexOf('-');
            if (hyphen == -1)
                return Default;
            
            string shortLang = currentLang.Substring(0, hyphen);
			foreach (LanguageInfo lang in languages_)
			{
                if (lang.Code.StartsWith(shortLang, StringComparison.Ordinal))
					return lang.Code;
			}
			return Default;
		}
	}
}
