/*
 * Keeps the application to a single running instance by using a named system mutex. Initialize
 * tries to create and own that mutex. If the name already exists, it sets AnotherInstanceRunning
 * and throws, so a caller that catches the exception can check the flag. Terminate closes the
 * mutex handle if one was opened.
 */
using System.Threading;
using System.Security.Principal;
using System.Security;



namespace LicenseManager
{
  internal class Initializer
  {
    private static Mutex singleInstanceMutex_s;
    private static bool  anotherInstanceRunning_ = false;

    private Initializer()
    {
    }

    public static bool AnotherInstanceRunning
    {
      get
      {
        return anotherInstanceRunning_;
      }
    }

    public static void Initialize()
    {
      bool createNew;
      singleInstanceMutex_s = new Mutex(true, "Euresys.Open_eVision.LicenseManager.SingleInstance", out createNew);
      // createNew is false when a mutex with this name already exists. In that case this process
      // does not own it, even though initial ownership was requested.
      if (!createNew)
      {
        anotherInstanceRunning_ = true;
        throw new LicenseManagerException(Properties.Resources.ANOTHER_INSTANCE_RUNNING, true);
      }
    }

    public static void Terminate()
    {
      try
      {
        if (singleInstanceMutex_s != null)
        {
          singleInstanceMutex_s.Close();
        }
      }
      catch (LicenseManagerException)
      {
      }
    }
  }
}
