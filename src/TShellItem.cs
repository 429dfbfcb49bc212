/*
 * Wraps a validity flag and a native shell item pointer given to the constructor; Cleanup is
 * empty, so Dispose leaves the pointer untouched.
 */
using System;

namespace APMRMgrx64
{
  public class TShellItem : tag_TShellItem, IDisposable
  {
    public unsafe TShellItem(bool bValidP, PShellItem* pShellItemP)
    {
      bValid = bValidP;
      pShellItem = pShellItemP;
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
