/*
 * Shows one protocol as three side-by-side grids (input parameters, responses and synthetic
 * parameters) and keeps them behaving as a single table. Row adds, deletes, pastes, menu sorts,
 * scrolling and row heights that start in one grid are carried into the other two. The working
 * copy of the protocol is held in _protocol. _cashedDateTime and _listRowStatus are kept
 * index-aligned with the grid rows (grid row r is list index r - 1, row 0 being the header), while
 * _filteredPoints holds indexes into _protocol; FillGrids rebuilds them all from a protocol
 * collection. Grid and menu events arrive at the grds_* and mni* handlers, which take the
 * project's GuiCalcProtocolLoad lock, update this state and pass the event on through a Fire*
 * method to subscribers of the control's own public events. Column 0 of each grid holds the call
 * number, which links rows across grids and to the parametric-study protocol.
 */
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using nmGrid;
using nmShared2;
using nmExcelRichExportSupport;

namespace nmGridProtocol
{
    /// <summary>
    /// Класс, реализующий визуализацию протокола с разделением входных параметров, выходных параметров и критериев.
    /// </summary>
    public partial class nmGridProtocolCtl : UserControl
    {
        #region Definitions

        /// <summary>
        /// Событие изменения протокола через грид.
        /// </summary>
        private event nmEventHandlerProtocolChanged hProtocolChanged;

        #region Обработка событий таблиц-гридов
        /// <summary>
        /// Private backing delegates for the public events further down. Each public event's add
        /// and remove only forward to one of these fields, and the matching Fire* method invokes
        /// it. When nobody has subscribed, that method substitutes a default result (usually true
        /// for the Before* vetoes) so the grid operation goes ahead.
        /// </summary>
        private event nmEventHandlerBeforeRowAdd hBeforeRowAdd;
        private event nmEventHandlerAfterRowAdd hAfterRowAdd;
        private event nmEventHandlerBeforeRowDelete hBeforeRowDelete;
        private event nmEventHandlerAfterRowDelete hAfterRowDelete;
        private event nmEventHandlerBeforeRowEditBegin hBeforeRowEditBegin;
        private event nmEventHandlerBeforeRowEditEnd hBeforeRowEditEnd;
        private event nmEventHandlerAfterRowEditEnd hAfterRowEditEnd;
        private event nmEventHandlerCellEnter hCellEnter;
        private event nmEventHandlerGridSplit hGridSplit;
        private event nmEventHandlerColumnResize hColumnResize;
        private event nmEventHandlerRowResize hRowResize;
        private event nmEventHandlerGridCopy hGridCopy;
        private event nmEventHandlerGridPaste hGridPaste;
        private event nmEventHandlerGridClipBoardDataCheck hGridClipBoardDataCheck;
        private event ScrollEventHandler hScrollEvent;
        private event nmEventHandlerBeforeSort hBeforeSort;
        private event nmEventHandlerAfterSort hAfterSort;
        private event nmEventHandlerColumnInfoChange hColumnInfoChange;
        private event nmEventHandlerModifyMenuBeforePopUp hModifyMenuBeforePopUp;
        #endregion

        /// <summary>
        /// Событие после выполнения операции вставки через меню.
        /// </summary>
        private event nmEventHandlerGridProtocolAfterPaste hGridProtocolAfterPaste;

        /// <summary>
        /// Событие после выполнения операции вставки через меню для решения проблемы с выделением в исходном грдиде.
        /// </summary>
        private event nmEventHandlerGridProtocolChangeRowOnPaste hChangeRowOnPaste;
        #endregion
        #region Public items

        #region Обработка событий таблиц-гридов

        /// <summary>
        /// Обработка события изменения протокола через грид.
        /// </summary>
        public event nmEventHandlerProtocolChanged ProtocolChanged
        {
            add { hProtocolChanged += value; }
            remove { hProtocolChanged -= value; }
        }
        /// <summary>
        /// Last redraw state pushed to all three grids through GridsRedraw. It starts true, and the
        /// setter compares against it, so assigning the value it already holds does nothing and
        /// does not call Refresh.
        /// </summary>
        bool m_bGridsRedraw = true;
        /// <summary>
        /// Обработка события до добавления строки в грид.
        /// </summary>
        public event nmEventHandlerBeforeRowAdd BeforeRowAdd
        {
            add { hBeforeRowAdd += value; }
            remove { hBeforeRowAdd -= value; }
        }
        /// <summary>
        /// Обработка события после добавления строки в грид.
        /// </summary>
        public event nmEventHandlerAfterRowAdd AfterRowAdd
        {
            add { hAfterRowAdd += value; }
            remove { hAfterRowAdd -= value; }
        }
        /// <summary>
        /// Обработка события до удаления строки из грида.
        /// </summary>
        public event nmEventHandlerBeforeRowDelete BeforeRowDelete
        {
            add { hBeforeRowDelete += value; }
            remove { hBeforeRowDelete -= value; }
        }
        /// <summary>
        /// Обработка события после удаления строки из грида.
        /// </summary>
        public event nmEventHandlerAfterRowDelete AfterRowDelete
        {
            add { hAfterRowDelete += value; }
            remove { hAfterRowDelete -= value; }
        }
        /// <summary>
        /// Обработка события пере началом редактирования ячейки грида.
        /// </summary>
        public event nmEventHandlerBeforeRowEditBegin BeforeRowEditBegin
        {
            add { hBeforeRowEditBegin += value; }
            remove { hBeforeRowEditBegin -= value; }
        }
        /// <summary>
        /// Обработка события пере окончанием редактирования ячейки грида.
        /// </summary>
        public event nmEventHandlerBeforeRowEditEnd BeforeRowEditEnd
        {
            add { hBeforeRowEditEnd += value; }
            remove { hBeforeRowEditEnd -= value; }
        }
        /// <summary>
        /// Обработка события после редактирования ячейки грида.
        /// </summary>
        public event nmEventHandlerAfterRowEditEnd AfterRowEditEnd
        {
            add { hAfterRowEditEnd += value; }
            remove { hAfterRowEditEnd -= value; }
        }
        /// <summary>
        /// Обработка события входа курсора в грид.
        /// </summary>
        public event nmEventHandlerCellEnter CellEnter
        {
            add { hCellEnter += value; }
            remove { hCellEnter -= value; }
        }
        /// <summary>
        /// Событие обработки перемещения перегородки между гридами.
        /// </summary>
        public event nmEventHandlerGridSplit GridSplit
        {
            // Raised from splGrids_SplitterMoved with the pair of grids on either side of the
            // moved splitter. The pair is chosen from which grids are currently visible.
            add { hGridSplit += value; }
            remove { hGridSplit -= value; }
        }
        /// <summary>
        /// Обработка события изменения ширины колонки в грида.
        /// </summary>
        public event nmEventHandlerColumnResize ColumnResize
        {
            add { hColumnResize += value; }
            remove { hColumnResize -= value; }
        }
        /// <summary>
        /// Обработка события изменения высоты строки в грида.
        /// </summary>
        public event nmEventHandlerRowResize RowResize
        {
            add { hRowResize += value; }
            remove { hRowResize -= value; }
        }
        /// <summary>
        /// Обработка события копирования выделенного в буфер обмена.
        /// </summary>
        public event nmEventHandlerGridCopy GridCopy
        {
            add { hGridCopy += value; }
            remove { hGridCopy -= value; }
        }
        /// <summary>
        /// Обработка события вставки из буфера обмена в ячейки грида.
        /// </summary>
        public event nmEventHandlerGridPaste GridPaste
        {
            add { hGridPaste += value; }
            remove { hGridPaste -= value; }
        }
        /// <summary>
        /// Обработка события проверки возможности вставки из буфера обмена в ячейки грида.
        /// </summary>
        public event nmEventHandlerGridClipBoardDataCheck GridClipBoardDataCheck
        {
            add { hGridClipBoardDataCheck += value; }
            remove { hGridClipBoardDataCheck -= value; }
        }
        /// <summary>
        /// Обработка события события прокрутки грида.
        /// </summary>
        public event ScrollEventHandler Scroll
        {
            add { hScrollEvent += value; }
            remove { hScrollEvent -= value; }
        }
        /// <summary>
        /// Обработка события события до сортировки грида.
        /// </summary>
        public event nmEventHandlerBeforeSort BeforeSort
        {
            add { hBeforeSort += value; }
            remove { hBeforeSort -= value; }
        }
        /// <summary>
        /// Обработка события события после сортировки грида.
        /// </summary>
        public event nmEventHandlerAfterSort AfterSort
        {
            add { hAfterSort += value; }
            remove { hAfterSort -= value; }
        }
        /// <summary>
        /// Обработка события события изменения информации о колонки грида.
        /// </summary>
        public event nmEventHandlerColumnInfoChange ColumnInfoChange
        {
            add { hColumnInfoChange += value; }
            remove { hColumnInfoChange -= value; }
        }

        /// <summary>
        /// Обработка события  изменения контекстного меню грида.
        /// </summary>
        public event nmEventHandlerModifyMenuBeforePopUp ModifyMenuBeforePopUp
        {
            // Subscribers receive mnuGrid after mnuGrid_Popup has set every item's Visible and
            // Enabled state and adjusted the separators, so their changes are the last ones
            // applied before the menu shows.
            add { hModifyMenuBeforePopUp += value; }
            remove { hModifyMenuBeforePopUp -= value; }
        }

        #endregion

        /// <summary>
        /// Обработка события после выполнения операции вставки через меню.
        /// </summary>
        public event nmEventHandlerGridProtocolAfterPaste GridProtocolAfterPaste
        {
            add { hGridProtocolAfterPaste += value; }
            remove { hGridProtocolAfterPaste -= value; }
        }

        /// <summary>
        /// Обработка события после выполнения операции вставки через меню для решения проблемы с выделением в исходном грдиде.
        /// </summary>
        public event nmEventHandlerGridProtocolChangeRowOnPaste ChangeRowOnPaste
        {
            add { hChangeRowOnPaste += value; }
            remove { hChangeRowOnPaste -= value; }
        }

        /// <summary>
        /// Обработка события после выполнения операции вставки через меню.
        /// </summary>
        protected void FireChangeRowOnPaste(System.Object sender, int iRowSelStart, int iRowSelEnd)
        {
            // Called by Paste after the pasted rows have been turned into protocol points. The
            // arguments are the first and last grid rows the paste covered.
            if (hChangeRowOnPaste != null) hChangeRowOnPaste(sender, iRowSelStart, iRowSelEnd);
        }
        #region Обработка событий таблиц-гридов

        protected void FireProtocolChanged()
        {
            // The Protocol getter builds a new collection from the current grid cells on each
            // read, so subscribers get a snapshot of what the grids show. The table info strip is
            // updated afterwards even when there are no subscribers.
            if (hProtocolChanged != null) hProtocolChanged(this, Protocol);
            UpdateTableInfo();
        }
        protected bool FireBeforeRowAdd(System.Object sender)
        {
            // With no subscriber the row add is allowed. A subscriber that returns false vetoes
            // it.
            if (hBeforeRowAdd != null) return hBeforeRowAdd(sender);
            return true;
        }
        protected void FireAfterRowAdd(System.Object sender, int iRowIndex)
        {
            if (hAfterRowAdd != null) hAfterRowAdd(sender, iRowIndex);
        }
        protected bool FireBeforeRowDelete(System.Object sender, int iRowIndex)
        {
            // Same veto rule as FireBeforeRowAdd: no subscriber means the delete proceeds, and a
            // false answer stops grds_BeforeRowDelete before anything is removed.
            if (hBeforeRowDelete != null) return hBeforeRowDelete(sender, iRowIndex);
            return true;
        }
        protected void FireAfterRowDelete(System.Object sender)
        {
            if (hAfterRowDelete != null) hAfterRowDelete(sender);
        }

        protected bool FireBeforeRowEditBegin(System.Object sender, int iRowIndex, int iColIndex, System.Object objValOld)
        {
            // objValOld is passed by reference to the subscriber, but it is this method's own
            // parameter, so a value the subscriber assigns is not carried back to
            // grd_BeforeRowEditBegin's caller.
            if (null != hBeforeRowEditBegin)
                return hBeforeRowEditBegin(sender, iRowIndex, iColIndex, ref objValOld);
            return true;
        }
        protected bool FireBeforeRowEditEnd(System.Object sender, int iRowIndex, int iColIndex, System.Object objValOld,
                                            ref System.Object objValNew)
        {
            if (hBeforeRowEditEnd != null)
                return hBeforeRowEditEnd(sender, iRowIndex, iColIndex, objValOld, ref objValNew);
            return true;
        }
        protected void FireAfterRowEditEnd(System.Object sender, int iRowIndex, int iColIndex, System.Object objVal)
        {
            if (hAfterRowEditEnd != null) hAfterRowEditEnd(sender, iRowIndex, iColIndex, objVal);
        }

        protected void FireCellEnter(System.Object sender, int iRowIndex, int iColIndex, System.Object objVal)
        {
            // While FillGrids is refilling the grids (m_bFillGrids), cell-enter notifications are
            // dropped, so subscribers do not react to cursor moves caused by the refill itself.
            if (m_bFillGrids) return;
            if (hCellEnter != null) hCellEnter(sender, iRowIndex, iColIndex, objVal);
        }

        protected void FireGridSplit(System.Object grdLeft, System.Object grdRight)
        {
            if (hGridSplit != null) hGridSplit(this, grdLeft, grdRight);
        }

