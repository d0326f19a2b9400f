/*
 * Declares the callback signatures for this namespace's events; most pass the raising object as
 * sender, and five return bool so the handler's answer reaches the raiser.
 */
namespace nmProjInfo
{
    public delegate bool IsMainVerbEnabledEventHandler(object sender, nmSharedConst.nmMainVerbs nmVerb);

    public delegate void NeedRunApproximizerEventHandler(object sender, nmProjInfoCls.NeedRunApproximizerEventArgs e);

    public delegate void NeedUpdateWatchFilesList();

    public delegate void OnCurrentFocusCtrlSwitchEventHandler();

    public delegate bool ParetoListBuildProgress(object sender);

    public delegate void addmess(string message);

    public delegate bool iosoCalcModelOutputFileReceived(object sender, string fileId, string fileText);

    public delegate bool iosoCalcModelTransactionStarted(object sender, nmNetworkTools.nmNtwrkClient client);

    /// <summary>
    /// Takes no sender; the handler gets the model, an int, the parameter and its file directly.
    /// </summary>
    public delegate bool nmEventHandlerParamValueTruncated(nmModelInfo nmmiModel, int iLen, nmFileParamInfo nmfpiParam, nmDataFileInfo nmdfiFile);
}
