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
        report = 3
    }

    public enum data_format
    {
        double_type = 0,
        string_type = 1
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
        Group = 6 // a folder node of the template tree
    }

    [Serializable]
    public enum nmCPUType
    {
        ctMaster = 0,
        ctSlave = 1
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
        c3d = 6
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
        Picture = gpPicture, gtPicture = gpPicture, Radar = gpRadar, gtRadar = gpRadar // The same values under the names that nmGraphs uses.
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
        Lotsman = 2
    }
    public enum PlmTableModes
    {
        None = 0,
        Plm = 1,
        PlmIoso = 2,
        PlmIosoVals = 3,
        PlmIosoValsEdit = 4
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
        ShowList
    }
    [Serializable, DefaultValueAttribute(nmCrashInfoUnknownShowType.Show)]
    public enum nmCrashInfoUnknownShowType
    {
        Hide,
        Show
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
        Terminal = RunToEveryCall // The same values under the names that other callers use.
    }

    /// <summary>
    /// The zero value here is OutputDataFileUnlocking, although the attribute names
    /// ProcessTermination.
    /// </summary>
    [Serializable, DefaultValueAttribute(nmModelCompletionSign.ProcessTermination)]
    public enum nmModelCompletionSign
    {
        OutputDataFileUnlocking,
        ProcessTermination
    }

    [Serializable, DefaultValueAttribute(nmFileType.In)]
    public enum nmFileType
    {
        In,
        Out,
        Transfer
    }
    [Serializable, DefaultValueAttribute(nmFileParamFormatType.String)]
    public enum nmFileParamFormatType
    {
        Integer,
        Float,
        Exponential,
        String,
        NotSpecified, // no format type set
        Double = Float // The same value under the name that the SDS converter uses.
    }
    [Serializable, DefaultValueAttribute(nmFileParamLinkType.Free)]
    public enum nmFileParamLinkType
    {
        Free,
        File,
        None = Free // The same values under the names that other callers use.
    }
    [Serializable, DefaultValueAttribute(nmFileParamPosType.Free)]
    public enum nmFileParamPosType   
    {
        Free,
        Fixed,
        Zero = Free // The same values under the names that other callers use.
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
        Double = Real // The same values under the names that nmGraphs uses.
    }

    [Serializable, DefaultValueAttribute(nmFileDeploymentType.fdtFile)]
    public enum nmFileDeploymentType
    {
        fdtFile,
        fdtFolder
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
        Text = dftStandart // The same values under the names that other callers use.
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
        rcvpGraph
    }
    [Serializable, DefaultValueAttribute(nmInTaskParamType.Independent)]
    public enum nmInTaskParamType
    {
        Independent,
        Dependent,
        VariableParam = Independent, DoubleBounded = Independent, Value = Independent, Formula = Dependent, // The same values under the names that other callers use.
        CaptionOnly = 2 // a parameter shown by its caption only (nmGraphs)
    }
    [Serializable, DefaultValueAttribute(nmOutTaskParamType.Uncontrolled)]
    public enum nmOutTaskParamType
    {
        Uncontrolled,
        Maximized,
        Minimized,
        NoType = Uncontrolled, None = Uncontrolled, NoneValue = Uncontrolled, Maximize = Maximized, Minimize = Minimized, // The same values under the names that other callers use.
        Unknowm = Uncontrolled, Hide = Uncontrolled, MINMAX = Uncontrolled, nmOTPTObservable = Uncontrolled, PrognosisType = Uncontrolled, Max = Maximized, nmOTPTMaximin = Maximized, nmOTPTMinimax = Minimized // The same values under the names that nmGraphs uses.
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
        LimNone = Unlimited, Upper = MaxLimited, Lower = MinLimited, Double = MinMaxLimited // The same values under the names that nmGraphs uses.
    }
    [DefaultValueAttribute(nmTaskParamType.In)]
    public enum nmTaskParamType
    {
        In,
        Out,
        Synthetic
    }

    [Serializable, DefaultValueAttribute(nmTaskParamLimitType.Unlimited)]
    public enum nmTaskParamLimitType
    {
        Unlimited,
        MaxLimited,
        MinLimited,
        MinMaxLimited,
        NotLimited = Unlimited, NoneValue = Unlimited // The same values under the names that other callers use.
    }

    [Serializable, DefaultValueAttribute(nmSyntheticTaskParamType.Uncontrolled)]
    public enum nmSyntheticTaskParamType
    {
        Uncontrolled,
        Maximized,
        Minimized,
        None = Uncontrolled, NoneValue = Uncontrolled, // The same values under the names that other callers use.
        Unknowm = Uncontrolled, Hide = Uncontrolled, COEFF = Uncontrolled, nmSTPTObservable = Uncontrolled, Prognosis = Uncontrolled, Max = Maximized, nmSTPTMaximin = Maximized, nmSTPTMinimax = Minimized // The same values under the names that nmGraphs uses.
    }

    [Serializable, DefaultValueAttribute(nmSyntheticTaskParamLimitType.Unlimited)]
    public enum nmSyntheticTaskParamLimitType
    {
        Unlimited,
        MaxLimited,
        MinLimited,
        MinMaxLimited,
        NoneValue = Unlimited, // The same values under the names that other callers use.
        LimNone = Unlimited, Upper = MaxLimited, Lower = MinLimited, Double = MinMaxLimited // The same values under the names that nmGraphs uses.
    }
    [Serializable, DefaultValueAttribute(nmTaskInitialPointState.NonCaclulated)]
    public enum nmTaskInitialPointState
    {
        /// <summary>
        /// NonCaclulated is both the zero value and the attribute default, so a fresh field and the
        /// attribute agree.
        /// </summary>
        NonCaclulated,
        Caclulated
    }

    /// <summary>
    /// The zero value is ssSOPM, while the attribute names ssHTML.
    /// </summary>
    [Serializable, DefaultValueAttribute(nmSnapshotType.ssHTML)]
    public enum nmSnapshotType
    {
        ssSOPM,
        ssHTML
    }

    [Serializable, DefaultValueAttribute(nmProjDataExchangeType.Automatic)]
    public enum nmProjDataExchangeType
    {
        Automatic, 
        Manual,
        OPTIMAWEB, // exchange through the web service, not through files
        BASIC = Automatic // the file exchange under the name that ProjInfoDirConverter uses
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
        rctInfo
    }

    [DefaultValueAttribute(nmGraphDataSetType.Undefined)]
    public enum nmGraphDataSetType
    {
        Undefined = 0,
        ParetoSet = 1,
        ObjectiveImprovement = 2,
        History = 3,
        Protocol = History, // The same values under the names that other callers use.
        dstNoDefinition = Undefined, Fixed = Undefined, dstPareto = ParetoSet, PARETO = ParetoSet, All = ParetoSet, dstObjImpr = ObjectiveImprovement, dstHistory = History, EQUAL_TIME = History, ParetoFilteredMarked = History // The same values under the names that nmGraphs uses.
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
        ModelFileOutArray
    }

    public enum nmProjInfoLockType
    {
        CoreCalcProtocolChange,
        GuiCalcProtocolLoad,
        Lock_CanUse, GraphCtr // Kinds that nmGraphs names; the locker knows only the two above.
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
        Selective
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
