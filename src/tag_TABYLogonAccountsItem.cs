/*
 * Holds a validity flag and a native TAPMLogonAccounts pointer freed by
 * TABYLogonAccountsItem.Dispose.
 */
namespace APMRMgrx64
{
  public class tag_TABYLogonAccountsItem
  {
    public bool bValid;
    public unsafe TAPMLogonAccounts* pAPMLogonAccounts;

    public tag_TABYLogonAccountsItem()
    {
    }
  }
}
