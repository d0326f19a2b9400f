/*
 * Declares delegate types for project events such as algorithm property changes, Pareto list
 * building progress, calculation station changes, main verb checks and actions, messages, and
 * parameter truncation.
 */
using nmShared;
using nmSharedConst;
using System.Windows.Forms;

namespace nmProjInfo
{
    public delegate void EventHandlerOnAlgPropertyChanget(string sPropertyName, object oValue);
    public delegate void NeedRunApproximizerEventHandler(object sender, nmProjInfoCls.NeedRunApproximizerEventArgs e);

    /// <summary>
    /// Returns bool, so each handler hands a value back to whatever raises the event.
    /// </summary>
    public delegate bool ParetoListBuildProgress(object sender);
    public delegate void WatchingEnabled(bool bEnabled);
    public delegate void OnCalcStationChangeHandler(nmCPUDef cpuDef);
    /// <summary>
    /// This delegate and the next take the same sender and nmMainVerbs arguments and both return
    /// bool.
    /// </summary>
    public delegate bool IsMainVerbEnabledEventHandler(object sender, nmMainVerbs nmVerb);
    public delegate bool DoMainVerbEventHandler(object sender, nmMainVerbs verb);

    public delegate void addmess(string message);
    public delegate void OnCurrentFocusCtrlSwitchEventHandler();

    public delegate void NeedUpdateWatchFilesList();

    /// <summary>
    /// Passes the model, the file and the parameter together with an int length.
    /// </summary>
    public delegate bool nmEventHandlerParamValueTruncated(nmModelInfo nmmiModel, int iLen, nmFileParamInfo nmfpiParam, nmDataFileInfo nmdfiFile);

}
