/*
 * Handles the result control's grid context menus, row navigation, profile toolbar and track
 * refreshes, tying the grid rows to the selected task's calculation protocol and to the selected
 * graph in graphUnion. A grid row is tied to a protocol point through column 0 of ValueArr, which
 * holds a 1-based call index; most handlers subtract one before indexing CalcProtocol. Most
 * handlers take the project's core lock before touching shared state and release it afterwards,
 * mostly in a finally block. grds_ModifyMenuBeforePopUp rebuilds and enables the menu items before
 * each popup, including SAFE-file and external-viewer submenus. Those submenus carry file paths
 * and viewer descriptions in item Tag values, which the click handlers read back.
 */
using System;
using System.Collections.Concurrent;
using System.IO;

using System.Windows.Forms;

using nmTaskSetting;
using nmShared;
using nmSharedConst;
using nmGraphs;
using nmProjInfo;
using nmGrid;
using nmGridProtocol;

using nmMUI;
using nmWinControls;

namespace nmResult
{
	/// <summary>
	/// Summary description for nmResultCtl.
	/// </summary>
	public partial class nmResultCtl : System.Windows.Forms.UserControl, IDetailControl, IiosoDataViewSupport
	{
		#region nmProjInfo.ParametricTask Recalc

		/// <summary>
		/// Builds the recalculation parametric study from the selected grid rows, then asks
		/// listeners to start it. Row and RowSel may be in either order, so the smaller one is the
		/// first row and the larger one is the last.
		/// </summary>
		private void grds_RecalcPointClick(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				ToolStripItem menuItem_ = (ToolStripItem)sender;
				nmGridCtl grd = GridFromMenuItem(menuItem_);
				// Example: Row = 5 and RowSel = 2 give the rows 2 to 5. A last row of 0 or less
				// means no data row is selected, so nothing is changed.
				int nFirstRow_ = (grd.Grid.Row <= grd.Grid.RowSel) ? grd.Grid.Row : grd.Grid.RowSel;
				int nLastRow = (grd.Grid.Row <= grd.Grid.RowSel) ? grd.Grid.RowSel : grd.Grid.Row;
				if (nLastRow <= 0)
					return;
				nmProjInfo.nmParametricTask pt = m_ProjInfo.GetParametricStudy_Recalc(true);
				// The recalc study is emptied first, so it holds only the rows selected in this
				// call.
				pt.ParamStudioProtocol.Clear();
				for (int i = nFirstRow_; i <= nLastRow; i++)
				{
					// Column 0 holds the 1-based call index. A cell value of 7 selects
					// CalcProtocol item 6.
					int iCallIndex = Convert.ToInt32(((object[,])grd.ValueArr)[i, 0]) - 1;
					nmProjInfo.nmCalcProtocolPoint cpoint = m_ProjInfo.Tasks.SelectedTask.CalcProtocol.GetItem(iCallIndex);
					nmProjInfo.nmProtocolPoint p = cpoint.Protocol.CreateCopy();
					// The copy keeps its inputs but loses its results. OutParams becomes an empty
					// array of the same length, and the synthetic, crash and fully-calculated data
					// are cleared. All of this is done on the CreateCopy result, not on
					// cpoint.Protocol.
					p.OutParams = new object[p.OutParams.Length];
					p.SyntheticParams = null;
					p.bFullCalculatedPoint = false;
					p.Crash = null;
					pt.ParamStudioProtocol.Add(p);
				}
				// The prepared study is made current and the change is announced before the invite
				// event is raised. Listeners that start the run therefore see the new study.
				m_ProjInfo.SetCurrentParametricStudy(pt);
				FireProjInfoChanged();
				RaiseOnStarParametricRecalcProcessInvited();
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}

		#endregion

		#region UserMark

