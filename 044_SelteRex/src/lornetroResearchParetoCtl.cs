// Written for SelteRex (the research dialog's Pareto page and no part holds it; 039 holds its strings): the
// criteria of the Pareto search (each output of the task minimised, maximised or not considered) and the
// data it runs over (the model's source points or an algorithm's approximation); Research builds the Pareto
// list of that task (dlgParetoListBuildProgress) and hands the Pareto-optimal calculation points on.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using nmProjInfo;
using MUI = nmMUI.nmMUISupport.Approximator.lornetroResearchParetoCtl;

namespace SelteRex
{
    public class lornetroResearchParetoCtl : UserControl
    {
        public delegate void ResearchedParetoEventHandler(object sender, string algKey, List<nmCalcProtocolPoint> result);
        public event ResearchedParetoEventHandler Researched;

        readonly ComboBox cbxDataSource = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        readonly DataGridView dgParetoCriteria = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
        readonly DataGridViewComboBoxColumn colCriteria = new DataGridViewComboBoxColumn { HeaderText = MUI.dgParetoCriteria_colCriteria_HeaderText, Width = 140 };
        nmProjInfoCls _projModel, _projAnalysis;

        public lornetroResearchParetoCtl()
        {
            colCriteria.Items.AddRange(MUI.dgParetoCriteria_colCriteria_Item_Uncontrolled, MUI.dgParetoCriteria_colCriteria_Item_Minimized, MUI.dgParetoCriteria_colCriteria_Item_Maximized);
            dgParetoCriteria.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = MUI.dgParetoCriteria_colNumber_HeaderText, ReadOnly = true, Width = 40 });
            dgParetoCriteria.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = MUI.dgParetoCriteria_colName_HeaderText, ReadOnly = true, Width = 160 });
            dgParetoCriteria.Columns.Add(colCriteria);
            Controls.Add(dgParetoCriteria);
            Controls.Add(cbxDataSource);
        }

        /// <summary>The project of the source points (its selected task holds them as its calculation protocol).</summary>
        public nmProjInfoCls ProjModel { get { return _projModel; } }

        /// <summary>The project of the approximations, with one task per algorithm (may be null).</summary>
        public nmProjInfoCls ProjAnalysis { get { return _projAnalysis; } }

        public void SetData(nmProjInfoCls projModel, nmProjInfoCls projAnalysis)
        {
            _projModel = projModel;
            _projAnalysis = projAnalysis;
            cbxDataSource.Items.Clear();
            cbxDataSource.Items.Add(MUI.cbxDataSource_Item_BaseModel);
            if (projAnalysis != null)
                foreach (nmTaskInfo task in projAnalysis.Tasks) cbxDataSource.Items.Add(task.Name);
            cbxDataSource.SelectedIndex = 0;
            dgParetoCriteria.Rows.Clear();
            var task0 = projModel == null ? null : projModel.Tasks.SelectedTask;
            if (task0 == null) return;
            for (int i = 0; i < task0.OutParams.Count; i++)
            {
                var type = task0.OutParams.Item(i).Type;
                int criteria = type == nmOutTaskParamType.Minimized ? 1 : type == nmOutTaskParamType.Maximized ? 2 : (i < 2 ? 1 : 0);
                var param = projModel.IdToFileParam(task0.OutParams.Item(i).RefID);
                dgParetoCriteria.Rows.Add(i + 1, param == null ? task0.OutParams.Item(i).StringID : param.Name, colCriteria.Items[criteria]);
            }
        }

        public void ClearData()
        {
            _projModel = _projAnalysis = null;
            cbxDataSource.Items.Clear();
            dgParetoCriteria.Rows.Clear();
        }

        /// <summary>Builds the Pareto list of the chosen data with the chosen criteria and raises Researched.</summary>
        public void Research()
        {
            bool fromModel = cbxDataSource.SelectedIndex <= 0 || _projAnalysis == null;
            var proj = fromModel ? _projModel : _projAnalysis;
            if (proj == null) return;
            var task = fromModel ? proj.Tasks.SelectedTask : proj.Tasks[cbxDataSource.SelectedIndex - 1];
            if (task == null) return;
            for (int i = 0; i < dgParetoCriteria.Rows.Count && i < task.OutParams.Count; i++)
            {
                int criteria = colCriteria.Items.IndexOf(dgParetoCriteria.Rows[i].Cells[2].Value);
                task.OutParams.Item(i).Type = criteria == 1 ? nmOutTaskParamType.Minimized : criteria == 2 ? nmOutTaskParamType.Maximized : nmOutTaskParamType.Uncontrolled;
            }
            if (!fromModel) proj.Tasks.Selected = cbxDataSource.SelectedIndex - 1;
            using (var dlg = new dlgParetoListBuildProgress())
            {
                dlg.ProjInfo = proj;
                if (DialogResult.OK != dlg.ShowDialog(this)) return;
            }
            var result = new List<nmCalcProtocolPoint>();
            foreach (int callIndex in ((List<iosoParetoStorage>)task.ParetoDynamicList)[0].Data)
                result.Add(task.CalcProtocol[callIndex - 1]);
            if (Researched != null)
                Researched(this, fromModel ? "Base" : task.Name, result);
        }
    }
}
