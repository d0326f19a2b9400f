/*
 * Event handlers for a project settings form: the tree view, the data-file text editor, the
 * reference-point list, the tab control, grid menus and the chart. The selected tree node decides
 * which data file or model most actions work on. TvNodeChainToFileFromSelectedNode supplies the
 * file node, and nmTvMainHelper maps nodes to project objects in m_ProjInfo. When the text
 * selection changes, the element info labels are refilled and, where allowed, the tree or list
 * selection is synchronised. The flags dfFileText_SelectionChanged_InProcess,
 * _trvMain_AfterSelect_InProcess and _dfFileTextClearSelection_InProcess keep these handlers from
 * selecting each other in a loop. Most handlers catch exceptions and show the message to the user.
 */
using System;
using System.Collections.Generic;

using nmProjInfo;

namespace nmProjSettings
{
  public partial class nmProjSettingsAuto
  {
    #region trvMain Events


    /// <summary>
    /// Opens the properties dialog that fits the kind of the selected tree node. The root node and
    /// an empty selection do nothing. Any exception is shown to the user in a message box instead
    /// of being thrown.
    /// </summary>
    void ShowCurrentProjElemProps()
    {
      try
      {
        System.Windows.Forms.TreeNode node = trvMain.SelectedNode;
        if (node == null) return;
        if (nmTvMainHelper.IsRoot(node)) return;
        // An executable file node is replaced by its parent, and the parent's kind then decides
        // which dialog opens.
        if (nmTvMainHelper.IsFileExe(node)) node = node.Parent;
        if (nmTvMainHelper.IsModel(node))
        {
          ModelProperties(node);
        }
        else
        {
          if (nmTvMainHelper.IsFileDat(node))
          {
            DataFileProperties(node, false);
          }
          else
          {
            if (nmTvMainHelper.IsParam(node))
            {
              // For a parameter node, the owning file's format picks the editor. ASCII files use
              // the FVXML editor when the model type is the Excel model, and the plain editor
              // otherwise. XML files use the XML editor, and any other format uses the FVXML
              // editor. If no file info is found, nothing opens.
              nmDataFileInfo fileInfo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, node);
              if (fileInfo != null)
              {
                if (nmDataFileFormat.nmDataFileAscii == fileInfo.FileFormat)
                {
                  if (nmProjInfo.nmModelTypeGuides.mcrsftExcelModel == nmTvMainHelper.ToModelInfo(this.m_ProjInfo, node).ModelTypeGuid)
                  {
                    FileParamPropertiesFVXML(node);
                  }
                  else
                  {
                    FileParamProperties(node);
                  }
                }
                if (nmDataFileFormat.nmDataFileXml == fileInfo.FileFormat)
                {
                  FileParamPropertiesXML(node);
                }
                // Formats that are neither ASCII nor XML, for example the CORBA native format, end
                // up here.
                if ((nmDataFileFormat.nmDataFileAscii != fileInfo.FileFormat) &&
                    (nmDataFileFormat.nmDataFileXml != fileInfo.FileFormat))
                {
                  FileParamPropertiesFVXML(node);
                }
              }
            }
            else
            {
              if (nmTvMainHelper.IsArrayOut(node))
              {
                FileOutArrayProperties(node);
              }
              else if (nmTvMainHelper.IsSafeFiles(node))
              {
                // The safe-file dialog opens with an entry preselected. The node text is matched
                // as a suffix of each safe file's Destination, and the first match supplies the
                // Source to preselect. With no match, the model ID is passed together with a null
                // file name.
                using (dlgModelSafeFileList dlg = new dlgModelSafeFileList(m_ProjInfo, false))
                {
                  nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, node);
                  uint selectedModelInfoId = modelInfo.ID;
                  string selectedDataFileName = node.Text;
                  string selectedSafeFileName = null;
                  if (!string.IsNullOrEmpty(selectedDataFileName))
                  {
                    foreach (nmModelSafeFileInfo safeFileInfo in modelInfo.SafeFiles)
                    {
                      if (safeFileInfo.Destination.EndsWith(selectedDataFileName))
                      {
                        selectedSafeFileName = safeFileInfo.Source;
                        selectedModelInfoId = modelInfo.ID;
                        break;
                      }
                    }
                  }
                  dlg.SelectNode(selectedModelInfoId, selectedSafeFileName);
                  // The tree is rebuilt only when the dialog is confirmed with OK, so Cancel
                  // leaves it as it is.
                  if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog(this))
                  {
                    this.UpdateTree(this.trvMain
                      , true
                      , 0);
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(ex.Message);
      }
    }

    /// <summary>
    /// Context-menu wrapper around ShowCurrentProjElemProps; anything that escapes is written to
    /// the shared log.
    /// </summary>
    private void mniTvNodeProps_Click(object sender, EventArgs e)
    {
      try
      {
        ShowCurrentProjElemProps();
      }
      catch (Exception ex)
      {
        nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeProps_Click"
          , ex
          , true);
      }
    }

    /// <summary>
    /// Shows the editor button panel and brings the text editor in front of the controls it
    /// overlaps, then makes the editor writable.
    /// </summary>
    private void mniTvNodeEdit_Click(object sender, EventArgs e)
    {
      try
      {
        this.pnlFileTextEditorButtons.Visible = true;
        dfFileTextEditor.BringToFront();
        dfFileTextEditor.ReadOnly = false;
      }
      catch (Exception ex)
      {
        nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeEdit_Click"
          , ex
          , true);
      }
    }

    #endregion trvMain Events

    #region dfFileText Events

    /// <summary>
    /// Adds an input parameter at the current text selection. XML files get a float parameter with
    /// the sample value "0.3333", and CORBA native files get a plain float parameter. For other
    /// formats, the type is detected from the selected text.
    /// </summary>
    private void mniFtAddParamIn_Click(object sender, EventArgs e)
    {
      try
      {
        System.Windows.Forms.TreeNode selectedNode = TvNodeChainToFileFromSelectedNode();
        nmDataFileInfo dataFileInfo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, selectedNode);
        if (dataFileInfo == null)
          return;
        if (dataFileInfo.FileFormat == nmDataFileFormat.nmDataFileXml)
        {
          FtAddXMLParam(nmFileParamType.nmFileParamIn, nmFileParamFormatType.nmFileParamFormatTypeFloat, "", "", "0.3333");
        }
        else if (dataFileInfo.FileFormat == nmDataFileFormat.nmDataFileCorbaNative)
        {
          FtAddSimpleParam(nmFileParamType.nmFileParamIn, nmFileParamFormatType.nmFileParamFormatTypeFloat, "");
        }
        else
        {
          // The culture for type detection starts as the thread's current culture. A standard
          // model whose divider is not a comma gets a different one: the UI culture for a
          // whitespace divider, otherwise a clone of the current culture. The clone gives a
          // writable NumberFormat. With the Dot divider, its decimal separator is set to ",", and
          // the detector receives that.
          System.Globalization.CultureInfo modelCulInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
          // The selected node is the file node, so its parent gives the model.
          nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode.Parent);
          if (modelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.standartModel &&
            modelInfo.DividerType != nmShared.nmModelDividerType.Comma)
          {
            modelCulInfo = ((modelInfo.DividerType == nmShared.nmModelDividerType.WhiteSpace) ? System.Globalization.CultureInfo.CurrentUICulture : (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone());
            if (modelInfo.DividerType == nmShared.nmModelDividerType.Dot)
            {
              modelCulInfo.NumberFormat.NumberDecimalSeparator = ",";
            }
          }
          nmFileParamFormatType paramType = nmFileTypeDetector.FileParamTypeDetect(this.dfFileText.SelectedText, modelCulInfo);
          // A detected string type is turned into float, so this menu item never creates a string
          // parameter. String parameters come from mniFtAddText_Click instead.
          if (nmFileParamFormatType.nmFileParamFormatTypeString == paramType)
          {
            paramType = nmFileParamFormatType.nmFileParamFormatTypeFloat;
          }
          FtAddParam(nmFileParamType.nmFileParamIn, paramType);
        }
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(ex.Message);
      }
    }

