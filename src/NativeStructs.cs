namespace APMRMgrx64
{
  // The native structs of the program. Those that this half only names through pointers stay empty.
  public struct TAPMTVProp { }
  public struct TAPMOleSettingsTV { }
  public struct TAPMInternetSettings { }
  public struct TAPMLogonAccounts { }
  public struct TAPMLogonSSO { }
  public struct TAPMCardSSO { }
  public struct TAPMLogonSAFE { }
  public struct TLSSingleSignOnINI { }
  public struct TDeletedFileInfo { }
  public struct PShellItem { }
  public struct PAPMWipeItem { }
  public struct TLSUserConfig { }
  public struct TLSSkin { }
  public struct TLSFile { }
  public struct tag_TLSLngFil { }
  public struct TLSDragFiles { }
  public struct HWND__ { }
  public struct _EXCEPTION_POINTERS { }

  // Shows the errors of the program to the user and counts them.
  public struct TLSErrHandler
  {
    /// <summary>
    /// This is the number of errors shown through LSShowError.
    /// </summary>
    public uint dwErrors;
  }

  // The owner of the program: shared by the manager and each TUACXML, freed by the last LSReleaseOwner.
  public unsafe struct TLSOwner
  {
    /// <summary>
    /// The count starts at 1, and the owner is freed when LSReleaseOwner brings it to zero.
    /// </summary>
    public int iRefCount;
    public TLSErrHandler* pLSErrHandler;
  }

  // The job manager's native data: its owner and the path of the jobs file.
  public unsafe struct TAPMManager
  {
    public TLSOwner* pLSOwner;
    /// <summary>
    /// The buffer is 260 bytes, including the terminator.
    /// </summary>
    public fixed sbyte szJobsFile[NativeLayer.MAX_PATH];
  }

  // A native list of ANSI strings.
  public unsafe struct TLSStringList
  {
    public int iCount;
    /// <summary>
    /// This holds iCount strings, with at least one slot even when iCount is 0.
    /// </summary>
    public sbyte** ppStrings;
  }
}
