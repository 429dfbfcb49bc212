/*
 * Holds a validity flag and a native TAPMTVProp pointer freed by TABYSSOSettingItem.Dispose.
 */
namespace APMRMgrx64
{
  public class tag_TABYSSOSettingItem
  {
    public bool bValid;
    public unsafe TAPMTVProp* pAPMTVProp;

    public tag_TABYSSOSettingItem()
    {
    }
  }
}
