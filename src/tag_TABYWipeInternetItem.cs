/*
 * Holds a validity flag and a native internet settings pointer freed by
 * TABYWipeInternetItem.Dispose.
 */
namespace APMRMgrx64
{
  public class tag_TABYWipeInternetItem
  {
    public bool bValid;
    public unsafe TAPMInternetSettings* pAPMWipeInternetSettings;

    public tag_TABYWipeInternetItem()
    {
    }
  }
}
