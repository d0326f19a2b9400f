// The external management of a run as the calculation core calls it (iosoExternalManagement2):
// the task change that an external command asks for, the
// column map of the protocol report at the start of a run, and the report and exit at its end (a hidden
// run's windows are hidden first, so the main window closes without asking).
// Everything else is the external management of nmShared that it extends.
using System.Collections.Generic;
using System.Windows.Forms;
using nmProjInfo;
using nmShared;

namespace nmCore
{
    public partial class iosoExternalManagement2 : iosoExternalManagement
    {
        /// <summary>An external command asks to change the current task.</summary>
        public static event EventHandler_ModifyCurrentTask ModifyCurrentTask;

        public static bool isApplicationExiting { get { return IsApplicationExiting; } }

        /// <summary>
        /// Under external management, writes the column map of the current protocol report (the string IDs of
        /// the project's inputs and outputs, and for a task its synthetics) before a run's rows.
        /// </summary>
        public static void ReportFileProtocolMapSave(bool isTask = false)
        {
            nmProjInfoCls proj = nmProjInfoCls.ActiveProject;
            if (!Started || proj == null)
                return;
            var ids = new List<string>();
            foreach (nmFileParamInfo p in proj.GetParamsToProtocolMap())
                ids.Add(proj.GetStringID(p));
            if (isTask && proj.Tasks.SelectedTask != null && proj.Tasks.SelectedTask.SyntheticParams != null)
                foreach (nmSyntheticTaskParamInfo s in proj.Tasks.SelectedTask.SyntheticParams)
                    ids.Add(proj.GetStringID(s));
            ReportProtocolCurrentAppend(string.Join(";", ids), -1, System.IO.Path.GetDirectoryName(proj.ProjFilePath));
        }

        /// <summary>
        /// Under external management, reports how the run ended and, when the program is to stop with the
        /// run, closes it.
        /// </summary>
        public static void Exit(MessageCodes code, string message)
        {
            if (!Started)
                return;
            ReportCurrentAppend(code, message);
            if (!ExitOnStop)
                return;
            ApplicationState = ApplicationStates.Exiting;
            StopWaiting();
            // A hidden run's main window is shown transparent: hidden now, it closes without the close
            // questions, which a hidden run answers Cancel.
            if (!Visible)
                foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                    form.Hide();
            Application.Exit();
        }
    }
}