		/// <summary>
		/// Индикация корректности команды пункта контестного меню по выделенным строкам грида
		/// </summary>
		/// <param name="grid"></param>
		/// <returns></returns>
		private bool IsPointAsUserMarkEnabled(nmGridCtl grid)
		{
			// The menu item is allowed only when some data row is selected and the selected graph
			// is a scatter or time-history plot. With no selected graph it is disabled.
			int index1 = (grid.Grid.Row <= grid.Grid.RowSel) ? grid.Grid.Row : grid.Grid.RowSel;

			int index2 = (grid.Grid.Row <= grid.Grid.RowSel) ? grid.Grid.RowSel : grid.Grid.Row;
			if (index2 <= 0)
				return false;

			nmGraphCtl gc = graphUnion.Selected;
			if (gc == null)
				return false;
			if (gc.CurDrawType != GraphType.ScatterTwoOrThreeedim && gc.CurDrawType != GraphType.TimeHistory)
				return false;

			return true;
		}

		/// <summary>
		/// Копирование точки пользовательской отметки
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grds_PointAsUserMarkClick(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				ToolStripItem menuItem_ = (ToolStripItem)sender;
				nmGridCtl grd = GridFromMenuItem(menuItem_);
				// Only the first row of the selection is used, even when several rows are
				// selected.
				int index1 = (grd.Grid.Row <= grd.Grid.RowSel) ? grd.Grid.Row : grd.Grid.RowSel;
				if (((grd.Grid.Row <= grd.Grid.RowSel) ? grd.Grid.RowSel : grd.Grid.Row) <= 0)
					return;
				nmGraphCtl gc = graphUnion.Selected;
				if (gc == null)
					return;

				int iCallIndex = Convert.ToInt32(((object[,])grd.ValueArr)[index1, 0]) - 1;
				nmProjInfo.nmCalcProtocolPoint cpoint = m_ProjInfo.Tasks.SelectedTask.CalcProtocol.GetItem(iCallIndex);
				nmProjInfo.nmProtocolPoint p = cpoint.Protocol.CreateCopy();

				// The selected graph receives a copy of the protocol point, with its results kept,
				// as the user mark.
				gc.SetUserMarkPoint(p);
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}
		#endregion

		#region Send Out Protocol line to Status

		public event SendProtocolPointEventHandler NeedCopyPointToStatus;
		/// <summary>
		/// The event is invoked through MTDelegate, and only when it has subscribers.
		/// </summary>
		private void RaiseNeedCopyPointToStatus(nmProtocolPoint p, int callIndex)
		{
			if (NeedCopyPointToStatus != null)
				MTDelegate.Invoke(NeedCopyPointToStatus, this, p, callIndex);
		}
		private void grds_PointToStatus(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				ToolStripItem menuItem_ = (ToolStripItem)sender;
				nmGridCtl grd = GridFromMenuItem(menuItem_);
				// Like the user-mark command, this uses only the first selected row. It passes the
				// point and its CallIndex as stored in CalcProtocol, without making a copy.
				int nFirstRow_ = (grd.Grid.Row <= grd.Grid.RowSel) ? grd.Grid.Row : grd.Grid.RowSel;
				if (((grd.Grid.Row <= grd.Grid.RowSel) ? grd.Grid.RowSel : grd.Grid.Row) <= 0)
					return;

				int iCallIndex = Convert.ToInt32(((object[,])grd.ValueArr)[nFirstRow_, 0]) - 1;
				nmProjInfo.nmCalcProtocolPoint cpoint = m_ProjInfo.Tasks.SelectedTask.CalcProtocol.GetItem(iCallIndex);
				RaiseNeedCopyPointToStatus(cpoint.Protocol, cpoint.CallIndex);
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}
		#endregion

		#region Send Out for Parametric Recalc Invite

		public event OnStarParametricRecalcProcessInvitedEventHandler OnStarParametricRecalcProcessInvited;
		protected virtual void RaiseOnStarParametricRecalcProcessInvited()
		{
			if (OnStarParametricRecalcProcessInvited != null)
				MTDelegate.Invoke(OnStarParametricRecalcProcessInvited);
		}

		#endregion

		#region Send Out Protocol line to Parametrics Studioes

