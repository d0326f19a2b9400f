using System;
using System.Windows.Forms;
using nmGrid;
using nmMUI;
using nmProjInfo;
using nmWinControls;

namespace nmTaskSetting
{
    /// <summary>
    /// Members of nmTaskSettingCtl: the column enums of the per-type grids (the values of the ciCol*_*
    /// constants), the task tree root and the handlers that the designer hooks up.
    /// </summary>
    public partial class nmTaskSettingCtl : UserControl
    {
        protected enum ciColInIndex { ciColInIndex_Index, ciColInIndex_Id, ciColInIndex_Name, ciColInIndex_Description, ciColInIndex_Model, ciColInIndex_Format, ciColInIndex_Type, ciColInIndex_Definition, ciColInIndex_InitVal, ciColInIndex_FormatInProtocol = ciColInIndex_Format }
        protected enum ciColOutIndex { ciColOutIndex_Index, ciColOutIndex_Id, ciColOutIndex_Name, ciColOutIndex_Description, ciColOutIndex_Model, ciColOutIndex_Objective, ciColOutIndex_Type, ciColOutIndex_Constraint, ciColOutIndex_InitVal }
        protected enum ciColSynIndex { ciColSynIndex_Index, ciColSynIndex_Id, ciColSynIndex_Name, ciColSynIndex_Description, ciColSynIndex_Objective, ciColSynIndex_Definition, ciColSynIndex_Type, ciColSynIndex_Constraint }
        protected enum ciColAlgSignIndex { ciColAlgSignIndex_Index, ciColAlgSignIndex_Name, ciColAlgSignIndex_Signif }
        /// <summary>Images of the nmGridCtl image list: 0 is the drop-down mark of a combo column.</summary>
        protected enum ciGridIcons { ciGridIcons_CheckedWhiteUncheckedGray = 0 }

        /// <summary>The significance of an objective or constraint that the task does not set.</summary>
        public const double cdblDefaultAlgorithmSignificance = 1.0;

        private static readonly string csRootTasks = nmMUISupport.nmProtocolCtlTasks;

        // The arrows beside the output and synthetic rows follow the cells.
        private void grds_AfterSort(object sender) { ParamArrowsUpdate(); }
        private void grds_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize) { ParamArrowsMove(); }
        private void grds_RowResize(object sender, int iRowIndex, int iNewHeight) { ParamArrowsMove(); }
        private void grds_Scroll(object sender, ScrollEventArgs e) { ParamArrowsMove(); }
        private void grdOutput_BeforeGridScroll(object sender, bool bIsVScroll) { ParamArrowsMove(); }
        private void grds_AfterGridScroll(object sender, bool bIsVScroll) { ParamArrowsMove(); }

        private void pbAdd2InitialFromProtocol_Click(object sender, EventArgs e)
        {
            grdsProtocol.DoVerbAddInitPnt();
        }

        private void cbCheckInputSyn_CheckedChanged(object sender, EventArgs e)
        {
            nmTaskInfo nmti = GetSelectedTaskFromNode();
            if (m_bLoading || nmti == null || nmti.CheckInputSyn == cbCheckInputSyn.Checked)
                return;
            nmti.CheckInputSyn = cbCheckInputSyn.Checked;
            ProjInfoChangedInternal(false);
        }

        /// <summary>The built-in algorithm, or the one chosen in cmbOptAlgoritm, becomes the task's current algorithm.</summary>
        private void rbIOSOAlg_CheckedChanged(object sender, EventArgs e)
        {
            cmbOptAlgoritm.Enabled = pbAlgSettings.Enabled = rbOtherAlg.Checked;
            nmTaskInfo nmti = GetSelectedTaskFromNode();
            if (_bIsLoadAlgorithmsDescriptions || nmti == null)
                return;
            string algID = nmTaskAlgorithms.IOSOAlgID;
            nmDynamicObject dynObj = cmbOptAlgoritm.SelectedItem as nmDynamicObject;
            if (rbOtherAlg.Checked && dynObj != null)
                algID = dynObj.GetOptimizerAlgObject()._sUniqID;
            if (nmti.Algorithms.CurrentAlgID == algID)
                return;
            nmti.Algorithms.CurrentAlgID = algID;
            ProjInfoChangedInternal(false);
        }

        private void rbOtherAlg_CheckedChanged(object sender, EventArgs e)
        {
            rbIOSOAlg_CheckedChanged(sender, e);
        }

        private void cmbOptAlgoritm_SelectedIndexChanged(object sender, EventArgs e)
        {
            rbIOSOAlg_CheckedChanged(sender, e);
        }

        /// <summary>Shows the properties of the chosen algorithm for editing and keeps them in the task.</summary>
        private void pbAlgSettings_Click(object sender, EventArgs e)
        {
            nmDynamicObject dynObj = cmbOptAlgoritm.SelectedItem as nmDynamicObject;
            if (dynObj == null)
                return;
            using (nmForm dlg = new nmForm())
            {
                dlg.Text = pbAlgSettings.Text;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = dynObj });
                dlg.ShowDialog(this);
            }
            dynObj.UpdateOptimizerAlgObjectProperties();
            ProjInfoChangedInternal(false);
        }
    }

    /// <summary>Limits of the optimization task settings.</summary>
    public static class iosoTaskLimits
    {
        /// <summary>The shortest run time limit, in minutes.</summary>
        public const int MinimimMinutes = 1;
    }
}
