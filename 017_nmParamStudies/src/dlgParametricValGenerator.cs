using System.Collections.Generic;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;
using nmWinControls;

namespace nmParamStudies
{
    /// <summary>
    /// The plan dialog of the parametric studies: a full factorial plan (lornetroFullFactorialCtl)
    /// or a Latin hypercube (lornetroLatinHypercubeCtl), one tab each. PvdValsDefArrays holds one
    /// parameter definition set per plan, in that order; Generate builds the points of the plan
    /// whose tab is shown.
    /// </summary>
    public class dlgParametricValGenerator : nmForm
    {
        private readonly TabControl tabPlans = new TabControl();
        private readonly lornetroFullFactorialCtl ctlFullFactorial = new lornetroFullFactorialCtl();
        private readonly lornetroLatinHypercubeCtl ctlLatinHypercube = new lornetroLatinHypercubeCtl();

        /// <summary>Gives the default parameter definitions, one set per plan.</summary>
        public event GetDefaultPrmValueDefArrayEventHandler hGetDefaultPrmValueDefArrayEventHandler;

        public dlgParametricValGenerator()
        {
            Text = nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_SpecFuncBtn_Text;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(800, 500);

            foreach (Control ctl in new Control[] { ctlFullFactorial, ctlLatinHypercube })
            {
                TabPage page = new TabPage();
                ctl.Dock = DockStyle.Fill;
                page.Controls.Add(ctl);
                tabPlans.TabPages.Add(page);
            }
            tabPlans.Dock = DockStyle.Fill;

            Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            Button pbDefault = new Button { Text = nmMUISupport.nmResultCtlDefProfil, Left = 10, Top = 8, Width = 90 };
            pbDefault.Click += (s, e) =>
            {
                if (hGetDefaultPrmValueDefArrayEventHandler != null)
                    PvdValsDefArrays = hGetDefaultPrmValueDefArrayEventHandler();
            };
            Button pbOk = new Button { Text = nmMUISupportForm.dlgExternalManagementExportSettings_pbOk_Text, DialogResult = DialogResult.OK, Top = 8, Width = 90 };
            Button pbCancel = new Button { Text = nmMUISupportForm.dlgExternalManagementExportSettings_pbCancel_Text, DialogResult = DialogResult.Cancel, Top = 8, Width = 90 };
            pbCancel.Left = ClientSize.Width - 100;
            pbOk.Left = pbCancel.Left - 100;
            pbOk.Anchor = pbCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pnlButtons.Controls.AddRange(new Control[] { pbDefault, pbOk, pbCancel });

            Controls.Add(tabPlans);
            Controls.Add(pnlButtons);
            AcceptButton = pbOk;
            CancelButton = pbCancel;
        }

        public List<PrmValueDef[]> PvdValsDefArrays
        {
            get { return new List<PrmValueDef[]> { ctlFullFactorial.PvdValsDefArray, ctlLatinHypercube.PvdValsDefArray }; }
            set
            {
                ctlFullFactorial.PvdValsDefArray = (value != null && value.Count > 0) ? value[0] : null;
                ctlLatinHypercube.PvdValsDefArray = (value != null && value.Count > 1) ? value[1] : null;
            }
        }

        public List<List<double>> Generate()
        {
            return tabPlans.SelectedIndex == 1 ? ctlLatinHypercube.Generate() : ctlFullFactorial.Generate();
        }
    }
}
