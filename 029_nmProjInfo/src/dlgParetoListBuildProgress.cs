/*
 * When shown, the dialog rebuilds the Pareto list of every task in ProjInfo, one task after
 * another, while a progress bar counts calc protocol entries across all tasks. ProjInfo must be
 * set before the dialog is shown. Each task's Collect reports its steps through a handler that is
 * attached only for that call. The handler's return value lets the Cancel button stop the build.
 * The first failed Collect closes the dialog with Cancel; otherwise it closes with OK.
 */
using System;
using System.Windows.Forms;
using nmWinControls;


namespace nmProjInfo
{
    // Диалог, который показывает ход первичного построения множества Парето

    public partial class dlgParetoListBuildProgress : nmForm
    {
        public nmProjInfoCls ProjInfo;
        public string CancelWarningMessage = nmMUI.nmMUISupport.csParetoDynamicListLoadCancel_Msg;
        protected bool _stop;

        private void InitTextValues()
        {
            Text = nmMUI.nmMUISupportForm.nmMain_dlgParetoListBuildProgress_Text;
            lblInfo1.Text = nmMUI.nmMUISupportForm.nmMain_dlgParetoListBuildProgress_lblInfo1_Text;
            lblInfo2.Text = nmMUI.nmMUISupportForm.nmMain_dlgParetoListBuildProgress_lblInfo2_Text;
        }

        public dlgParetoListBuildProgress()
        {
            InitializeComponent();
            InitTextValues();

        }

        void LabelProgress()
        {
            // The bar runs from 1 to count+1, so subtracting 1 shows done versus total. For
            // example, 3 entries give Maximum 4, and after two callbacks Value is 3, which prints
            // "2 ... 3".
            lblProgress.Text = (progressBar.Value - 1) + " ... " + (progressBar.Maximum - 1);
            lblProgress.Refresh();
        }

        private void dlgParetoListBuildProgress_Shown(object sender, EventArgs e)
        {

            int PercentsCount = 0;
            foreach (nmTaskInfo TaskInfo in ProjInfo.Tasks)
            { PercentsCount += TaskInfo.CalcProtocol.Count; }
            progressBar.Minimum = 0;
            // The offset of one makes LabelProgress start at "0 ... N". With no protocol entries,
            // Maximum is 1.
            progressBar.Maximum = PercentsCount + 1;
            progressBar.Value = 1;
            LabelProgress();


            foreach (nmTaskInfo TaskInfo in ProjInfo.Tasks)
            {
                // The handler is detached right after this task's Collect, so other users of the
                // list do not report into this dialog.
                TaskInfo.ParetoDynamicList.hParetoListBuildProgress += ParetoDynamicList_hParetoListBuildProgress;
                TaskInfo.ParetoDynamicList.Clear();
                bool Success = TaskInfo.ParetoDynamicList.Collect();
                TaskInfo.ParetoDynamicList.hParetoListBuildProgress -= ParetoDynamicList_hParetoListBuildProgress;
                // The remaining tasks are not rebuilt. Setting DialogResult closes the modal
                // dialog.
                if (!Success)
                {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    return;
                }
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private bool ParetoDynamicList_hParetoListBuildProgress(object sender)
        {
            progressBar.Value += 1;
            progressBar.Refresh();
            LabelProgress();
            // Collect runs synchronously inside Shown, so DoEvents is what lets a Cancel click be
            // handled. Returning false asks Collect to stop.
            Application.DoEvents();
            return !_stop;
        }

        private void pbCancel_Click(object sender, EventArgs e)
        {
            var Result = nmMessageBox.Show(this, CancelWarningMessage, Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (Result != DialogResult.OK) { return; }
            // This only raises the flag. The build stops at the next progress callback.
            _stop = true;
        }
    }
}
