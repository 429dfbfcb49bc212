/*
 * Provides the program's native side in managed code. Owners, managers, ANSI strings and string
 * lists live in HGlobal blocks and are freed by the matching functions. Texts come from a lazily
 * filled table of ANSI copies, and jobs are started through the shell with elevation. LSLoadJobs
 * builds four root jobs: the first is filled from the jobs file, and the others from system
 * folders that are scanned and watched. LSAddJob ties each job to a tree node and a menu item,
 * LSFreeJob disposes them, and LSSaveJobs writes the editable root's children back. The static
 * watcher list, the text cache and the two flags are shared across calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace APMRMgrx64
{
  // The native layer of the program: memory, texts, links, starting jobs, loading and saving them.
  public static class NativeLayer
  {
    /// <summary>
    /// This is the smallest buffer for job names and link paths, and also the capacity of the
    /// manager's jobs-file field.
    /// </summary>
    public const int MAX_PATH = 260;
    public const uint JOBTYPE_OWN = 0;
    /// <summary>
    /// Read-only jobs come from the system folders; the form never edits, removes or saves them.
    /// </summary>
    public const uint JOBTYPE_READONLY = 3;

    /// <summary>
    /// Set by a left click on the tray icon.
    /// </summary>
    public static bool g_bDoShowNormal;
    /// <summary>
    /// Set from watcher events, which run on thread-pool threads, so only this flag is touched
    /// there.
    /// </summary>
    public static bool g_bUpdateStartMenu;

    /// <summary>
    /// Holds every live folder watcher, so that a reload can dispose all of them before new ones
    /// are made.
    /// </summary>
    private static List<FileSystemWatcher> g_pWatchers = new List<FileSystemWatcher>();

    // The owner's texts; the links are placeholders of the project's pages.
    private static string[] g_pTexts = new string[]
    {
      "APMRMgrx64 - UAC Manager",
      "https://www.facebook.com/sharer/sharer.php?u=https://apmrmgrx64.example/",
      "https://twitter.com/intent/tweet?url=https://apmrmgrx64.example/",
      "https://apmrmgrx64.example/newsletter",
      "https://apmrmgrx64.example/help",
      "mailto:support@apmrmgrx64.example",
      "https://apmrmgrx64.example/privacy",
      "https://apmrmgrx64.example/update",
      "https://apmrmgrx64.example/"
    };
    /// <summary>
    /// Index i caches the ANSI copy of text i; the XLS_ functions below map to indexes 0 to 8.
    /// </summary>
    private static IntPtr[] g_pAnsiTexts = new IntPtr[g_pTexts.Length];

    #region Memory

    /// <summary>
    /// p must come from AllocHGlobal or StringToHGlobalAnsi; only the pointer is used to free it.
    /// </summary>
    public static unsafe void delete(void* p, ulong size)
    {
      Marshal.FreeHGlobal((IntPtr)p);
    }

    public static unsafe void LSFreeString(sbyte* pStr)
    {
      Marshal.FreeHGlobal((IntPtr)pStr);
    }

    /// <summary>
    /// Decrements the count and frees the error handler and the owner when it reaches zero or less;
    /// a null owner is ignored.
    /// </summary>
    public static unsafe void LSReleaseOwner(TLSOwner* pLSOwner)
    {
      if (pLSOwner != null && --pLSOwner->iRefCount <= 0)
      {
        delete(pLSOwner->pLSErrHandler, (ulong)sizeof(TLSErrHandler));
        delete(pLSOwner, (ulong)sizeof(TLSOwner));
      }
    }

    /// <summary>
    /// Copies up to and including the terminating zero, so pDest must hold the source length plus
    /// one byte.
    /// </summary>
    public static unsafe sbyte* strcpy(sbyte* pDest, sbyte* pSource)
    {
      sbyte* p = pDest;
      while ((*p++ = *pSource++) != 0)
      {
      }
      return pDest;
    }

    /// <summary>
    /// The buffer has the larger of the text length plus one and iMinSize bytes, so a job field can
    /// later hold up to MAX_PATH bytes in place: "abc" with 260 gets 260 bytes, and with 0 it gets
    /// 4. Null is treated as empty text.
    /// </summary>
    public static unsafe sbyte* LSNewString(string strText, int iMinSize)
    {
      sbyte* pAnsi = (sbyte*)Marshal.StringToHGlobalAnsi(strText ?? "");
      int iLength = 0;
      while (pAnsi[iLength] != 0)
        iLength++;
      sbyte* pStr = (sbyte*)Marshal.AllocHGlobal(Math.Max(iLength + 1, iMinSize));
      strcpy(pStr, pAnsi);
      LSFreeString(pAnsi);
      return pStr;
    }

    public static unsafe string LSString(sbyte* pStr)
    {
      // A null pointer gives an empty string instead of an exception.
      return pStr == null ? "" : Marshal.PtrToStringAnsi((IntPtr)pStr);
    }

    public static unsafe TLSOwner* LSCreateOwner()
    {
      TLSOwner* pLSOwner = (TLSOwner*)Marshal.AllocHGlobal(sizeof(TLSOwner));
      // AllocHGlobal does not zero memory, so the count and the error counter are set explicitly.
      pLSOwner->iRefCount = 1;
      pLSOwner->pLSErrHandler = (TLSErrHandler*)Marshal.AllocHGlobal(sizeof(TLSErrHandler));
      pLSOwner->pLSErrHandler->dwErrors = 0;
      return pLSOwner;
    }

    public static unsafe TLSOwner* LSAddRefOwner(TLSOwner* pLSOwner)
    {
      pLSOwner->iRefCount++;
      return pLSOwner;
    }

    public static unsafe TAPMManager* LSCreateManager(TLSOwner* pLSOwner)
    {
      TAPMManager* pAPMManager = (TAPMManager*)Marshal.AllocHGlobal(sizeof(TAPMManager));
      pAPMManager->pLSOwner = pLSOwner;
      // The jobs file lies under the user's application data folder, in an APMRMgrx64 folder.
      string strFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "APMRMgrx64", "UACJobs.xml");
      sbyte* pFile = LSNewString(strFile, 0);
      strcpy(pAPMManager->szJobsFile, pFile);
      LSFreeString(pFile);
      return pAPMManager;
    }

    public static unsafe TLSStringList* LSCreateStringList(string[] pStrings)
    {
      TLSStringList* pList = (TLSStringList*)Marshal.AllocHGlobal(sizeof(TLSStringList));
      pList->iCount = pStrings.Length;
      // At least one pointer slot is allocated, so an empty array still gets a valid block to
      // free.
      pList->ppStrings = (sbyte**)Marshal.AllocHGlobal(IntPtr.Size * Math.Max(1, pStrings.Length));
      for (int i = 0; i < pStrings.Length; i++)
        pList->ppStrings[i] = LSNewString(pStrings[i], 0);
      return pList;
    }

    public static unsafe void LSFreeStringList(TLSStringList* pList)
    {
      // The strings and the pointer array are freed before the list, whose count is read in the
      // loop.
      for (int i = 0; i < pList->iCount; i++)
        LSFreeString(pList->ppStrings[i]);
      delete(pList->ppStrings, 0);
      delete(pList, (ulong)sizeof(TLSStringList));
    }

    #endregion Memory

    #region Messages and texts

    public static void LSProcessMessages(int hWnd, int wMsgFilterMin, int wMsgFilterMax)
    {
      // Pumps the pending messages of the calling thread through Application.DoEvents.
      Application.DoEvents();
    }

    private static unsafe sbyte* XLS_Text(int iIndex)
    {
      // Each text is converted once and then shared, so callers must not free the pointer they
      // get.
      if (g_pAnsiTexts[iIndex] == IntPtr.Zero)
        g_pAnsiTexts[iIndex] = (IntPtr)LSNewString(g_pTexts[iIndex], 0);
      return (sbyte*)g_pAnsiTexts[iIndex];
    }

    public static unsafe sbyte* XLS_GLOBAL_MANAGER(TLSOwner* pLSOwner, bool bLong) { return XLS_Text(0); }
    public static unsafe sbyte* XLS_TXT_FACEBOOKLINK(TLSOwner* pLSOwner) { return XLS_Text(1); }
    public static unsafe sbyte* XLS_TXT_TWITTERLINK(TLSOwner* pLSOwner) { return XLS_Text(2); }
    public static unsafe sbyte* XLS_TXT_NEWSLETTERLINK(TLSOwner* pLSOwner) { return XLS_Text(3); }
    public static unsafe sbyte* XLS_PROGRAM_INFO_URL(TLSOwner* pLSOwner, int iPage) { return XLS_Text(4); }
    public static unsafe sbyte* XLS_MAIL_Support(TLSOwner* pLSOwner, int iPage) { return XLS_Text(5); }
    public static unsafe sbyte* XLS_TXT_DSGVOLINK(TLSOwner* pLSOwner) { return XLS_Text(6); }
    public static unsafe sbyte* XLS_TXT_UPDATELINK(TLSOwner* pLSOwner) { return XLS_Text(7); }
    public static unsafe sbyte* XLS_TXT_HOMEPAGELINK(TLSOwner* pLSOwner) { return XLS_Text(8); }

    public static unsafe void LSShowError(TLSErrHandler* pLSErrHandler, string strText)
    {
      // Errors are counted before the message box, whose title is the program's name text.
      pLSErrHandler->dwErrors++;
      MessageBox.Show(strText, LSString(XLS_GLOBAL_MANAGER(null, true)), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static unsafe bool LSOpenLink(TLSOwner* pLSOwner, sbyte* pLink, bool bHelp)
    {
      string strLink = LSString(pLink);
      try
      {
        // The shell opens the link with its default handler. On failure the owner's error handler
        // is used, so pLSOwner must not be null.
        Process.Start(new ProcessStartInfo(strLink) { UseShellExecute = true });
        return true;
      }
      catch (Exception ex)
      {
        LSShowError(pLSOwner->pLSErrHandler, strLink + ": " + ex.Message);
        return false;
      }
    }

    public static unsafe bool LSShowAbout(TLSOwner* pLSOwner, int iFlags, sbyte* pTitle, bool bExtended)
    {
      Assembly pAssembly = Assembly.GetExecutingAssembly();
      string strCopyright = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(pAssembly, typeof(AssemblyCopyrightAttribute))).Copyright;
      MessageBox.Show(LSString(pTitle) + "\nVersion " + pAssembly.GetName().Version + "\n" + strCopyright, LSString(pTitle), MessageBoxButtons.OK, MessageBoxIcon.Information);
      return true;
    }

    #endregion Messages and texts

    #region Jobs

    private static unsafe bool LSStart(TAPMManager* pAPMManager, string strFile, string strArguments)
    {
      try
      {
        // The runas verb asks for elevation; a declined prompt or a missing file throws, and the
        // exception is turned into a shown error and false.
        Process.Start(new ProcessStartInfo(strFile, strArguments) { UseShellExecute = true, Verb = "runas" });
        return true;
      }
      catch (Exception ex)
      {
        LSShowError(pAPMManager->pLSOwner->pLSErrHandler, strFile + ": " + ex.Message);
        return false;
      }
    }

    public static unsafe bool LSStartJob(TAPMManager* pAPMManager, TUACJob pUACJob)
    {
      // Folders and jobs without a target cannot be started and return false.
      if (pUACJob == null || pUACJob.bDir || pUACJob.pLinkFile == null)
        return false;
      return LSStart(pAPMManager, LSString(pUACJob.pLinkFile), LSString(pUACJob.pszPara1));
    }

    public static unsafe bool LSStartJob(TAPMManager* pAPMManager, sbyte* pCommandLine)
    {
      string strCommandLine = LSString(pCommandLine).Trim();
      // A leading quote ends the program at the closing quote, and otherwise the first space ends
      // it. For "C:\a b\x.exe" -v the end is 14, giving C:\a b\x.exe and -v; for notepad a.txt it
      // gives notepad and a.txt. With no space, or no closing quote, the whole line is the
      // program.
      int iEnd = strCommandLine.StartsWith("\"") ? strCommandLine.IndexOf('"', 1) + 1 : strCommandLine.IndexOf(' ');
      if (iEnd <= 0)
        iEnd = strCommandLine.Length;
      if (iEnd == 0)
        return false;
      return LSStart(pAPMManager, strCommandLine.Substring(0, iEnd).Trim('"'), strCommandLine.Substring(iEnd).Trim());
    }

    public static unsafe bool LSSaveJobs(TAPMManager* pAPMManager, TreeView pTreeView)
    {
      // Only the children of the first top-level job that is not read-only are saved, which after
      // LSLoadJobs is the own-jobs root. Returns false when no such root exists.
      foreach (TreeNode pNode in pTreeView.Nodes)
      {
        TUACJob pUACJob = (TUACJob)pNode.Tag;
        if (pUACJob != null && pUACJob.dwJobType != JOBTYPE_READONLY)
        {
          using (TUACXML pUACXML = new TUACXML(pAPMManager->pLSOwner))
            return pUACXML.DoSaveJobs(LSString(pAPMManager->szJobsFile), pNode.Nodes);
        }
      }
      return false;
    }

    public static unsafe TUACJob LSNewJob(string strName, string strLinkFile, bool bDir, uint dwJobType)
    {
      TUACJob pUACJob = new TUACJob();
      pUACJob.bValid = true;
      pUACJob.bDir = bDir;
      pUACJob.dwJobType = dwJobType;
      pUACJob.pName = LSNewString(strName, MAX_PATH);
      pUACJob.pLinkFile = LSNewString(strLinkFile, MAX_PATH);
      return pUACJob;
    }

    // Adds the job to the tree and the tray menu under its parent job.
    public static unsafe TreeNode LSAddJob(TAPMManager* pAPMManager, TUACJob pUACJob, TUACJob pParentJob)
    {
      string strName = LSString(pUACJob.pName);
      // The node's key is the job's name, which is what DoStartJob's Find matches.
      pUACJob.pNode = new TreeNode(strName);
      pUACJob.pNode.Name = strName;
      pUACJob.pNode.Tag = pUACJob;
      pUACJob.pNode.ToolTipText = LSString(pUACJob.pLinkFile);
      pUACJob.pMainItem = new ToolStripMenuItem(strName);
      pUACJob.pMainItem.Tag = pUACJob;
      // Only non-folders get an icon and a click handler; folders just group their children.
      if (!pUACJob.bDir)
      {
        pUACJob.pMainItem.Image = LSGetImage(LSString(pUACJob.pLinkFile));
        pUACJob.pMainItem.Click += new EventHandler(new EventReceiver(pAPMManager->pLSOwner, pAPMManager, pUACJob.pMainItem).OnUACContextClick);
      }
      // With no parent, the node and the menu item stay unattached and the caller adds them.
      if (pParentJob != null)
      {
        pParentJob.pNode.Nodes.Add(pUACJob.pNode);
        pParentJob.pMainItem.DropDownItems.Add(pUACJob.pMainItem);
      }
      return pUACJob.pNode;
    }

    private static Image LSGetImage(string strFile)
    {
      try
      {
        return Icon.ExtractAssociatedIcon(strFile).ToBitmap();
      }
      catch (Exception)
      {
        // When no icon can be read, for instance for a missing file, a blank 32×32 bitmap is used.
        return new Bitmap(32, 32);
      }
    }

    public static void LSFreeJob(TreeNode pNode)
    {
      // Children are freed before their parent. The tag is cleared afterwards, so a repeated call
      // finds no job to dispose.
      foreach (TreeNode pChildNode in pNode.Nodes)
        LSFreeJob(pChildNode);
      if (pNode.Tag is TUACJob)
        ((TUACJob)pNode.Tag).Dispose();
      pNode.Tag = null;
    }

    // Fills the tree and the tray menu; returns the root nodes: own jobs, start menu, administrative tools, favourites.
    public static unsafe TreeNode[] LSLoadJobs(TAPMManager* pAPMManager, TreeView pTreeView, ContextMenuStrip pMenu)
    {
      // Watchers from an earlier load are disposed, so a reload does not pile up watchers.
      foreach (FileSystemWatcher pWatcher in g_pWatchers)
        pWatcher.Dispose();
      g_pWatchers.Clear();
      string[] pRootNames = new string[] { "Own jobs", "Start menu", "Administrative tools", "Favorites" };
      string[] pFolders = new string[] { null, Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), Environment.GetFolderPath(Environment.SpecialFolder.CommonAdminTools), Environment.GetFolderPath(Environment.SpecialFolder.Favorites) };
      TreeNode[] pRootNodes = new TreeNode[pRootNames.Length];
      for (int i = 0; i < pRootNames.Length; i++)
      {
        // Root 0 is the editable own-jobs root, with no folder; roots 1 to 3 are read-only and
        // take their folders in order.
        TUACJob pRootJob = LSNewJob(pRootNames[i], pFolders[i], true, i == 0 ? JOBTYPE_OWN : JOBTYPE_READONLY);
        pRootNodes[i] = LSAddJob(pAPMManager, pRootJob, null);
        pTreeView.Nodes.Add(pRootNodes[i]);
        pMenu.Items.Add(pRootJob.pMainItem);
        if (i == 0)
        {
          using (TUACXML pUACXML = new TUACXML(pAPMManager->pLSOwner))
            pUACXML.DoLoadJobs(LSString(pAPMManager->szJobsFile), pAPMManager, pRootJob);
        }
        else
          LSLoadFolderJobs(pAPMManager, pFolders[i], pRootJob);
      }
      return pRootNodes;
    }

    // Adds the links and sub-folders of a folder as read-only jobs and watches the folder for changes.
    public static unsafe void LSLoadFolderJobs(TAPMManager* pAPMManager, string strFolder, TUACJob pParentJob)
    {
      // A missing or empty folder leaves the root without children and without a watcher.
      if (string.IsNullOrEmpty(strFolder) || !Directory.Exists(strFolder))
        return;
      FileSystemWatcher pWatcher = new FileSystemWatcher(strFolder);
      pWatcher.IncludeSubdirectories = true;
      pWatcher.Created += new FileSystemEventHandler(OnFolderChanged);
      pWatcher.Deleted += new FileSystemEventHandler(OnFolderChanged);
      pWatcher.Renamed += new RenamedEventHandler(OnFolderChanged);
      pWatcher.EnableRaisingEvents = true;
      g_pWatchers.Add(pWatcher);
      LSScanFolder(pAPMManager, strFolder, pParentJob);
    }

    private static void OnFolderChanged(object sender, FileSystemEventArgs e)
    {
      g_bUpdateStartMenu = true;
    }

    private static unsafe void LSScanFolder(TAPMManager* pAPMManager, string strFolder, TUACJob pParentJob)
    {
      // Sub-folders are added before files, so folders come first under each parent. Each folder
      // is scanned recursively.
      foreach (string strDir in Directory.GetDirectories(strFolder))
      {
        TUACJob pUACJob = LSNewJob(Path.GetFileName(strDir), strDir, true, JOBTYPE_READONLY);
        LSAddJob(pAPMManager, pUACJob, pParentJob);
        LSScanFolder(pAPMManager, strDir, pUACJob);
      }
      foreach (string strFile in Directory.GetFiles(strFolder))
      {
        // The desktop.ini file of each folder is skipped.
        if (!Path.GetFileName(strFile).Equals("desktop.ini", StringComparison.OrdinalIgnoreCase))
          LSAddJob(pAPMManager, LSNewJob(Path.GetFileNameWithoutExtension(strFile), strFile, false, JOBTYPE_READONLY), pParentJob);
      }
    }

    #endregion Jobs
  }
}
