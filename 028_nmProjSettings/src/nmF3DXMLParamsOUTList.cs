/*
 * Shows the visible PARAMETER entries of a data file's XML template as a checkable list, and turns
 * each check change into adding or removing a parameter and reference point in that data file,
 * after asking subscribers through veto events. FillUI rebuilds the rows from the template,
 * re-checks rows that already have a parameter and selects the requested one. The radio buttons
 * write the chosen Oper value back into the template and its copy. Two flags guard against
 * re-entry, and ProjInfoUpdate must run before any row is checked, because new IDs come from the
 * project.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;

namespace nmProjSettings
{
    public partial class nmF3DXMLParamsOUTList : UserControl
    {
        /// <summary>
        /// True when the current data file is one of the model's input files; FillUI sets it, and
        /// it picks both the header label and whether a newly checked row becomes an input or an
        /// output parameter.
        /// </summary>
        private bool _bIsInFile = true;

        /// <summary>
        /// Project used only as the source of new IDs for parameters, reference points and data
        /// files; it stays null until ProjInfoUpdate is called.
        /// </summary>
        private nmProjInfoCls _ProjInfo;

        /// <summary>
        /// Model, data file and its copy from the last FillUI call that had a data file; a call
        /// with a null data file leaves them unchanged, and the filter and radio-button handlers
        /// reuse them.
        /// </summary>
        private nmModelInfo _mi;
        private nmDataFileInfo _nmdfi;
        private nmDataFileInfo _nmdfiDTInOutFileCopy;

        /// <summary>
        /// Set while a check change is handled or existing parameters are re-checked; while it is
        /// set, FillUI and the ItemCheck handler return at once, so re-checking rows does not add
        /// parameters again and the list is not rebuilt under a running check change.
        /// </summary>
        private bool _blvFoundInParams_ItemCheck;
        /// <summary>
        /// Set only while EnableButtonsInGUI writes the header check box, so that write is not
        /// taken as a user request to check or uncheck every row.
        /// </summary>
        private bool _EnableButtonsInGUI;

        /// <summary>
        /// Localized hint shown in the filter box while it is empty; IsFilterReady treats this
        /// exact text as no filter.
        /// </summary>
        private string _sFilterText = nmMUISupportForm.nmProjSettings_tbFilterVal_Text;

        /// <summary>
        /// Values of the Oper attribute, shown in the third column and written back by the radio
        /// buttons; "none" selects no button.
        /// </summary>
        private const string sOperNone = "none";
        private const string sOperMin = "min";
        private const string sOperMax = "max";
        private const string sOperAvrg = "avrg";
        private const string sOperSum = "sum";

        /// <summary>
        /// Localized texts and help keywords are applied after InitializeComponent, so they replace
        /// the texts set there.
        /// </summary>
        public nmF3DXMLParamsOUTList()
        {
            InitializeComponent();

            InitTextValuesnmProjSettingsnmFVXMLParamsList();
            SetHelpProviderKeyword("Integration/FLOW3D_integration.htm");

            //Привожу фильтр в нужное состояние
            tbFilterVal.Text = _sFilterText;
            // Assigning the hint text above raises TextChanged, whose FillUI call finds no data
            // file yet, so the list starts empty and the header check box disabled; the grey
            // italic style marks the text as a hint, which the Enter and Leave handlers swap out
            // and back.
            tbFilterVal.ForeColor = SystemColors.GrayText;
            tbFilterVal.Font = new Font(tbFilterVal.Font, FontStyle.Italic);
        }

        /// <summary>
        /// Replaces the column, group and radio-button captions with localized strings.
        /// </summary>
        private void InitTextValuesnmProjSettingsnmFVXMLParamsList()
        {
            clDesc.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clDesc_Text;
            clUse.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clUse_Text;
            clType.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clType_Text;
            clPostOperType.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clPostOperType_Text;
            gbOperGroup.Text = nmMUISupportForm.nmProjSettings_nmF3DXMLParamsOUTList_gbOperGroup_Text;
            rbMin.Text = nmMUISupportForm.nmProjSettings_nmF3DXMLParamsOUTList_rbMin_Text;
            rbMax.Text = nmMUISupportForm.nmProjSettings_nmF3DXMLParamsOUTList_rbMax_Text;
            rbAvrg.Text = nmMUISupportForm.nmProjSettings_nmF3DXMLParamsOUTList_rbAvrg_Text;
            rbSum.Text = nmMUISupportForm.nmProjSettings_nmF3DXMLParamsOUTList_rbSum_Text;
        }

        /// <summary>
        /// Points the help provider at the help file for the current language and gives the list,
        /// the operation group and all four radio buttons the same topic.
        /// </summary>
        private void SetHelpProviderKeyword(string strValue)
        {
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpKeyword(lvFoundInParams, strValue);
            helpProvider.SetHelpKeyword(gbOperGroup, strValue);
            helpProvider.SetHelpKeyword(rbMin, strValue);
            helpProvider.SetHelpKeyword(rbAvrg, strValue);
            helpProvider.SetHelpKeyword(rbMax, strValue);
            helpProvider.SetHelpKeyword(rbSum, strValue);
        }

        /// <summary>
        /// Only keeps the reference for later ID generation; the ref argument is never reassigned.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _ProjInfo = nmpiProj;
        }

        /// <summary>
        /// Write-only; FillUI overwrites this label each time it gets a data file.
        /// </summary>
        public string SetHeaderText
        {
            set
            {
                label1.Text = value;
            }
        }

        /// <summary>
        /// Rebuilds the list for a data file: FindParams recreates all rows unchecked from the
        /// template, SynchronizeParamsUseCheck checks rows that already have a parameter,
        /// SelectParam highlights the requested one, and EnableButtonsInGUI syncs the header check
        /// box. The order matters, since checking and selecting work on the rows FindParams has
        /// just made.
        /// </summary>
        public void FillUI(nmModelInfo mi, nmDataFileInfo nmdfi, nmDataFileInfo nmdfiDTInOutFileCopy, nmFileParamInfo selectedParam)
        {
            // Ignore calls made while a check change or re-check is running, so the rows being
            // read are not cleared.
            if (_blvFoundInParams_ItemCheck)
                return;

            // No data file: empty the list and disable select-all, keeping the previously stored
            // model and files.
            if (null == nmdfi)
            {
                lvFoundInParams.Items.Clear();
                cbSelectBox.Enabled = false;
                return;
            }

            _mi = mi;
            _nmdfi = nmdfi;
            _nmdfiDTInOutFileCopy = nmdfiDTInOutFileCopy;

            // mi must not be null here; a data file whose ID is not among the model's input files
            // is treated as an output file.
            _bIsInFile = (null != _mi.InFiles.GetItem(nmdfi.ID));
            label1.Text = _bIsInFile ? nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label1_Text : nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label2_Text;

            if (null != _nmdfi)
            {
                // The filter text is passed only when IsFilterReady, so the hint text never
                // filters rows.
                FindParams(_nmdfi.FileTempate, lvFoundInParams, IsFilterReady() ? tbFilterVal.Text : "");
                SynchronizeParamsUseCheck(_nmdfi.Params, lvFoundInParams);
                SelectParam(selectedParam, lvFoundInParams);

                // Select-all is usable only when the rebuilt list has rows, so a filter that
                // matches nothing disables it.
                cbSelectBox.Enabled = lvFoundInParams.Items.Count > 0;
            }

            EnableButtonsInGUI();
        }

        /// <summary>
        /// Public entry for selecting the row of a stored parameter without rebuilding the list.
        /// </summary>
        public void SelectParam(nmFileParamInfo selectedParam)
        {
            SelectParam(selectedParam, lvFoundInParams);
        }

        /// <summary>
        /// Rows are matched by reference point name: the parameter's RefPointID is looked up in the
        /// current data file, and its Name is compared with the sRefPointName kept in each row's
        /// Tag. Every matching row is selected and scrolled into view and every other row is
        /// deselected; a null parameter leaves the selection as it is.
        /// </summary>
        private void SelectParam(nmFileParamInfo selectedParam, ListView lv)
        {
            if (null == selectedParam)
                return;

            for (int i = 0; i < lv.Items.Count; i++)
            {
                ParsedParam pp = (ParsedParam)lv.Items[i].Tag;
                if (_nmdfi.RefPoints.Item(selectedParam.RefPointID).Name == pp.sRefPointName)
                {
                    lv.Items[i].Selected = true;
                    lv.Items[i].EnsureVisible();
                }
                else
                    lv.Items[i].Selected = false;
            }
        }

        /// <summary>
        /// Checks each row whose reference point name belongs to a stored parameter and shows that
        /// parameter's stored name in the first column. It never unchecks, relying on FindParams
        /// having just created every row unchecked; stored parameters whose row is filtered out are
        /// simply not shown.
        /// </summary>
        private void SynchronizeParamsUseCheck(nmFileParamInfoCln Params, ListView lv)
        {
            // With the guard set, the ItemCheck handler ignores the checks made below instead of
            // adding parameters a second time; finally clears it even on the null return.
            _blvFoundInParams_ItemCheck = true;
            try
            {
                if (null == Params)
                    return;

                for (int iParam = 0; iParam < Params.Count; iParam++)
                {
                    nmFileParamInfo fpi = Params[iParam];

                    for (int iItem = 0; iItem < lv.Items.Count; iItem++)
                    {
                        ParsedParam pp = (ParsedParam)lv.Items[iItem].Tag;
                        if (_nmdfi.RefPoints.Item(fpi.RefPointID).Name == pp.sRefPointName)
                        {
                            lv.Items[iItem].Checked = true;
                            if (lv.Items[iItem].SubItems[0].Text != fpi.Name)
                                lv.Items[iItem].SubItems[0].Text = fpi.Name;
                        }
                    }
                }
            }
            finally
            {
                _blvFoundInParams_ItemCheck = false;
            }
        }

        /// <summary>
        /// Three overloads share one body: this list form rebuilds the rows, the public
        /// single-argument form only reads names.
        /// </summary>
        private string[] FindParams(string sFileText, ListView lv, string sFilter)
        {
            return FindParams(sFileText, lv, sFilter, false);
        }

        /// <summary>
        /// Test form: leaves the list untouched and returns the Name of every PARAMETER, visible or
        /// not, or null when there are none. The filter value it passes is not used on that path.
        /// </summary>
        public string[] FindParams(string sFileText)
        {
            return FindParams(sFileText, lvFoundInParams, IsFilterReady() ? tbFilterVal.Text : "", true);
        }

        /// <summary>
        /// Parses sFileText as XML, so text that is not well-formed throws from LoadXml; the
        /// finally block still ends the list update. In list mode the result is always null.
        /// </summary>
        private string[] FindParams(string sFileText, ListView lv, string sFilter, bool bIsTestCall)
        {
            try
            {
                // Clearing inside BeginUpdate and EndUpdate keeps the list from repainting for
                // each added row.
                if (!bIsTestCall)
                {
                    lv.BeginUpdate();
                    lv.Items.Clear();
                }

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(sFileText);
                // Only PARAMETER elements directly under a PARAMETERTABLE that is a child of the
                // BODY root are read.
                XmlNodeList xmlParams = doc.SelectNodes("BODY/PARAMETERTABLE/PARAMETER");
                if (null == xmlParams)
                    return null;

                ArrayList al = new ArrayList();
                for (int i = 0; i < xmlParams.Count; i++)
                {
                    XmlNode _node = xmlParams[i];

                    // A missing Name attribute counts as an empty name.
                    var sParamName = "";
                    var attrName = _node.Attributes["Name"];
                    if (null != attrName)
                        sParamName = attrName.Value;

                    if (!bIsTestCall)
                    {
                        // In list mode every PARAMETER must carry Visible, ID, Value, Oper,
                        // Comment and Type attributes, because they are read without null checks;
                        // only rows whose Visible is exactly "true" are shown.
                        if (_node.Attributes["Visible"].Value != "true") //параметр не видимый
                            continue;

                        ParamPos mtch;
                        mtch = new ParamPos();

                        var sRefPointName = _node.Attributes["ID"].Value;
                        var sValue = _node.Attributes["Value"].Value;
                        var sOper = _node.Attributes["Oper"].Value;
                        var sDesc = _node.Attributes["Comment"].Value;
                        var attrType = _node.Attributes["Type"];

                        // The filter is a case-insensitive substring test on the name: filter
                        // "tem" keeps "Temperature" but drops an empty name. The two conditions
                        // exclude each other, so each parameter is added at most once.
                        if (sFilter != "" && sParamName.ToLower().IndexOf(sFilter.ToLower()) >= 0)
                        {
                            AddCorrectParam(lv, sParamName, sRefPointName, sValue, attrType.Value, mtch, sDesc, sOper);
                        }
                        if (sFilter == "")
                            AddCorrectParam(lv, sParamName, sRefPointName, sValue, attrType.Value, mtch, sDesc, sOper);
                    }
                    else
                    {
                        al.Add(sParamName);
                    }
                }

                // An empty array is never returned: zero names gives null.
                if (bIsTestCall && al.Count > 0)
                {
                    return (string[])al.ToArray(typeof(string));
                }
            }
            finally
            {
                if (!bIsTestCall)
                    lv.EndUpdate();
            }

            return null;
        }

        /// <summary>
        /// Adds one row whose columns are, in order, name, localized type, Oper value and trimmed
        /// description; the ItemCheck and selection handlers read the description and Oper value by
        /// these positions, 3 and 2. The Tag keeps the reference point name, position and format
        /// type needed to build a parameter later.
        /// </summary>
        private void AddCorrectParam(ListView lv, string sName, string sRefPointName, string sValue, string sType, ParamPos mtch, string sDesc, string sOperType)
        {
            var li = lv.Items.Add(sName);
            li.Checked = false;
            // FileParamTypeDetect returns one of the three types, so exactly one type column is
            // added and the column positions stay fixed.
            nmFileParamFormatType ft = FileParamTypeDetect(sType);

            if (nmFileParamFormatType.nmfpfReal == ft )
                li.SubItems.Add(nmMUI.nmMUISupport.csSWErrParsedTypeReal);
            if (ft == nmFileParamFormatType.nmfpfInteger)
                li.SubItems.Add(nmMUI.nmMUISupport.csSWErrParsedTypeInteger);
            if (nmFileParamFormatType.nmfpfString == ft)
                li.SubItems.Add(nmMUI.nmMUISupport.csSWErrParsedTypeString);

            sDesc = sDesc.Trim();
            ParsedParam pp;
            pp = new ParsedParam();

            pp.sRefPointName = sRefPointName;
            pp.pos = mtch;
            pp.FormatType = ft;

            li.SubItems.Add(sOperType);
            li.SubItems.Add(sDesc);
            li.Tag = pp;
        }

        /// <summary>
        /// Exact, case-sensitive match: "double" gives real, "int" integer, and anything else,
        /// including "Double" or an empty string, gives string.
        /// </summary>
        protected nmFileParamFormatType FileParamTypeDetect(string sVal)
        {
            if (sVal == "double")
                return nmFileParamFormatType.nmfpfReal;
            if (sVal == "int")
                return nmFileParamFormatType.nmfpfInteger;
            return nmFileParamFormatType.nmfpfString;
        }

        /// <summary>
        /// Fills a parameter with fixed defaults and a fresh ID from the project, so _ProjInfo must
        /// already be set.
        /// </summary>
        protected void FileParamInfoInit(nmFileParamInfo nmfpi)
        {
            nmfpi.PosType = nmFileParamPosType.nmfppNameTab;
            nmfpi.Format.FormatType = nmFileParamFormatType.nmfpfReal;
            nmfpi.Format.LeadingPlus = false;
            nmfpi.Format.LeftJustify = false;
            nmfpi.Format.Length = 0;
            nmfpi.Format.Precision = 10;
            nmfpi.ID = _ProjInfo.IdNew();
            nmfpi.RefID = 0;

            nmfpi.LineNumber = 0;
            nmfpi.Type = nmFileParamType.nmfptInput;
            nmfpi.Name = "";
            nmfpi.RefPointID = 0;
            nmfpi.Separator = nmMUISupport.nmProjSettingsDefaultParamSeparator;
            nmfpi.TrimField = true;
            nmfpi.FieldNumber = 0;
            nmfpi.StartColumn = 0;
        }

        /// <summary>
        /// Creates a parameter carrying the defaults of FileParamInfoInit.
        /// </summary>
        protected nmFileParamInfo FileParamInfoDefault()
        {
            nmFileParamInfo nmfpi = new nmFileParamInfo();
            this.FileParamInfoInit(nmfpi);
            return nmfpi;
        }

        /// <summary>
        /// ItemCheck runs before the check state changes, so assigning e.NewValue = e.CurrentValue
        /// cancels a change that a subscriber vetoes. Checking builds a parameter and its reference
        /// point and adds them to the data file; unchecking removes both. The row's name and
        /// description are copied into its Tag first, so a name edited in place (LabelEdit is on)
        /// is the one stored.
        /// </summary>
        private void lvFoundInParams_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            //Выясняем, было ли изменено состояние CheckBox
            if (e.NewValue == e.CurrentValue)
                return;

            // Checks set by SynchronizeParamsUseCheck, or nested changes during a running one, end
            // here without touching the data file.
            if (_blvFoundInParams_ItemCheck)
                return;

            _blvFoundInParams_ItemCheck = true;
            try
            {
                ParsedParam pp = ((ParsedParam)(lvFoundInParams.Items[e.Index].Tag));
                pp.sName = lvFoundInParams.Items[e.Index].Text;
                pp.sDesc = lvFoundInParams.Items[e.Index].SubItems[3].Text;

                pp.ParamType = _bIsInFile ? nmFileParamType.nmfptInput : nmFileParamType.nmfptOutput;
                //===================Добавляем параметр============================
                if (CheckState.Checked == e.NewValue)
                {
                    // AddParam already puts the new reference point into the data file, so a veto
                    // has to remove it again below; the parameter itself is added only after the
                    // veto check.
                    nmFileParamInfo nmfpi = AddParam(_nmdfi, pp);

                    if (!RaiseBeforeAddParam(_nmdfi, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        _nmdfi.RefPoints.RemoveAt(_nmdfi.RefPoints.IndexOf(_nmdfi.RefPoints.Item(nmfpi.RefPointID)));
                        return;
                    }

                    _nmdfi.Params.Add(nmfpi);
                    RaiseAfterAddParam(_nmdfi, nmfpi);
                }
                //===================Удаляем параметр============================
                if (0 == e.NewValue)
                {
                    // Finds the first stored parameter whose reference point has this row's name.
                    // CheckState.Unchecked is 0, so an Indeterminate state goes through neither
                    // branch.
                    nmFileParamInfo nmfpi = null;
                    for (int iParam = 0; iParam < _nmdfi.Params.Count && null == nmfpi; iParam++)
                        if (_nmdfi.RefPoints.Item(_nmdfi.Params[iParam].RefPointID).Name == pp.sRefPointName)
                            nmfpi = _nmdfi.Params[iParam];

                    // RemoveAllElems sets the list's Tag to true before each uncheck but the last;
                    // the flag is read before the before-event and passed on to the after-event.
                    bool bSkipUpdate = (null != lvFoundInParams.Tag && (bool)lvFoundInParams.Tag);
                    if (!RaiseBeforeRemoveParam(_nmdfi, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        return;
                    }

                    // Both the parameter and its reference point leave the data file, mirroring
                    // what the add branch created.
                    _nmdfi.Params.Remove(nmfpi);
                    nmRefPoint nmrp = _nmdfi.RefPoints.Item(nmfpi.RefPointID);
                    int index = _nmdfi.RefPoints.IndexOf(nmrp);
                    _nmdfi.RefPoints.RemoveAt(index);

                    RaiseAfterRemoveParam(_nmdfi, nmfpi, bSkipUpdate);
                }
            }
            finally
            {
                // Clearing Tag here makes each true set by RemoveAllElems apply to one uncheck
                // only.
                _blvFoundInParams_ItemCheck = false;
                lvFoundInParams.Tag = null;
            }
        }

        /// <summary>
        /// Creates a reference point named after the row's XML ID and adds it to the data file at
        /// once, then a parameter linked to it by RefPointID, positioned by line number at line -1,
        /// with the row's format type and length. The parameter is returned without being added to
        /// Params; the caller does that after the veto event.
        /// </summary>
        private nmFileParamInfo AddParam(nmDataFileInfo nmdfi, ParsedParam param)
        {
            nmRefPoint nmrefpRefPoint = new nmRefPoint();
            nmrefpRefPoint.Name = param.sRefPointName;
            nmrefpRefPoint.Index = 0;
            nmrefpRefPoint.ID = _ProjInfo.IdNew();
            nmdfi.RefPoints.Add(nmrefpRefPoint);

            nmFileParamInfo nmfpiNew = FileParamInfoDefault();
            nmfpiNew.PosType = nmFileParamPosType.nmfppLineNumber;
            nmfpiNew.LineNumber = -1;

            nmfpiNew.Format.FormatType = param.FormatType;
            nmfpiNew.Format.Length = param.pos.iLen;

            nmfpiNew.RefPointID = nmrefpRefPoint.ID;
            nmfpiNew.Type = param.ParamType;
            nmfpiNew.Name = param.sName;
            nmfpiNew.Description = param.sDesc;

            return nmfpiNew;
        }

        /// <summary>
        /// Before-events can veto: their Raise methods return true when nobody subscribes,
        /// otherwise the handler's result cast to bool. After-events only notify.
        /// </summary>
        public event BeforeAddParamEventHandler hBeforeAddParam;
        public bool RaiseBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            return hBeforeAddParam == null
                   || (bool)MTDelegate.Invoke(hBeforeAddParam, nmdfi, fpiNew);
        }

        public event AfterAddParamEventHandler hAfterAddParam;
        public void RaiseAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (hAfterAddParam != null)
                MTDelegate.Invoke(hAfterAddParam, nmdfi, fpiNew);
        }

        /// <summary>
        /// The plural events are raised once by remove-all or add-all before any single row
        /// changes; a veto stops the whole batch.
        /// </summary>
        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;
        public bool RaiseBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            return hBeforeRemoveParams == null
                   || (bool)MTDelegate.Invoke(hBeforeRemoveParams, nmdfi);
        }

        public event BeforeAddParamsEventHandler hBeforeAddParams;
        public bool RaiseBeforeAddParams(nmDataFileInfo nmdfi)
        {
            return hBeforeAddParams == null
                   || (bool)MTDelegate.Invoke(hBeforeAddParams, nmdfi);
        }

        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;
        public bool RaiseBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
        {
            return hBeforeRemoveParam == null
                   || (bool)MTDelegate.Invoke(hBeforeRemoveParam, nmdfi, fpiRemove);
        }

        public event AfterRemoveParamEventHandler hAfterRemoveParam;
        public void RaiseAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipUpdate)
        {
            if (hAfterRemoveParam != null)
                MTDelegate.Invoke(hAfterRemoveParam, nmdfi, fpiRemove, bSkipUpdate);
        }

        /// <summary>
        /// Builds a data file record in the folder of the model's local path: a model at C:\m\a.mdl
        /// with "out.xml" gives C:\m\out.xml. Needs _mi and _ProjInfo to be set.
        /// </summary>
        private nmDataFileInfo CreateDataFile(string sName, string sFileName)
        {
            nmDataFileInfo nmdfi = new nmDataFileInfo();
            nmdfi.Encoding = nmFileEncoding.nmfeGenerateDocBOMASCII;
            nmdfi.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName;
            nmdfi.Name = sName;
            nmdfi.ID = _ProjInfo.IdNew();
            nmdfi.FileTempate = "";
            return nmdfi;
        }

        /// <summary>
        /// Emptying and disabling the filter box makes IsFilterReady false, so the rebuild shows
        /// every visible parameter.
        /// </summary>
        private void cbUseFilter_CheckedChanged(object sender, EventArgs e)
        {
            tbFilterVal.Enabled = false;
            tbFilterVal.Text = "";
            FillUI(_mi, _nmdfi, _nmdfiDTInOutFileCopy, null);
        }

        /// <summary>
        /// After the batch veto, each unchecked row is checked one by one; each still goes through
        /// the ItemCheck handler, which may veto that row on its own.
        /// </summary>
        private void pbInAddAll_Click(object sender, EventArgs e)
        {
            if (!RaiseBeforeAddParams(_nmdfi))
                return;

            for (int i = 0; i < lvFoundInParams.Items.Count; i++)
                if (!lvFoundInParams.Items[i].Checked)
                    lvFoundInParams.Items[i].Checked = true;
        }

        private void pbInRemoveAll_Click(object sender, EventArgs e)
        {
            if (!RaiseBeforeRemoveParams(_nmdfi))
                return;

            RemoveAllElems(lvFoundInParams);
        }

        /// <summary>
        /// Unchecks every checked row from the highest index down. Tag is set to true before each
        /// uncheck but the last, so AfterRemoveParam gets bSkipUpdate true for all but the final
        /// removal: for checked rows 1, 4 and 7, rows 7 and 4 report true and row 1 reports false.
        /// </summary>
        private void RemoveAllElems(ListView lv)
        {
            var liChecked = new List<int>();
            for (int i = 0; i < lv.Items.Count; i++)
                if (lv.Items[i].Checked)
                    liChecked.Add(i);

            if (liChecked.Count == 0)
                return;

            while (liChecked.Count > 1)
            {
                int index = liChecked.Last();
                liChecked.RemoveAt(liChecked.Count - 1);

                lv.Tag = true;
                lv.Items[index].Checked = false;
            }

            lv.Items[liChecked.Last()].Checked = false;
        }

        /// <summary>
        /// Every change, including the hint being swapped in and out by Enter and Leave, rebuilds
        /// the list; IsFilterReady decides whether the text filters.
        /// </summary>
        private void tbFilterVal_TextChanged(object sender, EventArgs e)
        {
            FillUI(_mi, _nmdfi, _nmdfiDTInOutFileCopy, null);
        }

        /// <summary>
        /// Runs add-all on the calling thread; AddAllParams passes it through Control.Invoke so it
        /// runs on the thread that owns the control and waits for it, which needs the control's
        /// handle to exist.
        /// </summary>
        public void AddAllParamsSafe()
        {
            pbInAddAll_Click(null, null);
        }

        public void AddAllParams()
        {
            Invoke(new MethodInvoker(AddAllParamsSafe));
        }

        /// <summary>
        /// The header box shows checked only when the list has rows and all are checked: 3 rows
        /// with 2 checked gives unchecked, 0 rows gives unchecked. The flag keeps this write from
        /// firing add-all or remove-all, so unchecking one row of a fully checked list clears the
        /// header box without unchecking the rest.
        /// </summary>
        private void EnableButtonsInGUI()
        {
            _EnableButtonsInGUI = true;
            cbSelectBox.Checked = lvFoundInParams.Items.Count > 0 && lvFoundInParams.CheckedItems.Count == lvFoundInParams.Items.Count;
            _EnableButtonsInGUI = false;
        }

        /// <summary>
        /// Runs after each check change, so the header box follows the list.
        /// </summary>
        private void lvFoundInParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_EnableButtonsInGUI)
                return;

            EnableButtonsInGUI();
        }

        /// <summary>
        /// The operation group is usable only while a row is selected. The row's Oper value checks
        /// its radio button; "none" or an unknown value leaves the buttons as they were. A button
        /// that was not yet checked raises CheckedChanged, which writes that value back through
        /// UpdateOperGUI.
        /// </summary>
        private void lvFoundInParams_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            gbOperGroup.Enabled = e.IsSelected;
            if (!e.IsSelected)
                return;

            if (sOperNone == e.Item.SubItems[2].Text)
                return;

            if (sOperMin == e.Item.SubItems[2].Text)
                rbMin.Checked = true;
            if (sOperMax == e.Item.SubItems[2].Text)
                rbMax.Checked = true;
            if (sOperAvrg == e.Item.SubItems[2].Text)
                rbAvrg.Checked = true;
            if (sOperSum == e.Item.SubItems[2].Text)
                rbSum.Checked = true;
        }

        /// <summary>
        /// Sets the Oper attribute of a PARAMETER searched at any depth below BODY, and hands the
        /// whole document back as text through the ref argument. The matched element must have an
        /// Oper attribute. The text is reserialized from the parsed document, so with default
        /// whitespace handling the original indentation is not kept.
        /// </summary>
        private void OutPutXMLSetUsePostProcessFile(ref string sOutputXMLContent, string ppFileName, string sOperType)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sOutputXMLContent);
            XmlNodeList xmlParams = doc.SelectNodes("BODY//PARAMETERTABLE/PARAMETER");
            if (null == xmlParams)
                return;

            for (int i = 0; i < xmlParams.Count; i++)
            {
                XmlNode _node = xmlParams[i];
                // Only the first PARAMETER whose ID equals the row's ref point name is changed. The
                // content is rewritten only on a match, so no match leaves it as it was.
                if (null != _node.Attributes["ID"] && _node.Attributes["ID"].Value == ppFileName)
                {
                    _node.Attributes["Oper"].Value = sOperType;
                    sOutputXMLContent = doc.InnerXml;
                    return;
                }
            }
        }

        /// <summary>
        /// Applies an operation chosen with a radio button to the selected row: the template XML,
        /// the row's Oper column, and the line caches of the data file and its copy are updated in
        /// that order, so each cache is rebuilt from the new template. Nothing happens with no
        /// selection or an empty template.
        /// </summary>
        private void UpdateOperGUI(string sOper)
        {
            if (lvFoundInParams.SelectedItems.Count <= 0)
                return;

            //Если это пусой файл
            if (null == _nmdfi || null == _nmdfi.FileTempate || "" == _nmdfi.FileTempate)
                return;

            // MultiSelect is off, so the first selected item is the only one.
            var li = lvFoundInParams.SelectedItems[0];

            //Обновляем данные Парсинга
            OutPutXMLSetUsePostProcessFile(ref _nmdfi.FileTempate, ((ParsedParam)li.Tag).sRefPointName, sOper);

            //Обновляем данные GUI
            li.SubItems[2].Text = sOper;

            //Обновляем данные Кеша
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfi);

            // The copy receives the same template text, keeping both records in step; it must have
            // been passed to FillUI.
            _nmdfiDTInOutFileCopy.FileTempate = _nmdfi.FileTempate;
            //Обновляем данные Кеша копии
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiDTInOutFileCopy);
        }

        private void rbMin_CheckedChanged(object sender, EventArgs e)
        {
            UpdateOperGUI(sOperMin);
        }

        private void rbMax_CheckedChanged(object sender, EventArgs e)
        {
            UpdateOperGUI(sOperMax);
        }

        private void rbAvrg_CheckedChanged(object sender, EventArgs e)
        {
            UpdateOperGUI(sOperAvrg);
        }

        /// <summary>
        /// Keeps the filter box as wide as the name column minus the select-all box: a 100-pixel
        /// column and a 15-pixel box give 85 pixels.
        /// </summary>
        private void lvFoundInParams_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            if (0 != e.ColumnIndex)
                return;

            tbFilterVal.Width = lvFoundInParams.Columns[0].Width - cbSelectBox.Width;
        }

        /// <summary>
        /// A user click on the header box checks or unchecks all rows, each batch behind its veto
        /// event; syncing writes from EnableButtonsInGUI are ignored.
        /// </summary>
        private void cbSelectBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_EnableButtonsInGUI)
                return;

            if (cbSelectBox.Checked)
                pbInAddAll_Click(null, null);
            else
                pbInRemoveAll_Click(null, null);
        }

        private void rbSum_CheckedChanged(object sender, EventArgs e)
        {
            UpdateOperGUI(sOperSum);
        }

        /// <summary>
        /// True only for non-empty text that differs from the hint, so the hint or an empty box
        /// means no filter.
        /// </summary>
        private bool IsFilterReady()
        {
            return tbFilterVal.Text.Length > 0 && tbFilterVal.Text != _sFilterText;
        }

        /// <summary>
        /// Removes the hint when the box gets focus, switching to normal color and regular style so
        /// typed text is not shown as a hint.
        /// </summary>
        private void tbFilterVal_Enter(object sender, EventArgs e)
        {
            if (tbFilterVal.Text == _sFilterText)
            {
                tbFilterVal.Text = "";
                tbFilterVal.ForeColor = SystemColors.WindowText;
                tbFilterVal.Font = new Font(tbFilterVal.Font, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Puts the hint back when the box is left empty; a disabled box, such as after
        /// cbUseFilter_CheckedChanged, stays empty.
        /// </summary>
        private void tbFilterVal_Leave(object sender, EventArgs e)
        {
            if (tbFilterVal.Text == "" && tbFilterVal.Enabled && !tbFilterVal.Focused)
            {
                tbFilterVal.Text = _sFilterText;
                tbFilterVal.ForeColor = SystemColors.GrayText;
                tbFilterVal.Font = new Font(tbFilterVal.Font, FontStyle.Italic);
            }
        }
    }
}
