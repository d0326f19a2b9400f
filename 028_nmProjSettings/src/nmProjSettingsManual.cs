/*
 * Shows the parameters of the first model's first input file and first output file of a project in
 * two side-by-side grids, and lets the user add, rename and delete them. ProjInfoUpdate takes the
 * project object, fills both grids through FillGrid and holds m_bLoading so that grid events fired
 * while filling are ignored. Grid edits pass through paired handlers. The Before handlers validate
 * and can veto, using CheckBeforeChangeProjSettings and CheckNewParamName. The After handlers
 * write the change into the project's parameter collections and end in ProjInfoChangedInternal.
 * Focus and cell changes record the current grid on the project and raise ProjViewChanged, and the
 * input panel width is kept in the registry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using nmGrid;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmProjSettings.plm;

namespace nmProjSettings
{
    /// <summary>
    /// Summary description for nmProjSettingsManual.
    /// </summary>
    public class nmProjSettingsManual : System.Windows.Forms.UserControl, IDetailControl
    {
        private System.Windows.Forms.Panel pnlOutput;
        private System.Windows.Forms.Panel pnlInput;
        private System.Windows.Forms.Splitter splGrids;
        private nmGridCtl grdOutput;
        private nmGridCtl grdInput;
        private System.Windows.Forms.HelpProvider helpProvider;
        private IContainer components;
        private ToolTip toolTip;

        /// <summary>
        /// Project being edited, shared with the caller. It is null until ProjInfoUpdate runs, and
        /// FillGrid, OnGridSetFocus, the Leave handlers and grds_RowsDelete return early while it
        /// is null.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo = null;

        /// <summary>
        /// Changed in this class only through SetDirty and the IsDirty property; no grid handler
        /// here sets it.
        /// </summary>
        protected bool m_bIsDirty = false;
        /// <summary>
        /// True only while ProjInfoUpdate runs. The row-add and edit-end handlers return at once
        /// when it is set, with the Before handlers returning true to allow the change, so
        /// refilling the grids neither creates parameters nor asks for confirmations.
        /// </summary>
        private bool m_bLoading = false;
        /// <summary>
        /// Makes the splitter centring in ProjInfoUpdate happen on the first update only. Later
        /// updates keep whatever width the user or RegLoadSettings gave the input panel.
        /// </summary>
        private bool m_bsplGridsInit = false;

        public nmProjSettingsManual()
        {
            // Must come first, because the two Init methods below set properties on grids and the
            // help provider that are created here.
            InitializeComponent();

            InitTextValuesnmProjSettingsnmProjSettingsManual();
            InitHelpTextValuesnmProjSettingsnmProjSettingsManual();
        }

        private void InitHelpTextValuesnmProjSettingsnmProjSettingsManual()
        {
            // Replaces the fixed help file name set in InitializeComponent with the path for the
            // current UI language.
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

            helpProvider.SetHelpString(grdInput, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsManual_nmGridCtl_grdInput_helpProvider_String);
            helpProvider.SetHelpNavigator(grdInput, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(grdInput, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsManual_nmGridCtl_grdInput_helpProvider_HelpKeyword);

            helpProvider.SetHelpString(grdOutput, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsManual_nmGridCtl_grdOutput_helpProvider_String);
            helpProvider.SetHelpNavigator(grdOutput, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(grdOutput, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsManual_nmGridCtl_grdOutput_helpProvider_HelpKeyword);
        }

        private void InitTextValuesnmProjSettingsnmProjSettingsManual()
        {
            // Localized captions for the two grids, taken from the language resources rather than
            // the designer defaults.
            this.grdInput.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsManual_nmGridCtl_grdInput_Text;
            this.grdOutput.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsManual_nmGridCtl_grdOutput_Text;
        }


        /// <summary>
        /// Clean up any resources being used.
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlOutput = new System.Windows.Forms.Panel();
            this.grdOutput = new nmGrid.nmGridCtl();
            this.pnlInput = new System.Windows.Forms.Panel();
            this.grdInput = new nmGrid.nmGridCtl();
            this.splGrids = new System.Windows.Forms.Splitter();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlOutput.SuspendLayout();
            this.pnlInput.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlOutput
            //
            this.pnlOutput.Controls.Add(this.grdOutput);
            this.pnlOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOutput.Location = new System.Drawing.Point(235, 0);
            this.pnlOutput.Name = "pnlOutput";
            this.pnlOutput.Size = new System.Drawing.Size(237, 352);
            this.pnlOutput.TabIndex = 2;
            //
            // grdOutput
            //
            this.grdOutput.BackColorCursorSel = nmSharedConst.lornetroColor.BackHighlight;
            this.grdOutput.CellAutoWidth = true;
            this.grdOutput.ColumnArr = null;
            this.grdOutput.CursorHighLight = true;
            this.grdOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdOutput.FlagsOfUserOperationsEnabled = 8247;
            this.grdOutput.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdOutput.FormatsArr = null;
            this.grdOutput.GridBackColor = System.Drawing.SystemColors.Window;
            this.grdOutput.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdOutput.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdOutput.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdOutput.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdOutput.GridForeColor = System.Drawing.SystemColors.WindowText;
            this.grdOutput.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdOutput.HeaderOrientation = nmGridHeaderOrientation.nmGridVertical;
            this.grdOutput.HeaderStyle = nmGridHeaderStyle.nmGridScrolling;
            this.grdOutput.Location = new System.Drawing.Point(0, 0);
            this.grdOutput.Maxs = null;
            this.grdOutput.Mins = null;
            this.grdOutput.Name = "grdOutput";
            this.grdOutput.Redraw = true;
            this.grdOutput.ScrollPosH = 0;
            this.grdOutput.ScrollPosV = 0;
            this.grdOutput.Size = new System.Drawing.Size(237, 352);
            this.grdOutput.SortColumnIndex = -1;
            this.grdOutput.SortDirection = nmGridSortDirection.nmGridSortNone;
            this.grdOutput.TabIndex = 0;
            this.grdOutput.TextCaption = "Отклики";
            this.grdOutput.TextVisible = true;
            this.grdOutput.ValueArr = null;
            this.grdOutput.BeforeRowAdd += new nmEventHandlerBeforeRowAdd(this.grds_BeforeRowAdd);
            this.grdOutput.AfterRowAdd += new nmEventHandlerAfterRowAdd(this.grds_AfterRowAdd);
            this.grdOutput.BeforeRowEditEnd += new nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
            this.grdOutput.AfterRowEditEnd += new nmEventHandlerAfterRowEditEnd(this.grds_AfterRowEditEnd);
            this.grdOutput.CellEnter += new nmEventHandlerCellEnter(this.grds_CellEnter);
            this.grdOutput.AfterHeaderOrientation += new nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
            this.grdOutput.RowsDelete += new nmEventHandlerRowsDelete(this.grds_RowsDelete);
            this.grdOutput.DoAddRow += new nmEventHandlerDoAddRow(this.grdOutput_DoAddRow);
            this.grdOutput.IsMainVerbEnabled += new nmEventHandlerIsMainVerbEnabled(this.grds_IsMainVerbEnabled);
            this.grdOutput.Enter += new System.EventHandler(this.grds_Enter);
            this.grdOutput.Leave += new System.EventHandler(this.grdOutput_Leave);
            //
            // pnlInput
            //
            this.pnlInput.Controls.Add(this.grdInput);
            this.pnlInput.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlInput.Location = new System.Drawing.Point(0, 0);
            this.pnlInput.Name = "pnlInput";
            this.pnlInput.Size = new System.Drawing.Size(232, 352);
            this.pnlInput.TabIndex = 0;
            //
            // grdInput
            //
            this.grdInput.BackColorCursorSel = nmSharedConst.lornetroColor.BackHighlight;
            this.grdInput.CellAutoWidth = true;
            this.grdInput.ColumnArr = null;
            this.grdInput.CursorHighLight = true;
            this.grdInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdInput.FlagsOfUserOperationsEnabled = 8247;
            this.grdInput.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdInput.FormatsArr = null;
            this.grdInput.GridBackColor = System.Drawing.SystemColors.Window;
            this.grdInput.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdInput.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdInput.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdInput.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdInput.GridForeColor = System.Drawing.SystemColors.ControlText;
            this.grdInput.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdInput.HeaderOrientation = nmGridHeaderOrientation.nmGridVertical;
            this.grdInput.HeaderStyle = nmGridHeaderStyle.nmGridScrolling;
            this.grdInput.Location = new System.Drawing.Point(0, 0);
            this.grdInput.Maxs = null;
            this.grdInput.Mins = null;
            this.grdInput.Name = "grdInput";
            this.grdInput.Redraw = true;
            this.grdInput.ScrollPosH = 0;
            this.grdInput.ScrollPosV = 0;
            this.grdInput.Size = new System.Drawing.Size(232, 352);
            this.grdInput.SortColumnIndex = -1;
            this.grdInput.SortDirection = nmGridSortDirection.nmGridSortNone;
            this.grdInput.TabIndex = 1;
            this.grdInput.TextCaption = "Входные параметры";
            this.grdInput.TextVisible = true;
            this.grdInput.ValueArr = null;
            this.grdInput.BeforeRowAdd += new nmEventHandlerBeforeRowAdd(this.grds_BeforeRowAdd);
            this.grdInput.AfterRowAdd += new nmEventHandlerAfterRowAdd(this.grds_AfterRowAdd);
            this.grdInput.BeforeRowEditEnd += new nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
            this.grdInput.AfterRowEditEnd += new nmEventHandlerAfterRowEditEnd(this.grds_AfterRowEditEnd);
            this.grdInput.CellEnter += new nmEventHandlerCellEnter(this.grds_CellEnter);
            this.grdInput.AfterHeaderOrientation += new nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
            this.grdInput.RowsDelete += new nmEventHandlerRowsDelete(this.grds_RowsDelete);
            this.grdInput.DoAddRow += new nmEventHandlerDoAddRow(this.grdInput_DoAddRow);
            this.grdInput.IsMainVerbEnabled += new nmEventHandlerIsMainVerbEnabled(this.grds_IsMainVerbEnabled);
            this.grdInput.Enter += new System.EventHandler(this.grds_Enter);
            this.grdInput.Leave += new System.EventHandler(this.grdInput_Leave);
            //
            // splGrids
            //
            this.splGrids.Location = new System.Drawing.Point(232, 0);
            this.splGrids.Name = "splGrids";
            this.splGrids.Size = new System.Drawing.Size(3, 352);
            this.splGrids.TabIndex = 1;
            this.splGrids.TabStop = false;
            //
            // helpProvider
            //
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            //
            // nmProjSettingsManual
            //
            this.Controls.Add(this.pnlOutput);
            this.Controls.Add(this.splGrids);
            this.Controls.Add(this.pnlInput);
            this.Name = "nmProjSettingsManual";
            this.Size = new System.Drawing.Size(472, 352);
            this.VisibleChanged += new System.EventHandler(this.nmProjSettingsManual_VisibleChanged);
            this.pnlOutput.ResumeLayout(false);
            this.pnlInput.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region protected methods

        protected void SetDirty(bool bIsDirty)
        {
            m_bIsDirty = bIsDirty;
        }

        protected nmProjSettingsViewInfo ProjSettingsViewInfoInit()
        {
            // Returns an object with default field values; the overload taking a grid sets the
            // position fields to -1 and stores the grid.
            return new nmProjSettingsViewInfo();
        }

        /// <summary>
        /// Order matters: models are synchronized before listeners are told, so handlers of
        /// ProjInfoChanged see a consistent project. The dirty flag is set on the class, not on
        /// m_ProjInfo.
        /// </summary>
        protected void ProjInfoChangedInternal()
        {
            m_ProjInfo.SynchronizeModels();
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.DirtyProjectInfo;
            FireProjInfoChanged();
        }


        protected nmFileParamInfo ParamOf(nmFileParamType nmfParamType, int iParamIndex)
        {
            // Only the first model and its first input or first output file are consulted. If
            // either is null, the method returns null instead of a parameter.
            nmModelInfo mi = m_ProjInfo.Models[0];
            if (mi == null)
                return null;
            nmDataFileInfo df = null;
            if (nmfParamType == nmFileParamType.nmfptInput)
                df = mi.InFiles[0];
            else
                df = mi.OutFiles[0];
            if (df == null)
                return null;
            return df.Params[iParamIndex];
        }

        protected nmFileParamInfo ParamAndNewIfNeedOf(nmFileParamType nmfParamType, int iParamIndex)
        {
            nmFileParamInfo pi = ParamOf(nmfParamType, iParamIndex);
            // Creates a Char-format parameter with a fresh ID when none exists at the index. It is
            // handed to AddFileParam for the same first file, so its place in the collection is
            // decided there, not by iParamIndex.
            if (pi == null)
            {
                pi = new nmFileParamInfo();
                pi.Type = nmfParamType;
                pi.Format.FormatType = nmFileParamFormatType.Char;
                pi.ID = m_ProjInfo.IdNew();
                if (nmfParamType == nmFileParamType.nmfptInput)
                    m_ProjInfo.AddFileParam(m_ProjInfo.Models[0].InFiles[0], pi);
                else
                    m_ProjInfo.AddFileParam(m_ProjInfo.Models[0].OutFiles[0], pi);
            }
            return pi;
        }

        protected bool CheckBeforeChangeProjSettings(bool bCritical)
        {
            bool bCancel;
            // bCritical marks changes such as adding or deleting rows (true) as opposed to
            // renaming (false).
            bool bSmthChanged = nmProjInfoHelper.CheckBeforeChangeProjSettings(
                m_ProjInfo, true, bCritical, out bCancel, true);
            // Callers use the result as permission: grds_BeforeRowAdd returns it to the grid, and
            // grds_RowsDelete and grds_BeforeRowEditEnd stop when it is false.
            if (bSmthChanged)
            {
                // Only for critical changes is the current point of an open PlmTableDlg dropped,
                // and this happens before the project is reported as changed.
                if (bCritical && PlmTableDlg.ActiveDialog != null)
                    PlmTableDlg.ActiveDialog.DropCurrentPoint();

                ProjInfoChangedInternal();
            }
            return bSmthChanged;
        }

        #endregion

        #region public methods
        public void RegSaveSettings(RegistryKey regKey)
        {
            // Width is stored under a subkey named after the panel, so save and load must use the
            // same parent key.
            RegistryKey regSubKey = regKey.CreateSubKey(this.pnlInput.Name);
            regSubKey.SetValue("Width", this.pnlInput.Width);
        }

        public void RegLoadSettings(RegistryKey regKey)
        {
            RegistryKey regSubKey = regKey.CreateSubKey(this.pnlInput.Name);
            // If no value has been saved yet, the current width is the default, so the panel keeps
            // its size.
            int iVal = (int)regSubKey.GetValue("Width", this.pnlInput.Width);
            this.pnlInput.Width = iVal;
        }
        /// <summary>
        /// Imagelist with 22X22 icons for the Context Menu
        /// </summary>
        public ImageList MenuImageList
        {
            get { return grdInput.MenuImageList; }
            // The setter gives both grids the same list so their menus match; the getter reads
            // only the input grid's list.
            set { grdInput.MenuImageList = grdOutput.MenuImageList = value; }
        }
        #endregion

        #region grids

        protected void FillGrid(nmGridCtl grd)
        {
            // The grid is cleared first, so on a null project it stays empty with no header row.
            grd.Clear(true);
            if(null == m_ProjInfo)
                return;

            // Row 0 is a single header row with the localized number, ID and name captions. Every
            // other method here treats grid row i as data row i.
            grd.ValueArr = new object[,]
            {{nmMUI.nmMUISupport.nmProjSettingsManualNo, nmMUI.nmMUISupport.nmProjSettingsManualID, nmMUI.nmMUISupport.nmProjSettingsManualName}};

            // Taken right after the header is set, so data rows get exactly as many columns as the
            // header, three.
            int iWidth = grd.ColCount;
            if (null == m_ProjInfo.GridSettings)
                m_ProjInfo.GridSettings = new nmProjInfoGridStoredSettings();



            // Column layout is built only once per project and then reused from
            // GridSettings.InList. Column 0 is an integer counter (F0), and column 1 is edited in
            // a borderless multiline TextBox styled like the grid.
            if (null == m_ProjInfo.GridSettings.InList.ColumnArr)
            {
                TextBox tbID = new TextBox();
                tbID.Multiline = true;
                tbID.Font = grd.Grid.Font;
                tbID.BackColor = grd.Grid.BackColor;
                tbID.ForeColor = grd.Grid.ForeColor;
                tbID.BorderStyle = BorderStyle.None;
                nmGridColumnInfo[] cia = grd.ColumnArr;
                cia[0].Width = -1;
                cia[0].Format = "F0";
                cia[1].Width = -1;
                cia[1].Editor = tbID;
                cia[1].Width = -1;

                m_ProjInfo.GridSettings.InList.ColumnArr = cia;
            }
            // Applied on every fill, even to stored settings: number and ID columns are read-only
            // and only the name column can be edited. Both grids are configured from InList here.
            m_ProjInfo.GridSettings.InList.ColumnArr[0].Default = false;
            m_ProjInfo.GridSettings.InList.ColumnArr[0].ReadOnly = true;
            m_ProjInfo.GridSettings.InList.ColumnArr[1].Default = false;
            m_ProjInfo.GridSettings.InList.ColumnArr[1].ReadOnly = true;
            m_ProjInfo.GridSettings.InList.ColumnArr[1].Format = "G";
            m_ProjInfo.GridSettings.InList.ColumnArr[2].Default = false;
            m_ProjInfo.GridSettings.InList.ColumnArr[2].ReadOnly = false;
            m_ProjInfo.GridSettings.InList.ColumnArr[2].Format = "G";
            grd.GridSettings(m_ProjInfo.GridSettings.InList);

            bool bIsInput = grd == grdInput;
            // bIsInput chooses between the input and the output parameters of the project.
            nmFileParamInfoCln fpc = m_ProjInfo.GetParams(bIsInput, false, !bIsInput, false, null, false);
            int iRowCount = fpc.Count;
            // With no parameters the grid keeps only its header row.
            if (iRowCount <= 0)
                return;
            // Example: two input parameters give rows {1, ID of the first, its name} and {2, ID of
            // the second, its name}. These are appended under the header as grid rows 1 and 2,
            // which is the row-to-index mapping FindParamFromGrid relies on.
            object[,] oa = new object[iRowCount, iWidth];
            for (int iRow = 0; iRow < iRowCount; iRow++)
            {
                nmFileParamInfo fp = fpc[iRow];
                string sID = m_ProjInfo.GetStringID(fp);
                oa[iRow, 0] = iRow + 1;
                oa[iRow, 1] = sID;
                oa[iRow, 2] = fpc[iRow].Name;
            }
            grd.ValueArrAddRange(oa);
        }

        public void ProjInfoUpdate(ref nmProjInfoCls nmProjInfo)
        {
            // The try/finally clears the flag even if filling throws, so the edit handlers do not
            // stay disabled.
            m_bLoading = true;
            try
            {
                m_ProjInfo = nmProjInfo;

                if (!m_bsplGridsInit)
                {
                    // Centres the splitter once. For example, a parent 472 pixels wide gives an
                    // input panel of 236.
                    splGrids.SplitPosition = splGrids.Parent.Width / 2;
                    m_bsplGridsInit = true;
                }

                FillGrid(grdInput);
                FillGrid(grdOutput);

                // Keeps the input grid highlighted if either grid had an active selection. The
                // output grid's highlight is turned off below.
                grdInput.CursorHighLight = IsActiveSelection;
                try
                {
                    // Only when there is at least one data row and column beyond the fixed ones is
                    // the cursor moved off the fixed area onto the first editable cell. Errors
                    // from the grid are ignored.
                    if (grdInput.Grid.Cols > 0
                        && grdInput.Grid.Cols > grdInput.Grid.FixedCols
                        && grdInput.Grid.Rows > 0
                        && grdInput.Grid.Rows > grdInput.Grid.FixedRows
                        )
                    {
                        if (grdInput.Grid.Col <= grdInput.Grid.FixedCols)
                            grdInput.Grid.Col = grdInput.Grid.FixedCols;
                        if (grdInput.Grid.Row <= 0)
                            grdInput.Grid.Row = grdInput.Grid.FixedRows;
                    }
                }
                catch { }
                grdOutput.CursorHighLight = false;

                // Focus can raise grds_Enter, which also calls OnGridSetFocus. The explicit call
                // below still registers the input grid when it is hidden and cannot take focus.
                if(grdInput.Visible)
                    grdInput.Focus();

                OnGridSetFocus(grdInput);
            }
            finally
            {
                m_bLoading = false;
            }
        }
        #endregion

        #region public properties
        public bool IsDirty
        {
            get { return m_bIsDirty; }
            set { SetDirty(value); }
        }

        #endregion

        #region events published
        /// <summary>
        /// Private delegates behind the public events, whose accessors only add and remove
        /// handlers.
        /// </summary>
        private event System.EventHandler hProjInfoChanged;
        private event EventHandlerProjSettingsViewInfo hProjViewChanged;

        public event System.EventHandler ProjInfoChanged
        {
            add { hProjInfoChanged += value; }
            remove { hProjInfoChanged -= value; }
        }

        public event EventHandlerProjSettingsViewInfo ProjViewChanged
        {
            add { hProjViewChanged += value; }
            remove { hProjViewChanged -= value; }
        }
        #endregion

        #region protected methods - fire event
        protected void FireProjInfoChanged()
        {
            if (hProjInfoChanged != null)
            {
                // Handlers receive null instead of EventArgs.Empty and must not dereference the
                // argument.
                EventArgs ea = null;
                hProjInfoChanged(this, ea);
            }
        }

        protected void FireProjViewChanged()
        {
            // Passing null means no current grid is reported in the view info.
            FireProjViewChanged(null);
        }
        protected void FireProjViewChanged(nmGridCtl grdCurrent)
        {
            if (hProjViewChanged != null)
            {
                hProjViewChanged(this, ProjSettingsViewInfoInit(grdCurrent));
            }
        }
        #endregion

        protected void GridFirstColRefresh(nmGridCtl grd)
        {
            if (null == grd)
                return;
            // Rows from 1 up are renumbered by position: column 0 gets i, and column 1 gets the
            // input or output prefix plus i. For example, output row 3 gets 3 and the output
            // prefix followed by "3". Row 0, the header, is skipped, and the grid is re-sorted
            // afterwards.
            object[,] oa = (object[,])grd.ValueArr;
            if (null == oa)
                return;
            if(grd.RowCount < 1)
                return;
            for (int i = 1; i < grd.RowCount; i++)
            {
                oa[i, 0] = i;
                oa[i, 1] = ((grd == grdInput) ? nmSharedConst.nmParamIdPrefix.In : nmSharedConst.nmParamIdPrefix.Out) + i.ToString();
            }
            grd.Resort();
        }

        private void grds_AfterRowAdd(object sender, int iRowIndex)
        {
            if (m_bLoading)
                return;

            nmGridCtl grd = (nmGridCtl)sender;
            if (grd.RowCount < 1)
                return;
            // Index 0 is the header row, and indexes at or past RowCount have no row, so neither
            // creates a parameter.
            if (iRowIndex == 0 || iRowIndex >= grd.RowCount)
                return;

            GridFirstColRefresh(grd);

            nmFileParamInfoCln pic = null;
            if (grd == grdInput)
                pic = m_ProjInfo.Models[0].InFiles[0].Params;
            else
                pic = m_ProjInfo.Models[0].OutFiles[0].Params;

            {
                nmFileParamInfo pi = new nmFileParamInfo();
                pi.Type = (grd == grdInput) ? nmFileParamType.nmfptInput : nmFileParamType.nmfptOutput;

                // A new parameter of the grid's type gets a generated Char-format name and a fresh
                // ID. It is appended to the end of the first file's collection whatever iRowIndex
                // is, and its name is written into column 2 of the new row.
                pi.Name = m_ProjInfo.ParamNameNew(pi.Type, nmFileParamFormatType.Char, "");
                object[,] oa = (object[,])grd.ValueArr;

                pi.ID = m_ProjInfo.IdNew();
                oa[iRowIndex, 2] = pi.Name;
                pic.Add(pi);
            }
            grd.Resort();

            // Refreshing row numbers and re-sorting comes before the project is notified, so
            // listeners see the final grid.
            ProjInfoChangedInternal();
        }

        /// <summary>
        /// Maps grid row i to parameter index i-1, because row 0 is the header. Row 1 gives
        /// Params[0], and a row with no matching parameter gives null.
        /// </summary>
        protected nmFileParamInfo FindParamFromGrid(nmGridCtl grd, int iRowIndex)
        {
            if (grd.RowCount < 1)
                return null;

            nmFileParamInfoCln pic = null;
            if (grd == grdInput)
                pic = m_ProjInfo.Models[0].InFiles[0].Params;
            else
                pic = m_ProjInfo.Models[0].OutFiles[0].Params;

            if (!pic.CheckBounds(iRowIndex - 1))
                return null;
            return pic[iRowIndex - 1];
        }

        private void grds_AfterRowEditEnd(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            if (m_bLoading)
                return;

            // Only the name column, index 2, is written back; the other columns are read-only and
            // derived.
            if (2 != iColIndex)
                return;

            nmFileParamInfo pi = FindParamFromGrid((nmGridCtl)sender, iRowIndex);
            if (pi != null)
                pi.Name = objVal.ToString();

            // The project is reported changed even when no parameter matched the row.
            ProjInfoChangedInternal();
        }

        private bool grds_BeforeRowAdd(object sender)
        {
            if (m_bLoading)
                return true;

            // Adding a row counts as a critical change, so an open PlmTableDlg may drop its
            // current point.
            return CheckBeforeChangeProjSettings(true);
        }

        private bool grds_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew)
        {
            if (m_bLoading)
                return true;

            // An empty or null value rejects the edit before any parameter is touched.
            string sVal = objValNew == null ? "" : objValNew.ToString();
            if (sVal.Length == 0)
                return false;

            nmFileParamInfo pi = FindParamFromGrid((nmGridCtl)sender, iRowIndex);
            string sOldName = pi.Name;
            // The new name is set for a moment so CheckNewParamName can test the parameter under
            // that name. It is set back on any rejection and stays on acceptance, and
            // grds_AfterRowEditEnd then sets the same name again.
            pi.Name = sVal;
            if (!m_ProjInfo.CheckNewParamName(this, pi))
            {
                pi.Name = sOldName;
                return false;
            }

            // Renaming is checked as non-critical, so it does not drop the current point of
            // PlmTableDlg.
            if (!CheckBeforeChangeProjSettings(false))
            {
                pi.Name = sOldName;
                return false;
            }
            return true;
        }

        private void grdInput_Leave(object sender, System.EventArgs e)
        {
            if (m_ProjInfo == null)
                return;
            // Saves the user's column layout back into the project so the next fill uses it.
            m_ProjInfo.GridSettings.InList = this.grdInput.GridSettings();
        }

        private void grdOutput_Leave(object sender, System.EventArgs e)
        {
            if (m_ProjInfo == null)
                return;
            m_ProjInfo.GridSettings.OutList = this.grdOutput.GridSettings();
        }

        private void OnGridSetFocus(nmGridCtl grd)
        {
            if (null == m_ProjInfo)
                return;

            // The grid that gets focus is highlighted, and the other grid's selection is cleared,
            // so only one grid shows a cursor.
            grd.CursorHighLight = true;

            if (grd == grdInput)
            {
                grdOutput.ClearSelection();
            }
            else if (grd == grdOutput)
            {
                grdInput.ClearSelection();
            }
            // Only one current control is kept on the project: clearing the graph before setting
            // the grid keeps listeners of the switch event from seeing both.
            m_ProjInfo.oCurrentGraph = null;
            m_ProjInfo.oCurrentGrid = grd;
            m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
        }


        private bool IsActiveSelection
        {
            get
            {
                // True when either grid is highlighted. Setting true highlights only the input
                // grid, setting false clears both, and setting the current value does nothing.
                return grdInput.CursorHighLight || grdOutput.CursorHighLight;
            }
            set
            {
                if (value == IsActiveSelection)
                    return;
                if (value)
                    grdInput.CursorHighLight = true;
                else
                {
                    grdInput.ClearSelection();
                    grdOutput.ClearSelection();
                }
            }
        }

        private void grds_Enter(object sender, System.EventArgs e)
        {
            OnGridSetFocus((nmGridCtl)sender);
        }

        private void grds_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            // Every cell move reports a view change, with the grid that raised it as the current
            // object.
            FireProjViewChanged((nmGridCtl)sender);
        }

        private bool grds_IsMainVerbEnabled(object sender, nmMainVerbs nmVerb, out bool bHandled)
        {
            // The grid is always told the verb was handled. Verbs are disabled while no project is
            // loaded and otherwise decided by the project.
            bHandled = true;
            return (m_ProjInfo != null &&  m_ProjInfo.RaiseIsMainVerbEnabled(sender, nmVerb));
        }

        private void nmProjSettingsManual_VisibleChanged(object sender, System.EventArgs e)
        {
            // Skipped while the project is closing, so a closing project is not given a new
            // current control.
            if (nmProjInfoCls.ProjClosing)
                return;
            if (Visible && m_ProjInfo != null)
            {
                m_ProjInfo.oCurrentGraph = null;
                // The output grid is re-registered only if it still has the highlight; in every
                // other case the input grid is.
                nmGridCtl grd = this.grdOutput.CursorHighLight ? this.grdOutput : this.grdInput;

                m_ProjInfo.oCurrentGrid = grd;
                m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();

                if (grd.Visible)
                    grd.Focus();
            }
        }

        //  IDetailControl
        public void DoBeforeDeActivateControl() { }
        public void DoAfterActivateControl() 
        { 
            // Focus is set with a delay instead of at once; the delay is handled inside
            // DelayedFocus.
            nmShared.ControlExtentions.DelayedFocus(this, grdInput);
        }
        bool _passwordProtected = false;
        /// <summary>
        /// Only stored; nothing else in this control reads it.
        /// </summary>
        public bool PasswordProtected
        {
            get { return _passwordProtected; }
            set
            {
                if (_passwordProtected == value)
                    return;
                _passwordProtected = value;
            }
        }
        public void DoBeforeStartCalculate() { }
        public void DoAfterStopCalculate() { }
        /// <summary>
        /// Notifications are ignored by this control.
        /// </summary>
        public void OnReceiveNotification(DetailControlNotificationCode dcnc, object oVal) { }

        private void grds_AfterHeaderOrientation(object sender)
        {
            // Raises ProjInfoChanged directly rather than through ProjInfoChangedInternal, so
            // models are not synchronized and the class dirty flag is not set.
            FireProjInfoChanged();
        }

        protected nmProjSettingsViewInfo ProjSettingsViewInfoInit(nmGridCtl grdCurrent)
        {
            nmProjSettingsViewInfo psvi = new nmProjSettingsViewInfo();
            // -1 in the position fields means no text position, since the current object is a
            // grid.
            psvi.Column = psvi.Line = psvi.SelectionLength = -1;
            psvi.objCurrent = grdCurrent;
            return psvi;
        }

        private void grds_RowsDelete(object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            if (null == m_ProjInfo)
                return;
            nmGridCtl grd = (nmGridCtl)sender;
            if (null == grd)
                return;
            // Deletion is a critical change. If the check does not allow it, the rows stay in the
            // grid and in the project.
            if (!CheckBeforeChangeProjSettings(true))
                return;
            // Redrawing is switched off for the whole rebuild and restored in the finally block,
            // even after an error.
            bool bRedraw = grd.Redraw;
            grd.Redraw = false;
            try
            {
                try
                {
                    grd.Clear(false);
                    nmDataFileInfo dfi = (grd == grdInput) ? m_ProjInfo.Models[0].InFiles[0] : m_ProjInfo.Models[0].OutFiles[0];
                    if (dfi.Params.Count > 0)
                    {
                        // The loop runs once per selected row and always reads index
                        // iRowIndexFrom-1, because each Remove shifts the following parameters
                        // down. For example, deleting grid rows 2 to 4 runs three times at index
                        // 1. Each deletion needs the user's confirmation when formulas refer to
                        // the parameter.
                        for (int i = iRowIndexTo - iRowIndexFrom + 1; i > 0; i--)
                        {
                            nmFileParamInfo fpi = dfi.Params[iRowIndexFrom - 1];
                            Hashtable ht = new Hashtable();
                            ht.Add(fpi.ID, nmFrmlHelper.FindParamInFormulas(m_ProjInfo, fpi));

                            if(nmFrmlHelper.ConfirmDeleteParamsInFormulas(this, m_ProjInfo, ht))
                                dfi.Params.Remove(iRowIndexFrom - 1);
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // The grid is rebuilt from the project whatever happened above, so it shows
                    // what was actually removed; errors from the deletion and the refill are
                    // ignored.
                    FillGrid(grd);
                }
                catch { }
                ProjInfoChangedInternal();
                FireProjViewChanged(grd);
            }
            finally
            {
                grd.Redraw = bRedraw;
            }
        }

        private void grdInput_DoAddRow(object sender)
        {
            // Routes the add-row request to the grid's own add-row command, which leads into the
            // BeforeRowAdd and AfterRowAdd handlers above.
            grdInput.MenuGridRowAdd(true);
        }

        private void grdOutput_DoAddRow(object sender)
        {
            grdOutput.MenuGridRowAdd(true);
        }
    }
}
