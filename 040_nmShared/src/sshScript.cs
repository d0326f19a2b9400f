/*
 * A pipeline step that runs a user shell script on a remote host and exchanges shared variables
 * with it. PreProcess finds the variables the script mentions and uploads a wrapper: assignments,
 * then the user script, then echo lines that print each variable between <IVAR> tags. Execute
 * makes the file executable, runs it, and streams stdout and stderr to the messenger while
 * collecting the tagged lines. It deletes the file and, on a zero exit code, writes the echoed
 * values back into the shared dictionary. PostProcess deletes the file only if Execute did not get
 * that far.
 */
using System;
using System.Collections.Generic;
using Renci.SshNet;
using System.Xml.Linq;
using nmShared.Properties;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Renci.SshNet.Common;

namespace nmShared
{
    public class sshScript : sshBase, IScriptPippelineStep
    {
        private string _scriptFileName = "";
        /// <summary>
        /// Filled by PreProcess and used by Execute to decide which tagged values must appear in
        /// the output.
        /// </summary>
        private List<string> _usedVariables = new List<string>();
        private Dictionary<string, string> _commonVariables;
        /// <summary>
        /// Set when Execute starts and cleared only after the remote file is deleted, so
        /// PostProcess retries the delete after an interrupted run.
        /// </summary>
        private bool _bPostProcessExecNeed = false;
        /// <summary>
        /// Holds the text after the last newline of the previous read, so a line split across reads
        /// is routed only once it is complete.
        /// </summary>
        private string _sPendingOutput = "";

        #region fields
        private string _userScript = "";
        private string _sResult = "";
        private string _sError = "";
        #endregion

        #region constructor

        public sshScript()
        {
        }
        #endregion


        #region IPipelineStep Members

        public void ReadFromXElement(XElement step)
        {
            base.ReadFromXElement(step);
            // The whole text content of the element is the script.
            _userScript = step.Value;
        }

        public XElement WriteToXElement()
        {
            XElement step = base.WriteToXElement();
            step.Value = _userScript;
            return step;
        }

        public override string WriteAsHTML()
        {
            try
            {
                string sHtml = Properties.Resources.stage_html_template.Replace("[IOSO_NAME]", _stepName)
                                                                .Replace("[IOSO_DESC]", _stepDesc)
                                                                .Replace("[IOSO_CONTENT]", _userScript.Replace("\n", "<br>"));
                string sIco = "";
                // The post-process icon overrides the status icon when both flags are set.
                if (_checkReturnCode)
                {
                    sIco = Application.StartupPath + "\\ICO\\status.png";
                }
                if (_runIfCloseApp)
                {
                    sIco = Application.StartupPath + "\\ICO\\postp.png";
                }
                if (!_checkReturnCode &&!_runIfCloseApp)
                {
                    sIco = Application.StartupPath + "\\ICO\\common.png";
                }
                return sHtml.Replace("[IOSO_ICO]", sIco);

            }
            catch (Exception)
            {
                string HTMLText = "<TR><TD align=left bgcolor=\"#F0F0F0\" width=\"" + ((int)(10) * 1).ToString() + "%\"><font face=\"Arial\" color=\"#8E8A8A\" size=2>Наименование:</font></TD>";
                HTMLText += "<TD align=left bgcolor=\"#F0F0F0\" width=\"" + ((int)(90) * 1).ToString() + "%\"><font face=\"Arial\" size=2 color=\"#767171\"><b>" + _stepName + " </b></font></TD></TR>";
                HTMLText += "<TR><TD align=left bgcolor=\"#F0F0F0\" width=\"" + ((int)(10) * 1).ToString() + "%\"><font face=\"Arial\" color=\"#8E8A8A\" size=2>Описание:</font></TD>";
                HTMLText += "<TD align=left bgcolor=\"#F0F0F0\" width=\"" + ((int)(90) * 1).ToString() + "%\"><font face=\"Arial\" size=2 color=\"#8E8A8A\"><b>" + _stepDesc + "</b></font></TD></TR>";
                HTMLText += "<TR><TD align=left width=\"" + ((int)(5) * 1).ToString() + "%\" colspan= \"3\"><font face=\"Arial\" size=1>" + _userScript.Replace("\n", "<br>") + "</font></TD></TR>";
                return HTMLText;
            }
        }


