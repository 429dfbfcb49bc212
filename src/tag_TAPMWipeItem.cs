/*
 * Holds a validity flag beside an unmanaged pointer to one item.
 */
namespace APMRMgrx64
{
  public class tag_TAPMWipeItem
  {
    public bool bValid;
    public unsafe PAPMWipeItem* pAPMWipeItem;

    public tag_TAPMWipeItem()
    {
    }
  }
}
