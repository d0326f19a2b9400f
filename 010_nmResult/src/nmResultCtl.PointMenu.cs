/*
 * Context-menu handlers, row navigation and toolbar actions for the result grids of this control,
 * all working against the selected task's calculation protocol. Each handler, when project info
 * exists, takes the GuiCalcProtocolLoad lock on entry and releases it on exit so the protocol is
 * not reloaded while a menu action reads it. Grid rows are tied to protocol points through column
 * 0 of the grid's value array, which holds a 1-based point number; subtracting one gives the index
 * into the selected task's CalcProtocol. Before a menu pops up, grds_ModifyMenuBeforePopUp
 * rebuilds the safe-files and external-viewer sub-menus and enables items from the current
 * selection and run state. The click handlers then copy points into parametric studies, the graph,
 * or subscribers of the point events, or launch external viewers for the result files.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;using nmMUI;using nmGridProtocol;
using nmGrid;
using nmShared;
namespace nmResult
{
  public partial class nmResultCtl
  {
    
    /// <summary>
    /// Rebuilds the recalculation parametric study from the selected row range and then asks
    /// subscribers to start the recalculation.
    /// </summary>
    private void grds_RecalcPointClick (object sender, EventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var loMenu = (ToolStripItem) sender;
        var _grd = GridFromMenuItem (loMenu);
        // The range is normalised, so the direction of the selection does not matter: Row=5,
        // RowSel=2 and Row=2, RowSel=5 both give rows 2 through 5.
        var iBegin = (_grd.Grid.Row <= _grd.Grid.RowSel ? _grd.Grid.Row : _grd.Grid.RowSel);
        var iEnd = (_grd.Grid.Row <= _grd.Grid.RowSel ? _grd.Grid.RowSel : _grd.Grid.Row);
        // Row 0 is not a point row, so a selection that ends at row 0 or above it does nothing.
        if (iEnd <= 0) return;
        //
        // Get Parametric Study for Recalc.
        //
        var loParametricTask = m_ProjInfo.GetParametricStudy_Recalc (true);
        //
        loParametricTask.ParamStudioProtocol.Clear();
        // The recalc study's protocol list has just been cleared, so after this loop it holds
        // exactly one copy per selected row, in grid order.
        for (var i = iBegin; i <= iEnd; i++)
        {
          // Column 0 holds the 1-based point number, so a cell value of 7 selects CalcProtocol
          // item 6.
          var idx = Convert.ToInt32 (((object[,]) _grd.ValueArr)[i, 0]) - 1;
          // A copy is taken so that the resets below leave the stored calculation result
          // untouched.
          var lo_OutProtocolPoint = m_ProjInfo.Tasks.SelectedTask.CalcProtocol.GetItem (idx).Protocol.CreateCopy();
          // The new output array has the same length as the old one but holds only nulls, so the
          // point keeps its inputs and loses its computed outputs.
          lo_OutProtocolPoint.OutParams = new object[((object[]) lo_OutProtocolPoint.OutParams).Length];
          // Synthetic values, the full-calculation flag and crash data are cleared so the point is
          // treated as not yet calculated.
          lo_OutProtocolPoint.SyntheticParams = null;
          lo_OutProtocolPoint.bFullCalculatedPoint = false;
          lo_OutProtocolPoint.Crash = null;
          loParametricTask.ParamStudioProtocol.Add (lo_OutProtocolPoint);
        }
        // The study is made current and the change is announced before the start request is
        // raised, so listeners see the prepared study when they react.
        m_ProjInfo.SetCurrentParametricStudy(loParametricTask);
        FireProjInfoChanged();
        RaiseOnStarParametricRecalcProcessInvited();
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Returns true only when the selection reaches past row 0, a graph is selected, and that graph
    /// draws as gpXYPlot.
    /// </summary>
    private bool IsPointAsUserMarkEnabled(nmGridCtl grid)
    {
      var iBegin = (grid.Grid.Row > grid.Grid.RowSel ? grid.Grid.RowSel : grid.Grid.Row);
      var iEnd = (grid.Grid.Row <= grid.Grid.RowSel ? grid.Grid.RowSel : grid.Grid.Row);

      if (iEnd <= 0) return false;
      var graph = graphUnion.Selected;
      if (graph == null) return false;
      if (graph.CurDrawType != nmProjInfo.GraphType.gpXYPlot && graph.CurDrawType != nmProjInfo.GraphType.gpXYPlot) return false;
      return true;
    }

    /// <summary>
    /// Сделать выделенную точку из таблицы результатов точкой пользователя
    /// </summary>
    private void grds_PointAsUserMarkClick (object sender, EventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var loMenu = (ToolStripItem) sender;
        var grid = GridFromMenuItem (loMenu);
        var iBegin = (grid.Grid.Row > grid.Grid.RowSel ? grid.Grid.RowSel : grid.Grid.Row);
        var iEnd = (grid.Grid.Row <= grid.Grid.RowSel ? grid.Grid.RowSel : grid.Grid.Row);
        if (iEnd <= 0) return;

        var graph = graphUnion.Selected;
        if (graph == null) return;

        // Only the first row of the normalised range is used, so with several rows selected the
        // topmost one becomes the user mark.
        int idx = Convert.ToInt32(((object[,])grid.ValueArr)[iBegin, 0]) - 1;
        //индекс точки в списке точек, которыми заполнялась таблица на вкладке результатов
        //из него получаем точку и передаем ее в нмГрафика
        var sourceProt = m_ProjInfo.Tasks.SelectedTask.CalcProtocol.GetItem(idx);
        var prot = sourceProt.Protocol.CreateCopy();

        // The graph receives its own copy of the point, not the instance held in CalcProtocol.
        graph.SetUserMarkPoint(prot);
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Raised with the current point's protocol and call index when the user asks to copy the point
    /// to the status view.
    /// </summary>
    public event SendProtocolPointEventHandler NeedCopyPointToStatus;
    /// <summary>
    /// Nothing is invoked when there are no subscribers; otherwise the handlers are called through
    /// MTDelegate.Invoke with this control as the sender.
    /// </summary>
    private void RaiseNeedCopyPointToStatus (nmProjInfo.nmProtocolPoint p, int callIndex)
    {
      if (NeedCopyPointToStatus != null)
        MTDelegate.Invoke (NeedCopyPointToStatus, this, p, callIndex);
    }

    /// <summary>
    /// Forwards the current point and its call index to NeedCopyPointToStatus subscribers; no event
    /// is raised when CurrentPoint is null.
    /// </summary>
    private void grds_PointToStatus (object sender, EventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        //нет выбранной задачи
        var p = CurrentPoint;
        if (p == null) return;

        RaiseNeedCopyPointToStatus (p.Protocol, p.CallIndex);
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Raised with the current point's protocol and call index when the user asks to copy the point
    /// to the initial point.
    /// </summary>
    public event SendProtocolPointEventHandler NeedCopyPointToInitialPoint;
    private void RaiseNeedCopyPointToInitialPoint (nmProjInfo.nmProtocolPoint p, int callIndex)
    {
      if (NeedCopyPointToInitialPoint != null)
        MTDelegate.Invoke (NeedCopyPointToInitialPoint, this, p, callIndex);
    }

    /// <summary>
    /// Same flow as grds_PointToStatus, but raises NeedCopyPointToInitialPoint.
    /// </summary>
    private void grds_PointToInitialPoint (object sender, EventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var p = CurrentPoint;
        if (p == null) return;
        RaiseNeedCopyPointToInitialPoint (p.Protocol, p.CallIndex);
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Requests a parametric study recalculation for the selected points
    /// </summary>
    public event OnStarParametricRecalcProcessInvitedEventHandler OnStarParametricRecalcProcessInvited;
    /// <summary>
    /// Invoked with an empty argument array; it is protected virtual, so derived controls can
    /// change how the request is sent.
    /// </summary>
    protected virtual void RaiseOnStarParametricRecalcProcessInvited ()
    {
      if (OnStarParametricRecalcProcessInvited != null)
        MTDelegate.Invoke (OnStarParametricRecalcProcessInvited, new object[]{});
    }

    /// <summary>
    /// Appends copies of the selected rows to a parametric study list; unlike the recalc action it
    /// does not clear the target list first, so repeated use adds points.
    /// </summary>
    private void grds_MenuItemCopyToParametricStudiesClick (object sender, EventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var loMenu = (ToolStripItem) sender;
        var _grd = GridFromMenuItem (loMenu);
        var iBegin = (_grd.Grid.Row <= _grd.Grid.RowSel ? _grd.Grid.Row : _grd.Grid.RowSel);
        var iEnd = (_grd.Grid.Row <= _grd.Grid.RowSel ? _grd.Grid.RowSel : _grd.Grid.Row);
        if (iEnd <= 0) return;
        //
        for (var i = iBegin; i <= iEnd; i++)
        {
          var idx = Convert.ToInt32 (((object[,]) _grd.ValueArr)[i, 0]) - 1;
          //индекс точки в списке точек, которыми заполнялась таблица на вкладке результатов
          //из него получаем точку и передаем ее в нмГрафика
          var pPoint = m_ProjInfo.Tasks.SelectedTask.CalcProtocol.GetItem(idx).Protocol;
          var _protocol = pPoint.CreateCopy();
          _protocol.OutParams = new object[((object[]) _protocol.OutParams).Length];
          _protocol.SyntheticParams = null;
          _protocol.bFullCalculatedPoint = false;
          _protocol.Crash = null;
          // Besides the resets used for recalculation, the copy is also marked as not in work.
          _protocol.IsPointInWork = false;
          //назначение списка пар-ких иссл-ий зависит о типа активного задания
          nmProjInfo.nmProtocolPointCln loParamStudioProtocol;
          // The target list is chosen again for each row; for the three listed ids the warning
          // appears once per selected row and the point goes to the default study, and for any
          // other id it goes to the project's current ParamStudioProtocol.
          switch (m_ProjInfo.idCurrentParamTask)
          {
            case 0xFFFFFFFC:
            case 0xFFFFFFFD:
            case 0xFFFFFFFE:
              {
                nmWinControls.nmMessageBox.ShowWarning("Текущее выбранное задание параметрии не предполагает добавления точек из этого протокола расчета.\r\nТочка будет добавлена в задание по умолчанию.");

                //в любом случае для точек из результатов расчета создавать новое задание нет смысла
                var defaultTask = m_ProjInfo.GetParametricStudy_Default(true);
                loParamStudioProtocol = defaultTask.ParamStudioProtocol;
                break;
              }

            default:
              {
                loParamStudioProtocol = m_ProjInfo.ParamStudioProtocol;
                break;
              }
          }
          loParamStudioProtocol.Add (_protocol);
        }
        // The change is announced once, after all rows have been added.
        FireProjInfoChanged();
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Adds a menu item that opens a file with the given viewer, labelled with the viewer's name
    /// or, if that is blank, its executable name; its click handler reads the file path from the
    /// parent item's Tag, so the parent must carry the path there.
    /// </summary>
    private ToolStripMenuItem mniAddViewer (ToolStripItemCollection menuItems, nmProjInfo.iosoResultViewerInfo viewer)
    {
      var newSubItem = new ToolStripMenuItem();
      newSubItem.Text = string.IsNullOrWhiteSpace(viewer.Name) ? viewer.ExeName : viewer.Name;
      newSubItem.Tag = viewer;
      newSubItem.Click += new EventHandler(mniExternalFilesViewClick2);
      menuItems.Add(newSubItem);
      return newSubItem;
    }

    /// <summary>
    /// Returns the call index written in column 0 of the grid's current row, or -1 when there is no
    /// project, no selected task, no data row, no current data row or no value array.
    /// </summary>
    private int getCallIndex(nmGridCtl grid)
    {
      if (m_ProjInfo == null
          || !m_ProjInfo.Tasks.SelectedExists
          || grid == null
          || grid.RowCount <= 1
          || grid.CurrentRowIndex <= 0
          || ((object[,])grid.ValueArr == null)) return -1;
      // This is a direct unboxing cast, so the cell must hold a boxed Int32, unlike the
      // Convert.ToInt32 reads used elsewhere.
      return (System.Int32)((object[,])grid.ValueArr)[grid.CurrentRowIndex, 0];
    }

    /// <summary>
    /// Rebuilds the external-viewer sub-menu, which is found by its localised text, from the files
    /// under the current call's safe-files folder; the sub-menu is hidden when the project has no
    /// result viewers.
    /// </summary>
    private void ModifyExternalFilesViewList(object sender, ContextMenuStrip mnu)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var mniSFVriewMain = (ToolStripMenuItem) nmContextMenuHelper.ItemByText(mnu, nmMUI.nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelExternalFilesView_Text);
        mniSFVriewMain.DropDownItems.Clear();
        mniSFVriewMain.Visible = m_ProjInfo.ResultViewerExists();
        if (!mniSFVriewMain.Visible) return;
        var task = m_ProjInfo.Tasks.SelectedTask;
        var grid = (nmGridCtl) sender;
        if (grid.RowCount > 1)
        {
          var folderPath = GetSafeFilesRootDirectoryPath(grid);
          if (Directory.Exists(folderPath))
          {
            // Only viewers flagged as used take part; the search key of each extension sub-menu is
            // the viewer's extension name.
            foreach (var viewer in m_ProjInfo.ResultViewers.Where(vr => vr.Used))
            {
              var _rootMenu = mniSFVriewMain.DropDownItems.Find(viewer.ExtName, false);      //найти, изменить или создать новый узел ссылающийся на эти файлы
              if (_rootMenu != null && _rootMenu.Length > 0)
              {
                foreach (var record in ((ToolStripMenuItem) _rootMenu[0]).DropDownItems)       //определить для данного стороннего вьювера файлы с его расширением
                {
                  mniAddViewer(((ToolStripMenuItem) record).DropDownItems, viewer);
                }
                continue;
              }

              var mniExFVmain = new ToolStripMenuItem();
              mniExFVmain.Text = mniExFVmain.Name = viewer.ExtName;
              //определить для данного стороннего вьювера файлы с его расширением
              foreach (nmProjInfo.nmModelInfo model in m_ProjInfo.Models)
              {
                // The search folder does not depend on the model, so each model that has safe
                // files gets entries for the same set of files, labelled with that model's name.
                if (model.SafeFiles != null && model.SafeFiles.Length != 0)
                {
                  var extFolderPath = folderPath;
                  if (Directory.Exists(extFolderPath))
                  {
                    //под этот пункт вложенного меню подвесить запуск нужного вьювера со всеми из них
                    string[] filesWithExtension = Directory.GetFiles(extFolderPath, "*." + viewer.ExtName, SearchOption.AllDirectories);
                    foreach (string fileFullPath in filesWithExtension)
                    {
                      var mniExFVsub = new ToolStripMenuItem();
                      mniExFVsub.Text = model.Name + " : " + Path.GetFileName(fileFullPath);
                      // The file item carries the full path, which mniExternalFilesView_Click and
                      // mniExternalFilesViewClick2 read.
                      mniExFVsub.Tag = fileFullPath;
                      mniExFVsub.Click += new EventHandler(mniExternalFilesView_Click);
                      mniAddViewer(mniExFVsub.DropDownItems, viewer);
                      // The extension item carries the viewer, which mniExternalFilesView_Click
                      // reads through OwnerItem when a file item is clicked directly.
                      mniExFVmain.Tag = viewer;
                      mniExFVmain.DropDownItems.Add(mniExFVsub);
                    }
                    if (mniExFVmain.DropDownItems.Count > 0)
                      mniSFVriewMain.DropDownItems.Add(mniExFVmain);
                  }
                }
              }
            }

            //убрать такие файлы, которым нет вьювера (расширения)
            foreach (var maniExFile in mniSFVriewMain.DropDownItems)
              foreach (var maniFile in ((ToolStripMenuItem) maniExFile).DropDownItems)
                if (((ToolStripMenuItem) maniFile).DropDownItems.Count == 1) ((ToolStripMenuItem) maniFile).DropDownItems.Clear();
          }
        }
        // The loop just above empties a file item's sub-menu when it holds a single viewer entry,
        // so such a file opens directly on click; the main item is enabled only if some extension
        // sub-menu remains.
        mniSFVriewMain.Enabled = mniSFVriewMain.DropDownItems.Count > 0;
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Starts the viewer's executable with ParamString formatted with the file path as {0}; for
    /// example a ParamString of "-open {0}" and file a.dat gives the arguments "-open a.dat". A
    /// failure to start is shown as an error that quotes the executable, the raw parameter string
    /// and the exception message.
    /// </summary>
    private void ShowResultViewer(nmProjInfo.iosoResultViewerInfo viewer, string resultFile)
    {
      try
      {
        System.Diagnostics.Process.Start(viewer.ExeName, string.Format(viewer.ParamString, resultFile));
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(string.Format("Cannot run process: {0}\r\nwith command line: {1}\r\nSustem message: {2}", viewer.ExeName, viewer.ParamString, ex.Message));
      }

    }

    /// <summary>
    /// Handles a viewer entry under a file item: the file path comes from the parent item's Tag and
    /// the viewer from this item's Tag.
    /// </summary>
    private void mniExternalFilesViewClick2(object sender, EventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var mnuItem = (ToolStripItem) sender;
        var filePath = (string) mnuItem.OwnerItem.Tag;
        var viewer = (nmProjInfo.iosoResultViewerInfo) mnuItem.Tag;
        ShowResultViewer(viewer, filePath);
      }
      catch (Exception)
      {
      }
      // Every exception is swallowed by the empty catch, so this unlock is reached on every path.
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Unlock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
    }

    /// <summary>
    /// Handles a file item clicked directly: the viewer comes from the parent extension item's Tag
    /// and the path from this item's Tag.
    /// </summary>
    private void mniExternalFilesView_Click(object sender, EventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var mnuItem = (ToolStripItem) sender;
        var viewer = (nmProjInfo.iosoResultViewerInfo) mnuItem.OwnerItem.Tag;
        ShowResultViewer(viewer, (string) mnuItem.Tag);
      }
      catch (Exception)
      {
      }
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Unlock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
    }

    /// <summary>
    /// Путь к папке в известном внешнем рабочем окружении для безопасных файлов модели, установленных для заданного вызова.
    /// </summary>
    /// <param name="gridRowIndex">Если задан, то номер строки грида, в которой описан номер вызова.</param>
    private string GetSafeFilesRootDirectoryPath(nmGridCtl grid, int gridRowIndex = -1)
    {
      // With a positive row index the call index is read from that row; otherwise the grid's
      // current row is used through getCallIndex, which may return -1.
      System.Int32 callIndex;
      if (gridRowIndex > 0)
        callIndex = (System.Int32)((object[,])grid.ValueArr)[gridRowIndex, 0];
      else
        callIndex = getCallIndex(grid);

      int iProtocolItem = callIndex - 1;
      var lpProtocolPoint = m_ProjInfo.Tasks.SelectedTask.CalcProtocol[iProtocolItem];
      return nmProjInfo.nmModelSafeFileInfo.GetRootDirectoryWorkPath(m_ProjInfo.Tasks.SelectedTask, callIndex);
    }

    /// <summary>
    /// Concurrent map from call index to folder path shared with tableInfo; the menu code here only
    /// checks whether a call index is present as a key.
    /// </summary>
    private System.Collections.Concurrent.ConcurrentDictionary<int, string> SafeFileFolderExistsMap
    {
      get { return this.tableInfo.SafeFileFolderExistsMap; }
    }
    
    /// <summary>
    /// Prepares the result grid's context menu just before it opens: rebuilds the safe-files and
    /// external-viewer sub-menus and sets which items are enabled.
    /// </summary>
    private void grds_ModifyMenuBeforePopUp(object sender, ContextMenuStrip mnu)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var miGridFieldSettings = nmContextMenuHelper.ItemByText(mnu, nmMUI.nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniGridFieldSettings_Text);
        // Grid field settings are available only while the grid shows vertical headers.
        if (miGridFieldSettings != null) miGridFieldSettings.Enabled = nmGridHeaderOrientation.Vertical == ((nmGridCtl) sender).HeaderOrientation;
        var mniSFViewMain = (ToolStripMenuItem) nmContextMenuHelper.ItemByText(mnu, nmMUI.nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelSafeFiles_Text);
        mniSFViewMain.DropDownItems.Clear();

        var task = m_ProjInfo.Tasks.SelectedTask;
        var grid = (nmGridCtl) sender;
        if (grid.RowCount > 1)
        {
          var folderPath = GetSafeFilesRootDirectoryPath(grid);
          var callIndex = getCallIndex(grid);
          
          var safeFileFolderExistsDict = this.SafeFileFolderExistsMap;
          // Safe-file entries are built only for calls that have a key in the shared map;
          // otherwise the safe-files sub-menu stays empty and is disabled.
          if (safeFileFolderExistsDict.ContainsKey(callIndex))
          {
            foreach (nmProjInfo.nmModelInfo model in m_ProjInfo.Models)
            {
              if (model.SafeFiles != null && model.SafeFiles.Length != 0)
              {
                var mniSFView = new ToolStripMenuItem(model.Name);
                foreach (var sffile in model.SafeFiles)
                {
                  var checkPath = nmProjInfo.nmModelSafeFileInfo.GetSafeFileDestinationFullPath(folderPath, sffile.Destination);
                  // An entry is added for each safe-file destination that exists on disk under the
                  // call's folder, with the destination text as its label.
                  if (File.Exists(checkPath)) mniSFView.DropDownItems.Add(sffile.Destination, null, grds_MenuItemModelSafeFilesClick);
                }
                if (mniSFView.DropDownItems.Count > 0)
                  mniSFViewMain.DropDownItems.Add(mniSFView);
              }
            }
          }

        }
        mniSFViewMain.Enabled = mniSFViewMain.DropDownItems.Count > 0;

        // The external-viewer sub-menu is rebuilt here, so it reflects the same grid row as the
        // safe-files sub-menu.
        ModifyExternalFilesViewList(sender, mnu);

        var mniCopyToParametricStudy = nmContextMenuHelper.ItemByText(mnu, nmMUI.nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToParametricStudies_Text);
        // Copying needs a selection that reaches past row 0; marking as abnormal and recalculation
        // also need that no task is running.
        if (mniCopyToParametricStudy != null) mniCopyToParametricStudy.Enabled = grid.Grid.Row > 0 || grid.Grid.RowSel > 0;

        var mniMarkAsAbnormal = nmContextMenuHelper.ItemByText(mnu, nmMUI.nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniMarkAsAbnormal_Text);
        if (mniMarkAsAbnormal != null) mniMarkAsAbnormal.Enabled = (grid.Grid.Row > 0 || grid.Grid.RowSel > 0) && !_bIsTaskRun;

        var mniRecalcPoint = nmContextMenuHelper.ItemByText(mnu, nmMUI.nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniRecalcPoint_Text);
        mniRecalcPoint.Enabled = (grid.Grid.Row > 0 || grid.Grid.RowSel > 0) && !_bIsTaskRun;

        var mniPointAsUserMark = nmContextMenuHelper.ItemByText(mnu, nmMUI.nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToUserMark_Text);
        // Whether the user mark item is enabled is delegated to IsPointAsUserMarkEnabled.
        mniPointAsUserMark.Enabled = IsPointAsUserMarkEnabled(grid);
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock (nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    #region UI Update And Control Behavior

    /// <summary>
    /// Moves the selected grid one row down, unless it is already on the last row (Rows - 1), and
    /// moves the selected graph to the same point; returns true only when the row moved, and false
    /// on any exception.
    /// </summary>
    private bool OnNextPress()
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var lGrid = SelectedGrid;
        if (lGrid == null) return false;
        var lb_Ret = false;

        if (lGrid.Grid.Row < lGrid.Grid.Rows - 1)
        {
          ++lGrid.Grid.Row;
          lGrid.Grid.RowSel = lGrid.Grid.Row;
          // Setting TopRow scrolls the grid so the new current row is the first visible one.
          if (!lGrid.Grid.get_RowIsVisible (lGrid.Grid.Row)) lGrid.Grid.TopRow = lGrid.Grid.Row;
          var nDrawIndex = Convert.ToInt32 (((object[,]) lGrid.ValueArr)[lGrid.Grid.Row, 0]);
          // The graph index is the row's 1-based point number minus one, the same mapping the menu
          // actions use.
          graphUnion.Selected.SelIndex = nDrawIndex - 1;
          graphUnion.SelectedUpdatePlot();
          if (lGrid.Grid.RowSel > 0)
          {
            graphUnion.SelectedSetRowNumber(lGrid.Grid.RowSel.ToString());
            // Row 1 is the first point row, so Prev is disabled there; with Rows=11, moving to row
            // 10 disables Next.
            graphUnion.SelectedSetEnabledPrev (lGrid.Grid.RowSel > 1);
            graphUnion.SelectedSetEnabledNext (lGrid.Grid.RowSel < lGrid.Grid.Rows - 1);
          }
          else
            graphUnion.SelectedSetSortingColName ("");
          lb_Ret = true;
        }
        //
        if (lGrid == grdPareto) ParetoTracksUpdate (true);
        if (lGrid == grdObjImpr) ObjImprTracksUpdate (true);
        if (lGrid == grdHistory) HistoryTracksUpdate (true);
        return lb_Ret;
      }
      catch
      {
        return false;
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Mirror of OnNextPress that moves one row up; it can reach row 0, and then the graph is given
    /// an empty sorting column name instead of a row number.
    /// </summary>
    private bool OnPrevPress()
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var lGrid = SelectedGrid;
        if (lGrid == null) return false;
        var lb_Ret = false;

        if (lGrid.Grid.Row > 0)
        {
          --lGrid.Grid.Row;
          lGrid.Grid.RowSel = lGrid.Grid.Row;
          if (!lGrid.Grid.get_RowIsVisible (lGrid.Grid.Row)) lGrid.Grid.TopRow = lGrid.Grid.Row;
          var nDrawIndex = Convert.ToInt32 (((object[,]) lGrid.ValueArr)[lGrid.Grid.Row, 0]);
          graphUnion.Selected.SelIndex = nDrawIndex - 1;
          graphUnion.SelectedUpdatePlot();
          if (lGrid.Grid.RowSel > 0)
          {
            graphUnion.SelectedSetRowNumber(lGrid.Grid.RowSel.ToString());
            graphUnion.SelectedSetEnabledPrev (lGrid.Grid.RowSel > 1);
            graphUnion.SelectedSetEnabledNext (lGrid.Grid.RowSel < lGrid.Grid.Rows - 1);
          }
          else
            graphUnion.SelectedSetSortingColName ("");
          lb_Ret = true;
        }
        if (lGrid == grdPareto) ParetoTracksUpdate (true);
        if (lGrid == grdObjImpr) ObjImprTracksUpdate (true);
        if (lGrid == grdHistory) HistoryTracksUpdate (true);
        return lb_Ret;
      }
      catch
      {
        return false;
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Refreshes the sort strings after a grid is sorted, unless no data set type is selected (its
    /// default value).
    /// </summary>
    private void grd_AfterSort(object sender)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var lOldDataSetType = SelectedDataSetType;
        if (lOldDataSetType == default(nmProjInfo.nmGraphDataSetType)) return;
        SetSortStrings();
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Stores the graph layout in the selected task: does nothing while the UI is loading, and sets
    /// _SaveGraphSettings for the duration of the save.
    /// </summary>
    private void SaveGraphSettings(bool raiseGraphUnionPropChangedEvent)
    {
      if (_bLoadUI) return;
      _SaveGraphSettings = true;
      try
      {
        graphUnion.SaveGraphSettings(raiseGraphUnionPropChangedEvent);
        if (m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists)
        {
          nmProjInfo.nmTaskInfo Task = m_ProjInfo.Tasks.SelectedTask;
          // View mode and selected graph index are written to the task so they can be restored
          // with it.
          Task.GraphSettings.ViewMode = (int)graphUnion.ViewMode;
          Task.GraphSettings.SelectedIndex = graphUnion.SelectedIndex;
        };
      }
      catch (Exception) { }
      // Exceptions are swallowed above, so the flag is always reset here.
      _SaveGraphSettings = false;
    }

    /// <summary>
    /// Dispatches the top toolbar buttons; nothing happens when no task is selected.
    /// </summary>
    private void tsTop_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        if (m_ProjInfo == null ||
            m_ProjInfo.Tasks == null ||
            m_ProjInfo.Tasks.Count <= 0 ||
            !m_ProjInfo.Tasks.SelectedExists)
          return;

        if (e.ClickedItem == tsbTopApproximator)
        {
          // The approximator request is raised on the active project with an empty string, false
          // and null.
          nmProjInfo.nmProjInfoCls.ActiveProject.RaiseNeedRunApproximizer(this, new nmProjInfo.nmProjInfoCls.NeedRunApproximizerEventArgs("", false, null));
          return;
        }

        if (e.ClickedItem == tsbTopSaveAsNew)
        {
          var newProfile = new nmProjInfo.ResultGUIProfile();
          var loTask = m_ProjInfo.Tasks.SelectedTask;

          var frm = new frmProfileName();
          frm.UniqueProfileName = GetUniqueName(loTask);
          frm.ResultGUIProfiles = loTask._arrResultGUIProfiles;
          // Cancelling the name dialog leaves the profile list unchanged.
          if (System.Windows.Forms.DialogResult.OK != frm.ShowDialog(this)) return;
          SaveGraphSettings(false);

          newProfile._sProfileUniqueName = frm.UniqueProfileName;
          // The value returned by Add becomes the current profile index, so the following
          // SaveResultUI call writes into the new profile.
          loTask._iCurResultGUIProfile = loTask._arrResultGUIProfiles.Add(newProfile);
          SaveResultUI(loTask.ID, loTask._iCurResultGUIProfile, true);
          LoadcbProfilies(loTask);
          return;
        }

        if (e.ClickedItem == tsbTopSave)
        {
          var loTask = m_ProjInfo.Tasks.SelectedTask;
          SaveGraphSettings(false);
          SaveResultUI(loTask.ID, loTask._iCurResultGUIProfile, true);
          return;
        }

        if (e.ClickedItem == tsbTopDeleteCurrent)
        {
          if (DialogResult.OK != nmWinControls.nmMessageBox.ShowQuestionOkCancel(nmMUI.nmMUISupport.nmParamStudiesCtl_DeleteTaskProfileСonfirmation, MessageBoxDefaultButton.Button1))
            return;

          var loTask = m_ProjInfo.Tasks.SelectedTask;

          // After removing the current profile, profile 0 becomes current and the combo box is
          // refilled.
          loTask._arrResultGUIProfiles.RemoveAt(loTask._iCurResultGUIProfile);
          loTask._iCurResultGUIProfile = 0;

          LoadcbProfilies(loTask);
          return;
        }
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// Loads the chosen UI profile for the selected task; does nothing while the UI is being loaded
    /// or saved, and turns redraw off during the reload to avoid repainting in between.
    /// </summary>
    private void cbProfilies_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        if (_bLoadUI || _bSaveUI) return;
        SetRedraw(false);

        LoadResultUI(m_ProjInfo.Tasks.SelectedTask.ID, cbProfilies.SelectedIndex);
        UpdateUI(true, false);
        var iProfile = cbProfilies.SelectedIndex;
        // Profile 0 cannot be deleted from the toolbar, because the delete button is disabled
        // whenever it is selected.
        tsbTopDeleteCurrent.Enabled = iProfile != 0;

        SetRedraw(true);
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    private void grdObjImpr_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        // The tracks are updated only for column resizes made with the mouse while the headers are
        // vertical.
        if (grdObjImpr.HeaderOrientation == nmGridHeaderOrientation.Vertical & bMouseResize) ObjImprTracksUpdate();
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    private void grdObjImpr_Scroll(object sender, ScrollEventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        // Tracks follow the grid's scroll position, so they are redrawn on every scroll.
        ObjImprTracksUpdate();
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    private void grdObjImpr_ColumnInfoChange(object sender)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        // The grid view is refreshed before the tracks, which are then drawn against the new
        // column layout.
        grdObjImpr.GridUpdateView();
        ObjImprTracksUpdate();
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    /// <summary>
    /// The first and last buttons move both the numeric iteration field and the track bar to their
    /// minimum or maximum; any other button changes nothing.
    /// </summary>
    private void pbIterIndexMove_Click(object sender, EventArgs e)
    {
      if (m_ProjInfo != null)
      {
        m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
      }
      try
      {
        var lButton = (Button) sender;
        if (lButton == pbIterIndexFirst)
        {
          nudIterIndexValue = (int) nudIterIndex.Minimum;
          tbarIterValue = tbarIter.Minimum;
          return;
        }
        if (lButton == pbIterIndexLast)
        {
          nudIterIndexValue = (int) nudIterIndex.Maximum;
          tbarIterValue = tbarIter.Maximum;
          return;
        }
      }
      finally
      {
        if (m_ProjInfo != null)
        {
          m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
        }
      }
    }

    #endregion
    
    /// <summary>
    /// предоставляет объект с интерфейсом IiosoGraphUnion, реализующим выбор режима отображения графика
    /// </summary>
    nmGraphs.iosoGraphUnionCtl.Mode nmGraphs.IiosoDataViewSupport.GraphUnionMode
    {
      // Exposes the graph union's view mode through the data-view interface.
      get { return graphUnion.ViewMode; }
      set
      {
        // Setting the same mode does nothing; switching to a higher mode value first calls
        // UpdateUI(true, true), and the new mode is then stored in the selected task's graph
        // settings.
        if (graphUnion.ViewMode == value) return;
        if (graphUnion.ViewMode < value) UpdateUI(true, true);
        graphUnion.ViewMode = value;
        m_ProjInfo.Tasks.SelectedTask.GraphSettings.ViewMode = (int) value;
      }
    }

    /// <summary>
    /// интерфейс управления представлением графика в Rest или Current
    /// </summary>
    nmProjInfo.RestCurVisPresentation nmGraphs.IiosoDataViewSupport.ViewType
    {
      // The interface property forwards to the private ViewType, so both go through the same
      // change check.
      get { return this.ViewType; }
      set { this.ViewType = value; }
    }

    private nmProjInfo.RestCurVisPresentation ViewType
    {
      get { return _viewType; }
      set
      {
        // UpdateViewType is called only when the value changes; this setter does not assign
        // _viewType itself.
        if (_viewType == value) return;
        UpdateViewType(value);
      }
    }

    /// <summary>
    /// показывать или нет предварительный просмоторщик - треки
    /// </summary>
    bool nmGraphs.IiosoDataViewSupport.IsTracksVisible
    {
      // Forwards to the control's own IsTracksVisible property.
      get { return this.IsTracksVisible; }
      set { this.IsTracksVisible = value; }
    }
  }
}
