using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using nmShared;
using nmNetworkTools;
using nmSharedConst;

namespace nmProjInfo
{
#if false // The same two delegates stand in DirectoryModel.cs, which is built.
    public delegate bool iosoCalcModelTransactionStarted(object sender, nmNtwrkClient client);
    public delegate bool iosoCalcModelOutputFileReceived(object sender, string fileId, string fileText);
#endif

    public class iosoSingleCore
    {
        private string _postfix;

        private iosoSingleCallInfo _callInfo = new iosoSingleCallInfo();

        private DateTime _time_CanDoAction_InitModel = new DateTime(0);

        public class iosoSingleCallInfo
        {
            public IConnectionInfo connection;
            public int UseSsl;
            public int UseLogin;

            public nmMMExecMode RunType;
            public bool Show;

            public string Model = "";
            public string Command = "";
            public string Parameters = "";

            public Dictionary<string, string> InputFiles = new Dictionary<string, string>();
            public Dictionary<string, string> OutputFiles = new Dictionary<string, string>();            

            public nmNetErrorInfo ErrorInfo = new nmNetErrorInfo();

            public string Settings;
            public bool Finished;

            public nmFileEncoding FilesEncoding;

            public bool IgnoreSchedule;
        }

        public iosoSingleCore.iosoSingleCallInfo Info { get { return _callInfo; } }

        public iosoSingleCore (string postfix)
        {
          _postfix = postfix;
        }

        private void InitEvents(nmNtwrkClient client)
        {
            client.OnNetworkError += _client_OnNetworkError;
            client.OnOutFileContentAvailable += _client_OnOutFileContentAvailable;
            client.AfterCalcModel += _client_AfterCalcModel;
            client.CanDoAction += _client_CanDoAction;
        }

        private void RemoveEvents(nmNtwrkClient client)
        {
            client.OnNetworkError -= _client_OnNetworkError;
            client.OnOutFileContentAvailable -= _client_OnOutFileContentAvailable;
            client.AfterCalcModel -= _client_AfterCalcModel;
            client.CanDoAction -= _client_CanDoAction;
        }

        ////////////////////////////////////////////////////////
        // only command (input file == command)
        ////////////////////////////////////////////////////////
        public string Run(IConnectionInfo connection, string command, string inputFileContent, bool ignoreShedule)
        {
          return this.Run(connection, command, null, inputFileContent, ignoreShedule);
        }

        ////////////////////////////////////////////////////////
        // command with parameters
        ////////////////////////////////////////////////////////
        public string Run(IConnectionInfo connection, string command, string parameters, string inputFileContent, bool ignoreShedule)
        {
          string inputFileName = command + ".in";
          string outputFileName = command + ".out";
  
          Dictionary<string, string> fileInput = new Dictionary<string, string>();
          fileInput.Add (inputFileName, inputFileContent);

          Dictionary<string, string> fileOutput = new Dictionary<string, string>();
          fileOutput.Add(outputFileName, "");

          if (this.Run(connection, "iosoSingleCall.exe", command, parameters, 
                nmMMExecMode.nmMMExecMode_Hide, true, // mode, show
                fileInput, fileOutput,
                nmFileEncoding.Unicode, ignoreShedule).ErrCode != 0) {
            return null;
          }

          return fileOutput[outputFileName];
        }


        public nmNetErrorInfo Run(IConnectionInfo connection, String model, string command, string parameters, nmMMExecMode runType, 
                                  bool show, Dictionary<string, string> inputFiles, Dictionary<string, string> outputFiles, 
                                  nmFileEncoding encoding, bool ignoreSchedule)
        {
          return this.Run(connection, model, command, parameters, runType, show, inputFiles, outputFiles, encoding, "", ignoreSchedule);
        }

