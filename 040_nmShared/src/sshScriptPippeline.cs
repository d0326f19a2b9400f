/*
 * Runs an ordered list of SSH and SFTP steps described in XML, and reports progress over a WCF
 * named-pipe channel. ExecuteMessenger keeps the pipe factory, proxy and ids in static fields set
 * by InitCoreAndModel, so every messenger instance shares one channel and differs only by its
 * prefix. sshScriptPippeline loads and saves its connection, common variables, file lists and
 * steps as XML, renders them as HTML, and in Execute drives each step through InitStep,
 * PreProcess, Execute and PostProcess, retrying on exceptions. TerminateExecution raises a flag
 * that Execute polls; DoStopWork then reruns only the steps marked runIfCloseApp and closes the
 * channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

using System.Xml.Linq;
using nmSharedConst;

namespace nmShared
{
    /// <summary>
    /// Sends log and status lines to a named-pipe service. Connection state and ids are static and
    /// shared by all instances; an instance only holds the prefix placed before its messages.
    /// </summary>
    public class ExecuteMessenger
    {
        /// <summary>
        /// Collects Error and CriticalError lines only, and only while _enabledStringLog is true;
        /// it is never sent anywhere, callers read it through stringLog.
        /// </summary>
        static private StringBuilder _sbErrors = new StringBuilder();

        /// <summary>
        /// Process id used to build the pipe address in CreateChannel.
        /// </summary>
        static int _log_pid;
        /// <summary>
        /// Core and model ids are attached to every log and status message sent through the proxy.
        /// </summary>
        static int _coreID;
        static uint _modelID;
        string _curPrefix;

        static bool _enabledStringLog = false;
        static public string stringLog { get { return _sbErrors.ToString(); } }
        static public void ClearStringLog()
        {
            _sbErrors.Clear();
        }
        /// <summary>
        /// Must run before messages can reach the pipe, since it stores the ids and opens the
        /// channel. Returns "" on success, otherwise the last connection error text after
        /// mlsecTimeOut is used up.
        /// </summary>
        static public string InitCoreAndModel(int log_pid, int coreID, uint modelID, bool enabledStringLog = false, uint mlsecTimeOut = 10000)
        {
            _log_pid = log_pid;
            _coreID = coreID;
            _modelID = modelID;
            _enabledStringLog = enabledStringLog;
            return CreateChannel(mlsecTimeOut);
        }
        public ExecuteMessenger(string prefix)
        {
            this._curPrefix = prefix;
        }
        public string AddLogMessage(MessageCategory category, string message)
        {
            return AddLogMessage(category, JournalType.General, message, _curPrefix, "");
        }
        public string AddLogMessage(MessageCategory category, string message, string sDetailedData)
        {
            return AddLogMessage(category, JournalType.General, message, _curPrefix, sDetailedData);
        }
        public string AddStandartOutputMessage(string messageLine)
        {
            return AddLogMessage(MessageCategory.Information, JournalType.StdOut, messageLine, _curPrefix, "");
        }
        public string AddStandartErrorMessage(string messageLine)
        {
            return AddLogMessage(MessageCategory.Information, JournalType.StdError, messageLine, _curPrefix, "");
        }
        
        static System.ServiceModel.ChannelFactory<IUserLogInterface> _pipeFactory = null;
        static IUserLogInterface _pipeProxy = null;

        /// <summary>
        /// Creates the factory and proxy only when they are null, so repeated calls reuse the
        /// existing channel until CloseChannel clears them.
        /// </summary>
        static void CreateChannelInternal(string address)
        {
            if (_pipeFactory == null)
            {
                var binding = new System.ServiceModel.NetNamedPipeBinding();
                System.ServiceModel.EndpointAddress endpoint = new System.ServiceModel.EndpointAddress(address);
                _pipeFactory = new System.ServiceModel.ChannelFactory<IUserLogInterface>(binding, endpoint);
            }
            if (_pipeProxy == null)
            {
                _pipeProxy = _pipeFactory.CreateChannel();
            }
        }
        /// <summary>
        /// Retries once per second until the channel is created or the budget runs out. Example:
        /// mlsecTimeOut 2500 gives 2500→1500→500→0, so the third failure returns the error; with 0
        /// the first failure returns at once.
        /// </summary>
        static public string CreateChannel(uint mlsecTimeOut)
        {
            uint toOut = mlsecTimeOut;

            bool bBreake = true;

            while (bBreake)
            {
                string address = "net.pipe://localhost/IOSOintSSH_" + _log_pid.ToString();
                try
                {
                    ExecuteMessenger.CreateChannelInternal(address);
                    bBreake = false;
                }
                catch (Exception ex)
                {
                    nmThreadHlpr.WaitMSec(1000, true);
                    // toOut is unsigned, so the subtraction is guarded to stop at 0 instead of
                    // wrapping to a huge value; the <= 0 test therefore means exactly 0.
                    toOut = toOut > 1000 ? toOut - 1000 : 0;
                    if (toOut <= 0) return ex.Message + " address: " + address;
                }
            }
            return "";
        }
        /// <summary>
        /// The factory is closed, and both the factory and the proxy fields are set to null.
        /// </summary>
        static public string CloseChannel()
        {
            // Returns "" both after a successful close and when no factory exists. If Close
            // throws, the message is returned and both fields keep their old values.
            try
            {
                if (_pipeFactory != null)
                {
                    _pipeFactory.Close();
                    _pipeFactory = null;
                    _pipeProxy = null;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }
        /// <summary>
        /// Returns "" when the message was handled, the factory state name when the factory exists
        /// but is not Opened, or the exception text. With neither factory nor proxy set, it quietly
        /// does nothing beyond the optional string log.
        /// </summary>
        static private string AddLogMessage(MessageCategory category, JournalType type, string message, string prefix, string sDetailedData)
        {
            try
            {
                // The detail text is always joined to the message with a fixed marker, even when
                // the detail is empty.
                string sWorkString = message + "[lornetro_detail]" + sDetailedData;
                if (_enabledStringLog &&
                     ((category == MessageCategory.CriticalError) ||
                     (category == MessageCategory.Error)))
                {
                    // The string log is written before the channel checks, so errors are kept
                    // locally even when sending fails.
                    _sbErrors.AppendLine(prefix + " " + sWorkString);
                }
                if (_pipeFactory != null)
                {
                    if (_pipeFactory.State != System.ServiceModel.CommunicationState.Opened)
                    {
                        System.ServiceModel.CommunicationState stateProblem = _pipeFactory.State;
                        return stateProblem.ToString();
                    }
                }
                if (_pipeProxy != null)
                {
                    _pipeProxy.AddLogMessage(category, _coreID, _modelID, DateTime.Now, type, prefix + " " + sWorkString);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }
        /// <summary>
        /// Instance entry point that forwards to the static status sender; unlike log messages,
        /// status messages carry no prefix.
        /// </summary>
        public string AddSatusMessage(string messageLine)
        {
            return AddStatusMessage(messageLine);
        }
        /// <summary>
        /// Sends only when a proxy exists; returns "" on success or when there is no proxy, else
        /// the exception text.
        /// </summary>
        static string AddStatusMessage(string message)
        {
            try
            {
                if (_pipeProxy != null)
                {
                    _pipeProxy.AddStatusMessage(_coreID, _modelID, message);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";

        }
     }
    
    /// <summary>
    /// A local file path with its encoding; written to XML as a path attribute and the encoding's
    /// integer value.
    /// </summary>
    public class sshFileDesc
    { 
        public String localPath;
        public nmSharedConst.nmFileEncoding encoding;
    }

    /// <summary>
    /// Holds one pipeline: connection info, shared variables, input and output file lists and the
    /// ordered steps, plus the stop flag and the last Execute arguments that DoStopWork reuses.
    /// </summary>
    public class sshScriptPippeline
    {
        lornetroSSHCommandConnectionInfo _lornetroConInfo;
        int _log_pid;
        string _name;
        string _desc;

        public lornetroSSHCommandConnectionInfo ConnectionInfo
        {
            get { return _lornetroConInfo; }
            set { _lornetroConInfo = value; }
        }
        public int Log_pid
        {
            get { return _log_pid; }
            set { _log_pid = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Desc
        {
            get { return _desc; }
            set { _desc = value;  }
        }


        /// <summary>
        /// Passed by ref to every step's PreProcess and PostProcess, so values a step sets are
        /// visible to the steps after it.
        /// </summary>
        Dictionary<String, String> _commonVariables = new Dictionary<string, string>();
        List<IScriptPippelineStep> _stepsList = new List<IScriptPippelineStep>();

        List<sshFileDesc> _inputFiles = new List<sshFileDesc>();
        List<sshFileDesc> _outputFiles = new List<sshFileDesc>();

        /// <summary>
        /// Set by TerminateExecution, polled by Execute between phases, and cleared only by
        /// DoStopWork.
        /// </summary>
        bool _stopExecuteNeed = false;

        /// <summary>
        /// Both values are in seconds; Execute overwrites them on each call so DoStopWork can rerun
        /// with the same timeouts.
        /// </summary>
        int _sshOperationTimeOutLast = 20;
        int _errorTimeOutLast = 5;

        /// <summary>
        /// Null until the first Execute; while null, DoStopWork only closes the channel.
        /// </summary>
        ExecuteMessenger _messengerLast = null;

        public sshScriptPippeline() { }

        /// <summary>
        /// Acts only if a stop was requested: it clears the flag so Execute's loops can run, then
        /// reruns the pipeline in terminate mode. The channel is closed in every case, even when
        /// nothing was rerun.
        /// </summary>
        public void DoStopWork()
        {
            try
            {
                if (_stopExecuteNeed == false) return;

                _stopExecuteNeed = false;
                if (_messengerLast != null) Execute(_sshOperationTimeOutLast, _errorTimeOutLast, _messengerLast, true);
            }
            finally
            {
                ExecuteMessenger.CloseChannel();
            }
        }

        /// <summary>
        /// Filled lazily by InitSystemVariableList; the Count check keeps it from being filled
        /// twice.
        /// </summary>
        static private List<String> _systemVariables = new List<String>();
        static private void InitSystemVariableList()
        {
            if (_systemVariables.Count == 0)
            {
                _systemVariables.Add(nmSharedConst.nmCustomPropertiesNames.csCalcID);
                _systemVariables.Add(nmSharedConst.nmCustomPropertiesNames.csModelID);
                _systemVariables.Add(nmSharedConst.nmCustomPropertiesNames.csThreadID);
                _systemVariables.Add(nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath);
                _systemVariables.Add(nmSharedConst.nmCustomPropertiesNames.csRemoteWorkPath);
                _systemVariables.Add(nmSharedConst.nmCustomPropertiesNames.csCalcThreadMode);
                _systemVariables.Add(nmSharedConst.nmCustomPropertiesNames.csCheckedVariable);
                _systemVariables.Add(nmSharedConst.nmCustomPropertiesNames.csCalcStatusMsg);
            }
        }
        static public bool IsSystemVariable(String testVarName)
        {
            InitSystemVariableList();
            // The tested name is upper-cased before the lookup, while stored names are added as
            // they are; a null name throws.
            return _systemVariables.Contains(testVarName.ToUpper());
        }

        public void ResetToDefault()
        {
            foreach (IScriptPippelineStep step in _stepsList)
            {
                step.ResetToDefault();
            }
        }

        /// <summary>
        /// Adds each system variable that is missing with an empty value and leaves existing values
        /// untouched, so calling it again changes nothing.
        /// </summary>
        static public void CreateSystemVariables(sshScriptPippeline pippeline)
        {
            InitSystemVariableList();
            if (pippeline.CommonVariables.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csRemoteWorkPath) == false)
            {
                pippeline.CommonVariables.Add(nmSharedConst.nmCustomPropertiesNames.csRemoteWorkPath, "");
            }
            if (pippeline.CommonVariables.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath) == false)
            {
                pippeline.CommonVariables.Add(nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath, "");
            }
            if (pippeline.CommonVariables.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csCalcID) == false)
            {
                pippeline.CommonVariables.Add(nmSharedConst.nmCustomPropertiesNames.csCalcID, "");
            }
            if (pippeline.CommonVariables.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csModelID) == false)
            {
                pippeline.CommonVariables.Add(nmSharedConst.nmCustomPropertiesNames.csModelID, "");
            }
            if (pippeline.CommonVariables.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csThreadID) == false)
            {
                pippeline.CommonVariables.Add(nmSharedConst.nmCustomPropertiesNames.csThreadID, "");
            }
            if (pippeline.CommonVariables.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csCalcThreadMode) == false)
            {
                pippeline.CommonVariables.Add(nmSharedConst.nmCustomPropertiesNames.csCalcThreadMode, "");
            }
            if (pippeline.CommonVariables.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csCheckedVariable) == false)
            {
                pippeline.CommonVariables.Add(nmSharedConst.nmCustomPropertiesNames.csCheckedVariable, "");
            }
            if (pippeline.CommonVariables.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csCalcStatusMsg) == false)
            {
                pippeline.CommonVariables.Add(nmSharedConst.nmCustomPropertiesNames.csCalcStatusMsg, "");
            }
        }

        public sshScriptPippeline(lornetroSSHCommandConnectionInfo conInfo)
        {
            _lornetroConInfo = conInfo;
        }
        /// <summary>
        /// XElement.Parse throws on malformed XML, which this method does not catch, while errors
        /// inside ReadFromXElement are swallowed.
        /// </summary>
        static public sshScriptPippeline CreateFromXmlString(String sXML)
        {
            sshScriptPippeline pip = new sshScriptPippeline();
            XElement root = XElement.Parse(sXML);
            pip.ReadFromXElement(root);
            return pip;
        }
        public Dictionary<String, String> CommonVariables
        {
            get { return _commonVariables; }
            set { _commonVariables = value; }
        }
        public List<IScriptPippelineStep> StepsList
        {
            get { return _stepsList; }
            set { _stepsList = value; }
        }
        public List<sshFileDesc> InputFiles
        {
            get { return _inputFiles; }
            set { _inputFiles = value; }
        }
        public List<sshFileDesc> OutputFiles
        {
            get { return _outputFiles; }
            set { _outputFiles = value; }
        }

        /// <summary>
        /// Wraps the step tables in a full page; the embedded script blocks text selection and
        /// dragging in the viewer.
        /// </summary>
        public String WriteAsHTML()
        {
            string res = "";
            res += writeStepsAsHTML();
            string sRes = "<html>\r\n<head><META HTTP-EQUIV=\"Content-Type\" content=\"text/html; charset=windows-1251\">"
                 + "<style type=\"text/css\">"
                 + ".style1 {border-color: #999999;border-width: 0px;}"
                 + ".style2 {border: 1px solid #666666;}"
                 + ".style3 {border-color: #F0F0F0;border-width: 0px;}"
                 + ".style4 {border-color: #FF0000;border-width: 0px;}"
                 + "</style>"
                 + "</head>\r\n<body>"
                 + "<script language=javaScript>document.onselectstart=new Function(\"return false\");document.ondragstart=new Function(\"return false\");</script>"
                 + "<font face=\"Arial\" size=1>\r\n"
                 + res
                 + "</font>"
                 + "</body></html>";
            return sRes;
        }
        public XElement WriteToXElement()
        {
            // Stores the current process id as log_pid, not the value read earlier into _log_pid.
            int currProcID = Process.GetCurrentProcess().Id;
            return WriteToXElement(currProcID);
        }
        public XElement WriteToXElement(int pid)
        {
            // The layout here is what ReadFromXElement expects: attributes on Root, then
            // Connection, CommonVariables, InputFiles, OutputFiles and Steps elements.
            XElement root = new XElement("Root",
                                            new XAttribute("name", _name ?? ""),
                                            new XAttribute("desc", _desc ?? ""),
                                            new XAttribute("log_pid", pid),
                                            WriteConnectionSetting(),
                                            new XElement("CommonVariables", WriteCommonVariables()),
                                            new XElement("InputFiles", WriteDataFilesPaths("InputFile", _inputFiles)),
                                            new XElement("OutputFiles", WriteDataFilesPaths("OutputFile", _outputFiles)),
                                            new XElement("Steps", writeSteps())
                                        );
            return root;
        }
        /// <summary>
        /// Returns false if the file cannot be loaded or read.
        /// </summary>
        public bool ReadFromFile(string pathToXMLFile)
        {
            // Only a failed load or parse makes this return false; because ReadFromXElement
            // swallows its own errors, true does not mean every section was read.
            try
            {

                XDocument doc = XDocument.Load(pathToXMLFile);
                ReadFromXElement(doc.Root);

            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        public void ReadFromXElement(XElement root)
        {
            // Sections are read in order and any missing element or bad value throws into the
            // empty catch, so earlier sections stay loaded and later ones are skipped. Variables,
            // files and steps are appended to what is already there rather than replacing it.
            try
            {
                var xElement = root;
                _name = xElement.Attribute("name") != null ? xElement.Attribute("name").Value : "";
                _desc = xElement.Attribute("desc") != null ? xElement.Attribute("desc").Value : "";
                // A present but non-numeric log_pid throws and ends reading before the connection
                // is loaded.
                _log_pid = xElement.Attribute("log_pid") != null ? int.Parse(xElement.Attribute("log_pid").Value) : 0;

                var connection = xElement.Element("Connection");
                ReadConnectionSetting(connection);

                var variables = xElement.Element("CommonVariables").Elements("commonVariable");
                ReadCommonVariables(variables);

                var input_files = xElement.Element("InputFiles").Elements("InputFile");
                ReadDataFilesPaths(input_files, ref _inputFiles);

                var output_files = xElement.Element("OutputFiles").Elements("OutputFile");
                ReadDataFilesPaths(output_files, ref _outputFiles);

                var steps = xElement.Element("Steps").Elements("Step");
                ReadSteps(steps);

            }
            catch (System.Exception)
            {
            }
        }

        public void ReadConnectionSetting(XElement connectionSetting)
        {
            // Always replaces the connection object with a new one before loading into it.
            _lornetroConInfo = new lornetroSSHCommandConnectionInfo();
            _lornetroConInfo.LoadConnectionInfoFromXElement(connectionSetting);
        }
        private XElement WriteConnectionSetting()
        {
            return _lornetroConInfo.WriteConnectionInfoToXElement();
        }
        public void ReadCommonVariables(IEnumerable<XElement> variables)
        {
            foreach (var variable in variables)
            {
                String varName = variable.Attribute("name").Value;
                String varValue = variable.Value;
                // Dictionary.Add throws on a duplicate name, which stops reading in
                // ReadFromXElement; a missing name attribute also throws.
                _commonVariables.Add(varName, varValue);
            }
        }
        public void ReadDataFilesPaths(IEnumerable<XElement> variables, ref List<sshFileDesc> fileList)
        {
            foreach (var variable in variables)
            {
                sshFileDesc fileDesc = new sshFileDesc();
                fileDesc.localPath = variable.Attribute("path").Value;
                // The encoding is stored as an integer and cast to the enum with no range check,
                // e.g. "1" becomes enum value 1.
                fileDesc.encoding = (nmSharedConst.nmFileEncoding)Int32.Parse(variable.Attribute("encoding").Value);
                fileList.Add(fileDesc);
            }
        }

        /// <summary>
        /// Mirror of ReadCommonVariables: the name goes in an attribute and the value in the
        /// element text.
        /// </summary>
        public IEnumerable<XElement> WriteCommonVariables()
        {
            List<XElement> variables = new List<XElement>();
            foreach (var variable in _commonVariables)
            {
                variables.Add(new XElement("commonVariable", new XAttribute("name", variable.Key), variable.Value));
            }
            return variables;
        }
        /// <summary>
        /// Splits variables with IsSystemVariable into two tables. The system section is always
        /// emitted; the user section only when at least one user variable exists, and numbering
        /// restarts at 1 in each.
        /// </summary>
        public String WriteCommonVariablesAsHTML()
        {
            List<KeyValuePair<string, string>> sysVars = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> userVars = new List<KeyValuePair<string, string>>();
            foreach (var variable in _commonVariables)
            {
                if (IsSystemVariable(variable.Key))
                    sysVars.Add(variable);
                else
                    userVars.Add(variable);
            }
            string res = "<TABLE width=\"100%\" border=1 cellspacing=0 cellpadding=2><TBODY>";
            res += "<TR><TD align=center width=\"" + 5.ToString() + "%\" colspan=\"3\"><font face=\"Arial\" size=1>Системные переменные</font></TD></TR>";
            res += "<TR><TD align=center width=\"" + 50.ToString() + "%\" colspan=\"2\"><font face=\"Arial\" size=1>Name</font></TD><TD align=center width=\"" + 50.ToString() + "%\"><font face=\"Arial\" size=1>Значение</font></TD></TR>";

            int i = 1;
            foreach (var variable in sysVars)
            {
                res += "<TR><TD align=center width=\"" + 5.ToString() + "%\"><font face=\"Arial\" size=1>" + (i).ToString() + "</font></TD>";
                res += "<TD align=left width=\"" + 25.ToString() + "%\"><font face=\"Arial\" size=1>" + variable.Key + "</font></TD>";
                // An empty value is written as &nbsp; so the table cell still renders with its
                // border.
                res += "<TD align=left width=\"" + 70.ToString() + "%\"><font face=\"Arial\" size=1>" + (("" == variable.Value) ? "&nbsp;" : variable.Value) + "</font></TD></TR>";
                i++;
            }
            if (userVars.Count > 0)
            {
                res += "<TR><TD align=center width=\"" + 5.ToString() + "%\" colspan=\"3\"><font face=\"Arial\" size=1>Пользовательские переменные</font></TD></TR>";
                res += "<TR><TD align=center width=\"" + 50.ToString() + "%\" colspan=\"2\"><font face=\"Arial\" size=1>Name</font></TD><TD align=center width=\"" + 50.ToString() + "%\"><font face=\"Arial\" size=1>Значение</font></TD></TR>";
                i = 1;
                foreach (var variable in userVars)
                {
                    res += "<TR><TD align=center width=\"" + 5.ToString() + "%\"><font face=\"Arial\" size=1>" + (i).ToString() + "</font></TD>";
                    res += "<TD align=left width=\"" + 25.ToString() + "%\"><font face=\"Arial\" size=1>" + variable.Key + "</font></TD>";
                    res += "<TD align=left width=\"" + 70.ToString() + "%\"><font face=\"Arial\" size=1>" + (("" == variable.Value) ? "&nbsp;" : variable.Value) + "</font></TD></TR>";
                    i++;
                }
            }
            res += "</TBODY></TABLE>";
            return res;
        }
        
        /// <summary>
        /// The element name is a parameter so the same writer serves both InputFile and OutputFile
        /// lists.
        /// </summary>
        public IEnumerable<XElement> WriteDataFilesPaths(string elemName, List<sshFileDesc> fileList)
        {
            List<XElement> variables = new List<XElement>();
            foreach (var fileDesc in fileList)
            {
                variables.Add(new XElement(elemName, new XAttribute("path", fileDesc.localPath), new XAttribute("encoding", (int)fileDesc.encoding)));
            }
            return variables;
        }

        public void ReadSteps(IEnumerable<XElement> steps)
        {
            foreach (var step in steps)
            {
                // A step without a stepType attribute throws; types other than "script" and "file"
                // are skipped with no message.
                String stepType = step.Attribute("stepType").Value;
                if (stepType == "script")
                {
                    sshScript scr = new sshScript();
                    scr.ReadFromXElement(step);
                    _stepsList.Add(scr);
                }
                if (stepType == "file")
                {
                    sftpFileClient scr = new sftpFileClient();
                    scr.ReadFromXElement(step);
                    _stepsList.Add(scr);
                }
            }
        }
        IEnumerable<XElement> writeSteps()
        {
            List<XElement> variables = new List<XElement>();
            foreach (var step in _stepsList)
            {
                variables.Add(step.WriteToXElement());
            }
            return variables;
        }
        /// <summary>
        /// Emits a heading table, then each step's own HTML inside a separate bordered table
        /// followed by a line break.
        /// </summary>
        private String writeStepsAsHTML()
        {
            int stepIndex = 1;
            string res = "<TABLE width=\"100%\" bordercolor=\"#BFBFBF\" style=\"border-style: solid; border-width: 0px; border-left-width: 0px; border-right-width: 0px; border-bottom-width: 0px;  \" cellspacing=0 cellpadding=2><TBODY>";
            res += "<TR><TD align=left width=\"" + 5.ToString() + "%\" colspan= \"3\"><p style=\"margin-top: 0px; margin-bottom: 2px\"><font face=\"Arial\" size=4 style=\"font-size: x-small; color: #333333\">Sequence of stages / scripts:</font></p></TD></TR>";
            res += "</TBODY></TABLE>";
            foreach (var step in _stepsList)
            {
                string curPippStepRes = "<TABLE width=\"100%\" bordercolor=\"#BFBFBF\" style=\"border-style: solid; border-width: 2px\" cellspacing=0 cellpadding=2><TBODY>";
                curPippStepRes += step.WriteAsHTML();
                curPippStepRes += "</TBODY></TABLE><br>";
                res += curPippStepRes;
                stepIndex++;
            }
            return res;
        }

        /// <summary>
        /// Runs steps in list order and returns true only if every step finishes. An exception
        /// never ends the run: the step is restarted after errorTimeOut seconds, indefinitely,
        /// until it succeeds or a stop is requested. A false result from PreProcess, Execute or
        /// PostProcess ends the run with false.
        /// </summary>
        public Boolean Execute(int sshOperationTimeOut, int errorTimeOut, ExecuteMessenger messenger, bool onlyTerminateStady = false)
        {
            // Saved so that DoStopWork can replay the run with the same settings and messenger.
            _sshOperationTimeOutLast = sshOperationTimeOut;
            _errorTimeOutLast = errorTimeOut;
            _messengerLast = messenger;

            if (!onlyTerminateStady)
                messenger.AddLogMessage(MessageCategory.Information, "Start of steps execution");
            else
                messenger.AddLogMessage(MessageCategory.Information, "Interruption of executions by the user...");

            for (int i = 0; i < _stepsList.Count; i++)
            {
                Boolean reStart = true;

                IScriptPippelineStep currStep = _stepsList[i];
                // In terminate mode only steps marked runIfCloseApp run; all others are skipped.
                if (onlyTerminateStady == true && currStep.runIfCloseApp == false)
                    continue;

                // The same step runs again while reStart stays true, which happens after an
                // exception or when the step asks for a repeat.
                while (reStart && (_stopExecuteNeed == false))
                {
                    try
                    {
                        messenger.AddLogMessage(MessageCategory.Information, "Current step: " + currStep.StepName);
                        // Cleared before the work so that only the repeat branch or the catch
                        // below can make the loop run the step again.
                        reStart = false;
                        // Each attempt, including repeats and retries after errors, gets a fresh
                        // connection setup and timeout.
                        currStep.InitStep(iosoSSHCommandConnectionInfoExtension.GetAsRenciConnectionInfo(_lornetroConInfo), sshOperationTimeOut);

                        if (_stopExecuteNeed || currStep.PreProcess(ref _commonVariables, _inputFiles, _outputFiles) == false)
                        {
                            messenger.AddLogMessage(MessageCategory.Stop, "Interrupt execution of the module by an external command or because of a critical error.");
                            return false;
                        }

                        bool res = true;
                        Exception internalException = null;
                        try
                        {
                            // Returning from here still runs the finally block, so PostProcess is
                            // called even when Execute failed or a stop was requested.
                            if (_stopExecuteNeed || (currStep.Execute() == false))
                            {
                                messenger.AddLogMessage(MessageCategory.Stop, "Interrupt execution of the module by an external command or because of a critical error.");
                                return false;
                            }
                        }
                        catch (Exception e)
                        {
                            internalException = e;
                            // The exception is kept so the finally block knows a failure is
                            // already in flight.
                            throw internalException;
                        }
                        finally
                        {
                            try
                            {
                                res = currStep.PostProcess(ref _commonVariables);
                            }
                            catch (Exception e)
                            {
                                // A PostProcess exception propagates only when Execute did not
                                // throw; otherwise it is dropped and the Execute exception reaches
                                // the outer catch.
                                if (internalException == null) 
                                    throw e;
                            }
                        }  
                            
                        if (_stopExecuteNeed || (res == false))
                        {
                            messenger.AddLogMessage(MessageCategory.Stop, "Interrupt execution of the module by an external command or because of a critical error.");
                            return false;
                        }
                        // Repeat waits timeOutBeforeRepeat seconds, e.g. 5 gives 5000 ms, then
                        // reruns the whole step from InitStep.
                        if (currStep.IsRepeatRequired())
                        {
                            nmThreadHlpr.WaitMSec(currStep.timeOutBeforeRepeat * 1000, true);
                            reStart = true;
                        }
                        else messenger.AddLogMessage(MessageCategory.Information, "Step \"" + currStep.StepName + "\" is completed!...");
                    }
                    catch (Exception e)
                    {
                        // The short message goes in the log text and the full exception string in
                        // the detail part.
                        messenger.AddLogMessage(MessageCategory.Error, " Error: " + e.Message, e.ToString());

                        // The pause is skipped when a stop is pending, and the while condition
                        // then ends the retry loop.
                        if (_stopExecuteNeed == false)
                            nmThreadHlpr.WaitMSec(errorTimeOut * 1000, true);
                        reStart = true;
                        messenger.AddLogMessage(MessageCategory.Warning, "restart step...");
                    }
                }
                // Reached when the inner loop exited because of the stop flag; a flag still set
                // from before the call makes the first step end the run this way.
                if (_stopExecuteNeed == true)
                {
                    messenger.AddLogMessage(MessageCategory.Stop, "Interrupt execution of the module by an external command.");
                    return false;
                }
            }
            messenger.AddLogMessage(MessageCategory.Stop, "The script completed successfully.");
            return true;
        }

        /// <summary>
        /// Only raises the flag; a running step is not interrupted, and Execute notices the flag at
        /// its next check. The flag stays set until DoStopWork clears it.
        /// </summary>
        public void TerminateExecution()
        {
           _stopExecuteNeed = true;
        }
    }
    /// <summary>
    /// Common base for pipeline steps: holds name, description, repeat and close-time settings,
    /// reads and writes them as Step attributes, and prepares connection and messenger in InitStep.
    /// Subclasses provide the step type and the PreProcess, Execute, PostProcess and repeat logic.
    /// </summary>
    public abstract class sshBase : IScriptPippelineStep
    {
        protected Renci.SshNet.ConnectionInfo _conInfo;

        protected String _stepName = "";
        protected String _stepDesc = "";
        public abstract string StepType {  get; }

        /// <summary>
        /// Serialized as checkReturnCode and exposed through the checkReturnValue property.
        /// </summary>
        protected Boolean _checkReturnCode = false;
        /// <summary>
        /// Serialized under the attribute name repeatReturnCode.
        /// </summary>
        protected String _repeatReturnValue = "";
        /// <summary>
        /// Seconds; Execute multiplies it by 1000 before waiting.
        /// </summary>
        protected int _timeOutBeforeRepeat = 0;
        protected Boolean _runIfCloseApp = false;

        /// <summary>
        /// Replaced on every InitStep call, so it is null until the step is first initialised.
        /// </summary>
        protected ExecuteMessenger _messenger=null;

        /// <summary>
        /// Seconds, applied to the connection timeout in InitStep.
        /// </summary>
        protected int _iStepWorkTimeOut;
        

        public Renci.SshNet.ConnectionInfo ConnectionInfo
        {
            get { return _conInfo; }
            set { _conInfo = value; }
        }

        public String StepName
        {
            get { return _stepName; }
            set { _stepName = value; }
        }
        public String StepDesc
        {
            get { return _stepDesc; }
            set { _stepDesc = value; }
        }

        public Boolean checkReturnValue
        {
            get { return _checkReturnCode; }
            set { _checkReturnCode = value; }
        }
        public String repeatReturnValue
        {
            get { return _repeatReturnValue; }
            set { _repeatReturnValue = value; }
        }
        public int timeOutBeforeRepeat
        {
            get { return _timeOutBeforeRepeat; }
            set { _timeOutBeforeRepeat = value; }
        }
        public Boolean runIfCloseApp
        {
            get { return _runIfCloseApp; }
            set { _runIfCloseApp = value; ; }
        }

        public abstract String WriteAsHTML();

        /// <summary>
        /// Only desc is optional; a missing name, checkReturnCode, repeatReturnCode,
        /// timeOutBeforeRepeat or runIfCloseApp attribute throws. Boolean.Parse ignores case, so
        /// "true" and "True" are both accepted.
        /// </summary>
        public void ReadFromXElement(XElement step)
        {
            _stepName = step.Attribute("name").Value;
            _stepDesc = step.Attribute("desc") != null ? step.Attribute("desc").Value : "";
            _checkReturnCode = Boolean.Parse(step.Attribute("checkReturnCode").Value);
            _repeatReturnValue = step.Attribute("repeatReturnCode").Value;
            _timeOutBeforeRepeat = Int32.Parse(step.Attribute("timeOutBeforeRepeat").Value);
            _runIfCloseApp = Boolean.Parse(step.Attribute("runIfCloseApp").Value);
        }
        public XElement WriteToXElement()
        {
            // stepType comes from the subclass and is the value ReadSteps dispatches on; booleans
            // are written as "true"/"false", which ReadFromXElement parses back.
            XElement step = new XElement("Step", new XAttribute("name", _stepName),
                                                new XAttribute("desc", _stepDesc),
                                                new XAttribute("stepType", StepType),
                                                new XAttribute("checkReturnCode", _checkReturnCode),
                                                new XAttribute("repeatReturnCode", _repeatReturnValue),
                                                new XAttribute("timeOutBeforeRepeat", _timeOutBeforeRepeat),
                                                new XAttribute("runIfCloseApp", _runIfCloseApp));
            return step;
        }

        /// <summary>
        /// Called by the pipeline before PreProcess on each attempt. It creates a messenger
        /// prefixed with the step name in brackets and sets the connection timeout from seconds,
        /// e.g. 20 gives a 20-second timeout.
        /// </summary>
        public void InitStep(Renci.SshNet.ConnectionInfo conInfo, int iTimeOut)
        {
            _messenger = new ExecuteMessenger("[" + StepName + "]");
            _iStepWorkTimeOut = iTimeOut;
            _conInfo = conInfo;
            _conInfo.Timeout = TimeSpan.FromSeconds(_iStepWorkTimeOut);
        }
        public abstract Boolean IsRepeatRequired();
        public abstract Boolean PreProcess(ref Dictionary<String, String> commonVariables, List<sshFileDesc> inputFiles, List<sshFileDesc> outputFiles);
        public abstract Boolean PostProcess(ref Dictionary<String, String> commonVariables);

        public abstract Boolean Execute();
        public abstract void ResetToDefault();

    }
}
