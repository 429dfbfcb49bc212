/*
 * Turns a menu click into a native job start, using the menu item and manager pointer stored at
 * construction.
 */
using System;
using System.Windows.Forms;

namespace APMRMgrx64
{
  internal class EventReceiver
  {
    public ToolStripItem m_pMenuItem;
    public unsafe TAPMManager* m_pAPMManager;
    public unsafe TLSOwner* m_pLSOwner;

    public unsafe EventReceiver(TLSOwner* pLSOwner, TAPMManager* pAPMManager, ToolStripItem pMenuItem)
    {
      m_pLSOwner = pLSOwner;
      m_pAPMManager = pAPMManager;
      m_pMenuItem = pMenuItem;
    }

    public unsafe void OnUACContextClick(object Sender, EventArgs e)
    {
      if (m_pMenuItem != null)
      {
        // The Tag must hold a TUACJob, or this cast throws InvalidCastException.
        TUACJob job = (TUACJob)m_pMenuItem.Tag;
        NativeLayer.LSStartJob(m_pAPMManager, job);
      }
    }
  }
}
