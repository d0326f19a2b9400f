using iosoLog;
using nmGrid;
using nmMUI;
using nmProjInfo;
using nmSharedConst;
using nmWinControls;
using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace nmProjSettings
{
  public partial class nmProjSettingsAuto : UserControl, nmShared.IDetailControl
  {
#if false // repeat of nmProjSettingsAuto.ParamSelection.cs
    protected void RefPointAdd(TreeNode ndFile, string sRefPointText)
    {
      try
      {
        TemplateLinesCash linesCash = nmRichEditHelper.GetLinesCash(dfFileText);
        int selectionStart = dfFileText.SelectedTextStart;
        nmRefPoint nmRefPoint = new nmRefPoint();
        nmRefPoint.Name = dfFileText.SelectedText;
        // An empty selection ends the call with no message.
        if ( nmRefPoint.Name == null || nmRefPoint.Name.Length <= 0 )
          return;
        // The occurrence index comes from the selection position among matches of the selected
        // text. A negative value means the text at that position could not be matched; the user
        // gets a message and nothing is added.
        nmRefPoint.Index = linesCash.RefPointsCashe.GetRefPointIndexByPos( this.dfFileText.Text, dfFileText.SelectedText, selectionStart );
        nmRefPoint.ID = m_ProjInfo.IdNew();
        if ( nmRefPoint.Index < 0 )
        {
          nmMessageBox.Show( Form.ActiveForm, nmMUISupport.dlgRefPointNewRefPntNotFoundText, nmMUISupport.dlgRefPointNewRefPntNotFoundCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand );
        }
        else
        {
          // This runs only after a position was found, so the not-found message comes before any
          // check on whether settings may be changed.
          if ( !this.CheckBeforeChangeProjSettings( false ) )
            return;
          nmDataFileInfo nmDataFileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndFile );
          if ( nmDataFileInfo == null )
            return;
          using ( dlgRefPointNew dlgRefPointNew = new dlgRefPointNew() )
          {
            dlgRefPointNew.Text = nmMUISupport.nmProjSettingsAutoRefPointAddDefaultText;
            dlgRefPointNew.Init( dfFileText, nmDataFileInfo );
            dlgRefPointNew.RefPoint = nmRefPoint;

            // The dialog may replace or drop the point it was given; if the getter no longer
            // returns this same instance, or returns null, nothing is added.
            if ( ( object )dlgRefPointNew.RefPoint != ( object )nmRefPoint || ( object )dlgRefPointNew.RefPoint == null )
              return;

            // The dialog is shown again until the name and index pair is unique in this file.
            // Cancel at any round returns with nothing added.
            for ( bool flag = false; !flag; )
            {
              if ( DialogResult.OK != dlgRefPointNew.ShowDialog( ( Control )this ) )
                return;
              flag = true;
              foreach ( nmRefPoint refPoint in ( CollectionBase )nmDataFileInfo.RefPoints )
              {
                // A duplicate needs both the same name and the same occurrence index, so one name
                // may be marked at several positions in the file.
                if ( refPoint.Name.Equals( dlgRefPointNew.RefPoint.Name ) && refPoint.Index == dlgRefPointNew.RefPoint.Index )
                {
                  // The index is shown one-based, so a point with Index 0 is reported as
                  // occurrence 1.
                  nmMessageBox.Show( ( Control )this, string.Format( nmMUISupport.nmProjSettingsAutoRefPointAddText, ( object )dlgRefPointNew.RefPoint.Name, ( object )( dlgRefPointNew.RefPoint.Index + 1 ) ), nmMUISupport.nmProjSettingsAutoRefPointAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                  flag = false;
                  break;
                }
              }
            }
            // The point the dialog holds is the one stored, since the user may have edited its
            // name or index.
            nmRefPoint = dlgRefPointNew.RefPoint;
          }
          // The point goes into the file's list first, then into the on-screen list, then gets
          // colored in the text. Only after that is the project marked changed and autosaved.
          nmDataFileInfo.RefPoints.Add( nmRefPoint );
          this.lstRefPoint.Items.Add( ( object )nmRefPoint );
          nmRichEditHelper.ToColorRefPoint( this.dfFileText, nmRefPoint, true );
          this.ProjInfoChangedInternal();
          nmProjInfoCls.DoAutosaveIfNeed();
        }
      }
      catch ( Exception ex )
      {
        nmProjInfoCls.AddToLog( "nmProjSettingsAuto.RefPointAdd", ex, true );
        // The error is logged, then thrown again wrapped with the same message, so callers still
        // see the failure.
        throw new Exception( ex.Message, ex );
      }
    }

    protected void FtAddRefPoint() => this.RefPointAdd( this.TvNodeChainToFileFromSelectedNode(), this.dfFileText.SelectedText );

    private void ShowModelSafeFiles()
    {
      try
      {
        // The project has to be saved before the saved-files dialog opens; if the save verb
        // reports failure, only a warning is shown. With no project loaded, this check is skipped.
        if (m_ProjInfo != null && !m_ProjInfo.RaiseDoMainVerb(this, nmMainVerbs.ProjectSave))
        {
          nmMessageBox.Show((Control) this,
            nmMUISupportForm.nmParamStudiesCtl_SaveProjectBeforeSafeFileWarning,
            nmMUISupportForm.nmParamStudiesCtl_SaveProjectBeforeSafeFileCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else {
          // With the saved-files node already selected, its properties are shown instead of the
          // dialog. Otherwise the dialog opens with nothing preselected.
          if (nmTvMainHelper.IsSafeFiles(trvMain.SelectedNode))
            ShowCurrentProjElemProps();
          else
            ShowModelSafeFiles(0U, null);
        }
      }
      catch (Exception ex)
      {
        // Errors here are only logged, not thrown again.
        nmShared.SharedLog.AddToLog("nmProjSettingsAuto.ShowModelSafeFiles", ex, true);
      }
    }

    private void ShowModelSafeFiles(uint uiSelectedId, string addNewSourcePathIfNotFound)
    {
      try
      {
        using ( dlgModelSafeFileList dlgModelSafeFileList = new dlgModelSafeFileList( this.m_ProjInfo, this.PasswordProtected ) )
        {
          dlgModelSafeFileList.SelectNode( uiSelectedId, addNewSourcePathIfNotFound );
          // Cancel leaves everything as it was. OK refreshes the controls and the tree, raises the
          // change and autosaves, in that order.
          if ( DialogResult.OK != dlgModelSafeFileList.ShowDialog( ( Control )this ) )
            return;
          this.ProjInfoUpdateControls();
          this.UpdateTree( this.trvMain );
          this.FireProjInfoChanged();
          nmProjInfoCls.DoAutosaveIfNeed();
        }
      }
      catch ( Exception ex )
      {
        nmProjInfoCls.AddToLog( "nmProjSettingsAuto.ShowModelSafeFiles", ex, true );
        throw new Exception( ex.Message, ex );
      }
    }

    /// <summary>
    /// Maps a node to its data-file node. A parameter or array-output node gives its parent, a
    /// data-file node gives itself, and any other node gives null. The result is also null whenever
    /// the tree has no selection, whatever node is passed.
    /// </summary>
    protected TreeNode TvNodeChainToFileFromNode( TreeNode nd )
    {
      if ( this.trvMain.SelectedNode == null )
        return ( TreeNode )null;
      nd = !nmTvMainHelper.IsParam( nd ) && !nmTvMainHelper.IsArrayOut( nd ) ? ( !nmTvMainHelper.IsFileDat( nd ) ? ( TreeNode )null : nd ) : nd.Parent;
      return nd;
    }

    protected TreeNode TvNodeChainToFileFromSelectedNode() => this.TvNodeChainToFileFromNode( this.trvMain.SelectedNode );

    protected nmProjSettingsViewInfo ProjSettingsViewInfoInit() => this.ProjSettingsViewInfoInit( false );

    protected nmProjSettingsViewInfo ProjSettingsViewInfoInit( bool bIsNullElem ) => this.ProjSettingsViewInfoInit( bIsNullElem, ( nmGridCtl )null );

    protected nmProjSettingsViewInfo ProjSettingsViewInfoInit( nmGridCtl grdCurrent ) => this.ProjSettingsViewInfoInit( false, grdCurrent );

    /// <summary>
    /// ElemIndex is always filled. The text position fields get -1 unless the data-exchange or
    /// all-params tab is showing and the editor holds text. The column and line come from the X and
    /// Y of the selection start.
    /// </summary>
    protected nmProjSettingsViewInfo ProjSettingsViewInfoInit( bool bIsNullElem, nmGridCtl grdCurrent )
    {
      nmProjSettingsViewInfo settingsViewInfo = default( nmProjSettingsViewInfo );
      settingsViewInfo.ElemIndex = this.SelectedElem( false );
      if ( this.tabMain.SelectedTab == this.tbpDataExchangeFile || this.tabMain.SelectedTab == this.tbpAllParams )
      {
        if ( this.dfFileText.TextLength > 0 )
        {
          Point selectionStart = this.dfFileText.SelectionStart;
          settingsViewInfo.Column = selectionStart.X;
          // For a null element only the line is cleared to -1; the column and selection length are
          // still kept.
          settingsViewInfo.Line = bIsNullElem ? -1 : selectionStart.Y;
          settingsViewInfo.SelectionLength = this.dfFileText.SelectedTextLength;
        }
        else
        {
          settingsViewInfo.Column = -1;
          settingsViewInfo.Line = -1;
          settingsViewInfo.SelectionLength = -1;
        }
      }
      else
      {
        settingsViewInfo.Column = -1;
        settingsViewInfo.Line = -1;
        settingsViewInfo.SelectionLength = -1;
      }
      settingsViewInfo.objCurrent = ( object )grdCurrent;
      return settingsViewInfo;
    }

    private void dfFileTextClearSelection()
    {
        // The flag is raised only while the selection is being cleared here, so handlers can tell
        // this change apart from a user action.
        this._dfFileTextClearSelection_InProcess = true;
        dfFileText.ClearSelection();
        this._dfFileTextClearSelection_InProcess = false;
    }

        protected void SelectRefPointCurrent()
    {
            // Nothing happens while the editor's own selection handler is running, so a selection
            // made there is not pushed back into the editor.
            if (this.dfFileText_SelectionChanged_InProcess)
                return;
            if (this.lstRefPoint.SelectedIndex < 0)
            {
                this.dfFileTextClearSelection();
            }
            else
            {
                nmDataFileInfo nmDataFileInfo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, this.TvNodeChainToFileFromSelectedNode());
                if (nmDataFileInfo == null)
                {
                    // With no data file resolved, the selection collapses to the start of the
                    // text.
                    this.dfFileText.Select(0, 0);
                }
                else
                {
          // The position list is built in the same order as RefPoints, so the selected item is
          // looked up by its index in RefPoints, not by its place in the list box. The list box
          // order therefore need not match.
          nmElemTextPos nmElemTextPos = nmRichEditHelper.RefPointPosClnGet(this.dfFileText, nmDataFileInfo.RefPoints).Item(nmDataFileInfo.RefPoints.IndexOf((nmRefPoint) this.lstRefPoint.SelectedItem));
          // A null position means the point is no longer found in the current text.
          if (nmElemTextPos == null)
                        nmMessageBox.Show((Control) this, nmMUISupport.nmProjSettingsAutoSelectRefPointCurrentText, nmMUISupport.nmProjSettingsAutoSelectRefPointCurrentCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    else
                        this.dfFileText.Select(nmElemTextPos.iSelStart, nmElemTextPos.iSelLen);
                }
            }
    }

    private void SelectParamInsexToGrid(nmGridCtl grd, string sParamName)
    {
      // Row 0 is the header, so the search starts at row 1 and compares the name with the first
      // cell of each row.
      int rowIndex = 1;
      for (; rowIndex < grd.RowCount && !sParamName.Equals(((object[,]) grd.ValueArr)[rowIndex, 0].ToString()); ++rowIndex);
      // An unknown name leaves the grid selection unchanged.
      if (rowIndex >= grd.RowCount)
        return;
      // With a horizontal header each parameter is a row. The whole row is selected, from the last
      // column back to column 0.
      if (nmShared.nmGridHeaderOrientation.Horizontal == grd.HeaderOrientation)
      {
        grd.Grid.Row = rowIndex;
        grd.Grid.RowSel = rowIndex;
        grd.Grid.Col = grd.Grid.Cols - 1;
        grd.Grid.ColSel = 0;
        // Scrolling happens only when the row is out of view. With TopRow 10 and 20 visible rows,
        // rows 10 to 29 need no scroll.
        if (grd.Grid.TopRow <= rowIndex && grd.Grid.TopRow + grd.Grid.UserVisibleRowsArray.Count > rowIndex)
          return;
        grd.Grid.TopRow = grd.Grid.Row;
      }
      else
      {
        // With a vertical header each parameter is a column, so the row number found is used as
        // the column index. The whole column is selected and always scrolled to the left edge.
        grd.Grid.Row = grd.Grid.Rows - 1;
        grd.Grid.Col = rowIndex;
        grd.Grid.ColSel = rowIndex;
        grd.Grid.RowSel = 0;
        grd.Grid.LeftCol = grd.Grid.Col;
      }
    }

    protected void SelectParamCurrentToGrids(nmFileParamInfo p)
    {
      if (p == null)
        return;
      string name = this.m_ProjInfo.ParamGetName( ( nmElemInfo )p );
      // Input and constant-input parameters go to the input grid and output parameters to the
      // output grid. Any other type touches neither grid.
      if (p.Type == nmFileParamType.Input || nmFileParamType.InputConst == p.Type)
        this.SelectParamInsexToGrid(this.grdInput, name);
      if (nmFileParamType.Output != p.Type)
        return;
      this.SelectParamInsexToGrid(this.grdOutput, name);
    }

    protected void SelectParamCurrent()
    {
      TreeNode selectedNode = this.trvMain.SelectedNode;
      nmModelInfo nmModelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode);
      nmDataFileInfo dfi = this.DataFileFromNode(selectedNode, nmModelInfo);
      // The plain text-template path covers four cases: no model, a standard or bash model, or a
      // Python model whose selected file is not its code file.
      if ( nmModelInfo == null || nmModelTypeGuides.standartModel == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.bashModel == nmModelInfo.ModelTypeGuid || nmModelInfo.isPython && !this.isPythonCodeFile( nmModelInfo, dfi ) )
      {
        if (nmTvMainHelper.IsParam(selectedNode) || nmTvMainHelper.IsArrayOut(selectedNode))
        {
          // Only standard XML and standard text files get a selection here. Other formats leave
          // the editors as they are.
          if (dfi.FileFormat == nmDataFileFormat.StandartXML)
            this.SelectCurrentNodeInStandartXMLFile();
          else if (dfi.FileFormat == nmDataFileFormat.StandartText)
            this.SelectCurrentNodeInStandartTextFile();
        }
        else
        {
          this.dfFileTextClearSelection();
          this.XMLTreeEditor.ClearSelect(true);
        }
      }
      else if ( nmModelTypeGuides.solidworksModel == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2010Model == nmModelInfo.ModelTypeGuid || (nmModelTypeGuides.solidworks2012Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2013Model == nmModelInfo.ModelTypeGuid) || (nmModelTypeGuides.solidworks2014Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2015Model == nmModelInfo.ModelTypeGuid || (nmModelTypeGuides.solidworks2016Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2017Model == nmModelInfo.ModelTypeGuid) || nmModelTypeGuides.solidworks2018Model == nmModelInfo.ModelTypeGuid ) || ( nmModelTypeGuides.solidworks2019Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2023Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2025Model == nmModelInfo.ModelTypeGuid ))
      {
        // For CAD and simulation models the text editor is updated only for file, parameter or
        // array-output nodes. The model's own editor is updated for every node.
        if (nmTvMainHelper.IsFileDat(selectedNode) || nmTvMainHelper.IsParam(selectedNode) || nmTvMainHelper.IsArrayOut(selectedNode))
          this.SelectCurrentNodeInStandartTextFile();
        this.SelectParamCurrentSolidWorks();
      }
      else if ( nmModelTypeGuides.ANSYSModelW32 == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.ANSYSModelW64 == nmModelInfo.ModelTypeGuid || (nmModelTypeGuides.ANSYSModelL32 == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == nmModelInfo.ModelTypeGuid ))
      {
        if (nmTvMainHelper.IsFileDat(selectedNode) || nmTvMainHelper.IsParam(selectedNode) || nmTvMainHelper.IsArrayOut(selectedNode))
          this.SelectCurrentNodeInStandartTextFile();
        this.SelectParamCurrentANSYS();
      }
      else if (nmModelTypeGuides.flowVisionModel == nmModelInfo.ModelTypeGuid)
      {
        // For this model the text editor is used only with a standard-text file. An XML data file
        // goes to the parameter list instead.
        if (nmTvMainHelper.IsFileDat(selectedNode) || nmTvMainHelper.IsParam(selectedNode))
        {
          if (dfi.FileFormat == nmDataFileFormat.StandartText)
          {
            this.SetCurrentProjectDataEditor(selectedNode);
            this.SelectCurrentNodeInStandartTextFile();
          }
          if (nmDataFileFormat.FlowVisionXML == dfi.FileFormat)
            this.SelectParamCurrentFVXMLFile(dfi);
        }
        else
        {
          // Nodes that are not a file, parameter, executable or model are ignored.
          if (!nmTvMainHelper.IsFileExe(selectedNode) && !nmTvMainHelper.IsModel(selectedNode))
            return;
          this.SelectParamCurrentFVXMLFile(dfi);
        }
      }
      else if (nmModelTypeGuides.Flow3DModel == nmModelInfo.ModelTypeGuid)
      {
        if (nmTvMainHelper.IsFileDat(selectedNode) || nmTvMainHelper.IsParam(selectedNode))
        {
          if (dfi.FileFormat == nmDataFileFormat.StandartText)
          {
            this.SetCurrentProjectDataEditor(selectedNode);
            this.SelectCurrentNodeInStandartTextFile();
          }
          if (nmDataFileFormat.Flow3DXML == dfi.FileFormat)
            this.SelectParamCurrentFlow3DXMLFile(dfi);
        }
        else
        {
          if (!nmTvMainHelper.IsFileExe(selectedNode) && !nmTvMainHelper.IsModel(selectedNode))
            return;
          this.SelectParamCurrentFlow3DXMLFile(dfi);
        }
      }
      else if (nmModelTypeGuides.mcrsftExcelModel == nmModelInfo.ModelTypeGuid)
      {
        if (nmTvMainHelper.IsFileDat(selectedNode) || nmTvMainHelper.IsParam(selectedNode))
          this.SelectCurrentNodeInStandartTextFile();
        this.SelectParamCurrentMicrosoftExcel();
      }
      else if (nmModelTypeGuides.creo2Model == nmModelInfo.ModelTypeGuid)
      {
        if (nmTvMainHelper.IsFileDat(selectedNode) || nmTvMainHelper.IsParam(selectedNode))
          this.SelectCurrentNodeInStandartTextFile();
        this.SelectParamCurrentCreo();
      }
      else if (nmModelTypeGuides.SiemensNXModel == nmModelInfo.ModelTypeGuid)
      {
        if (nmTvMainHelper.IsFileDat(selectedNode) || nmTvMainHelper.IsParam(selectedNode))
          this.SelectCurrentNodeInStandartTextFile();
        this.SelectParamCurrentNX();
      }
      else if (nmModelTypeGuides.KOMPAS3DModel == nmModelInfo.ModelTypeGuid)
      {
        if (nmTvMainHelper.IsFileDat(selectedNode) || nmTvMainHelper.IsParam(selectedNode))
          this.SelectCurrentNodeInStandartTextFile();
        this.SelectParamCurrentKOMPAS();
      }
      else if (nmModelTypeGuides.ConnectionAPIModel == nmModelInfo.ModelTypeGuid || lornetroCAPIModelLibrary.IsCAPIModel(nmModelInfo.ModelTypeGuid))
      {
        this.SelectParamCurrentConnectModelAPI();
      }
      else
      {
        // Mathcad and MATLAB use only the text selection, and only for file or parameter nodes.
        // Model types not listed here get no selection at all.
        if (nmModelTypeGuides.MathcadModel == nmModelInfo.ModelTypeGuid)
        {
          if (!nmTvMainHelper.IsFileDat(selectedNode) && !nmTvMainHelper.IsParam(selectedNode))
            return;
          this.SelectCurrentNodeInStandartTextFile();
        }
        else if (nmModelTypeGuides.MATLABModel == nmModelInfo.ModelTypeGuid)
        {
          if (!nmTvMainHelper.IsFileDat(selectedNode) && !nmTvMainHelper.IsParam(selectedNode))
            return;
          this.SelectCurrentNodeInStandartTextFile();
        }
        else
        {
          if (nmModelTypeGuides.IronPYTHONModel != nmModelInfo.ModelTypeGuid && nmModelTypeGuides.PYTHONModel != nmModelInfo.ModelTypeGuid)
            return;
          // True selects the external Python interpreter and false selects IronPython.
          this.SelectParamCurrentPython(nmModelTypeGuides.PYTHONModel == nmModelInfo.ModelTypeGuid);
        }
      }
    }

    /// <summary>
    /// The editors below follow one rule. An executable or model node shows the full UI, and a
    /// data-file node shows its input or output list with no focused parameter. A parameter node
    /// shows its list with that parameter focused. Types other than input and output are ignored.
    /// </summary>
    protected void SelectParamCurrentFlow3DXMLFile(nmDataFileInfo dfi)
    {
      TreeNode selectedNode = this.trvMain.SelectedNode;
      if (nmTvMainHelper.IsFileExe(selectedNode) || nmTvMainHelper.IsModel(selectedNode))
        this.Flow3DEditor.ShowAllUI();
      else if (nmTvMainHelper.IsFileDat(selectedNode))
      {
        if (nmTvMainHelper.IsFileDatIn(selectedNode))
          this.Flow3DEditor.ShowInParams((nmFileParamInfo) null);
        else
          this.Flow3DEditor.ShowOutParams((nmFileParamInfo) null);
      }
      else
      {
        if (!nmTvMainHelper.IsParam(selectedNode))
          return;
        nmFileParamInfo elementByTag = ( nmFileParamInfo )this.m_ProjInfo.ElemFromID( selectedNode.Tag);
        if (elementByTag.Type == nmFileParamType.Input)
        {
          this.Flow3DEditor.ShowInParams(elementByTag);
        }
        else
        {
          if (nmFileParamType.Output != elementByTag.Type)
            return;
          this.Flow3DEditor.ShowOutParams(elementByTag);
        }
      }
    }

    protected void SelectParamCurrentFVXMLFile(nmDataFileInfo dfi)
    {
      TreeNode selectedNode = this.trvMain.SelectedNode;
      if (nmTvMainHelper.IsFileExe(selectedNode) || nmTvMainHelper.IsModel(selectedNode))
      {
        this.FVXMLParamsList.ShowAllUI();
      }
      else
      {
        if (nmTvMainHelper.IsFileDat(selectedNode))
        {
          if (nmTvMainHelper.IsFileDatIn(selectedNode))
            this.FVXMLParamsList.ShowInParams((nmFileParamInfo) null);
          else
            this.FVXMLParamsList.ShowOutParams((nmFileParamInfo) null);
        }
        else
        {
          if (!nmTvMainHelper.IsParam(selectedNode))
            return;
          nmFileParamInfo elementByTag = ( nmFileParamInfo )this.m_ProjInfo.ElemFromID( selectedNode.Tag);
          if (elementByTag.Type == nmFileParamType.Input)
          {
            this.FVXMLParamsList.ShowInParams(elementByTag);
          }
          else
          {
            if (nmFileParamType.Output != elementByTag.Type)
              return;
            this.FVXMLParamsList.ShowOutParams(elementByTag);
          }
        }
      }
    }

    protected void SelectParamCurrentMicrosoftExcel()
    {
      nmExcelParamsCtl excelEditor = this.ExcelEditor;
      TreeNode selectedNode = this.trvMain.SelectedNode;
      if (nmTvMainHelper.IsFileExe(selectedNode) || nmTvMainHelper.IsModel(selectedNode))
      {
        excelEditor.ShowAllUI();
      }
      else
      {
        if (nmTvMainHelper.IsFileDat(selectedNode))
        {
          // An Excel file used for integration settings shows the full UI rather than an input or
          // output list.
          if (this.ExcelEditor.IsExcelSettingsIntegrFile(nmTvMainHelper.ToFileInfo(this.m_ProjInfo, selectedNode)))
            excelEditor.ShowAllUI();
          else if (nmTvMainHelper.IsFileDatIn(selectedNode))
            excelEditor.ShowInParams((nmFileParamInfo) null);
          else
            excelEditor.ShowOutParams((nmFileParamInfo) null);
        }
        else
        {
          if (!nmTvMainHelper.IsParam(selectedNode))
            return;
          nmFileParamInfo elementByTag = ( nmFileParamInfo )this.m_ProjInfo.ElemFromID( selectedNode.Tag);
          if (elementByTag.Type == nmFileParamType.Input)
          {
            excelEditor.ShowInParams(elementByTag);
          }
          else
          {
            if (nmFileParamType.Output != elementByTag.Type)
              return;
            excelEditor.ShowOutParams(elementByTag);
          }
        }
      }
    }

    protected void SelectParamCurrentSolidWorks()
    {
      TreeNode selectedNode = this.trvMain.SelectedNode;
      if (selectedNode == null)
        return;
      nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode);
      if (modelInfo == null)
        return;
      // The editor is filled for the node's model before any view is shown, so the view never
      // shows another model's data.
      this.SWEditor.FillUIifNeed(modelInfo);
      if (nmTvMainHelper.IsFileExe(selectedNode) || nmTvMainHelper.IsModel(selectedNode))
      {
        this.SWEditor.ShowAllUI();
      }
      else
      {
        if (nmTvMainHelper.IsFileDat(selectedNode))
        {
          if (nmTvMainHelper.IsFileDatIn(selectedNode))
            this.SWEditor.ShowInParams((nmFileParamInfo) null);
          else
            this.SWEditor.ShowOutParams((nmFileParamInfo) null);
        }
        else
        {
          if (!nmTvMainHelper.IsParam(selectedNode))
            return;
          nmFileParamInfo elementByTag = ( nmFileParamInfo )this.m_ProjInfo.ElemFromID( selectedNode.Tag);
          if (elementByTag.Type == nmFileParamType.Input)
          {
            this.SWEditor.ShowInParams(elementByTag);
          }
          else
          {
            if (nmFileParamType.Output != elementByTag.Type)
              return;
            this.SWEditor.ShowOutParams(elementByTag);
          }
        }
      }
    }

    protected void SelectParamCurrentANSYS()
    {
      TreeNode selectedNode = this.trvMain.SelectedNode;
      nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode);
      if (modelInfo == null)
        return;
      this.ANSYSeditor.FillUIifNeed(modelInfo);
      if (nmTvMainHelper.IsFileExe(selectedNode) || nmTvMainHelper.IsModel(selectedNode))
      {
        this.ANSYSeditor.ShowAllUI();
      }
      else
      {
        if (nmTvMainHelper.IsFileDat(selectedNode))
        {
          if (nmTvMainHelper.IsFileDatIn(selectedNode))
            this.ANSYSeditor.ShowInParams((nmFileParamInfo) null);
          else
            this.ANSYSeditor.ShowOutParams((nmFileParamInfo) null);
        }
        else
        {
          if (!nmTvMainHelper.IsParam(selectedNode))
            return;
          nmFileParamInfo elementByTag = ( nmFileParamInfo )this.m_ProjInfo.ElemFromID( selectedNode.Tag);
          if (elementByTag.Type == nmFileParamType.Input)
          {
            this.ANSYSeditor.ShowInParams(elementByTag);
          }
          else
          {
            if (nmFileParamType.Output != elementByTag.Type)
              return;
            this.ANSYSeditor.ShowOutParams(elementByTag);
          }
        }
      }
    }

    protected void SelectParamCurrentCreo() 
    {
        TreeNode selectedNode = this.trvMain.SelectedNode;
        if (nmTvMainHelper.IsFileExe(selectedNode) || nmTvMainHelper.IsModel(selectedNode))
        {
            this.nmCreoModel.ShowAllUI();
        }
        else
        {
            if (nmTvMainHelper.IsFileDat(selectedNode))
            {
                if (nmTvMainHelper.IsFileDatIn(selectedNode))
                    this.nmCreoModel.ShowInParams(( nmFileParamInfo )null);
                else
                    this.nmCreoModel.ShowOutParams(( nmFileParamInfo )null);
            }
            else
            {
                if (!nmTvMainHelper.IsParam(selectedNode))
                    return;
                nmFileParamInfo elementByTag = (nmFileParamInfo)this.m_ProjInfo.ElemFromID(selectedNode.Tag);
                if (elementByTag.Type == nmFileParamType.Input)
                {
                    this.nmCreoModel.ShowInParams(elementByTag);
                }
                else
                {
                    if (nmFileParamType.Output != elementByTag.Type)
                        return;
                    this.nmCreoModel.ShowOutParams(elementByTag);
                }
            }
        }
    }

    protected void SelectParamCurrentNX()
    {
      TreeNode selectedNode = this.trvMain.SelectedNode;
      if (selectedNode == null)
        return;
      nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode);
      if (modelInfo == null)
        return;
      this.NXEditor.FillUIifNeed(modelInfo);
      if (nmTvMainHelper.IsFileExe(selectedNode) || nmTvMainHelper.IsModel(selectedNode))
      {
        this.NXEditor.ShowAllUI();
      }
      else
      {
        if (nmTvMainHelper.IsFileDat(selectedNode))
        {
          if (nmTvMainHelper.IsFileDatIn(selectedNode))
            this.NXEditor.ShowInParams((nmFileParamInfo) null);
          else
            this.NXEditor.ShowOutParams((nmFileParamInfo) null);
        }
        else
        {
          if (!nmTvMainHelper.IsParam(selectedNode))
            return;
          nmFileParamInfo elementByTag = ( nmFileParamInfo )this.m_ProjInfo.ElemFromID( selectedNode.Tag);
          if (elementByTag.Type == nmFileParamType.Input)
          {
            this.NXEditor.ShowInParams(elementByTag);
          }
          else
          {
            if (nmFileParamType.Output != elementByTag.Type)
              return;
            this.NXEditor.ShowOutParams(elementByTag);
          }
        }
      }
    }

    protected void SelectParamCurrentKOMPAS()
    {
      TreeNode selectedNode = this.trvMain.SelectedNode;
      if (selectedNode == null)
        return;
      nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode);
      if (modelInfo == null)
        return;
      this.KOMPASEditor.FillUIifNeed(modelInfo);
      if (nmTvMainHelper.IsFileExe(selectedNode) || nmTvMainHelper.IsModel(selectedNode))
      {
        this.KOMPASEditor.ShowAllUI();
      }
      else
      {
        if (nmTvMainHelper.IsFileDat(selectedNode))
        {
          if (nmTvMainHelper.IsFileDatIn(selectedNode))
            this.KOMPASEditor.ShowInParams((nmFileParamInfo) null);
          else
            this.KOMPASEditor.ShowOutParams((nmFileParamInfo) null);
        }
        else
        {
          if (!nmTvMainHelper.IsParam(selectedNode))
            return;
          nmFileParamInfo elementByTag = ( nmFileParamInfo )this.m_ProjInfo.ElemFromID( selectedNode.Tag);
          if (elementByTag.Type == nmFileParamType.Input)
          {
            this.KOMPASEditor.ShowInParams(elementByTag);
          }
          else
          {
            if (nmFileParamType.Output != elementByTag.Type)
              return;
            this.KOMPASEditor.ShowOutParams(elementByTag);
          }
        }
      }
    }

    protected void SelectParamCurrentConnectModelAPI()
    {
      TreeNode selectedNode = this.trvMain.SelectedNode;
      if (selectedNode == null)
        return;
      nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode);
      if (modelInfo == null)
        return;
      this.ConnectionAPIEditor.FillUIifNeed(modelInfo);
      if (nmTvMainHelper.IsFileExe(selectedNode) || nmTvMainHelper.IsModel(selectedNode))
      {
        this.ConnectionAPIEditor.ShowAllUI();
      }
      else
      {
        if (nmTvMainHelper.IsFileDat(selectedNode))
        {
          if (nmTvMainHelper.IsFileDatIn(selectedNode))
            this.ConnectionAPIEditor.ShowInParams((nmFileParamInfo) null);
          else
            this.ConnectionAPIEditor.ShowOutParams((nmFileParamInfo) null);
        }
        else
        {
          if (!nmTvMainHelper.IsParam(selectedNode))
            return;
          nmFileParamInfo elementByTag = ( nmFileParamInfo )this.m_ProjInfo.ElemFromID( selectedNode.Tag);
          if (elementByTag.Type == nmFileParamType.Input)
          {
            this.ConnectionAPIEditor.ShowInParams(elementByTag);
          }
          else
          {
            if (nmFileParamType.Output != elementByTag.Type)
              return;
            this.ConnectionAPIEditor.ShowOutParams(elementByTag);
          }
        }
      }
    }

    protected void SelectParamCurrentPython( bool bExternalPython )
    {
      TreeNode selectedNode = this.trvMain.SelectedNode;
      if (selectedNode == null)
        return;
      nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode);
      if (modelInfo == null)
        return;
      this.PythonEditor.FillUIifNeed(modelInfo, bExternalPython);

      // There is no executable or model branch here, so those nodes leave the Python editor as
      // just filled.
      if (nmTvMainHelper.IsFileDat(selectedNode))
      {
        if (nmTvMainHelper.IsFileDatIn(selectedNode))
          this.PythonEditor.ShowInParams((nmFileParamInfo)null);
        else
          this.PythonEditor.ShowOutParams((nmFileParamInfo)null);
      }
      else
      {
        if (!nmTvMainHelper.IsParam(selectedNode))
          return;
        nmFileParamInfo elementByTag = (nmFileParamInfo)this.m_ProjInfo.ElemFromID(selectedNode.Tag);
        // Unlike the other editors, constant inputs are shown with the inputs.
        if (elementByTag.Type == nmFileParamType.Input || nmFileParamType.InputConst == elementByTag.Type)
        {
          this.PythonEditor.ShowInParams(elementByTag);
        }
        else
        {
          if (nmFileParamType.Output != elementByTag.Type)
            return;
          this.PythonEditor.ShowOutParams(elementByTag);
        }
      }
    }
