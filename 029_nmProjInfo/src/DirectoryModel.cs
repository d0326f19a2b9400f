/*
 * Declares how a caller drives a computational model in-process: it passes inputs with
 * SetInputData, prepares the model with Init, starts and stops it with Run and Stop, and fetches
 * results with RequestOutputData. The model reports back through five events, and each event
 * delegate carries the uint model ID. Delegates for two network and file callbacks follow,
 * together with an interface that sends a model's text output to a RichTextBox.
 */
using nmSharedConst;
using System.Windows.Forms;

namespace nmProjInfo
{

    public interface IExecuteModel
    {
        event DirectModelEvents_OnOutputDataAvailable OnOutputDataAvailable;
        event DirectModelEvents_AfterCalcModel AfterCalcModel;
        event DirectModelEvents_OnError OnError;
        event DirectModelEvents_ModelTerminated ModelTerminated;
        event DirectModelEvents_OnTextMessage OnTextMessage;
        bool SetInputData(string DataID, System.Collections.Generic.Dictionary<string, object> parameters);
        bool ContainsOutputData(string DataID);
        /// <summary>
        /// Unlike SetInputData, the parameters here are typed as nmParamValue rather than object.
        /// </summary>
        bool RequestOutputData(string DataID, System.Collections.Generic.Dictionary<string, nmParamValue> parameters);
        bool Init(uint ModelID, System.Collections.Generic.Dictionary<string, object> settings);
        bool Run();
        bool Stop();
    }

    public delegate void DirectModelEvents_OnOutputDataAvailable(object sender, uint ModelID, string DataID, nmParamValueCln outParams);
    public delegate void DirectModelEvents_AfterCalcModel(object sender, uint ModelID);
    /// <summary>
    /// This is the only event delegate with a return value, an int, so the raising code can read a
    /// result from the handler.
    /// </summary>
    public delegate int DirectModelEvents_OnError(object sender, uint ModelID, int iErrNum, string sErrStr);
    public delegate void DirectModelEvents_ModelTerminated(object sender, uint ModelID);
    /// <summary>
    /// Unlike the other event delegates, this one has no sender parameter.
    /// </summary>
    public delegate void DirectModelEvents_OnTextMessage(uint ModelID, string message);
    public delegate bool iosoCalcModelTransactionStarted(object sender, nmNetworkTools.nmNtwrkClient client);
    public delegate bool iosoCalcModelOutputFileReceived(object sender, string fileId, string fileText);

    public interface IPythonModel
    {
        bool SetOutputStream(RichTextBox rtb);
    }
}
