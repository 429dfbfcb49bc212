/*
 * Holds a validity flag and two native SSO pointers, each deleted by TSSOAccountItem.Dispose.
 */
namespace APMRMgrx64
{
  public class tag_TSSOAccountItem
  {
    public bool bValid;
    public unsafe TAPMLogonSSO* pAPMLogonSSO;
    public unsafe TAPMCardSSO* pAPMCardSSO;

    public tag_TSSOAccountItem()
    {
    }
  }
}
