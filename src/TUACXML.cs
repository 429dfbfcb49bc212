/*
 * Saves a tree of UAC jobs to an XML file and loads one back into the native job manager. Saving
 * writes each TreeNode's TUACJob as a Job element under a UACJobs root, nesting child nodes as
 * child elements; loading walks the same nesting, creating each job with LSNewJob and registering
 * it under its parent with LSAddJob. Bool and uint fields of tag_TUACJob travel by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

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

    public unsafe TUACXML(TLSOwner* pLSOwner)
    {
      m_pLSOwner = NativeLayer.LSAddRefOwner(pLSOwner);
      m_pLSErrHandler = pLSOwner->pLSErrHandler;
      // Shared by writer and reader; renaming one breaks loading of files written with the old
      // name.
      m_XmlNodeTag = "Job";
      m_XmlNodeTextAtt = "Text";
      m_XmlNodeTagAtt = "Tag";
      m_XmlNodeIndexAtt = "ImageIndex";
    }

    public unsafe bool DoSaveJobs(string strFile, TreeNodeCollection pNodes)
    {
      try
      {
        XmlDocument pDoc = new XmlDocument();
        pDoc.AppendChild(pDoc.CreateElement("UACJobs"));
        DoWriteJobs(pDoc.DocumentElement, pNodes);
        Directory.CreateDirectory(Path.GetDirectoryName(strFile));
        pDoc.Save(strFile);
        return true;
      }
      catch (Exception ex)
      {
        // Any failure, including disk I/O and reflection, is shown through the error handler and
        // returned as false.
        NativeLayer.LSShowError(m_pLSErrHandler, strFile + ": " + ex.Message);
        return false;
      }
    }

    private unsafe void DoWriteJobs(XmlElement pParent, TreeNodeCollection pNodes)
    {
      foreach (TreeNode pNode in pNodes)
      {
        // Each node's Tag must hold a TUACJob; otherwise the cast or the field reads throw and the
        // save fails.
        TUACJob pUACJob = (TUACJob)pNode.Tag;
        XmlElement pElement = pParent.OwnerDocument.CreateElement(m_XmlNodeTag);
        pElement.SetAttribute(m_XmlNodeTextAtt, NativeLayer.LSString(pUACJob.pName));
        pElement.SetAttribute(m_XmlNodeTagAtt, NativeLayer.LSString(pUACJob.pLinkFile));
        pElement.SetAttribute(m_XmlNodeIndexAtt, pNode.ImageIndex.ToString());
        // Writes each public bool and uint field under its own name, e.g. bDir="True"
        // dwJobType="5"; pointer fields are skipped.
        foreach (FieldInfo pField in typeof(tag_TUACJob).GetFields())
        {
          if (pField.FieldType == typeof(bool) || pField.FieldType == typeof(uint))
            pElement.SetAttribute(pField.Name, pField.GetValue(pUACJob).ToString());
        }
        pElement.SetAttribute("pszPara1", NativeLayer.LSString(pUACJob.pszPara1));
        pElement.SetAttribute("pszPara2", NativeLayer.LSString(pUACJob.pszPara2));
        pParent.AppendChild(pElement);
        // Child tree nodes become nested Job elements, matching the reader's recursion.
        DoWriteJobs(pElement, pNode.Nodes);
      }
    }

    public unsafe bool DoLoadJobs(string strFile, TAPMManager* pAPMManager, TUACJob pParentJob)
    {
      // A missing file is not reported; the caller only sees false.
      if (!File.Exists(strFile))
        return false;
      try
      {
        XmlDocument pDoc = new XmlDocument();
        pDoc.Load(strFile);
        DoReadJobs(pDoc.DocumentElement, pAPMManager, pParentJob);
        return true;
      }
      catch (Exception ex)
      {
        NativeLayer.LSShowError(m_pLSErrHandler, strFile + ": " + ex.Message);
        return false;
      }
    }

    private unsafe void DoReadJobs(XmlElement pParent, TAPMManager* pAPMManager, TUACJob pParentJob)
    {
      foreach (XmlNode pChild in pParent.ChildNodes)
      {
        XmlElement pElement = pChild as XmlElement;
        // Skips comments, text and other elements, so only Job elements become jobs.
        if (pElement == null || pElement.Name != m_XmlNodeTag)
          continue;
        // An absent Text or Tag attribute yields an empty string here.
        TUACJob pUACJob = NativeLayer.LSNewJob(pElement.GetAttribute(m_XmlNodeTextAtt), pElement.GetAttribute(m_XmlNodeTagAtt), false, NativeLayer.JOBTYPE_OWN);
        foreach (FieldInfo pField in typeof(tag_TUACJob).GetFields())
        {
          // Only attributes present in the file are applied, so a saved dwJobType overrides the
          // JOBTYPE_OWN passed above; Convert.ChangeType parses "True" or "5" and throws on
          // malformed text, ending the load.
          if (pElement.HasAttribute(pField.Name) && (pField.FieldType == typeof(bool) || pField.FieldType == typeof(uint)))
            pField.SetValue(pUACJob, Convert.ChangeType(pElement.GetAttribute(pField.Name), pField.FieldType));
        }
        if (pElement.GetAttribute("pszPara1").Length > 0)
          pUACJob.pszPara1 = NativeLayer.LSNewString(pElement.GetAttribute("pszPara1"), 0);
        if (pElement.GetAttribute("pszPara2").Length > 0)
          pUACJob.pszPara2 = NativeLayer.LSNewString(pElement.GetAttribute("pszPara2"), 0);
        // Jobs added before an exception stay registered; the exception only stops the remaining
        // elements.
        NativeLayer.LSAddJob(pAPMManager, pUACJob, pParentJob);
        DoReadJobs(pElement, pAPMManager, pUACJob);
      }
    }

    private unsafe void Cleanup()
    {
      m_XmlNodeTag = null;
      m_XmlNodeTextAtt = null;
      m_XmlNodeTagAtt = null;
      m_XmlNodeIndexAtt = null;
      if (m_pLSOwner != null)
        NativeLayer.LSReleaseOwner(m_pLSOwner);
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
