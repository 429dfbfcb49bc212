/*
 * Starts jobs in each way the window offers and reads back what the job scripts wrote: the
 * toolbar, the Enter key, a tray item, the execute box, desktop links and a command-line job name.
 * Other tests check that a missing program is reported, that the program restarts with other
 * rights, and that the service buttons work.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using APMMgr;
using Xunit;

namespace APMRMgrx64.Tests
{
  public unsafe class RunTests
  {
    [Fact]
    public void StartButtonEnterAndTrayItemStartTheJobAndAFolderNothing()
    {
      TestManager.WriteJobsFile();
      using (TestManager pManager = new TestManager())
      {
        pManager.Select("Job A");
        pManager.Click("toolStripStart");
        // Output waits for the script's trailing newline; "one two" is Job A's pszPara1.
        Assert.Equal("one two", TestManager.Output("a"));
        pManager.Select("Job C");
        pManager.Call("tvJobs_KeyDown", pManager.Get<TreeView>("tvJobs"), new KeyEventArgs(Keys.Return));
        // Job C has no pszPara1, so its script writes an empty line, which trims to "".
        Assert.Equal("", TestManager.Output("c"));
        ((TUACJob)pManager.Node("Job B").Tag).pMainItem.PerformClick();
        Assert.Equal("", TestManager.Output("b"));
        // A folder cannot be started: the call returns false without counting an error.
        Assert.False(NativeLayer.LSStartJob(pManager.Form.m_pAPMManager, (TUACJob)pManager.Select("Tools").Tag));
        Assert.Equal(0u, pManager.Errors);
      }
    }

    [Fact]
    public void ExecuteBoxSelectsMatchingJobAndRunsTypedCommandLine()
    {
      TestManager.WriteJobsFile();
      using (TestManager pManager = new TestManager())
      {
        TextBox textExecute = pManager.Get<TextBox>("textExecute");
        // Typing a job's name in another case still selects the matching node.
        textExecute.Text = "job b";
        Assert.Equal("Job B", pManager.Get<TreeView>("tvJobs").SelectedNode.Text);
        // The script's echo joins its arguments with single spaces, so the output "-x y" shows the
        // double-spaced tail was split into two arguments after the quoted path.
        textExecute.Text = "\"" + TestManager.Script("typed") + "\" -x  y";
        pManager.Call("textExecute_KeyDown", textExecute, new KeyEventArgs(Keys.Return));
        Assert.Equal("-x y", TestManager.Output("typed"));
      }
    }

    [Fact]
    public void MissingProgramIsReportedAndTheProgramGoesOn()
    {
      using (TestManager pManager = new TestManager())
      {
        // This job is made natively and never added to the tree, so it is disposed by hand at the
        // end.
        TUACJob pUACJob = NativeLayer.LSNewJob("Gone", Path.Combine(TestManager.Home, "gone.sh"), false, NativeLayer.JOBTYPE_OWN);
        bool bStarted = true;
        // bStarted starts as true, so the assert can only pass if the call really returned false.
        var pDialogs = TestManager.Dialogs(() => bStarted = NativeLayer.LSStartJob(pManager.Form.m_pAPMManager, pUACJob));
        Assert.False(bStarted);
        Assert.Contains("gone.sh", Assert.Single(pDialogs));
        Assert.Equal(1u, pManager.Errors);
        pUACJob.Dispose();
      }
    }

    [Fact]
    public void DesktopLinksPointAtTheJobOrAtTheManagerThatStartsIt()
    {
      TestManager.WriteJobsFile();
      string strDesktop = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "Job A.lnk");
      using (TestManager pManager = new TestManager())
      {
        pManager.Select("Job A");
        pManager.Click("toolStripButtonDesktopLink");
        // The link file is read as lines; the direct link targets the job's script, with its
        // parameters as arguments.
        Assert.Contains("TargetPath=" + Path.Combine(TestManager.Home, "a.sh"), File.ReadAllLines(strDesktop));
        Assert.Contains("Arguments=one two", File.ReadAllLines(strDesktop));
        pManager.Click("toolStripButtonDesktopLinkUAC");
        // The second button overwrites the same link so that it targets the manager's assembly,
        // passing the quoted job name.
        Assert.Contains("TargetPath=" + typeof(TfrmManager).Assembly.Location, File.ReadAllLines(strDesktop));
        Assert.Contains("Arguments=\"Job A\"", File.ReadAllLines(strDesktop));
      }
      TestManager.WriteJobsFile();
      int iForms = Application.OpenForms.Count;
      // Given a job name, Main starts that job and leaves no extra window open, as the compared
      // form counts show.
      Program.Main(new[] { "Job A" });
      Assert.Equal("one two", TestManager.Output("a"));
      Assert.Equal(iForms, Application.OpenForms.Count);
    }

    [Fact]
    public void RunAsAdministratorOrUserStartsTheProgramAgainAndCloses()
    {
      foreach (string strButton in new[] { "tbbtnRunAsAdmin", "tbbtnRunAsUser" })
      {
        // Processes already running are noted, so that only the restarted program is matched
        // afterwards.
        int[] pBefore = Process.GetProcesses().Select(p => p.Id).ToArray();
        using (TestManager pManager = new TestManager())
        {
          pManager.Click(strButton);
          Assert.True(TestManager.Pump(() => !pManager.Form.Visible));
        }
        Process pStarted = null;
        // Each new process is recognised by its /proc/<pid>/cmdline containing APMRMgrx64.exe, so
        // this check needs procfs.
        Assert.True(TestManager.Pump(() => (pStarted = Process.GetProcesses().FirstOrDefault(p => !pBefore.Contains(p.Id) && File.Exists("/proc/" + p.Id + "/cmdline")
          && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("APMRMgrx64.exe"))) != null));
        // The restarted program is killed, so the next loop pass and later tests start from a
        // clean state.
        pStarted.Kill();
      }
    }

    [Fact]
    public void ServiceMenuStartsAStoppedServiceAndStopsARunningOne()
    {
      // The service is stopped first, so that the start button has work to do.
      new ServiceController(TfrmManager.UACServiceName).Stop();
      using (TestManager pManager = new TestManager())
      {
        pManager.Click("toolStripButtonServiceStart");
        Assert.Equal(ServiceControllerStatus.Running, new ServiceController(TfrmManager.UACServiceName).Status);
        // While the service runs, the start button is disabled, and stopping the service enables
        // it again.
        Assert.False(pManager.Get<ToolStripItem>("toolStripButtonServiceStart").Enabled);
        pManager.Click("toolStripButtonServiceStop");
        Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController(TfrmManager.UACServiceName).Status);
        Assert.True(pManager.Get<ToolStripItem>("toolStripButtonServiceStart").Enabled);
      }
    }
  }
}
