/*
 * Checks that the jobs file loads into matching tree and tray menu structures. The test also
 * checks that this structure survives an F5 reload, a Start menu update and a save-and-restart.
 * Other tests check that a broken file is reported, and that a Start menu folder is read in as
 * read-only jobs whose folder is watched for new files.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace APMRMgrx64.Tests
{
  public unsafe class JobListTests
  {
    /// <summary>
    /// Asserts that the own root's tree children and tray drop-down items have the same texts in
    /// order. It then flattens the subtree depth first into name, a slash for folders, and tree
    /// level, so WriteJobsFile's data gives "Tools/1,Job A2,Job B2,Job C1".
    /// </summary>
    private static string Shape(TestManager pManager)
    {
      TreeNode pOwnNode = pManager.Form.m_pOwnNode;
      ToolStripMenuItem pOwnItem = ((TUACJob)pOwnNode.Tag).pMainItem;
      Assert.Equal(pOwnNode.Nodes.Cast<TreeNode>().Select(n => n.Text), pOwnItem.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
      return string.Join(",", TestManager.Jobs(pOwnNode).Select(j => NativeLayer.LSString(j.pName) + (j.bDir ? "/" : "") + j.pNode.Level));
    }

    [Fact]
    public unsafe void JobsFileLoadsIntoTreeAndTrayMenuAndSurvivesUpdateAndRestart()
    {
      TestManager.WriteJobsFile();
      string strSaved;
      using (TestManager pManager = new TestManager())
      {
        Assert.Equal("Tools/1,Job A2,Job B2,Job C1", Shape(pManager));
        foreach (TUACJob pUACJob in TestManager.Jobs(pManager.Form.m_pOwnNode).Where(j => !j.bDir))
        {
          // Only non-folder jobs are checked; each tray item's Tag must point back to the very
          // same job object.
          Assert.Same(pUACJob, pUACJob.pMainItem.Tag);
          Assert.NotNull(pUACJob.pMainItem.Image);
          Assert.True(pUACJob.pNode.ImageIndex >= 0 && pUACJob.pNode.ImageIndex < pManager.Get<ImageList>("imageListJobs").Images.Count);
        }
        pManager.Call("tvJobs_KeyDown", pManager.Get<TreeView>("tvJobs"), new KeyEventArgs(Keys.F5));
        Assert.Equal("Tools/1,Job A2,Job B2,Job C1", Shape(pManager));
        // Setting the flag requests a Start menu rebuild; the wait ends once the form has cleared
        // it again.
        NativeLayer.g_bUpdateStartMenu = true;
        Assert.True(TestManager.Pump(() => !NativeLayer.g_bUpdateStartMenu));
        Assert.Equal("Tools/1,Job A2,Job B2,Job C1", Shape(pManager));
        pManager.Form.Close();
        // Closing saves the jobs file; it is read here because Dispose deletes it, then written
        // back so the second manager loads what the first one saved.
        strSaved = File.ReadAllText(TestManager.JobsFile);
      }
      File.WriteAllText(TestManager.JobsFile, strSaved);
      using (TestManager pManager = new TestManager())
      {
        Assert.Equal("Tools/1,Job A2,Job B2,Job C1", Shape(pManager));
        TUACJob pJobA = (TUACJob)pManager.Node("Job A").Tag, pJobC = (TUACJob)pManager.Node("Job C").Tag;
        // Job A's pszPara1 and Job C's dwPara1 from WriteJobsFile must come back after the round
        // trip, and Job C must be typed as an own job.
        Assert.Equal("one two", NativeLayer.LSString(pJobA.pszPara1));
        Assert.Equal(7u, pJobC.dwPara1);
        Assert.Equal(NativeLayer.JOBTYPE_OWN, pJobC.dwJobType);
      }
    }

    [Fact]
    public unsafe void BrokenJobsFileIsReportedAndLeavesOwnNodeEmpty()
    {
      Directory.CreateDirectory(Path.GetDirectoryName(TestManager.JobsFile));
      // The XML stops inside an attribute, so loading must fail.
      File.WriteAllText(TestManager.JobsFile, "<UACJobs><Job Text=");
      TestManager pManager = null;
      // The error dialog opens while the constructor runs, so the manager is created inside
      // Dialogs and assigned through the closure.
      var pDialogs = TestManager.Dialogs(() => pManager = new TestManager());
      using (pManager)
      {
        Assert.Equal(1u, pManager.Errors);
        // Dialogs returns "caption|text" strings; the single message must name the file.
        Assert.Contains("UACJobs.xml", Assert.Single(pDialogs));
        Assert.Empty(pManager.Form.m_pOwnNode.Nodes);
      }
    }

    [Fact]
    public unsafe void StartMenuFolderIsScannedReadOnlyAndWatched()
    {
      string strFolder = Path.Combine(TestManager.Home, "StartMenu");
      Directory.CreateDirectory(Path.Combine(strFolder, "Accessories"));
      File.WriteAllText(Path.Combine(strFolder, "Accessories", "Editor.lnk"), "");
      File.WriteAllText(Path.Combine(strFolder, "Console.lnk"), "");
      // The folder holds a subfolder with one link, one top-level link and a desktop.ini that must
      // not become a job.
      File.WriteAllText(Path.Combine(strFolder, "desktop.ini"), "");
      using (TestManager pManager = new TestManager())
      {
        TUACJob pStartJob = (TUACJob)pManager.Form.m_pStartNode.Tag;
        NativeLayer.LSLoadFolderJobs(pManager.Form.m_pAPMManager, strFolder, pStartJob);
        // The depth-first order is: the folder, then its link, then the top-level link, with the
        // .lnk extension dropped from each name.
        Assert.Equal(new[] { "Accessories", "Editor", "Console" }, TestManager.Jobs(pManager.Form.m_pStartNode).Select(j => NativeLayer.LSString(j.pName)));
        Assert.All(TestManager.Jobs(pManager.Form.m_pStartNode), j => Assert.Equal(NativeLayer.JOBTYPE_READONLY, j.dwJobType));
        Assert.Equal(Path.Combine(strFolder, "Console.lnk"), NativeLayer.LSString(((TUACJob)pManager.Node("Console").Tag).pLinkFile));
        // Only the two top-level entries sit in the Start menu tray item; Editor hangs one level
        // lower.
        Assert.Equal(2, pStartJob.pMainItem.DropDownItems.Count);
        NativeLayer.g_bUpdateStartMenu = false;
        // With the check timer stopped, the flag is expected to be raised by the new file alone.
        pManager.Get<Timer>("tmrCheckModify").Stop();
        File.WriteAllText(Path.Combine(strFolder, "New.lnk"), "");
        Assert.True(TestManager.Pump(() => NativeLayer.g_bUpdateStartMenu));
        // The flag is reset so no rebuild is pending when the window closes.
        NativeLayer.g_bUpdateStartMenu = false;
      }
    }
  }
}
