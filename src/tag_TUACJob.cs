/*
 * Holds a UAC job's flags, numeric parameters, native strings, menu item and tree node; TUACXML
 * saves and loads each bool and uint field here by reflection, so adding one changes the file
 * format.
 */
using System.Windows.Forms;

namespace APMRMgrx64
{
  public class tag_TUACJob
  {
    public bool bValid;
    public bool bDir;
    public bool bPara1;
    public bool bPara2;
    public bool bPara3;
    public bool bPara4;
    public uint dwJobType;
    public uint dwPara1;
    public uint dwPara2;
    public uint dwPara3;
    public uint dwPara4;
    public unsafe sbyte* pName;
    public unsafe sbyte* pLinkFile;
    public unsafe sbyte* pszPara1;
    public unsafe sbyte* pszPara2;
    public ToolStripMenuItem pMainItem;
    public TreeNode pNode;

    public tag_TUACJob()
    {
    }
  }
}
