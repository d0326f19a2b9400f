using System;
using System.Collections.Generic;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;
using nmWinControls;

namespace nmParamStudies
{
    /// <summary>
    /// Asks for the name of a new parametric study (job). OK is enabled only for a name that is
    /// not empty and that no study in ParamStudioTasks has yet.
    /// </summary>
    public class dlgJobName : nmForm
    {
        private readonly TextBox tbName = new TextBox();
        private readonly Button pbOk = new Button();

        public List<nmParametricTask> ParamStudioTasks { get; set; }

        public string JobName
        {
            get { return tbName.Text.Trim(); }
            set { tbName.Text = value; }
        }

        public dlgJobName()
        {
            Text = nmMUISupportForm.nmParamStudies_tbbAdd_ToolTipText;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 90);

            Label lblName = new Label { Text = nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_clNameHeaderText, Left = 10, Top = 15, AutoSize = true };
            tbName.SetBounds(90, 12, 260, 20);
            tbName.TextChanged += (s, e) => pbOk.Enabled = IsNameValid();
            pbOk.Text = nmMUISupportForm.dlgExternalManagementExportSettings_pbOk_Text;
            pbOk.DialogResult = DialogResult.OK;
            pbOk.SetBounds(190, 55, 75, 25);
            pbOk.Enabled = false;
            Button pbCancel = new Button { Text = nmMUISupportForm.dlgExternalManagementExportSettings_pbCancel_Text, DialogResult = DialogResult.Cancel };
            pbCancel.SetBounds(275, 55, 75, 25);
            Controls.AddRange(new Control[] { lblName, tbName, pbOk, pbCancel });
            AcceptButton = pbOk;
            CancelButton = pbCancel;
        }

        private bool IsNameValid()
        {
            string name = JobName;
            if (name.Length == 0)
                return false;
            if (ParamStudioTasks != null)
                foreach (nmParametricTask task in ParamStudioTasks)
                    if (string.Equals(task.Name, name, StringComparison.CurrentCultureIgnoreCase))
                        return false;
            return true;
        }
    }
}
