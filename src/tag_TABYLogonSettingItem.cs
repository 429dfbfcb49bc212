/*
 * Holds a validity flag and a native TAPMTVProp pointer freed by TABYLogonSettingItem.Dispose.
 */
namespace APMRMgrx64
{
  public class tag_TABYLogonSettingItem
  {
    public bool bValid;
    public unsafe TAPMTVProp* pAPMTVProp;

    public tag_TABYLogonSettingItem()
    {
    }
  }
}
