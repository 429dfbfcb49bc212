/*
 * Owns the native internet settings pointer inherited from its base item and releases it through
 * NativeLayer.delete on Dispose.
 */
using System;

namespace APMRMgrx64
{
  public class TABYWipeInternetItem : tag_TABYWipeInternetItem, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pAPMWipeInternetSettings != null)
        NativeLayer.delete(pAPMWipeInternetSettings, 268ul);
      // Nulling makes a repeated Dispose skip the delete.
      pAPMWipeInternetSettings = null;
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
