/*
 * Holds a validity flag and a native TAPMLogonSAFE pointer freed by TSSOSafeItem.Dispose.
 */
namespace APMRMgrx64
{
  public class tag_TSSOSafeItem
  {
    public bool bValid;
    public unsafe TAPMLogonSAFE* pAPMLogonSAFE;

    public tag_TSSOSafeItem()
    {
    }
  }
}
