/*
 * Owns the native TAPMOleSettingsTV pointer inherited from its base item and releases it through
 * NativeLayer.delete on Dispose.
 */
using System;

namespace APMRMgrx64
{
  public class TABYOLEItem : tag_TABYOLEItem, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pAPMOleSettingsTV != null)
        NativeLayer.delete(pAPMOleSettingsTV, 268ul);
      // Nulling makes a repeated Dispose skip the delete.
      pAPMOleSettingsTV = null;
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
