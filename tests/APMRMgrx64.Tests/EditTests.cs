/*
 * Drives the manager's job editing through its private handlers, toolbar buttons, a real mouse
 * drag and a file dialog. After each edit it checks that the tree, the tray menu items and the
 * saved jobs file agree. Each test rewrites the jobs file and opens a fresh TestManager, whose
 * Dispose deletes that file, so one test's edits never reach the next. Nodes are looked up by
 * their Name key through TestManager.Node, and the node's TUACJob is read from its Tag.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace APMRMgrx64.Tests
{
  public unsafe class EditTests
  {
    [Fact]
    public void DroppedAndChosenFilesBecomeOwnJobsSavedUnderTheOwnFolder()
    {
      TestManager.WriteJobsFile();
      // Both scripts only supply paths to drop or choose; neither is run in this test.
      string strDrop = TestManager.Script("dropped"), strChosen = TestManager.Script("chosen");
      using (TestManager pManager = new TestManager())
      {
        TreeNode pToolsNode = pManager.Select("Tools");
        // The handler is invoked directly with a FileDrop payload of one path at coordinates 0,0,
        // and the new job is expected to land in the selected Tools folder.
        pManager.Call("tvJobs_DragDrop", pManager.Get<TreeView>("tvJobs"), new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { strDrop }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        TUACJob pUACJob = (TUACJob)pManager.Node("dropped").Tag;
        Assert.Same(pToolsNode, pUACJob.pNode.Parent);
        // The new job's tray item must hang under the folder's tray item, keeping the menu in step
        // with the tree.
        Assert.Same(((TUACJob)pToolsNode.Tag).pMainItem, pUACJob.pMainItem.OwnerItem);
        Assert.Equal(strDrop, NativeLayer.LSString(pUACJob.pLinkFile));
        // The drop is saved at once: the path is in the jobs file without closing the window.
        Assert.Contains(strDrop, File.ReadAllText(TestManager.JobsFile));
        pManager.Select("Start menu");
        TestManager.Dialogs(() => pManager.Click("toolStripButtonAddLink"), pDialog =>
        {
          // The modal form's private owner field yields the FileDialog; typing the path into its
          // file name box and accepting acts as a user choosing that file.
          object pFileDialog = pDialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pDialog);
          ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pFileDialog)).Text = strChosen;
          pDialog.AcceptButton.PerformClick();
        });
        // Although the read-only Start menu root is selected, the chosen file is expected under
        // the own-jobs root.
        Assert.Same(pManager.Form.m_pOwnNode, pManager.Node("chosen").Parent);
        Assert.Contains(strChosen, File.ReadAllText(TestManager.JobsFile));
      }
    }

    [Fact]
    public void RemoveButtonAndDelRemoveAnOwnJobButNoReadOnlyOne()
    {
      TestManager.WriteJobsFile();
      using (TestManager pManager = new TestManager())
      {
        TUACJob pUACJob = (TUACJob)pManager.Select("Job C").Tag;
        // The own root's tray item is taken before the delete, so its drop-down can still be
        // checked afterwards.
        ToolStripItem pOwnItem = ((TUACJob)pManager.Form.m_pOwnNode.Tag).pMainItem;
        pManager.Call("tvJobs_KeyDown", pManager.Get<TreeView>("tvJobs"), new KeyEventArgs(Keys.Delete));
        Assert.Null(pManager.Node("Job C"));
        // Removing a job frees its native strings, which leaves both pointers null.
        Assert.True(pUACJob.pName == null && pUACJob.pLinkFile == null);
        Assert.DoesNotContain("Job C", ((ToolStripMenuItem)pOwnItem).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
        Assert.DoesNotContain("Job C", File.ReadAllText(TestManager.JobsFile));
        pManager.Select("Tools");
        // Removing the Tools folder takes its two jobs with it; with Job C already gone, the own
        // root ends up empty.
        pManager.Click("toolStripButtonRmvLink");
        Assert.Empty(pManager.Form.m_pOwnNode.Nodes);
        pManager.Select("Start menu");
        // The handler is called with a null sender and null args; the Start menu root is read-only
        // and must remain.
        pManager.Call("toolStripButtonRmvJob_Click", null, null);
        Assert.NotNull(pManager.Node("Start menu"));
      }
    }

    [Fact]
    public void RenamedJobChangesInTreeMenuAndJobsFile()
    {
      TestManager.WriteJobsFile();
      using (TestManager pManager = new TestManager())
      {
        TreeNode pNode = pManager.Select("Job B");
        // The new label is "Backup"; the native name, the tray text and the quoted attribute in
        // the jobs file must all follow it.
        pManager.Call("tvJobs_AfterLabelEdit", pManager.Get<TreeView>("tvJobs"), new NodeLabelEditEventArgs(pNode, "Backup"));
        TUACJob pUACJob = (TUACJob)pNode.Tag;
        Assert.Equal("Backup", NativeLayer.LSString(pUACJob.pName));
        Assert.Equal("Backup", pUACJob.pMainItem.Text);
        Assert.Contains("\"Backup\"", File.ReadAllText(TestManager.JobsFile));
      }
    }

    [Fact]
    public void DraggingAJobOutDropsItsFile()
    {
      TestManager.WriteJobsFile();
      using (TestManager pManager = new TestManager())
      {
        TreeView tvJobs = pManager.Get<TreeView>("tvJobs");
        // Bounds are in tree client coordinates; they are turned into screen coordinates because
        // xdotool moves the real pointer.
        Rectangle pFrom = tvJobs.RectangleToScreen(pManager.Node("Job C").Bounds), pTo = tvJobs.RectangleToScreen(pManager.Node("Tools").Bounds);
        // The pointer stays 5 px into the Job C row. It clicks Job C's middle, presses the button,
        // and moves to Job C's top, then Tools' bottom edge, then Tools' middle, before releasing.
        // The pauses give the tree time to begin a drag.
        Process.Start("xdotool", string.Format("mousemove {0} {1} click 1 sleep 0.8 mousedown 1 sleep 0.2 mousemove {0} {2} sleep 0.2 mousemove {0} {3} sleep 0.2 mousemove {0} {4} sleep 0.3 mouseup 1",
          pFrom.X + 5, pFrom.Y + pFrom.Height / 2, pFrom.Y, pTo.Y + pTo.Height, pTo.Y + pTo.Height / 2));
        // Process.Start does not wait, so the loop is pumped until Tools holds its two jobs plus
        // the dragged one.
        Assert.True(TestManager.Pump(() => pManager.Node("Tools").Nodes.Count == 3));
        // The moved job becomes Tools' last child and keeps c.sh as its link.
        Assert.Equal(Path.Combine(TestManager.Home, "c.sh"), NativeLayer.LSString(((TUACJob)pManager.Node("Tools").LastNode.Tag).pLinkFile));
      }
    }

    [Fact]
    public void SelectionEnablesOnlyTheButtonsThatApply()
    {
      TestManager.WriteJobsFile();
      using (TestManager pManager = new TestManager())
      {
        string[] pButtons = { "toolStripStart", "toolStripButtonDesktopLink", "toolStripButtonRmvLink" };
        // A plain job enables all three buttons, a folder in the own jobs enables only remove, and
        // both roots enable none.
        foreach (var pCase in new[] { new { strNode = "Job A", pEnabled = new[] { true, true, true } }, new { strNode = "Tools", pEnabled = new[] { false, false, true } },
          new { strNode = "Own jobs", pEnabled = new[] { false, false, false } }, new { strNode = "Start menu", pEnabled = new[] { false, false, false } } })
        {
          pManager.Select(pCase.strNode);
          Assert.Equal(pCase.pEnabled, pButtons.Select(b => pManager.Get<ToolStripItem>(b).Enabled));
          // Label editing is expected to follow the remove button's state.
          Assert.Equal(pCase.pEnabled[2], pManager.Get<TreeView>("tvJobs").LabelEdit);
        }
      }
    }
  }
}
