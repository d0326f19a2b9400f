/*
 * Lets the user configure and export a task file for external management of the project. When the
 * form becomes visible, it copies the current values from the static members of
 * lornetroExternalManagement into the controls and proposes a task file path. Pressing OK copies
 * the controls back into those same static members, then calls nmCore.iosoExternalManagement2.Save
 * with the chosen path and the two export check boxes. The OK button is enabled only while the
 * task file path box holds non-blank text. The constructor replaces the designer captions and
 * combo items with localized texts once, before the form is first shown.
 */
using System;
using System.IO;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmWinControls;

namespace nmMain
{
    public partial class dlgExternalManagementExportSettings : nmForm
    {
        #region Constructor

        public dlgExternalManagementExportSettings()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it overwrites captions and combo items
            // on controls that InitializeComponent creates; called earlier, every control field
            // would still be null.
            InitTextValues();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Assigns each visible caption from nmMUISupportForm and rebuilds the six two-item combo
        /// lists. It runs once per instance, so texts reflect the language active at construction
        /// time.
        /// </summary>
        private void InitTextValues()
        {
            Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_Text;
            lblTaskFilePath.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblTaskFilePath_Text;

            pageRoot.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_pageRoot_Text;
            pageModels.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_pageModels_Text;
            pageOptimization.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_pageOptimization_Text;

            lblProjectFilePath.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblProjectFilePath_Text;
            cbxTaskFileDirectoryIsCurrent.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_cbxTaskFileDirectoryIsCurrent_Text;
            cbxAutorun.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_cbxAutorun_Text;
            lblComputationMode.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblComputationMode_Text;
            lblStartMode.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblStartMode_Text;
            lblWaitingMode.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblWaitingMode_Text;
            cbxSaveOnStop.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_cbxSaveOnStop_Text;
            cbxExitOnStop.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_cbxExitOnStop_Text;
            cbxVisible.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_cbxVisible_Text;
            lblWorkPath.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblWorkPath_Text;
            lblInitDataFile.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblInitDataFile_Text;
            lblReportFileCurrent.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblReportFileCurrent_Text;
            lblReportFileCurrentProtocol.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblReportFileCurrentProtocol_Text;
            lblReportFileCurrentPareto.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblReportFileCurrentPareto_Text;
            lblReportFileResult.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblReportFileResult_Text;
            lblReportFileResultProtocol.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblReportFileResultProtocol_Text;
            lblReportFileResultPareto.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblReportFileResultPareto_Text;
            lblResultParetoSelectorType.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblResultParetoSelectorType_Text;
            lblParetoContentType.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblParetoContentType_Text;
            lblReportFileRecordingDirection.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblReportFileRecordingDirection_Text;
            lblCommandFile.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblCommandFile_Text;

            cbxExportModelsSettings.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_cbxExportModelsSettings_Text;
            lblModelsHelp.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblModelsHelp_Text;

            cbxExportOptimizationSettings.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_cbxExportOptimizationSettings_Text;
            lblOptimizationHelp.Text = nmMUI.nmMUISupportForm.nmMain_dlgExternalManagementExportSettings_lblOptimizationHelp_Text;

            // These two resources are named without the nmMain_ prefix used by the other captions
            // in this method.
            pbOk.Text = nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_pbOk_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_pbCancel_Text;

            // The designer has already filled these lists. They are cleared and refilled with
            // localized texts, and the item order must match the numbering of the matching
            // lornetroExternalManagement enums, because the selection is cast to and from them by
            // index.
            cmbComputationMode.Items.Clear();
            cmbComputationMode.Items.AddRange(new object[] {
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbComputationMode_Item1_Text,
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbComputationMode_Item2_Text});

            cmbStartMode.Items.Clear();
            cmbStartMode.Items.AddRange(new object[] {
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbStartMode_Item1_Text,
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbStartMode_Item2_Text});

            cmbWaitingMode.Items.Clear();
            cmbWaitingMode.Items.AddRange(new object[] {
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbWaitingMode_Item1_Text,
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbWaitingMode_Item2_Text});

            cmbResultParetoSelectorType.Items.Clear();
            cmbResultParetoSelectorType.Items.AddRange(new object[] {
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbResultParetoSelectorType_Item1_Text,
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbResultParetoSelectorType_Item2_Text});

            cmbParetoContentType.Items.Clear();
            cmbParetoContentType.Items.AddRange(new object[] {
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbParetoContentType_Item1_Text,
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbParetoContentType_Item2_Text});

            cmbReportFileRecordingDirection.Items.Clear();
            cmbReportFileRecordingDirection.Items.AddRange(new object[] {
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbReportFileRecordingDirection_Item1_Text,
            nmMUI.nmMUISupportForm.dlgExternalManagementExportSettings_cmbReportFileRecordingDirection_Item2_Text});
        }


