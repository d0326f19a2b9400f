/*
 * Defines the enumerations used for graph kinds, file and parameter roles, task limits, drawing
 * styles and project element kinds. Every member has an explicit number, so reordering a list does
 * not change its values, and a field left unset holds the member numbered 0.
 */
using System;

namespace nmProjInfo
{
    /// <summary>
    /// Not marked Serializable, unlike most enums here; an unset value is gpXYPlot.
    /// </summary>
    public enum GraphType
    {
        gpXYPlot = 0,
        gpHistogramPlot = 1,
        gpMatrix = 2,
        gpCriter = 3,
        gpPicture = 4,
        gpRadar = 5
    }

    /// <summary>
    /// None is 0, so an unset field means no table mode.
    /// </summary>
    public enum PlmTableModes
    {
        None = 0,
        Plm = 1,
        PlmIoso = 2,
        PlmIosoVals = 3
    }

    public enum PlmTypes
    {
        None = 0,
        Universal = 1,
        Lotsman = 2
    }

    /// <summary>
    /// not_set is 5, not 0: a default-initialized value reads as default_value, so not_set only
    /// appears where code assigns it explicitly.
    /// </summary>
    [Serializable]
    public enum RadarRequirementSource
    {
        default_value = 0,
        current_marker = 1,
        current_value = 2,
        PLM = 3,
        user = 4,
        not_set = 5
    }

    [Serializable]
    public enum RestCurVisPresentation
    {
        rcvpTable = 0,
        rcvpTableGraph = 1,
        rcvpGraph = 2
    }

    [Serializable]
    public enum ResultCurrentTab
    {
        rctPareto = 0,
        rctObjImpr = 1,
        rctHistory = 2,
        rctInfo = 3
    }

    public enum StatusShowUiType
    {
        None = 0,
        Parametric = 1,
        OptimManual = 2,
        OptimAuto = 3,
        Selective = 4
    }

    /// <summary>
    /// not_used is 0, so a fresh value means no geometry format is chosen.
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
    public enum iosoModelCalculationState
    {
        None = 0,
        Cached = 1,
        Started = 2,
        Finished = 3
    }

    [Serializable]
    public enum iosoProjTemplateType
    {
        None = 0,
        Project = 1,
        Models = 2,
        ExeFile = 3,
        InputFile = 4,
        OutputFile = 5
    }

    [Serializable]
    public enum nmCPUType
    {
        ctMaster = 0,
        ctSlave = 1
    }

    [Serializable]
    public enum nmColumnFillType
    {
        None = 0,
        Solid = 1,
        Hatch = 2,
        Gradient = 3,
        HistPlotGradient = 4
    }

    [Serializable]
    public enum nmCrashInfoShowType
    {
        HideAll = 0,
        ShowAll = 1,
        ShowList = 2
    }

    [Serializable]
    public enum nmCrashInfoUnknownShowType
    {
        Hide = 0,
        Show = 1
    }

    [Serializable]
    public enum nmDataFileFormat
    {
        dftStandart = 0,
        dftFVXML = 1,
        dftFLOW3DXML = 2,
        dftStandartXML = 3,
        dftPython = 4,
        dftConnectionAPI = 5
    }

    [Serializable]
    public enum nmFileDeploymentType
    {
        fdtFile = 0,
        fdtFolder = 1
    }

    /// <summary>
    /// An unset value is AlreadyRuning, the member numbered 0.
    /// </summary>
    [Serializable]
    public enum nmFileExeRunType
    {
        AlreadyRuning = 0,
        RunToEveryCall = 1,
        RunToFirstCall = 2
    }

    /// <summary>
    /// Integer is 0, so an unset value selects the Integer format.
    /// </summary>
    [Serializable]
    public enum nmFileParamFormatType
    {
        Integer = 0,
        Float = 1,
        Exponential = 2,
        String = 3
    }

    [Serializable]
    public enum nmFileParamLinkType
    {
        Free = 0,
        File = 1
    }

    [Serializable]
    public enum nmFileParamPosType
    {
        Free = 0,
        Fixed = 1
    }

    /// <summary>
    /// The order differs from nmFileType: here Transfer is 1 and Out is 2, so casting one type to
    /// the other by number turns Transfer into Out and Out into Transfer.
    /// </summary>
    [Serializable]
    public enum nmFileParamType
    {
        In = 0,
        Transfer = 1,
        Out = 2
    }

