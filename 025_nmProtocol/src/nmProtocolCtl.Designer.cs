using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmGrid;

namespace nmProtocol
{
	/// <summary>
	/// Summary description for nmProtocolCtl.
	/// </summary>
	public partial class nmProtocolCtl : System.Windows.Forms.UserControl, nmShared.IDetailControl
	{
		#region Variables
			/// <summary>
			/// Required designer variable.
			/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;

        protected bool m_bIsDirty = false;
        private nmGrid.nmGridCtl grdMain;
        protected nmProjInfo.nmProjInfoCls m_ProjInfo = null;
		protected static int ciGridColWidth_0 = nmGridConst.ciMinColWidth * 3;
		protected static int ciGridColWidth_DateTime = nmGridConst.ciMinColWidth * 12;
		#endregion
		#region Properties
		#endregion
		#region Controls
		#endregion
		#region Constructors
		public nmProtocolCtl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitializeComponentManual();
			 //INITTEXTGEN:Specific nmProtocolnmProtocolCtl
			InitTextValuesnmProtocolnmProtocolCtl();
			InitHelpTextValuesnmProtocolnmProtocolCtl();
            this.grdMain.ShowFilters += new nmEventHandlerShowFilters(OnShowFilters);
            this.grdMain.ColumnInfoChange += new nmEventHandlerColumnInfoChange(OnColumnInfoChnge);
		}

