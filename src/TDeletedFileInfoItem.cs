/*
 * Wraps a validity flag and a native deleted file info pointer given to the constructor; Cleanup
 * is empty, so Dispose neither frees nor clears the pointer.
 */
using System;

namespace APMRMgrx64
{
  public class TDeletedFileInfoItem : tag_TDeletedFileInfoItem, IDisposable
  {
    public unsafe TDeletedFileInfoItem(bool bValidP, TDeletedFileInfo* pDeletedFileInfoP)
    {
      bValid = bValidP;
      pDeletedFileInfo = pDeletedFileInfoP;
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