        ////////////////////////////////////////////////////////
        // Dictionary<keys, values> keys are IN and OUT file names. Values are content of files
        ////////////////////////////////////////////////////////
        public nmNetErrorInfo Run(IConnectionInfo connection, String model, string command, string parameters, nmMMExecMode runType, 
                                  bool show, Dictionary<string, string> inputFiles, Dictionary<string, string> outputFiles, 
                                  nmFileEncoding encoding, string settings, bool ignoreSchedule)
        {
            this._callInfo = new iosoSingleCallInfo();

            _callInfo.connection = connection;
            _callInfo.Model = model;
            _callInfo.Command = command;
            _callInfo.Parameters = parameters;
            _callInfo.RunType = runType;
            _callInfo.Show = show;
            _callInfo.InputFiles = inputFiles;
            _callInfo.OutputFiles = outputFiles;
            _callInfo.Finished = false;
            _callInfo.FilesEncoding = encoding;
            _callInfo.Settings = settings;
            _callInfo.IgnoreSchedule = ignoreSchedule;

            Thread thrd  = new Thread(ThreadFunction);
            thrd.Name = string.Concat("iosoSingleCore_", _callInfo.connection, "_", command).Replace(":","").Replace('\\','_').Replace('/','_').Replace('.','_');
            
            thrd.Start();
            while (!thrd.Join(200))
            {
              Application.DoEvents();
            }

            SharedLog.AddToLog("iosoSingleCore.Run.Finished. Command: '" + this._callInfo.Command + "', Params: '" + this._callInfo.Parameters + "', "
              + "Model: " + _callInfo.Model + ", Connection: '" + _callInfo.connection.GetUniqID() + "', "
              + $"ErrCode: {this._callInfo.ErrorInfo.ErrCode}, ErrMsg: '{this._callInfo.ErrorInfo.ErrStr}', "
              + $"InFiles({this._callInfo.InputFiles.Count}){{[keys: '{String.Join("'", this._callInfo.InputFiles.Keys.ToArray())}'] [values: '{String.Join("'", this._callInfo.InputFiles.Values.ToArray())}']}}"
              + $"OutFiles({this._callInfo.OutputFiles.Count}){{[keys: '{String.Join("'", this._callInfo.OutputFiles.Keys.ToArray())}'] [values: '{String.Join("'", this._callInfo.OutputFiles.Values.ToArray())}']}}"
              + $"Encoding: {this._callInfo.FilesEncoding}, Settings: '{this._callInfo.Settings}', IgnoreSchedule: {this._callInfo.IgnoreSchedule}");

            return _callInfo.ErrorInfo;
        }


        protected void ThreadFunction()
        {            
            SharedLog.AddToLog("iosoSingleCore. Started");

            nmCalcService.Start();

            nmNtwrkClient client = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.lornetroSingleCoreID, nmSessionId.New("SingleCore") + (string.IsNullOrEmpty(_postfix) ? "" : ("_" + this._postfix)) );

            client.LogIsLocked = SharedLog.LogIsLocked;
              
            this.InitEvents(client);
            try {
                bool bOk = false;
                int iModelId = 1;

                this._time_CanDoAction_InitModel = new DateTime(0);
                nmNtwrkClient.SetState(0);
                client.DropShutdowningFlag();
                bOk = client.ConnectToModelServer2(client.Name, iModelId, 0, this._callInfo.Model,
                    this._callInfo.OutputFiles.Count(), this._callInfo.connection, this._callInfo.Settings, this._callInfo.IgnoreSchedule) != 0;

                if (bOk) {
                  bOk = this.RaiseStarted(client);
                }

                if (bOk) {
                  foreach (string outFileName in this._callInfo.OutputFiles.Keys) {
                    if (!client.RequestOutFile(iModelId, outFileName)) {
                      bOk = false;
                      break;
                    }
                  }
                }

                if (bOk) {
                  foreach (string inFileName in this._callInfo.InputFiles.Keys) {
                    if (!client.SendInFile(iModelId, inFileName, nmDataConvert.StringToByteArray(this._callInfo.InputFiles[inFileName], this._callInfo.FilesEncoding))) {
                      bOk = false;
                      break;
                    }
                  }
                }

                if (bOk) {
                  bOk = client.RunModel(iModelId, (int) this._callInfo.RunType, this._callInfo.Model, this._callInfo.Command + (!string.IsNullOrWhiteSpace(this._callInfo.Parameters) ? " " + this._callInfo.Parameters : ""), this._callInfo.Show, (this._callInfo.RunType == nmMMExecMode.nmMMExecMode_Hide ? 1 : 0), 0.0);
                }

                if (bOk) {
                  while (!this._callInfo.Finished) {
                      Thread.Sleep(200);
                      Application.DoEvents();
                  }
                }

                if (!bOk)
                {
                  if (client.LastErrorInfo.ErrCode == 0)
                  {
                      _callInfo.ErrorInfo.ErrCode = -1;
                      _callInfo.ErrorInfo.ErrStr = "UNKNOWN ERROR!";
                  }
                  else 
                  {
                      _callInfo.ErrorInfo = client.LastErrorInfo;
                  }
                    
                }
                 
            } catch (Exception ex) {
              SharedLog.AddToLog("iosoSingleCore.ThreadFunction", ex as Exception , true);
              if (_callInfo.ErrorInfo.ErrCode == 0)
              {
                  _callInfo.ErrorInfo.ErrCode = -1;
                  _callInfo.ErrorInfo.ErrStr = ex.Message;
              }
            } finally {
                  
                RemoveEvents(client);
                try {
                    client.ShutdownAllServers(true);
                    client.Dispose();
                    client = null;
                } catch (Exception ex) {
                    SharedLog.AddToLog("iosoSingleCore.ThreadFunction.finally", ex as Exception, true);
                }         

                this._callInfo.Finished = true;
                SharedLog.AddToLog("iosoSingleCore. Finished");
            }
        }