		private void InitHelpTextValuesnmProtocolnmProtocolCtl()
		{
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
			helpProvider.SetHelpNavigator(grdMain, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(grdMain, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolCtl_nmGridCtl_grdMain_helpProvider_HelpKeyword);
        }
		private void InitializeComponentManual()
		{
			grdMain.TextCaption = nmMUI.nmMUISupport.cs_nmProtocol_nmProtocolCtl_grdMain_TextCaption;
        }
		private void InitTextValuesnmProtocolnmProtocolCtl()
		{
			grdMain.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolCtl_nmGridCtl_grdMain_Text;
        }

        void SaveGridSettings()
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.GridSettings.Protocol.ColumnArr = this.grdMain.ColumnArr;
            }
        }

        private void OnColumnInfoChnge(object sender)
        {
            SaveGridSettings();

            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ProjInfoGridStoredSettings  ;
            FireProjInfoChanged();
        }

        #endregion
        #region event ProjInfoChanged
        private event EventHandler hProjInfoChanged;
        // передать
        public event EventHandler ProjInfoChanged 
        {
            add     { this.hProjInfoChanged += value; }
            remove  { this.hProjInfoChanged -= value; }
        }

        // вызов
        protected void FireProjInfoChanged()
        {
            if (this.hProjInfoChanged != null)
                this.hProjInfoChanged(this, null);        
        }
        #endregion 
        #region methods Dirty
        protected void SetDirty(bool bIsDirty)
        {
            this.m_bIsDirty = bIsDirty;
        }
        public bool IsDirty
        {
            get{return this.m_bIsDirty;}
            set{SetDirty(value);}
        }
        #endregion 
		protected override void Dispose( bool bDisposing)
		{
			if (bDisposing)
			{
				if (components != null)	components.Dispose();
            }
			base.Dispose(bDisposing);
		}	
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent( )
		{
			this.components = new System.ComponentModel.Container();
			this.grdMain = new nmGrid.nmGridCtl();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			//grdMain
			// 
			this.grdMain.BackColor = System.Drawing.SystemColors.Control;
			this.grdMain.BackColorCursorSel = System.Drawing.Color.FromArgb(((System.Byte)(62)), ((System.Byte)(114)), ((System.Byte)(161)));
			this.grdMain.CellAutoWidth = false;
			this.grdMain.ColumnArr = null;
			this.grdMain.CursorHighLight = true;
			this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpProvider.SetHelpKeyword(this.grdMain, "Minutes/Minutes.htm");
			this.helpProvider.SetHelpNavigator(this.grdMain, System.Windows.Forms.HelpNavigator.Topic);
			this.grdMain.FlagsOfUserOperationsEnabled = 15800;
			this.grdMain.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
			this.grdMain.FormatsArr = null;
			this.grdMain.GridBackColor = System.Drawing.SystemColors.Control;
			this.grdMain.GridBackColorBkg = System.Drawing.Color.Gray;
			this.grdMain.GridBackColorFixed = System.Drawing.SystemColors.Control;
			this.grdMain.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
			this.grdMain.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.grdMain.GridForeColor = System.Drawing.SystemColors.WindowText;
			this.grdMain.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
			this.grdMain.HeaderOrientation = nmShared.nmGridHeaderOrientation.Row;
			this.grdMain.HeaderStyle = nmGridHeaderStyle.FlexFlat;
            this.grdMain.Location = new System.Drawing.Point(0, 0);
			this.grdMain.Maxs = null;
			this.grdMain.MenuImageList = null;
			this.grdMain.Mins = null;
			this.grdMain.Name = "grdMain";
			this.grdMain.Redraw = true;
			this.grdMain.ScrollPosH = 0;
			this.grdMain.ScrollPosV = 0;
			this.helpProvider.SetShowHelp(this.grdMain, true);
			this.grdMain.Size = new System.Drawing.Size(568, 352);
			this.grdMain.SortColumnIndex = -1;
			this.grdMain.SortDirection = nmShared.nmGridSortDirection.Ascending;
			this.grdMain.TabIndex = 0;
			this.grdMain.TextCaption = "Project protocol";
			this.grdMain.TextVisible = true;
			this.grdMain.ValueArr = null;
			this.grdMain.CellEnter += new nmEventHandlerCellEnter(this.grdMain_CellEnter);
			this.grdMain.BeforeSort += new nmEventHandlerBeforeSort(this.grdMain_BeforeSort);
			this.grdMain.AfterHeaderOrientation += new nmEventHandlerAfterHeaderOrientation(this.grdMain_AfterHeaderOrientation);
			this.grdMain.RowsDelete += new nmEventHandlerRowsDelete(this.grdMain_RowsDelete);
			this.grdMain.RowsDeleteIsEnabled += new nmEventHandlerRowsDeleteIsEnabled(this.grdMain_RowsDeleteIsEnabled);
			this.grdMain.AfterPaint += new nmEventHandlerAfterPaint(this.grdMain_AfterPaint);
			this.grdMain.QueryTableString += new nmEventHandlerQueryTableString(this.grdMain_QueryTableString);
            this.grdMain.QueryFilterGrid +=new nmEventHandlerQueryFilterGrid(grdMain_QueryFilterGrid);
            this.grdMain.IsMainVerbEnabled +=new nmEventHandlerIsMainVerbEnabled(grdMain_IsMainVerbEnabled);
            this.grdMain.Load += new System.EventHandler(this.grdMain_Load);
			this.grdMain.VisibleChanged += new System.EventHandler(this.grdMain_VisibleChanged);
            this.grdMain.Enter += new System.EventHandler(this.grdMain_Enter);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
			// 
			//nmProtocolCtl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.grdMain});
			this.Name = "nmProtocolCtl";
			this.Size = new System.Drawing.Size(568, 352);
			this.Leave += new System.EventHandler(this.nmProtocolCtl_Leave);
			this.ResumeLayout(false);
		}
		#endregion 
        #region Методы контрола
        protected object[,] GetGridValues(int iColCount)
        {
            if ((m_ProjInfo == null) || (iColCount <= 0)) return null;
            int iCalcProtocolCount = this.m_ProjInfo.CalcProtocol.Count;
            if (iCalcProtocolCount <= 0) return null;

            object[,] arrColValues = null;

            if (
                (this.m_ProjInfo.CalcProtocolFilter != null) 
                && (this.m_ProjInfo.CalcProtocolFilter.IsMainProtocolFilterPresent())
               )
            {
                List<int> alRowsIndexes = new List<int>();
                for(int i = 0; i < iCalcProtocolCount; i++)
                {
                    nmCalcProtocolPoint nmcpp = this.m_ProjInfo.CalcProtocol.GetItem(i);
                    if (this.m_ProjInfo.CalcProtocolFilter.IsPntInFilterBound(this.m_ProjInfo, nmcpp))
                    {
                        alRowsIndexes.Add(i);
                    }
                }
                // Заполняем массив
                arrColValues = new object[alRowsIndexes.Count, iColCount];
                int iRowCnt = alRowsIndexes.Count;
                System.Threading.Tasks.Parallel.For(
                    0, iRowCnt, delegate (int iRow, System.Threading.Tasks.ParallelLoopState loopState)
                    {
                        int iProtIndex = alRowsIndexes[iRow];
                        FillRow(arrColValues, iRow, this.m_ProjInfo.CalcProtocol.GetItem(iProtIndex), iProtIndex + 1);
                    });
            }
            else
            {
                // Заполняем массив
                arrColValues = new object[iCalcProtocolCount, iColCount];
                System.Threading.Tasks.Parallel.For(
                    0, iCalcProtocolCount, delegate (int iRow, System.Threading.Tasks.ParallelLoopState loopState)
                    {
                        nmCalcProtocolPoint nmcpp = this.m_ProjInfo.CalcProtocol.GetItem(iRow);
                        FillRow(arrColValues, iRow, nmcpp, iRow + 1);
                    });
            }

            return arrColValues;
        }
        protected void FillGrid()
        {
            nmGrid.nmGridCtl grd = this.grdMain;

            bool bRedraw = grd.Redraw;
            grd.Redraw = false;
            try
            {
                // [begin] Сохраняем позицию выбора yf nnbhtv ячейки
                int iRow = grd.Grid.Row;
                int iRowTop = grd.Grid.TopRow;
                int iCol = grd.Grid.Col;
                int iColLeft = grd.Grid.LeftCol;
                // [end] Сохраняем позицию выбора yf nnbhtv ячейки

                // Formats
				object[,] arrCols = nmProjGridHelper.GetGridColumn(this.m_ProjInfo, true, true, (int)nmProjGridHelper.ProjGridColumn.Param, false);
                if (arrCols == null) 
                { 
                    grd.Clear();
                    return;
                }
                string [] arrFormats = nmProjGridHelper.GetGridFormatColumns(this.m_ProjInfo, true, true, (int)nmProjGridHelper.ProjGridColumn.Param);
                if (arrFormats == null) return;
                grd.FormatsArr = arrFormats;
                // Columns list
                arrCols[0, 0] = nmMUI.nmMUISupport.nmProtocolCtlNo; //"№";
				arrCols[0,1] = nmMUI.nmMUISupport.nmProtocolCtlTask;
				arrCols[0,2] = nmMUI.nmMUISupport.nmProtocolCtlTime;
				arrCols[0,3] = nmMUI.nmMUISupport.nmProtocolCtlNiter;
				arrCols[0,4] = nmMUI.nmMUISupport.nmProtocolCtlNcall;
				grd.ValueArr = arrCols;

                if (this.m_ProjInfo.GridSettings == null)
                    this.m_ProjInfo.GridSettings = new nmProjInfoGridStoredSettings();
                if (this.m_ProjInfo.GridSettings.Protocol.ColumnArr != null)
				    grd.ColumnArr = this.m_ProjInfo.GridSettings.Protocol.ColumnArr;



				nmGridColumnInfo[] arrColumnInfo = grd.ColumnArr;

                arrColumnInfo[2].Default = false;
                arrColumnInfo[0].Default = false;
                arrColumnInfo[0].Format = "F0";
                arrFormats[0] = "F0";
                arrColumnInfo[2].Format = "G";
                arrFormats[2] = "G";
                arrColumnInfo[3].Default = false;
                arrColumnInfo[4].Default = false;
                arrColumnInfo[3].Format = "F0";
                arrFormats[3] = "F0";
                arrColumnInfo[4].Format = "F0";
                arrFormats[4] = "F0";

				for (int i = 0 ; i < arrColumnInfo.Length ; i ++) arrColumnInfo[i].BackColor = Color.FromKnownColor(KnownColor.Control);
                grd.ColumnArr = arrColumnInfo;

                grd.ResetColNames(arrCols);
                int iColCount = nmArrayHelper.Count(arrCols, nmGridConst.ciArrDimCol);

                // Заполняем таблицу
                object[,] arrColValues = GetGridValues(iColCount);

                grd.ValueArrAddRange(arrColValues);

                arrColValues= null;

                // [begin] Восстанавливаем позицию выбора yf nnbhtv ячейки
                if ((grd.Grid.Cols > 1) && (grd.Grid.Rows > 1))
                {
                    if (iCol >= grd.Grid.Cols ) iCol = grd.Grid.Cols - 1;
                    if (iColLeft >= grd.Grid.Cols ) iColLeft = grd.Grid.Cols - 1;
                    if (iRow >= grd.Grid.Rows ) iRow = grd.Grid.Rows - 1;
                    if (iRowTop >= grd.Grid.Rows ) iRowTop = grd.Grid.Rows - 1;
                    grd.Grid.Col = iCol;
                    grd.Grid.LeftCol = iColLeft;
                    grd.Grid.Row = iRow;
                    grd.Grid.TopRow = iRowTop;
                }
                // [end] Восстанавливаем позицию выбора yf nnbhtv ячейки
            }
            finally
            {
                grd.Resort();
                grd.Redraw = bRedraw;
                grd.Refresh();
                nmShared.nmThreadHlpr.GCCollect();
            }
        }

        #region функции сохранения-восстановления реестра
        public void RegSaveSettings(Microsoft.Win32.RegistryKey regKey)
        {
        }

        public void RegLoadSettings(Microsoft.Win32.RegistryKey regKey)
        {
        }
        #endregion 

        #region функции обновления из структуры
        // обновляем из инфо
        public void ProjInfoUpdate(ref nmProjInfo.nmProjInfoCls nmpiProjInfo)
        {
            if (nmpiProjInfo == null)
            {
                this.m_ProjInfo = nmpiProjInfo;
                grdMain.Clear(true);
                return;
            }

            nmShared.SharedLog.AddToLog("nmProtocolCtl.ProjInfoUpdate");
            
            nmpiProjInfo.SynchronizeProtocol();
            bool isObjChanged = (m_ProjInfo != nmpiProjInfo);
            if (!isObjChanged && nmpiProjInfo != null)
            {
                isObjChanged = 
                    (nmpiProjInfo.CalcProtocol.Count  != grdMain.RowCount - 1);
            }

            this.m_ProjInfo = nmpiProjInfo;
            
            if (m_ProjInfo.bIsProtocolFullUpdateIsRequired)
            {
                isObjChanged = true;
                m_ProjInfo.bIsProtocolFullUpdateIsRequired = false;
            }
            
            if (isObjChanged)
            {
            // Проект переинициализировался => надо перезаполнить таблицы
                this.FillGrid();
            }
		}


        public void FillRow(object[,] arrColValues, int iRow, nmCalcProtocolPoint nmcpp)
        {
            FillRow(arrColValues, iRow, nmcpp, m_ProjInfo.CalcProtocol.IndexOf(nmcpp) + 1);
        }

        public void FillRow(object[,] arrColValues, int iRow, nmCalcProtocolPoint nmcpp, int iPointIndexInProtocol)
        {
            arrColValues[iRow, 0] = iPointIndexInProtocol;
			if (nmcpp.TaskRefID == 0)
			{
				arrColValues[iRow, 1] = nmMUI.nmMUISupport.nmProtocolCtlDeleted;
			}
			else if (nmcpp.TaskRefID >= 4294940000u)
			{
				arrColValues[iRow, 1] = m_ProjInfo.GetProtocolStringTaskName(nmcpp.TaskRefID);
			}
			else
			{
				nmTaskInfo nmti = m_ProjInfo.Tasks[nmcpp.TaskRefID];
				if (nmti == null)
				{
					arrColValues[iRow, 1] = nmMUI.nmMUISupport.nmProtocolCtltasknotfound;
				}
				else 
				{
					arrColValues[iRow, 1] = m_ProjInfo.GetProtocolStringTaskName(nmcpp.TaskRefID);
				}
			}
			arrColValues[iRow, 2] = nmcpp.Protocol.CalcDateTime;
			arrColValues[iRow, 3] = nmcpp.IterationIndex;
			arrColValues[iRow, 4] = nmcpp.CallIndex;
			int iCol = 5;
            iCol = nmProjGridHelper.GridParamValuesFill(m_ProjInfo, arrColValues, nmcpp.Protocol.InParams, iRow, iCol);

            iCol = nmProjGridHelper.GridParamValuesFill(m_ProjInfo, arrColValues, nmcpp.Protocol.OutParams, iRow, iCol);
        }

        void AppendPointSafe(nmCalcProtocolPoint nmcpp)
        {
            if (grdMain.RowCount < 0)
            {
                FillGrid();
            }

            object[,] arrColValues = new object[1, this.grdMain.ColCount];

            FillRow(arrColValues, 0, nmcpp);

            arrColValues[0, 0] =  grdMain.RowCount;

            grdMain.ValueArrAddRange(arrColValues);

            grdMain.Grid.TopRow = grdMain.Grid.Rows -1 ;
        }

        public void AppendPoint(nmCalcProtocolPoint nmcpp)
        {
            object[] arrParams = new object[] { nmcpp };
            this.Invoke(new AppendPointDelegate(AppendPointSafe), arrParams);
        }
        #endregion

        #endregion
        #region События контрола

        private void grdMain_Load(object sender, System.EventArgs e)
        {
            grdMain.Grid.BorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderSingle;

        }
        private void OnShowFilters(object sender)
        {
            using (nmProtocolFilterDlg nmPFD = new nmProtocolFilterDlg())
            {
                nmPFD.OnApplyChanges +=new nmEventHandler_OnApplyChanges(nmProtocolFilterDlg_OnApplyChanges);

                nmPFD.ProjInfo = this.m_ProjInfo;
                nmPFD.ShowDialog(this);
            }
        }

        private void nmProtocolFilterDlg_OnApplyChanges(object sender)
        {
            FillGrid();
        }
        private bool grdMain_BeforeSort(object sender)
        {
            return true;
        }

        private void grdMain_Enter(object sender, System.EventArgs e)
        {
            if (m_ProjInfo == null) return;

            m_ProjInfo.oCurrentGraph = null;
            m_ProjInfo.oCurrentGrid = grdMain;
            m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
        }

        protected void GridRowsColorReset(nmGridCtl grd, int iGridTop, int iGridLeft, int iGridBottom, int iGridRight)
        {
            int iColorCnt, iColorCol, iRow, iColMin;
            int iColCnt = grd.Grid.GetVisibleColCount();

            if (!nmGridCtl.GridToArrColorResetCoords(
                grd
                , iGridTop
                , iGridLeft
                , iGridBottom
                , iGridRight
                , out iColorCnt
                , out iColorCol
                , out iRow
                , out iColMin
                ))
            { 
                 return; 
            }

            for (int i = iRow; i < iRow + iColorCnt; i++)
            {
                nmRowCheckRetVal rcrc = grd.CheckRowValues(i);
                if (rcrc == nmRowCheckRetVal.Unconsistent)
                {
                      grd.ColorTo(
                          i
                         , 1
                         , iColMin
                         , iColCnt
                          , nmGridConst.BackColorValueAbnormal
                          , nmGridConst.ForeColorValueAbnormal
                         , false, false);
                }
            }
        }
        private void grdMain_AfterPaint(object sender, int iTop, int iLeft, int iBottom, int iRight)
        {
            GridRowsColorReset(grdMain, iTop, iLeft, iBottom, iRight);
        }

        private string grdMain_QueryTableString(object sender)
        {
            return nmMUI.nmMUISupport.nmProtocolCtlgrdMain_GetTableString;
        }

        private nmGridCtl grdMain_QueryFilterGrid(object sender)
        {
            using (nmProtocolFilterDlg nmPFD = new nmProtocolFilterDlg())
            {
                nmPFD.ProjInfo = this.m_ProjInfo;

                return nmPFD.DoUpdateGrid();
            }
        }
        private void grdMain_VisibleChanged(object sender, System.EventArgs e)
        {
            if (nmProjInfoCls.ProjClosing) return;
            if (grdMain.Visible && m_ProjInfo != null)
            {
                m_ProjInfo.oCurrentGraph = null;
                m_ProjInfo.oCurrentGrid = grdMain;
                m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
            }
        }
        private int ProtocolIndex(int rowIndex)
        {
            int pIndex = (int)((object[,])grdMain.ValueArr)[rowIndex, 0] - 1;
            m_ProjInfo.CalcProtocol.CheckBounds(pIndex, true);
            return pIndex;
        }
        private void grdMain_RowsDelete(object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            // [begin] слегка пошаманим индексы если вообще выделен весь проект
            if (this.grdMain.HeaderOrientation == nmGridHeaderOrientation.Column)
            {
                if (grdMain.Grid.Col > grdMain.Grid.ColSel)
                {
                    iRowIndexFrom = grdMain.Grid.ColSel;
                    iRowIndexTo = grdMain.Grid.Col;
                }
                else
                {
                    iRowIndexFrom = grdMain.Grid.Col;
                    iRowIndexTo = grdMain.Grid.ColSel;
                }
            }
            // [end] слегка пошаманим индексы если вообще выделен весь проект

            List<int> rowsToDelete = new List<int>();
            for (int i = iRowIndexFrom; i <= iRowIndexTo; i++)
            {
                int pIndex = ProtocolIndex(i);
                var pItem = m_ProjInfo.CalcProtocol.GetItem(pIndex);
                if (pItem.TaskRefID == 0)
                {
                    rowsToDelete.Add(pIndex);
                }
            }

            bool isSmthToDelete = rowsToDelete.Count > 0;

            lock (m_ProjInfo.CalcProtocol)
            {
                // [begin] LockSection
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Calculate);
                try
                {
                    for (int i = rowsToDelete.Count - 1; i >= 0; i--)
                    {
                        int pIndex = rowsToDelete[i];
                        var pItem = m_ProjInfo.CalcProtocol[pIndex];
                        if (pItem.TaskRefID == 0)
                        {
                            m_ProjInfo.CalcProtocol.Remove(pItem);
                        }
                    }
                }
                finally
                {
                    if (m_ProjInfo != null)
                        m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Calculate);
                }
                // [end] LockSection
            }

            if (isSmthToDelete)
                FillGrid();
        }




        private void grdMain_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            if (m_ProjInfo == null) return;

            m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
        }
        private bool grdMain_RowsDeleteIsEnabled(object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            // [begin] слегка пошаманим индексы если вообще выделен весь проект
            if (this.grdMain.HeaderOrientation == nmGridHeaderOrientation.Column)
            {
                if (grdMain.Grid.Col > grdMain.Grid.ColSel)
                {
                    iRowIndexFrom = grdMain.Grid.ColSel;
                    iRowIndexTo = grdMain.Grid.Col;
                }
                else
                {
                    iRowIndexFrom = grdMain.Grid.Col;
                    iRowIndexTo = grdMain.Grid.ColSel;
                }
            }
            // [end] слегка пошаманим индексы если вообще выделен весь проект

            ArrayList alPntToDel = new ArrayList();

            for (int iPrIndex = iRowIndexFrom; iPrIndex <= iRowIndexTo; iPrIndex++)
            {
                try
                {
                    nmCalcProtocolPoint nmcpp = m_ProjInfo.CalcProtocol.GetItem(ProtocolIndex(iPrIndex));
                    if (nmcpp.TaskRefID == 0 || nmcpp.TaskRefID >= 4294940000u)
                    {
                        alPntToDel.Add(nmcpp);
                    }
                }
                catch
                {
                    return false;
                }
            }
            return (alPntToDel.Count > 0);

        }

        #endregion
        #region IDetailControl
        /// <summary>
        /// Действия перед деактивацией контрола
        /// </summary>
        public void DoBeforeDeActivateControl()
        {
        }

        /// <summary>
        /// Действия после активации контрола
        /// </summary>
        public void DoAfterActivateControl()
        {
            nmShared.ControlExtentions.DelayedFocus(this, grdMain);
        }
        /// <summary>
        /// Действия для запрета перепозиционирования (выполняется перед стартом расчета)
        /// </summary>
        public void DoBeforeStartCalculate()
        {
        }

        /// <summary>
        /// Действия для разрешения перепозиционирования (выполняется после окончания расчета)
        /// </summary>
        public void DoAfterStopCalculate()
        {
        }

        public void OnReceiveNotification(nmShared.DetailControlNotificationCode dcnc, object oVal)
        {
        }


        #endregion
        #region Код поддержки
        private void grdMain_AfterHeaderOrientation(object sender)
        {
            FireProjInfoChanged();
        }

        #endregion 
        #region Main Verbs
        private bool grdMain_IsMainVerbEnabled(object sender, nmSharedConst.nmMainVerbs nmVerb, out bool bHandled)
        {
            bHandled = true;
            return (m_ProjInfo != null && m_ProjInfo.RaiseIsMainVerbEnabled(sender, nmVerb));
        }
        #endregion 
        #region PLM 
        private void nmProtocolCtl_Leave(object sender, System.EventArgs e)
        {
            SaveGridSettings();
        }
        public void PlmTableDlgUpdate(bool onlyIfVisible)
        {
            iosoProjectDataPoint pnt = null;

            this.m_ProjInfo.CurrentPoint = pnt;

            nmProjSettings.plm.PlmTableDlg.ActiveDialog.UpdateData(this.m_ProjInfo, nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmIosoVals, PlmTableModes.StartAndEnd | PlmTableModes.Vals, this.m_ProjInfo.CurrentPoint, onlyIfVisible);
        }
        #endregion
    }
}
