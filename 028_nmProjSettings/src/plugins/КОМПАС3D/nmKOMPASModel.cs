/*
 * A WinForms user control that ties a CAD project file to a model in the shared project info. It
 * has a remote integration module export the project's parameter tree as XML and shows that tree.
 * The user then drags parameters into an input list (in.dat) and an output list (out.dat).
 * pbLoad_Click drives a load: it picks a file, runs GetInOutFile on a worker thread behind a modal
 * wait dialog, checks old parameters against the new names, creates or updates the in.dat, out.dat
 * and in_out.dat data files, and refreshes everything through FillUI. Each data file keeps a
 * newline-separated template of "TYPE|refpoint|value" records, and in.dat also holds service
 * records that ReadAdditionalParamsData and WriteAdditionalParamsData convert to and from
 * AdditCMPSParams. Model changes are announced through the Raise* methods, and several of them let
 * subscribers veto the change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using iosoLog;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using nmNetworkTools;
using nmMUI;
using nmwc = nmWinControls;

namespace nmProjSettings.plugins.КОМПАС3D
{
    public partial class nmKOMPASModel : UserControl
    {
        #region PrivateRegion
        /// <summary>
        /// Plugin core for this model type. The constructor hooks its Started and CheckStatusError
        /// events, and GetInOutFile uses it to install and run the integration module.
        /// </summary>
        iosoPluginCore _pluginCore = new iosoPluginCore("KOMPASModel");
        /// <summary>
        /// Project-wide info set by ProjInfoUpdate. It supplies new IDs, run conditions
        /// (IgnoreSchedule) and the watch-file update event, so it must be set before a load or a
        /// parameter drop.
        /// </summary>
        nmProjInfo.nmProjInfoCls _projInfo;
        /// <summary>
        /// Input data file "in.dat" of the shown model: service records, input parameter records,
        /// and an OUT| copy of each output record.
        /// </summary>
        nmProjInfo.nmDataFileInfo _nmdfiIn;
        /// <summary>
        /// Data file "in_out.dat". Its template is the raw XML returned by the integration module,
        /// and the project tree is parsed from it.
        /// </summary>
        nmProjInfo.nmDataFileInfo _nmdfiInOut;
        /// <summary>
        /// Output data file "out.dat". RebuildDataFileIfNeed compares against this field to know
        /// when a dropped record also has an OUT| copy in in.dat.
        /// </summary>
        nmDataFileInfo _nmdfiOut;


        /// <summary>
        /// Switches drawing of the control off and on around bulk updates. Each SetRedraw(false) in
        /// this class is paired with SetRedraw(true) in a finally block.
        /// </summary>
        protected nmRedrawDriver m_RedrawDriver;
        /// <summary>
        /// Model currently shown. FillUI compares against it to decide whether model-level state
        /// must be reset, and pbLoad_Click does nothing while it is null.
        /// </summary>
        nmProjInfo.nmModelInfo _mi = null;

        /// <summary>
        /// Parsed XML of in_out.dat, cached by GetCashedContent. It is set to null wherever the
        /// text may have changed, so the next call parses again.
        /// </summary>
        XDocument _docContent = null;

        /// <summary>
        /// Port handed to the parameters dialog as GuiRecivePort.
        /// </summary>
        private int iGuiRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;

        /// <summary>
        /// When true, a successful load skips RaiseOnNeedUpdateWatchFilesList. It is set by
        /// UpdateModelByFilePoject and reset in pbLoad_Click's finally block.
        /// </summary>
        private bool _bSuspendUpdateFileControll = false;

        /// <summary>
        /// XML template text written by the loading thread in StartCalcThreadFunc and read on the
        /// UI thread after the wait dialog closes.
        /// </summary>
        private string _sTemplateText = "";

        /// <summary>
        /// Result of GetInOutFile on the loading thread; pbLoad_Click stops the load when it is
        /// false.
        /// </summary>
        private bool _bThreadingFuncRetVal = true;
        /// <summary>
        /// Modal wait dialog shown while the loading thread runs. The thread closes it by setting
        /// DialogResult to OK on the UI thread.
        /// </summary>
        frmWaitLoadingDlg _Dlg = new frmWaitLoadingDlg();
        /// <summary>
        /// Payload of a tree node and of a drag. sName is the element's full name attribute and
        /// sTemplate its in_outform record; sTemplate is left empty for formula-driven parameters,
        /// so AddParameter refuses them.
        /// </summary>
        struct ParamDesc
        {
            public string sName;
            public string sTemplate;
        };

        /// <summary>
        /// Geometry format required by a caller of UpdateModelByFilePoject.
        /// GetNewAdditionalParamsData forces that format on, and not_used lets the user pick
        /// formats in the dialog. It is not reset after a load, so it stays in force for later Load
        /// clicks until UpdateModelByFilePoject sets it again.
        /// </summary>
        nmProjInfo.geometry_formats _required_format = nmProjInfo.geometry_formats.not_used;
        /// <summary>
        /// When true, GetNewAdditionalParamsData skips the parameters dialog, and
        /// WriteAdditionalParamsData passes its negation to RemoveGeometryFilesIfNeed. It is
        /// cleared after each load.
        /// </summary>
        bool _skipUserGUISetStep = false;

        // Перв имя проект
        private string _sProjectPath = "";

        /// <summary>
        /// Fore colours of tree nodes by kind: assembly, part, dimensions group, user expressions
        /// group, mass properties group, and formula-driven parameters.
        /// </summary>
        private Color _clrAssembly = Color.FromArgb(0, 112, 192);
        private Color _clrPart = Color.FromArgb(68, 114, 196);
        private Color _clrDimens = Color.FromArgb(83, 129, 53);
        private Color _clrUserExp = Color.FromArgb(89, 89, 89);
        private Color _clrMassProp = Color.FromArgb(64, 64, 64);
        private Color _clrFormula = Color.FromArgb(128, 128, 128);

        /// <summary>
        /// Maps a parameter's reference-point name (field 1 of its in_outform record) to its
        /// current value (field 2). AddElem2Tree fills it and BuildTree clears it first.
        /// RebuildDataFileIfNeed reads it to refresh values in the data file templates.
        /// </summary>
        private Dictionary<string, string> _param_default_value_cache = new Dictionary<string, string>();


        #endregion
        /// <summary>
        /// The designer controls are built first because InitTextValues overwrites their texts with
        /// localized strings. The plugin core handlers and the redraw driver are set up afterwards.
        /// </summary>
        public nmKOMPASModel()
        {
            InitializeComponent();
            InitTextValues();
            _pluginCore.Started += _pluginCore_Started;
            _pluginCore.CheckStatusError += _pluginCore_CheckStatusError;
            m_RedrawDriver = new nmRedrawDriver(this);
        }
        /// <summary>
        /// Replaces the designer texts with localized resources. label6 and the tree expand and
        /// collapse buttons keep their designer texts, and the context-menu delete item reuses the
        /// delete button's text.
        /// </summary>
        private void InitTextValues()
        {
            pbLoad.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbLoad_Text;
            label3.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label3_Text;
            pbParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbParams_Text;
            label2.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label2_Text;
            clUse.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_clUse_Text;
            clType.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_clType_Text;
            clValue.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_clValue_Text;
            label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label1_Text;
            columnHeader1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader1_Text;
            columnHeader2.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader2_Text;
            columnHeader3.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader3_Text;
            pbDeleteParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbDeleteParams_Text;
            label4.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label4_Text;
            label5.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label5_Text;
            tsbDeleteParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbDeleteParams_Text;
            tsbShowDim.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_tsbShowDim_Text;
        }

        #region PluginCore
        /// <summary>
        /// Accepts whatever network client the plugin core starts with.
        /// </summary>
        private bool _pluginCore_Started(object sender, nmNetworkTools.nmNtwrkClient client)
        {
            return true;
        }

        private bool _pluginCore_CheckStatusError(object sender, string statusFileText, string logFileText)
        {
            return CheckStatusError(statusFileText, logFileText);
        }

        /// <summary>
        /// Judges the module's run from its status and log files. Missing status text is reported
        /// as a network error and fails. A status of "0", after trimming whitespace, succeeds. Any
        /// other status fails: the log text is shown, or a network error is reported if the log is
        /// missing as well. Example: the status "0\r\n" trims to "0" and returns true.
        /// </summary>
        private bool CheckStatusError(string statusFileText, string logFileText)
        {

            if (statusFileText == null || statusFileText.Length <= 0)
            {
                //загрузка файла статуса
                nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmSharedConst.nmNetworkLibErrCodes)_pluginCore.Core.Info.ErrorInfo.ErrCode, "status-file loading", null), nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef);
                return false;
            }

            if ("0" == statusFileText.Trim())
            {
                return true;
            }

            if (logFileText == null || logFileText.Length <= 0)
            {
                nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmSharedConst.nmNetworkLibErrCodes)_pluginCore.Core.Info.ErrorInfo.ErrCode, "log-file loading", null), nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef);
                return false;
            }

            ShowMessageBox(nmMUI.nmMUISupport.csIntegrModuleError + logFileText, nmMUI.nmMUISupport.csIntegrModuleErrCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);

            return false;
        }

        /// <summary>
        /// Signature used to pass ShowMessageBoxSafe to MTDelegate.Invoke.
        /// </summary>
        public delegate DialogResult ShowMessageBoxSafe_Delegate(string sMessage, string sCaption,
            MessageBoxButtons buttons, MessageBoxIcon icon);
        /// <summary>
        /// Wraps ShowMessageBoxSafe in a delegate, runs it through MTDelegate.Invoke like the
        /// Raise* methods do, and casts the boxed result back to DialogResult.
        /// </summary>
        private DialogResult ShowMessageBox(string sMessage, string sCaption,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return (DialogResult)MTDelegate.Invoke(
                new ShowMessageBoxSafe_Delegate(ShowMessageBoxSafe),
                new object[] { sMessage, sCaption, buttons, icon });

        }

        private DialogResult ShowMessageBoxSafe(string sMessage, string sCaption,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return nmWinControls.nmMessageBox.Show(this, sMessage, sCaption, buttons, icon);
        }

        #region delegates and events

        public event BeforeAddParamEventHandler hBeforeAddParam;
        /// <summary>
        /// Asks subscribers whether a new parameter may be added. With no subscriber the answer is
        /// true. AddParameter stops before adding when it is false.
        /// </summary>
        public bool RaiseBeforeAddParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiNew)
        {
            if (hBeforeAddParam != null)
                return (bool)MTDelegate.Invoke(hBeforeAddParam, new object[] { nmdfi, fpiNew });
            else
                return true;
        }

        public event AfterAddParamEventHandler hAfterAddParam;
        /// <summary>
        /// Announces a parameter that AddParameter has just put into a data file.
        /// </summary>
        public void RaiseAfterAddParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiNew)
        {
            if (hAfterAddParam != null)
                MTDelegate.Invoke(hAfterAddParam, new object[] { nmdfi, fpiNew });
        }

        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;
        /// <summary>
        /// Asks whether the stale parameters of a file may be removed during a load. With no
        /// subscriber the answer is true, and false aborts the load.
        /// </summary>
        public bool RaiseBeforeRemoveParams(nmProjInfo.nmDataFileInfo nmdfi)
        {
            if (hBeforeRemoveParams != null)
                return (bool)MTDelegate.Invoke(hBeforeRemoveParams, new object[] { nmdfi });
            else
                return true;
        }

        public event BeforeAddParamsEventHandler hBeforeAddParams;
        /// <summary>
        /// Returns true when nobody subscribes; otherwise it returns the subscriber's boxed answer.
        /// </summary>
        public bool RaiseBeforeAddParams(nmProjInfo.nmDataFileInfo nmdfi)
        {
            if (hBeforeAddParams != null)
                return (bool)MTDelegate.Invoke(hBeforeAddParams, new object[] { nmdfi });
            else
                return true;
        }

        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;
        /// <summary>
        /// Called once per parameter by RemoveParamByFileParamInfo. False leaves that parameter and
        /// its reference point in place.
        /// </summary>
        public bool RaiseBeforeRemoveParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiRemove)
        {
            if (hBeforeRemoveParam != null)
                return (bool)MTDelegate.Invoke(hBeforeRemoveParam, new object[] { nmdfi, fpiRemove });
            else
                return true;
        }

        public event AfterRemoveParamEventHandler hAfterRemoveParam;
        /// <summary>
        /// Sent once per data file after a batch of removals. The parameter passed is null.
        /// </summary>
        public void RaiseAfterRemoveParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiRemove, bool bSkipUpdate)
        {
            if (hAfterRemoveParam != null)
                MTDelegate.Invoke(hAfterRemoveParam, new object[] { nmdfi, fpiRemove, bSkipUpdate });
        }

        public event AfterAddDataFileEventHandler hAfterAddDataFile;
        /// <summary>
        /// Announces a data file created by this control. bIsInFile tells whether it belongs to the
        /// model's input files or output files.
        /// </summary>
        public void RaiseAfterAddDataFile(nmProjInfo.nmModelInfo mi, bool bIsInFile, nmProjInfo.nmDataFileInfo nmdfi)
        {
            if (hAfterAddDataFile != null)
                MTDelegate.Invoke(hAfterAddDataFile, new object[] { mi, bIsInFile, nmdfi });
        }

        public event AfterAddParamsEventHandler hAfterAddParams;
        public bool RaiseAfterAddParams(nmProjInfo.nmDataFileInfo nmdfi)
        {
            if (hAfterAddParams != null)
                return (bool)MTDelegate.Invoke(hAfterAddParams, new object[] { nmdfi });
            else
                return true;
        }

        public event BeforeAddDataFileEventHandler hBeforeAddDataFile;
        /// <summary>
        /// Asks whether a project with these parameter names may be loaded into the model. Unlike
        /// the parameter events, the answer is false with no subscriber, so pbLoad_Click never
        /// loads a project unless this event is handled.
        /// </summary>
        public bool RaiseBeforeAddDataFile(nmProjInfo.nmModelInfo mi, object oParamNames)
        {
            if (hBeforeAddDataFile != null)
                return (bool)MTDelegate.Invoke(hBeforeAddDataFile, new object[] { mi, oParamNames });
            else
                return false;
        }

        public event DoRemoveDataFileDelegate hDoRemoveOutDataFile;

        /// <summary>
        /// Handed to the geometry-file helper for removing output data files. With no subscriber it
        /// returns false.
        /// </summary>
        public bool RaiseDoRemoveOutDataFile(nmProjInfo.nmModelInfo mi, nmProjInfo.nmDataFileInfo nmdfi, bool bDoSelectNode)
        {
            if (hDoRemoveOutDataFile != null)
                return (bool)MTDelegate.Invoke(hDoRemoveOutDataFile, new object[] { mi, nmdfi, bDoSelectNode });
            else
                return false;

        }

        public event CheckBeforeChangeProjSettings hCheckBeforeChangeProjSettings;

        /// <summary>
        /// Also handed to the geometry-file helper. With no subscriber it returns false.
        /// </summary>
        public bool RaiseCheckBeforeChangeProjSettings(bool bCritical)
        {
            if (hCheckBeforeChangeProjSettings != null)
                return (bool)MTDelegate.Invoke(hCheckBeforeChangeProjSettings, new object[] { bCritical });
            else
                return false;

        }

        public event EventHandler ProjInfoChanged;
        /// <summary>
        /// Raised at the end of every successful load.
        /// </summary>
        private void FireProjInfoChanged()
        {
            if (ProjInfoChanged != null)
                ProjInfoChanged.Invoke(this, new EventArgs());
        }

        #endregion



        /// <summary>
        /// Keeps the caller's project info object. The method only reads the reference and never
        /// assigns to it, so the caller's variable is unchanged.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfo.nmProjInfoCls nmpiProj)
        {
            _projInfo = nmpiProj;
        }

        /// <summary>
        /// Reverses the backslash-separated parts of a record name and joins them with dots,
        /// dropping empty parts. Example: "Part1\Sketch\d1" gives "Part1", then "Sketch.Part1",
        /// then "d1.Sketch.Part1". A name without backslashes comes back unchanged, and an empty
        /// name gives "".
        /// </summary>
        private string GetReverseName(string sTemplate)
        {
            char[] cs = new char[] { '\\' };
            string[] sas = sTemplate.Split(cs, StringSplitOptions.RemoveEmptyEntries);
            string sRet = "";
            for (int i = 0; i < sas.Length; i++)
            {
                if (i == 0)
                {
                    sRet = sas[i];
                }
                else
                {
                    sRet = sas[i] + "." + sRet;
                }

            }
            return sRet;
        }

        /// <summary>
        /// Adds one template record as a row of type, display name and value. Service records are
        /// skipped, so only parameters show. The full record goes into Tag, where
        /// FindItemByParamTemplate, SelectParamInTreeByListView and pbDeleteParams_Click parse it
        /// again. Example: "D|Part1\d1|25" gives a row "d1.Part1", "D", "25" with the dimension
        /// tooltip.
        /// </summary>
        private void AddParamToLv(string sParamTemplate, ListView lv)
        {
            char[] cs = new char[] { '|' };
            string[] sas = sParamTemplate.Split(cs, StringSplitOptions.RemoveEmptyEntries);

            if (sas[0] == "FILE" || sas[0] == "OUT" || sas[0] == "OUTPUT FILE" ||
                sas[0] == "SAVE_PROJECT" ||
                sas[0] == "IGES" || sas[0] == "STEP" || sas[0] == "C3D" || sas[0] == "VRML" || sas[0] == "STL" ||
                sas[0] == "SCREENSHOOT" ||
                sas[0] == "IGNORE_WARNING")
            {
                return;
            }

            string sType = sas[0];
            string sName = GetReverseName(sas[1]);
            string sValue = sas[2];

            ListViewItem lvi = lv.Items.Add(sName);
            lvi.SubItems.Add(sType);
            lvi.SubItems.Add(sValue);

            lvi.Tag = sParamTemplate;

            if (sType == "P")
            {
                lvi.ToolTipText = "User expression (P)";
            }
            if (sType == "D")
            {
                lvi.ToolTipText = "Dimension (D)";
            }

            // Mass properties get the objective colour; AddParameter accepts them only in out.dat.
            if (sType == "MP")
            {
                lvi.ToolTipText = "Mass property (MP)";
                lvi.ForeColor = iosoColor.ForeParamObjective;
            }

        }

        /// <summary>
        /// Rebuilds a list from a whole template with one AddParamToLv call per non-empty line.
        /// EndUpdate sits in the finally block, so a bad record cannot leave the list frozen.
        /// </summary>
        private void FillParamsListView(string sFileTemplates, ListView lv)
        {
            try
            {
                lv.BeginUpdate();
                lv.Items.Clear();
                char[] cs = new char[] { '\n' };
                string[] sas = sFileTemplates.Split(cs, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < sas.Length; i++)
                {
                    AddParamToLv(sas[i], lv);
                }
            }
            finally
            {
                lv.EndUpdate();
            }
        }


        /// <summary>
        /// Brings a data file's template in line with its parameters and the current tree values.
        /// Service records are kept as they are. A parameter record is kept only when some
        /// parameter points at its reference point, and its value field is replaced by the cached
        /// tree value when the two differ. Any other record is left out and its reference point is
        /// removed. For out.dat, the matching OUT| copy is also cut from in.dat. Kept records are
        /// rejoined with "\n".
        /// </summary>
        private void RebuildDataFileIfNeed(nmProjInfo.nmDataFileInfo nmdfi)
        {



            string sNewFileTemplate = "";
            char[] c = new char[] { '\n' };
            string[] s = nmdfi.FileTempate.Split(c, StringSplitOptions.RemoveEmptyEntries);

            List<string> OUTOfInList = new List<string>();
            for (int i = 0; i < s.Length; i++)
            {
                string sCur = s[i];

                char[] cc = new char[] { '|' };
                string[] sDescr = sCur.Split(cc, StringSplitOptions.RemoveEmptyEntries);
                // Records with fewer than two fields match no branch, so they are not copied into
                // the rebuilt text.
                if (sDescr.Length >= 2)
                {
                    if (sDescr[0] == "OUT" || sDescr[0] == "FILE" || sDescr[0] == "OUTPUT FILE" ||
                        sDescr[0] == "SAVE_PROJECT" ||
                        sDescr[0] == "IGES" || sDescr[0] == "STEP" || sDescr[0] == "C3D" || sDescr[0] == "VRML" || sDescr[0] == "STL" ||
                        sDescr[0] == "SCREENSHOOT" ||
                        sDescr[0] == "IGNORE_WARNING")
                    {
                        if (sNewFileTemplate == "")
                        {
                            sNewFileTemplate = sCur;
                        }
                        else
                        {
                            sNewFileTemplate = sNewFileTemplate + "\n" + sCur;
                        }

                        continue;
                    }

                    string sRefPointName = sDescr[1];
                    nmFileParamInfo fpi = FindParameterByRefPointString(sRefPointName, nmdfi);

                    if (fpi != null)
                    {
                        string sNewTemplateParamName = "";

                        // Example: the record "D|Part1\d1|25" with the cache entry Part1\d1 → 30
                        // becomes "D|Part1\d1|30". With no cache entry the record stays as it was.
                        if (_param_default_value_cache.TryGetValue(sDescr[1], out sNewTemplateParamName))
                        {
                            if (!sNewTemplateParamName.Equals(sDescr[2]))
                            {
                                sDescr[2] = sNewTemplateParamName;
                                sCur = string.Join("|", sDescr);
                            }
                        }

                        if (sNewFileTemplate == "")
                        {
                            sNewFileTemplate = sCur;
                        }
                        else
                        {
                            sNewFileTemplate = sNewFileTemplate + "\n" + sCur;
                        }

                        continue;
                    }

                    // No parameter uses this record, so its reference point is dropped, if there
                    // is one, and the record is left out.
                    nmRefPoint rp = nmdfi.RefPoints.Item(sRefPointName, 0);
                    if (rp != null)
                    {
                        //удаляем ссылочную точку
                        nmdfi.RefPoints.RemoveAt(nmdfi.RefPoints.IndexOf(rp));
                    }

                    // Output records are mirrored in in.dat with an OUT| prefix, so that copy is
                    // collected here and cut out below.
                    if (nmdfi == _nmdfiOut)
                    {
                        OUTOfInList.Add("OUT|" + sCur);
                    }
                }
            }

            // Nothing changed, so the assignment and the line-cache refresh are skipped.
            if (sNewFileTemplate.Equals(nmdfi.FileTempate))
            {
                return;
            }

            nmdfi.FileTempate = sNewFileTemplate;
            // The line cache is what ReadAdditionalParamsData and WriteAdditionalParamsData read,
            // so it is refreshed after every template change.
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);

            if (OUTOfInList.Count > 0)
            {
                for (int i = 0; i < OUTOfInList.Count; i++)
                {
                    string sOutInTemplateRecord = OUTOfInList[i];
                    // A plain text replace removes each copy and leaves an empty line behind,
                    // which later splits with RemoveEmptyEntries ignore.
                    _nmdfiIn.FileTempate = _nmdfiIn.FileTempate.Replace(sOutInTemplateRecord, "");
                }
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
            }
        }

        /// <summary>
        /// Refills the UI only when a different model is passed; FillUI itself always refreshes.
        /// </summary>
        public void FillUIifNeed(nmProjInfo.nmModelInfo mi)
        {
            if (_mi != mi)
            {
                FillUI(mi);
            }
        }

        /// <summary>
        /// Shows a model: reads its in.dat, in_out.dat and out.dat, rebuilds the tree and both
        /// lists, and sets the buttons. The tree must be built before RebuildDataFileIfNeed runs,
        /// because BuildTree refills the value cache that pruning and value refresh rely on. A null
        /// model leaves everything as it is.
        /// </summary>
        public void FillUI(nmProjInfo.nmModelInfo mi)
        {
            if (mi == null)
            {
                return;
            }

            try
            {
                m_RedrawDriver.SetRedraw(false);
                //2018-02-19 - используем закэшированную версию файла
                if (_mi != mi)
                {
                    // Switching models resets model-level state: the cached XML and the previous
                    // additional params, which UpdateGeometryFiles compares against. A model
                    // without in.dat gets a new, empty AdditCMPSParams.
                    _mi = mi;
                    _nmdfiIn = mi.InFiles.GetItemByFileName("in.dat");
                    _prevAddParam = _nmdfiIn != null ? ReadAdditionalParamsData() : new AdditCMPSParams();
                    _docContent = null;
                }

                _nmdfiInOut = mi.InFiles.GetItemByFileName("in_out.dat");
                if (_nmdfiInOut != null)
                {
                    // Forces a fresh parse, since in_out.dat may have changed after the cache was
                    // filled.
                    _docContent = null;
                    XDocument doc = GetCashedContent(_nmdfiInOut.FileTempate);
                    BuildTree(doc, tvNXProjectTree);
                    // Both the text box and _sProjectPath take the projectFullPath attribute of
                    // the XML root.
                    tbProjectName.Text = _sProjectPath = GetFullProjectName(doc);
                }
                else
                {
                    tvNXProjectTree.Nodes.Clear();
                    tbProjectName.Text = "";
                }


                if (_nmdfiIn != null)
                {
                    RebuildDataFileIfNeed(_nmdfiIn);

                    FillParamsListView(_nmdfiIn.FileTempate, lvFoundInParams);
                }
                else
                {
                    lvFoundInParams.Items.Clear();
                }

                _nmdfiOut = mi.OutFiles.GetItemByFileName("out.dat");
                if (_nmdfiOut != null)
                {
                    RebuildDataFileIfNeed(_nmdfiOut);

                    FillParamsListView(_nmdfiOut.FileTempate, lvFoundOutParams);
                }
                else
                {
                    lvFoundOutParams.Items.Clear();
                }
                // Additional parameters live as service records in in.dat, so this button stays
                // off until that template has text.
                pbParams.Enabled = _nmdfiIn != null && _nmdfiIn.FileTempate != null && _nmdfiIn.FileTempate.Length > 0;
                EnableButtonsInGUI();

                UpdatePreview();
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }
        }

        /// <summary>
        /// Without in.dat the model was never loaded, so the preview is cleared. Otherwise the
        /// preview is fetched for the project path in the text box.
        /// </summary>
        private void UpdatePreview()
        {
            if (_nmdfiIn == null)
            {
                nmNetPicPreview.ClearPreview();
                return;
            }

            nmNetPicPreview.UpdatePreview(tbProjectName.Text, _mi.ID, _mi.connectionSettingsUID, true, _projInfo.RunConditions.IgnoreSchedule);
        }

        /// <summary>
        /// Reads the projectFullPath attribute of the XML root. It returns "" when there is no
        /// model or in_out.dat has an empty template. A missing attribute throws; the message is
        /// shown to the user and "" is returned.
        /// </summary>
        private string GetFullProjectName(XDocument docContent)
        {
            if (_mi == null || _nmdfiInOut == null || _nmdfiInOut.FileTempate == null || _nmdfiInOut.FileTempate.Length <= 0)
            {
                return "";
            }
            try
            {
                return docContent.Root.Attribute("projectFullPath").Value;
            }
            catch (Exception ex)
            {
                nmwc.nmMessageBox.Show(this, ex.Message);
            }
            return "";
        }

        /// <summary>
        /// Finds the first row whose Tag record has field 1, the reference-point name, equal to the
        /// given text, and returns null when none matches.
        /// </summary>
        private ListViewItem FindItemByParamTemplate(string sParamTemplate4Find, ListView lv)
        {
            for (int i = 0; i < lv.Items.Count; i++)
            {
                string sCurParamTemplate = (string)lv.Items[i].Tag;
                char[] cs = new char[] { '|' };
                string[] saParamsCur = sCurParamTemplate.Split(cs, StringSplitOptions.RemoveEmptyEntries);
                string sCurRefPointName = saParamsCur[1];
                if (sParamTemplate4Find == sCurRefPointName)
                {
                    return lv.Items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Показываем входные (Input) параметры с таким же endPointName
        /// </summary>
        /// <param name="selectedParam"></param>
        public void ShowInParams(nmFileParamInfo selectedParam)
        {
            // Maps the parameter to its reference point by ID, then to the row whose record names
            // that reference point. The selection is cleared first, so only that row ends up
            // selected. A missing link at any step ends the call quietly.
            if (_nmdfiIn == null || selectedParam == null)
            {
                return;
            }
            nmRefPoint rfp = _nmdfiIn.RefPoints.Item(selectedParam.RefPointID);
            if (rfp == null)
            {
                return;
            }
            ListViewItem item = FindItemByParamTemplate(rfp.Name, lvFoundInParams);
            if (item == null)
            {
                return;
            }

            lvFoundInParams.SelectedItems.Clear();

            item.Selected = true;
            item.EnsureVisible();
        }

        /// <summary>
        /// Показываем выходные (Output) параметры с таким же endPointName
        /// </summary>
        /// <param name="selectedParam"></param>
        public void ShowOutParams(nmFileParamInfo selectedParam)
        {
            // Same lookup as ShowInParams, against out.dat and the output list.
            if (_nmdfiOut == null || selectedParam == null)
            {
                return;
            }
            nmRefPoint rfp = _nmdfiOut.RefPoints.Item(selectedParam.RefPointID);
            if (rfp == null)
            {
                return;
            }
            ListViewItem item = FindItemByParamTemplate(rfp.Name, lvFoundOutParams);
            if (item == null)
            {
                return;
            }

            lvFoundOutParams.SelectedItems.Clear();

            item.Selected = true;
            item.EnsureVisible();
        }
        #endregion

        public void ShowAllUI()
        {
        }


        private void label6_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Body of the loading thread. It stores its result and the template in fields, then queues
        /// the dialog close on the UI thread with BeginInvoke. Setting DialogResult ends
        /// _Dlg.ShowDialog in pbLoad_Click, which then reads those fields. The fields are written
        /// before the close is queued.
        /// </summary>
        protected void StartCalcThreadFunc()
        {
            _bThreadingFuncRetVal = GetInOutFile(ref _sTemplateText);
            BeginInvoke(new MethodInvoker(delegate { _Dlg.DialogResult = DialogResult.OK; }));
        }

        /// <summary>
        /// Puts the module's executable next to the project. If the two directories differ
        /// (compared in lower case), the client copies the executable into the project directory
        /// and the model's LocalPath is pointed there. It returns false with a message when the
        /// copy fails or the client reports an error code.
        /// </summary>
        private bool CheckProjectAndModulPath(ref nmProjInfo.nmModelInfo nmi, ref nmNtwrkClient nClnt, out string sErrMessage)
        {
            sErrMessage = "";

            string sPrjFileDir = Path.GetDirectoryName(_sProjectPath).ToLower();
            string sModulFileDir = Path.GetDirectoryName(nmi.LocalPath).ToLower();

            if (sPrjFileDir == sModulFileDir)
            {
                return true;
            }

            string sTemplateFileRealPath_From = sModulFileDir + "\\" + nmMUISupport.cs_sKOMPASModelExeFileName;
            string sTemplateFileRealPath_To = sPrjFileDir + "\\" + nmMUISupport.cs_sKOMPASModelExeFileName;

            if (!nClnt.CopyFile(1, sTemplateFileRealPath_From, sTemplateFileRealPath_To))
            {
                sErrMessage = nmMUISupport.cs_sCheckProjectAndModulPathErrorCopyFileMSG + sTemplateFileRealPath_From + nmMUISupport.cs_sCheckProjectAndModulPathToTheNewPathMSG + sTemplateFileRealPath_To;
                return false;

            }

            // The copy result is not the only check: a non-zero last error code on the client also
            // counts as failure.
            if (nClnt.LastErrorInfo.ErrCode != 0)
            {
                sErrMessage = nmMUISupport.cs_sCheckProjectAndModulPathErrorCopyFileMSG + sTemplateFileRealPath_From + nmMUISupport.cs_sCheckProjectAndModulPathToTheNewPathMSG + sTemplateFileRealPath_To;
                return false;
            }
            
            nmi.LocalPath = sTemplateFileRealPath_To;
            return true;
        }

        /// <summary>
        /// <para>Отправляем команду и сохраняем полученные данные.</para>
        /// <para>Возвращаем:</para>
        /// <para> * true - посылка команды успешно произведена;</para>
        /// <para> * false - посылка команды не удачна.</para>
        /// <para> 
        /// </para>
        /// </summary>
        /// <returns></returns>
        private bool GetInOutFile(ref string sTemplateText)
        {

            // Asks the calculation node over UDP for the module path for this model type. Only a
            // timeout is reported to the user; any other failure just returns false.
            PathRecordAnswerPacket apPath = udpRequestHelper.RecordRequest(_mi.ModelTypeGuid, _mi.IP, 20022, 20023, 500);
            if (apPath == null || apPath.IsErrorPacket)
            {
                if (apPath != null && apPath.ErrorCode == nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT)
                {
                    nmWinControls.nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, nmNetworkLibErrCodes.ERR_UDP_ANSWER_TIMEOUT, nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef, null), nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef);
                }
                return false;
            }

            // The reported path becomes the model's path for the install step.
            _mi.LocalPath = apPath.FilePath;

            //Новая часть сообщения - передается Имя для установки модуля и Имя для запуска модуля
            _pluginCore.ResetFileNamesToDefault();

            // The install key carries the full project path in quotes.
            string strInstlAddKey = " /instl=\"" + _sProjectPath + "\"";


            if (!_pluginCore.InstallIntegrationModule(_mi, _sProjectPath, strInstlAddKey, nmMUI.nmMUISupport.cs_sKOMPASModelExeFileName, _projInfo.RunConditions.IgnoreSchedule))
            {
                return false;
            }

            // After the install, the model points to the module executable in the project
            // directory, so CreateDataFile and UpdateGeometryFile place data files there too.
            _mi.LocalPath = Path.GetDirectoryName(_sProjectPath) + "\\" + nmMUI.nmMUISupport.cs_sKOMPASModelExeFileName;

            Dictionary<string, string> _csFiles = new Dictionary<string, string>();

            Dictionary<string, string> _csFilesEx = new Dictionary<string, string>();

            // The run keys are the model's own keys plus the quoted project file name. The format
            // keys from GetNewAdditionalParamsData are appended below.
            string strAddKey = _mi.RunKeys + " /prj=\"" + Path.GetFileName(_sProjectPath) + "\"";

            string path = Path.GetDirectoryName(_sProjectPath) + "\\";

            // Template, log and status files are expected in the project directory. The plugin
            // core fills their values, and the template entry becomes the XML returned to the
            // caller.
            _csFilesEx.Add(path + iosoPluginCore.FileNameCurrenName.Template, "");
            _csFilesEx.Add(path + iosoPluginCore.FileNameCurrenName.Log, "");
            _csFilesEx.Add(path + iosoPluginCore.FileNameCurrenName.Status, "");

            // null means there is no model or the user cancelled the parameters dialog; either way
            // the load stops.
            string sAddCompasString = GetNewAdditionalParamsData(_nmdfiIn != null, _required_format, _skipUserGUISetStep);

            if (sAddCompasString == null)
            {
                return false;
            }

            strAddKey = strAddKey + sAddCompasString;

            // The module runs with its GUI shown for this export, and the model's own setting is
            // restored afterwards.
            bool tempLast = _mi.ShowGUI;
            _mi.ShowGUI = true;

            // The plugin core runs the module with these keys and fills the values in _csFilesEx;
            // _csFiles is passed empty.
            bool bRes = _pluginCore.GetInOutFile(_mi, _sProjectPath, strAddKey, nmMUI.nmMUISupport.cs_sKOMPASModelExeFileName, _csFiles, _csFilesEx, "" ,nmFileEncoding.UTF8 ,_projInfo.RunConditions.IgnoreSchedule);

            _mi.ShowGUI = tempLast;
            sTemplateText = _csFilesEx[path + iosoPluginCore.FileNameCurrenName.Template];
            return bRes;
        }



        /// <summary>
        /// Parses the XML only when no document is cached, so the text argument is ignored while a
        /// cache exists. Callers that need fresh content set _docContent to null first.
        /// </summary>
        private XDocument GetCashedContent(string sTreeRawContent)
        {
            if (_docContent == null)
            {
                _docContent = XDocument.Parse(sTreeRawContent);
            }
            return _docContent;
        }

        /// <summary>
        /// Element names of the exported XML that AddElem2Tree matches against.
        /// </summary>
        public class NXXMLNameConst
        {
            public NXXMLNameConst() { }
            public const string AssemblyName = "assembly";
            public const string PartName = "part";
            public const string DimensionsName = "dimensions";
            public const string FeatureName = "feature";
            public const string DimensionName = "dimension";

            public const string PropertiesName = "Properties";
            public const string PropertyName = "Property";

            public const string massPropertiesName = "massProperties";
            public const string massPropertyName = "MProperty";

            public const string ProjectName = "Project";
            public const string EmptyStringMark = "IOSO_EMPTY_STRING_MARK";
        }

        /// <summary>
        /// Загружаем данные из XML-файла в TreeView
        /// </summary>
        /// <param name="docContent">XML-документ проекта</param>
        /// <param name="bIsTestCall">Если True, то только для теста загружает XML-данные в TreeNodes, но там не отобразит</param>
        /// <returns></returns>
        private string[] BuildTree(XDocument docContent, TreeView trwTree2Fill, bool bIsTestCall = false)
        {
            // In test mode the tree control is not touched, and the reference-point names of all
            // parameter elements, hidden dimensions included, are returned for the compatibility
            // checks. Otherwise the tree is cleared, filled and fully expanded, and the returned
            // array is empty. Either way the value cache is rebuilt. Any exception is shown to the
            // user and yields null.
            try
            {
                if (!bIsTestCall)
                {
                    trwTree2Fill.BeginUpdate();
                    trwTree2Fill.Nodes.Clear();
                }

                // The cache is cleared before the walk because AddElem2Tree fills it with
                // Dictionary.Add, which throws on a key already present. A duplicate within one
                // document still throws, and the catch below ends the build.
                _param_default_value_cache.Clear();
                string[] sasRet = AddElem2Tree(docContent.Root, null, trwTree2Fill, bIsTestCall);

                if (!bIsTestCall)
                {
                    trwTree2Fill.ExpandAll();
                }

                return sasRet;
            }
            catch (Exception ex)
            {
                nmwc.nmMessageBox.Show(this, ex.Message);
            }
            finally
            {
                if (!bIsTestCall)
                {
                    trwTree2Fill.EndUpdate();
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the children of one element depth-first. Parameter elements (dimension, Property,
        /// MProperty) become leaf nodes tagged with ParamDesc. Container elements become labelled
        /// group nodes with their children under them. A container with no node (Project, or a
        /// hidden dimensions or feature group) passes null down, so its children attach at the
        /// tree's top level. In test mode it returns the reference-point names found.
        /// </summary>
        private string[] AddElem2Tree(XElement elemCur, TreeNode parentNode, TreeView trwTree2Fill, bool bIsTestCall)
        {
            List<string> lstRes = new List<string>();

            IEnumerable<XElement> elements = elemCur.Elements();

            TreeNodeCollection treeNodes = (parentNode == null) ? trwTree2Fill.Nodes : parentNode.Nodes;

            foreach (var el in elements)
            {
                TreeNode tn = null;

                string sNameAttrConst = "";
                if (el.Name == NXXMLNameConst.DimensionName ||
                    el.Name == NXXMLNameConst.PropertyName ||
                    el.Name == NXXMLNameConst.massPropertyName)
                {

                    // Hidden dimensions are skipped only in display mode. Test mode still collects
                    // their names and caches their values.
                    if (el.Name == NXXMLNameConst.DimensionName && tsbShowDim.Checked == false && !bIsTestCall)
                    {
                        // пропускаем размеры
                        continue;
                    }

                    // The display name is the name attribute up to its first dot; for example,
                    // "d1.Part1" shows as "d1".
                    string sName = sNameAttrConst = el.Attribute("name").Value;
                    sName = sName.Substring(0, sName.IndexOf('.'));

                    // in_outform is a "TYPE|refpoint|value" record. Field 1, the reference-point
                    // name, is the cache key and the returned name; field 2 is the cached value.
                    string[] sOneDDA = el.Attribute("in_outform").Value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (!bIsTestCall)
                    {

                        string sCreoParameter = el.Attribute("formula") != null ? el.Attribute("formula").Value : "";


                        string sValue = el.Attribute("value").Value;

                        string sParamDesk = el.Attribute("desc") != null ? el.Attribute("desc").Value : "";

                        // The node text shows the formula when there is one, otherwise the value,
                        // as in "d1 = 25".
                        if (sCreoParameter != "")
                        {
                            sName = sName + " = " + sCreoParameter;
                        }
                        else
                        {
                            sName = sName + " = " + sValue;
                        }
                        ParamDesc pd = new ParamDesc();
                        pd.sName = sNameAttrConst;
                        //если задана формула - размер не как параметр
                        pd.sTemplate = sCreoParameter != "" ? "" : el.Attribute("in_outform").Value;
                        tn = treeNodes.Add(sName);
                        tn.ToolTipText = sParamDesk;
                        if (sCreoParameter != "")
                        {
                            tn.ForeColor = _clrFormula;
                        }

                        tn.Tag = pd;
                    }
                    else
                    {
                        lstRes.Add(sOneDDA[1]);
                    }

                    _param_default_value_cache.Add(sOneDDA[1], sOneDDA[2]);
                }
                else if (el.Name != NXXMLNameConst.ProjectName)
                {
                    if (!bIsTestCall)
                    {
                        if (el.Name == NXXMLNameConst.AssemblyName)
                        {
                            // Group nodes get no Tag, and tvNXProjectTree_ItemDrag relies on that
                            // to keep them from being dragged.
                            tn = treeNodes.Add(el.Attribute("name").Value + " [assembly]");
                            tn.ForeColor = _clrAssembly;
                        }
                        else if (el.Name == NXXMLNameConst.PartName)
                        {
                            tn = treeNodes.Add(el.Attribute("name").Value + " [part]");
                            tn.ForeColor = _clrPart;
                        }
                        else if (el.Name == NXXMLNameConst.DimensionsName)
                        {
                            if (tsbShowDim.Checked)
                            {
                                tn = treeNodes.Add("Dimensions");
                                tn.ForeColor = _clrDimens;
                            }
                        }
                        else if (el.Name == NXXMLNameConst.FeatureName)
                        {
                            if (tsbShowDim.Checked)
                            {
                                tn = treeNodes.Add(el.Attribute("name").Value);
                            }
                        }
                        else if (el.Name == NXXMLNameConst.PropertiesName)
                        {
                            tn = treeNodes.Add("User expressions");
                            // Both group headings get a bold font derived from the tree's own
                            // font.
                            tn.NodeFont = new Font(tvNXProjectTree.Font, FontStyle.Bold);
                            tn.ForeColor = _clrUserExp;
                        }
                        else if (el.Name == NXXMLNameConst.massPropertiesName)
                        {
                            tn = treeNodes.Add("Mass Properties - results");
                            tn.NodeFont = new Font(tvNXProjectTree.Font, FontStyle.Bold);
                            tn.ForeColor = _clrMassProp;
                        }

                    }

                    string[] sRes = AddElem2Tree(el, tn, trwTree2Fill, bIsTestCall);
                    if (sRes != null)
                    {
                        lstRes.AddRange(sRes);
                    }
                }
            }

            return lstRes.ToArray();
        }

        /// <summary>
        /// When false, pbLoad_Click keeps the name already in the text box instead of asking for a
        /// file. It is reset to true after every load.
        /// </summary>
        private bool _bFullUpate = true;
        /// <summary>
        /// Starts a load from code. It stores the one-shot options, puts a non-empty project name
        /// into the text box, and runs the same path as the Load button. Example: bFull false with
        /// "C:\p\gear.m3d" loads that file without any file dialog.
        /// </summary>
        public void UpdateModelByFilePoject(bool bFull, bool bSuspendUpdateFileControll, string project_name, geometry_formats required_format = nmProjInfo.geometry_formats.not_used, bool skipUserGUISetStep = false)
        {
            _bFullUpate = bFull;
            _bSuspendUpdateFileControll = bSuspendUpdateFileControll;

            if (!string.IsNullOrEmpty(project_name))
            {
                tbProjectName.Text = project_name;
            }

            _required_format = required_format;
            _skipUserGUISetStep = skipUserGUISetStep;

            pbLoad_Click(this, null);
        }

        /// <summary>
        /// Set for the whole run of pbLoad_Click and cleared in its finally block.
        /// </summary>
        bool _pbLoad_Click = false;
        /// <summary>
        /// Loading thread of the last run. While it is alive, a new load is refused.
        /// </summary>
        private Thread _loadThread = null;
        private void pbLoad_Click(object sender, EventArgs e)
        {
            // _Dlg.ShowDialog pumps messages while the worker runs, so a second click or a call
            // from UpdateModelByFilePoject could re-enter here. This flag turns such calls into
            // no-ops, as does a loading thread that is still running.
            if (_pbLoad_Click || (_loadThread != null && _loadThread.IsAlive))
                return;

            // There is nothing to load into without a model.
            if (_mi == null)
            {
                return;
            }
            try
            {
                _pbLoad_Click = true;

                string curName = tbProjectName.Text;
                // A full update or an empty name asks the user for the project file; otherwise the
                // current name is reused.
                if (_bFullUpate || string.IsNullOrEmpty(curName))
                {

                    // A local node can use the standard open-file dialog, while a remote one needs
                    // the network browser over the model's connection.
                    if (nmShared.lornetroConnectionInfoHelper.IsLocalConnection(_mi.IP))
                    {
                        //если моделим на локальной машине можно воспользоваться обычным диалогом
                        using (OpenFileDialog ofd = new OpenFileDialog())
                        {
                            ofd.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
                            ofd.CheckPathExists = true;
                            ofd.CheckFileExists = true;
                            ofd.RestoreDirectory = true;
                            if (tbProjectName.Text.Length > 0)
                            {
                                ofd.InitialDirectory = Path.GetDirectoryName(tbProjectName.Text);
                                ofd.FileName = Path.GetFileName(tbProjectName.Text);
                            }

                            ofd.Filter = "KOMPAS-3D part and assembly files (*.m3d, *.a3d)|*.m3d;*.a3d";
                            ofd.FilterIndex = 1;

                            if (ofd.ShowDialog(this) != DialogResult.OK)
                            {
                                return;
                            }

                            tbProjectName.Text = ofd.FileName;
                        }
                    }
                    else
                    {
                        //иначе диалог получения файла, лежащего на удаленной машине
                        if (nmNetFileBrowser.Singleton != null)
                        {
                            // Another network browser is already open, so this load is dropped.
                            return;
                        }

                        using (nmNetFileBrowser nfbDlg = new nmNetFileBrowser(_projInfo.RunConditions.IgnoreSchedule))
                        {
                            nfbDlg.Connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID);
                            nfbDlg.RemoteFullFileName = tbProjectName.Text;
                            if (DialogResult.OK != nfbDlg.ShowDialog(this))
                            {
                                return;
                            }

                            tbProjectName.Text = nfbDlg.RemoteFullFileName;
                        }
                    }
                }

                _Dlg.DlgText = nmMUISupportForm.nmProjSettings_frmWaitLoadingDlg_Label_label1_Text;

                //тут происходит вытаскивание записей из pluginCore
                _sProjectPath = tbProjectName.Text;

                Thread t = new Thread(new ThreadStart(StartCalcThreadFunc))
                {
                    Name = "COMPAS-3D Getparams thread"
                };

                // The loading thread runs with "." as the decimal separator whatever the user's
                // locale, and keeps every other culture setting of the UI thread.
                CultureInfo threadCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                threadCulture.NumberFormat.NumberDecimalSeparator = ".";
                t.CurrentCulture = threadCulture;

                _loadThread = t;
                t.Start();

                // ShowDialog keeps pumping messages until the thread sets the result. Cancel ends
                // this load without reading the thread's result, and while that thread is still
                // alive the guard above refuses later loads.
                if (DialogResult.Cancel == _Dlg.ShowDialog(this))
                {
                    return;
                }

                if (!_bThreadingFuncRetVal)
                {
                    return;
                }

                if (_sTemplateText.Length <= 0)
                {
                    return;
                }

                // Parses the new XML and collects its parameter names in test mode, without
                // touching the tree on screen.
                XDocument docContent = XDocument.Parse(_sTemplateText);
                string[] paramNames = BuildTree(docContent, tvNXProjectTree, true);

                // Every early return from here on puts the previous name back in the text box.
                if (!RaiseBeforeAddDataFile(_mi, paramNames))
                {
                    tbProjectName.Text = curName;
                    return;
                }

                // The data files are looked up again; a model never loaded before has none.
                _nmdfiIn = _mi.InFiles.GetItemByFileName("in.dat");
                List<nmFileParamInfo> oodple4Remove = null;

                // Existing input and output parameters missing from the new project are listed.
                // The user either agrees to remove them or aborts the load.
                if (!CheckParamsCompatibility(paramNames, _nmdfiIn, lvFoundInParams, out oodple4Remove))
                {
                    tbProjectName.Text = curName;
                    return;
                }

                _nmdfiOut = _mi.OutFiles.GetItemByFileName("out.dat");
                List<nmFileParamInfo> oodple4RemoveOut = null;

                if (!CheckParamsCompatibility(paramNames, _nmdfiOut, lvFoundOutParams, out oodple4RemoveOut))
                {
                    tbProjectName.Text = curName;
                    return;
                }

                // Subscribers may veto the removal of stale parameters for each file before
                // anything has changed.
                if (oodple4Remove != null && oodple4Remove.Count > 0)
                {
                    if (!RaiseBeforeRemoveParams(_nmdfiIn))
                    {
                        tbProjectName.Text = curName;
                        return;
                    }
                }

                if (oodple4RemoveOut != null && oodple4RemoveOut.Count > 0)
                {
                    if (!RaiseBeforeRemoveParams(_nmdfiOut))
                    {
                        tbProjectName.Text = curName;
                        return;
                    }
                }

                //обновление превью проекта
                nmNetPicPreview.LoadPreviewFromProject(tbProjectName.Text, _mi.ID, _mi.connectionSettingsUID, _projInfo.RunConditions.IgnoreSchedule);

                // From here on the load is committed, and the new XML becomes the cached document.
                _docContent = docContent;


                // New data files are created next to the module executable set by GetInOutFile.
                // Existing ones only have their paths moved there.
                if (_nmdfiIn == null)
                {
                    _nmdfiIn = CreateDataFile("Input Data", "in.dat");
                    RaiseAfterAddDataFile(_mi, true, _nmdfiIn);
                    _mi.InFiles.Add(_nmdfiIn);
                }
                else
                {
                    _nmdfiIn.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\in.dat";
                }

                if (_nmdfiOut == null)
                {
                    _nmdfiOut = CreateDataFile("Output Data", "out.dat");

                    RaiseAfterAddDataFile(_mi, false, _nmdfiOut);
                    _mi.OutFiles.Add(_nmdfiOut);
                    // A new out.dat starts with a single service record, which AddParamToLv hides
                    // and RebuildDataFileIfNeed keeps.
                    _nmdfiOut.FileTempate = "OUTPUT FILE|1";
                }
                else
                {
                    _nmdfiOut.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\out.dat";
                }

                _nmdfiInOut = _mi.InFiles.GetItemByFileName("in_out.dat");
                if (_nmdfiInOut == null)
                {
                    _nmdfiInOut = CreateDataFile("settings", "in_out.dat");
                    _nmdfiInOut.Encoding = nmFileEncoding.UTF8;
                    RaiseAfterAddDataFile(_mi, true, _nmdfiInOut);
                    _mi.InFiles.Add(_nmdfiInOut);

                }
                else
                {
                    _nmdfiInOut.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\in_out.dat";
                }



                //Строим начальный шаблон для in.dat(идет точно после создания _nmdfiOut), чтобы проще было редактировать доп параметры в диалоге
                _apNewParams.sProjectFileName = Path.GetFileName(_sProjectPath);
                // Rewrites in.dat as fresh service records from _apNewParams, which
                // GetNewAdditionalParamsData set on the loading thread, followed by the existing
                // parameter records from its line cache. Both caches are refreshed afterwards
                // because later reads go through them.
                WriteAdditionalParamsData(ref _nmdfiIn.FileTempate, _apNewParams);
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiOut);

                // Stores the exported XML, so later FillUI calls can rebuild the tree without
                // running the module.
                _nmdfiInOut.FileTempate = _sTemplateText;
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiInOut);

                // The previous name locates the old screenshot file for the safe-file helper.
                UpdateGeometryFiles(curName);


                // Stale parameters are removed only now, after the data files are rewritten. Their
                // template records are then dropped by RebuildDataFileIfNeed during the FillUI
                // call below.
                if (oodple4Remove != null && oodple4Remove.Count > 0)
                {
                    RemoveParamsByFileParamsInfo(oodple4Remove, _nmdfiIn);
                }

                if (oodple4RemoveOut != null && oodple4RemoveOut.Count > 0)
                {
                    RemoveParamsByFileParamsInfo(oodple4RemoveOut, _nmdfiOut);
                }

                // FillUI reparses in_out.dat, rebuilds the value cache, prunes and refreshes the
                // templates, and redraws both lists.
                FillUI(_mi);

                if (!_bSuspendUpdateFileControll)
                {
                    _projInfo.RaiseOnNeedUpdateWatchFilesList();
                }

                FireProjInfoChanged();
            }
            finally
            {
                // The one-shot options are reset on every exit path, so a later Load click uses
                // the defaults; _required_format is not among them.
                _pbLoad_Click = false;

                _bFullUpate = true;
                _bSuspendUpdateFileControll = false;
                _skipUserGUISetStep = false;
            }
        }

        /// <summary>
        /// Compares one data file's parameters with the new names, and a missing file counts as
        /// compatible. If some are missing, a Yes/No box lists them: Yes returns true with the list
        /// for removal, and No returns false to abort the load. With none missing, the out list
        /// stays null.
        /// </summary>
        private bool CheckParamsCompatibility(string[] sParams, nmDataFileInfo dfi, ListView lv, out List<nmFileParamInfo> outOfDateParameters)
        {
            outOfDateParameters = null;

            if (dfi == null)
            {
                return true;
            }

            List<nmFileParamInfo> OODL = GetOutOfDateParametersList(dfi, sParams);

            if (OODL.Count > 0)
            {
                string sOOP = "";
                foreach (nmFileParamInfo fpi in OODL)
                {
                    sOOP = sOOP + fpi.Name + "\n";
                }

                if (System.Windows.Forms.MessageBox.Show(this, "В загружаемом проекте КОМПАС-3D не найдены параметры данной модели:\n" +
                    sOOP +
                    "Можно: удалить эти параметры из дерева проектной информации (Да), прервать загрузку проекта КОМПАС-3D(Нет)", "Несовместимые параметры",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    outOfDateParameters = OODL;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// For each parameter, collects the index of the first row whose text equals the
        /// parameter's cleaned reference-point name.
        /// </summary>
        private void RemoveIOSOParamsByList(nmDataFileInfo file, List<nmFileParamInfo> params2Remove, ListView lv)
        {
            List<int> lstRemove = new List<int>();

            for (int i = 0; i < params2Remove.Count; i++)
            {
                string sSWParamName = SWParamNameByIOSOParam(file, params2Remove[i]);
                for (int j = 0; j < lv.Items.Count; j++)
                {
                    if (sSWParamName == lv.Items[j].Text)
                    {
                        lstRemove.Add(j);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the reference-point name of a parameter, trimmed and with every '=' removed; for
        /// example, " d1= " trims to "d1=" and becomes "d1".
        /// </summary>
        private string SWParamNameByIOSOParam(nmDataFileInfo dfi, nmFileParamInfo selectedParam)
        {
            return dfi.RefPoints.Item(selectedParam.RefPointID).Name.Trim().Replace("=", "");
        }

        /// <summary>
        /// Returns the parameters of oldFile whose cleaned reference-point name matches none of the
        /// new names, ignoring case. A null or empty name list marks every parameter stale.
        /// Example: "Part1\d1" matches "part1\D1".
        /// </summary>
        private List<nmFileParamInfo> GetOutOfDateParametersList(nmDataFileInfo oldFile, string[] sSWNewParams)
        {
            List<nmFileParamInfo> oodple = new List<nmFileParamInfo>();
            foreach (nmFileParamInfo fpi in oldFile.Params)
            {
                string sCurParamName = SWParamNameByIOSOParam(oldFile, fpi);
                bool bIsCurFound = false;
                if (sSWNewParams != null && sSWNewParams.Length > 0)
                {
                    for (int i = 0; i < sSWNewParams.Length; i++)
                    {
                        if (sSWNewParams[i].ToLower() == sCurParamName.ToLower())
                        {
                            bIsCurFound = true;
                            break;
                        }
                    }
                }

                if (!bIsCurFound)
                {
                    oodple.Add(fpi);
                }
            }

            return oodple;
        }

        /// <summary>
        /// Creates a data file with UTF-8 encoding, a fresh ID and an empty template, placed in the
        /// directory of the model's LocalPath.
        /// </summary>
        private nmDataFileInfo CreateDataFile(string sName, string sFileName)
        {
            return new nmDataFileInfo()
            {
                Encoding = nmFileEncoding.UTF8,
                LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName,
                Name = sName,
                ID = _projInfo.IdNew(),
                FileTempate = ""
            };
        }

        private void tbProjectName_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only ParamDesc payloads from the project tree are accepted, and only as a copy.
        /// </summary>
        private void lvFoundInParams_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ParamDesc)))
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }
            e.Effect = DragDropEffects.None;
        }

        private void tvNXProjectTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Get the node that the user has selected.
            TreeNode node = e.Item as TreeNode;
            // Only parameter nodes can be dragged
            if (node.Tag == null) return;

            // ParamDesc is a struct, so it travels boxed in the drag data, and DragDrop unboxes it
            // with GetData(typeof(ParamDesc)).
            ParamDesc dsc = (ParamDesc)node.Tag;
            // Start the drag-and-drop operation with the parameter description.
            DoDragDrop(dsc, DragDropEffects.Copy);
        }

        /// <summary>
        /// Finds the reference point by name at index 0, then the first parameter pointing at its
        /// ID. It returns null when either one is missing.
        /// </summary>
        private nmFileParamInfo FindParameterByRefPointString(string sRefPointString, nmDataFileInfo nmdfi)
        {
            nmRefPoint nmrp = nmdfi.RefPoints.Item(sRefPointString, 0);
            if (nmrp == null)
            {
                return null;
            }

            for (int i = 0; i < nmdfi.Params.Count; i++)
            {
                if (nmdfi.Params.GetItem(i).RefPointID == nmrp.ID)
                {
                    return nmdfi.Params.GetItem(i);
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a dragged tree parameter to in.dat or out.dat. It is refused with a message when it
        /// is formula-driven (empty template), already used in either file, or a mass property
        /// dropped on the input list. Otherwise the record is appended to the target template, and
        /// an output record is also copied into in.dat with an OUT| prefix. A parameter with a new
        /// reference point is then built, and subscribers may veto it before it joins the file and
        /// the list.
        /// </summary>
        private void AddParameter(string sParamName, string sParamTemplate, nmDataFileInfo nmdfi, ListView lv)
        {
            if ("" == sParamTemplate)
            {
                nmwc.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg4, sParamName, sParamName),
                    nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);

                return;
            }

            char[] cs = new char[] { '|' };
            string[] sa = sParamTemplate.Split(cs, StringSplitOptions.RemoveEmptyEntries);

            string sType = sa[0];
            string sRefPointName = sa[1];
            string sValue = sa[2];

            // Both files are searched, so one reference point can feed only one parameter. Both
            // _nmdfiIn and _nmdfiOut exist after a finished load.
            nmFileParamInfo fpi = FindParameterByRefPointString(sRefPointName, _nmdfiIn);

            if (fpi != null)
            {
                nmwc.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg1, sParamName, fpi.Name),
                    nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }

            fpi = FindParameterByRefPointString(sRefPointName, _nmdfiOut);

            if (fpi != null)
            {
                nmwc.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg2, sParamName, fpi.Name),
                    nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }

            //если MP - только в out
            if ("MP" == sType && _nmdfiIn == nmdfi)
            {
                nmwc.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg3, sParamName),
                    nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);

                return;
            }

            if (nmdfi.FileTempate == "")
            {
                nmdfi.FileTempate = sParamTemplate;
            }
            else
            {
                nmdfi.FileTempate = nmdfi.FileTempate + "\r\n" + sParamTemplate;
            }
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);

            if (_nmdfiOut == nmdfi)
            {
                if (_nmdfiIn.FileTempate == "")
                {
                    _nmdfiIn.FileTempate = sParamTemplate;
                }
                else
                {
                    _nmdfiIn.FileTempate = _nmdfiIn.FileTempate + "\r\nOUT|" + sParamTemplate;
                }
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
            }

            //Добавляем в параметры модели
            // The loaded values use "." as the decimal separator, as the loading thread does, so
            // they are read in the invariant culture.
            nmFileParamFormatType fft = nmFileTypeDetector.FileParamTypeDetect(sValue, CultureInfo.InvariantCulture);
            // A value whose type cannot be detected is treated as text.
            if (fft == nmFileParamFormatType.ffUnknown)
            {
                fft = nmFileParamFormatType.ffText;
            }

            ParsedParam pp = new ParsedParam();
            pp.sRefPointName = sRefPointName;
            pp.FormatType = fft;
            pp.sName = sParamName;
            pp.sValue = sValue;
            pp.sDesc = "";

            pp.ParamType = _nmdfiIn == nmdfi ? nmFileParamType.ftInput : nmFileParamType.ftOutput;

            // AddParam has already registered the reference point. On a veto, the record and the
            // reference point stay until the next RebuildDataFileIfNeed drops them, because no
            // parameter points at them.
            nmFileParamInfo nmfpi = AddParam(nmdfi, pp);
            if (!RaiseBeforeAddParam(nmdfi, nmfpi))
                return;

            nmdfi.Params.Add(nmfpi);
            RaiseAfterAddParam(nmdfi, nmfpi);

            AddParamToLv(sParamTemplate, lv);
        }

        /// <summary>
        /// Builds a parameter for one record and registers a new reference point for it in the
        /// file. The parameter uses key positioning on that reference point, field 2 and "|" as
        /// separator, which matches the TYPE|refpoint|value records. Input datetime values are also
        /// kept as predefined values.
        /// </summary>
        private nmFileParamInfo AddParam(nmDataFileInfo nmdfi, ParsedParam param)
        {
            nmRefPoint rp = new nmRefPoint();

            rp.Name = param.sRefPointName;
            rp.Index = 0;
            rp.ID = _projInfo.IdNew();

            nmdfi.RefPoints.Add(rp);

            nmFileParamInfo fpi = FileParamInfoDefault();

            fpi.PosType = nmFileParamPosType.fpKey;
            fpi.Format.FormatType = param.FormatType;
            fpi.Format.Length = 9;
            fpi.Format.Precision = 4;
            fpi.RefPointID = rp.ID;
            fpi.LineNumber = -1;
            fpi.FieldNumber = 2;
            fpi.StartColumn = 0;
            fpi.Separator = "|";
            fpi.Type = param.ParamType;
            if (fpi.Type == nmFileParamType.ftInput && nmFileParamFormatType.ffDatetime == param.FormatType)
            {
                fpi.PredefinedValue = param.sValue;
            }

            fpi.Name = param.sName;

            fpi.Description = param.sDesc;

            double dbl;
            // The value is read in the invariant culture, as its type is, so "25.5" parses on a
            // locale with ',' as decimal separator too.
            if (double.TryParse(param.sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dbl))
            {
                fpi.defaultValue = dbl;
            }

            return fpi;
        }

        /// <summary>
        /// Resets a parameter to defaults and gives it a new project ID on each call. AddParam then
        /// overrides positioning, format and type.
        /// </summary>
        protected void FileParamInfoInit(nmFileParamInfo nmfpi)
        {
            nmfpi.PosType = nmFileParamPosType.fpLine;

            nmfpi.Format.FormatType = nmFileParamFormatType.ffText;
            nmfpi.Format.LeadingPlus = false;
            nmfpi.Format.LeftJustify = false;
            nmfpi.Format.Length = 0;
            nmfpi.Format.Precision = 0;

            nmfpi.ID = _projInfo.IdNew();
            nmfpi.RefID = 0;
            nmfpi.LineNumber = 0;
            nmfpi.Type = nmFileParamType.ftInput;
            nmfpi.Name = "";
            nmfpi.RefPointID = 0;
            nmfpi.Separator = nmMUI.nmMUISupport.nmProjSettingsDefaultParamSeparator;
            nmfpi.TrimField = true;
            nmfpi.FieldNumber = 0;
            nmfpi.StartColumn = 0;
        }

        protected nmFileParamInfo FileParamInfoDefault()
        {
            nmFileParamInfo fpi = new nmFileParamInfo();
            FileParamInfoInit(fpi);
            return fpi;
        }

        /// <summary>
        /// Drops on either list share this handler, and sender decides between in.dat and out.dat.
        /// </summary>
        private void lvFoundInParams_DragDrop(object sender, DragEventArgs e)
        {
            ParamDesc pd = (ParamDesc)e.Data.GetData(typeof(ParamDesc));

            if (sender == lvFoundInParams)
            {
                AddParameter(pd.sName, pd.sTemplate, _nmdfiIn, lvFoundInParams);
            }

            if (sender == lvFoundOutParams)
            {
                AddParameter(pd.sName, pd.sTemplate, _nmdfiOut, lvFoundOutParams);
            }

            EnableButtonsInGUI();
        }

        /// <summary>
        /// _prevAddParam holds the additional params last applied; the geometry helper and
        /// UpdateGeometryFiles compare new values against it. _apNewParams holds the params chosen
        /// during the last load.
        /// </summary>
        private AdditCMPSParams _prevAddParam;
        private AdditCMPSParams _apNewParams;

        /// <summary>
        /// Edits the additional params of a loaded model. The current in.dat values become the
        /// previous state and the dialog edits them. On OK, in.dat's service records are rewritten,
        /// the geometry output files are updated and the UI is refreshed.
        /// </summary>
        private void pbParams_Click(object sender, EventArgs e)
        {
            if (_mi == null)
            {
                return;
            }

            if (_nmdfiIn == null)
            {
                return;
            }

            if (_nmdfiIn.FileTempate == null || _nmdfiIn.FileTempate.Length <= 0)
            {
                return;
            }

            dlgKOMPASParams dlg = new dlgKOMPASParams();
            {
                _prevAddParam = ReadAdditionalParamsData();
                dlg.Params = _prevAddParam;
                dlg.Model = _mi;
                dlg.GuiRecivePort = iGuiRecivePort;
                
                if (DialogResult.OK != dlg.ShowDialog(this))
                {
                    return;
                }

                WriteAdditionalParamsData(ref _nmdfiIn.FileTempate, dlg.Params);
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);

                // The current name is passed as the old one, so the old screenshot path resolves
                // in the same directory.
                UpdateGeometryFiles(tbProjectName.Text);
                FillUI(_mi);
            }
        }

        /// <summary>
        /// Makes sure each enabled geometry format has an output data file at its current path. It
        /// then hands the screenshot flag, new path, display name and old path to the safe-file
        /// helper. Example: project "C:\p\gear.m3d" with screenshot "gear.png" gives the new path
        /// "C:\p\gear.png" and the display name "p\gear.png". At the end the parsed params become
        /// the previous state.
        /// </summary>
        private void UpdateGeometryFiles(string sOldProjectName)
        {
            AdditCMPSParams parseParams = ReadAdditionalParamsData();

            if (parseParams.bSaveIGES_mode)
            {
                UpdateGeometryFile("IGES output", parseParams.sIGESFilePath);
            }

            if (parseParams.bSaveSTEP_mode)
            {
                UpdateGeometryFile("STEP output", parseParams.sSTEPFilePath);
            }

            if (parseParams.bSaveSTL_mode)
            {
                UpdateGeometryFile("STL output", parseParams.sSTLFilePath);
            }

            if (parseParams.bSaveVRML_mode)
            {
                UpdateGeometryFile("VRML output", parseParams.sVRMLFilePath);
            }

            if (parseParams.bSaveC3D_mode)
            {
                UpdateGeometryFile("C3D output", parseParams.sC3DFilePath);
            }

            string sNewFilePath = string.IsNullOrWhiteSpace(parseParams.sScreenShootFileName) ? "" : Path.GetDirectoryName(tbProjectName.Text) + "\\" + parseParams.sScreenShootFileName;
            string sDisplayRealFileName = string.IsNullOrWhiteSpace(parseParams.sScreenShootFileName) ? "" : Path.Combine(Path.GetFileName(Path.GetDirectoryName(sNewFilePath)), parseParams.sScreenShootFileName);
            string sOldFilePth = string.IsNullOrWhiteSpace(_prevAddParam.sScreenShootFileName) ? "" : Path.GetDirectoryName(sOldProjectName) + "\\" + _prevAddParam.sScreenShootFileName;

            IntegratorSafeFileHelper.UpdateSafeFile(_mi, parseParams.bSaveScreenShoot, sNewFilePath, sDisplayRealFileName, sOldFilePth);

            _prevAddParam = parseParams;
        }

        /// <summary>
        /// Finds the output data file for one geometry format through its path in in.dat's service
        /// records. It returns null for other formats, when no file matches, or when reading fails.
        /// </summary>
        public nmDataFileInfo GetGeometryFile(nmProjInfo.geometry_formats format)
        {
            try
            {
                AdditCMPSParams parseParams = ReadAdditionalParamsData();

                if (format == geometry_formats.vrlm)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, parseParams.sVRMLFilePath);
                }
                if (format == geometry_formats.iges)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, parseParams.sIGESFilePath);
                }
                if (format == geometry_formats.step)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, parseParams.sSTEPFilePath);
                }
                if (format == geometry_formats.stl)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, parseParams.sSTLFilePath);
                }
                if (format == geometry_formats.c3d)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, parseParams.sC3DFilePath);
                }
            }
            catch(Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// An existing file only has its path moved next to the module executable. A missing file
        /// is created, added to the outputs and announced.
        /// </summary>
        private void UpdateGeometryFile(string sIOSOName, string sRealPath)
        {
            nmDataFileInfo nmdfi = IntegratorSafeFileHelper.FindGeometryFile(_mi, sRealPath);
            if (nmdfi == null)
            {
                nmdfi = CreateOutGeometryDataFile(sIOSOName, sRealPath);
                _mi.OutFiles.Add(nmdfi);
                RaiseAfterAddDataFile(_mi, false, nmdfi);
                return;
            }
            nmdfi.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sRealPath;
        }



        /// <summary>
        /// Geometry outputs are created with binary encoding.
        /// </summary>
        private nmDataFileInfo CreateOutGeometryDataFile(string sName, string sFileName)
        {
            return new nmDataFileInfo()
            {
                Encoding = nmFileEncoding.Binary,
                LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName,
                Name = sName,
                ID = _projInfo.IdNew(),
                FileTempate = ""
            };
        }


        /// <summary>
        /// Parses in.dat's service records from its line cache. Split keeps empty fields, so the
        /// path stays at index 2, and any flag other than "0" counts as on. Example:
        /// "IGES|1|gear.igs" turns IGES on with path gear.igs, while "STEP|0|" leaves STEP off with
        /// an empty path. Parameter records are ignored, and missing service records keep the
        /// values of a new AdditCMPSParams.
        /// </summary>
        private AdditCMPSParams ReadAdditionalParamsData()
        {
            AdditCMPSParams cmps = new AdditCMPSParams();
            char[] cArr = new char[] { '|' };

            int iCurLinesCnt = _nmdfiIn.LinesCash.Lines.Count;

            string sParamType;

            for (int i = 0; i < iCurLinesCnt; i++)
            {
                string sRecord = _nmdfiIn.LinesCash.Lines.Line(i);

                string[] tmpArr = sRecord.Split(cArr);
                // A line with one field carries no value.
                if (tmpArr.Length <= 1)
                {
                    continue;
                }

                sParamType = tmpArr[0];
                switch (sParamType)
                {
                    case "FILE":
                        cmps.sProjectFileName = tmpArr[1];
                        break;

                    case "SAVE_PROJECT":
                        cmps.bUseSaveProject_mode = ("0" == tmpArr[1] ? false : true);
                        break;

                    case "IGNORE_WARNING":
                        cmps.bIgnoreWarning = ("0" == tmpArr[1] ? false : true);
                        break;


                    case "IGES":
                        cmps.bSaveIGES_mode = ("0" == tmpArr[1] ? false : true);
                        cmps.sIGESFilePath = tmpArr[2];
                        break;

                    case "STEP":
                        cmps.bSaveSTEP_mode = ("0" == tmpArr[1] ? false : true);
                        cmps.sSTEPFilePath = tmpArr[2];
                        break;

                    case "C3D":
                        cmps.bSaveC3D_mode = ("0" == tmpArr[1] ? false : true);
                        cmps.sC3DFilePath = tmpArr[2];
                        break;

                    case "STL":
                        cmps.bSaveSTL_mode = ("0" == tmpArr[1] ? false : true);
                        cmps.sSTLFilePath = tmpArr[2];
                        break;

                    case "VRML":
                        cmps.bSaveVRML_mode = ("0" == tmpArr[1] ? false : true);
                        cmps.sVRMLFilePath = tmpArr[2];
                        break;

                    case "SCREENSHOOT":
                        cmps.bSaveScreenShoot = ("0" == tmpArr[1] ? false : true);
                        cmps.sScreenShootFileName = tmpArr[2];
                        break;
                }
            }
            cmps.bIsInited = true;
            return cmps;
        }

        /// <summary>
        /// Rebuilds an in.dat template in three steps. First the geometry helper compares the new
        /// and previous params and may remove output files. Then nine service records are written
        /// in fixed order, with paths only for enabled formats; for example, IGES off gives
        /// "IGES|0|". Finally every OUT, D, P and MP record from in.dat's line cache is appended.
        /// The source is the line cache, not sFileTemplate, so the cache must match the template on
        /// entry.
        /// </summary>
        private void WriteAdditionalParamsData(ref string sFileTemplate, AdditCMPSParams swParams)
        {
            IntegratorSafeFileHelper.RemoveGeometryFilesIfNeed(_mi, ref swParams, ref _prevAddParam, RaiseDoRemoveOutDataFile, RaiseCheckBeforeChangeProjSettings, !_skipUserGUISetStep);

            string sTMP = "FILE" + "|" + swParams.sProjectFileName + "\n";
            sTMP = sTMP + "SAVE_PROJECT" + "|" + (swParams.bUseSaveProject_mode ? "1\n" : "0\n");
            sTMP = sTMP + "IGES" + "|" + (swParams.bSaveIGES_mode ? "1" : "0") + "|" + (swParams.bSaveIGES_mode ? swParams.sIGESFilePath : "") + "\n";
            sTMP = sTMP + "STEP" + "|" + (swParams.bSaveSTEP_mode ? "1" : "0") + "|" + (swParams.bSaveSTEP_mode ? swParams.sSTEPFilePath : "") + "\n";
            sTMP = sTMP + "C3D" + "|" + (swParams.bSaveC3D_mode ? "1" : "0") + "|" + (swParams.bSaveC3D_mode ? swParams.sC3DFilePath : "") + "\n";
            sTMP = sTMP + "STL" + "|" + (swParams.bSaveSTL_mode ? "1" : "0") + "|" + (swParams.bSaveSTL_mode ? swParams.sSTLFilePath : "") + "\n";
            sTMP = sTMP + "VRML" + "|" + (swParams.bSaveVRML_mode ? "1" : "0") + "|" + (swParams.bSaveVRML_mode ? swParams.sVRMLFilePath : "") + "\n";
            sTMP = sTMP + "SCREENSHOOT" + "|" + (swParams.bSaveScreenShoot ? "1" : "0") + "|" + (swParams.bSaveScreenShoot ? swParams.sScreenShootFileName : "") + "\n";
            sTMP = sTMP + "IGNORE_WARNING" + "|" + (swParams.bIgnoreWarning ? "1\n" : "0\n");

            char[] cArr = new char[] { '|' };

            StringBuilder sb = new StringBuilder(sTMP);

         
            int iCurLinesCnt = (_nmdfiIn.LinesCash == null || _nmdfiIn.LinesCash.Lines == null) ? 0 : _nmdfiIn.LinesCash.Lines.Count;

            for (int i = 0; i < iCurLinesCnt; i++)
            {
                string sRecord = _nmdfiIn.LinesCash.Lines.Line(i);

                // Here empty fields are dropped, unlike in ReadAdditionalParamsData, because only
                // the record type matters.
                string[] tmpArr = sRecord.Split(cArr, StringSplitOptions.RemoveEmptyEntries);
                if (tmpArr.Length <= 1)
                {
                    continue;
                }

                // Old service records are skipped because fresh ones were written above, and
                // records of unknown type are dropped too.
                if (tmpArr[0] == "FILE" || tmpArr[0] == "OUT" || tmpArr[0] == "D" || tmpArr[0] == "P" || tmpArr[0] == "MP" ||
                    tmpArr[0] == "SAVE_PROJECT" ||
                    tmpArr[0] == "IGES" || tmpArr[0] == "STEP" || tmpArr[0] == "C3D" || tmpArr[0] == "VRML" || tmpArr[0] == "STL" ||
                    tmpArr[0] == "SCREENSHOOT" ||
                    tmpArr[0] == "IGNORE_WARNING")
                {
                    if (tmpArr[0] == "OUT" || tmpArr[0] == "D" || tmpArr[0] == "P" || tmpArr[0] == "MP")
                    {
                        sb.AppendLine(sRecord);
                    }
                }
            }

            sFileTemplate = sb.ToString();
        }

        /// Формирует структуру _apNewParams и возвращает строку дополнительных ключей запуска.
        private string GetNewAdditionalParamsData(bool bIsOldParamPresent, nmProjInfo.geometry_formats required_format, bool skipUserGUISetStep = false)
        {
            // Builds the additional params for a load and turns them into module keys. With an
            // existing in.dat, the old format choices are kept but their file names follow the new
            // project. Without one, screenshot and ignore-warning are on, and VRML is on unless
            // another format is required. A required format is always switched on.
            if (_mi == null)
            {
                return null;
            }

            AdditCMPSParams newParameters = new AdditCMPSParams();

            if (bIsOldParamPresent)
            {
                AdditCMPSParams oldParameters = ReadAdditionalParamsData();

                // Output names are the project name without extension plus a fixed extension; for
                // example, "C:\p\gear.m3d" gives "gear.stp".
                string sProjectFileNameWOE = Path.GetFileNameWithoutExtension(tbProjectName.Text);
                newParameters.sProjectFileName = tbProjectName.Text;
                newParameters.bUseSaveProject_mode = false;
                newParameters.bSaveIGES_mode = oldParameters.bSaveIGES_mode;
                newParameters.sIGESFilePath = oldParameters.bSaveIGES_mode ? sProjectFileNameWOE + ".igs" : "";
                newParameters.bSaveSTL_mode = oldParameters.bSaveSTL_mode;
                newParameters.sSTLFilePath = oldParameters.bSaveSTL_mode ? sProjectFileNameWOE + ".stl" : "";
                newParameters.bSaveScreenShoot = oldParameters.bSaveScreenShoot;
                newParameters.sScreenShootFileName = oldParameters.bSaveScreenShoot ? sProjectFileNameWOE + ".png" : "";
                newParameters.bSaveSTEP_mode = oldParameters.bSaveSTEP_mode;
                newParameters.sSTEPFilePath = oldParameters.bSaveSTEP_mode ? sProjectFileNameWOE + ".stp" : "";
                newParameters.bSaveVRML_mode = oldParameters.bSaveVRML_mode;
                newParameters.sVRMLFilePath = oldParameters.bSaveVRML_mode ? sProjectFileNameWOE + ".wrl" : "";
                newParameters.bSaveC3D_mode = oldParameters.bSaveC3D_mode;
                newParameters.sC3DFilePath = oldParameters.bSaveC3D_mode ? sProjectFileNameWOE + ".c3d" : "";
                newParameters.bIgnoreWarning = oldParameters.bIgnoreWarning;
                //для интерпретации использовать те файлы, что определены вычислителем
                if (required_format != geometry_formats.not_used)
                {
                    if (required_format == geometry_formats.step)
                    {
                        newParameters.bSaveSTEP_mode = true;
                        newParameters.sSTEPFilePath = sProjectFileNameWOE + ".stp";
                    }
                    if (required_format == geometry_formats.iges)
                    {
                        newParameters.bSaveIGES_mode = true;
                        newParameters.sIGESFilePath = sProjectFileNameWOE + ".igs";
                    }
                    if (required_format == geometry_formats.stl)
                    {
                        newParameters.bSaveSTL_mode = true;
                        newParameters.sSTLFilePath = sProjectFileNameWOE + ".stl";
                    }
                    if (required_format == geometry_formats.vrlm)
                    {
                        newParameters.bSaveVRML_mode = true;
                        newParameters.sVRMLFilePath = sProjectFileNameWOE + ".wrl";
                    }
                    if (required_format == geometry_formats.c3d)
                    {
                        newParameters.bSaveC3D_mode = true;
                        newParameters.sC3DFilePath = sProjectFileNameWOE + ".c3d";
                    }
                }
                newParameters.bIsInited = true;

            }
            else
            {
                string sProjectFileNameWOE = Path.GetFileNameWithoutExtension(tbProjectName.Text);
                newParameters.sProjectFileName = tbProjectName.Text;
                newParameters.bUseSaveProject_mode = false;
                newParameters.bSaveSTEP_mode = required_format == geometry_formats.step ? true : false;
                newParameters.sSTEPFilePath = (newParameters.bSaveSTEP_mode == true) ? sProjectFileNameWOE + ".stp" : "";
                newParameters.bSaveIGES_mode = required_format == geometry_formats.iges  ? true : false;
                newParameters.sIGESFilePath = (newParameters.bSaveIGES_mode == true) ? sProjectFileNameWOE + ".igs" : "";
                newParameters.bSaveSTL_mode = required_format == geometry_formats.stl ? true : false;
                newParameters.sSTLFilePath = (newParameters.bSaveSTL_mode == true) ? sProjectFileNameWOE + ".stl" : "";
                newParameters.bSaveC3D_mode = required_format == geometry_formats.c3d ? true : false;
                newParameters.sC3DFilePath = (newParameters.bSaveC3D_mode == true) ? sProjectFileNameWOE + ".c3d" : "";
                newParameters.bSaveScreenShoot = true;
                newParameters.bIgnoreWarning = true;
                newParameters.sScreenShootFileName = sProjectFileNameWOE + ".png";
                if (required_format == geometry_formats.vrlm || required_format == geometry_formats.not_used)
                {
                    newParameters.bSaveVRML_mode = true;
                    newParameters.sVRMLFilePath = sProjectFileNameWOE + ".wrl";
                }
                else
                {
                    newParameters.bSaveVRML_mode = false;
                    newParameters.sVRMLFilePath = "";
                }
                newParameters.bIsInited = true;
            }
            
            //для интерпретации c Excel создание неинтерактивное
            if (required_format == geometry_formats.not_used && !skipUserGUISetStep) //ответ, что расчет идет без нашего участия
            {
                // Only interactive loads show the dialog. This method runs on the loading thread,
                // so the dialog is shown on the UI thread through Invoke when that is required.
                // Cancel returns null and stops the load.
                dlgKOMPASParams dlg = new dlgKOMPASParams();
                {
                    dlg.Params = newParameters;
                    dlg.Model = _mi;
                    dlg.GuiRecivePort = iGuiRecivePort;

                    var dr = DialogResult.Cancel;
                  
                    if (this.InvokeRequired)
                        this.Invoke(new MethodInvoker(() => { dr = dlg.ShowDialog(this); }));
                    else
                        dr = dlg.ShowDialog(this);

                    if (DialogResult.OK != dr)
                        return null;

                    _apNewParams = dlg.Params;
                }
            }
            else
            {
                _apNewParams = newParameters;
            }
            
             // Keys are appended in a fixed order. Example: a new model with STEP required yields
             // ` /STP="gear.stp" /IMG="gear.png" /IGW`.
             string bstrAddParam = "";

            if (_apNewParams.bSaveIGES_mode)
            {
                bstrAddParam = bstrAddParam + " /IGES=\"" + _apNewParams.sIGESFilePath + "\"";
            }
            if (_apNewParams.bSaveSTL_mode)
            {
                bstrAddParam = bstrAddParam + " /STL=\"" + _apNewParams.sSTLFilePath + "\"";
            }
            if (_apNewParams.bSaveSTEP_mode)
            {
                bstrAddParam = bstrAddParam + " /STP=\"" + _apNewParams.sSTEPFilePath + "\"";
            }
            if (_apNewParams.bSaveVRML_mode)
            {
                bstrAddParam = bstrAddParam + " /VRML=\"" + _apNewParams.sVRMLFilePath + "\"";
            }
            if (_apNewParams.bSaveC3D_mode)
            {
                bstrAddParam = bstrAddParam + " /C3D=\"" + _apNewParams.sC3DFilePath + "\"";
            }
            if (_apNewParams.bSaveScreenShoot)
            {
                bstrAddParam = bstrAddParam + " /IMG=\"" + _apNewParams.sScreenShootFileName + "\"";
            }
            if (_apNewParams.bIgnoreWarning)
            {
                bstrAddParam = bstrAddParam + " /IGW";
            }

            return bstrAddParam;
        }

        /// <summary>
        /// Deletes the selected parameters of both lists. The tags are copied first, then removal
        /// works on the data files, and one after-remove event goes out per file. FillUI rebuilds
        /// the lists, and its RebuildDataFileIfNeed drops the records of removed parameters along
        /// with the OUT| copies of output ones.
        /// </summary>
        private void pbDeleteParams_Click(object sender, EventArgs e)
        {
            try
            {
                m_RedrawDriver.SetRedraw(false);
                List<string> la4DeleteInGroup = new List<string>();
                if (lvFoundInParams.SelectedItems.Count > 0)
                {
                    for (int i = 0; i < lvFoundInParams.SelectedItems.Count; i++)
                    {
                        string tag = (string)(lvFoundInParams.SelectedItems[i].Tag);
                        la4DeleteInGroup.Add(tag);
                    }
                }
                List<string> la4DeleteOutGroup = new List<string>();
                if (lvFoundOutParams.SelectedItems.Count > 0)
                {
                    for (int i = 0; i < lvFoundOutParams.SelectedItems.Count; i++)
                    {
                        string tag = (string)(lvFoundOutParams.SelectedItems[i].Tag);
                        la4DeleteOutGroup.Add(tag);
                    }
                }

                for (int i = 0; i < la4DeleteInGroup.Count; i++)
                {
                    RemoveParam(la4DeleteInGroup[i], _nmdfiIn);
                }
                RaiseAfterRemoveParam(_nmdfiIn, null, false);

                for (int i = 0; i < la4DeleteOutGroup.Count; i++)
                {
                    RemoveParam(la4DeleteOutGroup[i], _nmdfiOut);
                }
                RaiseAfterRemoveParam(_nmdfiOut, null, false);

                EnableButtonsInGUI();
                FillUI(_mi);

            }
            finally
	        {
                m_RedrawDriver.SetRedraw(true);
            }
        }

        private void EnableButtonsInGUI()
        {
            // The delete button is on while either list has a selection.
            pbDeleteParams.Enabled = lvFoundInParams.SelectedIndices.Count > 0 || lvFoundOutParams.SelectedIndices.Count > 0;
        }

        /// <summary>
        /// Field 1 of the row's record is the reference-point name.
        /// </summary>
        private void RemoveParam(string sParamTemplate, nmDataFileInfo nmdfi)
        {
            char[] cs = new char[] { '|' };
            string[] sa = sParamTemplate.Split(cs, StringSplitOptions.RemoveEmptyEntries);
            string sRefPointName = sa[1];

            RemoveParamByRefPointName(sRefPointName, nmdfi);
        }

        private void RemoveParamByRefPointName(string sRefPointName, nmDataFileInfo nmdfi)
        {
            nmFileParamInfo fpi = FindParameterByRefPointString(sRefPointName, nmdfi);
            RemoveParamByFileParamInfo(fpi, nmdfi);
        }

        /// <summary>
        /// Removes one parameter and its reference point once subscribers agree. The template
        /// record stays for RebuildDataFileIfNeed to drop.
        /// </summary>
        private void RemoveParamByFileParamInfo(nmFileParamInfo param, nmDataFileInfo nmdfi)
        {
            if (!RaiseBeforeRemoveParam(nmdfi, param))
                return;

            nmdfi.Params.Remove(param);

            nmRefPoint rp = nmdfi.RefPoints.Item(param.RefPointID);
            int idxRP = nmdfi.RefPoints.IndexOf(rp);
            nmdfi.RefPoints.RemoveAt(idxRP);
        }

        /// <summary>
        /// Removes a list of parameters from one file with redraw off, sends one after-remove
        /// event, and always returns true.
        /// </summary>
        private bool RemoveParamsByFileParamsInfo(List<nmFileParamInfo> fpis, nmDataFileInfo nmdfi)
        {
            try
            {
                m_RedrawDriver.SetRedraw(false);
                for (int i = 0; i < fpis.Count; i++)
                {
                    RemoveParamByFileParamInfo(fpis[i], nmdfi);
                }
                RaiseAfterRemoveParam(nmdfi, null, false);

                EnableButtonsInGUI();
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }
            return true;
        }

        private void lvFoundInParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
        }

        private void tsbExpandAll_Click(object sender, EventArgs e)
        {
            tvNXProjectTree.ExpandAll();
        }

        private void tsbCollapseAll_Click(object sender, EventArgs e)
        {
            tvNXProjectTree.CollapseAll();
        }

        /// <summary>
        /// The button's checked state is flipped here by hand. The tree is then rebuilt from the
        /// cached XML with dimension nodes shown or hidden.
        /// </summary>
        private void tsbShowDim_Click(object sender, EventArgs e)
        {
            tsbShowDim.Checked = !tsbShowDim.Checked;
            if (_nmdfiInOut != null)
            {
                XDocument doc = GetCashedContent(_nmdfiInOut.FileTempate);
                BuildTree(doc, tvNXProjectTree);
                tbProjectName.Text = GetFullProjectName(doc);
            }
        }

        /// <summary>
        /// The delete button follows every selection change, but the tree follows only a single
        /// selection.
        /// </summary>
        private void lvFoundInParams_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableButtonsInGUI();

            if (lvFoundInParams.SelectedItems.Count != 1)
            {
                return;
            }

            SelectParamInTreeByListView(lvFoundInParams);
        }

        /// <summary>
        /// The row's Tag and the node's ParamDesc.sTemplate hold the same record, so they are
        /// matched as text after trimming the row's record. Formula nodes carry an empty template
        /// and never match.
        /// </summary>
        private void SelectParamInTreeByListView(ListView lv)
        {
            string sListTemplate = (string)lv.SelectedItems[0].Tag;
            TreeNode tn = FindTreeNodeByParamTemplate(sListTemplate.Trim(), tvNXProjectTree.Nodes);
            if (tn == null)
            {
                return;
            }
            tn.EnsureVisible();
            tvNXProjectTree.SelectedNode = tn;
        }

        /// <summary>
        /// Depth-first search, so the first match in tree order wins.
        /// </summary>
        private TreeNode FindTreeNodeByParamTemplate(string sparamTemplate, TreeNodeCollection Nodes)
        {
            foreach (TreeNode tn in Nodes)
            {
                if (tn.Tag != null && ((ParamDesc)tn.Tag).sTemplate == sparamTemplate)
                {
                    return tn;
                }
                TreeNode Ret = FindTreeNodeByParamTemplate(sparamTemplate, tn.Nodes);
                if (Ret != null)
                {
                    return Ret;
                }
            }

            return null;

        }

        private void lvFoundOutParams_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableButtonsInGUI();
            if (lvFoundOutParams.SelectedItems.Count != 1)
            {
                return;
            }

            SelectParamInTreeByListView(lvFoundOutParams);
        }

        private void lvFoundInParams_Click(object sender, EventArgs e)
        {

        }

        private void panel8_Paint(object sender, PaintEventArgs e)
        {

        }

        private void nmNetPicPreview_Load(object sender, EventArgs e)
        {
            
        }


    }

}