        /// <summary>
        /// Builds the suggested full task file path. It takes the name from
        /// GenerateTaskFileDafaultName and places it in the directory of the active project file.
        /// For example, with an empty text box and project file dir\a.prj, the name is "a" followed
        /// by TaskFileExt, and the result is that name inside dir. If the box already holds a
        /// rooted path, Path.Combine returns that rooted path unchanged. A bare file name typed by
        /// the user is moved under the project directory.
        /// </summary>
        private string GenerateTaskFileDafaultPath()
        {
            string TaskFileName = GenerateTaskFileDafaultName();
            string iResult = TaskFileName;
            
            try
            {
                // With a blank name or no project path, the name is returned as is, which may
                // itself be blank.
                if (!string.IsNullOrWhiteSpace(TaskFileName) && !string.IsNullOrWhiteSpace(nmProjInfoCls.ActiveProject.ProjFilePath))
                {
                    iResult = Path.Combine(Path.GetDirectoryName(nmProjInfoCls.ActiveProject.ProjFilePath), TaskFileName);
                }
            }
            catch 
            {
                // Any failure, for example invalid path characters, yields null rather than an
                // exception. The caller then writes null into the text box, which leaves it empty
                // and OK disabled.
                iResult = null;
            }

            return iResult;
        }


        /// <summary>
        /// Returns whatever the user has typed, when it is non-blank. Otherwise it derives a name
        /// from the project file name without its extension, with TaskFileExt appended directly and
        /// no separator added. It returns null if reading the paths throws.
        /// </summary>
        private string GenerateTaskFileDafaultName()
        {
            string iResult = dfTaskFilePath.Text;

            try
            {
                if (string.IsNullOrWhiteSpace(iResult) && !string.IsNullOrWhiteSpace(nmProjInfoCls.ActiveProject.ProjFilePath))
                {
                    iResult = Path.GetFileNameWithoutExtension(nmProjInfoCls.ActiveProject.ProjFilePath) + 
                              nmMUI.nmMUISupport.ExternalManagement.TaskFileExt;
                }
            }
            catch
            {
                iResult = null;
            }

            return iResult;
        }


        /// <summary>
        /// Runs every time the form is shown or hidden. Only the show transition reloads the
        /// controls, so edits from a previous cancelled showing are discarded and replaced by the
        /// stored settings.
        /// </summary>
        private void dlgExternalManagementExportSettings_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
                return;
            
            // The project path is read-only in the dialog; pbOk_Click saves this displayed text as
            // the Project setting.
            dfProjectFilePath.Text = nmProjInfoCls.ActiveProject.ProjFilePath;

            cbxTaskFileDirectoryIsCurrent.Checked = lornetroExternalManagement.TaskFileDirectoryIsCurrent;
            cbxAutorun.Checked = lornetroExternalManagement.Autorun;
            // Each combo has exactly two items. An enum value outside 0 or 1 would make the
            // SelectedIndex setter throw ArgumentOutOfRangeException, and the dialog would not
            // finish loading.
            cmbComputationMode.SelectedIndex = (int)lornetroExternalManagement.ComputationMode;
            cmbStartMode.SelectedIndex = (int)lornetroExternalManagement.SelectedStartMode;
            cmbWaitingMode.SelectedIndex = (int)lornetroExternalManagement.WaitingMode;
            cbxSaveOnStop.Checked = lornetroExternalManagement.SaveOnStop;
            cbxExitOnStop.Checked = lornetroExternalManagement.ExitOnStop;
            cbxVisible.Checked = lornetroExternalManagement.Visible;
            dfWorkPath.Text = lornetroExternalManagement.WorkPath;
            dfInitDataFile.Text = lornetroExternalManagement.InitDataFile;
            dfReportFileCurrent.Text = lornetroExternalManagement.ReportFileCurrent;
            dfReportFileCurrentProtocol.Text = lornetroExternalManagement.ReportFileCurrentProtocol;
            dfReportFileCurrentPareto.Text = lornetroExternalManagement.ReportFileCurrentPareto;
            dfReportFileResult.Text = lornetroExternalManagement.ReportFileResult;
            dfReportFileResultProtocol.Text = lornetroExternalManagement.ReportFileResultProtocol;
            dfReportFileResultPareto.Text = lornetroExternalManagement.ReportFileResultPareto;
            cmbResultParetoSelectorType.SelectedIndex = (int)lornetroExternalManagement.ResultParetoSelectorType;
            cmbParetoContentType.SelectedIndex = (int)lornetroExternalManagement.ParetoContentType;
            cmbReportFileRecordingDirection.SelectedIndex = (int)lornetroExternalManagement.ReportFileRecordingDirection;
            dfCommandFile.Text = lornetroExternalManagement.CommandFile;

            // Assigning an equal string to Text raises no TextChanged, so the handler is called
            // directly in that branch. Either way, pbOk, which the designer creates disabled, ends
            // up matching the box's current content.
            string iTaskFileDafaultPath = GenerateTaskFileDafaultPath();
            if (iTaskFileDafaultPath != dfTaskFilePath.Text)
                dfTaskFilePath.Text = iTaskFileDafaultPath;
            else
                dfTaskFilePath_TextChanged(null, null);
        }


