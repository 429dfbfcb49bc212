using System;

namespace APMRMgrx64
{
  public class TUACJob : tag_TUACJob, IDisposable
  {
    private unsafe void Cleanup()
    {
      if (pName != null)
        Module1.LSFreeString(pName);
      pName = null;
      if (pLinkFile != null)
        Module1.LSFreeString(pLinkFile);
      pLinkFile = null;
      if (pszPara1 != null)
        Module1.LSFreeString(pszPara1);
      pszPara1 = null;
      if (pszPara2 != null)
        Module1.LSFreeString(pszPara2);
      pszPara2 = null;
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
