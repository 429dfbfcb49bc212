/*
 * Pairs a native extension string, freed by TAPMExtensionImage.Dispose, with an image index.
 */
namespace APMRMgrx64
{
  public class tag_TAPMExtensionImage
  {
    public bool bValid;
    public unsafe sbyte* pExtension;
    public int iImageIndex;

    public tag_TAPMExtensionImage()
    {
    }
  }
}
