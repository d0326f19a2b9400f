/*
 * A modal dialog for switching automatic updating on or off and setting two whole numbers: a count
 * of at least 1 and a delay of at least 0. The caller sets AutoSave, EveryNum and Delay before
 * showing it, and reads them back once OK closes it. The two numeric fields are enabled only while
 * the checkbox is checked. After the layout is built, localized texts from nmMUISupportForm
 * replace the designer texts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using nmMUI;
using nmWinControls;
using System.ComponentModel;

namespace nmStatus
{
    /// <summary>
    /// Специальная форма для запуска параметров автообновления аппроксимационной модели
    /// </summary>
    public class dlgApproximationAutoUpdate : nmForm
    {
        private IContainer components;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private GroupBox gbMain;
        private System.Windows.Forms.Label lblDelay2;
        private System.Windows.Forms.Label lblDelay;
        private System.Windows.Forms.NumericUpDown nudDelay;
        private System.Windows.Forms.Label lblEveryVal;
        private System.Windows.Forms.CheckBox chbAuto;
        private System.Windows.Forms.NumericUpDown nudEveryVal;

        public dlgApproximationAutoUpdate()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because it writes into controls that are
            // created there.
            InitTextValues();
        }

        // Подстановка локализованных текстов для формы и контролов
        private void InitTextValues()
        {
            this.Text = nmMUISupportForm.nmStatus_dlgApproximationAutoUpdate_Text;
            pbOk.Text = nmMUISupportForm.nmStatus_dlgApproximationAutoUpdate_pbOk_Text;
            pbCancel.Text = nmMUISupportForm.nmStatus_dlgApproximationAutoUpdate_pbCancel_Text;
            lblEveryVal.Text = nmMUISupportForm.nmStatus_dlgApproximationAutoUpdate_lblEveryVal_Text;
            nudEveryVal.Text = nmMUISupportForm.nmStatus_dlgApproximationAutoUpdate_nudEveryVal_Text;
            chbAuto.Text = nmMUISupportForm.nmStatus_dlgApproximationAutoUpdate_chbAuto_Text;
            lblDelay.Text = nmMUISupportForm.nmStatus_dlgApproximationAutoUpdate_lblDelay_Text;
            lblDelay2.Text = nmMUISupportForm.nmStatus_dlgApproximationAutoUpdate_lblDelay2_Text;
        }
        #region Обработчики событий

        private void chbAuto_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCtrls();
        }
        #endregion

        #region Методы

        private void UpdateCtrls()
        {
            // Both numeric fields follow the checkbox, so the count and the delay can only be
            // edited while automatic updating is on.
            nudDelay.Enabled = nudEveryVal.Enabled = chbAuto.Checked;
        }

        #endregion

        #region Свойства для общения с вызывающей стороной
        public int EveryNum
        {
            get
            {
                return (int)nudEveryVal.Value;
            }
            set
            {
                // Values below 1 are raised to 1, so 0 or -5 become 1, which matches the control's
                // Minimum of 1.
                nudEveryVal.Value = value <= 1 ? 1 : value;
            }
        }

        public int Delay
        {
            get
            {
                return (int)nudDelay.Value;
            }
            set
            {
                // Negative delays become 0, which is the control's default Minimum.
                nudDelay.Value = value <= 0 ? 0 : value;
            }
        }

        public bool AutoSave
        {
            get
            {
                return (chbAuto.Checked);
            }
            set
            {
                chbAuto.Checked = value;
                // This call is needed because setting Checked to its current value raises no
                // CheckedChanged event, so the fields' enabled state would otherwise stay as the
                // designer left it.
                UpdateCtrls();
            }
        }
        #endregion

        #region Обязательно

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// nudEveryVal starts at 100 and allows 1 to 100000000, while nudDelay starts at 10 and
        /// allows 0 to 100000000.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.lblDelay2 = new System.Windows.Forms.Label();
            this.lblDelay = new System.Windows.Forms.Label();
            this.nudDelay = new System.Windows.Forms.NumericUpDown();
            this.lblEveryVal = new System.Windows.Forms.Label();
            this.chbAuto = new System.Windows.Forms.CheckBox();
            this.nudEveryVal = new System.Windows.Forms.NumericUpDown();
            this.gbMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEveryVal)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(326, 148);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(87, 27);
            this.pbCancel.TabIndex = 6;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(221, 148);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(86, 27);
            this.pbOk.TabIndex = 5;
            this.pbOk.Text = "OK";
            // 
            // gbMain
            // 
            this.gbMain.Controls.Add(this.lblDelay2);
            this.gbMain.Controls.Add(this.lblDelay);
            this.gbMain.Controls.Add(this.nudDelay);
            this.gbMain.Controls.Add(this.lblEveryVal);
            this.gbMain.Controls.Add(this.chbAuto);
            this.gbMain.Controls.Add(this.nudEveryVal);
            this.gbMain.Location = new System.Drawing.Point(10, 9);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(403, 129);
            this.gbMain.TabIndex = 7;
            this.gbMain.TabStop = false;
            // 
            // lblDelay2
            // 
            this.lblDelay2.Location = new System.Drawing.Point(330, 92);
            this.lblDelay2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDelay2.Name = "lblDelay2";
            this.lblDelay2.Size = new System.Drawing.Size(64, 30);
            this.lblDelay2.TabIndex = 20;
            this.lblDelay2.Text = "минут";
            // 
            // lblDelay
            // 
            this.lblDelay.Location = new System.Drawing.Point(8, 92);
            this.lblDelay.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDelay.Name = "lblDelay";
            this.lblDelay.Size = new System.Drawing.Size(247, 30);
            this.lblDelay.TabIndex = 19;
            this.lblDelay.Text = "но не ранее, чем через каждые:";
            // 
            // nudDelay
            // 
            this.nudDelay.Location = new System.Drawing.Point(263, 90);
            this.nudDelay.Margin = new System.Windows.Forms.Padding(4);
            this.nudDelay.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudDelay.Name = "nudDelay";
            this.nudDelay.Size = new System.Drawing.Size(59, 22);
            this.nudDelay.TabIndex = 18;
            this.nudDelay.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // lblEveryVal
            // 
            this.lblEveryVal.Location = new System.Drawing.Point(73, 53);
            this.lblEveryVal.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblEveryVal.Name = "lblEveryVal";
            this.lblEveryVal.Size = new System.Drawing.Size(256, 30);
            this.lblEveryVal.TabIndex = 17;
            this.lblEveryVal.Text = "обращений к расчетному блоку";
            // 
            // chbAuto
            // 
            this.chbAuto.Location = new System.Drawing.Point(8, 21);
            this.chbAuto.Margin = new System.Windows.Forms.Padding(4);
            this.chbAuto.Name = "chbAuto";
            this.chbAuto.Size = new System.Drawing.Size(386, 20);
            this.chbAuto.TabIndex = 15;
            this.chbAuto.Text = "Автообновление в процессе счета через каждые:";
            this.chbAuto.CheckedChanged += new System.EventHandler(this.chbAuto_CheckedChanged);
            // 
            // nudEveryVal
            // 
            this.nudEveryVal.Location = new System.Drawing.Point(8, 53);
            this.nudEveryVal.Margin = new System.Windows.Forms.Padding(4);
            this.nudEveryVal.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudEveryVal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudEveryVal.Name = "nudEveryVal";
            this.nudEveryVal.Size = new System.Drawing.Size(57, 22);
            this.nudEveryVal.TabIndex = 16;
            this.nudEveryVal.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // dlgApproximationAutoUpdate
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(421, 183);
            this.Controls.Add(this.gbMain);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgApproximationAutoUpdate";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Автообновление аппр.модели";
            this.gbMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEveryVal)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
