/*
 * Holds the description of one computational model in a project: its type GUID, run settings,
 * connection, input and output data files with their parameters, saved files, deployment files and
 * free-form custom properties. Type predicates derived from ModelTypeGuid drive most of the
 * behaviour here, from UI mode, captions and icons to which files GetModelProjectPath and
 * ReplacePaths read or rewrite. The model is persisted two ways: as XML through ToXml and FromXml,
 * which SaveToMxmlFile and LoadFromMxmlFile wrap, and through binary serialization via
 * nmSerializeHelper, where AfterOperation resets fields that failed to load. ToXml and FromXml set
 * the static CurrentModel for their duration, and the static GetRelativePath and GetFullPath read
 * it, so those helpers work only inside such a call. LoadFromAcfgFile builds a standard model by
 * running a generator executable and reading its XML description, while TestRun writes input files
 * and starts the model process on the local machine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.Serialization;
using nmShared;
using nmMUI;
using nmWinControls;



namespace nmProjInfo
{
    using CalraTo;

    /// <summary>
    /// Project-level model record, shown in the debugger by Name; it implements ISerializable so
    /// binary serialization goes through the protected constructor and GetObjectData, with
    /// AfterOperation as the repair hook for fields that fail to deserialize.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Name}")]
    public class nmModelInfo : nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable
    {
        /// <summary>
        /// The alias names share values with the three base stages, so Undefined equals None,
        /// PostCalculateDone equals Ready, and Suspect and Untrusted both equal
        /// CalculationRequired; ToXml writes only the three base names, so an alias comes back from
        /// FromXml as its base stage.
        /// </summary>
        public enum ReadinessStages { None, Ready, CalculationRequired, Undefined = None, PostCalculateDone = Ready, Suspect = CalculationRequired, Untrusted = CalculationRequired }
        /// <summary>
        /// Written by ToXml as the text of the stage element and parsed back case-insensitively by
        /// FromXml; any unrecognised text loads as None.
        /// </summary>
        public ReadinessStages Stage = ReadinessStages.None;

        /// <summary>
        /// Appended to the command line in TestRun when the caller asks for the run-for-user flag
        /// and the model is not a standard model.
        /// </summary>
        private static string _iosoRunForUserKey = "/iosorunforuser";

        /// <summary>
        /// GetRelativePath leaves any path that starts with either of these prefixes unconverted
        /// and returns an empty string for it.
        /// </summary>
        public const string LoopInFilePrefix = "LoopInFile";
        public const string LoopOutFilePrefix = "LoopOutFile";

        /// <summary>
        /// Matched by Find before any file or parameter; LoadFromAcfgFile takes a fresh value from
        /// projInfo.IdNew().
        /// </summary>
        public UInt32 ID;
        public String Name;
        public String Description;
        public String IP;
        public int Port;
        /// <summary>
        /// Path of the model executable; its directory is the base for GetRelativePath, GetFullPath
        /// and the one-argument ReplacePaths, and SaveToMxmlFile derives the default .mxml name
        /// from it.
        /// </summary>
        public string LocalPath;
        /// <summary>
        /// Command-line arguments for the model process; loop models reuse this field as
        /// LoopStorageFile, and ReplacePaths substitutes the old base path anywhere inside it
        /// rather than only at the start.
        /// </summary>
        public string RunKeys;
        public nmFileExeRunType ExeRunType;
        /// <summary>
        /// Not serialized, yet CreateCopy still carries it over to the copy.
        /// </summary>
        [NonSerialized] public iosoModelCalculationState CalculationState;
        public double CalculationLastTime;
        public double CalculationFullTime;
        [NonSerialized] public Int64 TimeTicksTracker;
        public bool ShowGUI;
        // Подсчет времени дня запуа модели, основываясь на ОС сервера
        public bool bTimeCalcTopLimit;
        /// <summary>
        /// Together with Hours, Minutes and Secunds this forms the run time limit; TestRun turns
        /// the four parts into a timeout in seconds only when bTimeCalcTopLimit is set, and the
        /// time_limit XML element carries the hours, minutes and seconds parts.
        /// </summary>
        public int Days;
        public int Hours;
        public int Minutes;
        public int Secunds;
        /// <summary>
        /// Input and output data files, each with its own parameter list; several members index the
        /// first file directly, so loop models expect at least one file here.
        /// </summary>
        public nmDataFileInfoCln InFiles = new nmDataFileInfoCln();
        public nmDataFileInfoCln OutFiles = new nmDataFileInfoCln();

        /// <summary>
        /// The Guid.Empty initializer is replaced by the constructor, so a freshly constructed
        /// model is a standard model.
        /// </summary>
        public Guid ModelTypeGuid = Guid.Empty;
        /// <summary>
        /// Starts as the general manager; AfterOperation restores the same default if its
        /// deserialization fails.
        /// </summary>
        public iosoAgentModelManagerInfo ModelManager = iosoAgentModelManagerInfo.CreateGeneral();

        //#NEW_MODEL
        public string connectionSettingsUID = lornetroTCPConnectionInfo.CreateDefault().GetUniqID();

        /// <summary>
        /// Both dictionaries map uint ids to uint ids; CreateCopy copies them entry by entry and
        /// AfterOperation recreates them empty after a failed load, while ToXml does not write
        /// them.
        /// </summary>
        public Dictionary<uint, uint> LoopBackTransferParams = new Dictionary<uint, uint>();
        public Dictionary<uint, uint> LoopBackTransferFiles = new Dictionary<uint, uint>();
        /// <summary>
        /// Not serialized; CreateCopy copies the ids into the new model's own set.
        /// </summary>
        [NonSerialized] public HashSet<uint> LoopModels = new HashSet<uint>();

        public nmModelDeploymentFilesInfo ModelDeploymentInfo = new nmModelDeploymentFilesInfo();
        /// <summary>
        /// Kept as an array rather than a list; FromXml replaces it wholesale from the saved_files
        /// element, and CreateCopy, RequestingFilesCount and ReplacePaths iterate it.
        /// </summary>
        public nmModelSafeFileInfo[] SafeFiles = new nmModelSafeFileInfo[0];
        /// <summary>
        /// CreateCopy substitutes a new default instance when this is null, and LoadFromAcfgFile
        /// sets its Sign to OutputDataFileUnlocking.
        /// </summary>
        public nmModelCompletion Completion = new nmModelCompletion();

        public nmModelDividerType DividerType = nmModelDividerType.mdtSystem;

        /// <summary>
        /// Its Use flag and CalcMode decide isEmbeddedApproximation, which in turn feeds isEmbedded
        /// and isFileless.
        /// </summary>
        public iosoApproximationModelClient ApproximationModel = new iosoApproximationModelClient();

        /// <summary>
        /// A named string value attached to a model, stored in CustomProperties; send2Model is
        /// serialized as the used attribute.
        /// </summary>
        [Serializable]
        public class CustomProperty
        {
            /// <summary>
            /// SetCustomProperty creates new entries with this flag false and leaves it unchanged
            /// when it only updates the value.
            /// </summary>
            public bool send2Model;
            public string value = "";

            public CustomProperty() { }
            public CustomProperty(bool send2Model, string value) : this()
            {
                this.send2Model = send2Model;
                this.value = value;
            }

            /// <summary>
            /// The copy gets the same flag and the same string reference; strings are immutable, so
            /// the two objects stay independent.
            /// </summary>
            public CustomProperty CreateCopy() { return new CustomProperty(send2Model, value); }

            /// <summary>
            /// Compares only the value strings with string.Equals, so two properties with different
            /// send2Model flags still count as equal.
            /// </summary>
            public bool Compare(CustomProperty value2compare) { return string.Equals(value, value2compare.value); }
            #region serialisation
            public const string DefaultXmlName = "property";
            /// <summary>
            /// Writes the used and value attributes, turning a null value into an empty string so
            /// the attribute always exists; the element is attached to xndParent only when one is
            /// given, and it is returned either way so callers can add more attributes.
            /// </summary>
            public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
            {
                var xnd = new XElement(name);
                xnd.Add(new XAttribute("used", send2Model));
                xnd.Add(new XAttribute("value", value == null ? "" : value));
                if (xndParent != null) xndParent.Add(xnd);
                return xnd;
            }

            /// <summary>
            /// Missing attributes keep the current field values as defaults; returning this lets
            /// callers construct and load in one expression, as FromXml of the model does.
            /// </summary>
            public CustomProperty FromXml(XElement xnd)
            {
                send2Model = xnd.GetAttributeBool("used", send2Model);
                value = xnd.GetAttributeString("value", value);
                return this;
            }
            #endregion
        }

        /// <summary>
        /// Returned by TestRun: Process is the started process, and TimeoutTerminated is copied
        /// from the waiting dialog when the run went through it.
        /// </summary>
        public class TestRunResult
        {
            public Process Process;
            public bool TimeoutTerminated;
        }

        /// <summary>
        /// Keyed by property id; GetCustomProperty returns null for an absent key, and FromXml
        /// rebuilds the whole dictionary only when a custom_properties element exists.
        /// </summary>
        public Dictionary<string, CustomProperty> CustomProperties = new Dictionary<string, CustomProperty>();

        /// <summary>
        /// Runs before the serialization constructor too, so binary deserialization also starts
        /// from a standard-model type.
        /// </summary>
        public nmModelInfo()
        {
            ModelTypeGuid = nmModelTypeGuides.standartModel;
        }

        /// <summary>
        /// File transfer is offered only when the model is not embedded, that is not a loop, not an
        /// IronPYTHON model and not an internal approximation.
        /// </summary>
        public bool FileTransferSupported { get { return !isEmbedded; } }

        public bool isLoop { get { return nmModelTypeGuides.Loop == ModelTypeGuid; } }
        public bool isStandard { get { return nmModelTypeGuides.standartModel == ModelTypeGuid; } }
        public bool isBash { get { return nmModelTypeGuides.bashModel == ModelTypeGuid; } }
        public bool isEmbeddedApproximation
        {
            get { return ApproximationModel.Use && (iosoApproximationModelClient.CalcModes.Internal == ApproximationModel.CalcMode); }
        }
        /// <summary>
        /// True for loops, IronPYTHON models and any model whose approximation runs internally,
        /// whatever its type GUID.
        /// </summary>
        public bool isEmbedded { get { return isLoop || nmModelTypeGuides.IronPYTHONModel == ModelTypeGuid || isEmbeddedApproximation; } }
        /// <summary>
        /// Operator precedence groups this as (!Use &amp;&amp; isEmbedded) ||
        /// isEmbeddedApproximation; for example a loop without approximation gives true, an
        /// IronPYTHON model with approximation on but not internal gives false, and any type with
        /// internal approximation gives true.
        /// </summary>
        public bool isFileless { get { return (ApproximationModel.Use == false) && isEmbedded || isEmbeddedApproximation; } }
        public bool isEmbeddedNotApproximatedPython
        {
            get { return nmModelTypeGuides.IronPYTHONModel == ModelTypeGuid && ApproximationModel.Use == false; }
        }

        /// <summary>
        /// Combines the W and L checks, so each of the four ANSYS GUIDs counts; the instance
        /// properties below apply these to ModelTypeGuid.
        /// </summary>
        public static bool isAnsysType(Guid modelType) { return isAnsysWType(modelType) || isAnsysLType(modelType); }
        public static bool isAnsysWType(Guid modelType) { return nmModelTypeGuides.ANSYSModelW32 == modelType || nmModelTypeGuides.ANSYSModelW64 == modelType; }
        public static bool isAnsysLType(Guid modelType) { return nmModelTypeGuides.ANSYSModelL32 == modelType || nmModelTypeGuides.ANSYSModelL64 == modelType; }
        public bool isAnsys { get { return isAnsysType(this.ModelTypeGuid); } }
        public bool isAnsysW { get { return isAnsysWType(this.ModelTypeGuid); } }
        public bool isAnsysL { get { return isAnsysLType(this.ModelTypeGuid); } }

        /// <summary>
        /// Matches only the fixed set of solidworks GUIDs listed here; a GUID added to
        /// nmModelTypeGuides but not to this list is not recognised.
        /// </summary>
        public static bool isSolidWorksType(Guid modelType)
        {
            return modelType == nmModelTypeGuides.solidworks2023Model || modelType == nmModelTypeGuides.solidworks2025Model ||
                   modelType == nmModelTypeGuides.solidworks2019Model || modelType == nmModelTypeGuides.solidworks2018Model ||
                   modelType == nmModelTypeGuides.solidworks2017Model || modelType == nmModelTypeGuides.solidworks2016Model ||
                   modelType == nmModelTypeGuides.solidworks2015Model || modelType == nmModelTypeGuides.solidworks2014Model ||
                   modelType == nmModelTypeGuides.solidworks2013Model || modelType == nmModelTypeGuides.solidworks2012Model ||
                   modelType == nmModelTypeGuides.solidworks2010Model || modelType == nmModelTypeGuides.solidworksModel;
        }
        public bool isSolidWorks { get { return isSolidWorksType(this.ModelTypeGuid); } }

        /// <summary>
        /// The two GUIDs come from iosoCAPIModelLibrary rather than nmModelTypeGuides.
        /// </summary>
        public static bool isTFlexType(Guid modelType) { return iosoCAPIModelLibrary.CadTFlexModelType17 == modelType || iosoCAPIModelLibrary.CadTFlexModelType18 == modelType; }
        public bool isTFlex { get { return isTFlexType(this.ModelTypeGuid); } }

        public bool isPython { get { return nmModelTypeGuides.PYTHONModel == ModelTypeGuid || nmModelTypeGuides.IronPYTHONModel == ModelTypeGuid; } }
        public bool isExcel { get { return nmModelTypeGuides.mcrsftExcelModel == ModelTypeGuid; } }

        /// <summary>
        /// The fixed GUIDs are checked first; for any other GUID that iosoCAPIModelLibrary knows,
        /// the first item of its GetSoftType tuple decides, and unknown GUIDs give false.
        /// </summary>
        public static bool isCadType(Guid modelType)
        {
            if (isSolidWorksType(modelType) || 
                nmModelTypeGuides.SiemensNXModel == modelType ||
                nmModelTypeGuides.KOMPAS3DModel == modelType)
                return true;
            if (iosoCAPIModelLibrary.IsCAPIModel(modelType))
                return iosoCAPIModelLibrary.GetSoftType(modelType).Item1;
            return false;
        }
        public bool isCAD { get { return isCadType(this.ModelTypeGuid); } }

        /// <summary>
        /// Same pattern as isCadType but reading the second item of the GetSoftType tuple; note
        /// that mcrsftExcelModel is counted here as well.
        /// </summary>
        public static bool isCaeType(Guid modelType)
        {
            if (true == isAnsysType(modelType) ||
                nmModelTypeGuides.flowVisionModel == modelType ||
                nmModelTypeGuides.Flow3DModel == modelType ||
                nmModelTypeGuides.mcrsftExcelModel == modelType ||
                nmModelTypeGuides.MathcadModel == modelType ||
                nmModelTypeGuides.MATLABModel == modelType)
                return true;
            if (iosoCAPIModelLibrary.IsCAPIModel(modelType))
                return iosoCAPIModelLibrary.GetSoftType(modelType).Item2;
            return false;
        }
        public bool isCAE { get { return isCaeType(this.ModelTypeGuid); } }

        public enum UiModes
        {
            None                 = 0,        // Работа с интерфейсом отключена
            CanUI = 1,        // Можно работать с интерфейсом
            OnlyUI               = 2,        // Только в режиме интерфейса - модели, требующие пользовательского участия
            DesignTimeCanUI = 4,        // Только в режиме конструктора - FlowVision CAD в параметрическом режиме
        }

        /// <summary>
        /// Embedded models always report None; otherwise flowVisionModel gives DesignTimeCanUI, the
        /// solidworks, SiemensNX, creo2 and KOMPAS3D types give OnlyUI, library-defined types ask
        /// iosoCAPIModelLibrary, and everything else gives CanUI.
        /// </summary>
        public UiModes UiMode
        {
            get
            {
                if (!isEmbedded)
                {
                    if (nmModelTypeGuides.flowVisionModel == ModelTypeGuid)
                        return UiModes.DesignTimeCanUI; 
                    else if (isSolidWorks ||
                             nmModelTypeGuides.SiemensNXModel == ModelTypeGuid ||
                             nmModelTypeGuides.creo2Model == ModelTypeGuid ||
                             nmModelTypeGuides.KOMPAS3DModel == ModelTypeGuid)
                        return UiModes.OnlyUI;
                    else if (iosoCAPIModelLibrary.IsCAPIModel(ModelTypeGuid))
                        return iosoCAPIModelLibrary.GetUiMode(ModelTypeGuid);
                    else
                        return UiModes.CanUI;
                }
                else
                    return UiModes.None;
            }
        }

        /// <summary>
        /// True only for standard and MathcadModel types, which are the types
        /// ParamPrecisionPossible treats as using the plain file format.
        /// </summary>
        public bool isStandardFileExchange 
        { 
            get { return nmModelTypeGuides.standartModel == ModelTypeGuid || nmModelTypeGuides.MathcadModel == ModelTypeGuid;} 
        }
        /// <summary>
        /// Python types always allow precision; otherwise the model must use standard file exchange
        /// and the parameter must be linked to a file, not be an Out parameter, and have a
        /// non-string format whose numeric type value is not zero.
        /// </summary>
        public bool ParamPrecisionPossible(nmFileParamInfo p)
        {
            return isPython || (isStandardFileExchange
                && nmFileParamLinkType.File == p.LinkType
                && nmFileParamType.Out != p.Type
                && nmFileParamFormatType.String != p.Format.FormatType
                && (UInt32)p.Format.FormatType != 0);
        }

        /// <summary>
        /// Maps each known type GUID to its localized caption from nmMUISupport; any GUID not
        /// listed, including the solidworksModel, 2023 and 2025 GUIDs, falls through to the literal
        /// UNDEFINED!.
        /// </summary>
        public string TypeName
        {
            get
            {
                if (nmModelTypeGuides.standartModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewStandartModelCaption;
                else if (nmModelTypeGuides.bashModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewBashModelCaption;
                else if (nmModelTypeGuides.solidworks2010Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewSW2010ModelCaption;
                else if (nmModelTypeGuides.solidworks2012Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewSW2012ModelCaption;
                else if (nmModelTypeGuides.solidworks2013Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewSW2013ModelCaption;
                else if (nmModelTypeGuides.solidworks2014Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewSW2014ModelCaption;
                else if (nmModelTypeGuides.solidworks2015Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewSW2015ModelCaption;
                else if (nmModelTypeGuides.solidworks2016Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewSW2016ModelCaption;
                else if (nmModelTypeGuides.solidworks2017Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewSW2017ModelCaption;
                else if (nmModelTypeGuides.solidworks2018Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewSW2018ModelCaption;
                else if (nmModelTypeGuides.solidworks2019Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewSW2019ModelCaption;
                else if (nmModelTypeGuides.ANSYSModelW32 == ModelTypeGuid || nmModelTypeGuides.ANSYSModelW64 == ModelTypeGuid)
                    return nmMUISupport.csModelNewANSYSCaption;
                else if (nmModelTypeGuides.ANSYSModelL32 == ModelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == ModelTypeGuid)
                    return nmMUISupport.csModelNewANSYSCaptionL64;
                else if (nmModelTypeGuides.mcrsftExcelModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewExcelModelCaption;
                else if (nmModelTypeGuides.creo2Model == ModelTypeGuid)
                    return nmMUISupport.csModelNewCreoCaption;
                else if (nmModelTypeGuides.SiemensNXModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewNXCaption;
                else if (nmModelTypeGuides.KOMPAS3DModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewKOMPASCaption;
                else if (nmModelTypeGuides.ConnectionAPIModel == ModelTypeGuid || iosoCAPIModelLibrary.IsCAPIModel(ModelTypeGuid))
                    return nmMUISupport.csModelNewConnectionAPICaption;
                else if (nmModelTypeGuides.IronPYTHONModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewIronPythonCaption;
                else if (nmModelTypeGuides.PYTHONModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewPythonCaption;
                else if (nmModelTypeGuides.MathcadModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewMathcadCaption;
                else if (nmModelTypeGuides.MATLABModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewMATLABCaption;
                else if (nmModelTypeGuides.flowVisionModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewFlowVisionCaption;
                else if (nmModelTypeGuides.Flow3DModel == ModelTypeGuid)
                    return nmMUISupport.csModelNewFlow3DCaption;
                else if (nmModelTypeGuides.Loop == ModelTypeGuid)
                    return nmMUISupport.csModelNewLoopCaption;
                else
                    return "UNDEFINED!";
            }
        }

        /// <summary>
        /// Searches in a fixed order: the model itself, then each input file followed by its
        /// parameters, then each output file followed by its parameters, then the saved files; if
        /// an ID repeats, the first hit in that order is returned, and null means no match.
        /// </summary>
        public object Find(uint id)
        {
            if (this.ID == id) return this;

            foreach (nmDataFileInfo dfi in InFiles)
            {
                if (dfi.ID == id) return dfi;
                foreach (nmFileParamInfo fpi in dfi.Params)
                {
                    if (fpi.ID == id) return fpi;
                }
            }
            foreach (nmDataFileInfo dfi in OutFiles)
            {
                if (dfi.ID == id) return dfi;
                foreach (nmFileParamInfo fpi in dfi.Params)
                {
                    if (fpi.ID == id) return fpi;
                }
            }
            foreach (nmModelSafeFileInfo sfi in SafeFiles)
            {
                if (sfi.ID == id) return sfi;
            }

            return null;
        }

        /// <summary>
        /// Without an active project this reports 0; otherwise the agent manager of the active
        /// project answers for this model's IP.
        /// </summary>
        public int UseSsl
        {
            get {
                if (nmProjInfoCls.ActiveProject != null)
                    return nmProjInfoCls.ActiveProject.AgentInfoManager.getUseSsl(IP);
                return 0;            //use disabled
            }
        }

        /// <summary>
        /// Same lookup as UseSsl, keyed by IP, with 0 when no project is active.
        /// </summary>
        public int UseLogin
        {
            get
            {
                if (nmProjInfoCls.ActiveProject != null)
                    return nmProjInfoCls.ActiveProject.AgentInfoManager.getUseLogin(IP);
                return 0;            //use disabled
            }
        }

        /// <summary>
        /// An existing entry gets only its value replaced, keeping its send2Model flag; a new entry
        /// is added with send2Model false.
        /// </summary>
        public void SetCustomProperty(string prop_id, string prop_value)
        {
            if (CustomProperties.ContainsKey(prop_id))
            {
                CustomProperties[prop_id].value = prop_value;
                return;
            }
            CustomProperty cp = new CustomProperty();
            cp.send2Model = false;
            cp.value = prop_value;
            CustomProperties.Add(prop_id,cp);
        }

        /// <summary>
        /// Returns null both for an absent key and for a stored null value, so callers cannot tell
        /// those cases apart.
        /// </summary>
        public string GetCustomProperty(string prop_id)
        {
            CustomProperty cp = null;
            if (CustomProperties.TryGetValue(prop_id, out cp))
            {
                return cp.value;
            }
            return null;
        }

        /// <summary>
        /// Needs both the description text and its path to be non-empty, otherwise returns null;
        /// XDocument.Parse throws on malformed text, and the stored profile id is applied only if
        /// the parsed description contains that profile.
        /// </summary>
        public DescData GetCommonAPIDesc()
        {
            string desc_content = GetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csCommonAPIDesc);
            string desc_path = GetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csCommonAPIDescPath);
            if (string.IsNullOrEmpty(desc_content) || string.IsNullOrEmpty(desc_path))
            {
                return null;
            }
            XDocument xdoc = XDocument.Parse(desc_content);
            DescData desc = DescData.Parse(desc_path, xdoc);
            string profileID = GetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csCommonAPIDescProfileID);
            if (!string.IsNullOrEmpty(profileID))
            {
                if (desc.GetProfileByID(profileID) != null)
                    desc.SetCurrentProfile(profileID);
            }
            return desc;
        }

        /// <summary>
        /// Builds a deep copy: file collections, saved files, completion, deployment info, manager,
        /// approximation settings and custom properties are copied through their own CreateCopy or
        /// CopyTo, while the loop dictionaries and LoopModels are refilled entry by entry.
        /// </summary>
        public nmModelInfo CreateCopy(IConnectionInfo connection)
        {
            var model = new nmModelInfo();
            model.Stage = Stage;
            model.ID = ID;
            model.Name = Name;
            model.Description = Description;
            // With no connection the copy keeps this model's address, port and connection UID;
            // with a connection the UID always comes from that connection.
            if (connection == null)
            {
                model.IP = IP;
                model.Port = Port;
                model.connectionSettingsUID = connectionSettingsUID;
            }
            else
            {
                // Only a TCP connection supplies IP and Port; for other modes the copy's IP and
                // Port stay at their constructor defaults.
                if (connection.ConnectionMode == IosoConnectionModes.TCP)
                {

                    lornetroTCPConnectionInfo c = (lornetroTCPConnectionInfo)connection;
                    model.IP = c.IP;
                    model.Port = c.Port;
                }
                model.connectionSettingsUID = connection.GetUniqID();
            }
            model.LocalPath = LocalPath;
            model.RunKeys = RunKeys;
            model.ExeRunType = ExeRunType;
            model.CalculationState = CalculationState;
            model.ShowGUI = ShowGUI;
            model.bTimeCalcTopLimit = bTimeCalcTopLimit;
            model.Days = Days;
            model.Hours = Hours;
            model.Minutes = Minutes;
            model.Secunds = Secunds;
            model.InFiles = InFiles.CreateCopy();
            model.OutFiles = OutFiles.CreateCopy();
            model.ModelTypeGuid = ModelTypeGuid;
            model.DividerType = DividerType;

            // Normalizes a null SafeFiles on this instance itself before copying, so the source
            // model is also changed by this call.
            if (this.SafeFiles == null) this.SafeFiles = new nmModelSafeFileInfo[0];

            model.SafeFiles = new nmModelSafeFileInfo[this.SafeFiles.Length];
            for (int i = 0; i < this.SafeFiles.Length; i++)
            {
                model.SafeFiles[i] = this.SafeFiles[i].CreateCopy();
            }

            model.Completion = (this.Completion == null ? new nmModelCompletion() : this.Completion.CreateCopy());

            model.ModelDeploymentInfo = ModelDeploymentInfo.CreateCopy();

            model.ModelManager = ModelManager.CreateCopy();
            foreach (KeyValuePair<uint, uint> kvp in LoopBackTransferFiles)
                model.LoopBackTransferFiles.Add(kvp.Key, kvp.Value);
            foreach (KeyValuePair<uint, uint> kvp in LoopBackTransferParams)
                model.LoopBackTransferParams.Add(kvp.Key, kvp.Value);
            // The copy's set is cleared first so only this model's ids end up in it.
            model.LoopModels.Clear();
            foreach (uint id in this.LoopModels)
                model.LoopModels.Add(id);
            model.CustomProperties = new Dictionary<string, CustomProperty>();
            foreach (KeyValuePair<string, CustomProperty> prop in CustomProperties)
                model.CustomProperties.Add(prop.Key, prop.Value.CreateCopy());

            // CopyTo writes into the approximation object the new model already created in its
            // field initializer.
            this.ApproximationModel.CopyTo(model.ApproximationModel, true);
            return model;
        }

        //deploy model
        public string CreateDeployTask()
        {
            // Produces one line per deployment file in list order, prefixed with 1| for plain
            // files and 2| for every other deployment type; for example a file C:\m\a.dll then a
            // folder C:\m\lib give "1|C:\m\a.dll" and "2|C:\m\lib", each followed by a line break.
            var sb = new StringBuilder();
            for (int i = 0; i < ModelDeploymentInfo.DedploymentFiles.Count; i++)
            {
                var deployedFile = ModelDeploymentInfo.DedploymentFiles[i];
                sb.Append(deployedFile.FileType == nmFileDeploymentType.fdtFile ? "1|" : "2|");
                sb.AppendLine(deployedFile.FileSrcPath);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Compares against each output file's LocalPath with String.Compare ignoring case, so
        /// paths differing only in letter case count as the same file.
        /// </summary>
        public bool isOutFile(string fileName)
        {
            foreach (nmDataFileInfo dfi in OutFiles)
            {
                if (0 == String.Compare(dfi.LocalPath, fileName, true))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts from the output file count and, only when the project's safe-file mode is active,
        /// adds one for each saved file whose Source is not already an output file; for example 3
        /// output files and 2 saved files, one of which points at an output file, give 4.
        /// </summary>
        public int RequestingFilesCount(nmProjInfoCls projInfo)
        {
            int frCnt = OutFiles.Count;
            if (null == SafeFiles || !projInfo.SafeFileModeIsActive) return frCnt;

            for (int i = 0; i < SafeFiles.Length; i++)
            {
                nmModelSafeFileInfo sfi = SafeFiles[i];
                if (!isOutFile(sfi.Source)) frCnt++;
            }
            return frCnt;
        }

        /// <summary>
        /// Matches by Name with exact, case-sensitive equality and returns the first match or null.
        /// </summary>
        private static nmDataFileInfo GetWorkFile(nmDataFileInfoCln files, string fileName)
        {
            foreach (nmDataFileInfo dfi in files)
            {
                if (dfi.Name == fileName)
                    return dfi;
            }

            return null;
        }

        /// <summary>
        /// Reads the project path from a different place for each model type: an XML attribute in a
        /// template, a workbook list, the first template line, a custom property or a derived file
        /// name; types not handled here return an empty string.
        /// </summary>
        public String GetModelProjectPath()
        {
            if (ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel ||
                ModelTypeGuid == nmModelTypeGuides.SiemensNXModel)
            {
                // For these types the in_out.dat template is XML whose root carries
                // projectFullPath; a missing file or empty template gives an empty string, and any
                // parse failure or missing attribute is logged and also gives an empty string.
                var dfi = this.InFiles.GetItemByFileName("in_out.dat");
                if (dfi == null) return "";
                if(dfi.FileTempate == null || dfi.FileTempate.Length <= 0) return "";
                string pth = "";
                try
                {
                    XDocument xdoc = XDocument.Parse(dfi.FileTempate);
                    XElement xndRoot = xdoc.Root;
                    XAttribute xattPrjPath = xndRoot.Attribute("projectFullPath");
                    pth = xattPrjPath.Value;
                }
                catch (System.Exception ex)
                {
                    nmProjInfoCls.AddToLog(ex.Message);
                    pth = "";
                }
                return pth;
            }
            else if(ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel)
            {
                // Rebuilds the workbook list from the in.dat and out.dat templates and returns the
                // path of the first workbook; a missing in.dat or out.dat gives null while a
                // missing workbook gives an empty string.
                var dfi = this.InFiles.GetItemByFileName("in.dat");
                if (dfi == null) return null;
                string in_dat_content = dfi.FileTempate;

                dfi = this.OutFiles.GetItemByFileName("out.dat");
                if (dfi == null) return null;
                string out_dat_content = dfi.FileTempate;

                nmExcelFiles xf = new nmExcelFiles();
                xf.CreateFromDatFiles(in_dat_content, out_dat_content);
                nmExcelFile wb = xf.GetExcelFileByIndex(0);
                if (null != wb)
                    return wb.PathToFile;
                return "";
            }
            else if (ModelTypeGuid == nmModelTypeGuides.ANSYSModelW32 || ModelTypeGuid == nmModelTypeGuides.ANSYSModelW64)
            {
                // The first line of the cached template lines is taken as the project path; a
                // missing or empty in.dat gives null.
                var dfi = this.InFiles.GetItemByFileName("in.dat");
                if (dfi == null || dfi.FileTempate == null || dfi.FileTempate.Length <= 0) return null;
                return dfi.LinesCash.Lines.Line(0);
            }
            else if (ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
            {
                //Содержимое входного файла привязано к расположениию проекта на диске при наборе точек при ДА
                //в настоящее время (11.2017) содержимое файлов не обновляется поэтому возмем путь из доп.параметров
                CustomProperty flowVisionProject = null;
                // A non-empty csModelOpenPath custom property wins over anything derived from the
                // files.
                if (this.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csModelOpenPath, out flowVisionProject))
                {
                    if (!string.IsNullOrEmpty(flowVisionProject.value))
                    {
                        return flowVisionProject.value;
                    }
                }
                string dt_name = "";

                // The design table is the first input file in dftFVXML format; without one, the
                // name falls back to the model name plus " FV Design Table".
                foreach (nmDataFileInfo dfi in this.InFiles)
                {
                    if (dfi.FileFormat == nmDataFileFormat.dftFVXML)
                    {
                        dt_name = dfi.Name;
                        break;
                    }
                }
                if (string.IsNullOrEmpty(dt_name))
                {
                    dt_name = this.Name + " FV Design Table";
                }
                nmDataFileInfo dft_file = null;
                dft_file = this.InFiles.GetItem(dt_name);
                if (dft_file == null) return "";
                string dtLocalPath = dft_file.LocalPath;

                string dtDir = Path.GetDirectoryName(dtLocalPath);
                string dtName = Path.GetFileNameWithoutExtension(dtLocalPath);

                // Replaces the design table's extension with the project extension from
                // nmMUISupport in the same folder; for a design table C:\p\t.xml and an extension
                // E this gives C:\p\t followed by E.
                return dtDir + @"\" + dtName + nmMUISupport.cs_nmProjSettings_ProjDataFileFVProjectTExt;
            }
            else if (ModelTypeGuid == nmModelTypeGuides.ConnectionAPIModel ||
                     iosoCAPIModelLibrary.IsCAPIModel(ModelTypeGuid))
            {
                // Both the generic ConnectionAPI type and library-defined types take the path of
                // their API description from custom properties, with an empty string when it is
                // unset.
                string descPath = GetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csCommonAPIDescPath);
                if (string.IsNullOrEmpty(descPath))
                {
                    return "";
                }
                return descPath;
            }
            else return "";
        }

        /// <summary>
        /// Runs the model once on this machine: it prepares the input files from templates, from a
        /// protocol point or from a prepared nmTmpProjInfo, then starts the executable either
        /// directly or through the waiting dialog; null means the run was refused or failed, with
        /// the reason logged or shown to the user.
        /// </summary>
        public TestRunResult TestRun(object p, bool useIosoRunForUserFlag, bool waitingDialog = false)
        {
            if (IP != "127.0.0.1" && string.Compare(IP, "localhost", true) != 0) return null;
            if (nmModelTypeGuides.ANSYSModelL32 == ModelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == ModelTypeGuid)
            {
                nmProjInfoCls.AddToLog("TestRun: Не должны сюда попадать. Попытка запустить линуксовую модель на виндовой машине.");
                return null;
            }

            var result = new TestRunResult();
            string runKeys = RunKeys;
            string exePath = LocalPath;
            // A MathcadModel run must already carry a /p= key, otherwise an exception is thrown
            // before the try block; each input file name is then appended, so "/p=proj" with
            // inputs a.dat and b.dat becomes "/p=proj /i=a.dat /i=b.dat".
            if (ModelTypeGuid == nmModelTypeGuides.MathcadModel)
            {
                if (runKeys == null || runKeys.Length <= 0 || runKeys.IndexOf("/p=") == -1)
                    throw new Exception("Не задан проект Mathcad");
                for (int i = 0; i < InFiles.Count; i++)
                {
                    string inFileName = Path.GetFileName(InFiles[i].LocalPath);
                    runKeys = runKeys + " /i=" + inFileName;
                }
            }
            if (useIosoRunForUserFlag && nmModelTypeGuides.standartModel != ModelTypeGuid)
                runKeys = runKeys + " " + _iosoRunForUserKey;

            try
            {
                // With no data object, the stored templates of every input and output file (or of
                // the transfer file attached to it) are written to disk as they are.
                if (p == null)
                {
                    foreach (nmDataFileInfo dfi in InFiles)
                    {
                        var file = dfi.nmdfiTransferFile == null ? dfi : dfi.nmdfiTransferFile;
                        File.WriteAllBytes(file.LocalPath, nmDataConvert.StringToByteArray(file.FileTempate, file.Encoding));
                    }
                    foreach (nmDataFileInfo dfi in OutFiles)
                    {
                        var file = dfi.nmdfiTransferFile == null ? dfi : dfi.nmdfiTransferFile;
                        File.WriteAllBytes(file.LocalPath, nmDataConvert.StringToByteArray(file.FileTempate, file.Encoding));
                    }
                }
                else
                {
                    // The active project's TmpProjInfo is replaced here, which is a side effect
                    // visible to the rest of the project after the call.
                    nmProjInfoCls projInfo = nmProjInfoCls.ActiveProject;
                    if (p is nmProtocolPoint)
                    {
                        // Point values are matched to parameters by position, so point.InParams[i]
                        // is stored under inParams[i].ID and the same for outputs; the point
                        // arrays must follow the order of the lists from GetParams and must not be
                        // longer than them.
                        var point = (nmProtocolPoint)p;
                        nmFileParamInfoCln inParams = nmProjInfoHelper.GetParams(projInfo, true, false, false, false, null, false);
                        nmFileParamInfoCln outParams = nmProjInfoHelper.GetParams(projInfo, false, false, true, false, null, false);
                        projInfo.TmpProjInfo = new nmTmpProjInfo();
                        for (int i = 0; i < point.InParams.Length; i++)
                        {
                            var pv = new nmParamValue();
                            pv.RefID = inParams[i].ID;
                            pv.Val = new nmVariant();
                            pv.Val.vt = nmVarType.Double;
                            pv.Val.dbl = (double)point.InParams[i];
                            projInfo.TmpProjInfo.InParams.Add(pv);
                        }
                        for (int i = 0; i < point.OutParams.Length; i++)
                        {
                            var pv = new nmParamValue();
                            pv.RefID = outParams[i].ID;
                            pv.Val = new nmVariant();
                            pv.Val.vt = nmVarType.Double;
                            pv.Val.dbl = (double)point.OutParams[i];
                            projInfo.TmpProjInfo.OutParams.Add(pv);
                        }
                    }
                    else if (p is nmTmpProjInfo)
                    {
                        projInfo.TmpProjInfo = (nmTmpProjInfo)p;
                    }
                    else
                    {
                        nmProjInfoCls.AddToLog("TestRun. Другой тип объекта не ожидается.");
                    }

                    // Each input file's text is rendered from the temporary data through
                    // FileTextFromData, using the transfer file when one is attached, but the
                    // result is always written to the input file's own LocalPath with its own
                    // encoding; a null rendering aborts the run with null.
                    foreach (nmDataFileInfo dfi in InFiles)
                    {
                        var file = dfi.nmdfiTransferFile != null ? dfi.nmdfiTransferFile : dfi;
                        string content = projInfo.FileTextFromData(this, file, nmProjInfoHelper.FileGetText(nmProjInfoCls.ActiveProject, this, file, false, Form.ActiveForm, false), null);
                        if (content == null)
                        {
                            nmProjInfoCls.AddToLog("null == content");
                            return null;
                        }
                        File.WriteAllBytes(dfi.LocalPath, nmDataConvert.StringToByteArray(content, dfi.Encoding));
                    }
                }

                // A visible window is used only for a standard model run with the run-for-user
                // flag; the waiting-dialog branch below chooses its own style and shows standard
                // models even without the flag.
                ProcessWindowStyle windowStyle = useIosoRunForUserFlag && ModelTypeGuid == nmModelTypeGuides.standartModel
                    ? ProcessWindowStyle.Normal
                    : ProcessWindowStyle.Hidden;

                if (waitingDialog)
                {
                    result.Process = null;
                    Form owner = Form.ActiveForm;
                    ProcessWindowStyle dialogWindowStyle = ModelTypeGuid == nmModelTypeGuides.standartModel ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden;
                    // A timeout of -1 is passed when no time limit is set; otherwise the four
                    // parts are summed, so 0 days, 1 hour, 2 minutes and 3 seconds give 3723.
                    int timeout = -1;
                    if (bTimeCalcTopLimit)
                        timeout = (int)new TimeSpan(Days, Hours, Minutes, Secunds).TotalSeconds;
                    // The started process reaches the result only through the callback, so
                    // result.Process stays null if the dialog never reports one.
                    dlgWating.RunProcess(owner, nmMUISupport.nmMain_dlgWating_RunModel_Caption, nmMUISupport.nmMain_dlgWating_RunModel_Message,
                        exePath, Path.GetDirectoryName(exePath), runKeys, dialogWindowStyle,
                        obj => { result.Process = (Process)obj; }, timeout);
                    result.TimeoutTerminated = dlgWating.TimeoutTerminated;
                    return result;
                }

                // UseShellExecute is set so the path is opened by the shell, with the executable's
                // own folder as the working directory.
                var psi = new ProcessStartInfo();
                psi.UseShellExecute = true;
                psi.WorkingDirectory = Path.GetDirectoryName(exePath);
                psi.FileName = exePath;
                psi.Arguments = runKeys;
                psi.WindowStyle = windowStyle;
                result.Process = Process.Start(psi);
                return result;
            }
            catch (Exception ex)
            {
                // Any failure while writing files or starting the process is shown to the user in
                // a message box and turned into a null result.
                nmMessageBox.ShowError("Не стартовал процесс модели.\r\n" + ex.Message);
                return null;
            }
        }

        public int ModelImageIndex
        {
            get
            {
                return getModelImageIndex(ModelTypeGuid);
            }
        }

        public int ModelBigImageIndex
        {
            get
            {
                return getModelBigImageIndex(ModelTypeGuid);
            }
        }

        /// <summary>
        /// Collects parameters of all input files in file order, always skipping string-format
        /// parameters and skipping Transfer parameters unless isTransfer is true.
        /// </summary>
        public List<nmFileParamInfo> GetInParams(bool isTransfer)
        {
            List<nmFileParamInfo> list = new List<nmFileParamInfo>();
            foreach (nmDataFileInfo dfi in InFiles) 
            {
                foreach (nmFileParamInfo pr in dfi.Params) 
                {
                    if (nmFileParamFormatType.String != pr.Format.FormatType &&
                        (isTransfer || pr.Type != nmFileParamType.Transfer))
                    {
                        list.Add(pr);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Collects every output parameter in file order; string-format parameters are dropped only
        /// when bSkipString is true.
        /// </summary>
        public List<nmFileParamInfo> GetOutParams(bool bSkipString = false)
        {
            List<nmFileParamInfo> list = new List<nmFileParamInfo>();
            foreach (nmDataFileInfo dfi in OutFiles) 
            {
                foreach (nmFileParamInfo pr in dfi.Params)
                {
                    if((bSkipString == false) || nmFileParamFormatType.String != pr.Format.FormatType)
                        list.Add(pr);
                }
            }
            return list;
        }
        /// <summary>
        /// The protocol view leaves out Transfer input parameters, while GetModelParams below
        /// includes them; both append all output parameters, strings included.
        /// </summary>
        public List<nmFileParamInfo> GetProtocolParams()
        {
            List<nmFileParamInfo> list = GetInParams(false);
            list.AddRange(GetOutParams());
            return list;
        }
        public List<nmFileParamInfo> GetModelParams()
        {
            List<nmFileParamInfo> list = GetInParams(true);
            list.AddRange(GetOutParams());
            return list;
        }

        static string ProjDir { get { return nmProjInfoCls.ProjDir; } }
        /// <summary>
        /// Returns an empty string for null or empty paths, for loop file names starting with
        /// LoopInFilePrefix or LoopOutFilePrefix, and when iosoPath yields null; otherwise the path
        /// is made relative to the folder of CurrentModel's executable, which is set only while
        /// ToXml or FromXml is running.
        /// </summary>
        public static string GetRelativePath(string path)
        {
            string rpth = "";
            if (!string.IsNullOrEmpty(path) && !path.StartsWith(LoopInFilePrefix) && !path.StartsWith(LoopOutFilePrefix))
            {
                rpth = iosoPath.GetRelativePath(Path.GetDirectoryName(CurrentModel.LocalPath), path);
                if (rpth == null) rpth = "";
            }
            return rpth;
        }
        /// <summary>
        /// Resolves against the folder of CurrentModel's executable, so it too may be called only
        /// while ToXml or FromXml is running.
        /// </summary>
        public static string GetFullPath(string path)
        {
            return iosoPath.GetFullPath(Path.GetDirectoryName(CurrentModel.LocalPath), path);
        }

        /// <summary>
        /// Places each model in its own folder under Models, so basePath C:\pkg and Name M1 give
        /// C:\pkg\Models\M1.
        /// </summary>
        public string GetOpmxContainerModelPath(string basePath)
        {
            return Path.Combine(GetOpmxContainerModelsPath(basePath), Name);
        }

        public static string GetOpmxContainerModelsPath(string basePath)
        {
            return Path.Combine(basePath, "Models");
        }

        /// <summary>
        /// Drops the extension and keeps the folder, so C:\x\proj.opmx gives C:\x\proj.
        /// </summary>
        public static string GetOpmxDestinationDeploymentBasePath(string opmxPath)
        {
            return Path.Combine(Path.GetDirectoryName(opmxPath), Path.GetFileNameWithoutExtension(opmxPath));
        }

        /// <summary>
        /// With replaceBasePath true only a leading match is swapped and any other path is returned
        /// unchanged, for example C:\w\m\x.dat with find C:\w\m and replace D:\n gives D:\n\x.dat;
        /// with it false every occurrence is replaced using the given comparison.
        /// </summary>
        public static string ReplacePath(string path, string find, string replace, bool replaceBasePath = true,
            StringComparison sc = StringComparison.InvariantCultureIgnoreCase)
        {
            if (path == null || replaceBasePath && !path.StartsWith(find, sc))
                return path;
            return !replaceBasePath ? path.Replace(find, replace, sc) : replace + path.Substring(find.Length);
        }

        /// <summary>
        /// Uses the folder of the current LocalPath as the old base, so it must be called before
        /// LocalPath itself has been moved.
        /// </summary>
        public void ReplacePaths(string newCurrentModelBasePath, bool replaceBasePath = true,
            StringComparison sc = StringComparison.InvariantCultureIgnoreCase)
        {
            ReplacePaths(Path.GetDirectoryName(LocalPath), newCurrentModelBasePath, replaceBasePath, sc);
        }

        /// <summary>
        /// Moves every stored path of the model from one base folder to another: executable, run
        /// keys, data files, saved files, approximation model, deployment files, custom property
        /// values and some type-specific templates.
        /// </summary>
        public void ReplacePaths(string oldCurrentModelBasePath, string newCurrentModelBasePath, bool replaceBasePath = true,
            StringComparison sc = StringComparison.InvariantCultureIgnoreCase)
        {
            LocalPath = ReplacePath(LocalPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
            if(RunKeys != null)
                RunKeys = RunKeys.Replace(oldCurrentModelBasePath, newCurrentModelBasePath, sc);

            foreach (var file in InFiles)
                file.LocalPath = ReplacePath(file.LocalPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
            foreach (var file in OutFiles)
                file.LocalPath = ReplacePath(file.LocalPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
            foreach (var safeFile in SafeFiles)
            {
                safeFile.Source = ReplacePath(safeFile.Source, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
                // Saved-file destinations are rebased onto just the last segment of the new base,
                // so with new base D:\pack\Models\M1 a destination C:\w\m\res.txt becomes
                // M1\res.txt.
                safeFile.Destination = ReplacePath(safeFile.Destination, oldCurrentModelBasePath, Path.GetFileName(newCurrentModelBasePath), replaceBasePath, sc);
            }
            ApproximationModel.ModelPath = ReplacePath(ApproximationModel.ModelPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);

            ModelDeploymentInfo.DedploymentFiles.ForEach(f =>
            {
                f.FileSrcPath = ReplacePath(f.FileSrcPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
            });

            // Custom values are replaced anywhere in the text, once with plain backslashes and
            // once with doubled ones, so an escaped form such as C:\\w\\m\\in.dat inside a stored
            // value also becomes D:\\n\\in.dat.
            foreach (var p in CustomProperties)
            {
                if (p.Value != null && p.Value.value != null)
                {
                    p.Value.value = ReplacePath(p.Value.value, oldCurrentModelBasePath, newCurrentModelBasePath, false, sc);
                    p.Value.value = ReplacePath(p.Value.value, oldCurrentModelBasePath.Replace(@"\", @"\\"), newCurrentModelBasePath.Replace(@"\", @"\\"), false, sc);
                }
            }

            // Standard and bash models keep paths only in the fields above; for the other types
            // the base path also sits inside input file templates, which are rewritten here.
            var guid = this.ModelTypeGuid;
            if (nmModelTypeGuides.standartModel != guid && nmModelTypeGuides.bashModel != guid)
            {
                nmDataFileInfo dfi = null;
                if (nmModelTypeGuides.SiemensNXModel == guid ||
                    nmModelTypeGuides.mcrsftExcelModel == guid ||
                    nmModelTypeGuides.KOMPAS3DModel == guid ||
                    nmModelTypeGuides.creo2Model == guid)
                {
                    dfi = this.InFiles.GetItem("in_outparams");
                    if (dfi != null)
                        dfi.FileTempate = ReplacePath(dfi.FileTempate, oldCurrentModelBasePath, newCurrentModelBasePath, false, sc);
                }
                // After rewriting in.dat the cached lines are rebuilt from the new template,
                // because GetModelProjectPath reads the first cached line rather than the template
                // text.
                if (isSolidWorks || isAnsys)
                {
                    dfi = this.InFiles.GetItemByFileName("in.dat");
                    if(dfi != null)
                    {
                        dfi.FileTempate = ReplacePath(dfi.FileTempate, oldCurrentModelBasePath, newCurrentModelBasePath, false, sc);
                        dfi.LinesCash = nmRichEditHelper.GetLinesCash(dfi.FileTempate);
                    }
                }
            }
        }

        #region serialisation/deserialisation

        /// <summary>
        /// Shared by all instances and set only while ToXml or FromXml runs; the finally blocks
        /// reset it to null so a stale model is not used afterwards.
        /// </summary>
        static nmModelInfo CurrentModel = null;

        public const string DefaultXmlName = "model";

        /// <summary>
        /// Builds the model element: attributes for scalar fields, child elements for description,
        /// stage, time limit, files, manager, deployment, saved files and custom properties; the
        /// dropTransfers and dropFileTemplates flags are passed on to both file collections.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, bool useFullPath = false, bool dropTransfers = true, bool dropFileTemplates = true, string name = DefaultXmlName)
        {
            lock (this)
            {
                try
                {
                    // Set before any nested ToXml call so that file and parameter serializers can
                    // reach GetRelativePath and GetFullPath through CurrentModel.
                    CurrentModel = this;

                    var xnd = new XElement(name);


                    xnd.Add(new XAttribute("id", ID));
                    xnd.Add(new XAttribute("name", Name));

                    xnd.Add(new XElement("description", Description == null ? "" : Description));
                    // The stage is written as text; both aliases of CalculationRequired map to
                    // CalculationRequired, and anything that is neither that nor Ready is written
                    // as None.
                    xnd.Add(new XElement("stage",
                        ReadinessStages.CalculationRequired == Stage
                            ? "CalculationRequired"
                            : (ReadinessStages.Ready == Stage ? "Ready" : "None"))
                    );
                    xnd.Add(new XAttribute("port", Port));
                    // By default only the file name of the executable is stored, which FromXml
                    // later joins with the folder of the XML file; useFullPath keeps the whole
                    // path.
                    xnd.Add(new XAttribute("path", LocalPath == null ? "" : (useFullPath ? LocalPath : System.IO.Path.GetFileName(LocalPath))));
                    xnd.Add(new XAttribute("keys", RunKeys == null ? "" : RunKeys));
                    xnd.Add(new XAttribute("run_type", (int)ExeRunType));
                    xnd.Add(new XAttribute("show", ShowGUI));

                    xnd.Add(new XAttribute("type", ModelTypeGuid));

                    //#NEW_MODEL
                    xnd.Add(new XAttribute("connection", connectionSettingsUID == null ? "" : connectionSettingsUID));

                    var xnd_tl = new XElement("time_limit");
                    xnd.Add(xnd_tl);
                    xnd_tl.Add(new XAttribute("used", bTimeCalcTopLimit));
                    xnd_tl.Add(new XAttribute("hours", Hours));
                    xnd_tl.Add(new XAttribute("minutes", Minutes));
                    xnd_tl.Add(new XAttribute("seconds", Secunds));

                    InFiles.ToXml(xnd, dropTransfers, dropFileTemplates, "in_files");
                    OutFiles.ToXml(xnd, dropTransfers, dropFileTemplates, "out_files");

                    ModelManager.ToXml(xnd, "manager");

                    ModelDeploymentInfo.ToXml(xnd, "deployment");

                    var xnd_sf = new XElement("saved_files");
                    xnd.Add(xnd_sf);
                    foreach (nmModelSafeFileInfo sfi in SafeFiles)
                    {
                        sfi.ToXml(xnd_sf, "file");
                    }


                    var xnd_props = new XElement("custom_properties");
                    xnd.Add(xnd_props);
                    // The dictionary key is stored as a key attribute on each property element,
                    // and FromXml skips elements whose key is missing or empty.
                    foreach (KeyValuePair<string, CustomProperty> kvp in CustomProperties)
                    {
                        var xndprop = kvp.Value.ToXml(xnd_props, "property");
                        xndprop.Add(new XAttribute("key", kvp.Key));
                    }
                    if (xndParent != null) xndParent.Add(xnd);
                    return xnd;
                }
                finally
                {
                    CurrentModel = null;
                }
            }
        }

        /// <summary>
        /// Loads fields from a model element, keeping the current value of each field whose
        /// attribute or element is missing; a null element returns null without touching the model,
        /// and path, when given, is the folder that a relative executable path is joined to.
        /// </summary>
        public nmModelInfo FromXml(XElement xnd, string path = null)
        {
            if (xnd == null) return null;

            lock (this)
            {
                try
                {
                    CurrentModel = this;

                    ID = xnd.GetAttributeUInt("id", ID);
                    Name = xnd.GetAttributeString("name", Name);

                    var xndD = xnd.Element("description"); if (xndD != null) Description = xndD.Value;

                    var xndStElement = xnd.Element("stage");
                    // Prefers a stage child element and falls back to a stage attribute,
                    // defaulting to None when neither exists.
                    var xndSt = xndStElement != null ? xndStElement.Value : xnd.GetAttributeString("stage", "None");
                    Stage = xndSt.Equals("CalculationRequired", StringComparison.InvariantCultureIgnoreCase)
                        ? ReadinessStages.CalculationRequired
                        : (xndSt.Equals("Ready", StringComparison.InvariantCultureIgnoreCase) ? ReadinessStages.Ready : ReadinessStages.None);
                    
                    Port = xnd.GetAttributeInt("port", Port);
                    LocalPath = xnd.GetAttributeString("path", LocalPath);
                    // Path.Combine keeps a rooted stored path unchanged, so C:\d with m.exe gives
                    // C:\d\m.exe while an already absolute path stays as stored.
                    if (!string.IsNullOrEmpty(LocalPath) && path != null)
                        LocalPath = System.IO.Path.Combine(path, LocalPath);
                    RunKeys = xnd.GetAttributeString("keys", RunKeys);
                    ExeRunType = (nmFileExeRunType)xnd.GetAttributeInt("run_type", (int)ExeRunType);
                    ShowGUI = xnd.GetAttributeBool("show", ShowGUI);

                    ModelTypeGuid = xnd.GetAttributeGuid("type", ModelTypeGuid);

                    //#NEW_MODEL
                    connectionSettingsUID = xnd.GetAttributeString("connection", connectionSettingsUID);

                    var xnd_tl = xnd.Element("time_limit");
                    if (xnd_tl != null)
                    {
                        bTimeCalcTopLimit = xnd_tl.GetAttributeBool("used", bTimeCalcTopLimit);
                        Hours = xnd_tl.GetAttributeInt("hours", Hours);
                        Minutes = xnd_tl.GetAttributeInt("minutes", Minutes);
                        Secunds = xnd_tl.GetAttributeInt("seconds", Secunds);
                    }

                    InFiles.FromXml(xnd.Element("in_files"));
                    OutFiles.FromXml(xnd.Element("out_files"));

                    ModelManager.FromXml(xnd.Element("manager"));

                    ModelDeploymentInfo.FromXml(xnd.Element("deployment"));

                    // Saved files are replaced only when a saved_files element exists; otherwise
                    // the current array is kept.
                    var xndSF = xnd.Element("saved_files");
                    if (xndSF != null)
                    {
                        var listsf = xndSF.Elements("file");
                        if (listsf != null)
                        {
                            var xndsfs = listsf.ToList();
                            this.SafeFiles = new nmModelSafeFileInfo[xndsfs.Count()];
                            for (int i = 0; i < xndsfs.Count(); i++)
                            {
                                this.SafeFiles[i] = new nmModelSafeFileInfo().FromXml(xndsfs[i]);
                            }
                        }
                    }

                    var xndProps = xnd.Element("custom_properties");
                    if (xndProps != null)
                    {
                        CustomProperties.Clear();
                        foreach (XElement xndp in xndProps.Elements("property"))
                        {
                            string key = xndp.GetAttributeString("key", null);
                            if (!string.IsNullOrEmpty(key))
                            {
                                // A repeated key makes Dictionary.Add throw; the exception is
                                // logged and the first property with that key is kept.
                                try
                                {
                                    CustomProperties.Add(key, new CustomProperty().FromXml(xndp));
                                }
                                catch
                                {
                                    nmProjInfoCls.AddToLog("nmModelInfo.FromXml=>CustomProperties.Add. Ошибка в файле данных (скорее всего, указан повторяющийся ключ)");
                                }
                            }
                        }
                    }

                    return this;
                }
                finally
                {
                    CurrentModel = null;
                }
            }
        }

        /// <summary>
        /// Without an explicit path the file name is derived from LocalPath by turning every dot
        /// into an underscore, so C:\m\model.exe becomes C:\m\model_exe.mxml; transfers and file
        /// templates are always dropped and only the executable's file name is stored.
        /// </summary>
        public string SaveToMxmlFile(string path = null)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                if (string.IsNullOrWhiteSpace(LocalPath))
                    throw new Exception("Сan't save in xml because the path is not specified in the argument or in the model");
                path = LocalPath.Replace('.', '_') + ".mxml";
            }
            var doc = new XDocument(ToXml(null, false, true, true, DefaultXmlName));
            doc.Save(path);
            return path;
        }

        /// <summary>
        /// Builds this model from a generator description: it runs the matching executable to
        /// produce fresh in and out data files, reads the parameter list from the XML, and creates
        /// one input and one output file holding float parameters with names made unique within the
        /// project.
        /// </summary>
        public nmModelInfo LoadFromAcfgFile(string path, nmProjInfoCls projInfo = null)
        {
            if (projInfo == null) projInfo = nmProjInfoCls.ActiveProject;

            // The executable is expected next to the description with the same base name, so
            // C:\d\approx.acfg leads to C:\d\approx.exe.
            LocalPath = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)) + ".exe";

            string inFilePath = SelteRexModel.GenerateFilePath(LocalPath, SelteRexModel.InFileNameDefault);
            string outFilePath = SelteRexModel.GenerateFilePath(LocalPath, SelteRexModel.OutFileNameDefault);

            // Old data files are deleted first so that the files read below come from this run; a
            // failed delete is only logged.
            if (File.Exists(inFilePath))
            {
                try { File.Delete(inFilePath); }
                catch (Exception ex) { nmProjInfoCls.AddToLog("LoadFromAcfgFile. Cannot delete in-file: " + inFilePath, ex, true); }
            }
            if (File.Exists(outFilePath))
            {
                try { File.Delete(outFilePath); }
                catch (Exception ex) { nmProjInfoCls.AddToLog("LoadFromAcfgFile. Cannot delete out-file: " + outFilePath, ex, true); }
            }

            var process = Process.Start(new ProcessStartInfo()
            {
                FileName = LocalPath,
                UseShellExecute = true,
                WorkingDirectory = Path.GetDirectoryName(LocalPath),
                WindowStyle = ProcessWindowStyle.Hidden
            });
            // Waits in five-second slices and asks the user after each one; OK keeps waiting, any
            // other answer returns null with LocalPath already overwritten.
            while (true)
            {
                process.WaitForExit(5000);
                if (process.HasExited == false)
                {
                    var dr = nmMessageBox.ShowWarningOkCancel(null, "Модель аппроксимации продолжает работать над созданием файлов данных.\r\nПодождать еще или отменить загрузку?", "Генерация файлов данных", MessageBoxDefaultButton.Button1);
                    if (DialogResult.OK == dr)
                    {
                        continue;
                    }
                    else return null;
                }
                break;
            }
            var xdoc = XDocument.Load(path);
            var xndRoot = xdoc.Element("Root");

            var xndinf = xndRoot.Element("INFO");
            var xndAlg = xndRoot.Element("Algorithm");
            var algInfo = new List<string>();
            if (xndAlg != null)
            {
                foreach (var attr in xndAlg.Attributes())
                {
                    algInfo.Add(attr.Name + " = " + attr.Value);
                }
            }

            // The last Outputs parameters in document order are outputs and all earlier ones are
            // inputs; an Outputs value that is missing or not positive, or one that leaves no
            // inputs, is only logged as an assertion.
            var xnds = xndRoot.Elements("Parameter");
            var outputs = (int)xndRoot.GetAttributeUInt("Outputs", 0);
            nmProjInfoCls.AddToLogAssertIf("LoadFromAcfgFile. Не указано кол-во выходных параметров в атрибуте Outputs или указано недопустимое кол-во: " + outputs, outputs <= 0);
            nmProjInfoCls.AddToLogAssertIf("LoadFromAcfgFile. Нет входных параметров. Всего параметров: " + xnds.Count() + ", из них выходных: " + outputs, outputs >= xnds.Count());

            // A default TCP connection is registered under the current connection key when that
            // key is absent, and the model then switches to the new connection's own UID, IP and
            // port.
            var model = lornetroTCPConnectionInfo.CreateDefault();
            if (!projInfo.Connections.ContainsKey(connectionSettingsUID)) projInfo.Connections.Add(connectionSettingsUID, model);
            connectionSettingsUID = model.GetUniqID();

            IP = model.IP;
            Port = model.Port;
            Completion = new nmModelCompletion()
            {
                Sign = nmModelCompletionSign.OutputDataFileUnlocking
            };
            DividerType = nmModelDividerType.mdtSystem;
            Description = (xndinf != null ? xndinf.Value + "\r\n" : "") + string.Join("\r\n", algInfo);
            ExeRunType = nmFileExeRunType.RunToFirstCall;
            ID = projInfo.IdNew();
            nmProjInfoCls.AddToLogAssertIf("LoadFromAcfgFile. Не найден исполняемый файл модели: " + LocalPath, !File.Exists(LocalPath));
            ModelTypeGuid = nmModelTypeGuides.standartModel;

            Dictionary<string, string> modelNames, fileNames, paramNames;
            // Name lookups use lower-case keys, so a clash is detected regardless of letter case,
            // and each generated unique name is added so later items avoid it too.
            CollectNamedModelItems(projInfo, out modelNames, out fileNames, out paramNames);

            Name = Path.GetFileNameWithoutExtension(path);
            if (modelNames.ContainsKey(Name.ToLower()))
            {
                Name = nmProjInfoCls.GenerateUniqueName(Name, modelNames);
                modelNames.Add(Name.ToLower(), Name);
            }
            RunKeys = "-rw";
            ShowGUI = false;
            bTimeCalcTopLimit = false;

            var dfi = new nmDataFileInfo();
            dfi.ID = projInfo.IdNew();
            dfi.LocalPath = inFilePath;
            dfi.Name = Path.GetFileNameWithoutExtension(dfi.LocalPath);
            if (fileNames.ContainsKey(dfi.Name.ToLower()))
            {
                dfi.Name = nmProjInfoCls.GenerateUniqueName(dfi.Name, fileNames);
                fileNames.Add(dfi.Name.ToLower(), dfi.Name);
            }
            this.InFiles.Add(dfi);
            // Stays null when the input file cannot be read; parameters then get the default
            // length 10 and precision 6.
            string[] inFileContent = null;
            try
            {
                inFileContent = File.ReadAllLines(dfi.LocalPath, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("LoadFromAcfgFile. Входной файл не найден: " + dfi.LocalPath, ex, true);
            }
            dfi = new nmDataFileInfo();
            dfi.ID = projInfo.IdNew();
            dfi.LocalPath = outFilePath;
            dfi.Name = Path.GetFileNameWithoutExtension(dfi.LocalPath);
            if (fileNames.ContainsKey(dfi.Name.ToLower()))
            {
                dfi.Name = nmProjInfoCls.GenerateUniqueName(dfi.Name, fileNames);
                fileNames.Add(dfi.Name.ToLower(), dfi.Name);
            }
            this.OutFiles.Add(dfi);


            int iPar = 0;
            int inCnt = xnds.Count() - outputs;
            foreach (var xnd in xnds)
            {
                bool isIn = iPar < (xnds.Count() - outputs);
                var p = new nmFileParamInfo();
                p.Name = xnd.GetAttributeString("Name", (isIn ? "in" : "out") + (iPar + 1));
                if (paramNames.ContainsKey(p.Name.ToLower()))
                {
                    p.Name = nmProjInfoCls.GenerateUniqueName(p.Name, paramNames);
                    paramNames.Add(p.Name.ToLower(), p.Name);
                }
                p.FieldNumber = 0;
                if (isIn)
                {
                    if (inFileContent == null) 
                    {
                        p.Format.Length = 10;
                        p.Format.Precision = 6;
                    }
                    else
                    {
                        // Line iPar of the input file describes parameter iPar; the text between
                        // the brackets holds the minimum and maximum separated by a semicolon, so
                        // a line x1 [0.5;2.5] yields the strings 0.5 and 2.5.
                        string[] s = inFileContent[iPar].Split("[]".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        s = s[1].Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        try
                        {
                            int length0 = s[0].Length; int length1 = s[1].Length;
                            int point0 = s[0].IndexOf("."); int point1 = s[1].IndexOf(".");
                            int max_point_index = point0 > point1 ? point0 : point1;
                            double dMin = Convert.ToDouble(s[0]);
                            // The step is one hundredth of the range, 0.02 in the example;
                            // precision is the count of characters after the dot in the step
                            // formatted with nmVariantHelper.F17, and length adds the larger dot
                            // index (1 here) plus one for the dot.
                            double dStep = (Convert.ToDouble(s[1]) - dMin) / 100.0;
                            string ds = dStep.ToString(nmVariantHelper.F17);
                            int digits = ds.Length - ds.IndexOf(".") - 1;
                            p.Format.Precision = digits;
                            p.Format.Length = max_point_index + p.Format.Precision + 1;
                        }
                        catch (Exception ex)
                        {
                            // Any conversion failure falls back to length 10 and precision 6 for
                            // this parameter only.
                            nmProjInfoCls.AddToLog("LoadFromAcfgFile. Что-то не сложилось. Возможно, некорректный файл, или его подменили, или формат файла изменился. Будет инициализация по умолчанию.", ex, true);
                            p.Format.Length = 10;
                            p.Format.Precision = 6;
                        }
                    }
                }
                p.Format.FormatType = nmFileParamFormatType.Float;
                p.ID = projInfo.IdNew();
                p.LineNumber = iPar - (isIn ? 0 : inCnt);
                p.PosType = nmFileParamPosType.Free;
                p.Separator = " ";
                p.Type = isIn ? nmFileParamType.In : nmFileParamType.Out;
                if (isIn) this.InFiles[0].Params.Add(p);
                else this.OutFiles[0].Params.Add(p);
                iPar++;
            }

            return this;
        }

        /// <summary>
        /// Gathers the names of every model, file and parameter in the project, keyed by lower-case
        /// name; Dictionary.Add throws if two existing items share a name in different case or the
        /// same name.
        /// </summary>
        static private void CollectNamedModelItems(nmProjInfoCls projInfo, out Dictionary<string, string> modelNames, out Dictionary<string, string> fileNames, out Dictionary<string, string> paramNames)
        {
            modelNames = new Dictionary<string, string>();
            fileNames = new Dictionary<string, string>();
            paramNames = new Dictionary<string, string>();

            foreach (var m in projInfo.Models)
            {
                modelNames.Add(m.Name.ToLower(), m.Name);
                foreach (var file in m.InFiles)
                {
                    fileNames.Add(file.Name.ToLower(), file.Name);
                    foreach (var p in file.Params)
                        paramNames.Add(p.Name.ToLower(), p.Name);
                }
                foreach (var file in m.OutFiles)
                {
                    fileNames.Add(file.Name.ToLower(), file.Name);
                    foreach (var p in file.Params)
                        paramNames.Add(p.Name.ToLower(), p.Name);
                }
            }
        }

        /// <summary>
        /// Uses the same default file name rule as SaveToMxmlFile and passes the file's folder to
        /// FromXml so a stored relative executable name is resolved there; a document without a
        /// model root returns null.
        /// </summary>
        public nmModelInfo LoadFromMxmlFile(string path = null)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                if (string.IsNullOrWhiteSpace(LocalPath))
                    throw new Exception("Сan't save in xml because the path is not specified in the argument or in the model");
                path = LocalPath.Replace('.', '_') + ".mxml";
            }
            var doc = XDocument.Load(path);
            return FromXml(doc.Element(DefaultXmlName), System.IO.Path.GetDirectoryName(path));
        }
        #endregion

        #region serialisation/deserialisation

        /// <summary>
        /// Model types that cannot open by project path need a non-empty csModelOpenPath custom
        /// property; KOMPAS3D and flowVision types need a non-empty project path; the remaining
        /// types can always open.
        /// </summary>
        public bool CanOpen()
        {
            var guid = this.ModelTypeGuid;
            string projectPath = GetModelProjectPath();
            bool canOpenByProjectPath;
            if(nmModelTypeGuides.standartModel == guid ||
               nmModelTypeGuides.bashModel == guid ||
               nmModelTypeGuides.IronPYTHONModel == guid ||
               nmModelTypeGuides.Loop == guid ||
               (nmModelTypeGuides.mcrsftExcelModel == guid && string.IsNullOrEmpty(projectPath)))
                canOpenByProjectPath = false;
            else if (nmModelTypeGuides.KOMPAS3DModel == guid || nmModelTypeGuides.flowVisionModel == guid)
                canOpenByProjectPath = !string.IsNullOrEmpty(projectPath);
            else
                canOpenByProjectPath = true;

            if (!canOpenByProjectPath)
            {
                CustomProperty cp = null;
                if (!this.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csModelOpenPath, out cp) || string.IsNullOrEmpty(cp.value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only Python types and mcrsftExcelModel accept array transfers.
        /// </summary>
        public bool CanAcceptArrayTransfer
        {
            get
            {
                return isPython || isExcel;
            }
        }

        /// <summary>
        /// Maps each run type to its localized list caption; an unknown value is logged as an
        /// assertion and gives the literal ERROR!.
        /// </summary>
        public static string GetExeRunTypeName(nmFileExeRunType exeRunType)
        {
            switch (exeRunType)
            {
                case nmFileExeRunType.AlreadyRuning:
                    return nmMUISupport.cs_nmProjSettings_dlgModelNew_cmbModelExeRunType_Item0;
                case nmFileExeRunType.RunToEveryCall:
                    return nmMUISupport.cs_nmProjSettings_dlgModelNew_cmbModelExeRunType_Item1;
                case nmFileExeRunType.RunToFirstCall:
                    return nmMUISupport.cs_nmProjSettings_dlgModelNew_cmbModelExeRunType_Item2;
            }
            nmProjInfoCls.AddToLogAssertIf("GetExeRunTypeName. Неизвестный элемент в перечислении nmFileExeRunType: " + ((int)exeRunType).ToString(), true);
            return "ERROR!";
        }

        public string ExeTypeName
        {
            get { return GetExeRunTypeName(ExeRunType); }
        }

        /// <summary>
        /// Chains to the parameterless constructor so defaults exist before nmSerializeHelper fills
        /// the stored fields; a NoMove entry, when present, is handed to DeserializeProblemFields
        /// for later handling.
        /// </summary>
        protected nmModelInfo(SerializationInfo info, StreamingContext context) : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this);
            bool NoMove = false;
            try
            {
                NoMove = (bool)info.GetValue("NoMove", NoMove.GetType());
                nmSerializeHelper.DeserializeProblemFields.Add(this, new nmSerializeHelper.DeserializeField(this, "NoMove", NoMove));
            }
            catch (Exception ex)
            {
                // SerializationInfo.GetValue throws SerializationException when no NoMove entry
                // exists, so only other failures are logged.
                if(!(ex is SerializationException))
                {
                    nmProjInfoCls.AddToLog("nmModelInfo. Deserialization: " + ex.Message);
                }
            }
        }
        /// <summary>
        /// For API
        /// Be careful when using such functionality because at the time of object 
        /// access reading will be arbitrary fields. In the "worst" case, all fields
        /// will be by default.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // All fields go through nmSerializeHelper.Serialize, so the set of stored fields is
            // decided there rather than in this method.
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        /// <summary>
        /// Called after each field operation; only failed deserializations are handled, each known
        /// field is reset to the same default a new model has, and the method returns false in
        /// every case.
        /// </summary>
        public virtual bool AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
        {
            if (nmSerializeDirection.Deserialize != enuDirection || e == null) return false;

            switch (fi.Name)
            {
                case "SafeFiles":
                    this.SafeFiles = new nmModelSafeFileInfo[0];
                    break;
                case "Completion":
                    this.Completion = new nmModelCompletion();
                    break;
                case "ModelTypeGuid":
                    ModelTypeGuid = nmModelTypeGuides.standartModel;
                    break;
                case "ModelManager":
                    ModelManager = iosoAgentModelManagerInfo.CreateGeneral();
                    break;
                //#NEW_MODEL
                case "connectionSettingsUID":
                    // The lost connection UID is rebuilt from whatever IP and Port hold at this
                    // moment, so it depends on those fields having been restored before this one.
                    lornetroTCPConnectionInfo c = new lornetroTCPConnectionInfo();
                    c.IP = IP;
                    c.Port = Port;
                    connectionSettingsUID = c.GetUniqID();
                    break;
                case "LoopBackTransferFiles":
                    LoopBackTransferFiles = new Dictionary<uint,uint>();
                    break;
                case "LoopBackTransferParams":
                    LoopBackTransferParams = new Dictionary<uint, uint>();
                    break;
                case "CustomProperties":
                    CustomProperties = new Dictionary<string, CustomProperty>();
                    break;
                case "ApproximationModel":
                    ApproximationModel = new iosoApproximationModelClient();
                    break;
                case "DividerType":
                    DividerType = nmModelDividerType.mdtSystem;
                    break;
            }

            return false;
        }
        #endregion


        /// <summary>
        /// Loop models keep the iterator as the first parameter of the first input file; reading or
        /// writing it needs at least one input file with one parameter.
        /// </summary>
        public nmFileParamInfo LoopIteratorParam
        {
            get
            {
                return InFiles[0].Params[0];
            }
            set
            {
                InFiles[0].Params[0] = value;
            }
        }

        /// <summary>
        /// The loop condition is the first parameter of the first output file, with the same
        /// requirement of at least one file holding one parameter.
        /// </summary>
        public nmFileParamInfo LoopConditionParam
        {
            get
            {
                return OutFiles[0].Params[0];
            }
            set
            {
                OutFiles[0].Params[0] = value;
            }
        }

        /// <summary>
        /// Loops store their storage file in RunKeys, so setting this property overwrites the run
        /// keys and ReplacePaths rebases it like any command line.
        /// </summary>
        public string LoopStorageFile
        {
            get
            {
                return RunKeys;
            }
            set
            {
                RunKeys = value;
            }
        }

        /// <summary>
        /// Big icon index for a type GUID, with library-defined types asking iosoCAPIModelLibrary;
        /// an unknown GUID is logged and shown with the plain model icon.
        /// </summary>
        private static int getModelBigImageIndex(Guid modelTypeGuid)
        {
            if (nmModelTypeGuides.standartModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexModel;
            else if (nmModelTypeGuides.bashModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexBash;
            else if (nmModelTypeGuides.solidworksModel == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2010Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2012Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2013Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2014Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2015Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2016Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2017Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2018Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2019Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2023Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2025Model == modelTypeGuid
                     )
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexModelSolidWorks;
            else if (nmModelTypeGuides.mcrsftExcelModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexModelMicrosoftExcel;
            else if (nmModelTypeGuides.flowVisionModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexModelFlowVision;
            else if (nmModelTypeGuides.Flow3DModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexModelFlow3D;
            else if (nmModelTypeGuides.creo2Model == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexCreoParametric;
            else if (nmModelTypeGuides.SiemensNXModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexNX;
            else if (nmModelTypeGuides.IronPYTHONModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexIronPython;
            else if (nmModelTypeGuides.PYTHONModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexPython;
            else if (nmModelTypeGuides.KOMPAS3DModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexKOMPAS3D;
            else if (nmModelTypeGuides.MathcadModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexMathcad;
            else if (nmModelTypeGuides.MATLABModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexMATLAB;
            else if (nmModelTypeGuides.ANSYSModelW32 == modelTypeGuid || nmModelTypeGuides.ANSYSModelW64 == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexModelANSYS;
            else if (nmModelTypeGuides.ANSYSModelL32 == modelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexModelANSYSLinux;
            else if (nmModelTypeGuides.Loop == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexLoop;
            else if (nmModelTypeGuides.ConnectionAPIModel == modelTypeGuid)
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexConnectionAPI;
            else if (iosoCAPIModelLibrary.IsCAPIModel(modelTypeGuid))
                return iosoCAPIModelLibrary.getModelBigImageIndex(modelTypeGuid);
            else
            {
                nmProjInfoCls.AddToLog("Unknown modelTypeGuid: " + modelTypeGuid.ToString());
                return nmSharedConst.nmTvModelBigIcon.ciImgIndexModel;
            }
        }

        /// <summary>
        /// Same mapping as getModelBigImageIndex but for the small icon set.
        /// </summary>
        public static int getModelImageIndex(Guid modelTypeGuid)
        {
            if (nmModelTypeGuides.standartModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexModel;
            else if (nmModelTypeGuides.bashModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexBash;
            else if (nmModelTypeGuides.solidworksModel == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2010Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2012Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2013Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2014Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2015Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2016Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2017Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2018Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2019Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2023Model == modelTypeGuid ||
                     nmModelTypeGuides.solidworks2025Model == modelTypeGuid
                     )
                return nmSharedConst.nmTvModelIcon.ciImgIndexModelSolidWorks;
            else if (nmModelTypeGuides.mcrsftExcelModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexModelMicrosoftExcel;
            else if (nmModelTypeGuides.flowVisionModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexModelFlowVision;
            else if (nmModelTypeGuides.Flow3DModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexModelFlow3D;
            else if (nmModelTypeGuides.creo2Model == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexCreoParametric;
            else if (nmModelTypeGuides.SiemensNXModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexNX;
            else if (nmModelTypeGuides.IronPYTHONModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexIronPython;
            else if (nmModelTypeGuides.PYTHONModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexPython;
            else if (nmModelTypeGuides.KOMPAS3DModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexKOMPAS3D;
            else if (nmModelTypeGuides.MathcadModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexMathcad;
            else if (nmModelTypeGuides.MATLABModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexMATLAB;
            else if (nmModelTypeGuides.ANSYSModelW32 == modelTypeGuid || nmModelTypeGuides.ANSYSModelW64 == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexModelANSYS;
            else if (nmModelTypeGuides.ANSYSModelL32 == modelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexModelANSYSLinux;
            else if (nmModelTypeGuides.Loop == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexLoop;
            else if (nmModelTypeGuides.ConnectionAPIModel == modelTypeGuid)
                return nmSharedConst.nmTvModelIcon.ciImgIndexConnectionAPI;
            else if (iosoCAPIModelLibrary.IsCAPIModel(modelTypeGuid))
                return iosoCAPIModelLibrary.getMainImageIndex(modelTypeGuid);
            else
            {
                nmProjInfoCls.AddToLog("Unknown modelTypeGuid: " + modelTypeGuid.ToString());
                return nmSharedConst.nmTvModelIcon.ciImgIndexModel;
            }
        }

        /// <summary>
        /// With checkTransfers, any Transfer input parameter whose referenced element is an array
        /// counts; independent of that flag, any output file that defines arrays also makes this
        /// true.
        /// </summary>
        public bool HasArrays(bool checkTransfers = false, nmProjInfoCls projInfo = null)
        {
            if (checkTransfers)
            {
                if (projInfo == null) projInfo = nmProjInfoCls.ActiveProject;

                foreach (nmDataFileInfo dfi in InFiles)
                {
                    foreach (nmFileParamInfo fpi in dfi.Params)
                    {
                        if (nmFileParamType.Transfer == fpi.Type && (projInfo.ElemFromID(fpi.RefID) is nmArrayInfo))
                            return true;
                    }
                }
            }
            foreach (nmDataFileInfo dfi in OutFiles)
            {
                if (dfi.Arrays.Count > 0) return true;
            }
            return false;
        }

        /// <summary>
        /// True when at least one array defined in an output file is the source of a transfer
        /// somewhere in the project; without an explicit project the active one is used.
        /// </summary>
        public bool HasArrayTransferSources(nmProjInfoCls projInfo = null)
        {
            if (projInfo == null) projInfo = nmProjInfoCls.ActiveProject;

            foreach (nmDataFileInfo dfi in OutFiles)
            {
                foreach (KeyValuePair<uint, nmArrayInfo> kvp in dfi.Arrays)
                {
                    if (projInfo.TransferDestinationExistsForSource(kvp.Key)) return true;
                }
            }
            return false;
        }
    }
}
