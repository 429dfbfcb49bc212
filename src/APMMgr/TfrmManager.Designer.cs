namespace APMMgr
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using CG.Animation;
    using APMRMgrx64;

    public partial class TfrmManager : Form
    {
        public Timer tmrStartUp;
        private ToolTip toolTip;
        private Panel pnlTop;
        private NotifyIcon notifyIcon;
        private ImageList imageListJobs;
        private TreeView tvJobs;
        private ContextMenuStrip contextMenuStripType;
        private Panel pnlExecute;
        private TextBox textExecute;
        private Button btnExecute;
        private CGAnimation cgAnimation;
        private Timer tmrClose;
        private BackgroundWorker backgroundWorker;
        private ImageList imageListIcons;
        private Timer tmrOnNotify;
        private Timer tmrCheckModify;
        private ProgressBar progressBar;
        private Panel pnlMain;
        private ToolStrip toolStrip;
        private ToolStripDropDownButton toolStripDropDownMenu;
        private ToolStripMenuItem btnFacebook;
        private ToolStripMenuItem btnTwitter;
        private ToolStripMenuItem btnNews;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem tbbtnHelp;
        private ToolStripMenuItem tbbtnSupport;
        private ToolStripMenuItem tbbtnAbout;
        private ToolStripSeparator tbsepChkUpdate;
        private ToolStripMenuItem tbbtnChkUpdate;
        private ToolStripButton btnClose;
        private ToolStripButton btnMaximize;
        private ToolStripButton btnMinimize;
        private ToolStripSeparator tsSepSystem;
        private ToolStripButton tbbtnRunAsAdmin;
        private ToolStripButton tbbtnUpdate;
        private ToolStripButton btnReg;
        private ToolStripLabel lblTitle;
        private ToolStripSeparator tbSepFunc2;
        private ToolStripButton toolStripStart;
        private ToolStripButton toolStripButtonDesktopLink;
        private ToolStripButton toolStripButtonDesktopLinkUAC;
        private ToolStripMenuItem toolStripButtonServiceStart;
        private ToolStripMenuItem toolStripButtonServiceStop;
        private ToolStripMenuItem tbbtnDSGVO;
        private ToolStripButton toolStripButtonRmvLink;
        private ToolStripButton toolStripButtonAddLink;
        private ToolStripButton tbbtnRunAsUser;

        private System.ComponentModel.IContainer components;

        public Image pImageLogon;
        public Image pImageClose;
        public Image pImageLogo;
        public Image pImageExecuteAsAdmin;

        public TreeNode m_pOwnNode;
        public TreeNode m_pStartNode;
        public TreeNode m_pAdminStartNode;
        public TreeNode m_pFavoritesNode;

        public Icon pIconLogon;
        public Icon pIconClose;
        public Icon pIconLogo;
        public Icon pIconExecuteAsAdmin;

        unsafe public TAPMManager* m_pAPMManager;

        unsafe public sbyte* m_pProductID;
        unsafe public sbyte* m_pUsrNam;

        unsafe public HWND__* m_hWndOldAltGauge;
        unsafe public HWND__* m_hWndParent;

        unsafe public TLSUserConfig* m_pLSUserConfig;
        unsafe public TLSErrHandler* m_pLSErrHandler;
        unsafe public TLSOwner* m_pLSOwner;
        unsafe public TLSSkin* m_pLSSkin;
        unsafe public TLSFile* m_pLSFile;

        unsafe public tag_TLSLngFil* m_pSelFiles;
        public uint m_dwSelFiles;

        public bool m_bOnShowFromTray;
        public bool m_bCallAsAdminInt;
        public bool m_bcgAnimation;
        public bool m_bShutdownApp;
        public bool m_bSaveForUpdate;
        public bool m_bBusy;

        public bool m_bWaitForTimer;
        public bool m_bSelChanged;
        public bool m_bLeftPressed;
        public bool m_bGUIInitOK;

        public int m_MouseX;
        public int m_MouseY;

        public int m_xDown;
        public int m_yDown;
        public bool m_bMouseDown;

        unsafe public TLSDragFiles* m_pLSDragFiles;

        public bool m_bUpdateVIAThread;
        public bool m_bUpdateThreadRun;
        public bool m_bNotifyCloseThread;

        public bool m_bRevertUser;
        unsafe public void* m_hUserToken;

        public bool m_bFree;

        public bool m_bRestartAfterBoot;

        public bool m_bLocPointValid;
        public System.Drawing.Point m_LocPoint;

        public FormBorderStyle m_FormBorderStyle;

        public TreeNode[] m_pFoundNodes;
        public int m_iCurFoundNode;

        public bool m_bOnFindNode;
        public bool m_bOnEditExecute;

        #region Initialize Form

        private void InitializeComponent()
        {
            ComponentResourceManager resources = null;
            {
                components = new System.ComponentModel.Container();
                resources = new ComponentResourceManager(typeof(TfrmManager));

                this.tmrStartUp = new Timer(components);
                this.tmrStartUp.Tick += new EventHandler(this.tmrStartUp_Tick);

                this.toolTip = new ToolTip(components);

                this.pnlTop = new Panel();
                this.toolStrip = new ToolStrip();
                this.toolStripDropDownMenu = new ToolStripDropDownButton();
                this.btnFacebook = new ToolStripMenuItem();
                this.btnTwitter = new ToolStripMenuItem();
                this.btnNews = new ToolStripMenuItem();
                this.toolStripSeparator5 = new ToolStripSeparator();
                this.tbbtnHelp = new ToolStripMenuItem();
                this.tbbtnSupport = new ToolStripMenuItem();
                this.tbbtnAbout = new ToolStripMenuItem();
                this.tbbtnDSGVO = new ToolStripMenuItem();
                this.tbsepChkUpdate = new ToolStripSeparator();
                this.tbbtnChkUpdate = new ToolStripMenuItem();

                this.toolStripButtonServiceStart = new ToolStripMenuItem();
                this.toolStripButtonServiceStop = new ToolStripMenuItem();

                this.btnClose = new ToolStripButton();
                this.btnMaximize = new ToolStripButton();
                this.btnMinimize = new ToolStripButton();
                this.tsSepSystem = new ToolStripSeparator();
                this.tbbtnRunAsUser = new ToolStripButton();
                this.tbbtnRunAsAdmin = new ToolStripButton();
                this.tbbtnUpdate = new ToolStripButton();
                this.btnReg = new ToolStripButton();
                this.lblTitle = new ToolStripLabel();
                this.tbSepFunc2 = new ToolStripSeparator();
                this.toolStripButtonDesktopLink = new ToolStripButton();
                this.toolStripButtonDesktopLinkUAC = new ToolStripButton();
                this.toolStripStart = new ToolStripButton();
                this.toolStripButtonRmvLink = new ToolStripButton();
                this.toolStripButtonAddLink = new ToolStripButton();

                this.pnlMain = new Panel();

                this.cgAnimation = new CGAnimation();
                this.pnlExecute = new Panel();
                this.btnExecute = new Button();
                this.textExecute = new TextBox();

                this.tvJobs = new TreeView();
                this.imageListJobs = new ImageList(components);

                this.notifyIcon = new NotifyIcon(components);
                this.contextMenuStripType = new ContextMenuStrip(components);

                this.tmrClose = new Timer(components);
                this.backgroundWorker = new BackgroundWorker();

                this.imageListIcons = new ImageList(components);

                this.tmrOnNotify = new Timer(components);
                this.tmrCheckModify = new Timer(components);

                this.progressBar = new ProgressBar();

                this.pnlTop.SuspendLayout();
                this.toolStrip.SuspendLayout();
                this.pnlMain.SuspendLayout();
                this.pnlExecute.SuspendLayout();
                this.SuspendLayout();

                // 
                // pnlTop
                // 
                this.pnlTop.BackColor = SystemColors.ControlDarkDark;
                resources.ApplyResources(this.pnlTop, "pnlTop");
                this.pnlTop.Controls.Add(this.toolStrip);
                this.pnlTop.Name = "pnlTop";

                // 
                // toolStrip
                // 
                this.toolStrip.BackColor = SystemColors.ControlDarkDark;
                resources.ApplyResources(this.toolStrip, "toolStrip");
                this.toolStrip.GripMargin = new Padding(0);
                this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
                this.toolStrip.ImageScalingSize = new Size(32, 32);
                this.toolStrip.Items.AddRange(new ToolStripItem[16]
                                          {
                                              this.toolStripDropDownMenu,
                                              this.btnClose,
                                              this.btnMaximize,
                                              this.btnMinimize,
                                              this.tsSepSystem,
                                              this.tbbtnRunAsUser,
                                              this.tbbtnRunAsAdmin,
                                              this.tbbtnUpdate,
                                              this.btnReg,
                                              this.lblTitle,
                                              this.tbSepFunc2,
                                              this.toolStripButtonDesktopLink,
                                              this.toolStripButtonDesktopLinkUAC,
                                              this.toolStripStart,
                                              this.toolStripButtonRmvLink,
                                              this.toolStripButtonAddLink
                                          });
                this.toolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
                this.toolStrip.Name = "toolStrip";

                this.toolStrip.MouseDoubleClick += new MouseEventHandler(this.toolStrip_MouseDoubleClick);
                this.toolStrip.MouseDown += new MouseEventHandler(this.toolStrip_MouseDown);
                this.toolStrip.MouseMove += new MouseEventHandler(this.toolStrip_MouseMove);

                // this.toolStripDropDownMenu
                this.toolStripDropDownMenu.BackColor = Color.Transparent;
                this.toolStripDropDownMenu.DisplayStyle = ToolStripItemDisplayStyle.Image;
                this.toolStripDropDownMenu.DropDownItems.AddRange(new ToolStripItem[12]
                                                              {
                                                                  this.btnFacebook, 
                                                                  this.btnTwitter, 
                                                                  this.btnNews, 
                                                                  this.toolStripSeparator5, 
                                                                  this.tbbtnHelp, 
                                                                  this.tbbtnSupport, 
                                                                  this.tbbtnAbout, 
                                                                  this.tbbtnDSGVO, 
                                                                  this.tbsepChkUpdate, 
                                                                  this.tbbtnChkUpdate, 
                                                                  this.toolStripButtonServiceStart, 
                                                                  this.toolStripButtonServiceStop
                                                              });
                resources.ApplyResources(this.toolStripDropDownMenu, "toolStripDropDownMenu");
                this.toolStripDropDownMenu.Name = "toolStripDropDownMenu";

                // 
                // btnFacebook
                // 
                resources.ApplyResources(this.btnFacebook, "btnFacebook");
                this.btnFacebook.Name = "btnFacebook";
                this.btnFacebook.Click += new EventHandler(this.btnFacebook_Click);
                // 
                // btnTwitter
                // 
                resources.ApplyResources(this.btnTwitter, "btnTwitter");
                this.btnTwitter.Name = "btnTwitter";
                this.btnTwitter.Click += new EventHandler(this.btnTwitter_Click);
                // 
                // btnNews
                // 
                resources.ApplyResources(this.btnNews, "btnNews");
                this.btnNews.Name = "btnNews";
                this.btnNews.Click += new EventHandler(this.btnNews_Click);
                // 
                // toolStripSeparator5
                // 
                this.toolStripSeparator5.Name = "toolStripSeparator5";
                resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
                // 
                // tbbtnHelp
                // 
                resources.ApplyResources(this.tbbtnHelp, "tbbtnHelp");
                this.tbbtnHelp.Name = "tbbtnHelp";
                this.tbbtnHelp.Click += new EventHandler(this.btnHelp_Click);
                // 
                // tbbtnSupport
                // 
                resources.ApplyResources(this.tbbtnSupport, "tbbtnSupport");
                this.tbbtnSupport.Name = "tbbtnSupport";
                this.tbbtnSupport.Click += new EventHandler(this.tbbtnSupport_Click);
                // 
                // tbbtnAbout
                // 
                resources.ApplyResources(this.tbbtnAbout, "tbbtnAbout");
                this.tbbtnAbout.Name = "tbbtnAbout";
                this.tbbtnAbout.Click += new EventHandler(this.btnAbout_Click);
                // 
                // tbbtnDSGVO
                // 
                resources.ApplyResources(this.tbbtnDSGVO, "tbbtnDSGVO");
                this.tbbtnDSGVO.Name = "tbbtnDSGVO";
                this.tbbtnDSGVO.Click += new EventHandler(this.tbbtnDSGVO_Click);
                // 
                // tbsepChkUpdate
                // 
                this.tbsepChkUpdate.Name = "tbsepChkUpdate";
                resources.ApplyResources(this.tbsepChkUpdate, "tbsepChkUpdate");
                // 
                // tbbtnChkUpdate
                // 
                resources.ApplyResources(this.tbbtnChkUpdate, "tbbtnChkUpdate");
                this.tbbtnChkUpdate.Name = "tbbtnChkUpdate";
                this.tbbtnChkUpdate.Click += new EventHandler(this.tbbtnChkUpdate_Click);
                // 
                // toolStripButtonServiceStart
                // 
                resources.ApplyResources(this.toolStripButtonServiceStart, "toolStripButtonServiceStart");
                this.toolStripButtonServiceStart.Name = "toolStripButtonServiceStart";
                this.toolStripButtonServiceStart.Click += new EventHandler(this.toolStripButtonServiceStart_Click);
                // 
                // toolStripButtonServiceStop
                // 
                resources.ApplyResources(this.toolStripButtonServiceStop, "toolStripButtonServiceStop");
                this.toolStripButtonServiceStop.Name = "toolStripButtonServiceStop";
                this.toolStripButtonServiceStop.Click += new EventHandler(this.toolStripButtonServiceStop_Click);
                // btnClose
                // 
                this.btnClose.Alignment = ToolStripItemAlignment.Right;
                this.btnClose.AutoToolTip = false;
                this.btnClose.DisplayStyle = ToolStripItemDisplayStyle.Text;
                resources.ApplyResources(this.btnClose, "btnClose");
                this.btnClose.ForeColor = SystemColors.ControlLight;
                this.btnClose.Name = "btnClose";
                this.btnClose.Click += new EventHandler(this.btnClose_Click);
                // 
                // btnMaximize
                // 
                this.btnMaximize.Alignment = ToolStripItemAlignment.Right;
                this.btnMaximize.AutoToolTip = false;
                this.btnMaximize.DisplayStyle = ToolStripItemDisplayStyle.Text;
                resources.ApplyResources(this.btnMaximize, "btnMaximize");
                this.btnMaximize.ForeColor = SystemColors.ControlLight;
                this.btnMaximize.Name = "btnMaximize";
                this.btnMaximize.Click += new EventHandler(this.btnMaximize_Click);
                // 
                // btnMinimize
                // 
                this.btnMinimize.Alignment = ToolStripItemAlignment.Right;
                this.btnMinimize.AutoToolTip = false;
                this.btnMinimize.DisplayStyle = ToolStripItemDisplayStyle.Text;
                resources.ApplyResources(this.btnMinimize, "btnMinimize");
                this.btnMinimize.ForeColor = SystemColors.ControlLight;
                this.btnMinimize.Name = "btnMinimize";
                this.btnMinimize.Click += new EventHandler(this.btnMinimize_Click);
                // 
                // tsSepSystem
                // 
                this.tsSepSystem.Alignment = ToolStripItemAlignment.Right;
                resources.ApplyResources(this.tsSepSystem, "tsSepSystem");
                this.tsSepSystem.BackColor = SystemColors.ControlDarkDark;
                this.tsSepSystem.ForeColor = SystemColors.ControlText;
                this.tsSepSystem.Name = "tsSepSystem";
                // 
                // tbbtnRunAsUser
                // 
                this.tbbtnRunAsUser.Alignment = ToolStripItemAlignment.Right;
                this.tbbtnRunAsUser.BackColor = Color.Transparent;
                this.tbbtnRunAsUser.DisplayStyle = ToolStripItemDisplayStyle.Image;
                resources.ApplyResources(this.tbbtnRunAsUser, "tbbtnRunAsUser");
                this.tbbtnRunAsUser.Margin = new Padding(4, 1, 4, 2);
                this.tbbtnRunAsUser.Name = "tbbtnRunAsUser";
                this.tbbtnRunAsUser.Overflow = ToolStripItemOverflow.Never;
                this.tbbtnRunAsUser.Click += new EventHandler(this.tbbtnRunAsUser_Click);
                // 
                // tbbtnRunAsAdmin
                // 
                this.tbbtnRunAsAdmin.Alignment = ToolStripItemAlignment.Right;
                this.tbbtnRunAsAdmin.BackColor = Color.Transparent;
                this.tbbtnRunAsAdmin.DisplayStyle = ToolStripItemDisplayStyle.Image;
                resources.ApplyResources(this.tbbtnRunAsAdmin, "tbbtnRunAsAdmin");
                this.tbbtnRunAsAdmin.Margin = new Padding(4, 1, 4, 2);
                this.tbbtnRunAsAdmin.Name = "tbbtnRunAsAdmin";
                this.tbbtnRunAsAdmin.Overflow = ToolStripItemOverflow.Never;
                this.tbbtnRunAsAdmin.Click += new EventHandler(this.btnAdminCall_Click);
                // 
                // tbbtnUpdate
                // 
                this.tbbtnUpdate.Alignment = ToolStripItemAlignment.Right;
                this.tbbtnUpdate.BackColor = Color.Transparent;
                this.tbbtnUpdate.DisplayStyle = ToolStripItemDisplayStyle.Image;
                resources.ApplyResources(this.tbbtnUpdate, "tbbtnUpdate");
                this.tbbtnUpdate.Margin = new Padding(4, 1, 4, 2);
                this.tbbtnUpdate.Name = "tbbtnUpdate";
                this.tbbtnUpdate.Click += new EventHandler(this.btnUpdate_Click);
                // 
                // btnReg
                // 
                this.btnReg.Alignment = ToolStripItemAlignment.Right;
                this.btnReg.BackColor = Color.Transparent;
                this.btnReg.DisplayStyle = ToolStripItemDisplayStyle.Image;
                resources.ApplyResources(this.btnReg, "btnReg");
                this.btnReg.Margin = new Padding(4, 1, 4, 2);
                this.btnReg.Name = "btnReg";
                this.btnReg.Click += new EventHandler(this.btnReg_Click);
                // 
                // lblTitle
                // 
                this.lblTitle.ForeColor = SystemColors.ControlLight;
                this.lblTitle.Name = "lblTitle";
                resources.ApplyResources(this.lblTitle, "lblTitle");
                this.lblTitle.MouseMove += new MouseEventHandler(this.toolStrip_MouseMove);
                this.lblTitle.DoubleClick += new EventHandler(this.lblTitle_DoubleClick);
                this.lblTitle.MouseDown += new MouseEventHandler(this.toolStrip_MouseDown);
                // 
                // tbSepFunc2
                // 
                this.tbSepFunc2.Alignment = ToolStripItemAlignment.Right;
                resources.ApplyResources(this.tbSepFunc2, "tbSepFunc2");
                this.tbSepFunc2.BackColor = SystemColors.ControlDarkDark;
                this.tbSepFunc2.ForeColor = SystemColors.ControlText;
                this.tbSepFunc2.Name = "tbSepFunc2";
                // 
                // toolStripButtonDesktopLink
                // 
                this.toolStripButtonDesktopLink.Alignment = ToolStripItemAlignment.Right;
                this.toolStripButtonDesktopLink.DisplayStyle = ToolStripItemDisplayStyle.Image;
                resources.ApplyResources(this.toolStripButtonDesktopLink, "toolStripButtonDesktopLink");
                this.toolStripButtonDesktopLink.Margin = new Padding(4, 1, 4, 2);
                this.toolStripButtonDesktopLink.Name = "toolStripButtonDesktopLink";
                this.toolStripButtonDesktopLink.Click += new EventHandler(this.toolStripButtonDesktopLink_Click);
                // 
                // toolStripButtonDesktopLinkUAC
                // 
                this.toolStripButtonDesktopLinkUAC.Alignment = ToolStripItemAlignment.Right;
                this.toolStripButtonDesktopLinkUAC.DisplayStyle = ToolStripItemDisplayStyle.Image;
                resources.ApplyResources(this.toolStripButtonDesktopLinkUAC, "toolStripButtonDesktopLinkUAC");
                this.toolStripButtonDesktopLinkUAC.Margin = new Padding(4, 1, 4, 2);
                this.toolStripButtonDesktopLinkUAC.Name = "toolStripButtonDesktopLinkUAC";
                this.toolStripButtonDesktopLinkUAC.Click += new EventHandler(this.toolStripButtonDesktopLink_Click);
                // 
                // toolStripStart
                // 
                this.toolStripStart.Alignment = ToolStripItemAlignment.Right;
                this.toolStripStart.ForeColor = SystemColors.ControlLight;
                resources.ApplyResources(this.toolStripStart, "toolStripStart");
                this.toolStripStart.Margin = new Padding(4, 1, 4, 2);
                this.toolStripStart.Name = "toolStripStart";
                this.toolStripStart.Click += new EventHandler(this.toolStripStart_Click);
                // 
                // toolStripButtonRmvLink
                // 
                this.toolStripButtonRmvLink.Alignment = ToolStripItemAlignment.Right;
                this.toolStripButtonRmvLink.DisplayStyle = ToolStripItemDisplayStyle.Image;
                resources.ApplyResources(this.toolStripButtonRmvLink, "toolStripButtonRmvLink");
                this.toolStripButtonRmvLink.Margin = new Padding(4, 1, 4, 2);
                this.toolStripButtonRmvLink.Name = "toolStripButtonRmvLink";
                this.toolStripButtonRmvLink.Click += new EventHandler(this.toolStripButtonRmvLink_Click);
                // 
                // toolStripButtonAddLink
                // 
                this.toolStripButtonAddLink.Alignment = ToolStripItemAlignment.Right;
                this.toolStripButtonAddLink.DisplayStyle = ToolStripItemDisplayStyle.Image;
                resources.ApplyResources(this.toolStripButtonAddLink, "toolStripButtonAddLink");
                this.toolStripButtonAddLink.Margin = new Padding(4, 1, 4, 2);
                this.toolStripButtonAddLink.Name = "toolStripButtonAddLink";
                this.toolStripButtonAddLink.Click += new EventHandler(this.toolStripButtonAddLink_Click);
                // 
                // pnlMain
                // 
                this.pnlMain.BackColor = SystemColors.Control;
                resources.ApplyResources(this.pnlMain, "pnlMain");
                this.pnlMain.Controls.Add(this.cgAnimation);
                this.pnlMain.Controls.Add(this.pnlExecute);
                this.pnlMain.Controls.Add(this.tvJobs);
                this.pnlMain.Name = "pnlMain";

                // 
                // cgAnimation
                // 
                this.cgAnimation.AutoPlay = false;
                resources.ApplyResources(this.cgAnimation, "cgAnimation");
                this.cgAnimation.FileName = null;
                this.cgAnimation.Name = "cgAnimation";
                this.cgAnimation.TabStop = false;
                // 
                // pnlExecute
                // 
                this.pnlExecute.BackColor = SystemColors.ControlDarkDark;
                this.pnlExecute.Controls.Add(this.btnExecute);
                this.pnlExecute.Controls.Add(this.textExecute);
                resources.ApplyResources(this.pnlExecute, "pnlExecute");
                this.pnlExecute.Name = "pnlExecute";
                // 
                // btnExecute
                // 
                resources.ApplyResources(this.btnExecute, "btnExecute");
                this.btnExecute.ForeColor = SystemColors.ControlLight;
                this.btnExecute.Name = "btnExecute";
                this.btnExecute.UseVisualStyleBackColor = true;
                this.btnExecute.Click += new EventHandler(this.btnExecute_Click);
                // 
                // textExecute
                // 
                resources.ApplyResources(this.textExecute, "textExecute");
                this.textExecute.BorderStyle = BorderStyle.FixedSingle;
                this.textExecute.Name = "textExecute";
                this.textExecute.TextChanged += new EventHandler(this.textExecute_TextChanged);
                this.textExecute.Click += new EventHandler(this.textExecute_Click);
                this.textExecute.KeyDown += new KeyEventHandler(this.textExecute_KeyDown);
                this.textExecute.KeyPress += new KeyPressEventHandler(this.textExecute_KeyPress);
                // 
                // tvJobs
                // 
                this.tvJobs.AllowDrop = true;
                resources.ApplyResources(this.tvJobs, "tvJobs");
                this.tvJobs.BorderStyle = BorderStyle.None;
                this.tvJobs.FullRowSelect = true;
                this.tvJobs.HideSelection = false;
                this.tvJobs.ImageList = this.imageListJobs;
                this.tvJobs.ItemHeight = 40;
                this.tvJobs.Name = "tvJobs";
                this.tvJobs.ShowNodeToolTips = true;
                this.tvJobs.ShowRootLines = false;

                this.tvJobs.AfterLabelEdit += new NodeLabelEditEventHandler(this.tvJobs_AfterLabelEdit);
                this.tvJobs.DoubleClick += new EventHandler(this.tvJobs_DoubleClick);
                this.tvJobs.MouseUp += new MouseEventHandler(this.tvJobs_MouseUp);
                this.tvJobs.DragDrop += new DragEventHandler(this.tvJobs_DragDrop);
                this.tvJobs.AfterSelect += new TreeViewEventHandler(this.tvJobs_AfterSelect);
                this.tvJobs.MouseMove += new MouseEventHandler(this.tvJobs_MouseMove);
                this.tvJobs.MouseDown += new MouseEventHandler(this.tvJobs_MouseDown);
                this.tvJobs.KeyDown += new KeyEventHandler(this.tvJobs_KeyDown);
                this.tvJobs.DragOver += new DragEventHandler(this.tvJobs_DragOver);
                // 
                // imageListJobs
                // 
                this.imageListJobs.ColorDepth = ColorDepth.Depth32Bit;
                resources.ApplyResources(this.imageListJobs, "imageListJobs");
                this.imageListJobs.TransparentColor = Color.Transparent;

                // 
                // notifyIcon
                // 
                this.notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
                this.notifyIcon.ContextMenuStrip = this.contextMenuStripType;
                resources.ApplyResources(this.notifyIcon, "notifyIcon");
                this.notifyIcon.MouseClick += new MouseEventHandler(this.notifyIcon_MouseClick);
                this.notifyIcon.MouseDown += new MouseEventHandler(this.notifyIcon_MouseDown);

                // 
                // contextMenuStripType
                // 
                this.contextMenuStripType.DropShadowEnabled = false;
                this.contextMenuStripType.ImageScalingSize = new Size(20, 20);
                this.contextMenuStripType.Name = "contextMenuStripType";
                this.contextMenuStripType.ShowCheckMargin = true;
                this.contextMenuStripType.ShowItemToolTips = false;
                resources.ApplyResources(this.contextMenuStripType, "contextMenuStripType");

                // 
                // tmrClose
                // 
                this.tmrClose.Interval = 500;
                this.tmrClose.Tick += new EventHandler(this.tmrClose_Tick);

                // 
                // backgroundWorker
                // 
                this.backgroundWorker.WorkerReportsProgress = true;
                this.backgroundWorker.WorkerSupportsCancellation = true;
                this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
                this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
                this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);

                // 
                // imageListIcons
                // 
                this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
                this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
                this.imageListIcons.Images.SetKeyName(0, "velsarex_Schleife.png");
                this.imageListIcons.Images.SetKeyName(1, "Kreuz.png");
                this.imageListIcons.Images.SetKeyName(2, "Windows.png");
                this.imageListIcons.Images.SetKeyName(3, "Administrations_Rechte_32x32.png");
                this.imageListIcons.Images.SetKeyName(4, "Home.png");

                // 
                // tmrOnNotify
                // 
                this.tmrOnNotify.Tick += new System.EventHandler(this.tmrOnNotify_Tick);

                // 
                // tmrCheckModify
                // 
                this.tmrCheckModify.Interval = 1000;
                this.tmrCheckModify.Tick += new System.EventHandler(this.tmrCheckModify_Tick);

                // 
                // progressBar
                // 
                resources.ApplyResources(this.progressBar, "progressBar");
                this.progressBar.Name = "progressBar";
                this.progressBar.Style = ProgressBarStyle.Continuous;

                // 
                // TfrmManager
                // 
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = AutoScaleMode.Font;
                this.BackColor = SystemColors.Control;
                this.ControlBox = false;
                this.Controls.Add(this.progressBar);
                this.Controls.Add(this.pnlMain);
                this.Controls.Add(this.pnlTop);
                this.Cursor = Cursors.Default;
                this.DoubleBuffered = true;
                this.FormBorderStyle = FormBorderStyle.SizableToolWindow;

                this.Name = "TfrmManager";

                this.Deactivate += new System.EventHandler(this.TfrmManager_Deactivate);
                this.Shown += new System.EventHandler(this.TfrmManager_Shown);

                this.Activated += new System.EventHandler(this.TfrmManager_Activated);

                this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TfrmManager_FormClosed);
                this.FormClosing += new FormClosingEventHandler(this.TfrmManager_FormClosing);
                this.Resize += new System.EventHandler(this.TfrmManager_Resize);

                this.pnlTop.ResumeLayout(false);
                this.pnlTop.PerformLayout();
                this.toolStrip.ResumeLayout(false);
                this.toolStrip.PerformLayout();
                this.pnlMain.ResumeLayout(false);
                this.pnlExecute.ResumeLayout(false);
                this.pnlExecute.PerformLayout();

                this.ResumeLayout(false);
            }
        }
        unsafe public int filterExpression([In] _EXCEPTION_POINTERS* ep)
        {
            return -1;
        }
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.I1)]
        public bool LSInitializeComponent()
        {
            bool bResult = false;
            {
                bResult = true;
                m_bGUIInitOK = false;
                try
                {
                    InitializeComponent();
                }

                catch (Exception)
                {
                    bResult = false;
                }
                m_bGUIInitOK = true;

                return bResult;
            }
        }
        #endregion Initialize Form

        unsafe public TreeNode CallFindRecursive(System.Windows.Forms.TreeView treeView, sbyte* pText, [Out] bool* pbExist)
        {
            TreeNode result;
            IEnumerator nodeEnumerator;

            TreeNodeCollection nodes = null;
            nodeEnumerator = null;
            TreeNode currentNode = null;
            result = null;

            nodes = treeView.Nodes;
            nodeEnumerator = nodes.GetEnumerator();
            while (nodeEnumerator.MoveNext())
            {
                currentNode = (TreeNode)nodeEnumerator.Current;
                result = SetFindRecursive(currentNode, pText, pbExist);
                if (result != null)
                {
                    return result;
                }
            }

            result = null;
            return result;
        }

        unsafe public void SetRecursive(ToolStripMenuItem menuItem)
        {
            // Then get the Node from all its Sub-Items 

            TUACJob pUACJob = null;

            IEnumerator itemEnumerator;
            ToolStripMenuItem subItem;

            {
                if (menuItem != null)
                {
                    pUACJob = (TUACJob)menuItem.Tag;
                    if (pUACJob != null && (!pUACJob.bDir && pUACJob.pNode != null))
                    {
                        imageListJobs.Images.Add(menuItem.Image);
                        pUACJob.pNode.ImageIndex = imageListJobs.Images.Count - 1;
                        pUACJob.pNode.SelectedImageIndex = pUACJob.pNode.ImageIndex;
                    }
                    NativeLayer.LSProcessMessages(0, 0, 0);
                    Application.DoEvents();

                    if (m_bUpdateThreadRun)
                    {
                        itemEnumerator = menuItem.DropDownItems.GetEnumerator();
                        while (itemEnumerator != null && itemEnumerator.MoveNext())
                        {
                            subItem = (ToolStripMenuItem)itemEnumerator.Current;
                            SetRecursive(subItem);
                        }
                    }
                }
            }
        }


        public void CallRecursive(ContextMenuStrip MenuStrip)
        {
            // Then get the Node from all its Sub-Items 

            IEnumerator itemEnumerator;
            ToolStripMenuItem menuItem;

            ToolStripItemCollection items = null;
            itemEnumerator = null;
            menuItem = null;

            items = MenuStrip.Items;
            itemEnumerator = items.GetEnumerator();
            while (m_bUpdateThreadRun && itemEnumerator != null && itemEnumerator.MoveNext())
            {
                menuItem = (ToolStripMenuItem)itemEnumerator.Current;
                SetRecursive(menuItem);
            }
        }
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe public bool OnFacebook()
        {
            bool result = NativeLayer.LSOpenLink(m_pLSOwner, NativeLayer.XLS_TXT_FACEBOOKLINK(m_pLSOwner), false);
            System.Threading.Thread.Sleep(100);

            return result;
        }
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe public bool OnTwitter()
        {
            bool result = NativeLayer.LSOpenLink(m_pLSOwner, NativeLayer.XLS_TXT_TWITTERLINK(m_pLSOwner), false);
            System.Threading.Thread.Sleep(100);

            return result;
        }
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe public bool OnAbout()
        {
            return NativeLayer.LSShowAbout(m_pLSOwner, 0, NativeLayer.XLS_GLOBAL_MANAGER(m_pLSOwner, true), false);
        }
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe public bool OnHelp()
        {
            return NativeLayer.LSOpenLink(m_pLSOwner, NativeLayer.XLS_PROGRAM_INFO_URL(m_pLSOwner, 0), true);
        }
        [return: MarshalAs(UnmanagedType.I1)]
        public bool OnUpdate()
        {
            m_bSaveForUpdate = true;
            bool result = DoLSUpdate();
            m_bSaveForUpdate = false;

            return result;
        }
        [return: MarshalAs(UnmanagedType.I1)]
        public bool OnServiceStart()
        {
            return OnServiceStartStop();
        }
        [return: MarshalAs(UnmanagedType.I1)]
        public bool OnServiceStop()
        {
            return OnServiceStartStop();
        }
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe public bool OnSaveJobs()
        {
            return NativeLayer.LSSaveJobs(m_pAPMManager, tvJobs);
        }
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe public bool OnRenameJob(NodeLabelEditEventArgs e)
        {
            IntPtr pStr;
            TUACJob pUACJob = null;

            bool bResult = false;

            if (tvJobs.SelectedNode != null)
            {
                pUACJob = (TUACJob)tvJobs.SelectedNode.Tag;
                if (pUACJob != null && pUACJob.bValid)
                {
                    bResult = true;
                    pStr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(e.Label);
                    if (pStr != IntPtr.Zero)
                    {
                        NativeLayer.strcpy(pUACJob.pName, (sbyte*)pStr);
                        pUACJob.pMainItem.Text = e.Label;
                    }
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pStr);
                    pStr = IntPtr.Zero;
                    OnSaveJobs();
                }
            }

            return bResult;
        }
        public void btnJobs_Click(object sender, EventArgs e)
        {
        }
        protected override void WndProc(ref Message m)
        {
            if (!OnMsgApp(m))
            {
                base.WndProc(ref m);
            }
        }
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe public bool OnDropFiles(TLSStringList* pLSDropFiles)
        {
            return OnAddLinkTo(pLSDropFiles, tvJobs.SelectedNode);
        }

        private void tmrStartUp_Tick(object sender, System.EventArgs e)
        {
            OnStartUpTimer();
        }
        private void TfrmManager_Shown(object sender, System.EventArgs e)
        {
            OnShowApp();
        }
        private void btnFacebook_Click(object sender, System.EventArgs e)
        {
            OnFacebook();
        }
        private void btnTwitter_Click(object sender, System.EventArgs e)
        {
            OnTwitter();
        }
        private void linkHomepage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnHomepage();
        }
        private void btnReg_Click(object sender, System.EventArgs e)
        {
            OnReg();
        }
        private void btnAbout_Click(object sender, System.EventArgs e)
        {
            OnAbout();
        }
        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            OnHelp();
        }
        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            OnUpdate();
        }
        private void toolStripButtonClose_Click(object sender, System.EventArgs e)
        {
            OnCloseApp();
        }
        private void TfrmManager_FormClosed(object sender, FormClosedEventArgs e)
        {
            OnClosedApp();
        }
        private void toolStripButtonServiceStart_Click(object sender, System.EventArgs e)
        {
            OnServiceStart();
        }
        private void toolStripButtonServiceStop_Click(object sender, System.EventArgs e)
        {
            OnServiceStop();
        }
        unsafe private void tvJobs_DoubleClick(object sender, System.EventArgs e)
        {
            TUACJob pUACJob = null;
            if (tvJobs.SelectedNode != null)
            {
                toolStripStart.Enabled = false;
                pUACJob = (TUACJob)tvJobs.SelectedNode.Tag;
                NativeLayer.LSStartJob(m_pAPMManager, pUACJob);
                OnTVJobsSelect();
            }
        }
        private void tvJobs_AfterSelect(object sender, TreeViewEventArgs e)
        {
            OnTVJobsSelect();
        }
        private void tvJobs_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            OnSaveJobs();
        }
        private void tvJobs_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            OnRenameJob(e);
        }
        private void linkHomepage_Click(object sender, System.EventArgs e)
        {
            OnHomepage();
        }
        private void closeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OnCloseApp();
        }
        unsafe private void btnExecute_Click(object sender, System.EventArgs e)
        {
            IntPtr pExeName;
            pExeName = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(textExecute.Text);
            NativeLayer.LSStartJob(m_pAPMManager, (sbyte*)pExeName);
            if (pExeName != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pExeName);
            }
            pExeName = IntPtr.Zero;
        }
        private void tvJobs_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            TreeNode pNode;
            TreeView treeView = null;
            pNode = null;

            treeView = (TreeView)sender;
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                pNode = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
                TUACJob pUACJob = null;
                if (pNode != null)
                {
                    pUACJob = (TUACJob)pNode.Tag;
                    if (pUACJob != null && pUACJob.dwJobType != NativeLayer.JOBTYPE_READONLY)
                    {
                        e.Effect = DragDropEffects.Copy;
                        treeView.SelectedNode = pNode;
                    }
                }
            }
        }

        private void tmrClose_Tick(object sender, EventArgs e)
        {
            tmrClose.Stop();
            Close();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            m_bUpdateThreadRun = true;
            while (m_bUpdateThreadRun && !m_bNotifyCloseThread)
            {
                backgroundWorker.ReportProgress(0);
                System.Threading.Thread.Sleep(1000);
            }
        }
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!m_bNotifyCloseThread)
            {
                m_bNotifyCloseThread = true;
                DoCopyImage2ImageList(contextMenuStripType);
            }
        }
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_bNotifyCloseThread = true;
        }
        private void tvJobs_MouseDown(object sender, MouseEventArgs e)
        {
            m_xDown = e.X;
            m_yDown = e.Y;
            m_bMouseDown = true;
        }
        private void tvJobs_MouseMove(Object sender, MouseEventArgs e)
        {
            DoDragFiles(e);
        }
        private void tvJobs_MouseUp(object sender, MouseEventArgs e)
        {
            m_xDown = e.X;
            m_yDown = e.Y;
            m_bMouseDown = false;
        }
        private void toolStripStart_Click(object sender, EventArgs e)
        {
            tvJobs_DoubleClick(sender, e);
        }
        private void toolStripButtonDesktopLink_Click(object sender, EventArgs e)
        {
            toolStripButtonDesktopLink.Enabled = false;
            toolStripButtonDesktopLinkUAC.Enabled = toolStripButtonDesktopLink.Enabled;
            if (sender == toolStripButtonDesktopLink)
            {
                DoCreateDesktopLink(false);
            }
            else
            {
                DoCreateDesktopLink(true);
            }
            toolStripButtonDesktopLink.Enabled = true;
            toolStripButtonDesktopLinkUAC.Enabled = toolStripButtonDesktopLink.Enabled;
        }
        private void textExecute_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    {
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        btnExecute_Click(sender, null);
                        break;
                    }
            }
        }
        private void textExecute_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e != null)
            {
                if (e.KeyChar == '\r')
                e.Handled = true;
            }
        }
        private void tvJobs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.tvJobs_DoubleClick(sender, null);
                e.Handled = true;
            }
            else
                if (e.KeyCode == Keys.Escape)
                {
                    this.OnCloseApp();
                    e.Handled = true;
                }
                else
                    if (e.KeyCode == Keys.Delete)
                    {
                        if (this.toolStripButtonRmvLink.Enabled)
                        {
                            this.toolStripButtonRmvLink_Click(sender, null);
                        }
                        e.Handled = true;
                    }
                    else
                        if (e.KeyCode == Keys.F5)
                        {
                            if (this.tbbtnRunAsAdmin.Enabled)
                            {
                                this.OnUpdate();
                            }
                            e.Handled = true;
                        }
        }
        unsafe private void tbbtnSupport_Click(object sender, EventArgs e)
        {
            NativeLayer.LSOpenLink(m_pLSOwner, NativeLayer.XLS_MAIL_Support(m_pLSOwner, 0), false);
        }
        private void toolStripButtonClose2_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal || WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Minimized;
            }
            OnCloseApp();
        }
        private void tmrOnNotify_Tick(object sender, EventArgs e)
        {
            tmrOnNotify.Enabled = false;
            if (NativeLayer.g_bDoShowNormal)
            {
                NativeLayer.g_bDoShowNormal = false;
                DoShowNormal();
            }
            tmrOnNotify.Enabled = true;
        }
        private void tmrCheckModify_Tick(object sender, EventArgs e)
        {
            tmrCheckModify.Enabled = false;
            if (NativeLayer.g_bUpdateStartMenu)
            {
                OnUpdate();
                NativeLayer.g_bUpdateStartMenu = false;
            }
            tmrCheckModify.Enabled = true;
        }
        unsafe private void btnNews_Click(object sender, EventArgs e)
        {
            NativeLayer.LSOpenLink(m_pLSOwner, NativeLayer.XLS_TXT_NEWSLETTERLINK(m_pLSOwner), false);
            System.Threading.Thread.Sleep(100);
        }
        private void toolStrip_MouseDown(object sender, MouseEventArgs e)
        {
            if (e != null && e.Button == MouseButtons.Left)
            {
                m_LocPoint = e.Location;
                m_bLocPointValid = true;
            }
        }
        private void toolStrip_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bLocPointValid && e != null && e.Button == MouseButtons.Left)
            {
                this.Left += e.X - m_LocPoint.X;
                this.Top += e.Y - m_LocPoint.Y;
            }
        }
        private void btnMinimize_Click(object sender, EventArgs e)
        {
            toolStripButtonClose_Click(sender, e);
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            m_bRestartAfterBoot = false;
            if (!ControlBox)
            {
                toolStripButtonClose2_Click(sender, e);
            }
            else
            {
                Close();
            }
        }
        private void toolStrip_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnMaximize_Click(sender, e);
        }
        private void lblTitle_DoubleClick(object sender, EventArgs e)
        {
            btnMaximize_Click(sender, e);
        }
        private void TfrmManager_Deactivate(object sender, EventArgs e)
        {
            m_bLocPointValid = false;
        }
        private void toolStripButtonRmvLink_Click(object sender, EventArgs e)
        {
            if (toolStripButtonRmvLink.Enabled)
            {
                toolStripButtonRmvJob_Click(sender, null);
            }
        }
        private void textExecute_Click(object sender, EventArgs e)
        {
            textExecute.SelectAll();
        }
        #region .NET Disposed
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
            {
                
                try
                {
                    DoFreeNativeData();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        #endregion .NET Disposed
    }

}