        protected void FireColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
        {
            if (hColumnResize != null) hColumnResize(sender, iColIndex, iNewWidth, bMouseResize);
        }
        protected void FireRowResize(object sender, int iRowIndex, int iNewHeight)
        {
            if (hRowResize != null) hRowResize(sender, iRowIndex, iNewHeight);
        }
        protected bool FireGridCopy(System.Object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
        {
            if (hGridCopy != null) return hGridCopy(sender, iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd);
            return true;
        }
        protected bool FireGridPaste(System.Object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
        {
            if (hGridPaste != null) return hGridPaste(sender, iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd);
            return true;
        }

        protected bool FireGridClipBoardDataCheck(System.Object sender, ref bool bRetVal)
        {
            if (hGridClipBoardDataCheck != null) return hGridClipBoardDataCheck(sender, ref bRetVal);
            // Returns false when nobody handles the check. ClipBoardDataCheck then falls back to
            // the grid's simple clipboard test instead of using bRetVal.
            return false;
        }

        protected void FireScroll(object obj, ScrollEventArgs e)
        {
            if (hScrollEvent != null) hScrollEvent(obj, e);
        }

        protected bool FireBeforeSort(object grd)
        {
            if (hBeforeSort != null) return hBeforeSort(grd);
            return true;
        }
        protected void FireAfterSort(object grd)
        {
            if (hAfterSort != null) hAfterSort(grd);
        }
        public void FireColumnInfoChange(object grd)
        {
            // Row heights of the other two grids are matched to the grid whose column info changed
            // before subscribers are told about it.
            ColumnHeightSynchronize(grd);
            if (hColumnInfoChange != null) hColumnInfoChange(grd);
        }

        private void FireModifyMenuBeforePopUp()
        {
            if (hModifyMenuBeforePopUp != null) hModifyMenuBeforePopUp(this, mnuGrid);
        }

        #endregion

        /// <summary>
        /// Обработка события после выполнения операции вставки через меню.
        /// </summary>
        private void FireGridProtocolAfterPaste(int iRowStart, int iRowEnd)
        {
            if (hGridProtocolAfterPaste != null) hGridProtocolAfterPaste(this, iRowStart, iRowEnd);
        }

        #region Event NeedGridFirstColRefresh

        /// <summary>
        /// событие
        /// </summary>
        public event nmEventHandlerNeedGridFirstColRefresh NeedGridFirstColRefresh;
        /// <summary>
        /// Функция проверяет на сколько актуальны нумерации в ячейке после
        /// преобразований.
        /// Если по переопределению этого события вернуть FALSE, то
        /// Нумерация точек будет колбаситься при каждом преобразовании
        /// </summary>
        /// <returns>
        /// Возвращает значение присваиваемое пользователем
        /// </returns>
        private bool FireNeedGridFirstColRefresh()
        {
            // A true answer from the subscriber makes GridFirstColRefresh skip renumbering column
            // 0. With no subscriber this returns false, so renumbering runs.
            if (NeedGridFirstColRefresh != null) return NeedGridFirstColRefresh(this);
            return false;
        }
        #endregion
        /// <summary>
        /// событие RedrawRow
        /// </summary>
        public event nmEventHandlerGridProtocolRedrawRow RedrawRow;

        /// <summary>
        /// Отрисовка строки в гриде
        /// </summary>
        /// <param name="grdColorReset">Грид значений</param>
        /// <param name="iRowIndex">Индекс строки в грида</param>
        /// <param name="iLeft">Индекс левой границы перерисовки</param>
        /// <param name="iRight">Индекс правой границы перерисовки</param>
        /// <param name="status">Статус входных и выходных параметров</param>
        /// <param name="foreColor">Цвет текста</param>
        /// <param name="backColor">Цвет фона</param>
        /// <returns>Флаг того что перерисовка была отбработана</returns>
        private bool FireRedrawRow(nmGrid.nmGridCtl grdColorReset, int iRowIndex, int iLeft, int iRight,
            ref nmRowCheckRetValInfo status, ref Color foreColor, ref Color backColor)
        {
            // A subscriber returning true takes over the row: GridRowColorReset then returns
            // without painting it. Because the colours are passed by reference, a subscriber that
            // returns false can still adjust the colours that will be painted.
            if (null != RedrawRow)
                return RedrawRow(this, grdColorReset, iRowIndex, iLeft, iRight, ref status, ref foreColor, ref backColor);

            return false;
        }

        /// <summary>
        /// Спец.функции в ячейках 
        /// </summary>
        private event nmEventHandlerDoSpecFunc hDoSpecFunc;
        public event nmEventHandlerDoSpecFunc DoSpecFunc
        {
            add { hDoSpecFunc += value; }
            remove { hDoSpecFunc -= value; }
        }
        private void FireDoSpecFunc(nmGrid.nmGridCtl sender, int iRowIndexFrom, int iRowIndexTo)
        {
            if (hDoSpecFunc != null) hDoSpecFunc(sender, iRowIndexFrom, iRowIndexTo);
        }

        #region Event ShowFilters
        /// <summary>
        /// Событи для отображения окна фильтров
        /// </summary>
        public event nmEventHandlerShowFilters ShowFilters;
        private void RaiseShowFilters()
        {
            if (ShowFilters != null)
                ShowFilters(this);
        }
        #endregion

        #region Events nmEventHandlerGetGridProtocolString
        /// <summary>
        /// Supplies the prefix for the three grids' table strings. With no subscriber
        /// FireGetGridProtocolString returns an empty prefix.
        /// </summary>
        public event nmEventHandlerGetGridProtocolString hGetGridProtocolString;
        protected string FireGetGridProtocolString()
        {
            if (hGetGridProtocolString != null) return hGetGridProtocolString(this);
            return "";
        }
        #endregion

        #region Event nmEventHandlerQueryFilterGrid
        public event nmEventHandlerQueryFilterGrid QueryFilterGrid;
        /// <summary>
        /// Lets the host name the grid used for filtering. GetFilterGrid returns null when no one
        /// answers.
        /// </summary>
        protected nmGrid.nmGridCtl FireQueryFilterGrid()
        {
            if (QueryFilterGrid != null) return QueryFilterGrid(this);
            return null;
        }
        #endregion

        #region nmEventHandlerOnAddPointsToInitialGrid
        /// <summary>
        /// Обработка события после выбора строки.
        /// </summary>
        public event nmEventHandlerOnAddPointsToInitialGrid hOnAddPointsToInitialGrid;
        /// <summary>
        /// Raised by CopySelectedRows with the selected row range, ordered low to high. Whether
        /// anyone has subscribed also decides whether the copy-to-initial-points menu item is shown
        /// and whether DoVerbEnabledAddInitPnt reports true.
        /// </summary>
        private void FireOnAddPointsToInitialGrid(int iRowSelStart, int iRowSelEnd)
        {
            if (hOnAddPointsToInitialGrid != null) hOnAddPointsToInitialGrid(this, iRowSelStart, iRowSelEnd);

        }
        #endregion

        #region Event RowsDelete
        /// <summary>
        /// Событие удаления строк через меню.
        /// </summary>
        public event nmGrid.nmEventHandlerRowsDelete RowsDelete;
        /// <summary>
        /// Raised both by the delete menu item and by a grid's own RowsDelete event. In the menu
        /// path the control removes no rows itself, so the rows are deleted by subscribers, after
        /// which the filter and status lists are rebuilt.
        /// </summary>
        private void FireRowsDelete(int iRowIndexFrom, int iRowIndexTo)
        {
            if (RowsDelete != null)
                RowsDelete(this, iRowIndexFrom, iRowIndexTo);
        }
        #endregion

        #region Event OnShowTooltip
        /// <summary>
        /// Делегат события, устанавливающего значение тултипа
        /// </summary>
        public delegate bool OnShowTooltipEventHandler(object sender, int rowIndex, int colIndex, int colGlobalIndex, ref string text);

        /// <summary>
        /// Событие устанавливающие значение тултипа
        /// </summary>
        public event OnShowTooltipEventHandler OnShowTooltip;
        /// <summary>
        /// defaultRet is the result when there is no subscriber. grd_GridMouseMoveLogical passes
        /// true only for header cells, so without a subscriber body cells get no tooltip and the
        /// cached tooltip cell is reset.
        /// </summary>
        private bool RaiseOnShowTooltip(bool defaultRet, int rowIndex, int colIndex, int colGlobalIndex, ref string text)
        {
            if (OnShowTooltip != null) return OnShowTooltip(this, rowIndex, colIndex, colGlobalIndex, ref text);
            return defaultRet;
        }
        #endregion
        #region Event DialogShowAbnormalPointInfo

        /// <summary>
        /// Событие запроса на показ диалога
        /// по анализа результата поиска аварийной точки
        /// </summary>
        public event iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler DialogShowAbnormalPointInfo;

        #endregion
        #endregion

        #region Обработчики событий таблиц-гридов

        /// <summary>
        /// Обработка события до начала сортировки грида.
        /// </summary>
        /// <param name="sender">Грид - источник события.</param>
        //----------------------------------
        private bool grds_BeforeSort(object sender)
        {
            // While MenuGridSort runs, it raises BeforeSort itself once. A grid-raised BeforeSort
            // arriving during that call is answered true here without notifying subscribers a
            // second time.
            if (_menuGridSort_called) return true;
            // Each grid, menu and control handler holds the project's GuiCalcProtocolLoad lock for
            // its whole body and releases it in finally. The null checks let the handlers run
            // before ProjInfoUpdate has supplied a project.
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                return FireBeforeSort(sender);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обрабатывает событие вызывается после редактировании ячейки грида
        /// </summary>
        /// <param name="iRowIndex">Индекс строки грида, для которой закончилось редактирование.</param>
        /// <param name="grd">Грид в котором закончилось редактирования</param>
        public void AfterRowEdited(int iRowIndex, nmGrid.nmGridCtl grd)
        {
            // Grid row r corresponds to list index r - 1, so the edited point's timestamp in
            // _cashedDateTime is replaced with the time from DateTimeExtension.NowUTC.
            SetNowCashedDTVal(iRowIndex - 1);
            // An edited input invalidates that point's calculated results. The row's response and
            // synthetic cells are emptied before the point is read back into _protocol.
            if (grd == grdInput) DropCalculatedParamsInternal(iRowIndex, iRowIndex);
            // Copies the row's current cell values from all three grids into _protocol at index
            // iRowIndex - 1.
            UpdateProtocolPoint(iRowIndex);
            // Only input edits can change formula-driven read-only input columns, so dependents
            // are recalculated just for input-grid edits.
            if (grd == grdInput) CalcDependents(iRowIndex);
            UpdateFilteredPoints();
            UpdateRowStatusList(iRowIndex);
            // The input grid's scroll position is taken before the width and view refresh and
            // applied to the edited grid afterwards, so the view does not jump after the edit.
            Point cp = grdInput.GridCurScrollPosGet();
            grd.InitGridWidth();
            grd.GridUpdateView();
            ColumnHeightSynchronize(grd);
            grd.GridCurScrollPosSet(cp);
            // Marks the project protocol dirty and, unless a paste is running, raises
            // ProtocolChanged.
            ProtocolChangedInternal();
        }

        /// <summary>
        /// Finishes an edit. GridsRedraw is turned back on in finally because grds_BeforeRowEditEnd
        /// switched it off when the edit was accepted.
        /// </summary>
        private void grds_AfterRowEditEnd(System.Object sender, int iRowIndex, int iColIndex, System.Object objVal)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                AfterRowEdited(iRowIndex, (nmGrid.nmGridCtl)sender);
                FireAfterRowEditEnd(sender, iRowIndex, iColIndex, objVal);
            }
            finally
            {
                GridsRedraw = true;
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события установки курсора на грид Синтетические параметры.
        /// </summary>
        private void grdSynthetic_Enter(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                OnGridSetFocus(grdSynthetic);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события до окончания редактирования ячейки грида.
        /// </summary>
        private bool grds_BeforeRowEditEnd(System.Object sender, int iRowIndex, int iColIndex, System.Object objValOld,
                                           ref System.Object objValNew)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            // Redraw stays off from an accepted edit until grds_AfterRowEditEnd turns it back on.
            // When a subscriber rejects the edit there may be no after-event, so redraw is
            // restored right here in that case.
            GridsRedraw = false;
            try
            {
                bool bRet = FireBeforeRowEditEnd(sender, iRowIndex, iColIndex, objValOld, ref objValNew);
                if (!bRet) GridsRedraw = true;
                return bRet;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        //----------------------------------
        /// <summary>
        /// Обработка события  изменения высоты строки в грида.
        /// </summary>
        private void grds_RowResize(object sender, int iRowIndex, int iNewHeight)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                FireRowResize(sender, iRowIndex, iNewHeight);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        private void grds_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                FireColumnResize(sender, iColIndex, iNewWidth, bMouseResize);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события  до удаления строки из грида.
        /// </summary>
        private bool grds_BeforeRowDelete(object sender, int iRowIndex)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Guard against re-entry: the RowDelete calls below raise BeforeRowDelete on the
                // other grids, and those nested calls return true at once instead of deleting yet
                // more rows.
                if (m_grds_BeforeRowDelete || m_grds_AfterRowDelete) return true;
                if (!FireBeforeRowDelete(sender, iRowIndex)) return false;
                // The timestamp is removed only after subscribers have allowed the delete. Grid
                // row r maps to list index r - 1.
                RemoveCashedDTVal(iRowIndex - 1);
                m_grds_BeforeRowDelete = true;
                try
                {
                    // The same row index is deleted from the other two grids, so all three stay
                    // row-aligned.
                    if (sender == grdInput)
                    {
                        grdOutput.RowDelete(iRowIndex);
                        grdSynthetic.RowDelete(iRowIndex);
                    }
                    else if (sender == grdOutput)
                    {
                        grdInput.RowDelete(iRowIndex);
                        grdSynthetic.RowDelete(iRowIndex);
                    }
                    else
                    {
                        grdInput.RowDelete(iRowIndex);
                        grdOutput.RowDelete(iRowIndex);
                    }
                }
                catch { }
                // The guard is cleared after the mirrored deletes even if one of them threw,
                // because the exception is swallowed above.
                m_grds_BeforeRowDelete = false;
                return true;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события  до добавления строки в грида.
        /// </summary>
        private bool grds_BeforeRowAdd(object sender)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                return FireBeforeRowAdd(sender);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        /// <summary>
        /// Обработка события прокрутки грида.
        /// </summary>
        private void grds_Scroll(object sender, ScrollEventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Other grids follow this grid's scroll position only while ScrollAutoSynchronize
                // is on. Subscribers are notified in either case.
                if (m_bScrollAutoSynchronize) ScrollSynchronize((nmGrid.nmGridCtl)sender);
                FireScroll(sender, e);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        /// <summary>
        /// Обработка события проверки буфера обмена перед вставкой.
        /// </summary>
        private bool grds_GridClipBoardDataCheck(object sender, ref bool bRetVal)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                return FireGridClipBoardDataCheck(sender, ref bRetVal);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        /// <summary>
        /// Обработка события После сортироно грида.
        /// </summary>
        private void grds_AfterSort(object sender)
        {
            // Counterpart of the check in grds_BeforeSort: during MenuGridSort the after-sort
            // notification is raised by MenuGridSort itself.
            if (_menuGridSort_called) return;
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                FireAfterSort(sender);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------


        /// <summary>
        /// Обработка события до начала редактирования ячейки грида.
        /// </summary>
        /// <param name="sender">Грид - источник события.</param>
        //----------------------------------
        private System.Boolean grd_BeforeRowEditBegin(object sender, int iRowIndex, int iColIndex, ref object objValOld)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                return FireBeforeRowEditBegin(sender, iRowIndex, iColIndex, objValOld);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        private nmGrid.nmGridCtl grds_QueryFilterGrid(object sender)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // GetFilterGrid returns whatever the QueryFilterGrid subscriber supplies, or null.
                return GetFilterGrid();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        /// <summary>
        /// Обработка события КОГДА информация о колонке изменилась.
        /// </summary>
        private void grds_ColumnInfoChange(object sender)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                FireColumnInfoChange(sender);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void grgs_ShowFilters(System.Object sender)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                RaiseShowFilters();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        //----------------------------------

        /// <summary>
        /// Обработка события вставки строки через меню.
        /// </summary>
        private System.Boolean grds_GridPaste(System.Object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Re-entry guard: if the grid raises GridPaste again while Paste is running, the
                // nested call returns true and does nothing more.
                if (bPasteInProcess) return true;
                bPasteInProcess = true;
                try
                {
                    // A subscriber returning false cancels the paste. With none, Paste runs on the
                    // grid that raised the event.
                    if (FireGridPaste(sender, iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd))
                        Paste((nmGrid.nmGridCtl)sender);
                }
                catch { }
                bPasteInProcess = false;
                // Reached whether Paste ran, was cancelled or threw, so the grid always receives
                // false from this outer call.
                return false;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }


        }



        private string grdSynthetic_QueryTableString(System.Object sender)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // The caption is the host-supplied prefix from hGetGridProtocolString followed by
                // the synthetic-table suffix text.
                return GetGridProtocolString() + nmMUISupport.nmGridProtocolCtlgrdSynthetic_GetTableStringSynTable;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        /// <summary>
        /// Обработка события после удаления строки из грида.
        /// </summary>
        private void grds_AfterRowDelete(System.Object sender)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Skips the follow-up work while grds_BeforeRowDelete is mirroring a delete into
                // the other grids, so the rebuild below runs only for the event that started the
                // delete.
                if (m_grds_BeforeRowDelete || m_grds_AfterRowDelete) return;
                // Renumbers column 0 after the removal, then marks the protocol changed, realigns
                // scrolling and rebuilds the filter set and status list, which depend on the new
                // row count.
                GridFirstColRefresh();
                ProtocolChangedInternal();
                ScrollSynchronize((nmGrid.nmGridCtl)sender);
                UpdateFilteredPoints();
                UpdateRowStatusList();
                FireAfterRowDelete(sender);
                m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        /// <summary>
        /// Обработка события копирования в буфер обмена выделенной области грида.
        /// </summary>
        //----------------------------------
        private System.Boolean grds_GridCopy(System.Object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Same re-entry guard as in grds_GridPaste, using bCopyInProcess.
                if (bCopyInProcess) return true;
                bCopyInProcess = true;
                try {
                    if (FireGridCopy(sender, iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd))
                        Copy((nmGrid.nmGridCtl)sender);
                }
                catch {}
                bCopyInProcess = false;
                return false;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        /// <summary>
        /// Appends an empty point to _protocol and writes the value returned by Add, plus one, into
        /// column 0 of the input grid's last row as its call number; if Add returns 4, the last row
        /// gets call number 5. In a parametric study the approximation map's call indexes are then
        /// shifted with Increase by 1 from that number.
        /// </summary>
        private void AddNewProtocolPoint()
        {
            int index = _protocol.Add(new nmProtocolPoint()) + 1;
            grdInput.ValueToCell(grdInput.RowCount - 1, 0, false, index, false);
            if (IsParamStudio)
            {
                nmProjInfoCls.ShiftCallIndexesApproximationMap(m_ProjInfo.ParamStudioProtocol.ApproximationMap,
                    index,
                    nmProjInfoCls.IndexShiftDirection.Increase,
                    1);
            }
        }
        /// <summary>
        /// Adds count empty points, each numbered from its own Add result, one after another.
        /// </summary>
        private void AddNewProtocolPoint(int count)
        {
            for (int i = 0; i < count; i++) AddNewProtocolPoint();
        }

        private void UpdateProtocolPoint(int rowIndex)
        {
            UpdateProtocolPoint(rowIndex, rowIndex);
        }

        /// <summary>
        /// Returns the call number in column 0 of the row, first writing the row index into the
        /// cell when it is empty. With only the header row present the cell is treated as empty.
        /// The int cast requires column 0 to hold a boxed int.
        /// </summary>
        private int UpdateFirstCol(int rowIndex)
        {
            object first_col = grdInput.RowCount <= 1 ? null : grdInput.ValueFromCell(rowIndex, 0);
            if (first_col == null)
            {
                first_col = rowIndex;
                grdInput.ValueToCell(rowIndex, 0, true, rowIndex);
            }
            return (int)first_col;
        }

        /// <summary>
        /// Rebuilds the points for rows rowStart..rowEnd from the grid cells and stores each at
        /// index row - 1 in _protocol; rows 3..4 overwrite _protocol[2] and _protocol[3]. A start
        /// or end of zero or less makes GetProtocolByRow return null, and nothing is changed.
        /// </summary>
        private void UpdateProtocolPoint(int rowStart, int rowEnd)
        {
            nmProtocolPointCln protocolByRow = GetProtocolByRow(rowStart, rowEnd);
            if (protocolByRow == null) return;
            int index = 0;
            for (int rowIndex = rowStart; rowIndex <= rowEnd; rowIndex++)
            {
                nmProtocolPoint p = protocolByRow[index];
                UpdateFirstCol(rowIndex);
                int protocolIndex = rowIndex - 1;
                _protocol[protocolIndex] = p;
                index++;
            }
        }

        /// <summary>
        /// Обработка события после добавления строки в грид.
        /// </summary>
        private void grds_AfterRowAdd(System.Object sender, System.Int32 iRowIndex)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Guard: the RowAdd calls below raise AfterRowAdd on the other grids, and those
                // nested calls must return at once instead of adding further rows.
                if (m_grds_AfterRowAdd) return;
                m_grds_AfterRowAdd = true;
                try
                {
                    if (sender == grdInput)
                    {
                        grdOutput.RowAdd();
                        grdSynthetic.RowAdd();
                    }
                    else if (sender == grdOutput)
                    {
                        grdInput.RowAdd();
                        grdSynthetic.RowAdd();
                    }
                    else
                    {
                        grdInput.RowAdd();
                        grdOutput.RowAdd();
                    }
                    // One protocol point and one timestamp are added per user-added row. The
                    // timestamp is inserted at iRowIndex - 1, the new row's list position.
                    AddNewProtocolPoint();
                    InsertCashedDTVal(iRowIndex - 1);
                    UpdateFilteredPoints();
                    UpdateRowStatusList();
                    GridFirstColRefresh();
                    // Row heights and scroll position are taken from the input grid and from the
                    // grid that added the row, so the new row lines up across all three grids.
                    ColumnHeightSynchronize(grdInput);
                    ScrollSynchronize((nmGrid.nmGridCtl)sender);
                    FireAfterRowAdd(sender, iRowIndex);
                    ProtocolChangedInternal();
                    m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
                }
                catch { }
                // Cleared after the catch, so an exception during the mirrored adds does not leave
                // later adds blocked.
                m_grds_AfterRowAdd = false;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события входа курсора в грид.
        /// </summary>
        private void grds_CellEnter(System.Object sender, int iRowIndex, int iColIndex, System.Object objVal)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Zero-based index of the parameter under the cursor, counted across all three
                // grids. ColCount includes each grid's number column. If the input grid has 4
                // columns (3 parameters), response column 1 gives 4 + 1 - 2 = 3, the first
                // response after three inputs, and response column 2 gives 4.
                m_iSelectedParamIndex = sender == InParamsGrid ? InParamsGrid.CurrentColumnIndex - 1
                    : sender == OutParamsGrid ? InParamsGrid.ColCount + OutParamsGrid.CurrentColumnIndex - 2
                    : InParamsGrid.ColCount + OutParamsGrid.ColCount + SynParamsGrid.CurrentColumnIndex - 3;
                SelectedRowIndex = iRowIndex;
                // The input grid keeps highlight cursor colours only while it holds the cursor.
                // When another grid is entered, its cursor cell takes its normal colours so only
                // one grid looks selected. SelectedRowIndex checks this colour state to decide
                // whether the response grid's row follows.
                if (sender == InParamsGrid)
                {
                    InParamsGrid.BackColorCursorSel = iosoColor.BackHighlight;
                    InParamsGrid.ForeColorCursorSel = SystemColors.HighlightText;
                }
                else
                {
                    InParamsGrid.BackColorCursorSel = InParamsGrid.GridBackColor;
                    InParamsGrid.ForeColorCursorSel = InParamsGrid.GridForeColor;
                }

                FireCellEnter(sender, iRowIndex, iColIndex, objVal);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        #endregion

        #region Обработчики событий контекстного меню грида

        /// <summary>
        /// Обработка события ПЕРЕД АКТИВИЗАЦИЕЙ МЕНЮ.
        /// </summary>
        private void mnuGrid_Popup(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                #region Actual popup

                ((Control)InParamsGrid).ContextMenuStrip = mnuGrid;
                ((Control)OutParamsGrid).ContextMenuStrip = mnuGrid;
                ((Control)SynParamsGrid).ContextMenuStrip = mnuGrid;

                // Item defaults rely on two kinds of check: ColumnExists and RowExists look at the
                // input and response grids, while the counts below look at the grid that opened
                // the menu.
                bool bColumnExists = ColumnExists();
                bool bRowExists = bColumnExists && RowExists();

                int iFlagsOfOperationEnabled = 0;
                nmGrid.nmGridCtl grd = null;
                try
                {
                    // SourceControl is the grid that was right-clicked. If it is missing or is not
                    // an nmGridCtl, the cast throws and the menu opens with the item states it
                    // already had.
                    grd = ((nmGrid.nmGridCtl)mnuGrid.SourceControl);
                    iFlagsOfOperationEnabled = grd.FlagsOfUserOperationsEnabled;
                    ((Control)grd).Focus();
                }
                catch
                {
                    return;
                }
                bool bHandled = false;
                // RowCount includes the header row, so bRowsExists needs at least one data row,
                // whereas RowExists counts the header as well.
                bool bGridHaveAtLeastOneVisibleColumn = grd.CurrentColumnIndex >= 0;
                bool bColumnsExists = grd.ColCount > 0;
                bool bRowsExists = bColumnsExists && grd.RowCount > 1;
                bool bHaveCurrentColumn = true;
                #region вычисление необходимости отображения пунктов меню на основе флагов и кол-ва видимых столбцов

                #region FILLING STATES

                // Each item follows the same pattern: Visible comes from one bit of the
                // control-wide m_FlagsOfUserOperationsEnabled, and Enabled comes from the
                // project's main-verb query. The grid-count fallback after each query is used when
                // the query reports that it was not handled.
                mniGridSortAsc.Visible = (m_FlagsOfUserOperationsEnabled & 8) != 0;
                mniGridSortAsc.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmSortAscending, out bHandled);
                if (!bHandled)
                    mniGridSortAsc.Enabled = bRowsExists;

                mniGridSortDesc.Visible = (m_FlagsOfUserOperationsEnabled & 8) != 0;
                mniGridSortDesc.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmSortDescending, out bHandled);
                if (!bHandled)
                    mniGridSortDesc.Enabled = bRowsExists;

                mniGridWidthLess.Visible = (m_FlagsOfUserOperationsEnabled & 16) != 0;
                mniGridWidthLess.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmColumnWidthDecrease, out bHandled);
                if (!bHandled)
                    mniGridWidthLess.Enabled = bRowsExists;

                mniGridWidthMore.Visible = (m_FlagsOfUserOperationsEnabled & 16) != 0;
                mniGridWidthMore.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmColumnWidthIncrease, out bHandled);
                if (!bHandled)
                    mniGridWidthMore.Enabled = bRowsExists;

                mniGridHeightLess.Visible = (m_FlagsOfUserOperationsEnabled & 16) != 0;
                mniGridHeightLess.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmRowHeightDecrease, out bHandled);
                if (!bHandled)
                    mniGridHeightLess.Enabled = bRowsExists;

                mniGridHeightMore.Visible = (m_FlagsOfUserOperationsEnabled & 16) != 0;
                mniGridHeightMore.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmRowHeightIncrease, out bHandled);
                if (!bHandled)
                    mniGridHeightMore.Enabled = bRowsExists;

                mniGridCopyRow.Visible = (m_FlagsOfUserOperationsEnabled & 32) != 0;
                mniGridCopyRow.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmRowCopy, out bHandled);
                if (!bHandled)
                    mniGridCopyRow.Enabled = bRowExists;

                // Cut is shown when bit 4 of the control-wide mask is clear or bit 32, the bit
                // that shows Copy, is set.
                mniGridCutRow.Visible = (m_FlagsOfUserOperationsEnabled & 4) == 0 ||
                                        (m_FlagsOfUserOperationsEnabled & 32) != 0;
                mniGridCutRow.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmRowCut, out bHandled);
                if (!bHandled)
                    mniGridCutRow.Enabled = bRowExists;

