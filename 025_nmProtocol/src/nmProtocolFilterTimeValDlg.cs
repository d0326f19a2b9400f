using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace nmProtocol
{
    /// <summary>
    /// Asks for a point in time (date, hours, minutes, seconds) as a bound of the protocol's time
    /// filter. With SetAdditionalValue the other bound is checked on OK, as nmProtocolFilterCustomValDlg
    /// does for numbers.
    /// </summary>
    public class nmProtocolFilterTimeValDlg : nmWinControls.nmForm
    {
        private readonly DateTimePicker dateTimePicker1 = new DateTimePicker();
        private readonly TextBox tbHr = new TextBox();
        private readonly TextBox tbMin = new TextBox();
        private readonly TextBox tbSec = new TextBox();
        private readonly Button pbOk = new Button();
        private readonly Button pbCancel = new Button();
        private readonly HelpProvider helpProvider = new HelpProvider();
        private bool m_bUseBoundCheck = false;
        private bool m_bAddIsLower = false;
        private DateTime m_dtAddVal;

        public nmProtocolFilterTimeValDlg()
        {
            dateTimePicker1.Format = DateTimePickerFormat.Short;
            dateTimePicker1.SetBounds(8, 8, 110, 20);
            tbHr.SetBounds(124, 8, 30, 20);
            tbMin.SetBounds(160, 8, 30, 20);
            tbSec.SetBounds(196, 8, 30, 20);
            pbOk.DialogResult = DialogResult.OK;
            pbOk.SetBounds(74, 38, 72, 24);
            pbCancel.DialogResult = DialogResult.Cancel;
            pbCancel.SetBounds(154, 38, 72, 24);
            Controls.AddRange(new Control[] { dateTimePicker1, tbHr, tbMin, tbSec, pbOk, pbCancel });
            AcceptButton = pbOk;
            CancelButton = pbCancel;
            ClientSize = new System.Drawing.Size(234, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterCustomValDlg_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterCustomValDlg_Button_pbOk_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterCustomValDlg_Button_button2_Text;
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            SetHelp(dateTimePicker1, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_DateTimePicker_dateTimePicker1_helpProvider_HelpString, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_DateTimePicker_dateTimePicker1_helpProvider_HelpKeyword);
            SetHelp(tbHr, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbHr_helpProvider_HelpString, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbHr_helpProvider_HelpKeyword);
            SetHelp(tbMin, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbMin_helpProvider_HelpString, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbMin_helpProvider_HelpKeyword);
            SetHelp(tbSec, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbSec_helpProvider_HelpString, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbSec_helpProvider_HelpKeyword);
            SetHelp(pbOk, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_Button_pbOk_helpProvider_HelpString, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_Button_pbOk_helpProvider_HelpKeyword);
            SetHelp(pbCancel, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_Button_pbCancel_helpProvider_HelpString, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTimeValDlg_Button_pbCancel_helpProvider_HelpKeyword);
            Closing += new CancelEventHandler(nmProtocolFilterTimeValDlg_Closing);
        }

        private void SetHelp(Control ctl, string helpString, string helpKeyword)
        {
            helpProvider.SetHelpString(ctl, helpString);
            helpProvider.SetHelpNavigator(ctl, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(ctl, helpKeyword);
            helpProvider.SetShowHelp(ctl, true);
        }

        /// <summary>The date of the picker plus the hours, minutes and seconds of the text boxes.</summary>
        public DateTime Value
        {
            get
            {
                return dateTimePicker1.Value.Date + new TimeSpan(Convert.ToInt32(tbHr.Text), Convert.ToInt32(tbMin.Text), Convert.ToInt32(tbSec.Text));
            }
            set
            {
                dateTimePicker1.Value = value.Date;
                tbHr.Text = value.Hour.ToString();
                tbMin.Text = value.Minute.ToString();
                tbSec.Text = value.Second.ToString();
            }
        }

        /// <summary>The other bound of the filter: with bAddIsLower the value may not be before it, else not after it.</summary>
        public void SetAdditionalValue(bool bAddIsLower, DateTime dtAddVal)
        {
            m_bUseBoundCheck = true;
            m_bAddIsLower = bAddIsLower;
            m_dtAddVal = dtAddVal;
        }

        private void nmProtocolFilterTimeValDlg_Closing(object sender, CancelEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
                return;
            DateTime dt;
            try
            {
                dt = Value;
            }
            catch (Exception E)
            {
                nmWinControls.nmMessageBox.Show(this, E.Message, nmMUI.nmMUISupport.cs_nmProtocol_nmProtocolFilterCustomValDlg_Value_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            if (!m_bUseBoundCheck || (m_bAddIsLower ? dt >= m_dtAddVal : dt <= m_dtAddVal))
                return;
            nmWinControls.nmMessageBox.Show(this,
                String.Format(m_bAddIsLower ? nmMUI.nmMUISupport.nmProtocolFilterCustomValDlgErrorUpperBoundsErrorText : nmMUI.nmMUISupport.nmProtocolFilterCustomValDlgErrorLowerBoundsErrorText, m_dtAddVal.ToString()),
                nmMUI.nmMUISupport.nmProtocolFilterCustomValDlgErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            e.Cancel = true;
        }
    }
}
