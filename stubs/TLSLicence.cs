// Stand-in for the licence check of the original program's native layer: it always refuses the key.
namespace APMRMgrx64
{
  public static class TLSLicence
  {
    public static bool DoCheckKey(string strKey)
    {
      return false;
    }
  }
}
