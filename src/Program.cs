using System;
using System.Windows.Forms;
using APMMgr;

namespace APMRMgrx64
{
  public static class Program
  {
    public static unsafe TfrmManager DoCreateManager()
    {
      TLSOwner* pLSOwner = NativeLayer.LSCreateOwner();
      // Both go to the form, which frees them in DoFreeNativeData.
      TAPMManager* pAPMManager = NativeLayer.LSCreateManager(pLSOwner);
      return new TfrmManager(pLSOwner, pAPMManager);
    }

    // Without arguments the manager's window; with a job's name (a desktop link) that job starts, without a window.
    [STAThread]
    public static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      using (TfrmManager pForm = DoCreateManager())
      {
        // With an argument no message loop runs, and DoStartJob loads the jobs itself.
        if (args.Length > 0)
          pForm.DoStartJob(args[0]);
        else
          Application.Run(pForm);
      }
    }
  }
}