		/// <summary>
		/// Appends result-free copies of the selected rows to a parametric study protocol. Unlike
		/// the recalc command, it does not clear the target first and it also sets IsPointInWork to
		/// false.
		/// </summary>
		private void grds_MenuItemCopyToParametricStudiesClick(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				ToolStripItem menuItem_ = (ToolStripItem)sender;
				nmGridCtl grd = GridFromMenuItem(menuItem_);
				int nFirstRow_ = (grd.Grid.Row <= grd.Grid.RowSel) ? grd.Grid.Row : grd.Grid.RowSel;
				int nLastRow = (grd.Grid.Row <= grd.Grid.RowSel) ? grd.Grid.RowSel : grd.Grid.Row;
				if (nLastRow <= 0)
					return;
				for (int i = nFirstRow_; i <= nLastRow; i++)
				{
					int iCallIndex = Convert.ToInt32(((object[,])grd.ValueArr)[i, 0]) - 1;
					nmProjInfo.nmCalcProtocolPoint cpoint = m_ProjInfo.Tasks.SelectedTask.CalcProtocol.GetItem(iCallIndex);
					nmProjInfo.nmProtocolPoint p = cpoint.Protocol.CreateCopy();
					p.OutParams = new object[p.OutParams.Length];
					p.SyntheticParams = null;
					p.bFullCalculatedPoint = false;
					p.Crash = null;
					p.IsPointInWork = false;
					nmProjInfo.nmProtocolPointCln protocol = null;
					// Current task ids -2, -3 and -4 cannot take points from this protocol, so the
					// point goes to the default study instead. The warning appears once for each
					// selected row, because the switch runs inside the loop.
					switch ((int)m_ProjInfo.idCurrentParamTask)
					{
						case -4:
						case -3:
						case -2:
							nmMessageBox.ShowWarning("Текущее выбранное задание параметрии не предполагает добавления точек из этого протокола расчета.\r\nТочка будет добавлена в задание по умолчанию.");
							protocol = m_ProjInfo.GetParametricStudy_Default(true).ParamStudioProtocol;
							break;
						default:
							protocol = m_ProjInfo.ParamStudioProtocol;
							break;
					}

					protocol.Add(p);
				}
				FireProjInfoChanged();
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}

		#endregion

		#region Menu item custom external file viewer

		/// <summary>
		/// Adds one launcher item for a viewer. The caption falls back to ExeName when Name is
		/// blank. The click handler takes the file path from the parent item's Tag, so the parent
		/// must hold the path.
		/// </summary>
		private ToolStripMenuItem mniAddViewer(ToolStripItemCollection menuItems, nmProjInfo.iosoResultViewerInfo viewer)
		{
			ToolStripMenuItem mni = new ToolStripMenuItem();
			mni.Text = string.IsNullOrWhiteSpace(viewer.Name) ? viewer.ExeName : viewer.Name;
			mni.Tag = viewer;
			mni.Click += new EventHandler(mniExternalFilesViewClick2);
			menuItems.Add(mni);
			return mni;
		}

		/// <summary>
		/// Returns the raw 1-based call index of the current row, not decremented. It returns -1
		/// when there is no project or selected task, no grid, at most one grid row, a current row
		/// of 0 or less, or no value array.
		/// </summary>
		private int getCallIndex(nmGridCtl grid)
		{
			if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists || 
				grid == null || grid.RowCount <= 1 ||
				grid.CurrentRowIndex <= 0 ||
				grid.ValueArr == null)
				return -1;

