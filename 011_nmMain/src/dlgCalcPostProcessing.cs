/*
 * Dialog for setting up external post-processing of calculation results: an on/off flag, the
 * program to run and its argument string. All three values live in the embedded
 * nmCalcPostProcessingCtl, and the public properties only forward to it. The control's
 * IsReadyChanged event is wired to a handler that enables or disables OK, so after each change OK
 * is enabled only while the control reports itself ready. OK and Cancel close the form through
 * their own DialogResult values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace nmMain
{
    /// <summary>
    /// Сводное описание для dlgCalcPostProcessing.
    /// </summary>
    public class dlgCalcPostProcessing : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private nmCalcPostProcessingCtl nmCalcPostProcessingCtl1;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private void InitTextValues()
        {
            this.Text = nmMUI.nmMUISupportForm.nmMain_dlgCalcPostProcessing_Text;
            this.pbOk.Text = nmMUI.nmMUISupportForm.nmMain_dlgCalcPostProcessing_Button_pbOk_Text;
            this.pbCancel.Text = nmMUI.nmMUISupportForm.nmMain_dlgCalcPostProcessing_Button_pbCancel_Text;
        }
        public dlgCalcPostProcessing()
        {
            InitializeComponent();
            InitTextValues();
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows
        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
           this.pbCancel = new System.Windows.Forms.Button();
           this.pbOk = new System.Windows.Forms.Button();
           this.nmCalcPostProcessingCtl1 = new nmMain.nmCalcPostProcessingCtl();
           this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
           this.SuspendLayout();
           // 
           // pbCancel
           // 
           this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
           this.pbCancel.Location = new System.Drawing.Point(412, 300);
           this.pbCancel.Name = "pbCancel";
           this.pbCancel.Size = new System.Drawing.Size(120, 33);
           this.pbCancel.TabIndex = 49;
           this.pbCancel.Text = "Отмена";
           // 
           // pbOk
           // 
           this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
           this.pbOk.Location = new System.Drawing.Point(284, 300);
           this.pbOk.Name = "pbOk";
           this.pbOk.Size = new System.Drawing.Size(120, 33);
           this.pbOk.TabIndex = 48;
           this.pbOk.Text = "OK";
           // 
           // nmCalcPostProcessingCtl1
           // 
           this.nmCalcPostProcessingCtl1.CalcPostProcessingExeName = "";
           this.nmCalcPostProcessingCtl1.CalcPostProcessingParamString = "{0}";
           this.nmCalcPostProcessingCtl1.Location = new System.Drawing.Point(17, 16);
           this.nmCalcPostProcessingCtl1.Margin = new System.Windows.Forms.Padding(4);
           this.nmCalcPostProcessingCtl1.Name = "nmCalcPostProcessingCtl1";
           this.nmCalcPostProcessingCtl1.Size = new System.Drawing.Size(694, 421);
           this.nmCalcPostProcessingCtl1.TabIndex = 51;
           this.nmCalcPostProcessingCtl1.TabStop = false;
           this.nmCalcPostProcessingCtl1.UseCalcPostProcessing = false;
           this.nmCalcPostProcessingCtl1.IsReadyChanged += new System.EventHandler(this.nmModelSafeFileRegAppCtl1_IsReadyChanged);
           // 
           // dlgCalcPostProcessing
           // 
           this.AcceptButton = this.pbOk;
           this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
           this.CancelButton = this.pbCancel;
           this.ClientSize = new System.Drawing.Size(547, 345);
           this.Controls.Add(this.pbCancel);
           this.Controls.Add(this.pbOk);
           this.Controls.Add(this.nmCalcPostProcessingCtl1);
           this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
           this.MaximizeBox = false;
           this.MinimizeBox = false;
           this.Name = "dlgCalcPostProcessing";
           this.ShowInTaskbar = false;
           this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
           this.Text = "Настройка внешней обработки результатов";
           this.ResumeLayout(false);

        }
        #endregion

      public bool UseCalcPostProcessing
        {
            get { return nmCalcPostProcessingCtl1.UseCalcPostProcessing; }
            set { nmCalcPostProcessingCtl1.UseCalcPostProcessing = value; }
        }
        public string CalcPostProcessingExeName 
        { 
            get { return nmCalcPostProcessingCtl1.CalcPostProcessingExeName; }
            set { nmCalcPostProcessingCtl1.CalcPostProcessingExeName = value; }
        }
      
        /// <summary>
        /// Starts as "{0}" from the designer; the dialog passes the string through to the control
        /// unchanged in both directions.
        /// </summary>
        public string CalcPostProcessingParamString
        {
            get { return nmCalcPostProcessingCtl1.CalcPostProcessingParamString; }
            set { nmCalcPostProcessingCtl1.CalcPostProcessingParamString=value; }
        }

       
        private void nmModelSafeFileRegAppCtl1_IsReadyChanged(object sender, System.EventArgs e)
        {
            // Until the control first raises IsReadyChanged, OK keeps the enabled state it got
            // from the designer.
            pbOk.Enabled = this.nmCalcPostProcessingCtl1.IsReady;
        }

    }
}
