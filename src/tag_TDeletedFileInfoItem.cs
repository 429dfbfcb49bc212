/*
 * Holds a validity flag and a native pointer that TDeletedFileInfoItem.Dispose leaves untouched.
 */
namespace APMRMgrx64
{
  public class tag_TDeletedFileInfoItem
  {
    public bool bValid;
    public unsafe TDeletedFileInfo* pDeletedFileInfo;

    public tag_TDeletedFileInfoItem()
    {
    }
  }
}
