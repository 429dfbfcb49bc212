/*
 * Holds the INI pointer; bAlloced decides whether TSSOItem.Dispose deletes it.
 */
namespace APMRMgrx64
{
  public class tag_TSSOItem
  {
    public bool bValid;
    public bool bAlloced;
    public unsafe TLSSingleSignOnINI* pLSSingleSignOnINI;

    public tag_TSSOItem()
    {
    }
  }
}
