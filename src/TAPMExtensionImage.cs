/*
 * Owns the native extension string inherited from its base item and frees it through LSFreeString
 * on Dispose.
 */
using System;

namespace APMRMgrx64
{
  public class TAPMExtensionImage : tag_TAPMExtensionImage, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pExtension != null)
        NativeLayer.LSFreeString(pExtension);
      // Nulling makes a repeated Dispose skip the free.
      pExtension = null;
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
