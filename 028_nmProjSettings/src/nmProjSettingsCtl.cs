/*
 * A host control that holds two child editors, an automatic one and a manual one, and shows at
 * most one of them according to the exchange type of the project it is given. ProjInfoUpdate
 * stores the project in m_ProjInfo, picks the visible child and hands the project to that child
 * only. Most IDetailControl calls, commands and lifecycle notifications are forwarded to the child
 * that matches the project type. Events raised by the children are re-raised from this control
 * through its own events. ProjInfoUpdate must run before AddFVModelFilesAndParams,
 * AddModelAndParamsByXmlApiFiles, ShowCPUSettingsPage, PlmTableDlgUpdate and StartMaster, because
 * they read m_ProjInfo.Type without checking m_ProjInfo for null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using nmShared;
using Microsoft.Win32;
using nmProjInfo;
using nmOptimizerLib;
using nmMUI;

namespace nmProjSettings
{
    public partial class nmProjSettingsCtl : UserControl, nmShared.IDetailControl
    {
        #region member
        /// <summary>
        /// The project last passed to ProjInfoUpdate. It is null until then, or when null was
        /// passed. The same reference is handed to whichever child is shown.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private IContainer components;
        private nmProjSettingsAuto nmProjAuto;
        private nmProjSettingsManual nmProjManual;
        /// <summary>
        /// This control's own dirty flag. The IsDirty getter combines it with the visible child's
        /// flag.
        /// </summary>
        protected bool m_bIsDirty = false;
        #endregion

        /// <summary>
        /// Both children are docked to fill and start hidden, so once ProjInfoUpdate shows one of
        /// them it takes the whole area. The positions and sizes set in InitializeComponent no
        /// longer matter after docking.
        /// </summary>
        public nmProjSettingsCtl()
        {
            InitializeComponent();
            nmProjAuto.Dock = System.Windows.Forms.DockStyle.Fill;
            nmProjManual.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        #region Dispose methods
        /// <summary>
        /// The components container owns the ToolTip created in InitializeComponent, so disposing
        /// it releases the tooltip. The child editors are in Controls and are disposed through
        /// base.Dispose.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Public/Protected methods

        /// <summary>
        /// Wires the children's events to the forwarding handlers below. The manual child forwards
        /// only ProjInfoChanged and ProjViewChanged, so the calculation, main-verb and reset events
        /// can come only from the automatic child.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.nmProjAuto = new nmProjSettingsAuto();
            this.nmProjManual = new nmProjSettingsManual();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // nmProjAuto
            // 
            this.nmProjAuto.IsDirty = false;
            this.nmProjAuto.Location = new System.Drawing.Point(72, 184);
            this.nmProjAuto.MinimumSize = new System.Drawing.Size(740, 0);
            this.nmProjAuto.Name = "nmProjAuto";
            this.nmProjAuto.PasswordProtected = false;
            this.nmProjAuto.Size = new System.Drawing.Size(740, 184);
            this.nmProjAuto.TabIndex = 0;
            this.nmProjAuto.Visible = false;
            this.nmProjAuto.ProjInfoChanged += new System.EventHandler(this.nmProjAuto_ProjInfoChanged);
            this.nmProjAuto.ProjViewChanged += new nmProjSettings.EventHandlerProjSettingsViewInfo(this.nmProjAuto_ProjViewChanged);
            this.nmProjAuto.BeforeProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc(this.nmProjAuto_BeforeProjParamCalc);
            this.nmProjAuto.ProjParamCalcNeed += new nmProjSettings.EventHandlerProjSettingsParamCalcNeed(this.nmProjAuto_ProjParamCalcNeed);
            this.nmProjAuto.RequestDoMainVerb += new nmSharedConst.EventHandlerRequestDoMainVerb(this.nmProjAuto_RequestDoMainVerb);
            this.nmProjAuto.NeedResetParamsFromDefault += new System.EventHandler(this.nmProjAuto_NeedResetParamsFromDefault);
            this.nmProjAuto.OnResetModelProject += new nmProjSettings.OnResetModelProjectEventHandler(this.nmProjAuto_OnResetModelProject);
            // 
            // nmProjManual
            // 
            this.nmProjManual.IsDirty = false;
            this.nmProjManual.Location = new System.Drawing.Point(72, 8);
            this.nmProjManual.Name = "nmProjManual";
            this.nmProjManual.PasswordProtected = false;
            this.nmProjManual.Size = new System.Drawing.Size(336, 160);
            this.nmProjManual.TabIndex = 1;
            this.nmProjManual.Visible = false;
            this.nmProjManual.ProjInfoChanged += new System.EventHandler(this.nmProjManual_ProjInfoChanged);
            this.nmProjManual.ProjViewChanged += new nmProjSettings.EventHandlerProjSettingsViewInfo(this.nmProjManual_ProjViewChanged);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // nmProjSettingsCtl
            // 
            this.Controls.Add(this.nmProjManual);
            this.Controls.Add(this.nmProjAuto);
            this.Name = "nmProjSettingsCtl";
            this.Size = new System.Drawing.Size(496, 384);
            this.ResumeLayout(false);

        }

        protected void SetDirty( bool bIsDirty )
        {
            m_bIsDirty = bIsDirty;
        }

        protected void OnProjInfoChangedInternal(Object sender, EventArgs e)
        {
            FireProjInfoChanged();
        }

        protected void OnProjViewChangedInternal(Object sender, nmProjSettingsViewInfo e)
        {
            FireProjViewChanged(e);
        }  

        #region IDetailControl Members
        /// <summary>
        /// Each child writes under a subkey named after its control Name, so the two children's
        /// settings do not collide. Both are saved whether or not they are visible.
        /// </summary>
        public void RegSaveSettings(RegistryKey regKey)
        {
            nmProjAuto.RegSaveSettings(regKey.CreateSubKey(nmProjAuto.Name));
            nmProjManual.RegSaveSettings(regKey.CreateSubKey(nmProjManual.Name));
        }

        /// <summary>
        /// CreateSubKey is used here instead of OpenSubKey, so a missing subkey is created rather
        /// than returning null to the child.
        /// </summary>
        public void RegLoadSettings(RegistryKey regKey)
        {
            nmProjAuto.RegLoadSettings(regKey.CreateSubKey(nmProjAuto.Name));
            nmProjManual.RegLoadSettings(regKey.CreateSubKey(nmProjManual.Name));
        }

        /*
        * Update child controls with new supplied project
        * cannot raise ProjInfoChange when call this as the owner(nmProjInfo.dll) controls project already
        */
        public void ProjInfoUpdate(ref nmProjInfoCls nmProjInfo)
        {
            nmShared.SharedLog.AddToLog("nmProjSettingsCtl.ProjInfoUpdate");
            m_ProjInfo = nmProjInfo;

            // A read-type project shows the automatic child and a write-type project shows the
            // manual one. A null project or any other type hides both. A hidden child does not
            // receive the new project and keeps whatever it had before.
            bool bProjDefined = nmProjInfo != null;
            bool bShowAutoControl = bProjDefined && (m_ProjInfo.Type == nmProjDataExchangeType.maReadiosoExchangeFile);
            bool bShowManualControl = bProjDefined && (nmProjDataExchangeType.maWriteiosoExchangeFile == m_ProjInfo.Type);

            nmProjAuto.Visible = bShowAutoControl;
            nmProjManual.Visible = bShowManualControl;

            if (bShowAutoControl)
                nmProjAuto.ProjInfoUpdate(ref nmProjInfo);

            if (bShowManualControl)
                nmProjManual.ProjInfoUpdate(ref nmProjInfo);
        }

       
        /// <summary>
        /// Only the visible child's flag counts, and the automatic child is checked first. The
        /// setter always clears the visible children's flags to false, whatever value it is given,
        /// and stores the value only in m_bIsDirty. For example, setting true leaves both children
        /// clean, and the getter then returns true through m_bIsDirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                bool bChildIsDirty =
                    nmProjAuto.Visible ? nmProjAuto.IsDirty : (nmProjManual.Visible ? nmProjManual.IsDirty : false);

                return m_bIsDirty || bChildIsDirty;
            }
            set
            {
                if (nmProjAuto.Visible)
                    nmProjAuto.IsDirty = false;
                if (nmProjManual.Visible)
                    nmProjManual.IsDirty = false;
                SetDirty(value);
            }
        }
        /// <summary>
        /// Returns null whenever the automatic child is hidden, which covers manual projects and
        /// the case where no project is set.
        /// </summary>
        public nmProjInfoElemIndex SelectedElem()
        {
            if (nmProjAuto.Visible)
                return nmProjAuto.SelectedElem(false);

            return null;
        }

        /// <summary>
        /// Returns -1 when the automatic child is hidden.
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                if (this.nmProjAuto.Visible)
                {
                    return nmProjAuto.SelectedTabIndex;
                }
                return -1;
            }
        }

        public bool IsPythonModel()
        {
            return nmProjAuto.Visible ? nmProjAuto.IsPythonModel() : false;
        }

        public bool GetUpStatus()
        {
            return nmProjAuto.Visible ? nmProjAuto.GetUpStatus() : false;
        }

        public bool GetDownStatus()
        {
            return nmProjAuto.Visible ? nmProjAuto.GetDownStatus() : false;
        }

        /// <summary>
        /// This method and the two after it call the automatic child without the visibility check
        /// that the neighbouring methods use, so they reach it in every mode.
        /// </summary>
        public bool DoEnabledObjProp()
        {
            return nmProjAuto.DoEnabledObjProp();
        }

        public bool DoEnabledRemoveObj()
        {
            return nmProjAuto.DoEnabledRemoveObj();
        }

        public bool DoRemoveObj()
        {
            return nmProjAuto.DoRemoveObj();
        }

        public bool DoMainVerb(nmSharedConst.nmProjSettingsAutoVerbs verb)
        {
            return nmProjAuto.Visible ? nmProjAuto.DoMainVerb(verb) : false;
        }

        #endregion


        #endregion

        #region Public Events

        #region ProjInfoChanged
        private event System.EventHandler hProjInfoChanged;

        /// <summary>
        /// The explicit accessors store subscribers in the private hProjInfoChanged field, which
        /// FireProjInfoChanged invokes.
        /// </summary>
        public event System.EventHandler ProjInfoChanged
        {
            add { hProjInfoChanged += value; }
            remove { hProjInfoChanged -= value; }
        }
        #endregion

        #region ProjViewChanged
        private event EventHandlerProjSettingsViewInfo hProjViewChanged;
        public event EventHandlerProjSettingsViewInfo ProjViewChanged
        {
            add { hProjViewChanged += value; }
            remove { hProjViewChanged -= value; }
        }
        #endregion ProjViewChanged

        #region BeforeProjParamCalc
        public event iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc BeforeProjParamCalc;

        /// <summary>
        /// With no subscriber this returns true, so the calculation goes ahead. Otherwise the
        /// subscriber is called with this control as sender, not the child, and for several
        /// subscribers the result of the last one is returned.
        /// </summary>
        private bool RaiseBeforeProjParamCalc(Object sender, iosoModelLinksWithBtnsCtl.CalculateModes calcMode)
        {
            if (BeforeProjParamCalc == null)
                return true;
            return BeforeProjParamCalc(this, calcMode);
        }

        #endregion

        #region ProjParamCalcNeed
        public event EventHandlerProjSettingsParamCalcNeed ProjParamCalcNeed;

        /// <summary>
        /// The out list is set to null first so that it is assigned even when there is no
        /// subscriber, in which case the result is Unexpected.
        /// </summary>
        protected RunCoreResults FireProjParamCalcNeed(nmProjInfoCls calc_protocol, out List<string> currentPointFilesTmpDirs)
        {
            currentPointFilesTmpDirs = null;
            if (ProjParamCalcNeed != null)
                return ProjParamCalcNeed(this, calc_protocol, out currentPointFilesTmpDirs);
            return nmProjSettings.RunCoreResults.Unexpected;
        }
        #endregion

        #region RequestDoMainVerb

        public event nmSharedConst.EventHandlerRequestDoMainVerb RequestDoMainVerb;

        /// <summary>
        /// With no subscriber this returns true, so the caller treats the verb request as accepted.
        /// </summary>
        private bool RaiseRequestDoMainVerb(Object sender, nmSharedConst.nmMainVerbs action, Object objParams, bool ignoreEnabled)
        {
            if (RequestDoMainVerb == null)
                return true;
            return RequestDoMainVerb(this, action, objParams, false);
        }

        #endregion RequestDoMainVerb

        #endregion

        #region Event helpers

        /// <summary>
        /// Handlers receive null rather than EventArgs.Empty as the event arguments, so they must
        /// not dereference e.
        /// </summary>
        protected void FireProjInfoChanged()
        {
            if (hProjInfoChanged != null)
            {
                EventArgs e = null;
                hProjInfoChanged(this, e);
            }
        }

        protected void FireProjViewChanged(nmProjSettingsViewInfo e)
        {
            if (hProjViewChanged != null)
            {
                hProjViewChanged(this, e);
            }
        }

        #region NeedResetParamsFromDefault

        public event System.EventHandler NeedResetParamsFromDefault;

        private void RaiseNeedResetParamsFromDefault()
        {
            if (NeedResetParamsFromDefault != null)
                NeedResetParamsFromDefault(this, System.EventArgs.Empty);
        }

        #endregion

        #region OnResetModelProject

        public event OnResetModelProjectEventHandler OnResetModelProject;

        private void RaiseOnResetModelProject(nmModelInfo m)
        {
            if (OnResetModelProject != null)
                OnResetModelProject(this, m);
        }
        #endregion

        #endregion

        #region Private events handlers
        /// <summary>
        /// This handler and the others below re-raise a child's event from this control. For
        /// ProjInfoChanged and ProjViewChanged the sender becomes this control instead of the
        /// child.
        /// </summary>
        private void nmProjAuto_ProjInfoChanged(object sender, System.EventArgs e)
        {
            OnProjInfoChangedInternal(sender, e);
        }

        private void nmProjAuto_ProjViewChanged(object sender, nmProjSettingsViewInfo e)
        {
            OnProjViewChangedInternal(sender, e);
        }

        private void nmProjAuto_NeedResetParamsFromDefault(object sender, System.EventArgs e)
        {
            RaiseNeedResetParamsFromDefault();
        }

        private void nmProjAuto_OnResetModelProject(object sender, nmModelInfo m)
        {
            RaiseOnResetModelProject(m);
        }

        private void nmProjManual_ProjInfoChanged(object sender, EventArgs e)
        {
            OnProjInfoChangedInternal(sender, e);
        }

        private void nmProjManual_ProjViewChanged(object sender, nmProjSettingsViewInfo e)
        {
            OnProjViewChangedInternal(sender, e);
        }

        #endregion

        #region IDetailControl Members This code added from nmModelSafeFiles

        /// <summary>
        /// Recomputes which child matches the project type using the same rule as ProjInfoUpdate
        /// and notifies only that child. When no project is set it returns at once and neither
        /// child is notified.
        /// </summary>
        public void DoBeforeDeActivateControl() 
        {
            if (m_ProjInfo == null) return;

            bool bProjDefined = m_ProjInfo != null;
            bool bShowAutoControl = bProjDefined && (m_ProjInfo.Type == nmProjDataExchangeType.maReadiosoExchangeFile);
            bool bShowManualControl = bProjDefined && (nmProjDataExchangeType.maWriteiosoExchangeFile == m_ProjInfo.Type);

            if (bShowAutoControl)
                nmProjAuto.DoBeforeDeActivateControl();

            if (bShowManualControl)
                nmProjManual.DoBeforeDeActivateControl();
            
        }
        
        
        /// <summary>
        /// Same routing as DoBeforeDeActivateControl: only the child that matches the type is told
        /// it was activated.
        /// </summary>
        public void DoAfterActivateControl() 
        {
            if (m_ProjInfo == null) return;

            bool bProjDefined = m_ProjInfo != null;
            bool bShowAutoControl = bProjDefined && (m_ProjInfo.Type == nmProjDataExchangeType.maReadiosoExchangeFile);
            bool bShowManualControl = bProjDefined && (nmProjDataExchangeType.maWriteiosoExchangeFile == m_ProjInfo.Type);

            if (bShowAutoControl)
                nmProjAuto.DoAfterActivateControl();

            if (bShowManualControl)
                nmProjManual.DoAfterActivateControl();
        }
        /// <summary>
        /// Routes the start-of-calculation notice to the child that matches the type, and does
        /// nothing when no project is set.
        /// </summary>
        public void DoBeforeStartCalculate() 
        {
            if (m_ProjInfo == null)
                return;
            bool bProjDefined = m_ProjInfo != null;
            bool bShowAutoControl = bProjDefined && (m_ProjInfo.Type == nmProjDataExchangeType.maReadiosoExchangeFile);
            bool bShowManualControl = bProjDefined && (nmProjDataExchangeType.maWriteiosoExchangeFile == m_ProjInfo.Type);

            if (bShowAutoControl)
                nmProjAuto.DoBeforeStartCalculate();

            if (bShowManualControl)
                nmProjManual.DoBeforeStartCalculate();

        }
    /// <summary>
    /// Routes the stop-of-calculation notice in the same way as DoBeforeStartCalculate.
    /// </summary>
    public void DoAfterStopCalculate() 
        {
        if (m_ProjInfo == null) return;

            bool bProjDefined = m_ProjInfo != null;
            bool bShowAutoControl = bProjDefined && (m_ProjInfo.Type == nmProjDataExchangeType.maReadiosoExchangeFile);
            bool bShowManualControl = bProjDefined && (nmProjDataExchangeType.maWriteiosoExchangeFile == m_ProjInfo.Type);

            if (bShowAutoControl)
                nmProjAuto.DoAfterStopCalculate();

            if (bShowManualControl)
                nmProjManual.DoAfterStopCalculate();

        }

        /*
        * Receives notifications which need the control to change its appearance or behavior
        */
        public void OnReceiveNotification(DetailControlNotificationCode dcnc, Object oVal)
        {
            // Notifications are dropped when no project is set. Otherwise only the child that
            // matches the type receives them.
            if (m_ProjInfo == null) return;

            bool bProjDefined = m_ProjInfo != null;
            bool bShowAutoControl = bProjDefined && (m_ProjInfo.Type == nmProjDataExchangeType.maReadiosoExchangeFile);
            bool bShowManualControl = bProjDefined && (nmProjDataExchangeType.maWriteiosoExchangeFile == m_ProjInfo.Type);

            if (bShowAutoControl)
                nmProjAuto.OnReceiveNotification(dcnc, oVal);

            if (bShowManualControl)
                nmProjManual.OnReceiveNotification(dcnc, oVal);

        }

        /// <summary>
        /// Returns null unless a read-type project is set, so callers must handle a missing image
        /// list.
        /// </summary>
        public ImageList GetImageListMain()
        {
            if (m_ProjInfo == null || m_ProjInfo.Type != nmProjDataExchangeType.maReadiosoExchangeFile)
                return null;
            return nmProjAuto.ImageListMain;
        }
        /// <summary>
        /// Both accessors reach only the manual child, whichever child is visible.
        /// </summary>
        public ImageList MenuImageList
        {
            get
            {
                return nmProjManual.MenuImageList;
            }
            set
            {
                nmProjManual.MenuImageList = value;
            }
        }

        /// <summary>
        /// Returns null unless a read-type project is set.
        /// </summary>
        public Bitmap GetChartImage()
        {
            if (m_ProjInfo == null || m_ProjInfo.Type != nmProjDataExchangeType.maReadiosoExchangeFile)
                return null;
            return nmProjAuto.GetChartImage();
        }

        #endregion

        #region Public automatic GUI methods
        /// <summary>
        /// Returns false for any project that is not of the read type, without calling the
        /// automatic child.
        /// </summary>
        public bool AddFVModelFilesAndParams(String sPathToFVProject, String sPathToFVStartFile)
        {
            if (m_ProjInfo.Type != nmProjDataExchangeType.maReadiosoExchangeFile)
                return false;
            return nmProjAuto.AddFVModelFilesAndParams(sPathToFVProject, sPathToFVStartFile);
        }

        public bool AddModelAndParamsByXmlApiFiles(String sPathToApiIOFolder, OptDataIn odiTask)
        {
            if (m_ProjInfo.Type != nmProjDataExchangeType.maReadiosoExchangeFile)
                return false;
            return nmProjAuto.AddModelAndParamsByXmlApiFiles(sPathToApiIOFolder, odiTask);
        }

        #endregion

        #region PasswordProtected
        /// <summary>
        /// The getter reads only the automatic child, while the setter writes to both children so
        /// their protection flags stay equal.
        /// </summary>
        public bool PasswordProtected
        {
            get { return nmProjAuto.PasswordProtected; }
            set
            {
                nmProjAuto.PasswordProtected = value;
                nmProjManual.PasswordProtected = value;
            }
        }
        #endregion

        /// <summary>
        /// Only a write-type project is skipped. Any other type, including one that hides both
        /// children, still opens the page on the automatic child.
        /// </summary>
        public void ShowCPUSettingsPage()
        {
            if (nmProjDataExchangeType.maWriteiosoExchangeFile == m_ProjInfo.Type)
                return;
            nmProjAuto.ShowCPUSettingsPage();
        }

        #region PlmTableDlgUpdate

        /// <summary>
        /// Обновление отображения значений параметров в диалоге динамического изменения данных
        /// </summary>
        /// <param name="onlyIfVisible">только если диалог видим</param>
        public void PlmTableDlgUpdate(bool onlyIfVisible = true)
        {
            // Skips write-type projects. For any other type the automatic child refreshes the
            // dialog, by default only if the dialog is visible.
            if (nmProjDataExchangeType.maWriteiosoExchangeFile == m_ProjInfo.Type)
                return;
            nmProjAuto.PlmTableDlgUpdate(onlyIfVisible);
        }

        #endregion

        #region GetCAPI_Data from IE

        private bool nmProjAuto_BeforeProjParamCalc(object sender, iosoModelLinksWithBtnsCtl.CalculateModes calcMode)
        {
            return RaiseBeforeProjParamCalc(sender, calcMode);
        }

        private RunCoreResults nmProjAuto_ProjParamCalcNeed(object sender, nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
        {
            return FireProjParamCalcNeed(projForParamCalc, out currentPointFilesTmpDirs);
        }

        private bool nmProjAuto_RequestDoMainVerb(object sender, nmSharedConst.nmMainVerbs action, object objParams, bool ignoreEnabled)
        {
            return RaiseRequestDoMainVerb(sender, action, objParams, ignoreEnabled);
        }


        public delegate void UpdateModelFromProjectDel(uint id, bool bFull, bool bSuspendUpdateFileControll, string project_name, geometry_formats required_format);
        /// <summary>
        /// Called from a non-UI thread, this marshals the call through Invoke to
        /// UpdateModelFromProjectSafe and waits until it finishes. Called on the UI thread, it goes
        /// straight to the automatic child. The defaults are an empty project name and
        /// geometry_formats.not_used.
        /// </summary>
        public void UpdateModelFromProject(uint id, bool bFull, bool bSuspendUpdateFileControll, string project_name = "", geometry_formats required_format = geometry_formats.not_used)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateModelFromProjectDel(UpdateModelFromProjectSafe), new object[] {
                    id, bFull, bSuspendUpdateFileControll, project_name, required_format });
            }
            else
            {
                nmProjAuto.UpdateModelFromProject(id, bFull, bSuspendUpdateFileControll, project_name, required_format);
            }
        }

        /// <summary>
        /// This method has no thread check. It is meant to run on the UI thread, as it does when
        /// reached through Invoke from UpdateModelFromProject.
        /// </summary>
        public void UpdateModelFromProjectSafe(uint id, bool bFull, bool bSuspendUpdateFileControll, string project_name, geometry_formats required_format)
        {
            nmProjAuto.UpdateModelFromProject(id, bFull, bSuspendUpdateFileControll, project_name, required_format);
        }

        #endregion

        #region публичные вызовы обработки данных для тестов
        /// <summary>
        /// Write-type projects are skipped. Any other type starts the wizard on the automatic
        /// child.
        /// </summary>
        public void StartMaster()
        {
            if (nmProjDataExchangeType.maWriteiosoExchangeFile == m_ProjInfo.Type)
                return;
            nmProjAuto.StartMaster();
        }

        /// <summary>
        /// The geometry file that the automatic child produces is discarded through the out
        /// discard, and only the model it returns is passed back.
        /// </summary>
        public nmModelInfo AddNewCADModel(Guid cadType, String cadProjectPath, geometry_formats geometryFormat)
        {
            return nmProjAuto.AddNewCADModel(cadType, cadProjectPath, geometryFormat, out _);
        }

        #endregion
    }
}