        /// <summary>
        /// Opens a save dialog to choose the task file. Its starting folder and name come from the
        /// current text, or from the project file name when the box is blank.
        /// </summary>
        private void pbTaskFilePath_Click(object sender, EventArgs e)
        {
            string TaskFileDafaultName = GenerateTaskFileDafaultName();

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                // Without a suggested name, the dialog opens on its default folder;
                // RestoreDirectory puts the process current directory back afterwards.
                if (string.IsNullOrWhiteSpace(TaskFileDafaultName))
                    dlg.RestoreDirectory = true;
                else
                {
                    // When the text holds a full path, the dialog opens in that path's folder. The
                    // extension is stripped from the name because AddExtension and DefaultExt add
                    // it back.
                    dlg.InitialDirectory = Path.GetDirectoryName(TaskFileDafaultName);
                    dlg.FileName = Path.GetFileNameWithoutExtension(TaskFileDafaultName);
                }

                dlg.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_SaveFileDialog_Caption);
                dlg.CheckPathExists = true;
                dlg.AddExtension = true;
                dlg.DefaultExt = nmMUI.nmMUISupport.ExternalManagement.TaskFileExt;
                dlg.Filter = nmMUI.nmMUISupport.ExternalManagement.FileDlgFilter;
                dlg.FilterIndex = 1;
                // Cancelling leaves the text box, and therefore the OK state, unchanged.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                // Setting the text raises TextChanged, which enables OK for the chosen non-empty
                // name.
                dfTaskFilePath.Text = dlg.FileName;
            }
        }


        /// <summary>
        /// Writes every control value into the static lornetroExternalManagement settings, then
        /// saves the task file. The settings are assigned before Save runs, so they keep the new
        /// values even when Save throws.
        /// </summary>
        private void pbOk_Click(object sender, EventArgs e)
        {
            try
            {
                lornetroExternalManagement.Project = dfProjectFilePath.Text;
                lornetroExternalManagement.TaskFileDirectoryIsCurrent = cbxTaskFileDirectoryIsCurrent.Checked;
                lornetroExternalManagement.Autorun = cbxAutorun.Checked;
                // The combo index is cast straight to the enum. A selection of -1, meaning nothing
                // selected, would pass through as an undefined enum value.
                lornetroExternalManagement.ComputationMode = (lornetroExternalManagement.ComputationModes)cmbComputationMode.SelectedIndex;
                lornetroExternalManagement.SelectedStartMode = (lornetroExternalManagement.StartModes)cmbStartMode.SelectedIndex;
                lornetroExternalManagement.WaitingMode = (lornetroExternalManagement.WaitingModes)cmbWaitingMode.SelectedIndex;
                lornetroExternalManagement.SaveOnStop = cbxSaveOnStop.Checked;
                lornetroExternalManagement.ExitOnStop = cbxExitOnStop.Checked;
                lornetroExternalManagement.Visible = cbxVisible.Checked;
                lornetroExternalManagement.WorkPath = dfWorkPath.Text;
                lornetroExternalManagement.InitDataFile = dfInitDataFile.Text;
                lornetroExternalManagement.ReportFileCurrent = dfReportFileCurrent.Text;
                lornetroExternalManagement.ReportFileCurrentProtocol = dfReportFileCurrentProtocol.Text;
                lornetroExternalManagement.ReportFileCurrentPareto = dfReportFileCurrentPareto.Text;
                lornetroExternalManagement.ReportFileResult = dfReportFileResult.Text;
                lornetroExternalManagement.ReportFileResultProtocol = dfReportFileResultProtocol.Text;
                lornetroExternalManagement.ReportFileResultPareto = dfReportFileResultPareto.Text;
                lornetroExternalManagement.ResultParetoSelectorType = (lornetroExternalManagement.ResultParetoSelectorTypes)cmbResultParetoSelectorType.SelectedIndex;
                lornetroExternalManagement.ParetoContentType = (lornetroExternalManagement.ParetoContentTypes)cmbParetoContentType.SelectedIndex;
                lornetroExternalManagement.ReportFileRecordingDirection = (lornetroExternalManagement.ReportFileRecordingDirections)cmbReportFileRecordingDirection.SelectedIndex;
                lornetroExternalManagement.CommandFile = dfCommandFile.Text;

                // The arguments are the task path, then the optimization flag, then the models
                // flag; swapping the last two would export the wrong section.
                nmCore.iosoExternalManagement2.Save(dfTaskFilePath.Text, cbxExportOptimizationSettings.Checked, cbxExportModelsSettings.Checked);
            }
            catch (Exception ex)
            {
                // On failure, the message is shown with the dialog caption as its title, and the
                // dialog stays open so the user can correct the path and retry.
                nmMessageBox.ShowError(this, ex.Message, Text);
                return;
            }

            // The dialog returns OK only once the settings are copied and Save has completed
            // without an exception.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A path of only spaces counts as empty and keeps OK disabled. This also covers the null
        /// text produced when the default path cannot be built.
        /// </summary>
        private void dfTaskFilePath_TextChanged(object sender, EventArgs e)
        {
            pbOk.Enabled = !string.IsNullOrWhiteSpace(dfTaskFilePath.Text);
        }


        #endregion
    }
}