#endif

    protected void SelectCurrentNodeInStandartXMLFile()
    {
      
      TreeNode selectedNode = this.trvMain.SelectedNode;
      // Any node other than a parameter clears both the label and the XML tree selection.
      if (!nmTvMainHelper.IsParam(selectedNode))
      {
        this.lblFileTemplateCurElemInfoSetTextForXml((nmFileParamInfo) null);
        this.XMLTreeEditor.ClearSelect(true);
      }
      else
      {
        nmFileParamInfo elementByTag = ( nmFileParamInfo )this.m_ProjInfo.ElemFromID( selectedNode.Tag);
        // The file is found through the parameter's parent node in the tree.
        nmDataFileInfo nmDataFileInfo = ( nmDataFileInfo )this.m_ProjInfo.ElemFromID(this.TvNodeChainToFileFromNode(selectedNode).Tag);
        if (nmDataFileInfo == null || elementByTag == null)
        {
          this.lblFileTemplateCurElemInfoSetTextForXml((nmFileParamInfo) null);
          this.XMLTreeEditor.ClearSelect(true);
        }
        else
        {
          // The XML tree is matched by the parameter's Separator. Then the label and grids are
          // brought in line.
          this.XMLTreeEditor.Select(elementByTag.Separator);
          this.lblFileTemplateCurElemInfoSetTextForXml(elementByTag);
          this.SelectParamCurrentToGrids(elementByTag);
        }
      }
    }
  }
}
