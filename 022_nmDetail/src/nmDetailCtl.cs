/*
 * Hosts one detail view at a time inside a panel. It picks among six lazily created child controls
 * by navigation state, and shows an embedded browser page while none is active. Every child shares
 * the one project info object kept in m_ProjInfo and loads and saves its settings under a registry
 * subkey named after the child. Child events are rerouted either outward through this control's
 * own events or to sibling children. ActivateControl drives each switch: it deactivates and hides
 * the old view, keeps the current parametric study in step with the target state, then creates,
 * refreshes and shows the new view. Calculation start, stop and notification calls are marshalled
 * onto the UI thread before they reach the children.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Permissions;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using Microsoft.Win32;

using nmProjSettings;
using nmTaskSetting;
using nmResult;
using nmProtocol;
using nmStatus;
using nmParamStudies;
using nmWinControls;

using norteNo;

namespace nmDetail
{
    /// <summary>
    /// Children stay alive, hidden in the panel, between switches and keep their data until
    /// DeleteCtrls disposes them.
    /// </summary>
    public class nmDetailCtl : UserControl
    {
        #region Events

        /// <summary>
        /// Raised with the child as sender when the parametric studies or results child asks to
        /// show abnormal point information; Controls_DialogShowAbnormalPointInfo relays it.
        /// </summary>
        public event nmGridProtocol.iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler DialogShowAbnormalPointInfo;

        /// <summary>
        /// Backing delegate for ProjInfoChanged; the explicit add and remove accessors below
        /// combine handlers into it, so FireProjInfoChanged can invoke it directly.
        /// </summary>
        private event EventHandler hProjInfoChanged;
        public event EventHandler ProjInfoChanged
        {
            // Delegate.Combine and Delegate.Remove build a new invocation list; removing a handler
            // that was never added leaves the list unchanged.
            add { hProjInfoChanged = (EventHandler)(EventHandler)System.Delegate.Combine(hProjInfoChanged, value); }
            remove { hProjInfoChanged = (EventHandler)(EventHandler)System.Delegate.Remove(hProjInfoChanged, value); }
        }
        /// <summary>
        /// Backing delegate for ProjViewChanged; FireProjViewChanged invokes it with an
        /// nmDetailViewInfo built from whichever child changed its view.
        /// </summary>
        private event EventHandlerDetailViewInfo hProjViewChanged;
        public event EventHandlerDetailViewInfo ProjViewChanged
        {
            add { hProjViewChanged = (EventHandlerDetailViewInfo)(EventHandlerDetailViewInfo)System.Delegate.Combine(hProjViewChanged, value); }
            remove { hProjViewChanged = (EventHandlerDetailViewInfo)(EventHandlerDetailViewInfo)System.Delegate.Remove(hProjViewChanged, value); }
        }

        /// <summary>
        /// Backing delegate for CalculatedTaskModified, which relays the task settings child's
        /// event of the same name through FireCalculatedTaskModified.
        /// </summary>
        private event EventHandlerCalculatedTaskModified hCalculatedTaskModified;
        public event EventHandlerCalculatedTaskModified CalculatedTaskModified
        {
            add { hCalculatedTaskModified = (EventHandlerCalculatedTaskModified)(EventHandlerCalculatedTaskModified)System.Delegate.Combine(hCalculatedTaskModified, value); }
            remove { hCalculatedTaskModified = (EventHandlerCalculatedTaskModified)(EventHandlerCalculatedTaskModified)System.Delegate.Remove(hCalculatedTaskModified, value); }
        }

        /// <summary>
        /// Lets the host take part before the project settings child starts a project parameter
        /// calculation.
        /// </summary>
        public event nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc BeforeProjParamCalc;
        /// <summary>
        /// With no subscriber this yields true; with several, the value returned by the last
        /// subscriber goes back to the project settings child that asked.
        /// </summary>
        private bool RaiseBeforeProjParamCalc(object sender, nmProjSettings.iosoModelLinksWithBtnsCtl.CalculateModes calcMode)
        {
            return (BeforeProjParamCalc != null) ? BeforeProjParamCalc(sender, calcMode) : true;
        }

        /// <summary>
        /// Subscribed by the host, which runs the parameter calculation for a project and reports
        /// the temporary directories of the current point files. Requests from both the project
        /// settings child and the status child are routed here.
        /// </summary>
        public event nmProjSettings.EventHandlerProjSettingsParamCalcNeed hProjParamCalcNeed;
        protected RunCoreResults FireProjParamCalcNeed(nmProjInfoCls projForParamCalc, 
            out List<string> currentPointFilesTmpDirs)
        {
            // With no subscriber the out list stays null and Unexpected is returned.
            currentPointFilesTmpDirs = null;
            if (this.hProjParamCalcNeed != null)
                return hProjParamCalcNeed(this, projForParamCalc, out currentPointFilesTmpDirs);
            return RunCoreResults.Unexpected;
        }

        /// <summary>
        /// Raised through FireCalculatedTaskCopied when the task settings child reports a copied
        /// task.
        /// </summary>
        public event EventHandlerCalculatedTaskCopied CalculatedTaskCopied;

        /// <summary>
        /// Carries main-verb requests that the project settings child forwards through
        /// nmProjSettingsCtl_RequestDoMainVerb.
        /// </summary>
        public event EventHandlerRequestDoMainVerb RequestDoMainVerb;
        /// <summary>
        /// With no subscriber this returns true; with several, the last subscriber's result is
        /// returned.
        /// </summary>
        private bool RaiseRequestDoMainVerb(object sender, nmMainVerbs action, object objParams, bool ignoreEnabled)
        {
            if (RequestDoMainVerb == null)
                return true;
            return RequestDoMainVerb(this, action, objParams, false/*ignoreEnabled*/);
        }

        /// <summary>
        /// Событие возникает перед окончательным уходом с текущего контрола
        /// </summary>
        public event BeforeActivateControlEventHandler BeforeActivateControl;
        /// <summary>
        /// Handlers receive the state being left, read from m_nmNvgState before it is overwritten,
        /// and the state being entered.
        /// </summary>
        public delegate void BeforeActivateControlEventHandler(object sender, nmNvgState oldNvgState, nmNvgState newNvgState);
        /// <summary>
        /// ActivateControl calls this after the outgoing child is hidden but before m_nmNvgState
        /// changes, so subscribers still see the previous state as current.
        /// </summary>
        private void RaiseBeforeActivateControl(nmNvgState newNvgState)
        {
            if (BeforeActivateControl != null)
                BeforeActivateControl(this, m_nmNvgState, newNvgState);
        }

        /// <summary>
        /// Raises ProjInfoChanged with null EventArgs, so handlers must not read from e.
        /// </summary>
        private void FireProjInfoChanged()
        {
            if (this.hProjInfoChanged != null)
            {
                System.EventArgs e = null;
                this.hProjInfoChanged(this, e);
            }
        }

        /// <summary>
        /// Passes the wrapper built by one of the view-changed handlers straight to subscribers.
        /// </summary>
        private void FireProjViewChanged(nmDetailViewInfo e)
        {
            if (this.hProjViewChanged != null)
                this.hProjViewChanged(this, e);
        }

        /// <summary>
        /// Relays the task settings child's modification kind unchanged to outside subscribers.
        /// </summary>
        protected void FireCalculatedTaskModified(nmTaskModifyType e)
        {
            if (this.hCalculatedTaskModified != null)
                this.hCalculatedTaskModified(this, e);
        }

        protected void FireCalculatedTaskCopied()
        {
            if (this.CalculatedTaskCopied != null)
                this.CalculatedTaskCopied(this);
        }

        /// <summary>
        /// Container that docks every child view and the browser; the Create methods parent
        /// children here and DeleteCtrls removes them.
        /// </summary>
        private System.Windows.Forms.Panel pnlMain;
        /// <summary>
        /// Shows the welcome page from the constructor. It is hidden when a child view is activated
        /// and shown again by DeleteCtrls.
        /// </summary>
        private WebBrowser webBrowser;
        /// <summary>
        /// Image list handed to the project settings, parametric studies, task settings and results
        /// children when they are created; children that already exist keep the list they got.
        /// </summary>
        private ImageList _currentImageList;
        private System.ComponentModel.Container components;
        #endregion

        /// <summary>
        /// Builds the fixed layout: the panel fills this control and the browser, with scroll bars
        /// off, fills the panel. Child views are added to the same panel later at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.webBrowser);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(568, 400);
            this.pnlMain.TabIndex = 0;
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScrollBarsEnabled = false;
            this.webBrowser.Size = new System.Drawing.Size(568, 400);
            this.webBrowser.TabIndex = 0;
            // 
            // nmDetailCtl
            // 
            this.Controls.Add(this.pnlMain);
            this.Name = "nmDetailCtl";
            this.Size = new System.Drawing.Size(568, 400);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Suspends and resumes drawing of this control. Callers pair SetRedraw(false) with
        /// SetRedraw(true) around batches of create, show and hide steps, in a finally block
        /// wherever an exception can occur in between.
        /// </summary>
        protected nmRedrawDriver    m_RedrawDriver;
        /// <summary>
        /// Navigation state whose child is currently shown; an activation with no matching case
        /// sets it to ncsNone.
        /// </summary>
        protected nmNvgState m_nmNvgState;
        /// <summary>
        /// Child views, each null until first needed and then created by its Create method; most
        /// members test for null before using them.
        /// </summary>
        protected nmProjSettings.nmProjSettingsCtl m_nmProjSettingsCtl;
        protected nmParamStudies.nmParamStudiesCtl m_nmParamStudiesCtl;
        protected nmTaskSetting.nmTaskSettingCtl m_nmTaskSettingCtl;
        protected nmResult.nmResultCtl m_nmResultCtl;
        protected nmProtocol.nmProtocolCtl m_nmProtocolCtl;
        protected nmStatus.nmStatusCtl m_nmStatusCtl;
        /// <summary>
        /// Project info shared by all children; ProjInfoUpdate replaces it, and every child refresh
        /// passes it by reference.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo;
        /// <summary>
        /// Root registry key stored by RegSaveSettings or RegLoadSettings; each child's settings
        /// live in a subkey named after that child's Name.
        /// </summary>
        protected RegistryKey m_regKey;
        /// <summary>
        /// This control's own dirty flag; IsDirty also ORs in the flags of the existing children.
        /// </summary>
        protected bool m_bIsDirty;
        /// <summary>
        /// Forwarded to the task settings child now and again whenever that child is created.
        /// </summary>
        protected norteNo.nmRegInfo RegInfo;

        /// <summary>
        /// Navigates to the localized welcome HTML only when its file exists on disk; otherwise the
        /// browser stays empty. The redraw driver is created after the layout exists.
        /// </summary>
        public nmDetailCtl()
        {
            InitializeComponent();
            string sFullFileName = nmLangHelper.GetMUIHTMLByName("HTMLWelcomeScreen");
            if (System.IO.File.Exists(sFullFileName))
            {
                webBrowser.Navigate(sFullFileName);
            }
            m_RedrawDriver = new nmRedrawDriver(this);
        }

        /// <summary>
        /// Keeps the value so that a task settings child created later receives it in
        /// CreateTaskSettingCtl, and updates an existing one at once.
        /// </summary>
        public void SetRegInfo(norteNo.nmRegInfo RegInfo)
        {
            this.RegInfo = RegInfo;
            if (m_nmTaskSettingCtl != null)
            {
                m_nmTaskSettingCtl.SetRegInfo(RegInfo);
            }
            
        }

        /// <summary>
        /// Standard dispose pattern: managed components are released only when disposing is true,
        /// then the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Properties
        /// <summary>
        /// Public hook that lets callers batch their own changes with drawing suspended; calls must
        /// be balanced.
        /// </summary>
        public void SetRedraw(bool redraw)
        {
            m_RedrawDriver.SetRedraw(redraw);
        }

        /// <summary>
        /// Tears down every existing child: each is removed from the panel, hidden, disposed and
        /// its field set to null, so later requests rebuild it through the Create methods.
        /// m_nmNvgState, m_ProjInfo and m_regKey keep their values.
        /// </summary>
        public void DeleteCtrls()
        {
            // Drawing stays off during the teardown; the finally block turns it back on even if a
            // Dispose throws.
            m_RedrawDriver.SetRedraw(false);
            try
            {

                if (m_nmProjSettingsCtl != null)
                {
                    pnlMain.Controls.Remove(m_nmProjSettingsCtl);
                    m_nmProjSettingsCtl.Visible = false;
                    m_nmProjSettingsCtl.Dispose();
                    m_nmProjSettingsCtl = null;
                }

                if (m_nmParamStudiesCtl != null)
                {
                    pnlMain.Controls.Remove(m_nmParamStudiesCtl);
                    m_nmParamStudiesCtl.Visible = false;
                    m_nmParamStudiesCtl.Dispose();
                    m_nmParamStudiesCtl = null;
                }

                if (m_nmTaskSettingCtl != null)
                {
                    pnlMain.Controls.Remove(m_nmTaskSettingCtl);
                    m_nmTaskSettingCtl.Visible = false;
                    m_nmTaskSettingCtl.Dispose();
                    m_nmTaskSettingCtl = null;
                }

                if (m_nmResultCtl != null)
                {
                    pnlMain.Controls.Remove(m_nmResultCtl);
                    m_nmResultCtl.Visible = false;
                    m_nmResultCtl.Dispose();
                    m_nmResultCtl = null;
                }

                if (m_nmStatusCtl != null)
                {
                    pnlMain.Controls.Remove(m_nmStatusCtl);
                    m_nmStatusCtl.Visible = false;
                    m_nmStatusCtl.Dispose();
                    m_nmStatusCtl = null;
                }

                if (m_nmProtocolCtl != null)
                {
                    pnlMain.Controls.Remove(m_nmProtocolCtl);
                    m_nmProtocolCtl.Visible = false;
                    m_nmProtocolCtl.Dispose();
                    m_nmProtocolCtl = null;
                }

                // With no child left, the browser and its welcome page become visible again before
                // a garbage collection is requested.
                webBrowser.Visible = true;
                nmShared.nmThreadHlpr.GCCollect();

            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }
        }

        /// <summary>
        /// Setting this property performs a full ActivateControl switch, not just a field
        /// assignment.
        /// </summary>
        public nmNvgState CurrentNvgStatus
        {
            get { return m_nmNvgState; }
            set { ActivateControl(value); }
        }

        /// <summary>
        /// Stores regKey for later child creation, then has each existing child save into its own
        /// subkey. CreateSubKey opens the subkey, or creates it when missing; for example, the
        /// project settings child writes under m_nmProjSettingsCtl.
        /// </summary>
        public void RegSaveSettings(RegistryKey regKey)
        {
            m_regKey = regKey;

            if (m_nmProjSettingsCtl != null)
            {
                m_nmProjSettingsCtl.RegSaveSettings(m_regKey.CreateSubKey(m_nmProjSettingsCtl.Name));
            }
            if (m_nmParamStudiesCtl != null)
            {
                m_nmParamStudiesCtl.RegSaveSettings(m_regKey.CreateSubKey(m_nmParamStudiesCtl.Name));
            }
            if (m_nmTaskSettingCtl != null)
            {
                m_nmTaskSettingCtl.RegSaveSettings(m_regKey.CreateSubKey(m_nmTaskSettingCtl.Name));
            }
            if (m_nmStatusCtl != null)
            {
                m_nmStatusCtl.RegSaveSettings(m_regKey.CreateSubKey(m_nmStatusCtl.Name));
            }
            if (m_nmResultCtl != null)
            {
                m_nmResultCtl.RegSaveSettings(m_regKey.CreateSubKey(m_nmResultCtl.Name));
            }
            if (m_nmProtocolCtl != null)
            {
                m_nmProtocolCtl.RegSaveSettings(m_regKey.CreateSubKey(m_nmProtocolCtl.Name));
            }
        }

        /// <summary>
        /// Same routing as RegSaveSettings, but loading. Because it also stores regKey, calling it
        /// before the first activation lets the Create methods that use m_regKey without a null
        /// test succeed. Missing subkeys are created empty instead of failing.
        /// </summary>
        public void RegLoadSettings(Microsoft.Win32.RegistryKey regKey)
        {
            m_regKey = regKey;

            if (m_nmProjSettingsCtl != null)
            {
                m_nmProjSettingsCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmProjSettingsCtl.Name));
            }
            if (m_nmParamStudiesCtl != null)
            {
                m_nmParamStudiesCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmParamStudiesCtl.Name));
            }
            if (m_nmTaskSettingCtl != null)
            {
                m_nmTaskSettingCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmTaskSettingCtl.Name));
            }
            if (m_nmStatusCtl != null)
            {
                m_nmStatusCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmStatusCtl.Name));
            }
            if (m_nmResultCtl != null)
            {
                m_nmResultCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmResultCtl.Name));
            }
            if (m_nmProtocolCtl != null)
            {
                m_nmProtocolCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmProtocolCtl.Name));
            }
        }
        #endregion

        #region Control Handlers
        /// <summary>
        /// returns control with specified index
        /// </summary>
        /// <param name="nmnsCtlIndex"></param>
        /// <returns></returns>
        public Control ControlByIndex(nmNvgState nmnsCtlIndex)
        {
            // Several states share one child: the three parametric study states map to the
            // parametric studies control, and the status, settings and finding states map to the
            // status control. Only the task settings states create their control on demand; every
            // other branch returns null while its child does not exist yet. Unlisted states, such
            // as ncsNone, fall through to null.
            switch (nmnsCtlIndex)
            {
                case nmNvgState.ncsRun        : return m_nmProjSettingsCtl;

                case nmNvgState.ncsParamStudy :
                case nmNvgState.ncsParamStudyTable:
                case nmNvgState.ncsParamStudyGrid:
                    return m_nmParamStudiesCtl;

                case nmNvgState.ncsParams:
                case nmNvgState.ncsParamsDefault:

                    if (m_nmTaskSettingCtl == null)
                    {
                        // Creation here is the only side effect of this lookup; it is done with
                        // drawing suspended, needs m_regKey set, and feeds the new child the
                        // shared project info.
                        this.m_RedrawDriver.SetRedraw(false);
                        CreateTaskSettingCtl();
                        m_nmTaskSettingCtl.ProjInfoUpdate(ref m_ProjInfo);
                        this.m_RedrawDriver.SetRedraw(true);
                    }

                    return m_nmTaskSettingCtl;

                case nmNvgState.ncsStatus     :
                case nmNvgState.ncsSettings   :
                case nmNvgState.ncsFinding    :
                case nmNvgState.ncsFindingPost:
                    return m_nmStatusCtl;

                case nmNvgState.ncsModelPoint : return m_nmResultCtl;     
                case nmNvgState.ncsProtocol   : return m_nmProtocolCtl;  
            }

            return null;
        }

        /// <summary>
        /// Refreshes only the child that belongs to one state, and only if that child already
        /// exists; nothing is created here. Exceptions are logged and swallowed, and the begin and
        /// end log entries are written in every case.
        /// </summary>
        public void ProjInfoUpdateCtl(nmNvgState nmnsCtlIndex, ref nmProjInfoCls nmProjInfo)
        {
            nmShared.SharedLog.AddToLog(string.Format("nmDetailCtl.ProjInfoUpdateCtl(({0}) begin", nmnsCtlIndex));

            try
            {
                switch (nmnsCtlIndex)
                {
                    case nmNvgState.ncsRun        :
                        if (m_nmProjSettingsCtl != null)
                            m_nmProjSettingsCtl.ProjInfoUpdate(ref nmProjInfo);
                        break;
                        
                    // The grid state is passed on, so the parametric studies child is refreshed
                    // with that state.
                    case nmNvgState.ncsParamStudyGrid : 
                        if (m_nmParamStudiesCtl != null)
                            m_nmParamStudiesCtl.ProjInfoUpdate(ref nmProjInfo, nmnsCtlIndex);
                        break;
                    case nmNvgState.ncsParamStudy :
                        // Refreshed in the state the view was last shown in, so a parametric view
                        // is not switched to the single-calculation one.
                        if (m_nmParamStudiesCtl != null)
                            m_nmParamStudiesCtl.ProjInfoUpdate(ref nmProjInfo);
                        break;
                    case nmNvgState.ncsParams :
                        
                        if (m_nmTaskSettingCtl != null)
                            m_nmTaskSettingCtl.ProjInfoUpdate(ref nmProjInfo);
                        break;
                    
                    // The status child is refreshed from m_ProjInfo; when called through
                    // ProjInfoUpdate, that is the same object as the argument.
                    case nmNvgState.ncsStatus :
                    case nmNvgState.ncsSettings :
                    case nmNvgState.ncsFinding:
                    case nmNvgState.ncsFindingPost :
                        if (m_nmStatusCtl != null && m_nmStatusCtl.Handle != System.IntPtr.Zero)
                            m_nmStatusCtl.ProjInfoUpdate(ref m_ProjInfo);
                        break;
                    
                    // The results child also receives m_nmNvgState, the state shown now, and
                    // false, whereas ActivateControl passes ncsModelPoint and true.
                    case nmNvgState.ncsModelPoint :
                        if (m_nmResultCtl != null)
                            m_nmResultCtl.ProjInfoUpdate(ref nmProjInfo, m_nmNvgState, false);
                        break;
                    case nmNvgState.ncsProtocol :
                        if (m_nmProtocolCtl != null)
                            m_nmProtocolCtl.ProjInfoUpdate(ref nmProjInfo);
                        break;
                }
            }
            catch (System.Exception e)
            {
                SharedLog.AddToLog("nmDetailCtl.ProjInfoUpdateCtl", e, true);
            }
            finally
            {
                nmShared.SharedLog.AddToLog("nmDetailCtl.ProjInfoUpdateCtl end");
            }
        
        }

        /// <summary>
        /// Refreshes just the child for the state shown now; with ncsNone no case matches and
        /// nothing happens.
        /// </summary>
        public void ProjInfoUpdateCtl(ref nmProjInfoCls nmProjInfo)
        {
            ProjInfoUpdateCtl(this.CurrentNvgStatus, ref nmProjInfo);
        }

        /// <summary>
        /// Replaces the shared project info and refreshes each existing child in a fixed order:
        /// project settings, status, parametric studies, task settings, results, protocol. Only
        /// this control's own dirty flag is cleared afterwards; the children's flags stay as their
        /// refreshes left them.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmProjInfo)
        {
            m_ProjInfo = nmProjInfo;

            ProjInfoUpdateCtl(nmNvgState.ncsRun, ref nmProjInfo);

            ProjInfoUpdateCtl(nmNvgState.ncsStatus , ref nmProjInfo);

            ProjInfoUpdateCtl(nmNvgState.ncsParamStudy, ref nmProjInfo);

            ProjInfoUpdateCtl(nmNvgState.ncsParams, ref nmProjInfo);

            ProjInfoUpdateCtl(nmNvgState.ncsModelPoint, ref nmProjInfo);

            ProjInfoUpdateCtl(nmNvgState.ncsProtocol, ref nmProjInfo);

            this.SetDirty(false);
        }

        /// <summary>
        /// Reads true if this control or any existing child is dirty. Setting false clears every
        /// existing child and then this control; setting true marks only this control and leaves
        /// the children alone.
        /// </summary>
        public bool IsDirty
        {
            get { 	return m_bIsDirty ||
                     (m_nmProjSettingsCtl != null && m_nmProjSettingsCtl.IsDirty) ||
                     (m_nmParamStudiesCtl != null && m_nmParamStudiesCtl.IsDirty) ||
                     (m_nmTaskSettingCtl  != null && m_nmTaskSettingCtl.IsDirty)  ||
                     (m_nmResultCtl       != null && m_nmResultCtl.IsDirty)       ||
                     (m_nmProtocolCtl     != null && m_nmProtocolCtl.IsDirty)     ||
                     (m_nmStatusCtl       != null && m_nmStatusCtl.IsDirty); }
            set 
            { 
                if (value == false)
                {
                    if (m_nmProjSettingsCtl != null)
                        m_nmProjSettingsCtl.IsDirty = value;

                    if (m_nmParamStudiesCtl != null)
                        m_nmParamStudiesCtl.IsDirty = value;

                    if (m_nmTaskSettingCtl != null)
                        m_nmTaskSettingCtl.IsDirty = value;

                    if (m_nmResultCtl != null)
					    m_nmResultCtl.IsDirty = value;

                    if (m_nmProtocolCtl != null)
                        m_nmProtocolCtl.IsDirty = value;

                    if (m_nmStatusCtl != null)
					    m_nmStatusCtl.IsDirty = value;
                }
                SetDirty(value);		
            }
        }
        /// <summary>
        /// Reads and writes the border of the inner panel that holds the views.
        /// </summary>
        public System.Windows.Forms.BorderStyle BorderStyle
        {
            get { return pnlMain.BorderStyle; }
            set { pnlMain.BorderStyle  = value; }
        }
        /// <summary>
        /// Sets only the local flag; unlike the IsDirty setter, it never touches the children.
        /// </summary>
        protected void SetDirty(bool bIsDirty)
        {
            m_bIsDirty = bIsDirty;
        }

        /// <summary>
        /// Lazy accessors: each creates its child on first read. Apart from the status child, which
        /// refreshes itself while being created, a child created here has not yet received
        /// m_ProjInfo. Creating the project settings, task settings or results child this way needs
        /// m_regKey set.
        /// </summary>
        public nmProjSettings.nmProjSettingsCtl   GetProjSettingsCtl  { get 
            { 
                if (m_nmProjSettingsCtl == null)
                    CreateProjSettingsCtl();
                return m_nmProjSettingsCtl; }}

        public nmStatus.nmStatusCtl               GetStatusCtl        { get 
            { 
                if (m_nmStatusCtl == null)
                    CreateStatusCtl();
                return m_nmStatusCtl; }}

        public nmParamStudies.nmParamStudiesCtl   GetParamStudiesCtl  { get 
            { 
                if (m_nmParamStudiesCtl == null)
                    CreateParamStudiesCtl();
                return m_nmParamStudiesCtl; }}

        public nmResult.nmResultCtl               GetResultCtl        { get 
            { 
                if (m_nmResultCtl == null)
                    CreateResultCtl();
                return m_nmResultCtl; }}

        public nmTaskSetting.nmTaskSettingCtl     GetTaskSettingsCtl  { get
            {
                if (m_nmTaskSettingCtl == null)
                    CreateTaskSettingCtl();
                return m_nmTaskSettingCtl; } }


        //----------------------------------------------
        // imageLists support
        /// <summary>
        /// Gets or sets the images associated with the menu.
        /// </summary>
        /// <value>
        ///	A <see cref="T:System.Windows.Forms.ImageList"></see> that stores the images displayed on the menu.
        /// </value>
        [
        Browsable(false),
        Bindable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public ImageList MenuImageList
        {
            // Reading the list creates the parametric studies child if needed and returns that
            // child's list, which need not be the list last assigned here. Any exception is logged
            // and null is returned.
            get
            { 
                try {
                    return GetParamStudiesCtl.MenuImageList; }
                catch  (System.Exception e)
                {
                    SharedLog.AddToLog("nmDetaidCtl. get MenuImageList.", e, true);
                    return null;
                }
            }
            // Only stored for children created afterwards; existing children are not updated.
            set {
                this._currentImageList  = value; }
        }

        /// <summary>
        /// Switches the visible child to nmNvg. The outgoing child, found from the state still held
        /// in m_nmNvgState, gets its deactivation hook and is hidden. Subscribers are told, the
        /// state is updated, every child is hidden and the current parametric study is saved or
        /// restored. The target child is then created, refreshed, shown, enabled and given its
        /// activation hook. Errors go to a message box instead of being thrown, and drawing is
        /// restored in every case.
        /// </summary>
        public void ActivateControl(nmNvgState nmNvg)
        {
            SharedLog.AddToLog(string.Format("nmDetailCtl.ActivateControl begin: {0}", nmNvg)); 

            // удаление предыдущего контрола
            Control ctlDeactivateCtrl = this.ControlByIndex(m_nmNvgState);

            // The lookup above runs before drawing is suspended, and for the task settings states
            // it can create that child. The same variable is reused further down to hold the child
            // being activated.
            m_RedrawDriver.SetRedraw(false);
            try
            {
                // The outgoing child is hidden only after its hook has run.
                if (ctlDeactivateCtrl != null)
                {
                    (ctlDeactivateCtrl as IDetailControl).DoBeforeDeActivateControl();

                    nmShared.SharedLog.AddToLog("nmDetailCtl.ActivateControl after DoBeforeDeActivateControl");

                    ctlDeactivateCtrl.Visible = false;
                }

                // Reactivating the state already shown is only logged; the full switch still runs,
                // so the same child is deactivated, refreshed and activated again.
                if (m_nmNvgState == nmNvg && m_nmNvgState != nmNvgState.ncsNone)
                {
                    // проверяем на всякий случай
                    nmShared.SharedLog.AddToLog(
                        string.Format("WARNING! nmDetailCtl.ActivateControl. Повторный вызов активации для контрола: {0}", m_nmNvgState)); 
                }


                RaiseBeforeActivateControl(nmNvg);
                nmShared.SharedLog.AddToLog("nmDetailCtl.ActivateControl after RaiseBeforeActivateControl");

                // The old state is kept for the parametric study bookkeeping below. m_nmNvgState
                // may change only after RaiseBeforeActivateControl, which reads it as the old
                // state.
                nmNvgState nmOldNvg = m_nmNvgState;
                m_nmNvgState = nmNvg;

                // All existing children are hidden, not just the outgoing one, so at most one view
                // is visible after the switch.
                if (this.m_nmProjSettingsCtl != null)
                    this.m_nmProjSettingsCtl.Visible = false;
                if (m_nmParamStudiesCtl != null)
                    this.m_nmParamStudiesCtl.Visible = false;
                if (m_nmTaskSettingCtl != null)
                    this.m_nmTaskSettingCtl.Visible = false;
                if (m_nmStatusCtl != null)
                    this.m_nmStatusCtl.Visible = false;
                if (m_nmResultCtl != null)
                    this.m_nmResultCtl.Visible = false;
                if (m_nmProtocolCtl != null)
                    this.m_nmProtocolCtl.Visible = false;

                // The bookkeeping is skipped when no project is loaded or when the target is
                // ncsNone.
                if (m_ProjInfo != null && nmNvg != nmNvgState.ncsNone)
                {
                    /// Для всех контролов используется одна запись в m_ProjInfo для обозначения текущей записи. 
                    /// Когда контрол ControlСurrent специализируется на работе с записями одного из типа Group1 (G1)
                    /// тогда он выставляет для всех контрол в m_ProjInfo текущее значение в конкретную запись из множества G1
                    /// Однако, когда  новый контрол специализируется на работе с записями из множества G2, то нам надо
                    /// сделать следующее:
                    ///  1) запомнить в каком именно элементе множества G1 мы были в момент перехода с ControlСurrent на контрол,
                    ///     использующий записи множества G2
                    ///  2) при обратном переходе, например, ControlCalculated, мы должны использовать ту запись, которая
                    ///     соответствует записи G2 ранее сохраненной.

                    if (nmNvgState.ncsParamStudy == nmNvg || nmNvgState.ncsFinding == nmNvg)
                    {
                        // Entering the pair ncsParamStudy and ncsFinding from outside it saves the
                        // current task id and makes the selective study current. Example: from
                        // ncsRun with idCurrentParamTask 7, idOldCurrentMainParamTask becomes 7.
                        // Moving between the two paired states saves nothing, so the id saved on
                        // first entry survives; an undefined current id skips the step.
                        if (nmNvgState.ncsParamStudy != nmOldNvg && 
                            nmNvgState.ncsFinding != nmOldNvg &&
                            m_ProjInfo.idCurrentParamTask != nmProjInfoCls.UNDEFINED_ID)
                        {
                            // save
                            m_ProjInfo.idOldCurrentMainParamTask = m_ProjInfo.idCurrentParamTask;
                            // set
                            m_ProjInfo.SetCurrentParametricStudy(m_ProjInfo.GetParametricStudy_Selective(true));
                        }
                    }
                    else
                    {
                        // backwards:
                        // m_nmNvgState = from ncsParamstudy or ncsFinding
                        if (nmNvgState.ncsParamStudy == nmOldNvg || nmNvgState.ncsFinding == nmOldNvg)
                        {
                            // Leaving the pair for another state restores the saved study when its
                            // id differs from the current one. Continuing the example, if
                            // selecting the selective study made idCurrentParamTask 12, returning
                            // to ncsRun looks up study 7 and makes it current again; if the id is
                            // still 7, nothing changes.
                            if (nmNvgState.ncsParamStudy != nmNvg &&
                                nmNvgState.ncsFinding != nmNvg &&
                                m_ProjInfo.idOldCurrentMainParamTask != m_ProjInfo.idCurrentParamTask)
                            {
                                m_ProjInfo.SetCurrentParametricStudy(
                                    m_ProjInfo.GetParametricStudy(m_ProjInfo.idOldCurrentMainParamTask, true));
                            }
                        }
                    }
                }

                // Each case creates its child if needed, refreshes it with the shared project info
                // and keeps it in ctlDeactivateCtrl, so that it is shown below.
                switch (nmNvg)
                {
                    case nmNvgState.ncsRun        : 
                        CreateProjSettingsCtl(); 
                        m_nmProjSettingsCtl.ProjInfoUpdate(ref m_ProjInfo); 
                        ctlDeactivateCtrl = m_nmProjSettingsCtl;
                        break;
                    
                    // Both states go to the parametric studies child, which also receives the
                    // target state.
                    case nmNvgState.ncsParamStudy	: 
                    case nmNvgState.ncsParamStudyGrid: 
                        CreateParamStudiesCtl(); 
                        m_nmParamStudiesCtl.ProjInfoUpdate(ref m_ProjInfo, nmNvg); 
                        ctlDeactivateCtrl = m_nmParamStudiesCtl;
                        break;

                    case nmNvgState.ncsParams	: 
                        CreateTaskSettingCtl(); 
                        m_nmTaskSettingCtl.ProjInfoUpdate(ref m_ProjInfo); 
                        ctlDeactivateCtrl = m_nmTaskSettingCtl;
                        break;
                    
                    case nmNvgState.ncsSettings   : 
                    case nmNvgState.ncsFinding    :
                    case nmNvgState.ncsFindingPost: 
                        // The status child is refreshed first, so its UiType is checked only after
                        // the refresh has had a chance to set it.
                        CreateStatusCtl(); 
                        m_nmStatusCtl.ProjInfoUpdate(ref m_ProjInfo);

                        // Falls back to a UiType derived from the target state: ncsFinding gives
                        // Parametric, ncsSettings gives Selective, and ncsFindingPost gives
                        // OptimAuto.
                        if (m_nmStatusCtl.UiType == nmProjInfo.StatusShowUiType.None)
                        {
                            // иногда получаем сообщения, что UiType не установлен:
                            nmShared.SharedLog.AddToLogAssert("nmDetailCtl.ActivateControl. StatusShowUiType.None == UiType");

                            m_nmStatusCtl.SetCurStudyType(
                                nmNvg == nmNvgState.ncsFinding ?    nmProjInfo.StatusShowUiType.Parametric :
                                (nmNvg == nmNvgState.ncsSettings ?  nmProjInfo.StatusShowUiType.Selective : 
                                (nmNvg == nmNvgState.ncsFindingPost ? 
                                            nmProjInfo.StatusShowUiType.OptimAuto : nmProjInfo.StatusShowUiType.None)), false);
                        }
                        

                        ctlDeactivateCtrl = m_nmStatusCtl;
                        break;

                    // Unlike ProjInfoUpdateCtl, activation passes ncsModelPoint and true to the
                    // results child.
                    case nmNvgState.ncsModelPoint : 
                        CreateResultCtl();
                        m_nmResultCtl.ProjInfoUpdate(ref m_ProjInfo, nmNvgState.ncsModelPoint, true); 
                        ctlDeactivateCtrl = m_nmResultCtl;
                        break;
                    case nmNvgState.ncsProtocol   : 
                        CreateProtocolCtl(); 
                        m_nmProtocolCtl.ProjInfoUpdate(ref m_ProjInfo); 
                        ctlDeactivateCtrl = m_nmProtocolCtl;
                        break;
                    // Any state without a case, ncsNone among them, leaves nothing active. The
                    // state becomes ncsNone and no child is shown, while the browser keeps
                    // whatever visibility it had.
                    default:
                        m_nmNvgState = nmNvgState.ncsNone;
                        ctlDeactivateCtrl = null;
                        break;
                }

                nmShared.SharedLog.AddToLog("nmDetailCtl.ActivateControl after case");

                // The browser is hidden only when a child is actually shown. Enabled is set
                // explicitly before the activation hook runs.
                if (ctlDeactivateCtrl != null)
                {
                    webBrowser.Visible = false;
                    ctlDeactivateCtrl.Visible = true;
                    
                    nmShared.SharedLog.AddToLog("nmDetailCtl.ActivateControl after ctl.Visible = true");

                    ctlDeactivateCtrl.Enabled = true;

                    (ctlDeactivateCtrl as IDetailControl).DoAfterActivateControl();

                    nmShared.SharedLog.AddToLog("nmDetailCtl.ActivateControl after DoAfterActivateControl");
                }
            }
            catch (System.Exception e)
            {
                // A failure in any step above ends in an error box with the message and stack
                // trace; the remaining steps of the switch are skipped, but drawing is still
                // restored.
                string strEx = "nmDetailCtl.ActivateControl. Message: " + e.Message + "\r\n" + e.StackTrace;
                nmMessageBox.ShowError(this, strEx);
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
                nmShared.SharedLog.AddToLog("nmDetailCtl.ActivateControl finally");
            }

            // иначе контрол не получит фокус
            if (ctlDeactivateCtrl != null)
            {
                // Runs after the finally block, so drawing is already back on; pending messages
                // are processed before focus is moved.
                Application.DoEvents();
                ctlDeactivateCtrl.Focus();
            }
            nmShared.SharedLog.AddToLog(string.Format("nmDetailCtl.ActivateControl end: {0}", nmNvg));
        }

 

        /// <summary>
        /// Returns at once if the child exists, so repeated calls create nothing new. Otherwise it
        /// builds the child hidden inside the panel and loads its settings from m_regKey, which
        /// must already be set. Its events are wired so that info and view changes go outward,
        /// calculation and main-verb requests reach the host's events, and reset requests reach the
        /// status child.
        /// </summary>
        protected void CreateProjSettingsCtl()
        {
            if (m_nmProjSettingsCtl != null)
                return;

            m_nmProjSettingsCtl = new nmProjSettingsCtl();
            m_nmProjSettingsCtl.Parent = pnlMain;
            m_nmProjSettingsCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            m_nmProjSettingsCtl.Location = new System.Drawing.Point(8, 80);
            m_nmProjSettingsCtl.Name = "m_nmProjSettingsCtl";
            m_nmProjSettingsCtl.Size = new System.Drawing.Size(64, 64);
            m_nmProjSettingsCtl.TabIndex = 1;

            m_nmProjSettingsCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmProjSettingsCtl.Name));

            m_nmProjSettingsCtl.Visible = false;
            m_nmProjSettingsCtl.ProjInfoChanged += new System.EventHandler(this.Controls_ProjInfoChanged);
            m_nmProjSettingsCtl.ProjViewChanged += new nmProjSettings.EventHandlerProjSettingsViewInfo(this.m_nmProjSettingsCtl_ProjViewChanged);

            m_nmProjSettingsCtl.ProjParamCalcNeed += new nmProjSettings.EventHandlerProjSettingsParamCalcNeed(this.nmProjSettingsCtl_ProjParamCalcNeed);
            m_nmProjSettingsCtl.BeforeProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc(this.nmProjSettingsCtl_BeforeProjParamCalc);
            m_nmProjSettingsCtl.RequestDoMainVerb +=new EventHandlerRequestDoMainVerb(nmProjSettingsCtl_RequestDoMainVerb);

            m_nmProjSettingsCtl.NeedResetParamsFromDefault += new EventHandler(nmProjSettingsCtl_NeedResetParamsFromDefault);

            m_nmProjSettingsCtl.OnResetModelProject += new nmProjSettings.OnResetModelProjectEventHandler
                        (nmProjSettingsCtl_OnResetModelProject);
            pnlMain.Controls.AddRange(new System.Windows.Forms.Control[] {m_nmProjSettingsCtl});

            // Assigned after the child joins the panel; a later MenuImageList assignment does not
            // reach it.
            m_nmProjSettingsCtl.MenuImageList = _currentImageList;
        }

        /// <summary>
        /// This handler and the status child's handler both pass the request straight to
        /// FireProjParamCalcNeed, so the host sees the same event whichever child asked.
        /// </summary>
        private RunCoreResults nmProjSettingsCtl_ProjParamCalcNeed(object sender, nmProjInfoCls projForParamCalc,
            out List<string> currentPointFilesTmpDirs)
        {
            return FireProjParamCalcNeed(projForParamCalc, out currentPointFilesTmpDirs);
        }

        private bool nmProjSettingsCtl_BeforeProjParamCalc(object sender, nmProjSettings.iosoModelLinksWithBtnsCtl.CalculateModes calcMode)
        {
            return RaiseBeforeProjParamCalc(sender, calcMode);
        }

        private bool nmProjSettingsCtl_RequestDoMainVerb(object sender, nmMainVerbs action, object objParams, bool ignoreEnabled)
        {
            return RaiseRequestDoMainVerb(sender, action, objParams, ignoreEnabled);
        }

        /// <summary>
        /// Reset requests from project settings reach the status child only if it exists; nothing
        /// is created for them.
        /// </summary>
        private void nmProjSettingsCtl_NeedResetParamsFromDefault(object sender, EventArgs e)
        {
            if (m_nmStatusCtl != null)
                m_nmStatusCtl.ResetParamsFromDefault();
        }

        /// <summary>
        /// Model project resets are passed to the status child only when it already exists.
        /// </summary>
        private void nmProjSettingsCtl_OnResetModelProject(object sender, nmModelInfo m)
        {
            if (m_nmStatusCtl != null)
                m_nmStatusCtl.RespondOnResetModelProject(m);
        }

        /// <summary>
        /// Unlike the project settings child, this one loads settings only when m_regKey is set, so
        /// it can be created before any registry call, for example by reading MenuImageList. Point
        /// copy requests and abnormal point dialogs go to the shared handlers that the results
        /// child also uses.
        /// </summary>
        protected void CreateParamStudiesCtl()
        {
            if (m_nmParamStudiesCtl != null)
                return;

            m_nmParamStudiesCtl = new nmParamStudiesCtl();
            m_nmParamStudiesCtl.Parent = pnlMain;
            m_nmParamStudiesCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            m_nmParamStudiesCtl.Location = new System.Drawing.Point(8, 8);
            m_nmParamStudiesCtl.Name = "m_nmParamStudiesCtl";
            m_nmParamStudiesCtl.Size = new System.Drawing.Size(64, 64);
            m_nmParamStudiesCtl.TabIndex = 0;
            if (m_regKey != null)
                m_nmParamStudiesCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmParamStudiesCtl.Name));

            m_nmParamStudiesCtl.Visible = false;
            m_nmParamStudiesCtl.ProjInfoChanged += new System.EventHandler(this.Controls_ProjInfoChanged);
            m_nmParamStudiesCtl.NeedCopyPointToStatus += new nmResult.SendProtocolPointEventHandler
                (this.Controls_NeedCopyPointToStatus);
            m_nmParamStudiesCtl.NeedCopyPointToInitialPoint += new nmResult.SendProtocolPointEventHandler
                (this.Controls_NeedCopyPointToInitialPoint);
            m_nmParamStudiesCtl.DialogShowAbnormalPointInfo +=
                    new nmGridProtocol.iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler(Controls_DialogShowAbnormalPointInfo);

            //
            pnlMain.Controls.AddRange(new System.Windows.Forms.Control[] { m_nmParamStudiesCtl });
            m_nmParamStudiesCtl.MenuImageList = this._currentImageList;
        }

        /// <summary>
        /// RegInfo is passed before anything else, so the new child has it from the start, and
        /// m_regKey must already be set. Control messages, info changes, view changes, and task
        /// modification and copy events are all relayed outward through this control's own events.
        /// </summary>
        protected void CreateTaskSettingCtl()
        {
            if (m_nmTaskSettingCtl != null)
                return;

            m_nmTaskSettingCtl = new nmTaskSettingCtl();
            m_nmTaskSettingCtl.SetRegInfo(RegInfo);

            m_nmTaskSettingCtl.Parent = pnlMain;
            m_nmTaskSettingCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            m_nmTaskSettingCtl.Location = new System.Drawing.Point(80, 152);
            m_nmTaskSettingCtl.Name = "m_nmTaskSettingCtl";
            m_nmTaskSettingCtl.Size = new System.Drawing.Size(64, 64);
            m_nmTaskSettingCtl.TabIndex = 5;

            m_nmTaskSettingCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmTaskSettingCtl.Name));
            m_nmTaskSettingCtl.Visible = false;
            m_nmTaskSettingCtl.OnControlMessage += new OnControlMessageEvent(this.Controls_OnControlMessage);
            m_nmTaskSettingCtl.ProjInfoChanged += new System.EventHandler(this.Controls_ProjInfoChanged);
            m_nmTaskSettingCtl.ProjViewChanged += new nmTaskSetting.EventHandlerTaskSettingsViewInfo(this.m_nmTaskSettingCtl_ProjViewChanged);

            m_nmTaskSettingCtl.CalculatedTaskModified += new EventHandlerCalculatedTaskModified(m_nmTaskSettingCtl_CalculatedTaskModified);
            m_nmTaskSettingCtl.CalculatedTaskCopied += new EventHandlerCalculatedTaskCopied(m_nmTaskSettingCtl_CalculatedTaskCopied);
            //
            pnlMain.Controls.AddRange(new System.Windows.Forms.Control[] { m_nmTaskSettingCtl });
            m_nmTaskSettingCtl.MenuImageList = this._currentImageList;
        }
        /// <summary>
        /// Loads settings only when m_regKey is set. Through NeedCurrentCtlProtocolPoint, the
        /// status child can ask for the current point of the results or parametric studies child.
        /// It is shown once and hidden again after joining the panel, and it is refreshed with
        /// m_ProjInfo before returning.
        /// </summary>
        protected void CreateStatusCtl()
        {
            if (m_nmStatusCtl != null)
                return;

            m_nmStatusCtl              = new nmStatus.nmStatusCtl();
            m_nmStatusCtl.Parent = pnlMain;
            m_nmStatusCtl.Dock   = System.Windows.Forms.DockStyle.Fill;
            m_nmStatusCtl.Location     = new System.Drawing.Point(80, 80);
            m_nmStatusCtl.Name                    = "m_nmStatusCtl";
            m_nmStatusCtl.Size                    = new System.Drawing.Size(64, 64);
            m_nmStatusCtl.TabIndex                = 4;
            if (m_regKey != null)
                m_nmStatusCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmStatusCtl.Name));
            m_nmStatusCtl.NeedCurrentCtlProtocolPoint += new nmStatus.NeedCurrentCtlProtocolPointEventHandler
                (m_nmStatusCtl_NeedCurrentCtlProtocolPoint);

            m_nmStatusCtl.Visible                 = false;
            m_nmStatusCtl.OnControlMessage        += new OnControlMessageEvent(this.Controls_OnControlMessage);
            m_nmStatusCtl.ProjInfoChanged         += new System.EventHandler(this.Controls_ProjInfoChanged);
            m_nmStatusCtl.ProjViewChanged         += new System.EventHandler(this.m_nmStatusCtl_ProjViewChanged);
            m_nmStatusCtl.ProjParamCalcNeed       += new nmProjSettings.EventHandlerProjSettingsParamCalcNeed(this.m_nmStatusProjParamCalcNeed);

            pnlMain.Controls.AddRange            (new System.Windows.Forms.Control[] {m_nmStatusCtl});

            m_nmStatusCtl.Visible = true;
            m_nmStatusCtl.Visible = false;
            m_nmStatusCtl.ProjInfoUpdate(ref m_ProjInfo);
        }
        /// <summary>
        /// Needs m_regKey set. Its point copy and abnormal point events use the same handlers as
        /// the parametric studies child, and those handlers tell the two senders apart by type.
        /// </summary>
        protected void CreateResultCtl()
        {
            if (m_nmResultCtl != null)
                return;

            m_nmResultCtl               = new nmResult.nmResultCtl();
            m_nmResultCtl.Parent        = pnlMain;
            m_nmResultCtl.Dock          = System.Windows.Forms.DockStyle.Fill;
            m_nmResultCtl.Location      = new System.Drawing.Point(80, 8);
            m_nmResultCtl.Name                     = "m_nmResultCtl";
            m_nmResultCtl.Size                     = new System.Drawing.Size(64, 64);
            m_nmResultCtl.TabIndex                 = 3;

            m_nmResultCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmResultCtl.Name));

            m_nmResultCtl.Visible                  = false;
            m_nmResultCtl.ProjInfoChanged          += new System.EventHandler(this.Controls_ProjInfoChanged);
            m_nmResultCtl.ProjViewChanged          += new System.EventHandler(this.m_nmResultCtl_ProjViewChanged);
            m_nmResultCtl.NeedCopyPointToStatus    += new nmResult.SendProtocolPointEventHandler
                (this.Controls_NeedCopyPointToStatus);
            m_nmResultCtl.NeedCopyPointToInitialPoint += new nmResult.SendProtocolPointEventHandler
                (this.Controls_NeedCopyPointToInitialPoint);
            m_nmResultCtl.DialogShowAbnormalPointInfo +=
                        new nmGridProtocol.iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler(Controls_DialogShowAbnormalPointInfo);

            pnlMain.Controls.AddRange             (new System.Windows.Forms.Control[] {m_nmResultCtl});
            m_nmResultCtl.MenuImageList = this._currentImageList;
        }
        /// <summary>
        /// Needs m_regKey set; only project info changes are subscribed, and no image list is
        /// passed.
        /// </summary>
        protected void CreateProtocolCtl()
        {
            if (m_nmProtocolCtl != null)
                return;

            m_nmProtocolCtl             = new nmProtocol.nmProtocolCtl();
            m_nmProtocolCtl.Parent      = pnlMain;
            m_nmProtocolCtl.Dock        = System.Windows.Forms.DockStyle.Fill;
            m_nmProtocolCtl.Location    = new System.Drawing.Point(8, 152);
            m_nmProtocolCtl.Name                    = "m_nmProtocolCtl";
            m_nmProtocolCtl.Size                    = new System.Drawing.Size(64, 64);
            m_nmProtocolCtl.TabIndex                = 2;

            m_nmProtocolCtl.RegLoadSettings(m_regKey.CreateSubKey(m_nmProtocolCtl.Name));
            m_nmProtocolCtl.Visible                 = false;
            m_nmProtocolCtl.ProjInfoChanged         += new System.EventHandler(this.Controls_ProjInfoChanged);

            pnlMain.Controls.AddRange(new System.Windows.Forms.Control[] {m_nmProtocolCtl});
        }
        #endregion

        #region event handlers

        /// <summary>
        /// Every child's info change bubbles out. When it comes from project settings, an existing
        /// status child is refreshed first, so it reflects the change before outside handlers run.
        /// </summary>
        private void Controls_ProjInfoChanged(object sender, EventArgs e)
        {
            if (m_nmStatusCtl != null && sender is nmProjSettings.nmProjSettingsCtl)
                this.m_nmStatusCtl.ProjInfoUpdate(ref m_ProjInfo);
            this.FireProjInfoChanged();
        }

        /// <summary>
        /// Wraps the project settings view info and copies its current object to the top level of
        /// the wrapper.
        /// </summary>
        private void m_nmProjSettingsCtl_ProjViewChanged(object sender, nmProjInfo.nmProjSettingsViewInfo e)
        {
            nmDetailViewInfo dvi = new nmDetailViewInfo();

            dvi.ProjSettings = e;
            dvi.objCurrent= e.objCurrent;

            this.FireProjViewChanged(dvi);
        }

        /// <summary>
        /// Same wrapping for task settings view info, with its current object copied alongside.
        /// </summary>
        private void m_nmTaskSettingCtl_ProjViewChanged(object sender, nmProjInfo.nmTaskSettingsViewInfo e)
        {
            nmDetailViewInfo dvi = new nmDetailViewInfo();

            dvi.TaskSettings = e;
            dvi.objCurrent = e.objCurrent;
            
            this.FireProjViewChanged(dvi);
        }

        /// <summary>
        /// The results and status children send plain EventArgs, so the wrapper's current object is
        /// the sending control itself.
        /// </summary>
        private void m_nmResultCtl_ProjViewChanged(object sender, EventArgs e)
        {
            nmDetailViewInfo dvi = new nmDetailViewInfo();
            dvi.objCurrent = sender;

            this.FireProjViewChanged(dvi);

        }

        /// <summary>
        /// Creates and refreshes the status child when it is missing, then hands it the point
        /// tagged with its origin: ncsResultsPoint from the results child, ncsParamStudiesPoint
        /// from the parametric studies child, and ncsNone from any other sender. callIndex is
        /// passed through unchanged.
        /// </summary>
        private void Controls_NeedCopyPointToStatus(object sender, nmProtocolPoint p, int callIndex)
        {
            if (m_nmStatusCtl == null)
            {
                CreateStatusCtl();
                m_nmStatusCtl.ProjInfoUpdate(ref m_ProjInfo);
            }

            this.m_nmStatusCtl.SetCurrentProtocolPointData(
                sender is nmResult.nmResultCtl ? ModelLinksSources.ncsResultsPoint : (
                sender is nmParamStudies.nmParamStudiesCtl ? ModelLinksSources.ncsParamStudiesPoint : ModelLinksSources.ncsNone),
                                    p, null, true, callIndex);
        }

        /// <summary>
        /// Creates and refreshes the task settings child when it is missing, which needs m_regKey
        /// set, then adds the point as an initial point.
        /// </summary>
        private void Controls_NeedCopyPointToInitialPoint(object sender, nmProtocolPoint p, int callIndex)
        {
            if (m_nmTaskSettingCtl == null)
            {
                CreateTaskSettingCtl();
                m_nmTaskSettingCtl.ProjInfoUpdate(ref m_ProjInfo);
            }

            this.m_nmTaskSettingCtl.AddInitialPoint(p);
        }

        /// <summary>
        /// Keeps the child as sender, so host handlers can tell which view raised it.
        /// </summary>
        private void Controls_DialogShowAbnormalPointInfo(object sender, nmProtocolPoint p)
        {
            if (DialogShowAbnormalPointInfo != null)
                DialogShowAbnormalPointInfo(sender, p);
        }

        private void m_nmStatusCtl_ProjViewChanged(object sender, EventArgs e)
        {
            nmDetailViewInfo dvi = new nmDetailViewInfo();
            dvi.objCurrent = sender;

            this.FireProjViewChanged(dvi);
        }

        private RunCoreResults m_nmStatusProjParamCalcNeed(object sender, nmProjInfoCls projForParamCalc,
            out List<string> currentPointFilesTmpDirs)
        {
            return FireProjParamCalcNeed(projForParamCalc, out currentPointFilesTmpDirs);
        }

        /// <summary>
        /// Answers the status child's request for the point selected in another view. It returns
        /// null when the requested child does not exist yet or when the source is neither
        /// ncsResults nor ncsParamStudies, and it never creates a child.
        /// </summary>
        private iosoProjectDataPoint m_nmStatusCtl_NeedCurrentCtlProtocolPoint(object sender, ModelLinksSources source )
        {
            switch (source)
            {
                case ModelLinksSources.ncsResults : 
                    return (m_nmResultCtl == null) ? null : m_nmResultCtl.CurrentPoint; 
                case ModelLinksSources.ncsParamStudies : 
                    return (m_nmParamStudiesCtl == null) ? null : m_nmParamStudiesCtl.CurrentPoint;
            }
            return null;
        }
        private void m_nmTaskSettingCtl_CalculatedTaskModified(object sender, nmTaskModifyType e)
        {
            FireCalculatedTaskModified(e);    
        }

        private void m_nmTaskSettingCtl_CalculatedTaskCopied(object sender)
        {
            FireCalculatedTaskCopied();
        }
        #endregion

        #region Recalc of everyone's

        /// <summary>
        /// Carries control messages from the task settings and status children outward.
        /// </summary>
        public event nmSharedConst.OnControlMessageEvent OnControlMessage;

        /// <summary>
        /// Delivered through MTDelegate.Invoke with this control, not the child, as sender; nothing
        /// happens without subscribers.
        /// </summary>
        protected virtual void RaiseOnControlMessage(iosoControlMessage code, object arg)
        {
            if (OnControlMessage != null)
                MTDelegate.Invoke(OnControlMessage, new object[] { this, code, arg });
        }

        private void Controls_OnControlMessage(object sender, iosoControlMessage code, object arg)
        {
            RaiseOnControlMessage(code, arg);
        }


        /// <summary>
        /// Always goes through Control.Invoke, which blocks until the UI thread has run the work
        /// and runs it directly when already on that thread; the control's handle must exist for
        /// this to work.
        /// </summary>
        public void RaiseBeforeStartCalculate()
        {
            this.Invoke(new MethodInvoker(RaiseBeforeStartCalculateSafe));
        }
        /// <summary>
        /// Prepares every child for a calculation. Each missing child is created and refreshed
        /// first, so all six exist afterwards, which needs m_regKey set; then
        /// DoBeforeStartCalculate runs on each in a fixed order. Nothing happens when no project is
        /// loaded.
        /// </summary>
        public void RaiseBeforeStartCalculateSafe()
        {
            if (m_ProjInfo == null)
                return;

            if (m_nmProjSettingsCtl == null)
            {
                CreateProjSettingsCtl();
                m_nmProjSettingsCtl.ProjInfoUpdate(ref m_ProjInfo);
            }

            if (m_nmProjSettingsCtl != null)
                m_nmProjSettingsCtl.DoBeforeStartCalculate();

            if (m_nmParamStudiesCtl == null)
            {
                CreateParamStudiesCtl();
                m_nmParamStudiesCtl.ProjInfoUpdate(ref m_ProjInfo);
            }

            if (m_nmParamStudiesCtl != null)
                m_nmParamStudiesCtl.DoBeforeStartCalculate();

            if (m_nmTaskSettingCtl == null)
            {
                CreateTaskSettingCtl();
                m_nmTaskSettingCtl.ProjInfoUpdate(ref m_ProjInfo);
            }

            if (m_nmTaskSettingCtl != null)
                m_nmTaskSettingCtl.DoBeforeStartCalculate();

            if (m_nmStatusCtl == null)
            {
                CreateStatusCtl();
                m_nmStatusCtl.ProjInfoUpdate(ref m_ProjInfo);
            }

            if (m_nmStatusCtl != null)
                m_nmStatusCtl.DoBeforeStartCalculate();

            if (m_nmResultCtl == null)
            {
                CreateResultCtl();
                // The results child is refreshed here with ncsUndef and false, unlike at the other
                // call sites.
                m_nmResultCtl.ProjInfoUpdate(ref m_ProjInfo, nmNvgState.ncsUndef, false);
            }

            if (m_nmResultCtl != null)
                m_nmResultCtl.DoBeforeStartCalculate();
		
            if (m_nmProtocolCtl == null)
            {
                CreateProtocolCtl();
                m_nmProtocolCtl.ProjInfoUpdate(ref m_ProjInfo);
            }

            if (m_nmProtocolCtl != null)
                m_nmProtocolCtl.DoBeforeStartCalculate();

        }

        /// <summary>
        /// Unlike the start path, this checks InvokeRequired and calls directly when already on the
        /// UI thread.
        /// </summary>
        public void RaiseAfterStopCalculate(bool isParamCalc)
        {
            if (this.InvokeRequired)   
                this.Invoke(new MethodInvoker(() => RaiseAfterStopCalculateSafe(isParamCalc)));   
            else   
                RaiseAfterStopCalculateSafe(isParamCalc);
        }
        /// <summary>
        /// Touches only children that already exist. The parametric studies child is told only
        /// after a parametric calculation, and the results child only after any other kind; the
        /// rest hear about both.
        /// </summary>
        public void RaiseAfterStopCalculateSafe(bool isParamCalc)
        {
            if (m_ProjInfo == null)
                return;

            if (m_nmProjSettingsCtl != null)
                m_nmProjSettingsCtl.DoAfterStopCalculate();

            if (isParamCalc && m_nmParamStudiesCtl != null)
                m_nmParamStudiesCtl.DoAfterStopCalculate();

            if (m_nmTaskSettingCtl != null)
                m_nmTaskSettingCtl.DoAfterStopCalculate();

            if (m_nmStatusCtl != null)
                m_nmStatusCtl.DoAfterStopCalculate();

            if (!isParamCalc && m_nmResultCtl != null)
                m_nmResultCtl.DoAfterStopCalculate();

            if (m_nmProtocolCtl != null)
                m_nmProtocolCtl.DoAfterStopCalculate();
        
        }

        /// <summary>
        /// Packs the arguments for Control.Invoke, so SendNotificationSafe runs on the UI thread
        /// while the caller waits.
        /// </summary>
        public void SendNotification(nmNvgState nmNvg, DetailControlNotificationCode dcnc, object oVal)
        {
            object[] args = 
            {
                nmNvg, dcnc, oVal
            };
            this.Invoke(new SendNotificationDelegate(SendNotificationSafe), args);
        }

        /// <summary>
        /// Routes by target state, and ncsUndef reaches every existing child. ncsRun goes to
        /// project settings; ncsParamStudyTable and ncsParamStudyGrid go to parametric studies;
        /// ncsParams and ncsParamsDefault go to task settings. ncsSettings, ncsFinding and
        /// ncsFindingPost go to status, ncsModelPoint goes to results and ncsProtocol goes to
        /// protocol. Nothing is sent without a project.
        /// </summary>
        public void SendNotificationSafe(nmNvgState nmNvg, DetailControlNotificationCode dcnc, object oVal)
        {
            // An exception from any child ends the routing silently, so children later in the
            // order are not notified.
            try
            {
                if (m_ProjInfo == null)
                    return;
                if (nmNvg == nmNvgState.ncsRun || nmNvg == nmNvgState.ncsUndef)
                {
                    if (m_nmProjSettingsCtl != null)
                        m_nmProjSettingsCtl.OnReceiveNotification(dcnc, oVal);
                }

                if (nmNvg == nmNvgState.ncsParamStudyTable || nmNvg == nmNvgState.ncsParamStudyGrid ||
                    nmNvg == nmNvgState.ncsUndef)
                {
                    if (m_nmParamStudiesCtl != null)
                        m_nmParamStudiesCtl.OnReceiveNotification(dcnc, oVal);
                }
                if (nmNvg == nmNvgState.ncsParams || nmNvg == nmNvgState.ncsParamsDefault ||
                    nmNvg == nmNvgState.ncsUndef)
                {
                    if (m_nmTaskSettingCtl != null)
                        m_nmTaskSettingCtl.OnReceiveNotification(dcnc, oVal);
                }

                if (nmNvg == nmNvgState.ncsFindingPost 
                    || nmNvg == nmNvgState.ncsFinding || nmNvg == nmNvgState.ncsSettings 
                    || nmNvg == nmNvgState.ncsUndef)
                {
                    if (m_nmStatusCtl != null)
                        m_nmStatusCtl.OnReceiveNotification(dcnc, oVal);
                }

                if (nmNvg == nmNvgState.ncsModelPoint || nmNvg == nmNvgState.ncsUndef)
                {
                    if (m_nmResultCtl != null)
                        m_nmResultCtl.OnReceiveNotification(dcnc, oVal);
                }

                if (nmNvg == nmNvgState.ncsProtocol || nmNvg == nmNvgState.ncsUndef)
                {
                    if (m_nmProtocolCtl != null)
                        m_nmProtocolCtl.OnReceiveNotification(dcnc, oVal);
                }
            }
            catch (Exception)
            {

            }
        
        }

        /// <summary>
        /// Sends two separate notifications, each waiting on the UI thread: first to the status
        /// child through ncsSettings, then to project settings through ncsRun. bBefore picks the
        /// before or the after code.
        /// </summary>
        public void OnCheckPing(bool bBefore)
        {
                SendNotification(nmNvgState.ncsSettings, 
                    (bBefore) ? (nmShared.DetailControlNotificationCode.dcncOnBeforeCheckPing) : 
                                (nmShared.DetailControlNotificationCode.dcncOnAfterCheckPing), 
                    null);

                SendNotification(nmNvgState.ncsRun, 
                    (bBefore) ? (nmShared.DetailControlNotificationCode.dcncOnBeforeCheckPing) : 
                                (nmShared.DetailControlNotificationCode.dcncOnAfterCheckPing), 
                    null);
        }

        /// <summary>
        /// Broadcasts the new auto refresh mode to all existing children as a boxed bool.
        /// </summary>
        public void OnAfterAutoRefreshModeSwitch(bool bRefreshAuto)
        {
            SendNotification(nmNvgState.ncsUndef, nmShared.DetailControlNotificationCode.dcncOnAfterAutoRefreshModeSwitch, bRefreshAuto);
        }

        /// <summary>
        /// Broadcasts a refresh request, with no value, to every existing child.
        /// </summary>
        public void OnRefreshNeed()
        {
            SendNotification(nmNvgState.ncsUndef, nmShared.DetailControlNotificationCode.dcncOnRefreshNeed, null);
        }

        /// <summary>
        /// Broadcasts the before-save code to every existing child, so each can react before the
        /// project is saved.
        /// </summary>
        public void OnBeforeSafe()
        {
            SendNotification(nmNvgState.ncsUndef, nmShared.DetailControlNotificationCode.dcncOnBeforeSave, null);
        }

        #endregion

        /// <summary>
        /// Only the results child receives the run status, and only if it has been created.
        /// </summary>
        public void SetIsTaskRunStatus(bool bIsTaskRun)
        {
            if (this.m_nmResultCtl != null)
                m_nmResultCtl.SetIsTaskRunStatus(bIsTaskRun);
        }

        /// <summary>
        /// Обновляем содержимое диалога таблицы (если она открыта)
        /// </summary>
        /// <param name="onlyIfVisible">TRUE - проверять - виден-ли диалог</param>
        public void PlmTableDlgUpdate(bool onlyIfVisible = true)
        {
            // Forwards to the child of the state shown now and expects that child to exist, as
            // ActivateControl leaves it. States with no case, such as ncsNone, do nothing.
            switch (m_nmNvgState)
            {
                case nmNvgState.ncsRun:
                    this.m_nmProjSettingsCtl.PlmTableDlgUpdate(onlyIfVisible);
                    break;

                case nmNvgState.ncsSettings:
                case nmNvgState.ncsFinding:
                case nmNvgState.ncsFindingPost:
                    this.m_nmStatusCtl.PlmTableDlgUpdate(onlyIfVisible);
                    break;

                case nmNvgState.ncsParamStudyTable:
                case nmNvgState.ncsParamStudyGrid:
                    this.m_nmParamStudiesCtl.PlmTableDlgUpdate(onlyIfVisible);
                    break;

                case nmNvgState.ncsParams:
                case nmNvgState.ncsParamsDefault:
                    this.m_nmTaskSettingCtl.PlmTableDlgUpdate(onlyIfVisible);
                    break;

                case nmNvgState.ncsModelPoint:
                    this.m_nmResultCtl.PlmTableDlgUpdate(onlyIfVisible);
                    break;

                case nmNvgState.ncsProtocol:
                    m_nmProtocolCtl.PlmTableDlgUpdate(onlyIfVisible);
                    break;
            }
        }
    }
}