    /// <summary>
    /// Same flow as mniFtAddParamIn_Click, but the new parameter is of the transfer type.
    /// </summary>
    private void mniFtAddParamTransfer_Click(object sender, EventArgs e)
    {
      try
      {
        System.Windows.Forms.TreeNode selectedNode = TvNodeChainToFileFromSelectedNode();
        nmDataFileInfo dataFileInfo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, selectedNode);
        if (dataFileInfo == null)
          return;
        if (dataFileInfo.FileFormat == nmDataFileFormat.nmDataFileXml)
        {
          FtAddXMLParam(nmFileParamType.nmFileParamTransfer, nmFileParamFormatType.nmFileParamFormatTypeFloat, "", "", "0.3333");
        }
        else if (dataFileInfo.FileFormat == nmDataFileFormat.nmDataFileCorbaNative)
        {
          FtAddSimpleParam(nmFileParamType.nmFileParamTransfer, nmFileParamFormatType.nmFileParamFormatTypeFloat, "");
        }
        else
        {
          System.Globalization.CultureInfo modelCulInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
          nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode.Parent);
          if (modelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.standartModel &&
            modelInfo.DividerType != nmShared.nmModelDividerType.Comma)
          {
            modelCulInfo = ((modelInfo.DividerType == nmShared.nmModelDividerType.WhiteSpace) ? System.Globalization.CultureInfo.CurrentUICulture : (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone());
            if (modelInfo.DividerType == nmShared.nmModelDividerType.Dot)
            {
              modelCulInfo.NumberFormat.NumberDecimalSeparator = ",";
            }
          }
          nmFileParamFormatType paramType = nmFileTypeDetector.FileParamTypeDetect(this.dfFileText.SelectedText, modelCulInfo);
          if (nmFileParamFormatType.nmFileParamFormatTypeString == paramType)
          {
            paramType = nmFileParamFormatType.nmFileParamFormatTypeFloat;
          }
          FtAddParam(nmFileParamType.nmFileParamTransfer, paramType);
        }
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(ex.Message);
      }
    }

