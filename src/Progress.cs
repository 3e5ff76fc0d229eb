/*
 * Passes a progress percentage to a BackgroundWorker, but only when OSManager.IsWin2K is true, and
 * clamps the value to 0 through 100 first.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace LicenseManager
{
  internal class Progress
  {
    private Progress()
    {
    }

    public static void Update(BackgroundWorker worker, int progress)
    {
      // Linux scrolled ProgressBar is broken
      if (!(OSManager.IsWin2K))
      {
        return;
      }
      // For example, -5 is reported as 0 and 130 as 100.
      if (progress < 0)
      {
        progress = 0;
      }
      else if (progress > 100)
      {
        progress = 100;
      }
      worker.ReportProgress(progress);
    }
  }
}
