/*
 * Runs one remote model call and blocks the caller until it ends. Run copies its arguments into a
 * fresh iosoSingleCallInfo and starts ThreadFunction on a worker thread, pumping Windows messages
 * every 50 ms while it waits. The worker connects through the network client, requests each output
 * file, sends each input file, starts the model, then polls the shared Finished flag. Client event
 * handlers fill in output contents, record errors and set Finished, which ends the wait. The error
 * info left in the call info is returned.
 */
using static CalraTo.Utils;
using Microsoft.Win32;
using nmNetworkTools;
using nmShared;
using nmSharedConst;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace nmProjInfo
{
    public class iosoSingleCore
    {
        private nmNtwrkClient _client = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.lornetroSingleCoreID, "SingleCore");

        private iosoSingleCallInfo _callInfo = new iosoSingleCallInfo();

        /// <summary>
        /// Time of the first InitModel query in the current call; zero ticks means none has been
        /// seen yet, and ThreadFunction resets it on every run.
        /// </summary>
        private DateTime _time_CanDoAction_InitModel = new DateTime(0);

        static private int iCounter = 0;

        /// <summary>
        /// Per-call state shared by the calling thread, the worker thread and the client's event
        /// handlers; Finished is the flag that ends the worker's wait.
        /// </summary>
        public class iosoSingleCallInfo
        {
            public IConnectionInfo connection;

            public int UseSsl;
            public int UseLogin;

            public string Model = "";
            public string Command = "";
            public string Parameters = "";

            public nmMMExecMode RunType;
            public bool Show;

            public Dictionary<string, string> InputFiles = new Dictionary<string, string>();
            /// <summary>
            /// Keys name the files to request; the output handler overwrites each value with the
            /// received text.
            /// </summary>
            public Dictionary<string, string> OutputFiles = new Dictionary<string, string>();

            public string settings;

            public bool Finished;
            public nmNetErrorInfo ErrorInfo = new nmNetErrorInfo();

            public nmFileEncoding filesEncoding;
        }

        public iosoSingleCore()
        {
            _client.LogIsLocked = true;
        }

        private void InitEvents()
        {
            _client.OnNetworkError += new OnNetworkErrorEventHandler(_client_OnNetworkError);
            _client.OnOutFileContentAvailable += new OnOutFileContentAvailableEventHandler(_client_OnOutFileContentAvailable);
            _client.AfterCalcModel += new AfterCalcModelEventHandler(_client_AfterCalcModel);
            _client.CanDoAction += new CanDoActionHandler(_client_CanDoAction);
        }

        private void RemoveEvents()
        {
            _client.OnNetworkError -= new OnNetworkErrorEventHandler(_client_OnNetworkError);
            _client.OnOutFileContentAvailable -= new OnOutFileContentAvailableEventHandler(_client_OnOutFileContentAvailable);
            _client.AfterCalcModel -= new AfterCalcModelEventHandler(_client_AfterCalcModel);
            _client.CanDoAction -= new CanDoActionHandler(_client_CanDoAction);
        }

        /// <summary>
        /// Returns the state of the most recent Run; each Run replaces the object, so a reference
        /// taken earlier keeps the old call's data.
        /// </summary>
        public iosoSingleCallInfo Info { get { return _callInfo; } }

        public string Run(IConnectionInfo connection, string command, string inputFileContent)
        {
            return Run(connection, command, null, inputFileContent);
        }

        public string Run(IConnectionInfo connection, string command, string parameters, string inputFileContent)
        {
            // File names follow the command: for command "calc" the input is sent as "calc.in" and
            // the result is read from "calc.out".
            string sInFile = command + ".in";
            string sOutFile = command + ".out";

            Dictionary<string, string> inputs = new Dictionary<string, string>();
            inputs.Add(sInFile, inputFileContent);
            Dictionary<string, string> outputs = new Dictionary<string, string>();
            outputs.Add(sOutFile, "");
            // outputs is stored by reference in the call info, so text the output handler writes
            // into it is visible here once the call returns.
            nmNetErrorInfo err = Run(connection, "iosoSingleCall.exe", command, parameters, nmMMExecMode.mmemRun, true,
                                     inputs, outputs, nmFileEncoding.Default);
            // Any nonzero error code yields null; if no output arrived, the empty string put in
            // above is returned instead.
            if (err.ErrCode != 0)
            {
                return null;
            }

            return outputs[sOutFile];
        }

        public nmNetErrorInfo Run(IConnectionInfo connection, string model, string command, string parameters, nmMMExecMode runType, bool show, Dictionary<string, string> inputFiles, Dictionary<string, string> outputFiles, nmFileEncoding encoding)
        {
            return Run(connection, model, command, parameters, runType, show, inputFiles, outputFiles, encoding, "");
        }


        public nmNetErrorInfo Run(IConnectionInfo connection, string model, string command, string parameters, nmMMExecMode runType, bool show, Dictionary<string, string> inputFiles, Dictionary<string, string> outputFiles, nmFileEncoding encoding, string settings)
        {
            // A fresh object per call, so flags and errors from a previous run do not carry over.
            _callInfo = new iosoSingleCallInfo();
            _callInfo.connection = connection;
            _callInfo.Model = model;
            _callInfo.Command = command;
            _callInfo.Parameters = parameters;
            _callInfo.RunType = runType;
            _callInfo.Show = show;
            _callInfo.InputFiles = inputFiles;
            _callInfo.OutputFiles = outputFiles;
            _callInfo.Finished = false;
            _callInfo.filesEncoding = encoding;
            _callInfo.settings = settings;


            Thread thr = new Thread(new ThreadStart(ThreadFunction));
            // Colons are dropped, and slashes, backslashes and dots become underscores; for
            // example, command "a.b" ends the name with "_a_b".
            thr.Name = ("iosoSingleCore_" + connection.ToString() + "_" + command).Replace(":", "").Replace('\\', '_').Replace('/', '_').Replace('.', '_');
            thr.Start();
            // Joining with a 50 ms timeout plus DoEvents keeps this thread's message loop running
            // while the caller blocks.
            while (!thr.Join(50))
            {
                Application.DoEvents();
            }

            return _callInfo.ErrorInfo;
        }

        protected void ThreadFunction()
        {
            nmCalcService.Start();
            // Handlers are attached per call and detached in finally, so repeated Run calls do not
            // stack subscriptions.
            InitEvents();
            try
            {
                bool flStart = false;
                int modelID = 1;

                _time_CanDoAction_InitModel = new DateTime(0);

                _client.DropShutdowningFlag();

                // A nonzero result from ConnectToModelServer2 counts as success; the output file
                // count is passed along, and model id 1 is used for every later request.
                flStart = _client.ConnectToModelServer2(nmSessionId.New("SingleCall"), modelID, 0, _callInfo.Model, _callInfo.OutputFiles.Count, _callInfo.connection, _callInfo.settings, false) != 0;
                if (flStart)
                {
                    // A Started subscriber can cancel the call by returning false; with no
                    // subscriber the call proceeds.
                    flStart = RaiseStarted();
                }
                if (flStart)
                {

                    // The first failed request or send stops the sequence, and the model is then
                    // never started.
                    foreach (string k in _callInfo.OutputFiles.Keys)
                    {
                        if (!_client.RequestOutFile(modelID, k))
                        {
                            flStart = false;
                            break;
                        }
                    }

                    if (flStart)
                    {
                        foreach (string k in _callInfo.InputFiles.Keys)
                        {
                            if (!_client.SendInFile(modelID, k, nmDataConvert.StringToByteArray(_callInfo.InputFiles[k], _callInfo.filesEncoding)))
                            {
                                flStart = false;
                                break;
                            }
                        }

                    }

                    if (flStart)
                    {
                        // The command line is Command plus a space and Parameters when Parameters
                        // is not blank, e.g. "calc" and "-v" give "calc -v"; the next-to-last
                        // argument is 1 only in mmemRun mode.
                        flStart = _client.RunModel(modelID, (int)_callInfo.RunType, _callInfo.Model, _callInfo.Command + (!string.IsNullOrWhiteSpace(_callInfo.Parameters) ? " " + _callInfo.Parameters : ""), _callInfo.Show, _callInfo.RunType == nmMMExecMode.mmemRun ? 1 : 0, 0d);
                    }

                    if (flStart)
                    {
                        // Finished is set by AfterCalcModel, by a network error, or when a
                        // Received subscriber returns false.
                        while (!_callInfo.Finished)
                        {
                            Thread.Sleep(50);
                            Application.DoEvents();
                        }
                    }
                }

                // When a step failed without the client recording an error code, a generic -1
                // error is reported instead.
                if (!flStart)
                {
                    if (_client.LastErrorInfo.ErrCode == 0)
                    {
                        _callInfo.ErrorInfo.ErrCode = -1;
                        _callInfo.ErrorInfo.ErrStr = "UNKNOWN ERROR!";
                    }
                    else
                    {
                        _callInfo.ErrorInfo = _client.LastErrorInfo;
                    }
                }

                // Servers are shut down after both success and failure, but an exception skips
                // this step.
                _client.ShutdownAllServers(true);
            }
            catch (Exception ex)
            {
                _callInfo.ErrorInfo.ErrCode = -1;
                _callInfo.ErrorInfo.ErrStr = ex.Message;
            }
            finally
            {
                RemoveEvents();
            }
        }

        public event iosoCalcModelTransactionStarted Started;
        /// <summary>
        /// With no subscriber, both Raise methods return true so the call continues.
        /// </summary>
        bool RaiseStarted()
        {
            if (Started == null) return true;

            return Started(this, _client);
        }

        public event iosoCalcModelOutputFileReceived Received;
        bool RaiseReceived(string fileId, string fileText)
        {
            if (Received == null) return true;

            return Received(this, fileId, fileText);
        }



        private bool _client_CanDoAction(object sender, long nAction, object data)
        {
            // During InitModel the first query stores a timestamp; later queries are refused once
            // the Seconds part of the elapsed time is above 5.
            if (nAction == (int)IOSO_AGENT_CURRENT_ACTION.iosoAca_InitModel)
            {
                if (_time_CanDoAction_InitModel.Ticks == 0)
                {
                    _time_CanDoAction_InitModel = DateTimeExtension.NowUTC();
                }
                else
                {
                    if ((DateTimeExtension.NowUTC() - _time_CanDoAction_InitModel).Seconds > 5)
                    {
                        return false;
                    }
                }
            }

            // Once Finished is set, every action query is refused.
            if (_callInfo.Finished)
            {
                return false;
            }

            return true;
        }
        private void _client_AfterCalcModel(object sender, int iModelID)
        {
            _callInfo.Finished = true;
        }

        private void _client_OnOutFileContentAvailable(object sender, int modelID, string outFileName, byte[] arrContent)
        {
            // Files arriving after the call has finished are ignored.
            if (_callInfo.Finished) return;
            iCounter = iCounter + 1;

            try
            {
                // The payload is a file path in the default encoding, not the content; the file is
                // read with the call's encoding, stored, then deleted.
                string fl = Encoding.Default.GetString(arrContent);
                string content = nmDataConvert.StringFromByteArray(File.ReadAllBytes(fl), _callInfo.filesEncoding);
                _callInfo.OutputFiles[outFileName] = content;
                // A Received subscriber returning false ends the call early.
                _callInfo.Finished = !RaiseReceived(outFileName, content);

                if (File.Exists(fl))
                {
                    File.Delete(fl);
                }
            }
            catch (Exception ex)
            {
                // Read or delete failures are recorded as error -1 with the exception message.
                _callInfo.ErrorInfo.ErrCode = -1;
                _callInfo.ErrorInfo.ErrStr = ex.Message;
            }
        }

        private int _client_OnNetworkError(object sender, int iModelID, int iErrNum, string sErrStr)
        {
            // Only the first error before completion is recorded, and recording it also ends the
            // wait.
            if (_callInfo.Finished) return 0;

            _callInfo.ErrorInfo.ErrModelID = iModelID;
            _callInfo.ErrorInfo.ErrStr = sErrStr;
            _callInfo.ErrorInfo.ErrCode = iErrNum;

            _callInfo.Finished = true;

            return 0;
        }



    }
}
