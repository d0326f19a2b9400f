// Written for SelteRex (the main window shows the settings of an algorithm in it and no part holds it): the
// settings of the chosen algorithm as a property grid, with its header, the estimate of its approximation
// error, and Apply / Default buttons as the ExtendedOptions allow.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelteRex
{
    public class dlgAlgProps : Form
    {
        [Flags]
        public enum Options { None = 0, Apply = 1, Default = 2, All = Apply | Default }

        public event EventHandler OnApply;
        public event EventHandler OnSetDefault;

        readonly Label lblHeader = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        readonly Label lblDescription = new Label { Dock = DockStyle.Top, Height = 60 };
        readonly PropertyGrid pgProps = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = true };
        readonly iosoApproximationErrEstimateCtl ctlErrEstimate = new iosoApproximationErrEstimateCtl { Dock = DockStyle.Bottom, Height = 260 };
        readonly FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
        readonly Button pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        readonly Button pbOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
        readonly Button pbApply = new Button { Text = "Apply" };
        readonly Button pbDefault = new Button { Text = "Default" };
        Options _extendedOptions = Options.None;

        public dlgAlgProps()
        {
            ClientSize = new Size(520, 640);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            pnlButtons.Controls.AddRange(new Control[] { pbCancel, pbOk, pbApply, pbDefault });
            Controls.Add(pgProps);
            Controls.Add(ctlErrEstimate);
            Controls.Add(pnlButtons);
            Controls.Add(lblDescription);
            Controls.Add(lblHeader);
            AcceptButton = pbOk;
            CancelButton = pbCancel;
            pbApply.Click += (s, e) => RaiseOnApply();
            pbOk.Click += (s, e) => RaiseOnApply();
            pbDefault.Click += (s, e) => { if (OnSetDefault != null) OnSetDefault(this, EventArgs.Empty); pgProps.Refresh(); };
            ExtendedOptions = Options.None;
        }

        void RaiseOnApply()
        {
            if (OnApply != null) OnApply(this, EventArgs.Empty);
            ctlErrEstimate.UpdateView();
        }

        public Options ExtendedOptions
        {
            get { return _extendedOptions; }
            set
            {
                _extendedOptions = value;
                pbApply.Visible = (value & Options.Apply) != 0;
                pbDefault.Visible = (value & Options.Default) != 0;
            }
        }

        public string HeaderText { get { return lblHeader.Text; } set { lblHeader.Text = value; } }

        public string HeaderDescription { get { return lblDescription.Text; } set { lblDescription.Text = value; } }

        /// <summary>The settings object of the algorithm shown in the grid.</summary>
        public object CurrentAlgorithm2 { get { return pgProps.SelectedObject; } set { pgProps.SelectedObject = value; } }

        public void ErrEstimateSetData(string algName, List<double[]> inParamValues, List<string> paramsNames,
            List<double[]> outParamValues, bool showUnchecked, int selectedParamIndex, int[] callIndexes)
        {
            ctlErrEstimate.SetData(algName, paramsNames, showUnchecked, selectedParamIndex, inParamValues, outParamValues, callIndexes);
        }
    }
}
