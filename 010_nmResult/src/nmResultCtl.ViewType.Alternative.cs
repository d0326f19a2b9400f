/*
 * Manages how the result view is shown: grid only, grid and graph, or graph only. It also controls
 * whether track panels are visible, and which generation is selected through the numeric box, the
 * trackbar and the playback timer. It colours grid rows (Pareto, best point, abnormal, filtered
 * out) and forwards events from the chart union and the grids to the matching update routines.
 * Many handlers take the project's write lock and release it in a finally block. Flags such as
 * _ignoreChangeIterIndex, _changeIterIndex and _graphUnion_OnGraphPropChanged stop a handler from
 * re-running while its own changes raise further events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmProjInfo;
using nmShared;
using nmGraphs;
using nmGrid;
using nmSharedConst;
using nmWinControls;

namespace nmResult {
	public partial class nmResultCtl : System.Windows.Forms.UserControl, IDetailControl, nmGraphs.IiosoDataViewSupport {
		/// <summary>
		/// Признак отображения треков на всех диаграммах типов: "Улучшения целевой". "История значений" и "Парето".
		/// </summary>
		private bool IsTracksVisible
		{
			get { return m_ProjInfo.Tasks.SelectedTask.CurrentTracksVisible; }
			// The setter checks the toolbar button and collapses or expands the track panel
			// (Panel1) of the split container that belongs to the selected dataset type. It then
			// stores the value in the selected task and raises the view-changed notification. For
			// any other dataset type, only the button and the task value change. The getter reads
			// the task value back, so the task is the single place the flag is kept.
			set
			{
				tsbViewModeTracks.Checked = value;
				switch (SelectedDataSetType)
				{
					case nmGraphDataSetType.Objectives:
						splitContainerObjImpr.Panel1Collapsed = !value;
						break;
					case nmGraphDataSetType.Pareto:
						splitContainerPareto.Panel1Collapsed = !value;
						break;
					case nmGraphDataSetType.NumObjValues:
						splitContainerHistory.Panel1Collapsed = !value;
						break;
				}

				m_ProjInfo.Tasks.SelectedTask.CurrentTracksVisible = value;
				FireProjViewChanged();
			}
		}

		/// <summary>
		/// Переключение кнопок отображения вида таблиц
		/// </summary>
		private void UpdateViewTypeControls()
		{
			// When there is no project or no selected task, tracks are treated as hidden (false).
			UpdateViewTypeControls(_viewType, m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists ? m_ProjInfo.Tasks.SelectedTask.CurrentTracksVisible : false);
		}

		/// <summary>
		/// Refreshes the toolbar and the active grid for a view mode without taking the project
		/// lock. Redraw stays suspended for the whole body and is restored in finally, even on the
		/// early returns. Any exception is caught and ignored, so redraw always comes back on.
		/// </summary>
		private void UpdateViewTypeControls(RestCurVisPresentation viewType, bool tracksVisible)
		{
			SetRedraw(false);
			try
			{
				if (m_ProjInfo == null)
				{
					return;
				}
				var ti = m_ProjInfo.Tasks.SelectedTask;
				if (ti == null)
				{
					return;
				}
				switch (viewType)
				{
					case RestCurVisPresentation.vGridVisible:
						tsbViewModeGrid.Checked = true;
						break;
					case RestCurVisPresentation.vGridAndGraphVisible:
						tsbViewModeGridGraph.Checked = true;
						break;
					case RestCurVisPresentation.vOnlyGraphVisible:
						tsbViewModeGraph.Checked = true;
						break;
				}
				// The tracks button is disabled in graph-only mode. While it is disabled, its
				// Checked state is not written here.
				tsbViewModeTracks.Enabled = RestCurVisPresentation.vOnlyGraphVisible != viewType;
				if (tsbViewModeTracks.Enabled)
				{
					tsbViewModeTracks.Checked = tracksVisible;
				}
				// IsTracksVisible still returns the task's previous value at this point, because
				// the new value is only stored at the end of this method.
				chbxTrackWatch.Visible = (tabMain.SelectedTab == tabObjImpr || tabMain.SelectedTab == tabHistory) && IsTracksVisible;
				chbxShowLastPoint.Visible = tabMain.SelectedTab == tabHistory;
				// The grid-specific overload gets the grid that matches the selected dataset type.
				// Other types leave the grids untouched.
				switch (SelectedDataSetType)
				{
					case nmGraphDataSetType.Pareto:
						UpdateViewTypeControls(viewType, grdPareto);
						break;
					case nmGraphDataSetType.Objectives:
						UpdateViewTypeControls(viewType, grdObjImpr);
						break;
					case nmGraphDataSetType.NumObjValues:
						UpdateViewTypeControls(viewType, grdHistory);
						break;
				}
				SetCurrentGridAndGraph(viewType);
				// Must run after SetCurrentGridAndGraph. The setter collapses the panel of the
				// now-current dataset type, stores the value in the task and raises the
				// view-changed notification.
				IsTracksVisible = tracksVisible;
			}
			catch (Exception)
			{

			}
			finally
			{
				SetRedraw(true);
			}
		}

		/// <summary>
		/// Установка вида таблиц
		/// </summary>
		/// <param name="viewType">Вид таблиц</param>
		private void UpdateViewType(RestCurVisPresentation viewType)
		{
			// Uses the same fallback as UpdateViewTypeControls: without a selected task, tracks
			// are off.
			UpdateViewType(viewType, m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists ? m_ProjInfo.Tasks.SelectedTask.CurrentTracksVisible : false);
		}

		/// <summary>
		/// Установка вида таблиц
		/// </summary>
		/// <param name="viewType">Вид таблиц</param>
		private void UpdateViewType(RestCurVisPresentation viewType, bool tracksVisible)
		{
			// Steps run in this order under the write lock: record the target mode in
			// _viewTypeNew, update the active grid and the controls, refresh the project view with
			// graph-union updates frozen, reset the first-show state of the visible charts, and
			// only then commit _viewType and the task's presentation. Until the commit, _viewType
			// still holds the old mode, so the code in between sees both values.
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				SetRedraw(false);
				if (m_ProjInfo == null)
				{
					return;
				}
				var ti = m_ProjInfo.Tasks.SelectedTask;
				if (ti == null)
				{
					return;
				}
				_viewTypeNew = viewType;
				switch (SelectedDataSetType)
				{
					case nmGraphDataSetType.Pareto:
						UpdateViewType(viewType, grdPareto);
						break;
					case nmGraphDataSetType.Objectives:
						UpdateViewType(viewType, grdObjImpr);
						break;
					case nmGraphDataSetType.NumObjValues:
						UpdateViewType(viewType, grdHistory);
						break;
				}
				UpdateViewTypeControls(viewType, tracksVisible);

				// _freezeUpdate_GraphUnion is raised only for the duration of the
				// ProjInfoUpdateSafe call.
				_freezeUpdate_GraphUnion = true;
				ProjInfoUpdateSafe(m_ProjInfo, nmNvgState.UpdateViewPres, false);
				_freezeUpdate_GraphUnion = false;
				if (viewType != RestCurVisPresentation.vGridVisible)
				{
					foreach (var gr in graphUnion.ActiveCharts)
					{
						switch (gr.DataSetType)
						{
							case nmGraphDataSetType.Pareto:
								// The task's per-type first-show flag is passed by ref, so
								// ResetFirstGraphShow can change the stored setting directly.
								ResetFirstGraphShow(gr, viewType, ref ti.GridSettings._IsFirstGraphParetoShow);
								break;
							case nmGraphDataSetType.Objectives:
								ResetFirstGraphShow(gr, viewType, ref ti.GridSettings._IsFirstGraphObjImprShow);
								break;
							case nmGraphDataSetType.NumObjValues:
								ResetFirstGraphShow(gr, viewType, ref ti.GridSettings._IsFirstGraphHistoryShow);
								break;
						}
					}
				}

				// The previous mode is kept so the code below can tell whether the charts were
				// hidden before.
				RestCurVisPresentation vt = _viewType;
				_viewType = viewType;
				ti.CurrentPresentation = viewType;
				ti.CurrentTracksVisible = tracksVisible;
				// For example, going from grid-only to grid-and-graph rebuilds the chart union and
				// resets zoom. Going from graph-only to grid-and-graph skips both steps, because
				// the charts were already shown.
				if (vt == RestCurVisPresentation.vGridVisible)
				{
					UpdateGraphUnion(true);
					ZoomReset();
				}
				FireProjViewChanged();
			}
			finally
			{
				SetRedraw(true);
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		/// <summary>
		/// Установка вида таблиц после создания контрола
		/// </summary>
		private void InitViewType()
		{
			// A newly created control starts in grid-only mode.
			ViewType = RestCurVisPresentation.vGridVisible;
		}

		#region Работа с iterIndex

		/// <summary>
		/// Обновить значения в соответсвии с выбранным iterIndex
		/// </summary>
		/// <param name="iterIndex">Новый индекс поколения</param>
		private void ChangeIterIndex(int iterIndex)
		{
			// Returns at once when the change comes from a synchronising assignment
			// (_ignoreChangeIterIndex), when a change is already being applied (_changeIterIndex),
			// or while the numeric box is being updated elsewhere (_bIsUpdateNudIndex).
			if (_ignoreChangeIterIndex) return;
			if (_changeIterIndex || _bIsUpdateNudIndex)
			{
				return;
			}
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				_changeIterIndex = true;
				SetRedraw(false);
				// Track updates are switched off while the three grids reload. The saved value is
				// put back before CurrentTracksUpdate, so tracks are rebuilt once, after all grids
				// hold the new generation.
				var canUpdateTracks = _canUpdateTracks;
				_canUpdateTracks = false;

				// Holding the monitor on the control serialises this reload with any other code
				// that locks on the same instance.
				lock (this)
				{
					UpdateGridSettings();
					ParetoGridUpdate(iterIndex, true);
					ObjImprGridUpdate(iterIndex, true);
					HistoryGridUpdate(iterIndex, true);
					_canUpdateTracks = canUpdateTracks;
					CurrentTracksUpdate();
				}
			}
			finally
			{
				SetRedraw(true);
				_changeIterIndex = false;
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private int nudIterIndexValue
		{
			// The NumericUpDown value is a decimal and is truncated to int.
			get { return (int)nudIterIndex.Value; }
			set
			{
				// Without a selected task, the setter changes nothing. Otherwise the task's
				// CurrentIterIndex is stored even when the box already shows the value. Assigning
				// NumericUpDown.Value outside Minimum..Maximum throws ArgumentOutOfRangeException.
				if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists)
				{
					return;
				}
				m_ProjInfo.Tasks.SelectedTask.GridSettings.CurrentIterIndex = value;
				if (nudIterIndex.Value == value)
				{
					return;
				}
				nudIterIndex.Value = value;
			}
		}
		private int tbarIterValue
		{
			get { return tbarIter.Value; }
			set
			{
				// Skips the assignment when the trackbar already holds the value.
				if (tbarIter.Value == value)
				{
					return;
				}
				tbarIter.Value = value;
			}
		}
		private void nudIterIndex_ValueChanged(object sender, EventArgs e)
		{
			// The trackbar is synced while _ignoreChangeIterIndex is set, so the trackbar's
			// handler returns at once. Then ChangeIterIndex runs once. Example: the user types 5,
			// the trackbar moves to 5 with no reload, then the grids reload for generation 5.
			if (_ignoreChangeIterIndex) return;
			_ignoreChangeIterIndex = true;
			tbarIterValue = nudIterIndexValue;
			_ignoreChangeIterIndex = false;
			ChangeIterIndex(nudIterIndexValue);
		}

		private void tbarIter_ValueChanged(object sender, EventArgs e)
		{
			// Mirror of the numeric-box handler. Here the numeric-box setter also writes the
			// generation into the task's grid settings.
			if (_ignoreChangeIterIndex) return;
			_ignoreChangeIterIndex = true;
			nudIterIndexValue = tbarIterValue;
			_ignoreChangeIterIndex = false;
			ChangeIterIndex(tbarIterValue);
		}

		#endregion

		private void tableInfo_DialogShowAbnormalPointInfo(object sender, nmProjInfo.nmProtocolPoint p)
		{
			// Re-raises the event with this control as sender. Without subscribers nothing
			// happens.
			if (DialogShowAbnormalPointInfo != null)
				DialogShowAbnormalPointInfo(this, p);
		}

		/// <summary>
		/// Проверка строки на принадлежность протоколу Парето
		/// </summary>
		/// <param name="grd">Таблица</param>
		/// <param name="iProtocolIndex">Индекс строки в протоколе</param>
		/// <param name="iterationIndex">Индекс поколения</param>
		/// <returns>true - строка принадлежит протоколу Парето, иначе - не принадлежит</returns>
		protected bool isParetoRowByProtocolIndex(nmGridCtl grd, int iProtocolIndex, int iterationIndex)
		{
			// Row 0 and grids with one column or fewer are rejected. Protocol indices compared
			// here start at 1.
			if (grd.ColCount <= 1 || iProtocolIndex < 1)
			{
				return false;
			}

			var ti = m_ProjInfo.Tasks.SelectedTask;
			var objectCount = nmProjInfoCls.CalcTaskObjectives(m_ProjInfo, ti);
			// Only tasks with at least two objectives have a Pareto set.
			if (objectCount < 2)
			{
				return false;
			}

            lornetroParetoList lstPareto = m_ProjInfo.Tasks.SelectedTask.ParetoDynamicList;
			if (lstPareto == null || lstPareto.Count == 0)
			{
				return false; // Не найдены оптимальные значения/lstPareto==null
			}

			// Unlike isParetoRow, this method checks that the generation exists instead of relying
			// on an exception handler.
			if (!lstPareto.IterationExists(iterationIndex))
			{
				return false;
			}

			// The dynamic Pareto list is indexed by generation minus one, so generation 1 is
			// element 0. Its Data holds protocol indices, which are searched linearly.
			var posl = lstPareto[iterationIndex - 1].Data;
			foreach (var pos in posl)
			{
				if (pos == iProtocolIndex)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Проверка строки на принадлежность протоколу Парето
		/// </summary>
		/// <param name="grd">Таблица</param>
		/// <param name="iRowIndex">Индекс строки в таблице</param>
		/// <param name="iterationIndex">Индекс поколения</param>
		/// <returns>true - строка принадлежит протоколу Парето, иначе - не принадлежит</returns>
		protected bool isParetoRow(nmGridCtl grd, int iRowIndex, int iterationIndex)
		{
			try
			{
				// Row 0 is the placeholder row, and rows past RowCount do not exist, so both give
				// false.
				if (grd.ColCount <= 1 || iRowIndex >= grd.RowCount || iRowIndex < 1)
				{
					return false;
				}
				var ti = m_ProjInfo.Tasks.SelectedTask;

				var objectCount = nmProjInfoCls.CalcTaskObjectives(m_ProjInfo, ti);
				if (objectCount < 2)
				{
					return false; // Не многокритериальный случай
				}

				lornetroParetoList lstPareto = m_ProjInfo.Tasks.SelectedTask.ParetoDynamicList;
				if (lstPareto == null || lstPareto.Count == 0)
				{
					return false; // Не найдены оптимальные значения/lstPareto==null
				}

				// There is no IterationExists check here. A generation outside the list ends in
				// the catch block, which logs the error and returns false.
				var posl = lstPareto[iterationIndex - 1].Data;
				foreach (var pos in posl)
				{
					// Column 0 of the grid's value array holds the row's protocol index as a boxed
					// int. Example: if ValueArr[3,0] is 17 and 17 is in the generation's Data, row
					// 3 counts as a Pareto row.
					if (pos == (int)((object[,])grd.ValueArr)[iRowIndex, 0])
					{
						return true; // Нашли строку, принадлежащую Парето
					}
				}
			}
			catch (Exception exc)
			{
				var msg = string.Format("nmResultCtl.isParetoRow(iRowIndex={0}; iterationIndex={1})", iRowIndex, iterationIndex);
				SharedLog.AddToLog(msg, exc, true);
			}

			return false; // Строка НЕ принадлежит протоколу Парето
		}

		/// <summary>
		/// Пересчитать значение вызова
		/// </summary>
		/// <param name="iterationIndex">Индекс поколения</param>
		private void BestPointCallIndexRecalc(int iterationIndex)
		{
			// The index is recomputed only for single-objective tasks. For multi-objective tasks
			// it stays -1, so no row is marked as best.
			_bestPointCallIndex = -1; // Если одному оптимуму не удовлетворяет ни одна точка, то ни одна точка не выделяется и номер последнего вызова не печатается
			var insaneparameter = nmProjInfoCls.GetTaskObjectives(m_ProjInfo, m_ProjInfo.Tasks.SelectedTask);
			if (insaneparameter.Count == 1)
			{
				var res = new List<int>();
				m_ProjInfo.FillRowIndexLists_ObjImpr(insaneparameter.Item(0), iterationIndex, res, null);
				if (res.Count > 0)
				{
					// The last collected row index is taken and one is added, which puts it on the
					// 1-based protocol numbering that GridRowsColorReset compares against.
					// Example: res = {4, 9, 12} gives 13.
					_bestPointCallIndex = res[res.Count - 1] + 1;
				}
			}
		}

		/// <summary>
		/// Сброс цвета строк
		/// </summary>
		/// <param name="grid">Таблица в которой нужно сбросить цвет</param>
		/// <param name="iGridTop">Верхняя точка области</param>
		/// <param name="iGridLeft">Левая точка области</param>
		/// <param name="iGridBottom">Нижняя точка области</param>
		/// <param name="iGridRight">Правая точка области</param>
		/// <param name="iterationIndex">Индекс поколения</param>
		protected void GridRowsColorReset(nmGridCtl grid, int iGridTop, int iGridLeft, int iGridBottom, int iGridRight, int iterationIndex)
		{
			try
			{
				int iRowsCount, iRowFromAction, iColFromAction, iColsCount;

				// Если данные получить не удалось, то на выход 
				if (!nmGridCtl.GridToArrColorResetCoords(grid, iGridTop, iGridLeft, iGridBottom, iGridRight, out iRowsCount, out iColsCount, out iRowFromAction, out iColFromAction))
				{
					return;
				}

				// When the painted range starts at the placeholder row, start one row lower and
				// shorten the count. Example: start 0 with count 10 becomes start 1 with count 9.
				if (iRowFromAction == 0)
				{
					iRowFromAction = 1; // Пропускаем фиктивную строку
					iRowsCount--;
				}

				for (var i = iRowFromAction; i < iRowFromAction + iRowsCount; i++)
				{
					var backColor = grid.GridBackColor;
					var foreColor = grid.GridForeColor;

					var iProtocolIndex = ((int)(grid.ValueFromCell(i, 0)));
					// For the Pareto and objective-improvement grids, check starts true, so their
					// rows skip classification and are recoloured only when the filter excludes
					// them. A row is recoloured only when check ends up false.
					var check = grid == grdPareto || grid == grdObjImpr;

					var abnormal = false;
					if (!check)
					{
						// Precedence for the other grids: the best call point first, then Pareto
						// membership, then the abnormal check. A normal row sets check true and is
						// left alone unless the filter excludes it.
						if (grid == grdHistory && _bestPointCallIndex >= 0 && i > 0 && iProtocolIndex == _bestPointCallIndex)
						{
							backColor = nmGridConst.BackColorValuePareto;
							foreColor = nmGridConst.ForeColorValuePareto;
						}
						else if (isParetoRow(grid, i, iterationIndex))
						{
							backColor = nmGridConst.BackColorValuePareto;
							foreColor = nmGridConst.ForeColorValuePareto;
						}
						else
						{
							var retValue = grid.CheckRowValues(i);
							if (retValue == nmRowCheckRetVal.vrvAbnormal)
							{
								backColor = nmGridConst.BackColorValueAbnormal;
								foreColor = nmGridConst.ForeColorValueAbnormal;
								abnormal = true;
							}
							else
							{
								check = true;
							}
						}
					}

					// Abnormal rows skip the filter test, so they keep their abnormal colours even
					// when they fall outside the filter.
					if (!abnormal)
					{
						// Учет фильтра
						var ti = m_ProjInfo.Tasks.SelectedTask;
						// The 1-based protocol index becomes the 0-based position in CalcProtocol.
						// Out-of-range indices fail CheckBounds and skip the filter test.
						var cpIndex = iProtocolIndex - 1;
						if (ti.CalcProtocol.CheckBounds(cpIndex, false)) // Параметр <false> для права читать задачу
						{
							var cp = ti.CalcProtocol[cpIndex];
							if (ti.Filter != null && !ti.Filter.IsPntInFilterBound(cp.Protocol, ti.AccuracyOfConstraintsObjective))
							{
								// Не попадает в фильтр
								backColor = nmGridConst.BackColorNotIncludedInFilter;
								// Only the back colour marks a filtered-out row. The fore colour
								// stays as chosen above (the grid default, or the Pareto colour in
								// the best-point and Pareto cases).
								check = false;
							}
						}
					}

					if (!check)
					{
						// Colours the whole row width starting at the first column of the painted
						// area. Exceptions from the whole pass are caught and ignored.
						grid.Grid.ColorTo(i, i, iColFromAction, iColFromAction + grid.ColCount, backColor, foreColor);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void grds_AfterPaint(object sender, int iTop, int iLeft, int iBottom, int iRight)
		{
			var grid = (nmGridCtl)sender;
			// Recolours exactly the painted area, using the generation shown in the numeric box.
			GridRowsColorReset(grid, iTop, iLeft, iBottom, iRight, nudIterIndexValue);

			// Информационная панель обновляется только при скролле таблицы с результатами выполнения на вкладке "История значений"
			if (grid == grdHistory)
			{
				this.tableInfo.Refresh();
			}
		}

		private void ZoomReset()
		{
			// Resets zoom on every active chart, with redraw suspended and restored in finally.
			SetRedraw(false);
			try
			{
				foreach (var gr in graphUnion.ActiveCharts)
				{
					gr.ZoomReset();
				}
			}
			finally
			{
				SetRedraw(true);
			}
		}

		private void nmResultCtl_SizeChanged(object sender, EventArgs e)
		{
			// Only graph-only mode follows size changes. There the chart union takes the parent's
			// height minus 80; for example, a parent 600 high gives 520.
			if (_viewType != RestCurVisPresentation.vOnlyGraphVisible)
			{
				return;
			}
			SetRedraw(false);
			try
			{
				graphUnion.Height = graphUnion.Parent.Height - 80;
			}
			finally
			{
				SetRedraw(true);
			}
		}

		private void grdHistory_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Only mouse resizes in vertical header orientation rebuild the history tracks.
				// Programmatic resizes do not.
				if (nmGridHeaderOrientation.vghoVertical == grdHistory.HeaderOrientation && bMouseResize)
				{
					HistoryTracksUpdate(false);
				}
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}
		private void grdHistory_ColumnInfoChange(object sender)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// The grid view is refreshed before the tracks are rebuilt, so the tracks follow
				// the new column layout.
				grdHistory.GridUpdateView();
				HistoryTracksUpdate(false);
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}
		private void grdHistory_Scroll(object sender, ScrollEventArgs e)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Scrolling changes the visible history rows, so the tracks are rebuilt under the
				// write lock.
				HistoryTracksUpdate(false);
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		/// <summary>
		/// Изменились настройки графика. Идем сюда например при замене цвета
		/// </summary>
		private void graphUnion_OnGraphPropChanged(object sender, bool applyToAll)
		{
			// Returns while the UI is loading or graph settings are being saved. It also returns
			// when this handler is already running, which the flag below tracks and the finally
			// block clears.
			if (_bLoadUI) return;
			if (_SaveGraphSettings) return;
			if (_graphUnion_OnGraphPropChanged) return;
			_graphUnion_OnGraphPropChanged = true;
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				if (applyToAll)
				{
					// Переносим на другие графики настройки
					graphUnion.SetGraphSettings(m_ProjInfo.Tasks.SelectedTask.GraphSettings, 0);
				}
				CurrentTracksUpdate();
				// The view-graph bit is OR-ed in, so dirty bits that are already set stay set.
				nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.DirtyViewGraph;
				FireProjViewChanged();
			}
			finally
			{
				_graphUnion_OnGraphPropChanged = false;
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void graphUnion_OnGraphXYSelPoint(object sender, int iSelIndex)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Dispatches on the selected chart, not on the sender, which is why
				// graphUnion_SelectedChanged can call this with a null sender. The matching grid
				// row is selected, then that type's tracks are rebuilt.
				switch (graphUnion.Selected.DataSetType)
				{
					case nmGraphDataSetType.NumObjValues:
						SelPnt(grdHistory, iSelIndex);
						HistoryTracksUpdate(false);
						break;
					case nmGraphDataSetType.Objectives:
						SelPnt(grdObjImpr, iSelIndex);
						ObjImprTracksUpdate();
						break;
					case nmGraphDataSetType.Pareto:
						SelPnt(grdPareto, iSelIndex);
						ParetoTracksUpdate();
						break;
				}
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private bool graphUnion_OnNextPress()
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Returns OnNextPress's result while holding the write lock.
				return OnNextPress();
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private bool graphUnion_OnPrevPress()
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Returns OnPrevPress's result while holding the write lock.
				return OnPrevPress();
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private nmGridCtl graphUnion_OnRequestFilterGrid(object sender)
		{
			// Delegates without taking the project lock.
			return grds_QueryFilterGrid(sender);
		}

		private string graphUnion_OnRequestGraphString(object sender)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Returns the text for the selected chart's dataset type, and "ERROR" for any
				// other type.
				switch (graphUnion.Selected.DataSetType)
				{
					case nmGraphDataSetType.NumObjValues:
						return GetHistoryString();
					case nmGraphDataSetType.Objectives:
						return GetObjImprString();
					case nmGraphDataSetType.Pareto:
						return GetParetoString();
					default:
						return "ERROR";
				}
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void graphUnion_OnShowFilter(object sender)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// The filter dialog opens for the selected grid, and the graph settings are then
				// saved.
				grds_OnShowFilters(SelectedGrid); // Null-го не бывает
				SaveGraphSettings(false);
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void graphUnion_OnChangeDataSetType(object sender, nmGraphDataSetType dataSetType)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Without a selected chart there is nothing to retype or save.
				if (graphUnion.Selected == null)
				{
					return;
				}
				ChangeGraphDataSetType(graphUnion.Selected, dataSetType);
				SaveGraphSettings(false);
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void graphUnion_SelectedChanged(object sender)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				var gr = graphUnion.Selected;
				if (gr == null)
				{
					return;
				}
				// The patched dataset type is taken before any restore, so the value below comes
				// from the chart's type before restoration.
				nmGraphDataSetType dst = GraphDataSetTypePatch(gr.DataSetType);
				if (gr.m_GraphSettings == null)
				{
					// A chart without settings gets the saved entry at its own position in the
					// union from the task's Graps list.
					int index = graphUnion[gr];
					// Восстанавливаем
					nmGraphSettings gs = m_ProjInfo.Tasks.SelectedTask.GraphSettings.Graps[index];
					graphUnion.Selected.SetGraphSettings(gs);
					gr.DataSetType = dst; // Повторно сохраняем тип датасета, так как при восстановлении он мог получиться неправильно
				}
				// The tab follows the chart's dataset type, so the current grid, sort strings and
				// point selection below all refer to that tab.
				switch (gr.DataSetType)
				{
					case nmGraphDataSetType.Pareto:
						tabMain.SelectedTab = tabPareto;
						break;
					case nmGraphDataSetType.Objectives:
						tabMain.SelectedTab = tabObjImpr;
						break;
					case nmGraphDataSetType.NumObjValues:
						tabMain.SelectedTab = tabHistory;
						break;
				}
				SetCurrentGridAndGraph();
				SetSortStrings(); // Меняется направление сортировки на текущую диаграмму
				// Replays the chart's selected point into its grid and tracks. That handler takes
				// the write lock again while this method already holds it.
				graphUnion_OnGraphXYSelPoint(null, graphUnion.Selected.SelIndex);
				SaveGraphSettings(false);
			}
			catch (Exception exc)
			{
				// Errors are logged and not rethrown. The finally block still releases the lock.
				SharedLog.AddToLog("nmResultCtl.graphUnion_SelectedChanged", exc, true);
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void graphUnion_SettingChanged(object sender, string name)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists)
				{
					return;
				}
				var gr = graphUnion.Selected;
				if (gr == null)
				{
					return;
				}
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		/// <summary>
		/// Переключение режима(текущей и следующей) графиков
		/// </summary>
		private void graphUnion_ViewModeChanged(object sender, iosoGraphUnionCtl.Mode oldViewMode, iosoGraphUnionCtl.Mode newViewMode)
		{
			// Any change of mode rebuilds the chart union, whatever the old and new modes are.
			UpdateGraphUnion(true);
		}

		private void splitterViewMode_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// The split ratio is recorded only in grid-and-graph mode.
			if (_viewType != RestCurVisPresentation.vGridAndGraphVisible)
			{
				return;
			}
			// Stored as the chart's share of the parent height. Example: 300 of 500 gives 0.6. A
			// ratio above 1, such as 520 of 500, is stored as 0.9.
			_splitterViewModePositionPercentage = (double)graphUnion.Height / graphUnion.Parent.Height;
			if (_splitterViewModePositionPercentage > 1)
				_splitterViewModePositionPercentage = 0.9;
		}

		private void tsbViewMode_CheckedChanged(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				var tsbtn = (ToolStripButton)sender;
				// Disabled buttons are ignored.
				if (!tsbtn.Enabled)
				{
					return;
				}
				// The three mode buttons act as a radio group. Unchecking the only checked mode
				// button checks it again and stops, so one mode always stays selected.
				if (!tsbtn.Checked) // Переключение кнопок
				{
					if (tsbtn == tsbViewModeGrid ||
						tsbtn == tsbViewModeGridGraph ||
						tsbtn == tsbViewModeGraph)
					{
						if (!tsbViewModeGrid.Checked &&
							!tsbViewModeGridGraph.Checked &&
							!tsbViewModeGraph.Checked)
						{
							tsbtn.Checked = true;
							return;
						}
					}
				}
				// Checking a mode button clears the other two before setting ViewType. While they
				// are cleared, the newly checked button is still on, so the all-unchecked guard
				// above does not fire.
				if (tsbtn == tsbViewModeGrid)
				{
					if (tsbtn.Checked)
					{
						tsbViewModeGridGraph.Checked = tsbViewModeGraph.Checked = false;
						ViewType = RestCurVisPresentation.vGridVisible;
					}
				}
				else if (tsbtn == tsbViewModeGridGraph)
				{
					if (tsbtn.Checked)
					{
						tsbViewModeGrid.Checked = tsbViewModeGraph.Checked = false;
						ViewType = RestCurVisPresentation.vGridAndGraphVisible;
					}
				}
				else if (tsbtn == tsbViewModeGraph)
				{
					if (tsbtn.Checked)
					{
						tsbViewModeGrid.Checked = tsbViewModeGridGraph.Checked = false;
						ViewType = RestCurVisPresentation.vOnlyGraphVisible;
					}
				}
				else if (tsbtn == tsbViewModeTracks)
				{
					// The tracks button goes through IsTracksVisible, which collapses the panel
					// and stores the value in the task.
					IsTracksVisible = tsbtn.Checked;
				}
				// The track-watch checkbox is refreshed after any button change, using the task's
				// current tracks flag.
				chbxTrackWatch.Visible = (tabMain.SelectedTab == tabObjImpr || tabMain.SelectedTab == tabHistory) && IsTracksVisible;
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void tsbViewMode_EnabledChanged(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				var tsbtn = (ToolStripButton)sender;
				// A button that changes its enabled state loses its check, and the view-changed
				// notification is raised.
				if (tsbtn.Checked)
				{
					tsbtn.Checked = false;
				}
				FireProjViewChanged();
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void chbxTrackWatch_CheckedChanged(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Unchecking track watch clears the task's remembered visible-track indices for
				// both the objective-improvement and the history tracks, before both are redrawn.
				if (!chbxTrackWatch.Checked && m_ProjInfo != null)
				{
					var ti = m_ProjInfo.Tasks.SelectedTask;
					if (ti != null)
					{
						ti.ObjImprTrackVisibleIndexes.Clear();
						ti.HistoryTrackVisibleIndexes.Clear();
					}
				}
				ObjImprTracksUpdate(false);
				HistoryTracksUpdate(false);
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void graphTracks_FilterChanged(object sender)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// A filter change in the track graph is applied through the common filter-changed
				// path.
				OnFiltersChanged();
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void grdPareto_GridUpdateViewFinished(object sender)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Pareto tracks are rebuilt after every grid view update, whatever the header
				// orientation.
				ParetoTracksUpdate();
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void grdHistory_GridUpdateViewFinished(object sender)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// History tracks are rebuilt only in vertical header orientation.
				if (nmGridHeaderOrientation.vghoVertical == grdHistory.HeaderOrientation)
				{
					HistoryTracksUpdate(false);
				}
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private void grdObjImpr_GridUpdateViewFinished(object sender)
		{
			if (m_ProjInfo != null)
			{
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LockType_Write);
			}
			try
			{
				// Objective-improvement tracks are rebuilt only in vertical header orientation.
				if (nmGridHeaderOrientation.vghoVertical == grdObjImpr.HeaderOrientation)
				{
					ObjImprTracksUpdate();
				}
			}
			finally
			{
				if (m_ProjInfo != null)
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LockType_Write);
				}
			}
		}

		private bool timerMovieEnabled
		{
			get { return timerMovie.Enabled; }
			set
			{
				// The play/pause picture always matches the timer state after assignment.
				timerMovie.Enabled = value;
				pbPlayMove.Image = timerMovie.Enabled ? Properties.Resources.animation_pause : Properties.Resources.animation_play;
			}
		}

		private void pbPlayMove_Click(object sender, EventArgs e)
		{
			// Each click toggles playback.
			timerMovieEnabled = !timerMovieEnabled;
		}

		private void timerMovie_Tick(object sender, EventArgs e)
		{
			if (_ignoreChangeIterIndex) return;
			// Each tick moves forward by _iIntervalValue but never past Maximum. Example: value
			// 95, step 10, maximum 100 gives 100, and the next tick stops the timer and returns.
			if (nudIterIndexValue < nudIterIndex.Maximum)
			{
				if (nudIterIndexValue + _iIntervalValue > nudIterIndex.Maximum)
				{
					nudIterIndexValue = (int)nudIterIndex.Maximum;
				}
				else
				{
					nudIterIndexValue += _iIntervalValue;
				}
			}
			else
			{
				timerMovieEnabled = false;
				return;
			}
			// As in the manual handlers, the trackbar is synced under _ignoreChangeIterIndex so
			// its handler returns at once, and then the grids reload for the new generation.
			_ignoreChangeIterIndex = true;
			tbarIterValue = nudIterIndexValue;
			_ignoreChangeIterIndex = false;
			ChangeIterIndex(nudIterIndexValue);
		}
	}
}
