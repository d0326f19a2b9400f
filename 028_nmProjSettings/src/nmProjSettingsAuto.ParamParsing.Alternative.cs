/*
 * Adds file parameters to the project tree, either from a parameter dialog or from text selected
 * in the file viewer. SimpleParamAdd runs one dialog, writes its values into a parameter info,
 * adds a tree node (with a rename prompt on a name clash) and registers the parameter with
 * m_ProjInfo. FtAddParam handles selections in one of two ways: it builds a single parameter from
 * one field, or it builds a group from several selected rows. For a group, a dialog first fills a
 * template; each row is then tokenized and passed to one of four row parsers, chosen by autoselect
 * mode. All four parsers create parameters through AddParsedParamNamedValue. The results are
 * checked for overlapping text positions and then added through AddFileParamInfoNode. Numbers are
 * parsed with a culture chosen from the model's divider type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;
using nmProjSettings.plugins.PYTHON;
using nmShared;
using nmTextView;
using nmWinControls;

namespace nmProjSettings {
    public partial class nmProjSettingsAuto : UserControl, IDetailControl {
        #region GUI element handling subroutines

        /// <summary>
        /// Shows the simple-parameter dialog, prefilled from nmfParamInfo; when nmfParamInfo is
        /// null, a new info is created only after OK. It then writes the dialog values back, adds a
        /// tree node under ndParent and registers the parameter with its file. ndParent must be a
        /// file node whose parent is a model node, because both infos are resolved from it.
        /// Exceptions are logged and rethrown, wrapped with the same message.
        /// </summary>
        protected void SimpleParamAdd(TreeNode ndParent, nmProjInfo.nmFileParamInfo nmfParamInfo, bool showArraysAsTransferSrc = false) {
            // Returns before any dialog opens when the project settings may not be changed.
            if (!CheckBeforeChangeProjSettings())
                return;

            nmProjInfo.nmDataFileInfo fileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);
            nmProjInfo.nmModelInfo mdlInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent);
            try {
                using (dlgParamNewSimple dlg = new dlgParamNewSimple(m_ProjInfo, PasswordProtected)) {
                    // Forwarding the dialog's check event lets the dialog run the same change
                    // guard while it is open.
                    dlg.CheckBeforeChangeProjSettings += 
                        new nmProjInfoEventHandler_CheckBeforeChangeProjSettings(dlg_CheckBeforeChangeProjSettings);
                    dlg.ParamRefPointsUpdate(fileInfo.RefPoints);
                    dlg.ParamsForTransferLinkUpdate(mdlInfo, fileInfo, nmfParamInfo, ImageListMain, dfFileText, showArraysAsTransferSrc);
                    // An existing info supplies the type that drives the dialog fields; for a new
                    // parameter the dialog's current default type is used.
                    dlgParamPropsFromInfoFVXML(nmfParamInfo != null ? nmfParamInfo.Type : dlg.ParamType, nmfParamInfo, dlg);
                    // Only an existing parameter supplies an initial value. ReInitDialogControls
                    // runs after all setup so that the controls show these values.
                    if (nmfParamInfo != null)
                        dlg.InitValue = nmfParamInfo.defaultValue;
                    dlg.ReInitDialogControls();
                    // Only an OK result continues; any other result returns with nothing changed.
                    bool _isContinueAddParams = true;
                    if (DialogResult.OK != dlg.ShowDialog(this))
                        _isContinueAddParams = false;

                    if (!_isContinueAddParams)
                        return;

                    // The image index is taken from the dialog's ID, type and format, so the node
                    // icon matches what the user chose.
                    int paramImageIndex = nmTvMainHelper.ParamImageIndexFromInfo(dlg.ParamID, dlg.ParamType, dlg.ParamTypeFormat);
                    if (nmfParamInfo == null)
                        nmfParamInfo = new nmProjInfo.nmFileParamInfo();
                    nmfParamInfo.Name = dlg.ParamName;
                    nmfParamInfo.Description = dlg.ParamDesc;
                    nmfParamInfo.ID = dlg.ParamID;
                    nmfParamInfo.RefID = dlg.ParamRefID;
                    nmfParamInfo.Type = dlg.ParamType;
                    // Only static parameters take the dialog's initial value as their default;
                    // other types keep defaultValue as it was.
                    if (nmfParamInfo.Type == nmFileParamType.fileParamStatic)
                        nmfParamInfo.defaultValue = dlg.InitValue;
                    string pName = m_ProjInfo.ParamGetName(nmfParamInfo);
                    TreeNode tn = null;
                    // Link parameters get a plain child node with unknown element type and no
                    // uniqueness check. Other types go through AddChildUnique, which yields null
                    // when the name already exists under the parent.
                    if (nmFileParamType.fileParamLink == dlg.ParamType)
                        tn = nmTvMainHelper.AddChild(ndParent, pName, paramImageIndex, nmfParamInfo.ID, nmProjInfoElemType.unknown, -1);
                    else
                        tn = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, pName,
                            nmProjInfoElemType.fileParam, paramImageIndex, nmfParamInfo.ID, -1);
                    // On a name clash, Cancel aborts the whole add. OK creates a node through
                    // TvNodeAddChild, copies its resulting text into the dialog's name and tells
                    // the user which name was actually used.
                    if (tn == null) {
                        DialogResult _dialogResult = nmMessageBox.Show(this,
                                string.Format(nmMUISupport.nmProjSettingsAutoFileParamAddАlreadyExist, pName), nmMUISupport.nmProjSettingsAutoFileParamAddCaption,
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                        if (DialogResult.Cancel == _dialogResult)
                            return;
                        tn = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, pName, nmProjInfoElemType.fileParam, paramImageIndex, nmfParamInfo.ID, -1);
                        dlg.ParamName = tn.Text;
                        _dialogResult = nmMessageBox.Show(this,
                                string.Format(nmMUISupport.nmProjSettingsAutoFileParamAddIsAdded, tn.Text), nmMUISupport.nmProjSettingsAutoFileParamAddCaption,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    // The parameter is registered with the file before its format properties are
                    // copied from the dialog; string IDs are then resynchronised. tn.Tag is set
                    // afterwards so the node carries the parameter's final ID.
                    m_ProjInfo.AddFileParam(fileInfo, nmfParamInfo, -1);
                    dlgParamPropsToInfoFVXML(ndParent, dlg.ParamType, dlg, nmfParamInfo);
                    m_ProjInfo.SynchFileParamStringID();
                    tn.Tag = nmfParamInfo.ID;

                    trvMain.SelectedNode = tn;
                    // Python-based models refresh their editor UI; the flag is false for the
                    // IronPYTHON model kind and true for the PYTHON kind.
                    if (mdlInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.IronPYTHONModel)
                        PythonEditor.FillUI(mdlInfo, false);
                    if (mdlInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.PYTHONModel)
                        PythonEditor.FillUI(mdlInfo, true);
                    // Link parameters need a full tree rebuild, while the other types only need
                    // the control refresh that follows.
                    if (nmfParamInfo.Type == nmFileParamType.fileParamLink)
                        UpdateTree(trvMain, true);
                    ProjInfoUpdateControls(true);
                    // Pushes the new parameter's value into the model-links cache before the
                    // optional autosave.
                    modelLinksUpdateParamFromDefault(nmfParamInfo);
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            } catch (Exception Ex) {
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.SimpleParamAdd", Ex, true);
                throw new Exception(Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Computes the value cached in modelLinks under the parameter ID. A link parameter takes
        /// the predefined value found by its RefID. Any other type uses defaultValue only when it
        /// is a double or a string, and null otherwise. Example: a static parameter with default
        /// 2.5 (double) caches 2.5; one whose default is an int caches null.
        /// </summary>
        private void modelLinksUpdateParamFromDefault(nmProjInfo.nmFileParamInfo nmfParamInfo) {
            var param = nmfParamInfo;
            var value = nmFileParamType.fileParamLink == param.Type
                ? nmProjInfoCls.GetParamValueByID(m_ProjInfo.GetPredefinedValues(true), param.RefID)
                : param.defaultValue != null && (param.defaultValue is double ||
                                                 param.defaultValue is string)
                    ? param.defaultValue
                    : null;
            modelLinks.SetCachedValue(param.ID, value);
        }

        /// <summary>
        /// Adds a tree node and registers p with file f without a parameter dialog; FtAddParam uses
        /// it for parameters produced by parsing a selection. It returns the node, or null when the
        /// user cancels a name clash, in which case p is not added to the file. Non-link parameters
        /// get node type fileParam when static and outParam otherwise.
        /// </summary>
        private TreeNode AddFileParamInfoNode(TreeNode ndParent, nmProjInfo.nmDataFileInfo f, nmProjInfo.nmFileParamInfo p,
            bool selectParamNode = false) {
            int paramImageIndex = nmTvMainHelper.ParamImageIndexFromInfo(p.ID, p.Type, p.Format.FormatType);
            TreeNode tn = null;
            if (nmFileParamType.fileParamLink == p.Type)
                tn = nmTvMainHelper.AddChild(ndParent, m_ProjInfo.ElemGetDisplayName(p),
                    paramImageIndex, p.ID, nmProjInfoElemType.unknown, -1);
            else {
                string pName = m_ProjInfo.ParamGetName(p);
                tn = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, pName,
                    p.Type == nmFileParamType.fileParamStatic ? nmProjInfoElemType.fileParam : nmProjInfoElemType.outParam,
                    paramImageIndex, p.ID, -1);
                if (tn == null) {
                    DialogResult _dialogResult = nmMessageBox.Show(this,
                        string.Format(nmMUISupport.nmProjSettingsAutoFileParamAddАlreadyExist, pName),
                        nmMUISupport.nmProjSettingsAutoFileParamAddCaption,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (DialogResult.Cancel == _dialogResult)
                        return null;
                    // The fallback node created after a clash always has fileParam type. p.Name
                    // takes the node text so that the project data matches the tree.
                    tn = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, pName, nmProjInfoElemType.fileParam, paramImageIndex, p.ID, -1);
                    p.Name = tn.Text;
                    _dialogResult = nmMessageBox.Show(this,
                        string.Format(nmMUISupport.nmProjSettingsAutoFileParamAddIsAdded, tn.Text),
                        nmMUISupport.nmProjSettingsAutoFileParamAddCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            // FtAddParam leaves selectParamNode false and selects only the last added node itself.
            m_ProjInfo.AddFileParam(f, p, -1);
            if (selectParamNode)
                trvMain.SelectedNode = tn;
            return tn;
        }

        /// <summary>
        /// Builds the column delimiters: quote, apostrophe, semicolon, tab and backtick, plus one
        /// of comma or period. Comma is the default. A standard model with sharp divider uses
        /// period. A standard model with table divider uses whichever of '.' or ',' is not the UI
        /// culture's decimal separator, so numbers are not split. Example: table divider with ','
        /// as decimal separator yields the fixed characters plus '.'.
        /// </summary>
        private string DefaultHeaderColDelimiters(nmProjInfo.nmModelInfo mdl) {
            string ds = ",";
            if (mdl.ModelTypeGuid == nmModelTypeGuides.standartModel && mdl.DividerType == nmModelDividerType.sharp)
                ds = ".";
            if (mdl.ModelTypeGuid == nmModelTypeGuides.standartModel && mdl.DividerType == nmModelDividerType.table) {
                if (CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator.Equals("."))
                    ds = ",";
                if (CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator.Equals(","))
                    ds = ".";
            }
            return "\"';\t`" + ds;
        }

        /// <summary>
        /// Parameter columns also split on colon, space and equals sign so that name/value text
        /// separates.
        /// </summary>
        private string DefaultParamColDelimiters(nmProjInfo.nmModelInfo mdl) {
            return DefaultHeaderColDelimiters(mdl) + ": =";
        }

        /// <summary>
        ///  Создание нового файлового идентификатора по шаблону, по выделенному полю или слову
        /// </summary>
        protected void FtAddParam(nmFileParamType nmfpType, nmFileParamFormatType nmfpFormatType) {
            // The selection is resolved to its enclosing file node; the method does nothing if the
            // selection is not inside a file.
            try {
                TreeNode fileNode = TvNodeChainToFileFromSelectedNode();
                nmProjInfo.nmDataFileInfo _fileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, fileNode);
                if (_fileInfo == null)
                    return;
                // X is the column and Y the row where the selection starts. Y becomes the group's
                // line number and the base for each parsed row.
                Point _lineStartPos = dfFileText.SelectionStart;
                bool _isMultiselected = IsMultiselected();
                // Numbers are parsed with the thread culture by default. For standard models with
                // a non-space divider, table uses the UI culture, and sharp uses a clone of the
                // thread culture with ',' as decimal separator, which leaves the thread culture
                // unchanged. Example: with sharp, "1,5" parses as 1.5, and
                // DefaultHeaderColDelimiters splits on '.' rather than ','.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                nmProjInfo.nmModelInfo mdl = nmTvMainHelper.ToModelInfo(m_ProjInfo, fileNode.Parent);;
                if (mdl.ModelTypeGuid == nmModelTypeGuides.standartModel &&
                    mdl.DividerType != nmModelDividerType.space) {
                    culture = mdl.DividerType == nmModelDividerType.table
                        ? CultureInfo.CurrentUICulture
                        : (CultureInfo) Thread.CurrentThread.CurrentCulture.Clone();
                    if (mdl.DividerType == nmModelDividerType.sharp)
                        culture.NumberFormat.NumberDecimalSeparator = ",";
                }
                // A multiple selection with a non-string format takes the group path; string
                // formats and single selections go to the single-field path below.
                if (!(nmFileParamFormatType.formatString == nmfpFormatType) & _isMultiselected) {
                    // pGroup is a template: the dialog fills the properties the parameters share,
                    // and each parsed value becomes a copy with its own name, position and format.
                    nmProjInfo.nmFileParamInfo pGroup = FileParamInfoDefault();
                    pGroup.PosType = nmFileParamPosType.singleFileField;
                    pGroup.Name = "group_" + m_ProjInfo.ParamNameTemplate(nmfpType, nmfpFormatType, "");
                    pGroup.LineNumber = _lineStartPos.Y;
                    var autoselectMode = ParamsAutoselectModes.AllNumericValues;
                    var delimiters = DefaultHeaderColDelimiters(mdl);
                    // Dynamic types use dlgOutParamNew; any other type uses dlgParamNew with the
                    // group forced to static. Both branches read back the autoselect mode and
                    // delimiters and set Separator to delimiters plus ": =", the same suffix as
                    // DefaultParamColDelimiters.
                    if (nmFileParamType.fileParamDynamic != nmfpType) {
                        using (dlgParamNew dlg = new dlgParamNew(m_ProjInfo, PasswordProtected, true)) {
                            dlg.ParamsAutoselectDelimiter = delimiters;
                            pGroup.Type = nmFileParamType.fileParamStatic;
                            dlg.ParamRefPointsUpdate(_fileInfo.RefPoints);
                            dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, fileNode.Parent), _fileInfo, pGroup,
                                ImageListMain, dfFileText);
                            dlgParamPropsFromInfo(pGroup.Type, pGroup, dlg);
                            dlg.ParamRefPointArrIndex = -1;
                            // Cancelling either dialog ends the method with nothing added.
                            if (DialogResult.OK != dlg.ShowDialog(this))
                                return;
                            autoselectMode = dlg.ParamsAutoselectMode;
                            pGroup.Name = dlg.ParamName;
                            pGroup.Description = dlg.ParamDesc;
                            dlgParamPropsToInfo(fileNode, dlg.ParamType, dlg, pGroup);
                            delimiters = dlg.ParamsAutoselectDelimiter;
                            pGroup.Separator = delimiters + ": =";
                        }
                    } else {
                        using (dlgOutParamNew dlg = new dlgOutParamNew(m_ProjInfo,
                            PasswordProtected, _isMultiselected)) {
                            dlg.ParamsAutoselectDelimiter = delimiters;
                            pGroup.Type = nmFileParamType.fileParamDynamic;
                            dlg.ParamRefPointsUpdate(_fileInfo.RefPoints);
                            dlg.ParamsForTransferLinkUpdate(mdl, _fileInfo, pGroup, ImageListMain, dfFileText);
                            dlgOutParamPropsFromInfo(_fileInfo, pGroup.Type, pGroup, dlg, _isMultiselected);
                            dlg.ParamRefPointArrIndex = -1;
                            if (DialogResult.OK != dlg.ShowDialog(this))
                                return;
                            autoselectMode = dlg.ParamsAutoselectMode;
                            pGroup.Name = dlg.ParamName;
                            pGroup.Description = dlg.ParamDesc;
                            dlgOutParamPropsToInfo(fileNode, dlg.ParamType, dlg, pGroup);
                            delimiters = dlg.ParamsAutoselectDelimiter;
                            pGroup.Separator = delimiters + ": =";
                        }
                    }
                    // Selection mode and rectangle are captured before parsing because each row's
                    // start column depends on them.
                    nmTextViewer.TextSelectMode _lastSelectionMode = dfFileText.SelectMode;
                    Rectangle _selectedRect = dfFileText.getSelectedRect();
                    // Carriage returns become spaces, so the split effectively happens at newlines
                    // and each row keeps its position. Example: "1 2\r\n3 4" gives "1 2 " and "3
                    // 4".
                    string[] linesForParse =
                        dfFileText.SelectedText.Replace("\r", " ").Split("\r\n".ToCharArray());

                    List<nmProjInfo.nmFileParamInfo> newFileInfoList = new List<nmProjInfo.nmFileParamInfo>();
                    var formatsExamined = false;
                    var formatsInterrupted = false;
                    var names = new List<string>(); // variable for ParamsAutoSelect: NamesAndValuesRowsPair
                    // Parsing stops when a parser fails, which sets formatsInterrupted and
                    // abandons everything. It also stops when the names/values parser has consumed
                    // its value row, which sets formatsExamined.
                    for (int k = 0; k < linesForParse.Length && !formatsInterrupted && !formatsExamined; k++) {
                        int rowNumber = _lineStartPos.Y + k;
                        // Start column of the row in the text. A block (Row) selection starts
                        // every row at the rectangle's left edge. A stream selection starts the
                        // first row at the selection column and later rows at 0. Token indexes are
                        // added to this point.
                        Point _curRowPos = new Point(nmTextViewer.TextSelectMode.Row == _lastSelectionMode
                            ? _selectedRect.X
                            : k == 0
                                ? _lineStartPos.X
                                : 0,
                            rowNumber);
                        // tlOur splits on the group separator; tlRaw splits on the delimiters
                        // alone. Only the names row uses tlRaw, so names may contain spaces,
                        // colons or equals signs.
                        var tlOur = new iosoTokenList(linesForParse[k], pGroup.Separator.ToCharArray());
                        var tlRaw = new iosoTokenList(linesForParse[k], delimiters.ToCharArray());
                        switch (autoselectMode) {
                            case ParamsAutoselectModes.AllNumericValues:
                                formatsInterrupted = !ParsedParamsFromRow_AllNumericValues(nmfpType, pGroup, newFileInfoList,
                                    k, _curRowPos, tlOur, culture);
                                break;
                            case ParamsAutoselectModes.NamesAndValuesRowsPair:
                                formatsInterrupted = !ParsedParamsFromRow_NamesAndValuesRowsPair(nmfpType, pGroup, newFileInfoList, 
                                    formatsInterrupted, names, k, _curRowPos, 
                                    names.Count == 0 ? tlRaw : tlOur,
                                    out formatsExamined, culture);
                                break;
                            case ParamsAutoselectModes.NameValuePairs:
                                formatsInterrupted = !ParsedParamsFromRow_NameValuePairs(nmfpType, pGroup, newFileInfoList,
                                    k, _curRowPos, tlOur, linesForParse[k], culture);
                                break;
                            case ParamsAutoselectModes.ValueNamePairs:
                                formatsInterrupted = !ParsedParamsFromRow_ValueNamePairs(nmfpType, pGroup, newFileInfoList, 
                                    k, _curRowPos, tlOur, culture);;
                                break;
                        }
                    }

                    // A parser failure (the user declined a count mismatch or a name was rejected)
                    // discards all collected candidates.
                    if (formatsInterrupted)
                        return;
                    // The change guard is checked after parsing and before any candidate is added
                    // to the project.
                    if (!CheckBeforeChangeProjSettings())
                        return;
                    TreeNode lastNode = null;
                    // Each candidate is positioned in the text; a position error skips only that
                    // candidate, with a warning.
                    for (int idxNewFileParam = 0; idxNewFileParam < newFileInfoList.Count; idxNewFileParam++) {
                        var newInfo = newFileInfoList[idxNewFileParam];
                        nmElemTextPos _pos = null;
                        try {
                            _pos = nmRichEditHelper.ParamPosGet(dfFileText, _fileInfo, newInfo);
                        } catch (Exception ex) {
                            nmMessageBox.ShowWarning(ex.Message, nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption);
                            continue;
                        }
                        // For an overlap with an existing parameter: on any candidate but the
                        // last, Yes skips it and goes on, while No stops adding the rest. On the
                        // last candidate a warning is shown and the loop ends.
                        object _intersectedCoorPos = nmRichEditHelper.ParamPosIntersectCln(dfFileText, _fileInfo, _pos);
                        if (null != _intersectedCoorPos) {
                            if (idxNewFileParam < newFileInfoList.Count - 1) {
                                if (DialogResult.Yes ==
                                    nmMessageBox.Show(this,
                                        nmMUISupport.dlgOutParamNewCoorIntersectErrorQuestion,
                                        nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                                    continue;
                            } else {
                                nmMessageBox.ShowWarning(this,
                                    nmMUISupport.dlgOutParamNewCoorIntersectErrorText);
                            }
                            break;
                        }
                        // A cancelled name clash also stops the loop, but parameters already added
                        // stay in the project.
                        var nd = AddFileParamInfoNode(fileNode, _fileInfo, newInfo);
                        if (null != nd)
                            lastNode = nd;
                        else
                            break;
                    }
                    // Default values for the file are reloaded once after all additions; parameter
                    // highlighting is then refreshed for both flag values.
                    m_ProjInfo.ReloadDefaultParamValues(mdl, _fileInfo);

                    ToColorParams(_fileInfo, false);
                    ToColorParams(_fileInfo, true);
                    if (lastNode != null)
                        trvMain.SelectedNode = lastNode;
                    ProjInfoUpdateControls(true);
                    nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
                } else {
                    // generation of formats for a single parameter from template selection
                    string _field = dfFileText.SelectedText;
                    // Single-field path: the selection is searched for its first numeric token,
                    // and the text before it becomes the name. Example: "alpha = 3.25" gives name
                    // "alpha" and value "3.25", and the start column moves right by that token's
                    // index.
                    char[] nameValueDelimiters = nameValueDelimiters = "\t\"'=: ".ToCharArray();
                    string name = null;
                    iosoToken nameValue;
                    nmProjInfo.nmFileParamInfo _fileParamInfoNew = FileParamInfoDefault();
                    string valueString;
                    // String formats, or a field with no numeric token, use the whole selection as
                    // the value with its full length; for non-string formats the field is then
                    // trimmed by TrimFieldIfNeed.
                    if (nmFileParamFormatType.formatString == nmfpFormatType ||
                        !ParseFileParamString(_field, nameValueDelimiters, out name, out nameValue, culture)) {
                        _fileParamInfoNew.Format.Length = _field.Length;
                        if (nmfpFormatType != nmFileParamFormatType.formatString)
                            _fileParamInfoNew.TrimFieldIfNeed(ref _field);
                        valueString = _field;
                    } else {
                        // When a number was found, the separator is set to the same delimiters
                        // used to find it, so field counting matches the parse.
                        _fileParamInfoNew.Separator = new string(nameValueDelimiters);
                        _fileParamInfoNew.Format.Length = nameValue.Length;
                        valueString = nameValue.Value;
                        _lineStartPos.X += nameValue.Index;
                    }
                    _fileParamInfoNew.LineNumber = _lineStartPos.Y;
                    // String formats are placed by absolute position (singleFilePos, field 0,
                    // start column kept). Other formats are located by a field number counted
                    // along the line with the separator, with start column 0.
                    _fileParamInfoNew.PosType = nmFileParamFormatType.formatString == nmfpFormatType
                        ? nmFileParamPosType.singleFilePos
                        : nmFileParamPosType.singleFileField;

                    _fileParamInfoNew.Format.FormatType = nmfpFormatType;
                    // Precision detection uses the first character of the culture's decimal
                    // separator.
                    _fileParamInfoNew.Format.Precision =
                        nmRichEditHelper.PrecisionLenAutoDetect(nmfpFormatType, valueString, culture.NumberFormat.NumberDecimalSeparator[0]);
                    _fileParamInfoNew.FieldNumber = nmFileParamPosType.singleFilePos == _fileParamInfoNew.PosType ? 0 : nmRichEditHelper.ColumnFromLineAndSymbolIndex(dfFileText, _lineStartPos, _fileParamInfoNew.Separator.ToCharArray());
                    _fileParamInfoNew.StartColumn =
                        nmFileParamPosType.singleFilePos == _fileParamInfoNew.PosType ? _lineStartPos.X : 0;
                    _fileParamInfoNew.Type = nmfpType;
                    // A static string parameter keeps the selected text as its predefined value;
                    // otherwise "0" is set unless the link type is linkAllFile.
                    if (nmfpType == nmFileParamType.fileParamStatic && nmFileParamFormatType.formatString == nmfpFormatType)
                        _fileParamInfoNew.PredefinedValue = dfFileText.SelectedText;
                    else if (_fileParamInfoNew.LinkType != nmFileParamLinkType.linkAllFile)
                        _fileParamInfoNew.PredefinedValue = "0";
                    // A name found in the text wins; otherwise ParamNameNew generates one before
                    // FileParamAdd adds the parameter.
                    _fileParamInfoNew.Name = string.IsNullOrEmpty(name) ? m_ProjInfo.ParamNameNew(nmfpType, nmfpFormatType, "") : name;
                    FileParamAdd(fileNode, _fileParamInfoNew);
                }
            } catch (Exception Ex) {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.FtAddRefPoint", Ex, true);
                throw new Exception(Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Tokenizes field and returns true at the first non-empty token that parses as a float
        /// under provider, with token set to that token. name is the text before the token, trimmed
        /// of delimiters, or null when the number is the first token. On false, token is the last
        /// token examined, or null when there are no tokens. Example: "x: 12" gives name "x" and
        /// token "12".
        /// </summary>
        private static bool ParseFileParamString(string field, char[] nameValueDelimiters, out string name, out iosoToken token, IFormatProvider provider) {
            iosoTokenList _tokenList = new iosoTokenList(field, nameValueDelimiters);
            name = null;
            token = null;
            for (int k = 0; k < _tokenList.Count; k++) {
                token = _tokenList[k];
                if (token.Length != 0 &&
                    Double.TryParse(token.Value, NumberStyles.Float, provider, out var _))
                {
                    if (k > 0)
                        name = field.Substring(0, _tokenList[k].Index).Trim(nameValueDelimiters);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// NamesAndValuesRowsPair mode: while names is empty, every non-blank trimmed token of the
        /// row is stored as a name and nothing is added. A names row with no such tokens leaves
        /// names empty, so the next row is read as names again. The next row pairs values with
        /// names by position, up to the shorter count, and asks the user when the counts differ; No
        /// returns false. breakLoop is set once the value row is reached, so only one value row is
        /// used. Example: names "a;b;c" and values "1;2" prompts, then adds a=1 and b=2.
        /// </summary>
        private bool ParsedParamsFromRow_NamesAndValuesRowsPair(nmFileParamType nmfpType, 
                nmProjInfo.nmFileParamInfo pGroup,
                List<nmProjInfo.nmFileParamInfo> newFileInfoList, bool stop, 
                List<string> names,
                int lineIndex, Point lineStartPos, iosoTokenList tokens,
                out bool breakLoop,
                IFormatProvider provider) {
            breakLoop = false;
            if (names.Count == 0) {
                foreach (iosoToken token in tokens) {
                    string value = (token.Value ?? "").Trim(); 
                    if (!string.IsNullOrEmpty(value))
                        names.Add(value);
                }
            } else {
                var count = tokens.Count > names.Count ? names.Count : tokens.Count;
                if (names.Count != tokens.Count &&
                    DialogResult.Yes != nmMessageBox.ShowWarning(this, 
                        string.Format(nmMUISupportForm.nmProjSettings_dlgParamNew_NamesValuesMismatch, 
                            names.Count, tokens.Count, count), 
                        MessageBoxButtons.YesNo))
                    return false;

                breakLoop = true;
                for (var separ = 0; separ < count; separ++) {
                    var token = tokens[separ];
                    if (!AddParsedParamNamedValue(nmfpType, pGroup, newFileInfoList, names[separ], 
                        lineIndex, lineStartPos, token, provider))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// NameValuePairs mode: finds the first token after the first one that parses as a number.
        /// The name is the line text from the first token's start to the end of the token just
        /// before the value, so "max load 5" yields "max load". At most one parameter is made per
        /// row. Rows without a number or with an empty name are skipped with true; false comes only
        /// from a failed add.
        /// </summary>
        private bool ParsedParamsFromRow_NameValuePairs(nmFileParamType nmfpType, 
                nmProjInfo.nmFileParamInfo pGroup,
                List<nmProjInfo.nmFileParamInfo> newFileInfoList, int lineIndex, Point lineStartPos, iosoTokenList tokens,
                string line,
                IFormatProvider provider) {
            for (int k = 1; k < tokens.Count; k++) {
                iosoToken valueToken = tokens[k];
                if (Double.TryParse(valueToken.Value, NumberStyles.Float, provider, out _)) {
                    var nameToken = tokens[0];
                    var iv = tokens[k - 1];
                    int nameLength = iv.Index + iv.Length - nameToken.Index;
                    if (nameLength <= 0)
                        return true; // next row
                    string paramName = line.Substring(nameToken.Index, nameLength)?.Trim();
                    if (string.IsNullOrWhiteSpace(paramName))
                        return true; // next row

                    if (!AddParsedParamNamedValue(nmfpType, pGroup, newFileInfoList, paramName,
                        lineIndex, lineStartPos, valueToken, provider))
                        return false;
                    return true; // next row
                }
            }
            return true;
        }

        /// <summary>
        /// ValueNamePairs mode: the first numeric token is the value and the token right after it
        /// is the name. The loop's final increment leaves w one past the value, so tokens[w] is
        /// that following token. Example: "3.5 width" gives width=3.5. Rows with fewer than two
        /// tokens, with no number, or with nothing after the number are skipped.
        /// </summary>
        private bool ParsedParamsFromRow_ValueNamePairs(nmFileParamType nmfpType, 
                nmProjInfo.nmFileParamInfo pGroup,
                List<nmProjInfo.nmFileParamInfo> newFileInfoList, int lineIndex, Point lineStartPos, iosoTokenList tokens,
                IFormatProvider provider) {
            if (tokens.Count < 2)
                return true; // next row
            iosoToken valueToken = null;
            int w;
            for (w = 0; w < tokens.Count && valueToken == null; w++) {
                if (Double.TryParse(tokens[w].Value, NumberStyles.Float, provider, out _)) {
                    valueToken = tokens[w];
                }
            }
            if (null == valueToken)
                return true; // next row
            string paramName = w < tokens.Count ? tokens[w].Value : null;
            if (paramName != null) paramName = paramName.Trim();
            if (string.IsNullOrWhiteSpace(paramName))
                return true; // next row

            if (!AddParsedParamNamedValue(nmfpType, pGroup, newFileInfoList, paramName,
                lineIndex, lineStartPos, valueToken, provider))
                return false;
            return true; // next row
        }

        /// <summary>
        /// AllNumericValues mode: every token is offered as a candidate named after the group plus
        /// a running number, which continues across rows. Skipped non-numeric tokens do not grow
        /// the list, so numbering stays contiguous. Example: group "p" with the row "1 x 2" gives
        /// p1 and p2.
        /// </summary>
        private bool ParsedParamsFromRow_AllNumericValues(nmFileParamType nmfpType, 
                nmProjInfo.nmFileParamInfo pGroup, List<nmProjInfo.nmFileParamInfo> newFileInfoList,
                int lineIndex, Point lineStartPos, iosoTokenList tokens,
                IFormatProvider provider) {
            foreach (iosoToken token in tokens) {
                if (!AddParsedParamNamedValue(nmfpType, pGroup, newFileInfoList, pGroup.Name + (newFileInfoList.Count + 1).ToString(), 
                    lineIndex, lineStartPos, token, provider))
                    return false;
            }
            return true; // next row
        }

        /// <summary>
        /// Turns one token into a parameter copied from pGroup, with a new ID, and appends it to
        /// newFileInfoList; nothing is added to the project here. Blank tokens, and tokens that are
        /// not numeric after TrimFieldIfNeed, are skipped with true. Only a name rejected by
        /// CheckNewParamName returns false, which abandons the whole selection.
        /// </summary>
        private bool AddParsedParamNamedValue(nmFileParamType nmfpType, nmProjInfo.nmFileParamInfo pGroup,
                List<nmProjInfo.nmFileParamInfo> newFileInfoList,
                string paramName,
                int lineIndex, Point lineStartPos, iosoToken tokenValue,
                IFormatProvider provider) {
            string valueString = tokenValue.Value;
            if (string.IsNullOrWhiteSpace(valueString))
                return true; // next token
            string value = valueString;
            pGroup.TrimFieldIfNeed(ref value);
            if (!Double.TryParse(value, NumberStyles.Float, provider, out var dblValue))
                return true; // next token

            // The format is detected from the untrimmed text; a string result becomes float
            // because the value already parsed as a number.
            nmFileParamFormatType fmtType = nmFileTypeDetector.FileParamTypeDetect(valueString, provider);
            if (nmFileParamFormatType.formatString == fmtType)
                fmtType = nmFileParamFormatType.formatFloat;

            // Absolute column of the value: the row's start column plus the token's index in the
            // row.
            var _curRowPos = new Point(lineStartPos.X + tokenValue.Index, lineStartPos.Y);

            nmProjInfo.nmFileParamInfo newInfo = pGroup.CreateCopy();
            newInfo.Name = paramName;
            if (!m_ProjInfo.CheckNewParamName(this, newInfo))
                return false;
            newInfo.Format.FormatType = fmtType;
            // Position-placed parameters use the trimmed text length; field-placed ones use the
            // token length.
            newInfo.Format.Length = nmFileParamPosType.singleFilePos == newInfo.PosType
                ? valueString.Trim().Length
                : tokenValue.Length;
            // provider is cast to CultureInfo here, so callers must pass a CultureInfo, as
            // FtAddParam does.
            newInfo.Format.Precision =
                nmRichEditHelper.PrecisionLenAutoDetect(fmtType, value, ((CultureInfo) provider).NumberFormat.NumberDecimalSeparator[0]);
            // Minimum widths: integers get length at least 3. Floats get precision at least 3
            // below 100 and at least 2 from 100 up, and the length grows to precision+2 when it
            // does not exceed the precision. Example: "7.5" has precision 1, which is raised to 3;
            // the length 3 is then not above 3, so it becomes 5.
            if (fmtType == nmFileParamFormatType.formatInteger) {
                if (newInfo.Format.Length < 3)
                    newInfo.Format.Length = 3;
            } else if (nmFileParamFormatType.formatFloat == fmtType) {
                if (dblValue < 100 && newInfo.Format.Precision < 3)
                    newInfo.Format.Precision = 3;
                else if (dblValue >= 100 && newInfo.Format.Precision < 2)
                    newInfo.Format.Precision = 2;
                if (newInfo.Format.Precision >= newInfo.Format.Length)
                    newInfo.Format.Length = newInfo.Format.Precision + 2;
            }

            // The line is the group's start line plus the row offset; field-placed parameters
            // count their field from the absolute column using their own separator.
            newInfo.LineNumber = pGroup.LineNumber + lineIndex;
            newInfo.FieldNumber = nmFileParamPosType.singleFilePos == newInfo.PosType
                ? 0
                : nmRichEditHelper.ColumnFromLineAndSymbolIndex(dfFileText, _curRowPos, 
                    newInfo.Separator.ToCharArray());
            newInfo.StartColumn =
                nmFileParamPosType.singleFilePos == newInfo.PosType ? _curRowPos.X : 0;
            newInfo.Type = nmfpType;
            // As on the single-field path, "0" is predefined unless the link type is linkAllFile.
            if (newInfo.LinkType != nmFileParamLinkType.linkAllFile)
                newInfo.PredefinedValue = "0";
            newInfo.ID = m_ProjInfo.IdNew();

            newFileInfoList.Add(newInfo);
            return true;
        }

        #endregion GUI element handling subroutines
    }
}
