/*
 * Shows a list of named mark parameters in a two-column grid, lets the user edit their values and
 * hands the edited list back. The caller assigns MarkParams, which fills the grid, and reads
 * MarkParams after closing to copy the grid values back into the same list by row index. Each edit
 * is checked as a number, and the OK button is disabled while the last edited cell fails. The
 * defaults button takes values from the project info set through ProjInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using nmProjInfo;

namespace nmGraphs.GraphsDlgs
{
    public partial class frmMarValsDlg : nmWinControls.nmForm
    {
        private List<MarkParam> _MarkParams;
        private nmProjInfoCls _curProjInfo;

        public frmMarValsDlg()
        {
            // Localized strings replace the texts set by the designer.
            InitializeComponent();
            Text = nmMUI.nmMUISupportForm.nmGraphs_frmMarValsDlg_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmGraphs_frmGridLinePropDlg_Button_pbOk_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmGraphs_frmGridLinePropDlg_Button_pbCancel_Text;
            cParamName.HeaderText = nmMUI.nmMUISupportForm.nmGraphs_frmMarValsDlg_Parameter_Text;
            clValues.HeaderText = nmMUI.nmMUISupportForm.nmGraphs_frmMarValsDlg_Values_Text;
            cbToAllTaskGraph.Text = nmMUI.nmMUISupportForm.nmGraphs_frmMarValsDlg_cbToAllTaskGraph_Text;
        }

        public bool ToAllTaskGraph
        {
            get { return cbToAllTaskGraph.Checked; }
        }

        public List<MarkParam> MarkParams
        {
            get
            {
                // Row i matches element i because FillUI added rows in list order and the grid
                // does not let the user add or delete rows; column 1 holds the values.
                for (int i = 0; i < _MarkParams.Count; i++)
                {
                    object value = dgvMarkParams.Rows[i].Cells[1].Value;
                    MarkParam par = _MarkParams[i];
                    par.dValue = value;
                    _MarkParams[i] = par;
                }
                return _MarkParams;
            }
            set
            {
                _MarkParams = value;
                FillUI();
            }
        }

        public nmProjInfoCls ProjInfo
        {
            get { return _curProjInfo; }
            set { _curProjInfo = value; }
        }

        private void FillUI()
        {
            dgvMarkParams.Rows.Clear();
            for (int i = 0; i < _MarkParams.Count; i++)
            {
                MarkParam par = _MarkParams[i];
                // Row order follows list order, which the getter relies on when reading values
                // back.
                object[] row = new object[] { par.Name, par.dValue };
                dgvMarkParams.Rows.Add(row);
            }
        }

        private void dgvMarkParams_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = dgvMarkParams.Rows[e.RowIndex];
            object value = row.Cells[e.ColumnIndex].Value;
            try
            {
                // A null cell converts to 0 and passes, so only text that is not a number sets an
                // error.
                Convert.ToDouble(value);
                row.Cells[e.ColumnIndex].ErrorText = "";
            }
            catch (Exception exc)
            {
                row.Cells[e.ColumnIndex].ErrorText = exc.Message;
                pbOk.Enabled = false;
                return;
            }
            pbOk.Enabled = true;
        }

        private void pbFromDefaultVal_Click(object sender, EventArgs e)
        {
            // Needs ProjInfo to be set first.
            nmFileParamInfoCln pars = nmProjInfoHelper.GetParams(_curProjInfo, true, false, true, false, null, false);
            for (int i = 0; i < pars.Count; i++)
            {
                for (int j = 0; j < _MarkParams.Count; j++)
                {
                    // Names are compared exactly; unmatched entries keep their values and
                    // duplicates are each updated.
                    if (string.Equals(_MarkParams[j].Name, pars[i].Name))
                    {
                        MarkParam par = new MarkParam();
                        par.Name = _MarkParams[j].Name;
                        par.dValue = pars[i].defaultValue;
                        _MarkParams[j] = par;
                    }
                }
            }
            // The grid is rebuilt from the list, so edits not yet read back through MarkParams are
            // replaced.
            FillUI();
        }
    }
}