    /// <summary>
    /// Same flow as mniFtAddParamIn_Click, but the new parameter is of the output type.
    /// </summary>
    private void mniFtAddParamOut_Click(object sender, EventArgs e)
    {
      try
      {
        System.Windows.Forms.TreeNode selectedNode = TvNodeChainToFileFromSelectedNode();
        nmDataFileInfo dataFileInfo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, selectedNode);
        if (dataFileInfo == null)
          return;
        if (dataFileInfo.FileFormat == nmDataFileFormat.nmDataFileXml)
        {
          FtAddXMLParam(nmFileParamType.nmFileParamOut, nmFileParamFormatType.nmFileParamFormatTypeFloat, "", "", "0.3333");
        }
        else if (dataFileInfo.FileFormat == nmDataFileFormat.nmDataFileCorbaNative)
        {
          FtAddSimpleParam(nmFileParamType.nmFileParamOut, nmFileParamFormatType.nmFileParamFormatTypeFloat, "");
        }
        else
        {
          System.Globalization.CultureInfo modelCulInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
          nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, selectedNode.Parent);
          if (modelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.standartModel &&
            modelInfo.DividerType != nmShared.nmModelDividerType.Comma)
          {
            modelCulInfo = ((modelInfo.DividerType == nmShared.nmModelDividerType.WhiteSpace) ? System.Globalization.CultureInfo.CurrentUICulture : (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone());
            if (modelInfo.DividerType == nmShared.nmModelDividerType.Dot)
            {
              modelCulInfo.NumberFormat.NumberDecimalSeparator = ",";
            }
          }
          nmFileParamFormatType paramType = nmFileTypeDetector.FileParamTypeDetect(this.dfFileText.SelectedText, modelCulInfo);
          if (nmFileParamFormatType.nmFileParamFormatTypeString == paramType)
          {
            paramType = nmFileParamFormatType.nmFileParamFormatTypeFloat;
          }
          FtAddParam(nmFileParamType.nmFileParamOut, paramType);
        }
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(ex.Message);
      }
    }

    /// <summary>
    /// Adds a string-format parameter. It acts only when the chain ends at a data file node. Input
    /// files get an input parameter, and every other data file gets an output parameter.
    /// </summary>
    private void mniFtAddText_Click(object sender, EventArgs e)
    {
      try
      {
        System.Windows.Forms.TreeNode fileNode = TvNodeChainToFileFromSelectedNode();
        if (!nmTvMainHelper.IsFileDat(fileNode)) return;
        this.FtAddParam(
          nmTvMainHelper.IsFileDatIn(fileNode) == true ? nmFileParamType.nmFileParamIn : nmFileParamType.nmFileParamOut
        , nmFileParamFormatType.nmFileParamFormatTypeString);
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(ex.Message);
      }
    }

    /// <summary>
    /// Thin wrapper that turns any failure of FtAddRefPoint into an error message box.
    /// </summary>
    private void mniFtAddRefPoint_Click(object sender, EventArgs e)
    {
      try
      {
        FtAddRefPoint();
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(ex.Message);
      }
    }

    /// <summary>
    /// Routes the properties command by the tag of the selected text element. A parameter opens the
    /// tree-based properties dialog; lblFileTemplateCurElemInfoSetText has already moved the tree
    /// selection to that parameter. A reference point reuses the list's properties handler. Any
    /// other tag does nothing.
    /// </summary>
    private void mniFtProperties_Click(object sender, EventArgs e)
    {
      if (dfFileText.SelectedElem != null)
      {
        if (dfFileText.SelectedElem.Tag is nmProjInfo.nmFileParamInfo)
        {
          ShowCurrentProjElemProps();
        }
        else
        {
          if (dfFileText.SelectedElem.Tag is nmProjInfo.nmRefPoint)
          {
            mniLvProps_Click(null, null);
          }
        }
      }
    }
    #endregion

    #region lstRefPoint Events

    /// <summary>
    /// Removes the reference point selected in the list. This is refused while any parameter of the
    /// file links to its ID, and otherwise it needs an OK confirmation.
    /// </summary>
    private void mniLvRemove_Click(object sender, EventArgs e)
    {
      try
      {
        nmDataFileInfo fileInfo =
          nmTvMainHelper.ToFileInfo(this.m_ProjInfo, this.TvNodeChainToFileFromSelectedNode());
        if (fileInfo == null) return;

        if (lstRefPoint.SelectedIndex < 0) return;
        nmRefPoint refPointItem = (nmRefPoint)this.lstRefPoint.Items[this.lstRefPoint.SelectedIndex];
        if (fileInfo.ParamToRefPointLinkExists(refPointItem.ID))
        {
          nmWinControls.nmMessageBox.Show(this
            , nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointNotPossible
            , nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption
            , System.Windows.Forms.MessageBoxButtons.OK
            , System.Windows.Forms.MessageBoxIcon.Error);
          return;
        }
        if (System.Windows.Forms.DialogResult.OK !=
          nmWinControls.nmMessageBox.Show(this
            , string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointConfirm, refPointItem.ToString(), fileInfo.Name, fileInfo.LocalPath)
            , nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption
            , System.Windows.Forms.MessageBoxButtons.OKCancel
            , System.Windows.Forms.MessageBoxIcon.Question))
        {
          return;
        }
        // The point is removed from both the list box and the file's RefPoints, so the two stay in
        // step. Its highlight in the text is dropped only when that highlight is the selected
        // element with the same ID.
        this.lstRefPoint.Items.Remove(refPointItem);
        fileInfo.RefPoints.RemoveAt(fileInfo.RefPoints.IndexOf(refPointItem));
        if (dfFileText.SelectedElem != null && dfFileText.SelectedElem.Tag is nmRefPoint)
        {
          nmRefPoint selectedRefPoint = (nmRefPoint)dfFileText.SelectedElem.Tag;
          if (selectedRefPoint.ID == refPointItem.ID)
          {
            dfFileText.RemoveSelectedElem();
          }
        }
        this.dfFileText.Refresh();
        this.ProjInfoUpdateControls(true);
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(ex.Message);
      }
    }

    /// <summary>
    /// Edits the selected reference point on a copy, so a cancelled dialog leaves the stored point
    /// untouched. The autosave in the finally block runs on every exit, including the early
    /// returns.
    /// </summary>
    private void mniLvProps_Click(object sender, EventArgs e)
    {
      try
      {
        if (!CheckBeforeChangeProjSettings(false)) return;
        nmDataFileInfo fileInfo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, this.TvNodeChainToFileFromSelectedNode());
        if (fileInfo == null) return;
        if (lstRefPoint.SelectedIndex < 0) return;
        int selIndex = lstRefPoint.SelectedIndex;
        nmRefPoint savedRefPoint = (nmRefPoint)this.lstRefPoint.Items[selIndex];
        nmRefPoint refPoint = new nmRefPoint();
        refPoint.ID = savedRefPoint.ID;
        refPoint.Index = savedRefPoint.Index;
        refPoint.Name = savedRefPoint.Name;
        using (dlgRefPointNew dlg = new dlgRefPointNew())
        {
          dlg.Text = nmMUI.nmMUISupport.nmProjSettingsAutomniLvProps_ClickCaptionDefault;
          dlg.Init(this.dfFileText, fileInfo);
          dlg.RefPoint = refPoint;
          bool bfoundEqualRef = false;
          // The dialog reopens until the name and index pair is unique among the file's reference
          // points. Cancel leaves the method without changes.
          while (!bfoundEqualRef)
          {
            if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog(this))
            {
              return;
            }
            // If both name and index are unchanged, there is nothing to update. This check also
            // means the point being edited can never match itself in the uniqueness loop below.
            if (savedRefPoint.Name.Equals(dlg.RefPoint.Name)
              && (savedRefPoint.Index == dlg.RefPoint.Index))
            {
              return;
            }
            bfoundEqualRef = true;
            foreach (nmRefPoint rp in fileInfo.RefPoints)
            {
              if (rp.Name.Equals(dlg.RefPoint.Name) && (rp.Index == dlg.RefPoint.Index))
              {
                nmWinControls.nmMessageBox.Show(this
                  , string.Format(nmMUI.nmMUISupport.nmProjSettingsAutomniLvProps_ClickText, dlg.RefPoint.Name, dlg.RefPoint.Index)
                  , nmMUI.nmMUISupport.nmProjSettingsAutomniLvProps_ClickCaptionDefault
                  , System.Windows.Forms.MessageBoxButtons.OK
                  , System.Windows.Forms.MessageBoxIcon.Error);
                bfoundEqualRef = false;
                break;
              }
            }
          }
          refPoint = dlg.RefPoint;
          // обновить информацию по смещению всех параметров с этой точкой
          nmProjInfo.TemplateLinesCash cash = nmRichEditHelper.GetLinesCash(dfFileText);
          int idxRefPointInRTF = nmRichEditHelper.GetLineIndexFromRefPoint(cash, savedRefPoint);
          int shift = nmRichEditHelper.GetLineIndexFromRefPoint(cash, refPoint) - idxRefPointInRTF;
          // An old point no longer found in the text (-1) gives no shift.
          foreach (nmProjInfo.nmFileParamInfo paramInfo in fileInfo.Params)
          {
            if (paramInfo.RefPointID == savedRefPoint.ID && idxRefPointInRTF >= 0)
            {
              paramInfo.LineNumber -= shift;
            }
          }
          savedRefPoint = refPoint;
        }
        // The highlight of the old point is removed before the entry at the same index is replaced
        // in both the file and the list box. The highlight of the new point is drawn afterwards.
        nmRichEditHelper.ToColorRefPoint(this.dfFileText, fileInfo.RefPoints.Item(selIndex), false);
        fileInfo.RefPoints.ItemSet(selIndex, savedRefPoint);
        this.lstRefPoint.Items[selIndex] = savedRefPoint;
        nmRichEditHelper.ToColorRefPoint(this.dfFileText, savedRefPoint, true);
        this.ProjInfoUpdateControls(true);
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(ex.Message);
      }
      finally
      {
        nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
      }
    }

    /// <summary>
    /// Removes every reference point of the file. This is refused while any parameter links to a
    /// reference point, and it needs two separate confirmations.
    /// </summary>
    private void mniLvClear_Click(object sender, EventArgs e)
    {
      try
      {
        nmDataFileInfo fileInfo =
          nmTvMainHelper.ToFileInfo(this.m_ProjInfo, this.TvNodeChainToFileFromSelectedNode());
        if (fileInfo == null) return;

        if (fileInfo.ParamToRefPointLinkExists())
        {
          nmWinControls.nmMessageBox.Show(this
            , nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointNotPossible
            , nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption
            , System.Windows.Forms.MessageBoxButtons.OK
            , System.Windows.Forms.MessageBoxIcon.Error);
          return;
        }
        if (System.Windows.Forms.DialogResult.Cancel ==
          nmWinControls.nmMessageBox.Show(this
          , string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointsConfirm, fileInfo.Name, fileInfo.LocalPath)
          , nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption
          , System.Windows.Forms.MessageBoxButtons.OKCancel
          , System.Windows.Forms.MessageBoxIcon.Question))
        {
          return;
        }
        if (System.Windows.Forms.DialogResult.Cancel ==
          nmWinControls.nmMessageBox.Show(this
          , string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointsReallyConfirm, fileInfo.Name, fileInfo.LocalPath)
          , nmMUI.nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption
          , System.Windows.Forms.MessageBoxButtons.OKCancel
          , System.Windows.Forms.MessageBoxIcon.Warning))
        {
          return;
        }
        try
        {
          // Redraw is switched off while the highlights are removed, and the finally block
          // switches it back on even if a removal fails.
          nmRichEditHelper.SetRedraw(dfFileText, false);
          nmTextView.nmTextViewerSelectionList selectionList = this.dfFileText.ElemList;
          System.Collections.Generic.List<nmTextView.nmTextViewerSelection> refPointsSelections = new List<nmTextView.nmTextViewerSelection>();
          // Only selections tagged as reference points are collected; parameter highlights stay in
          // the editor. They are removed in one call, and the file's list and the list box are
          // then cleared.
          for (int i = 0; i < selectionList.Count; i++)
          {
            nmTextView.nmTextViewerSelection selection = selectionList[i];
            if (selection.Tag is nmProjInfo.nmRefPoint)
            {
              refPointsSelections.Add(selection);
            }
          }
          dfFileText.RemoveElems(refPointsSelections.ToArray());
          fileInfo.RefPoints.Clear();
          this.lstRefPoint.Items.Clear();
        }
        finally
        {
          nmRichEditHelper.SetRedraw(dfFileText, true);
        }
        this.ProjInfoUpdateControls(true);
      }
      catch (Exception ex)
      {
        nmWinControls.nmMessageBox.ShowError(ex.Message);
      }
    }

    #endregion lstRefPoint Events

    #region lblFileTemplateCurElemInfo Events
    /// <summary>
    /// Builds the info label text for a parameter. Output parameters get no format type, precision
    /// or flags. Float and exponential formats add the precision and, where set, the left-justify
    /// and leading-plus markers. A null file selects the shorter XML format string, which has no
    /// position or line fields.
    /// </summary>
    string getFileTemplateCurElemInfoParamString(nmDataFileInfo f, nmFileParamInfo p)
    {
      string infoParamType;
      switch (p.Type)
      {
        case (nmFileParamType.nmFileParamIn):
          infoParamType = nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_paramType_In;
          break;
        case (nmFileParamType.nmFileParamTransfer):
          infoParamType = nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_paramType_Transfer;
          break;
        case (nmFileParamType.nmFileParamOut):
          infoParamType = nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_paramType_Out;
          break;
        default: infoParamType = "ERROR"; break;
      }

      string infoFormatType = "";
      string infoFormatParams = "";
      if (nmFileParamType.nmFileParamOut != p.Type)
      {
        switch (p.Format.FormatType)
        {
          case (nmFileParamFormatType.nmFileParamFormatTypeInteger):
            infoFormatType = nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Integer;
            break;
          case (nmFileParamFormatType.nmFileParamFormatTypeFloat):
            infoFormatType = nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Float;
            break;
          case (nmFileParamFormatType.nmFileParamFormatTypeExponential):
            infoFormatType = nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_Exponential;
            break;
          case (nmFileParamFormatType.nmFileParamFormatTypeString):
            infoFormatType = nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatType_String;
            break;
          default: infoFormatType = "ERROR"; break;
        }

        switch (p.Format.FormatType)
        {
          case (nmFileParamFormatType.nmFileParamFormatTypeExponential):
          case (nmFileParamFormatType.nmFileParamFormatTypeFloat):
            infoFormatParams = nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_Format_Precision + p.Format.Precision.ToString();
            if (p.Format.LeftJustify)
            {
              infoFormatParams += nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_Format_LeftJustify;
            }
            if (p.Format.LeadingPlus)
            {
              infoFormatParams += nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_Format_LeadingPlus;
            }
            break;
        }
      }
      // The ", " separator is added only when a format type exists and a file was given. Output
      // parameters therefore have no trailing separator.
      if (!string.IsNullOrEmpty(infoFormatType) && f != null) infoFormatType += ", ";
      string infoPosType = (nmFileParamPosType.nmFileParamPosFixed == p.PosType) ? nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Fixed : nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Free;

      // Column and field numbers are shown 1-based. For example, StartColumn 0 is displayed as 1,
      // and FieldNumber 2 as 3.
      string infoPosType2 = ((nmFileParamPosType.nmFileParamPosFixed == p.PosType)
        ? (nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Fixed_StartColumn + (p.StartColumn + 1).ToString())
        : (nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_PosType_Free_FieldNumber + (p.FieldNumber + 1).ToString()));

      // The length is shown for every non-output parameter, and for an output parameter only when
      // it is fixed-position and a file was given. Example: a free-position output parameter shows
      // no length.
      string infoFormatLen = (((nmFileParamPosType.nmFileParamPosFixed == p.PosType) && (f != null))
        || (nmFileParamType.nmFileParamOut != p.Type)
        ? (nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_formatLen + p.Format.Length.ToString())
        : "");

      string retValue = ((f != null)
        ? string.Format(nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_NoXml_Format, infoParamType, infoFormatType, infoPosType, p.LineNumber + 1, infoPosType2, infoFormatLen, infoFormatParams)
        : string.Format(nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_Xml_Format, infoParamType, infoFormatType, infoFormatLen, infoFormatParams));

      string refPointString = "";
      // A RefPointID of 0 means no link, so no reference point text is appended.
      if (p.RefPointID != 0u)
      {
        refPointString = string.Format(nmMUI.nmMUISupport.cs_getFileTemplateCurElemInfoParamString_RefPoint, f.RefPoints.Item(p.RefPointID));
      }
      return retValue + refPointString;
    }

    /// <summary>
    /// Fills the info labels for a text element. For a reference point, select also picks the list
    /// entry with the same ID. For a parameter, select also selects its tree node. Tags of other
    /// types leave the labels unchanged, and a null element falls back to the model and file text.
    /// </summary>
    void lblFileTemplateCurElemInfoSetText(nmTextView.nmTextViewerSelection newSelectedElem, bool select)
    {
      if (newSelectedElem != null)
      {
        if (newSelectedElem.Tag != null)
        {
          if (newSelectedElem.Tag is nmProjInfo.nmRefPoint)
          {
            nmRefPoint refPoint = (nmRefPoint)newSelectedElem.Tag;
            lblFileTemplateCurElemName.Text = refPoint.ToString();
            lblFileTemplateCurElemInfo.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblFileTemplateCurElemInfo_Text;
            // select is false for mouse hover and for changes that started in the tree or in
            // clearing the selection, so those sources are not changed back.
            if (select)
            {
              for (int i = 0; i < lstRefPoint.Items.Count; i++)
              {
                if (((nmRefPoint)lstRefPoint.Items[i]).ID == refPoint.ID)
                {
                  lstRefPoint.SelectedIndex = i;
                  break;
                }
              }
            }
          }
          else
          {
            if (newSelectedElem.Tag is nmProjInfo.nmFileParamInfo)
            {
              nmProjInfo.nmFileParamInfo fileParamInfo = (nmFileParamInfo)newSelectedElem.Tag;
              // If the parameter has no tree node, the labels keep their previous text.
              System.Windows.Forms.TreeNode paramInfoTreeNode = nmTvMainHelper.Find(m_ProjInfo, trvMain, fileParamInfo);
              if (paramInfoTreeNode != null)
              {
                if (select)
                {
                  trvMain.SelectedNode = paramInfoTreeNode;
                }
                nmDataFileInfo f = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, paramInfoTreeNode);
                lblFileTemplateCurElemInfo.Text = getFileTemplateCurElemInfoParamString(f,
                  fileParamInfo);
                lblFileTemplateCurElemName.Text = f.Name + " - " + this.m_ProjInfo.ParamGetDisplayName(fileParamInfo, false) + ":";
              }
            }
          }
        }
      }
      else
      {
        lblFileTemplateCurElemUpdate_NoItemSelected();
      }
    }
    #region dfFileText_SelectionChanged

    /// <summary>
    /// Reacts to a change of the selected text element. The in-process flag makes nested calls
    /// return at once. The view-changed notification fires even when the old and new elements are
    /// the same.
    /// </summary>
    private void dfFileText_SelectionChanged(
      object sender
      , nmTextView.nmTextViewerSelection oldSelectedElem
      , nmTextView.nmTextViewerSelection newSelectedElem)
    {
      if (dfFileText_SelectionChanged_InProcess) return;
      FireProjViewChanged();
      if (oldSelectedElem == newSelectedElem) return;
      dfFileText_SelectionChanged_InProcess = true;
      try
      {
        // Selection is synchronised only when neither the tree's AfterSelect nor a clear-selection
        // run is active. Otherwise setting the tree or list selection would feed back into this
        // handler's sources.
        lblFileTemplateCurElemInfoSetText(newSelectedElem, !_trvMain_AfterSelect_InProcess && !_dfFileTextClearSelection_InProcess);
        if (null == m_waitDlg)
        {
          FireProjViewChanged();
        }
      }
      catch (Exception)
      {
      }
      // Every exception is swallowed above, so this line always runs and the guard flag cannot
      // stay set.
      dfFileText_SelectionChanged_InProcess = false;
    }

    /// <summary>
    /// Hovering updates the labels without selecting anything in the tree or list.
    /// </summary>
    private void dfFileText_MouseGoingThroughElem(object sender, nmTextView.nmTextViewerSelection selectedElem)
    {
      lblFileTemplateCurElemInfoSetText(selectedElem, false);
    }
    /// <summary>
    /// Shows the node text and the file's local path only when the selected node maps to both a
    /// file and a standard model. Otherwise both labels are emptied.
    /// </summary>
    private void lblFileTemplateCurElemUpdate_NoItemSelected()
    {
      System.Windows.Forms.TreeNode selectedNode = this.trvMain.SelectedNode;
      nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, selectedNode);
      nmDataFileInfo fileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, selectedNode);
      bool isCurNodeIsModel = ((modelInfo != null) && (fileInfo != null) && modelInfo.isStandard);
      lblFileTemplateCurElemName.Text = isCurNodeIsModel ? selectedNode.Text + ": " : "";
      lblFileTemplateCurElemInfo.Text = isCurNodeIsModel ? fileInfo.LocalPath : "";
    }

    /// <summary>
    /// A double-click on a reference point selects it in the list. Any other non-null element, in
    /// practice a parameter, goes to SelectParamCurrent.
    /// </summary>
    private void dfFileText_MouseDblClick(object sender, nmTextView.nmTextViewerSelection selectedElem)
    {
      if (selectedElem == null) return;

      if (selectedElem.Tag is nmProjInfo.nmRefPoint)
      {
        SelectRefPointCurrent();
        return;
      }

      SelectParamCurrent();
    }
    #endregion dfFileText_SelectionChanged
    #endregion lblFileTemplateCurElemInfo Events

    #region lstRefPoint Events
    /// <summary>
    /// A right-click first selects the item under the cursor and then enables the list's menu
    /// items. Over empty space, IndexFromPoint returns ListBox.NoMatches (-1), which clears the
    /// selection.
    /// </summary>
    private void lstRefPoint_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (System.Windows.Forms.MouseButtons.Right != e.Button)
      {
        return;
      }
      lstRefPoint.SelectedIndex = lstRefPoint.IndexFromPoint(e.X, e.Y);
      RplMenuItemsEnable(true);
    }
    /// <summary>
    /// Every change of the list selection, including one made by code, moves the text editor to
    /// that reference point.
    /// </summary>
    private void lstRefPoint_SelectedIndexChanged(object sender, EventArgs e)
    {
      SelectRefPointCurrent();
    }
    #endregion lstRefPoint Events

    #region tabMain

    /// <summary>
    /// Index of the current tab; -1 when no tab is selected.
    /// </summary>
    public int SelectedTabIndex
    {
      get
      {
        return tabMain.SelectedIndex;
      }
    }

    /// <summary>
    /// Reconfigures the form after a tab switch. An open preview is closed, and the shared editor
    /// panel is moved to the tab that shows it. Each list is refilled if its tab is selected, and
    /// the help keyword and the CPU locator are set. Exceptions are swallowed, so the flag is
    /// always reset before the view-changed notification.
    /// </summary>
    private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
    {
      _tabMain_SelectedIndexChanged = true;
      try
      {
        if ((null != _dlgPreview) && (_dlgPreview.Visible))
        {
          _dlgPreview.Close();
          _dlgPreview = null;
        }
        if (tabMain.SelectedTab == tbpAllParams)
        {
          // A control has only one parent, and Controls.Add moves pnlStdEditorsInternal away from
          // its current parent. The parent check avoids a pointless re-add.
          if (pnlStdEditorsInternal.Parent != splitContainerAllParams.Panel1)
          {
            splitContainerAllParams.Panel1.Controls.Add(pnlStdEditorsInternal);
          }
        }
        else if (tabMain.SelectedTab == tbpDataExchangeFile)
        {
          if (pnlStdEditorsInternal.Parent != pnlStdEditors)
          {
            pnlStdEditors.Controls.Add(pnlStdEditorsInternal);
          }
        }
        FillInputListGridIfSelected();
        FillOutputListGridIfSelected();
        FillAllParamsListIfSelected();
        FillTransferLinksIfSelected();
        FillCpuListIfSelected();
        SetCurrentGrid();
        if (tabMain.SelectedTab == tbpLinks)
        {
          helpProvider.SetHelpKeyword(tabMain, helpProvider.GetHelpKeyword(nmChartCtl1));
        }
        else
        {
          helpProvider.SetHelpKeyword(tabMain, helpProvider.GetHelpKeyword(this));
        }

        // Model deployment
        if (tabMain.SelectedTab == this.tbpDeployment)
        {
          nmModelDeployment.FillGUI();
        }

        // CPU Tab
        if (tabMain.SelectedTab == tbpCPU)
        {
          // The agent locator refreshes only while the CPU tab is shown. Leaving that tab stops it
          // and closes it.
          this.LocatorOn();
        }
        else
        {
          this.LocatorOff();
        }

        // Settings exchange parameters
        if (this.tbpFiles == tabMain.SelectedTab)
        {
          this.files.UpdateUI(this.m_ProjInfo, this.ImageListMain);
        }
      }
      catch (Exception)
      {
      }
      _tabMain_SelectedIndexChanged = false;
      FireProjViewChanged();
    }

    void LocatorOn()
    {
      this.agentLocator.AutoRefresh = true;
    }

    void LocatorOff()
    {
      this.agentLocator.AutoRefresh = false;
      this.agentLocator.Close();
    }

    private void tabMain_Resize(object sender, EventArgs e)
    {
      // Keeps the CPU splitter at half of its parent's height. For example, a 600-pixel parent
      // puts it at 300.
      this.splitterCPU.SplitPosition = this.splitterCPU.Parent.Height / 2;
    }
    private void mnuGridSortAsc_Click(object sender, EventArgs e)
    {
      CurrentGridSort(nmShared.nmGridSortDirection.Ascending);
    }

    private void mnuGridSortDesc_Click(object sender, EventArgs e)
    {
      CurrentGridSort(nmShared.nmGridSortDirection.Descending);
    }
    /// <summary>
    /// Column width and row height change in steps of 10 in either direction.
    /// </summary>
    private void mnuGridWidthMore_Click(object sender, EventArgs e)
    {
      CurrentGridChangeColWidth(10);
    }

    private void mnuGridWidthLess_Click(object sender, EventArgs e)
    {
      CurrentGridChangeColWidth(-10);
    }

    private void nmuGridHeightMore_Click(object sender, EventArgs e)
    {
      CurrentGridChangeRowHeight(10);
    }

    private void nmuGridHeightLess_Click(object sender, EventArgs e)
    {
      CurrentGridChangeRowHeight(-10);
    }

    /// <summary>
    /// Marks the form as loaded, fills the labels with the no-selection text, and gives the model
    /// links control the shared image list.
    /// </summary>
    private void nmProjSettingsAuto_Load(object sender, EventArgs e)
    {
      m_bLoaded = true;
      lblFileTemplateCurElemUpdate_NoItemSelected();
      modelLinks.ImageList = ImageListMain;
    }
    #endregion tabMain

    #region Chart Events
    /// <summary>
    /// Maps a project element ID to its index and selects the matching tree node. Nothing happens
    /// when no node is found. When the node is already selected, it is not assigned again.
    /// </summary>
    void SelectTreeViewNode(uint id)
    {
      nmProjInfoElemIndex elemIndex = m_ProjInfo.IdToIndex(id);
      System.Windows.Forms.TreeNode foundNode = nmTvMainHelper.Find(m_ProjInfo, trvMain, elemIndex); ;
      if (
        (null != foundNode)
        && (this.trvMain.SelectedNode != foundNode))
      {
        this.trvMain.SelectedNode = foundNode;
      }
    }

    /// <summary>
    /// A double-click on a chart element selects the same element in the tree.
    /// </summary>
    private void nmChartCtl1_ElemDoubleClick(object sender, object elem, uint elemID, EventArgs e)
    {
      SelectTreeViewNode(elemID);
    }
    #endregion
  }
} //end of namespace nmProjSettings
