/*
 * Checks the window's behaviour: hiding to the tray and showing again, the maximize toggle,
 * cleanup when closing, link items that report failures, the About box and a refused licence key.
 * Handlers are called directly or toolbar items are clicked.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace APMRMgrx64.Tests
{
  public unsafe class WindowTests
  {
    [Fact]
    public void CloseMinimizeAndEscHideToTrayAndATrayClickShowsTheWindow()
    {
      foreach (string strWay in new[] { "btnClose", "btnMinimize", "Esc" })
      {
        TestManager.WriteJobsFile();
        using (TestManager pManager = new TestManager())
        {
          pManager.Select("Job C");
          // The rename saves the file; deleting it afterwards lets the later assert prove that
          // hiding saved it again.
          pManager.Call("tvJobs_AfterLabelEdit", pManager.Get<TreeView>("tvJobs"), new NodeLabelEditEventArgs(pManager.Node("Job C"), "Saved"));
          File.Delete(TestManager.JobsFile);
          if (strWay == "Esc")
            pManager.Call("tvJobs_KeyDown", pManager.Get<TreeView>("tvJobs"), new KeyEventArgs(Keys.Escape));
          else
            pManager.Click(strWay);
          Assert.False(pManager.Form.Visible);
          Assert.Contains("Saved", File.ReadAllText(TestManager.JobsFile));
          MouseEventArgs pLeft = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
          pManager.Call("notifyIcon_MouseDown", null, pLeft);
          // Both handlers receive the same single left click, in the order the tray icon raises
          // them.
          pManager.Call("notifyIcon_MouseClick", null, pLeft);
          Assert.True(TestManager.Pump(() => pManager.Form.Visible && pManager.Form.WindowState == FormWindowState.Normal));
        }
      }
    }

    [Fact]
    public void MaximizeAndATitleDoubleClickToggleTheSize()
    {
      using (TestManager pManager = new TestManager())
      {
        pManager.Click("btnMaximize");
        Assert.Equal(FormWindowState.Maximized, pManager.Form.WindowState);
        pManager.Call("toolStrip_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
        Assert.Equal(FormWindowState.Normal, pManager.Form.WindowState);
      }
    }

    [Fact]
    public void ClosingTheWindowSavesFreesTheNativeDataAndHidesTheTrayIcon()
    {
      TestManager.WriteJobsFile();
      // No using block here, because the test checks Close and Dispose separately before the final
      // Dispose.
      TestManager pManager = new TestManager();
      TUACJob pUACJob = (TUACJob)pManager.Node("Job A").Tag;
      File.Delete(TestManager.JobsFile);
      pManager.Form.Close();
      Assert.Contains("Job A", File.ReadAllText(TestManager.JobsFile));
      Assert.False(pManager.Get<NotifyIcon>("notifyIcon").Visible);
      pManager.Form.Dispose();
      // After Dispose, the job's native name and the form's native pointers are all null.
      Assert.True(pUACJob.pName == null && pManager.Form.m_pAPMManager == null && pManager.Form.m_pLSOwner == null);
      pManager.Dispose();
    }

    [Fact]
    public void MenuLinksOpenThroughTheShellAndAMissingBrowserIsReported()
    {
      using (TestManager pManager = new TestManager())
      {
        string[] pItems = { "btnFacebook", "btnTwitter", "btnNews", "tbbtnHelp", "tbbtnSupport", "tbbtnDSGVO", "tbbtnChkUpdate" };
        // Every item is clicked in one Dialogs call; each is expected to fail and show its own
        // message, counting one error apiece.
        var pDialogs = TestManager.Dialogs(() => { foreach (string strItem in pItems) pManager.Click(strItem); });
        Assert.Equal((uint)pItems.Length, pManager.Errors);
        Assert.Equal(pItems.Length, pDialogs.Distinct().Count());
        // One of the items opens a mailto: link.
        Assert.Contains(pDialogs, d => d.Contains("mailto:"));
      }
    }

    [Fact]
    public void AboutShowsTitleVersionAndCopyright()
    {
      using (TestManager pManager = new TestManager())
      {
        // Dialogs returns "caption|text", so the caption must be the window title.
        string strAbout = Assert.Single(TestManager.Dialogs(() => pManager.Click("tbbtnAbout")));
        Assert.StartsWith("APMRMgrx64 - UAC Manager|", strAbout);
        Assert.Contains("Version " + typeof(APMMgr.TfrmManager).Assembly.GetName().Version, strAbout);
        Assert.Contains("Copyright", strAbout);
      }
    }

    [Fact]
    public void RegistrationRefusesTheKeyAndStaysUnregistered()
    {
      using (TestManager pManager = new TestManager())
      {
        // The licence key dialog receives a key in its only text box and is accepted; the second
        // dialog is the refusal.
        var pDialogs = TestManager.Dialogs(() => pManager.Click("btnReg"), pDialog =>
        {
          if (pDialog.Text.EndsWith("Licence key"))
          {
            pDialog.Controls.OfType<TextBox>().Single().Text = "ABCD-EFGH-IJKL-MNOP";
            pDialog.AcceptButton.PerformClick();
          }
        });
        Assert.Equal(2, pDialogs.Count);
        Assert.Contains("not valid", pDialogs[1]);
        // The Reg button stays visible because registration did not succeed.
        Assert.True(pManager.Get<ToolStripItem>("btnReg").Visible);
      }
    }
  }
}
