/*
 * Gives the tests a live manager window, plus helpers to reach its private parts and to wait on
 * its message loop. The static constructor points HOME and XDG_CONFIG_HOME at a per-process temp
 * folder before any manager exists, so the jobs file and the desktop resolve inside it. Get and
 * Call reach TfrmManager's private fields and handlers by reflection. Pump runs the message loop
 * until a condition holds, which timers and dialogs depend on. Parallel runs are turned off
 * because all tests share that folder, the jobs file and static native flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using APMMgr;
using APMRMgrx64;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace APMRMgrx64.Tests
{
  // The manager's window as Program.Main builds it, in a home folder of the tests' own.
  internal sealed unsafe class TestManager : IDisposable
  {
    /// <summary>
    /// The process id keeps the folders of separate test runs apart.
    /// </summary>
    public static readonly string Home = Path.Combine(Path.GetTempPath(), "APMRMgrx64.Tests." + System.Diagnostics.Process.GetCurrentProcess().Id);
    public static readonly string JobsFile;
    public readonly TfrmManager Form;

    static TestManager()
    {
      Directory.CreateDirectory(Home);
      Environment.SetEnvironmentVariable("HOME", Home);
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
      // This is resolved after the variables are set; on Unix, .NET derives ApplicationData from
      // XDG_CONFIG_HOME.
      JobsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "APMRMgrx64", "UACJobs.xml");
    }

    public TestManager()
    {
      Form = Program.DoCreateManager();
      Form.Show();
      // The wait ends when the own root exists and the image list holds at least one image per
      // non-folder own job.
      Assert.True(Pump(() => Form.m_pOwnNode != null && Get<ImageList>("imageListJobs").Images.Count >= Jobs(Form.m_pOwnNode).Count(j => !j.bDir)));
    }

    // A script that writes its arguments to the file "name.out" beside it.
    public static string Script(string strName)
    {
      string strFile = Path.Combine(Home, strName + ".sh");
      // The script echoes "$@", so its arguments come out joined by single spaces and followed by
      // a newline, which Output waits for.
      File.WriteAllText(strFile, "#!/bin/sh\necho \"$@\" > \"" + Path.Combine(Home, strName) + ".out\"\n");
      System.Diagnostics.Process.Start("chmod", "+x " + strFile).WaitForExit();
      // Any old output is deleted, so Output cannot read a result from an earlier run.
      File.Delete(Path.Combine(Home, strName + ".out"));
      return strFile;
    }

    public static string Output(string strName)
    {
      string strFile = Path.Combine(Home, strName + ".out");
      // A half-written file has no trailing newline yet; if no file appears within the 10 s
      // default, null is returned.
      Pump(() => File.Exists(strFile) && File.ReadAllText(strFile).EndsWith("\n"));
      return File.Exists(strFile) ? File.ReadAllText(strFile).Trim() : null;
    }

    // A jobs file with a folder of two jobs and one job at the top.
    public static void WriteJobsFile()
    {
      Directory.CreateDirectory(Path.GetDirectoryName(JobsFile));
      // Each job's Tag attribute is a fresh script path; Job A also carries pszPara1, and Job C
      // dwPara1.
      File.WriteAllText(JobsFile, "<UACJobs><Job Text=\"Tools\" bDir=\"True\"><Job Text=\"Job A\" Tag=\"" + Script("a") + "\" pszPara1=\"one two\" />"
        + "<Job Text=\"Job B\" Tag=\"" + Script("b") + "\" /></Job><Job Text=\"Job C\" Tag=\"" + Script("c") + "\" dwPara1=\"7\" /></UACJobs>");
    }

    /// <summary>
    /// Yields all descendants in depth-first pre-order, excluding pNode itself.
    /// </summary>
    public static IEnumerable<TUACJob> Jobs(TreeNode pNode)
    {
      foreach (TreeNode pChildNode in pNode.Nodes)
      {
        yield return (TUACJob)pChildNode.Tag;
        foreach (TUACJob pUACJob in Jobs(pChildNode))
          yield return pUACJob;
      }
    }

    public TreeNode Node(string strName)
    {
      // Nodes.Find matches the Name key at any depth; the result is null when no node matches.
      return Get<TreeView>("tvJobs").Nodes.Find(strName, true).FirstOrDefault();
    }

    public TreeNode Select(string strName)
    {
      TreeNode pNode = Node(strName);
      Get<TreeView>("tvJobs").SelectedNode = pNode;
      return pNode;
    }

    public T Get<T>(string strField)
    {
      return (T)typeof(TfrmManager).GetField(strField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Form);
    }

    public object Call(string strMethod, params object[] pArgs)
    {
      return typeof(TfrmManager).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Form, pArgs);
    }

    public void Click(string strItem)
    {
      Get<ToolStripItem>(strItem).PerformClick();
    }

    public uint Errors
    {
      // The count is read through the form's pointer to its native error handler, hence the unsafe
      // class.
      get { return Form.m_pLSErrHandler->dwErrors; }
    }

    /// <summary>
    /// The condition is checked once more at the end, so a condition met right at the deadline
    /// still returns true; polling is every 20 ms.
    /// </summary>
    public static bool Pump(Func<bool> pDone, int iMilliseconds = 10000)
    {
      DateTime dtEnd = DateTime.Now.AddMilliseconds(iMilliseconds);
      while (!pDone() && DateTime.Now < dtEnd)
      {
        Application.DoEvents();
        Thread.Sleep(20);
      }
      return pDone();
    }

    // Runs pAction; each modal window that it opens is handed to pOnDialog (if any), then closed. Returns their captions and texts.
    public static List<string> Dialogs(Action pAction, Action<Form> pOnDialog = null)
    {
      List<string> pTexts = new List<string>();
      // A Forms timer ticks on the UI thread, so it fires while the modal loop opened by pAction
      // runs.
      System.Windows.Forms.Timer pTimer = new System.Windows.Forms.Timer() { Interval = 200 };
      pTimer.Tick += (sender, e) =>
      {
        foreach (Form pDialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
        {
          FieldInfo pText = pDialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
          // msgbox_text is read only when such a field exists; other dialogs yield just
          // "Caption|".
          pTexts.Add(pDialog.Text + "|" + (pText != null ? pText.GetValue(pDialog) : ""));
          try
          {
            if (pOnDialog != null)
              pOnDialog(pDialog);
          }
          finally
          {
            // A dialog that pOnDialog already accepted is no longer visible and is not closed
            // twice.
            if (pDialog.Visible)
              pDialog.Close();
          }
        }
      };
      pTimer.Start();
      pAction();
      pTimer.Dispose();
      return pTexts;
    }

    public void Dispose()
    {
      Form.Close();
      Form.Dispose();
      // Close saves the jobs file first; deleting it afterwards keeps the next test from loading
      // it.
      File.Delete(JobsFile);
    }
  }
}
