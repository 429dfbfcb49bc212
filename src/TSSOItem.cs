/*
 * Deletes the native INI pointer on Dispose only when bAlloced is set; the pointer is nulled in
 * both cases.
 */
using System;

namespace APMRMgrx64
{
  public class TSSOItem : tag_TSSOItem, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pLSSingleSignOnINI != null && bAlloced)
        NativeLayer.delete(pLSSingleSignOnINI, 4548ul);
      pLSSingleSignOnINI = null;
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
