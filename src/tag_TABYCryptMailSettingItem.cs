/*
 * Holds a validity flag and a native TAPMTVProp pointer freed by TABYCryptMailSettingItem.Dispose.
 */
namespace APMRMgrx64
{
  public class tag_TABYCryptMailSettingItem
  {
    public bool bValid;
    public unsafe TAPMTVProp* pAPMTVProp;

    public tag_TABYCryptMailSettingItem()
    {
    }
  }
}
