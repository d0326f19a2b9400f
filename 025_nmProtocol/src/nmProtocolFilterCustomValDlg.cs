/*
 * A modal dialog that reads one number from a text box and will not close with OK until the text
 * parses as a double and, if SetAdditionalValue was called, the number lies on the allowed side of
 * the stored bound. The constructor builds the controls, then overwrites their captions and help
 * data with localized ones. Value parses on read and formats on write, and the Closing handler
 * relies on it to validate. Callers may set Value and the bound before showing the dialog, and
 * read Value after an OK result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmProtocol
{
    public class nmProtocolFilterCustomValDlg : nmWinControls.nmForm
    {
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Off until SetAdditionalValue turns it on; the Closing handler clears it again after a
        /// passing check.
        /// </summary>
        private bool m_bUseBoundCheck = false;
        /// <summary>
        /// True means the entered value must be at least m_dAddVal; false means it must be at most
        /// m_dAddVal.
        /// </summary>
        private bool m_bAddIsLower = false;
        private double m_dAddVal = 0.0;

        public nmProtocolFilterCustomValDlg() {
            InitializeComponent();
            // Both init calls must follow InitializeComponent, because they overwrite the
            // designer's fixed texts and help settings on controls it creates.
            InitTextValuesnmProtocolnmProtocolFilterCustomValDlg();
            InitHelpTextValuesnmProtocolnmProtocolFilterCustomValDlg();
        }
        private void InitHelpTextValuesnmProtocolnmProtocolFilterCustomValDlg() {
            // Replaces the designer's fixed help file with the path for the current language.
            helpProvider.HelpNamespace   = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpString(button2, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterCustomValDlg_Button_button2_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(button2, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(button2, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterCustomValDlg_Button_button2_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterCustomValDlg_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpString(textBox1, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterCustomValDlg_TextBox_textBox1_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(textBox1, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(textBox1, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterCustomValDlg_TextBox_textBox1_helpProvider_HelpKeyword);
        }
        private void InitTextValuesnmProtocolnmProtocolFilterCustomValDlg() {
            this.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterCustomValDlg_Text;
            button2.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterCustomValDlg_Button_button2_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterCustomValDlg_Button_pbOk_Text;
            label1.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterCustomValDlg_Label_label1_Text;
        }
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
        public double Value
        {
            get
            {
                try
                {
                    // Parses with the current culture, so an empty box or a wrong decimal
                    // separator throws. The catch keeps only the original message, wrapped in a
                    // localized text that also shows the typed input.
                    return Convert.ToDouble(textBox1.Text);
                }
                catch (Exception E)
                {
                    throw new Exception(String.Format(nmMUI.nmMUISupport.cs_nmProtocol_nmProtocolFilterCustomValDlg_Value_Error, textBox1.Text, E.Message));
                }
            }
            set
            {
                // Formats with the current culture, matching the parse in the getter.
                textBox1.Text = value.ToString();
            }
        }
        public void SetAdditionalValue(bool bAddIsLower, double dAddVal)
        {
            m_bUseBoundCheck = true;
            m_bAddIsLower = bAddIsLower;
            m_dAddVal = dAddVal;
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button2 = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.button2, "Minutes/Filter_minutes.htm");
            this.helpProvider.SetHelpNavigator(this.button2, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.button2, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.button2.Location = new System.Drawing.Point(184, 35);
            this.button2.Name = "button2";
            this.helpProvider.SetShowHelp(this.button2, true);
            this.button2.Size = new System.Drawing.Size(72, 24);
            this.button2.TabIndex = 7;
            this.button2.Text = "Отменить";
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(104, 35);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(72, 24);
            this.pbOk.TabIndex = 6;
            this.pbOk.Text = "Ok";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 19);
            this.label1.TabIndex = 5;
            this.label1.Text = "Значение:";
            // 
            // textBox1
            // 
            this.helpProvider.SetHelpKeyword(this.textBox1, "Minutes/Filter_minutes.htm");
            this.helpProvider.SetHelpNavigator(this.textBox1, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.textBox1, "Поле ввода значения параметра.");
            this.textBox1.Location = new System.Drawing.Point(80, 8);
            this.textBox1.Name = "textBox1";
            this.helpProvider.SetShowHelp(this.textBox1, true);
            this.textBox1.Size = new System.Drawing.Size(176, 20);
            this.textBox1.TabIndex = 4;
            this.textBox1.Text = "";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // nmProtocolFilterCustomValDlg
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(263, 68);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "nmProtocolFilterCustomValDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Задайте значение";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.nmMinutesFilterCustomValDlg_Closing);
            this.ResumeLayout(false);

        }
        #endregion

        private void nmMinutesFilterCustomValDlg_Closing(object sender, CancelEventArgs e)
        {
            // Only an OK result is checked; any other result lets the dialog close untouched.
            if (this.DialogResult != DialogResult.OK)
                return;
            try
            {
                // Read only to trigger a parse failure; the number itself is discarded.
                double dTemp = Value;
            }
            catch (Exception E)
            {
                nmWinControls.nmMessageBox.Show(this, E.Message, nmMUI.nmMUISupport.cs_nmProtocol_nmProtocolFilterCustomValDlg_Value_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Cancelling the close keeps the dialog open so the user can correct the input.
                e.Cancel = true;
                return;
            }
            // Without a bound from SetAdditionalValue, any number that parses is accepted.
            if (!m_bUseBoundCheck)
                return;
            // Example: with bAddIsLower true and a bound of 5, entering 7 passes and 3 falls
            // through to the error below.
            if (m_bAddIsLower)
            {
                if(Value >= m_dAddVal)
                {
                    // Clearing the flag means that, on a reused instance, the bound applies again
                    // only after another SetAdditionalValue call.
                    m_bUseBoundCheck = false;
                    return;
                }
            }
            else
            {
                if (Value <= m_dAddVal)
                {
                    m_bUseBoundCheck = false;
                    return;
                }
            }
            // Reaching here means the value is on the wrong side of the bound. Each branch picks
            // the message text that matches the bound's direction.
            if (m_bAddIsLower)
            {
                nmWinControls.nmMessageBox.Show(this, String.Format(nmMUI.nmMUISupport.nmProtocolFilterCustomValDlgErrorUpperBoundsErrorText, m_dAddVal.ToString()), nmMUI.nmMUISupport.nmProtocolFilterCustomValDlgErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                nmWinControls.nmMessageBox.Show(this, String.Format(nmMUI.nmMUISupport.nmProtocolFilterCustomValDlgErrorLowerBoundsErrorText, m_dAddVal.ToString()), nmMUI.nmMUISupport.nmProtocolFilterCustomValDlgErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Keeps the dialog open after a bound error.
            e.Cancel = true;
        }
    }
}
