/*
 * Shows every parameter of each model's input and output data files as one grid row, lets the user
 * edit layout and format fields in place, and writes accepted edits back to the parameter objects.
 * SetProjInfo and the ShowingParamFilter setter rebuild all rows through FillGrid, which walks the
 * models and calls AddRow for each parameter; UpdateRowCells then fills the cells and uses
 * IsEnabledField to lock the ones that do not apply. CellBeginEdit saves the old value and
 * CellEndEdit routes the new one to an Apply* helper. For standard and Mathcad models, that helper
 * loads a parameter property dialog through InitParamDlg, which is not shown, pushes the value
 * into it and lets SelectParam validate it before copying it to the parameter; a rejected value is
 * put back. Checkbox columns go through CellContentClick instead. Accepted changes raise
 * CurrentParamDataChanged, and moving to another row raises CurrentParamChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmProjInfo;
using nmSharedConst;
using nmShared;
using nmWinControls;
using nmMUI;
using iosoLog;
using nmProjSettings.plm;

namespace nmProjSettings {
  public partial class iosoProjParamsGridCtl : UserControl {
    /// <summary>
    /// Binds a grid row to its model, data file and parameter; AddRow stores one in each row's Tag,
    /// and the rest of the control casts Tag to this type.
    /// </summary>
    private class RowParamInfo {
      public nmModelInfo m;
      public nmDataFileInfo f;
      public nmFileParamInfo p;

      public RowParamInfo() : this(null, null, null) { }
      public RowParamInfo(nmModelInfo m,  nmDataFileInfo f, nmFileParamInfo p) {
        this.m = m;
        this.f = f;
        this.p = p;
      }
    };

    /// <summary>
    /// Either parameter is null when its row is null or has no Tag.
    /// </summary>
    public delegate void CurrentParamChangedEventHandler(object sender, nmFileParamInfo oldParam, nmFileParamInfo newParam);
    public event CurrentParamChangedEventHandler CurrentParamChanged;
    /// <summary>
    /// Passes the parameters of both rows. CheckBeforeChangeProjSettings passes the same row twice,
    /// so listeners can get identical old and new values as a refresh signal.
    /// </summary>
    private void RaiseCurrentParamChanged(DataGridViewRow oldRow, DataGridViewRow newRow) {
      if (CurrentParamChanged == null) return;
      CurrentParamChanged(this,
         (oldRow == null || oldRow.Tag == null) ? null : ((RowParamInfo)oldRow.Tag).p,
         (newRow == null || newRow.Tag == null) ? null : ((RowParamInfo)newRow.Tag).p
        );
    }

    /// <summary>
    /// Raised after an edit has been written into the parameter and its row redrawn.
    /// </summary>
    public event EventHandler CurrentParamDataChanged;
    private void RaiseCurrentParamDataChanged() {
      if (CurrentParamDataChanged == null) return;
      CurrentParamDataChanged(this, new EventArgs());
    }

    private nmProjInfoCls _projInfo;
    private nmRedrawDriver _redrawDriver;
    /// <summary>
    /// Zero means no element filter. Otherwise only rows whose model ID or file ID equals it are
    /// visible; the other rows are still added, but hidden.
    /// </summary>
    private uint _showOnlyElemID;
    /// <summary>
    /// True while AddRow runs, so that RowEnter events caused by adding rows do not raise
    /// CurrentParamChanged.
    /// </summary>
    private bool _addRow_Called;
    /// <summary>
    /// Cell value captured in CellBeginEdit; used to detect an unchanged edit and to restore the
    /// cell when an edit is refused or fails validation.
    /// </summary>
    private object _oldCellVal;
    /// <summary>
    /// RefIDs of transfer-link parameters found in every model's input files, that is, parameters
    /// that serve as transfer sources; their name cells show a different display name and edit
    /// text.
    /// </summary>
    private HashSet<uint> _transferSourceCashe = new HashSet<uint>();

    /// <summary>
    /// All equals 3. AddRowsToFiles shows an output parameter only when the Out bit is set; every
    /// other type, transfer links included, needs the In bit.
    /// </summary>
    [Flags]
    public enum ShowingParamFilters { In = 1, Out = 2, All = In | Out }
    private ShowingParamFilters _showingParamFilter = ShowingParamFilters.All;


    /// <summary>
    /// InitializeComponent must come first because it creates the columns that InitTextValues
    /// relabels; FillGrid needs the redraw driver.
    /// </summary>
    public iosoProjParamsGridCtl() {
      InitializeComponent();
      InitTextValues();
      dgMain.SetDoubleBuffered();
      _redrawDriver = new nmRedrawDriver(this);
    }

    /// <summary>
    /// Replaces the designer's header texts and combo lists with strings from the resource classes.
    /// </summary>
    private void InitTextValues() {
      colAlignType.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colAlignType_HeaderText;
      colDataType.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colDataType_HeaderText;
      colDelimiter.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colDelimiter_HeaderText;
      colDesc.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colDesc_HeaderText;
      colFieldNumber.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colFieldNumber_HeaderText;
      colFile.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colFile_HeaderText;
      colFirstPos.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colFirstPos_HeaderText;
      colFormat.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colFormat_HeaderText;
      colLeaderPlus.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colLeaderPlus_HeaderText;
      colLength.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colLength_HeaderText;
      colLineNumber.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colLineNumber_HeaderText;
      colLinked.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colLinked_HeaderText;
      colModel.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colModel_HeaderText;
      colName.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colName_HeaderText;
      colNumber.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colNumber_HeaderText;
      colNumericOnly.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colNumericOnly_HeaderText;
      colPosType.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colPosType_HeaderText;
      colPrecision.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colPrecision_HeaderText;
      colPredefinedValue.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colPredefinedValue_HeaderText;
      colRefPoint.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colRefPoint_HeaderText;
      colType.HeaderText = nmMUISupportForm.iosoProjParamsGridCtl.colType_HeaderText;
      // The format captions are in integer, float, exponential order; UpdateRowCells and
      // ApplyFormat map the enum to and from these same strings.
      colFormat.Items.Clear();
      colFormat.Items.AddRange(
        nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Integer,
        nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Float,
        nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Exponential
      );
      colDelimiter.Items.Clear();
      // ApplyDelimiter treats csSeparatorCaptionOther specially by opening a dialog; every other
      // caption is converted with nmSeparator.FromCaption.
      colDelimiter.Items.AddRange(
        nmSharedConst.nmSeparatorConst.csSeparatorCaptionComma,
        nmSharedConst.nmSeparatorConst.csSeparatorCaptionPoint,
        nmSharedConst.nmSeparatorConst.csSeparatorCaptionSemicolon,
        nmSharedConst.nmSeparatorConst.csSeparatorCaptionSpace,
        nmSharedConst.nmSeparatorConst.csSeparatorCaptionTab,
        nmSharedConst.nmSeparatorConst.csSeparatorCaptionOther
      );
      colPosType.Items.Clear();
      // The Free caption stands for nppDelim and the Fixed caption for nppFixed, in UpdateRowCells
      // and in ApplyPosType.
      colPosType.Items.AddRange(
        nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Free,
        nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Fixed
      );
    }

    /// <summary>
    /// Read-only here; the project is set only through SetProjInfo.
    /// </summary>
    public nmProjInfoCls ProjInfo {
      get { return _projInfo; }
    }

    /// <summary>
    /// A showOnlyElemID of 0 shows all rows; a model or file ID limits the visible rows to that
    /// element.
    /// </summary>
    public void SetProjInfo(nmProjInfoCls projInfo, uint showOnlyElemID = 0) {
      _projInfo = projInfo;
      // A null project resets the element filter and clears the rows without rebuilding the
      // cache.
      if (_projInfo == null) { _showOnlyElemID = 0; FillGrid(); return; }
      _showOnlyElemID = showOnlyElemID;
      // The cache must be rebuilt before FillGrid, because UpdateRowCells reads it to build the
      // name cells.
      UpdateTransferSourceCashe();
      FillGrid();
    }

    public ShowingParamFilters ShowingParamFilter {
      get {
        return _showingParamFilter;
      }
      // Any assignment rebuilds all rows, even the same value, and FillGrid then clears the
      // current parameter.
      set {
        _showingParamFilter = value;
        FillGrid();
      }
    }

    /// <summary>
    /// The setter keeps the current column when it moves to another row, using column 0 if no cell
    /// is current. It returns early on an empty grid or the same row, and null clears the current
    /// cell. Any exception from setting CurrentCell is swallowed, which leaves the selection
    /// unchanged.
    /// </summary>
    private DataGridViewRow CurrentRow {
      get { return dgMain.CurrentRow; }
      set {
        try {
          if (dgMain.Rows.Count == 0) return;
          if (dgMain.CurrentRow == value) return;
          int colIndex = dgMain.CurrentCell == null ? 0 : dgMain.CurrentCell.ColumnIndex;
          dgMain.CurrentCell = value == null ? null : value.Cells[colIndex];
        } catch(Exception) { }
      }
    }
    /// <summary>
    /// Parameter of the current row, or null when no row is current.
    /// </summary>
    public nmFileParamInfo CurrentParam {
      get { return CurrentRow != null ? ((RowParamInfo)CurrentRow.Tag).p : null; }
      set { SelectParam(value); }
    }

    /// <summary>
    /// Matches rows by parameter ID rather than by reference. A match in a hidden row clears the
    /// selection instead of selecting it, and so do a null argument and no match at all.
    /// </summary>
    public void SelectParam(nmFileParamInfo p) {
      if (p == null) { CurrentRow = null; return; }
      foreach (DataGridViewRow r in dgMain.Rows) {
        if (((RowParamInfo)r.Tag).p.ID == p.ID) { CurrentRow = r.Visible ? r : null; return; }
      }
      CurrentRow = null;
    }

    /// <summary>
    /// When true, CheckBeforeChangeProjSettings refuses every edit, and the property dialogs are
    /// created read-only.
    /// </summary>
    public bool ReadOnly {
      get { return dgMain.ReadOnly; }
      set { dgMain.ReadOnly = value; }
    }

    /// <summary>
    /// Requires a non-null project. Only input files are scanned, and each RefID is stored once.
    /// </summary>
    private void UpdateTransferSourceCashe() {
      _transferSourceCashe.Clear();
      foreach (nmModelInfo m in _projInfo.Models)
      foreach (nmDataFileInfo f in m.InFiles)
      foreach (nmFileParamInfo p in f.Params) {
        if (p.Type == nmFileParamType.nppTransferLink && !_transferSourceCashe.Contains(p.RefID))
          _transferSourceCashe.Add(p.RefID);
      }
    }

    /// <summary>
    /// Redraw is suspended while the rows are cleared and rebuilt. For each model in SortModels
    /// order, its input files are added before its output files. Hidden rows are added too, so row
    /// indexes cover the whole project.
    /// </summary>
    private void FillGrid() {
      _redrawDriver.SetRedraw(false);
      try {
        dgMain.Rows.Clear();
        if (_projInfo != null) {
          foreach (KeyValuePair<uint, nmModelInfo> m in _projInfo.SortModels()) {
            AddRowsToFiles(m.Value, m.Value.InFiles);
            AddRowsToFiles(m.Value, m.Value.OutFiles);
          }
        }

        // Clears the selection so that no row from the old contents stays current; any exception
        // is swallowed and redraw is turned back on.
        CurrentParam = null;
      } catch (Exception) { }
      _redrawDriver.SetRedraw(true);
    }
    
    /// <summary>
    /// Decides whether a cell may be edited for a parameter. Example: in a standard-file-exchange
    /// model, a numeric input parameter with LinkType nppLinkBreak has linkEnabled true and
    /// fieldEnabled false, because it is not Make and linkEnabled is set. So only Linked, Desc,
    /// Name, and PredefinedValue and Precision when their own tests pass are editable. With
    /// nppLinkMake, the layout columns open as well. When a model has no standard file exchange,
    /// only Desc, Name, PredefinedValue and Precision can pass.
    /// </summary>
    private bool IsEnabledField(nmModelInfo m, nmFileParamInfo p, DataGridViewColumn col) {
      bool fileExchange = m.isStandardFileExchange;
      bool linkEnabled = fileExchange &&
        !(p.Type == nmFileParamType.nppFileOut && p.DataSource == 0) &&
        p.Format.FormatType != nmFileParamFormatType.nppFormatTypeText;
      bool fieldEnabled = fileExchange && (p.LinkType == nmFileParamLinkType.nppLinkMake || !linkEnabled);
      if (col == colAlignType) return fileExchange && fieldEnabled && p.Type != nmFileParamType.nppFileOut && p.Format.FormatType != nmFileParamFormatType.nppFormatTypeText;
      else if (col == colDataType) return false;
      else if (col == colDelimiter) return fileExchange && fieldEnabled && p.PosType == nmFileParamPosType.nppDelim;
      else if (col == colDesc) return true;
      else if (col == colFieldNumber) return fileExchange && fieldEnabled && p.PosType == nmFileParamPosType.nppDelim;
      else if (col == colFile) return false;
      else if (col == colFirstPos) return fileExchange && fieldEnabled && p.PosType == nmFileParamPosType.nppFixed;
      else if (col == colFormat) return fileExchange && fieldEnabled && p.Type != nmFileParamType.nppFileOut && p.Format.FormatType != nmFileParamFormatType.nppFormatTypeText;
      else if (col == colLeaderPlus) return fileExchange && fieldEnabled && p.Type != nmFileParamType.nppFileOut && p.Format.FormatType != nmFileParamFormatType.nppFormatTypeText;
      else if (col == colLength) return fileExchange && fieldEnabled && p.Format.FormatType != nmFileParamFormatType.nppFormatTypeText && !(p.Type == nmFileParamType.nppFileOut && p.PosType == nmFileParamPosType.nppDelim);
      else if (col == colLineNumber) return fileExchange && fieldEnabled;
      else if (col == colLinked) return linkEnabled;
      else if (col == colModel) return false;
      else if (col == colName) return nmFileParamType.nppTransferLink != p.Type;
      else if (col == colNumber) return false;
      else if (col == colNumericOnly) return fileExchange && fieldEnabled && p.PosType == nmFileParamPosType.nppDelim && p.Format.FormatType != nmFileParamFormatType.nppFormatTypeText;
      else if (col == colPosType) return fileExchange && fieldEnabled;
      else if (col == colPredefinedValue) return p.Type != nmFileParamType.nppTransferLink && p.DataSource == 0;
      else if (col == colPrecision) return m.ParamPrecisionPossible(p);
      else if (col == colRefPoint) return fileExchange && fieldEnabled;
      else if (col == colStringID) return false;
      else if (col == colType) return false;
      else return false;
    }

    /// <summary>
    /// Columns that are read-only in the designer just get the value. For any other column, a
    /// disabled cell is made read-only and given a grey background, and its value is cleared to
    /// null unless setValueToReadonlyCell is set; a non-null readonlyVal then replaces the value.
    /// The text color tells output parameters from all other types.
    /// </summary>
    private void SetCell(DataGridViewRow row, DataGridViewColumn col, object val, bool setValueToReadonlyCell = false, object readonlyVal = null) {
      RowParamInfo info = (RowParamInfo)row.Tag;
      DataGridViewCell c = row.Cells[col.Index];
      if (col.ReadOnly) row.Cells[col.Index].Value = val;
      else {
        bool isEnabledField = IsEnabledField(info.m, info.p, col);
        if (!isEnabledField && setValueToReadonlyCell && readonlyVal != null) val = readonlyVal;
        c.ReadOnly = !isEnabledField;
        c.Value = isEnabledField || setValueToReadonlyCell ? val : null;
        c.Style.BackColor = !isEnabledField ? Color.FromArgb(250, 250, 250) : col.DefaultCellStyle.BackColor;
      }

      c.Style.ForeColor = info.p.Type == nmFileParamType.nppFileOut ? Color.FromArgb(30, 78, 121) : Color.FromArgb(55, 86, 35);
    }
    
    /// <summary>
    /// Rebuilds every cell of a row from the parameter in its Tag; it is called on add and after
    /// each accepted edit.
    /// </summary>
    private void UpdateRowCells(DataGridViewRow row) {
      RowParamInfo rpi = (RowParamInfo)row.Tag;
      nmModelInfo m = rpi.m;
      nmDataFileInfo f = rpi.f;
      nmFileParamInfo p = rpi.p;

      // Item 0 is the top-of-file caption, followed by each ref point's ToString; a file with 2
      // ref points gives 3 items.
      object[] RefPointsStrings = new object[f.RefPoints.Count + 1];
      RefPointsStrings[0] = nmMUISupport.nmSharedConstcsRefPointTopOfFile;
      for (int ri = 0; ri < f.RefPoints.Count; ri++) RefPointsStrings[ri + 1] = f.RefPoints.Item(ri).ToString();
      // If no ref point has the parameter's RefPointID, the top-of-file caption is shown instead.
      nmRefPoint rp = f.RefPoints.Item(p.RefPointID);
      // The per-cell list must be set before the ref-point value is written, because a combo cell
      // value that is not in its Items raises DataError.
      SetCellComboBoxItems(dgMain, row.Index, colRefPoint.Index,  RefPointsStrings);

      SetCell(row, colAlignType, p.Format.LeftJustify);
      SetCell(row, colDataType, p.Format.FormatType == nmFileParamFormatType.nppFormatTypeText ? nmMUISupportForm.iosoProjParamsGridCtl.colDataType_CellValue_Text : nmMUISupportForm.iosoProjParamsGridCtl.colDataType_CellValue_Numeric);
      SetCell(row, colDelimiter, nmSeparator.ToCaption(p.Separator));
      SetCell(row, colDesc, p.Description);
      // Field number, first position and line number are stored 0-based and shown 1-based, so a
      // stored 0 appears as 1; the matching Apply* helpers subtract 1 again.
      SetCell(row, colFieldNumber, p.FieldNumber + 1);
      SetCell(row, colFile, f.Name);
      SetCell(row, colFirstPos, p.StartColumn + 1);
      // Text parameters get an empty format. Passing true keeps the caption visible even when the
      // cell is disabled.
      SetCell(row, colFormat, p.Format.FormatType == nmFileParamFormatType.nppFormatTypeText ? "" :
        p.Format.FormatType == nmFileParamFormatType.nppFormatTypeInteger ? nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Integer :
        p.Format.FormatType == nmFileParamFormatType.nppFormatTypeFloat ? nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Float : nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Exponential, true);
      SetCell(row, colLeaderPlus, p.Format.LeadingPlus);
      SetCell(row, colLength, p.Format.Length);
      SetCell(row, colLineNumber, p.LineNumber + 1);
      bool isLinkEnabled = IsEnabledField(m, p, colLinked);
      SetCell(row, colLinked, isLinkEnabled, true, isLinkEnabled ? p.LinkType == nmFileParamLinkType.nppLinkMake : true);
      SetCell(row, colModel, m.Name);
      // Transfer sources get a different display name from ElemGetDisplayName.
      SetCell(row, colName, _projInfo.ElemGetDisplayName(p, _transferSourceCashe.Contains(p.ID)), true);
      // During AddRow the new row is the last one, so this gives its 1-based position; for
      // example, the third row added gets 3.
      SetCell(row, colNumber, dgMain.Rows.Count);
      SetCell(row, colNumericOnly, p.TrimField);
      SetCell(row, colPrecision, p.Format.Precision);
      SetCell(row, colPosType, p.PosType == nmFileParamPosType.nppDelim ?
        nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Free : nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Fixed);
      // For a transfer link, this is the element its RefID points to; for any other type it is
      // null.
      object transferSource = p.Type != nmFileParamType.nppTransferLink ? null : (object)_projInfo.ElemFromID(p.RefID);
      // A transfer link shows its source's default value, or the dimension string when the source
      // is an array; other parameters show their own default.
      SetCell(row, colPredefinedValue, p.Type == nmFileParamType.nppTransferLink ? 
        (transferSource is nmFileParamInfo ? ((nmFileParamInfo)transferSource).defaultValue :
        (transferSource is nmArrayInfo ? ((nmArrayInfo)transferSource).ToDimensionString() : null)) : p.defaultValue, true);
      SetCell(row, colRefPoint, rp != null ? rp.ToString() : nmMUISupport.nmSharedConstcsRefPointTopOfFile);
      // Text parameters get no ID. A transfer link is prefixed with '←' when its source is an
      // array or an output parameter, and with "=" otherwise; the ID string comes from the source
      // when there is one. Example: a link to output parameter X shows "←" followed by the ID of
      // X.
      SetCell(row, colStringID, p.Format.FormatType != nmFileParamFormatType.nppFormatTypeText ?
        (p.Type == nmFileParamType.nppTransferLink ?
          (transferSource is nmArrayInfo ||
            (transferSource is nmFileParamInfo && ((nmFileParamInfo)transferSource).Type == nmFileParamType.nppFileOut) ? '←'.ToString() : "=") : "") + 
        _projInfo.GetStringID(transferSource != null ? transferSource : p) :
        "");
      SetCell(row, colType, p.Type == nmFileParamType.nppFileOut ? nmMUISupport.nmMainCtlPrintOutput : (p.Type == nmFileParamType.nppTransferLink ? nmMUISupport.nmMainCtlPrintTransfer : nmMUISupport.nmMainCtlPrintInput));
    }

    /// <summary>
    /// The row is added with one null per column and gets its Tag before UpdateRowCells, which
    /// depends on it. Exceptions are swallowed so one bad parameter does not stop FillGrid, and the
    /// flag is reset either way.
    /// </summary>
    private void AddRow(nmModelInfo m, nmDataFileInfo f, nmFileParamInfo p, bool visible) {
      _addRow_Called = true;
      try {
        DataGridViewRow row = dgMain.Rows[dgMain.Rows.Add(new object[dgMain.Columns.Count])];
        row.Visible = visible;
        row.Tag = new RowParamInfo(m, f, p);
        UpdateRowCells(row);
      } catch (Exception) { }
      _addRow_Called = false;
    }

    /// <summary>
    /// Example: with filter In and _showOnlyElemID set to file 7, the input parameters of file 7
    /// are visible, its outputs are hidden, and parameters of other files are hidden unless their
    /// model ID is 7.
    /// </summary>
    private void AddRowsToFiles(nmModelInfo m, nmDataFileInfoCln files) {
      foreach (nmDataFileInfo f in files) foreach (nmFileParamInfo p in f.Params) {
        bool isVisible = (_showOnlyElemID == 0 || m.ID == _showOnlyElemID || f.ID == _showOnlyElemID) &&
          ((p.Type == nmFileParamType.nppFileOut && (_showingParamFilter & ShowingParamFilters.Out) != 0) ||
            (p.Type != nmFileParamType.nppFileOut && (_showingParamFilter & ShowingParamFilters.In) != 0));
        AddRow(m, f, p, isVisible);
      }
    }

    /// <summary>
    /// Sets a per-cell item list, which takes the place of the column's shared Items for that cell.
    /// </summary>
    private void SetCellComboBoxItems(DataGridView dataGrid, int rowIndex, int colIndex, object[] itemsToAdd) {
      DataGridViewComboBoxCell c = (DataGridViewComboBoxCell)dataGrid.Rows[rowIndex].Cells[colIndex];
      c.Items.Clear();
      foreach (object s in itemsToAdd) c.Items.Add(s);
    }
    
    /// <summary>
    /// Returns false in read-only mode without asking. On success it drops the active PLM table
    /// point when the change is critical, and it re-raises CurrentParamChanged for the current row
    /// so listeners refresh. Grid edits pass false; dlgParamNew calls it through its event with its
    /// own flag.
    /// </summary>
    private bool CheckBeforeChangeProjSettings(bool bCritical) {
      if (ReadOnly) return false;
      bool isDifferentFromRemote;
      if (nmProjInfoHelper.CheckBeforeChangeProjSettings(_projInfo, true, bCritical, out isDifferentFromRemote, true)) {
        if (bCritical && PlmTableDlg.ActiveDialog != null) PlmTableDlg.ActiveDialog.DropCurrentPoint();
        RaiseCurrentParamChanged(CurrentRow, CurrentRow);
        return true;
      } else return false;
    }

    /// <summary>
    /// The order of tests, output first, then text, then everything else, must match
    /// CreateParamDlg, or the casts to the dialog types fail.
    /// </summary>
    private static void ParamDlgPropsFromInfo(RowParamInfo rpi, nmProjSettingsAuto projSettings, IStandardModelParamPropsDlg idlg) {
      if (nmFileParamType.nppFileOut == rpi.p.Type) projSettings.dlgOutParamPropsFromInfo(rpi.p.Type, rpi.p, (dlgOutParamNew)idlg);
      else if (nmFileParamFormatType.nppFormatTypeText == rpi.p.Format.FormatType) {
        projSettings.dlgTextParamPropsFromInfo(rpi.p.Type, rpi.p, (dlgTextParamNew)idlg);
      } else projSettings.dlgParamPropsFromInfo(rpi.p.Type, rpi.p, (dlgParamNew)idlg);
    }
    
    /// <summary>
    /// Only the numeric dialog gets the permission hook, so its own critical changes go through
    /// CheckBeforeChangeProjSettings.
    /// </summary>
    private IStandardModelParamPropsDlg CreateParamDlg(RowParamInfo rpi) {
      IStandardModelParamPropsDlg dlg;
      if (nmFileParamType.nppFileOut == rpi.p.Type) dlg = new dlgOutParamNew(_projInfo, ReadOnly, false);
      else if (nmFileParamFormatType.nppFormatTypeText == rpi.p.Format.FormatType) dlg = new dlgTextParamNew(_projInfo, ReadOnly);
      else {
        dlgParamNew paramDlg = new dlgParamNew(_projInfo, ReadOnly, false, true);
        paramDlg.CheckBeforeChangeProjSettings += (s, bCritical) => CheckBeforeChangeProjSettings(bCritical);
        dlg = paramDlg;
      }
      return dlg;
    }
    
    /// <summary>
    /// Builds a property dialog holding the parameter's current state, for use as a validator. The
    /// ref-point and transfer-link lists are loaded before the properties, and the ref-point index
    /// is set both before and after the property fill, so the dialog ends with the parameter's
    /// current index.
    /// </summary>
    private IStandardModelParamPropsDlg InitParamDlg(RowParamInfo rpi, nmProjSettingsAuto projSettings) {
      IStandardModelParamPropsDlg dlg = CreateParamDlg(rpi);
      dlg.ParamRefPointsUpdate(rpi.f.RefPoints);
      dlg.ParamsForTransferLinkUpdate(rpi.m, rpi.f, rpi.p, projSettings.ImageListMain, projSettings.FileText);
      dlg.ParamRefPointArrIndex = rpi.f.RefPoints.IndexOf(rpi.p.RefPointID);

      ParamDlgPropsFromInfo(rpi, projSettings, dlg);

      dlg.ParamRefPointArrIndex = rpi.f.RefPoints.IndexOf(rpi.p.RefPointID);
      // Only file-input numeric parameters get this call; CreateParamDlg made a dlgParamNew for
      // them, so the cast holds.
      if (rpi.p.Type == nmFileParamType.nppFileIn && rpi.p.Format.FormatType != nmFileParamFormatType.nppFormatTypeText)
        ((dlgParamNew)dlg).ReInitDialogControls();
      dlg.InitAfterLoad();
      return dlg;
    }

    /// <summary>
    /// Returns true only when a new name passes CheckNewParamName and has been stored.
    /// </summary>
    private bool ApplyName(DataGridViewCellEventArgs e, DataGridViewRow row, DataGridViewCell cell, RowParamInfo rpi) {
      string pn = cell.Value.ToString();
      if (pn == rpi.p.Name) { //Название не изменено
        if (_transferSourceCashe.Contains(rpi.p.ID)) row.Cells[e.ColumnIndex].Value = _projInfo.ElemGetDisplayName(rpi.p, _transferSourceCashe.Contains(rpi.p.ID)); //Если был источник трансфера, вернем имя файла
        return false;
      }
      // A rejected name puts back the text the cell had before editing.
      if (!_projInfo.CheckNewParamName(this, pn, rpi.p.Type, rpi.p.ID)) {
        row.Cells[e.ColumnIndex].Value = _oldCellVal;
        return false;
      }
      rpi.p.Name = pn;
      return true;
    }

    /// <summary>
    /// Stored without the permission check or dialog validation; a null cell or value gives a null
    /// description.
    /// </summary>
    private static void ApplyDesc(DataGridViewCell cell, RowParamInfo rpi) {
      rpi.p.Description = cell != null && cell.Value != null ? cell.Value.ToString() : null;
    }

    /// <summary>
    /// This and the following helpers share one pattern: save the dialog's current value, push the
    /// new one, and let SelectParam validate. On success the value is copied from the dialog to the
    /// parameter; on failure the dialog's old value is restored. A caption that is not Integer or
    /// Float maps to Exponential.
    /// </summary>
    private static bool ApplyFormat(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg) {
      nmFileParamFormatType pft0 = idlg.ParamTypeFormat;
      string cv = cell.FormattedValue.ToString();
      nmFileParamFormatType pft = cv == nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Integer ? nmFileParamFormatType.nppFormatTypeInteger :
        (cv == nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Float ? nmFileParamFormatType.nppFormatTypeFloat : nmFileParamFormatType.nppFormatTypeExponential);
      idlg.ParamTypeFormat = pft;

      bool ok = idlg.SelectParam();
      if (ok) rpi.p.Format.FormatType = idlg.ParamTypeFormat;
      else idlg.ParamTypeFormat = pft0;
      return ok;
    }

    private static bool ApplyPosType(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg) {
      nmFileParamPosType ppt0 = idlg.ParamPosType;
      string cv = cell.FormattedValue.ToString();
      nmFileParamPosType ppt = cv == nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Free ? nmFileParamPosType.nppDelim : nmFileParamPosType.nppFixed;
      idlg.ParamPosType = ppt;

      bool ok = idlg.SelectParam();
      if (ok) rpi.p.PosType = idlg.ParamPosType;
      else idlg.ParamPosType = ppt0;
      return ok;
    }

    /// <summary>
    /// The chosen caption is matched against each ref point's ToString. No match, for example the
    /// top-of-file caption, leaves the new ID 0. A rejection restores the dialog's ref-point index.
    /// </summary>
    private static bool ApplyRefPoint(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg) {
      uint newID = 0;
      int oldRefPointArrIndex = idlg.ParamRefPointArrIndex;
      uint oldID = rpi.f.RefPoints.Item(oldRefPointArrIndex).ID;
      string rpn = cell.FormattedValue.ToString();
      foreach (nmRefPoint rp in rpi.f.RefPoints) if (rp.ToString() == rpn) { newID = rp.ID; break; }
      idlg.ParamRefID = newID;

      bool ok = idlg.SelectParam();
      if (ok) rpi.p.RefPointID = newID;
      else idlg.ParamRefPointArrIndex = oldRefPointArrIndex;
      return ok;
    }

    /// <summary>
    /// The text is 1-based; "5" becomes 4 in the dialog. Text that does not parse fails without
    /// calling SelectParam.
    /// </summary>
    private static bool ApplyLineNumber(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg) {
      int lineNumber;
      int lineNumber0 = idlg.ParamLineNumber;
      bool ok = int.TryParse(cell.FormattedValue.ToString(), out lineNumber);
      if (ok) {
        idlg.ParamLineNumber = --lineNumber;
        ok = idlg.SelectParam();
      }
      if (ok) rpi.p.LineNumber = idlg.ParamLineNumber;
      else idlg.ParamLineNumber = lineNumber0;
      return ok;
    }

    /// <summary>
    /// Precision is passed through as entered, with no offset.
    /// </summary>
    private static bool ApplyPrecision(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg) {
      int precision;
      int precision0 = idlg.ParamTypeFormatPrecision;
      bool ok = int.TryParse(cell.FormattedValue.ToString(), out precision);
      if (ok) {
        idlg.ParamTypeFormatPrecision = precision;
        ok = idlg.SelectParam();
      }
      if (ok) rpi.p.Format.Precision = idlg.ParamTypeFormatPrecision;
      else idlg.ParamTypeFormatPrecision = precision0;
      return ok;
    }

    /// <summary>
    /// Length is passed through as entered, with no offset.
    /// </summary>
    private static bool ApplyLength(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg) {
      int length;
      int length0 = idlg.ParamTypeFormatLength;
      bool ok = int.TryParse(cell.FormattedValue.ToString(), out length);
      if (ok) {
        idlg.ParamTypeFormatLength = length;
        ok = idlg.SelectParam();
      }
      if (ok) rpi.p.Format.Length = idlg.ParamTypeFormatLength;
      else idlg.ParamTypeFormatLength = length0;
      return ok;
    }

    /// <summary>
    /// A 1-based field number is turned into the stored 0-based form, so "3" becomes 2.
    /// </summary>
    private static bool ApplyFieldNumber(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg) {
      int fieldNumber;
      int fieldNumber0 = idlg.ParamFieldNumber;
      bool ok = int.TryParse(cell.FormattedValue.ToString(), out fieldNumber);
      if (ok) {
        idlg.ParamFieldNumber = --fieldNumber;
        ok = idlg.SelectParam();
      }
      if (ok) rpi.p.FieldNumber = idlg.ParamFieldNumber;
      else idlg.ParamFieldNumber = fieldNumber0;
      return ok;
    }

    /// <summary>
    /// A 1-based first position is turned into the stored 0-based column, so "1" becomes 0.
    /// </summary>
    private static bool ApplyFirstPos(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg) {
      int firstPos;
      int firstPos0 = idlg.ParamStartColumn;
      bool ok = int.TryParse(cell.FormattedValue.ToString(), out firstPos);
      if (ok) {
        idlg.ParamStartColumn = --firstPos;
        ok = idlg.SelectParam();
      }
      if (ok) rpi.p.StartColumn = idlg.ParamStartColumn;
      else idlg.ParamStartColumn = firstPos0;
      return ok;
    }

    /// <summary>
    /// Not static because the "other" dialog needs this control as its owner. That dialog starts
    /// with the current separator; if it is cancelled, ok is false and neither the dialog nor the
    /// parameter changes.
    /// </summary>
    private bool ApplyDelimiter(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg) {
      string delim = idlg.ParamSeparator;
      string newdelim = cell.FormattedValue.ToString();
      bool ok = true;
      if (nmSeparatorConst.csSeparatorCaptionOther != newdelim) idlg.ParamSeparator = nmSeparator.FromCaption(newdelim);
      else using (dlgSeparatorOther d = new dlgSeparatorOther()) {
        d.Separator = delim;
        if (ok = DialogResult.OK == d.ShowDialog(this)) idlg.ParamSeparator = d.Separator;
      }
      if (ok) {
        if (ok = idlg.SelectParam()) rpi.p.Separator = idlg.ParamSeparator;
        else idlg.ParamSeparator = delim;
      }
      return ok;
    }

    /// <summary>
    /// Text and string parameters store the formatted text, or "" when there is none. Numeric
    /// parameters are parsed as a double in the current culture; if parsing fails, the default is
    /// left alone and the result is false.
    /// </summary>
    private static bool ApplyPredefinedValue(DataGridViewCell cell, nmFileParamInfo p) {
      bool ok = true;
      if (p.isText || p.isString) p.defaultValue = cell.FormattedValue == null ? "" : cell.FormattedValue.ToString();
      else {
        if (cell.FormattedValue == null) return false;
        double per;
        if (ok = double.TryParse(cell.FormattedValue.ToString(), out per)) p.defaultValue = per;
      }
      return ok;
    }

    /// <summary>
    /// The default is stored first, and SelectParam runs only if storing succeeded. A false result
    /// is logged as an assertion with the parameter name and the default value it holds now.
    /// </summary>
    private static bool ApplyPredefinedValue(DataGridViewCell cell, nmFileParamInfo p, IStandardModelParamPropsDlg idlg = null) {
      bool ok = ApplyPredefinedValue(cell, p) && (idlg == null || idlg.SelectParam());
      nmShared.SharedLog.AddToLogAssertIf(string.Format("ApplyPredefinedValue. Параметр: {0}, defaultValue: {1}", p.Name, p.defaultValue), !ok);
      return ok;
    }

    /// <summary>
    /// With no dialog there is no SelectParam check; this form is used for models edited without a
    /// dialog.
    /// </summary>
    private static bool ApplyPredefinedValue(DataGridViewCell cell, RowParamInfo rpi, IStandardModelParamPropsDlg idlg = null) {
      return ApplyPredefinedValue(cell, rpi.p, idlg);
    }

    /// <summary>
    /// Checked means nppLinkMake and unchecked means nppLinkBreak; no dialog validation is done.
    /// </summary>
    private static void ApplyLinked(RowParamInfo rpi, bool newVal) {
      rpi.p.LinkType = newVal ? nmFileParamLinkType.nppLinkMake : nmFileParamLinkType.nppLinkBreak;
    }

    /// <summary>
    /// The new flag is pushed into the dialog and copied to the parameter only if SelectParam
    /// accepts it; the incoming ok is overwritten.
    /// </summary>
    private static bool ApplyNumericOnly(RowParamInfo rpi, bool newVal, bool ok, IStandardModelParamPropsDlg idlg) {
      idlg.ParamTrimField = newVal;
      if (ok = idlg.SelectParam()) rpi.p.TrimField = idlg.ParamTrimField;
      return ok;
    }

    /// <summary>
    /// Same pattern as the other checkbox helpers, for left justification.
    /// </summary>
    private static bool ApplyAlignType(RowParamInfo rpi, bool newVal, bool ok, IStandardModelParamPropsDlg idlg) {
      idlg.ParamTypeFormatLeftJustify = newVal;
      if (ok = idlg.SelectParam()) rpi.p.Format.LeftJustify = idlg.ParamTypeFormatLeftJustify;
      return ok;
    }

    /// <summary>
    /// Same pattern as the other checkbox helpers, for the leading plus sign.
    /// </summary>
    private static bool ApplyLeaderPlus(RowParamInfo rpi, bool newVal, bool ok, IStandardModelParamPropsDlg idlg) {
      idlg.ParamTypeFormatLeadingPlus = newVal;
      if (ok = idlg.SelectParam()) rpi.p.Format.LeadingPlus = idlg.ParamTypeFormatLeadingPlus;
      return ok;
    }







    #region EVENT HANDLERS
    /// <summary>
    /// Attaching any handler stops the grid's default error dialog; the empty body ignores data
    /// errors.
    /// </summary>
    private void dgMain_DataError(object sender, DataGridViewDataErrorEventArgs e) {
    }

    /// <summary>
    /// The old value is captured before a transfer source's name cell is swapped to the
    /// IdToFileParamName text, so a revert restores the displayed name.
    /// </summary>
    private void dgMain_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
      DataGridViewColumn c = dgMain.Columns[e.ColumnIndex];
      DataGridViewRow row = dgMain.Rows[e.RowIndex];
      _oldCellVal = row.Cells[e.ColumnIndex].Value;
      RowParamInfo rpi = (RowParamInfo)row.Tag;
      if (c == colName && _transferSourceCashe.Contains(rpi.p.ID)) {
        row.Cells[e.ColumnIndex].Value = _projInfo.IdToFileParamName(rpi.p.ID); //Если был источник трансфера, отобразим ID
      }
    }

    /// <summary>
    /// Name edits go through ApplyName. Other columns are compared as strings, with null taken as
    /// "". Description is stored directly, and every other column needs the permission check and
    /// then validation.
    /// </summary>
    private void dgMain_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
      DataGridViewColumn c = dgMain.Columns[e.ColumnIndex];
      DataGridViewRow row = dgMain.Rows[e.RowIndex];
      DataGridViewCell cell = row.Cells[e.ColumnIndex];
      RowParamInfo rpi = (RowParamInfo)row.Tag;

      if (c == colName) {
        if (!ApplyName(e, row, cell, rpi)) return;
      } else {
        if ((cell.Value == null ? "" : cell.Value.ToString()) == (_oldCellVal == null ? "" : _oldCellVal.ToString())) return; //Значение не изменено
        // Checkbox columns are applied in CellContentClick, not here.
        if (c is DataGridViewCheckBoxColumn) return; //Является чекбоксом
        else if (c == colDesc) ApplyDesc(cell, rpi); //Отдельная обработка для комментария
        else {
          // A refused change puts back the value from before the edit.
          if (!CheckBeforeChangeProjSettings(false)) { cell.Value = _oldCellVal; return; }
          bool ok = false;
          // Only standard and Mathcad models are validated through the property dialog. Other
          // models accept only precision and predefined-value edits directly; every other column
          // leaves ok false and is reverted.
          if (rpi.m.ModelTypeGuid == nmModelTypeGuides.standartModel || rpi.m.ModelTypeGuid == nmModelTypeGuides.MathcadModel) {
            nmProjSettingsAuto projSettings = nmProjSettingsAuto.ActiveCtl;
            IStandardModelParamPropsDlg dlg = null;
            try {
              dlg = InitParamDlg(rpi, projSettings);

              if (c == colPredefinedValue) ok = ApplyPredefinedValue(cell, rpi, dlg);
              else if (c == colDelimiter) ok = ApplyDelimiter(cell, rpi, dlg);
              else if (c == colFirstPos) ok = ApplyFirstPos(cell, rpi, dlg);
              else if (c == colFieldNumber) ok = ApplyFieldNumber(cell, rpi, dlg);
              else if (c == colLength) ok = ApplyLength(cell, rpi, dlg);
              else if (c == colPrecision) ok = ApplyPrecision(cell, rpi, dlg);
              else if (c == colLineNumber) ok = ApplyLineNumber(cell, rpi, dlg);
              else if (c == colRefPoint) ok = ApplyRefPoint(cell, rpi, dlg);
              else if (c == colPosType) ok = ApplyPosType(cell, rpi, dlg);
              else if (c == colFormat) ok = ApplyFormat(cell, rpi, dlg);
            } catch (Exception except){
              // The error is logged, and the edit is treated as rejected.
              nmShared.SharedLog.AddToLog("dgMain_CellEndEdit. Ошибка при установке данных через скрытый диалог свойств параметра стандартной модели.", except, true);
              ok = false;
            }
            // The dialog is disposed whether or not the edit succeeded.
            if (dlg != null) { dlg.Dispose(); dlg = null; }
          } else if (c == colPrecision) {
            int pr;
            string val = cell.FormattedValue == null ? "" : cell.FormattedValue.ToString();
            ok = int.TryParse(val, out pr);
            nmShared.SharedLog.AddToLogAssertIf("dgMain_CellEndEdit. Ошибка в кол-ве знаков: " + val + ", параметр: '" + rpi.p.Name + "'.", !ok);
            if (ok) rpi.p.Format.Precision = pr;
          } else if (c == colPredefinedValue) {
            ok = ApplyPredefinedValue(cell, rpi);
          }
          if (!ok) { cell.Value = _oldCellVal; return; }
        }
      }

      // The whole row is redrawn because one change can enable or disable other cells; for
      // example, switching position type to Fixed unlocks First position and locks Field number
      // and Delimiter.
      UpdateRowCells(row);
      RaiseCurrentParamDataChanged();
    }


    /// <summary>
    /// Checkbox edits are applied on click. EditingCellFormattedValue holds the toggled state that
    /// has not been committed yet; resetting it undoes the click for read-only cells or refused
    /// changes.
    /// </summary>
    private void dgMain_CellContentClick(object sender, DataGridViewCellEventArgs e) {
      if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
      DataGridViewColumn c = dgMain.Columns[e.ColumnIndex];
      DataGridViewRow row = dgMain.Rows[e.RowIndex];
      RowParamInfo rpi = (RowParamInfo)row.Tag;
      if (!(c is DataGridViewCheckBoxColumn)) return;
      DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)row.Cells[e.ColumnIndex];
      bool oldVal = Convert.ToBoolean(cell.Value);
      if (cell.ReadOnly) { cell.EditingCellFormattedValue = oldVal; return; }
      if (!CheckBeforeChangeProjSettings(false)) { cell.EditingCellFormattedValue = oldVal; return; }
      bool newVal = Convert.ToBoolean(cell.EditingCellFormattedValue);
      // The link flag is stored directly; the other checkbox columns are validated through the
      // property dialog.
      if (c == colLinked) ApplyLinked(rpi, newVal);
      else {
        bool ok = false;
        nmProjSettingsAuto projSettings = nmProjSettingsAuto.ActiveCtl;
        IStandardModelParamPropsDlg dlg = null;
        try {
          dlg = InitParamDlg(rpi, projSettings);
          if (c == colLeaderPlus) ok = ApplyLeaderPlus(rpi, newVal, ok, dlg);
          else if (c == colAlignType) ok = ApplyAlignType(rpi, newVal, ok, dlg);
          else if (c == colNumericOnly) ok = ApplyNumericOnly(rpi, newVal, ok, dlg);
        } catch (Exception) {
          ok = false;
        }
        if (dlg != null) { dlg.Dispose(); dlg = null; }
        // Restores the value captured when editing began.
        if (!ok) { cell.Value = _oldCellVal; return; }
      }
      UpdateRowCells(row);
      RaiseCurrentParamDataChanged();
    }

    /// <summary>
    /// RowEnter fires before the row becomes current, so CurrentRow is still the old row here.
    /// </summary>
    private void dgMain_RowEnter(object sender, DataGridViewCellEventArgs e) {
      if (_addRow_Called) return;
      if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
      DataGridViewRow row = dgMain.Rows[e.RowIndex];
      if (row == dgMain.CurrentRow) return;
      RaiseCurrentParamChanged(CurrentRow, row);
    }

    /// <summary>
    /// The grid reuses its editing controls, so removing the handler before adding it keeps it from
    /// being attached more than once.
    /// </summary>
    private void dgMain_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
      if (dgMain.CurrentCell is DataGridViewComboBoxCell) {
        ComboBox cmb = (ComboBox)e.Control;
        cmb.SelectionChangeCommitted -= cmbColEditor_SelectionChangeCommitted;
        cmb.SelectionChangeCommitted += cmbColEditor_SelectionChangeCommitted;
      }
    }

    /// <summary>
    /// Commits a combo choice as soon as it is picked, so CellEndEdit applies it at once instead of
    /// when the user leaves the cell.
    /// </summary>
    private void cmbColEditor_SelectionChangeCommitted(object sender, EventArgs e) {
      Validate();
      dgMain.Update();
      dgMain.EndEdit();
    }

    /// <summary>
    /// Returns true after setting limits for a column it knows and false for any other. Because the
    /// shown values are 1-based, a minimum of 1 maps to a stored 0 for line, field and first
    /// position.
    /// </summary>
    private bool dgMain_InitNudEditor(object sender, NumericUpDown nudEditor) {
      DataGridViewColumn c = dgMain.Columns[dgMain.CurrentCell.ColumnIndex];
      if (c == colFieldNumber) { nudEditor.Minimum = 1; nudEditor.Maximum = 1000000; }
      else if (c == colFirstPos) { nudEditor.Minimum = 1; nudEditor.Maximum = 1000000; }
      else if (c == colLength) { nudEditor.Minimum = 1; nudEditor.Maximum = 1000000; }
      else if (c == colLineNumber) { nudEditor.Minimum = 1; nudEditor.Maximum = 1000000; }
      else if (c == colNumber) { nudEditor.Minimum = 1; nudEditor.Maximum = 1000000; }
      else if (c == colPrecision) { nudEditor.Minimum = 1; nudEditor.Maximum = 1000000; }
      else return false;
      return true;
    }
    #endregion
  }
}
