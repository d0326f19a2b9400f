/*
 * Provides a WinForms control that links a Creo Parametric part or assembly to a model's data
 * files. It fetches an XML description of the project from a calculation machine, shows it as a
 * tree, and lets the user drag leaves into an input or output parameter list. Loading runs
 * GetInOutFile on a worker thread behind a modal wait dialog. pbLoad_Click then writes the "in",
 * "out" and "in_outparams" data files, and FillUI redraws everything from them. Each parameter
 * line has the form type|refpoint|value, and its reference point text ties it to an nmRefPoint and
 * an nmFileParamInfo in the same data file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

using iosoLog;

using nmMUI;


using nmNetworkTools;


using nmProjInfo;

using nmProjSettings;

using nmShared;

using nmSharedConst;

using nmWinControls;

namespace nmProjSettings.plugins.Creo_Parametric
{
    /// <summary>
    /// Keeps the model, its three data files and the parsed tree in shared fields. ProjInfoUpdate
    /// must supply the project before loading or adding parameters, because new IDs and run
    /// conditions come from it.
    /// </summary>
    public class nmCreoModel : UserControl
    {
        /// <summary>
        /// Plugin core that installs and runs the integration module on the calculation machine;
        /// its Started and CheckStatusError events are hooked in the constructor.
        /// </summary>
        iosoPluginCore _pluginCore = new iosoPluginCore("CreoModel");

        /// <summary>
        /// Port handed to dlgCreoParams in pbParams_Click.
        /// </summary>
        int iGuiRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;

        /// <summary>
        /// Template text produced by the worker thread; pbLoad_Click reads it only after the wait
        /// dialog has closed.
        /// </summary>
        string _sTemplateText = "";
        /// <summary>
        /// Result flag of the worker thread; StartCalcThreadFunc clears it first, so an exception
        /// leaves it false and pbLoad_Click stops.
        /// </summary>
        bool _bThreadingFuncRetVal = true;
        /// <summary>
        /// One modal wait dialog reused on every load; StartCalcThreadFunc closes it by setting its
        /// DialogResult.
        /// </summary>
        frmWaitLoadingDlg _Dlg = new frmWaitLoadingDlg();
        /// <summary>
        /// Full path of the Creo part or assembly file, set from the browse dialogs or from the
        /// projectFullPath attribute in FillUI. The worker thread uses it to build folder paths and
        /// command-line keys.
        /// </summary>
        string _sProjectPath = "";

        #region Project info, plugin fields

        /// <summary>
        /// Project that supplies new IDs through IdNew and RunConditions.IgnoreSchedule; null until
        /// ProjInfoUpdate is called.
        /// </summary>
        nmProjInfoCls _projInfo = null;

        /// <summary>
        /// Input data file "in": six fixed lines for the file name and export switches, then
        /// parameter lines, including mirrored output lines with an "OUT|" prefix.
        /// </summary>
        nmDataFileInfo  _nmdfiIn = null;
        /// <summary>
        /// Data file "in_outparams", whose template is the raw XML tree returned by the integration
        /// module.
        /// </summary>
        nmDataFileInfo  _nmdfiInOut = null;
        /// <summary>
        /// Output data file "out"; it starts with the single line "OUTPUT FILE|1" and grows as
        /// output parameters are dropped on its list.
        /// </summary>
        nmDataFileInfo _nmdfiOut = null;

        
        /// <summary>
        /// Current model; set by FillUI and needed by pbLoad_Click, GetInOutFile and
        /// CreateDataFile.
        /// </summary>
        nmModelInfo _mi = null;
        /// <summary>
        /// Parsed XML tree cached by GetContent; FillUI sets it to null so that a new template is
        /// parsed again.
        /// </summary>
        XDocument _docContent;

        #endregion
        
        public nmCreoModel()
        {
            // The controls must exist before InitTextValues assigns their localized captions.
            InitializeComponent();
            InitTextValues();
            // The Started handler always returns true, so CheckStatusError alone decides whether a
            // finished run counts as a success.
            _pluginCore.Started += new iosoCalcModelTransactionStarted(_pluginCore_Started);
            _pluginCore.CheckStatusError += new CheckStatusErrorEventHandler(_pluginCore_CheckStatusError);
        }

        /// <summary>
        /// Replaces the designer captions with localized strings from nmMUISupportForm.
        /// </summary>
        private void InitTextValues()
        {
            pbLoad.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbLoad_Text;
            label3.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label3_Text;
            pbParams.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbParams_Text;
            label2.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label2_Text;
            clUse.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_clUse_Text;
            clType.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_clType_Text;
            clValue.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_clValue_Text;
            label1.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label1_Text;
            columnHeader1.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader1_Text;
            columnHeader2.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader2_Text;
            columnHeader3.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader3_Text;
            pbDeleteParams.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbDeleteParams_Text;
            label4.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label4_Text;
            label5.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label5_Text;
        }

        /// <summary>
        /// Accepts every connection without further checks.
        /// </summary>
        bool _pluginCore_Started(object sender, nmNetworkTools.nmNtwrkClient client)
        {
            return true;
        }

        bool _pluginCore_CheckStatusError(object sender, string statusFileText, string logFileText)
        {
            return CheckStatusError(statusFileText, logFileText);
        }

        /// <summary>
        /// Decides a run's outcome from the texts of the status and log files. Empty status text
        /// reports the plugin core's last network error code. A status that trims to "0" is
        /// success, so "0\r\n" passes. Any other status shows the log text to the user, or the
        /// core's error code if the log is empty. Every path except "0" returns false.
        /// </summary>
        private bool CheckStatusError(string statusFileText, string logFileText)
        {
            if ((null == statusFileText) || (statusFileText.Length <= 0))
            { // нет статус файла с ошибками
                nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)_pluginCore.Core.Info.ErrorInfo.ErrCode, "status-file loading", null), nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef);
                return false;
            }

            // есть статус-файл

            if ("0" == statusFileText.Trim())
            {
                // нет ошибок в файле
                return true;
            }

            if ((null == logFileText) || (logFileText.Length <= 0))
            { // содержимое лог-файла нулевой длины
                nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)_pluginCore.Core.Info.ErrorInfo.ErrCode, "log-file loading", null), nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef);
                return false;
            }

            // есть ошибка в статус-файле  - информируем пользователя ( содержимое log-файла)
            ShowMessageBox(nmMUI.nmMUISupport.csIntegrModuleError + logFileText, nmMUI.nmMUISupport.csIntegrModuleErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        
        /// <summary>
        /// Shows a message box through nmShared.MTDelegate.Invoke; StartCalcThreadFunc calls this
        /// from the worker thread, while the other messages in this class go straight to
        /// nmMessageBox.
        /// </summary>
        private DialogResult ShowMessageBox(string sMessage, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return (DialogResult)nmShared.MTDelegate.Invoke(new ShowMessageBoxSafe_Delegate(ShowMessageBoxSafe),
                new object[] { sMessage, sCaption, buttons, icon });
        }

        /// <summary>
        /// Signature of ShowMessageBoxSafe, so it can be passed to MTDelegate.Invoke with an object
        /// array.
        /// </summary>
        public delegate DialogResult ShowMessageBoxSafe_Delegate(string sMessage,
            string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon);

        private DialogResult ShowMessageBoxSafe(string sMessage, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return nmMessageBox.Show(this, sMessage, sCaption, buttons, icon);
        }


        #region Events

        public event BeforeAddParamEventHandler hBeforeAddParam;
        /// <summary>
        /// Lets a subscriber veto adding fpiNew to nmdfi; with no subscriber the add goes ahead.
        /// The handler's result is cast to bool, so it must return one.
        /// </summary>
        public bool RaiseBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (null != hBeforeAddParam)
            {
                return (bool)nmShared.MTDelegate.Invoke(hBeforeAddParam, new object[] { nmdfi, fpiNew });
            }
            return true;
        }

        public event AfterAddParamEventHandler hAfterAddParam;
        /// <summary>
        /// Raised after the parameter is already in nmdfi.Params.
        /// </summary>
        public void RaiseAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (null != hAfterAddParam)
            {
                nmShared.MTDelegate.Invoke(hAfterAddParam, new object[] { nmdfi, fpiNew });
            }
        }

        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;
        /// <summary>
        /// Asked once per list before its selected parameters are removed; false skips that list
        /// only.
        /// </summary>
        public bool RaiseBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            if (null != hBeforeRemoveParams)
            {
                return (bool)nmShared.MTDelegate.Invoke(hBeforeRemoveParams, new object[] { nmdfi });
            }
            return true;
        }

        public event BeforeAddParamsEventHandler hBeforeAddParams;
        /// <summary>
        /// Returns true when nobody subscribes.
        /// </summary>
        public bool RaiseBeforeAddParams(nmDataFileInfo nmdfi)
        {
            if (null != hBeforeAddParams)
            {
                return (bool)nmShared.MTDelegate.Invoke(hBeforeAddParams, new object[] { nmdfi });
            }
            return true;
        }

        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;
        /// <summary>
        /// Checked by RemoveParam for each parameter; false keeps that parameter and its reference
        /// point.
        /// </summary>
        public bool RaiseBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
        {
            if (null != hBeforeRemoveParam)
            {
                return (bool)nmShared.MTDelegate.Invoke(hBeforeRemoveParam, new object[] { nmdfi, fpiRemove });
            }
            return true;
        }

        public event AfterRemoveParamEventHandler hAfterRemoveParam;
        /// <summary>
        /// bSkipUpdate is true for each single removal in RemoveParam. It is false for the closing
        /// call per file in pbDeleteParams_Click, where fpiRemove is null.
        /// </summary>
        public void RaiseAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipUpdate)
        {
            if (null != hAfterRemoveParam)
            {
                nmShared.MTDelegate.Invoke(hAfterRemoveParam, new object[] { nmdfi, fpiRemove, bSkipUpdate });
            }
        }

        public event AfterAddDataFileEventHandler hAfterAddDataFile;
        /// <summary>
        /// Raised by pbLoad_Click for each data file it creates, before the file is added to the
        /// model; bIsInFile is true for "in" and "in_outparams".
        /// </summary>
        public void RaiseAfterAddDataFile(nmModelInfo mi, bool bIsInFile, nmDataFileInfo nmdfi)
        {
            if (null != hAfterAddDataFile)
            {
                nmShared.MTDelegate.Invoke(hAfterAddDataFile, new object[] { mi, bIsInFile, nmdfi });
            }
        }

        public event AfterAddParamsEventHandler hAfterAddParams;
        /// <summary>
        /// Returns true when nobody subscribes.
        /// </summary>
        public bool RaiseAfterAddParams(nmDataFileInfo nmdfi)
        {
            if (null != hAfterAddParams)
            {
                return (bool)nmShared.MTDelegate.Invoke(hAfterAddParams, new object[] { nmdfi });
            }
            return true;
        }

        public event BeforeAddDataFileEventHandler hBeforeAddDataFile;
        /// <summary>
        /// Unlike the other Before raisers, this returns false when nobody subscribes, so
        /// pbLoad_Click then stops before creating or rewriting any data file. oParamNames receives
        /// the leaf names collected by the test BuildTree call.
        /// </summary>
        public bool RaiseBeforeAddDataFile(nmModelInfo mi, object oParamNames)
        {
            if (null != hBeforeAddDataFile)
            {
                return (bool)nmShared.MTDelegate.Invoke(hBeforeAddDataFile, new object[] { mi, oParamNames });
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Stores the reference only; the ref keyword does not change the caller's variable here.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _projInfo = nmpiProj;
        }

        /// <summary>
        /// Reverses the order of the backslash-separated parts and joins them with dots. Empty
        /// parts from doubled, leading or trailing backslashes are dropped, so an empty or
        /// all-backslash string gives an empty result.
        /// </summary>
        private string GetReverseName(string sTemplate)
        {// bd374\Default\asm -> asm.Default.bd374

            char[] colonSeparator = new char[] { '\\' };
            string[] stringSplit = sTemplate.Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
            string sRev = "";
            for (int i = 0; i < stringSplit.Length; i++)
            {
                if (0 == i)
                {
                    sRev = stringSplit[i];
                }
                else
                {
                    sRev = stringSplit[i] + "." + sRev;
                }
            }

            return sRev;
        }
        
        #region  (#1)
        
        /// <summary>
        /// Adds one template line of the form type|refpoint|value to the list, showing the reversed
        /// reference point as the name; e.g. "X|a\b|1.5" gives name "b.a", type "X", value "1.5".
        /// Lines whose first field is one of the fixed setting keys are not listed. Other lines
        /// need at least three non-empty fields, or indexing throws. The whole line is kept in Tag,
        /// which pbDeleteParams_Click later hands to RemoveParam.
        /// </summary>
        void AddParamToLv(string sParamTemplate, ListView lv)
        {
            char[] colonSeparator = new char[] { '|' };
            string[] stringSplit = sParamTemplate.Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
            if ((stringSplit[0] == "FILE")||
                (stringSplit[0] == "OUT")||
                (stringSplit[0] == "OUTPUT FILE")||
                (stringSplit[0] == "SAVE_PROJECT")||
                (stringSplit[0] == "VRML")||
                (stringSplit[0] == "IGES")||
                (stringSplit[0] == "PARASOLID")||
                (stringSplit[0] == "STLtext")||
                (stringSplit[0] == "STLbinary"))
            {// дополнительные параметры о которых не нужно сообщать в списке действующих параметров
                return;
            }
            string sType = stringSplit[0];
            string sName = GetReverseName(stringSplit[1]);
            string sValue = stringSplit[2];
            ListViewItem lvi = lv.Items.Add(sName);
            lvi.SubItems.Add(sType);
            lvi.SubItems.Add(sValue);
            lvi.Tag = sParamTemplate;
        }                
        
        #endregion
        
        /// <summary>
        /// Rebuilds a list view from a whole template, one item per '\n'-separated line; the split
        /// skips empty lines. EndUpdate runs in finally, so the control repaints again even if a
        /// line throws.
        /// </summary>
        void FillParamsListView(string sFileTemplates, ListView lv)
        {
            try
            {
                lv.BeginUpdate();
                lv.Items.Clear();
                char[] splitLines = new char[] { '\n' };
                string[] stringSplit = sFileTemplates.Split(splitLines, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < stringSplit.Length; i++)
                {
                    AddParamToLv(stringSplit[i], lv);
                }

            }
            finally
            {
                lv.EndUpdate();
            }
        }

        /// <summary>
        /// Drops parameter lines whose reference point no longer leads to a parameter in
        /// nmdfi.Params, for instance after RemoveParam. Lines with the fixed setting keys are
        /// always kept. For the out file, each dropped line is also removed from the in file, where
        /// it appears with an "OUT|" prefix.
        /// </summary>
        private void RebuildDataFileIfNeed(nmDataFileInfo nmdfi)
        {
            // если обнаружены переменные, за которыми нет ссылочных точек  - они удаляются
            // это происходит при вновь построенном дереве и переименованных переменных.
            string sNewFileParamTemplate = "";
            char[] splitLines = new char[] { '\n' };
            string[] stringSplit = nmdfi.FileTempate.Split(splitLines, StringSplitOptions.RemoveEmptyEntries);
            List<string> arrRebuildExtraParams = new List<string>();
            for (int i = 0; i < stringSplit.Length; i++)
            {
                string s = stringSplit[i];
                char[] colonSeparator = new char[] { '|' };
                string[] ss = s.Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
                // A line with fewer than two fields is left out of the rebuilt text.
                if (ss.Length < 2)
                {
                    continue;
                }
                if ((ss[0] == "OUT")||
                    (ss[0] == "FILE")||
                    (ss[0] == "OUTPUT FILE")||
                    (ss[0] == "SAVE_PROJECT")||
                    (ss[0] == "VRML")||
                    (ss[0] == "IGES")||
                    (ss[0] == "PARASOLID")||
                    (ss[0] == "STLtext")||
                    (ss[0] == "STLbinary"))
                {// дополнительные параметры - их выбрасывать не нужно
                    if ("" == sNewFileParamTemplate)
                    {
                        sNewFileParamTemplate = s;
                    }
                    else
                    {
                        sNewFileParamTemplate += "\n" + s;
                    }
                    continue;
                }
                string sRP = ss[1];
                // A parameter line survives only if its reference point still leads to a
                // parameter.
                nmFileParamInfo fpi = FindParameterByRefPointString(sRP, nmdfi);
                if (fpi != null)
                {
                    if ("" == sNewFileParamTemplate)
                    {
                        sNewFileParamTemplate = s;
                    }
                    else
                    {
                        sNewFileParamTemplate += "\n" + s;
                    }
                }
                else
                {
                    // The reference point may exist without a parameter; it is removed so it
                    // cannot match a later line.
                    nmRefPoint rp = nmdfi.RefPoints.Item(sRP, 0);
                    if (rp != null)
                    {
                        nmdfi.RefPoints.RemoveAt(nmdfi.RefPoints.IndexOf(rp));
                    }
                    // если этот параметр уйдет из out-файла
                    // вычищаем его и в in-файле
                    if (nmdfi == _nmdfiOut)
                    {
                        // AddParameter wrote the mirrored copy in the in file as "OUT|" followed
                        // by this line.
                        arrRebuildExtraParams.Add("OUT|" + s);
                    }
                }
            }

            // An equal length is taken to mean that no line was dropped, so the text and its line
            // cache are left as they are.
            if (sNewFileParamTemplate.Length == nmdfi.FileTempate.Length)
            {
                return;
            }

            nmdfi.FileTempate = sNewFileParamTemplate;
             // The line cache must follow every template change, since ReadAdditionalParamsData
             // and WriteAdditionalParamsData read lines and positions from it.
             nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);
            
            if ( arrRebuildExtraParams.Count > 0)
            {
                for( int i = 0; i < arrRebuildExtraParams.Count; i ++ )
                {
                    string sOut = arrRebuildExtraParams[i];
                    // Replace removes every occurrence of the mirrored text but leaves its line
                    // break behind; the splits in this class skip such empty lines.
                    _nmdfiIn.FileTempate = _nmdfiIn.FileTempate.Replace(sOut,"");
                }
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
            }
        }

        /// <summary>
        /// Reloads the whole UI from a model: the tree and project path come from "in_outparams",
        /// then the in and out files are cleaned by RebuildDataFileIfNeed and listed. The in file
        /// is handled first because cleaning the out file edits _nmdfiIn. A null mi leaves
        /// everything unchanged.
        /// </summary>
        public void FillUI(nmModelInfo mi)
        {
            if (null == mi) return;

            _mi = mi;
            
            _nmdfiInOut = mi.InFiles.GetItem("in_outparams");
            if (null != _nmdfiInOut)
            {
                // Clearing the cache makes GetContent parse this file's current template instead
                // of returning an older tree.
                _docContent = null;
                BuildTree(GetContent(_nmdfiInOut.FileTempate), tvCreoProjectTree, false);
                tbProjectName.Text = _sProjectPath = GetFullProjectName(GetContent(_nmdfiInOut.FileTempate));
            }
            else
            {
                tvCreoProjectTree.Nodes.Clear();
            }

            _nmdfiIn = mi.InFiles.GetItem("in");
            if (null != _nmdfiIn)
            {
                RebuildDataFileIfNeed(_nmdfiIn);
                FillParamsListView(_nmdfiIn.FileTempate, lvFoundInParams);
            }
            else
            {
                lvFoundInParams.Items.Clear();
            }

            _nmdfiOut = mi.OutFiles.GetItem("out");
            if (null != _nmdfiOut)
            {
                RebuildDataFileIfNeed(_nmdfiOut);
                FillParamsListView(_nmdfiOut.FileTempate, lvFoundOutParams);
            }
            else
            {
                lvFoundOutParams.Items.Clear();
            }

            pbParams.Enabled = ((_nmdfiIn != null) && (_nmdfiIn.FileTempate != null) && (_nmdfiIn.FileTempate.Length > 0));
            
            EnableButtonsInGUI();
        }

        /// <summary>
        /// Reads the projectFullPath attribute of the root element. A missing attribute throws,
        /// which is shown to the user and gives an empty string. A missing model or an empty
        /// in_outparams template also gives an empty string.
        /// </summary>
        private string GetFullProjectName(XDocument docContent)
        {
            if ((null == _mi) ||
                (null == _nmdfiInOut) ||
                (_nmdfiInOut.FileTempate == null) ||
                (_nmdfiInOut.FileTempate.Length <= 0))
            {
                return "";
            }
            try
            {
                return docContent.Root.Attribute("projectFullPath").Value;
            }
            catch (Exception ex)
            {
                nmMessageBox.Show(this, ex.Message);
            }

            return "";
        }

        #region Методы для работы с закладкой свойств
        public void ShowInParams(nmFileParamInfo selectedParam)
        {
        }

        public void ShowOutParams(nmFileParamInfo selectedParam )
        {
        }

        public void ShowAllUI()
        {
        }
        
        #endregion

        private void label6_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs on the worker thread that pbLoad_Click starts: GetInOutFile writes the template
        /// into _sTemplateText, and its success goes into _bThreadingFuncRetVal. Errors are
        /// reported through ShowMessageBox.
        /// </summary>
        protected void StartCalcThreadFunc()
        {// основная нагрузка в потоке: подключение по сети, запуск подключаемого модуля на машине - счётчике, 
            // создание папки с файлами расчётов и проч.подготовка расчётов:
            _bThreadingFuncRetVal = false;
            try
            {
                _bThreadingFuncRetVal = GetInOutFile(ref _sTemplateText);
            }
            catch (Exception ex)
            {
                ShowMessageBox(ex.Message, nmMUI.nmMUISupport.csIntegrModuleErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Setting DialogResult closes the modal wait dialog opened in pbLoad_Click. It is
                // posted to the UI thread, so it takes effect inside the dialog's message loop. The
                // results are handed over through _bThreadingFuncRetVal and _sTemplateText.
                BeginInvoke(new MethodInvoker(delegate { _Dlg.DialogResult = DialogResult.OK; }));
            }
        }
        
        // Копирует модуль в папку, в которой лежит проект,
        // если она отличается от папки модуля.
        private bool CheckProjectAndModulPath(ref nmModelInfo nmi, ref nmNtwrkClient nClnt, out string sErrMessage)
        {
            sErrMessage = "";
            // Both directories are lowercased before comparing, so paths that differ only in
            // letter case count as the same folder and nothing is copied.
            string sProjectDir = Path.GetDirectoryName(_sProjectPath).ToLower();
            string sCurModelPath = Path.GetDirectoryName(nmi.LocalPath).ToLower();

            if (sProjectDir == sCurModelPath)
            {// для файлов модели указана та же  папка, что и для файлов модулей
                return true;
            }

            string sCurrentCopyModelFullName = sCurModelPath + "\\" + nmMUI.nmMUISupport.cs_sCreoModelExeFileName;
            string sNewCopyModelFullName = sProjectDir + "\\" + nmMUI.nmMUISupport.cs_sCreoModelExeFileName;
           
  
         
            // пробуем загрузить exe - модуль на машину-счётчик
            if (!nClnt.CopyFile(1, sCurrentCopyModelFullName, sNewCopyModelFullName) ||
                (nClnt.LastErrorInfo.ErrCode != 0))
            {
                // A false result from CopyFile and a nonzero error code in LastErrorInfo both
                // count as failure; the message names the source and target paths.
                sErrMessage = nmMUI.nmMUISupport.cs_sCheckProjectAndModulPathErrorCopyFileMSG + sCurrentCopyModelFullName + nmMUI.nmMUISupport.cs_sCheckProjectAndModulPathToTheNewPathMSG + sNewCopyModelFullName;
                return false;
            }

            // After a successful copy the model points at the copy in the project folder.
            nmi.LocalPath = sNewCopyModelFullName;
            return true;
        }

        // Загружает из указанного пути имя файла с описанием входных и выходных параметров
        // из него же извлекается текст этих параметров и состояние галочки - использовать
        // "сохранить проект"
        private bool GetInOutFile(ref string sTemplateText)
        {

            // Asks the calculation machine over UDP for the module path registered under the model
            // type GUID; a valid answer replaces _mi.LocalPath. Only a timeout answer gets a
            // message; other errors and a null answer return false without one.
            PathRecordAnswerPacket path = udpRequestHelper.RecordRequest(_mi.ModelTypeGuid, _mi.IP, 20022, 20023, 500);
            if ((null != path) && !path.IsErrorPacket)
            {
                _mi.LocalPath = path.FilePath;
            }
            else
            {
                if ((null!=path)&&( path.ErrorCode == nmNetworkTools.nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT))
                {
                    nmMessageBox.ShowError(this, nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)nmNetworkLibErrCodes.errULANIncorrectAnswerTimeout, nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef, null), nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef);
                }
                return false;
            }

            // сбрасываю имена файлов перед обменом
            _pluginCore.ResetFileNamesToDefault();

            // полное имя файла для расчёта нужно формировать самостоятельно
            string sCalcParams = " /instl=\"" + _sProjectPath + "\"";

            // Installs the integration module with the /instl key pointing at the project file;
            // the run below starts only if this succeeds.
            bool bRes = _pluginCore.InstallIntegrationModule(_mi, _sProjectPath, sCalcParams,
                                 nmMUI.nmMUISupport.cs_sCreoModelExeFileName, _projInfo.RunConditions.IgnoreSchedule);
            if (!bRes)
            {
                // Installing error
                return false;
            }

            // From here on the module is expected next to the project file, so LocalPath is
            // rebuilt from the project folder.
            _mi.LocalPath = Path.GetDirectoryName(_sProjectPath) + "\\" + nmMUI.nmMUISupport.cs_sCreoModelExeFileName;

            Dictionary<string, string> arrRemoteFilesStreams = new Dictionary<string, string>();
            Dictionary<string, string> arrTemplateFilesStreams = new Dictionary<string, string>();

            // The model's run keys followed by /prj with the bare file name; e.g. project
            // "C:\p\a.asm" gives /prj="a.asm".
            sCalcParams = _mi.RunKeys + " /prj=\"" + Path.GetFileName(_sProjectPath) + "\"";
            string sPath = Path.GetDirectoryName(_sProjectPath) + "\\";
            // The template, log and status files are requested from the project folder; the call
            // below fills their empty contents.
            arrTemplateFilesStreams.Add(sPath + iosoPluginCore.FileNameCurrenName.Template, "");
            arrTemplateFilesStreams.Add(sPath + iosoPluginCore.FileNameCurrenName.Log, "");
            arrTemplateFilesStreams.Add(sPath + iosoPluginCore.FileNameCurrenName.Status, "");

            bool bResult = _pluginCore.GetInOutFile(_mi, _sProjectPath, sCalcParams, nmMUI.nmMUISupport.cs_sCreoModelExeFileName, arrRemoteFilesStreams, arrTemplateFilesStreams, "", nmFileEncoding.ocDOS, _projInfo.RunConditions.IgnoreSchedule);

            // This key must match the one added above exactly, or the indexer throws
            // KeyNotFoundException.
            sTemplateText = arrTemplateFilesStreams[sPath + iosoPluginCore.FileNameCurrenName.Template];

             return bResult;
        }

        /// <summary>
        /// Parses the XML only on the first call after _docContent is reset; later calls ignore
        /// sTreeRawContent and return the cached tree.
        /// </summary>
        XDocument GetContent(string sTreeRawContent)
        {
            if (null == _docContent)
            {
                _docContent = XDocument.Parse(sTreeRawContent);
            }
            return _docContent;
        }

        /// <summary>
        /// Element names in the XML tree that AddElem2Tree matches against; they are not localized.
        /// </summary>
        public class creoXMLNameConst
        { // не локализуемые имена в xml - дереве 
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
        /// Fills the tree from the root element, or with bIsTestCall only collects leaf names and
        /// leaves the control alone. Any exception, including one from a leaf name without '.', is
        /// shown to the user and gives null. EndUpdate is still called, so the tree is not left
        /// frozen.
        /// </summary>
        private string[] BuildTree(XDocument docContent, TreeView trwTree2Fill, bool bIsTestCall = false)
        {
            try
            {
               if (!bIsTestCall)
                {
                    trwTree2Fill.BeginUpdate();
                    trwTree2Fill.Nodes.Clear();
                }


                string[] sNames = AddElem2Tree(docContent.Root, null, trwTree2Fill, bIsTestCall);
                if (!bIsTestCall)
                {
                    trwTree2Fill.EndUpdate();
                    trwTree2Fill.ExpandAll();
                }
                return sNames;
            }
            catch (Exception ex)
            {
                if (!bIsTestCall)
                {
                    trwTree2Fill.EndUpdate();
                }
                nmMessageBox.Show(this, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Leaf payload stored in tree node Tags and dragged to the lists: sName is the full name
        /// attribute and sTemplate the in_outform line type|refpoint|value.
        /// </summary>
        private struct ParamDesc
        {
            public string sName;
            public string sTemplate;
        };

        /// <summary>
        /// Walks the child elements recursively, with dimension, Property and MProperty elements as
        /// leaves. A leaf is shown as the part of its name before the first '.', e.g. "d5.x" shows
        /// "d5"; in test mode its full name is collected instead. Dimensions and features count
        /// only when tsbShowDim is checked, in both modes. Project elements are skipped along with
        /// their children. When no node is made for an element, its children go to the tree root,
        /// since a null parent selects trwTree2Fill.Nodes.
        /// </summary>
        string[] AddElem2Tree(XElement elemCur, TreeNode parentNode,TreeView trwTree2Fill, bool bIsTestCall)
        {
            List<string> sResArray = new List<string>();
            IEnumerable<XElement> elems = elemCur.Elements();
            TreeNodeCollection nodes = (parentNode == null) ? trwTree2Fill.Nodes : parentNode.Nodes;
            foreach (XElement elem in elems)
            {
                TreeNode node = null;
                if ((elem.Name == creoXMLNameConst.DimensionName)
                   || (elem.Name == creoXMLNameConst.PropertyName)
                   || (elem.Name == creoXMLNameConst.massPropertyName))
                {/*dimension */
                    if (!((elem.Name == creoXMLNameConst.DimensionName)) ||
                        (tsbShowDim.Checked))
                    {
                        string sName = (string)(elem.Attribute("name").Value);
                        // IndexOf returns -1 for a name without '.', and Substring then throws.
                        string sAddName = sName.Substring(0, sName.IndexOf('.'));
                        if (!bIsTestCall)
                        {
                            node = nodes.Add(sAddName);
                            ParamDesc param = new ParamDesc();
                            param.sName = sName;
                            param.sTemplate = elem.Attribute("in_outform").Value;
                            node.Tag = param;
                        }
                        else
                        {
                            sResArray.Add(sName);
                        }
                    }
                    continue;
                }
                if (elem.Name == creoXMLNameConst.ProjectName)
                {/*parametric project*/
                    continue;
                }
                if (!bIsTestCall)
                {
                    if (elem.Name == creoXMLNameConst.AssemblyName)
                    {
                        // Assemblies and parts are always shown, with their kind in brackets and
                        // their own color.
                        node = nodes.Add(elem.Attribute("name").Value + " [assembly]");
                        node.ForeColor = Color.Sienna;
                    }
                    else if (elem.Name == creoXMLNameConst.PartName)
                    {
                        node = nodes.Add(elem.Attribute("name").Value + " [part]");
                        node.ForeColor = Color.Blue;
                    }
                    else if (elem.Name == creoXMLNameConst.DimensionsName)
                    {
                        if (tsbShowDim.Checked)
                        {
                            node = nodes.Add("dimensions");
                        }
                    }
                    else if (elem.Name == creoXMLNameConst.FeatureName)
                    {
                        if (tsbShowDim.Checked)
                        {
                            node = nodes.Add(elem.Attribute("name").Value);
                        }
                    }
                    else if (elem.Name == creoXMLNameConst.PropertiesName)
                    {
                        // Property groups and mass property groups are always shown, whatever
                        // tsbShowDim says.
                        node = nodes.Add("properties");
                        node.ForeColor = Color.Brown;
                    }
                    else if (elem.Name == creoXMLNameConst.massPropertiesName)
                    {
                        node = nodes.Add("mass properties");
                        node.ForeColor = Color.DarkGreen;
                    }
                }
                // Names from deeper levels are appended in document order.
                string[] ss = AddElem2Tree(elem, node, trwTree2Fill, bIsTestCall);
                if (ss != null)
                {
                    sResArray.AddRange(ss);
                }
            }
            return sResArray.ToArray();
        }

        /// <summary>
        /// Lets the user pick a .prt or .asm file, with a local dialog for a local connection or
        /// the network browser otherwise. Its XML tree is then fetched on a worker thread while the
        /// wait dialog blocks. On success, missing data files are created, the in, out and
        /// in_outparams templates are rewritten and the UI is reloaded. Closing either dialog,
        /// cancelling the wait dialog, or a failed or empty load leaves the data files untouched.
        /// </summary>
        private void pbLoad_Click(object sender, EventArgs e)
        {
            if (lornetroConnectionInfoHelper.IsLocalConnection(_mi.IP))
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
                    dlg.CheckPathExists = true;
                    dlg.CheckFileExists = true;
                    dlg.RestoreDirectory = true;
                    if (tbProjectName.Text.Length > 0)
                    {
                        dlg.InitialDirectory = Path.GetDirectoryName(tbProjectName.Text);
                        dlg.FileName = Path.GetFileName(tbProjectName.Text);
                    }
                    dlg.Filter = "Creo parametric part files(*.prt)|*.prt" +
                                 "|Creo parametric assembly files(*.asm)|*.asm";
                    dlg.FilterIndex = 1;
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    tbProjectName.Text = dlg.FileName;
                }
            }
            else
            {
                if (nmNetFileBrowser.Singleton != null)
                {// в этом же потоке больше одного диалога открыть нельзя
                    return;
                }
                using (nmNetFileBrowser dlg = new nmNetFileBrowser(_projInfo.RunConditions.IgnoreSchedule))
                {
                    dlg.Connection = lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID );
                    dlg.RemoteFullFileName = tbProjectName.Text;
                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        return;
                    }
                    tbProjectName.Text = dlg.RemoteFullFileName;
                }
            }

            //  блокируем управление
            _Dlg.DlgText = nmMUISupportForm.nmProjSettings_frmWaitLoadingDlg_Label_label1_Text;

            // The worker thread reads _sProjectPath, so it is set before the thread starts.
            _sProjectPath = tbProjectName.Text;
            Thread _threadObj = new Thread(new ThreadStart(StartCalcThreadFunc));
            _threadObj.Name = "Creo Getparams thread";

            // сначала потоку передаю информацию о культуре
            CultureInfo ownCulture;
            // The clone leaves the UI thread's culture unchanged while the worker thread gets "."
            // as its decimal separator.
            ownCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            ownCulture.NumberFormat.NumberDecimalSeparator = ".";
            _threadObj.CurrentCulture = ownCulture;
            _threadObj.Start();
            // ShowDialog returns once StartCalcThreadFunc sets the dialog result; Cancel means the
            // user closed the dialog first.
            if (DialogResult.Cancel == _Dlg.ShowDialog(this))
            {// интерфейс прерван  принудительно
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

            // This is a test call, so the tree view is not touched and only the names of the
            // listed leaves are collected. The text just received is parsed directly, leaving the
            // cached document of the current template alone.
            string[] stringNames = BuildTree(XDocument.Parse(_sTemplateText), tvCreoProjectTree, true);

            // The load goes on only if a subscriber returns true.
            if (!RaiseBeforeAddDataFile(_mi, stringNames))
            {
                return;
            }

            _nmdfiIn = _mi.InFiles.GetItem("in");
            if (null == _nmdfiIn)
            {
                // Missing files get IDs from _projInfo and are placed next to _mi.LocalPath, which
                // GetInOutFile has just moved to the project folder.
                _nmdfiIn = CreateDataFile("in", "in.dat");
                RaiseAfterAddDataFile(_mi, true, _nmdfiIn);
                _mi.InFiles.Add(_nmdfiIn);
            }

            _nmdfiOut = _mi.OutFiles.GetItem("out");
            if (null == _nmdfiOut)
            {
                _nmdfiOut = CreateDataFile("out", "out.dat");
                RaiseAfterAddDataFile(_mi, false, _nmdfiOut);
                _mi.OutFiles.Add(_nmdfiOut);
            }
            _nmdfiInOut = _mi.InFiles.GetItem("in_outparams");
            if (null == _nmdfiInOut)
            {
                _nmdfiInOut = CreateDataFile("in_outparams", "in_out.dat");
                // The XML tree file uses ocDOS, the encoding GetInOutFile requests, while the
                // other files keep the UTF-8 set by CreateDataFile.
                _nmdfiInOut.Encoding = nmFileEncoding.ocDOS;
                RaiseAfterAddDataFile(_mi, true, _nmdfiInOut);
                _mi.InFiles.Add(_nmdfiInOut);
            }

            // сюда вставляем  образцы выходного и входного файлов (входной файл полностью, а выходной - одну строчку)
            string sFileName = Path.GetFileName(_sProjectPath);
            _nmdfiIn.FileTempate = "FILE|" + sFileName + "\n";
            _nmdfiIn.FileTempate += "SAVE_PROJECT|0\n";
            _nmdfiIn.FileTempate += "IGES|0\n";
            _nmdfiIn.FileTempate += "PARASOLID|0\n";
            _nmdfiIn.FileTempate += "VRML|0\n";
            _nmdfiIn.FileTempate += "STLtext|0\n";
            _nmdfiIn.FileTempate += "STLbinary|0\n";
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);

            _nmdfiOut.FileTempate = "OUTPUT FILE|1";
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiOut);

            _nmdfiInOut.FileTempate = _sTemplateText;
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiInOut);
            // FillUI resets the XML cache, so the new tree is parsed and shown.
            FillUI(_mi);
        }

        /// <summary>
        /// Creates an empty UTF-8 data file in the folder of _mi.LocalPath; e.g. "C:\p\m.exe" and
        /// "in.dat" give "C:\p\in.dat".
        /// </summary>
        nmDataFileInfo CreateDataFile(string sName, string sFileName)
        {
            nmDataFileInfo inoutparam = new nmDataFileInfo();
            inoutparam.Encoding = nmFileEncoding.ocUTF8;
            inoutparam.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName;
            inoutparam.Name = sName;
            inoutparam.ID = _projInfo.IdNew();
            inoutparam.FileTempate = "";
            return inoutparam;
        }

        private void tbProjectName_TextChanged(object sender, EventArgs e)
        {
            // EnableButtonsInGUI sets the same property from the list contents, so whichever runs
            // last decides.
            pbLoad.Enabled = (tbProjectName.Text.Length > 0);
        }

        /// <summary>
        /// Shared by both list views; only a ParamDesc dragged from the tree is accepted.
        /// </summary>
        private void lvFoundInParams_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ParamDesc)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Only leaf nodes carry a ParamDesc in Tag; group nodes have none and start no drag.
        /// </summary>
        private void tvCreoProjectTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;
            if (node.Tag == null)
            {
                return;
            }
            ParamDesc param = (ParamDesc)node.Tag;
            DoDragDrop(param, DragDropEffects.Copy);
        }

        /// <summary>
        /// Finds the parameter bound to the reference point named sRefPointString by matching the
        /// point's ID. Returns null when the point is missing or no parameter uses it.
        /// </summary>
        private nmFileParamInfo FindParameterByRefPointString(string sRefPointString, nmDataFileInfo nmdfi)
        {
            nmFileParamInfo fpi = null;
            nmRefPoint rp = nmdfi.RefPoints.Item(sRefPointString, 0);
            if (rp == null)
            {
                return null;
            }
            for (int i = 0; i < nmdfi.Params.Count; i++)
            {
                if (nmdfi.Params.GetItem(i).RefPointID == rp.ID)
                {
                    fpi = nmdfi.Params.GetItem(i);
                    break;
                }
            }
            return fpi;
        }

        #region (#2)
        
        /// <summary>
        /// Binds a dropped tree leaf to nmdfi. It refuses if the reference point is already used in
        /// the in or out file, and refuses type "MP" for the in file. Otherwise it appends the line
        /// to nmdfi, mirrors it into the in file when nmdfi is the out file, creates the reference
        /// point and parameter, and lists the line. RaiseBeforeAddParam is asked only after the
        /// line and reference point have been added.
        /// </summary>
        void AddParameter(string sParamName, string sParamTemplate, nmDataFileInfo nmdfi, ListView lv)
        {
            char[] colonSeparator = new char[] { '|' };
            string[] stringSplit = sParamTemplate.Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
            string sType = stringSplit[0];
            string sRefPoint = stringSplit[1];
            string sValue = stringSplit[2];
            nmFileParamInfo fpiRep = FindParameterByRefPointString(sRefPoint, _nmdfiIn);

            if (fpiRep != null)
            {//  не могут в разных файлах участвовать разные переменные по одному имени !!!
                nmMessageBox.Show(this, 
                    string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg1,sParamName, fpiRep.Name),
                    nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }

            fpiRep = FindParameterByRefPointString(sRefPoint, _nmdfiOut);

            if (fpiRep != null)
            {//  не могут в разных файлах участвовать разные переменные по одному имени !!! 
                nmMessageBox.Show(this,
                    string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg2,sParamName, fpiRep.Name),
                    nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }
            if ((sType == "MP") && (nmdfi == _nmdfiIn))
            {//  нельзя привязывать mass property к входному файлу   
                nmMessageBox.Show(this, 
                    string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg3,sParamName),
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

            // Добавляем строку для парсинга
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);
            if (nmdfi == _nmdfiOut)
            {// и одновременно для запросов в  входной файл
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
            // создаем параметр в файле, которому он предназначен (или только один или и вх. и вых.) запросим перегрузки !
            // The loaded values use "." as the decimal separator, as the loading thread does,
            // whatever the user's settings are, so they are read in the invariant culture.
            nmFileParamFormatType FormatVarType = nmFileTypeDetector.FileParamTypeDetect(sValue,
                CultureInfo.InvariantCulture);
            // A sample value that is not recognised is treated as a float.
            if (FormatVarType == nmFileParamFormatType.prfUnknown)
            {
                FormatVarType = nmFileParamFormatType.prfFloat;
            }

            ParsedParam param = default(ParsedParam);
            param.sRefPointName = sRefPoint;
            param.FormatType = FormatVarType;
            param.sName = sParamName;
            param.sValue = sValue;
            param.sDesc = "";
            // The parameter's direction follows the target file.
            param.ParamType = (nmdfi == _nmdfiIn) ? nmFileParamType.fptInput : nmFileParamType.fptOutput;

            // add parametr
            nmFileParamInfo nmfpi = AddParam(nmdfi, param);
            if (!RaiseBeforeAddParam(nmdfi, nmfpi))
            {
                return;
            }
            nmdfi.Params.Add(nmfpi);
            RaiseAfterAddParam(nmdfi, nmfpi);

            // добавляем строку в ЛВ
            AddParamToLv(sParamTemplate, lv);

        }

        /// <summary>
        /// Adds a new reference point, named by the line's refpoint field, to nmdfi, then builds a
        /// parameter located through it. The parameter gets field length 25 and a precision
        /// detected from the sample value. String inputs keep the sample as their predefined value.
        /// </summary>
        private nmFileParamInfo AddParam(nmDataFileInfo nmdfi, ParsedParam param)
        {
            nmRefPoint rp = new nmRefPoint();
            rp.Name = param.sRefPointName;
            rp.Index = 0;
            rp.ID = _projInfo.IdNew();
            nmdfi.RefPoints.Add(rp);

            nmFileParamInfo newParam = FileParamInfoDefault();
            newParam.PosType = nmFileParamPosType.fprRefPoint;
            newParam.Format.FormatType = param.FormatType;
            newParam.Format.Length = 25;
            // Precision is detected from the sample value using the "." decimal separator of the
            // loaded values. Floats get one extra digit, so a detected 3 is stored as 4.
            newParam.Format.Precision = nmRichEditHelper.PrecisionLenAutoDetect(param.FormatType, param.sValue,
                CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0]);
            if (param.FormatType == nmFileParamFormatType.prfFloat)
            {
                newParam.Format.Precision++;
            }
            newParam.RefPointID = rp.ID;
            newParam.LineNumber = -1;
            newParam.FieldNumber = 2;
            newParam.StartColumn = 0;
            newParam.Separator = "|";
            newParam.Type = param.ParamType;
            if ((newParam.Type == nmFileParamType.fptInput) && (nmFileParamFormatType.prfString == param.FormatType))
            {
                newParam.PredefinedValue = param.sValue;
            }
            newParam.Name = param.sName;
            newParam.Description = param.sDesc;
            return newParam;
        }

        /// <summary>
        /// Resets every field to a default and takes a fresh ID from _projInfo, so ProjInfoUpdate
        /// must have been called first.
        /// </summary>
        protected void FileParamInfoInit(nmFileParamInfo nmfpi)
        {
            nmfpi.PosType = nmFileParamPosType.fprNone;
            nmfpi.Format.FormatType = nmFileParamFormatType.prfFloat;
            nmfpi.Format.LeadingPlus = false;
            nmfpi.Format.LeftJustify = false;
            nmfpi.Format.Length = 0;
            nmfpi.Format.Precision = 0;
            nmfpi.ID = _projInfo.IdNew();
            nmfpi.RefID = 0;
            nmfpi.LineNumber = 0;
            nmfpi.Type = nmFileParamType.fptInput;
            nmfpi.Name = "";
            nmfpi.RefPointID = 0;
            nmfpi.Separator = nmMUISupport.nmProjSettingsDefaultParamSeparator;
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
        
        #endregion
        
        /// <summary>
        /// One handler serves both lists, and sender picks the target file and list; DragEnter has
        /// already checked the payload type.
        /// </summary>
        private void lvFoundInParams_DragDrop(object sender, DragEventArgs e)
        {

            ParamDesc param = (ParamDesc)e.Data.GetData(typeof(ParamDesc));

            if (sender == lvFoundInParams)
            {
                AddParameter(param.sName, param.sTemplate, _nmdfiIn, lvFoundInParams);
            }
            if (sender == lvFoundOutParams)
            {
                AddParameter(param.sName, param.sTemplate, _nmdfiOut, lvFoundOutParams);
            }
            EnableButtonsInGUI();
        }

        private void pbParams_Click(object sender, EventArgs e)
        {
            if (null == _mi) return;
            if (null == _nmdfiIn) return;
            if ((_nmdfiIn.FileTempate == null) || (_nmdfiIn.FileTempate.Length <= 0)) return;

            dlgCreoParams dlg = new dlgCreoParams();
            dlg.Params = ReadAdditionalParamsData();
            dlg.Model = _mi;
            dlg.GuiRecivePort = iGuiRecivePort;
            if (DialogResult.OK != dlg.ShowDialog(this))
            {
                return;
            }
            WriteAdditionalParamsData(ref _nmdfiIn.FileTempate, dlg.Params);
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
            FillUI(_mi);
        }

        AdditParams ReadAdditionalParamsData()
        {
            AdditParams swParams = new AdditParams();
            char[] colonSeparator = new char[] { '|' };
            string[] stringSplit = _nmdfiIn.LinesCash.Lines.Line(1).Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
            swParams.bUseSaveProject_mode = (stringSplit[1] == "0" ? false : true);
            stringSplit = _nmdfiIn.LinesCash.Lines.Line(2).Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
            swParams.bSaveIGES_mode = (stringSplit[1] == "0" ? false : true);
            stringSplit = _nmdfiIn.LinesCash.Lines.Line(3).Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
            swParams.bSaveParaSolid_mode = (("0" == stringSplit[1]) ? false : true);
            stringSplit = _nmdfiIn.LinesCash.Lines.Line(4).Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
            swParams.bSaveWRL_mode = (("0" == stringSplit[1]) ? false : true);
            stringSplit = _nmdfiIn.LinesCash.Lines.Line(5).Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
            swParams.bSaveSTLText_mode = (("0" == stringSplit[1]) ? false : true);
            stringSplit = _nmdfiIn.LinesCash.Lines.Line(6).Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);
            swParams.bSaveSTLBinary_mode = (("0" == stringSplit[1]) ? false : true);
            return swParams;
        }

        /// <summary>
        /// Returns the trimmed text. When that is empty, it returns the folder of _mi.LocalPath
        /// joined directly to sDefFileName with no separator added; e.g. "C:\p\m.exe" and "\a.igs"
        /// give "C:\p\a.igs".
        /// </summary>
        private string GetPathFromAddPAram(string sInitialString, string sDefFileName)
        {
            string sModelExportName = sInitialString.Trim();
            if (sModelExportName.Length <= 0)
            {
                return Path.GetDirectoryName(_mi.LocalPath) + sDefFileName;
            }
            return sModelExportName;
        }

        private void WriteAdditionalParamsData(ref string sFileTemplate, AdditParams swParams)
        {
            string sInitStr = _nmdfiIn.LinesCash.Lines.Line(0)+"\n";
            
            sInitStr += "SAVE_PROJECT|";
            sInitStr += swParams.bUseSaveProject_mode ? "1\n" : "0\n";
            
            sInitStr += "IGES|";
            sInitStr += (swParams.bSaveIGES_mode ? "1" : "0") + "\n";
            sInitStr += "PARASOLID|";
            sInitStr += (swParams.bSaveParaSolid_mode ? "1" : "0") + "\n";
            
            sInitStr += "VRML|";
            sInitStr += (swParams.bSaveWRL_mode ? "1" : "0") + "\n";
            
            sInitStr += "STLtext|";
            sInitStr += (swParams.bSaveSTLText_mode ? "1" : "0") + "\n";
            
            sInitStr += "STLbinary|";
            sInitStr += (swParams.bSaveSTLBinary_mode ? "1" : "0") + "\n";
            
            if (_nmdfiIn.LinesCash.Lines.Count > 7)
            {
                sFileTemplate = sInitStr + sFileTemplate.Substring(_nmdfiIn.LinesCash.Lines[7].Pos);
            }
            else
            {
                sFileTemplate = sInitStr;
            }
        }
        
        /// <summary>
        /// First collects the Tag lines of the selected items in both lists, each list only if its
        /// Before event agrees, then removes them. The closing After event is raised for both files
        /// even when nothing was selected in them.
        /// </summary>
        private void pbDeleteParams_Click(object sender, EventArgs e)
        {
            List<string> selectedInString = new List<string>();
            if ((lvFoundInParams.SelectedItems.Count > 0 )&& RaiseBeforeRemoveParams(_nmdfiIn))
            {
                for (int i = 0; i < lvFoundInParams.SelectedItems.Count; i++)
                {
                    string s = (string)lvFoundInParams.SelectedItems[i].Tag;
                    selectedInString.Add(s);
                }
            }

            List<string> selectedOutString = new List<string>();

            if ((lvFoundOutParams.SelectedItems.Count > 0) &&  RaiseBeforeRemoveParams(_nmdfiOut))
            {
                for (int i = 0; i < lvFoundOutParams.SelectedItems.Count; i++)
                {
                    string s = (string)lvFoundOutParams.SelectedItems[i].Tag;
                    selectedOutString.Add(s);
                }
            }

            for (int i = 0; i < selectedInString.Count; i++)
            {
                RemoveParam(selectedInString[i], _nmdfiIn);
            }
            RaiseAfterRemoveParam(_nmdfiIn, null,false);

            for (int i = 0; i < selectedOutString.Count; i++)
            {
                RemoveParam(selectedOutString[i], _nmdfiOut);
            }

            RaiseAfterRemoveParam(_nmdfiOut, null, false);
            EnableButtonsInGUI();
        }

        /// <summary>
        /// Delete needs a selection in either list. Load is available only while both lists are
        /// empty, so a project can be reloaded only after all its parameters are removed.
        /// </summary>
        private void EnableButtonsInGUI()
        {
            pbDeleteParams.Enabled = (lvFoundInParams.SelectedIndices.Count > 0) ||
                                      (lvFoundOutParams.SelectedIndices.Count > 0);
            pbLoad.Enabled = (lvFoundInParams.Items.Count == 0 )&&
                              (lvFoundOutParams.Items.Count == 0);
        }

        /// <summary>
        /// Removes the parameter and reference point for one template line. The line stays in the
        /// template text until the next FillUI, where RebuildDataFileIfNeed drops it because its
        /// reference point is gone.
        /// </summary>
        private void RemoveParam(string sParamTemplate, nmDataFileInfo nmdfi)
        {
            char[] colonSeparator = new char[] { '|' };
            string[] stringSplit = sParamTemplate.Split(colonSeparator, StringSplitOptions.RemoveEmptyEntries);

            string sRefPoint = stringSplit[1];
            nmFileParamInfo fpi = FindParameterByRefPointString(sRefPoint, nmdfi);
            if (!RaiseBeforeRemoveParam(nmdfi, fpi))
            {
                return;
            }

            nmdfi.Params.Remove(fpi);
            nmRefPoint rp = nmdfi.RefPoints.Item(fpi.RefPointID);
            int iIdx = nmdfi.RefPoints.IndexOf(rp);
            nmdfi.RefPoints.RemoveAt(iIdx);
            RaiseAfterRemoveParam(nmdfi, fpi, true);
        }

        private void lvFoundInParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
        }

        private void tsbExpandAll_Click(object sender, EventArgs e)
        {
            tvCreoProjectTree.ExpandAll();
        }

        private void tsbCollapseAll_Click(object sender, EventArgs e)
        {
            tvCreoProjectTree.CollapseAll();
        }

        /// <summary>
        /// tsbShowDim is toggled by hand here, then the tree is rebuilt from the cached document so
        /// that dimensions and features appear or disappear.
        /// </summary>
        private void tsbShowDim_Click(object sender, EventArgs e)
        {
            tsbShowDim.Checked = !tsbShowDim.Checked;
            if (null != _nmdfiInOut)
            {
                BuildTree(GetContent(_nmdfiInOut.FileTempate), tvCreoProjectTree);
                tbProjectName.Text = GetFullProjectName(GetContent(_nmdfiInOut.FileTempate));
            }
        }

        private void lvFoundInParams_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableButtonsInGUI();
        }

        private void lvFoundOutParams_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableButtonsInGUI();
        }
        
    #region (#4)
    
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // InitializeComponent never assigns components; the child controls are disposed by
        // base.Dispose.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmCreoModel));
        this.gbSWProp = new System.Windows.Forms.GroupBox();
        this.pnlProjectSettings = new System.Windows.Forms.Panel();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.panel1 = new System.Windows.Forms.Panel();
        this.tbProjectName = new System.Windows.Forms.TextBox();
        this.panel2 = new System.Windows.Forms.Panel();
        this.pbLoad = new System.Windows.Forms.Button();
        this.panel10 = new System.Windows.Forms.Panel();
        this.label3 = new System.Windows.Forms.Label();
        this.panel13 = new System.Windows.Forms.Panel();
        this.pbParams = new System.Windows.Forms.Button();
        this.panel6 = new System.Windows.Forms.Panel();
        this.panel5 = new System.Windows.Forms.Panel();
        this.panel8 = new System.Windows.Forms.Panel();
        this.pnlParamsBase = new System.Windows.Forms.Panel();
        this.splitContainer1 = new System.Windows.Forms.SplitContainer();
        this.panel9 = new System.Windows.Forms.Panel();
        this.tvCreoProjectTree = new nmWinControls.nmTreeView();
        this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        this.tsbCollapseAll = new System.Windows.Forms.ToolStripButton();
        this.tsbExpandAll = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.tsbShowDim = new System.Windows.Forms.ToolStripButton();
        this.label2 = new System.Windows.Forms.Label();
        this.splitContainer2 = new System.Windows.Forms.SplitContainer();
        this.pnlInParams = new System.Windows.Forms.Panel();
        this.lvFoundInParams = new System.Windows.Forms.ListView();
        this.clUse = new System.Windows.Forms.ColumnHeader();
        this.clType = new System.Windows.Forms.ColumnHeader();
        this.clValue = new System.Windows.Forms.ColumnHeader();
        this.label1 = new System.Windows.Forms.Label();
        this.pnlOutParams = new System.Windows.Forms.Panel();
        this.lvFoundOutParams = new System.Windows.Forms.ListView();
        this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
        this.panel7 = new System.Windows.Forms.Panel();
        this.pbDeleteParams = new System.Windows.Forms.Button();
        this.label4 = new System.Windows.Forms.Label();
        this.panel17 = new System.Windows.Forms.Panel();
        this.label5 = new System.Windows.Forms.Label();
        this.panel15 = new System.Windows.Forms.Panel();
        this.panel4 = new System.Windows.Forms.Panel();
        this.gbSWProp.SuspendLayout();
        this.pnlProjectSettings.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.panel1.SuspendLayout();
        this.panel2.SuspendLayout();
        this.pnlParamsBase.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
        this.splitContainer1.Panel1.SuspendLayout();
        this.splitContainer1.Panel2.SuspendLayout();
        this.splitContainer1.SuspendLayout();
        this.panel9.SuspendLayout();
        this.toolStrip1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
        this.splitContainer2.Panel1.SuspendLayout();
        this.splitContainer2.Panel2.SuspendLayout();
        this.splitContainer2.SuspendLayout();
        this.pnlInParams.SuspendLayout();
        this.pnlOutParams.SuspendLayout();
        this.panel7.SuspendLayout();
        this.panel17.SuspendLayout();
        this.SuspendLayout();
        // 
        // gbSWProp
        // 
        this.gbSWProp.Controls.Add(this.pnlProjectSettings);
        this.gbSWProp.Controls.Add(this.panel8);
        this.gbSWProp.Dock = System.Windows.Forms.DockStyle.Top;
        this.gbSWProp.Location = new System.Drawing.Point(0, 0);
        this.gbSWProp.Margin = new System.Windows.Forms.Padding(4);
        this.gbSWProp.Name = "gbSWProp";
        this.gbSWProp.Padding = new System.Windows.Forms.Padding(4);
        this.gbSWProp.Size = new System.Drawing.Size(1272, 84);
        this.gbSWProp.TabIndex = 19;
        this.gbSWProp.TabStop = false;
        // 
        // pnlProjectSettings
        // 
        this.pnlProjectSettings.Controls.Add(this.pictureBox1);
        this.pnlProjectSettings.Controls.Add(this.panel1);
        this.pnlProjectSettings.Controls.Add(this.panel6);
        this.pnlProjectSettings.Controls.Add(this.panel5);
        this.pnlProjectSettings.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlProjectSettings.Location = new System.Drawing.Point(4, 31);
        this.pnlProjectSettings.Margin = new System.Windows.Forms.Padding(4);
        this.pnlProjectSettings.Name = "pnlProjectSettings";
        this.pnlProjectSettings.Size = new System.Drawing.Size(1264, 49);
        this.pnlProjectSettings.TabIndex = 7;
        // 
        // pictureBox1
        // 
        this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
        this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
        this.pictureBox1.Location = new System.Drawing.Point(11, 0);
        this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBox1.MinimumSize = new System.Drawing.Size(0, 43);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(51, 49);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.pictureBox1.TabIndex = 4;
        this.pictureBox1.TabStop = false;
        // 
        // panel1
        // 
        this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.panel1.Controls.Add(this.tbProjectName);
        this.panel1.Controls.Add(this.panel2);
        this.panel1.Controls.Add(this.label3);
        this.panel1.Controls.Add(this.panel13);
        this.panel1.Controls.Add(this.pbParams);
        this.panel1.Location = new System.Drawing.Point(99, 0);
        this.panel1.Margin = new System.Windows.Forms.Padding(4);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(1155, 28);
        this.panel1.TabIndex = 0;
        // 
        // tbProjectName
        // 
        this.tbProjectName.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tbProjectName.Location = new System.Drawing.Point(128, 0);
        this.tbProjectName.Margin = new System.Windows.Forms.Padding(4);
        this.tbProjectName.Name = "tbProjectName";
        this.tbProjectName.ReadOnly = true;
        this.tbProjectName.Size = new System.Drawing.Size(646, 22);
        this.tbProjectName.TabIndex = 1;
        this.tbProjectName.TextChanged += new System.EventHandler(this.tbProjectName_TextChanged);
        // 
        // panel2
        // 
        this.panel2.Controls.Add(this.pbLoad);
        this.panel2.Controls.Add(this.panel10);
        this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
        this.panel2.Location = new System.Drawing.Point(774, 0);
        this.panel2.Margin = new System.Windows.Forms.Padding(4);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(203, 28);
        this.panel2.TabIndex = 3;
        // 
        // pbLoad
        // 
        this.pbLoad.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pbLoad.Enabled = false;
        this.pbLoad.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.pbLoad.Location = new System.Drawing.Point(11, 0);
        this.pbLoad.Margin = new System.Windows.Forms.Padding(4);
        this.pbLoad.Name = "pbLoad";
        this.pbLoad.Size = new System.Drawing.Size(192, 28);
        this.pbLoad.TabIndex = 2;
        this.pbLoad.Text = "Загрузить";
        this.pbLoad.Click += new System.EventHandler(this.pbLoad_Click);
        // 
        // panel10
        // 
        this.panel10.Dock = System.Windows.Forms.DockStyle.Left;
        this.panel10.Location = new System.Drawing.Point(0, 0);
        this.panel10.Margin = new System.Windows.Forms.Padding(4);
        this.panel10.Name = "panel10";
        this.panel10.Size = new System.Drawing.Size(11, 28);
        this.panel10.TabIndex = 4;
        // 
        // label3
        // 
        this.label3.Dock = System.Windows.Forms.DockStyle.Left;
        this.label3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label3.Location = new System.Drawing.Point(0, 0);
        this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(128, 28);
        this.label3.TabIndex = 0;
        this.label3.Text = "Имя проекта:";
        // 
        // panel13
        // 
        this.panel13.Dock = System.Windows.Forms.DockStyle.Right;
        this.panel13.Location = new System.Drawing.Point(977, 0);
        this.panel13.Margin = new System.Windows.Forms.Padding(4);
        this.panel13.Name = "panel13";
        this.panel13.Size = new System.Drawing.Size(11, 28);
        this.panel13.TabIndex = 5;
        // 
        // pbParams
        // 
        this.pbParams.Dock = System.Windows.Forms.DockStyle.Right;
        this.pbParams.Enabled = false;
        this.pbParams.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.pbParams.Location = new System.Drawing.Point(988, 0);
        this.pbParams.Margin = new System.Windows.Forms.Padding(4);
        this.pbParams.Name = "pbParams";
        this.pbParams.Size = new System.Drawing.Size(167, 28);
        this.pbParams.TabIndex = 6;
        this.pbParams.Text = "Дополнительно...";
        this.pbParams.Click += new System.EventHandler(this.pbParams_Click);
        // 
        // panel6
        // 
        this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
        this.panel6.Location = new System.Drawing.Point(0, 0);
        this.panel6.Margin = new System.Windows.Forms.Padding(4);
        this.panel6.Name = "panel6";
        this.panel6.Size = new System.Drawing.Size(11, 49);
        this.panel6.TabIndex = 4;
        // 
        // panel5
        // 
        this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
        this.panel5.Location = new System.Drawing.Point(1253, 0);
        this.panel5.Margin = new System.Windows.Forms.Padding(4);
        this.panel5.Name = "panel5";
        this.panel5.Size = new System.Drawing.Size(11, 49);
        this.panel5.TabIndex = 3;
        // 
        // panel8
        // 
        this.panel8.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel8.Location = new System.Drawing.Point(4, 19);
        this.panel8.Margin = new System.Windows.Forms.Padding(4);
        this.panel8.Name = "panel8";
        this.panel8.Size = new System.Drawing.Size(1264, 12);
        this.panel8.TabIndex = 15;
        // 
        // pnlParamsBase
        // 
        this.pnlParamsBase.Controls.Add(this.splitContainer1);
        this.pnlParamsBase.Controls.Add(this.panel17);
        this.pnlParamsBase.Controls.Add(this.panel15);
        this.pnlParamsBase.Controls.Add(this.panel4);
        this.pnlParamsBase.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlParamsBase.Location = new System.Drawing.Point(0, 84);
        this.pnlParamsBase.Margin = new System.Windows.Forms.Padding(4);
        this.pnlParamsBase.Name = "pnlParamsBase";
        this.pnlParamsBase.Size = new System.Drawing.Size(1272, 760);
        this.pnlParamsBase.TabIndex = 22;
        // 
        // splitContainer1
        // 
        this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.splitContainer1.Location = new System.Drawing.Point(11, 41);
        this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
        this.splitContainer1.Name = "splitContainer1";
        // 
        // splitContainer1.Panel1
        // 
        this.splitContainer1.Panel1.Controls.Add(this.panel9);
        // 
        // splitContainer1.Panel2
        // 
        this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
        this.splitContainer1.Size = new System.Drawing.Size(1250, 719);
        this.splitContainer1.SplitterDistance = 413;
        this.splitContainer1.SplitterWidth = 5;
        this.splitContainer1.TabIndex = 12;
        // 
        // panel9
        // 
        this.panel9.Controls.Add(this.tvCreoProjectTree);
        this.panel9.Controls.Add(this.toolStrip1);
        this.panel9.Controls.Add(this.label2);
        this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panel9.Location = new System.Drawing.Point(0, 0);
        this.panel9.Margin = new System.Windows.Forms.Padding(4);
        this.panel9.Name = "panel9";
        this.panel9.Size = new System.Drawing.Size(413, 719);
        this.panel9.TabIndex = 10;
        // 
        // tvCreoProjectTree
        // 
        this.tvCreoProjectTree.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tvCreoProjectTree.Location = new System.Drawing.Point(0, 47);
        this.tvCreoProjectTree.Margin = new System.Windows.Forms.Padding(4);
        this.tvCreoProjectTree.Name = "tvCreoProjectTree";
        this.tvCreoProjectTree.Size = new System.Drawing.Size(413, 672);
        this.tvCreoProjectTree.TabIndex = 16;
        this.tvCreoProjectTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvCreoProjectTree_ItemDrag);
        // 
        // toolStrip1
        // 
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCollapseAll,
            this.tsbExpandAll,
            this.toolStripSeparator1,
            this.tsbShowDim});
        this.toolStrip1.Location = new System.Drawing.Point(0, 20);
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.Size = new System.Drawing.Size(413, 27);
        this.toolStrip1.TabIndex = 17;
        this.toolStrip1.Text = "tsTreeTools";
        // 
        // tsbCollapseAll
        // 
        this.tsbCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbCollapseAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbCollapseAll.Image")));
        this.tsbCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbCollapseAll.Name = "tsbCollapseAll";
        this.tsbCollapseAll.Size = new System.Drawing.Size(23, 24);
        this.tsbCollapseAll.Text = "Развернуть";
        this.tsbCollapseAll.Click += new System.EventHandler(this.tsbCollapseAll_Click);
        // 
        // tsbExpandAll
        // 
        this.tsbExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbExpandAll.Image")));
        this.tsbExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbExpandAll.Name = "tsbExpandAll";
        this.tsbExpandAll.Size = new System.Drawing.Size(23, 24);
        this.tsbExpandAll.Text = "Свернуть";
        this.tsbExpandAll.Click += new System.EventHandler(this.tsbExpandAll_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
        // 
        // tsbShowDim
        // 
        this.tsbShowDim.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowDim.Image")));
        this.tsbShowDim.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbShowDim.Name = "tsbShowDim";
        this.tsbShowDim.Size = new System.Drawing.Size(187, 24);
        this.tsbShowDim.Text = "Показать все размеры";
        this.tsbShowDim.Click += new System.EventHandler(this.tsbShowDim_Click);
        // 
        // label2
        // 
        this.label2.Dock = System.Windows.Forms.DockStyle.Top;
        this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label2.Location = new System.Drawing.Point(0, 0);
        this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(413, 20);
        this.label2.TabIndex = 15;
        this.label2.Text = "Дерево проекта";
        this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // splitContainer2
        // 
        this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
        this.splitContainer2.Location = new System.Drawing.Point(0, 0);
        this.splitContainer2.Margin = new System.Windows.Forms.Padding(4);
        this.splitContainer2.Name = "splitContainer2";
        this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
        // 
        // splitContainer2.Panel1
        // 
        this.splitContainer2.Panel1.Controls.Add(this.pnlInParams);
        // 
        // splitContainer2.Panel2
        // 
        this.splitContainer2.Panel2.Controls.Add(this.pnlOutParams);
        this.splitContainer2.Size = new System.Drawing.Size(832, 719);
        this.splitContainer2.SplitterDistance = 330;
        this.splitContainer2.SplitterWidth = 5;
        this.splitContainer2.TabIndex = 0;
        // 
        // pnlInParams
        // 
        this.pnlInParams.Controls.Add(this.lvFoundInParams);
        this.pnlInParams.Controls.Add(this.label1);
        this.pnlInParams.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlInParams.Location = new System.Drawing.Point(0, 0);
        this.pnlInParams.Margin = new System.Windows.Forms.Padding(4);
        this.pnlInParams.Name = "pnlInParams";
        this.pnlInParams.Size = new System.Drawing.Size(832, 330);
        this.pnlInParams.TabIndex = 22;
        // 
        // lvFoundInParams
        // 
        this.lvFoundInParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
        this.lvFoundInParams.AllowDrop = true;
        this.lvFoundInParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clUse,
            this.clType,
            this.clValue});
        this.lvFoundInParams.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lvFoundInParams.FullRowSelect = true;
        this.lvFoundInParams.GridLines = true;
        this.lvFoundInParams.HideSelection = false;
        this.lvFoundInParams.LabelEdit = true;
        this.lvFoundInParams.Location = new System.Drawing.Point(0, 20);
        this.lvFoundInParams.Margin = new System.Windows.Forms.Padding(4);
        this.lvFoundInParams.Name = "lvFoundInParams";
        this.lvFoundInParams.Size = new System.Drawing.Size(832, 310);
        this.lvFoundInParams.TabIndex = 13;
        this.lvFoundInParams.UseCompatibleStateImageBehavior = false;
        this.lvFoundInParams.View = System.Windows.Forms.View.Details;
        this.lvFoundInParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundInParams_ItemChecked);
        this.lvFoundInParams.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvFoundInParams_ItemSelectionChanged);
        this.lvFoundInParams.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvFoundInParams_DragDrop);
        this.lvFoundInParams.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvFoundInParams_DragEnter);
        // 
        // clUse
        // 
        this.clUse.Text = "Имя";
        this.clUse.Width = 300;
        // 
        // clType
        // 
        this.clType.Text = "Тип";
        this.clType.Width = 72;
        // 
        // clValue
        // 
        this.clValue.Text = "Значение";
        this.clValue.Width = 133;
        // 
        // label1
        // 
        this.label1.Dock = System.Windows.Forms.DockStyle.Top;
        this.label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label1.Location = new System.Drawing.Point(0, 0);
        this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(832, 20);
        this.label1.TabIndex = 14;
        this.label1.Text = "Список входных параметров";
        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // pnlOutParams
        // 
        this.pnlOutParams.Controls.Add(this.lvFoundOutParams);
        this.pnlOutParams.Controls.Add(this.panel7);
        this.pnlOutParams.Controls.Add(this.label4);
        this.pnlOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlOutParams.Location = new System.Drawing.Point(0, 0);
        this.pnlOutParams.Margin = new System.Windows.Forms.Padding(4);
        this.pnlOutParams.Name = "pnlOutParams";
        this.pnlOutParams.Size = new System.Drawing.Size(832, 384);
        this.pnlOutParams.TabIndex = 20;
        // 
        // lvFoundOutParams
        // 
        this.lvFoundOutParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
        this.lvFoundOutParams.AllowDrop = true;
        this.lvFoundOutParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
        this.lvFoundOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lvFoundOutParams.FullRowSelect = true;
        this.lvFoundOutParams.GridLines = true;
        this.lvFoundOutParams.HideSelection = false;
        this.lvFoundOutParams.LabelEdit = true;
        this.lvFoundOutParams.Location = new System.Drawing.Point(0, 20);
        this.lvFoundOutParams.Margin = new System.Windows.Forms.Padding(4);
        this.lvFoundOutParams.Name = "lvFoundOutParams";
        this.lvFoundOutParams.Size = new System.Drawing.Size(832, 326);
        this.lvFoundOutParams.TabIndex = 17;
        this.lvFoundOutParams.UseCompatibleStateImageBehavior = false;
        this.lvFoundOutParams.View = System.Windows.Forms.View.Details;
        this.lvFoundOutParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundInParams_ItemChecked);
        this.lvFoundOutParams.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvFoundOutParams_ItemSelectionChanged);
        this.lvFoundOutParams.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvFoundInParams_DragDrop);
        this.lvFoundOutParams.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvFoundInParams_DragEnter);
        // 
        // columnHeader1
        // 
        this.columnHeader1.Text = "Имя";
        this.columnHeader1.Width = 300;
        // 
        // columnHeader2
        // 
        this.columnHeader2.Text = "Тип";
        this.columnHeader2.Width = 72;
        // 
        // columnHeader3
        // 
        this.columnHeader3.Text = "Значение";
        this.columnHeader3.Width = 133;
        // 
        // panel7
        // 
        this.panel7.Controls.Add(this.pbDeleteParams);
        this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panel7.Location = new System.Drawing.Point(0, 346);
        this.panel7.Margin = new System.Windows.Forms.Padding(4);
        this.panel7.Name = "panel7";
        this.panel7.Size = new System.Drawing.Size(832, 38);
        this.panel7.TabIndex = 19;
        // 
        // pbDeleteParams
        // 
        this.pbDeleteParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.pbDeleteParams.Location = new System.Drawing.Point(665, 4);
        this.pbDeleteParams.Margin = new System.Windows.Forms.Padding(4);
        this.pbDeleteParams.Name = "pbDeleteParams";
        this.pbDeleteParams.Size = new System.Drawing.Size(163, 28);
        this.pbDeleteParams.TabIndex = 18;
        this.pbDeleteParams.Text = "Удалить выбранные";
        this.pbDeleteParams.UseVisualStyleBackColor = true;
        this.pbDeleteParams.Click += new System.EventHandler(this.pbDeleteParams_Click);
        // 
        // label4
        // 
        this.label4.Dock = System.Windows.Forms.DockStyle.Top;
        this.label4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label4.Location = new System.Drawing.Point(0, 0);
        this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(832, 20);
        this.label4.TabIndex = 15;
        this.label4.Text = "Список выходных параметров ";
        this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // panel17
        // 
        this.panel17.Controls.Add(this.label5);
        this.panel17.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel17.Location = new System.Drawing.Point(11, 0);
        this.panel17.Margin = new System.Windows.Forms.Padding(4);
        this.panel17.Name = "panel17";
        this.panel17.Size = new System.Drawing.Size(1250, 41);
        this.panel17.TabIndex = 13;
        // 
        // label5
        // 
        this.label5.BackColor = System.Drawing.SystemColors.Info;
        this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
        this.label5.Location = new System.Drawing.Point(0, 0);
        this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(1250, 41);
        this.label5.TabIndex = 13;
        this.label5.Text = "Выбранный параметр в дереве проекта перетащить мышью в список входных или выходны" +
    "х параметров модели. ";
        this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // panel15
        // 
        this.panel15.Dock = System.Windows.Forms.DockStyle.Right;
        this.panel15.Location = new System.Drawing.Point(1261, 0);
        this.panel15.Margin = new System.Windows.Forms.Padding(4);
        this.panel15.Name = "panel15";
        this.panel15.Size = new System.Drawing.Size(11, 760);
        this.panel15.TabIndex = 11;
        // 
        // panel4
        // 
        this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
        this.panel4.Location = new System.Drawing.Point(0, 0);
        this.panel4.Margin = new System.Windows.Forms.Padding(4);
        this.panel4.Name = "panel4";
        this.panel4.Size = new System.Drawing.Size(11, 760);
        this.panel4.TabIndex = 5;
        // 
        // nmCreoModel
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.pnlParamsBase);
        this.Controls.Add(this.gbSWProp);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "nmCreoModel";
        this.Size = new System.Drawing.Size(1272, 844);
        this.gbSWProp.ResumeLayout(false);
        this.pnlProjectSettings.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.panel2.ResumeLayout(false);
        this.pnlParamsBase.ResumeLayout(false);
        this.splitContainer1.Panel1.ResumeLayout(false);
        this.splitContainer1.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
        this.splitContainer1.ResumeLayout(false);
        this.panel9.ResumeLayout(false);
        this.panel9.PerformLayout();
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.splitContainer2.Panel1.ResumeLayout(false);
        this.splitContainer2.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
        this.splitContainer2.ResumeLayout(false);
        this.pnlInParams.ResumeLayout(false);
        this.pnlOutParams.ResumeLayout(false);
        this.panel7.ResumeLayout(false);
        this.panel17.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    /// <summary>
    /// Checked for null in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox gbSWProp;
    private System.Windows.Forms.Panel pnlProjectSettings;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Panel panel1;
    /// <summary>
    /// Read-only; the browse dialogs and FillUI fill it, and its TextChanged handler enables
    /// pbLoad.
    /// </summary>
    private System.Windows.Forms.TextBox tbProjectName;
    private System.Windows.Forms.Panel panel2;
    /// <summary>
    /// Starts disabled until tbProjectName has text.
    /// </summary>
    private System.Windows.Forms.Button pbLoad;
    private System.Windows.Forms.Panel panel10;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Panel panel13;
    /// <summary>
    /// Starts disabled; FillUI enables it when the in file has text.
    /// </summary>
    private System.Windows.Forms.Button pbParams;
    private System.Windows.Forms.Panel panel6;
    private System.Windows.Forms.Panel panel5;
    private System.Windows.Forms.Panel pnlParamsBase;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Panel panel9;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.SplitContainer splitContainer1;
    /// <summary>
    /// Declared as TreeView but created as nmWinControls.nmTreeView; its ItemDrag event starts the
    /// parameter drags.
    /// </summary>
    private System.Windows.Forms.TreeView tvCreoProjectTree;
    private System.Windows.Forms.SplitContainer splitContainer2;
    private System.Windows.Forms.Panel panel15;
    private System.Windows.Forms.Panel pnlInParams;
    /// <summary>
    /// Accepts drops and shares its DragDrop, DragEnter and ItemChecked handlers with
    /// lvFoundOutParams.
    /// </summary>
    private System.Windows.Forms.ListView lvFoundInParams;
    private System.Windows.Forms.ColumnHeader clUse;
    private System.Windows.Forms.ColumnHeader clType;
    private System.Windows.Forms.ColumnHeader clValue;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel pnlOutParams;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Panel panel17;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Panel panel8;
    /// <summary>
    /// Drop target for output parameters; each item's Tag holds its template line.
    /// </summary>
    private System.Windows.Forms.ListView lvFoundOutParams;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    private System.Windows.Forms.Panel panel7;
    /// <summary>
    /// Enabled by EnableButtonsInGUI whenever either list has a selection.
    /// </summary>
    private System.Windows.Forms.Button pbDeleteParams;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton tsbExpandAll;
    private System.Windows.Forms.ToolStripButton tsbCollapseAll;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    /// <summary>
    /// Its Checked state is flipped in tsbShowDim_Click and read by AddElem2Tree.
    /// </summary>
    private System.Windows.Forms.ToolStripButton tsbShowDim;
    #endregion
}
}
