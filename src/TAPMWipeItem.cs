/*
 * Wraps a validity flag and a native wipe item pointer given to the constructor; Cleanup is empty,
 * so Dispose leaves the pointer untouched.
 */
using System;

namespace APMRMgrx64
{
  public class TAPMWipeItem : tag_TAPMWipeItem, IDisposable
  {
    public unsafe TAPMWipeItem(bool bValidP, PAPMWipeItem* pAPMWipeItemP)
    {
      bValid = bValidP;
      pAPMWipeItem = pAPMWipeItemP;
    }

    private void Cleanup()
    {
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
