/*
 * Static SSH utilities: read a remote text file over SFTP, smoke-test a connection by running a
 * small script step, and map SSH.NET and argument exceptions to the program's network error codes.
 * The other SSH classes use the mapping to decide whether a failure is rethrown or logged.
 */
using System;
using System.Collections.Generic;
using Renci.SshNet.Common;
using Renci.SshNet;
using System.Xml.Linq;
using System.Text;

namespace nmShared
{
    public class sshHelper
    {

        public static nmSharedConst.nmNetworkLibErrCodes GetFileTextBySFTP(string sPath, Encoding enc, ConnectionInfo conInfo, out string sFileContent,out string sErrMesage)
        {
            sFileContent = "";
            // This changes the caller's ConnectionInfo, so the 25-second timeout also applies to
            // its later uses.
            conInfo.Timeout = TimeSpan.FromSeconds(25);
            try
            {
                using (SftpClient sftp = new SftpClient(conInfo))
                {
                    sftp.Connect();
                    // Windows-style separators are converted so the remote path uses slashes.
                    sFileContent = sftp.ReadAllText(sPath.Replace("\\", "/"), enc);
                    sftp.Disconnect();
                }
            }
            catch (System.Exception ex)
            {
                // On failure sFileContent stays "", and the message comes from the exception.
                return GetIOSONetErrorBySSHExcept(ex, out sErrMesage);
            }
            sErrMesage = "";
            return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrOK;

        }


        public static nmSharedConst.nmNetworkLibErrCodes TestSSHConnection(ConnectionInfo conInfo,out string sErrMesage)
        {
            try
            {
                // The shared string log is cleared so that, on failure, sErrMesage holds only this
                // test's messages.
                ExecuteMessenger.ClearStringLog();
                ExecuteMessenger.InitCoreAndModel(System.Diagnostics.Process.GetCurrentProcess().Id, 1, 1, true, 10000);
                ExecuteMessenger _messenger = new ExecuteMessenger("");
                sshScript _script = new sshScript();
                _script.StepName = "Test";
                _script.InitStep(conInfo, 10);
                // All three names occur in the script text, so the script step passes all three in
                // and echoes all three back.
                Dictionary<string, string> v = new Dictionary<string,string>();
                v.Add("X", "3");
                v.Add("Y", "4");
                v.Add("Out", "");
                // Shell arithmetic: with X=3 and Y=4, the echoed output sets Out to 7.
                _script.UserScript = "Out=$(($X + $Y))";
                // PreProcess uploads the script, Execute runs it and parses the echoed values, and
                // PostProcess removes the script file if Execute could not.
                if (!_script.PreProcess(ref v,null,null))
                {
                    sErrMesage = ExecuteMessenger.stringLog;
                    return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrRunApp;
                }
                if(!_script.Execute())
                {
                    sErrMesage = ExecuteMessenger.stringLog;
                    return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrRunApp;
                }
                _script.PostProcess(ref v);
                // A wrong result means the connection worked but the script ran incorrectly, so it
                // is reported as an SSH error rather than a run error.
                if ("7" != v["Out"])
                {
                    sErrMesage = "SSH script execution failed";
                    return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrSSHerror;
                }
            }
            catch (System.Exception ex)
            {
                return GetIOSONetErrorBySSHExcept(ex, out sErrMesage);
            }
            sErrMesage = "";
            return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrOK;
        }

        public static nmSharedConst.nmNetworkLibErrCodes GetIOSONetErrorBySSHExcept(System.Exception Exception, out string sErrMesage)
        {
            
            // The message is always copied from the exception, and only the code varies. Missing
            // paths, denied permissions and bad credentials get their own codes.
            if (Exception is Renci.SshNet.Common.SftpPathNotFoundException)
            {
                sErrMesage = Exception.Message;
                return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrFileNotFound;
            }
            if (Exception is Renci.SshNet.Common.SftpPermissionDeniedException)
            {
                sErrMesage = Exception.Message;
                return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrAccessDenied;
            }
            if (Exception is Renci.SshNet.Common.SshAuthenticationException)
            {
                sErrMesage = Exception.Message;
                return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrAccessParams;
            }

            // ArgumentNullException also lands here, because it derives from ArgumentException.
            if (Exception is System.ArgumentException)
            {
                sErrMesage = Exception.Message;
                return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrAccessParams;
            }

            // Callers rethrow only this code, so timeouts and connection failures propagate
            // instead of being logged.
            if (Exception is Renci.SshNet.Common.SshOperationTimeoutException)
            {
                sErrMesage = Exception.Message;
                return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrSSHnetError; 
            }

            if (Exception is Renci.SshNet.Common.SshConnectionException)
            {
                sErrMesage = Exception.Message;
                return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrSSHnetError; 
            }
             
             // Anything unrecognised is reported as a general SSH error.
             sErrMesage = Exception.Message;
             return nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrSSHerror;
        }

    }

}
