// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public enum nmProjSettingsAutoVerbs
    {
        AddFileIn,
        AddFileOut,
        AddFileTransit,
        AddModel,
        AddParamIn,
        AddParamOut,
        AddParamText,
        AddParamTransit,
        AddReferencePoint,
        ConnectionEditor,
        Find,
        FtcModelConnectionSettingItem,
        MoveDown,
        MoveUp,
        SafeFiles,
        m_nmVerbDraw,
        trvCmdPropModel,

        // The main window's menu (ID_*, mv*, mb*, nmProj*) and the settings control's own (ntvCm*, grCm*, trv*)
        // names of one command are aliases of the member that holds it.
        ID_Add_Opm = AddModel, mvAutoAddTargetModel = AddModel, ntvCmAddModel = AddModel,
        ID_Add_ModelInput = AddFileIn, mvAutoAddInputDataFile = AddFileIn, ntvCmAddIn = AddFileIn,
        ID_Add_ModelOutput = AddFileOut, mvAutoAddOutputDataFile = AddFileOut, ntvCmAddOut = AddFileOut,
        ID_Add_ModelTransit = AddFileTransit, mvAutoAddConnector = AddFileTransit, trvTopAddTransders = AddFileTransit,
        ID_Add_ModelParam = AddParamIn, mvAutoAddInputParameter = AddParamIn, grCmAddInputParam = AddParamIn,
        ID_Add_ModelInterParam = AddParamTransit, mvAutoAddOutputParameter = AddParamTransit, grCmAddTransferParam = AddParamTransit,
        ID_Add_ModelResponse = AddParamOut, mvAutoAddResponses = AddParamOut, grCmAddOutputParam = AddParamOut,
        ID_Add_Text = AddParamText, mvAutoAddText = AddParamText, grCmAddText = AddParamText,
        ID_Add_Reference = AddReferencePoint, mvAutoAddPoint = AddReferencePoint, grCmAddReferencePoint = AddReferencePoint,
        mbEditFind = Find, mvAutoFind = Find, grCmFind = Find,
        ID_Project_MoveUp = MoveUp, nmProjMoveUp = MoveUp, trvTopMoveUp = MoveUp,
        ID_Project_MoveDown = MoveDown, nmProjMoveDown = MoveDown, trvTopMoveDown = MoveDown,
        nmProjSettingsSafeFiles = SafeFiles, trvCmdShowFilesHash = SafeFiles,
        ID_ConnectionEditor = ConnectionEditor, nmProjSettingsConnectionEditor = ConnectionEditor,
        // The names the settings control's built DoMainVerb tests (nmProjSettingsAuto.Events.cs) for the same commands.
        cMethModelTypeScriptId = AddModel, cMethModelTypeFileIn = AddFileIn, cMethModelTypeFileOut = AddFileOut,
        cMethModelTypeLoopBackAncor = AddFileTransit, cMethModelTypeInParam = AddParamIn, cMethModelTypeIoParam = AddParamTransit,
        cMethModelTypeOutParam = AddParamOut, cMethModelTypeStatusText = AddParamText, cLornetroMODELOPTIMIZERREfPoint = AddReferencePoint,
        cLornetroMODELOPTIMIZERWin = Find, cSettingsVerbTreeNodeMoveUp = MoveUp, cSettingsVerbTreeNodeMoveDown = MoveDown,
        cSettingsVerbTreeNodeSafeFiles = SafeFiles, cSettingsVerbTreeNodePropObj = trvCmdPropModel, cLornetroCLIENTMANAGER = FtcModelConnectionSettingItem,
    }
}
