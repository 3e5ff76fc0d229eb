/*
 * Exposes the license manager's installation settings as static members that forward every call to
 * one shared InstallationImpl, which is created lazily on first use unless another instance was
 * assigned first. Values live in the registry under a key built from the running assembly's
 * product version: machine-wide reads come from HKEY_LOCAL_MACHINE, and per-user reads and all
 * writes use HKEY_CURRENT_USER. The install folder comes from that registry, and the file paths
 * built on it are derived from it. Failures surface as LicenseManagerException, and a flag records
 * a broken installation.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Diagnostics;

namespace LicenseManager
{
	class Installation
	{
		private Installation()
		{
		}
		
		/// <summary>
		/// Resolved on every access, so assigning InstallationImpl.Instance later redirects all
		/// following static calls.
		/// </summary>
		static private InstallationImpl Impl
		{
		    get {
		        return InstallationImpl.Instance;
		    }
		}
		
		static public string InstallDir
		{
		    get
		    {
		        return Impl.InstallDir;
		    }
		}

		static public bool Bad
		{
		    get
		    {
		        return Impl.Bad;
		    }
		}
		
	    static public string ProductString
	    {
	        get
	        {
	            return Impl.ProductString;
	        }
	    }
		
		static public string RetrieveFileName(string valueName)
		{
		    return Impl.RetrieveFileName(valueName);
		}
		
		static public string RetrieveDocFile()
		{
		    return Impl.RetrieveDocFile();
		}
		
	    static public void SetValue(string valueName, bool value)
		{
		    Impl.SetValue(valueName, value);
		}

		static public void SetValue(string valueName, string value)
		{
		    Impl.SetValue(valueName, value);
		}

		static public bool GetBooleanValue(string valueName)
		{
		    return Impl.GetBooleanValue(valueName);
		}

		static public bool GetHKCUBooleanValue(string valueName)
		{
		    return Impl.GetHKCUBooleanValue(valueName);
		}
		
		static public string GetStrValue(string valueName)
		{
		    return Impl.GetStrValue(valueName);
		}
		
		static public string GetHKCUStrValue(string valueName)
		{
		    return Impl.GetHKCUStrValue(valueName);
		}
	}
	
	
	public class InstallationImpl
	{
	    /// <summary>
	    /// Shared for the whole process. The Instance setter can replace it, for example with a
	    /// subclass whose virtual members override these, since the constructor is protected.
	    /// </summary>
	    static InstallationImpl instance_s = null;
	    private const string DOC_FILENAME = "Open_eVision_License_Manager_Documentation";
	    private bool bad_;
	    protected InstallationImpl()
	    {
	    }
	    static public InstallationImpl Instance
	    {
	        get
	        {
	            if (instance_s == null)
	                instance_s = new InstallationImpl();

	            return instance_s;
	        }
	        set
	        {
	            instance_s = value;
	        }
	    }

	    private string GetRegistryKeyPath()
		{
	        return GetRegistryKeyPath(Registry.LocalMachine.Name);
		}
		
		private string GetHKCUKeyPath()
		{
		    return GetRegistryKeyPath(Registry.CurrentUser.Name);
		}
		
		/// <summary>
		/// Uses the hive name plus the executing assembly's product version, and pads minors 1 to 9
		/// with a zero. For example, version 3.2 gives "...\3.02\License Manager", minor 0 gives
		/// "3.0", and minor 12 gives "3.12".
		/// </summary>
		private string GetRegistryKeyPath(string mainKey)
		{
		    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
		    // Minor version can only be 0, 1, 2, ..
		    if ((versionInfo.ProductMinorPart < 10) && (versionInfo.ProductMinorPart > 0))
    			return mainKey + "\\SOFTWARE\\Euresys\\Open eVision " + versionInfo.ProductMajorPart.ToString() + ".0" + versionInfo.ProductMinorPart.ToString() + "\\License Manager"; 
            else
    			return mainKey + "\\SOFTWARE\\Euresys\\Open eVision " + versionInfo.ProductMajorPart.ToString() + "." + versionInfo.ProductMinorPart.ToString() + "\\License Manager";
		}
		

		virtual public string InstallDir
		{
		    get
		    {
				return GetStrValue("LicenseManagerDir");
		    }
		}

		/// <summary>
		/// The shown code only sets this to true, from RetrieveFileName; nothing here clears it.
		/// </summary>
		virtual public bool Bad
		{
		    get
		    {
				return bad_;
		    }
		    protected set
		    {
				bad_ = value;
		    }
		}
		
        string productString_ = null;
	    public string ProductString
	    {
	        get
	        {
	            if (productString_ == null)
	                productString_ = "Open eVision License Manager " + VersionString;

	            return productString_;
	        }
	    }

        string versionString_ = null;
	    private string VersionString
	    {
	        get
	        {
	            if (versionString_ == null)
	            {
                    AssemblyName name = Assembly.GetExecutingAssembly().GetName();
                    versionString_ = name.Version.ToString();
	            }

	            return versionString_;
	        }
	    }

		/// <summary>
		/// An empty or nonexistent install folder marks the installation bad, while a missing file
		/// name throws INVALID_VALUE without marking it. LicenseManagerException derives from
		/// Exception, not SystemException, so neither throw is caught below. Only system errors are
		/// rewrapped as BAD_INSTALLATION.
		/// </summary>
		virtual public string RetrieveFileName(string valueName)
		{
		    try
		    {
		        string dir = InstallDir;
		        if ((string.IsNullOrEmpty(dir) == true) || (Directory.Exists(dir) == false))
		        {
                    Bad = true;
                    throw new LicenseManagerException(Properties.Resources.BAD_INSTALLATION);
		        }

		        // The file name stored under valueName, joined to the folder as RetrieveDocFile does.
		        string fileName = GetStrValue(valueName);
		        if (string.IsNullOrEmpty(fileName) == false)
		            return dir + "\\" + fileName;

		        throw new LicenseManagerException(Properties.Resources.INVALID_VALUE);
		    }
		    catch (SystemException exception)
		    {
                Bad = true;
                throw new LicenseManagerException(Properties.Resources.BAD_INSTALLATION, exception);
		    }
		}
		
		/// <summary>
		/// Combines the folder, DOC_FILENAME and the current thread culture name. For example,
		/// folder "C:\LM" with culture ja-JP gives "C:\LM\" + DOC_FILENAME + ".ja-JP.chm". The
		/// file's existence is not checked.
		/// </summary>
		virtual public string RetrieveDocFile()
		{
            try
            {
                string docfilename = InstallDir + "\\" + DOC_FILENAME + "." + LanguageHandler.CurrentLanguageCode + ".chm";
                if (string.IsNullOrEmpty(docfilename) == true)
                    throw new LicenseManagerException(Properties.Resources.DOC_UNAVAILABLE);
                return docfilename;
            }
            catch (SystemException exception)
            {
                throw new LicenseManagerException(Properties.Resources.DOC_UNAVAILABLE, exception);
            }
		}

		/// <summary>
		/// Registry.SetValue creates the per-user key if needed and stores a bool in its string
		/// form "True" or "False", which is the form GetHKCUBooleanValue parses back.
		/// </summary>
		virtual public void SetValue(string valueName, bool value)
		{
		    try
		    {
			    Registry.SetValue(GetHKCUKeyPath(), valueName, value);			    
		    }
		    catch (SystemException exception)
		    {
		        throw new LicenseManagerException(exception);
		    }
		}

		virtual public void SetValue(string valueName, string value)
		{
		    try
		    {
			    Registry.SetValue(GetHKCUKeyPath(), valueName, value);			    
		    }
		    catch (SystemException exception)
		    {
		        throw new LicenseManagerException(exception);
		    }
		}

		/// <summary>
		/// A missing value yields "False". A missing key yields null, which bool.Parse rejects. A
		/// non-string value fails the cast. All of these are rethrown with valueName in the
		/// message.
		/// </summary>
		virtual public bool GetBooleanValue(string valueName)
		{
		    try
		    {
			    return bool.Parse((string)Registry.GetValue(GetRegistryKeyPath(), valueName, "False"));
		    }
		    catch (SystemException exception)
		    {
		        throw new LicenseManagerException(Properties.Resources.FAILED_TO_RETRIEVE_REGKEY + " \"" + valueName + "\"!", exception);
		    }
		}

		virtual public bool GetHKCUBooleanValue(string valueName)
		{
		    try
		    {
		        return bool.Parse((string)Registry.GetValue(GetHKCUKeyPath(), valueName, "False"));
		    }
		    catch (SystemException exception)
		    {
		        throw new LicenseManagerException(Properties.Resources.FAILED_TO_RETRIEVE_REGKEY + " \"" + valueName + "\"!", exception);
		    }
		}
		
		/// <summary>
		/// Returns "" both when the value is absent (the default) and when the key is missing
		/// (GetValue returns null). A non-string value such as a DWORD fails the cast.
		/// </summary>
		virtual public string GetStrValue(string valueName)
		{
		    try
		    {
		        object value = Registry.GetValue(GetRegistryKeyPath(), valueName, "");
		        if (value != null)
		            return (string)value;
		        else
		            return "";
		    }
		    catch (SystemException exception)
		    {
		        throw new LicenseManagerException(Properties.Resources.FAILED_TO_RETRIEVE_REGKEY + " \"" + valueName + "\"!", exception);
		    }
		}
		
		/// <summary>
		/// Same as GetStrValue but reads the per-user key; LanguageHandler reads "Language" through
		/// it.
		/// </summary>
		virtual public string GetHKCUStrValue(string valueName)
		{
		    try
		    {
		        object value = Registry.GetValue(GetHKCUKeyPath(), valueName, "");
		        if (value != null)
		            return (string)value;
		        else
		            return "";
		    }
		    catch (SystemException exception)
		    {
		        throw new LicenseManagerException(Properties.Resources.FAILED_TO_RETRIEVE_REGKEY + " \"" + valueName + "\"!", exception);
		    }
		}
		}
}