    [Serializable]
    public enum nmFileType
    {
        In = 0,
        Out = 1,
        Transfer = 2
    }

    public enum nmGraphDataSetType
    {
        Undefined = 0,
        ParetoSet = 1,
        ObjectiveImprovement = 2,
        History = 3
    }

    [Serializable]
    public enum nmGraphResizingMode
    {
        Automatic = 0,
        Manual = 1
    }

    [Serializable]
    public enum nmInTaskParamType
    {
        Independent = 0,
        Dependent = 1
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
        PointDashPoint = 5
    }

    /// <summary>
    /// Not marked Serializable; an unset value is Confirm.
    /// </summary>
    public enum nmMarkAbnormalPoint
    {
        Confirm = 0,
        MarkAndContinue = 1
    }

    [Serializable]
    public enum nmModelCompletionSign
    {
        OutputDataFileUnlocking = 0,
        ProcessTermination = 1
    }

    /// <summary>
    /// Same four members and values as nmSyntheticTaskParamLimitType and nmTaskParamLimitType.
    /// MinMaxLimited (3) equals MaxLimited | MinLimited (1 | 2), but no Flags attribute is set, so
    /// it is a value of its own rather than a declared combination.
    /// </summary>
    [Serializable]
    public enum nmOutTaskParamLimitType
    {
        Unlimited = 0,
        MaxLimited = 1,
        MinLimited = 2,
        MinMaxLimited = 3
    }

    /// <summary>
    /// Matches nmSyntheticTaskParamType member for member, with Uncontrolled as 0.
    /// </summary>
    [Serializable]
    public enum nmOutTaskParamType
    {
        Uncontrolled = 0,
        Maximized = 1,
        Minimized = 2
    }

    [Serializable]
    public enum nmPointMarkerType
    {
        Hidden = 0,
        Solid = 1
    }

    [Serializable]
    public enum nmProjDataExchangeType
    {
        Automatic = 0,
        Manual = 1
    }

    /// <summary>
    /// Unknown is 0 for unset values; ModelFileSafe takes 13 after Parametric instead of sitting
    /// beside the other ModelFile members.
    /// </summary>
    [Serializable]
    public enum nmProjInfoElemType
    {
        Unknown = 0,
        Proj = 1,
        Model = 2,
        ModelFileExe = 3,
        ModelFileIn = 4,
        ModelFileOut = 5,
        ModelFileInRefPoint = 6,
        ModelFileInParam = 7,
        ModelFileOutParam = 8,
        ModelFileOutRefPoint = 9,
        Task = 10,
        TaskSyntheticParam = 11,
        Parametric = 12,
        ModelFileSafe = 13
    }

    /// <summary>
    /// Has no None member, so an unset value is CoreCalcProtocolChange.
    /// </summary>
    public enum nmProjInfoLockType
    {
        CoreCalcProtocolChange = 0,
        GuiCalcProtocolLoad = 1
    }

    [Serializable]
    public enum nmProjectFilesDeploymentType
    {
        pfdtNotRequired = 0,
        pfdtAllProjectFiles = 1,
        pfdtAllProjectFolder = 2
    }

    [Serializable]
    public enum nmSnapshotType
    {
        ssSOPM = 0,
        ssHTML = 1
    }

    [Serializable]
    public enum nmSyntheticTaskParamLimitType
    {
        Unlimited = 0,
        MaxLimited = 1,
        MinLimited = 2,
        MinMaxLimited = 3
    }

    [Serializable]
    public enum nmSyntheticTaskParamType
    {
        Uncontrolled = 0,
        Maximized = 1,
        Minimized = 2
    }

    /// <summary>
    /// An unset value is NonCaclulated, the member numbered 0.
    /// </summary>
    [Serializable]
    public enum nmTaskInitialPointState
    {
        NonCaclulated = 0,
        Caclulated = 1
    }

    [Serializable]
    public enum nmTaskParamLimitType
    {
        Unlimited = 0,
        MaxLimited = 1,
        MinLimited = 2,
        MinMaxLimited = 3
    }

    /// <summary>
    /// Not marked Serializable, unlike the limit enum declared just before it.
    /// </summary>
    public enum nmTaskParamType
    {
        In = 0,
        Out = 1,
        Synthetic = 2
    }

    /// <summary>
    /// unknown is 0, so it is what an unset field holds.
    /// </summary>
    public enum object_type
    {
        unknown = 0,
        input = 1,
        output = 2,
        report = 3
    }
}
