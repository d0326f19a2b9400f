
namespace SelteRex
{
    partial class iosoApproximationErrEstimateCtl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            lornetroChartCtl.ChartSettings chartSettings1 = new lornetroChartCtl.ChartSettings();
            this.cmbOutParams = new System.Windows.Forms.ComboBox();
            this.histogram = new lornetroFrequencyDiagramCtl();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.chart = new lornetroChartCtl();
            this.pnlRadioButtons = new System.Windows.Forms.Panel();
            this.rbRelative = new System.Windows.Forms.RadioButton();
            this.rbAbsolute = new System.Windows.Forms.RadioButton();
            this.lblRadioButtons = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.pnlRadioButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbOutParams
            // 
            this.cmbOutParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbOutParams.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutParams.FormattingEnabled = true;
            this.cmbOutParams.Location = new System.Drawing.Point(0, 0);
            this.cmbOutParams.Name = "cmbOutParams";
            this.cmbOutParams.Size = new System.Drawing.Size(452, 24);
            this.cmbOutParams.TabIndex = 15;
            this.cmbOutParams.SelectedIndexChanged += new System.EventHandler(this.cmbOutParams_SelectedIndexChanged);
            // 
            // histogram
            // 
            this.histogram.AxisXTitle = "Отн.погрешность расчета параметра";
            this.histogram.AxisYTitle = "f(y)";
            this.histogram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.histogram.Location = new System.Drawing.Point(0, 0);
            this.histogram.Name = "histogram";
            this.histogram.Size = new System.Drawing.Size(452, 229);
            this.histogram.TabIndex = 80;
            this.histogram.UserMarkLabelFormat = "";
            this.histogram.UserMarkToolTip = "";
            this.histogram.UserMarkVisible = true;
            this.histogram.UserMarkXValue = 0D;
            this.histogram.OnUpdateView += new lornetroFrequencyDiagramCtl.OnUpdateViewEventHandler(this.histogram_OnUpdateView);
            // 
            // chart
            // 
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.chart.Location = new System.Drawing.Point(0, 0);
            this.chart.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.chart.Name = "chart";
            this.chart.Settings = chartSettings1;
            this.chart.Size = new System.Drawing.Size(452, 232);
            this.chart.TabIndex = 82;
            this.chart.TabStop = false;
            this.chart.ZoomEnabled = true;
            // 
            // pnlRadioButtons
            // 
            this.pnlRadioButtons.Controls.Add(this.rbRelative);
            this.pnlRadioButtons.Controls.Add(this.rbAbsolute);
            this.pnlRadioButtons.Controls.Add(this.lblRadioButtons);
            this.pnlRadioButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlRadioButtons.Location = new System.Drawing.Point(0, 24);
            this.pnlRadioButtons.Name = "pnlRadioButtons";
            this.pnlRadioButtons.Size = new System.Drawing.Size(452, 36);
            this.pnlRadioButtons.TabIndex = 83;
            // 
            // rbRelative
            // 
            this.rbRelative.AutoSize = true;
            this.rbRelative.Checked = true;
            this.rbRelative.Dock = System.Windows.Forms.DockStyle.Left;
            this.rbRelative.Location = new System.Drawing.Point(224, 0);
            this.rbRelative.Name = "rbRelative";
            this.rbRelative.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.rbRelative.Size = new System.Drawing.Size(139, 36);
            this.rbRelative.TabIndex = 1;
            this.rbRelative.TabStop = true;
            this.rbRelative.Text = "относительная";
            this.rbRelative.UseVisualStyleBackColor = true;
            // 
            // rbAbsolute
            // 
            this.rbAbsolute.AutoSize = true;
            this.rbAbsolute.Dock = System.Windows.Forms.DockStyle.Left;
            this.rbAbsolute.Location = new System.Drawing.Point(115, 0);
            this.rbAbsolute.Name = "rbAbsolute";
            this.rbAbsolute.Size = new System.Drawing.Size(109, 36);
            this.rbAbsolute.TabIndex = 0;
            this.rbAbsolute.Text = "абсолютная";
            this.rbAbsolute.UseVisualStyleBackColor = true;
            this.rbAbsolute.CheckedChanged += new System.EventHandler(this.rbAbsolute_CheckedChanged);
            // 
            // lblRadioButtons
            // 
            this.lblRadioButtons.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblRadioButtons.Location = new System.Drawing.Point(0, 0);
            this.lblRadioButtons.Name = "lblRadioButtons";
            this.lblRadioButtons.Padding = new System.Windows.Forms.Padding(2, 0, 0, 2);
            this.lblRadioButtons.Size = new System.Drawing.Size(115, 36);
            this.lblRadioButtons.TabIndex = 2;
            this.lblRadioButtons.Text = "Погрешность: ";
            this.lblRadioButtons.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 60);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.chart);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.histogram);
            this.splitContainer.Size = new System.Drawing.Size(452, 465);
            this.splitContainer.SplitterDistance = 232;
            this.splitContainer.TabIndex = 84;
            // 
            // iosoApproximationErrEstimateCtl
            // 
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.pnlRadioButtons);
            this.Controls.Add(this.cmbOutParams);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.Name = "iosoApproximationErrEstimateCtl";
            this.Size = new System.Drawing.Size(452, 525);
            this.pnlRadioButtons.ResumeLayout(false);
            this.pnlRadioButtons.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbOutParams;
        private lornetroFrequencyDiagramCtl histogram;
        private System.Windows.Forms.Timer timer1;
        private lornetroChartCtl chart;
        private System.Windows.Forms.Panel pnlRadioButtons;
        private System.Windows.Forms.RadioButton rbRelative;
        private System.Windows.Forms.RadioButton rbAbsolute;
        private System.Windows.Forms.Label lblRadioButtons;
        private System.Windows.Forms.SplitContainer splitContainer;
    }
}
