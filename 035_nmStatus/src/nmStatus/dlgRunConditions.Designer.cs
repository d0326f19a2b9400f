using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using nmProjInfo;
using nmWinControls;

namespace nmStatus
{
    /// <summary>
    /// Класс форма выбора параметров pvm-машин для старта расчета.
    /// </summary>
    public class dlgRunConditions : nmForm
    {
        private System.ComponentModel.IContainer components = null;
        private nmStatus.lornetroRunConditionsCtl ctlRunConditions;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;


        public dlgRunConditions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Инициализация данных формы.
        /// </summary>
        /// <param name="runConditions">Параметры запуска pvm-машин.</param>
        public void Init(iosoRunConditions runConditions, List<object> connections)
        {
            this.ctlRunConditions.Init(runConditions, connections);
        }

        /// <summary>
        /// Параметры запуска pvm-машин.
        /// </summary>
        public iosoRunConditions Conditions
        {
            get { return this.ctlRunConditions.Conditions; }
        }

        /// <summary>
        /// Клиент меняет состояние формы на готовность к принятию параметров или наоборот.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="ready">Готовность к принятиию параметров.</param>
        private void ctlRunConditions_ReadyChanded(object sender, bool ready)
        {
            pbOk.Enabled = ready;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctlRunConditions = new nmStatus.lornetroRunConditionsCtl();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ctlRunConditions
            // 
            this.ctlRunConditions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRunConditions.Location = new System.Drawing.Point(6, 6);
            this.ctlRunConditions.Name = "ctlRunConditions";
            this.ctlRunConditions.Size = new System.Drawing.Size(429, 149);
            this.ctlRunConditions.TabIndex = 0;
            this.ctlRunConditions.ReadyChanded += new nmStatus.lornetroRunConditionsCtl.ReadyChandedEventHandler(this.ctlRunConditions_ReadyChanded);
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(336, 161);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(87, 27);
            this.pbCancel.TabIndex = 8;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(231, 161);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(86, 27);
            this.pbOk.TabIndex = 7;
            this.pbOk.Text = "OK";
            // 
            // dlgRunConditions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 200);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.ctlRunConditions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgRunConditions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Условия запуска";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
