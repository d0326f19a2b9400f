/*
 * Routes menu commands to the grid or graph that m_ProjInfo marks as current, and decides whether
 * such commands are enabled. Most grid and graph commands cast oCurrentGrid or oCurrentGraph to
 * its control, apply guards such as row count, header orientation or user-operation flags, then
 * call one method on that control. Many enable checks combine ProjExists, IsRunning and IsTerm
 * with those flags. The update check posts an HTTP request on a worker thread behind _dlg; the
 * worker stores the reply in _responseFromServer and closes _dlg through Invoke, and only an OK
 * result lets RequestUpdateData parse it.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using nmMUI;
using nmProjSettings;

#region WCF Add

using System.ServiceModel;
using System.Runtime.CompilerServices;
using System.Drawing.Design;

#endregion WCF Add



using nmMUI;

namespace nmMain
{
    public partial class nmMainCtl : System.Windows.Forms.UserControl
    {
        #region Grid Commands Invoke

        /// <summary>
        /// Перемещение влево выделенного блока столбцов грида
        /// </summary>
        protected bool DoVerbGridMoveLeft()
        {
            // Every guard below returns false, so a verb fired with no project, no current grid or
            // too few rows does nothing and reports that it did not run.
            if (m_ProjInfo == null)
                return false;

            // oCurrentGrid is typed as object; the explicit cast two lines down throws
            // InvalidCastException if it holds anything other than an nmGridCtl.
            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            // Only a negative column count is rejected here; a grid with zero columns passes this
            // check.
            if (objGrid.ColCount < 0)
                return false;
            // The grid needs at least two rows: RowCount 0 or 1 stops the command, RowCount 2 lets
            // it through.
            if (objGrid.RowCount <= 1)
                return false;
            // Acts on the column block currently selected in the grid; returning true tells the
            // caller the verb was handled.
            objGrid.MenuGridMoveLeft();
            return true;
        }
        /// <summary>
        /// Перемещение вправо выделенного блока столбцов грида
        /// </summary>
        protected bool DoVerbGridMoveRight()
        {
            // Same guard sequence as DoVerbGridMoveLeft, then shifts the selected column block the
            // other way.
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if (objGrid.ColCount < 0)
                return false;
            if (objGrid.RowCount <= 1)
                return false;
            objGrid.MenuGridMoveRight();
            return false;
        }
        /// <summary>
        /// Уменьшает выбранному блоку ширину устанавливаемой по ug_Dblclick 
        /// </summary>
        protected bool DoVerbGridWidthLess()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if (objGrid.ColCount < 0)
                return false;
            if (objGrid.RowCount <= 1)
                return false;
            // Shrinks the selected columns by one step of ciMinColWidth; the negated constant
            // picks the direction, so with a step of 10 each call asks for 10 less.
            objGrid.MenuGridChangeColWidth(-nmSharedConst.nmGridConst.ciMinColWidth);
            return false;
        }
        /// <summary>
        /// Увеличивает выбранному блоку ширину устанавливаемой по ug_Dblclick 
        /// </summary>
        protected bool DoVerbGridWidthMore()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if (objGrid.ColCount < 0)
                return false;
            if (objGrid.RowCount <= 1)
                return false;
            // Passes the same step with a positive sign; DoVerbGridWidthLess and this verb differ
            // only in that sign.
            objGrid.MenuGridChangeColWidth(nmSharedConst.nmGridConst.ciMinColWidth);
            return false;
        }

        /// <summary>
        /// Уменьшает выбранному блоку высоту заголовка по ug_MouseUp
        /// </summary>
        protected bool DoVerbGridHeightLess()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if (objGrid.ColCount < 0)
                return false;
            if (objGrid.RowCount <= 1)
                return false;
            // Row height changes in steps of ciMinRowHeight, negated here to shrink;
            // DoVerbGridHeightMore passes the same step unnegated.
            objGrid.MenuGridChangeRowHeight(-nmSharedConst.nmGridConst.ciMinRowHeight);
            return false;
        }
        /// <summary>
        /// Увеличивает  выбранному блоку высоту заголовка по ug_MouseUp
        /// </summary>
        protected bool DoVerbGridHeightMore()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if (objGrid.ColCount < 0)
                return false;
            if (objGrid.RowCount <= 1)
                return false;
            objGrid.MenuGridChangeRowHeight(nmSharedConst.nmGridConst.ciMinRowHeight);
            return false;
        }

        /// <summary>
        /// Уменьшает разрядность градусов для выбранного блока
        /// </summary>
        protected bool DoVerbGridRazryadLess()
        {
            // Re-entry guard: any nested call made before the finally below runs returns false at
            // once instead of changing the precision a second time.
            if (_bDoVerbGridRazryadLess)
                return false;
            _bDoVerbGridRazryadLess = true;
            // The finally clears the flag on every exit, including the early returns below and any
            // exception from the grid, so the verb does not stay locked after one call.
            try
            {
                if (m_ProjInfo == null)
                    return false;

                object objCurGrid = m_ProjInfo.oCurrentGrid;
                if (objCurGrid == null)
                    return false;
                nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
                if (objGrid.ColCount < 0)
                    return false;
                if (objGrid.RowCount <= 1)
                    return false;

                // Precision changes are offered only when the header is horizontal; with any other
                // orientation the verb returns false without calling the grid.
                if (nmShared.nmGridHeaderOrientation.Horizontal != objGrid.HeaderOrientation)
                    return false;

                objGrid.MenuGridRazradLess();
                return true;
            }
            finally
            {
                _bDoVerbGridRazryadLess = false;
            }
        }
        /// <summary>
        /// Увеличивает разрядность градусов для выбранного блока
        /// </summary>
        protected bool DoVerbGridRazryadMore()
        {
            // Uses its own flag, separate from the one in DoVerbGridRazryadLess, so only a
            // repeated More call is blocked, not a Less call made while this one runs.
            if (_bDoVerbGridRazryadMore)
                return false;
            _bDoVerbGridRazryadMore = true;
            try
            {
                if (m_ProjInfo == null)
                    return false;

                object objCurGrid = m_ProjInfo.oCurrentGrid;
                if (objCurGrid == null)
                    return false;
                nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
                if (objGrid.ColCount < 0)
                    return false;
                if (objGrid.RowCount <= 1)
                    return false;

                if (nmShared.nmGridHeaderOrientation.Horizontal != objGrid.HeaderOrientation)
                    return false;

                objGrid.MenuGridRazradMore();
                return true;
            }
            finally
            {
                _bDoVerbGridRazryadMore = false;
            }
        }

        /// <summary>
        /// Установка форматов колонок текущего грида
        /// </summary>
        protected bool DoVerbFormatColumnFormat()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if (objGrid.ColCount < 0)
                return false;
            if (objGrid.RowCount <= 1)
                return false;
            // Opens the grid's column-format handling after the same row and column guards used by
            // the move and width verbs.
            objGrid.MenuGridColumns();
            return true;
        }
        /// <summary>
        /// Приводит ширину колонок текущего грида так, чтобы были видны все колонки
        /// </summary>
        protected bool DoVerbFormatColumnAutoWidth()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if (objGrid.ColCount < 0)
                return false;
            if (objGrid.RowCount <= 1)
                return false;
            // The grid computes the new widths itself; this verb only supplies the guards.
            objGrid.MenuGridAutoWidth();
            return true;
        }
        /// <summary>
        /// Скрывает выделенные колонки в гриде
        /// </summary>
        protected bool DoVerbFormatColumnHide()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if (objGrid.ColCount < 0)
                return false;
            if (objGrid.RowCount <= 1)
                return false;
            // Hides the selected columns; DoVerbFormatColumnUnhide calls the counterpart
            // MenuGridColUnhide on the same grid.
            objGrid.MenuGridColHide();
            return true;
        }
        /// <summary>
        /// Показывает скрытые колонки текущего грида
        /// </summary>
        protected bool DoVerbFormatColumnUnhide()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if (objGrid.ColCount < 0)
                return false;
            if (objGrid.RowCount <= 1)
                return false;
            objGrid.MenuGridColUnhide();
            return true;
        }
        /// <summary>
        /// Меняет ориентацию текущего грида (горизонтальные <-> вертикальные параметры)
        /// </summary>
        protected bool DoVerbFormatOrientationSwitch()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            // Unlike the column verbs, no row or column check applies here, so orientation can be
            // switched on a grid with a single row.
            objGrid.MenuGridOrientationSwitch();
            return true;
        }

        /// <summary>
        /// Показывает фильтры для параметров
        /// </summary>
        protected bool DoVerbGridShowFilters()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            // Also skips the row checks and, unlike DoVerbShowFilters, does not test the Filters
            // bit of FlagsOfUserOperationsEnabled before showing filters.
            objGrid.MenuShowFilters();
            return true;
        }

        /// <summary>
        /// Переключение использования ранее рассчитанных данных
        /// </summary>
        protected bool DoVerbUseAlreadyCountedPoints()
        {
            if (m_ProjInfo == null)
                return false;


            // The project-wide flag is toggled first, so the button and the detail control below
            // both see the new value.
            m_ProjInfo._bUseAlreadyCountedPoints = !m_ProjInfo._bUseAlreadyCountedPoints;
            btrUseAlreadyCountedPoints.Checked = m_ProjInfo._bUseAlreadyCountedPoints;
            // m_ProjInfo goes by ref with the parameter-filters state, so the detail control can
            // replace the reference held in this field.
            nmDetailCtl1.ProjInfoUpdateCtl(nmSharedConst.nmNvgState.nmNvgStateParamFilters, ref m_ProjInfo);

            // The icon follows Checked, which was just copied from the flag, so after each toggle
            // the image matches the stored setting.
            btrUseAlreadyCountedPoints.Image = btrUseAlreadyCountedPoints.Checked ? 
                nmMain.Properties.Resources._43_v2 : 
                nmMain.Properties.Resources._43_v2_off;
            return true;
        }
        /// <summary>
        /// Запрос пользователю очистки всех протоколов расчетов и/или синхронизации
        /// </summary>
        protected bool DoVerbClearAllProtocol(bool silent)
        {
            if (m_ProjInfo == null)
                return false;

            #region Запросить подтверждения что-же он действительно хочет очистить
            // With silent true the clearing starts without a prompt; otherwise any answer but OK
            // in the warning box, such as Cancel, leaves the protocols untouched and returns
            // false.
            if (!silent)
            {
                if (System.Windows.Forms.DialogResult.OK !=
                    nmWinControls.nmMessageBox.Show(
                    System.Windows.Forms.Form.ActiveForm,
                    nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmReallyText,
                    nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmCaption, 
                    MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Warning))
                    return false;                
            }
            #endregion Запросить подтверждения что-же он действительно хочет очистить

            // очищаю протоколы расчетов и оптимизаторов
            m_ProjInfo.ClearProtocols();
            // Resets the status control's current calculation-protocol point with null data and
            // -1, after the protocols have been emptied.
            StatusCtl.SetCurrentProtocolPointData(nmSharedConst.ModelLinksSources.nmPrtclCalc, null, null, true, -1);
            // Called after ClearProtocols so the panel for the current navigation state is shown
            // over the already emptied data.
            nmNvgPnlButtonPress(nmSharedConst.nmNvgState.nmNvgStateCurrent);
            // Dirty is reached through the class, not an instance; |= adds CalcProtocol while
            // keeping any other dirty flags already raised.
            nmProjInfo.nmProjInfoCls.Dirty |= nmProjInfo.nmProjInfoCls.DirtyFlags.CalcProtocol;
            return true;
        }
        /// <summary>
        /// Добавляет строку в текущий грид
        /// </summary>
        protected bool DoVerbGridInsertRow()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            // No row or column checks here, so a row can be added even when the grid has fewer
            // than two rows.
            objGrid.MenuGridRowAdd(true);
            return true;
        }

        #endregion Grid Commands Invoke

        #region Graph Commands Invoke

        /// <summary>
        /// Уменьшение масштаба рисования графика
        /// </summary>
        protected bool DoVerbGraphZoomLess()
        {
            if (m_ProjInfo == null)
                return false;

            // Graph verbs read oCurrentGraph instead; the local keeps the name objCurGrid but
            // holds the current graph, cast below to nmGraphCtl.
            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            // Returns true whenever a current graph exists, whatever the zoom call changed.
            objGraph.ZoomIn();
            return true;
        }
        /// <summary>
        /// Увеличение масштаба рисования графика
        /// </summary>
        protected bool DoVerbGraphZoomMore()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            objGraph.ZoomOut();
            return true;
        }
        /// <summary>
        /// Установка/отмена автоматического управления масштабированием графика - галоч в его контекстном меню
        /// </summary>
        protected bool DoVerbGraphZoomReset()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            // Reads then negates AutoSize, so each call flips the setting and two calls in a row
            // restore the starting state.
            bool bTemp = objGraph.AutoSize;
            objGraph.AutoSize = !bTemp;
            return true;
        }
        /// <summary>
        /// Отображение страницы настройки параметров графика
        /// </summary>
        protected bool DoVerbGraphProp()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            // Opens the graph's property page; everything after that is handled by the graph
            // control.
            objGraph.ViewGraphProp();
            return true;
        }

        /// <summary>
        /// Отобразить текущий объект в плоско-векторном режиме
        /// </summary>
        protected bool DoVerbGraphXY()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            // The Set...Mode verbs switch the draw type; GetCurrentGraphMode and the Is...Graph
            // checks later read that type back from CurDrawType.
            objGraph.SetToXYMode();
            return true;
        }
        /// <summary>
        /// Отобразить текущий объект в радарном режиме
        /// </summary>
        protected bool DoVerbGraphRadar()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            objGraph.SetToRadarMode();
            return true;
        }

        /// <summary>
        /// Получение текущего режима отображения графика
        /// </summary>
        public bool GetCurrentGraphMode(nmSharedConst.nmMainVerbs mnVerb)
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;


            // Each check pairs one draw type with the verb that shows it. Example: a graph in
            // Radar mode with mnVerb ViewRadar fails the first five pairs, matches the sixth and
            // returns true; the same graph with ViewGraphXY matches none.
            if (nmProjInfo.GraphType.XYGraph == objGraph.CurDrawType && nmSharedConst.nmMainVerbs.ViewGraphXY == mnVerb)
                return true;

            if (nmProjInfo.GraphType.Histogramma == objGraph.CurDrawType && nmSharedConst.nmMainVerbs.ViewHistogramma == mnVerb)
                return true;

            if (nmProjInfo.GraphType.Criteries == objGraph.CurDrawType && nmSharedConst.nmMainVerbs.ViewCriteria == mnVerb)
                return true;

            if (nmProjInfo.GraphType.Matrix == objGraph.CurDrawType && nmSharedConst.nmMainVerbs.ViewGraphMatrix == mnVerb)
                return true;

            if (nmProjInfo.GraphType.Picture == objGraph.CurDrawType && nmSharedConst.nmMainVerbs.ViewGraphPicture == mnVerb)
                return true;

            if (nmProjInfo.GraphType.Radar == objGraph.CurDrawType && nmSharedConst.nmMainVerbs.ViewRadar == mnVerb)
                return true;

            // Any verb outside the six view verbs, or a draw type not paired with the given verb,
            // ends here with false.
            return false;
        }

        /// <summary>
        /// Отобразить текущий объект в гистограммном режиме
        /// </summary>
        protected bool DoVerbGraphHist()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            // Switches to histogram drawing; IsHistogrammaGraph then reports true for this graph.
            objGraph.SetToHistMode();
            return true;
        }
        /// <summary>
        /// Отобразить текущий объект в режиме критериев
        /// </summary>
        protected bool DoVerbGraphCriteria()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            objGraph.SetToCritMode();
            return true;
        }
        /// <summary>
        /// Отобразить текущий объект в режиме матрицы
        /// </summary>
        protected bool DoVerbGraphMatrix()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            objGraph.SetToMatrixMode();
            return true;
        }
        /// <summary>
        /// Отобразить текущий объект в режиме формы объекта
        /// </summary>
        protected bool DoVerbGraphPicture()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            objGraph.SetToPictureMode();
            return true;
        }

        #endregion Graph Commands Invoke

        #region Common Commands Invoke

        /// <summary>
        /// Команда "Показать фильтры"
        /// </summary>
        protected bool DoVerbShowFilters()
        {
			// The enable check must pass before either control is looked at; a false result
			// returns false without touching the grid or graph.
			if (!DoVerbEnabledShowFilters())
				return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            object objCurGraph = m_ProjInfo.oCurrentGraph;

            // The grid takes priority: when both a grid and a graph are current, only the grid is
            // handled, and a grid whose Filters bit is clear returns false without falling back to
            // the graph.
            if (objCurGrid != null)
            {
                nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
                if ((objGrid.FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Filters) == 0)
                    return false;
                objGrid.MenuShowFilters();
                return true;
            }
            // Reached only when there is no current grid; no Filters bit is tested for a graph.
            if (objCurGraph != null)
            {
                nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGraph;
                objGraph.ShowFilter();
                return true;
            }
            return false;
        }


        /// <summary>
        /// Добавление заголовка в таблицу исходных данных
        /// </summary>
        protected bool DoVerbAddInitPnt()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;

            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;

            // The grid's grandparent is cast to nmGridProtocolCtl; a missing parent or another
            // control type throws, the empty catch drops it and the method falls through to false.
            // Exceptions from the protocol control's own DoVerbAddInitPnt are dropped the same
            // way.
            try
            {
                // эмуляция корректной проверки типа!
                return ((nmGridProtocol.nmGridProtocolCtl)objGrid.Parent.Parent).DoVerbAddInitPnt();
            }
            catch
            {
            }
            return false;
        }

        #endregion Common Commands Invoke

        #region MUI

        /// <summary>
        /// Вызов справки по LORNETRO
        /// </summary>
        protected bool DoVerbGraphHelp()
        {
            // Help.ShowHelp opens the path from GetPathToCurrentLang at its table of contents,
            // with no parent control passed.
            Help.ShowHelp(null, nmMUI.nmMuiSettings.GetPathToCurrentLang(), HelpNavigator.TableOfContents);
            return true;
        }

        /// <summary>
        /// Вызов индекса справки по LORNETRO
        /// </summary>
        protected bool DoVerbHelpIndex()
        {
            // Same help path as DoVerbGraphHelp, opened at the index instead of the contents.
            Help.ShowHelp(null, nmMUI.nmMuiSettings.GetPathToCurrentLang(), HelpNavigator.Index);
            return true;
        }

        #endregion MUI


        #region Class ThreadedFunc 

        /// <summary>
        /// Runs on the worker thread that RequestUpdateData starts; UI work here goes through
        /// Invoke, which blocks this thread until the UI thread, busy in _dlg.ShowDialog, runs the
        /// delegate.
        /// </summary>
        private void GetUpdateDataThreadedFunc(object oPostData)
        {
            try
            {
                // The argument is the UpdateData object given to Thread.Start; a wrong type throws
                // here and takes the error path below.
                nmMainCtl.UpdateData postData = (nmMainCtl.UpdateData)oPostData;;

                System.Net.HttpWebRequest objHttpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(postData.sHostName);

                // HttpWebRequest.Timeout is in milliseconds: 20000 gives 20 seconds for getting
                // the request stream and for GetResponse, and a timeout throws into the catch
                // below.
                objHttpWebRequest.Timeout = 20000;
                objHttpWebRequest.Method = "POST";
                // Create POST data and convert it to a byte array. 
                byte[] byte1 = new System.Text.ASCIIEncoding().GetBytes(postData.postData);

                objHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // ASCII gives one byte per character, so ContentLength equals the string length
                // and characters outside ASCII become '?'; the length has to be set before
                // GetRequestStream is called.
                objHttpWebRequest.ContentLength = byte1.Length;

                // Writing and closing the request stream sends the body; the response is requested
                // only after Close.
                System.IO.Stream newStream = objHttpWebRequest.GetRequestStream();
                newStream.Write(byte1, 0, byte1.Length);
                newStream.Close();

                System.Net.WebResponse objWebResponse = objHttpWebRequest.GetResponse();

                System.IO.Stream objResponseStream = objWebResponse.GetResponseStream();
                // The reply is decoded as UTF-8 whatever charset the server declares.
                System.IO.StreamReader objStreamReader = new System.IO.StreamReader(objResponseStream, System.Text.Encoding.UTF8);

                // The whole body goes into the shared field _responseFromServer, written before
                // the OK Invoke below, so RequestUpdateData reads the finished text once
                // ShowDialog returns OK.
                _responseFromServer = objStreamReader.ReadToEnd();
                
                objStreamReader.Close();
                objResponseStream.Close();

                objWebResponse.Close();
            }
            catch (System.Exception)
            {
                // Any failure, from network, timeout or cast, shows the error message on the UI
                // thread, then closes the wait dialog with Cancel; RequestUpdateData reports that
                // as bCancel, so no second message follows.
                Invoke(new MethodInvoker(delegate { nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateDataError); }));
                Invoke(new MethodInvoker(DlgWaitCloseCancelSafe));
                return;
            }

            // Reached only when the whole exchange succeeded; closing with OK lets
            // RequestUpdateData go on to parse the reply.
            Invoke(new MethodInvoker(DlgWaitCloseOkSafe));
        }

        private void DlgWaitCloseOkSafe()
        {
            // Setting DialogResult on a modal form ends its ShowDialog loop; a dialog that is
            // disposed or has no handle is left alone and the call does nothing.
            if (!_dlg.IsDisposed && _dlg.IsHandleCreated)
                _dlg.DialogResult = DialogResult.OK;
        }
        private void DlgWaitCloseCancelSafe()
        {
            // Cancel makes ShowDialog in RequestUpdateData return Cancel, which sets bCancel and
            // ends the check.
            if (!_dlg.IsDisposed && _dlg.IsHandleCreated)
                _dlg.DialogResult = DialogResult.Cancel;
        }


        #endregion Class ThreadedFunc

        /// <summary>
        /// Запрос записи обновлений
        /// </summary>
        /// <param name="sSerial">Серийный номер ПО</param>
        /// <returns>Наличие записей обновлений</returns>
        private bool RequestUpdateData(string sHostName, string sSerial, out string sVersionNumber, out string sPathToInstaller, out string sPathToUpdateDesc, out bool bCancel)
        {
            // All out values start empty and bCancel false, so every early return below leaves
            // them defined; the XML checks fill them one at a time, so a return after the version
            // node still carries the version.
            bCancel = false;

            sVersionNumber = "";
            sPathToInstaller = "";
            sPathToUpdateDesc = "";


            // The body is a single form field carrying the serial; UpdateData bundles it with the
            // host so both fit through the one ParameterizedThreadStart argument.
            string strPostData = "sigmaPostSerial=" + sSerial;
            nmMainCtl.UpdateData postData = new nmMainCtl.UpdateData();
            postData.sHostName = sHostName;
            postData.postData = strPostData;

            // The text is set before the thread starts, so the dialog shows it as soon as
            // ShowDialog opens it.
            _dlg.DlgText = nmMUI.nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_SearchingUpdate_Log;
            // The worker starts before ShowDialog; the modal loop then runs the worker's Invoke
            // calls until one of them sets the dialog result.
            System.Threading.Thread m_objTread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(GetUpdateDataThreadedFunc));
            m_objTread.Name = "GetUpdateDataThreadedFunc thread";
            m_objTread.Start(postData); // запускаю

            // Cancel comes from the worker's failure path or from closing the dialog; in both
            // cases _responseFromServer is not parsed.
            if (DialogResult.Cancel == _dlg.ShowDialog(this))
            {
                bCancel = true;
                return false;
            }

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // A null XmlResolver keeps LoadXml from fetching any external DTD or entity the reply
            // refers to.
            doc.XmlResolver = null;
            doc.LoadXml(_responseFromServer);

            System.Xml.XmlNode nodeData = doc.FirstChild;

            // FirstChild is taken to be the XML declaration and its next sibling the root element;
            // a reply whose root comes first fails the name check below, and a reply with one
            // top-level node gives null here, whose Name access throws into the caller's catch.
            nodeData = nodeData.NextSibling;            
            // The root must carry the expected element name; otherwise the method returns false
            // with every out value still empty.
            if (nodeData.Name != "LORNETRO_FTP_CHECK")
                return false;

            // Children are read in fixed order: Accepted, VersionNumber, PathToInstaller,
            // PathToUpdateDesc. A reordering, or an extra node such as a comment between them,
            // fails a name check and returns false.
            System.Xml.XmlNode nodeCurrent = nodeData.FirstChild;
            if (nodeCurrent.Name != "Accepted")
                return false;

            // Only the exact text "false" refuses; "False" or any other text lets parsing continue
            // to the version node.
            if ("false" == nodeCurrent.InnerText)
                return false;

            System.Xml.XmlNode nodeVersionNumber = nodeCurrent.NextSibling;
            if (nodeVersionNumber.Name != "VersionNumber")
                return false;
            // Values are trimmed, so surrounding whitespace or line breaks in the XML do not reach
            // the caller; a node holding only spaces yields an empty string that
            // DoVerbHelpCheckUpdate rejects.
            sVersionNumber = nodeVersionNumber.InnerText.Trim();            
            
            System.Xml.XmlNode nodePathToInstaller = nodeVersionNumber.NextSibling;
            if (nodePathToInstaller.Name != "PathToInstaller")
                return false;
            sPathToInstaller = nodePathToInstaller.InnerText.Trim();            

            System.Xml.XmlNode nodePathToUpdateDesc = nodePathToInstaller.NextSibling;
            if (nodePathToUpdateDesc.Name != "PathToUpdateDesc")
                return false;
            sPathToUpdateDesc = nodePathToUpdateDesc.InnerText.Trim();

            // true means every node was found in order; the caller still checks that none of the
            // three strings is empty.
            return true;
        } // RequestUpdateData 

        /// <summary>
        /// Обработка щелчка по кнопке "Проверить обновления"
        /// </summary>
        protected bool DoVerbHelpCheckUpdate()
        {
            try
            {
                // Any exception from here on, including from reading the license key, the request
                // or the XML parsing, ends in the catch at the bottom.
                string sSerial = RegInfo.RegInfo.LicenseKey.ToString();

                bool bCancel;
                string sVersionNumber = "";
                string sPathToInstaller = "";
                string sPathToUpdateDesc = "";
                bool bRequestCompleted = RequestUpdateData("http://www.vendor.example/download/Updates/product_3/checkUpdates.php", sSerial, out sVersionNumber, out sPathToInstaller, out sPathToUpdateDesc, out bCancel);

                // A cancelled wait returns quietly; after a worker failure the error message was
                // already shown from GetUpdateDataThreadedFunc.
                if (bCancel)
                    return false;

                // Example: Accepted "true" with an empty VersionNumber gives bRequestCompleted
                // true but a zero-length version, so the update-denied message is shown.
                if (!bRequestCompleted || sVersionNumber.Length <= 0 || sPathToInstaller.Length <= 0 || sPathToUpdateDesc.Length<=0)
                {
                    nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateDenied, nmMUI.nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateDenied_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error); return false;
                }
                // Only a version that IsGreaterThanCurrent accepts opens the update form; any
                // other version shows an information message and returns true.
                if (!ZalraVio.ProgramManifest.IsGreaterThanCurrent(sVersionNumber))
                {
                    nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateNotNeed_Log, nmMUI.nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_SearchingUpdate_Log, MessageBoxButtons.OK, MessageBoxIcon.Information); return true;
                }                

                // The three values from the server go straight into the form, which is shown
                // modally over this control.
                frmSimpleUpdate frmUpdates = new frmSimpleUpdate(sVersionNumber, sPathToInstaller, sPathToUpdateDesc);
                frmUpdates.ShowDialog(this);
            }
            catch (System.Exception)
            {
                nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateNotNeed_Log, nmMUI.nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_SearchingUpdate_Log, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// О программе
        /// </summary>
        protected bool DoVerbAbout()
        {
            return true;
        }



        #region Enables Checks

        /// <summary>
        /// Проверка возможности изменять вид отображения данных (управлять текущими данными)
        /// </summary>
        /// <returns>true - если следует менять, false - если не следует</returns>
        protected bool DoVerbEnabledUseOldPoints()
        {
            // Enabled only while a project is open and nothing is running.
            if (ProjExists == true && false == IsRunning)
                return true;

            return false;
        }
        /// <summary>
        /// Возможности удаления протоколов синхронизации и расчетов
        /// </summary>
        protected bool DoVerbEnabledClearAllProtocol()
        {
            if (false == ProjExists)
                return false;

            if (IsRunning)
                return false;

            /// Есть ли протоколы ?
            bool bproto = m_ProjInfo.CalcProtocol.Count > 0;
            bool bopproto = m_ProjInfo.ParamStudioProtocol.Count > 0;

            // After the project-level calculation and parameter-studio protocols, tasks are
            // scanned for calculation entries only, stopping at the first hit. Example: empty
            // project protocols and one task with 3 entries enable the command.
            foreach (nmProjInfo.nmTaskInfo objTask in m_ProjInfo.Tasks)
            {
                if (objTask.CalcProtocol.Count > 0)
                {
                    bproto=true;
                    break;
                }
            }
            if (bproto || bopproto)
                return true;

            return false;
        }
        /// <summary>
        /// Редактор связей
        /// </summary>
        protected bool DoVerbEnabledViewConnectionEditor()
        {
            // Depends only on IsRunning, not on ProjExists.
            return !IsRunning;
        }
        /// <summary>
        /// .Отображения фильтров для таблицы
        /// </summary>
        protected bool DoVerbEnabledGridShowFilters()
        {
            // Same test of the Filters bit that DoVerbShowFilters applies to a grid: with the bit
            // clear the AND gives 0 and the command is disabled.
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            if ((objGrid.FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Filters) == 0)
                return false;
            return true;
        }
        /// <summary>
        /// Пометить, как аварию
        /// </summary>
        protected bool DoVerbEnabledMakeAsAbnormal()
        {
            // Requires a running project that is not already terminated; DoVerbEnabledTerminate
            // uses the same condition.
            if (!ProjExists || !IsRunning || IsTerm)
                return false;
            return true;
        }
        /// <summary>
        /// Команда "Аварийный останов"
        /// </summary>
        protected bool DoVerbEnabledTerminate()
        {
            if (!ProjExists || !IsRunning || IsTerm)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Возможность перезапуска задачи
        /// </summary>
        protected bool DoVerbEnabledTryRestart()
        {
            // The reverse of DoVerbEnabledTerminate on IsTerm: while a project is running, exactly
            // one of terminate and restart is enabled, depending on IsTerm.
            if (!ProjExists || !IsRunning || !IsTerm)
                return false;
            return true;
        }
        /// <summary>
        /// Возможность направить сообщение с описанием аварии
        /// </summary>
        protected bool DoVerbEnabledCrashInform()
        {
            if (!ProjExists)
                return false;
            // Also needs the product-authorization verb enabled through MainVerbEnabled, and no
            // run in progress.
            if (!MainVerbEnabled(nmSharedConst.nmMainVerbs.VerbProductAuth))
                return false;
            if (IsRunning)
                return false;
            return true;
        }
        /// <summary>
        /// Проверка возможности отображения страницы редактирования объекта на проекте
        /// </summary>
        /// <returns>true - если следует отображать, false - если не следует</returns>
        protected bool DoVerbEnabledObjectProperties()
        {
            if (!ProjExists || IsRunning)
                return false;
            // Object properties apply only while the project summary page is current in the detail
            // control.
            if (nmSharedConst.nmNvgState.nmNvgStateProjectSummary != nmDetailCtl1.CurrentNvgStatus)
                return false;

            // ControlByIndex returns the page for that state; the explicit cast throws
            // InvalidCastException on another control type, while null passes the cast and is
            // caught by the test below.
            nmProjSettings.nmProjSettingsCtl nmProjSettingsCtl = (nmProjSettings.nmProjSettingsCtl)nmDetailCtl1.ControlByIndex(
                nmSharedConst.nmNvgState.nmNvgStateProjectSummary);
            if (null == nmProjSettingsCtl)
                return false;
            return nmProjSettingsCtl.DoEnabledObjProp();
        }

        /// <summary>
        /// Проверка возможности удаления объекта из проекта
        /// </summary>
        public bool DoEnabledRemoveObj()
        {
            // Gated the same way as DoVerbEnabledObjectProperties, down to the same
            // DoEnabledObjProp call on the settings page.
            if (!ProjExists || IsRunning)
                return false;
            if (nmSharedConst.nmNvgState.nmNvgStateProjectSummary != nmDetailCtl1.CurrentNvgStatus)
                return false;

            nmProjSettings.nmProjSettingsCtl nmProjSettingsCtl = (nmProjSettings.nmProjSettingsCtl)nmDetailCtl1.ControlByIndex(
                nmSharedConst.nmNvgState.nmNvgStateProjectSummary);
            if (null == nmProjSettingsCtl)
                return false;
            return nmProjSettingsCtl.DoEnabledObjProp();
        }

        /// <summary>
        /// Удаление объекта из проекта
        /// </summary>
        public bool DoRemoveObj()
        {
            // DoRemoveObj repeats the enable conditions itself, so it returns false instead of
            // acting when called during a run or with another page shown.
            if (!ProjExists || IsRunning)
                return false;
            if (nmSharedConst.nmNvgState.nmNvgStateProjectSummary != nmDetailCtl1.CurrentNvgStatus)
                return false;

            nmProjSettings.nmProjSettingsCtl nmProjSettingsCtl = (nmProjSettings.nmProjSettingsCtl)nmDetailCtl1.ControlByIndex(
                nmSharedConst.nmNvgState.nmNvgStateProjectSummary);
            if (null == nmProjSettingsCtl)
                return false;
            // The settings page performs the removal and its result is returned unchanged.
            return nmProjSettingsCtl.DoRemoveObj();
        }


        /// <summary>
        /// Отображение графика в режиме picture
        /// </summary>
        public bool IsPictureGraph()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            // Each Is...Graph check answers for one draw type and returns false with no project or
            // no current graph; GetCurrentGraphMode covers the same six types keyed by verb.
            return nmProjInfo.GraphType.Picture == objGraph.CurDrawType ? true : false;
        }
        /// <summary>
        /// Отображение графика в режиме radar
        /// </summary>
        public bool IsRadarGraph()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            return nmProjInfo.GraphType.Radar == objGraph.CurDrawType ? true : false;
        }

        /// <summary>
        /// Отображение графика в режиме matrix
        /// </summary>
        public bool IsMatrixGraph()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            return nmProjInfo.GraphType.Matrix == objGraph.CurDrawType ? true : false;
        }

        /// <summary>
        /// Отображение графика в режиме Criteria
        /// </summary>
        public bool IsCriteriaGraph()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            return nmProjInfo.GraphType.Criteries == objGraph.CurDrawType ? true : false;
        }

        /// <summary>
        /// Отображение графика в режиме XYGraph
        /// </summary>
        public bool IsXYGraph()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            return nmProjInfo.GraphType.XYGraph == objGraph.CurDrawType ? true : false;
        }

        /// <summary>
        /// Отображение графика в режиме Histogramma
        /// </summary>
        public bool IsHistogrammaGraph()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGraph;
            if (objCurGrid == null)
                return false;
            nmGraphs.nmGraphCtl objGraph = (nmGraphs.nmGraphCtl)objCurGrid;
            return nmProjInfo.GraphType.Histogramma == objGraph.CurDrawType ? true : false;
        }

        /// <summary>
        /// Проверка включения добавления задачи
        /// </summary>
        protected bool DoVerbEnabledTaskAdd()
        {
            if (!ProjExists)
                return false;
            if (!MainVerbEnabled(nmSharedConst.nmMainVerbs.VerbProductAuth))
                return false;
            if (IsRunning)
                return false;
            // Adding a task is also blocked while IsTaskInPreworkMode reports true.
            if (IsTaskInPreworkMode()) return false;
            return true;
        }
        /// <summary>
        /// Проверка включения редактирования задачи
        /// </summary>
        protected bool DoVerbEnabledTaskModify()
        {
            if (!ProjExists)
                return false;
            if (!MainVerbEnabled(nmSharedConst.nmMainVerbs.VerbProductAuth))
                return false;
            // Проверка на ведомую задачу снэпшота
            if (m_ProjInfo.IsSnapshotProject) 
            {
                return false;
            }

            if (IsRunning)
                return false;

            // The parameters-settings page decides last; unlike the summary checks, it is
            // consulted whatever page is currently shown, and its result is returned directly.
            nmTaskSetting.nmTaskSettingCtl nmTaskSettingCtl1 = (nmTaskSetting.nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(
                nmSharedConst.nmNvgState.nmNvgStateParamsSettings);
            return nmTaskSettingCtl1.EnabledMenuTaskModify();
        }
        /// <summary>
        /// Проверка включения свойств задачи
        /// </summary>
        protected bool DoVerbEnabledTaskProperties()
        {
            if (!ProjExists)
                return false;
            if (!MainVerbEnabled(nmSharedConst.nmMainVerbs.VerbProductAuth))
                return false;
            if (IsRunning)
                return false;

            // Same as DoVerbEnabledTaskModify without the snapshot test; the page's
            // EnabledMenuTaskProp decides.
            nmTaskSetting.nmTaskSettingCtl nmTaskSettingCtl1 = (nmTaskSetting.nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(
                nmSharedConst.nmNvgState.nmNvgStateParamsSettings);
            return nmTaskSettingCtl1.EnabledMenuTaskProp();
        }

        /// <summary>
        /// Команда "Вырезать" в гриде
        /// </summary>
        protected bool DoVerbEnabledEditCut()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;

            // A grid hosted two levels inside an nmGridProtocolCtl takes its permissions from that
            // control; a failed cast or missing parent is dropped and leaves objParentGrid null,
            // so the grid's own flags are used.
            nmGridProtocol.nmGridProtocolCtl objParentGrid = null;
            try
            {
                objParentGrid = (nmGridProtocol.nmGridProtocolCtl)objGrid.Parent.Parent;
            }
            catch
            {
            }
            int nUserProperties;
            if (null != objParentGrid)
                nUserProperties = objParentGrid.FlagsOfUserOperationsEnabled;
            else
                nUserProperties = objGrid.FlagsOfUserOperationsEnabled;


            // основная проверка свойств
            if ((nUserProperties & (int)nmShared.nmFlagsOfUserOperationsEnabled.Copy) == 0)
                return false;
            // Cut needs both bits: for example, Copy set with Delete clear gives 0 on this AND and
            // disables Cut.
            if ((nUserProperties & (int)nmShared.nmFlagsOfUserOperationsEnabled.Delete) == 0)
                return false;


            // проверка - грид для исходных точек?
            if (null != objParentGrid)
            if (nmProjInfo.nmProjDataExchangeType.nmLornetroOpen == m_ProjInfo.Type)
            {
                // Reached only for a protocol grid in a project of that exchange type; Cut is
                // refused when the protocol control's grandparent is named nmPrtclStatus1, and a
                // missing parent throws and is ignored, leaving Cut allowed so far.
                try
                {
                    if ("nmPrtclStatus1" == objParentGrid.Parent.Parent.Name)
                        return false;
                }
                catch
                {
                }
            }

            // Last, IsGridSelectedColumnsCutEnabled must accept the current selection in objGrid.
            if (!IsGridSelectedColumnsCutEnabled(objGrid))
                return false;
            return true;
        }
        /// <summary>
        /// Команда "Скопировать"в гриде
        /// </summary>
        protected bool DoVerbEnabledEditCopy()
        {
            if (m_ProjInfo == null)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            nmGridProtocol.nmGridProtocolCtl objParentGrid = null;
            try
            {
                objParentGrid = (nmGridProtocol.nmGridProtocolCtl)objGrid.Parent.Parent;
            }
            catch
            {
            }
            int nUserProperties;
            if (null != objParentGrid)
                nUserProperties = objParentGrid.FlagsOfUserOperationsEnabled;
            else
                nUserProperties = objGrid.FlagsOfUserOperationsEnabled;

            // основная проверка свойств
            if ((nUserProperties & (int)nmShared.nmFlagsOfUserOperationsEnabled.Copy) == 0)
                return false;

            // Copy needs only the Copy bit and at least two rows; it does not look at ProjExists
            // or IsRunning, so copying stays available during a run.
            if (objGrid.RowCount <= 1)
                return false;

            return true;
        }
        /// <summary>
        /// Команда "Вставить" в гриде
        /// </summary>
        protected bool DoVerbEnabledEditInsert()
        {
            // Paste, unlike copy, is blocked during a run and needs an open project before the
            // grid is looked at.
            if (!ProjExists || IsRunning)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;
            nmGridProtocol.nmGridProtocolCtl objParentGrid = null;
            try
            {
                objParentGrid = (nmGridProtocol.nmGridProtocolCtl)objGrid.Parent.Parent;
            }
            catch
            {
            }
            int nUserProperties;
            if (null != objParentGrid)
                nUserProperties = objParentGrid.FlagsOfUserOperationsEnabled;
            else
                nUserProperties = objGrid.FlagsOfUserOperationsEnabled;

            // основная проверка свойств
            if ((nUserProperties & (int)nmShared.nmFlagsOfUserOperationsEnabled.Paste) == 0)
                return false;

            // The selection check runs on objGrid even when the flags came from the protocol
            // control.
            if (!IsGridSelectedColumnsPasteEnabled(objGrid))
                return false;

            return true;
        }

        /// <summary>
        /// Команда "Стереть" в гриде
        /// </summary>
        protected bool DoVerbEnabledEditDeleteGrid()
        {
            if (!ProjExists || IsRunning)
                return false;

            object objCurGrid = m_ProjInfo.oCurrentGrid;
            if (objCurGrid == null)
                return false;
            nmGrid.nmGridCtl objGrid = (nmGrid.nmGridCtl)objCurGrid;

            // Deleting needs at least two rows, then defers to the grid's own
            // MenuGridRowsDeleteIsEnabled.
            if (objGrid.RowCount <= 1)
                return false;

            return objGrid.MenuGridRowsDeleteIsEnabled();
        }
        /// <summary>
        /// Команда "Стереть" в контекстной части дерева
        /// </summary>
        protected bool DoVerbEnabledEditDelete()
        {
            // Enabled when either the summary-page object can be removed or grid rows can be
            // deleted; false only when both checks say no.
            if (!DoEnabledRemoveObj()
                &&
                !DoVerbEnabledEditDeleteGrid())
                return false;
            return true;
        }

        #endregion Common Commands Invoke
    }

}
