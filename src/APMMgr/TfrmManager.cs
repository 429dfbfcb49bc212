/*
 * Runs the job manager window: a tree of jobs under four roots (own jobs, start menu,
 * administrative tools, favourites), mirrored in a tray context menu, over native owner and
 * manager blocks that the form owns until DoFreeNativeData. OnShowApp starts a timer whose tick
 * loads the jobs and then starts the background worker and the other timers. Files picked in a
 * dialog or dropped on the tree become a native string list for OnDropFiles, and OnAddLinkTo adds
 * them as own jobs and saves. Every change of selection or activation recomputes which buttons are
 * enabled. Elevation is handled by restarting the program or by desktop links that call it back
 * with a job's name.
 */
namespace APMMgr
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.ServiceProcess;
    using System.Windows.Forms;

    using APMRMgrx64;
    using IWshRuntimeLibrary;

    public partial class TfrmManager : Form
    {
        /// <summary>
        /// The same name feeds both the status check in OnTVJobsSelect and the start or stop in
        /// OnServiceStartStop, so both see one service.
        /// </summary>
        public const string UACServiceName = "APMRMgrx64UACService";

        /// <summary>
        /// Both pointers must stay valid until DoFreeNativeData, which frees the manager and
        /// releases the owner; the error handler is read from the owner once and cached.
        /// </summary>
        unsafe public TfrmManager(TLSOwner* pLSOwner, TAPMManager* pAPMManager)
        {
            m_pLSOwner = pLSOwner;
            m_pLSErrHandler = pLSOwner->pLSErrHandler;
            m_pAPMManager = pAPMManager;
            LSInitializeComponent();
            notifyIcon.Icon = SystemIcons.Application;
        }

        public void OnShowApp()
        {
            // Only the timer is started here; the loading itself runs on its tick in
            // OnStartUpTimer.
            tmrStartUp.Start();
        }

        public void OnStartUpTimer()
        {
            // Stopping first makes the startup work run once per OnShowApp instead of on every
            // tick.
            tmrStartUp.Stop();
            // Jobs load first, so the worker and the timers started after this find the tree
            // already filled.
            DoLoadJobs();
            backgroundWorker.RunWorkerAsync();
            tmrOnNotify.Start();
            tmrCheckModify.Start();
        }

        unsafe public void DoLoadJobs()
        {
            // The native data behind the old job tags is freed before the nodes are dropped;
            // clearing alone would leave it allocated.
            foreach (TreeNode pNode in tvJobs.Nodes)
            {
                NativeLayer.LSFreeJob(pNode);
            }
            tvJobs.Nodes.Clear();
            // LSLoadJobs adds the root menu items again, so the menu is emptied first to avoid a
            // second copy of each root.
            contextMenuStripType.Items.Clear();
            TreeNode[] pRootNodes = NativeLayer.LSLoadJobs(m_pAPMManager, tvJobs, contextMenuStripType);
            // The indexes follow LSLoadJobs' root order: 0 own jobs, 1 start menu, 2
            // administrative tools, 3 favourites.
            m_pOwnNode = pRootNodes[0];
            m_pStartNode = pRootNodes[1];
            m_pAdminStartNode = pRootNodes[2];
            m_pFavoritesNode = pRootNodes[3];
            m_pOwnNode.ExpandAll();
            // The selection is gone after the reload, so the button states are recomputed.
            OnTVJobsSelect();
        }

        public bool DoLSUpdate()
        {
            // Own jobs are rebuilt from the jobs file on reload, so pending edits are saved first
            // when the flag asks for it, or they would be lost.
            if (m_bSaveForUpdate)
            {
                OnSaveJobs();
            }
            DoLoadJobs();
            // The image list is refilled from the menu after every reload, because the reload
            // creates new menu items.
            DoCopyImage2ImageList(contextMenuStripType);
            return true;
        }

        public void DoCopyImage2ImageList(ContextMenuStrip MenuStrip)
        {
            imageListJobs.Images.Clear();
            CallRecursive(MenuStrip);
        }

        /// <summary>
        /// Reached from Main when the program gets a job name, for instance from a UAC desktop
        /// link. The tree is loaded first because the lookup needs it; Find matches node keys,
        /// which LSAddJob sets to the job's name. With duplicate names the first match in search
        /// order starts, and an unknown name does nothing.
        /// </summary>
        unsafe public void DoStartJob(string strName)
        {
            DoLoadJobs();
            TreeNode[] pNodes = tvJobs.Nodes.Find(strName, true);
            if (pNodes.Length > 0)
            {
                NativeLayer.LSStartJob(m_pAPMManager, (TUACJob)pNodes[0].Tag);
            }
        }

        public void OnTVJobsSelect()
        {
            // A job may be run and linked only if it is not a folder. It may be edited or removed
            // only if it is not read-only and is not the own-jobs root itself. A start menu link
            // gives run true and edit false; the own-jobs root gives false for both.
            TUACJob pUACJob = tvJobs.SelectedNode != null ? (TUACJob)tvJobs.SelectedNode.Tag : null;
            bool bRun = pUACJob != null && !pUACJob.bDir;
            bool bOwn = pUACJob != null && pUACJob.dwJobType != NativeLayer.JOBTYPE_READONLY && tvJobs.SelectedNode != m_pOwnNode;
            toolStripStart.Enabled = bRun;
            toolStripButtonDesktopLink.Enabled = bRun;
            toolStripButtonDesktopLinkUAC.Enabled = bRun;
            toolStripButtonRmvLink.Enabled = bOwn;
            tvJobs.LabelEdit = bOwn;
            // Adding needs only the own-jobs root, because OnAddLinkTo falls back on it whatever
            // is selected.
            toolStripButtonAddLink.Enabled = m_pOwnNode != null;
            using (ServiceController pService = new ServiceController(UACServiceName))
            {
                // Start is enabled only while the service is stopped, and Stop is enabled in every
                // other state.
                toolStripButtonServiceStart.Enabled = pService.Status == ServiceControllerStatus.Stopped;
                toolStripButtonServiceStop.Enabled = !toolStripButtonServiceStart.Enabled;
            }
        }

        /// <summary>
        /// Searches depth-first in pre-order for the first node whose text contains the text,
        /// ignoring case; "note" matches "Notepad". The flag is only ever set to true, so the
        /// caller must clear it first.
        /// </summary>
        unsafe public TreeNode SetFindRecursive(TreeNode treeNode, sbyte* pText, bool* pbExist)
        {
            if (treeNode.Text.IndexOf(NativeLayer.LSString(pText), StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                *pbExist = true;
                return treeNode;
            }
            foreach (TreeNode pChildNode in treeNode.Nodes)
            {
                TreeNode pFoundNode = SetFindRecursive(pChildNode, pText, pbExist);
                if (pFoundNode != null)
                {
                    return pFoundNode;
                }
            }
            return null;
        }

        /// <summary>
        /// The text is copied to an ANSI block for the search and freed right after it. The
        /// selection is changed only on a hit, and m_bOnFindNode is raised around it so that the
        /// selection can be told apart from a user's click. Empty text leaves the selection alone.
        /// </summary>
        unsafe private void textExecute_TextChanged(object sender, EventArgs e)
        {
            bool bExist = false;
            if (textExecute.Text.Length > 0)
            {
                IntPtr pText = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(textExecute.Text);
                TreeNode pNode = CallFindRecursive(tvJobs, (sbyte*)pText, &bExist);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pText);
                if (bExist)
                {
                    m_bOnFindNode = true;
                    tvJobs.SelectedNode = pNode;
                    m_bOnFindNode = false;
                }
            }
        }

        /// <summary>
        /// The native list lives only for the OnDropFiles call, so nothing reached from there may
        /// keep its pointers.
        /// </summary>
        unsafe private void DoAddFiles(string[] pFiles)
        {
            TLSStringList* pLSFiles = NativeLayer.LSCreateStringList(pFiles);
            OnDropFiles(pLSFiles);
            NativeLayer.LSFreeStringList(pLSFiles);
        }

        private void toolStripButtonAddLink_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog pDialog = new OpenFileDialog())
            {
                pDialog.Multiselect = true;
                if (pDialog.ShowDialog(this) == DialogResult.OK)
                {
                    DoAddFiles(pDialog.FileNames);
                }
            }
        }

        private void tvJobs_DragDrop(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; any other data dropped on the tree is ignored.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                DoAddFiles((string[])e.Data.GetData(DataFormats.FileDrop));
            }
        }

        /// <summary>
        /// Without an own-jobs root it returns false and adds nothing. Otherwise the target is the
        /// given node's job if that job is an editable folder, and the own-jobs root in any other
        /// case. Each file becomes an own job named after the file without its extension, so
        /// C:\Tools\app.exe becomes "app". The result is that of saving.
        /// </summary>
        unsafe public bool OnAddLinkTo(TLSStringList* pLSFiles, TreeNode pNode)
        {
            TUACJob pParentJob = pNode != null ? (TUACJob)pNode.Tag : null;
            if (m_pOwnNode == null)
            {
                return false;
            }
            if (pParentJob == null || !pParentJob.bDir || pParentJob.dwJobType == NativeLayer.JOBTYPE_READONLY)
            {
                pParentJob = (TUACJob)m_pOwnNode.Tag;
            }
            for (int i = 0; i < pLSFiles->iCount; i++)
            {
                string strFile = NativeLayer.LSString(pLSFiles->ppStrings[i]);
                NativeLayer.LSAddJob(m_pAPMManager, NativeLayer.LSNewJob(Path.GetFileNameWithoutExtension(strFile), strFile, false, NativeLayer.JOBTYPE_OWN), pParentJob);
            }
            // The parent is expanded so that the new entries are visible.
            pParentJob.pNode.Expand();
            DoCopyImage2ImageList(contextMenuStripType);
            return OnSaveJobs();
        }

        private void toolStripButtonRmvJob_Click(object sender, EventArgs e)
        {
            TreeNode pNode = tvJobs.SelectedNode;
            TUACJob pUACJob = pNode != null ? (TUACJob)pNode.Tag : null;
            // The same rule as the edit flag in OnTVJobsSelect: read-only jobs and the own-jobs
            // root are never removed. The menu item, the node and the native data are removed in
            // turn, then the jobs are saved and the buttons refreshed.
            if (pUACJob != null && pUACJob.dwJobType != NativeLayer.JOBTYPE_READONLY && pNode != m_pOwnNode)
            {
                pUACJob.pMainItem.Owner.Items.Remove(pUACJob.pMainItem);
                pNode.Remove();
                NativeLayer.LSFreeJob(pNode);
                OnSaveJobs();
                OnTVJobsSelect();
            }
        }

        unsafe private void DoDragFiles(MouseEventArgs e)
        {
            TUACJob pUACJob = tvJobs.SelectedNode != null ? (TUACJob)tvJobs.SelectedNode.Tag : null;
            // A drag starts only when the left button is still held after a press on a job that is
            // not a folder, and the pointer has moved beyond the system drag size. With a width of
            // 4, a move of 5 pixels starts it. The press flag is cleared so that one press gives
            // one drag.
            if (m_bMouseDown && e.Button == MouseButtons.Left && pUACJob != null && !pUACJob.bDir
                && (Math.Abs(e.X - m_xDown) > SystemInformation.DragSize.Width || Math.Abs(e.Y - m_yDown) > SystemInformation.DragSize.Height))
            {
                m_bMouseDown = false;
                // The job's target path is offered as a copied file drop.
                DoDragDrop(new DataObject(DataFormats.FileDrop, new string[] { NativeLayer.LSString(pUACJob.pLinkFile) }), DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Writes a .lnk on the desktop named after the job. A UAC link points at this program with
        /// the quoted job name, so Main gets the name as its first argument and starts the job
        /// through DoStartJob. A plain link points straight at the target and its parameters.
        /// Folders and an empty selection return false.
        /// </summary>
        unsafe public bool DoCreateDesktopLink(bool bUAC)
        {
            TUACJob pUACJob = tvJobs.SelectedNode != null ? (TUACJob)tvJobs.SelectedNode.Tag : null;
            if (pUACJob == null || pUACJob.bDir)
            {
                return false;
            }
            string strName = NativeLayer.LSString(pUACJob.pName);
            string strLinkFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), strName + ".lnk");
            IWshShortcut pShortcut = (IWshShortcut)new WshShell().CreateShortcut(strLinkFile);
            if (bUAC)
            {
                pShortcut.TargetPath = Assembly.GetExecutingAssembly().Location;
                pShortcut.Arguments = "\"" + strName + "\"";
            }
            else
            {
                pShortcut.TargetPath = NativeLayer.LSString(pUACJob.pLinkFile);
                pShortcut.Arguments = NativeLayer.LSString(pUACJob.pszPara1);
            }
            // In both cases the working directory is the folder of the link's target.
            pShortcut.WorkingDirectory = Path.GetDirectoryName(pShortcut.TargetPath);
            pShortcut.Save();
            return true;
        }

        /// <summary>
        /// Starts a new instance of the program, elevated when asked. If the start fails, for
        /// instance when the elevation prompt is declined, the error is shown and this instance
        /// keeps running. On success it flags the shutdown and starts the close timer.
        /// </summary>
        unsafe private bool DoRestartApp(bool bAsAdmin)
        {
            ProcessStartInfo pStartInfo = new ProcessStartInfo(Assembly.GetExecutingAssembly().Location);
            pStartInfo.UseShellExecute = true;
            if (bAsAdmin)
            {
                pStartInfo.Verb = "runas";
            }
            try
            {
                Process.Start(pStartInfo);
            }
            catch (Exception ex)
            {
                NativeLayer.LSShowError(m_pLSErrHandler, ex.Message);
                return false;
            }
            m_bShutdownApp = true;
            tmrClose.Start();
            return true;
        }

        private void btnAdminCall_Click(object sender, EventArgs e)
        {
            DoRestartApp(true);
        }

        private void tbbtnRunAsUser_Click(object sender, EventArgs e)
        {
            DoRestartApp(false);
        }

        /// <summary>
        /// Toggles the service: a stopped service is started, and a service in any other state is
        /// stopped. Errors are shown rather than thrown. The buttons are refreshed, and the result
        /// is true only if the service reports Running afterwards.
        /// </summary>
        unsafe public bool OnServiceStartStop()
        {
            using (ServiceController pService = new ServiceController(UACServiceName))
            {
                try
                {
                    if (pService.Status == ServiceControllerStatus.Stopped)
                    {
                        pService.Start();
                    }
                    else
                    {
                        pService.Stop();
                    }
                }
                catch (Exception ex)
                {
                    NativeLayer.LSShowError(m_pLSErrHandler, ex.Message);
                }
                OnTVJobsSelect();
                return pService.Status == ServiceControllerStatus.Running;
            }
        }

        /// <summary>
        /// Saves and hides the window instead of ending the program, so it stays reachable from the
        /// tray.
        /// </summary>
        public bool OnCloseApp()
        {
            OnSaveJobs();
            Hide();
            return true;
        }

        public void DoShowNormal()
        {
            Show();
            WindowState = FormWindowState.Normal;
            BringToFront();
            Activate();
        }

        private void notifyIcon_MouseDown(object sender, MouseEventArgs e)
        {
            // The press is remembered so that only a left click shows the window.
            m_bLeftPressed = e.Button == MouseButtons.Left;
        }

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_bLeftPressed)
            {
                // Only the shared flag is set; the window is not shown here.
                NativeLayer.g_bDoShowNormal = true;
            }
        }

        private void TfrmManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves first, then clears the flag that keeps the update thread running.
            OnSaveJobs();
            m_bUpdateThreadRun = false;
        }

        public void OnClosedApp()
        {
            notifyIcon.Visible = false;
        }

        unsafe public void DoFreeNativeData()
        {
            // This guard makes a second call return at once instead of freeing the native blocks
            // twice.
            if (m_bFree)
            {
                return;
            }
            m_bFree = true;
            // Components go first, then the job data, then the manager; releasing the owner frees
            // it only when its last reference goes.
            components.Dispose();
            foreach (TreeNode pNode in tvJobs.Nodes)
            {
                NativeLayer.LSFreeJob(pNode);
            }
            NativeLayer.delete(m_pAPMManager, (ulong)sizeof(TAPMManager));
            m_pAPMManager = null;
            NativeLayer.LSReleaseOwner(m_pLSOwner);
            m_pLSOwner = null;
        }

        private void btnMaximize_Click(object sender, EventArgs e)
        {
            WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        private void TfrmManager_Activated(object sender, EventArgs e)
        {
            OnTVJobsSelect();
        }

        private void TfrmManager_Resize(object sender, EventArgs e)
        {
            // One glyph is shown while the window is maximized and the other in every other state,
            // matching what the button will do.
            btnMaximize.Text = WindowState == FormWindowState.Maximized ? "\u2750" : "\u25A1";
        }

        public bool OnMsgApp(Message m)
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_MINIMIZE = 0xF020;
            // The low four bits of a WM_SYSCOMMAND wParam are used by the system, so they are
            // masked off before the comparison. A minimize goes to the tray through OnCloseApp and
            // counts as handled; any other message returns false.
            if (m.Msg == WM_SYSCOMMAND && ((int)m.WParam & 0xFFF0) == SC_MINIMIZE)
            {
                return OnCloseApp();
            }
            return false;
        }

        unsafe public bool OnHomepage()
        {
            return NativeLayer.LSOpenLink(m_pLSOwner, NativeLayer.XLS_TXT_HOMEPAGELINK(m_pLSOwner), false);
        }

        unsafe private void tbbtnDSGVO_Click(object sender, EventArgs e)
        {
            NativeLayer.LSOpenLink(m_pLSOwner, NativeLayer.XLS_TXT_DSGVOLINK(m_pLSOwner), false);
        }

        unsafe private void tbbtnChkUpdate_Click(object sender, EventArgs e)
        {
            NativeLayer.LSOpenLink(m_pLSOwner, NativeLayer.XLS_TXT_UPDATELINK(m_pLSOwner), false);
        }

        /// <summary>
        /// Asks for a licence key in a small modal dialog. Cancelling returns false with no
        /// message. A key that passes the check hides the register button and returns true, and any
        /// other key shows a warning and returns false.
        /// </summary>
        unsafe public bool OnReg()
        {
            string strTitle = NativeLayer.LSString(NativeLayer.XLS_GLOBAL_MANAGER(m_pLSOwner, true));
            using (Form pRegForm = new Form())
            {
                TextBox pKeyBox = new TextBox() { Dock = DockStyle.Top };
                Button pOKButton = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                pRegForm.Text = strTitle + " - Licence key";
                pRegForm.ClientSize = new Size(320, 60);
                pRegForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                pRegForm.Controls.Add(pKeyBox);
                pRegForm.Controls.Add(pOKButton);
                pRegForm.AcceptButton = pOKButton;
                if (pRegForm.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                if (TLSLicence.DoCheckKey(pKeyBox.Text))
                {
                    btnReg.Visible = false;
                    return true;
                }
            }
            MessageBox.Show("The licence key is not valid. The program stays unregistered.", strTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }
}
