/*
 * Declares the event signatures and status enums used by the calculation core, and part of
 * nmThreadCoreCls. StartCalcPointLimitTimer sets one counter per project model to -1, and
 * ChangeModelCheckCalcTimeLimitStatus switches a model's counter on. Each one-second tick of the
 * timer runs CheckCalcPointTimeLimit, which adds to every active counter and asks the user how to
 * end the run once a model's time limit is passed. SafeFileCheckAndStore copies model output files
 * into the current point's temporary folder and records them per model. CacheInfo writes those
 * records and a snapshot of the models to a binary file. FormulaNode evaluates the pieces of a
 * formula on each side of its logical or comparison operators through a math parser.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Timers;
using System.Threading;
using System.Globalization;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

using nmProjInfo;
using nmShared;
using nmOptimizerLib;
using CalraTo;
using norteNo;
using iosoLog;

using nmMUI;

using myXmlDocForColorSchemeEditor = System.Xml.XmlDocument;

namespace nmThreadCore
{
    public delegate void nmCoreEventHandler_AfterBreakCalculation(object sender, bool bSilent);
    public delegate void nmCoreEventHandler_AfterCheckPing(object sender);
    public delegate void nmCoreEventHandler_AfterCreateOptimizerInFile(object sender);
    public delegate void nmCoreEventHandler_AfterLoadRevorgRezFile(object sender);
    public delegate void nmCoreEventHandler_AfterRunModels(object sender);
    /// <summary>
    /// The ref bCancel parameter lets a handler pass a value back to the code that raises the
    /// event.
    /// </summary>
    public delegate void nmCoreEventHandler_BeforeBreakCalculation(object sender, bool bSilent, ref bool bCancel);
    public delegate void nmCoreEventHandler_BeforeCheckPing(object sender);
    public delegate void nmCoreEventHandler_BeforeCreateOptimizerInFile(object sender);
    public delegate void nmCoreEventHandler_BeforeLoadRevorgRezFile(object sender);
    public delegate void nmCoreEventHandler_BeforeParamCalculation(object sender);
    public delegate void nmCoreEventHandler_BeforeRunModels(object sender, nmCalcType enmCalcType, int iCallNum, int optimRetPointCount, ref bool bCancel);
    public delegate ConfirmAbnormalPointRetVals nmCoreEventHandler_ConfirmAbnormalPoint(object sender, ref nmCrashInfo ci, string ip, int elapsedSeconds);
    public delegate void nmCoreEventHandler_Finished(object sender);
    public delegate void nmCoreEventHandler_OnCalcModel(object sender, int iModelID);
    public delegate bool nmCoreEventHandler_OnCheckCalcModuleVersions(object sender, OnCheckCalcModuleVersionsEventArgs e);
    public delegate void nmCoreEventHandler_OnContinueCalculation(object sender);
    public delegate void nmCoreEventHandler_OnCoresStartStopStatusChange(object sender, int iPercent, string sMessage, string sCaption, bool bSetEndLine);
    public delegate void nmCoreEventHandler_OnInitModel(object sender, int iModelID, object additionalInfo);
    public delegate void nmCoreEventHandler_OnLoadOptimizerOutFile(object sender, int iOptimizerStatus, int iEndedIter, int iParetoCurCount);
    public delegate bool nmCoreEventHandler_OnModelAllInParamsPresent(object sender, uint uiModelID);
    public delegate void nmCoreEventHandler_OnNetworkErrorBreak(object sender, int iModelID, int iErrCode, string sErrStr);
    public delegate void nmCoreEventHandler_OnParamProtocolUpdate(object sender, object objCalcProtocolPoint, string currentPointTmpSafeFilesDir);
    public delegate void nmCoreEventHandler_OnRunModel(object sender, int iModelID, object additionalInfo);
    public delegate bool nmCoreEventHandler_OnServerTimeout(object sender, nmServerTimeoutWaiting stwController);
    public delegate void nmCoreEventHandler_OnStartRevorg(object sender);
    public delegate void nmCoreEventHandler_OnTaskModify(object sender);
    public delegate void nmCoreEventHandler_OnTaskProtocolUpdate(object sender);
    public delegate void nmCoreEventHandler_OnTerminateAllModels(object sender, TerminateAllModelsReasons reason);
    public delegate void nmCoreEventHandler_RecommendedPointsUpdate(object sender, nmProtocolPoint[] points);
    public delegate void nmServerTimeoutWaitingEventHandler_OnServerTimeout(object sender);
    /// <summary>
    /// The values are None = 0, Param = 1 and Task = 2, and every alias shares one of these, so for
    /// example ctTaskMode, OptimRestart and Task are the same value 2 and compare equal.
    /// </summary>
    [Serializable]
    public enum nmCalcType { None, Param, Task,
        CT_NONE = None, ctUnknown = None, ctParamStudioMode = Param, CT_NON_PARALLEL = Param, ctTaskMode = Task, OptimRestart = Task // The same values under the names that nmMain uses.
    }
    /// <summary>
    /// StopComputation = 0, TermForRestart = 1 and Abnormal = 2, and the aliases on the last line
    /// reuse them, so Cancel == StopComputation.
    /// </summary>
    public enum TerminateAllModelsReasons
    {
        StopComputation, ///< Остановка счета.
        TermForRestart, ///< Прерывание процессов для очередной прерасчетной итерации
        Abnormal, ///< Нестандартное завершение (обрыв связи, ошибка выполнения системной операции и т.д.)
        Cancel = StopComputation, Timeout = TermForRestart, Error = Abnormal // The same values under the names that nmMain uses.
    }
    /// <summary>
    /// Yes = 0, No = 1 and Retry = 2. CheckCalcPointTimeLimit handles Yes and No, and sends Retry
    /// to its default branch, which aborts.
    /// </summary>
    public enum ConfirmAbnormalPointRetVals { Yes, No, Retry, Accept = Yes, Reject = No /* The same values under the names that nmMain uses. */ }
    public delegate DialogResult nmThreadCoreEventHandler_OnShowMessageBox(object sender, string message, string caption, MessageBoxButtons button, MessageBoxIcon icon);
    public delegate ConfirmAbnormalPointRetVals nmThreadCoreEventHandler_OnDialogConfirmAbnormalPoint(object sender, int errorCode, string caption, string message, string modelName, string fileName, string paramName, string refPoint, string taskInfo, Dictionary<string, string> logs, string ip, int elapsedSeconds);
    public delegate void nmThreadCoreEventHandler_BreakCalculation(object sender);
    /// <summary>Результат проверки версий</summary>
    public enum nmVersionCheckResult
    {
        /// <summary>Версии одинаковые</summary>
        Equal = 0,

        /// <summary>Версия модуля на сервере выше на незначительную величину</summary>
        MinorMore,

        /// <summary>Версия модуля на сервере выше на существенную величину</summary>
        MajorMore,

        /// <summary>Версия модуля на сервере нижу на незначительную величину</summary>
        MinorLess = -1,

        /// <summary>Версия модуля на сервере нижу на существенную величину</summary>
        MajorLess = -2,

        /// <summary>
        /// The sign of a value gives the direction (positive means the server module is higher) and
        /// an absolute value of 2 marks a major difference, so CalcModuleMajorLess is -2 and
        /// CalcModuleMinorMore is 1.
        /// </summary>
        Done = Equal, CalcModuleMinorMore = MinorMore, CalcModuleMajorMore = MajorMore, CalcModuleMinorLess = MinorLess, CalcModuleMajorLess = MajorLess // The same values under the names that nmMain uses.
    }

    public partial class nmThreadCoreCls
    {
        /// <summary>
        /// Static, so every instance of the class shares it. Entries are keyed first by a uint and
        /// then by a string, and the concurrent dictionaries allow access from several threads
        /// without an outside lock.
        /// </summary>
        public static ConcurrentDictionary<uint, ConcurrentDictionary<string, iosoMatchingResultCalcPoint>> ModelInputProtocolMap = new ConcurrentDictionary<uint, ConcurrentDictionary<string, iosoMatchingResultCalcPoint>>();

        public static lornetroModelProcessesList ModelsProcessesCurrent = null;

        public static Dictionary<Int32, Int32> ModelsNextConnections = new Dictionary<int, int>();

        private static ConcurrentDictionary<uint, SelteRexModel> _internalCalcApprModels = new ConcurrentDictionary<uint, SelteRexModel>();

        /// <summary>
        /// Static, so a lock on it serializes work across all instances and not only within one
        /// core.
        /// </summary>
        private static object _lockObject_DeleteDirIfEmpty = new object();

        /// <summary>
        /// Builds a key that includes the core number, so one point handled on different cores
        /// yields different names. A null point gives "EMPTY_3" for core 3. Otherwise the result is
        /// the name built from the point's InParams, then "_3_", then the point's UniqName.
        /// </summary>
        private static string GetProtocolPointUniqName(nmProtocolPoint p, int coreNumber)
        {
            if (p == null)
                return "EMPTY_" + coreNumber;

            return nmModelSafeFileInfo.GetUniqNameByInputArr(p.InParams) + "_" + coreNumber.ToString() + "_" + p.UniqName;
        }

        protected enum RvgrType
        {
            rtNone, rtPartRemove, rtRevize
        }

        #region Контроль завершения расчета заданного варианта

        /// <summary>
        /// The timer is created and its Elapsed handler attached only once, so later restarts reuse
        /// it without adding duplicate handlers. Every model gets a counter of -1, meaning not
        /// counted, at the same index as in m_ProjInfo.Models. Counting only starts when
        /// ChangeModelCheckCalcTimeLimitStatus sets a non-negative value.
        /// </summary>
        private void StartCalcPointLimitTimer()
        {
            if (m_timerCalcPointLimit == null)
            {

                m_timerCalcPointLimit = new System.Timers.Timer(1000); // 1 sec
                m_timerCalcPointLimit.Elapsed += new ElapsedEventHandler(m_timerCalcPointLimit_Elapsed);
            }

            m_timerModelList.Clear();

            for (int i = 0; i < m_ProjInfo.Models.Count; i++)
            {
                m_timerModelList.Add(-1);
            }

            m_timerCalcPointLimit.Start();
        }

        /// <summary>
        /// Returns at once if the timer was never created. The timer is stopped but not discarded,
        /// so a later start reuses it. Clearing m_timerModelList makes any running scan in
        /// CheckCalcPointTimeLimit see no models left.
        /// </summary>
        private void StopCalcPointLimitTimer()
        {
            if (m_timerCalcPointLimit == null)
                return;

            m_timerCalcPointLimit.Stop();
            m_timerCalcPointLimitElapsed = 0;

            m_timerModelList.Clear();
        }

        /// <summary>
        /// If the calculation is no longer running, the handler stops the timer itself, so ticks
        /// after a stop do no checking.
        /// </summary>
        private void m_timerCalcPointLimit_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!IsRunning)
            {
                AddToLog("m_timerCalcPointLimit_Elapsed: обработка события заблокирована, поскольку расчет был остановлен (!CalcIsRunning).");
                StopCalcPointLimitTimer();
                return;
            }

            Application.DoEvents();
            CheckCalcPointTimeLimit();
        }

        /// <summary>
        /// Функция-обработчик события перехода расчетчика в состояние "Запущен"
        /// </summary>
        /// <param name="iID">ID модели</param>
        /// <param name="iStatusVal">значение контроля</param>
        private void ChangeModelCheckCalcTimeLimitStatus(int iID, int iStatusVal)
        {
            // Shares its lock with CheckCalcPointTimeLimit, so a status change never interleaves
            // with a tick's scan. If no model has the ID, nothing changes. Comparing a uint with
            // an int widens both to long, so a negative iID never matches. A value of -1 stops
            // counting, and a value of 0 or more is the number of seconds already counted.
            lock (_CheckCalcPointTimeLimitSYNC)
            {
                for (int i = 0; i < m_timerModelList.Count; i++)
                {
                    if ((uint)m_ProjInfo.Models[i].ID == iID)
                    {
                        m_timerModelList[i] = iStatusVal;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Основная фунция контроля
        /// </summary>
        private void CheckCalcPointTimeLimit()
        {
            // 1000 ms / 1000 gives 1 second per tick. The total below grows on every tick,
            // including ticks that are dropped because a scan is still in progress.
            int secunds = (int)(m_timerCalcPointLimit.Interval / 1000); // 1 sec, Таймер запускается с периодом 1 в секунду. 
            m_timerCalcPointLimitElapsed += secunds;

            // A tick that arrives while an earlier scan is still running, for example while the
            // dialog below is open, returns here instead of waiting on the lock.
            if (m_checkCalcPointTimeLimitIsRuning)
                return; // Если функция еще выполняется (повторный вызов) 

            lock (_CheckCalcPointTimeLimitSYNC)
            {

                m_checkCalcPointTimeLimitIsRuning = true;

                try
                {
                    for (int j = 0; j < m_timerModelList.Count; j++)
                    {
                        nmModelInfo mm = m_ProjInfo.Models[j];
                        // добавить или сработка контроля по причинам: превышения доступного времени, ограничение по времени на выполнения заданного варианта
                        if (mm.bTimeCalcTopLimit && (int)m_timerModelList[j] >= 0)
                        {
                            TimeSpan ts = new TimeSpan(mm.Days, mm.Hours, mm.Minutes, mm.Secunds);
                            // This fires once the counter reaches the limit. For example, 0 d 0 h
                            // 1 min 30 s gives 90 s: counters 0 to 89 are each increased by 1, and
                            // at 90 > 89 the model trips.
                            if ((int)m_timerModelList[j] > (int)ts.TotalSeconds - 1)
                            {
                                AddToLog("CheckCalcPointTimeLimit - break!");

                                // The timer is stopped before the modal dialog, so no more ticks
                                // arrive while the user answers. This also clears every model's
                                // counter.
                                StopCalcPointLimitTimer();

                                // Days, hours and minutes appear only when they are greater than
                                // zero, but seconds always appear. For 0 d 2 h 0 min 5 s the text
                                // is "2 <hour label> 5 <sec label>".
                                List<string> lstParts = new List<string>();
                                if (mm.Days > 0)
                                    lstParts.Add(mm.Days.ToString() + " " + nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblDay_Text);
                                if (mm.Hours > 0)
                                    lstParts.Add(mm.Hours.ToString() + " " + nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblHour_Text);
                                if (mm.Minutes > 0)
                                    lstParts.Add(mm.Minutes.ToString() + " " + nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblMin_Text);
                                lstParts.Add(mm.Secunds.ToString() + " " + nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblSec_Text);

                                string message = String.Format(nmMUI.nmMUISupport.csModelUserTimeoutMsgFormat, mm.Name, mm.LocalPath, String.Join(" ", lstParts.ToArray()));

                                ConfirmAbnormalPointRetVals resDlg =
                                    DialogConfirmAbnormalPoint(-13, nmMUI.nmMUISupport.csModelUserTimeoutCaption,
                                    message, mm.Name, null, null, null, null);

                                switch (resDlg)
                                {
                                    // Yes only sets the two end-of-calculation flags. No sets the
                                    // same flags and also aborts at once through m_pmBraker.
                                    case ConfirmAbnormalPointRetVals.Yes:
                                        AddToLog("CheckCalcPointTimeLimit: ConfirmAbnormalPointRetVals.Yes");
                                        isCalcIterEnd = m_bTermAfterCalcEnd = true;
                                        break;

                                    case ConfirmAbnormalPointRetVals.No:
                                        AddToLog("CheckCalcPointTimeLimit: ConfirmAbnormalPointRetVals.No");
                                        isCalcIterEnd = m_bTermAfterCalcEnd = true;
                                        m_pmBraker.AbortImmediately();
                                        break;

                                    default:
                                        AddToLogAssert("CheckCalcPointTimeLimit: ConfirmAbnormalPointRetVals.Retry. Сюда попадать не должно.");
                                        m_pmBraker.AbortImmediately();
                                        break;
                                }

                                // Ends the scan after the first model that trips, so one tick
                                // shows at most one dialog.
                                break;
                            }
                            else
                            {
                                m_timerModelList[j] = (int)m_timerModelList[j] + secunds;
                            }

                        }
                    }
                }
                catch (Exception) // не нашел окружения для контроля работы функции, например закрыт проект 
                {
                }
                finally
                {
                    // Cleared in finally, so an exception or the break above cannot leave every
                    // later tick skipped by the check at the top.
                    m_checkCalcPointTimeLimitIsRuning = false;
                }
            }
        }
        #endregion

        /// <summary>Проверка и сохранение файла сохранения, если он был определен в модели, в папку временных файлов</summary>
        /// <param name="model">Модель, создавшая файл</param>
        /// <param name="fileName">Относительное имя файла</param>
        /// <param name="srcFilePath">Полное имя существующего файла</param>        
        public void SafeFileCheckAndStore(nmModelInfo model, String fileName, String srcFilePath)
        {
            // Does nothing unless the active project has safe-file mode on.
            if (!nmProjInfoCls.ActiveProject.SafeFileModeIsActive)
                return;
            String pointFilesDir = GetCurrentPointSafeFilesTmpRootDir();
            foreach (nmModelSafeFileInfo s in model.SafeFiles)
            {
                // Source is matched to fileName ignoring case. Only the first matching entry is
                // handled, because of the break at the end.
                if (String.Compare(s.Source, fileName, true) == 0)
                {
                    // An empty or blank Destination falls back to the file name of Source. For
                    // example, Source "out\r.dat" stores the file as <point dir>\r.dat, and
                    // Destination "sub\r.dat" stores it as <point dir>\sub\r.dat. For a bare file
                    // name, GetDirectoryName returns "", so dir is the point folder itself.
                    String destination = s.Destination == null || s.Destination.Trim().Length == 0 ? Path.GetFileName(s.Source) : s.Destination;
                    String dir = Path.Combine(pointFilesDir, Path.GetDirectoryName(destination));
                    String dstFileName = Path.Combine(dir, Path.GetFileName(destination));

                    nmPath.DirectoryCreate(dir);

                    // This comparison is case-sensitive. When the source already is the target
                    // path, the copy is skipped, but the file is still recorded below.
                    if (String.Compare(srcFilePath, dstFileName) != 0) // при повторном вызове этого события файл уже сохранен - не нужно копировать его
                    {
                        // An existing target is deleted before the copy. If the delete fails, the
                        // error is logged and the copy is still attempted.
                        if (File.Exists(dstFileName))
                        {
                            AddToLogAssert("SafeFileCheckAndStore. Файл уже существует. Он будет удален.");
                            try
                            {
                                File.Delete(dstFileName);
                            }
                            catch (Exception exc)
                            {
                                AddToLog("SafeFileCheckAndStore", exc, true);
                            }
                        }

                        nmPath.FileCopy(srcFilePath, dstFileName);
                    }

                    // Records the stored entry under the model's ID. The HashSet ignores an entry
                    // that is already present, so repeated calls do not grow it. CacheInfo picks
                    // up this same dictionary.
                    if (!_modelSafedFiles.ContainsKey(model.ID))
                    {
                        _modelSafedFiles.Add(model.ID, new HashSet<nmModelSafeFileInfo>());
                    }

                    _modelSafedFiles[model.ID].Add(s);

                    break;
                }
            }
        }

        /// <summary>
        /// Event handlers receive the sender as object. Anything that is not an nmThreadCoreCls,
        /// null included, yields null.
        /// </summary>
        public static nmCPUDef CpuDefFromObject(object sender)
        {
            nmThreadCoreCls cc = sender as nmThreadCoreCls;

            if (cc == null)
                return null;

            return cc.CpuDef;
        }

        #region Описание кэшируемого результата расчета одной прерасчетной итерации

        /// <summary>Кэш результата расчета одной прерасчетной итерации</summary>
        [Serializable]
        public class CacheInfo
        {
            public uint CoreID;
            
            /// <summary>
            /// -1 means not set. The parent constructor fills CoreNumber but not CallIndex, so
            /// CallIndex stays -1 unless it is assigned elsewhere.
            /// </summary>
            public int CoreNumber = -1;

            public int CallIndex = -1;

            // Информация о моделях
            [Serializable]
            public class Model
            {
                /// <summary>
                /// Holds a model's ID, connection settings UID and calculation state at the time
                /// the cache is built.
                /// </summary>
                public uint ID;
                public String ConnectionID;
                public iosoModelCalculationState CalculationState;

                public Model()
                {
                }

                // Конструктор инициализации
                public Model(uint id, String connectionID, iosoModelCalculationState calculationState)
                    : this()
                {
                    ID = id;
                    ConnectionID = connectionID;
                    CalculationState = calculationState;
                }
            } ;

            public List<Model> Models = new List<Model>();

            /// <summary>Информация о сохраненных файлах для моделей. Dictionary(iCurentModelID, HashSet(SafeFileInfo))</summary>

            Dictionary<uint, HashSet<nmModelSafeFileInfo>> ModelSavedFiles = new Dictionary<uint, HashSet<nmModelSafeFileInfo>>(); //список кэшируемых (сохраняемых) файлов

            // Данные протокола модели
            public nmTmpProjInfo CalcData = new nmTmpProjInfo();

            public CacheInfo()
            {
            }

            /// <summary>
            /// Models gets a new list of new Model objects. ModelSavedFiles, however, is the
            /// parent's own dictionary and not a copy, so files the parent records after this point
            /// and before saving end up in the file.
            /// </summary>
            public CacheInfo(nmThreadCoreCls parent)
            {
                CoreID = parent._uiCoreID;
                CoreNumber = parent.CoreNumber;                
                CalcData = parent.m_ProjInfo.TmpProjInfo;

                foreach (nmModelInfo m in parent.m_ProjInfo.Models)
                {
                    Models.Add(new Model(m.ID, m.connectionSettingsUID, m.CalculationState));
                }

                ModelSavedFiles = parent._modelSafedFiles;

                InData = parent.InData;
                CalcData = parent.ProjInfo.TmpProjInfo;
            }

            /// <summary>
            /// Any existing file is deleted before a new one is created. Errors are logged and
            /// thrown again to the caller, and the stream is closed in every case.
            /// </summary>
            public void SaveToBinaryFile(string sFileName)
            {
                BinaryFormatter binFormat = new BinaryFormatter();
                Stream fStream = null;
                try
                {
                    if (File.Exists(sFileName))
                    {
                        File.Delete(sFileName);
                    }

                    fStream = File.Create(sFileName);
                    binFormat.Serialize(fStream, this);
                }
                catch (Exception exc)
                {
                    nmProjInfoCls.AddToLog("nmThreadCoreCls.CacheInfo.SaveToBinaryFile", exc, true);
                    throw exc;
                }
                finally
                {
                    if (fStream != null)
                    {
                        fStream.Close();
                    }
                }
            }

            /// <summary>
            /// ProjFileBinder decides which types the stored data is mapped to during
            /// deserialization. A failure is logged and thrown again, and the stream is closed in
            /// every case.
            /// </summary>
            public static CacheInfo LoadFromBinaryFile(string sFileName)
            {
                Stream fStream = null;
                try
                {
                    fStream = File.OpenRead(sFileName);
                    fStream.Position = 0;
                    BinaryFormatter binFormat = new BinaryFormatter();
                    binFormat.Binder = new nmProjInfoCls.ProjFileBinder();
                    return (CacheInfo)binFormat.Deserialize(fStream);
                }
                catch (Exception exc)
                {
                    nmProjInfoCls.AddToLog("nmThreadCoreCls.CacheInfo.LoadFromBinaryFile", exc, true);
                    throw exc;
                }
                finally
                {
                    if (fStream != null)
                    {
                        fStream.Close();
                    }
                }
            }

            /// <summary>
            /// Set only by the parent constructor, and serialized along with the public fields.
            /// </summary>
            private nmOptimizerLib.AMDataIn InData;
        }

        #endregion

        /// <summary>
        /// Pairs a protocol point with its optimizer input. The one-argument constructor leaves
        /// input null.
        /// </summary>
        public class CalcPointData
        {
            public nmOptimizerLib.AMDataIn input;
            public nmProtocolPoint p;

            public CalcPointData(nmProtocolPoint p)
            {
                this.p = p;
            }

            public CalcPointData(nmOptimizerLib.AMDataIn input, nmProtocolPoint p)
            {
                this.input = input;
                this.p = p;
            }
        }

        /// <summary>
        /// A formula plus one child node for each parenthesized group at the top level. Each child
        /// parses its own text, so deeper groups nest further down.
        /// </summary>
        private class FormulaNode
        {
            private FormulaNode Parent;
            private COMNtwrkHlprLibLib.MathParser _mathParser;
            public FormulaNode()
                : this("")
            {
            }
            public FormulaNode(string formula)
                : this(formula, null, -1, -1, null)
            {
            }

            private string _formula = "";
            public int Start = -1, Len = -1;


            public FormulaNode(string formula, FormulaNode parent, int start, int len, COMNtwrkHlprLibLib.MathParser mathParser)
            {
                // With no parser given, a parser object is created from the class ID, as for COM.
                // Children receive their parent's parser, so one instance serves the whole tree.
                _mathParser = mathParser == null ? (COMNtwrkHlprLibLib.MathParser)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("650B1A26-8C77-4FB5-8A37-5110FE8878DF"))) : mathParser;

                this.Parent = parent;
                this.Start = start;
                this.Len = len;
                // Formula is set last, because its setter runs Parse, which builds child nodes
                // that use _mathParser.
                this.Formula = formula;
            }



            public string Formula
            {
                get { return _formula; }
                set { _formula = value; Parse(); }
            }

            public List<FormulaNode> Nodes = new List<FormulaNode>();

            /// <summary>
            /// index holds the position of an outer '('. At the matching ')', the text between the
            /// two becomes a child. For "(a+b)*(c)" the children are "a+b" with Start 1 and Len 3,
            /// and "c" with Start 7 and Len 1. For "((x))" there is one child, "(x)", which has its
            /// own child "x". A '(' that is never closed adds no node.
            /// </summary>
            private void Parse()
            {
                Nodes.Clear();

                if (String.IsNullOrEmpty(_formula))
                    return;

                int depth = 0, index = -1;

                for (int i = 0; i < _formula.Length; i++)
                {
                    switch (_formula[i])
                    {
                        case '(':
                            if (depth == 0)
                                index = i;
                            depth++;

                            break;

                        case ')':

                            depth--;
                            if (depth == 0)
                            {
                                int len = i - index - 1;
                                Nodes.Add(new FormulaNode(_formula.Substring(index + 1, len), this, index + 1, len, _mathParser));
                                index = -1;
                            }
                            break;
                    }
                }
            }

            /// <summary>
            /// The text of each group is replaced by the same number of 'X's, so operators inside
            /// parentheses are ignored while every position still lines up with _formula. For
            /// example, "(a&gt;1) and b" becomes "(XXX) and b".
            /// </summary>
            public string Simplify()
            {
                string temp = "";
                if (Nodes.Count == 0)
                    temp = _formula;
                else
                {
                    int prevStart = 0;
                    foreach (var node in Nodes)
                    {
                        temp += (_formula.Substring(prevStart, node.Start - prevStart) + new string('X', node.Len));

                        prevStart = node.Start + node.Len;
                    }
                    if (prevStart > 0)
                        temp += _formula.Substring(prevStart, _formula.Length - prevStart);

                    prevStart = 0;
                }

                // Lowercased, so "AND" and "Or" also match.
                temp = temp.ToLower();
                NumberFormatInfo numberFormat = new CultureInfo(CultureInfo.CurrentCulture.LCID, false).NumberFormat;
                // The current culture's decimal separator is replaced with '.', so "1,5" becomes
                // "1.5" under a comma culture. For a one-character separator, positions found in
                // temp still apply to temp2.
                string temp2 = _formula.Replace(numberFormat.NumberDecimalSeparator, ".");

                SortedDictionary<int, string> elems = new SortedDictionary<int, string>();
                IndexesOf(temp, "and", elems);
                IndexesOf(temp, "&&", elems);
                IndexesOf(temp, "or", elems);
                IndexesOf(temp, "||", elems);

                // Logical operators take precedence. The formula is split at every one of them,
                // each piece is evaluated on its own, and the operators are kept. For example,
                // "x>1 and y" becomes the result of "x>1 " + " and " + the result of " y".
                if (elems.Count > 0)
                {
                    int prevIndex = 0;
                    StringBuilder sb = new StringBuilder();

                    foreach (KeyValuePair<int, string> elem in elems)
                    {
                        sb.Append(CaclulateFormula(temp2.Substring(prevIndex, elem.Key - prevIndex)) + " " + elem.Value + " ");
                        prevIndex = elem.Key + elem.Value.Length;
                    }

                    return sb.ToString() + CaclulateFormula(temp2.Substring(prevIndex));
                }


                // Order matters: IndexesOf skips positions already taken, so "==", "<=", ">=" and
                // "<>" are recorded before "=", "<" and ">". In "a<=b", "<=" takes positions 1 to
                // 2, and the later "=" and "<" at those positions are rejected.
                elems = new SortedDictionary<int, string>();
                IndexesOf(temp, "==", elems);
                IndexesOf(temp, "!=", elems);
                IndexesOf(temp, "<>", elems);
                IndexesOf(temp, "<=", elems);
                IndexesOf(temp, ">=", elems);
                IndexesOf(temp, "=", elems);
                IndexesOf(temp, "<", elems);
                IndexesOf(temp, ">", elems);

                if (elems.Count > 0)
                {
                    // Only the first comparison, by position, splits the formula, and the two
                    // sides are evaluated separately. With no operator at all, the formula is
                    // returned unchanged and not evaluated.
                    int index = elems.Keys.ToList()[0];
                    return CaclulateFormula(temp2.Substring(0, index)) + " " + elems[index] + " " + CaclulateFormula(temp2.Substring(index + elems[index].Length));
                }
                else
                    return _formula;
            }

            /// <summary>
            /// If the parser reports an error, the result is "ERROR". Otherwise the value is
            /// formatted with the current culture.
            /// </summary>
            private string CaclulateFormula(string formula)
            {
                bool isError = false;
                var c = _mathParser.ParseExpression(formula, ref isError);
                return !isError ? nmVariantHelper.ToString(c, CultureInfo.CurrentCulture) : "ERROR";
            }

            /// <summary>
            /// Positions covered by matches already in elems are marked with their start. A new
            /// occurrence is added only if none of its characters is covered. Words that start with
            /// a letter must also stand alone: "or" in "order" is rejected because a 'd' follows
            /// it. Since any start already in elems is covered, Add never meets an existing key.
            /// </summary>
            private static void IndexesOf(string s, string word, SortedDictionary<int, string> elems)
            {
                List<int> hashBrackets = new List<int>(new int[s.Length]);
                for (int i = 0; i < hashBrackets.Count; i++)
                    hashBrackets[i] = -1;

                foreach (var b in elems)
                {
                    for (int i = b.Key; i < b.Key + b.Value.Length; i++)
                        hashBrackets[i] = b.Key;
                }

                int off = 0;

                while (true)
                {
                    off = s.IndexOf(word, off);

                    if (off < 0) break;

                    int i;
                    for (i = 0; i < word.Length && hashBrackets[off + i] < 0; i++)
                        ;

                    if (i == word.Length && (!char.IsLetter(word[0]) ||
                        (!IsNamePart(s, off - 1) && !IsNamePart(s, off + word.Length))))
                        elems.Add(off, word);

                    // Searching resumes after the whole word, so occurrences of the same word do
                    // not overlap. In "===", "==" is found only at position 0.
                    off += word.Length;
                }
            }

            /// <summary>
            /// Positions outside the string count as not part of a name, so an operator at the very
            /// start or end of the text is accepted.
            /// </summary>
            private static bool IsNamePart(string s, int i)
            {
                return i >= 0 && i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_');
            }
        }

        /// <summary>
        /// Stores a calculated protocol point together with the number of the core that produced
        /// it. The static ModelInputProtocolMap holds these, and they are marked serializable.
        /// </summary>
        [Serializable]
        public class iosoMatchingResultCalcPoint
        {
            public nmCalcProtocolPoint cpp;
            public int CoreNumber;

            public iosoMatchingResultCalcPoint() { }
        }
    }
}
