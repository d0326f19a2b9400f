/*
 * Holds the settings of one approximating model (whether it is used, a path to an .exe or .amdl
 * model file, file timestamps, parameter counts and names) and serializes them through
 * nmSerializeHelper. LoadXml turns the path into an .amdl XML document, asking the executable
 * model for a fresh one when the cached file is missing or older than the executable. LoadModel
 * parses that document into counts, parameter names and numeric Data rows. UpdateData merges new
 * rows into Data, writes them into the .amdl file after moving the old model file to a .bak
 * backup, and runs the external approximator to rebuild the model, moving the backup back when no
 * model file comes out. CopyTo, isEqual and CheckCompatible transfer or compare this state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using CalraTo;

using nmShared;
using nmMUI;
using nmWinControls;
using nmSharedConst;
using nmRegMUIConst;


namespace nmProjInfo
{
    /// <summary>
    /// Класс, отвечающий за все функции, касающиеся параметров аппроксимации расчетных моделей КТС.
    /// Функционал данного класса также нагружен и путями загрузки аппроксимирующих моделей.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.DebuggerDisplayAttribute("{Use}, {ModelPath}")]
    public class iosoApproximationModelClient : nmSerializeHelperSiteImpl, ISerializable
    {
        /// <summary>
        /// Public readonly names of command-line arguments; CurrentCommandLineArguments below is a
        /// plain static string that any code can overwrite.
        /// </summary>
        public static readonly string CommandLineArgument_iosoprojparam = "iosoprojparam";
        public static readonly string CommandLineArgument_iosoprojtask = "iosoprojtask";
        public static readonly string CommandLineArgument_iosoprojfull = "iosoprojfull";
        public static readonly string CommandLineArgument_model = "model";
        public static readonly string CommandLineArgument_logfile = "log";
        [NonSerializedAttribute()]
        public static string CurrentCommandLineArguments = "";

        #region Constructors
        public iosoApproximationModelClient()
            : base()
        {
        }

        /// <summary>
        /// The parameterless constructor runs first, so every field starts from its initializer;
        /// nmSerializeHelper then fills the fields, with this object passed as the last argument,
        /// whereas GetObjectData passes null there.
        /// </summary>
        protected iosoApproximationModelClient(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this);
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);
        }
        /// <summary>
        /// Acts only when a field failed during deserialization (e is not null); in every other
        /// case it returns false at once. It returns false after the switch too, so the failure is
        /// not raised further.
        /// </summary>
        public virtual bool AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
            StreamingContext context, FieldInfo fi, Exception e)
        {
            if (nmSerializeDirection.Deserialization != enuDirection || null == e)
                return false; // default action

            List<string> lstParams = new List<string>();
            // The dates go back to DateTime(0), AutoUpdate to a new instance and CalcMode to
            // External; a field not matched here keeps the value its initializer gave it.
            switch (fi.Name)
            {
                case "_dateAmdl": _dateAmdl = new DateTime(0); break;
                case "_dateExe": _dateExe = new DateTime(0); break;
                case "_parameters": lstParams = new List<string>(); break;
                case "AutoUpdate": AutoUpdate = new iosoAutoUpdate(); break;
                case "CalcMode": CalcMode = CalcModes.External; break;
                default: break;
            }
            return false; // в любом случае exception не генерим выше
        }
        #endregion Constructors

        #region Members

        #region serialized (nmSerializeHelper), iosoApproximationModelClient-specific members
        /// <summary>
        /// The extension of ModelPath decides how the model is handled: an .exe model is run
        /// directly and produces its .amdl file, while any other path is read as the .amdl XML
        /// itself.
        /// </summary>
        public bool               Use            = false;
        public string             ModelPath      = "";
        #endregion serialized (nmSerializeHelper), iosoApproximationModelClient-specific members

        #region serialized (nmSerializeHelper)
        /// <summary>
        /// Joined with ApproximatorFolder to give ApproximatorExeFile, the program UpdateData runs
        /// to rebuild a model.
        /// </summary>
        public static string      ApproximatorExeFileName = "SelteRex.exe";
        public iosoAutoUpdate         AutoUpdate         = new iosoAutoUpdate();
        public enum CalcModes { External, Internal };

        private CalcModes _calcMode = CalcModes.External;
        /// <summary>
        /// Last-write times recorded by LoadXml; DateTime(0) means nothing recorded yet. LoadXml
        /// compares _dateExe with the executable's current time, and UpdateData compares one of the
        /// two with the rebuilt file's creation time.
        /// </summary>
        private DateTime  _dateAmdl  = new DateTime(0);
        private DateTime  _dateExe   = new DateTime(0);
        /// <summary>
        /// The three counts are reset to zero at the start of LoadModel and then filled from the
        /// document, so after a failed load they stay zero.
        /// </summary>
        private int       _pointsCount;
        private int       _inParamsCount;
        private int       _outParamsCount;
        private List<string> _parameters = new List<string>();
        
        #endregion serialized (nmSerializeHelper)

        #region Run-time variables (not serialized)
        /// <summary>
        /// One list per point from the .amdl Data node; the first InParamsCount values of a row are
        /// inputs, the rest outputs. It is filled by LoadModel(true) and UpdateData and is not
        /// serialized.
        /// </summary>
        [NonSerialized]
        public List<List<double>> Data = new List<List<double>>();
        #endregion Run-time variables (not serialized)

        #endregion Members

        #region Properties

        /// <summary>
        /// Read on each access: the ApproximatorDir value under the HKLM key, trimmed; if the key
        /// or the value is missing, the application's base directory is used.
        /// </summary>
        public static string ApproximatorFolder
        {
            get
            {
                string defaultpath = AppDomain.CurrentDomain.BaseDirectory;
                RegistryKey key = Registry.LocalMachine.OpenSubKey(nmMUIConst.csRegKeyApproximationName, false);
                if (null == key)
                    return defaultpath;
                object value = key.GetValue("ApproximatorDir");
                if (null == value)
                    return defaultpath;
                return ((string)value).Trim();
            }
        }
        public static string ApproximatorExeFile
        {
            get { return Path.Combine(ApproximatorFolder, ApproximatorExeFileName); }
        }
        /// <summary>
        /// An executable model is itself the program to run; any other model is run through the
        /// shared approximator.
        /// </summary>
        public string ExeFile
        {
            get {
                if (!this.isExecutableModel)
                    return iosoApproximationModelClient.ApproximatorExeFile;
                else
                    return this.ModelPath;
            }
        }
        /// <summary>
        /// Input, output and log file paths sit next to the approximator unless the model is an
        /// executable, in which case SelteRexModel builds them from ModelPath.
        /// </summary>
        private string GenerateFilePath(string fileNameDefault)
        {
            if (isExecutableModel) {
                string filePath = SelteRexModel.GenerateFilePath(ModelPath, fileNameDefault);
                return filePath;
            }
            else
                return Path.Combine(ApproximatorFolder, fileNameDefault);
        }
        public string InFile
        {
            get { return GenerateFilePath(SelteRexModel.InFileNameDefault); }
        }
        public string OutFile
        {
            get { return GenerateFilePath(SelteRexModel.OutFileNameDefault); }
        }
        public string LogFile
        {
            get { return GenerateFilePath(SelteRexModel.LogFileNameDefault); }
        }

        public static string RequestAmdlFile(string amdlExeModelPath)
        {
            return SelteRexModel.RequestAmdlFile(amdlExeModelPath);
        }

        /// <summary>
        /// Compares the extension with ".exe" case-sensitively; an empty ModelPath gives an empty
        /// extension and so false.
        /// </summary>
        public bool isExecutableModel
        {
            get { return 0 == string.Compare(Path.GetExtension(ModelPath), ".exe"); }
        }
        /// <summary>
        /// Проверить существование пути к модели, а также наличие параметров модели
        /// </summary>
        /// <returns></returns>
        public bool Exists()
        {
            // Parameters is filled only by LoadModel, the setter or CopyTo, so a path that exists
            // but was never loaded still gives false.
            bool tAns;
            // путь к файлу не установлен || directoryNotExist
            tAns= DirPathExists() && File.Exists(ModelPath) && Parameters.Length > 0;
            return tAns;
        }
        /// <summary>
        /// Проверить существование пути к модели, не делает попыток считать данные (для внешних аппроксимирующих accompanying amdl-файлов или экзешников).
        /// </summary>
        /// <returns></returns>
        public bool DirPathExists()
        {
            // IsNullOrEmpty short-circuits, so Path.GetDirectoryName never sees an empty path.
            return (!string.IsNullOrEmpty(this.ModelPath) && Directory.Exists(Path.GetDirectoryName(ModelPath)));
        }
        public CalcModes CalcMode
        {
            get { return _calcMode; }
            set { _calcMode = CalcModes.External; }
        }

        public DateTime DateAmdl
        {
            get { return _dateAmdl; }
            set { _dateAmdl = value; }
        }

        public DateTime DateExe
        {
            get { return _dateExe; }
            set { _dateExe = value; }
        }

        public int PointsCount
        {
            get { return _pointsCount; }
            set { _pointsCount = value; }
        }

        public int InParamsCount
        {
            get { return _inParamsCount; }
            set { _inParamsCount = value; }
        }

        public int OutParamsCount
        {
            get { return _outParamsCount; }
            set { _outParamsCount = value; }
        }

        /// <summary>
        /// The getter hands out a new array each time, so changing it does not touch the stored
        /// list. The setter copies into the existing list; null sets the list itself to null.
        /// </summary>
        public string[] Parameters
        {
            get
            {
                if (null == _parameters)
                    return null;
                return _parameters.ToArray();
            }
            set
            {
                if (null == value)
                {
                    _parameters = null;
                    return;
                }
                if (null == _parameters)
                    _parameters = new List<string>();
                _parameters.Clear();
                _parameters.AddRange(value);
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Resolves the .amdl path, loads it and stores its last-write time in _dateAmdl. An empty
        /// or missing ModelPath throws before any file is touched.
        /// </summary>
        public XmlDocument LoadXml()
        {
            if (string.IsNullOrEmpty(ModelPath))
                throw new Exception(nmMUISupport.cs_nmChart_LoadXml_EmptyPath_Err_Msg);
            if (!File.Exists(ModelPath))
                throw new Exception(string.Format(nmMUISupport.cs_nmChart_LoadXml_PathNotFound_Err_Msg, ModelPath));

            string amdlPath = null;
            try {
                // For an .exe model the cached file is the same-named .amdl in the same folder.
                // Example: for C:\m\a.exe it is C:\m\a.amdl.
                if (0 == string.Compare(Path.GetExtension(ModelPath), ".exe", true)) {
                    amdlPath = Path.Combine(
                        Path.GetDirectoryName(ModelPath), Path.GetFileNameWithoutExtension(ModelPath) + ".amdl");
                    DateTime dateExe = File.GetLastWriteTime(ModelPath);
                    // The cached .amdl is kept only when it exists, the stored DateExe is not
                    // later than the executable's time and the .amdl was written no earlier than
                    // the executable. Example: exe written at 10:00 and .amdl at 09:00, so a new
                    // .amdl is requested and _dateExe becomes 10:00.
                    if (File.Exists(amdlPath) && DateExe <= dateExe) {
                        if (File.GetLastWriteTime(amdlPath) < dateExe)
                            amdlPath = null;
                    }
                    else
                        amdlPath = null;
                    if (null == amdlPath) {
                        amdlPath = RequestAmdlFile(ModelPath);
                        _dateExe = dateExe;
                    }
                }
                else
                    amdlPath = ModelPath;
            } catch (Exception e) {
                // Removes whatever file amdlPath named when the error occurred; if it was never
                // assigned, File.Exists(null) is false and nothing is deleted.
                if (File.Exists(amdlPath))
                    File.Delete(amdlPath);
                throw e;
            }

            XmlDocument amdlDoc = new XmlDocument();
            // as input: ApproximationModelClient.ModelPath
            try {
                amdlDoc.Load(amdlPath);
                _dateAmdl = File.GetLastWriteTime(amdlPath);
                return amdlDoc;
            } catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// Clears Data, counts and names first, then fills them from the document; any check that
        /// fails is logged and thrown, leaving the cleared state behind.
        /// </summary>
        public XmlDocument LoadModel(bool storeData = true)
        {
            Data = new List<List<double>>();
            _outParamsCount = _inParamsCount = _pointsCount = 0;
            _parameters = new List<string>();

            XmlDocument doc = LoadXml();
            XmlNode root = doc.SelectSingleNode("Root");
            if (null == root){
                nmProjInfoCls.AddToLog("iosoApproximationModel.LoadModel: 'Root' node not found.");
                throw new Exception(nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileFormatRootNotFound_Err_Msg);
            }
            // The Version attribute is read with a default of 1 when it is absent.
            int version = XmlHelper.XmlGetAtributeInt(root, "Version", 1);

            XmlNodeList outs = root.SelectNodes("Algorithm");
            _outParamsCount = outs.Count;
            if (0 == _outParamsCount){
                nmProjInfoCls.AddToLog("iosoApproximationModel.LoadModel: нет выходных параметров в файле с описанием аппроксимирующей модели.");
                throw new Exception(nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileFormatOutputsNotFound_Err_Msg);
            }

            XmlNodeList ins = root.SelectNodes("Parameter");
            // Parameter nodes cover inputs and outputs alike, so inputs are the rest after the
            // Algorithm count. Example: 5 Parameter and 2 Algorithm nodes give 3 inputs; 2 and 2
            // give 0 and throw.
            _inParamsCount = ins.Count - _outParamsCount;
            if (_inParamsCount <= 0){
                nmProjInfoCls.AddToLog("iosoApproximationModel.LoadModel: не соответствует количество параметров и алгоритмов в файле с описанием аппроксимирующей модели.");
                throw new Exception(nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileFormatAlgsAndParamsNumberNotCorrespondg_Err_Msg);
            }
            // Names of all Parameter nodes go in, outputs included, so _parameters ends with
            // inputs plus outputs entries.
            foreach (XmlNode node in ins)
                _parameters.Add(XmlHelper.XmlGetAtribute(node, "Name", null));

            XmlNode data = root.SelectSingleNode("Data");
            if (null == data){
                nmProjInfoCls.AddToLog("iosoApproximationModel.LoadModel: 'Data' node not found.");
                throw new Exception(nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileFormatDataNodeNotFound_Err_Msg);
            }

            // CR and LF are split as separate characters and empty pieces dropped, so CRLF and LF
            // endings both work and blank lines are not counted. Example: "1\t2\r\n\r\n3\t4" gives
            // 2 rows.
            String[] rows = data.InnerText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            _pointsCount = rows.Length;
            if (storeData) {
                foreach (string row in rows) {
                    List<double> coefs = new List<double>();
                    foreach (string coef in row.Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                        coefs.Add(Double.Parse(coef));
                    Data.Add(coefs);
                }
            }
            return doc;
        }

        /// <summary>
        /// An .amdl model is passed as -m with its path quoted, quote characters stripped from the
        /// path first. Example: C:\m\a.amdl gives -m "C:\m\a.amdl". An .exe model gets "-rw".
        /// </summary>
        public string RunKeys
        {
            get {
                string runKeys = String.Empty;
                if (!this.isExecutableModel)
                    runKeys = string.Format("-m \"{0}\"", ModelPath.Replace("\"", ""));
                else
                    runKeys = "-rw";
                return runKeys;
            }
        }

        /// <summary>
        /// Loads only counts and names, no rows; as a side effect Data becomes an empty list. The
        /// failure message shows the path of m.ApproximationModel, not of this object.
        /// </summary>
        public bool CheckCompatible(nmModelInfo m, bool showMessage = true)
        {
            try {
                LoadModel(false); // store data not required
            } catch (Exception e) {
                if (showMessage)
                    nmMessageBox.ShowWarning(String.Format(nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileLoading_Err_Msg, m.ApproximationModel.ModelPath, e.Message));
                return false;
            }

            // Input and output counts of the model description must both match the counts just
            // read from the document.
            int inParams = m.GetInParams(true).Count;
            int outParams = m.GetOutParams().Count;
            if (this.InParamsCount != inParams || this.OutParamsCount != outParams) {
                if (showMessage)
                    nmMessageBox.ShowWarning(string.Format(nmMUISupport.cs_nmChart_ApprAndModelParamsNotCorrespondg_Err_Msg, inParams, outParams, this.InParamsCount, this.OutParamsCount));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the current model with its rows, merges the new rows in, writes them into the
        /// .amdl file and runs the approximator to rebuild the model. A LoadModel failure
        /// propagates from the first line, since it is outside any try.
        /// </summary>
        public void UpdateData(List<List<double>> data, bool clearData, SimpleCallBack callback = null, bool showOkMsg = true)
        {
            // load previous model file
            XmlDocument doc = LoadModel();
            if (null == doc)
                return;

            if(null == data || 0 == data.Count) {
                nmProjInfoCls.AddToLogAssertIf("iosoApproximationModel.UpdateData. Пуст параметр data.", true);
                return;
            }
            if (null == Data || 0 == Data.Count) {
                nmProjInfoCls.AddToLogAssertIf("iosoApproximationModel.UpdateData. Пусто поле Data.", true);
                return;
            }

            // Each new row must hold one value per name in _parameters, inputs plus outputs.
            // Example: 3 inputs and 2 outputs need rows of 5 values.
            if (data[0].Count != _parameters.Count)
            {
                nmProjInfoCls.AddToLogAssertIf(string.Format("iosoApproximationModel.UpdateData. Количество параметров должно совпадать с количеством параметров в новых данных ({0} != {1}).", data[0].Count, _parameters.Count), true);
                return;
            }

            // With clearData the loaded points are dropped and only the new rows are kept;
            // otherwise the new rows are appended after the old ones.
            if (clearData)
                Data.Clear();
            Data.AddRange(data);

            nmProjInfoCls.AddToLogAssertIf("iosoApproximationModel.UpdateData. По одной-двум точкам едва ли кто-то строит интерполяцию.", Data.Count <= 2);

            // Rows are keyed by their input values only, so a later row with the same inputs
            // replaces the earlier one. Example: with 2 inputs, old [1,2,10] and new [1,2,12]
            // leave one point [1,2,12].
            object[] prms = new object[_inParamsCount];
            Dictionary<string, List<double>> points = new Dictionary<string, List<double>>();
            foreach (List<double> row in Data) {
                for (int i = 0; i < prms.Length; i++)
                    prms[i] = row[i];
                string ptKey = nmModelSafeFileInfo.GetUniqNameByInputArr(prms);
                if (points.ContainsKey(ptKey))
                    points[ptKey] = row;
                else
                    points.Add(ptKey, row);
            }
            Data = points.Values.ToList();

            // add new data into loaded document
            XmlNode root = doc.SelectSingleNode("Root");
            if (null == root){
                nmProjInfoCls.AddToLog("iosoApproximationModel.UpdateData: 'Root' node not found.");
                return;
            }
            XmlNode dataNode = root.SelectSingleNode("Data");
            if (null == dataNode){
                nmProjInfoCls.AddToLog("iosoApproximationModel.UpdateData: 'Data' node not found.");
                return;
            }
            // One row per line, values joined by tabs with double.ToString, matching the split
            // done in LoadModel.
            StringBuilder sbData = new StringBuilder();
            foreach (List<double> row in Data)
                sbData.AppendLine(string.Join("\t", row));
            dataNode.InnerText = sbData.ToString();

            // update model file
            string locModelPath = ModelPath + ".bak";
            // The .amdl data file always sits next to ModelPath and takes its base name, whether
            // the model is an .exe or an .amdl. For an .amdl model, this writes ModelPath
            // itself after the backup move.
            string dataFile = Path.Combine(Path.GetDirectoryName(ModelPath), Path.GetFileNameWithoutExtension(ModelPath) + ".amdl");
            // The existing model file is moved to .bak before the document is saved. Errors in
            // this step are only logged, and the rebuild below still runs.
            try {
                if (File.Exists(ModelPath)) {
                    if (File.Exists(locModelPath))
                        File.Delete(locModelPath);
                    nmPath.FileMove(ModelPath, locModelPath);
                }
                doc.Save(dataFile);
            }
            catch (Exception e) {
                nmProjInfoCls.AddToLog(e.Message, false);
            }

            // rebuild model file
            nmProjInfoCls.ActiveProject.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            // The approximator runs hidden in its own folder with /bm:exe or /bm:amdl and the
            // quoted data file path; RunProcess returns Cancel when the wait is cancelled. The
            // project lock taken above is released in finally on every exit.
            try {
                bool isExe = 0 == string.Compare(Path.GetExtension(ModelPath), ".exe", true);
                string mode = isExe ? "/bm:exe" : "/bm:amdl";
                string cmdPrms = string.Format("{0} \"{1}\"", mode, dataFile);
                DialogResult dlgRes = dlgWating.RunProcess(Form.ActiveForm, nmMUISupport.cs_nmChart_Approximator_Msg_Caption,
                    nmMUISupport.cs_nmChart_ApprModelRebuildWaiting_Msg,
                                                ApproximatorExeFile, ApproximatorFolder, cmdPrms, ProcessWindowStyle.Hidden);

                // The rebuild counts as done when ModelPath exists again with a creation time
                // later than the stored timestamp. Example: DateExe 10:00 and a file created at
                // 10:05 enter the success path.
                bool dstFileExists = File.Exists(ModelPath);
                if (dstFileExists) {
                    DateTime oldModTime = (isExe) ? DateExe : DateAmdl;
                    DateTime newModTime = File.GetCreationTime(ModelPath);
                    // The backup is deleted only when the stored timestamp is older than the
                    // file's creation time. Otherwise dstFileExists stays
                    // true, so neither the success path nor the restore path runs.
                    if (oldModTime < newModTime) {
                        if (File.Exists(locModelPath))
                            File.Delete(locModelPath);

                        // On Cancel the flag turns false, which also sends control into the block
                        // below; by then the backup has already been deleted.
                        dstFileExists = DialogResult.Cancel != dlgRes;
                        if(!dstFileExists)
                            nmMessageBox.Show(Form.ActiveForm, nmMUISupport.cs_nmChart_ApprModelRebuildCanceled_Msg, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
                        else
                        {
                            // Reloads counts and names without rows, so after a successful rebuild
                            // Data is an empty list.
                            LoadModel(false); // Обновляет данные модели в Runtime.

                            if (null != callback) {
                                try {
                                    // The callback receives null. If it throws, the error is
                                    // logged and shown and the method returns without the success
                                    // message; finally still releases the lock.
                                    callback(null);
                                }
                                catch(Exception e){
                                    nmProjInfoCls.AddToLog("iosoApproximationModelClient.UpdateData. Вызов callback привел к ошибке.", e);
                                    nmMessageBox.ShowError(Form.ActiveForm, "Callback error. " + e.Message, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
                                    return;
                                }
                            }
                            if (showOkMsg)
                                nmMessageBox.Show(Form.ActiveForm, nmMUISupport.cs_nmChart_ApprModelRebuildSuccess_Msg, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
                        }
                    }
                }
                // The backup is moved back only when ModelPath is absent, so a file produced by
                // the rebuild is never overwritten. The error text is the log file read with
                // Encoding.Default, or a generic message when there is no log.
                if (!dstFileExists) {
                    if (File.Exists(locModelPath) && !File.Exists(ModelPath))
                        nmPath.FileMove(locModelPath, ModelPath);

                    if (DialogResult.Cancel == dlgRes)
                        nmMessageBox.Show(Form.ActiveForm, nmMUISupport.cs_nmChart_ApprModelRebuildCanceled_Msg, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
                    else {
                        string errorDescr = (File.Exists(LogFile)) ? File.ReadAllText(LogFile, Encoding.Default) : nmMUISupport.cs_nmChart_ApprModelRebuildUnexpected_Error_Msg;
                        nmMessageBox.ShowError(Form.ActiveForm, errorDescr, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
                    }
                }
            }
            catch (Exception e) {
                // Any exception during the rebuild is logged with its stack trace and not raised
                // further.
                nmProjInfoCls.AddToLog("UpdateData. Exited. Ошибка: "+e.Message + "\r\n" + e.StackTrace, false);
            }
            finally {
                nmProjInfoCls.ActiveProject.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog is cancelled or fails; ModelPath itself
        /// is not changed.
        /// </summary>
        public string ChooseModel()
        {
            using (OpenFileDialog dlgOpen = new OpenFileDialog())
            {
                dlgOpen.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_OpenFileDialog_Caption);
                dlgOpen.CheckPathExists = dlgOpen.CheckFileExists = true;
                dlgOpen.RestoreDirectory = false;

                // An empty or malformed ModelPath can make these calls throw; the error is ignored
                // and the dialog opens without a start folder.
                try{
                    dlgOpen.InitialDirectory = Path.GetDirectoryName(ModelPath);
                    dlgOpen.FileName = Path.GetFileName(ModelPath);
                } catch(Exception){}

                dlgOpen.Filter = nmMUISupport.cs_nmChart_ApprModelOpenDlgFilter;
                // FilterIndex is 1-based: 1 when there is no model yet or the current file is
                // .exe, 2 otherwise.
                dlgOpen.FilterIndex = (String.IsNullOrWhiteSpace(ModelPath) || 0 == string.Compare(Path.GetExtension(dlgOpen.FileName), ".exe")) ? 1 : 2;

                try{
                    if (DialogResult.OK != dlgOpen.ShowDialog(Form.ActiveForm))
                        return null;
                }
                catch (System.Exception e) {
                    nmMessageBox.Show(Form.ActiveForm, nmMUISupport.cs_LocalPathError_Msg + e.Message, nmMUISupport.cs_LocalPathError_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return null;
                }

                return dlgOpen.FileName;
            }
        }

        /// <summary>
        /// Copies every setting onto amc; Parameters goes through the setter, so amc keeps its own
        /// list. AutoUpdate is copied into amc's existing instance rather than shared.
        /// </summary>
        public void CopyTo(iosoApproximationModelClient amc, bool copyData = true)
        {
            amc.DateAmdl = DateAmdl;
            // amc.Data is replaced with a new list of the rows. Each row is copied, so
            // the two objects do not share row lists.
            if (null == Data || !copyData)
                amc.Data = null;
            else {
                amc.Data = new List<List<double>>();
                foreach (List<double> prms in Data)
                    amc.Data.Add(new List<double>(prms));
            }
            amc.DateExe = DateExe;
            amc.InParamsCount = InParamsCount;
            amc.ModelPath = ModelPath;
            amc.OutParamsCount = OutParamsCount;
            amc.Parameters = Parameters;
            amc.PointsCount = PointsCount;
            amc.Use = Use;
            amc.CalcMode = CalcMode;
            this.AutoUpdate.CopyTo(amc.AutoUpdate);
        }
        
        /// <summary>
        /// Two models that both fail Exists are equal whatever their other fields hold; if only one
        /// of them exists, they differ.
        /// </summary>
        public bool isEqual(iosoApproximationModelClient amc, bool checkData = false)
        {
            // check for null and empty accompanying info
            bool ex = Exists();
            bool ex2 = amc.Exists();
            if (!ex && !ex2)
                return true;
            if (ex && !ex2 || !ex && ex2)
                return false;

            // fast check
            bool result = 0 == String.Compare(ModelPath, amc.ModelPath, true)
                && this.isExecutableModel == amc.isExecutableModel
                && DateAmdl == amc.DateAmdl && DateExe == amc.DateExe && Parameters.Length == amc.Parameters.Length && OutParamsCount == amc.OutParamsCount
                && PointsCount == amc.PointsCount;
            if (!result || !checkData)
                return result;

            // long check, check every data value (may be time-consuming for big matrices)
            // check for null and empty data
            bool isDataPresent = null != Data && Data.Count > 0;
            bool isDataPresent2 = null != amc.Data && amc.Data.Count > 0;
            if (!isDataPresent && !isDataPresent2)
                return true;
            if (isDataPresent && !isDataPresent2 || !isDataPresent && isDataPresent2)
                return false;
            // check matrixes
            if (Data.Count != amc.Data.Count)
                return false;
            for (int ix = 0; ix < Data.Count; ix++) {
                List<double> data = Data[ix];
                List<double> data2 = amc.Data[ix];

                isDataPresent = null != data && data.Count > 0;
                isDataPresent2 = null != data2 && data2.Count > 0;
                if (!isDataPresent || !isDataPresent2)
                    nmProjInfoCls.AddToLog("isEqual. Странная ситуация: пропуски в массиве строк базовых данных аппр.модели. Но алгоритм сравнения может продолжать работу.", false);
                // A row that is null or empty on both sides is skipped; empty on one side only
                // makes the models unequal.
                if (isDataPresent || isDataPresent2) {
                    if (isDataPresent && !isDataPresent2 || !isDataPresent && isDataPresent2)
                        return false;
                    // check rows
                    if (data.Count != data2.Count){
                        nmProjInfoCls.AddToLog("isEqual. Количество параметров проверено выше, оно совпадает. Но не совпадает количество ячеек в строке. Это какая-то ошибка.", false);
                        return false;
                    }
                    for (int j = 0; j < data.Count; j++) {
                        if (data[j] != data2[j])
                            return false;
                    }
                }
            }

            return true;
        }

        #endregion Methods
    }
}
