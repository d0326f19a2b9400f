/*
 * Edits one axis labelling object: the label step, the number format, the font and colour, and
 * whether the project-level format applies. The caller hands the object to SetDlgData, which
 * copies its values into the controls and into the private format string. Format and font events
 * then redraw a preview label by formatting a fixed sample number. On OK, ChecVals runs and the
 * values are written back only if it passes. Its result stays in m_bIsExitCont so the Closing
 * handler can keep the dialog open when it fails.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace nmGraphs
{
  public class frmDigitProp : nmWinControls.nmForm
	{
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Button pbOk;
    private System.Windows.Forms.Button pbCancel;
    private System.Windows.Forms.Button pbDigitSetDefault;
    private System.Windows.Forms.HelpProvider helpProvider;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.GroupBox gbFormat;
    private nmWinControls.nmFormatCtrl nmFormatCtrl;
    private System.Windows.Forms.GroupBox gbFont;
	  private nmWinControls.nmFontCtlr nmFontCtlr;
    private System.Windows.Forms.GroupBox gbPreview;
    private System.Windows.Forms.Label lblPreview;
    private System.Windows.Forms.NumericUpDown tbDigFreq;
    private System.Windows.Forms.CheckBox cbProjectLevelFormat;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// The object being edited. The caller reads it after OK. Once the defaults button has run, it
    /// points to a fresh copy instead of the object that was passed in.
    /// </summary>
    public nmProjInfo.nmAxisDivisionDigital m_AxisDivisionDigital;
    /// <summary>
    /// The format currently chosen. It is seeded by SetDlgData and replaced on each format-control
    /// change. The preview, the validation and the OK write-back all read it.
    /// </summary>
    private string m_sFormat = "";
    /// <summary>
    /// Starts true, so closing is not blocked before OK has been pressed. Only pbOk_Click sets it.
    /// </summary>
    private bool m_bIsExitCont = true;
    /// <summary>
    /// Fixed sample value that the preview formats. It is never changed.
    /// </summary>
    private double m_dSmplVal = 123.1234567809;

    public frmDigitProp()
    {
      // Must run first, because both localisation calls assign to controls that this call creates.
      // Their texts then replace the designer texts.
      InitializeComponent();
      InitTextValuesnmGraphsfrmDigitProp();
      InitHelpTextValuesnmGraphsfrmDigitProp();
    }

    private void InitHelpTextValuesnmGraphsfrmDigitProp()
    {
      // Replaces the designer's help file name with the path for the current language.
      helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

      //Button_pbOk
      helpProvider.SetHelpString(this.pbOk, nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_Button_pbOk_helpProvider_HelpString);
      helpProvider.SetHelpNavigator(this.pbOk, HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.pbOk, nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_Button_pbOk_helpProvider_HelpKeyword);
      //Button_pbCancel
      helpProvider.SetHelpString(this.pbCancel, nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_Button_pbCancel_helpProvider_HelpString);
      helpProvider.SetHelpNavigator(this.pbCancel, HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.pbCancel, nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_Button_pbCancel_helpProvider_HelpKeyword);
      //Button_pbDigitSetDefault
      helpProvider.SetHelpString(this.pbDigitSetDefault, nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_Button_pbDigitSetDefault_helpProvider_HelpString);
      helpProvider.SetHelpNavigator(this.pbDigitSetDefault, HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.pbDigitSetDefault, nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_Button_pbDigitSetDefault_helpProvider_HelpKeyword);
      //Label_lblPreview
      helpProvider.SetHelpString(this.lblPreview, nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_Label_lblPreview_helpProvider_HelpString);
      //NumericUpDown_tbDigFreq
      helpProvider.SetHelpString(this.tbDigFreq, nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_NumericUpDown_tbDigFreq_helpProvider_HelpString);
      helpProvider.SetHelpNavigator(this.tbDigFreq, HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.tbDigFreq, nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_NumericUpDown_tbDigFreq_helpProvider_HelpKeyword);

      //nmFormatCtrl_nmFormatCtrl
      nmFormatCtrl.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_nmFormatCtrl_nmFormatCtrl_helpProvider_HelpKeyword);
      //nmFontCtlr_nmFontCtlr
      nmFontCtlr.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmDigitProp_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword);
    }

    private void InitTextValuesnmGraphsfrmDigitProp() 
    {
      //Form
      this.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_Text;
      //Label_label8
      label8.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_Label_label8_Text;
      //Button_pbOk
      pbOk.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_Button_pbOk_Text;
      //Button_pbCancel
      pbCancel.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_Button_pbCancel_Text;
      //Button_pbDigitSetDefault
      pbDigitSetDefault.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_Button_pbDigitSetDefault_Text;
      //GroupBox_gbFormat
      gbFormat.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_GroupBox_gbFormat_Text;
      //GroupBox_gbFont
      gbFont.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_GroupBox_gbFont_Text;
      //GroupBox_gbPreview
      gbPreview.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_GroupBox_gbPreview_Text;
      //Label_lblPreview
      lblPreview.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_Label_lblPreview_Text;
      //NumericUpDown_tbDigFreq
      tbDigFreq.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_NumericUpDown_tbDigFreq_Text;
      cbProjectLevelFormat.Text = nmMUI.nmMUISupportForm.nmGraphs_frmDigitProp_CheckBox_cbProjectLevelFormat_Text;
    }

    protected override void Dispose(bool disposing)
    {
      // The only component added to the container is the tooltip.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// tbDigFreq accepts values from 1 to 100000000. pbOk and pbCancel carry DialogResult OK and
    /// Cancel, so clicking either one starts closing the form after its Click handler runs.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      nmWinControls.nmFontCtrlSetting nmFontCtrlSetting1 = new nmWinControls.nmFontCtrlSetting();
      this.label8 = new System.Windows.Forms.Label();
      this.pbOk = new System.Windows.Forms.Button();
      this.pbCancel = new System.Windows.Forms.Button();
      this.pbDigitSetDefault = new System.Windows.Forms.Button();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.gbFormat = new System.Windows.Forms.GroupBox();
      this.cbProjectLevelFormat = new System.Windows.Forms.CheckBox();
      this.nmFormatCtrl = new nmWinControls.nmFormatCtrl();
      this.gbFont = new System.Windows.Forms.GroupBox();
      this.nmFontCtlr = new nmWinControls.nmFontCtlr();
      this.gbPreview = new System.Windows.Forms.GroupBox();
      this.lblPreview = new System.Windows.Forms.Label();
      this.tbDigFreq = new System.Windows.Forms.NumericUpDown();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.gbFormat.SuspendLayout();
      this.gbFont.SuspendLayout();
      this.gbPreview.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tbDigFreq)).BeginInit();
      this.SuspendLayout();
      // 
      // label8
      // 
      this.label8.Location = new System.Drawing.Point(20, 18);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(134, 19);
      this.label8.TabIndex = 6;
      this.label8.Text = "Шаг оцифровки:";
      // 
      // pbOk
      // 
      this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.helpProvider.SetHelpKeyword(this.pbOk, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
      this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
      this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
      this.pbOk.Location = new System.Drawing.Point(292, 492);
      this.pbOk.Name = "pbOk";
      this.helpProvider.SetShowHelp(this.pbOk, true);
      this.pbOk.Size = new System.Drawing.Size(114, 28);
      this.pbOk.TabIndex = 8;
      this.pbOk.Text = "OК";
      this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
      // 
      // pbCancel
      // 
      this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.helpProvider.SetHelpKeyword(this.pbCancel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
      this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
      this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
      this.pbCancel.Location = new System.Drawing.Point(414, 492);
      this.pbCancel.Name = "pbCancel";
      this.helpProvider.SetShowHelp(this.pbCancel, true);
      this.pbCancel.Size = new System.Drawing.Size(116, 28);
      this.pbCancel.TabIndex = 9;
      this.pbCancel.Text = "Отмена";
      // 
      // pbDigitSetDefault
      // 
      this.helpProvider.SetHelpKeyword(this.pbDigitSetDefault, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
      this.helpProvider.SetHelpNavigator(this.pbDigitSetDefault, System.Windows.Forms.HelpNavigator.Topic);
      this.helpProvider.SetHelpString(this.pbDigitSetDefault, "Восстановление встроенных настроек. ");
      this.pbDigitSetDefault.Location = new System.Drawing.Point(170, 492);
      this.pbDigitSetDefault.Name = "pbDigitSetDefault";
      this.helpProvider.SetShowHelp(this.pbDigitSetDefault, true);
      this.pbDigitSetDefault.Size = new System.Drawing.Size(114, 28);
      this.pbDigitSetDefault.TabIndex = 15;
      this.pbDigitSetDefault.Text = "По умолчанию";
      this.pbDigitSetDefault.Click += new System.EventHandler(this.pbDigitSetDefault_Click);
      // 
      // helpProvider
      // 
      this.helpProvider.HelpNamespace = "Ioso.chm";
      // 
      // gbFormat
      // 
      this.gbFormat.Controls.Add(this.cbProjectLevelFormat);
      this.gbFormat.Controls.Add(this.nmFormatCtrl);
      this.gbFormat.Location = new System.Drawing.Point(10, 52);
      this.gbFormat.Name = "gbFormat";
      this.helpProvider.SetShowHelp(this.gbFormat, false);
      this.gbFormat.Size = new System.Drawing.Size(520, 118);
      this.gbFormat.TabIndex = 18;
      this.gbFormat.TabStop = false;
      this.gbFormat.Text = "Формат";
      // 
      // cbProjectLevelFormat
      // 
      this.cbProjectLevelFormat.AutoSize = true;
      this.cbProjectLevelFormat.Location = new System.Drawing.Point(15, 22);
      this.cbProjectLevelFormat.Name = "cbProjectLevelFormat";
      this.cbProjectLevelFormat.Size = new System.Drawing.Size(202, 21);
      this.cbProjectLevelFormat.TabIndex = 23;
      this.cbProjectLevelFormat.Text = "Как в настройках проекта";
      this.cbProjectLevelFormat.UseVisualStyleBackColor = true;
      this.cbProjectLevelFormat.CheckedChanged += new System.EventHandler(this.cbProjectLevelFormat_CheckedChanged);
      // 
      // nmFormatCtrl
      // 
      this.nmFormatCtrl.FormatString = "F0";
      this.nmFormatCtrl.Location = new System.Drawing.Point(8, 37);
      this.nmFormatCtrl.Name = "nmFormatCtrl";
      this.helpProvider.SetShowHelp(this.nmFormatCtrl, false);
      this.nmFormatCtrl.Size = new System.Drawing.Size(504, 65);
      this.nmFormatCtrl.TabIndex = 0;
      this.nmFormatCtrl.AfterFormatChanged += new nmWinControls.nmEventHandlerAfterFormatChanged(this.nmFormatCtrl_AfterFormatChanged);
      // 
      // gbFont
      // 
      this.gbFont.Controls.Add(this.nmFontCtlr);
      this.gbFont.Location = new System.Drawing.Point(10, 177);
      this.gbFont.Name = "gbFont";
      this.helpProvider.SetShowHelp(this.gbFont, false);
      this.gbFont.Size = new System.Drawing.Size(520, 203);
      this.gbFont.TabIndex = 20;
      this.gbFont.TabStop = false;
      this.gbFont.Text = "Шрифт";
      // 
      // nmFontCtlr
      // 
      this.nmFontCtlr.FontBackColor = System.Drawing.Color.Empty;
      this.nmFontCtlr.FontForeColor = System.Drawing.SystemColors.Control;
      this.nmFontCtlr.FontValue = new System.Drawing.Font("Agency FB", 10F);
      this.nmFontCtlr.Location = new System.Drawing.Point(10, 20);
      this.nmFontCtlr.Name = "nmFontCtlr";
      this.nmFontCtlr.Preview = false;
      this.nmFontCtlr.Settings = nmFontCtrlSetting1;
      this.helpProvider.SetShowHelp(this.nmFontCtlr, false);
      this.nmFontCtlr.Size = new System.Drawing.Size(502, 176);
      this.nmFontCtlr.TabIndex = 20;
      this.nmFontCtlr.AfterFontSelected += new nmWinControls.nmEventHandlerAfterFontSelected(this.nmFontCtlr_AfterFontSelected);
      // 
      // gbPreview
      // 
      this.gbPreview.Controls.Add(this.lblPreview);
      this.gbPreview.Location = new System.Drawing.Point(10, 387);
      this.gbPreview.Name = "gbPreview";
      this.helpProvider.SetShowHelp(this.gbPreview, false);
      this.gbPreview.Size = new System.Drawing.Size(520, 87);
      this.gbPreview.TabIndex = 21;
      this.gbPreview.TabStop = false;
      this.gbPreview.Text = "Пример";
      // 
      // lblPreview
      // 
      this.lblPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      this.helpProvider.SetHelpString(this.lblPreview, "Отображение образца выбранного шрифта с заданными параметрами.");
      this.lblPreview.Location = new System.Drawing.Point(3, 18);
      this.lblPreview.Name = "lblPreview";
      this.helpProvider.SetShowHelp(this.lblPreview, true);
      this.lblPreview.Size = new System.Drawing.Size(514, 66);
      this.lblPreview.TabIndex = 0;
      this.lblPreview.Text = "123456789.123456789";
      this.lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // tbDigFreq
      // 
      this.helpProvider.SetHelpKeyword(this.tbDigFreq, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
      this.helpProvider.SetHelpNavigator(this.tbDigFreq, System.Windows.Forms.HelpNavigator.Topic);
      this.helpProvider.SetHelpString(this.tbDigFreq, "Поле Шаг оцифровки указывает, какие маркеры делений оси следует обозначить. Введ" +
        "ите в окно 1 для того чтобы пометить каждый маркер, 2 – каждый второй, 3 – кажды" +
        "й третий, и т.д.");
      this.tbDigFreq.Location = new System.Drawing.Point(154, 18);
      this.tbDigFreq.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
      this.tbDigFreq.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.tbDigFreq.Name = "tbDigFreq";
      this.helpProvider.SetShowHelp(this.tbDigFreq, true);
      this.tbDigFreq.Size = new System.Drawing.Size(76, 22);
      this.tbDigFreq.TabIndex = 22;
      this.tbDigFreq.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // frmDigitProp
      // 
      this.AcceptButton = this.pbOk;
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
      this.AutoSize = true;
      this.CancelButton = this.pbCancel;
      this.ClientSize = new System.Drawing.Size(549, 534);
      this.Controls.Add(this.tbDigFreq);
      this.Controls.Add(this.gbPreview);
      this.Controls.Add(this.gbFont);
      this.Controls.Add(this.gbFormat);
      this.Controls.Add(this.pbDigitSetDefault);
      this.Controls.Add(this.pbCancel);
      this.Controls.Add(this.pbOk);
      this.Controls.Add(this.label8);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmDigitProp";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Свойства оцифровки";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDigitProp_Closing);
      this.gbFormat.ResumeLayout(false);
      this.gbFormat.PerformLayout();
      this.gbFont.ResumeLayout(false);
      this.gbPreview.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tbDigFreq)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// The object's Frequance must lie between 1 and 100000000, or assigning the NumericUpDown
    /// value throws. The font and format are set before UpadtePreview because the preview reads
    /// both.
    /// </summary>
    public void SetDlgData(nmProjInfo.nmAxisDivisionDigital AxisDivisionDigital)
    {
      this.m_AxisDivisionDigital = AxisDivisionDigital;

      this.tbDigFreq.Value = m_AxisDivisionDigital.Frequance;
      nmFormatCtrl.FormatString = m_AxisDivisionDigital.sFormat;
      m_sFormat = m_AxisDivisionDigital.sFormat;

      nmFontCtlr.FontValue = m_AxisDivisionDigital.nmfnt.GetNetFont();
      nmFontCtlr.FontForeColor = m_AxisDivisionDigital.Color;
      // Changing Checked raises CheckedChanged, which enables or disables the format control to
      // match.
      cbProjectLevelFormat.Checked = m_AxisDivisionDigital.bUseProjectFormat;
      UpadtePreview();
    }

    private void pbOk_Click(object sender, System.EventArgs e)
    {
      // Kept in a field because the Closing event fires after this handler, since the button's
      // DialogResult is OK. That event must know whether to cancel the close.
      m_bIsExitCont = ChecVals();
      if (!m_bIsExitCont)
        return;

      // The control's maximum fits in an int, so the cast keeps the exact value.
      m_AxisDivisionDigital.Frequance = (int)this.tbDigFreq.Value;
      m_AxisDivisionDigital.sFormat = m_sFormat;

      m_AxisDivisionDigital.nmfnt.SetFont(nmFontCtlr.FontValue);
      m_AxisDivisionDigital.Color = nmFontCtlr.FontForeColor;
      m_AxisDivisionDigital.bUseProjectFormat = cbProjectLevelFormat.Checked;
    }

    private void frmDigitProp_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Cancel, from the button or Esc through CancelButton, always closes without validation.
      if (this.DialogResult == System.Windows.Forms.DialogResult.Cancel)
        return;

      if (!m_bIsExitCont)
      {
        e.Cancel = true;
      }
    }

    private void pbDigitSetDefault_Click(object sender, System.EventArgs e)
    {
      // Defaults go into a copy, so the caller's axis object changes only when it takes the copy
      // on OK, and Cancel leaves it as it was.
      nmProjInfo.nmAxisDivisionDigital defaults = m_AxisDivisionDigital.CreateCopy();
      defaults.SetDefaultProp();
      // Rebinds the dialog to the copy and refreshes every control and the preview from it.
      SetDlgData(defaults);
    }

    private bool ChecVals()
    {
      try
      {
        if ((int)tbDigFreq.Value < 0)
        {
          nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.frmDigitPropErr1,
            this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
      }
      catch
      {
        nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.frmDigitPropErr2,
          this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      try
      {
        // Rejects a format whose output is just its own text. For example, the custom format "abc"
        // yields "abc", while "F2" yields "3334.00" and passes. A format that throws also fails.
        // Neither case shows a message, so the dialog simply stays open.
        if ((3333.99999).ToString(m_sFormat) == m_sFormat)
          return false;
      }
      catch
      {
        return false;
      }
      return true;
    }
  
    private void nmFormatCtrl_AfterFormatChanged(object sender, string sFormatNewValue, string sPreviewText)
    {
      // sPreviewText is ignored. The preview is rebuilt here from the sample value instead.
      m_sFormat = sFormatNewValue;
      UpadtePreview();
    }

    private void UpadtePreview()
    {
      // With "F2" and a dot-decimal culture this shows "123.12". ToString uses the current
      // culture.
      lblPreview.Text = m_dSmplVal.ToString(m_sFormat);
      lblPreview.ForeColor = nmFontCtlr.FontForeColor;
      lblPreview.Font = nmFontCtlr.FontValue;
    }
    private void nmFontCtlr_AfterFontSelected(object sender, System.Drawing.Font fFontValue, System.Drawing.Color cFontForeColor)
    {
      UpadtePreview();
    }

    private void cbProjectLevelFormat_CheckedChanged(object sender, System.EventArgs e)
    {
      // Checking the box only disables editing. m_sFormat keeps its last value and OK still saves
      // it alongside the flag.
      nmFormatCtrl.Enabled = !cbProjectLevelFormat.Checked;
    }
  }
}
