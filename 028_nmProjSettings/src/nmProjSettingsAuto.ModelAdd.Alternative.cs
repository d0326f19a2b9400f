/*
 * Moves parameter and model settings between editing dialogs and the project's info objects, and
 * runs the add-model and model-properties workflows of the settings tree. Paired FromInfo/ToInfo
 * methods either fill a dialog with defaults for a new parameter (a fresh ID from IdNew and a name
 * from ParamNameNew) or load an existing parameter, and then copy the edited values back into the
 * same nmFileParamInfo. ModelAdd and ModelProperties first pass CheckBeforeChangeProjSettings and
 * switch the locator off. They then show the model dialog in a loop until port and duplicate
 * checks pass, and afterwards update the tree and m_ProjInfo and call the autosave step. After
 * each showing of the model dialog, the shared _tcpAsyncRequest has its requests stopped and its
 * data cleared. A model path ending in .mxml or .acfg turns either workflow into an XML import.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using nmShared;

using iosoLog;
using nmProjSettings.plm;
using nmProjInfo;


namespace nmProjSettings
{
    /// <summary>
    /// Реализация "драйвера" узла дерева - модель
    /// </summary>
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {

        /// <summary>
        /// Writes the XML output parameter dialog's values into nmfpi, and does nothing when dlg is
        /// null. The XPath is kept in the Separator field, and dlgOutXMLParamPropsFromInfo reads it
        /// back from there, so the two methods must change together. ndDataFile and mnfpType are
        /// not read. nmfpi must be non-null whenever dlg is, and its existing Format object is
        /// written to rather than replaced.
        /// </summary>
        protected void dlgOutXMLParamPropsToInfo(TreeNode ndDataFile, nmFileParamType mnfpType, dlgOutParamXML dlg, nmFileParamInfo nmfpi)
        {
            if (dlg != null)
            {
                nmfpi.Name = dlg.ParamName;
                nmfpi.Description = dlg.ParamDesc;
                nmfpi.Separator = dlg.XPath;
                nmfpi.Format.FormatType = dlg.ParamTypeFormat;
                nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
                nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
                nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
                nmfpi.ID = dlg.ParamID;
                nmfpi.Type = dlg.ParamType;
                nmfpi.RefID = dlg.ParamRefID;
            }
        }
        /// <summary>
        /// Prepares the XML output parameter dialog. A null nmfpi means a new parameter: it gets a
        /// new ID, RefID 0, Integer format, empty description and XPath, and no format flags.
        /// Otherwise every field is loaded from nmfpi. dlg is dereferenced on both paths, so it
        /// must not be null.
        /// </summary>
        protected void dlgOutXMLParamPropsFromInfo(nmFileParamType mnfpType, nmFileParamInfo nmfpi, dlgOutParamXML dlg)
        {
            if (nmfpi == null)
            {
                dlg.ParamID = m_ProjInfo.IdNew(); 
                dlg.ParamRefID = 0;
                dlg.ParamTypeFormat = nmFileParamFormatType.Integer;
                // ParamTypeFormat is assigned first because its value is passed to ParamNameNew to
                // build the default name for this parameter type.
                dlg.ParamName = m_ProjInfo.ParamNameNew(mnfpType, dlg.ParamTypeFormat, "");
                dlg.ParamDesc = "";
                dlg.XPath= "";
                dlg.ParamType = mnfpType;
                dlg.ParamTypeFormatLeadingPlus = false;
                dlg.ParamTypeFormatLeftJustify = false;
                dlg.ParamTypeFormatPrecision = 0;
            }
            else
            {
                dlg.ParamType = nmfpi.Type;
                dlg.ParamID = nmfpi.ID;
                dlg.ParamRefID = nmfpi.RefID;
                // The displayed name comes from ParamGetName, not directly from nmfpi.Name, so
                // what the user sees is whatever the project info derives for this parameter.
                dlg.ParamName = m_ProjInfo.ParamGetName(nmfpi);
                dlg.ParamDesc = nmfpi.Description;
                // XPath is filled from Separator, which mirrors the storage used in
                // dlgOutXMLParamPropsToInfo.
                dlg.XPath = nmfpi.Separator;
                dlg.ParamTypeFormat = nmfpi.Format.FormatType;
                dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus; 
                dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
                dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;
            }
        }
        /// <summary>
        /// Writes the output parameter dialog back into nmfpi, covering position (line, field,
        /// column, separator, trimming), format, identity and the default value. It does nothing
        /// when dlg is null. The data file is found from ndDataFile, and only that file's reference
        /// points are consulted.
        /// </summary>
        protected void dlgOutParamPropsToInfo(TreeNode ndDataFile, nmFileParamType mnfpType, dlgOutParamNew dlg, nmFileParamInfo nmfpi)
        {
            if (dlg != null)
            {
                nmfpi.FieldNumber = dlg.ParamFieldNumber;
                nmfpi.LineNumber = dlg.ParamLineNumber;

                nmfpi.Name = dlg.ParamName;
                nmfpi.Description = dlg.ParamDesc;
                nmfpi.PosType = dlg.ParamPosType;
                // The dialog holds a reference point as an array index into the data file's
                // RefPoints. The parameter stores that point's ID instead, or 0 when the entry is
                // null, so later reordering of the list does not change which point is meant.
                nmRefPoint rpt = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndDataFile).RefPoints[dlg.ParamRefPointArrIndex];
                nmfpi.RefPointID = (rpt == null) ? 0 : rpt.ID;
                nmfpi.Separator = dlg.ParamSeparator;
                nmfpi.TrimField = dlg.ParamTrimField;
                nmfpi.StartColumn = dlg.ParamStartColumn;
                nmfpi.Format.FormatType = dlg.ParamTypeFormat;
                nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
                nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
                nmfpi.Format.Length = dlg.ParamTypeFormatLength;
                nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
                nmfpi.ID = dlg.ParamID;
                nmfpi.Type = dlg.ParamType;
                nmfpi.RefID = dlg.ParamRefID;
                // InitValue is stored as is. dlgOutParamPropsFromInfo only passes double or string
                // values back to the dialog.
                nmfpi.defaultValue = dlg.InitValue;
            }
        }

        /// <summary>
        /// Exposes the control's main image list to callers outside this class.
        /// </summary>
        public ImageList ImageListMain 
        {
            get
            {
                return imgListMain;
            }
        }
        /// <summary>
        /// Exposes the text viewer. dlgOutParamPropsFromInfo uses it to highlight a parameter's
        /// position in the file text.
        /// </summary>
        public nmTextView.nmTextViewer FileText
        {
            get
            {
                return dfFileText;
            }
        }
        /// <summary>
        /// Prepares the output parameter dialog. For a new parameter (null nmfpi) it sets defaults:
        /// a new ID, Integer format, line-with-separator positioning, reference point index -1,
        /// trimming on, format length 4 and an empty initial value. For an existing parameter it
        /// loads every field and, for a single selection, highlights the parameter's text in
        /// dfFileText. nmdfi is used only for that position lookup.
        /// </summary>
        public void dlgOutParamPropsFromInfo(
            nmProjInfo.nmDataFileInfo nmdfi,         
            nmFileParamType mnfpType, 
            nmFileParamInfo nmfpi, 
            dlgOutParamNew dlg,
            bool isMultiselected)
        {
            if (nmfpi == null)
            {
                dlg.ParamFieldNumber = 0;
                dlg.ParamID = m_ProjInfo.IdNew();
                dlg.ParamRefID = 0;
                dlg.ParamLineNumber = 0;
                dlg.ParamTypeFormat = nmFileParamFormatType.Integer;
                dlg.ParamName = m_ProjInfo.ParamNameNew(mnfpType, dlg.ParamTypeFormat, "");
                dlg.ParamDesc = "";
                dlg.ParamPosType = nmFileParamPosType.LineWithSeparator;
                // The index -1 is the value this method puts in a new dialog. The ToInfo methods
                // later use the dialog's index directly to look up RefPoints.
                dlg.ParamRefPointArrIndex = -1;
                dlg.ParamSeparator = "";
                dlg.ParamTrimField= true;
                dlg.ParamStartColumn = 0;
                dlg.ParamType = mnfpType;
                dlg.ParamTypeFormatLeadingPlus = false;
                dlg.ParamTypeFormatLeftJustify = false;
                dlg.ParamTypeFormatLength = 4;
                dlg.ParamTypeFormatPrecision = 0;

                dlg.InitValue = "";
            }
            else
            {
                // With several parameters selected, the viewer selection is left unchanged. Only a
                // single parameter has one position to show.
                if (!isMultiselected)
                {
                    nmElemTextPos ep =
                    nmProjInfo.nmRichEditHelper.ParamPosGet(dfFileText, nmdfi, nmfpi); 
                    // The highlight is made only when a position was found and its iStart and iLen
                    // are not negative. The selection itself uses the separate iSelStart and
                    // iSelLen values.
                    if ((ep != null) &&
                        (ep.iStart >= 0) && (ep.iLen >= 0))
                    {
                        dfFileText.Select(ep.iSelStart, ep.iSelLen );
                    }
                }
                dlg.ParamType = nmfpi.Type;
                dlg.ParamFieldNumber = nmfpi.FieldNumber;
                dlg.ParamID = nmfpi.ID;
                dlg.ParamRefID = nmfpi.RefID;
                dlg.ParamLineNumber = nmfpi.LineNumber;
                dlg.ParamName = m_ProjInfo.ParamGetName(nmfpi);
                dlg.ParamDesc = nmfpi.Description;
                dlg.ParamPosType = nmfpi.PosType;
                dlg.ParamSeparator = nmfpi.Separator;
                dlg.ParamTrimField = nmfpi.TrimField;
                dlg.ParamStartColumn = nmfpi.StartColumn;
                dlg.ParamTypeFormat = nmfpi.Format.FormatType;
                dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus;
                dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
                dlg.ParamTypeFormatLength = nmfpi.Format.Length;
                dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;
                // Only a double or string default reaches the dialog. A null value or any other
                // type, for example an int 5, leaves InitValue as the dialog already had it.
                if (nmfpi.defaultValue != null)
                {
                    if (nmfpi.defaultValue is double || nmfpi.defaultValue is string)
                    {
                        dlg.InitValue = nmfpi.defaultValue;
                    }
                }
            }
        }


        /// <summary>
        /// Writes the text parameter dialog into nmfpi. Unlike the output variant, it stores
        /// PredefinedValue and does not touch TrimField or defaultValue. The reference point is
        /// converted from array index to ID in the same way, and nothing changes when dlg is null.
        /// </summary>
        protected void dlgTextParamPropsToInfo(TreeNode ndDataFile, nmFileParamType mnfpType, dlgTextParamNew dlg, nmFileParamInfo nmfpi)
        {
            if (dlg != null)
            {
                nmfpi.FieldNumber = dlg.ParamFieldNumber;
                nmfpi.LineNumber = dlg.ParamLineNumber;
                nmfpi.PosType = dlg.ParamPosType;
                nmRefPoint rpt = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndDataFile).RefPoints[dlg.ParamRefPointArrIndex];
                nmfpi.RefPointID = (rpt == null) ? 0 : rpt.ID;
                nmfpi.Separator = dlg.ParamSeparator;
                nmfpi.StartColumn = dlg.ParamStartColumn;
                nmfpi.Format.FormatType = dlg.ParamTypeFormat;
                nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
                nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
                nmfpi.Format.Length = dlg.ParamTypeFormatLength;
                nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
                nmfpi.ID = dlg.ParamID;
                nmfpi.Type = dlg.ParamType;
                nmfpi.RefID = dlg.ParamRefID;
                nmfpi.PredefinedValue = dlg.ParamPredefinedValue;
                nmfpi.Name = dlg.ParamName;
                nmfpi.Description = dlg.ParamDesc;
            }
        }
        /// <summary>
        /// Prepares the text parameter dialog, with String format as the default for a new
        /// parameter and an empty predefined value. Unlike dlgOutParamPropsFromInfo, it takes no
        /// data file and makes no selection in the text viewer.
        /// </summary>
        public  void dlgTextParamPropsFromInfo(nmFileParamType mnfpType, nmFileParamInfo nmfpi, dlgTextParamNew dlg)
        {
            if (nmfpi == null)
            {
                dlg.ParamFieldNumber = 0;
                dlg.ParamID = m_ProjInfo.IdNew();
                dlg.ParamRefID = 0;
                dlg.ParamLineNumber = 0;
                // String is assigned before ParamNameNew is called, so the generated default name
                // is built for a text-format parameter.
                dlg.ParamTypeFormat = nmFileParamFormatType.String;
                dlg.ParamName = m_ProjInfo.ParamNameNew(mnfpType, dlg.ParamTypeFormat, "");
                dlg.ParamDesc = "";
                dlg.ParamPosType = nmFileParamPosType.LineWithSeparator;
                dlg.ParamRefPointArrIndex = -1;
                dlg.ParamSeparator = "";
                dlg.ParamStartColumn = 0;
                dlg.ParamType = mnfpType;
                dlg.ParamTypeFormatLeadingPlus = false;
                dlg.ParamTypeFormatLeftJustify = false;
                dlg.ParamTypeFormatPrecision = 0;
                
                dlg.ParamPredefinedValue = "";
            }
            else
            {
                dlg.ParamType = nmfpi.Type;
                dlg.ParamFieldNumber = nmfpi.FieldNumber;
                dlg.ParamID = nmfpi.ID;
                dlg.ParamRefID = nmfpi.RefID;
                dlg.ParamLineNumber = nmfpi.LineNumber;
                dlg.ParamName = m_ProjInfo.ParamGetName(nmfpi);
                dlg.ParamDesc = nmfpi.Description;
                dlg.ParamPosType = nmfpi.PosType;
                dlg.ParamSeparator = nmfpi.Separator;
                dlg.ParamStartColumn = nmfpi.StartColumn;
                dlg.ParamTypeFormat = nmfpi.Format.FormatType;
                dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus;
                dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
                dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;
                dlg.ParamPredefinedValue = nmfpi.PredefinedValue;
            }
        }

        /// <summary>
        /// Decides whether project settings may be changed. Password-protected projects return true
        /// at once, without consulting the helper. Otherwise the helper's answer is returned. When
        /// the helper allows the change and reports critical changes, the project-changed handling
        /// runs, and for critical requests the open PLM table dialog first drops its current point.
        /// ModelAdd asks with bCritical true and ModelProperties with false.
        /// </summary>
        protected bool CheckBeforeChangeProjSettings(bool bCritical)
        {
            if (PasswordProtected) return true;
            bool bCriticalChanges;
            bool bRet = nmProjInfoHelper.CheckBeforeChangeProjSettings(m_ProjInfo, true, bCritical, out bCriticalChanges, true);
            if (bRet && bCriticalChanges)
            {
                if (bCritical && (PlmTableDlg.ActiveDialog != null))
                {
                    PlmTableDlg.ActiveDialog.DropCurrentPoint();
                }
                ProjInfoChangedInternal();
            }
            return bRet;
        }

        /// <summary>
        /// Adds a model under node nd through the model dialog, optionally prefilled from
        /// baseModel. It returns false on cancel, a refused check or a failed AddModel, and returns
        /// the import result for .mxml/.acfg paths. Otherwise it returns true, which also happens
        /// after an exception has been caught and logged. The tree is rebuilt and the new node
        /// selected in the finally block.
        /// </summary>
        protected bool ModelAdd(TreeNode nd, nmModelInfo baseModel = null)
        {
            if (!CheckBeforeChangeProjSettings(true)) return false;

            // The locator is switched off for the whole operation. The finally block switches it
            // on again only when the CPU tab is the selected tab.
            LocatorOff();
            // This stays 0 unless the model was added to the project. The finally block looks up a
            // tree node by this ID to select it.
            uint idNewSelected = 0;
            try
            {
                // BeginUpdate is paired with the EndUpdate in finally, so tree redrawing resumes
                // even after any of the early returns inside this try.
                trvMain.BeginUpdate(); 
                // The using block disposes the dialog on every exit path, including the returns
                // inside the validation loop.
                using (dlgModelNew dlg = new dlgModelNew(_tcpAsyncRequest))
                {
                    dlg.Text = nmMUI.nmMUISupport.nmProjSettingsAutoModelProperties;
                    dlg.ImageList = imageListBig;
                    dlg.ShowModelTypeSelectUI = true;
                    dlg.NonSTDModelPResent = m_ProjInfo.Models.IsNonSTDModelPresent;
                    dlgModelPropsFromInfo(baseModel, dlg);
                    bool bCorrect = false;
                    // The dialog is shown again until bCorrect stays true. The inner finally stops
                    // and clears the asynchronous TCP requests after every showing, whatever the
                    // result.
                    while (!bCorrect)
                    {
                        try
                        {
                            DialogResult dr = dlg.ShowDialog(this);
                            // Retry opens the connection editor, reloads connection names into the
                            // model processes and refreshes the CPU list. Retry is not OK, so the
                            // next check still ends the add with false.
                            if (DialogResult.Retry == dr)
                            {
                                nmConnectionEditor nmCE = new nmConnectionEditor();
                                nmCE.ShowDialog(this);
                                m_ProjInfo.ModelsProcesses.UpdateConnectionNames(lornetroConnectionInfoHelper.LoadList());
                                FillCpuListIfSelected();
                            }
                            if ((DialogResult.OK != dr)) return false;
                        }
                        catch (System.Exception)
                        {
                            // Any exception while showing the dialog is reported as an internal
                            // error, and the add ends with false.
                            nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.csErrInternal, nmMUI.nmMUISupport.csErrInternalCaption);
                            return false;
                        }
                        finally 
                        { 
                            _tcpAsyncRequest.StopRequestsAndClearAllData(); 
                        }


                        // The extension comparison ignores case, so "Model.MXML" also matches. The
                        // whole add is then replaced by ImportModelFromXml, and no tree node is
                        // created here.
                        if (String.Compare(Path.GetExtension(dlg.ModelLocalPath), ".mxml", true) == 0 ||
                            String.Compare(Path.GetExtension(dlg.ModelLocalPath), ".acfg", true) == 0)
                        {
                            return ImportModelFromXml(dlg.ModelLocalPath);
                        }
                        
                        bCorrect = true;

                        string strErr = "";
                        // Checks the model port against the GUI receive port and the slave node
                        // default port. On a conflict the error text is shown and the loop shows
                        // the dialog again.
                        if (!nmMultiCPUHelper.IsNoIPConflictGUIModel(m_ProjInfo.iGUIRecivePort, dlg.ModelPort, m_ProjInfo.CPUSlaveNodeDefPortVal, out strErr))
                        {
                            nmWinControls.nmMessageBox.Show(this, strErr, nmMUI.nmMUISupport.csErrCaptionBadPortAlrUsed2, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            bCorrect = false;
                        }
                        else
                            if (dlg.ModelType != nmModelTypeGuides.Loop)
                            {
                                foreach (nmModelInfo nmmeE in m_ProjInfo.Models)
                                    if (String.Compare(nmmeE.LocalPath,
                                         dlg.ModelLocalPath, true) == 0 &&
                                        nmmeE.IP == dlg.ModelIP && dlg.ModelType != nmModelTypeGuides.IronPYTHONModel &&
                                        // перезрузка для CAPI-моделей
                                        dlg.ModelType == nmModelTypeGuides.standartModel &&
                                        DialogResult.No == nmWinControls.nmMessageBox.Show(this,
                                        String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoModelАlreadyExistOnThisIP,
                                        nmmeE.IP, nmmeE.LocalPath, nmmeE.Name),
                                        nmMUI.nmMUISupport.nmProjSettingsAutoModelAddCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                                    {
                                        bCorrect = false;
                                        break;
                                    }
                            }
                    }
                    //append
                    string strPath2Src = ""; 
                    // Defaults to loading an existing source. Only the Python branch below can
                    // change it.
                    plugins.PYTHON.TypePythonCreation tpc = plugins.PYTHON.TypePythonCreation.tpcLoadExist;
                    // Python models also need a source file. Cancel ends the add with false. A
                    // path accepted by SearchSrcUsage ends the loop. Otherwise the user is warned
                    // that the file is already used: No ends the add, and Yes shows the file
                    // dialog again.
                    if (dlg.ModelType == nmModelTypeGuides.PYTHONModel)
                    {
                        plugins.PYTHON.dlgGetPythonFileName dlgPN = new plugins.PYTHON.dlgGetPythonFileName();
                        dlgPN.ConnectionSettingUID = dlg.ModelConnectionInfo.GetUniqID();
                        dlgPN.IP = dlg.ModelIP;
                        bool bCheckPath = true;
                        while (bCheckPath)
                        {
                            if (DialogResult.Cancel == dlgPN.ShowDialog(this))
                                return false;
                            else
                            {
                                if (plugins.PYTHON.nmPythonEditor.SearchSrcUsage(m_ProjInfo, 0, dlgPN.Path2Src))
                                    bCheckPath = false;
                                else if (DialogResult.No ==
                                    nmWinControls.nmMessageBox.Show(this,
                                        nmMUI.nmMUISupport.nmProjSettingsAutoModelSrcFileAlrUsed,
                                        nmMUI.nmMUISupport.nmProjSettingsAutoModelAddCaption, MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question))
                                    return false;
                            }
                        }
                        tpc = dlgPN.CreationType;
                        strPath2Src = dlgPN.Path2Src;
                    }
                    //-append

                    int ModelImageIndex = nmModelInfo.getModelImageIndex(dlg.ModelType);
                    // A null result is treated as a name already present under nd. After OK, the
                    // node is added anyway through TvNodeAddChild, and dlg.ModelName takes the
                    // node's text so that the model info built later matches the tree.
                    TreeNode ndModel = nmTvMainHelper.AddChildUnique(m_ProjInfo, nd, dlg.ModelName,
                        nmProjInfoElemType.pietDSFile, ModelImageIndex, 0);

                    if (null == ndModel)
                    {
                        DialogResult dr = nmWinControls.nmMessageBox.Show(this, String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoModelАlreadyExist, dlg.ModelName),
                            nmMUI.nmMUISupport.nmProjSettingsAutoModelAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                        if (DialogResult.Cancel == dr)
                            return false;
                        else
                        {
                            ndModel = TvNodeAddChild(m_ProjInfo, trvMain, nd, dlg.ModelName,
                                nmProjInfoElemType.pietDSFile, ModelImageIndex, 0);
                            dlg.ModelName = ndModel.Text;
                            dr = nmWinControls.nmMessageBox.Show(this, String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoModelIsAdded, ndModel.Text),
                                nmMUI.nmMUISupport.nmProjSettingsAutoModelAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    // An executable data-file child is added except for ANSYS Linux models and
                    // nodes with either loop icon. Bash models take its name from the SSH XML task
                    // pipeline, and the name stays empty when that property is missing. All other
                    // models use the file name of the local path.
                    if (dlg.ModelType != nmModelTypeGuides.ANSYSModelL64 &&
                        nmSharedConst.nmTvModelIcon.ciImgIndexLoop != ModelImageIndex && nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor != ModelImageIndex)
                    {
                        string strDataFileName = "";
                        if (dlg.ModelType == nmModelTypeGuides.bashModel)
                        {
                            nmModelInfo.CustomProperty cp;
                            if (dlg.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csSSHXMLTask, out cp))
                            {
                                sshScriptPippeline p = sshScriptPippeline.CreateFromXmlString(cp.value);
                                strDataFileName = p.Name;
                            }
                        }
                        else
                        {
                            strDataFileName = Path.GetFileName(dlg.ModelLocalPath);
                        }
                        TreeNode ndDataFileExe = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndModel, strDataFileName,
                            nmProjInfoElemType.pietDataFile, nmSharedConst.nmTvModelIcon.ciImgIndexFileExe, 0);
                    }

                    // The bold font marks the node as a model node in the tree.
                    ndModel.NodeFont = new Font("Segoe UI", 8.25f, FontStyle.Bold, GraphicsUnit.Point);
                    
                    //
                    // Добавление в список моделей только в конце.
                    // Там же для платформы ANSYS_LINUX для модели создается нужный комплект точек перед из добавлением
                    //
                    nmModelInfo nmmi = new nmModelInfo();
                    // The ID is taken only after all dialogs have been accepted.
                    // dlgModelPropsToInfo then copies the dialog into this new instance.
                    nmmi.ID = m_ProjInfo.IdNew();
                    dlgModelPropsToInfo(dlg, nmmi);

                    if (!m_ProjInfo.AddModel(nmmi, null)) 
                    {
                        ndModel.Remove(); //Если не смогли добавить модель, то надо ее удалить из дерева, иначе разъедется, если включен флаг постоянного сохранения проекта
                        return false;
                    }

                    // The Tag links the tree node to the model by ID. The same ID is used in
                    // finally to find and select the node after the tree is rebuilt.
                    ndModel.Tag = nmmi.ID;
                    idNewSelected = nmmi.ID;

                    if (dlg.ModelType == nmModelTypeGuides.ANSYSModelL64)
                    {
                        nmTvMainHelper.AddModelAnsysLinuxModel(m_ProjInfo, nmmi, ndModel);
                    }
                    // Approximation settings are applied only after the model is in the project
                    // and its node is tagged. AddStandartPythonDataFiles then adds the fixed data
                    // files for IronPython models.
                    dlgModelApproximationPropsToInfo(dlg, nmmi, ndModel);
                    AddStandartPythonDataFiles(nmmi, ndModel);
                    // The source chosen earlier is loaded for tpcLoadExist or created and saved
                    // for tpcCreateAndSaveNew. Any other creation type leaves the model without a
                    // source step here.
                    if (dlg.ModelType == nmModelTypeGuides.PYTHONModel)
                    {
                        if (tpc == plugins.PYTHON.TypePythonCreation.tpcLoadExist)
                        {
                            PythonEditor.LoadSource(strPath2Src, nmmi);
                        }
                        if (tpc == plugins.PYTHON.TypePythonCreation.tpcCreateAndSaveNew)
                        {
                            PythonEditor.CreateSource(strPath2Src, nmmi, true, false);
                        }
                    }
                    // When the dialog asks for local files to be copied, the SSH deploy dialog is
                    // opened for the model's connection.
                    if (dlg.CopyLocal2Remote)
                    {//вызываем диалог
                        DeployFilesBySSH(dlg.ModelConnectionInfo, nmmi);
                    }
                    // Controls are refreshed before the autosave step, so the saved project
                    // reflects the new model.
                    ProjInfoUpdateControls(true);

                    //Автосохраниие
                    nmProjInfoCls.DoAutosaveIfNeed();
                }                
            }
            catch (System.Exception err)
            {
                // The exception is logged and not rethrown, so after the finally block the method
                // still returns true.
                nmShared.SharedLog.AddToLog("nmProjSettingsAuto.ModelAdd", err, true); 
            }
            finally 
            {
                // The tree is reinitialised and its default view restored before EndUpdate, so the
                // rebuilt tree is drawn once. The new node is then looked up by idNewSelected and
                // selected if found.
                nmTvMainHelper.Init(trvMain);
                UpdateMainTreeByDefault();

                trvMain.EndUpdate();

                TreeNode tnSelNew = nmTvMainHelper.Find(trvMain.Nodes, idNewSelected);
                if (null != tnSelNew) 
                    trvMain.SelectedNode = tnSelNew;


                if (tabMain.SelectedTab == tbpCPU) LocatorOn();
            } 
            return true;
        }

        /// <summary>
        /// Builds an empty text data file for an IronPython model, with a new ID, default encoding
        /// and empty local path and template, named by sName.
        /// </summary>
        private nmDataFileInfo CreateIronPytonDataFile(string sName)
        {
            return new nmDataFileInfo()
            {
                Encoding = nmSharedConst.nmFileEncoding.Default,
                FileFormat = nmDataFileFormat.Text,
                LocalPath = "",
                Name = sName,
                ID = m_ProjInfo.IdNew(),
                FileTempate = ""
            };
        }

        /// <summary>
        /// Only IronPython models get data files here: one input and one output text file, each
        /// added under the model node through DataFileAdd.
        /// </summary>
        private void AddStandartPythonDataFiles(nmModelInfo nmmi, TreeNode nodeModel)
        {
            if (nmmi.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
            {
                DataFileAdd(nodeModel, CreateIronPytonDataFile("Python Input  Data"), nmFileType.InFile, "Python Input Data", nmDataFileFormat.Text, false, false, false);
                DataFileAdd(nodeModel, CreateIronPytonDataFile("Python Output Data"), nmFileType.OutFile, "Python Output Data", nmDataFileFormat.Text, false, false, false);
            }
        }

        /// <summary>
        /// Opens the SSH deploy dialog only for TCP connections. The folders are read by indexer
        /// from the model's custom properties for the local and remote work paths, so the model is
        /// expected to have both entries.
        /// </summary>
        private void DeployFilesBySSH(IConnectionInfo ci, nmModelInfo mi)
        {
            if (ci.ConnectionMode != IosoConnectionModes.TCP) return;
            string localFolder = "";
            localFolder = mi.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath].value;
            string remoteFolder = "";
            remoteFolder = mi.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csRemoteWorkPath].value;
            nmNetworkTools.dlgSSHDeploy dd = new nmNetworkTools.dlgSSHDeploy();
            dd.Connection = ci;
            dd.FromFolder = localFolder;
            dd.ToFolder = remoteFolder;
            
            dd.ShowDialog(this);
        }

        /// <summary>
        /// Edits the model behind node nd through the same dialog in properties mode, with the type
        /// selection hidden and password protection passed in. After validation it writes the
        /// dialog into the model, renames tree nodes, and can rewrite file paths for a changed
        /// local folder. Any exception ends the method quietly, and the finally block restores the
        /// locator.
        /// </summary>
        protected void ModelProperties(TreeNode nd)
        {
            if (!CheckBeforeChangeProjSettings(false)) return;

            LocatorOff();
            try
            {
                using (dlgModelNew dlg = new dlgModelNew(PasswordProtected, _tcpAsyncRequest))
                {
                    dlg.ImageList = imageListBig;
                    // nmmi is the live model object, and the validation loop below compares other
                    // models against it by reference.
                    nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
                    dlg.Text = nmMUI.nmMUISupport.nmProjSettingsAutoModelProperties;
                    dlgModelPropsFromInfo(nmmi, dlg);
                    dlg.ShowModelTypeSelectUI = false;
                    bool bCorrect = false;
                    while (!bCorrect)
                    {
                        try
                        {

                            DialogResult dr = dlg.ShowDialog(this);
                            // As in ModelAdd, Retry refreshes connections and the CPU list, then
                            // ends the edit because the result is not OK.
                            if (DialogResult.Retry == dr)
                            {
                                nmConnectionEditor nmCE = new nmConnectionEditor();
                                nmCE.ShowDialog(this);
                                m_ProjInfo.ModelsProcesses.UpdateConnectionNames(lornetroConnectionInfoHelper.LoadList());
                                FillCpuListIfSelected();
                            }
                            if (DialogResult.OK != dr) return;
                        }
                        catch (System.Exception err)
                        {
                            // The error is logged here and rethrown wrapped. The outer catch then
                            // ends the method without a message.
                            nmProjInfoCls.AddToLog("nmProjSettingsAuto.ModelProperties", err, true);
                            throw new Exception(err.Message, err);
                        }
                        finally 
                        { 
                                _tcpAsyncRequest.StopRequestsAndClearAllData(); 
                        }
                        // Choosing a .mxml or .acfg file replaces this model with an imported one.
                        // No shows the dialog again, and so does a failed import, with the old
                        // model still in the project. Only after the import is the old model
                        // removed, through its node found again in the rebuilt tree.
                        if (String.Compare(Path.GetExtension(dlg.ModelLocalPath), ".mxml", true) == 0 ||
                            String.Compare(Path.GetExtension(dlg.ModelLocalPath), ".acfg", true) == 0)
                        {
                            if (DialogResult.Yes != nmWinControls.nmMessageBox.ShowQuestionYesNo(nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ImportReplaceModelPropertiesDlgQuestion)) 
                            {
                                continue;
                            }
                            if (!ImportModelFromXml(dlg.ModelLocalPath))
                            {
                                continue;
                            }
                            ModelRemove(nmTvMainHelper.FindModel(m_ProjInfo, trvMain, nmmi.ID));
                            return;
                        }
                        // From here the entered name and path are checked against every other
                        // non-IronPython model. Any failed check clears bCorrect and shows the
                        // dialog again.
                        bCorrect = true;

                        {
                            // sOld holds the name entered in the dialog. nmmi.Name still has the
                            // current name until dlgModelPropsToInfo runs after the loop.
                            string sOld = dlg.ModelName;
                            string sModelNameUpper = dlg.ModelName.ToUpper();
                            string sLocalPathUpper = dlg.ModelLocalPath.ToUpper();
                            
                            // Names are compared in upper case, so "Model1" and "MODEL1" clash and
                            // produce an error.
                            foreach (nmModelInfo nmmeE in m_ProjInfo.Models)
                            if (nmmeE != nmmi 
                                && !(nmmeE.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel))
                            {
                                if (nmmeE.Name.ToUpper().Equals(sModelNameUpper))
                                {
                                    nmWinControls.nmMessageBox.Show(this, String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoModelАlreadyExist, sOld),
                                        nmMUI.nmMUISupport.nmProjSettingsAutoModelPropertiesCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    bCorrect = false;
                                    break;
                                }
                                else if (nmmi.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel
                                        && nmmeE.LocalPath.ToUpper().Equals(sLocalPathUpper)
                                        && nmmeE.IP == nmmi.IP)
                                {
                                    /*
                                     * Перегрузка для СAPI-моделей
                                    */
                                    if (!iosoCAPIModelLibrary.IsCAPIModel(nmmi.ModelTypeGuid) 
                                        || !iosoCAPIModelLibrary.IsCAPIModel(nmmeE.ModelTypeGuid))
                                    {
                                        if (DialogResult.No == nmWinControls.nmMessageBox.Show(this,
                                        String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoModelАlreadyExistOnThisIP, nmmeE.IP, nmmeE.LocalPath, nmmeE.Name),
                                        nmMUI.nmMUISupport.nmProjSettingsAutoModelAddCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                                        {
                                            bCorrect = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            // On a rename, models with safe files ask for confirmation, and Cancel
                            // clears bCorrect. OK rewrites each destination that starts with the
                            // old name (case ignored) and renames the stored files. For example,
                            // old "A", new "B" and destination "A\out.dat" give "B\out.dat". Crash
                            // info entries naming the model switch to the new name within this
                            // branch.
                            if (bCorrect && sOld != nmmi.Name)
                            {
                                if ((nmmi.SafeFiles!=null && nmmi.SafeFiles.Length!=0) &&
                                   (bCorrect=DialogResult.OK==nmWinControls.nmMessageBox.ShowQuestionOkCancel(
                                        "Обнаружены сохраняемые файлы для этой модели. В путь хранения входит имя модели. Заменить новым или отказаться от изменения имени модели?", MessageBoxDefaultButton.Button1)))
                                {
                                    foreach(nmModelSafeFileInfo safeFileInfo in nmmi.SafeFiles)
                                    {
                                        if (safeFileInfo.Destination.StartsWith(nmmi.Name, true,
                                            System.Threading.Thread.CurrentThread.CurrentCulture))
                                        safeFileInfo.Destination = dlg.ModelName + safeFileInfo.Destination.Substring(nmmi.Name.Length);
                                    }
                                    nmModelSafeFileInfo.RenameModelSafeFiles(nmmi.Name, dlg.ModelName);
                                }
                                foreach (nmCrashInfo nmCInfo in m_ProjInfo.CrashInfoSettings.InfoList)
                                    if (nmCInfo.ModelName == nmmi.Name) nmCInfo.ModelName = dlg.ModelName;
                            }
                        }
                    }
                    // The dialog is written back only after the loop has been accepted. The
                    // model's process entry, indexed by the model ID, then gets its base
                    // connection updated.
                    dlgModelPropsToInfo(dlg, nmmi);
                    dlgModelApproximationPropsToInfo(dlg, nmmi, nd);
                    m_ProjInfo.UpdateModelProcessBaseConnection(m_ProjInfo.ModelsProcesses.List[(int)nmmi.ID]);

                    // The node takes the model's name. The executable data-file child is looked
                    // up, and if there is none, ndData stays the model node itself and the
                    // following renaming and refresh apply to it.
                    nd.Text = nmmi.Name;
                    if (nmSharedConst.nmTvModelIcon.ciImgIndexLoop != nd.ImageIndex && nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor != nd.ImageIndex)
                    {
                        TreeNode ndData = nd;
                        foreach (TreeNode ndChild in nd.Nodes)
                        {
                            if (nmTvMainHelper.IsFileExe(ndChild))
                            {
                                ndData = ndChild;
                                break;
                            }
                        }
                        if (dlg.ModelType == nmModelTypeGuides.bashModel)
                        {
                            nmModelInfo.CustomProperty cp;
                            if (dlg.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csSSHXMLTask, out cp))
                            {
                                sshScriptPippeline p = sshScriptPippeline.CreateFromXmlString(cp.value);
                                ndData.Text = p.Name;
                            }
                        }
                        else if (dlg.ModelType != nmModelTypeGuides.ANSYSModelL64)
                        {
                            // ANSYS Linux models keep their data-file text. Other non-bash models
                            // show the file name of the new local path.
                            ndData.Text = Path.GetFileName(nmmi.LocalPath);
                        }
                        RefreshTemplateFileTextView(ndData);
                    }

                    // When the local folder changed, every occurrence of the old folder text is
                    // replaced in input, output and safe-file source paths. For example, old
                    // "D:\w1" and new "D:\w2" turn "D:\w1\in.txt" into "D:\w2\in.txt".
                    if (dlg.UpdateFilePathByLocalFolderNeed)
                    {
                        string localFolder = nmmi.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath].value;
                        string oldLocalPath = dlg.OldLocalPAth;
                        foreach (nmDataFileInfo dataInfo in nmmi.InFiles)
                        {
                            dataInfo.LocalPath = dataInfo.LocalPath.Replace(oldLocalPath, localFolder);
                        }
                        foreach (nmDataFileInfo dataInfo in nmmi.OutFiles)
                        {
                            dataInfo.LocalPath = dataInfo.LocalPath.Replace(oldLocalPath, localFolder);
                        }
                        if (nmmi.SafeFiles != null)
                        foreach (nmModelSafeFileInfo safeinfo in nmmi.SafeFiles)
                        {
                            safeinfo.Source = safeinfo.Source.Replace(oldLocalPath, localFolder);
                        }
                    }
                    // Controls are refreshed and the autosave step runs only after all edits above
                    // are applied.
                    ProjInfoUpdateControls(true);

                    //Автосохраниие
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }
            catch (System.Exception)
            {
                // Exceptions, including the one rethrown from the dialog loop, end the edit
                // without a message. Changes already applied before the failure stay in place.
                return;
            }
            finally
            {
                if (tabMain.SelectedTab == tbpCPU) LocatorOn();
            }
        }
    }
}
