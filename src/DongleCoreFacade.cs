/*
 * Holds the single process-wide dongle factory that Dongle and DongleManager call into. The getter
 * creates a default SentinelFactory the first time it is used. The setter always replaces the
 * factory, while InjectFactory replaces an existing one only when force is true.
 */
namespace LicenseManager
{
  public sealed class DongleCoreFacade
  {
    static IDongleFactory dongleFactory_s;

    private DongleCoreFacade()
    {
    }

    public static IDongleFactory DongleFactory
    {
      get
      {
        if (dongleFactory_s == null)
        {
          dongleFactory_s = new SentinelFactory(new LicenseHubCaller());
        }
        return dongleFactory_s;
      }
      set
      {
        dongleFactory_s = value;
      }
    }

    public static void InjectFactory(IDongleFactory factory, bool force)
    {
      if (dongleFactory_s != null && !force)
      {
        return;
      }
      dongleFactory_s = factory;
    }
  }
}
