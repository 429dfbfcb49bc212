/*
 * Holds a validity flag and a native pointer that TShellItem.Dispose leaves untouched.
 */
namespace APMRMgrx64
{
  public class tag_TShellItem
  {
    public bool bValid;
    public unsafe PShellItem* pShellItem;

    public tag_TShellItem()
    {
    }
  }
}
