using System;

namespace APMRMgrx64
{
  public class TUACXML : IDisposable
  {
    public unsafe TLSErrHandler* m_pLSErrHandler;
    public unsafe TLSOwner* m_pLSOwner;
    public string m_XmlNodeTag;
    public string m_XmlNodeTextAtt;
    public string m_XmlNodeTagAtt;
    public string m_XmlNodeIndexAtt;

    private unsafe void Cleanup()
    {
      m_XmlNodeTag = null;
      m_XmlNodeTextAtt = null;
      m_XmlNodeTagAtt = null;
      m_XmlNodeIndexAtt = null;
      if (m_pLSOwner != null)
        Module1.jnl(m_pLSOwner);
      m_pLSOwner = null;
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
