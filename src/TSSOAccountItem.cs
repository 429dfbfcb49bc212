/*
 * Owns two native pointers, a logon record and a card record, and deletes each independently on
 * Dispose; either may be null without affecting the other.
 */
using System;

namespace APMRMgrx64
{
  public class TSSOAccountItem : tag_TSSOAccountItem, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pAPMLogonSSO != null)
        NativeLayer.delete(pAPMLogonSSO, 2520ul);
      pAPMLogonSSO = null;
      if (pAPMCardSSO != null)
        NativeLayer.delete(pAPMCardSSO, 1876ul);
      pAPMCardSSO = null;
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
