/*
 * Holds a validity flag and a native TAPMTVProp pointer freed by TABYSymmSettingItem.Dispose.
 */
namespace APMRMgrx64
{
  public class tag_TABYSymmSettingItem
  {
    public bool bValid;
    public unsafe TAPMTVProp* pAPMTVProp;

    public tag_TABYSymmSettingItem()
    {
    }
  }
}