        public override bool PreProcess(ref Dictionary<string, string> commonVariables, List<sshFileDesc> inputFiles,List<sshFileDesc> outputFiles)
        {

            _commonVariables = commonVariables;

            // An empty script skips the upload, and Execute and PostProcess skip their work too.
            if (string.IsNullOrEmpty(_userScript))
            {
                return true;
            }

            _usedVariables.Clear();
            foreach (KeyValuePair<string, string> pair in _commonVariables)
            {
                // This is a substring test, so a short name such as X counts as used whenever the
                // script contains that letter anywhere.
                if (_userScript.IndexOf(pair.Key) != -1)
                {
                    _usedVariables.Add(pair.Key);
                }
            }
            // Assignments go before the user script and echo lines after it. For example, with X=3
            // used, the file contains "X='3'", then the script, then echo "<IVAR>X=$X</IVAR>".
            string sFullText = "#!/bin/sh\n" +GetInputVariablesSetScript(_usedVariables) + _userScript + "\n" + GetOutputVariablesSetScript(_usedVariables);
            // The name is generated once per instance and reused on later PreProcess calls.
            _scriptFileName = string.IsNullOrEmpty(_scriptFileName) ? "/tmp/IOSO/IOSO_t" +System.Guid.NewGuid().ToString()  : _scriptFileName;
            _scriptFileName = _scriptFileName.Replace('\\', '/');

            _messenger.AddLogMessage(MessageCategory.Information, "[Preprocess] Upload script to the host \"" + _conInfo.Host + "\"");

            try
            {
                using (SftpClient sftp = new SftpClient(_conInfo))
                {
                    sftp.Connect();
                    if (!sftp.Exists("/tmp/IOSO/"))
                    {
                        sftp.CreateDirectory("/tmp/IOSO/");
                        sftp.ChangePermissions("/tmp/IOSO/", 777);
                    }
                    // The file is written without a BOM, because a BOM before "#!" would stop the
                    // kernel from recognising the interpreter line.
                    sftp.WriteAllText(_scriptFileName, sFullText, new UTF8Encoding(false));
                    sftp.OperationTimeout = _conInfo.Timeout;
                    sftp.Disconnect();
                }
            }
            catch (System.Exception ex)               
            {
                string sErrText = "";
                // As in the other steps, network failures are rethrown and all other failures are
                // logged and return false.
                if (sshHelper.GetIOSONetErrorBySSHExcept(ex, out sErrText) == nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrSSHnetError)
                {
                    throw ex;
                }
                else
                {
                    _messenger.AddLogMessage(MessageCategory.CriticalError, "[Preprocess] Critical error: "+ sErrText);
                    return false;
                }
            }
            return true;
        }



        public override bool PostProcess(ref Dictionary<string, string> commonVariables)
        {
            if (string.IsNullOrEmpty(_userScript))
            {
                return true;
            }

            // True only when Execute failed before it deleted the script.
            if (_bPostProcessExecNeed)
            {
                try
                {
                    using (SshClient sshClient = new SshClient(_conInfo))
                    {
                        sshClient.Connect();
                        SshCommand commandRM = sshClient.CreateCommand("rm " + _scriptFileName);
                        commandRM.Execute();
                        if (commandRM.ExitStatus != 0)
                        {
                            _messenger.AddLogMessage(MessageCategory.Warning, "[Postprocess] Delete script file failed, return code = " + commandRM.ExitStatus.ToString());
                        }

                        sshClient.Disconnect();
                        _bPostProcessExecNeed = false;
                    }
                }
                catch (System.Exception ex)
                {
                    string sErrText = "";
                    if (sshHelper.GetIOSONetErrorBySSHExcept(ex, out sErrText) == nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrSSHnetError)
                    {
                        throw ex;
                    }
                    else
                    {
                        _messenger.AddLogMessage(MessageCategory.CriticalError, "[Postprocess] Critical error: " + sErrText);
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Display members
        public string UserScript
        {
            get { return _userScript; }
            set { _userScript = value; }
        }
        #endregion
        #region IPipelineStep Members


        private string GetInputVariablesSetScript(List<string> usedVariables)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in _commonVariables)
            {
                if (usedVariables.Contains(pair.Key))
                {
                    sb.Append(pair.Key);
                    sb.Append("=");
                    // Empty values become "". All other values are single-quoted, so the shell
                    // expands nothing in them.
                    sb.Append(string.IsNullOrEmpty(pair.Value) ? "\"\"" : QuoteShellValue(pair.Value));
                    sb.Append("\n");
                }
            }
            return sb.ToString();
        }
        private static string QuoteShellValue(string sValue)
        {
            // Each embedded quote closes the quoted string, adds an escaped quote and reopens it.
            // For example, it's becomes 'it'\''s'.
            return "'" + sValue.Replace("'", "'\\''") + "'";
        }

        private string GetOutputVariablesSetScript(List<string> usedVariables)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in _commonVariables)
            {
                if (usedVariables.Contains(pair.Key) )
                {
                    // Double quotes let the shell expand $name, so each echo prints the variable's
                    // final value.
                    sb.Append("echo \"<IVAR>" + pair.Key + "=$" + pair.Key + "</IVAR>\"" + "\n");
                }
            }
            return sb.ToString();
        }

