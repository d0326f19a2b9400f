using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    partial class dlgForeBackgroundColor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private nmColorCtrl nmColorCtrl1;
        private RadioButton rbForeColor;
        private RadioButton rbBackColor;
        private Button pbOk;
        private Button pbCancel;
        private HelpProvider helpProvider;
        private ToolTip toolTip;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.nmColorCtrl1 = new nmColorCtrl();
            this.rbForeColor = new System.Windows.Forms.RadioButton();
            this.rbBackColor = new System.Windows.Forms.RadioButton();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // nmColorCtrl1
            // 
            this.nmColorCtrl1.ColorDefault = System.Drawing.Color.Empty;
            this.nmColorCtrl1.ColorValue = System.Drawing.Color.Empty;
            this.nmColorCtrl1.Location = new System.Drawing.Point(9, 44);
            this.nmColorCtrl1.Name = "nmColorCtrl1";
            this.nmColorCtrl1.ShowColumnGroupBox = true;
            this.nmColorCtrl1.Size = new System.Drawing.Size(372, 268);
            this.nmColorCtrl1.TabIndex = 0;
            // 
            // rbForeColor
            // 
            this.rbForeColor.AutoSize = true;
            this.rbForeColor.Checked = true;
            this.rbForeColor.Location = new System.Drawing.Point(15, 8);
            this.rbForeColor.Name = "rbForeColor";
            this.rbForeColor.Size = new System.Drawing.Size(131, 21);
            this.rbForeColor.TabIndex = 1;
            this.rbForeColor.TabStop = true;
            this.rbForeColor.Text = "Передний план";
            this.rbForeColor.UseVisualStyleBackColor = true;
            this.rbForeColor.CheckedChanged += new System.EventHandler(this.rbForeColor_CheckedChanged);
            // 
            // rbBackColor
            // 
            this.rbBackColor.AutoSize = true;
            this.rbBackColor.Location = new System.Drawing.Point(176, 8);
            this.rbBackColor.Name = "rbBackColor";
            this.rbBackColor.Size = new System.Drawing.Size(114, 21);
            this.rbBackColor.TabIndex = 2;
            this.rbBackColor.Text = "Задний план";
            this.rbBackColor.UseVisualStyleBackColor = true;
            // 
            // pbOk
            // 
            this.pbOk.Location = new System.Drawing.Point(210, 318);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(84, 25);
            this.pbOk.TabIndex = 16;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(300, 318);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(81, 25);
            this.pbCancel.TabIndex = 17;
            this.pbCancel.Text = "Отмена";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // dlgForeBackgroundColor
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(398, 355);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.rbBackColor);
            this.Controls.Add(this.rbForeColor);
            this.Controls.Add(this.nmColorCtrl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgForeBackgroundColor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка цвета";
            this.Shown += new System.EventHandler(this.dlgForeBackgroundColor_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