                // Paste must be allowed by bit 64 in both the source grid's own mask and the
                // control-wide mask. The fallback also asks whether the clipboard holds usable
                // data.
                mniGridPasteRow.Visible = (iFlagsOfOperationEnabled & m_FlagsOfUserOperationsEnabled & 64) != 0;
                mniGridPasteRow.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmRowPaste, out bHandled);
                if (!bHandled)
                    mniGridPasteRow.Enabled = bColumnExists && ClipBoardDataCheck();

                mniGridAddRow.Visible = (m_FlagsOfUserOperationsEnabled & 1) != 0;
                mniGridAddRow.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmInsertRow, out bHandled);
                if (!bHandled)
                    mniGridAddRow.Enabled = bColumnExists;

                // Delete is shown when either bit 2 or bit 8192 is set.
                mniGridDeleteRow.Visible = (m_FlagsOfUserOperationsEnabled & 2) != 0 ||
                                           (m_FlagsOfUserOperationsEnabled & 8192) != 0;
                mniGridDeleteRow.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmDeleteRow, out bHandled);
                if (!bHandled)
                    mniGridDeleteRow.Enabled = bRowExists;

                mniGridOrientationSwitch.Visible = (m_FlagsOfUserOperationsEnabled & 128) != 0;
                mniGridOrientationSwitch.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmGridOrientationSwitch, out bHandled);
                if (!bHandled)
                    mniGridOrientationSwitch.Enabled = true;

                mniGridColumns.Visible = (m_FlagsOfUserOperationsEnabled & 256) != 0;
                mniGridColumns.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmFormatColumn, out bHandled);
                if (!bHandled)
                    mniGridColumns.Enabled = bGridHaveAtLeastOneVisibleColumn && bHaveCurrentColumn;

                mniGridShowFilters.Visible = (m_FlagsOfUserOperationsEnabled & 1024) != 0;
                mniGridShowFilters.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmGridFilter, out bHandled);
                if (!bHandled)
                    mniGridShowFilters.Enabled = true;

                mniGridColHide.Visible = (m_FlagsOfUserOperationsEnabled & 2048) != 0;
                mniGridColHide.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmColumnHide, out bHandled);
                if (!bHandled)
                    mniGridColHide.Enabled = bGridHaveAtLeastOneVisibleColumn && bHaveCurrentColumn;

                mniGridColUnhide.Visible = (m_FlagsOfUserOperationsEnabled & 2048) != 0;
                mniGridColUnhide.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmColumnUnhide, out bHandled);
                if (!bHandled)
                    mniGridColUnhide.Enabled = bColumnsExists && bHaveCurrentColumn;

                bool bMoveCol = false;
                mniGridColMove.Visible = (m_FlagsOfUserOperationsEnabled & 4096) != 0;
                // Move is enabled if moving either left or right is enabled. Because ||
                // short-circuits, the second query runs only when the first returns false, and
                // bMoveCol then gets its handled flag.
                mniGridColMove.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmColumnMoveLeft, out bHandled) ||
                                         FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmColumnMoveRight,
                                             out bMoveCol);
                if (!(bHandled || bMoveCol))
                    mniGridColMove.Enabled = mniGridColMove.Enabled && bGridHaveAtLeastOneVisibleColumn;

                // Shown only when something is subscribed to hOnAddPointsToInitialGrid, the event
                // that receives the copied rows.
                mniCopySelectedRows.Visible = hOnAddPointsToInitialGrid != null;
                mniCopySelectedRows.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmRowsToInitialPointCopy,
                    out bHandled);
                if (!bHandled)
                    mniCopySelectedRows.Enabled = bRowsExists;

                mniGridAutoWidth.Visible = true;
                mniGridAutoWidth.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmColumnWidthAutoFit,
                    out bHandled);
                if (!bHandled)
                    mniGridAutoWidth.Enabled = bRowsExists;

                mniGridAutoHeight.Visible = true;
                mniGridAutoHeight.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmRowHeightAutoFit,
                    out bHandled);
                if (!bHandled)
                    mniGridAutoHeight.Enabled = bRowsExists;

                mniSelectRows.Visible = true;
                mniSelectRows.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmSelectRow, out bHandled);
                if (!bHandled)
                    mniSelectRows.Enabled = bRowsExists;

                mniSelectAll.Visible = true;
                mniSelectAll.Enabled = FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs.nmSelectAll, out bHandled);
                if (!bHandled)
                    mniSelectAll.Enabled = bRowsExists;

                // Export has no project query and no visibility bit. It needs at least one data
                // row in the input grid.
                mniExport.Enabled = grdInput.RowCount > 1;

                #endregion
                // Separators are adjusted only after every item has its final visibility, and then
                // subscribers to ModifyMenuBeforePopUp may change the menu one last time.
                nmContextMenuHelper.SetSeparatorsVisible(mnuGrid);
                FireModifyMenuBeforePopUp();

                #endregion
                #endregion
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Ширина больше" в контекстном меню.
        /// </summary>
        private void mniGridWidthMore_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Widens the right-clicked grid's current column by one minimum-column-width step
                // from nmGridCtl.
                if (!ColumnExists()) return;
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridChangeColWidth(nmGrid.nmGridCtl.ciMinColWidth);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Ширина меньше" в контекстном меню.
        /// </summary>
        private void mniGridWidthLess_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Narrows the column by the same step, passed as a negative amount.
                if (!ColumnExists()) return;
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridChangeColWidth(-nmGrid.nmGridCtl.ciMinColWidth);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        //----------------------------------

        /// <summary>
        /// Обработка события "Высота больше" в контекстном меню.
        /// </summary>
        private void mniGridHeightMore_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Grows the current row by the grid's minimum row-height step. Only the
                // right-clicked grid changes here; other grids are not matched.
                if (!ColumnExists()) return;
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridChangeRowHeight(nmGrid.nmGridCtl.ciMinRowHeight);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        /// <summary>
        /// Обработка события "Высота меньше" в контекстном меню.
        /// </summary>
        private void mniGridHeightLess_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Shrinks the current row by the same step, passed as a negative amount.
                if (!ColumnExists()) return;
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridChangeRowHeight(-nmGrid.nmGridCtl.ciMinRowHeight);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Копировать строки" в контекстном меню.
        /// </summary>
        private void mniGridCopyRow_Click(object sender, EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            // Copies from whichever grid opened the menu. Copy returns early if the input and
            // response grids have no columns.
            try { Copy((nmGrid.nmGridCtl)mnuGrid.SourceControl); }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Вырезать строки" в контекстном меню.
        /// </summary>
        private void mniGridCutRow_Click(object sender, EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            // Cut also clears the calculated results of the cut rows and raises ProtocolChanged.
            try { Cut((nmGrid.nmGridCtl)mnuGrid.SourceControl); }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Вставить строки" в контекстном меню.
        /// </summary>
        private void mniGridPasteRow_Click(object sender, EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try { Paste((nmGrid.nmGridCtl)mnuGrid.SourceControl); }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Добавить строку" в контекстном меню.
        /// </summary>
        private void AddRowInternal()
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            // The previous redraw state is restored in finally, so nested callers that already
            // switched redraw off keep it off.
            bool bRedraw = GridsRedraw;
            GridsRedraw = false;
            try
            {
                if (!ColumnExists()) return;
                // A false result from MenuGridRowAdd means no row was added, so nothing else is
                // touched.
                if (!grdInput.MenuGridRowAdd(false, true)) return;
                // Runs the after-add handler directly with the new last row index. That handler
                // mirrors the row into the other grids and creates the protocol point and
                // timestamp.
                grds_AfterRowAdd(grdInput, grdInput.RowCount - 1);
            }
            finally
            {
                GridsRedraw = bRedraw;
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void mniGridAddRow_Click(object sender, EventArgs e)
        {
            AddRowInternal();
        }
        //----------------------------------
        /// <summary>
        /// Обработка события "Удалить строку" в контекстном меню.
        /// </summary>
        //----------------------------------
        private void mniGridDeleteRow_Click(object sender, EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                if (!ColumnExists()) return;
                bool bRedraw = GridsRedraw;
                GridsRedraw = false;

                nmGrid.nmGridCtl grd = (nmGrid.nmGridCtl)mnuGrid.SourceControl;
                if (grd == null) return;

                // Row is the cursor row and RowSel the other end of the selection. The pair is
                // ordered so the range passed on runs low to high; a selection from row 7 up to
                // row 4 becomes 4..7.
                int iRowSelStart = grd.Grid.Row;
                int iRowSelEnd = grd.Grid.RowSel;
                if (iRowSelStart > iRowSelEnd)
                {
                    int iTmp = iRowSelEnd;
                    iRowSelEnd = iRowSelStart;
                    iRowSelStart = iTmp;
                }

                try
                {
                    // The rows are removed by RowsDelete subscribers, and exceptions they throw
                    // are swallowed so the filter set and status list below are still rebuilt.
                    FireRowsDelete(iRowSelStart, iRowSelEnd);
                }
                catch
                {
                }
                UpdateFilteredPoints();
                UpdateRowStatusList();

                ProtocolChangedInternal();
                GridsRedraw = bRedraw;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Формат столбца" в контекстном меню.
        /// </summary>
        private void mniGridColumns_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                if (!ColumnExists()) return;
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridColumns();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        private void mniGridShowFilters_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                RaiseShowFilters();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Скрыть столбец" в контекстном меню.
        /// </summary>
        private void mniGridColHide_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridColHide();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Показать столбец" в контекстном меню.
        /// </summary>
        private void mniGridColUnhide_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridColUnhide();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Переместить столбец" в контекстном меню.
        /// </summary>
        private void mniGridColMove_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridColMove();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Автоподбор ширины столбца" в контекстном меню.
        /// </summary>
        private void mniGridAutoWidth_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridAutoWidth();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }


        /// <summary>
        /// Обработка события "Автоподбор высоты строки" в контекстном меню.
        /// </summary>
        private void mniGridAutoHeight_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                nmGrid.nmGridCtl grd = (nmGrid.nmGridCtl)mnuGrid.SourceControl;
                bool bRedraw = GridsRedraw;
                GridsRedraw = false;
                try
                {
                    // Auto-fits row heights in the right-clicked grid, then copies them to the
                    // other two grids. Any exception is swallowed so redraw is restored below.
                    grd.MenuGridAutoHeight();
                    ColumnHeightSynchronize(grd);
                }
                catch { }
                GridsRedraw = bRedraw;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        private void mniCopySelectedRows_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // CopySelectedRows reads the selection of the grid that opened the menu and raises
                // hOnAddPointsToInitialGrid with it.
                CopySelectedRows(mnuGrid.SourceControl);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Выделить строку" в контекстном меню.
        /// </summary>
        private void mniSelectRows_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridSelectRows();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Выделить все" в контекстном меню.
        /// </summary>
        private void mniSelectAll_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                ((nmGrid.nmGridCtl)mnuGrid.SourceControl).MenuGridSelectAll();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }


        #endregion

        #region Обработчики событий перемещения разделителей гридов

        private void splGrids_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Splitter moves can change which rows fit on screen, so the grids are first
                // scrolled to match the input grid.
                ScrollSynchronize(grdInput);
                Object grdLeft = null, grdRight = null;
                // For the input/response splitter the left grid is the input grid unless it is
                // hidden (then responses), and the right grid is the response grid unless it is
                // hidden (then synthetic). The other splitter uses responses or inputs on the left
                // and synthetic or responses on the right.
                if (sender == splGridsIR_V)
                {
                    grdLeft = InParamsGridVisible ? grdInput : grdOutput;
                    grdRight = OutParamsGridVisible ? grdOutput : grdSynthetic;
                }
                else
                {
                    grdLeft = OutParamsGridVisible ? grdOutput : grdInput;
                    grdRight = SynParamsGridVisible ? grdSynthetic : grdOutput;
                }
                FireGridSplit(grdLeft, grdRight);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        #endregion
        #region Обработка событий таблиц-гридов

        private void grds_RowsDelete(object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                FireRowsDelete(iRowIndexFrom, iRowIndexTo);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        /// <summary>
        /// Обработка события  установки курсора на грид Отклики.
        /// </summary>
        private void grdOutput_Enter(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                OnGridSetFocus(grdOutput);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        /// <summary>
        /// Обработка запроса строки заголовка таблицы грида Отклики.
        /// </summary>
        private System.String grdOutput_QueryTableString(System.Object sender)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                return GetGridProtocolString() + nmMUISupport.nmGridProtocolCtlgrdOutput_GetTableStringOutputTable;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        private System.Boolean grds_RowsDeleteIsEnabled(System.Object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Deletion is allowed only for data rows, since index 0 is the header, and only
                // while the input grid has at least one data row.
                return (iRowIndexFrom > 0) && (iRowIndexTo > 0) && (grdInput.RowCount > 1);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        /// <summary>
        /// Обработка события  установки курсора на грид Входные параметры.
        /// </summary>
        private void grdInput_Enter(object sender, System.EventArgs e)
        {
            // Once Disposing_PATCH is set on the input grid, focus events are ignored, and
            // exceptions raised while focusing are swallowed.
            if (Disposing_PATCH) return;
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                OnGridSetFocus(grdInput);
            }
            catch (Exception) {
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события "Перерисовка ячейки грида"
        /// </summary>
        /// <param name="sender">Грид - источник события.</param>
        //----------------------------------
        private void grds_AfterPaint(System.Object sender, System.Int32 iTop, System.Int32 iLeft, System.Int32 iBottom, System.Int32 iRight)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                nmGrid.nmGridCtl grd = (nmGrid.nmGridCtl)sender;
                // After a paint, each row of the painted area is recoloured by its status. Only a
                // paint of the input grid also refreshes the table info strip, and FillGrids can
                // freeze that refresh.
                if (grd != null && grd.RowCount > 0)
                {
                    GridRowsColorReset(grd, iTop, iLeft, iBottom, iRight);
                    if (sender == InParamsGrid)
                        RefreshTableInfo();
                }
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        private System.String grdInput_QueryTableString(System.Object sender)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                return GetGridProtocolString() + nmMUISupport.nmGridProtocolCtlgrdInput_GetTableStringInputTable;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        #endregion

        #region Обработчики событий таблички

        private void tableInfo_DialogShowAbnormalPointInfo(object sender, nmProtocolPoint p)
        {
            // Forwards the strip's request with this control as the sender.
            if (DialogShowAbnormalPointInfo != null)
                DialogShowAbnormalPointInfo(this, p);
        }

        private void tableInfo_CurrentCallIndexChanged(object sender, int callIndex)
        {
            // Selecting a call in the table info strip moves the grid cursor to the row with that
            // call number. An unknown call leaves the cursor where it is.
            SelectedCallIndex = callIndex;
        }

        #endregion

        #region Обработчики событий контрола

        /// <summary>
        /// Виден ли контрол.
        /// </summary>
        private void nmGridProtocolCtl_VisibleChanged(object sender, EventArgs e)
        {
            // Nothing is done while the project is closing. Otherwise the grids recheck their
            // horizontal scrollbars and the stored visibility flags are reassigned through the
            // properties.
            if( nmProjInfoCls.ProjClosing) return;
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                ScrollHImulate();
                InParamsGridVisible = m_bInParamsGridVisible;
                OutParamsGridVisible = m_bOutParamsGridVisible;
                SynParamsGridVisible = m_bSynParamsGridVisible;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        /// <summary>
        /// Обработка события - контрол изменил размеры.
        /// </summary>
        private void nmGridProtocolCtl_Resize(object sender, EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // After a resize the other grids are scrolled to match the input grid, so rows
                // stay lined up.
                ScrollSynchronize(grdInput);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------

        /// <summary>
        /// Обработка события - контрол загрузился.
        /// </summary>
        private void nmGridProtocolCtl_Load(object sender, EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Splitter positions are computed from the parent panel's width, and that is done
                // here when the control loads.
                InitSplitters();
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //----------------------------------
        #endregion
        #region Обработчики событий экспорта
        public bool CheckExcelInstallation()
        {
            Type typeFromProgID;
            // Mono has no COM activation by ProgID: there the Excel interop's application class stands
            // for the class registered as "Excel.Application".
            try { typeFromProgID = System.Type.GetTypeFromProgID("Excel.Application"); }
            catch (NotImplementedException) { typeFromProgID = typeof(Microsoft.Office.Interop.Excel.ApplicationClass); }
            // Excel counts as installed only if a type is resolved and its full name contains both
            // "Excel" and "Interop".
            if (null == typeFromProgID) return false;
            if (typeFromProgID.FullName.IndexOf("Excel") == -1) return false;
            if (typeFromProgID.FullName.IndexOf("Interop") == -1) return false;
            return true;
        }

        /// <summary>
        /// Merges the per-grid text exports line by line. Each response line (and synthetic line,
        /// when a path is given) loses the text before its first tab, which drops its own number
        /// column, and is appended to the input line: "1\t0.5" plus "1\t7.2" gives "1\t0.5\t7.2".
        /// Merging stops at the end of the shorter of the input and response files. A line with no
        /// tab makes Substring throw. Nothing is written when the input file does not exist.
        /// </summary>
        private void RunTextExport(string sPathToInputTextFile, string sPathToOutputTextFile,
                                   string sPathToSynTextFile, string sPathToFinalTextFile)
        {
            if (File.Exists(sPathToInputTextFile))
                using (StreamReader streamInput = new StreamReader(sPathToInputTextFile))
                {
                    using (StreamReader streamRez = new StreamReader(sPathToOutputTextFile))
                    {
                        StreamReader streamSyn = null;
                        // An empty path means the synthetic grid was hidden and no synthetic file
                        // was written.
                        if ("" != sPathToSynTextFile)
                            streamSyn = new StreamReader(sPathToSynTextFile);

                        StreamWriter streamFin = new StreamWriter(sPathToFinalTextFile, false);
                        while (streamInput.Peek() >= 0 && streamRez.Peek() >= 0)
                        {
                            string strOut = streamRez.ReadLine();
                            strOut = strOut.Substring(strOut.IndexOf('\t'));
                            string strGrid = streamInput.ReadLine() + strOut;
                            if (streamSyn != null)
                            {
                                string strSyn = streamSyn.ReadLine();
                                strSyn = strSyn.Substring(strSyn.IndexOf('\t'));
                                strGrid = strGrid + strSyn;
                            }
                            streamFin.WriteLine(strGrid);
                        }
                        streamFin.Close();
                        if (streamSyn != null) streamSyn.Close();
                    }
                }
        }

        public bool IsExportEnabled()
        {
            return grdInput != null && grdInput.RowCount > 1;
        }

        /// <summary>
        /// Экспорт в эксель
        /// </summary>
        public void DoExport()
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // The dialog's FilterIndex is one-based, so 1 (the first filter entry) selects the
                // merged text export, and any other choice goes to the Excel export.
                saveFileDialog.Filter = nmMUISupport.nmGridCtlExportFormat;
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.FileName = "";
                saveFileDialog.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_SaveFileDialog_Caption);//"Выберите файл";
                if (saveFileDialog.ShowDialog(this) != DialogResult.OK) return;
                if (1 == saveFileDialog.FilterIndex)
                {
                    // Export goes ahead only if the target does not exist or the user agrees to
                    // overwrite it.
                    if (nmFileHelper.CheckFileExistsAndPrompOverWrite(this, saveFileDialog.FileName))
                    {
                        // GetTempFileName creates an empty file at a unique path. It is deleted so
                        // the grid export writes to a path that does not exist yet.
                        string sPathToInputTextFile = Path.GetTempFileName();
                        File.Delete(sPathToInputTextFile);
                        grdInput.MenuGridExportToTextFile(sPathToInputTextFile, false);
                        string sPathToOutputTextFile = Path.GetTempFileName();
                        File.Delete(sPathToOutputTextFile);
                        grdOutput.MenuGridExportToTextFile(sPathToOutputTextFile, false);
                        string sPathToSynTextFile = "";
                        // Synthetic values are included only while their grid is visible;
                        // otherwise the empty path tells the merge step to skip them.
                        if (SynParamsGridVisible)
                        {
                            sPathToSynTextFile = Path.GetTempFileName(); 
                            File.Delete(sPathToSynTextFile);
                            grdSynthetic.MenuGridExportToTextFile(sPathToSynTextFile, false);
                        }
                        RunTextExport(sPathToInputTextFile, sPathToOutputTextFile, sPathToSynTextFile, saveFileDialog.FileName);                        
                    }
                }
                else
                {
                    if (nmFileHelper.CheckFileExistsAndPrompOverWrite(this, saveFileDialog.FileName))
                    {
                        // Excel export needs the interop type. Without it, an error box is shown
                        // and no temporary files are written.
                        if (!CheckExcelInstallation())
                        {
                            nmMessageBox.Show(this, nmMUISupport.csCheckExcelWaring, nmMUISupport.csCheckExcelCaption, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                            return;
                        }
                        string sPathToInputTextFile = Path.GetTempFileName();
                        File.Delete(sPathToInputTextFile);
                        grdInput.MenuGridExportToTextFile(sPathToInputTextFile, false);
                        string sPathToOutputTextFile = Path.GetTempFileName();
                        File.Delete(sPathToOutputTextFile);
                        grdOutput.MenuGridExportToTextFile(sPathToOutputTextFile, false);
                        string sPathToSynTextFile = "";
                        if (SynParamsGridVisible)
                        {
                            sPathToSynTextFile = Path.GetTempFileName();
                            File.Delete(sPathToSynTextFile);
                            grdSynthetic.MenuGridExportToTextFile(sPathToSynTextFile, false);
                        }
                        // The three temporary files and the chosen name go to
                        // ExcelExportHelper.RunExport together with the project name.
                        ExcelExportHelper.RunExport(m_ProjInfo.Name,sPathToInputTextFile, sPathToOutputTextFile, sPathToSynTextFile, saveFileDialog.FileName);
                    }
                }
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        private void mniExport_Click(object sender, System.EventArgs e)
        {
            DoExport();
        }

        #endregion

        #region Обработчики событий спец.функций в ячейках
        public void InitSpecFuncInput(Image img, string sToolTipText, bool delete = true, bool visible = true)
        {
            // Passes the image, tooltip and delete and visible switches to the input grid's
            // special-function button. UpdateSpecFuncs supplies the values used in practice.
            grdInput.InitSpecFuncButton(img, sToolTipText, delete, visible);
        }
        public void InitSpecFuncOutput(Image img, string sToolTipText, bool delete = false, bool visible = true)
        {
            // Same for the response grid, whose delete switch defaults to false.
            grdOutput.InitSpecFuncButton(img, sToolTipText, delete, visible);
        }
        private void grds_DoSpecFunc(object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            // Wired in the constructor to the input and response grids only. Forwards the grid and
            // row range to DoSpecFunc subscribers.
            FireDoSpecFunc(((nmGrid.nmGridCtl)sender), iRowIndexFrom, iRowIndexTo);
        }

        #endregion

        private void mniGridSortAsc_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // MenuGridSort sorts the grid with the active selection, not necessarily the one
                // that was right-clicked.
                MenuGridSort(nmShared.nmGridSortDirection.Ascendent);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void mniGridSortDesc_Click(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                MenuGridSort(nmShared.nmGridSortDirection.Descendent);
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        #region Обработчики событий грида (добавлены для избежания регистрации обработчика события внутри грида)

        /// <summary>
        /// Обработка события добавления строки из контекстного меню грида
        /// </summary>
        /// <param name="sender"></param>
        private void grds_DoAddRow(System.Object sender)
        {
            // Both grids' own add-row command is sent to AddRowInternal, which always adds through
            // the input grid.
            AddRowInternal();
        }

        /// <summary>
        /// Обработка перемещения мыши над ячейкой грида: установка тултипа
        /// </summary>
        private bool grd_GridMouseMoveLogical(System.Object sender, int iArrRowIndex, int iArrColIndex)
        {
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                nmGrid.nmGridCtl grd = (nmGrid.nmGridCtl)sender;

                //Установка/Отмена тултипа на грид
                if (iArrColIndex < 0 || iArrRowIndex < 0)
                {
                    // The pointer is outside any cell, so the tooltip is hidden and the cached
                    // cell is reset to the initial values (-1, -2). The next cell entered then
                    // always counts as new.
                    grd.ToolTipSettings.Active = false;
                    m_iArrRowToolTipIndex = -1;
                    m_iArrColToolTipIndex = -2;
                    return true;
                }
                //Работа с этими переменными - определение стоит ли
                //обновлять инфрмацию о тултипе для конкретного заголовка ячейки
                int colGlobalIndex = grd == grdInput ? iArrColIndex
                            : grd == grdOutput ? iArrColIndex + grdInput.ColCount
                            : iArrColIndex + grdInput.ColCount + grdOutput.ColCount;
                // Same cell as on the last call, so the tooltip is left as it is rather than
                // rebuilt on every mouse move. Columns are compared by their index across all
                // grids, so the same local index in different grids does not match; with a
                // 4-column input grid, response column 2 has global index 6.
                if ((this.m_iArrColToolTipIndex == colGlobalIndex) &&
                    this.m_iArrRowToolTipIndex == iArrRowIndex)
                {
                    return true;
                }

                string sTooltipText;
                // Row 0 is the header row, and only headers get a default text from HeaderTooltip;
                // body cells start with null text.
                bool bColHeaderMouseOver = iArrRowIndex == 0;

                if (bColHeaderMouseOver)
                {
                    sTooltipText = this.HeaderTooltip((nmGrid.nmGridCtl)sender, iArrColIndex, grd);
                }
                else
                {
                    sTooltipText = null;
                }
                // A false answer (or no subscriber for a body cell) resets the cache so the next
                // move asks again, and reports false to the grid.
                if (!RaiseOnShowTooltip(bColHeaderMouseOver, iArrRowIndex, iArrColIndex, colGlobalIndex, ref sTooltipText))
                {
                    this.m_iArrRowToolTipIndex = -1;
                    this.m_iArrColToolTipIndex = -2;
                    return false;
                }
                // The tooltip is switched off before the new text is set and switched back on only
                // for non-empty text, so an empty answer leaves it hidden while the cell is still
                // cached.
                grd.ToolTipSettings.Active = false;
                this.m_iArrRowToolTipIndex = iArrRowIndex;
                this.m_iArrColToolTipIndex = colGlobalIndex;
                if (!String.IsNullOrEmpty(sTooltipText))
                {
                    grd.SetToolTip(sTooltipText);
                    grd.ToolTipSettings.Active = true;
                }

                return true;
            }
            finally
            {
                if (m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        /// <summary>
        /// Cached tooltip cell: global column index and array row index of the last cell whose
        /// tooltip was set. The constants below are the "no cell" values.
        /// </summary>
        private int m_iArrColToolTipIndex = cs_iArrColToolTipIndexInit;
        private int m_iArrRowToolTipIndex = cs_iArrRowToolTipIndexInit;
        /// <summary>
        /// Three times the minimum column width from nmGridConst, shared by all instances.
        /// </summary>
        protected static int ciGridColWidth_0 = 3 * nmGridConst.ciMinColWidth;
        private const int cs_iArrRowToolTipIndexInit = -1;
        private const int cs_iArrColToolTipIndexInit = -2;

        private string HeaderTooltip(nmGrid.nmGridCtl grid, int iArrColIndex, nmGrid.nmGridCtl grd)
        {
            // Column 0 is the call number column. Parameter columns start at array column 1,
            // hence the - 1 below.
            if (0 == iArrColIndex)
                return nmMUISupport
                    .cs_nmResult_nmResultCtl_ToolTipText_CalculationNumber;

            // Array column 1 is the first parameter, so a column index c maps to task parameter c
            // - 1.
            int iParamIndex = iArrColIndex - 1;

            // Without a current task there is no parameter list to describe, so the tooltip is
            // empty.
            nmTaskInfo CurrTask = CurrentTask;
            if (CurrTask == null)
            {
                return "";
            }
            if (grd == grdInput)
            {
                // A column beyond the task's parameter count (or a task with no input list) gets
                // an empty tooltip rather than an exception.
                if (CurrTask.InParams == null ||
                    CurrTask.InParams.Count <= iParamIndex)
                {
                    return "";
                }
                return nmTaskInfo.ParamToolTipText(
                           m_ProjInfo,
                           CurrTask.InParams.Item(iParamIndex),
                           this,
                           isParamStudy);
            }
            else if (grd == grdOutput)
            {
                if (CurrTask.OutParams == null ||
                    CurrTask.OutParams.Count <= iParamIndex)
                {
                    return "";
                }
                return nmTaskInfo.ParamToolTipText(
                           m_ProjInfo,
                           CurrTask.OutParams.Item(iParamIndex),
                           this,
                           isParamStudy);
            }
            else if (grd == grdSynthetic)
            {
                if (CurrTask.SyntheticParams == null ||
                    CurrTask.SyntheticParams.Count <= iParamIndex)
                {
                    return "";
                }
                // Synthetic parameters use the ParamToolTipText overload that takes no project.
                return nmTaskInfo.ParamToolTipText(
                           CurrTask.SyntheticParams.Item(iParamIndex),
                           this,
                           isParamStudy);
            }
            // Reached only if grd is none of the three grids. An assertion is logged and the
            // tooltip is empty.
            SharedLog
                .AddToLogAssert("HeaderTooltip - ни один грид не подошел?");
            return "";
        }
        #endregion

        #region Обработчики событий окна
        private void nmGridProtocolCtl_Enter(object sender, EventArgs e)
        {
            // Skipped while the application is exiting. Otherwise focus is passed on to the input
            // grid through DelayedFocus.
            if (iosoExternalManagement.IsApplicationExiting) return;
            this.DelayedFocus(grdInput);
        }
        #endregion

        #region Поля

        /// <summary>
        /// True while Paste runs. ProtocolChangedInternal, GridFirstColRefresh and
        /// DropCalculatedParamsInternal read it to hold back notifications and renumbering until
        /// the paste has finished.
        /// </summary>
        protected bool m_bPasteRuning;
        /// <summary>
        /// Project set by ProjInfoUpdate. While it is null, the lock calls are skipped and
        /// FillGrids only clears the grids.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo;
        protected bool m_bIsDirty;
        /// <summary>
        /// Filter set by SetFilter. A null filter, or one with no settings, accepts every point.
        /// </summary>
        private nmFilter m_Filter;
        /// <summary>
        /// True only while FillGrids is refilling. FireCellEnter drops cell-enter events while it
        /// is set.
        /// </summary>
        private bool m_bFillGrids;

        /// <summary>
        /// Текущая задача.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public nmTaskInfo CurrentTask;

        /// <summary>
        /// Re-entry guards for the add and delete handlers, which mirror each operation into the
        /// other grids and so receive their own events back.
        /// </summary>
        private bool m_grds_AfterRowAdd;
        private bool m_grds_AfterRowDelete;
        private bool m_grds_BeforeRowDelete;
        private bool _isParamStudio;
        /// <summary>
        /// Re-entry guards for grds_GridCopy and grds_GridPaste.
        /// </summary>
        private bool bCopyInProcess;
        private bool bPasteInProcess;
        /// <summary>
        /// When true, a scroll in one grid scrolls the other two; set through
        /// ScrollAutoSynchronize.
        /// </summary>
        private bool m_bScrollAutoSynchronize;
        /// <summary>
        /// Guards ScrollSynchronize against being re-entered while it moves the grids.
        /// </summary>
        private bool m_bScrollSynchronizeIsRuning;
        /// <summary>
        /// Zero-based index of the selected parameter counted across all three grids, set in
        /// grds_CellEnter.
        /// </summary>
        private int m_iSelectedParamIndex;
        /// <summary>
        /// Set while MenuGridSort runs, so the grids' own sort events pass through without
        /// duplicate notifications.
        /// </summary>
        private bool _menuGridSort_called;
        /// <summary>
        /// When true, RefreshTableInfo skips tableInfo.Refresh. FillGrids sets it while refilling
        /// and restores the previous value.
        /// </summary>
        private bool _freese_tableInfo_Refresh;
        /// <summary>
        /// Control-wide bit mask of allowed user operations, read bit by bit in mnuGrid_Popup. The
        /// FlagsOfUserOperationsEnabled setter also copies it into all three grids.
        /// </summary>
        protected int m_FlagsOfUserOperationsEnabled = 15871;
        /// <summary>
        /// Requested visibility of each grid. The properties below keep these fields and the
        /// controls in step.
        /// </summary>
        protected bool m_bInParamsGridVisible = true;
        protected bool m_bOutParamsGridVisible = true;
        protected bool m_bSynParamsGridVisible = true;
        /// <summary>
        /// One status per listed point from GetPoints; grid row r uses entry r - 1.
        /// GridRowColorReset reads it to colour rows.
        /// </summary>
        private List<nmRowCheckRetValInfo> _listRowStatus = new List<nmRowCheckRetValInfo>();
        /// <summary>
        /// Working copy of the protocol, replaced by a copy in FillGrids. Point i is written with
        /// call number i + 1 in column 0.
        /// </summary>
        private nmProtocolPointCln _protocol = new nmProtocolPointCln();
        /// <summary>
        /// Indexes into _protocol of points that pass the filter or have no responses yet; rebuilt
        /// as a new set by UpdateFilteredPoints.
        /// </summary>
        private HashSet<int> _filteredPoints = new HashSet<int>();
        /// <summary>
        /// Calculation time per row (entry r - 1 for grid row r). Kept in step with row adds,
        /// deletes and pastes, and reloaded from _protocol in FillGrids.
        /// </summary>
        private List<DateTime> _cashedDateTime = new List<DateTime>();
        /// <summary>
        /// Stored visibility of the table info strip; the TableInfoVisible setter updates the strip
        /// at the same time.
        /// </summary>
        private bool _tableInfoVisible = true;

        #endregion

        #region Инициализация

        public nmGridProtocolCtl()
        {
            // Designer setup runs first so the grids and menu exist before the captions, texts and
            // extra event handlers below are attached.
            InitializeComponent();
            InitializeComponentManual();
            InitTextValuesnmGridProtocolnmGridProtocolCtl();
            // These grid events are wired here rather than in InitializeComponent. The synthetic
            // grid gets only the tooltip handler, not add-row or special-function handling.
            grdInput.DoSpecFunc += new nmEventHandlerDoSpecFunc(grds_DoSpecFunc);
            grdInput.DoAddRow += new nmEventHandlerDoAddRow(grds_DoAddRow);
            grdOutput.DoAddRow += new nmEventHandlerDoAddRow(grds_DoAddRow);
            grdOutput.DoSpecFunc += new nmEventHandlerDoSpecFunc(grds_DoSpecFunc);
            grdInput.GridMouseMoveLogical += new nmEventHandlerGridMouseMoveLogical(grd_GridMouseMoveLogical);
            grdOutput.GridMouseMoveLogical += new nmEventHandlerGridMouseMoveLogical(grd_GridMouseMoveLogical);
            grdSynthetic.GridMouseMoveLogical += new nmEventHandlerGridMouseMoveLogical(grd_GridMouseMoveLogical);
            // The keys name images in the list later assigned through MenuImageList.
            InitMenuImageKeys();
            // Applies the initial visibility flags, all true, to splitters and docking.
            grdsVisibleChange();
        }

        private void InitMenuImageKeys()
        {
            mniGridSortAsc.ImageKey = "GridSortAsc";
            mniGridSortDesc.ImageKey = "GridSortDesc";
            mniGridWidthMore.ImageKey = "GridWidthMore";
            mniGridWidthLess.ImageKey = "GridWidthLess";
            // Sets the item's Name again to the value the designer already gave it.
            mniGridWidthLess.Name = "mniGridWidthLess";
            mniGridHeightMore.ImageKey = "GridHeightMore";
            mniGridHeightLess.ImageKey = "GridHeightLess";
            mniGridCutRow.ImageKey = "Cut";
            mniGridCopyRow.ImageKey = "Copy";
            mniGridPasteRow.ImageKey = "Insert";
            mniGridAddRow.ImageKey = "Add";
            mniGridDeleteRow.ImageKey = "Delete";
            mniGridOrientationSwitch.ImageKey = "GridOrientationSwitch";
            mniGridColumns.ImageKey = "ColumnFormat";
            mniGridShowFilters.ImageKey = "Filter";
            mniGridColHide.ImageKey = "GridColHide";
            mniGridColUnhide.ImageKey = "GridColUnhide";
            mniGridColMove.ImageKey = "GridColMove";
            mniGridAutoWidth.ImageKey = "GridAutoWidth";
            mniGridAutoHeight.ImageKey = "mniAutoWidthAll";
            mniCopySelectedRows.ImageKey = "CopyToInitialPoints";
            mniSelectRows.ImageKey = "SelectRows";
            mniSelectAll.ImageKey = "SelectAll";
            mniExport.ImageKey = "Export";
        }

        private void InitializeComponentManual()
        {
            // Captions come from localized resources and replace the literal captions set in the
            // designer.
            grdSynthetic.TextCaption = nmMUISupport.cs_nmGridProtocol_nmGridProtocolCtl_grdSynthetic_TextCaption;
            grdOutput.TextCaption = nmMUISupport.cs_nmGridProtocol_nmGridProtocolCtl_grdOutput_TextCaption;
            grdInput.TextCaption = nmMUISupport.cs_nmGridProtocol_nmGridProtocolCtl_grdInput_TextCaption;
        }

        private void InitTextValuesnmGridProtocolnmGridProtocolCtl()
        {
            ((Control)grdInput).Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_nmGridCtl_grdInput_Text;
            ((Control)grdOutput).Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_nmGridCtl_grdOutput_Text;
            ((Control)grdSynthetic).Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_nmGridCtl_grdSynthetic_Text;
            mniGridSortAsc.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridSortAsc_Text;
            mniGridSortDesc.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridSortDesc_Text;
            mniGridWidthMore.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridWidthMore_Text;
            mniGridWidthLess.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridWidthLess_Text;
            mniGridHeightMore.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridHeightMore_Text;
            mniGridHeightLess.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridHeightLess_Text;
            mniGridCopyRow.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridCopyRow_Text;
            mniGridCutRow.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridCutRow_Text;
            mniGridPasteRow.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridPasteRow_Text;
            mniGridAddRow.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridAddRow_Text;
            mniGridDeleteRow.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridDeleteRow_Text;
            mniGridOrientationSwitch.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridOrientationSwitch_Text;
            mniGridColumns.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridColumns_Text;
            mniGridShowFilters.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridShowFilters_Text;
            mniGridColHide.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridColHide_Text;
            mniGridColUnhide.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridColUnhide_Text;
            mniGridColMove.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridColMove_Text;
            mniGridAutoWidth.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridAutoWidth_Text;
            mniCopySelectedRows.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniCopySelectedRows_Text;
            mniSelectRows.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniSelectRows_Text;
            mniGridAutoHeight.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridAutoHeight_Text;
            mniSelectAll.Text = nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniSelectAll_Text;
            mniExport.Text = nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniExport_Text;
        }

        public void InitGrids()
        {
            // Reinitialises all three grids, then matches row heights to the input grid.
            grdInput.InitGrid();
            grdOutput.InitGrid();
            grdSynthetic.InitGrid();
            ColumnHeightSynchronize(grdInput);
        }

        #endregion

        #region Работа с протоколом

        protected void SetDirty(bool bIsDirty)
        {
            m_bIsDirty = bIsDirty;
        }

        protected void ProtocolChangedInternal()
        {
            // The project's task protocol is marked dirty every time. The ProtocolChanged
            // notification is held back while a paste runs, and Paste calls this again after
            // clearing the flag.
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.TaskProtocol;
            if (!m_bPasteRuning) FireProtocolChanged();
        }

        public void SetFilter(nmFilter Filter, nmProtocolPointCln nmppCln)
        {
            m_Filter = Filter;
            // Assigning Protocol refills the grids in FullData mode, so the new filter applies in
            // the same call.
            Protocol = nmppCln;
        }

        protected bool PointFilterCheck(nmProtocolPoint p)
        {
            // No filter, or no filter settings, accepts the point.
            if (m_Filter == null || m_Filter.m_FilterSettings == null || m_Filter.m_FilterSettings.Count == 0)
                return true;
            // When the synthetic grid is shown, the current task's constraint accuracy is used if
            // a task is selected; otherwise, and whenever synthetic values are hidden, a tolerance
            // of 0 is used.
            if (m_bSynParamsGridVisible)
            {
                double accuracy = m_ProjInfo.Tasks.SelectedExists ? CurrentTask.AccuracyOfConstraintsObjective : 0d;
                return m_Filter.IsPntInFilterBound(p, accuracy);
            }
            return m_Filter.IsPntInFilterBound(p, 0d);
        }

        private List<int> GetPoints()
        {
            List<int> points;
            try
            {
                // When the filter is set to show all points (ShowFilteredOnly false), every point
                // index is listed. Otherwise, including when there is no filter, the indexes in
                // _filteredPoints are used; with no filter that set holds every point anyway. Any
                // exception gives an empty list.
                if (m_Filter != null && m_Filter.m_FilterSettings != null && !m_Filter.m_FilterSettings.ShowFilteredOnly)
                {
                    points = new List<int>();
                    if (_protocol != null)
                    {
                        for (int i = 0; i < _protocol.Count; i++) points.Add(i);
                    }
                }
                else
                {
                    points = new List<int>(_filteredPoints);
                }
            }
            catch (Exception)
            {
                return new List<int>();
            }
            return points;
        }

        protected object[,] GetGridValues(int iColCount, nmProjInfoElemType nmpietType)
        {
            // Builds one row per listed point with iColCount columns, or null when there are no
            // columns, no listed points or an empty protocol.
            if (iColCount <= 0) return null;
            List<int> points = GetPoints();
            if (points.Count == 0) return null;
            if (_protocol.Count == 0) return null;
            object[,] values = new object[points.Count, iColCount];
            int row = 0;
            foreach (int pointIndex in points)
            {
                nmProtocolPoint p = _protocol[pointIndex];
                // Column 0 holds the call number, the point index plus one: point 0 is shown as
                // call 1.
                values[row, 0] = pointIndex + 1;
                int col = 1;
                if (nmProjInfoElemType.ModelFileInParam == nmpietType)
                    col = nmProjGridHelper.GridParamValuesFill(m_ProjInfo, values, (object[])p.InParams, row, col);
                else if (nmProjInfoElemType.ModelFileOutParam == nmpietType)
                    col = nmProjGridHelper.GridParamValuesFill(m_ProjInfo, values, (object[])p.OutParams, row, col);
                else
                    col = nmProjGridHelper.GridParamValuesFill(m_ProjInfo, values, (object[])p.SyntheticParams, row, col);
                // If filling leaves col at 1 for an input or response point, nothing was written
                // for it, and the whole result becomes null. Synthetic points may be empty.
                if (1 == col && nmProjInfoElemType.TaskSyntheticParam != nmpietType) return null;
                row++;
            }
            return values;
        }

        protected object[,] GetColCaptions(nmProjInfoElemType nmpietType)
        {
            // Returns a one-row caption array whose column 0 holds the number caption, or null.
            object[,] captions = null;
            switch (nmpietType)
            {
                case nmProjInfoElemType.ModelFileInParam:
                    captions = nmProjGridHelper.GetGridColumn(m_ProjInfo, true, false, 1, false);
                    break;
                case nmProjInfoElemType.ModelFileOutParam:
                    captions = nmProjGridHelper.GetGridColumn(m_ProjInfo, false, true, 1, false);
                    break;
                case nmProjInfoElemType.TaskSyntheticParam:
                    // Synthetic captions exist only while the synthetic grid is visible and the
                    // task has synthetic parameters. With 2 parameters there are 3 columns, with
                    // names in columns 1 and 2.
                    if (m_bSynParamsGridVisible)
                    {
                        nmTaskInfo task = CurrentTask;
                        if (task != null && task.SyntheticParams.Count > 0)
                        {
                            int colCount = task.SyntheticParams.Count + 1;
                            captions = new object[1, colCount];
                            for (int col = 1; col < colCount; col++)
                                captions[0, col] = task.SyntheticParams.Item(col - 1).Name;
                        }
                    }
                    break;
            }
            if (captions != null) captions[0, 0] = nmMUISupport.nmGridProtocolCtlFillGridNo;
            return captions;
        }

        public ConcurrentDictionary<int, string> SafeFileFolderExistsMap
        {
            // Exposes the table info strip's map, so callers and the strip share one dictionary.
            get { return tableInfo.SafeFileFolderExistsMap; }
        }

        public void UpdateRowStatusList(int rowIndex)
        {
            // Recomputes one row's status from the grids' own row checks. Rows outside
            // 1.._listRowStatus.Count are ignored, and an empty list stays empty.
            if (_listRowStatus == null || _listRowStatus.Count == 0) return;
            if (rowIndex > _listRowStatus.Count || rowIndex <= 0) return;
            nmRowCheckRetValInfo status = default(nmRowCheckRetValInfo);
            status.In = grdInput.CheckRowValues(rowIndex);
            status.Out = grdOutput.CheckRowValues(rowIndex);
            _listRowStatus[rowIndex - 1] = status;
        }

        public void UpdateRowStatusList()
        {
            // Rebuilds the whole list from _protocol for the points listed by GetPoints. An empty
            // protocol leaves the previous list in place, and an exception leaves it partly
            // rebuilt.
            if (_protocol.Count <= 0) return;
            nmRowCheckRetValInfo status = default(nmRowCheckRetValInfo);
            try
            {
                _listRowStatus.Clear();
                List<int> points = GetPoints();
                for (int i = 0; i < points.Count; i++)
                {
                    nmProtocolPoint p = _protocol[points[i]];
                    status.In = nmGridRowChecker.GetCellValueStatus(ref p.InParams);
                    // Responses are checked only when the inputs are Full. Abnormal inputs make
                    // the responses Abnormal, and any other input status makes them Empty. Partial
                    // inputs therefore give Empty responses.
                    status.Out = status.In == nmRowCheckRetVal.Full
                        ? nmGridRowChecker.GetCellValueStatus(ref p.OutParams)
                        : status.In == nmRowCheckRetVal.Abnormal ? nmRowCheckRetVal.Abnormal : nmRowCheckRetVal.Empty;
                    _listRowStatus.Add(status);
                }
            }
            catch (Exception)
            {
            }
        }

        protected void FillGrid(nmProjInfoElemType nmpietType, iosoGridUpdateMode updateMode)
        {
            // Refills one grid. Full mode clears the grid, reinitialises it and reinstalls
            // captions and formats; FullData clears only the values with Clear(false). In every
            // mode the rows are then added from GetGridValues.
            nmGrid.nmGridCtl grd = null;
            object[,] captions = GetColCaptions(nmpietType);
            string[] formats = null;
            switch (nmpietType)
            {
                case nmProjInfoElemType.ModelFileInParam:
                    grd = grdInput;
                    // Formats already on the grid are kept; otherwise they are taken from the
                    // project's input (or, below, response) parameters.
                    formats = grd.FormatsArr != null ? grd.FormatsArr : nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, false, 1);
                    break;
                case nmProjInfoElemType.ModelFileOutParam:
                    grd = grdOutput;
                    formats = grd.FormatsArr != null ? grd.FormatsArr : nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, false, true, 1);
                    break;
                case nmProjInfoElemType.TaskSyntheticParam:
                    grd = grdSynthetic;
                    break;
            }
            // Captions that differ from the grid's turn any mode into Full.
            if (updateMode != iosoGridUpdateMode.Full && grd.CheckCaptionUpdateNeed(captions))
                updateMode = iosoGridUpdateMode.Full;
            if (updateMode == iosoGridUpdateMode.Full)
            {
                grd.Clear(true);
                grd.InitGrid();
            }
            else if (iosoGridUpdateMode.FullData == updateMode)
            {
                grd.Clear(false);
            }
            // Without captions, for example when there are no synthetic parameters, the grid is
            // left cleared.
            if (captions == null) return;
            if (updateMode == iosoGridUpdateMode.Full)
            {
                grd.FormatsArr = formats;
                grd.ValueArr = captions;
                // Column 0 is the call-number column: not default, read-only, integer format "F0"
                // and a disabled background. The array is assigned back so the grid applies the
                // change.
                nmGridColumnInfo[] columns = grd.ColumnArr;
                columns[0].Default = false;
                columns[0].ReadOnly = true;
                columns[0].Format = "F0";
                if (formats != null) formats[0] = "F0";
                columns[0].BackColor = nmGridConst.BackColorDisabled;
                grd.ColumnArr = columns;
            }
            // The number of caption columns sets the width of the value array, so values and
            // captions line up.
            int colCount = nmArrayHelper.Count(captions, nmGridConst.ciArrDimCol);
            object[,] values = GetGridValues(colCount, nmpietType);
            grd.ValueArrAddRange(values);
        }

        protected bool CheckCaptionUpdateNeed()
        {
            // True only if all three grids report that their captions need updating.
            return grdInput.CheckCaptionUpdateNeed(GetColCaptions(nmProjInfoElemType.ModelFileInParam))
                && grdOutput.CheckCaptionUpdateNeed(GetColCaptions(nmProjInfoElemType.ModelFileOutParam))
                && grdSynthetic.CheckCaptionUpdateNeed(GetColCaptions(nmProjInfoElemType.TaskSyntheticParam));
        }

        private void UpdateFilteredPoints()
        {
            // A new set is built each time. With no project it stays empty, so every row counts as
            // outside the filter when rows are coloured.
            _filteredPoints = new HashSet<int>();
            if (m_ProjInfo == null) return;
            for (int i = 0; i < _protocol.Count; i++)
            {
                nmProtocolPoint p = _protocol[i];
                // Points without responses are kept so not-yet-calculated points stay listed.
                // Other points must pass PointFilterCheck.
                if ((object[])p.OutParams == null || ((object[])p.OutParams).Length == 0 || PointFilterCheck(p))
                    _filteredPoints.Add(i);
            }
        }

        private void CalcDependents(int rowIndex)
        {
            double value = 0;
            // Grid column c maps to task parameter c - 1, column 0 being the call number.
            for (int col = 1; col < grdInput.ColumnArr.Length; col++)
            {
                nmInTaskParamInfo param = CurrentTask.InParams.Item(col - 1);
                // Each read-only input column (a dependent parameter with a formula, as set by
                // ResetReadonlyFormulaCols) gets its formula evaluated on the row's current input
                // values, and the result is written into the cell. A NaN result is written as an
                // empty cell.
                if (grdInput.ColumnArr[col].ReadOnly)
                {
                    bool bFull = true;
                    double[] values = nmArrayHelper.ToDoubleArray(
                        (object[])nmProjGridHelper.ParamValuesFromGridArrRow((object[,])grdInput.ValueArr, rowIndex, ref bFull));
                    nmTaskParamHelper.CalcFormula(m_ProjInfo, CurrentTask, param, values, out value, false);
                    values[col - 1] = value;
                    grdInput.ValueToCell(rowIndex, col, false, double.IsNaN(value) ? null : (object)value);
                }
            }
        }

        private void CalcDependents()
        {
            // Row 0 is the header, so recalculation starts at row 1.
            for (int rowIndex = 1; rowIndex < grdInput.RowCount; rowIndex++)
                CalcDependents(rowIndex);
        }

        protected void FillGrids(nmProtocolPointCln nmppCln, iosoGridUpdateMode updateMode)
        {
            // Without a project the grids are only cleared, and _protocol keeps its old content.
            if (m_ProjInfo == null)
            {
                grdInput.Clear();
                grdOutput.Clear();
                grdSynthetic.Clear();
                return;
            }
            // m_bFillGrids drops cell-enter events, and the table info refresh is frozen until the
            // end. Both are restored in finally.
            m_bFillGrids = true;
            bool bFreezeTableInfo = _freese_tableInfo_Refresh;
            _freese_tableInfo_Refresh = true;
            // The grids work on a copy, so edits here do not change the caller's collection. A
            // null collection gives an empty protocol.
            _protocol = nmppCln == null ? new nmProtocolPointCln() : nmppCln.CreateCopy();
            UpdateFilteredPoints();
            bool bRedraw = GridsRedraw;
            try
            {
                GridsRedraw = false;
                // Timestamps are reloaded from the new points before any row is shown.
                UpdateCashedDTVals();
                // The active selection is read before the refill so it can be restored to the same
                // grid afterwards; it defaults to the input grid.
                bool bActiveSelection = IsActiveSelection;
                nmGrid.nmGridCtl activeGrid = ActiveSelectionGrid;
                if (activeGrid == null) activeGrid = grdInput;
                // A grid without columns cannot be updated in place, so such calls become Full.
                if (updateMode != iosoGridUpdateMode.Full)
                {
                    if (grdInput.ColCount == 0 || grdOutput.ColCount == 0)
                        updateMode = iosoGridUpdateMode.Full;
                }
                if (updateMode != iosoGridUpdateMode.Full && CheckCaptionUpdateNeed())
                    updateMode = iosoGridUpdateMode.Full;
                // No protocol to show means the values are cleared. AppendData is also handled as
                // FullData.
                if (nmppCln == null) updateMode = iosoGridUpdateMode.FullData;
                if (iosoGridUpdateMode.AppendData == updateMode) updateMode = iosoGridUpdateMode.FullData;

                // Cursor and scroll positions of all three grids are saved before the refill and
                // restored after it.
                Point ptInputPos = grdInput.GridCurPosGet();
                Point ptInputScroll = grdInput.GridCurScrollPosGet();
                Point ptOutputPos = grdOutput.GridCurPosGet();
                Point ptOutputScroll = grdOutput.GridCurScrollPosGet();
                Point ptSynPos = grdSynthetic.GridCurPosGet();
                Point ptSynScroll = grdSynthetic.GridCurScrollPosGet();
                // Statuses must be ready before the grids paint their rows.
                UpdateRowStatusList();

                FillGrid(nmProjInfoElemType.ModelFileInParam, updateMode);
                FillGrid(nmProjInfoElemType.ModelFileOutParam, updateMode);
                FillGrid(nmProjInfoElemType.TaskSyntheticParam, updateMode);
                // Formula columns are marked read-only again after FillGrid may have replaced the
                // column array.
                ResetReadonlyFormulaCols();
                int iInRows = grdInput.RowCount;
                int iOutRows = grdOutput.RowCount;
                int iInCols = grdInput.ColCount;
                int iOutCols = grdOutput.ColCount;
                // If only one of the input and response grids ended up with just its header row,
                // it is padded with empty rows. With 6 input rows (5 data rows) and 1 response
                // row, a 5 × ColCount empty block is added to the responses.
                if (iInRows != iOutRows && iInCols > 0 && iOutCols > 0)
                {
                    if (1 == iInRows)
                        grdInput.ValueArrAddRange(new object[iOutRows - 1, iInCols]);
                    else if (1 == iOutRows)
                        grdOutput.ValueArrAddRange(new object[iInRows - 1, iOutCols]);
                }
                // Renumbers column 0 unless a subscriber to NeedGridFirstColRefresh says not to.
                GridFirstColRefresh();

                CalcDependents();
                ColumnHeightSynchronize(grdInput);
                grdInput.GridCurScrollPosSet(ptInputScroll);
                grdInput.GridCurPosSet(ptInputPos);
                grdOutput.GridCurScrollPosSet(ptOutputScroll);
                grdOutput.GridCurPosSet(ptOutputPos);
                grdSynthetic.GridCurScrollPosSet(ptSynScroll);
                grdSynthetic.GridCurPosSet(ptSynPos);
                // After a full refill only the grid that had the active selection keeps its cursor
                // highlight, and it takes focus if it is visible.
                if (iosoGridUpdateMode.FullData == updateMode || updateMode == iosoGridUpdateMode.Full)
                {
                    grdInput.CursorHighLight = false;
                    grdOutput.CursorHighLight = false;
                    grdSynthetic.CursorHighLight = false;
                    activeGrid.CursorHighLight = bActiveSelection;
                    if (((Control)activeGrid).Visible) ((Control)activeGrid).Focus();
                    try
                    {
                        // If the cursor landed on the header row or the number column, it is moved
                        // to the first cell after the fixed rows and columns, provided the grid
                        // has such cells. Failures are only logged.
                        if (activeGrid.Grid.Col <= 0 || activeGrid.Grid.Row <= 0)
                        {
                            if (activeGrid.Grid.Cols > 0 && activeGrid.Grid.Cols > activeGrid.Grid.FixedCols &&
                                activeGrid.Grid.Rows > 0 && activeGrid.Grid.Rows > activeGrid.Grid.FixedRows)
                            {
                                if (activeGrid.Grid.Col <= activeGrid.Grid.FixedCols)
                                    activeGrid.Grid.Col = activeGrid.Grid.FixedCols;
                                if (activeGrid.Grid.Row <= 0)
                                    activeGrid.Grid.Row = activeGrid.Grid.FixedRows;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SharedLog.AddToLog("nmGridProtocolCtl.FillGrids", ex, true);
                    }
                }
                // With rows present and no selection, SelectedRowIndex is set to 0.
                if (SelectedRowIndex < 0 && RowCount > 0) SelectedRowIndex = 0;
                UpdateTableInfo();
            }
            finally
            {
                GridsRedraw = bRedraw;
                _freese_tableInfo_Refresh = bFreezeTableInfo;
                m_bFillGrids = false;
            }
            // Runs after finally has restored the freeze flag, so the strip is refreshed unless an
            // outer caller had frozen it.
            RefreshTableInfo();
        }

        private void ResetReadonlyFormulaCols()
        {
            if (grdInput.ColumnArr == null) return;
            for (int col = 1; col < grdInput.ColumnArr.Length; col++)
            {
                // Column c uses parameter c - 1 of the project's SharedSynchronizedTask, not
                // CurrentTask.
                nmInTaskParamInfo param = m_ProjInfo.SharedSynchronizedTask.InParams.Item(col - 1);
                // A column is read-only when its parameter is Dependent and its Formula passes
                // isFormula. Such columns get disabled colours; other columns are not recoloured
                // here.
                grdInput.ColumnArr[col].ReadOnly = nmInTaskParamType.Dependent == param.Type && m_ProjInfo.isFormula(param.Formula);
                if (grdInput.ColumnArr[col].ReadOnly)
                {
                    grdInput.ColumnArr[col].BackColor = iosoColor.BackDisabled;
                    grdInput.ColumnArr[col].ForeColor = iosoColor.ForeDisabled;
                }
            }
        }

        private void RefreshTableInfo()
        {
            // Skipped while FillGrids has frozen the strip.
            if (!_freese_tableInfo_Refresh) tableInfo.Refresh();
        }

        protected void GridFirstColRefresh()
        {
            // Renumbers column 0 of every grid to 1, 2, 3 and so on. This is skipped while a paste
            // runs, or when a NeedGridFirstColRefresh subscriber returns true.
            if (m_bPasteRuning) return;
            if (FireNeedGridFirstColRefresh()) return;
            GridFirstColRefreshInternal(grdInput);
            GridFirstColRefreshInternal(grdOutput);
            GridFirstColRefreshInternal(grdSynthetic);
        }

        protected void GridFirstColRefreshInternal(nmGrid.nmGridCtl grd)
        {
            if (m_bPasteRuning) return;
            if (grd == null || (object[,])grd.ValueArr == null) return;
            // rowCount includes the header, so a grid with only the header has nothing to
            // renumber.
            int rowCount = nmArrayHelper.Count((object[,])grd.ValueArr, nmGridConst.ciArrDimRow);
            if (rowCount <= 1) return;
            if (((object[,])grd.ValueArr).Length == 0) return;
            for (int row = 1; row < rowCount; row++)
                ((object[,])grd.ValueArr)[row, 0] = row;
            // Resort is called after the numbers are rewritten.
            grd.Resort();
        }

        private static void RowStatusColors(nmRowCheckRetVal status, bool bReadOnly, ref Color foreColor, ref Color backColor)
        {
            // Full leaves the colours as they are. Partial gives red text, Empty the changed-value
            // text colour, both with disabled colours on a read-only grid. Any other status gets
            // the abnormal colour pair.
            switch (status)
            {
                case nmRowCheckRetVal.Partial:
                    foreColor = bReadOnly ? nmGridConst.ForeColorDisabled : Color.Red;
                    backColor = bReadOnly ? nmGridConst.BackColorDisabled : nmGridConst.BackColorEnabled;
                    break;
                case nmRowCheckRetVal.Empty:
                    foreColor = bReadOnly ? nmGridConst.ForeColorDisabled : nmGridConst.ForeColorValueTextChanged;
                    backColor = bReadOnly ? nmGridConst.BackColorDisabled : nmGridConst.BackColorEnabled;
                    break;
                case nmRowCheckRetVal.Full:
                    break;
                default:
                    foreColor = nmGridConst.BackColorValueAbnormal;
                    backColor = nmGridConst.ForeColorValueAbnormal;
                    break;
            }
        }

        /// <summary>
        /// Computes one row's colours. It starts from the grid defaults, applies the response
        /// status and then the input status, so an input problem wins, and shades points excluded
        /// by the filter. RedrawRow subscribers may then override before the row is painted, and
        /// read-only formula columns of the input grid are repainted as disabled.
        /// </summary>
        public void GridRowColorReset(nmGrid.nmGridCtl grdColorReset, int iRowIndex, int iLeft, int iRight)
        {
            nmGrid.nmGridCtl grd = grdOutput;
            // Both the response grid and the grid being coloured must have cells. The header row
            // and grids with only the number column are skipped.
            if (grd.Grid.Cols <= 0 || grd.Grid.Rows <= 0 || grdColorReset.Grid.Cols <= 0 || grdColorReset.Grid.Rows <= 0) return;
            if (grdColorReset.ColCount < 2) return;
            if (iRowIndex < 1) return;
            if (_listRowStatus == null || _listRowStatus.Count == 0) return;
            try
            {
                Color foreColor = grdColorReset.GridForeColor;
                Color backColor = grdColorReset.GridBackColor;
                // A row beyond the status list triggers one full rebuild. If the row is still out
                // of range, it is left alone.
                if (iRowIndex > _listRowStatus.Count) UpdateRowStatusList();
                if (iRowIndex > _listRowStatus.Count) return;
                nmRowCheckRetValInfo status = _listRowStatus[iRowIndex - 1];
                // A grid whose mask lacks bit 4 is coloured as read-only.
                bool bReadOnly = (grdColorReset.FlagsOfUserOperationsEnabled & 4) == 0;
                RowStatusColors(status.Out, bReadOnly, ref foreColor, ref backColor);
                RowStatusColors(status.In, bReadOnly, ref foreColor, ref backColor);
                if ((object[,])grdInput.ValueArr != null)
                {
                    object callNumber = ((object[,])grdInput.ValueArr)[iRowIndex, 0];
                    if (callNumber != null)
                    {
                        // The filter set holds point indexes, so the call number is reduced by
                        // one: call 5 is looked up as index 4.
                        int callIndex = CallFromRowIndex(iRowIndex);
                        if (_filteredPoints != null && !_filteredPoints.Contains(callIndex - 1))
                            backColor = nmGridConst.BackColorNotIncludedInFilter;
                        try
                        {
                            if (FireRedrawRow(grdColorReset, iRowIndex, iLeft, iRight, ref status, ref foreColor, ref backColor))
                                return;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // The width passed is iRight - iLeft + 1, so both bounds are painted: iLeft 2
                    // and iRight 5 paint four cells.
                    grdColorReset.ColorTo(iRowIndex, 1, iLeft, iRight - iLeft + 1, backColor, foreColor, false, false);
                    if (grdColorReset == grdInput)
                    {
                        for (int col = iLeft; col < iRight; col++)
                        {
                            if (grdInput.ColumnArr[col].ReadOnly)
                                grdColorReset.ColorTo(iRowIndex, 1, col, 1, iosoColor.BackDisabled, iosoColor.ForeDisabled, false, false);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void GridRowsColorReset(nmGrid.nmGridCtl grdColorReset, int iTop, int iLeft, int iBottom, int iRight)
        {
            // Rows iTop through iBottom are coloured, both bounds included.
            for (int row = iTop; row <= iBottom; row++)
                GridRowColorReset(grdColorReset, row, iLeft, iRight);
        }

        public nmProtocolPointCln GetProtocolByRow(int iRowSelStart, int iRowSelEnd)
        {
            // A start or end of zero or less returns null, because row 0 is the header.
            if (iRowSelStart <= 0 || iRowSelEnd <= 0) return null;
            nmProtocolPointCln protocol = new nmProtocolPointCln();
            for (int row = iRowSelStart; row <= iRowSelEnd; row++)
            {
                nmProtocolPoint p = new nmProtocolPoint();
                // bFull is passed by reference through all three reads, and its final value
                // becomes bFullCalculatedPoint.
                bool bFull = true;
                p.InParams = nmProjGridHelper.ParamValuesFromGridArrRow((object[,])grdInput.ValueArr, row, ref bFull);
                p.OutParams = nmProjGridHelper.ParamValuesFromGridArrRow((object[,])grdOutput.ValueArr, row, ref bFull);
                p.SyntheticParams = nmProjGridHelper.ParamValuesFromGridArrRow((object[,])grdSynthetic.ValueArr, row, ref bFull);
                p.bFullCalculatedPoint = bFull;
                // The timestamp comes from entry row - 1. The crash info comes from the
                // parametric-study point with the row's call number, or is null past the end of
                // that protocol.
                p.CalcDateTime = _cashedDateTime[row - 1];
                int callIndex = CallFromRowIndex(row);
                p.Crash = callIndex > m_ProjInfo.ParamStudioProtocol.Count ? null : m_ProjInfo.ParamStudioProtocol[callIndex - 1].Crash;
                protocol.Add(p);
            }
            return protocol;
        }

        protected bool ColumnExists()
        {
            // True when either the input or the response grid has at least one column.
            return InParamsGrid.ColCount > 0 || OutParamsGrid.ColCount > 0;
        }

        protected bool RowExists()
        {
            // RowCount counts the header, so this is true even for a grid with only its header
            // row.
            return InParamsGrid.RowCount > 0;
        }

        public void RegSaveSettings(RegistryKey regKey)
        {
            // Only the input and response grid widths are stored, each under a subkey named after
            // the grid. The synthetic grid docks to fill the remaining space.
            regKey.CreateSubKey(((Control)grdInput).Name).SetValue("Width", ((Control)grdInput).Width);
            regKey.CreateSubKey(((Control)grdOutput).Name).SetValue("Width", ((Control)grdOutput).Width);
        }

        public void RegLoadSettings(RegistryKey regKey)
        {
            // CreateSubKey opens the key if it already exists. A missing value falls back to the
            // current width, and the cast expects the stored value to be an int.
            RegistryKey key = regKey.CreateSubKey(((Control)grdInput).Name);
            ((Control)grdInput).Width = (int)key.GetValue("Width", ((Control)grdInput).Width);
            key = regKey.CreateSubKey(((Control)grdOutput).Name);
            ((Control)grdOutput).Width = (int)key.GetValue("Width", ((Control)grdOutput).Width);
        }

        public ImageList MenuImageList
        {
            get { return mnuGrid.ImageList; }
            set
            {
                // The list is shared by all three grids and the menu, and the special-function
                // buttons that take their images from it are then rebuilt.
                grdSynthetic.MenuImageList = value;
                grdOutput.MenuImageList = value;
                grdInput.MenuImageList = value;
                mnuGrid.ImageList = value;
                UpdateSpecFuncs();
            }
        }

        public void UpdateSpecFuncs()
        {
            // Needs a non-empty image list.
            if (MenuImageList == null || MenuImageList.Images.Count == 0) return;
            // The input grid's button uses the "ParametricPointsGeneration" image. It is visible
            // only in a parametric study with bit 1 of the input grid's mask set, and its delete
            // switch needs bit 8192.
            InitSpecFuncInput(MenuImageList.Images["ParametricPointsGeneration"],
                nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_SpecFuncBtn_Text,
                IsParamStudio && (grdInput.FlagsOfUserOperationsEnabled & 8192) != 0,
                IsParamStudio && (grdInput.FlagsOfUserOperationsEnabled & 1) != 0);
            // The response grid's button uses "ClearAllProtocols" and is visible only in a
            // parametric study with bit 4 of the input grid's mask set.
            InitSpecFuncOutput(MenuImageList.Images["ClearAllProtocols"],
                nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_SpecFuncBtn_ProtocolGridOutParams_Text,
                false,
                IsParamStudio && (grdInput.FlagsOfUserOperationsEnabled & 4) != 0);
        }

        public void ProjInfoUpdate(nmProjInfoCls nmpiProj, nmProtocolPointCln nmppCln, bool bFullUpdate, nmTaskInfo currentTask)
        {
            m_ProjInfo = nmpiProj;
            CurrentTask = currentTask;
            // bFullUpdate selects FullData; otherwise AppendData is passed, which FillGrids also
            // turns into FullData.
            iosoGridUpdateMode updateMode = bFullUpdate ? iosoGridUpdateMode.FullData : iosoGridUpdateMode.AppendData;
            FillGrids(nmppCln, updateMode);
        }

        public void ProjInfoUpdate(nmProjInfoCls nmpiProj, nmProtocolPointCln nmppCln, nmTaskInfo currentTask)
        {
            // Always a full data update.
            ProjInfoUpdate(nmpiProj, nmppCln, true, currentTask);
        }

        private void UpdateTableInfo()
        {
            // Puts the strip's top 4 pixels below the bottom of the input grid's caption, then
            // hands it the project, the input grid and the selected call.
            tableInfo.TopOffset = grdInput.TextControl.Top + grdInput.TextControl.Height + 4;
            tableInfo.UpdateData(m_ProjInfo, grdInput, false, SelectedCallIndex);
        }

        public bool IsDirty
        {
            get { return m_bIsDirty; }
            set { SetDirty(value); }
        }

        public void SetNowCashedDTVal(int iRealRowIndex)
        {
            // iRealRowIndex is the list index, grid row minus one.
            _cashedDateTime[iRealRowIndex] = DateTimeExtension.NowUTC(default(DateTime));
        }

        private void InsertCashedDTVal(int iAfterRealRowIndex)
        {
            // Inserts a new timestamp at the list index, shifting later rows down by one.
            _cashedDateTime.Insert(iAfterRealRowIndex, DateTimeExtension.NowUTC(default(DateTime)));
        }

        /// <summary>
        /// Appends one timestamp per row added at the end, as Paste does for appended rows.
        /// </summary>
        public void AddCashedDTVal(int iCountRowToAdd)
        {
            for (int i = 0; i < iCountRowToAdd; i++)
                _cashedDateTime.Add(DateTimeExtension.NowUTC(default(DateTime)));
        }

        private void RemoveCashedDTVal(int iAfterRealRowIndex)
        {
            // List.RemoveAt throws ArgumentOutOfRangeException when the index is outside the list.
            _cashedDateTime.RemoveAt(iAfterRealRowIndex);
        }

        private void UpdateCashedDTVals()
        {
            // Reloads timestamps from _protocol, so the list again has one entry per point.
            _cashedDateTime.Clear();
            if (_protocol == null) return;
            for (int i = 0; i < _protocol.Count; i++)
                _cashedDateTime.Add(_protocol[i].CalcDateTime);
        }

        private bool isParamStudy
        {
            // A current task that is not among the project's tasks is treated as a parametric
            // study. isOptimTask below is the opposite test for a non-null task.
            get { return CurrentTask != null && !m_ProjInfo.Tasks.Exists(CurrentTask); }
        }

        private bool isOptimTask
        {
            get { return CurrentTask != null && m_ProjInfo.Tasks.Exists(CurrentTask); }
        }

        public int CurrentRowIndex
        {
            get { return InParamsGrid.CurrentRowIndex; }
        }

        public nmProtocolPoint ProtocolPoint(int rowIndex)
        {
            // Returns null for row 0 and below, and for rows beyond RowCount, which is logged as
            // an assertion.
            if (rowIndex <= 0) return null;
            if (rowIndex > grdInput.RowCount)
            {
                SharedLog.AddToLogAssert(string.Format("nmGridProtocolCtl.ProtocolPoint: rowIndex ({0}) > grdInput.RowCount ({1})", rowIndex, grdInput.RowCount));
                return null;
            }
            nmProtocolPoint p = new nmProtocolPoint();
            bool bFull = true;
            p.InParams = nmProjGridHelper.ParamValuesFromGridArrRow((object[,])grdInput.ValueArr, rowIndex, ref bFull);
            p.OutParams = nmProjGridHelper.ParamValuesFromGridArrRow((object[,])grdOutput.ValueArr, rowIndex, ref bFull);
            // Synthetic values use their own flag, so unlike GetProtocolByRow they do not affect
            // bFullCalculatedPoint.
            bool bSynFull = true;
            p.SyntheticParams = nmProjGridHelper.ParamValuesFromGridArrRow((object[,])grdSynthetic.ValueArr, rowIndex, ref bSynFull);
            p.bFullCalculatedPoint = bFull;
            p.CalcDateTime = _cashedDateTime[rowIndex - 1];
            int callIndex = CallFromRowIndex(rowIndex);
            p.Crash = callIndex > m_ProjInfo.ParamStudioProtocol.Count ? null : m_ProjInfo.ParamStudioProtocol[callIndex - 1].Crash;
            return p;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public nmProtocolPointCln Protocol
        {
            get
            {
                // Reads every data row from the grids, so the result follows the current row order
                // and cell contents rather than _protocol.
                nmProtocolPointCln protocol = new nmProtocolPointCln();
                for (int row = 1; row < grdInput.RowCount; row++)
                    protocol.Add(ProtocolPoint(row));
                return protocol;
            }
            // Setting refills all grids in FullData mode from a copy of the value.
            set { FillGrids(value, iosoGridUpdateMode.FullData); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public nmGrid.nmGridCtl InParamsGrid
        {
            get { return grdInput; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public nmGrid.nmGridCtl OutParamsGrid
        {
            get { return grdOutput; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public nmGrid.nmGridCtl SynParamsGrid
        {
            get { return grdSynthetic; }
        }

        /// <summary>
        /// Hides the base property, so callers get the shared grid menu.
        /// </summary>
        public new ContextMenuStrip ContextMenuStrip
        {
            get { return mnuGrid; }
        }

        #endregion

        #region Видимость и синхронизация гридов

        protected void grdsVisibleChange()
        {
            // A splitter is shown only between two visible neighbours.
            splGridsIR_V.Visible = m_bInParamsGridVisible && m_bOutParamsGridVisible;
            splGridsRS_V.Visible = (m_bInParamsGridVisible || m_bOutParamsGridVisible) && m_bSynParamsGridVisible;
            if (m_bInParamsGridVisible)
            {
                // The input grid docks left while any other grid is visible, and fills the panel
                // when it is the only one.
                bool bOthersVisible = m_bOutParamsGridVisible || m_bSynParamsGridVisible;
                ((Control)grdInput).Dock = bOthersVisible ? DockStyle.Left : DockStyle.Fill;
                if (!bOthersVisible) ((Control)grdInput).BringToFront();
            }
            if (m_bOutParamsGridVisible)
            {
                // The response grid docks left while the synthetic grid is visible, and otherwise
                // fills.
                bool bSynVisible = m_bSynParamsGridVisible;
                ((Control)grdOutput).Dock = bSynVisible ? DockStyle.Left : DockStyle.Fill;
                if (!bSynVisible) ((Control)grdOutput).BringToFront();
            }
            // The synthetic grid, docked Fill in the designer, is brought to the front last when
            // visible.
            if (m_bSynParamsGridVisible) ((Control)grdSynthetic).BringToFront();
        }

        public bool InParamsGridVisible
        {
            get { return m_bInParamsGridVisible; }
            set
            {
                // An unchanged value is ignored; otherwise the grid's visibility is updated and
                // the docking recomputed.
                if (value == m_bInParamsGridVisible) return;
                m_bInParamsGridVisible = value;
                ((Control)grdInput).Visible = value;
                grdsVisibleChange();
            }
        }

        public bool OutParamsGridVisible
        {
            get { return m_bOutParamsGridVisible; }
            set
            {
                if (value == m_bOutParamsGridVisible) return;
                m_bOutParamsGridVisible = value;
                ((Control)grdOutput).Visible = value;
                grdsVisibleChange();
            }
        }

        public bool SynParamsGridVisible
        {
            get { return m_bSynParamsGridVisible; }
            set
            {
                if (value == m_bSynParamsGridVisible) return;
                m_bSynParamsGridVisible = value;
                ((Control)grdSynthetic).Visible = value;
                // The response/synthetic splitter follows the synthetic grid directly before
                // grdsVisibleChange recomputes it.
                splGridsRS_V.Visible = value;
                grdsVisibleChange();
            }
        }

        public int FlagsOfUserOperationsEnabled
        {
            get { return m_FlagsOfUserOperationsEnabled; }
            set
            {
                // The mask is copied to all three grids and read-only states are reapplied before
                // the control-wide copy is stored.
                grdInput.FlagsOfUserOperationsEnabled = value;
                grdOutput.FlagsOfUserOperationsEnabled = value;
                grdSynthetic.FlagsOfUserOperationsEnabled = value;
                ResetColumnsReadonly();
                m_FlagsOfUserOperationsEnabled = value;
            }
        }

        public void ResetColumnsReadonly()
        {
            grdInput.ResetColumnsReadonly();
            grdOutput.ResetColumnsReadonly();
            grdSynthetic.ResetColumnsReadonly();
            // Formula columns are marked read-only last, so grid-level resets do not undo them.
            ResetReadonlyFormulaCols();
        }

        public void ColumnHeightSynchronize(object objGridSource)
        {
            // Redraw is suspended while heights are copied and restored to its previous state in
            // finally.
            bool bRedraw = GridsRedraw;
            GridsRedraw = false;
            try
            {
                // The other two grids copy row heights from the source grid and refresh their
                // views. A source that is neither the input nor the response grid is treated as
                // the synthetic grid.
                if (objGridSource == grdInput)
                {
                    grdOutput.ColumnHeightSynchronize(grdInput);
                    grdSynthetic.ColumnHeightSynchronize(grdInput);
                    grdOutput.GridUpdateView();
                    grdSynthetic.GridUpdateView();
                    return;
                }
                if (objGridSource == grdOutput)
                {
                    grdInput.ColumnHeightSynchronize(grdOutput);
                    grdSynthetic.ColumnHeightSynchronize(grdOutput);
                    grdInput.GridUpdateView();
                    grdSynthetic.GridUpdateView();
                    return;
                }
                grdInput.ColumnHeightSynchronize(grdSynthetic);
                grdOutput.ColumnHeightSynchronize(grdSynthetic);
                grdInput.GridUpdateView();
                grdOutput.GridUpdateView();
            }
            finally
            {
                GridsRedraw = bRedraw;
            }
        }

        private void RowsAddSynchronize(object sender, int iRowCountToAdd)
        {
            // Adds the same number of rows to the two grids other than the sender; the sender has
            // already added its rows.
            if (sender == grdInput)
            {
                grdOutput.RowsAdd(iRowCountToAdd);
                grdSynthetic.RowsAdd(iRowCountToAdd);
                return;
            }
            if (sender == grdOutput)
            {
                grdInput.RowsAdd(iRowCountToAdd);
                grdSynthetic.RowsAdd(iRowCountToAdd);
                return;
            }
            grdInput.RowsAdd(iRowCountToAdd);
            grdOutput.RowsAdd(iRowCountToAdd);
        }

        #endregion

        #region Буфер обмена

        public void Copy(nmGrid.nmGridCtl SourceGrid)
        {
            // Nothing happens without a grid, or when neither the input nor the response grid has
            // columns.
            if (SourceGrid == null) return;
            if (!ColumnExists()) return;
            SourceGrid.MenuGridCopy();
        }

        public void Cut(nmGrid.nmGridCtl SourceGrid)
        {
            if (SourceGrid == null) return;
            if (!ColumnExists()) return;
            // The selection is read before MenuGridCut and then ordered low to high.
            int iRowStart = SourceGrid.Grid.Row;
            int iRowEnd = SourceGrid.Grid.RowSel;
            SourceGrid.MenuGridCut();
            if (iRowStart > iRowEnd)
            {
                int iTmp = iRowStart;
                iRowStart = iRowEnd;
                iRowEnd = iTmp;
            }
            bool bRedraw = GridsRedraw;
            GridsRedraw = false;
            try
            {
                // Cut rows lose their responses and synthetic values, their points are read back
                // from the cells, and the filter set and status list are rebuilt before
                // ProtocolChanged is raised.
                DropCalculatedParamsInternal(iRowStart, iRowEnd);
                UpdateProtocolPoint(iRowStart, iRowEnd);
                UpdateFilteredPoints();
                UpdateRowStatusList();
                grdInput.GridUpdateView();
                grdOutput.GridUpdateView();
                grdSynthetic.GridUpdateView();
                FireProtocolChanged();
            }
            finally
            {
                GridsRedraw = bRedraw;
            }
        }

        public bool IsParamStudio
        {
            get { return _isParamStudio; }
            set { _isParamStudio = value; }
        }

        public void DropCalculatedParams(int rowStart, int rowEnd)
        {
            // Public counterpart of the cut clean-up: clears results for rows rowStart..rowEnd,
            // refreshes all lists and views, and raises ProtocolChanged.
            DropCalculatedParamsInternal(rowStart, rowEnd);
            UpdateProtocolPoint(rowStart, rowEnd);
            UpdateFilteredPoints();
            UpdateRowStatusList();
            grdInput.GridUpdateView();
            grdOutput.GridUpdateView();
            grdSynthetic.GridUpdateView();
            FireProtocolChanged();
        }

        private void DropCalculatedParamsInternal(int rowStart, int rowEnd)
        {
            try
            {
                // In a parametric study the index maps are fetched once before the loop and reused
                // for each row.
                List<int> protocolIndexes = null;
                List<int> parametricIndexes = null;
                if (IsParamStudio)
                    m_ProjInfo.MapParametricProtocolIndexesAndCorrectIfNeed(out protocolIndexes, out parametricIndexes);
                for (int row = rowStart; row <= rowEnd; row++)
                {
                    // The row's call number picks the point, with point index = call - 1.
                    int callIndex = CallFromRowIndex(row);
                    int pointIndex = callIndex - 1;
                    if (IsParamStudio)
                    {
                        // The approximation map entry for the call is removed. If the study point
                        // was fully calculated, it is also marked as deleted.
                        nmProjInfoCls.RemoveApproximationMapPoint(m_ProjInfo.ParamStudioProtocol.ApproximationMap, callIndex, false);
                        if (pointIndex < m_ProjInfo.ParamStudioProtocol.Count && m_ProjInfo.ParamStudioProtocol[pointIndex].bFullCalculatedPoint)
                            m_ProjInfo.MarkParametricPointAsDeleted(pointIndex, protocolIndexes, parametricIndexes);
                    }
                    // Response and synthetic cells of the row are emptied, with !m_bPasteRuning
                    // passed as the last argument.
                    grdOutput.ValueToRow(row, false, null, !m_bPasteRuning);
                    grdSynthetic.ValueToRow(row, false, null, !m_bPasteRuning);
                    if (pointIndex < _protocol.Count)
                    {
                        // The point is read back from the now-cleared row, and its crash info is
                        // removed. Any exception ends the loop silently.
                        _protocol[pointIndex] = GetProtocolByRow(row, row)[0];
                        _protocol[pointIndex].Crash = null;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Paste(nmGrid.nmGridCtl sourceGrid)
        {
            if (sourceGrid == null) return;
            if (!ColumnExists()) return;
            // Cursor and scroll positions of all three grids are saved first and restored in
            // finally, whether the paste succeeds or not.
            Point ptInputPos = grdInput.GridCurPosGet();
            Point ptInputScroll = grdInput.GridCurScrollPosGet();
            Point ptOutputPos = grdOutput.GridCurPosGet();
            Point ptOutputScroll = grdOutput.GridCurScrollPosGet();
            Point ptSynPos = grdSynthetic.GridCurPosGet();
            Point ptSynScroll = grdSynthetic.GridCurScrollPosGet();
            // Holds back ProtocolChanged and renumbering until the paste is complete; finally
            // clears it even after an error.
            m_bPasteRuning = true;
            bool bRedraw = GridsRedraw;
            GridsRedraw = false;
            try
            {
                // The row count before pasting shows whether a header row already existed.
                int iRowsBefore = sourceGrid.Grid.Rows;
                int iPastedRowCount;
                // The return value is the number of rows appended to the grid, and the out value
                // the number of rows pasted.
                int iAddedRowCount = sourceGrid.MenuGridPaste(true, out iPastedRowCount);
                int iRowSelStart = sourceGrid.Grid.Row;
                int iRowSelEnd = sourceGrid.Grid.RowSel;
                int iColSelStart = sourceGrid.Grid.Col;
                int iColSelEnd = sourceGrid.Grid.ColSel;
                if (iRowSelStart > iRowSelEnd)
                {
                    int iTmp = iRowSelEnd;
                    iRowSelEnd = iRowSelStart;
                    iRowSelStart = iTmp;
                }
                if (iColSelStart > iColSelEnd)
                {
                    int iTmp = iColSelEnd;
                    iColSelEnd = iColSelStart;
                    iColSelStart = iTmp;
                }
                // Each appended row gets one timestamp, one mirrored row in the other two grids
                // and one protocol point.
                AddCashedDTVal(iAddedRowCount);
                RowsAddSynchronize(sourceGrid, iAddedRowCount);
                // Converts the pasted row count into the last affected row. Starting at row 3 with
                // 2 pasted rows and an existing header, iRowEnd = 3 + 2 - 1 = 4.
                int iHeaderRow = iRowsBefore < 1 ? 0 : 1;
                int iRowEnd = iRowSelStart + iPastedRowCount - iHeaderRow;
                AddNewProtocolPoint(iAddedRowCount);
                UpdateProtocolPoint(iRowSelStart, iRowEnd);
                if (IsParamStudio)
                {
                    // In a parametric study, call indexes in the approximation map are shifted up
                    // from the first pasted call by iRowEnd - iRowSelStart.
                    nmProjInfoCls.ShiftCallIndexesApproximationMap(m_ProjInfo.ParamStudioProtocol.ApproximationMap,
                        CallFromRowIndex(iRowSelStart),
                        nmProjInfoCls.IndexShiftDirection.Increase,
                        iRowEnd - iRowSelStart);
                }
                UpdateRowStatusList();
                FireChangeRowOnPaste(this, iRowSelStart, iRowEnd);
                // Only a paste that covered at least one row and one column clears dependent
                // values and cleans up cell types.
                int iColCount = iColSelEnd - iColSelStart + 1;
                if (iPastedRowCount > 0 && iColCount > 0)
                {
                    // A paste into inputs clears the pasted rows' responses and synthetic values.
                    // A paste into responses clears only the synthetic values.
                    if (sourceGrid == grdInput)
                    {
                        grdOutput.ValueToCells(iRowSelStart, iPastedRowCount, -1, -1, false, null, false);
                        grdSynthetic.ValueToCells(iRowSelStart, iPastedRowCount, -1, -1, false, null, false);
                    }
                    if (sourceGrid == grdOutput)
                        grdSynthetic.ValueToCells(iRowSelStart, iPastedRowCount, -1, -1, false, null, false);
                    object[,] values = (object[,])sourceGrid.ValueArr;
                    for (int row = iRowSelStart; row <= iRowSelEnd; row++)
                    {
                        for (int col = iColSelStart; col <= iColSelEnd; col++)
                        {
                            // Any value in the pasted selection that is not a double is replaced
                            // with an empty cell.
                            if (!(values[row, col] is double)) values[row, col] = null;
                        }
                    }
                }
                UpdateRowStatusList();
                FireGridProtocolAfterPaste(iRowSelStart, iRowEnd);
                // Cleared before renumbering and the change notification, so both of them actually
                // run.
                m_bPasteRuning = false;
                GridFirstColRefresh();
                ColumnHeightSynchronize(grdInput);
                ProtocolChangedInternal();
                m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
                UpdateFilteredPoints();
                UpdateRowStatusList();
                // Filter set and statuses are rebuilt once more after the change notification,
                // then the whole control is repainted.
                this.Refresh();
            }
            catch (Exception)
            {
            }
            finally
            {
                grdInput.GridCurScrollPosSet(ptInputScroll);
                grdInput.GridCurPosSet(ptInputPos);
                grdOutput.GridCurScrollPosSet(ptOutputScroll);
                grdOutput.GridCurPosSet(ptOutputPos);
                grdSynthetic.GridCurScrollPosSet(ptSynScroll);
                grdSynthetic.GridCurPosSet(ptSynPos);
                GridsRedraw = bRedraw;
                m_bPasteRuning = false;
            }
        }

        #endregion

        #region Прокрутка и выделение

        public bool ScrollAutoSynchronize
        {
            get { return m_bScrollAutoSynchronize; }
            set { m_bScrollAutoSynchronize = value; }
        }

        public void ScrollSynchronize(nmGrid.nmGridCtl grdSource)
        {
            // Moves all three grids to the source grid's vertical scroll position and top row,
            // touching TopRow only where it differs. Redraw is suspended meanwhile.
            if (m_bScrollSynchronizeIsRuning) return;
            m_bScrollSynchronizeIsRuning = true;
            bool bRedraw = GridsRedraw;
            GridsRedraw = false;
            try
            {
                grdInput.ScrollPosV = grdSource.ScrollPosV;
                grdOutput.ScrollPosV = grdSource.ScrollPosV;
                grdSynthetic.ScrollPosV = grdSource.ScrollPosV;
                if (grdInput.Grid.TopRow != grdSource.Grid.TopRow) grdInput.Grid.TopRow = grdSource.Grid.TopRow;
                if (grdOutput.Grid.TopRow != grdSource.Grid.TopRow) grdOutput.Grid.TopRow = grdSource.Grid.TopRow;
                if (grdSynthetic.Grid.TopRow != grdSource.Grid.TopRow) grdSynthetic.Grid.TopRow = grdSource.Grid.TopRow;
            }
            finally
            {
                GridsRedraw = bRedraw;
                m_bScrollSynchronizeIsRuning = false;
            }
        }

        protected void ScrollHImulate()
        {
            // Each grid rechecks whether it needs a horizontal scrollbar.
            grdInput.ScrollHExists();
            grdOutput.ScrollHExists();
            grdSynthetic.ScrollHExists();
        }

        public bool DoVerbEnabledAddInitPnt()
        {
            nmGrid.nmGridCtl grd = ActiveSelectionGrid;
            if (grd == null) return false;
            // Needs an active selection grid with columns and at least one data row, and a
            // subscriber for the copied points.
            return hOnAddPointsToInitialGrid != null && grd.ColCount > 0 && grd.RowCount > 1;
        }

        public bool DoVerbAddInitPnt()
        {
            if (!DoVerbEnabledAddInitPnt()) return false;
            // Goes through Invoke, so CopySelectedRows runs on the control's thread.
            CopySelectedRowsSafe(ActiveSelectionGrid);
            return true;
        }

        public void InitSplitters()
        {
            // With the synthetic grid visible both splitters are placed at a third of the panel
            // width; a 1034-pixel panel gives 344. Otherwise the single splitter goes to half,
            // which is 517.
            if (m_bSynParamsGridVisible)
            {
                splGridsIR_V.SplitPosition = splGridsIR_V.Parent.Width / 3;
                splGridsRS_V.SplitPosition = splGridsIR_V.Parent.Width / 3;
                return;
            }
            splGridsIR_V.SplitPosition = splGridsIR_V.Parent.Width / 2;
        }

        public nmGridProtocolStoredSettings GridSettings()
        {
            return new nmGridProtocolStoredSettings
            {
                InParams = InParamsGrid.GridSettings(),
                OutParams = OutParamsGrid.GridSettings(),
                SynParams = SynParamsGrid.GridSettings()
            };
        }

        public void GridSettings(nmGridProtocolStoredSettings value)
        {
            // A null value applies default settings to all three grids.
            if (value != null)
            {
                InParamsGrid.GridSettings(value.InParams);
                OutParamsGrid.GridSettings(value.OutParams);
                SynParamsGrid.GridSettings(value.SynParams);
                return;
            }
            nmGridStoredSettings defaultSettings = new nmGridStoredSettings();
            InParamsGrid.GridSettings(defaultSettings);
            OutParamsGrid.GridSettings(defaultSettings);
            SynParamsGrid.GridSettings(defaultSettings);
        }

        public bool GridsRedraw
        {
            get { return m_bGridsRedraw; }
            set
            {
                // Ignores repeated values. A true assignment also repaints the control.
                if (value == m_bGridsRedraw) return;
                m_bGridsRedraw = value;
                grdInput.Redraw = value;
                grdOutput.Redraw = value;
                grdSynthetic.Redraw = value;
                if (GridsRedraw) this.Refresh();
            }
        }

        public string GetGridProtocolString()
        {
            return FireGetGridProtocolString();
        }

        public nmGrid.nmGridCtl GetFilterGrid()
        {
            return FireQueryFilterGrid();
        }

        private void CopySelectedRowsSafe(object ogrdSource)
        {
            // Marshals CopySelectedRows onto the control's thread.
            this.Invoke(new SimpleCallBack(CopySelectedRows), new object[] { ogrdSource });
        }

        private void CopySelectedRows(object ogrdSource)
        {
            nmGrid.nmGridCtl grd = (nmGrid.nmGridCtl)ogrdSource;
            int iRowSelStart = grd.Grid.Row;
            int iRowSelEnd = grd.Grid.RowSel;
            // Row and RowSel are ordered so subscribers get a low-to-high range.
            if (iRowSelStart > iRowSelEnd)
            {
                int iTmp = iRowSelEnd;
                iRowSelEnd = iRowSelStart;
                iRowSelStart = iTmp;
            }
            FireOnAddPointsToInitialGrid(iRowSelStart, iRowSelEnd);
        }

        public int SelectedParamIndex
        {
            get { return m_iSelectedParamIndex; }
        }

        public bool IsActiveSelection
        {
            // True when any grid highlights its cursor. Setting true highlights only the input
            // grid; setting false clears the selection in all three grids.
            get { return InParamsGrid.CursorHighLight || OutParamsGrid.CursorHighLight || SynParamsGrid.CursorHighLight; }
            set
            {
                if (value == IsActiveSelection) return;
                if (value)
                {
                    InParamsGrid.CursorHighLight = true;
                    return;
                }
                InParamsGrid.ClearSelection();
                OutParamsGrid.ClearSelection();
                SynParamsGrid.ClearSelection();
            }
        }

        public nmGrid.nmGridCtl ActiveSelectionGrid
        {
            get
            {
                // Returns the first grid with a highlighted cursor, checking input, response, then
                // synthetic; null when none has one.
                if (InParamsGrid.CursorHighLight) return InParamsGrid;
                if (OutParamsGrid.CursorHighLight) return OutParamsGrid;
                if (SynParamsGrid.CursorHighLight) return SynParamsGrid;
                return null;
            }
            set
            {
                // Clears every selection, then highlights the given grid, with redraw suspended.
                // Exceptions are swallowed.
                bool bRedraw = GridsRedraw;
                GridsRedraw = false;
                try
                {
                    IsActiveSelection = false;
                    if (value != null) value.CursorHighLight = true;
                }
                catch
                {
                }
                GridsRedraw = bRedraw;
            }
        }

        public bool ClipBoardDataCheck()
        {
            bool bRetVal = false;
            // A subscriber's answer wins. Otherwise the grid's simple clipboard test decides.
            if (!FireGridClipBoardDataCheck(this, ref bRetVal))
                bRetVal = nmGrid.nmGridCtl.ClipBoardDataCheckSimple();
            return bRetVal;
        }

        protected bool FireIsMainVerbEnabled(nmSharedConst.nmMainVerbs nmVerb, out bool bHandled)
        {
            // bHandled is set to true before returning. Without a project every verb counts as
            // disabled.
            bHandled = true;
            return m_ProjInfo != null && m_ProjInfo.RaiseIsMainVerbEnabled(ActiveSelectionGrid, nmVerb);
        }

        public static bool SafeFilesCheckExists(ConcurrentDictionary<int, string> safeFileFolderExistsMap, nmGrid.nmGridCtl grd)
        {
            // False for an empty map, a grid without data rows, or a grid without visible columns
            // or visible data rows.
            if (safeFileFolderExistsMap.Count == 0) return false;
            if (grd == null || grd.ColCount == 0 || grd.RowCount <= 1) return false;
            ArrayList visibleCols = grd.Grid.UserVisibleColsArray;
            ArrayList visibleRows = grd.Grid.UserVisibleRowsArray;
            if (visibleCols == null || visibleCols.Count == 0 || visibleRows == null || visibleRows.Count <= 1) return false;
            // Otherwise true only when grid column 0 is among the user-visible columns. The map's
            // entries are not read, only its count.
            int firstColIndex = grd.Grid.GridToVisibleColIndex(0);
            bool bFound = false;
            foreach (int col in visibleCols)
            {
                if (firstColIndex == col)
                {
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }

        public void MenuGridSort(nmShared.nmGridSortDirection nmgsDirection)
        {
            // Sorts the grid with the active selection on its current column, then reorders the
            // other two to match. Without an active selection nothing happens.
            nmGrid.nmGridCtl grd = ActiveSelectionGrid;
            if (grd == null) return;
            bool bRedraw = GridsRedraw;
            GridsRedraw = false;
            // Makes the grid's own Before/AfterSort events pass through silently, because this
            // method raises each of them once itself.
            _menuGridSort_called = true;
            try
            {
                if (FireBeforeSort(grd.Grid))
                {
                    // A false answer from FireBeforeSort skips the sort, but AfterSort is still
                    // raised below.
                    grd.Resort(grd.Grid.Col, nmgsDirection);
                    if (grd == grdInput)
                        SortSynchronize(grd, grdOutput, grdSynthetic);
                    else if (grd == grdOutput)
                        SortSynchronize(grd, grdInput, grdSynthetic);
                    else if (grd == grdSynthetic)
                        SortSynchronize(grd, grdInput, grdOutput);
                }
                FireAfterSort(grd.Grid);
            }
            catch (Exception)
            {
            }
            // Flag and redraw state are restored after the catch, so an exception from the sort or
            // a subscriber still resets them.
            _menuGridSort_called = false;
            GridsRedraw = bRedraw;
        }

        private void SortSynchronize(nmGrid.nmGridCtl sortedGrid, nmGrid.nmGridCtl syncGrid1, nmGrid.nmGridCtl syncGrid2)
        {
            SortSynchronize(sortedGrid, syncGrid1);
            SortSynchronize(sortedGrid, syncGrid2);
        }

        private void SortSynchronize(nmGrid.nmGridCtl sortedGrid, nmGrid.nmGridCtl syncGrid)
        {
            // The synchronised grid's own sort column marker is cleared, since its order now comes
            // from another grid.
            if (syncGrid.SortColumnIndex >= 0) syncGrid.SortColumnIndex = -1;
            if (sortedGrid.RowCount <= 1 || syncGrid.RowCount <= 1) return;
            // Maps call number to row in the grid being reordered. Dictionary.Add throws on a
            // duplicate number, and a number missing here throws KeyNotFoundException below;
            // MenuGridSort's catch swallows both.
            Dictionary<int, int> rowByNumber = new Dictionary<int, int>();
            for (int row = 1; row < syncGrid.RowCount; row++)
                rowByNumber.Add(Convert.ToInt32(syncGrid.ValueFromCell(row, 0)), row);
            object[,] values = new object[syncGrid.RowCount, syncGrid.ColCount];
            for (int col = 0; col < syncGrid.ColCount; col++)
                values[0, col] = ((object[,])syncGrid.ValueArr)[0, col];
            // Rows are copied in the sorted grid's order of call numbers. If the sorted grid shows
            // calls 3, 1, 2, the rows for calls 3, 1 and 2 are pulled in that order, and header
            // row 0 is copied unchanged.
            for (int row = 1; row < sortedGrid.RowCount; row++)
            {
                int number = Convert.ToInt32(sortedGrid.ValueFromCell(row, 0));
                int sourceRow = rowByNumber[number];
                for (int col = 0; col < syncGrid.ColCount; col++)
                    values[row, col] = ((object[,])syncGrid.ValueArr)[sourceRow, col];
            }
            syncGrid.ValueArr = values;
        }

        private void ResetNumbers(nmGrid.nmGridCtl grid)
        {
            if (grid.RowCount <= 0) return;
            Point pos = new Point(grid.Grid.Col, grid.Grid.Row);
            // Writes 1..RowCount-1 into column 0, refreshes the view and puts the cursor back.
            for (int row = 1; row < grid.RowCount; row++)
                ((object[,])grid.ValueArr)[row, 0] = row;
            grid.GridUpdateView();
            if (pos.Y >= 0) grid.Grid.Row = pos.Y;
            if (pos.X >= 0) grid.Grid.Col = pos.X;
        }

        public void ResetNumbers()
        {
            bool bRedraw = GridsRedraw;
            GridsRedraw = false;
            try
            {
                // Exceptions are swallowed, and redraw is restored afterwards in every case.
                ResetNumbers(grdInput);
                ResetNumbers(grdOutput);
                ResetNumbers(grdSynthetic);
            }
            catch (Exception)
            {
            }
            GridsRedraw = bRedraw;
        }

        public string GetSafeFilesRootDirectoryPath(int gridRowIndex = -1)
        {
            // A row index of -1 (the default) means the input grid's current row.
            return GetSafeFilesRootDirectoryPathForCallIndex(CallFromRowIndex(gridRowIndex));
        }

        public string GetSafeFilesRootDirectoryPathForCallIndex(int callIndex)
        {
            // Call numbers are one-based, so the point index is call - 1.
            int pointIndex = callIndex - 1;
            _ = m_ProjInfo.ParamStudioProtocol[pointIndex];
            return nmModelSafeFileInfo.GetRootDirectoryWorkPath(m_ProjInfo.GetCurrentParametricStudy(), callIndex);
        }

        public int CallFromRowIndex(int gridRowIndex)
        {
            nmGrid.nmGridCtl grd = grdInput;
            // A row index of 0 or less means the input grid's current row.
            if (gridRowIndex <= 0) gridRowIndex = grd.CurrentRowIndex;
            object callNumber = ((object[,])grd.ValueArr)[gridRowIndex, 0];
            // A null or non-integer call number is logged as an assertion and then still converted
            // by Convert.ToInt32, which turns null into 0.
            SharedLog.AddToLogAssertIf("nmGridProtocolCtl.CallFromRowIndex", callNumber == null || !(callNumber is int) && !(callNumber is long));
            return Convert.ToInt32(callNumber);
        }

        public int SelectedCallIndex
        {
            get
            {
                int rowIndex = SelectedRowIndex;
                // -1 when no data row is selected.
                if (rowIndex <= 0) return -1;
                return CallFromRowIndex(rowIndex);
            }
            set
            {
                // -1 is ignored. Otherwise the first row carrying that call number is selected,
                // and an unknown call leaves the selection as it was.
                if (value == -1) return;
                for (int row = 1; row < InParamsGrid.RowCount; row++)
                {
                    if (value == CallFromRowIndex(row))
                    {
                        SelectedRowIndex = row;
                        return;
                    }
                }
            }
        }

        public int SelectedRowIndex
        {
            get { return InParamsGrid.CurrentRowIndex; }
            set
            {
                if (value == SelectedRowIndex) return;
                // Moves the input grid's cursor. If the input grid's cursor colour equals its
                // background (set in grds_CellEnter after another grid was entered), the response
                // grid's cursor follows; otherwise only scrolling is aligned. The strip is told
                // the new call, and redraw is forced on at the end.
                GridsRedraw = false;
                SetRowIndex(InParamsGrid, value);
                if (InParamsGrid.GridBackColor == InParamsGrid.BackColorCursorSel)
                    SetRowIndex(OutParamsGrid, value);
                else
                    ScrollSynchronize(InParamsGrid);
                tableInfo.CurrentCallIndex = SelectedCallIndex;
                GridsRedraw = true;
            }
        }

        public int RowCount
        {
            get { return grdInput.RowCount; }
        }

        private void SetRowIndex(nmGrid.nmGridCtl grid, int rowIndex)
        {
            // Rows at or beyond RowCount are ignored. A row off screen is scrolled to the top
            // before the selection and cursor are moved.
            if (grid.RowCount <= rowIndex) return;
            if (!grid.Grid.get_RowIsVisible(rowIndex)) grid.Grid.TopRow = rowIndex;
            if (grid.Grid.RowSel != rowIndex) grid.Grid.RowSel = rowIndex;
            if (grid.Grid.Row != rowIndex) grid.Grid.Row = rowIndex;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool Disposing_PATCH
        {
            // Read from the input grid's inner grid. Assigning marks the inner grids of all three
            // grids.
            get { return InParamsGrid.Grid.Disposing_PATCH; }
            set
            {
                InParamsGrid.Grid.Disposing_PATCH = OutParamsGrid.Grid.Disposing_PATCH = SynParamsGrid.Grid.Disposing_PATCH = true;
            }
        }

        public void ReIninitGrids()
        {
            // Each grid is fully cleared and then reinitialised.
            grdInput.Clear(true);
            grdInput.ReInitGrid();
            grdOutput.Clear(true);
            grdOutput.ReInitGrid();
            grdSynthetic.Clear(true);
            grdSynthetic.ReInitGrid();
        }

        public bool TableInfoVisible
        {
            get { return _tableInfoVisible; }
            // The field and the strip's Visible are set in one statement.
            set { tableInfo.Visible = _tableInfoVisible = value; }
        }

        #endregion
    }
}
