/*
 * Owns the native TAPMTVProp pointer inherited from its base item and releases it through
 * NativeLayer.delete on Dispose.
 */
using System;

namespace APMRMgrx64
{
  public class TABYCryptMailSettingItem : tag_TABYCryptMailSettingItem, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pAPMTVProp != null)
        NativeLayer.delete(pAPMTVProp, 268ul);
      // Nulling makes a repeated Dispose skip the delete.
      pAPMTVProp = null;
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