        private bool ParseOutputVariables(string sResult, List<string> usedVariables, out string criticalErrorText)
        {
            criticalErrorText = "";
            Dictionary<string, string> outputValues = new Dictionary<string, string>();           
            foreach (KeyValuePair<string, string> pair in _commonVariables)
            {
                if (usedVariables.Contains(pair.Key))
                {
                    string sPattern = pair.Key + "=";
                    // The lookbehind ties the name to the tag, so the pattern for X does not match
                    // a line for XX. The greedy (.*) stops at the end of the line, because . does
                    // not match a newline. For example, "<IVAR>Out=7</IVAR>" yields 7.
                    Match match = Regex.Match(sResult, "(?<=<IVAR>)" + sPattern + "(.*)(?=</IVAR>)");
                    if (!match.Success)
                    {
                        criticalErrorText = "Common variable " + pair.Key +" output value not found.";
                        // The method stops at the first missing variable, before anything is
                        // written back, so a failed parse leaves the dictionary unchanged.
                        return false;
                    }
                    outputValues.Add(pair.Key, match.Value.Replace(sPattern, ""));
                }
            }

            //Сохранение полученных значений в общедоступных переменных
            foreach (KeyValuePair<string, string> pair in outputValues)
            {
                _commonVariables[pair.Key] = outputValues[pair.Key];
            }
            return true;
        }

        public string Result
        {
            get { return _sResult; }
        }

        public string Error
        {
            get { return _sError; }
        }
        public override string StepType
        {
            get { return "script"; }
        }

        public override void ResetToDefault()
        {
            _userScript = "";
        }
        #endregion
        #region Execute

        public override bool Execute()
        {
            if (string.IsNullOrEmpty(_userScript))
            {
                _messenger.AddLogMessage(MessageCategory.Information, "[Execute] Script is empty, goto to next step.");
                return true;
            }
            int iExitStatus = 0;
            StringBuilder sbIOSOoutputVariablesText = new StringBuilder();

            try
            {
                _bPostProcessExecNeed = true;
                using (SshClient sshClient = new SshClient(_conInfo))
                {
                    sbIOSOoutputVariablesText.Clear();
                    _sPendingOutput = "";
                    _messenger.AddLogMessage(MessageCategory.Information, "[Execute] Run script on the host \"" + _conInfo.Host + "\"");
                    sshClient.Connect();
                    // Permission failures only log a warning; running the file will show whether
                    // it is executable.
                    var command = sshClient.CreateCommand("chmod 700 " + _scriptFileName);
                    command.Execute();
                    if (command.ExitStatus != 0)
                    {
                        _messenger.AddLogMessage(MessageCategory.Warning, "[Execute] Setting user permissions for the script failed, return code = " + command.ExitStatus.ToString());
                    }
                    command = sshClient.CreateCommand("chmod +x " + _scriptFileName);
                    command.Execute();
                    if (command.ExitStatus != 0)
                    {
                        _messenger.AddLogMessage(MessageCategory.Warning, "[Execute] Setting exec permissions for the script failed, return code = " + command.ExitStatus.ToString());
                    }
                    command.Dispose();

                    var command1 = sshClient.CreateCommand(_scriptFileName);
                    // The step timeout is given in seconds.
                    command1.CommandTimeout = TimeSpan.FromSeconds(_iStepWorkTimeOut);
                    _messenger.AddLogMessage(MessageCategory.Information, "[Execute] Execution of a remote script");
                    IAsyncResult result = command1.BeginExecute();

                    var outputStream = ((PipeStream)command1.OutputStream);
                    // With BlockLastReadBuffer off, ReadToEnd returns what has arrived so far
                    // instead of blocking, which lets the loop below poll both streams while the
                    // command runs.
                    outputStream.BlockLastReadBuffer = false;
                    var extendedOutputStream = ((PipeStream)command1.ExtendedOutputStream);
                    extendedOutputStream.BlockLastReadBuffer = false;

                    StreamReader reader = new StreamReader(command1.OutputStream);
                    StreamReader readerERR = new StreamReader(command1.ExtendedOutputStream);

                    // This loop polls without sleeping until the command finishes.
                    while (!result.IsCompleted)
                    {
                        CheckOutputAndReportProgress(reader, readerERR, sbIOSOoutputVariablesText, _messenger, outputStream, extendedOutputStream);
                    }
                    // check the output last time
                    CheckOutputAndReportProgress(reader, readerERR, sbIOSOoutputVariablesText, _messenger, outputStream, extendedOutputStream);
                    // A last line without a newline is routed as a whole line.
                    if (_sPendingOutput != "")
                    {
                        _sPendingOutput += "\n";
                        CheckOutputAndReportProgress(reader, readerERR, sbIOSOoutputVariablesText, _messenger, outputStream, extendedOutputStream);
                    }


                    // EndExecute runs only after all output has been drained, so the exit status
                    // is read after every line has been routed.
                    command1.EndExecute(result);
                    iExitStatus = command1.ExitStatus;

                    SshCommand commandRM = sshClient.CreateCommand("rm " + _scriptFileName);
                    commandRM.Execute();
                    if (commandRM.ExitStatus != 0)
                    {
                        _messenger.AddLogMessage(MessageCategory.Warning, "[Execute] Delete script file failed, return code = " + commandRM.ExitStatus.ToString());
                    }

                    sshClient.Disconnect();
                    // Cleared only on this path. Any exception above leaves it set, so PostProcess
                    // deletes the file.
                    _bPostProcessExecNeed = false;
                }
            }

            catch (System.Exception ex)
            {
                string sErrText = "";
                if (sshHelper.GetIOSONetErrorBySSHExcept(ex, out sErrText) == nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrSSHnetError)
                {
                    throw ex;
                }
                else
                {
                    _messenger.AddLogMessage(MessageCategory.CriticalError, "[Execute] Critical error: " + sErrText);
                    return false;
                }
            }

            // With a nonzero exit code, no variables are parsed and the dictionary keeps its
            // earlier values.
            if (iExitStatus != 0)
            {
                _messenger.AddLogMessage(MessageCategory.CriticalError, "[Execute] Critical error: exit code = " + iExitStatus.ToString());
                return false;
            }

            if (iExitStatus == 0)
            {
                string sErrText = "";
                if (!ParseOutputVariables(sbIOSOoutputVariablesText.ToString(), _usedVariables, out sErrText))
                {
                    _messenger.AddLogMessage(MessageCategory.CriticalError, "[Postprocess] Critical error: " + sErrText);
                    return false;
                }
            }


            // If the script used the status message variable, its new value is shown as the step
            // status.
            if (_usedVariables.Contains(nmSharedConst.nmCustomPropertiesNames.csCalcStatusMsg))
            {
                _messenger.AddSatusMessage(_commonVariables[nmSharedConst.nmCustomPropertiesNames.csCalcStatusMsg]);
            }
            return true;
        }