        public event iosoCalcModelTransactionStarted Started;
        private bool RaiseStarted(nmNtwrkClient client)
        {
            if (Started is null)
                return true; // для продолжения цикла

            return Started(this, client);
        }

        public event iosoCalcModelOutputFileReceived Received;
        private bool RaiseReceived(string fileId, string fileText)
        {
            if (Received is null)
                return true; // для продолжения цикла

            return Received(this, fileId, fileText);
        }


        #region nmClient events
        private bool _client_CanDoAction(object sender, long nAction, object data)
        {
            if ((int)nAction == 5)
            {
                if (this._time_CanDoAction_InitModel.Ticks == 0)
                {
                    this._time_CanDoAction_InitModel = DateTimeExtension.NowUTC(default(DateTime));
                }
                else
                {
                    if ( ( DateTimeExtension.NowUTC(default(DateTime)) - this._time_CanDoAction_InitModel).Seconds > 5 )
                    {
                        return false;
                    }
                }
            }

            if (this._callInfo.Finished) {
              return false;
            }

            return true;
        }

        private void _client_AfterCalcModel(object sender, int iModelID)
        {
            SharedLog.AddToLog($"iosoSingleCore._client_AfterCalcModel. ModelID: {iModelID}");
            _callInfo.Finished = true;
        }

        private static int iCounter = 0;
        private void _client_OnOutFileContentAvailable(object sender, int modelID, string outFileName, byte[] arrContent)
        {
            if (this._callInfo.Finished) {
              SharedLog.AddToLog($"WARNING! After _callInfo.Finished! iosoSingleCore._client_OnOutFileContentAvailable. ModelID: {modelID}, file: {outFileName + " #"+ iCounter}");
              return;
            }

            iCounter++;

            SharedLog.AddToLog($"iosoSingleCore._client_OnOutFileContentAvailable. ModelID: {modelID}, file: {outFileName + " #" + iCounter}");
            try {
                string sFileName = System.Text.Encoding.Default.GetString(arrContent);
                string sFileContent = nmDataConvert.StringFromByteArray(File.ReadAllBytes(sFileName), this._callInfo.FilesEncoding );
                this._callInfo.OutputFiles[outFileName] = sFileContent;
                this._callInfo.Finished = !RaiseReceived(outFileName, sFileContent);
                if (File.Exists(sFileName))
                    File.Delete(sFileName);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog($"iosoSingleCore._client_OnOutFileContentAvailable. ModelID: {modelID}, file: {outFileName + " #" + iCounter}", ex as Exception, true);
                _callInfo.ErrorInfo.ErrCode = -1;
                _callInfo.ErrorInfo.ErrStr = ex.Message;
            }
           
        }

        private int _client_OnNetworkError(object sender, int iModelID, int iErrNum, string sErrStr)
        {
          if (this._callInfo.Finished) {
            SharedLog.AddToLog($"WARNING! After _callInfo.Finished! iosoSingleCore._client_OnNetworkError. ModelID: {iModelID}, ErrNum: {iErrNum}, ErrStr: '{sErrStr}'");
            return 0; 
          }

          
          SharedLog.AddToLog($"iosoSingleCore._client_OnNetworkError. ModelID: {iModelID}, ErrNum: {iErrNum}, ErrStr: '{sErrStr}'");
          _callInfo.ErrorInfo.ErrModelID = iModelID;
          _callInfo.ErrorInfo.ErrStr = sErrStr;
          _callInfo.ErrorInfo.ErrCode = iErrNum;
          _callInfo.Finished = true;
          return 0;
        }
        #endregion

    }
}
