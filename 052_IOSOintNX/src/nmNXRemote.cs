/*
 * Runs jobs in a separate NX session through files. The first job launches ugraf.exe -nx, each job
 * is written as lines to a per-process job file, and the result is read from a matching answer
 * file that NX produces. The static Err holds the last outcome and is what callers read after the
 * bool return. KillNX ends the launched session, while OpenProject starts its own session for
 * interactive use and waits for it to close.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using TaltaRen;

namespace IOSOintNX
{
    public class nmNXRemote
    {
        static string sCommandFilePath = "";
        static Process _nxProcess = null;
        public static string _startupJobsAnswerFileName;
        public static nmNXHelper.NXErrorDesc Err;

        static void Init()
        {
            // Both names carry this process id, e.g. id 4120 gives jobs\job4120.dat and
            // jobs\answ_job4120.dat, so concurrent workers do not share files.
            var startupNXAppFolder = nmGetAdditionalFilePath.GetLocalNXIntModuleFolder() + "\\startup\\jobs\\";
            var nameSuffix = "job" + Process.GetCurrentProcess().Id.ToString() + ".dat";
            sCommandFilePath = startupNXAppFolder + nameSuffix;
            _startupJobsAnswerFileName = startupNXAppFolder + "answ_" + nameSuffix;
            Err = GetErrorDesc("", (int)nmNXHelper.NXErrorCodes.cNoError_ErrCode);
        }
        /// <summary>
        /// Reuses a live session; otherwise exports USER_STARTUP first so the new ugraf.exe
        /// inherits it, then builds the file names and starts NX.
        /// </summary>
        static bool RunNXIfNeed()
        {
            if ((_nxProcess != null) && (_nxProcess.HasExited == false))
                return true;

            if(!nmNXIntegratorUtils.SetStartupNXAppFolder())
                return false;
            
            try
            {
                Init();
                var startInfo = new ProcessStartInfo();
                startInfo.FileName = System.IO.Path.Combine(nmNXIntegratorUtils.NXBinaryPath, "ugraf.exe");
                startInfo.Arguments = "-nx";

                _nxProcess = Process.Start(startInfo); 
            }
            catch (Exception e)
            {
                Err = GetErrorDesc(e.Message, (int)nmNXHelper.NXErrorCodes.eException_ErrCode);
                return false;
            }
            return true;
        }
        /// <summary>
        /// The first line is the integer error code and the rest are rejoined with line breaks as
        /// the message; the file is deleted once read. A non-numeric or empty file throws, which
        /// SendCmndAndGetAnswer reports as an exception code.
        /// </summary>
        static nmNXHelper.NXErrorDesc GetErrorDescByAnswFile(string answFileName)
        {
            var errorDesc = new nmNXHelper.NXErrorDesc();
            string[] errDescLines = File.ReadAllLines(answFileName);
            File.Delete(answFileName);
            errorDesc.iErrCode = Convert.ToInt32(errDescLines[0]);
            StringBuilder result = new StringBuilder();
            for (int i = 1; i < errDescLines.Length; i++)
                result.AppendLine(errDescLines[i]);
            errorDesc.sErrMsg = result.ToString();
            return errorDesc;
        }

        static nmNXHelper.NXErrorDesc GetErrorDesc(string sErr, int iCode) 
        {
            return new nmNXHelper.NXErrorDesc() { iErrCode = iCode, sErrMsg = sErr };
        }

        /// <summary>
        /// Command 1 has ten argument lines in fixed order: project, template, four flags as
        /// True/False, then the four export paths.
        /// </summary>
        public static bool EnumProject(string sFullPath2NXProject, string sFullPath2ProjectTemplate, AdditParams prms)
        {
            string[] commandLines = {"1", sFullPath2NXProject, sFullPath2ProjectTemplate, 
                                     prms.bSaveIGES_mode.ToString(), 
                                     prms.bSaveParaSolid_mode.ToString(), 
                                     prms.bSaveSTEP_mode.ToString(), 
                                     prms.bSaveScreenShoot.ToString(),
                                     prms.sIGESFilePath,
                                     prms.sParasolidFilePath,
                                     prms.sSTEPFilePath,
                                     prms.sScreenShootFilePath};
            return SendCmndAndGetAnswer(commandLines);
        }

        /// <summary>
        /// Writes the command, waits for the answer file through nmThreadHlpr.WaitFile, and returns
        /// true only for the no-error code; a missing answer or any exception sets Err to the
        /// exception code.
        /// </summary>
        static bool SendCmndAndGetAnswer(string[] commandLines)
        {
            if (!RunNXIfNeed()) 
                return false;

            try
            {
                File.WriteAllLines(sCommandFilePath, commandLines);
                if (!nmThreadHlpr.WaitFile(_startupJobsAnswerFileName, 500, 500))
                {
                    Err = GetErrorDesc(
                        string.Format("Answer file {0} not found.", _startupJobsAnswerFileName), 
                        (int)nmNXHelper.NXErrorCodes.eException_ErrCode);
                    return false;
                }
                Err = GetErrorDescByAnswFile(_startupJobsAnswerFileName);

                return Err.iErrCode == (int)nmNXHelper.NXErrorCodes.cNoError_ErrCode;
            }
            catch (Exception e)
            {
                Err = GetErrorDesc(e.Message, (int)nmNXHelper.NXErrorCodes.eException_ErrCode);
                return false;
            }
        }

        public static bool RebuildProject(string inputFile, string outputFile)
        {
            // Command 2 carries the input and output file paths.
            string[] commandLines = { "2", inputFile, outputFile };
            return SendCmndAndGetAnswer(commandLines);
        }

        /// <summary>
        /// Only affects the session started by RunNXIfNeed; a session started by OpenProject is not
        /// tracked here.
        /// </summary>
        public static void KillNX()
        {
            if ((_nxProcess == null) || (_nxProcess.HasExited))
                return;

            _nxProcess.Kill();
        }

        /// <summary>
        /// Quotes are stripped from the path so it cannot end the quoted -retrieve argument, and
        /// null becomes empty. Blocks until the user closes NX; Err is changed only on failure.
        /// </summary>
        public static bool OpenProject(string project)
        {
            Process nxProcess = null;

            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = System.IO.Path.Combine(nmNXIntegratorUtils.NXBinaryPath, "ugraf.exe");
                startInfo.Arguments = "-nx -retrieve:\"" + (project ?? "").Replace("\"", "") + "\"";

                nxProcess = Process.Start(startInfo);
                nxProcess.WaitForExit();
            }
            catch (Exception e)
            {
                Err = GetErrorDesc(e.Message, (int)nmNXHelper.NXErrorCodes.eException_ErrCode);
                return false;
            }
            return true;
        }
    }
}