        public override bool IsRepeatRequired()
        {
            if (checkReturnValue)
            {
                _messenger.AddLogMessage(MessageCategory.Warning,"The \"" + StepName + "\" step requires an analysis of the IOSO_CHECKED_VAR value.");
                // Throws if the checked variable is missing from the dictionary.
                string sVarValue = _commonVariables[nmSharedConst.nmCustomPropertiesNames.csCheckedVariable];
                // An exact match with the configured value asks the pipeline to run the step
                // again.
                if (repeatReturnValue == sVarValue)
                {
                    _messenger.AddLogMessage(MessageCategory.Warning, "IOSO_CHECKED_VAR value = " + sVarValue +", restart execution...");
                    return true;
                }
                else
                {
                    _messenger.AddLogMessage(MessageCategory.Information, "IOSO_CHECKED_VAR value = " + sVarValue + ", continue execution...");
                }
            }
            
            return false;
        }

        private void CheckOutputAndReportProgress(StreamReader readerStdOut, StreamReader readerStdError,StringBuilder sbIOSOoutputVariablesText, ExecuteMessenger messenger, PipeStream outs, PipeStream errs)
        {
            // Carried-over text is prepended so that a line split across reads is rebuilt. For
            // example, "abc\n<IVAR>Out=7</IV" routes abc and keeps the tag fragment until "AR>\n"
            // arrives.
            string output = _sPendingOutput + readerStdOut.ReadToEnd();
            _sPendingOutput = "";
            string errors = readerStdError.ReadToEnd();

            if (!string.IsNullOrEmpty(errors))
            {
                // stderr has no carry-over: each read is split on its own and empty lines are
                // dropped.
                string[] sOut = errors.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string o in sOut)
                {
                    messenger.AddStandartErrorMessage(o);
                }
            }

            if (!string.IsNullOrEmpty(output))
             {
                 // If there is no newline, iLastNewLine is -1, so the whole text is held back and
                 // nothing is routed yet.
                 int iLastNewLine = output.LastIndexOf('\n');
                 _sPendingOutput = output.Substring(iLastNewLine + 1);
                 output = output.Substring(0, iLastNewLine + 1);
                 string[] sOut = output.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                 foreach (string o in sOut)
                 {
                     // Tagged lines are kept out of the visible output and are only buffered for
                     // ParseOutputVariables.
                     if (o.IndexOf("<IVAR>") == -1)
                     {
                         messenger.AddStandartOutputMessage(o);
                     }
                     else
                     {
                         // Only whole lines are buffered here. A trailing partial line waits
                         // for the next poll before it is routed.
                         sbIOSOoutputVariablesText.Append(o + "\n");
                     }
                 }
            }
        }
        #endregion
    }
}