			return (int)((object[,])grid.ValueArr)[grid.CurrentRowIndex, 0];
		}
		/// <summary>
		/// Определение сисок файлов для пользователской программы просмотра SAFE-файлов
		/// Показываем файлы только после расчета
		/// В списках файлов только те файлы, которые будут заявленны в списге SAFE-файлов
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="mnu"></param>
		private void ModifyExternalFilesViewList(object sender, ContextMenuStrip mnu)
		{
			// Rebuilds the external-viewer submenu. Its layout is extension item (Name = ExtName,
			// Tag = viewer), then file item (Tag = full path), then one launcher per viewer of
			// that extension. The whole entry is hidden when no result viewer exists.
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{

				ToolStripMenuItem mniViewFiles = (ToolStripMenuItem)nmContextMenuHelper.ItemByText(
					mnu,
					nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelExternalFilesView_Text);
				mniViewFiles.DropDownItems.Clear();
				mniViewFiles.Visible = m_ProjInfo.ResultViewerExists();
				if (!mniViewFiles.Visible)
					return;

				nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;
				nmGridCtl grid = (nmGridCtl)sender;

				#region test exists SAFE files

				if (grid.RowCount > 1)
				{
					string workPath = GetSafeFilesRootDirectoryPath(grid);
					if (!string.IsNullOrEmpty(workPath) && Directory.Exists(workPath))
					{
						foreach (var viewer in m_ProjInfo.ResultViewers)
						{
							if (!viewer.Used)
								continue;

							// Find matches the Name set below. A second viewer with an already
							// listed extension is therefore added as another launcher under every
							// file item of that extension, rather than creating a second extension
							// item.
							var extensionItems = mniViewFiles.DropDownItems.Find(viewer.ExtName, false);
							ToolStripMenuItem mniThisExtViewer;
							if (extensionItems != null && extensionItems.Length > 0)
							{
								foreach (var node in ((ToolStripMenuItem)extensionItems[0]).DropDownItems)
									mniAddViewer(((ToolStripMenuItem)node).DropDownItems, viewer);
								continue;
							}
							mniThisExtViewer = new ToolStripMenuItem();
							mniThisExtViewer.Text = mniThisExtViewer.Name = viewer.ExtName;
							// The folder is scanned again for each model that has SAFE files, so
							// the same files are listed once per such model. Example: two such
							// models and three matching files give six file items, each captioned
							// "model : file".
							foreach (nmModelInfo model in m_ProjInfo.Models)
							{
								if (model.SafeFiles != null && model.SafeFiles.Length > 0 && Directory.Exists(workPath))
								{
									string[] resultFiles = Directory.GetFiles(workPath, "*." + viewer.ExtName, SearchOption.AllDirectories);
									foreach (string resultFile in resultFiles)
									{
										ToolStripMenuItem mni = new ToolStripMenuItem();
										mni.Text = model.Name + " : " + Path.GetFileName(resultFile);
										mni.Tag = resultFile;
										mni.Click += new EventHandler(mniExternalFilesView_Click);
										mniAddViewer(mni.DropDownItems, viewer);
										mniThisExtViewer.Tag = viewer;
										mniThisExtViewer.DropDownItems.Add(mni);
									}
									if (mniThisExtViewer.DropDownItems.Count > 0)
										mniViewFiles.DropDownItems.Add(mniThisExtViewer);
								}
							}
						}
						// File items with a single launcher lose their submenu. Clicking such a
						// file item then opens it directly with the viewer stored on its extension
						// item.
						foreach (var node in mniViewFiles.DropDownItems)
						{
							foreach (ToolStripMenuItem mni in ((ToolStripMenuItem)node).DropDownItems)
							{
								if (mni.DropDownItems.Count == 1)
									mni.DropDownItems.Clear();
							}
						}
					}
				}
				#endregion
				// The entry stays visible but is disabled when no file was found for any used
				// viewer.
				mniViewFiles.Enabled = mniViewFiles.DropDownItems.Count > 0;
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}

		private void ShowResultViewer(nmProjInfo.iosoResultViewerInfo viewer, string resultFile)
		{
			try
			{
				// ParamString is a format string, and {0} is replaced by the full path of the
				// result file. Any failure to start the process is reported as an error message
				// and is not rethrown.
				System.Diagnostics.Process.Start(
					viewer.ExeName,
					string.Format(viewer.ParamString, resultFile));
			}
			catch (System.Exception ex)
			{
				nmMessageBox.ShowError(string.Format(
					"Cannot run process: {0}\r\nwith command line: {1}\r\nSustem message: {2}",
					viewer.ExeName, viewer.ParamString, ex.Message));
			}
		}
		/// <summary>
		/// Launcher item: the viewer comes from its own Tag and the file path from its parent file
		/// item. The catch swallows every exception, so the unlock after it is still reached.
		/// </summary>
		private void mniExternalFilesViewClick2(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				ToolStripMenuItem mni = (ToolStripMenuItem)sender;

				string resultFile = ((string)mni.OwnerItem.Tag);
				nmProjInfo.iosoResultViewerInfo viewer = ((nmProjInfo.iosoResultViewerInfo)mni.Tag);

				ShowResultViewer(viewer, resultFile);
			}
			catch (Exception)
			{
			}
			m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
		}
		/// <summary>
		/// Direct click on a file item whose launcher submenu was collapsed. The viewer is read
		/// from the parent extension item's Tag.
		/// </summary>
		private void mniExternalFilesView_Click(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				ToolStripMenuItem mni = (ToolStripMenuItem)sender;
				nmProjInfo.iosoResultViewerInfo viewer = (nmProjInfo.iosoResultViewerInfo)mni.OwnerItem.Tag;

				ShowResultViewer(viewer, (string)mni.Tag);
			}
			catch (Exception)
			{
			}
			m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
		}

		/// <summary>
		/// Uses the given row when gridRowIndex is positive, and otherwise the current row. The
		/// index is decremented to read CalcProtocol and incremented back, so
		/// GetRootDirectoryWorkPath receives the 1-based value. Example: a cell value of 4 reads
		/// CalcProtocol[3] and passes 4.
		/// </summary>
		private string GetSafeFilesRootDirectoryPath(
			nmGridCtl grid, 
			int gridRowIndex = -1)
		{
			int iCallIndex;
			if (gridRowIndex > 0)
				iCallIndex = (int)((object[,])grid.ValueArr)[gridRowIndex, 0];
			else
				iCallIndex = getCallIndex(grid);
			--iCallIndex;
			nmProjInfo.nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;
			nmProjInfo.nmProtocolPoint ptsel = ti.CalcProtocol[iCallIndex];
			return nmModelSafeFileInfo.GetRootDirectoryWorkPath(ti, iCallIndex + 1);
		}

		/// <summary>
		/// Keyed by the raw 1-based call index from getCallIndex, and backed by tableInfo's shared
		/// map.
		/// </summary>
		private ConcurrentDictionary<int, string> SafeFileFolderExistsMap { get { return tableInfo.SafeFileFolderExistsMap; } }

		/// <summary>
		/// Runs before a grid context menu opens and sets the content and enabled state of each
		/// menu item for the current selection.
		/// </summary>
		private void grds_ModifyMenuBeforePopUp(object sender, ContextMenuStrip mnu)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				var itemRows = nmContextMenuHelper.ItemByText(
					mnu,
					nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniGridFieldSettings_Text);
				// Field settings are offered only for grids with vertical headers.
				if (itemRows != null)
					itemRows.Enabled = nmGridHeaderOrientation.Vertical ==
						((nmGridCtl)sender).HeaderOrientation;

				ToolStripMenuItem mniModelProgFiles = (ToolStripMenuItem)nmContextMenuHelper.ItemByText(
					mnu,
					nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelSafeFiles_Text);
				mniModelProgFiles.DropDownItems.Clear();

				nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;
				nmGridCtl grid = (nmGridCtl)sender;

				#region test exists SAFE files

				if (grid.RowCount > 1)
				{
					string resultDir = GetSafeFilesRootDirectoryPath(grid);
					int iCallIndex = getCallIndex(grid);
					// SAFE-file entries appear only for call indexes recorded in the map. Each
					// model then gets a submenu listing only the Destination files that exist
					// under this row's result folder.
					if (SafeFileFolderExistsMap.ContainsKey(iCallIndex))
					{
						foreach (nmModelInfo model in m_ProjInfo.Models)
						{
							if (model.SafeFiles != null && model.SafeFiles.Length > 0)
							{
								ToolStripMenuItem mni = new ToolStripMenuItem(model.Name);
								foreach (nmModelSafeFileInfo safeInfo in model.SafeFiles)
								{
									string checkFile_ = nmModelSafeFileInfo.GetSafeFileDestinationFullPath(resultDir, safeInfo.Destination);
									if (File.Exists(checkFile_))
										mni.DropDownItems.Add(safeInfo.Destination, null, new EventHandler(grds_MenuItemModelSafeFilesClick));
								}
								if (mni.DropDownItems.Count > 0)
									mniModelProgFiles.DropDownItems.Add(mni);
							}
						}
					}
				}
				#endregion
				mniModelProgFiles.Enabled = mniModelProgFiles.DropDownItems.Count > 0;

				// The external-viewer submenu is rebuilt on each popup, after the SAFE-file items.
				ModifyExternalFilesViewList(sender, mnu);

				var itemPush = nmContextMenuHelper.ItemByText(
						mnu,
						nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToParametricStudies_Text);

				if (itemPush != null)
					itemPush.Enabled = (grid.Grid.Row > 0) || (grid.Grid.RowSel > 0);

				var itemAbnormal = nmContextMenuHelper.ItemByText(
						mnu,
						nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniMarkAsAbnormal_Text);

				if (itemAbnormal != null)
					itemAbnormal.Enabled = ((grid.Grid.Row > 0) || (grid.Grid.RowSel > 0)) && !_bIsTaskRun;

				var item = nmContextMenuHelper.ItemByText(
						mnu,
						nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniRecalcPoint_Text);

				item.Enabled = ((grid.Grid.Row > 0) || (grid.Grid.RowSel > 0)) && !_bIsTaskRun;

				item = nmContextMenuHelper.ItemByText(
						mnu,
						nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToUserMark_Text);

				item.Enabled = IsPointAsUserMarkEnabled(grid);
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}

		#endregion
		#region Next press
		/// <summary>
		/// Moves the selected grid one row down, scrolls it into view and selects the matching
		/// point on the selected graph. It returns false when nothing moved or when an exception
		/// occurs.
		/// </summary>
		private bool OnNextPress()
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{

				nmGridCtl gc = SelectedGrid;

				if (gc == null)
					return false;

				bool res = false;
				// Rows - 1 is the last row index, so no move happens from the last row.
				if (gc.Grid.Row < gc.Grid.Rows - 1)
				{
					int iPoint;
					gc.Grid.Row += 1;
					// The selection is collapsed to the single new row.
					gc.Grid.RowSel = gc.Grid.Row;
					if (!gc.Grid.get_RowIsVisible(gc.Grid.Row))
						gc.Grid.TopRow = gc.Grid.Row;
					iPoint = Convert.ToInt32(((object[,])gc.ValueArr)[gc.Grid.Row, 0]);
					// The 1-based call index becomes the graph's 0-based SelIndex.
					graphUnion.Selected.SelIndex = iPoint - 1;
					graphUnion.SelectedUpdatePlot();
					if (gc.Grid.RowSel > 0)
					{
						graphUnion.SelectedSetRowNumber(gc.Grid.RowSel.ToString());
						graphUnion.SelectedSetEnabledPrev(gc.Grid.RowSel > 1);
						// Example: with Rows = 10, a move to row 9 disables Next, because 9 < 9 is
						// false, and enables Prev.
						graphUnion.SelectedSetEnabledNext((gc.Grid.RowSel < gc.Grid.Rows - 1));
					}
					else
						graphUnion.SelectedSetSortingColName("");
					res = true;
				}
				// Tracks for the Pareto, objective-improvement and history grids are refreshed
				// even when the row did not move.
				if (gc == grdPareto)
					ParetoTracksUpdate(true);
				if (gc == grdObjImpr)
					ObjImprTracksUpdate(true);
				if (gc == grdHistory)
					HistoryTracksUpdate(true);

				return res;
			}
			catch
			{
				return false;
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}
		#endregion
		#region Prev press
		private bool OnPrevPress()
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				nmGridCtl gc = SelectedGrid;

				if (gc == null)
					return false;

				bool res = false;
				// From row 1 the move reaches row 0. RowSel is then 0, so the else branch below
				// clears the graph's sorting column name instead of setting the row number.
				if (gc.Grid.Row > 0)
				{
					int iPoint;
					gc.Grid.Row -= 1;
					gc.Grid.RowSel = gc.Grid.Row;
					if (!gc.Grid.get_RowIsVisible(gc.Grid.Row))
						gc.Grid.TopRow = gc.Grid.Row;
					iPoint = Convert.ToInt32(((object[,])gc.ValueArr)[gc.Grid.Row, 0]);
					graphUnion.Selected.SelIndex = iPoint - 1;
					graphUnion.SelectedUpdatePlot();
					if (gc.Grid.RowSel > 0)
					{
						graphUnion.SelectedSetRowNumber(gc.Grid.RowSel.ToString());
						graphUnion.SelectedSetEnabledPrev(gc.Grid.RowSel > 1);
						graphUnion.SelectedSetEnabledNext((gc.Grid.RowSel < gc.Grid.Rows - 1));
					}
					else
						graphUnion.SelectedSetSortingColName("");
					res = true;
				}
				if (gc == grdPareto)
					ParetoTracksUpdate(true);
				if (gc == grdObjImpr)
					ObjImprTracksUpdate(true);
				if (gc == grdHistory)
					HistoryTracksUpdate(true);
				return res;
			}
			catch
			{
				return false;
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}
		#endregion
		#region Grid AfterSort
		private void grd_AfterSort(object sender)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				nmGraphDataSetType ds = SelectedDataSetType;

				// Sort strings are not refreshed for the Current data set.
				if (ds == nmGraphDataSetType.Current)
					return;

				SetSortStrings();
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}
		#endregion

		#region Save Graph Settings
		private void SaveGraphSettings(bool raiseGraphUnionPropChangedEvent)
		{
			// Nothing is saved while the UI is loading. _SaveGraphSettings is true for the
			// duration of the save, and the catch lets the reset after it run even on failure.
			if (_bLoadUI)
				return;
			_SaveGraphSettings = true;
			try
			{
				graphUnion.SaveGraphSettings(raiseGraphUnionPropChangedEvent);

				if (m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists)
				{
					nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;
					// The view mode is stored as an int, together with the selected graph index,
					// on the selected task.
					ti.GraphSettings.ViewMode = (int)graphUnion.ViewMode;
					ti.GraphSettings.SelectedIndex = graphUnion.SelectedIndex;
				}
			}
			catch (Exception)
			{
			}
			_SaveGraphSettings = false;
		}

		#endregion
		#region Profiles Managment
		private void tsTop_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{

				// No toolbar command runs without a selected task. Because of the lock, this check
				// comes after the lock is taken.
				if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || !m_ProjInfo.Tasks.SelectedExists)
					return;

					if (e.ClickedItem == tsbTopApproximator)
					{
						// The approximator is requested through the active project with an empty
						// argument.
						nmProjInfoCls.NeedRunApproximizerEventArgs args = new nmProjInfoCls.NeedRunApproximizerEventArgs(string.Empty);
						nmProjInfoCls.ActiveProject.RaiseNeedRunApproximizer(this, args);
					}
					else if (e.ClickedItem == tsbTopSaveAsNew)
				{
					ResultGUIProfile profile = new ResultGUIProfile();
					nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;
					frmProfileName frm = new frmProfileName();
					frm.UniqueProfileName = GetUniqueName(ti);
					frm.ResultGUIProfiles = ti._arrResultGUIProfiles;
					if (DialogResult.OK != frm.ShowDialog(this))
						return;
					// Graph settings are written to the task before SaveResultUI stores the
					// profile. The index returned by Add becomes the current profile.
					SaveGraphSettings(false);
					profile._sProfileUniqueName = frm.UniqueProfileName;
					ti._iCurResultGUIProfile = ti._arrResultGUIProfiles.Add(profile);
					SaveResultUI(ti.ID, ti._iCurResultGUIProfile, true);
					LoadcbProfilies(m_ProjInfo.Tasks.SelectedTask);
				}
				else if (e.ClickedItem == tsbTopSave)
				{
					nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;
					SaveGraphSettings(false);
					SaveResultUI(ti.ID, ti._iCurResultGUIProfile, true);
				}
				else if (e.ClickedItem == tsbTopDeleteCurrent)
				{
					if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel(nmMUISupport.nmParamStudiesCtl_DeleteTaskProfileСonfirmation,
						MessageBoxDefaultButton.Button1
						))
						return;
					nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;
					// After deletion the current profile resets to index 0. That first profile
					// cannot be deleted, because the combo handler disables deletion at index 0.
					ti._arrResultGUIProfiles.RemoveAt(ti._iCurResultGUIProfile);
					ti._iCurResultGUIProfile = 0;
					LoadcbProfilies(ti);
				}
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}
		private void cbProfilies_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				// Changes made while the UI is loading or saving are ignored, so refilling the
				// combo does not start another load.
				if (_bLoadUI || _bSaveUI)
					return;
				// Redraw is suspended while the chosen profile is loaded and the UI is updated,
				// and is restored afterwards.
				SetRedraw(false);
				LoadResultUI(m_ProjInfo.Tasks.SelectedTask.ID, cbProfilies.SelectedIndex);
				UpdateUI(true, false);
				tsbTopDeleteCurrent.Enabled = cbProfilies.SelectedIndex != 0;
				SetRedraw(true);
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}
		#endregion
		#region ObjImpr tracks
		private void grdObjImpr_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				// Tracks are recomputed only for vertical headers and for resizes made with the
				// mouse.
				if (grdObjImpr.HeaderOrientation == nmGridHeaderOrientation.Vertical && bMouseResize)
					ObjImprTracksUpdate();
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}

		private void grdObjImpr_Scroll(object sender, ScrollEventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				ObjImprTracksUpdate();
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}

		private void grdObjImpr_ColumnInfoChange(object sender)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				// The grid view is updated first, so the tracks are computed from the new column
				// layout.
				grdObjImpr.GridUpdateView();
				ObjImprTracksUpdate();
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}
		#endregion
		private void pbIterIndexMove_Click(object sender, EventArgs e)
		{
			if (m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.nmplCore);
			try
			{
				Button butt = (Button)sender;

				// The First and Last buttons move both the numeric field and the track bar to
				// their minimum or maximum. Any other button changes nothing.
				if (butt == pbIterIndexFirst)
				{
					nudIterIndexValue = (int)nudIterIndex.Minimum;
					tbarIterValue = tbarIter.Minimum;
				}
				else if (butt == pbIterIndexLast)
				{
					nudIterIndexValue = (int)nudIterIndex.Maximum;
					tbarIterValue = tbarIter.Maximum;
				}
			}
			finally
			{
				m_ProjInfo?.LockObject.Unlock(nmProjInfoLockType.nmplCore);
			}
		}

		#region IiosoDataViewSupport

		/// <summary>
		/// Implements iosoGraphUnionCtl.Mode property
		/// </summary>
		nmGraphs.iosoGraphUnionCtl.Mode IiosoDataViewSupport.GraphUnionMode
		{
			get { return graphUnion.ViewMode; }
			set
			{
				if (graphUnion.ViewMode == value)
					return;
				graphUnion.ViewMode = value;
			}
		}

		RestCurVisPresentation IiosoDataViewSupport.ViewType
		{
			get { return ViewType; }
			set { ViewType = value; }
		}

		private RestCurVisPresentation ViewType
		{
			get { return this._viewType; }
			set
			{
				// Nothing happens when the view type is unchanged. Otherwise UpdateViewType
				// applies the new value.
				if (_viewType == value)
					return;
				UpdateViewType(value);
			}
		}

		bool IiosoDataViewSupport.IsTracksVisible
		{
			get { return IsTracksVisible; }
			set { IsTracksVisible = value; }
		}
		#endregion
	}
}
