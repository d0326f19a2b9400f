/*
 * Shows a modal dialog for picking one task name from a drop-down list, optionally checked against
 * a second bound. Setting ProjInfo fills the list with the name for ID 0, then the
 * parametric-studio tasks, then the ordinary tasks, and keeps a parallel list of task references.
 * Value reads the selected name, or selects an item by its text. If SetAdditionalValue was called
 * before the dialog is shown, closing with OK compares the chosen name with that other bound and
 * keeps the dialog open with an error message when it falls on the wrong side.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace nmProtocol
{
  public class nmProtocolFilterTaskValDlg : nmWinControls.nmForm
  {
    private System.Windows.Forms.ComboBox cbTaskNames;
    private System.Windows.Forms.Button pbCancel;
    private System.Windows.Forms.Button pbOk;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.HelpProvider helpProvider;
    private System.Windows.Forms.ToolTip toolTip;
    private System.ComponentModel.IContainer components;
   protected nmProjInfo.nmProjInfoCls m_ProjInfo;
   /// <summary>
   /// Parallel to cbTaskNames.Items, so index i matches item i: a boxed uint for ID 0 and for
   /// ordinary tasks, and the nmParametricTask object itself for parametric tasks.
   /// </summary>
   protected ArrayList m_arrTaskRef = new ArrayList();
   /// <summary>
   /// Set by SetAdditionalValue and cleared once a close with OK passes the check.
   /// </summary>
   private bool m_bUseBoundCheck;
   private bool m_bAddIsLower;
   private string m_sAddVal;

    public nmProtocolFilterTaskValDlg()
    {
      // Controls must exist before the localized texts and help strings below overwrite the
      // designer defaults.
      InitializeComponent();
      
      InitTextValuesnmProtocolnmProtocolFilterTaskValDlg();
      InitHelpTextValuesnmProtocolnmProtocolFilterTaskValDlg();
    }

    private void InitHelpTextValuesnmProtocolnmProtocolFilterTaskValDlg()
    {
      // Replaces the designer's fixed help file with the one for the current UI language.
      helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
      helpProvider.SetHelpNavigator(this,HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTaskValDlg_helpProvider_HelpKeyword);

      helpProvider.SetHelpString(cbTaskNames, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTaskValDlg_ComboBox_cbTaskNames_helpProvider_HelpString);
      helpProvider.SetHelpNavigator(cbTaskNames, HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(cbTaskNames, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTaskValDlg_ComboBox_cbTaskNames_helpProvider_HelpKeyword);

      helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTaskValDlg_Button_pbCancel_helpProvider_HelpString);
      helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(pbCancel, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTaskValDlg_Button_pbCancel_helpProvider_HelpKeyword);

      helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTaskValDlg_Button_pbOk_helpProvider_HelpString);
      helpProvider.SetHelpNavigator(pbOk, HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(pbOk, nmMUI.nmMUISupportHelp.nmProtocol_nmProtocolFilterTaskValDlg_Button_pbOk_helpProvider_HelpKeyword);
    }

    private void InitTextValuesnmProtocolnmProtocolFilterTaskValDlg()
    {
      Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterTaskValDlg_Text;
      pbCancel.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterTaskValDlg_Button_pbCancel_Text;
      pbOk.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterTaskValDlg_Button_pbOk_Text;
      label1.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterTaskValDlg_Label_label1_Text;
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
      if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    // @property
    public string Value
    {
      get
      {
        // Null when nothing is selected.
        return (string)cbTaskNames.SelectedItem;
      }
      set
      {
        SelectedCmbBox(value);
      }
    }

    private void SelectedCmbBox(string sSearchStr)
    {
       // FindString matches the first item whose text starts with sSearchStr, ignoring case; with
       // no match it returns -1, which clears the selection.
       cbTaskNames.SelectedIndex = cbTaskNames.FindString(sSearchStr);      
    }
    
    // @property
    public nmProjInfo.nmProjInfoCls ProjInfo
    {
      get
      {
        return m_ProjInfo;
      }
      set
      {
        // InitCmbBox reads m_ProjInfo at once, so the value must be non-null, and each assignment
        // rebuilds the list.
        m_ProjInfo = value;        
        InitCmbBox();
      }
    }

    private void InitCmbBox()
    {
      // Both lists are cleared together so their indices stay aligned.
      m_arrTaskRef.Clear();
      cbTaskNames.Items.Clear();
      cbTaskNames.Items.Add(m_ProjInfo.GetProtocolStringTaskName(0));
      m_arrTaskRef.Add((uint)0);

      foreach (nmProjInfo.nmParametricTask parTask in m_ProjInfo.ParamStudioTasks)
      {
        cbTaskNames.Items.Add(m_ProjInfo.GetProtocolStringTaskName((uint)parTask.ID));
        m_arrTaskRef.Add(parTask);
      }

      int iTaskCount = m_ProjInfo.Tasks.Count;
      for(int i = 0; i < iTaskCount; i++)
      {
        nmProjInfo.nmTaskInfo task = m_ProjInfo.Tasks[i];

	      cbTaskNames.Items.Add(m_ProjInfo.GetProtocolStringTaskName((uint)task.ID));
        m_arrTaskRef.Add((uint)task.ID);
      }

      // The ID 0 entry was just added, so the first entry is selected by default.
      if(cbTaskNames.Items.Count > 0)
        cbTaskNames.SelectedIndex = 0;
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary> 
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.pbCancel = new System.Windows.Forms.Button();
      this.pbOk = new System.Windows.Forms.Button();
      this.cbTaskNames = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // pbCancel
      // 
      this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.helpProvider.SetHelpKeyword(this.pbCancel, "Minutes/Filter_minutes.htm");
      this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
      this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
      this.pbCancel.Location = new System.Drawing.Point(168, 40);
      this.pbCancel.Name = "pbCancel";
      this.helpProvider.SetShowHelp(this.pbCancel, true);
      this.pbCancel.Size = new System.Drawing.Size(72, 24);
      this.pbCancel.TabIndex = 5;
      this.pbCancel.Text = "Отмена";
      // 
      // pbOk
      // 
      this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.helpProvider.SetHelpKeyword(this.pbOk, "Minutes/Filter_minutes.htm");
      this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
      this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
      this.pbOk.Location = new System.Drawing.Point(88, 40);
      this.pbOk.Name = "pbOk";
      this.helpProvider.SetShowHelp(this.pbOk, true);
      this.pbOk.Size = new System.Drawing.Size(72, 24);
      this.pbOk.TabIndex = 4;
      this.pbOk.Text = "OК";
      // 
      // cbTaskNames
      // 
      this.cbTaskNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.helpProvider.SetHelpKeyword(this.cbTaskNames, "Minutes/Filter_minutes.htm");
      this.helpProvider.SetHelpNavigator(this.cbTaskNames, System.Windows.Forms.HelpNavigator.Topic);
      this.helpProvider.SetHelpString(this.cbTaskNames, "Выпадающий список Имя задачи позволяет выбрать задачу, результаты решения которой" +
              " будут представлены в протоколе. Для просмотра результатов, какой либо одной з" +
              "адачи введите имя этой задачи в ячейки Нижняя граница и Верхняя граница.");
      this.cbTaskNames.Location = new System.Drawing.Point(88, 8);
      this.cbTaskNames.Name = "cbTaskNames";
      this.helpProvider.SetShowHelp(this.cbTaskNames, true);
      this.cbTaskNames.Size = new System.Drawing.Size(153, 21);
      this.cbTaskNames.TabIndex = 3;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(7, 8);
      this.label1.Name = "label1";
      this.helpProvider.SetShowHelp(this.label1, false);
      this.label1.Size = new System.Drawing.Size(80, 16);
      this.label1.TabIndex = 6;
      this.label1.Text = "Имя задачи:";
      // 
      // helpProvider
      // 
      this.helpProvider.HelpNamespace = "Ioso.chm";
      // 
      // nmProtocolFilterTaskValDlg
      // 
      this.AcceptButton = this.pbOk;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.pbCancel;
      this.ClientSize = new System.Drawing.Size(247, 73);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pbCancel);
      this.Controls.Add(this.pbOk);
      this.Controls.Add(this.cbTaskNames);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.helpProvider.SetHelpKeyword(this, "Minutes/Filter_minutes.htm");
      this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "nmProtocolFilterTaskValDlg";
      this.helpProvider.SetShowHelp(this, true);
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Задайте имя задачи";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.nmProtocolFilterTaskValDlg_Closing);
      this.ResumeLayout(false);

    }
    #endregion

    private void nmProtocolFilterTaskValDlg_Closing(object sender, CancelEventArgs e)
    {
      // Cancel or other closes skip validation entirely.
      if (DialogResult != DialogResult.OK)
        return;
      if (!m_bUseBoundCheck)
        return;

      // When the stored value is the lower bound, the choice must compare greater than or equal to
      // it. For example, with bound "Task2", choosing "Task1" gives a negative CompareTo and
      // fails.
      if (m_bAddIsLower)
      {
        if (Value != null && Value.CompareTo(m_sAddVal) >= 0)
        {
          // A passing check turns itself off, so SetAdditionalValue must be called again before
          // each later showing.
          m_bUseBoundCheck = false;
          return;
        }
      } 
      else
      {
        // When the stored value is the upper bound, the choice must compare less than or equal to
        // it. A null Value fails either check.
        if (Value != null && Value.CompareTo(m_sAddVal) <= 0)
        {
          m_bUseBoundCheck = false;
          return;
        }
      }

      if (m_bAddIsLower)
      {
        // The stored value is the lower bound, so this dialog is editing the upper bound, and the
        // message uses that text.
        nmWinControls.nmMessageBox.Show(this, String.Format(nmMUI.nmMUISupport.nmProtocolFilterTaskValDlgErrorUpperBoundsErrorText, m_sAddVal),
          nmMUI.nmMUISupport.nmProtocolFilterTaskValDlgErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
      } else
      {
        nmWinControls.nmMessageBox.Show(this, String.Format(nmMUI.nmMUISupport.nmProtocolFilterTaskValDlgErrorLowerBoundsErrorText, m_sAddVal),
          nmMUI.nmMUISupport.nmProtocolFilterTaskValDlgErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      // Cancelling the Closing event keeps the dialog open so the user can choose again.
      e.Cancel = true;
    }

    /// <summary>
    /// Call before ShowDialog. bAddIsLower tells whether sAddVal is the lower bound that the choice
    /// must not fall below.
    /// </summary>
    public void SetAdditionalValue(bool bAddIsLower, string sAddVal)
    {
      m_bUseBoundCheck = true;
      m_bAddIsLower = bAddIsLower;
      m_sAddVal = sAddVal;
    }
 }
}
