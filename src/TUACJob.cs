/*
 * Frees the job's four native strings through LSFreeString on Dispose, checking and nulling each
 * separately so unset strings are skipped and a second Dispose frees nothing.
 */
using System;

namespace APMRMgrx64
{
  public class TUACJob : tag_TUACJob, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pName != null)
        NativeLayer.LSFreeString(pName);
      pName = null;
      if (pLinkFile != null)
        NativeLayer.LSFreeString(pLinkFile);
      pLinkFile = null;
      if (pszPara1 != null)
        NativeLayer.LSFreeString(pszPara1);
      pszPara1 = null;
      if (pszPara2 != null)
        NativeLayer.LSFreeString(pszPara2);
      pszPara2 = null;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
        Cleanup();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
