/*
 * A dialog for editing one name/value pair. Callers set VarName and VarValue, show the form, and
 * read both back afterwards. The OK and Cancel buttons close it with a DialogResult, and Enter and
 * Escape trigger them through AcceptButton and CancelButton. The built-in captions are then
 * replaced by localized strings.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmProjSettings.plugins.SSH
{
    public class nmVariableEdit : Form
    {
        private IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox tbVarName;
        private TextBox tbVarValue;
        private Button pbOk;
        private Button pbCancel;

        public nmVariableEdit()
        {
            InitializeComponent();
            // Must run after InitializeComponent, since the label and button fields are null until
            // it creates them.
            InitTextValuesnmProjSettings();
        }

        private void InitTextValuesnmProjSettings()
        {
            Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_SSH_nmVariableEdit_Text;
            label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_SSH_nmVariableEdit_Label_label1_Text;
            label2.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_SSH_nmVariableEdit_Label_label2_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_SSH_nmVariableEdit_Button_pbOk_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_SSH_nmVariableEdit_Button_pbCancel_Text;
        }

        /// <summary>
        /// Passing true locks the name box so only the value can be edited.
        /// </summary>
        public bool IsChangeValue
        {
            set
            {
                tbVarName.Enabled = !value;
            }
        }

        public string VarName
        {
            get
            {
                return tbVarName.Text;
            }
            set
            {
                tbVarName.Text = value;
            }
        }

        public string VarValue
        {
            get { return tbVarValue.Text; }
            set
            {
                tbVarValue.Text = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so only the base disposal runs here.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            tbVarName = new System.Windows.Forms.TextBox();
            tbVarValue = new System.Windows.Forms.TextBox();
            pbOk = new System.Windows.Forms.Button();
            pbCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(32, 13);
            label1.TabIndex = 0;
            label1.Text = "Имя:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 35);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(58, 13);
            label2.TabIndex = 1;
            label2.Text = "Значение:";
            // 
            // tbVarName
            // 
            tbVarName.Location = new System.Drawing.Point(74, 6);
            tbVarName.Name = "tbVarName";
            tbVarName.Size = new System.Drawing.Size(100, 20);
            tbVarName.TabIndex = 2;
            // 
            // tbVarValue
            // 
            tbVarValue.Location = new System.Drawing.Point(74, 32);
            tbVarValue.Name = "tbVarValue";
            tbVarValue.Size = new System.Drawing.Size(339, 20);
            tbVarValue.TabIndex = 3;
            // 
            // pbOk
            // 
            pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            pbOk.Location = new System.Drawing.Point(243, 58);
            pbOk.Name = "pbOk";
            pbOk.Size = new System.Drawing.Size(82, 24);
            pbOk.TabIndex = 4;
            pbOk.Text = "Ok";
            pbOk.UseVisualStyleBackColor = true;
            // 
            // pbCancel
            // 
            pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            pbCancel.Location = new System.Drawing.Point(331, 58);
            pbCancel.Name = "pbCancel";
            pbCancel.Size = new System.Drawing.Size(82, 24);
            pbCancel.TabIndex = 5;
            pbCancel.Text = "Отмена";
            pbCancel.UseVisualStyleBackColor = true;
            // 
            // nmVariableEdit
            // 
            AcceptButton = pbOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = pbCancel;
            ClientSize = new System.Drawing.Size(425, 90);
            Controls.Add(pbCancel);
            Controls.Add(pbOk);
            Controls.Add(tbVarValue);
            Controls.Add(tbVarName);
            Controls.Add(label2);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "nmVariableEdit";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Редактор  переменной";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
