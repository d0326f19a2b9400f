/*
 * Describes a model that a caller configures with Init, feeds through SetInputData by data ID,
 * starts and stops with Run and Stop, and reads back through RequestOutputData, while events
 * report available output, completion, errors, termination and text messages.
 */
using System.Collections.Generic;

namespace nmProjInfo
{
    public interface IExecuteModel
    {
        bool SetInputData(string DataID, Dictionary<string, object> Params);

        bool ContainsOutputData(string DataID);

        bool RequestOutputData(string DataID, Dictionary<string, nmParamValue> Params);

        bool Init(uint ModelID, Dictionary<string, object> settings);

        bool Run();

        bool Stop();

        event DirectModelEvents_OnOutputDataAvailable OnOutputDataAvailable;

        event DirectModelEvents_AfterCalcModel AfterCalcModel;

        event DirectModelEvents_OnError OnError;

        event DirectModelEvents_ModelTerminated ModelTerminated;

        event DirectModelEvents_OnTextMessage OnTextMessage;
    }
}
