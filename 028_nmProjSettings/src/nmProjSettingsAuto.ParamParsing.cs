/*
 * Adds file parameters to the project from the data-file text view and the model tree in three
 * ways: a dialog for one parameter, a field taken from the editor selection, and bulk parsing of a
 * multi-line selection. FtAddParam picks a number culture from the model's divider settings, then
 * either builds one parameter from the selected text or shows a group dialog and runs each
 * selected line through one of four row parsers. Every row parser feeds AddParsedParamNamedValue,
 * which copies the group template into a new parameter and collects it in a list. The list is
 * checked for position overlaps and passed item by item to AddFileParamInfoNode, which creates the
 * tree node and registers the parameter together. SimpleParamAdd and FtAddParam both run an
 * autosave check in their finally blocks, so it happens even when they return early.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using nmProjInfo;
using nmProjSettings;
using iosoLog;
using nmShared;
using nmWinControls;
using nmTextView;
using System.Globalization;


namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        /// <summary>
        /// Adds a new parameter under a data-file node, or edits nmfParamInfo when one is passed; a
        /// null nmfParamInfo means a new parameter is created only after the user confirms the
        /// dialog.
        /// </summary>
        protected void SimpleParamAdd(TreeNode ndParent, nmFileParamInfo nmfParamInfo)
        {
            // Check what now changes is may be in project settings
            if (!CheckBeforeChangeProjSettings(true))
            {
                // Nothing is opened or changed when the project refuses the change, but the
                // finally block still runs the autosave check.
                return;
            }
            // Find current data file info
            nmDataFileInfo fInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);
            // The file node's parent is the model node; the model is needed for the transfer-link
            // list and for choosing which Python editor to refresh at the end.
            nmModelInfo mdlInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent);
            try
            {
                // New reference point dialog
                using (dlgParamNewSimple dlg = new dlgParamNewSimple(m_ProjInfo, this.PasswordProtected))
                {
                    // Lets the dialog ask this control for the same permission check before the
                    // dialog itself changes settings.
                    dlg.CheckBeforeChangeProjSettings += new nmProjInfoEventHandler_CheckBeforeChangeProjSettings(dlg_CheckBeforeChangeProjSettings);
                    // update reference points collection
                    dlg.ParamRefPointsUpdate(fInfo.RefPoints);
                    // Gives the dialog the model, file, current parameter (possibly null), tree
                    // images and the text view, so it can offer link targets and show positions.
                    dlg.ParamsForTransferLinkUpdate(mdlInfo, fInfo, nmfParamInfo, this.ImageListMain, dfFileText); 
                    // When editing, the dialog is filled from the existing parameter's type; for a
                    // new one it uses the dialog's own default type.
                    this.dlgParamPropsFromInfoFVXML(nmfParamInfo != null ? nmfParamInfo.Type : dlg.ParamType, nmfParamInfo, dlg);
                    if (nmfParamInfo != null)  
                    {
                        // Only an existing parameter has a default value to show; a new one keeps
                        // the dialog's initial value.
                        dlg.InitValue = nmfParamInfo.defaultValue;  
                    }

                    // Controls are re-initialised after all the setters above, so they reflect the
                    // values pushed in.
                    dlg.ReInitDialogControls();
                    bool currentDlgResult = true;
                    // Any result other than OK, including closing the window, counts as a cancel.
                    if (DialogResult.OK != dlg.ShowDialog(this)) { currentDlgResult = false; }
                
                    // On cancel the method leaves before touching nmfParamInfo, so an edited
                    // parameter keeps its old values.
                    if (!currentDlgResult) return;
                    // Get image for reference point
                    int iImageIndex = nmTvMainHelper.ParamImageIndexFromInfo(dlg.ParamID, dlg.ParamType, nmFileParamFormatType.Int);
                    // Create new reference point
                    if (nmfParamInfo == null)
                    {
                        // A new parameter object is created only here, after OK, so a cancelled
                        // dialog never leaves an empty parameter behind.
                        nmfParamInfo = new nmFileParamInfo();
                    }
                    // The dialog's values are copied onto the object before the node name is
                    // built, because ParamGetName derives the node text from these fields.
                    nmfParamInfo.Name = dlg.ParamName;
                    nmfParamInfo.Description = dlg.ParamDesc;
                    nmfParamInfo.ID = dlg.ParamID;
                    nmfParamInfo.RefID = dlg.ParamRefID;
                    
                    nmfParamInfo.Type = dlg.ParamType;
                    // The default value is stored only for Variable parameters; for other types
                    // the dialog's initial value is ignored.
                    if (nmfParamInfo.Type == nmFileParamType.Variable)
                    {
                        nmfParamInfo.defaultValue = dlg.InitValue;
                    }

                    string nodeTextName = m_ProjInfo.ParamGetName(nmfParamInfo);
                    TreeNode newNode = null;
                    // Const parameters are added without a uniqueness check; other types go
                    // through AddChildUnique, which returns null when a sibling with that name
                    // already exists.
                    if (nmFileParamType.Const == dlg.ParamType)
                    {
                        newNode = nmTvMainHelper.AddChild(ndParent, nodeTextName, iImageIndex, nmfParamInfo.ID, nmProjInfoElemType.PI_PARAM);
                    }
                    else
                    {
                        newNode = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, nodeTextName, nmProjInfoElemType.PI_RP, iImageIndex, nmfParamInfo.ID);
                    }
                    // A null node means a name clash; the user may cancel, or let TvNodeAddChild
                    // add the node anyway and then be told the name it actually got.
                    if (newNode == null)
                    {
                        DialogResult resMBox = nmMessageBox.Show(this,
                            String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddАlreadyExist, nodeTextName),
                            nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                        if (DialogResult.Cancel == resMBox)
                            return;

                        newNode = TvNodeAddChild(m_ProjInfo, this.trvMain, ndParent, nodeTextName, nmProjInfoElemType.PI_RP, iImageIndex, nmfParamInfo.ID);
                        // The dialog name is updated to the node text that was actually added
                        // before the dialog is passed to dlgParamPropsToInfoFVXML below.
                        dlg.ParamName = newNode.Text;

                        resMBox = nmMessageBox.Show(this,
                            String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddIsAdded, newNode.Text),
                            nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        
                    }
                    // The parameter is registered with the file only once a tree node exists for
                    // it, which keeps the tree and the project data paired.
                    m_ProjInfo.AddFileParam(fInfo, nmfParamInfo);
                        
                    // Get reference point properties from FORM
                    dlgParamPropsToInfoFVXML(ndParent, dlg.ParamType, dlg, nmfParamInfo);

                    // String IDs are synchronised before the node tag is set, and the tag then
                    // takes the parameter's ID as it stands after that call.
                    m_ProjInfo.SynchFileParamStringID();
                    newNode.Tag = nmfParamInfo.ID;
                    // Select ref point node
                    trvMain.SelectedNode = newNode;
                    
                    // Both Python model types refresh the Python editor so the new parameter
                    // appears there; the flag passed differs between the two types.
                    if(mdlInfo.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                        PythonEditor.FillUI(mdlInfo, false);
                    if(mdlInfo.ModelTypeGuid == nmModelTypeGuides.PYTHONModel)
                        PythonEditor.FillUI(mdlInfo, true);

                    // Only Const parameters trigger a full tree rebuild here; other types rely on
                    // the node already inserted above.
                    if(nmfParamInfo.Type == nmFileParamType.Const)
                        UpdateTree(trvMain, true, 0);
                    // Runs on both the add and the edit path, so dependent controls always show
                    // the final state.
                    ProjInfoUpdateControls(true);
                }

                // The explicit return still passes through finally, so the autosave check runs
                // after every path, including cancel.
                return;
            }
            catch (Exception ex)
            {
                // The error is logged first and then rethrown wrapped with the same message, so
                // callers still see the failure.
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.SimpleParamAdd", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on success, cancel and exception alike.
                nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
            }
        }

        // Add file param to node on model tree view were already added parameters now
        private TreeNode AddFileParamInfoNode(TreeNode ndParent, nmDataFileInfo f, nmFileParamInfo p, bool selectParamNode = false)
        {
            // The image depends on ID, type and the real format type, unlike SimpleParamAdd, which
            // always passes Int.
            int iImageIndex = nmTvMainHelper.ParamImageIndexFromInfo(p.ID, p.Type, p.Format.FormatType);
            TreeNode newParamNode = null;
            if (nmFileParamType.Const == p.Type)
            {
                // Const parameters use the display name and skip the uniqueness check, as in
                // SimpleParamAdd.
                newParamNode = nmTvMainHelper.AddChild(ndParent, m_ProjInfo.ParamGetDisplayName(p, false), iImageIndex, p.ID, nmProjInfoElemType.PI_PARAM);
            }
            else
            {
                string nodeTextName = m_ProjInfo.ParamGetName(p);
                // Variable parameters become PI_RP nodes, and every other non-Const type becomes a
                // PI_OUTRP node.
                newParamNode = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, nodeTextName, (p.Type == nmFileParamType.Variable) ? nmProjInfoElemType.PI_RP : nmProjInfoElemType.PI_OUTRP, iImageIndex, p.ID);
                // On a name clash the user chooses: Cancel returns null, and FtAddParam stops
                // adding the rest of its list at that point.
                if (newParamNode == null)
                {
                    DialogResult resMBox = nmMessageBox.Show(this,
                        String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddАlreadyExist, nodeTextName),
                        nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                    if (DialogResult.Cancel == resMBox)
                        return null;

                    newParamNode = TvNodeAddChild(m_ProjInfo, this.trvMain, ndParent, nodeTextName, nmProjInfoElemType.PI_RP, iImageIndex, p.ID);
                    // The parameter takes whatever text the fallback node received, so the tree
                    // and the stored name match.
                    p.Name = newParamNode.Text;

                    resMBox = nmMessageBox.Show(this,
                        String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddIsAdded, newParamNode.Text),
                        nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    
                }
            }
            // The parameter is registered with the file on every non-cancel path, after its node
            // exists.
            m_ProjInfo.AddFileParam(f, p);

            if (selectParamNode)
                trvMain.SelectedNode = newParamNode;
            return newParamNode;
        }

        #region Detect ParamColumnDelimiters info from datafile and model
        /// <summary>
        /// Builds the characters that split a header row into column names: double quote,
        /// apostrophe, semicolon, tab, backtick, plus one extra character chosen from the model.
        /// </summary>
        private string DefaultHeaderColDelimiters(nmModelInfo mdl)
        {
            // Comma is the extra character unless a standard model's divider setting picks
            // something else below.
            string delimiterToAdd = ",";
            if (mdl.ModelTypeGuid == nmModelTypeGuides.standartModel)
            {
                // With a Dot divider the dot itself becomes the column delimiter, so a standard
                // Dot model yields "\"';\t`.".
                if (mdl.DividerType == nmModelDividerType.Dot)
                    delimiterToAdd = ".";
            }
            if (mdl.ModelTypeGuid == nmModelTypeGuides.standartModel)
            {
                // For the current-culture setting the extra delimiter is whichever of dot or comma
                // is not the decimal separator, so numbers like 1,5 in a comma-decimal culture are
                // not split; any other separator leaves comma.
                if (mdl.DividerType == nmModelDividerType.NumericValuesSeparatorCurrentCulture)
                {
                    // I18N issues JP, DE, RU
                    if (String.Equals(CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator, "."))
                    {
                        delimiterToAdd = ",";
                    }
                    if (String.Equals(CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator, ","))
                    {
                        delimiterToAdd = ".";
                    }
                }
            }
            // Example: a standard model using the current culture, where the decimal separator is
            // ",", returns the five fixed characters followed by ".".
            return "\"';" + "\t`" + delimiterToAdd;
        }
        /// <summary>
        /// Parameter rows also split on colon, space and equals, so "x = 5" breaks into a name and
        /// a value on top of the header delimiters.
        /// </summary>
        private string DefaultParamColDelimiters(nmModelInfo mdl)
        {
            return DefaultHeaderColDelimiters(mdl) + ": =";
        }
        #endregion
        /// <summary>
        /// Adds parameters from the current editor selection in the data file: a multi-line
        /// selection of a non-Const format goes through the group dialog and row parsing, while
        /// anything else becomes a single parameter.
        /// </summary>
        protected void FtAddParam(nmFileParamType nmfpType, nmFileParamFormatType nmfpFormatType)
        {
            try
            {
                // The chain is walked up from the selected tree node to its data-file node;
                // without a file there is nothing to attach parameters to.
                TreeNode ndCurFile = TvNodeChainToFileFromSelectedNode();
                nmDataFileInfo fInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndCurFile);
                if (fInfo == null)
                    return;

                // get editor selected line and char pos
                Point posStart = dfFileText.SelectionStart;
                bool selectParamMultuselectedLines = IsMultiselected();
                // Last used number culture
                CultureInfo numberFormat = Thread.CurrentThread.CurrentCulture;
                nmModelInfo mdl = nmTvMainHelper.ToModelInfo(m_ProjInfo, ndCurFile.Parent);
                
                if (mdl.ModelTypeGuid == nmModelTypeGuides.standartModel && mdl.DividerType != nmModelDividerType.TAB)
                {
                    // The current-culture setting uses the UI culture as it is, while other
                    // dividers get a clone of the thread culture so changing its separator does
                    // not affect the running thread.
                    numberFormat = mdl.DividerType == nmModelDividerType.NumericValuesSeparatorCurrentCulture ? CultureInfo.CurrentUICulture : (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                    // When columns are divided by dots, the decimal separator is switched to a
                    // comma, so "1,5" parses as 1.5.
                    if (mdl.DividerType == nmModelDividerType.Dot)
                        numberFormat.NumberFormat.NumberDecimalSeparator = ",";
                }
                #region Group param
                // Group mode requires a non-Const format and more than one selected line; a single
                // line or a Const format falls to the else branch.
                if (nmFileParamFormatType.Const != nmfpFormatType && selectParamMultuselectedLines)
                {
                    // Deffer named param for each data file row selected

                    nmFileParamInfo ftNew = FileParamInfoDefault();
                    // The group object is only a template: per-line parameters are copies of it,
                    // and the group itself is never added to the tree.
                    ftNew.PosType = nmFileParamPosType.FileLine;
                    ftNew.Name = "group_" + m_ProjInfo.ParamNameTemplate(nmfpType, nmfpFormatType, "");
                    // Parsed parameters take their line as this start line plus their offset
                    // inside the selection.
                    ftNew.LineNumber = posStart.Y;
                    
                    // Detect parameter type: X=123 \t\n x11 value name p1 p2 p3 p4 p5 p6 -> consists of NumericValuesSeparatorCurrentCulture and : =
                    ParamsAutoselectModes paramsAutoselectMode = ParamsAutoselectModes.AllNumericValues;
                    string paramsAutoselectDelimiters = DefaultHeaderColDelimiters(mdl);
                    
                    // Detected delimiter is used to autoload header names colomns
                    if (nmfpType != nmFileParamType.Out)
                    {
                        using (dlgParamNew dlg = new dlgParamNew(m_ProjInfo, this.PasswordProtected, true, false))
                        {
                            dlg.ParamsAutoselectDelimiter = paramsAutoselectDelimiters;
                            ftNew.Type = nmFileParamType.Variable;
                            
                            dlg.ParamRefPointsUpdate(fInfo.RefPoints);
                            dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndCurFile.Parent), fInfo, ftNew, ImageListMain, dfFileText);
                            dlgParamPropsFromInfo(ftNew.Type, ftNew, dlg);

                            // An index of -1 tells the dialog that no reference point array
                            // element is preselected.
                            dlg.ParamRefPointArrIndex = -1;

                            // Cancelling either dialog leaves the method before any parameter is
                            // created.
                            if (DialogResult.OK != dlg.ShowDialog(this))
                                return;
                            paramsAutoselectMode = dlg.ParamsAutoselectMode;
                            ftNew.Name = dlg.ParamName;
                            ftNew.Description = dlg.ParamDesc;
                            dlgParamPropsToInfo(ndCurFile, dlg.ParamType, dlg, ftNew);
                            paramsAutoselectDelimiters = dlg.ParamsAutoselectDelimiter;
                            // The value separator is the user's delimiters plus colon, space and
                            // equals, matching DefaultParamColDelimiters; every copied parameter
                            // inherits it.
                            ftNew.Separator = paramsAutoselectDelimiters + ": =";
                        }
                    }
                    else
                    {
                        using (dlgOutParamNew dlg = new dlgOutParamNew(m_ProjInfo, this.PasswordProtected, true))
                        {
                            dlg.ParamsAutoselectDelimiter = paramsAutoselectDelimiters;
                            ftNew.Type = nmFileParamType.Out;
                            
                            dlg.ParamRefPointsUpdate(fInfo.RefPoints);
                            dlg.ParamsForTransferLinkUpdate(mdl, fInfo, ftNew, ImageListMain, dfFileText);
                            dlgOutParamPropsFromInfo(ftNew.Type, ftNew, dlg);

                            dlg.ParamRefPointArrIndex = -1;

                            if (DialogResult.OK != dlg.ShowDialog(this))
                                return;
                            paramsAutoselectMode = dlg.ParamsAutoselectMode;
                            ftNew.Name = dlg.ParamName;
                            ftNew.Description = dlg.ParamDesc;
                            dlgOutParamPropsToInfo(ndCurFile, dlg.ParamType, dlg, ftNew);
                            paramsAutoselectDelimiters = dlg.ParamsAutoselectDelimiter;
                            ftNew.Separator = paramsAutoselectDelimiters + ": =";
                        }
                    }
                    // Autoselect params
                    // Parse text + generate params
                    nmTextViewer.TextSelectMode selectMode = dfFileText.SelectMode;
                    Rectangle selectRec = dfFileText.getSelectedRect();
                    // Carriage returns become spaces before splitting on line breaks; when the
                    // selection uses CRLF, each line ends with an extra space, which acts as a
                    // value separator.
                    string[] linesArr = dfFileText.SelectedText.Replace("\r", " ").Split("\r\n".ToCharArray());
                    List<nmFileParamInfo> newFileInfoList = new List<nmFileParamInfo>();
                    // stop means a parser refused (mismatch declined or name rejected) and the
                    // whole group add is abandoned; breakLoop means NamesAndValuesRowsPair has
                    // used its values row and the remaining lines are ignored.
                    bool stop = false;
                    bool breakLoop = false;
                    List<string> names = new List<string>();
                    for (int k = 0; (k < linesArr.Length) && (!stop) && (!breakLoop); k++)
                    {
                        int currentLineIndex = posStart.Y + k;
                        Point lineStartPos=new Point(nmTextViewer.TextSelectMode.Column == selectMode ? selectRec.X :  (k == 0) ? posStart.X : 0, currentLineIndex);
                        // Each line is tokenised twice: by the value separator for numbers, and by
                        // the autoselect delimiters alone, which contain no space, so header names
                        // keep their inner spaces.
                        iosoTokenList tokensColumnsLineDataForNumerValues = new iosoTokenList(linesArr[k], ftNew.Separator.ToCharArray());
                        iosoTokenList tokensColumnsLineDataForNamedValues = new iosoTokenList(linesArr[k], paramsAutoselectDelimiters.ToCharArray());
                        switch (paramsAutoselectMode)
                        {
                            case ParamsAutoselectModes.AllNumericValues:
                                stop = !ParsedParamsFromRow_AllNumericValues(nmfpType, ftNew, newFileInfoList, k, lineStartPos, tokensColumnsLineDataForNumerValues, numberFormat);
                                break;
                            case ParamsAutoselectModes.NamesAndValuesRowsPair:
                                // The header row, read while names is still empty, uses the name
                                // tokenisation; the following row uses the numeric one.
                                stop = !ParsedParamsFromRow_NamesAndValuesRowsPair(nmfpType, ftNew, newFileInfoList, stop, names, k, lineStartPos, (names.Count == 0) ? tokensColumnsLineDataForNamedValues : tokensColumnsLineDataForNumerValues, out breakLoop, numberFormat);
                                break;
                            case ParamsAutoselectModes.NameValuePairs:
                                stop = !ParsedParamsFromRow_NameValuePairs(nmfpType, ftNew, newFileInfoList, k, lineStartPos, tokensColumnsLineDataForNumerValues, linesArr[k], numberFormat);
                                break;
                            case ParamsAutoselectModes.ValueNamePairs:
                                stop = !ParsedParamsFromRow_ValueNamePairs(nmfpType, ftNew, newFileInfoList, k, lineStartPos, tokensColumnsLineDataForNumerValues, numberFormat);
                                break;
                        }
                    }
                    // A refused parse discards the whole list, so nothing from this selection
                    // reaches the project.
                    if (stop)
                        return;
                    // The project permission check runs only after the dialog and parsing have
                    // succeeded.
                    if (!CheckBeforeChangeProjSettings(true))
                        return;
                    TreeNode ndSelectNode = null;
                    for (int t = 0; t < newFileInfoList.Count; t++)
                    {
                        nmFileParamInfo fp = newFileInfoList[t];
                        // Validate added params before adding
                        nmElemTextPos fPosAdd = null;
                        // A parameter whose position cannot be resolved in the text is reported
                        // and skipped, and the rest are still tried.
                        try
                        {
                            // Get file info pos info for checking
                            fPosAdd = nmRichEditHelper.ParamPosGet(this.dfFileText, fInfo, fp);
                        }
                        catch (Exception ex)
                        {
                            nmWinControls.nmMessageBox.ShowWarning(ex.Message, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption);
                            continue;
                        }
                        // An overlap with an existing parameter lets the user skip it and go on,
                        // unless it is the last one, which just shows a warning; parameters added
                        // earlier in this loop stay in place.
                        if (nmRichEditHelper.ParamPosIntersectCln(this.dfFileText, fInfo, fPosAdd, -1, false) != null)
                        {
                            if (t < newFileInfoList.Count - 1)
                            {
                                if (DialogResult.Yes != nmWinControls.nmMessageBox.Show(this,
                                    nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorQuestion,
                                    nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning))
                                    break;
                                continue;
                            }
                            nmMessageBox.ShowWarning(this, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorText);
                            break;
                        }
                        // add to tree
                        TreeNode newParamNode = AddFileParamInfoNode(ndCurFile, fInfo, fp);
                        // A null node means the user cancelled a name clash, so the remaining
                        // parameters are not added.
                        if (newParamNode == null)
                            break;
                        ndSelectNode = newParamNode;
                    }
                    // update def param values
                    m_ProjInfo.ReloadDefaultParamValues(mdl, fInfo);
                    ToColorParams(fInfo, false);
                    ToColorParams(fInfo, true);
                    // Only the last node that was added gets selected.
                    if (ndSelectNode != null)
                        trvMain.SelectedNode = ndSelectNode;
                    ProjInfoUpdateControls(true);
                }
                #endregion
                else
                {
                    #region By row or const param
                    // Single-parameter path: the selected text becomes one field, possibly split
                    // into a name and a numeric value.
                    string selStr = dfFileText.SelectedText;
                    // These delimiters separate a leading name from its value, for example the
                    // colon and space in "Speed: 42".
                    char[] paramDelimiters = "\t\"'=: ".ToCharArray();
                    string paramName = null;
                    iosoToken token;
                    nmFileParamInfo ft = FileParamInfoDefault();
                    // A Const format, or a selection with no numeric token, keeps the whole
                    // selection as the field, so the length is the selection length.
                    if (nmFileParamFormatType.Const == nmfpFormatType ||
                        !ParseFileParamString(selStr, paramDelimiters, out paramName, out token, numberFormat))
                    {
                        ft.Format.Length = selStr.Length;

                        // Trimming is applied to non-Const fields only; a Const field keeps its
                        // exact text.
                        if (nmfpFormatType != nmFileParamFormatType.Const)
                            ft.TrimFieldIfNeed(ref selStr);
                    }
                    else
                    {
                        // A parsed value narrows the field to the numeric token, and X moves right
                        // by the token's offset, so in "Speed: 42" the field starts at "42" and
                        // the name becomes "Speed".
                        ft.Separator = new string(paramDelimiters);
                        ft.Format.Length = token.Length;
                        selStr = token.Value;
                        posStart.X += token.Index;
                    }
                    ft.LineNumber = posStart.Y;
                    // Const formats are located by character position in the file; all others by
                    // line and field number.
                    ft.PosType = nmFileParamFormatType.Const == nmfpFormatType ? nmFileParamPosType.FileFromPos : nmFileParamPosType.FileLine;
                    
                    ft.Format.FormatType = nmfpFormatType;
                    // Precision is detected from the field text using the first character of the
                    // chosen culture's decimal separator.
                    ft.Format.Precision = nmRichEditHelper.PrecisionLenAutoDetect(nmfpFormatType, selStr, numberFormat.NumberFormat.NumberDecimalSeparator[0]);
                    // Only line-based parameters need a field number, computed with the
                    // parameter's own separator; position-based ones use StartColumn.
                    ft.FieldNumber = nmFileParamPosType.FileFromPos == ft.PosType ? 0 : nmRichEditHelper.ColumnFromLineAndSymbolIndex(dfFileText, posStart, ft.Separator.ToCharArray());
                    ft.StartColumn = nmFileParamPosType.FileFromPos == ft.PosType ? posStart.X : 0;
                    ft.Type = nmfpType;
                    // A Variable Const parameter keeps the raw selected text as its predefined
                    // value; other non-linked parameters start at "0".
                    if (nmfpType == nmFileParamType.Variable && nmFileParamFormatType.Const == nmfpFormatType)
                    {
                        ft.PredefinedValue = dfFileText.SelectedText;
                    }
                    else if (ft.LinkType != nmFileParamLinkType.LINK)
                    {
                        ft.PredefinedValue = "0";
                    }
                    // A name found before the value in the selection wins; otherwise a new name is
                    // generated for the type and format.
                    ft.Name = string.IsNullOrEmpty(paramName) ? m_ProjInfo.ParamNameNew(nmfpType, nmfpFormatType, "") : paramName;
                    FileParamAdd(ndCurFile, ft);
                    #endregion
                }
                return;
            }
            catch (Exception e)
            {
                // The error is logged and rethrown wrapped; finally still runs the autosave check.
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.FtAddRefPoint", e, true);
                throw new Exception(e.Message, e);
            }
            finally
            {
                nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
            }
        }

        /// <summary>
        /// Finds the first non-empty token that parses as a floating-point number, returns it in
        /// token, and puts any text before it, trimmed of delimiters, into name.
        /// </summary>
        private static bool ParseFileParamString(string field, char[] nameValueDelimiters, out string name, out iosoToken token, IFormatProvider provider)
        {
            iosoTokenList tokensCurField = new iosoTokenList(field, nameValueDelimiters);
            name = null;
            token = null;
            for (int t = 0; t < tokensCurField.Count; t++)
            {

                token = tokensCurField[t];
                double dTagPrecalculatedDefaultValue;

                if (token.Length != 0 && double.TryParse(token.Value,
                    System.Globalization.NumberStyles.Float, provider, out dTagPrecalculatedDefaultValue))
                {
                    // A number in the first token gives no name; for example, if "X=12.5" splits
                    // into "X" and "12.5", the name is "X".
                    if (t > 0)
                    {
                        name = field.Substring(0, tokensCurField[t].Index).Trim(nameValueDelimiters);
                    }
                    return true;
                }
            }
            // With no numeric token the result is false; token then holds the last token examined,
            // or null for empty input.
            return false;
        }


        #region Param from row autoselect dependent of template
        /// <summary>
        /// Reads alternating rows: the first call stores the header row's non-empty trimmed tokens
        /// as names, and the next call pairs those names with that row's values in order.
        /// </summary>
        bool ParsedParamsFromRow_NamesAndValuesRowsPair(nmFileParamType nmfpType, nmFileParamInfo pGroup, List<nmFileParamInfo> newFileInfoList, bool stop, List<string> names, int lineIndex, Point lineStartPos, iosoTokenList tokens, out bool breakLoop, IFormatProvider provider)
        {
            breakLoop = false;
            if (names.Count == 0)
            {
                foreach (iosoToken token in tokens)
                {
                    // A blank header row adds no names, so the next row is again treated as a
                    // header.
                    string name = (token.Value != null ? token.Value : "").Trim();
                    if (!String.IsNullOrEmpty(name))
                        names.Add(name);
                }
            }
            else
            {
                // Only as many pairs as the shorter side are made; for example, 3 names and 2
                // values give 2 parameters once the user accepts the warning.
                int maxDataParametersCount = tokens.Count > names.Count ? names.Count : tokens.Count;
                if (names.Count != tokens.Count && DialogResult.Yes != nmMessageBox.ShowWarning(this,
                    string.Format(nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_NamesValuesMismatch, names.Count, tokens.Count, maxDataParametersCount), MessageBoxButtons.YesNo))
                {
                    return false;
                }
                // Once a values row has been used, the caller stops reading lines, so one header
                // and one values row make up a group.
                breakLoop = true;
                for (int j = 0; j < maxDataParametersCount; j++)
                {
                    iosoToken token = tokens[j];
                    if (!AddParsedParamNamedValue(nmfpType, pGroup, newFileInfoList, names[j], lineIndex, lineStartPos, token, provider))
                        return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Takes one parameter per line: the first numeric token after the first token is the
        /// value, and everything from the line start up to the token before it is the name.
        /// </summary>
        bool ParsedParamsFromRow_NameValuePairs(nmFileParamType nmfpType, nmFileParamInfo pGroup, List<nmFileParamInfo> newFileInfoList, int lineIndex, Point lineStartPos, iosoTokenList tokens, string line, IFormatProvider provider)
        {
            for (int j = 1; j < tokens.Count; j++)
            {
                iosoToken token = tokens[j];
                double val;
                if (double.TryParse(token.Value, System.Globalization.NumberStyles.Float, provider, out val))
                {
                    var tokenFirst = tokens[0];
                    var tokenValue = tokens[j - 1];
                    // The name is cut from the raw line so several words are kept; in "max flow
                    // 12" the name is "max flow".
                    int namelen = tokenValue.Index + tokenValue.Length - tokenFirst.Index;
                    // An empty name only skips this line; true keeps the parse going.
                    if (namelen <= 0)
                        return true;
                    string name = line.Substring(tokenFirst.Index, namelen);
                    if (name != null) name = name.Trim();
                    if (string.IsNullOrWhiteSpace(name))
                        return true;
                    if (!AddParsedParamNamedValue(nmfpType, pGroup, newFileInfoList, name, lineIndex, lineStartPos, token, provider))
                        return false;
                    return true;
                }
            }
            return true;
        }
        /// <summary>
        /// Takes one parameter per line from the first numeric token and the token right after it
        /// as the name, for example "12.5 pressure".
        /// </summary>
        bool ParsedParamsFromRow_ValueNamePairs(nmFileParamType nmfpType, nmFileParamInfo pGroup, List<nmFileParamInfo> newFileInfoList, int lineIndex, Point lineStartPos, iosoTokenList tokens, IFormatProvider provider)
        {
            if (tokens.Count < 2) return true;
            iosoToken tokenValue = null;
            int index = 0;
            // The loop increment still runs after a match, so index ends one past the value token
            // and points to the name.
            for (; index < tokens.Count && tokenValue == null; index++)
            {
                double val;
                if (double.TryParse(tokens[index].Value, System.Globalization.NumberStyles.Float, provider, out val))
                {
                    tokenValue = tokens[index];
                }
            }
            // Lines with no number, or with the number as the last token, are skipped rather than
            // stopping the parse.
            if (tokenValue == null) return true;
            string name = index < tokens.Count ? tokens[index].Value : null;
            if (name != null) name = name.Trim();
            if (string.IsNullOrWhiteSpace(name))
                return true;
            if (!AddParsedParamNamedValue(nmfpType, pGroup, newFileInfoList, name, lineIndex, lineStartPos, tokenValue, provider))
                return false;
            return true;
        }
        /// <summary>
        /// Every token becomes a parameter named after the group plus a running count; for a group
        /// named "g" this gives g1, g2, g3 across all lines.
        /// </summary>
        bool ParsedParamsFromRow_AllNumericValues(nmFileParamType nmfpType, nmFileParamInfo pGroup, List<nmFileParamInfo> newFileInfoList, int lineIndex, Point lineStartPos, iosoTokenList tokens, IFormatProvider provider)
        {
            foreach (iosoToken token in tokens)
            {
                // The count is taken from the whole list, and skipped tokens add nothing, so
                // numbers stay consecutive across lines.
                if (!AddParsedParamNamedValue(nmfpType, pGroup, newFileInfoList, pGroup.Name + (newFileInfoList.Count + 1).ToString(), lineIndex, lineStartPos, token, provider))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Turns one token into a copy of the group template; true with nothing added means the
        /// token was skipped, and false only when the project rejects the name, which stops the
        /// caller.
        /// </summary>
        private bool AddParsedParamNamedValue(nmFileParamType nmfpType, nmFileParamInfo pGroup, List<nmFileParamInfo> newFileInfoList, string paramName, int lineIndex, Point lineStartPos, iosoToken token, IFormatProvider provider)
        {
            string fieldValue = token.Value;
            if (String.IsNullOrWhiteSpace(fieldValue))
                return true;
            string valueCust = fieldValue;
            // Trimming is applied before the numeric check, while the type is still detected from
            // the untrimmed text.
            pGroup.TrimFieldIfNeed(ref valueCust);
            double valueParsed;
            if (!Double.TryParse(valueCust, System.Globalization.NumberStyles.Float, provider, out valueParsed))
                return true;
            nmFileParamFormatType detectedType = nmFileTypeDetector.FileParamTypeDetect(fieldValue, provider);
            // A detected Const becomes Int, because parsed fields must be readable numbers.
            if (nmFileParamFormatType.Const == detectedType)
                detectedType = nmFileParamFormatType.Int;
            // The token's offset inside the line is added to the line's start point to get its
            // position in the file.
            Point pntInlineStart = new Point(lineStartPos.X + token.Index, lineStartPos.Y);
            // The copy inherits separator, position type and the other template settings from the
            // group.
            var newParam = pGroup.CreateCopy();
            newParam.Name = paramName;
            if (!m_ProjInfo.CheckNewParamName(this, newParam))
            {
                return false;
            }
            newParam.Format.FormatType = detectedType;
            // Position-based fields use the trimmed value length; line-based fields use the token
            // length.
            newParam.Format.Length = nmFileParamPosType.FileFromPos == newParam.PosType ? fieldValue.Trim().Length : token.Length;
            newParam.Format.Precision = nmRichEditHelper.PrecisionLenAutoDetect(detectedType, valueCust, ((CultureInfo)provider).NumberFormat.NumberDecimalSeparator[0]);
            // try to change Length,Precision
            if (detectedType == nmFileParamFormatType.String)
            {
                // String fields get a length of at least 3.
                if (newParam.Format.Length < 3)
                {
                    newParam.Format.Length = 3;
                }
            }
            else
                if (nmFileParamFormatType.Int == detectedType)
                {
                    // Integers below 100 get a precision of at least 3 and larger ones at least 2;
                    // the length is then raised to precision + 2, so a detected length of 1 and
                    // precision of 3 become length 5.
                    if (valueParsed < 100 && newParam.Format.Precision < 3)
                        newParam.Format.Precision = 3;
                    else if (valueParsed >= 100 && newParam.Format.Precision < 2)
                        newParam.Format.Precision = 2;
                    if (newParam.Format.Precision >= newParam.Format.Length)
                        newParam.Format.Length = newParam.Format.Precision + 2;
                }
            // Each parsed line's offset is added to the group's start line to get its file line.
            newParam.LineNumber = pGroup.LineNumber + lineIndex;
            newParam.FieldNumber = nmFileParamPosType.FileFromPos == newParam.PosType ? 0 : nmRichEditHelper.ColumnFromLineAndSymbolIndex(dfFileText, pntInlineStart, newParam.Separator.ToCharArray());
            newParam.StartColumn = nmFileParamPosType.FileFromPos == newParam.PosType ? pntInlineStart.X : 0;
            newParam.Type = nmfpType;
            if (newParam.LinkType != nmFileParamLinkType.LINK)
            {
                newParam.PredefinedValue = "0";
            }
            // Each parameter gets its own new ID before it is collected; it is only added to the
            // tree later, by FtAddParam.
            newParam.ID = m_ProjInfo.IdNew();
            newFileInfoList.Add(newParam);
            return true;
        }        
        #endregion
    }
}
