using System;
using System.Threading;

namespace LicenseManager.Tests
{
  /// <summary>
  /// Runs a test body on its own single-threaded apartment thread, as Windows Forms and the
  /// clipboard need, and rethrows what it threw.
  /// </summary>
  internal static class Sta
  {
    public static void Run(Action body)
    {
      Exception failure = null;
      Thread thread = new Thread(() =>
      {
        try
        {
          body();
        }
        catch (Exception exc)
        {
          failure = exc;
        }
      });
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      thread.Join();
      if (failure != null)
      {
        throw new AggregateException(failure);
      }
    }
  }
}
