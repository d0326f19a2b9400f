using nmOptimizerLib;
using nmShared;
using nmSharedConst;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace nmProjInfo
{
    public enum object_type
    {
        unknown = 0,
        input = 1,
        output = 2,
        report = 3,
        level_0 = input, level_1 = output // The same values under the names that nmProjSettings uses.
    }

    public enum data_format
    {
        double_type = 0,
        string_type = 1,
        tb_none = 2 // Values that nmProjSettings uses.
    }

    /// <summary>
    /// Value type; a default instance has Line, Column and SelectionLength at zero and objCurrent
    /// null.
    /// </summary>
    public struct nmProjSettingsViewInfo
    {
        public int Line;
        public int Column;
        public int SelectionLength;
        public nmProjInfoElemIndex ElemIndex;
        public object objCurrent;
    }
    public struct nmTaskSettingsViewInfo
    {
        public object objCurrent;
    }

    /// <summary>
    /// Serializable enum with implicit values: inserting or reordering members renumbers them and
    /// changes what any stored number maps to.
    /// </summary>
    [Serializable]
    public enum iosoProjTemplateType
    {
        None = 0,
        Project = 1,
        Models = 2,
        ExeFile = 3,
        InputFile = 4,
        OutputFile = 5,
        Group = 6, // a folder node of the template tree
        standart = 10, All = standart, standard2 = 11, standard2MultiSolve = 12, CAEOne = 13, OptiSpace = 14, ittConnection = 15,
        ittNone = None, Default = None, lornetroProject = Project, frmNuMetaDox = Project, TaskSet = Models, nmModelInfo = Models, ittModel = Models, Server = Models, prjTemplateTypeAgent = Models, ProcFile = ExeFile, nmFileExeInfo = ExeFile, ittStartupParams = ExeFile, DataIn = InputFile, nmDataFileInfoDatIn = InputFile, ittInput = InputFile, DataOut = OutputFile, nmDataFileInfoDatOut = OutputFile, ittOutput = OutputFile, plm = Group, nmptxtMixed = standart // The same values under the names that nmProjSettings uses.
    }

    [Serializable]
    public enum nmCPUType
    {
        ctMaster = 0,
        ctSlave = 1,
        nmCPULocal = ctMaster, eWin = ctMaster, nmCPUTypeClient = ctSlave // The same values under the names that nmMain uses.
    }

    [Serializable, DefaultValueAttribute(nmCPUType.ctMaster)]
    public enum nmProjectFilesDeploymentType
    {
        pfdtNotRequired,
        pfdtAllProjectFiles,
        pfdtAllProjectFolder
    }

    /// <summary>
    /// Values are explicit, so not_used stays 0 and the others keep their numbers regardless of
    /// member order.
    /// </summary>
    public enum geometry_formats
    {
        not_used = 0,
        vrlm = 1,
        parasolid = 2,
        step = 3,
        iges = 4,
        stl = 5,
        c3d = 6,
        required_format = not_used // The name that nmMain uses: the format the model asks for itself (the default 0).
    }
    [Serializable]
    public enum nmLabelType
    {
        Hidden = 0,
        Simple = 1
    }

    [Serializable]
    public enum nmLineType
    {
        Hidden = 0,
        Solid = 1,
        Dash = 2,
        Point = 3,
        PointDash = 4,
        PointDashPoint = 5,
        ltNone = Hidden, nmLTNone = Hidden, LINE_NONE = Hidden, Clear = Hidden, Dashed = Dash, Dotted = Point, FineDashed = PointDash, FineDotted = PointDashPoint // The same values under the names that nmGraphs uses.
        , None = Hidden, Transparent = Hidden, DashDot = PointDash, DashDotDot = PointDashPoint, ltSolid = Solid, ltDash = Dash, ltDashDot = PointDash // The names that SelteRex uses.
    }

    [Serializable]
    public enum nmPointMarkerType
    {
        Hidden = 0,
        Solid = 1
    }

    public enum GraphType
    {
        gpXYPlot = 0,
        gpHistogramPlot = 1,
        gpMatrix = 2,
        gpCriter = 3,
        gpPicture = 4,
        gpRadar = 5,
        nmGTNone = -1,
        XY = gpXYPlot, gtXYChart = gpXYPlot, nmgt_XYPlot = gpXYPlot, Grid_Params = gpXYPlot,
        Histogram = gpHistogramPlot, gtHistogram = gpHistogramPlot, nmgt_HistogramPlot = gpHistogramPlot, nmGTHistPlot = gpHistogramPlot,
        Matrix = gpMatrix, gtMatrix = gpMatrix, Grid_Matrix = gpMatrix,
        Criteria = gpCriter, Criterium = gpCriter, gtCriteries = gpCriter, nmgt_Criteries = gpCriter,
        Picture = gpPicture, gtPicture = gpPicture, Radar = gpRadar, gtRadar = gpRadar, // The same values under the names that nmGraphs uses.
        gt100AChart = gpXYPlot, gt2Matrix = gpMatrix, // The names that nmParamStudies uses.
        XYGraph = gpXYPlot, eXYData = gpXYPlot, Histogramma = gpHistogramPlot, eHistData = gpHistogramPlot, Criteries = gpCriter, eCritData = gpCriter, // The same values under the names that nmMain uses.
        grtSection = 6, grtSectionXY = 7, grtDTO = 8 // Kinds that nmMain names; nothing draws them.
    }
    public enum GraphAxisType
    {
        gatLeft = 0,
        gatDown = 1,
        gatRight = 2,
        gatUp = 3
    }
    public enum PlmTypes
    {
        None = 0,
        Universal = 1,
        Lotsman = 2,
        Unknown = None, // The name that nmMain uses.
        Kompas = 3, ModelOptions = 4, // Kinds that nmMain names.
        NotUsed = None, StandardJson = Universal // The names that 034 uses (no PLM; the JSON exchange of /PLM).
    }
    public enum PlmTableModes
    {
        None = 0,
        Plm = 1,
        PlmIoso = 2,
        PlmIosoVals = 3,
        PlmIosoValsEdit = 4,
        PlmTableDone = PlmIoso, // The names that nmTaskSetting uses.
        StartAndEnd = PlmIoso, Vals = Plm, nmplmParamStudy = PlmIosoVals // The names that nmProtocol and nmParamStudies use.
    }
    public enum nmMarkAbnormalPoint
    {
        Confirm = 0,
        MarkAndContinue = 1
    }

    public delegate void EventHandler_ModifyCurrentTask(nmTaskModifyType modifyType);

    // TDM CriteriaCalculationDialog
    public enum CrtiteriaMinMax
    {
        Min = 0,
        Max = 1
    }

    #region nmParaLib
    [Serializable]
    public enum iosoModelCalculationState
    {
        None,
        Cached,
        Started,
        Finished
    }

    /// <summary>
    /// DefaultValueAttribute is metadata only: an unassigned field of this type is still HideAll,
    /// the zero member, not ShowList.
    /// </summary>
    [Serializable, DefaultValueAttribute(nmCrashInfoShowType.ShowList)]
    public enum nmCrashInfoShowType
    {
        HideAll,
        ShowAll,
        ShowList,
        eHideAll = HideAll, siNothing = HideAll, eShowAll = ShowAll, siAll = ShowAll, eShowListed = ShowList, siList = ShowList // The same values under the names that nmMain uses.
    }
    [Serializable, DefaultValueAttribute(nmCrashInfoUnknownShowType.Show)]
    public enum nmCrashInfoUnknownShowType
    {
        Hide,
        Show,
        eHideAll = Hide, siUnknownHide = Hide, eShowAll = Show, siUnknownShow = Show // The same values under the names that nmMain uses.
    }

    /// <summary>
    /// Likewise default(nmFileExeRunType) is AlreadyRuning; RunToFirstCall is only the default
    /// declared to tools that read the attribute.
    /// </summary>
    [Serializable, DefaultValueAttribute(nmFileExeRunType.RunToFirstCall)]
    public enum nmFileExeRunType
    {
        AlreadyRuning,
        RunToEveryCall,
        RunToFirstCall,
        Terminal = RunToEveryCall, nmExeRunCommand = RunToEveryCall, // The same values under the names that other callers use.
        exrtCMD = RunToEveryCall, CosoleIO = RunToEveryCall, Local = RunToEveryCall, LocalFile = RunToEveryCall, OnFiles = RunToEveryCall, ExeOuter = RunToEveryCall, nmfertVisualStandart = RunToEveryCall, exrtCMDT = RunToFirstCall, ExeInner = RunToFirstCall, nmctNeedUserLogon = RunToFirstCall, manWaitSaveFiles = AlreadyRuning // The same values under the names that nmProjSettings uses.
        , nmFileExeRunTypeRemote = RunToEveryCall, Script = RunToEveryCall // The names that nmMain uses.
    }

    /// <summary>
    /// The zero value here is OutputDataFileUnlocking, although the attribute names
    /// ProcessTermination.
    /// </summary>
    [Serializable, DefaultValueAttribute(nmModelCompletionSign.ProcessTermination)]
    public enum nmModelCompletionSign
    {
        OutputDataFileUnlocking,
        ProcessTermination,
        manuallyly = 2,
        waitAllFilesClosed = OutputDataFileUnlocking, ContinuationIfMessage = ProcessTermination, // The same values under the names that nmProjSettings uses.
        nmComplWaitingFiles = OutputDataFileUnlocking, None = OutputDataFileUnlocking, // The names that nmMain uses.
        Signed = 3 // The name that nmMain uses: a completion signed by the model; no other member means it.
    }

    [Serializable, DefaultValueAttribute(nmFileType.In)]
    public enum nmFileType
    {
        In,
        Out,
        Transfer,
        DataFileIn = In, Input = In, nmFILE_IN = In, nmftInputFile = In, vtIn = In, Template = In, DataFileOut = Out, Output = Out, nmFILE_OUT = Out, vtOut = Out, DataFileTransfer = Transfer, nmFILE_TRANSFER = Transfer, Telegram = Transfer // The same values under the names that nmProjSettings uses.
    }
    [Serializable, DefaultValueAttribute(nmFileParamFormatType.String)]
    public enum nmFileParamFormatType
    {
        Integer,
        Float,
        Exponential,
        String,
        NotSpecified, // no format type set
        Double = Float, // The same value under the name that the SDS converter uses.
        MessageToPrj = 10, DateTime = 11, Matrix = 12,
        INTEGER = Integer, Int = Integer, nmFPFT_Int = Integer, nmFileParamFormatTypeInt = Integer, nmFileParamFormatTypeInteger = Integer, nmInteger = Integer, nmTypeInt = Integer, nmfpfInteger = Integer, nppFormatTypeInteger = Integer, Number = Float, Real = Float, fptFloat = Float, nmDouble = Float, nmFPFT_Real = Float, nmFileParamFormatTypeFloat = Float, nmParamFormatFloat = Float, nmTypeFloat = Float, nmfpfReal = Float, nppFormatTypeFloat = Float, prfFloat = Float, tpReal = Float, VALUE = Float, nmFileParamFormatTypeExponential = Exponential, nppFormatTypeExponential = Exponential, Char = String, STRING = String, Text = String, UnicodeString = String, Dat_FormatType_Text = String, ffText = String, fptText = String, fvParamFormatTxt = String, nmFPFT_String = String, nmFileParamFormatTypeStr = String, nmFileParamFormatTypeString = String, nmTypeString = String, nmfpfString = String, nppFormatTypeText = String, paramPredefinedText = String, pformatText = String, prfString = String, text = String, Unknown = NotSpecified, ffUnknown = NotSpecified, prfUnknown = NotSpecified, tpNone = NotSpecified, Flexible = NotSpecified, pformatGeneral = NotSpecified, Const = NotSpecified, ConstFormat = NotSpecified, ffDatetime = DateTime, tpJuliDateTime = DateTime, nmfpftMatrix = Matrix, // The same values under the names that nmProjSettings uses.
        Command = 20, Embedded = 21, FreeText = 22 // The names that nmTaskSetting uses.
        , ArrayLike = Matrix, // The name that SelteRex uses.
        ftSQLRefDate = DateTime, ftFloat0 = Integer // The names that nmParamStudies uses.
    }
    [Serializable, DefaultValueAttribute(nmFileParamLinkType.Free)]
    public enum nmFileParamLinkType
    {
        Free,
        File,
        None = Free, // The same values under the names that other callers use.
        Integrator = 10,
        LINK = File, nmpfltLinksTo = File, nppLinkMake = File, SERVER2SERVER = File, Sql = File, fparamLinkManual = File, nppLinkBreak = Free, nmFileParamLinkTypeNone = Free, Value = Free, LINK_CONSTANT = Free, fvlntIntegrator = Integrator, // The same values under the names that nmProjSettings uses.
        nmfplLinked = File, ReferensFromModelFilesFixedName = File, // The names that nmTaskSetting uses.
        Text = Free // The same values under the names that nmProjSettings uses.
        , ltNone = Free // The name that SelteRex uses.
    }
    [Serializable, DefaultValueAttribute(nmFileParamPosType.Free)]
    public enum nmFileParamPosType   
    {
        Free,
        Fixed,
        Zero = Free, // The same values under the names that other callers use.
        Line = 2, RefPoint = 3, nmFileParamPosTypeAROUNDREFPOINT = RefPoint, // (the last is the name that nmMain uses)
        FixedField = Fixed, nmFileParamPosFixed = Fixed, nmFileParamPosTypeFixed = Fixed, nppFixed = Fixed, fparamPosByChar = Fixed, FileFromPos = Fixed, nmFPPT_ByPosition = Fixed, DELIMITER = Free, FreeField = Free, nmFileParamPosTypeFree = Free, nppDelim = Free, nmfppNameTab = Free, nmFPPT_ByName = Free, fpKey = Free, fppTable = Free, nmPosCustom = Free, nmPosExcelVal = Free, fprNone = Free, FileLine = Line, SpecifyLineNum = Line, fpLine = Line, fppLine = Line, nmfppLineNumber = Line, fppRefPoint = RefPoint, fprRefPoint = RefPoint // The same values under the names that nmProjSettings uses.
    }
    /// <summary>
    /// Implicit order puts Transfer between In and Out, unlike nmFileType where it comes last, so
    /// casting nmFileType.Out to this enum gives Transfer.
    /// </summary>
    [Serializable, DefaultValueAttribute(nmFileParamType.Out)]
    public enum nmFileParamType
    {
        In,
        Transfer,
        Out,
        Real, // compared against by the grid and protocol helpers
        InFile = In, OutParamInDataFile = Transfer, OutFile = Out, // The same values under the names that other callers use.
        Double = Real, // The same values under the names that nmGraphs uses.
        InFileLink = 10, TransferDestination = 11, Const = 12, nmFileParamTypeDef = 13, nmFileParamTypeLabel = 14, Parameter = Transfer, // Parameter: the transfer type under the name dlgParamNew uses
        IN = In, INPUTPARAM = In, INVAR = In, Input = In, SensParam = In, Special = In, Start = In, Variable = In, fparamTypeIn = In, fptInput = In, ftInput = In, fvpIn = In, inParam = In, ioso_in = In, nmFileParamIn = In, nmFileParamTypeIn = In, nmFileParamTypeInCal = In, nmFileParamTypeInParam = In, nmFileParamTypeOther = In, nmInput = In, nmInputParam = In, nmfptInput = In, nmptExternal = In, nppFileIn = In, OUT = Out, OUTVAR = Out, OutFileVar = Out, OutParam = Out, Output = Out, Refer = Out, Reference = Out, Responce = Out, fparamTypeOut = Out, fptOutput = Out, ftOutput = Out, fvpOut = Out, ioso_out = Out, nmFileParamOut = Out, nmFileParamTypeOut = Out, nmFileParamTypeOutCal = Out, nmFileParamTypeOutParam = Out, nmFileParamTypeOutput = Out, nmOutput = Out, nmOutputAvgScalarParam = Out, nmfptOutput = Out, nppFileOut = Out, outParam = Out, Inner = Transfer, TRANSFER = Transfer, TransferParam = Transfer, ftLoopBackTransfer = Transfer, nmFileParamTransfer = Transfer, nmTransfer = Transfer, nmptLinkedFrom = Transfer, fparamTypeInOut = Transfer, nppTransferLink = InFileLink, FILEPARAM = InFileLink, Constant = Const // The same values under the names that nmProjSettings uses.
        , InParam = In, ptIn = In, ptOut = Out, ResultParam = Out, // The names that SelteRex uses.
        tpIn = In // The names that nmParamStudies uses.
    }

    [Serializable, DefaultValueAttribute(nmFileDeploymentType.fdtFile)]
    public enum nmFileDeploymentType
    {
        fdtFile,
        fdtFolder,
        fdtSpesifiedFile = fdtFile // The same values under the names that nmProjSettings uses.
    }

    [Serializable, DefaultValueAttribute(nmDataFileFormat.dftStandart)]
    public enum nmDataFileFormat
    {
        dftStandart,
        dftFVXML,
        dftFLOW3DXML,
        dftStandartXML,
        dftPython,
        dftConnectionAPI,
        Text = dftStandart, // The same values under the names that other callers use.
        Ascii = dftStandart, ParamText = dftStandart, TemplateText = dftStandart, nmDFF_TEXT = dftStandart, nmDataFileAscii = dftStandart, nmDataFileFormatStandart = dftStandart, Cplx = dftStandart, FVXML = dftFVXML, fvDT = dftFVXML, nmDFF_FVDT = dftFVXML, nmDataFileFormatFVXml = dftFVXML, FLOW3D = dftFLOW3DXML, Flow3d = dftFLOW3DXML, nmDataFileFormatFlow3DXml = dftFLOW3DXML, XML = dftStandartXML, Xml = dftStandartXML, iosoXML = dftStandartXML, nmDFF_XML = dftStandartXML, nmDataFileFormatXmlTempl = dftStandartXML, nmDataFileXml = dftStandartXML, dffPythonCodeParser = dftPython, fm_project = dftConnectionAPI, nmDataFileCorbaNative = dftConnectionAPI, // The same values under the names that nmProjSettings uses.
        JSON = 6, Binary = 10, SIMPLE = 11, // Values that nmProjSettings uses (Binary, SIMPLE: formats that no file of this version has).
        OnDemand = 7, Table = 8, Table2D = 9 // Formats that nmMain names.
    }

    #endregion
    #region nmProjInfo
    /// <summary>
    /// default(RestCurVisPresentation) is rcvpTable; the attribute's rcvpTableGraph applies only
    /// where the attribute is read.
    /// </summary>
    [Serializable, DefaultValueAttribute(RestCurVisPresentation.rcvpTableGraph)]
    public enum RestCurVisPresentation
    {
        rcvpTable,
        rcvpTableGraph,
        rcvpGraph,
        grid = rcvpTable, gridAndGraph = rcvpTableGraph, graph = rcvpGraph, // The names that nmParamStudies uses.
        Grid = rcvpTable, PresGrid = rcvpTable, eTable = rcvpTable, GridAndGraph = rcvpTableGraph, PresGridChart = rcvpTableGraph, eTableGraph = rcvpTableGraph, Graph = rcvpGraph, PresChart = rcvpGraph, eGraph = rcvpGraph // The same values under the names that nmMain uses.
    }
    [Serializable, DefaultValueAttribute(nmInTaskParamType.Independent)]
    public enum nmInTaskParamType
    {
        Independent,
        Dependent,
        VariableParam = Independent, DoubleBounded = Independent, Value = Independent, Formula = Dependent, // The same values under the names that other callers use.
        CaptionOnly = 2, // a parameter shown by its caption only (nmGraphs)
        Aggregate = Dependent, // The same values under the names that nmProjSettings uses.
        Math = Dependent, control = Dependent, nmInDependent = Dependent, nmitptIndependent = Independent, VariableLimit = Independent, Predefined = 3 // The names that nmTaskSetting uses.
        , Optimized = Independent // The name that SelteRex uses.
        , nmTaskParamTypeImportant = Independent, Range = Independent, Constant = Predefined // The names that nmMain uses.
    }
    [Serializable, DefaultValueAttribute(nmOutTaskParamType.Uncontrolled)]
    public enum nmOutTaskParamType
    {
        Uncontrolled,
        Maximized,
        Minimized,
        NoType = Uncontrolled, None = Uncontrolled, NoneValue = Uncontrolled, Maximize = Maximized, Minimize = Minimized, // The same values under the names that other callers use.
        Unknowm = Uncontrolled, Hide = Uncontrolled, MINMAX = Uncontrolled, nmOTPTObservable = Uncontrolled, PrognosisType = Uncontrolled, Max = Maximized, nmOTPTMaximin = Maximized, nmOTPTMinimax = Minimized, // The same values under the names that nmGraphs uses.
        tqOutStart = Maximized, tqOutNotExist = Uncontrolled, NotUsed = Uncontrolled, IgnoredParam = Uncontrolled // The names that nmTaskSetting uses.
        , ObjectiveFunc = Minimized, Constraint = 3 // The names that SelteRex uses (no parameter of this model is a constraint).
        , FXSTR = 4 // The name that nmMain uses: a string output, left out of the protocol values; no other member means it.
    }
    /// <summary>
    /// Numbered like nmTaskParamLimitType and nmSyntheticTaskParamLimitType: Unlimited is 0 through
    /// MinMaxLimited at 3.
    /// </summary>
    [Serializable, DefaultValueAttribute(nmOutTaskParamLimitType.Unlimited)]
    public enum nmOutTaskParamLimitType
    {
        Unlimited,
        MaxLimited,
        MinLimited,
        MinMaxLimited,
        NoneLimits = Unlimited, NotLimited = Unlimited, NoneValue = Unlimited, None = Unlimited, NotLess = MinLimited, NotMore = MaxLimited, // The same values under the names that other callers use.
        LimNone = Unlimited, Upper = MaxLimited, Lower = MinLimited, Double = MinMaxLimited, // The same values under the names that nmGraphs uses.
        limitfree = Unlimited, limitedbottom = MinLimited, limitedtop = MaxLimited, limitedbottomtop = MinMaxLimited, nmotpltNoLimits = Unlimited, nmotpltMin = MinLimited, nmotpltMax = MaxLimited, nmotpltMinMax = MinMaxLimited, NotUsed = Unlimited // The names that nmTaskSetting uses.
        , Undefined = Unlimited, BottomLimit = MinLimited, TopLimit = MaxLimited // The names that nmMain uses (BottomLimit | TopLimit gives MinMaxLimited).
    }
    [DefaultValueAttribute(nmTaskParamType.In)]
    public enum nmTaskParamType
    {
        In,
        Out,
        Synthetic,
        nmtptInParam = In, nmtptInput = In, nmtptOutParam = Out, nmtptResponse = Out, nmtptSyntheticParam = Synthetic, nmtptSynthetic = Synthetic // The names that nmTaskSetting uses.
    }

    [Serializable, DefaultValueAttribute(nmTaskParamLimitType.Unlimited)]
    public enum nmTaskParamLimitType
    {
        Unlimited,
        MaxLimited,
        MinLimited,
        MinMaxLimited,
        NotLimited = Unlimited, NoneValue = Unlimited, // The same values under the names that other callers use.
        Top = MaxLimited, Bottom = MinLimited, MinMax = MinMaxLimited, nmtpltMax = MaxLimited, nmtpltMinMax = MinMaxLimited, limited = MinMaxLimited, nmSoft = MinMaxLimited, CheckFixed = MinMaxLimited // The names that nmTaskSetting uses.
    }

    [Serializable, DefaultValueAttribute(nmSyntheticTaskParamType.Uncontrolled)]
    public enum nmSyntheticTaskParamType
    {
        Uncontrolled,
        Maximized,
        Minimized,
        None = Uncontrolled, NoneValue = Uncontrolled, // The same values under the names that other callers use.
        Unknowm = Uncontrolled, Hide = Uncontrolled, COEFF = Uncontrolled, nmSTPTObservable = Uncontrolled, Prognosis = Uncontrolled, Max = Maximized, nmSTPTMaximin = Maximized, nmSTPTMinimax = Minimized, // The same values under the names that nmGraphs uses.
        stqStart = Maximized, stqNotExist = Uncontrolled, NotUsed = Uncontrolled, IgnoredParam = Uncontrolled, stptFreeForAll = Uncontrolled, nmstpltConstantValue = Uncontrolled // The names that nmTaskSetting uses.
        , Constraint = 3 // The name that SelteRex uses (no parameter of this model is a constraint).
        , FXSTR = 4 // The name that nmMain uses: a string parameter, left out of the protocol values; no other member means it.
    }

    [Serializable, DefaultValueAttribute(nmSyntheticTaskParamLimitType.Unlimited)]
    public enum nmSyntheticTaskParamLimitType
    {
        Unlimited,
        MaxLimited,
        MinLimited,
        MinMaxLimited,
        NoneValue = Unlimited, // The same values under the names that other callers use.
        LimNone = Unlimited, Upper = MaxLimited, Lower = MinLimited, Double = MinMaxLimited, // The same values under the names that nmGraphs uses.
        limitfree = Unlimited, limitedbottom = MinLimited, limitedtop = MaxLimited, limitedbottomtop = MinMaxLimited, nmstpltNoLimits = Unlimited, nmstpltMin = MinLimited, nmstpltMax = MaxLimited, nmstpltMinMax = MinMaxLimited, sltpTunPrm = Unlimited, NotUsed = Unlimited // The names that nmTaskSetting uses.
    }
    [Serializable, DefaultValueAttribute(nmTaskInitialPointState.NonCaclulated)]
    public enum nmTaskInitialPointState
    {
        /// <summary>
        /// NonCaclulated is both the zero value and the attribute default, so a fresh field and the
        /// attribute agree.
        /// </summary>
        NonCaclulated,
        Caclulated,
        Current = NonCaclulated, // The same values under the names that nmProjSettings uses.
        Full = Caclulated, TIPSFullCalculatedPoint = Caclulated, nmpsFullPoint = Caclulated, Simple = NonCaclulated, TIPSLinearityPoint = NonCaclulated, nmpsPartialPoint = NonCaclulated // The names that nmTaskSetting uses.
    }

    /// <summary>
    /// The zero value is ssSOPM, while the attribute names ssHTML.
    /// </summary>
    [Serializable, DefaultValueAttribute(nmSnapshotType.ssHTML)]
    public enum nmSnapshotType
    {
        ssSOPM,
        ssHTML,
        nmSnapshot_ORPM = ssSOPM, eRawXML = ssSOPM, nmSnapshot_HTML = ssHTML, nmSnapshotTypeHTML = ssHTML // The same values under the names that nmMain uses.
    }

    [Serializable, DefaultValueAttribute(nmProjDataExchangeType.Automatic)]
    public enum nmProjDataExchangeType
    {
        Automatic, 
        Manual,
        OPTIMAWEB, // exchange through the web service, not through files
        nmProjDataExchangeType_Exchanger = OPTIMAWEB, Resident = OPTIMAWEB, nmMANY_TO_MANY = OPTIMAWEB, ParametricStudy = OPTIMAWEB, // The same value under the names that nmStatus uses.
        FromClient = OPTIMAWEB, EOS = OPTIMAWEB, SelfSubmodel = OPTIMAWEB, Internal = Automatic, // The same values under the names that nmCore uses.
        NO_DATAEXCHANGE = OPTIMAWEB, // The same value under the name that nmStatus uses.
        BASIC = Automatic, // the file exchange under the name that ProjInfoDirConverter uses
        File = Automatic, maReadiosoExchangeFile = Automatic, maWriteiosoExchangeFile = Manual // The same values under the names that nmProjSettings uses.
        , ePROJ = 10, ePOPM = 11, ProtocolOnly = 12, AllData = 13, // The project kinds that SelteRex sets while it builds a project.
        dxRestorePartCurrent = 14 // The names that nmParamStudies uses.
        , EnumDEAutomatic = Automatic, nmPDEAuto = Automatic, nmPDExchangeFileAuto = Automatic, Direct = Automatic, pdSimple = Automatic, pdtInner = Automatic, EnumDEManual = Manual, nmPDEManual = Manual, nmPDExchangeFileManual = Manual, pdStatistic = Manual, pdtExDTPhariable = Manual // The same values under the names that nmMain uses.
        , External = 15, IOSO = 16, PLM = 17, Module = 19, nmLornetroOpen = 20 // Kinds that nmMain names; nothing sets them.
        , OMO = Automatic // The name that nmMain uses for the project whose settings page is the model tree (its setup verbs).
        , nmProjDataExchangeClient = Manual // The name that 034 uses (the manual exchange).
    }

    [Serializable, DefaultValueAttribute(nmGraphResizingMode.Automatic)]
    public enum nmGraphResizingMode
    {
        Automatic,
        Manual,
        Auto = Automatic, nmAutomaticalResizingMode = Automatic, nmgrmAutoAdjust = Automatic, nmManualResizingMode = Manual, nmgrmFixed = Manual // The same values under the names that nmGraphs uses.
    }

    [Serializable, DefaultValueAttribute(ResultCurrentTab.rctPareto)]
    public enum ResultCurrentTab
    {
        rctPareto,
        rctObjImpr,
        rctHistory,
        rctInfo,
        PresParetoInformation = 4, // The Pareto information tab that nmMain names.
        PresNondominated = rctPareto, PresNoWorseThenBase = rctObjImpr, PresAllPnts = rctHistory, PresSummaryInformation = rctInfo // The same values under the names that nmMain uses.
    }

    [DefaultValueAttribute(nmGraphDataSetType.Undefined)]
    public enum nmGraphDataSetType
    {
        Undefined = 0,
        ParetoSet = 1,
        ObjectiveImprovement = 2,
        History = 3,
        Protocol = History, // The same values under the names that other callers use.
        dstNoDefinition = Undefined, Fixed = Undefined, dstPareto = ParetoSet, PARETO = ParetoSet, All = ParetoSet, dstObjImpr = ObjectiveImprovement, dstHistory = History, EQUAL_TIME = History, ParetoFilteredMarked = History, // The same values under the names that nmGraphs uses.
        tarfSimple = Undefined, // The names that nmParamStudies uses.
        eByOrder = History // The name that nmMain uses (points in the order of calculation).
    }

    [Serializable, DefaultValueAttribute(nmColumnFillType.Solid)]
    public enum nmColumnFillType
    {
        None,
        Solid,
        Hatch,
        Gradient,
        HistPlotGradient,
        FILL_NONE = None, nmCFillNone = None, nmNone = None, FILL_SOLID = Solid, nmCFillSolid = Solid, nmSolid = Solid,
        FILL_BY_TEMPLATE = Hatch, nmCFillHatch = Hatch, nmHatch = Hatch // The same values under the names that nmGraphs uses.
    }

    /// <summary>
    /// Serializable with implicit numbering; adding new members at the end keeps the numbers of all
    /// earlier ones.
    /// </summary>
    [Serializable]
    public enum nmProjInfoElemType
    {
        Unknown,
        Proj,
        Model,
        ModelFileExe,
        ModelFileIn,
        ModelFileOut,
        ModelFileInRefPoint,
        ModelFileInParam,
        ModelFileOutParam,
        ModelFileOutRefPoint,
        Task,
        TaskSyntheticParam,
        Parametric,
        ModelFileSafe,
        ModelFileOutArray,
        DataFile = 15, Dataset = 16, DatasetParam = 17,
        Project = Proj, nmProjInfoElemData = Proj, nmProjInfoElemModel = Model, nmProjInfoModel = Model, petModel = Model, nmProjInfoFileExe = ModelFileExe, DataIn = ModelFileIn, nmProjInfoDataFileIn = ModelFileIn, nmProjInfoElemInputFile = ModelFileIn, pietInFile = ModelFileIn, DataOut = ModelFileOut, OutFile = ModelFileOut, nmProjInfoDataFileOut = ModelFileOut, nmProjInfoElemOutputFile = ModelFileOut, pietOutFile = ModelFileOut, PI_PARAM = ModelFileInParam, etFileParam = ModelFileInParam, nmProjInfoParamIn = ModelFileInParam, nmpieFileParam = ModelFileInParam, ModelParam = ModelFileInParam, etFileParamOut = ModelFileOutParam, nmProjInfoParamOut = ModelFileOutParam, PI_RP = ModelFileInRefPoint, Reference = ModelFileInRefPoint, PI_OUTRP = ModelFileOutRefPoint, nmProjInfoDataFileSafe = ModelFileSafe, pietUnknown = Unknown, Template = Unknown, petDataFile = DataFile, nmProjInfoElemFile = DataFile, SrcFile = ModelFileIn, DstFile = ModelFileOut, // The same values under the names that nmProjSettings uses.
        FileParam = ModelFileInParam, // The names that nmTaskSetting uses.
        FILE_PARAM = ModelFileInParam, Param = ModelFileInParam, ModelArray = ModelFileOutArray, // The same values under the names that nmProjSettings uses.
        PrgRun = ModelFileExe, LevelModel = Model, ModFile = Model, // The same values under the names that nmMain uses.
        PrgDllRun = 18, PrgScriptRun = 19, LevelModelAnalysis = 20 // Kinds that nmMain names beside the ones above; nothing sets them.
    }

    public enum nmProjInfoLockType
    {
        CoreCalcProtocolChange,
        GuiCalcProtocolLoad,
        Lock_CanUse = GuiCalcProtocolLoad, GraphCtr = GuiCalcProtocolLoad, // The names that nmGraphs uses (painting reads the protocol).
        nmpilOther = GuiCalcProtocolLoad, Calculate = CoreCalcProtocolChange, // The names that nmParamStudies and nmProtocol use (nmProtocol deletes protocol rows).
        LOCK_PROJ_OTHER = nmpilOther, nm_LockRead = GuiCalcProtocolLoad, Notifications = 7, Write = 8, stateLock = 9 // Kinds that nmMain names; the locker knows only the first two.
        , AllLocks = CoreCalcProtocolChange // The name that 034 uses to change a protocol.
    }

    /// <summary>
    /// default_value is both the zero member and the attribute default; not_set is last, at 5.
    /// </summary>
    [Serializable,DefaultValueAttribute(RadarRequirementSource.default_value)]
    public enum RadarRequirementSource
    {
        default_value,
        current_marker,
        current_value,
        PLM,
        user,
        not_set,
        Default = default_value, ResultsProfiles = default_value, Mark = current_marker, Marker = current_marker,
        Current = current_value, SelectedPoint = current_value, Plm = PLM, User = user // The same values under the names that nmGraphs uses.
    }
    #endregion


    #region nmProgram

    [DefaultValueAttribute(StatusShowUiType.None)]
    public enum StatusShowUiType
    {
        None,
        Parametric,
        OptimManual,
        OptimAuto,
        Selective,
        UNDEFINED = None, Planing = None, AS_RESULT = Parametric, ParamDevAnalysis = Parametric, ParamStudio = Parametric, tpParametric = Parametric, SHOW_PARAMETRIC_TASK_STATUS = Parametric,
        StudyParametric1 = OptimAuto, SHOW_CP_STATUS = OptimAuto, tpProject = OptimAuto, StudyParametric2 = OptimManual, tpDynamicModel = OptimManual, SelectiveCalc = Selective, tpCalc = Selective, Queue = Selective // The same values under the names that nmMain uses.
        , NotSet = None, OnParam = Parametric, OnTask = OptimAuto, OnManual = OptimManual, OnPath = OptimManual // The same values under the names that nmStatus uses.
    }

    #endregion

}

namespace nmProjInfo
{
    /// <summary>
    /// Value type: assigning or passing it copies all fields; CoreId starts null and the counts at
    /// zero.
    /// </summary>
    public struct iosoCachedCommonInfo
    {
        public string CoreId;
        public bool isTask;
        public int CaclulatedCount;
    }
        public struct iosoCachedCallInfo
    {
        public int Index;
        public int Core;
    }
}
