/*
 * Owns the native TAPMLogonSAFE pointer inherited from its base item and releases it through
 * NativeLayer.delete on Dispose.
 */
using System;

namespace APMRMgrx64
{
  public class TSSOSafeItem : tag_TSSOSafeItem, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pAPMLogonSAFE != null)
        NativeLayer.delete(pAPMLogonSAFE, 4624ul);
      // Nulling makes a repeated Dispose skip the delete.
      pAPMLogonSAFE = null;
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
