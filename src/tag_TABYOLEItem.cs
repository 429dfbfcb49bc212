/*
 * Holds a validity flag and a native TAPMOleSettingsTV pointer freed by TABYOLEItem.Dispose.
 */
namespace APMRMgrx64
{
  public class tag_TABYOLEItem
  {
    public bool bValid;
    public unsafe TAPMOleSettingsTV* pAPMOleSettingsTV;

    public tag_TABYOLEItem()
    {
    }
  }
}
