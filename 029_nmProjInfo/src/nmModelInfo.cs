/*
 * Holds the settings of one model in a project and derives from its type guid which behaviour,
 * caption and icon apply. The settings cover the connection, the executable path and keys, the
 * input and output data files, safe files, deployment files and custom properties. Binary
 * serialization goes through nmSerializeHelper, and AfterOperation restores defaults for any field
 * that fails to load. ToXml and FromXml give an XML form, and while either runs the static
 * CurrentModel points at the instance so that GetRelativePath and GetFullPath can resolve paths
 * against its LocalPath. CreateCopy clones a model, ReplacePaths moves every stored path to a new
 * base folder, LoadFromAcfgFile builds a model by running a generator executable and reading its
 * XML config, and TestRun writes the data files and starts the model process on the local machine.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections.Generic;
using nmShared;
using nmWinControls;
using nmSharedConst;
using CalraTo;

using System.IO;
using System.Text;

using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Windows.Forms;


namespace nmProjInfo {

    /// <summary>
    /// Implements ISerializable so that both the serialization constructor and GetObjectData send
    /// every field through nmSerializeHelper. On reading, this instance is passed as the helper
    /// site, so its AfterOperation sees each per-field failure.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Name}")]
    public class nmModelInfo : nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable {

        /// <summary>
        /// A single id searched by Find across the model, its files, their parameters and its safe
        /// files, so one number picks out exactly one of them. LoadFromAcfgFile takes it from
        /// projInfo.IdNew().
        /// </summary>
        public uint ID;
        public string Name;
        public string Description;
        public string IP;
        public int Port;
        /// <summary>
        /// Path of the model executable. Its directory is the base for GetRelativePath,
        /// GetFullPath, the default mxml path and the one-argument ReplacePaths overload.
        /// </summary>
        public string LocalPath;
        /// <summary>
        /// Command-line arguments passed to the model process. For loop models the same field holds
        /// LoopStorageFile, and ReplacePaths rewrites any old base path found anywhere inside it.
        /// </summary>
        public string RunKeys;
        public nmFileExeRunType ExeRunType;
        [NonSerialized] public lornetroModelCalculationState CalculationState;
        public double CalculationLastTime;
        public double CalculationFullTime;
        [NonSerialized] public long TimeTicksTracker;
        public bool ShowGUI;
        public bool bTimeCalcTopLimit;
        /// <summary>
        /// Days through Secunds form the calculation time limit, used only when bTimeCalcTopLimit
        /// is set. TestRun turns them into a total number of seconds for the waiting dialog. The
        /// time_limit XML element carries hours, minutes and seconds.
        /// </summary>
        public int Days;
        public int Hours;
        public int Minutes;
        public int Secunds;

        /// <summary>
        /// Input and output data files, each with its own Params list. The Loop accessors below
        /// read the first parameter of the first file in each list by index.
        /// </summary>
        public nmDataFileInfoCln InFiles = new nmDataFileInfoCln();
        public nmDataFileInfoCln OutFiles = new nmDataFileInfoCln();
        /// <summary>
        /// Starts as Guid.Empty, but both constructors set it to standartModel. It drives the is*
        /// properties, UiMode, TypeName, the icon indexes, GetModelProjectPath, CanOpen and the
        /// type-specific steps in ReplacePaths.
        /// </summary>
        public Guid ModelTypeGuid = Guid.Empty;
        public lornetroAgentModelManagerInfo ModelManager = lornetroAgentModelManagerInfo.CreateGeneral();
        /// <summary>
        /// Key into the project's Connections dictionary. It defaults to the uid of a default TCP
        /// connection, and CreateCopy and LoadFromAcfgFile replace it with the uid of the
        /// connection they use.
        /// </summary>
        public string connectionSettingsUID = lornetroTCPConnectionInfo.CreateDefault().GetUniqID();
        public Dictionary<uint, uint> LoopBackTransferParams = new Dictionary<uint, uint>();
        public Dictionary<uint, uint> LoopBackTransferFiles = new Dictionary<uint, uint>();
        /// <summary>
        /// Marked NonSerialized, so it holds no loaded data until filled at run time. CreateCopy
        /// clears the copy's set and then adds every id from the source.
        /// </summary>
        [NonSerialized] public HashSet<uint> LoopModels = new HashSet<uint>();
        public nmModelDeploymentFilesInfo ModelDeploymentInfo = new nmModelDeploymentFilesInfo();
        /// <summary>
        /// Defaults to an empty array rather than null. CreateCopy and RequestingFilesCount still
        /// guard against null, which can occur if the field is assigned from outside.
        /// </summary>
        public nmModelSafeFileInfo[] SafeFiles = new nmModelSafeFileInfo[0];
        public nmModelCompletion Completion = new nmModelCompletion();
        /// <summary>
        /// Vslash is the value used by the initializer, by AfterOperation when this field fails to
        /// load, and by LoadFromAcfgFile.
        /// </summary>
        public nmModelDividerType DividerType = nmModelDividerType.Vslash;
        public lornetroApproximationModelClient ApproximationModel = new lornetroApproximationModelClient();
        /// <summary>
        /// Keyed by string ids such as the nmCustomPropertiesNames constants. Values may hold
        /// paths, which ReplacePaths rewrites both in plain form and with doubled backslashes.
        /// </summary>
        public Dictionary<string, CustomProperty> CustomProperties = new Dictionary<string, CustomProperty>();

        /// <summary>
        /// Pairs a string value with a send2Model flag. In XML it is a "property" element with used
        /// and value attributes, and the owning model's ToXml adds a key attribute next to them.
        /// </summary>
        [Serializable]
        public class CustomProperty {
            public bool send2Model = false;
            public string value = "";
            public CustomProperty() {
            }
            public CustomProperty(bool send2Model, string value) : this() {
                this.send2Model = send2Model;
                this.value = value;
            }
            public CustomProperty CreateCopy() {
                return new CustomProperty(this.send2Model, this.value);
            }
            /// <summary>
            /// Only value is compared, using ordinal string.Equals, so two properties that differ
            /// only in send2Model count as equal. Two null values also count as equal.
            /// </summary>
            public bool Compare(CustomProperty value2compare) {
                return string.Equals(this.value, value2compare.value);
            }
            public const string DefaultXmlName = "property";
            /// <summary>
            /// A null value is written as an empty string, so after a round trip through FromXml it
            /// comes back as "". The element is appended to xndParent only when a parent is given,
            /// but it is returned either way.
            /// </summary>
            public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName) {
                XElement xnd = new XElement(name);
                xnd.Add(new XAttribute("used", send2Model));
                xnd.Add(new XAttribute("value", value == null ? "" : value));
                if (xndParent != null) {
                    xndParent.Add(xnd);
                }
                return xnd;
            }
            /// <summary>
            /// Each attribute read uses the current field as its default, so a missing attribute
            /// leaves that field unchanged. Returning this lets callers write new
            /// CustomProperty().FromXml(x).
            /// </summary>
            public CustomProperty FromXml(XElement xnd) {
                send2Model = xnd.GetAttributeBool("used", send2Model);
                value = xnd.GetAttributeString("value", value);
                return this;
            }
        }
        
        public nmModelInfo() {
            ModelTypeGuid = nmModelTypeGuides.standartModel;
        }
        /// <summary>
        /// Chains to the default constructor first, so all field initializers and the standartModel
        /// type are in place before Deserialize overwrites whatever the stream holds. Fields that
        /// fail to load are reset through AfterOperation.
        /// </summary>
        protected nmModelInfo(SerializationInfo info, StreamingContext context) : this() {
            nmSerializeHelper.Deserialize(this, info, context, this);
            
            // The stream may carry a "NoMove" entry that has no matching field here. When it is
            // present, its value is recorded in nmSerializeHelper.DeserializeProblemFields for
            // this instance. A SerializationException from GetValue, which is what an absent entry
            // produces, is ignored; any other exception is only logged.
            bool noMove = false;
            try {
                noMove = (bool)info.GetValue("NoMove", noMove.GetType());
                nmSerializeHelper.DeserializeProblemFields.Add(this, new nmSerializeHelper.DeserializeField(this, "NoMove", noMove));
            } catch (Exception exNoMove) {
                if (!(exNoMove is SerializationException)) {
                    nmProjInfoCls.AddToLog("nmModelInfo. Deserialization: " + exNoMove.Message);
                }
            }
        }
        /// <summary>
        /// Passes null as the helper site, whereas the deserialization constructor passes this;
        /// AfterOperation also returns early for any direction other than Set.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            nmSerializeHelper.Serialize(this, info, context, null);
        }
        /// <summary>
        /// Acts only when a field failed while being set (direction Set and a non-null exception).
        /// It then gives the listed fields the same defaults their initializers use, and fields not
        /// in the switch keep whatever they hold. Every path returns false. The
        /// connectionSettingsUID case builds a TCP template from the current IP and Port, so its
        /// result depends on those two fields having been read before it.
        /// </summary>
        public virtual bool AfterOperation(nmShared.nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi, Exception e) {
            if (enuDirection != nmSerializeDirection.Set || e == null) {
                return false;
            }

            switch (fi.Name) {
                case "SafeFiles":
                    SafeFiles = new nmModelSafeFileInfo[0];
                    break;
                case "Completion":
                    Completion = new nmModelCompletion();
                    break;
                case "ModelTypeGuid":
                    ModelTypeGuid = nmModelTypeGuides.standartModel;
                    break;
                case "ModelManager":
                    ModelManager = lornetroAgentModelManagerInfo.CreateGeneral();
                    break;
                case "connectionSettingsUID":
                    var connectionTmpl = new lornetroTCPConnectionInfo();
                    connectionTmpl.IP = IP;
                    connectionTmpl.Port = Port;
                    connectionSettingsUID = connectionTmpl.GetUniqID();
                    break;
                case "LoopBackTransferFiles":
                    this.LoopBackTransferFiles = new Dictionary<uint, uint>();
                    break;
                case "LoopBackTransferParams":
                    this.LoopBackTransferParams = new Dictionary<uint, uint>();
                    break;
                case "CustomProperties":
                    this.CustomProperties = new Dictionary<string, CustomProperty>();
                    break;
                case "ApproximationModel":
                    this.ApproximationModel = new lornetroApproximationModelClient();
                    break;
                case "DividerType":
                    this.DividerType = nmModelDividerType.Vslash;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Equal to !isEmbedded: loops, IronPYTHONModel models and internally computed
        /// approximations do not support file transfer, and all other models do.
        /// </summary>
        public bool FileTransferSupported {
            get {
                return !isEmbedded;
            }
        }

        /// <summary>
        /// Process is the started model process, or null when the dialog callback never supplied
        /// one. TimeoutTerminated is copied from dlgWating after a waiting-dialog run and stays
        /// false on the direct-start path.
        /// </summary>
        public class TestRunResult {
            public Process Process;
            public bool TimeoutTerminated;
        }

        public bool isLoop {
            get {
                return nmModelTypeGuides.Loop == this.ModelTypeGuid;
            }
        }

        public bool isStandard {
            get {
                return nmModelTypeGuides.standartModel == this.ModelTypeGuid;
            }
        }

        public bool isBash { get { return nmModelTypeGuides.bashModel == this.ModelTypeGuid; } }


        /// <summary>
        /// True only when the approximation model is switched on and its CalcMode is Internal; an
        /// external approximation does not count.
        /// </summary>
        public bool isEmbeddedApproximation {
            get {
                return ApproximationModel.Use && ApproximationModel.CalcMode == lornetroApproximationModelClient.CalcModes.Internal;
            }
        }

        /// <summary>
        /// Loop and IronPYTHONModel types count as embedded, as does any type whose approximation
        /// is internal. UiMode returns None for all of these, and FileTransferSupported is false
        /// for them.
        /// </summary>
        public bool isEmbedded {
            get {
                return isLoop || nmModelTypeGuides.IronPYTHONModel == this.ModelTypeGuid || isEmbeddedApproximation;
            }
        }
        /// <summary>
        /// Reads as (!Use &amp;&amp; isEmbedded) || isEmbeddedApproximation. Example: a Loop model
        /// with an external approximation switched on has isEmbedded true but Use true, and
        /// isEmbeddedApproximation false, so the result is false. The same loop with the
        /// approximation switched off gives true.
        /// </summary>
        public bool isFileless {
            get {
                return !ApproximationModel.Use && isEmbedded || isEmbeddedApproximation;
            }
        }
        public bool isEmbeddedNotApproximatedPython {
            get {
                return nmModelTypeGuides.IronPYTHONModel == this.ModelTypeGuid && !ApproximationModel.Use;
            }
        }
        /// <summary>
        /// True for any of the four ANSYSModel guids: W32, W64, L32 and L64.
        /// </summary>
        public static bool isAnsysType(Guid modelType) {
            return isAnsysWType(modelType) || isAnsysLType(modelType);
        }
        public static bool isAnsysWType(Guid modelType) {
            return nmModelTypeGuides.ANSYSModelW32 == modelType || nmModelTypeGuides.ANSYSModelW64 == modelType;
        }
        public static bool isAnsysLType(Guid modelType) {
            return nmModelTypeGuides.ANSYSModelL32 == modelType || nmModelTypeGuides.ANSYSModelL64 == modelType;
        }
        public bool isAnsys {
            get {
                return isAnsysType(this.ModelTypeGuid);
            }
        }
        public bool isAnsysW {
            get {
                return isAnsysWType(this.ModelTypeGuid);
            }
        }
        public bool isAnsysL { 
            get {
                return isAnsysLType(this.ModelTypeGuid);
            }
        }
        /// <summary>
        /// The same twelve guids are repeated in getModelBigImageIndex and getModelImageIndex, so a
        /// new variant has to be added in all three places to be recognised consistently.
        /// </summary>
        public static bool isSolidWorksType(Guid modelType) {
            return nmModelTypeGuides.solidworks2025Model == modelType ||
                nmModelTypeGuides.solidworks2023Model == modelType ||
                nmModelTypeGuides.solidworks2019Model == modelType ||
                nmModelTypeGuides.solidworks2018Model == modelType ||
                nmModelTypeGuides.solidworks2017Model == modelType ||
                nmModelTypeGuides.solidworks2016Model == modelType ||
                nmModelTypeGuides.solidworks2015Model == modelType ||
                nmModelTypeGuides.solidworks2014Model == modelType ||
                nmModelTypeGuides.solidworks2013Model == modelType ||
                nmModelTypeGuides.solidworks2012Model == modelType ||
                nmModelTypeGuides.solidworks2010Model == modelType ||
                nmModelTypeGuides.solidworksModel == modelType;
        }
        public bool isSolidWorks {
            get {
                return isSolidWorksType(this.ModelTypeGuid);
            }
        }

        /// <summary>
        /// Covers both PYTHONModel and IronPYTHONModel, unlike isEmbeddedNotApproximatedPython,
        /// which covers only the latter.
        /// </summary>
        public bool isPython {
            get {
                return nmModelTypeGuides.PYTHONModel == this.ModelTypeGuid || nmModelTypeGuides.IronPYTHONModel == this.ModelTypeGuid;
            }
        }



        /// <summary>
        /// The members are distinct bit values, but UiMode below returns exactly one member. For
        /// CAPI model types the value comes from lornetroCAPIModelLibrary.GetUiMode.
        /// </summary>
        public enum UiModes {
            None = 0,
            CanUI = 0x0001,
            OnlyUI = 0x0002,
            DesignTimeCanUI = 0x0004
        }
        /// <summary>
        /// The order of the checks decides the result. Embedded models return None before any type
        /// check runs, so an IronPYTHONModel model yields None. flowVisionModel yields
        /// DesignTimeCanUI. The solidworks, SiemensNX, creo2 and KOMPAS3D types yield OnlyUI. CAPI
        /// types defer to the library, and everything else yields CanUI.
        /// </summary>
        public UiModes UiMode {
            get {
                if (isEmbedded) {
                    return UiModes.None;
                }
                if (nmModelTypeGuides.flowVisionModel == this.ModelTypeGuid) {
                    return UiModes.DesignTimeCanUI;
                }
                if (isSolidWorks || nmModelTypeGuides.SiemensNXModel == this.ModelTypeGuid || nmModelTypeGuides.creo2Model == this.ModelTypeGuid || nmModelTypeGuides.KOMPAS3DModel == this.ModelTypeGuid) {
                    return UiModes.OnlyUI;
                }
                if (lornetroCAPIModelLibrary.IsCAPIModel(this.ModelTypeGuid)) {
                    return lornetroCAPIModelLibrary.GetUiMode(this.ModelTypeGuid);
                }
                return UiModes.CanUI;
            }
        }

        /// <summary>
        /// Walks the type guids in order and returns the matching localized caption. W32 and W64
        /// share one ANSYS caption, L32 and L64 share another, and ConnectionAPIModel shares its
        /// caption with every CAPI type. Any guid not matched returns the literal "UNDEFINED!".
        /// </summary>
        public string TypeName {
            get {
                if (nmModelTypeGuides.standartModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewStandartModelCaption;
                }
                if (nmModelTypeGuides.bashModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewBashModelCaption;
                }
                if (nmModelTypeGuides.solidworks2010Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewSW2010ModelCaption;
                }
                if (nmModelTypeGuides.solidworks2012Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewSW2012ModelCaption;
                }
                if (nmModelTypeGuides.solidworks2013Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewSW2013ModelCaption;
                }
                if (nmModelTypeGuides.solidworks2014Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewSW2014ModelCaption;
                }
                if (nmModelTypeGuides.solidworks2015Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewSW2015ModelCaption;
                }
                if (nmModelTypeGuides.solidworks2016Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewSW2016ModelCaption;
                }
                if (nmModelTypeGuides.solidworks2017Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewSW2017ModelCaption;
                }
                if (nmModelTypeGuides.solidworks2018Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewSW2018ModelCaption;
                }
                if (nmModelTypeGuides.solidworks2019Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewSW2019ModelCaption;
                }
                if (nmModelTypeGuides.ANSYSModelW32 == this.ModelTypeGuid || nmModelTypeGuides.ANSYSModelW64 == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewANSYSCaption;
                }
                if (nmModelTypeGuides.ANSYSModelL32 == this.ModelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewANSYSCaptionL64;
                }
                if (nmModelTypeGuides.mcrsftExcelModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewExcelModelCaption;
                }
                if (nmModelTypeGuides.creo2Model == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewCreoCaption;
                }
                if (nmModelTypeGuides.SiemensNXModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewNXCaption;
                }
                if (nmModelTypeGuides.KOMPAS3DModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewKOMPASCaption;
                }
                if (nmModelTypeGuides.ConnectionAPIModel == this.ModelTypeGuid || lornetroCAPIModelLibrary.IsCAPIModel(this.ModelTypeGuid)) {
                    return nmMUI.nmMUISupport.csModelNewConnectionAPICaption;
                }
                if (nmModelTypeGuides.IronPYTHONModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewIronPythonCaption;
                }
                if (nmModelTypeGuides.PYTHONModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewPythonCaption;
                }
                if (nmModelTypeGuides.MathcadModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewMathcadCaption;
                }
                if (nmModelTypeGuides.MATLABModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewMATLABCaption;
                }
                if (nmModelTypeGuides.flowVisionModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewFlowVisionCaption;
                }
                if (nmModelTypeGuides.Flow3DModel == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewFlow3DCaption;
                }
                if (nmModelTypeGuides.Loop == this.ModelTypeGuid) {
                    return nmMUI.nmMUISupport.csModelNewLoopCaption;
                }
                return "UNDEFINED!";
            }
        }

        /// <summary>
        /// Depth-first lookup in a fixed order: the model itself, then each input file followed by
        /// its parameters, then the output files likewise, then the safe files. The first match
        /// wins, so if an id were repeated the earliest holder in this order is returned. Returns
        /// null when nothing matches.
        /// </summary>
        public object Find(uint id) {
            if (this.ID == id) {
                return this;
            }

            foreach (nmDataFileInfo inFile in InFiles) {
                if (inFile.ID == id) {
                    return inFile;
                }
                foreach (nmFileParamInfo param in inFile.Params) {
                    if (param.ID == id) {
                        return param;
                    }
                }
            }
            foreach (nmDataFileInfo outFile in OutFiles) {
                if (outFile.ID == id) {
                    return outFile;
                }
                foreach (nmFileParamInfo param in outFile.Params) {
                    if (param.ID == id) {
                        return param;
                    }
                }
            }
            foreach (nmModelSafeFileInfo safeFile in SafeFiles) {
                if (safeFile.ID == id) {
                    return safeFile;
                }
            }

            return null;

        }


        /// <summary>
        /// Both settings are looked up by this model's IP in the active project's AgentInfoManager.
        /// Both return 0 when no project is active.
        /// </summary>
        public int UseSsl {
            get {
                return nmProjInfoCls.ActiveProject != null ? nmProjInfoCls.ActiveProject.AgentInfoManager.getUseSsl(this.IP) : 0;
            }
        }
        public int UseLogin {
            get {
                return nmProjInfoCls.ActiveProject != null ? nmProjInfoCls.ActiveProject.AgentInfoManager.getUseLogin(this.IP) : 0;
            }
        }

        /// <summary>
        /// An existing entry keeps its send2Model flag and only its value changes. A new entry
        /// starts with send2Model false.
        /// </summary>
        public void SetCustomProperty(string prop_id, string prop_value) {
            if (CustomProperties.ContainsKey(prop_id)) {
                CustomProperties[prop_id].value = prop_value;
            } else {
                var custPorp = new CustomProperty();
                custPorp.send2Model = false;
                custPorp.value = prop_value;
                CustomProperties.Add(prop_id, custPorp);
            }
        }

        /// <summary>
        /// Returns null for a missing key, which keeps "absent" distinct from a stored empty
        /// string.
        /// </summary>
        public string GetCustomProperty(string prop_id) {
            CustomProperty custProp;
            if (CustomProperties.TryGetValue(prop_id, out custProp)) {
                return custProp.value;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Builds an independent copy: files, safe files, completion, deployment info, manager and
        /// custom properties are cloned through their own CreateCopy, and the dictionaries are
        /// refilled entry by entry. The non-serialized CalculationState is copied too.
        /// </summary>
        public nmModelInfo CreateCopy(IConnectionInfo connection) {
            var copy = new nmModelInfo();
            copy.ID = this.ID;
            copy.Name = this.Name;
            copy.Description = this.Description;
            // With no connection the copy keeps this model's endpoint and connection uid.
            // Otherwise the connection's uid replaces it.
            if (connection == null) {
                copy.IP = this.IP;
                copy.Port = this.Port;
                copy.connectionSettingsUID = this.connectionSettingsUID;
            } else {
                // Only a TCP connection supplies IP and Port, through a cast to
                // lornetroTCPConnectionInfo. For other modes the copy keeps the null IP and zero
                // Port of a fresh instance while still taking the connection's uid.
                if (connection.ConnectionMode == IosoConnectionModes.TCP) {
                    var tcpConnectionInfo = (lornetroTCPConnectionInfo)connection;
                    copy.IP = tcpConnectionInfo.IP;
                    copy.Port = tcpConnectionInfo.Port;
                }
                copy.connectionSettingsUID = connection.GetUniqID();
            }
            copy.LocalPath = this.LocalPath;
            copy.RunKeys = this.RunKeys;
            copy.ExeRunType = this.ExeRunType;
            copy.CalculationState = this.CalculationState;
            copy.ShowGUI = this.ShowGUI;
            copy.bTimeCalcTopLimit = this.bTimeCalcTopLimit;
            copy.Days = this.Days;
            copy.Hours = this.Hours;
            copy.Minutes = this.Minutes;
            copy.Secunds = this.Secunds;

            copy.InFiles = this.InFiles.CreateCopy();
            copy.OutFiles = this.OutFiles.CreateCopy();
            copy.ModelTypeGuid = this.ModelTypeGuid;
            copy.DividerType = this.DividerType;
            // A null SafeFiles is normalised on the source model itself, not only on the copy, so
            // that the loop below can read Length.
            if (this.SafeFiles == null) {
                this.SafeFiles = new nmModelSafeFileInfo[0];
            }
            copy.SafeFiles = new nmModelSafeFileInfo[this.SafeFiles.Length];
            for (int i = 0; i < this.SafeFiles.Length; ++i) {
                copy.SafeFiles[i] = this.SafeFiles[i].CreateCopy();
            }
            copy.Completion = Completion == null ? new nmModelCompletion() : Completion.CreateCopy();
            copy.ModelDeploymentInfo = this.ModelDeploymentInfo.CreateCopy();
            copy.ModelManager = this.ModelManager.CreateCopy();

            // The copy's dictionaries start empty from its initializers, so Add cannot meet a
            // duplicate key here. Each CustomProperty is cloned, so editing the copy's values
            // leaves the original's entries untouched.
            foreach (var kvp in this.LoopBackTransferFiles) {
                copy.LoopBackTransferFiles.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in this.LoopBackTransferParams) {
                copy.LoopBackTransferParams.Add(kvp.Key, kvp.Value);
            }
            copy.LoopModels.Clear();
            foreach (var loopModel in this.LoopModels) {
                copy.LoopModels.Add(loopModel);
            }
            copy.CustomProperties = new Dictionary<string, CustomProperty>();
            foreach (var kvp in this.CustomProperties) {
                copy.CustomProperties.Add(kvp.Key, kvp.Value.CreateCopy());
            }
            this.ApproximationModel.CopyTo(copy.ApproximationModel, true);
            return copy;
        }

        /// <summary>
        /// One line per deployment file, formed as a type code, a bar and the source path: "1|" for
        /// dftLocal and "2|" for any other type. Example: a local "a.dll" and a remote "b.cfg" give
        /// "1|a.dll" and "2|b.cfg" on separate lines, each ending with a newline.
        /// </summary>
        public string CreateDeployTask() {
            var strBuild = new StringBuilder();
            for (int i = 0; i < ModelDeploymentInfo.DedploymentFiles.Count; ++i) {
                var depFile = ModelDeploymentInfo.DedploymentFiles[i];
                strBuild.Append(depFile.FileType == nmDeploymentFileType.dftLocal ? "1|" : "2|");
                strBuild.AppendLine(depFile.FileSrcPath);
            }
            return strBuild.ToString();
        }

        /// <summary>
        /// Compares fileName with each output file's LocalPath using string.Compare with ignoreCase
        /// true, which is culture-sensitive. The comparison is on whole paths, not on file names
        /// alone.
        /// </summary>
        public bool isOutFile(string fileName) {
            foreach (var outFile in this.OutFiles) {
                if (string.Compare(outFile.LocalPath, fileName, true) == 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts the output files, plus the safe files whose Source is not already one of the
        /// output paths, but only while the project's safe-file mode is active. Example: 2 output
        /// files and 3 safe files, one of which has the same source as an output file, give 2 + 2 =
        /// 4. With the mode off the result is 2.
        /// </summary>
        public int RequestingFilesCount(nmProjInfoCls projInfo) {
            int count = this.OutFiles.Count;
            if (this.SafeFiles == null || !projInfo.SafeFileModeIsActive) {
                return count;
            }
            for (int i = 0; i < this.SafeFiles.Length; ++i) {
                var saveFile = this.SafeFiles[i];
                if (!this.isOutFile(saveFile.Source)) {
                    ++count;
                }
            }
            return count;
        }

        /// <summary>
        /// Matches on Name, not on path, with case-sensitive equality. Returns the first match, or
        /// null when there is none.
        /// </summary>
        private static nmDataFileInfo GetWorkFile(nmDataFileInfoCln files, string fileName) {
            foreach (nmDataFileInfo file in files) {
                if (file.Name == fileName) {
                    return file;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a path to the model's project or document, found in a different way for each
        /// type. Some branches return null and others "" when nothing is found, so callers such as
        /// CanOpen test with string.IsNullOrEmpty.
        /// </summary>
        public string GetModelProjectPath() {
            nmDataFileInfo dataFile;
            string projPath;

            // For these two types the template of the input file "in_out.dat" is XML whose root
            // carries a projectFullPath attribute. A missing file or empty template returns "". A
            // parse failure, or a missing attribute (which makes .Value throw), is logged and also
            // returns "".
            if (this.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel || this.ModelTypeGuid == nmModelTypeGuides.SiemensNXModel) {
                dataFile = this.InFiles.GetItemByFileName("in_out.dat");
                if (dataFile == null) {
                    return "";
                }
                if (dataFile.FileTempate == null || dataFile.FileTempate.Length <= 0) {
                    return "";
                }

                try {
                    XDocument doc = XDocument.Parse(dataFile.FileTempate);
                    projPath = doc.Root.Attribute("projectFullPath").Value;
                } catch (Exception ex) {
                    nmProjInfoCls.AddToLog(ex.Message);
                    return "";
                }

                return projPath;
            }

            // Needs work files named exactly "in" and "out", and returns null if either is
            // missing. Their templates are parsed by nmExcelFiles, and the path of the first Excel
            // entry is returned, or "" when there is none.
            if (this.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel) {
                var inWorkFileItem = GetWorkFile(InFiles, "in");
                if (inWorkFileItem == null) return null;
                var inFileExContext = inWorkFileItem.FileTempate;

                var outWorkFileItem = GetWorkFile(OutFiles, "out");
                if (outWorkFileItem == null) return null;
                var outFileExContext = outWorkFileItem.FileTempate;
                var excelFiles = new nmExcelFiles();
                excelFiles.CreateFromDatFiles(inFileExContext, outFileExContext);
                var tmpExcelItem = excelFiles.GetExcelFileByIndex(0);
                if (tmpExcelItem != null)
                    return tmpExcelItem.PathToFile;
                return "";
            }

            // For the ANSYSModelW types, the first line of the cached lines of "in.dat" is the
            // result. A missing file or empty template returns null.
            if (this.ModelTypeGuid == nmModelTypeGuides.ANSYSModelW32 || this.ModelTypeGuid == nmModelTypeGuides.ANSYSModelW64) {
                var inFileItem = this.InFiles.GetItemByFileName("in.dat");
                if (inFileItem == null || inFileItem.FileTempate == null || inFileItem.FileTempate.Length <= 0) return null;
                return inFileItem.LinesCash.Lines.Line(0);
            }

            // A non-empty csModelOpenPath custom property takes precedence. Otherwise the design
            // table is the first input file in dftFVXML format.
            if (this.ModelTypeGuid == nmModelTypeGuides.flowVisionModel) {
                CustomProperty cPropApiPath;
                if (this.CustomProperties.TryGetValue(nmCustomPropertiesNames.csModelOpenPath, out cPropApiPath)) {
                    if (!string.IsNullOrEmpty(cPropApiPath.value)) {
                        return cPropApiPath.value;
                    }
                }

                string fVDesignTableName = "";
                foreach (var inFile in this.InFiles) {
                    if (inFile.FileFormat == nmDataFileFormat.dftFVXML) {
                        fVDesignTableName = inFile.Name;
                        break;
                    }
                }
                // Example: a model named "Pump" with no dftFVXML input looks for an input file
                // named "Pump FV Design Table", and returns "" if none exists.
                if (string.IsNullOrEmpty(fVDesignTableName))
                    fVDesignTableName = this.Name + " FV Design Table"; // imho, жестко привязано к ModelType.flowVisionModel


                nmDataFileInfo fVDesignTableFile = null;
                fVDesignTableFile = InFiles.GetItem(fVDesignTableName);
                if (fVDesignTableFile == null) {
                    return "";
                }
                // Swaps the design table's extension for the FV project extension. Example:
                // "C:\w\table.xml" becomes "C:\w\table" followed by
                // cs_nmProjSettings_ProjDataFileFVProjectTExt.
                string designTableFilePath = fVDesignTableFile.LocalPath;
                string dir = Path.GetDirectoryName(designTableFilePath);
                string file = Path.GetFileNameWithoutExtension(designTableFilePath);
                return dir + "\\" + file + nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataFileFVProjectTExt;
            }

            // ConnectionAPIModel and CAPI types read the csCommonAPIDescPath custom property. A
            // missing or empty property returns "".
            if (ModelTypeGuid == nmModelTypeGuides.ConnectionAPIModel || lornetroCAPIModelLibrary.IsCAPIModel(this.ModelTypeGuid)) {
                var api_file_path = GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescPath);
                if (string.IsNullOrEmpty(api_file_path)) {
                    return "";
                }
                return api_file_path;
            }

            return "";
        }

        /// <summary>
        /// Starts the model once on the local machine, after writing its input files either from
        /// the stored templates (p null) or from concrete values (p a nmProtocolPoint or
        /// nmTmpProjInfo). It either shows a waiting dialog or starts the process and returns at
        /// once. Returns null for a remote IP, for the ANSYSModelL types, for a null generated file
        /// text, or when any exception occurs (after an error box). Exceptions thrown before the
        /// try block, such as the Mathcad key check, reach the caller.
        /// </summary>
        public TestRunResult TestRun(object p, bool useLornetroRunForUserFlag, bool waitingDialog = false) {
            if (IP != "127.0.0.1" && string.Compare(IP, "localhost", true) != 0) {
                return null;
            }
            if (nmModelTypeGuides.ANSYSModelL32 == ModelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == ModelTypeGuid) {
                nmProjInfoCls.AddToLog("TestRun: Не должны сюда попадать. Попытка запустить линуксовую модель на виндовой машине.");
                return null;
            }

            TestRunResult result = new TestRunResult();

            var keys = this.RunKeys;
            var exeFilePathName = this.LocalPath;

            // Mathcad runs need a "/p=" key, and each input file's name is appended as " /i=".
            // Example: keys "/p=proj" with inputs "C:\m\a.dat" and "C:\m\b.dat" become "/p=proj
            // /i=a.dat /i=b.dat".
            if (nmModelTypeGuides.MathcadModel == ModelTypeGuid) {
                if (keys == null || keys.Length <= 0 || keys.IndexOf("/p=") == -1) {
                    throw new Exception("Не задан проект Mathcad");
                }
                for (int i = 0; i < InFiles.Count; ++i) {
                    var inFileName = Path.GetFileName(InFiles[i].LocalPath);
                    keys += " /i=" + inFileName;
                }
            }
            // For non-standard models the run-for-user flag becomes an extra command-line key. For
            // standard models the same flag instead selects a Normal window on the direct-start
            // path.
            if (useLornetroRunForUserFlag && nmModelTypeGuides.standartModel != this.ModelTypeGuid) {
                keys += (" " + _lornetroRunForUserKey);
            }

            try {
                // Without a point, every input and output file is written from its stored
                // template. A file with a transfer file writes the transfer file's template to the
                // transfer file's own path instead.
                if (p == null) {
                    foreach (nmDataFileInfo inFileItem in this.InFiles) {
                        var file = inFileItem.nmdfiTransferFile == null ? inFileItem : inFileItem.nmdfiTransferFile;
                        File.WriteAllBytes(file.LocalPath, nmDataConvert.StringToByteArray(file.FileTempate, file.Encoding));
                    }
                    foreach (nmDataFileInfo outFileItem in this.OutFiles) {
                        var file = outFileItem.nmdfiTransferFile == null ? outFileItem : outFileItem.nmdfiTransferFile;
                        File.WriteAllBytes(file.LocalPath, nmDataConvert.StringToByteArray(file.FileTempate, file.Encoding));
                    }
                } else {
                    var projInfo = nmProjInfoCls.ActiveProject;
                    // The point's input and output values are paired by index with the lists
                    // GetParams returns, each stored as a double referencing that parameter's ID.
                    // A point with more values than the list has parameters throws, which the
                    // catch below turns into an error box and null. An unexpected p type is only
                    // logged, and the current TmpProjInfo is used as it stands.
                    if (p is nmProtocolPoint) {
                        var inFiles = nmProjInfoHelper.GetParams(projInfo, true, false, false, false, null, false);
                        var outFiles = nmProjInfoHelper.GetParams(projInfo, false, false, true, false, null, false);
                        projInfo.TmpProjInfo = new nmTmpProjInfo();
                        for (int i = 0; i < ((nmProtocolPoint)p).InParams.Length; ++i) {
                            var paramVal = new nmParamValue();
                            paramVal.RefID = inFiles[i].ID;
                            paramVal.Val = new nmVariant();
                            paramVal.Val.vt = nmVarType.vdpDouble;
                            paramVal.Val.dbl = ((nmProtocolPoint)p).InParams[i];
                            projInfo.TmpProjInfo.InParams.Add(paramVal);
                        }
                        for (int i = 0; i < ((nmProtocolPoint)p).OutParams.Length; ++i) {
                            var paramVal = new nmParamValue();
                            paramVal.RefID = outFiles[i].ID;
                            paramVal.Val = new nmVariant();
                            paramVal.Val.vt = nmVarType.vdpDouble;
                            paramVal.Val.dbl = ((nmProtocolPoint)p).OutParams[i];
                            projInfo.TmpProjInfo.OutParams.Add(paramVal);
                        }
                    } else if (p is nmTmpProjInfo) {
                        projInfo.TmpProjInfo = (nmTmpProjInfo)p;
                    } else {
                        nmProjInfoCls.AddToLog("TestRun. Другой тип объекта не ожидается.");
                    }
                    // The text of each input file is generated from the active project's
                    // TmpProjInfo. A null text aborts with null before the process starts, which
                    // can leave some input files already written.
                    foreach (nmDataFileInfo inFileItem in this.InFiles) {
                        var file = inFileItem.nmdfiTransferFile != null ? inFileItem.nmdfiTransferFile : inFileItem;
                        var content = projInfo.FileTextFromData(this, file, nmProjInfoHelper.FileGetText(nmProjInfoCls.ActiveProject, this, file, false, Form.ActiveForm, false), null, -1);
                        if (content == null) {
                            nmProjInfoCls.AddToLog("null == content");
                            return null;
                        }
                        File.WriteAllBytes(inFileItem.LocalPath, nmDataConvert.StringToByteArray(content, inFileItem.Encoding));
                    }
                }

                ProcessWindowStyle winStyle = (useLornetroRunForUserFlag && this.ModelTypeGuid == nmModelTypeGuides.standartModel) ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden;
                if (waitingDialog) {
                    result.Process = null;
                    var owner = Form.ActiveForm;
                    // The timeout is -1 when no limit is set, otherwise the total seconds.
                    // Example: 0 days, 1 hour, 2 minutes and 3 seconds give 3723.
                    int timeout = !this.bTimeCalcTopLimit ? -1 : (int)new TimeSpan(this.Days, this.Hours, this.Minutes, this.Secunds).TotalSeconds;
                    // On this path the window style depends only on the type (Normal for
                    // standartModel, Hidden otherwise), and winStyle is not used. The started
                    // Process reaches result only through the callback.
                    dlgWating.RunProcess(owner,
                        nmMUI.nmMUISupport.nmMain_dlgWating_RunModel_Caption,
                        nmMUI.nmMUISupport.nmMain_dlgWating_RunModel_Message,
                        exeFilePathName, // p_strFilePathNameToExecute,
                        System.IO.Path.GetDirectoryName(exeFilePathName), // p_strWorkDirectory,
                        keys,
                        (ModelTypeGuid == nmModelTypeGuides.standartModel ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden),
                        (object obj) => { result.Process = (Process)obj; },
                        timeout   // optional
                    );
                    result.TimeoutTerminated = dlgWating.TimeoutTerminated;
                } else { 
                    // UseShellExecute is true, so the executable is started through the shell,
                    // with its own directory as the working directory.
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.UseShellExecute = true;
                    startInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(exeFilePathName);
                    startInfo.FileName = exeFilePathName;
                    startInfo.Arguments = keys;
                    startInfo.WindowStyle = winStyle;
                    result.Process = Process.Start(startInfo);
                }
            } catch (Exception ex) {
                nmMessageBox.ShowError("Не стартовал процесс модели.\r\n" + ex.Message);
                return null;
            }


            return result;
        }

        #region Loop
        /// <summary>
        /// Loop models keep their iterator in the first parameter of the first input file, and
        /// their condition in the first parameter of the first output file. Both accessors index
        /// directly, so they throw if that file or parameter does not exist.
        /// </summary>
        public nmFileParamInfo LoopIteratorParam {
            get {
                return InFiles[0].Params[0];
            }
            set {
                InFiles[0].Params[0] = value;
            }
        }
        public nmFileParamInfo LoopConditionParam {
            get {
                return OutFiles[0].Params[0];
            }
            set {
                OutFiles[0].Params[0] = value;
            }
        }
        /// <summary>
        /// Loop models store their storage file in RunKeys, so any write here overwrites the run
        /// keys, and the reverse.
        /// </summary>
        public string LoopStorageFile {
            get { return this.RunKeys; }
            set { this.RunKeys = value; }
        }

        /// <summary>
        /// Paths starting with these prefixes are treated by GetRelativePath as having no relative
        /// form, and it returns "" for them.
        /// </summary>
        public const string LoopInFilePrefix = "LoopInFile";
        public const string LoopOutFilePrefix = "LoopOutFile";

        #endregion Loop

        /// <summary>
        /// Same type-to-index mapping as getModelImageIndex, but into the big icon set. CAPI types
        /// ask the library for their index. An unknown guid is logged and falls back to the
        /// standard model's icon.
        /// </summary>
        private static int getModelBigImageIndex(Guid modelTypeGuid) {
            if (nmModelTypeGuides.standartModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexModel;
            } else if (nmModelTypeGuides.bashModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexBash;
            } else if (nmModelTypeGuides.solidworksModel == modelTypeGuid ||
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
                nmModelTypeGuides.solidworks2025Model == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexModelSolidWorks;
            } else if (nmModelTypeGuides.mcrsftExcelModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexModelMicrosoftExcel;
            } else if (nmModelTypeGuides.flowVisionModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexModelFlowVision;
            } else if (nmModelTypeGuides.Flow3DModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexModelFlow3D;
            } else if (nmModelTypeGuides.creo2Model == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexCreoParametric;
            } else if (nmModelTypeGuides.SiemensNXModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexNX;
            } else if (nmModelTypeGuides.IronPYTHONModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexIronPython;
            } else if (nmModelTypeGuides.PYTHONModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexPython;
            } else if (nmModelTypeGuides.KOMPAS3DModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexKOMPAS3D;
            } else if (nmModelTypeGuides.MathcadModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexMathcad;
            } else if (nmModelTypeGuides.MATLABModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexMATLAB;
            } else if (nmModelTypeGuides.ANSYSModelW32 == modelTypeGuid || nmModelTypeGuides.ANSYSModelW64 == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexModelANSYS;
            } else if (nmModelTypeGuides.ANSYSModelL32 == modelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexModelANSYSLinux;
            } else if (nmModelTypeGuides.Loop == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexLoop;
            } else if (nmModelTypeGuides.ConnectionAPIModel == modelTypeGuid) {
                return nmTvModelBigIcon.ciImgIndexConnectionAPI;
            } else if (lornetroCAPIModelLibrary.IsCAPIModel(modelTypeGuid)) {
                return lornetroCAPIModelLibrary.getModelBigImageIndex(modelTypeGuid);
            }
            nmProjInfoCls.AddToLog("Unknown modelTypeGuid: " + modelTypeGuid.ToString());
            return nmTvModelBigIcon.ciImgIndexModel;
        }


        /// <summary>
        /// Small-icon counterpart of getModelBigImageIndex. CAPI types use
        /// lornetroCAPIModelLibrary.getMainImageIndex, and an unknown guid is logged and falls back
        /// to the standard model icon.
        /// </summary>
        public static int getModelImageIndex(System.Guid modelTypeGuid) {
            if (nmModelTypeGuides.standartModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexModel;
            } else if (nmModelTypeGuides.bashModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexBash;
            } else if (nmModelTypeGuides.solidworksModel == modelTypeGuid ||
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
                nmModelTypeGuides.solidworks2025Model == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexModelSolidWorks;
            } else if (nmModelTypeGuides.mcrsftExcelModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexModelMicrosoftExcel;
            } else if (nmModelTypeGuides.flowVisionModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexModelFlowVision;
            } else if (nmModelTypeGuides.Flow3DModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexModelFlow3D;
            } else if (nmModelTypeGuides.creo2Model == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexCreoParametric;
            } else if (nmModelTypeGuides.SiemensNXModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexNX;
            } else if (nmModelTypeGuides.IronPYTHONModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexIronPython;
            } else if (nmModelTypeGuides.PYTHONModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexPython;
            } else if (nmModelTypeGuides.KOMPAS3DModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexKOMPAS3D;
            } else if (nmModelTypeGuides.MathcadModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexMathcad;
            } else if (nmModelTypeGuides.MATLABModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexMATLAB;
            } else if (nmModelTypeGuides.ANSYSModelW32 == modelTypeGuid || nmModelTypeGuides.ANSYSModelW64 == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexModelANSYS;
            } else if (nmModelTypeGuides.ANSYSModelL32 == modelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexModelANSYSLinux;
            } else if (nmModelTypeGuides.Loop == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexLoop;
            } else if (nmModelTypeGuides.ConnectionAPIModel == modelTypeGuid) {
                return nmTvModelIcon.ciImgIndexConnectionAPI;
            } else if (lornetroCAPIModelLibrary.IsCAPIModel(modelTypeGuid)) {
                return lornetroCAPIModelLibrary.getMainImageIndex(modelTypeGuid);
            }
            nmProjInfoCls.AddToLog("Unknown modelTypeGuid: " + modelTypeGuid.ToString());
            return nmTvModelIcon.ciImgIndexModel;
        }
        public int ModelImageIndex {
            get {
                return getModelImageIndex(this.ModelTypeGuid);
            }
        }
        public int ModelBigImageIndex {
            get {
                return getModelBigImageIndex(this.ModelTypeGuid);
            }
        }

        /// <summary>
        /// Collects the parameters of all input files in file order. String-format parameters are
        /// always skipped, and Transfer-type parameters are kept only when isTransfer is true.
        /// </summary>
        public List<nmFileParamInfo> GetInParams(bool isTransfer) {
            var paramsTemp = new List<nmFileParamInfo>();
            foreach (nmDataFileInfo fileItem in this.InFiles) {
                foreach (nmFileParamInfo parItem in fileItem.Params) {
                    if (nmFileParamFormatType.String == parItem.Format.FormatType)
                        continue;
                    if (!isTransfer && nmFileParamType.Transfer == parItem.Type) continue;
                    paramsTemp.Add(parItem);
                }
            }
            return paramsTemp;
        }

        /// <summary>
        /// Collects the parameters of all output files in file order, skipping String-format ones.
        /// There is no Transfer filter here, unlike GetInParams.
        /// </summary>
        public List<nmFileParamInfo> GetOutParams() {
            var paramsTemp = new List<nmFileParamInfo>();
            foreach (nmDataFileInfo fileItem in OutFiles) {
                foreach (nmFileParamInfo parItem in fileItem.Params) {
                    if (nmFileParamFormatType.String == parItem.Format.FormatType)
                        continue;
                    paramsTemp.Add(parItem);
                }
            }
            return paramsTemp;
        }

        private static string ProjDir { get { return nmProjInfoCls.ProjDir; } }

        /// <summary>
        /// Set to the instance only for the duration of ToXml and FromXml, and reset to null in
        /// their finally blocks. GetRelativePath and GetFullPath dereference it, so they work only
        /// while one of those two calls is running.
        /// </summary>
        private static nmModelInfo CurrentModel = null;

        /// <summary>
        /// Returns "" for null or empty paths and for loop prefixes. Otherwise the path is made
        /// relative to the directory of CurrentModel.LocalPath, and a null result becomes "".
        /// </summary>
        public static string GetRelativePath(string path) {
            if (string.IsNullOrEmpty(path) || path.StartsWith(LoopInFilePrefix) || path.StartsWith(LoopOutFilePrefix)) {
                return "";
            }
            var rslt = lornetroPath.GetRelativePath(Path.GetDirectoryName(CurrentModel.LocalPath), path);
            if (rslt == null) {
                rslt = "";
            }
            return rslt;
        }

        /// <summary>
        /// Resolves path against the directory of CurrentModel.LocalPath. Like GetRelativePath, it
        /// needs a ToXml or FromXml call to be running.
        /// </summary>
        public static string GetFullPath(string path) {
            return lornetroPath.GetFullPath(Path.GetDirectoryName(CurrentModel.LocalPath), path);
        }

        /// <summary>
        /// Example: basePath "C:\out" and Name "M1" give "C:\out\Models\M1".
        /// </summary>
        public string GetOpmxContainerModelPath(string basePath) {
            return Path.Combine(GetOpmxContainerModelsPath(basePath), Name);
        }

        public static string GetOpmxContainerModelsPath(string basePath) {
            return Path.Combine(basePath, "Models");
        }

        /// <summary>
        /// Drops the extension and keeps the folder. Example: "C:\d\proj.opmx" gives "C:\d\proj".
        /// </summary>
        public static string GetOpmxDestinationDeploymentBasePath(string opmxPath) {
            return Path.Combine(Path.GetDirectoryName(opmxPath), Path.GetFileNameWithoutExtension(opmxPath));
        }

        /// <summary>
        /// With replaceBasePath true, only a path that starts with find changes, and only its
        /// prefix is swapped: "C:\A\m.exe" with find "C:\A" and replace "D:\B" gives "D:\B\m.exe",
        /// while "E:\C:\A" is returned unchanged. With false, every occurrence anywhere in the
        /// string is replaced under sc. A null path is returned as is.
        /// </summary>
        public static string ReplacePath(string path, string find, string replace, bool replaceBasePath = true, StringComparison sc = StringComparison.InvariantCultureIgnoreCase) {
            if (path == null || replaceBasePath && !path.StartsWith(find, sc)) {
                return path;
            }

            if (!replaceBasePath) {
                return path.Replace(find, replace, sc);
            }

            return replace + path.Substring(find.Length);
        }

        /// <summary>
        /// Uses the directory of the current LocalPath as the old base. Example: LocalPath
        /// "C:\A\m.exe" with new base "D:\B" moves everything under "C:\A" to "D:\B".
        /// </summary>
        public void ReplacePaths(string newCurrentModelBasePath, bool replaceBasePath = true, StringComparison sc = StringComparison.InvariantCultureIgnoreCase) {
            ReplacePaths(Path.GetDirectoryName(LocalPath), newCurrentModelBasePath, replaceBasePath, sc);
        }

        /// <summary>
        /// Rewrites every stored path from the old base to the new one: executable, run keys, data
        /// files, safe files, approximation model, deployment sources, custom property values, and
        /// for some types the paths embedded in file templates. LocalPath is changed first, so the
        /// one-argument overload has already read the old directory before this runs.
        /// </summary>
        public void ReplacePaths(string oldCurrentModelBasePath, string newCurrentModelBasePath, bool replaceBasePath = true, StringComparison sc = StringComparison.InvariantCultureIgnoreCase) {
            LocalPath = ReplacePath(LocalPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
            if (RunKeys != null)
                RunKeys = RunKeys.Replace(oldCurrentModelBasePath, newCurrentModelBasePath, sc);

            foreach (var file in InFiles) {
                file.LocalPath = ReplacePath(file.LocalPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
            }
            foreach (var file in OutFiles) {
                file.LocalPath = ReplacePath(file.LocalPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
            }
            // Sources receive the full new base. Destinations receive only its last folder name.
            // Example: new base "D:\Work\Model1" turns a destination "C:\A\res.txt" into
            // "Model1\res.txt".
            foreach (var file in SafeFiles) {
                file.Source = ReplacePath(file.Source, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
                file.Destination = ReplacePath(file.Destination, oldCurrentModelBasePath, Path.GetFileName(newCurrentModelBasePath), replaceBasePath, sc);
            }


            ApproximationModel.ModelPath = ReplacePath(ApproximationModel.ModelPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);

            ModelDeploymentInfo.DedploymentFiles.ForEach(f => {
                f.FileSrcPath = ReplacePath(f.FileSrcPath, oldCurrentModelBasePath, newCurrentModelBasePath, replaceBasePath, sc);
            });

            // Property values are not prefix-anchored (replaceBasePath false). The second pass
            // catches paths written with doubled backslashes: old base "C:\A" is also searched for
            // as "C:\\A" and replaced by the new base doubled the same way.
            foreach (var cp in CustomProperties) {
                if (cp.Value != null && cp.Value.value != null) {
                    cp.Value.value = ReplacePath(cp.Value.value, oldCurrentModelBasePath, newCurrentModelBasePath, false, sc);
                    cp.Value.value = ReplacePath(cp.Value.value, oldCurrentModelBasePath.Replace("\\", "\\\\"), newCurrentModelBasePath.Replace("\\", "\\\\"), false, sc);
                }
            }

            // Standard and bash models have no template paths to rewrite. The other listed types
            // keep paths inside a template, "in_outparams" or "in.dat", which is rewritten
            // anywhere in its text.
            var modelTypeGuid = ModelTypeGuid;
            if (nmModelTypeGuides.standartModel != modelTypeGuid && nmModelTypeGuides.bashModel != modelTypeGuid) {
                if ((nmModelTypeGuides.SiemensNXModel == modelTypeGuid || nmModelTypeGuides.mcrsftExcelModel == modelTypeGuid || nmModelTypeGuides.KOMPAS3DModel == modelTypeGuid || nmModelTypeGuides.creo2Model == modelTypeGuid)) { // для них есть файл настроек в ini-workfile, который определяет путь к настраиваемому приложению
                    nmDataFileInfo dataFileItem;
                    if ((dataFileItem = InFiles.GetItem("in_outparams")) != null) {
                        dataFileItem.FileTempate = ReplacePath(dataFileItem.FileTempate, oldCurrentModelBasePath, newCurrentModelBasePath, false, sc);
                    }
                }
                if (isSolidWorks || isAnsys) {
                    nmDataFileInfo dataFileItem;
                    if ((dataFileItem = InFiles.GetItemByFileName("in.dat")) != null) {
                        dataFileItem.FileTempate = ReplacePath(dataFileItem.FileTempate, oldCurrentModelBasePath, newCurrentModelBasePath, false, sc);
                        dataFileItem.LinesCash = nmRichEditHelper.GetLinesCash(dataFileItem.FileTempate); // из-за путей лучше сразу перезаполнить кэш, ибо он не заполнится при _FileGetText
                    }
                }
            }
        }

        public const string DefaultXmlName = "model";
        /// <summary>
        /// Runs under lock(this) and sets CurrentModel, so that the nested ToXml calls of files and
        /// safe files can resolve paths. IP, Days and the non-serialized fields are not written.
        /// The element is attached to xndParent when one is given, and returned either way.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, bool useFullPath = false, bool dropTransfers = true, bool dropFileTemplates = true, string name = DefaultXmlName) {
            lock (this) {
                CurrentModel = this;
                try {
                    var xnd = new XElement(name);
                    xnd.Add(new XAttribute("id", ID));
                    xnd.Add(new XAttribute("name", this.Name));
                    xnd.Add(new XElement("description", this.Description == null ? "" : this.Description));

                    xnd.Add(new XAttribute("port", this.Port));
                    // Only the file name is written unless useFullPath is set. Example: LocalPath
                    // "C:\p\model.exe" is stored as "model.exe", and FromXml with path "D:\q"
                    // rebuilds it as "D:\q\model.exe".
                    xnd.Add(new XAttribute("path", this.LocalPath == null ? "" : (useFullPath ? LocalPath : Path.GetFileName(this.LocalPath))));
                    xnd.Add(new XAttribute("keys", this.RunKeys == null ? "" : RunKeys));
                    xnd.Add(new XAttribute("run_type", (int)this.ExeRunType));
                    xnd.Add(new XAttribute("show", this.ShowGUI));

                    xnd.Add(new XAttribute("type", this.ModelTypeGuid));
                    xnd.Add(new XAttribute("connection", this.connectionSettingsUID == null ? "" : this.connectionSettingsUID));

                    var xndTimeLimit = new XElement("time_limit");
                    xnd.Add(xndTimeLimit);
                    xndTimeLimit.Add(new XAttribute("used", this.bTimeCalcTopLimit));
                    xndTimeLimit.Add(new XAttribute("hours", this.Hours));
                    xndTimeLimit.Add(new XAttribute("minutes", this.Minutes));
                    xndTimeLimit.Add(new XAttribute("seconds", this.Secunds));


                    // dropTransfers and dropFileTemplates are forwarded to both file collections,
                    // to control what they include in the output.
                    InFiles.ToXml(xnd, dropTransfers, dropFileTemplates, "in_files");
                    OutFiles.ToXml(xnd, dropTransfers, dropFileTemplates, "out_files");
                    ModelManager.ToXml(xnd, "manager");
                    ModelDeploymentInfo.ToXml(xnd, "deployment");
                    var xndSavedFiles = new XElement("saved_files");
                    xnd.Add(xndSavedFiles);
                    foreach (var safeFile in this.SafeFiles) {
                        safeFile.ToXml(xndSavedFiles, "file");
                    }

                    var xndCustomProperties = new XElement("custom_properties");
                    xnd.Add(xndCustomProperties);
                    foreach (var customPropItem in CustomProperties) {
                        // CustomProperty.ToXml appends its element to the custom_properties node,
                        // and the dictionary key is then added beside the used and value
                        // attributes.
                        var cpXndItem = customPropItem.Value.ToXml(xndCustomProperties);
                        cpXndItem.Add(new XAttribute("key", customPropItem.Key));
                    }

                    if (xndParent != null) {
                        xndParent.Add(xnd);
                    }
                    return xnd;
                } finally {
                    CurrentModel = null;
                }
            }
        }

        /// <summary>
        /// Updates this instance in place from xnd and returns it, or returns null for a null
        /// element. Every scalar read falls back to the current value, so missing attributes leave
        /// fields unchanged. Nested collections read their own elements, and when path is given a
        /// relative LocalPath is combined with it.
        /// </summary>
        public nmModelInfo FromXml(XElement xnd, string path = null) {
            if (xnd == null) {
                return null;
            }

            lock (this) {
                CurrentModel = this;
                try {
                    ID = xnd.GetAttributeUInt("id", ID);
                    this.Name = xnd.GetAttributeString("name", this.Name);
                    {
                        var xndSub = xnd.Element("description");
                        if (xndSub != null) {
                            this.Description = xndSub.Value;
                        }
                    }

                    this.Port = xnd.GetAttributeInt("port", this.Port);
                    this.LocalPath = xnd.GetAttributeString("path", this.LocalPath);
                    // A stored file name is joined to the directory passed in. A rooted stored
                    // path survives Path.Combine unchanged, so full paths written with useFullPath
                    // still load correctly.
                    if (!string.IsNullOrEmpty(this.LocalPath) && path != null) {
                        this.LocalPath = Path.Combine(path, this.LocalPath);
                    }
                    this.RunKeys = xnd.GetAttributeString("keys", this.RunKeys);
                    this.ExeRunType = (nmFileExeRunType)xnd.GetAttributeInt("run_type", (int)this.ExeRunType);
                    this.ShowGUI = xnd.GetAttributeBool("show", this.ShowGUI);

                    this.ModelTypeGuid = xnd.GetAttributeGuid("type", this.ModelTypeGuid);
                    this.connectionSettingsUID = xnd.GetAttributeString("connection", this.connectionSettingsUID);

                    var xndTimeLimit = xnd.Element("time_limit");
                    if (xndTimeLimit != null) {
                        this.bTimeCalcTopLimit = xndTimeLimit.GetAttributeBool("used", this.bTimeCalcTopLimit);
                        this.Hours = xndTimeLimit.GetAttributeInt("hours", this.Hours);
                        this.Minutes = xndTimeLimit.GetAttributeInt("minutes", this.Minutes);
                        this.Secunds = xndTimeLimit.GetAttributeInt("seconds", this.Secunds);
                    }


                    InFiles.FromXml(xnd.Element("in_files"));
                    OutFiles.FromXml(xnd.Element("out_files"));
                    ModelManager.FromXml(xnd.Element("manager"));
                    ModelDeploymentInfo.FromXml(xnd.Element("deployment"));
                    var xndSavedFiles = xnd.Element("saved_files");
                    // SafeFiles is replaced wholesale only when saved_files exists. Without that
                    // element the existing array is kept.
                    if (xndSavedFiles != null) {
                        var xnds = xndSavedFiles.Elements("file");
                        if (xnds != null) {
                            var xndsLst = xnds.ToList();
                            this.SafeFiles = new nmModelSafeFileInfo[xndsLst.Count()];
                            for (int i = 0; i < xndsLst.Count(); ++i) {
                                this.SafeFiles[i] = new nmModelSafeFileInfo().FromXml(xndsLst[i]);
                            }
                        }
                    }

                    // The dictionary is cleared only when the element exists. Entries with no key
                    // or an empty key are skipped, and a repeated key makes Add throw, which is
                    // logged while the first entry is kept.
                    var customPropItem = xnd.Element("custom_properties");
                    if (customPropItem != null) {
                        CustomProperties.Clear();
                        foreach (var xndProp in customPropItem.Elements(CustomProperty.DefaultXmlName)) {
                            var strKey = xndProp.GetAttributeString("key", null);
                            if (!string.IsNullOrEmpty(strKey)) {
                                try {
                                    CustomProperties.Add(strKey, new CustomProperty().FromXml(xndProp));
                                } catch {
                                    nmProjInfoCls.AddToLog(@"nmModelInfo.FromXml=>CustomProperties.Add. Ошибка в файле данных (скорее всего, указан повторяющийся ключ)");
                                }
                            }
                        }
                    }

                    return this;
                } finally {
                    CurrentModel = null;
                }
            }
        }

        /// <summary>
        /// Without a path argument the file sits next to the executable, with every dot in
        /// LocalPath turned into an underscore. Example: "C:\m\model.exe" gives
        /// "C:\m\model_exe.mxml", and "C:\v1.2\m.exe" gives "C:\v1_2\m_exe.mxml". Throws when
        /// neither a path nor LocalPath is set.
        /// </summary>
        public string SaveToMxmlFile(string path = null) {
            if (string.IsNullOrWhiteSpace(path)) {
                if (string.IsNullOrWhiteSpace(LocalPath)) {
                    throw new Exception("Сan't save in xml because the path is not specified in the argument or in the model");
                }
                path = LocalPath.Replace('.', '_') + ".mxml";
            }
            var xdoc = new XDocument(new XElement[] {
                ToXml()
            });
            xdoc.Save(path);
            return path;
        }

        /// <summary>
        /// Sets up this model as a standard model driven by a generator executable that sits next
        /// to the .acfg file under the same name. It deletes stale data files, runs the generator
        /// hidden, waits for it, then reads the XML config and the generated input file to build
        /// one input file and one output file with their parameters. Returns null if the user
        /// cancels the wait. Fields set before that point stay changed.
        /// </summary>
        public nmModelInfo LoadFromAcfgFile(string path, nmProjInfoCls projInfo = null) {
            if (projInfo == null) {
                projInfo = nmProjInfoCls.ActiveProject;
            }
            // Example: path "C:\a\gen.acfg" makes LocalPath "C:\a\gen.exe", and the in and out
            // file paths are derived from that executable path.
            LocalPath = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)) + ".exe";
            string inFileFullPath = SelteRexModel.GenerateFilePath(LocalPath, SelteRexModel.InFileNameDefault);
            string outFileFullPath = SelteRexModel.GenerateFilePath(LocalPath, SelteRexModel.OutFileNameDefault);

            // Removing in and out files left over from an earlier run means the file read
            // afterwards comes from this run. A failed delete is logged and the old file stays in
            // place.
            if (File.Exists(inFileFullPath)) {
                try {
                    File.Delete(inFileFullPath);
                } catch (Exception ex) {
                    nmProjInfoCls.AddToLog("LoadFromAcfgFile. Cannot delete in-file: " + inFileFullPath, ex, true);
                }
            }
            if (File.Exists(outFileFullPath)) {
                try {
                    File.Delete(outFileFullPath);
                } catch (Exception ex) {
                    nmProjInfoCls.AddToLog("LoadFromAcfgFile. Cannot delete out-file: " + outFileFullPath, ex, true);
                }
            }
            var genProc = Process.Start(new ProcessStartInfo() { FileName = LocalPath, UseShellExecute = true, WorkingDirectory = Path.GetDirectoryName(LocalPath), WindowStyle = ProcessWindowStyle.Hidden });
            // Waits in 5-second rounds. After each round in which the process is still running,
            // the user is asked whether to keep waiting. OK continues the loop, anything else
            // abandons the load with null, and the loop ends as soon as the process has exited.
            for (; ; ) {
                genProc.WaitForExit(5000);
                if (!genProc.HasExited) {
                    if (DialogResult.OK == nmMessageBox.ShowWarningOkCancel(null, "Модель аппроксимации продолжает работать над созданием файлов данных.\r\nПодождать еще или отменить загрузку?", "Генерация файлов данных")) {
                        continue;
                    } else {
                        return null;
                    }
                }
                break; 
            } 

            // The config root is "Root". Its INFO text and the attributes of Algorithm (as "name =
            // value" lines) form Description, and every Parameter element becomes one parameter.
            var config = XDocument.Load(path).Element("Root");
            var infoOptimizer = config.Element("INFO");
            var algorithm = config.Element("Algorithm");
            var adjustments = new List<string>();
            if (algorithm != null) {
                foreach (var attr in algorithm.Attributes()) {
                    adjustments.Add(attr.Name + " = " + attr.Value);
                }
            }
            var par = config.Elements("Parameter");

            // Outputs gives how many of the trailing Parameter elements are outputs, read as 0
            // when absent. The two asserts flag zero outputs, or no inputs left, but do not stop
            // the load.
            int cnt4approx = (int)config.GetAttributeUInt("Outputs", 0);
            nmProjInfoCls.AddToLogAssertIf("LoadFromAcfgFile. Не указано кол-во выходных параметров в атрибуте Outputs или указано недопустимое кол-во: " + cnt4approx, cnt4approx <= 0);
            nmProjInfoCls.AddToLogAssertIf("LoadFromAcfgFile. Нет входных параметров. Всего параметров: " + par.Count() + ", из них выходных: " + cnt4approx, cnt4approx >= par.Count());

            // соединение
            var inOutConnection = lornetroTCPConnectionInfo.CreateDefault();
            // A default TCP connection is registered under the model's current
            // connectionSettingsUID only when that key is absent. The model then takes the uid, IP
            // and Port of that same default connection.
            if (!projInfo.Connections.ContainsKey(connectionSettingsUID)) {
                projInfo.Connections.Add(connectionSettingsUID, inOutConnection);
            }
            connectionSettingsUID = inOutConnection.GetUniqID();
            IP = inOutConnection.IP;
            Port = inOutConnection.Port;
            // завершение
            Completion = new nmModelCompletion();
            Completion.Sign = nmModelCompletionSign.OutputDataFileUnlocking;
            DividerType = nmModelDividerType.Vslash;
            Description = (infoOptimizer == null ? "" : (infoOptimizer.Value + "\r\n")) + string.Join("\r\n", adjustments);

            ExeRunType = nmFileExeRunType.RunToFirstCall;
            ID = projInfo.IdNew();
            nmProjInfoCls.AddToLogAssertIf("LoadFromAcfgFile. Не найден исполняемый файл модели: " + LocalPath, !File.Exists(LocalPath));
            ModelTypeGuid = nmModelTypeGuides.standartModel;


            // Lower-cased names already used anywhere in the project. A clashing model, file or
            // parameter name is swapped for a generated unique one, which is then added to the
            // set, so later items also avoid it.
            Dictionary<string, string> existedModelNames, existedFileNames, existedParamNames;
            CollectNamedModelItems(projInfo, out existedModelNames, out existedFileNames, out existedParamNames);

            Name = Path.GetFileNameWithoutExtension(path);
            if (existedModelNames.ContainsKey(Name.ToLower())) {
                Name = nmProjInfoCls.GenerateUniqueName(Name, existedModelNames);
                existedModelNames.Add(Name.ToLower(), Name);
            }

            RunKeys = "-rw";
            ShowGUI = false;
            bTimeCalcTopLimit = false;

            // входной файл
            var inFileItem = new nmDataFileInfo();
            inFileItem.ID = projInfo.IdNew();
            inFileItem.LocalPath = inFileFullPath;
            inFileItem.Name = Path.GetFileNameWithoutExtension(inFileItem.LocalPath);
            if (existedFileNames.ContainsKey(inFileItem.Name.ToLower())) {
                inFileItem.Name = nmProjInfoCls.GenerateUniqueName(inFileItem.Name, existedFileNames);
                existedFileNames.Add(inFileItem.Name.ToLower(), inFileItem.Name);
            }
            InFiles.Add(inFileItem);
            string[] context = null;
            try {
                context = File.ReadAllLines(inFileItem.LocalPath, Encoding.UTF8);
            } catch (Exception ex) {
                nmProjInfoCls.AddToLog("LoadFromAcfgFile. Входной файл не найден: " + inFileItem.LocalPath, ex, true);
            }

            // выходной файл
            var outFileItem = new nmDataFileInfo();
            outFileItem.ID = projInfo.IdNew();
            outFileItem.LocalPath = outFileFullPath;
            outFileItem.Name = Path.GetFileNameWithoutExtension(outFileItem.LocalPath);
            if (existedFileNames.ContainsKey(outFileItem.Name.ToLower())) {
                outFileItem.Name = nmProjInfoCls.GenerateUniqueName(outFileItem.Name, existedFileNames);
                existedFileNames.Add(outFileItem.Name.ToLower(), outFileItem.Name);
            }
            OutFiles.Add(outFileItem);

            // The first Count minus Outputs parameters are inputs and the rest are outputs.
            // Example: 5 parameters with Outputs 2 give inputs at 0..2 with line numbers 0..2, and
            // outputs at 3..4 with line numbers 0 and 1, because FirstOutPos is 3. A Parameter
            // without a Name gets "in" or "out" followed by its 1-based position.
            int cnt = 0;
            int FirstOutPos = par.Count() - cnt4approx;
            foreach (var xndParam in par) {
                bool isInFile = cnt < (par.Count() - cnt4approx);
                var parNewItem = new nmFileParamInfo();
                parNewItem.Name = xndParam.GetAttributeString("Name", (isInFile ? "in" : "out") + (cnt + 1));
                if (existedParamNames.ContainsKey(parNewItem.Name.ToLower())) {
                    parNewItem.Name = nmProjInfoCls.GenerateUniqueName(parNewItem.Name, existedParamNames);
                    existedParamNames.Add(parNewItem.Name.ToLower(), parNewItem.Name);
                }

                parNewItem.FieldNumber = 0;
                if (isInFile) {
                    if (context == null) {
                        // When the generated input file could not be read, every input parameter
                        // gets Length 10 and Precision 6.
                        parNewItem.Format.Length = 10;
                        parNewItem.Format.Precision = 6;
                    } else {
                        // Line cnt of the generated input file must hold a bracketed "min;max"
                        // range. Example: "x [0.5;12.25]" splits into "x " and "0.5;12.25", then
                        // into "0.5" and "12.25". frnumlen is the larger index of the point in the
                        // two bounds, here 2; it is -1 when neither bound has a point.
                        string[] interval = context[cnt].Split("[]".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        interval = interval[1].Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                        try {
                            var lblen = interval[0].Length; // Min.Length
                            var ublen = interval[1].Length; // Max.Length
                            int i1 = interval[0].IndexOf(".");
                            int i2 = interval[1].IndexOf(".");
                            int frnumlen = (i1 > i2) ? i1 : i2;

                            var low = Convert.ToDouble(interval[0]);
                            var max = Convert.ToDouble(interval[1]);
                            // Resolution is a hundredth of the range: (12.25 - 0.5) / 100 =
                            // 0.1175. Precision is the number of characters after the point in its
                            // nmVariantHelper.F17 text, and Length is frnumlen plus Precision plus
                            // 1 for the point. A failure here falls back to 10 and 6.
                            var resolution = (max - low) / 100.0;
                            var strResolution = resolution.ToString(nmVariantHelper.F17);
                            int i3 = strResolution.IndexOf(".");
                            parNewItem.Format.Precision = strResolution.Length - i3 - 1;
                            parNewItem.Format.Length = frnumlen + parNewItem.Format.Precision + 1;
                        } catch (Exception ex) {
                            nmProjInfoCls.AddToLog("LoadFromAcfgFile. Что-то не сложилось. Возможно, некорректный файл, или его подменили, или формат файла изменился. Будет инициализация по умолчанию.", ex, true);
                            parNewItem.Format.Length = 10;
                            parNewItem.Format.Precision = 6;
                        }
                    }
                }
                parNewItem.Format.FormatType = nmFileParamFormatType.Float;
                parNewItem.ID = projInfo.IdNew();
                // Output line numbers restart at 0 in the output file, while input line numbers
                // equal their position, so each parameter's line matches the generated file line
                // it was read from.
                parNewItem.LineNumber = cnt - (isInFile ? 0 : FirstOutPos);
                parNewItem.PosType = nmFileParamPosType.Free;
                parNewItem.Separator = " ";
                parNewItem.Type = isInFile ? nmFileParamType.In : nmFileParamType.Out;
                if (isInFile) {
                    InFiles[0].Params.Add(parNewItem);
                } else {
                    OutFiles[0].Params.Add(parNewItem);
                }
                ++cnt;
            }

            return this;
        }

        /// <summary>
        /// Builds lower-case-keyed maps of every model, file and parameter name in the project,
        /// each value the original spelling. Dictionary.Add throws ArgumentException if two items
        /// of one kind share a name that differs only in letter case, or not at all.
        /// </summary>
        private static void CollectNamedModelItems(nmProjInfoCls projInfo, out Dictionary<string, string> modelNames, out Dictionary<string, string> fileNames, out Dictionary<string, string> paramNames) {
            modelNames = new Dictionary<string, string>();
            fileNames = new Dictionary<string, string>();
            paramNames = new Dictionary<string, string>();

            foreach (var model in projInfo.Models) {
                modelNames.Add(model.Name.ToLower(), model.Name);
                foreach (var fileInput in model.InFiles) {
                    fileNames.Add(fileInput.Name.ToLower(), fileInput.Name);
                    foreach (var paramInput in fileInput.Params) {
                        paramNames.Add(paramInput.Name.ToLower(), paramInput.Name);
                    }
                }
                foreach (var fileOutput in model.OutFiles) {
                    fileNames.Add(fileOutput.Name.ToLower(), fileOutput.Name);
                    foreach (var paramOutput in fileOutput.Params) {
                        paramNames.Add(paramOutput.Name.ToLower(), paramOutput.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same default file path as SaveToMxmlFile. It expects a root element named
        /// "model", and passes the file's directory to FromXml so that a stored file name is
        /// rebuilt into a full LocalPath.
        /// </summary>
        public nmModelInfo LoadFromMxmlFile(string path = null) {
            if (string.IsNullOrWhiteSpace(path)) {
                if (string.IsNullOrWhiteSpace(LocalPath)) {
                    throw new Exception("Сan't save in xml because the path is not specified in the argument or in the model");
                }
                path = LocalPath.Replace('.', '_') + ".mxml";
            }
            var xdoc = XDocument.Load(path);
            return FromXml(xdoc.Element(DefaultXmlName), Path.GetDirectoryName(path));
        }

        /// <summary>
        /// Appended to the run keys by TestRun for non-standard models when the run-for-user flag
        /// is set.
        /// </summary>
        private static string _lornetroRunForUserKey = "/iosorunforuser";

        /// <summary>
        /// Standard, bash, IronPYTHONModel and Loop models can be opened only through a non-empty
        /// csModelOpenPath custom property. The same holds for Excel, KOMPAS3D and flowVision
        /// models when GetModelProjectPath finds nothing. Every other type, and those three with a
        /// project path, return true. The &amp;&amp; operators bind before ||, which gives this
        /// grouping.
        /// </summary>
        public bool CanOpen() {
            var modelTypeGuid = this.ModelTypeGuid;
            var pathIn = GetModelProjectPath();
            if (
                nmModelTypeGuides.standartModel == modelTypeGuid ||
                nmModelTypeGuides.bashModel == modelTypeGuid ||
                nmModelTypeGuides.IronPYTHONModel == modelTypeGuid ||
                nmModelTypeGuides.Loop == modelTypeGuid ||
                nmModelTypeGuides.mcrsftExcelModel == modelTypeGuid && string.IsNullOrEmpty(pathIn) ||
                (nmModelTypeGuides.KOMPAS3DModel == modelTypeGuid || nmModelTypeGuides.flowVisionModel == modelTypeGuid) && string.IsNullOrEmpty(pathIn)
                ) {
                CustomProperty cPropApiPath;
                if (this.CustomProperties.TryGetValue(nmCustomPropertiesNames.csModelOpenPath, out cPropApiPath)) {
                    if (!string.IsNullOrEmpty(cPropApiPath.value)) 
                        return true;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the three known run types to their localized captions. Any other value raises the
        /// assert log and returns "ERROR!".
        /// </summary>
        public static string GetExeRunTypeName(nmFileExeRunType exeRunType) {
            switch (exeRunType) {
                case nmFileExeRunType.AlreadyRuning:
                    return nmMUI.nmMUISupport.cs_nmProjSettings_dlgModelNew_cmbModelExeRunType_Item0;
                case nmFileExeRunType.RunToEveryCall:
                    return nmMUI.nmMUISupport.cs_nmProjSettings_dlgModelNew_cmbModelExeRunType_Item1;
                case nmFileExeRunType.RunToFirstCall:
                    return nmMUI.nmMUISupport.cs_nmProjSettings_dlgModelNew_cmbModelExeRunType_Item2;
                default:
                    nmProjInfoCls.AddToLogAssertIf("GetExeRunTypeName. Неизвестный элемент в перечислении nmFileExeRunType: " + (int)exeRunType, true);
                    return "ERROR!";
            }
        }

        public string ExeTypeName {
            get {
                return GetExeRunTypeName(ExeRunType);
            }
        }
    }
}
