/*
 * Owns the native TAPMLogonAccounts pointer inherited from its base item and releases it through
 * NativeLayer.delete on Dispose.
 */
using System;

namespace APMRMgrx64
{
  public class TABYLogonAccountsItem : tag_TABYLogonAccountsItem, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pAPMLogonAccounts != null)
        NativeLayer.delete(pAPMLogonAccounts, 4088ul);
      // Nulling makes a repeated Dispose skip the delete.
      pAPMLogonAccounts = null;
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
