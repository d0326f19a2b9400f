/*
 * Backs the project-settings control's event handlers: it turns selections in the data-file text
 * viewer, the reference-point list, the tree and the charts into label text and into synchronized
 * selections elsewhere in the control. It handles tab switching, grid menus and grid edits, and
 * the IDetailControl activation and notification calls. Several boolean fields act as re-entrancy
 * guards: _tabMain_SelectedIndexChanged, dfFileText_SelectionChanged_InProcess and _bIsWrkStatus.
 * Tree expansion and scroll state is stored in the project object by SaveTrvStatus and read back
 * by LoadTrvStatus. The save happens on deactivation or before a calculation, and the restore
 * happens on activation.
 */
using iosoSharedDialog;
using nmChart;
using nmChart.TaskResult;
using nmGrid;
using nmMUI;
using nmProjInfo;
using nmProjSettings;
using nmProjSettings.Utils;
using nmShared;
using nmShared.ProgressForm;
using nmSharedConst;
using nmTextView;
using nmWinControls;
using nmWinControls.Helpers;
using nmWinControls.SearchReplaceTextBox;
using MUI = nmMUI;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace nmProjSettings
{
	public partial class nmProjSettingsAuto : System.Windows.Forms.UserControl, nmShared.IDetailControl
	{
        /// <summary>
        /// Builds the description shown for a file parameter by filling a localized format string.
        /// When f is non-null it uses the longer format, which also takes the position type, the
        /// line number and the column or field number. When f is null it uses the shorter format,
        /// which takes only type, format, length and precision. Line, column and field numbers are
        /// stored zero-based and shown one-based, so StartColumn 0 is displayed as 1.
        /// </summary>
        string getFileTemplateCurElemInfoParamString(nmDataFileInfo f, nmFileParamInfo p) {

            string sType = "";
            switch(p.Type) {
                case nmFileParamType.ptIn: sType = MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_paramType_In; break;
                case nmFileParamType.ptTransfer: sType = MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_paramType_Transfer;  break;
                case nmFileParamType.ptOut: sType = MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_paramType_Out; break;
                default: sType = "ERROR"; break;
            }
            string sFormatType = "";
            string sF2 = "";
            // Output parameters get no format type and no precision text, so both stay empty for
            // them.
            if (p.Type != nmFileParamType.ptOut) {
                switch(p.Format.FormatType) {
                    case nmFileParamFormatType.ftInteger: sFormatType = MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Integer;  break;
                    case nmFileParamFormatType.ftFloat: sFormatType = MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Float;  break;
                    case nmFileParamFormatType.ftExponential: sFormatType = MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Exponential;  break;
                    case nmFileParamFormatType.ftString: sFormatType = MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_String; break;
                    default: sFormatType = "ERROR"; break;
                }
                // Precision, left-justify and leading-plus are shown only for float and
                // exponential formats. For example, a float with Precision 3 and LeftJustify set
                // yields the precision label, then "3", then the left-justify label.
                switch(p.Format.FormatType) {
                    case nmFileParamFormatType.ftFloat:
                    case nmFileParamFormatType.ftExponential: {
                        sF2 = MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_Format_Precision + p.Format.Precision.ToString();
                        if (p.Format.LeftJustify) sF2 += MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_Format_LeftJustify;
                        if (p.Format.LeadingPlus) sF2 += MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_Format_LeadingPlus;
                        break;
                    }
                }
            }
            // The separator is added only when a format type exists and the longer format is used,
            // so the short format never gets a trailing comma.
            if (!string.IsNullOrEmpty(sFormatType) && f != null) sFormatType += ", ";
            string sPosType = p.PosType == nmFileParamPosType.ptFixed ? MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Fixed : MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Free;
            string sPosTypeNumber = p.PosType == nmFileParamPosType.ptFixed ? (MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Fixed_StartColumn + (p.StartColumn + 1).ToString()) : (MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Free_FieldNumber + (p.FieldNumber + 1).ToString());
            // && binds tighter than ||, so the length is shown for every non-output parameter, and
            // for an output parameter only when it is fixed-position and f is non-null.
            string sFormatLen = p.PosType == nmFileParamPosType.ptFixed && f != null || p.Type != nmFileParamType.ptOut ? (MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatLen + p.Format.Length.ToString()) : "";
            string res = f != null ? 
                string.Format(MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_NoXml_Format, sType, sFormatType, sPosType, p.LineNumber + 1, sPosTypeNumber, sFormatLen, sF2) : 
                string.Format(MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_Xml_Format, sType, sFormatType, sFormatLen, sF2);
            string sS = "";
            // A RefPointID of 0 means no reference point; any other value appends the
            // reference-point text, looked up by ID in the file's RefPoints.
            if (p.RefPointID != 0) {
                sS = string.Format(MUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_RefPoint, f.RefPoints.Item(p.RefPointID));
            }
            return res + sS;
        }

        /// <summary>
        /// Updates the two info labels from the viewer element's Tag, which is expected to hold
        /// either an nmRefPoint or an nmFileParamInfo. When select is true, it also moves the
        /// reference-point list or the tree to that element. A null element falls back to the
        /// no-selection text; a missing or unknown Tag is only logged.
        /// </summary>
        void lblFileTemplateCurElemInfoSetText(nmTextViewerSelection newSelectedElem, bool select) {
            if (newSelectedElem != null) {
                if (newSelectedElem.Tag == null) { nmShared.SharedLog.AddToLog("ASSERT! nmProjSettingsAuto.lblFileTemplateCurElemInfoSetText. У выделенного элемента отсутствует Tag."); return; }
                if (newSelectedElem.Tag is nmRefPoint) {
                    nmRefPoint rp = (nmRefPoint)newSelectedElem.Tag;
                    lblFileTemplateCurElemName.Text = rp.ToString();
                    lblFileTemplateCurElemInfo.Text = MUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblFileTemplateCurElemInfo_Text;
                    if (select) {
                        // Items are matched by ID rather than by reference, so an equal reference
                        // point held as a different instance in the list is still found.
                        for (int i = 0; i < lstRefPoint.Items.Count; i++) {
                            if (((nmRefPoint)lstRefPoint.Items[i]).ID == rp.ID) {
                                lstRefPoint.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                } else if (newSelectedElem.Tag is nmFileParamInfo) {
                    nmFileParamInfo p = (nmFileParamInfo)newSelectedElem.Tag;
                    System.Windows.Forms.TreeNode trvN = nmTvMainHelper.Find(m_ProjInfo, trvMain, p);
                    // If the parameter has no tree node, both labels keep their previous text.
                    if (trvN != null) {
                        if (select) trvMain.SelectedNode = trvN;
                        nmDataFileInfo dfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, trvN);
                        lblFileTemplateCurElemInfo.Text = getFileTemplateCurElemInfoParamString(dfi, p);
                        // The file name prefix is added only when the tree node resolves to a data
                        // file.
                        lblFileTemplateCurElemName.Text = (dfi != null ? dfi.Name + " - " : "") + m_ProjInfo.ElemGetDisplayName(p, false) + ":";
                    }
                } else {
                    SharedLog.AddToLog(string.Format("ASSERT! nmProjSettingsAuto.lblFileTemplateCurElemInfoSetText. Неизвестный тип выделенного элемента: {0}", newSelectedElem.Tag));
                }
            } else {
                lblFileTemplateCurElemUpdate_NoItemSelected();
            }
        }

        bool dfFileText_SelectionChanged_InProcess = false;
        /// <summary>
        /// Handles selection changes in the file text viewer. FireProjViewChanged runs before the
        /// equality check, so listeners are notified even when old and new selections are the same.
        /// </summary>
        private void dfFileText_SelectionChanged(object sender, nmTextViewerSelection oldSelectedElem, nmTextViewerSelection newSelectedElem) {
            if (dfFileText_SelectionChanged_InProcess) return;
            FireProjViewChanged();
            if (oldSelectedElem == newSelectedElem) return;
            // The guard blocks re-entry while the labels and the tree or list selection are being
            // updated, since those updates can lead back into this handler.
            dfFileText_SelectionChanged_InProcess = true;

            
            try {
                // The tree or list is moved only when neither the tree's AfterSelect handling nor
                // the clearing of the viewer selection is in progress. This keeps a selection that
                // came from those paths from being pushed back into the tree.
                lblFileTemplateCurElemInfoSetText(newSelectedElem, !_trvMain_AfterSelect_InProcess && !_dfFileTextClearSelection_InProcess);
                // A second notification is sent only while no wait dialog exists.
                if (m_waitDlg == null) FireProjViewChanged();
                
            } catch (Exception) { }
            // Every exception inside the try is caught, so this reset always runs and the guard
            // cannot stay set.
            dfFileText_SelectionChanged_InProcess = false;
        }

        /// <summary>
        /// Hovering over an element only refreshes the labels; passing false leaves the tree and
        /// the list selection untouched.
        /// </summary>
        private void dfFileText_MouseGoingThroughElem(object sender, nmTextViewerSelection selectedElem) {
            lblFileTemplateCurElemInfoSetText(selectedElem, false);
        }

        /// <summary>
        /// Shows the selected tree node's text and the file's LocalPath only when the node resolves
        /// to both a model and a data file and the model is standard. In every other case both
        /// labels are cleared.
        /// </summary>
        private void lblFileTemplateCurElemUpdate_NoItemSelected() {
            System.Windows.Forms.TreeNode tn = trvMain.SelectedNode;
            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, tn);
            nmDataFileInfo dfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, tn);
            bool isExeModel = mi != null && dfi != null && mi.isStandard;
            lblFileTemplateCurElemName.Text = isExeModel ? tn.Text + ": " : "";
            lblFileTemplateCurElemInfo.Text = isExeModel ? dfi.LocalPath : "";
        }
        
        /// <summary>
        /// A double-click on a reference point selects the current reference point. Any other
        /// non-null element goes to the current-parameter selection.
        /// </summary>
        private void dfFileText_MouseDblClick(object sender, nmTextViewerSelection selectedElem) {
            if (selectedElem == null) return;
            if (selectedElem.Tag is nmRefPoint) {
                SelectRefPointCurrent();
            } else {
                SelectParamCurrent();
            }
        }

		/// <summary>
		/// Right-click first selects the item under the cursor, so the context menu acts on that
		/// item. Left and middle clicks are ignored.
		/// </summary>
		private void lstRefPoint_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (System.Windows.Forms.MouseButtons.Right != e.Button)
				return;

			// IndexFromPoint returns -1 when no item is under the cursor, which clears the
			// selection.
			lstRefPoint.SelectedIndex = lstRefPoint.IndexFromPoint(e.X, e.Y);

			RplMenuItemsEnable(true);
		}

		private void lstRefPoint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SelectRefPointCurrent();
		}

        /// <summary>
        /// Определяет индекс выбраной вкладки на контроле
        /// 
        /// (С учетом невидимых вкладок)
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                // The index counts hidden tabs as well.
                return this.tabMain.SelectedIndex;
            }
        }
        /// <summary>
        /// Обработчик события изменения текущей вкладки
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // While this flag is set, RaiseOnCurrentFocusCtrlSwitch does nothing. This means
            // SetCurrentGrid, called below, does not raise the focus-switch event in the middle of
            // a tab change.
            _tabMain_SelectedIndexChanged = true;
            try {
                //Обработка закрытия предварительного просмотра файлов
                if (_dlgPreview != null) {
                    if (_dlgPreview.Visible) {
                        _dlgPreview.Close();
                        _dlgPreview = null;
                    }
                }

                //Перемещение групп редакторов на назначенные им по умолчанию вкладки
                if (this.tabMain.SelectedTab == this.tbpAllParams) {
                    // One editor panel instance is shared by two tabs. Adding it to another
                    // Controls collection moves it there, because a WinForms control has only one
                    // parent. The Parent check avoids re-adding it to the container it is already
                    // in.
                    if (this.pnlStdEditorsInternal.Parent != this.splitContainerAllParams.Panel1) this.splitContainerAllParams.Panel1.Controls.Add(this.pnlStdEditorsInternal);
                } else if (this.tabMain.SelectedTab == this.tbpDataExchangeFile) {
                    if (this.pnlStdEditorsInternal.Parent != this.pnlStdEditors) this.pnlStdEditors.Controls.Add(this.pnlStdEditorsInternal);
                }

                // Each Fill call refreshes the content of one tab. FillCpuListIfSelected, for
                // example, returns at once unless its own tab is selected.
                FillInputListGridIfSelected();
                FillOutputListGridIfSelected();
                FillAllParamsListIfSelected();
                FillTransferLinksIfSelected();
                FillCpuListIfSelected();
                // The current grid is recomputed for the new tab after the tab content is filled.
                SetCurrentGrid();

                // Each tab gets its own help topic, and tabs not listed share the all-parameters
                // topic.
                if (this.tabMain.SelectedTab == this.tbpLinks) {
                    helpProvider.SetHelpKeyword(this.tabMain, "start.htm#_Схема");
                } else if (this.tabMain.SelectedTab == this.tbpDataExchangeFile) {
                    helpProvider.SetHelpKeyword(this.tabMain, "start.htm#node180");
                } else if (this.tabMain.SelectedTab == this.tbpAllParams) {
                    helpProvider.SetHelpKeyword(this.tabMain, "start.htm#chmtopic100i");
                } else if (this.tabMain.SelectedTab == this.tbpCPU) {
                    helpProvider.SetHelpKeyword(this.tabMain, "start.htm#Parallel");
                } else if (this.tabMain.SelectedTab == this.tbpDeployment) {
                    helpProvider.SetHelpKeyword(this.tabMain, "start.htm#Transfer");
                } else {
                    helpProvider.SetHelpKeyword(this.tabMain, "start.htm#chmtopic100i");
                }

                if (tabMain.SelectedTab == tbpDeployment) {
                    nmModelDeployment.FillGUI();
                }
                // The agent locator auto-refreshes only while the CPU tab is selected. Leaving
                // that tab turns refresh off and closes the locator.
                if (this.tabMain.SelectedTab == this.tbpCPU) {
                    LocatorOn();
                } else {
                    LocatorOff();
                }
                //Обновление информации о файлах задачи
                if (this.tabMain.SelectedTab == this.tbpFiles) {
                    files.UpdateUI(m_ProjInfo, ImageListMain);
                }
            } catch (Exception) { }
            _tabMain_SelectedIndexChanged = false;
            FireProjViewChanged();
        }

        /// <summary>
        /// Entering page "CPU"
        /// </summary>
        private void LocatorOn() {
            agentLocator.AutoRefresh = true;
        }
        /// <summary>
        /// Leaving page "CPU"
        /// </summary>
        private void LocatorOff() {
            // Turns auto-refresh off before closing, so the locator is not refreshed again after
            // Close.
            agentLocator.AutoRefresh = false;
            agentLocator.Close();
        }

        private void tabMain_Resize(object sender, System.EventArgs e)
        {
            // Keeps the CPU splitter at half the height of its parent on every resize. For
            // example, a parent 400 pixels high puts the split at 200.
            splitterCPU.SplitPosition = splitterCPU.Parent.Height / 2;
        }

        private void mnuGridSortAsc_Click(object sender, System.EventArgs e)
        {
            CurrentGridSort(nmGridSortDirection.SortAsc);
        }

        private void mnuGridSortDesc_Click(object sender, System.EventArgs e)
        {
            CurrentGridSort(nmGridSortDirection.SortDesc);
        }
        private void mnuGridWidthMore_Click(object sender, System.EventArgs e)
        {
            // The width and height menu items each change the current grid by a fixed step of 10
            // in either direction.
            CurrentGridChangeColWidth(10);
        }

        private void mnuGridWidthLess_Click(object sender, System.EventArgs e)
        {
            CurrentGridChangeColWidth(-10);
        }

        private void nmuGridHeightMore_Click(object sender, System.EventArgs e)
        {
            CurrentGridChangeRowHeight(10);

        }

        private void nmuGridHeightLess_Click(object sender, System.EventArgs e)
        {
            CurrentGridChangeRowHeight(-10);
        }

        /// <summary>
        /// Обработчик события - после завершения инициализации контрола
        /// </summary>
        private void nmProjSettingsAuto_Load(object sender, System.EventArgs e)
        {
            // grdInput_ColumnInfoChange and grdOutput_ColumnInfoChange store column layouts in the
            // project only after this flag is set.
            m_bLoaded = true;
            lblFileTemplateCurElemUpdate_NoItemSelected();
            modelLinks.ImageList = ImageListMain;
        }

        /// <summary>
        /// A double-click on a chart element selects the matching tree node by the element's ID.
        /// </summary>
        private void nmChartCtl1_ElemDoubleClick(object sender, object elem, uint elemID, System.EventArgs e)
        {
            SelectTreeViewNode(elemID);
        }

        /// <summary>
        /// Выделяет соответсвующий узел в дереве по его id
        /// </summary>
        private void SelectTreeViewNode(uint id)
        {
            nmProjInfoElemIndex index = m_ProjInfo.IdToIndex(id);
            System.Windows.Forms.TreeNode node = nmTvMainHelper.Find(m_ProjInfo, trvMain, index);
            // The tree is assigned only when the node was found and differs from the current
            // selection. This prevents re-selecting a node that is already selected.
            if (node != null && trvMain.SelectedNode != node) trvMain.SelectedNode = node;
        }

        /// <summary>
        /// Validates a grid cell before the edit is committed. Only the default-value column is
        /// checked: column 5 in the input grid and column 7 in the other grid. Null or empty text
        /// is accepted. Otherwise the edit is accepted only if the text parses as a double, so
        /// "2.5" passes and "abc" is rejected.
        /// </summary>
        bool grds_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew) {
            int iEditCol =  sender == grdInput ? 5 : 7;
            if (iEditCol == iColIndex) {
                if (objValNew == null) return true;
                string s = objValNew.ToString();
                if (string.IsNullOrEmpty(s)) return true;
                double d;
                return double.TryParse(s, out d);
            } else {
                return true;
            }
        }

        /// <summary>
        /// Writes a grid edit back to the project. It takes the parameter name from column 1 of the
        /// edited row and scans InFiles for the input grid, or OutFiles otherwise, across every
        /// model. It updates the first non-transfer parameter whose name matches, ignoring case.
        /// Only that first match is changed, and the grid is then rebuilt.
        /// </summary>
        void grds_AfterRowEditEnd(object sender, int iRowIndex, int iColIndex, object objVal) {
            nmGridCtl g = ((nmGridCtl)sender);
            int iParamColNum = sender == grdInput ? 1 : 1;
            string sParamName = ((object[,])g.ValueArr)[iRowIndex, iParamColNum].ToString();
            foreach(nmModelInfo mi in m_ProjInfo.Models) {
                nmDataFileInfoCln dfc = sender == grdInput ? mi.InFiles : mi.OutFiles;
                int iDescrCol = sender == grdInput ? 4 : 6;
                int iValCol = sender == grdInput ? 5 : 7;
                foreach(nmDataFileInfo df in dfc) {
                    foreach(nmFileParamInfo param in df.Params) {
                        if (param.Type != nmFileParamType.ptTransfer && string.Compare(sParamName, m_ProjInfo.ParamGetName(param), true) == 0) {
                            // Description is column 4 in the input grid and column 6 otherwise;
                            // the default value is the next column. An edit in any other column
                            // returns with nothing changed.
                            if (iDescrCol == iColIndex) {
                                param.Description = objVal == null ? "" : objVal.ToString();
                            } else if (iValCol == iColIndex) {
                                if (objVal == null) {
                                    param.defaultValue = null;
                                } else if (objVal is double) {
                                    param.defaultValue = double.IsNaN((double)objVal) ? null : objVal;
                                } else if (objVal is string) {
                                    param.defaultValue = objVal.ToString();
                                } else {
                                    string strDefValue = objVal.ToString();
                                    param.defaultValue = string.IsNullOrEmpty(strDefValue) ? null : (object)Convert.ToDouble(strDefValue);
                                }
                            } else {
                                return;
                            }
                            // The project is marked as changed before the grid is re-initialized
                            // and redrawn, so the grid is rebuilt from the updated data.
                            ProjInfoChangedInternal(false);
                            ((nmGridCtl)sender).InitGrid();
                            ((nmGridCtl)sender).GridUpdateView();
                            return;
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Обработчик события Enter на дереве каталогов, вызывается при получнии дерево фокуса ввода
        /// </summary>
		private void trvMain_Enter(object sender, System.EventArgs e)
        {
			// Receiving focus makes the data-file detail panel visible and notifies listeners.
			pnlDataFileDetail.Visible = true;
            FireProjInfoChanged();
        }
	    
        /// <summary>
        /// Приводит массив columns к длине newCount.
        /// Если элементов в columns меньше newCount, то в начало будет добавлен столбец "ID"
        /// </summary>
        /// <param name="columns">Исходный массив</param>
        /// <param name="newCount">Новое число элементов в columns</param>
        /// <returns>Новый массив</returns>
        nmGridColumnInfo[] CorrectLoadColumnArr(nmGridColumnInfo[] columns, int newCount) {
            // Only one ID column is inserted, however large the shortfall. With 5 columns and
            // newCount 6 the result has 6; with 3 columns it has 4.
            List<nmGridColumnInfo> ar = new List<nmGridColumnInfo>(columns);
            if (ar.Count < newCount) {
                nmGridColumnInfo  gci = new nmGridColumnInfo();
                gci.Name = gci.Caption = "ID";
                gci.ReadOnly = true;
                ar.Insert(0, gci);
            }
            return ar.ToArray();
        }
        /// <summary>
        /// Приводит массив columns к длине newCount.
        /// Если элементов в columns больше newCount, то первый столбец ("ID") будет убран
        /// </summary>
        /// <param name="columns">Исходный массив</param>
        /// <param name="newCount">Новое число элементов в columns</param>
        /// <returns>Новый массив</returns>
        nmGridColumnInfo[] CorrectSaveColumnArr(nmGridColumnInfo[] columns, int newCount) {
            List<nmGridColumnInfo> ar = new List<nmGridColumnInfo>(columns);
            // Only one column is removed, however large the excess. For example, 7 columns with
            // newCount 6 become 6.
            if (ar.Count > newCount) { ar.RemoveAt(0); }//Удаляем первый элемент, т.к. он должен содержать ID параметра, а этого не должно быть в таблице
            return ar.ToArray();
        }

        /// <summary>
        /// Обработчик потока событий из Входной таблицы: было изменение параметров отображения (ColumnInfo-ширина, порядок отображения)
        /// </summary>
        private void grdInput_ColumnInfoChange(object sender)
        {
            // The layout is copied into the project only once the control has loaded, with the
            // leading ID column dropped to 6 columns. The dirty flag and notification run even
            // before that.
            if (m_ProjInfo != null && m_bLoaded)
            {
                m_ProjInfo.GridSettings.InList.ColumnArr = CorrectSaveColumnArr(grdInput.ColumnArr, 6);
            }
            SetDirty(nmProjInfo.nmProjInfoCls.DirtyFlags.nmProjSettingsView);
            FireProjInfoChanged();
        }

        /// <summary>
        /// Обработчик потока событий из Выходной таблицы: было изменение параметров отображения (ColumnInfo-ширина, порядок отображения)
        /// </summary>
        private void grdOutput_ColumnInfoChange(object sender)
        {
            if (m_ProjInfo != null && m_bLoaded)
            {
                // Same as the input grid, but with the output grid's column count of 8.
                m_ProjInfo.GridSettings.OutList.ColumnArr = CorrectSaveColumnArr(grdOutput.ColumnArr, 8);
            }
            SetDirty(nmProjInfo.nmProjInfoCls.DirtyFlags.nmProjSettingsView);
            FireProjInfoChanged();
        }

        /// <summary>
        /// Событие - был выделена ячейка
        /// Нужно, чтобы в Parent.cs можно было определить, какая таблица не работает в данный момент (какая имела последний фокус)
        /// </summary>
        private void grds_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            FireProjViewChanged((nmGridCtl)sender);
        }

        /// <summary>
        /// Обработчик входящего события - Включена / Выключена главная команда
        /// </summary>
        private bool grds_IsMainVerbEnabled(object sender, nmSharedConst.nmMainVerbs nmVerb, out bool bHandled)
        {
            // Always reports the query as handled. Without a project, every verb is disabled.
            bHandled = true;
            return m_ProjInfo == null ? false : m_ProjInfo.RaiseIsMainVerbEnabled(sender, nmVerb);
        }

        /// <summary>
        /// Определение текущей таблицы
        /// </summary>
        void SetCurrentGrid()
        {
            // Resets both the current grid and the current graph before choosing again. Tabs other
            // than the input and output lists therefore leave no current grid at all.
            if (null == m_ProjInfo) return;

            m_ProjInfo.oCurrentGrid = null;
            m_ProjInfo.oCurrentGraph = null;

            if (this.tbpInputList == this.tabMain.SelectedTab)
                m_ProjInfo.oCurrentGrid = this.grdInput;
            if (this.tbpOutputList == this.tabMain.SelectedTab)
                m_ProjInfo.oCurrentGrid = this.grdOutput;

            RaiseOnCurrentFocusCtrlSwitch();
        }

        void RaiseOnCurrentFocusCtrlSwitch() {
            // Skipped during a tab change, which fires its own view-changed notification at the
            // end.
            if (_tabMain_SelectedIndexChanged) return;
            m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
        }
    

        /// <summary>
        /// Настраивает видимость пунктов в контекстном меню в дереве
        /// </summary>
        private void mnuTreeView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The caption of the clear command depends on the selected node's kind. A parameter
            // node gives the parameters text, an output array gives arrays, a data or executable
            // file gives files, and any other node gives models.
            System.Windows.Forms.TreeNode tn = trvMain.SelectedNode;
            if (tn == null) return;
            mniTvNodeClear.Text = nmTvMainHelper.IsParam(tn) ? MUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeRemoveAllParameters_Text :
                (nmTvMainHelper.IsArrayOut(tn) ? MUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeRemoveAllArrays_Text :
                (nmTvMainHelper.IsFileDat(tn) || nmTvMainHelper.IsFileExe(tn) ? MUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeRemoveAllFiles_Text :
                MUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeRemoveAllModels_Text));

            mniTvNodeAddParamTransfer.ImageIndex = nmTvModelIcon.ciImgIndexParamTransferFromOut;
        }

        private void mnuFileText_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TreeNode tn = trvMain.SelectedNode;
            // Cancels the viewer menu unless the selected tree node is a parameter, an output
            // array or a data file. With no selected node the menu is always cancelled.
            e.Cancel = tn == null || (!nmTvMainHelper.IsParam(tn) && !nmTvMainHelper.IsArrayOut(tn) && !nmTvMainHelper.IsFileDat(tn));
            if (tn == null) return;
            mniFtAddParamTransfer.ImageKey = "ParamTransDstXfromY";
        }

        private void mnuFileText_Opened(object sender, System.EventArgs e) {
            // The find item is enabled only when a project is loaded and the viewer holds text.
            mniFtFindText.Enabled = GetEnabledStatusForFindText();
            System.Windows.Forms.TreeNode tn = trvMain.SelectedNode;
            if (tn == null) return;
            if (!nmTvMainHelper.IsParam(tn) && !nmTvMainHelper.IsArrayOut(tn) && !nmTvMainHelper.IsFileDat(tn)) return;
            // Parameters and output arrays are children of their file node, so their parent is
            // used to find the file and its type.
            System.Windows.Forms.TreeNode trNodeSelectedFile = nmTvMainHelper.IsParam(tn) || nmTvMainHelper.IsArrayOut(tn) ? tn.Parent : tn;
            nmDataFileInfo dfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, trNodeSelectedFile);
            nmSharedConst.nmFileType ft = FileTypeFromElemType(m_ProjInfo.IdToElemType(trNodeSelectedFile.Tag));
            FtMenuItemsEnable(ft, true);
            // A multi-value selection switches the add captions to their plural forms and disables
            // adding a transfer parameter.
            bool multiselected = IsMultiselected();
            mniFtAddParamIn.Text = multiselected ? MUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamsIn_Text : MUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamIn_Text;
            mniFtAddParamOut.Text = multiselected ? MUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamsOut_Text : MUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamOut_Text;
            mniFtAddParamTransfer.Enabled = !multiselected;
        }

        /// <summary>
        /// Treats the selection as multiple when it spans more than one line. On a single line, the
        /// selected text is split by the model's column delimiters, and the selection counts as
        /// multiple when more than one part parses as a double. With a space delimiter, "1.5 2.0"
        /// gives two numbers and returns true, while "x 3" gives one and returns false.
        /// </summary>
        private bool IsMultiselected() {
            bool multiselected = dfFileText.SelectionLineIndex != dfFileText.CurrentLineIndex;
            if (!multiselected) {
                string s = dfFileText.SelectedText;
                if (s != null) {
                    System.Windows.Forms.TreeNode trNodeSelectedFile = TvNodeChainToFileFromSelectedNode();
                    // The model is taken from the parent of the file node that the selected tree
                    // node leads to.
                    nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, trNodeSelectedFile.Parent);
                    string[] parts = s.Split(DefaultParamColDelimiters(mi).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    double d;
                    var numberCount = 0;
                    foreach (string part in parts) {
                        if (double.TryParse(part, out d)) ++numberCount;
                        // Stops as soon as a second number is found; the rest of the parts are not
                        // parsed.
                        if (numberCount > 1) {
                            multiselected = true;
                            break;
                        }
                    }
                }
            }
            return multiselected;
        }

        bool GetEnabledStatusForFindText() {
            return m_ProjInfo != null && dfFileText != null && dfFileText.Text != null && dfFileText.Text.Length > 0;
        }

        private void mniFtFindText_Click(object sender, System.EventArgs e) {
            // The find dialog is bound to the viewer and shown modally, owned by this control.
            frmFindTextDlg find_text_dlg = new frmFindTextDlg();
            find_text_dlg.Init(dfFileText);
            find_text_dlg.ShowDialog(this);
        }

        private void mniFtCopy_Click(object sender, System.EventArgs e) {
            dfFileText.Copy();
        }

        private void mniAddTransferFile_Click(object sender, System.EventArgs e)
        {
            // Adds a transfer destination for the selected tree node, passing 0 as the ID
            // argument.
            DataFileAddTransferDestination(trvMain.SelectedNode, 0u);
        }

        private void mniTvNodeModelSafeFiles_Click(object sender, System.EventArgs e) {
            // Errors from showing the safe files are logged instead of propagating out of the menu
            // handler.
            try {
                ShowModelSafeFiles();
            } catch (Exception ex) {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeModelSafeFiles_Click", ex, true);
            }
        }

        private void trvMain_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e) {
            // Expanding or collapsing a node only marks the tree-view state as dirty.
            SetDirty(nmProjInfoCls.DirtyFlags.nmTreeView);
        }

        // Статус дерева - в ProjInfo, чтобы всякий раз при обработке списка значений не разворачивать его заново
        bool _bIsWrkStatus = false;
        /// <summary>
        /// Восстановление статуса дерева и прокрутки из ProjInfo
        /// </summary>
        void LoadTrvStatus(nmTreeView trv) {
            // Restores node expansion from the saved string and then the vertical scroll position,
            // all inside BeginUpdate. The scroll position is stored as a fraction of the range.
            // For example, nMax 200 with a saved fraction 0.25 gives position 50.
            if (m_ProjInfo == null ) return;
            if (_bIsWrkStatus) return;
            _bIsWrkStatus = true;
            trv.BeginUpdate();
            try {
                nmTrVwExpndStatusHelper.loadTree(trv, m_ProjInfo._sProjStngsTreeViewExpStatus);
                // Solution for scroll position:
                nmWin32.SCROLLINFO si = new nmWin32.SCROLLINFO();
                si.cbSize = (uint)Marshal.SizeOf(si);
                si.fMask = (uint)(nmWin32.ScrollInfoMask.SIF_POS | nmWin32.ScrollInfoMask.SIF_RANGE | nmWin32.ScrollInfoMask.SIF_PAGE | nmWin32.ScrollInfoMask.SIF_TRACKPOS);
                nmWin32.GetScrollInfo(trv.Handle, (int)nmWin32.ScrollBarDirection.SB_VERT, ref si);
                // Only the position is written back. The range read just before is what turns the
                // saved fraction into a position.
                si.fMask = (uint)(nmWin32.ScrollInfoMask.SIF_POS);
                si.nPos = (int)(si.nMax * m_ProjInfo._dKoef);
                nmWin32.SetScrollInfo(trv.Handle, (int)nmWin32.ScrollBarDirection.SB_VERT, ref si, false);
                //Выбранный элемент
                if (nmTrVwExpndStatusHelper._selectedTreeNode != null) {
                    trv.SelectedNode = nmTrVwExpndStatusHelper._selectedTreeNode;
                }
            } catch (Exception) { }
            // Exceptions are swallowed, so EndUpdate and the guard reset always run after the try
            // block.
            trv.EndUpdate();
            _bIsWrkStatus = false;
        }
        void SaveTrvStatus(nmTreeView trv) {
            if (m_ProjInfo == null) return;
            if (_bIsWrkStatus) return;
            _bIsWrkStatus = true;
            // Solution for scroll position:
            nmWin32.SCROLLINFO si = new nmWin32.SCROLLINFO();
            si.cbSize = (uint)Marshal.SizeOf(si);
            si.fMask = (uint)(nmWin32.ScrollInfoMask.SIF_POS | nmWin32.ScrollInfoMask.SIF_RANGE | nmWin32.ScrollInfoMask.SIF_PAGE | nmWin32.ScrollInfoMask.SIF_TRACKPOS);
            nmWin32.GetScrollInfo(trv.Handle, (int)nmWin32.ScrollBarDirection.SB_VERT, ref si);
            // Stores the scroll position as a fraction of nMax. An nMax of 0 is treated as 1 to
            // avoid division by zero, so position 50 with nMax 200 is saved as 0.25.
            m_ProjInfo._dKoef = si.nPos / (double)(si.nMax == 0 ? 1 : si.nMax);
            // Другое  - статус развернутых узлов
            m_ProjInfo._sProjStngsTreeViewExpStatus = nmTrVwExpndStatusHelper.saveTree(trv);
            _bIsWrkStatus = false;
        }

        void EnsureVisible(System.Windows.Forms.TreeNode node) {
            if (node == null) return;
            // TreeNode.EnsureVisible can expand the node while scrolling it into view. The node's
            // own expanded or collapsed state is read before the call and put back afterwards.
            bool isExpandedBeforeEnsureVisible = node.IsExpanded;
            node.EnsureVisible();
            if (isExpandedBeforeEnsureVisible) node.Expand(); else node.Collapse();
        }

        private void trvMain_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e) {
            SetDirty(nmProjInfoCls.DirtyFlags.nmTreeView);
        }

        #region IDetailControl Members
        /// <summary>
        /// Действия перед деактивацией контрола
        /// </summary>
        public void DoBeforeDeActivateControl()
        {
            // Sends the view state to the subscriber before deactivation, then closes the preview,
            // stops the locator and saves the tree state. DoAfterActivateControl restores that
            // state later.
            if (hProjViewChanged != null) {
                hProjViewChanged(this, ProjSettingsViewInfoInit(true));
            }
            //Обработка закрытия предварительного просмотра файлов
            if (_dlgPreview != null) {
                if (_dlgPreview.Visible) {
                    _dlgPreview.Close();
                    _dlgPreview = null;
                }
            }
            agentLocator.AutoRefresh = false;
            agentLocator.Close();
            SaveTrvStatus(trvMain);
        }

        /// <summary>
        /// Действия после активации контрола
        /// </summary>
        public void DoAfterActivateControl()
        {
            // Re-establishes the current grid and restores the tree state saved at deactivation.
            // The locator is restarted only when the CPU tab is selected, and focus is then sent
            // to the tree after a delay.
            SetCurrentGrid();
            LoadTrvStatus(trvMain);
            if (this.tabMain.SelectedTab == this.tbpCPU) {
                agentLocator.AutoRefresh = true;
            }

            PlmTableDlgUpdate(true);
            this.DelayedFocus(trvMain);
        }

        private bool _passwordProtected = false;
        /// <summary>
        /// Показывает, что для этой модели установлена парольная защита
        /// </summary>
        public bool PasswordProtected
        {
            get { return _passwordProtected; }
            set {
                // Setting the same value does nothing. Otherwise deployment is enabled only
                // without protection, and the process list, all-parameters grid and links view are
                // made read-only while protected.
                if (_passwordProtected == value) return;
                _passwordProtected = value;
                nmModelDeployment.Enabled = !value;
                modelsProcesses.ReadOnly = grdAllParams.ReadOnly = modelLinks.ReadOnlyProjSettings = value;
            }
        }

        /// <summary>
        /// Возвращает изображение графика проекта
        /// </summary>
        public Bitmap GetChartImage()
        {
            // The chart is redrawn before its image is returned, so the bitmap reflects the
            // current project.
            nmProjectChart.Redraw(null, -1, -1);
            return nmProjectChart.Image;
        }

        /// <summary>
        /// Произошел запуск расчетов
        /// </summary>
        public void DoBeforeStartCalculate()
        {
            // The locator is stopped whenever a calculation starts.
            agentLocator.AutoRefresh = false;
            agentLocator.Close();
        }

        /// <summary>
        /// Произошла остановка расчетов
        /// </summary>
        public void DoAfterStopCalculate()
        {
        }

        /// <summary>
        /// Получение уведомления от другого контрола
        /// </summary>
        public void OnReceiveNotification(nmShared.DetailControlNotificationCode dcnc, object oVal)
        {
            object[] args = new object[2] { dcnc, oVal };
            // Control.Invoke runs the handler on the control's UI thread and waits for it to
            // finish, so callers on other threads can use this method.
            Invoke(new nmShared.OnReceiveNotificationDelegate(OnReceiveNotificationSafe), args);
        }

        /// <summary>
        /// Безопасное получение оповещения
        /// </summary>
        public void OnReceiveNotificationSafe(nmShared.DetailControlNotificationCode dcnc, object oVal)
        {
            // BeforeCalculate saves the tree state, AfterCalculate closes an open preview, and
            // ModelStart stops the locator. Any other code is ignored.
            switch (dcnc) {
                case DetailControlNotificationCode.BeforeCalculate: {
                    OnBeforeSafe();
                    break;
                }
                case DetailControlNotificationCode.AfterCalculate: {
                    // Проверка: если предварительный просмотр был открыт, то нужно закрыть окно.
                    // Это связано с тем, что мы теперь блокируем doubleClick во время выполнения расчета (что нужно делать и по другим причинам)
                    if (_dlgPreview != null) {
                        if (_dlgPreview.Visible) {
                            _dlgPreview.Close();
                            _dlgPreview = null;
                        }
                    }
                    break;
                }
                case DetailControlNotificationCode.ModelStart: {
                    agentLocator.AutoRefresh = false;
                    agentLocator.Close();
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Обработчик события перед уведомлением другого контрола
        /// </summary>
        public void OnBeforeSafe()
        {
            // Saves the tree expansion and scroll state into the project.
            SaveTrvStatus(trvMain);
        }

		private void lstRefPoint_Enter(object sender, System.EventArgs e)
		{
			// On entering the list, the first reference point is selected when there are items and
			// none is selected yet.
			if(lstRefPoint.SelectedIndex<0 && lstRefPoint.Items.Count>0)
				lstRefPoint.SelectedIndex =0;
			FireProjInfoChanged();
		}

		private void tabMain_Enter(object sender, System.EventArgs e)
		{
			FireProjInfoChanged();
		}

        void grds_AfterHeaderOrientation(object sender) {
            FireProjInfoChanged();
        }

        bool dlg_CheckBeforeChangeProjSettings(object sender, bool bCritical) {
            // Passes the dialog's check through to the control's own project-settings check.
            return CheckBeforeChangeProjSettings(bCritical);
        }

        /// <summary>
        /// Заполняет список процессоров на вкладке CPU
        /// </summary>
        protected void FillCpuListIfSelected() {
            // Returns without filling when there is no project, when the CPU tab is not selected,
            // or when the ignore flag is set.
            if (m_ProjInfo == null) return;
            if (tabMain.SelectedTab != this.tbpCPU) return;
            if( _ignore_FillCpuListIfSelected )
                return;

            SetAddEnblState();

            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, trvMain.SelectedNode);
            // Loads the processes for the model under the selected tree node, or ID 0 when the
            // node does not resolve to a model.
            modelsProcesses.SetData(m_ProjInfo,  mi==null?0: mi.ID);
            return;
        }
	}
}
