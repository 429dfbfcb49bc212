/*
 * Checks the window a fresh manager builds: the own, Start menu, admin Start menu and favorites
 * roots as the tree's first four nodes in that order, four entries in the type menu, the visible
 * controls and the caption.
 */
using System.Windows.Forms;
using Xunit;

namespace APMRMgrx64.Tests
{
  public class StartupTests
  {
    [Fact]
    public void MainBuildsWindowWithFourRootNodes()
    {
      using (TestManager pManager = new TestManager())
      {
        TreeView tvJobs = pManager.Get<TreeView>("tvJobs");
        Assert.Equal(new[] { pManager.Form.m_pOwnNode, pManager.Form.m_pStartNode, pManager.Form.m_pAdminStartNode, pManager.Form.m_pFavoritesNode }, new[] { tvJobs.Nodes[0], tvJobs.Nodes[1], tvJobs.Nodes[2], tvJobs.Nodes[3] });
        Assert.Equal(4, pManager.Get<ContextMenuStrip>("contextMenuStripType").Items.Count);
        Assert.True(pManager.Form.Visible && pManager.Get<TextBox>("textExecute").Visible && pManager.Get<ToolStrip>("toolStrip").Visible);
        Assert.Equal("APMRMgrx64 - UAC Manager", pManager.Form.Text);
      }
    }
  }
}
