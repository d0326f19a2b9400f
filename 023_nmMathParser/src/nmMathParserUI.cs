/**********************************************************************************
*  Компонент редактирования выражений и отображения вариантов их синтаксического   *
* разбора.                                                                         *
*  Вызываемые события:                                                             *
*    OnBoundChangedEvent.                                                          *
*  Вызываемые функции:                                                             *
*    - SetMathBounds(),  - задает диапазон выбранного параметра;                   *
*    - UIMode{ set; get},  - режим отображения редактора;                          *
*    - CmbModeUIFrml{ set; get}  - способ задания диапазона в комбиниpованном      *
*                                  pежиме задания диапазона.                       *
*    - BoundsFromString  - выделяет имя переменной и границы из строки sBounds;    *
*    - BoundsToString  - форматирует границы objLower и objUpper в строку;         *
*    - BoundsCheck  - проверяет корректность границ objLower и objUpper;           *
*    - TaskInfo{ set} - Доступ к объекту задачи.                                   *
***********************************************************************************/
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using COMNtwrkHlprLibLib;
using nmMUI;

namespace nmMathParser
{
  // Режимы задания границ;
  // комбинированный - с правой коробкой;
  // для формулы - без границ, это окно не возникает;
  // для выражения.
  public enum MathParserUIMode { cmboMode, bundMode, frmlMode, ModeFormula = frmlMode, mpuimEditor = bundMode }; // The names after frmlMode: those that nmTaskSetting uses.

  /// <summary>
  /// User control that edits one task parameter at a time. A name label sits on the left and the OK
  /// button on the right; between them is either a formula panel or a bounds panel, and the bounds
  /// panel can switch to a list of enumeration values. UIMode and CmbModeUIFrml choose which panel
  /// is shown. The SetMathBounds overloads load a parameter. Pressing OK, or Return in a text box,
  /// validates the input and reports it through OnBoundChangedEvent. The formula box also offers a
  /// completion popup of parameter identifiers.
  /// </summary>
  public class nmMathParserUI : System.Windows.Forms.UserControl
  {
    #region Designer section
    private System.Windows.Forms.Panel pnlFrmlParser;
    private System.Windows.Forms.Panel pnlBoundsUI;
    private System.Windows.Forms.Label lblUpperBound;
    private System.Windows.Forms.Label lblLowerBound;
    /// <summary>
    /// Holds the formula text box and its "=" label. It starts hidden and is shown only by
    /// switchMode in formula mode or by UpdateCmbStatus.
    /// </summary>
    private System.Windows.Forms.Panel pnlFrmlsUI;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbLowerBound;
    private System.Windows.Forms.TextBox tbUpperBound;
    private System.Windows.Forms.TextBox tbFormula;
    private System.Windows.Forms.Button pbOk;
    private HelpProvider helpProvider;
    private ToolTip toolTip;
    /// <summary>
    /// Hidden until EnumVisible is set. Toggling it drives EnumMode through
    /// cbIsEnum_CheckedChanged.
    /// </summary>
    private CheckBox cbIsEnum;
    /// <summary>
    /// Enumeration text, hidden until EnableEnumMode(true) docks it over the bounds panel. It
    /// shares the Enter and KeyDown handlers with the other editors.
    /// </summary>
    private TextBox tbEnumVal;
    private Label lblName;
    private Splitter splitter1;
    private System.ComponentModel.IContainer components;
    #endregion

    /// <summary>
    /// Subscribers receive the new lower and upper bounds, or null for both when a formula or an
    /// enumeration is reported, together with the string form of the value.
    /// </summary>
    public event OnBoundChangedEventHandler OnBoundChangedEvent;

    protected virtual void RaiseOnBoundChangedEvent(object objLower, object objUpper, string sStrVal)
    {
      // With no subscribers the event is null, so nothing is raised and the call is a no-op.
      if (OnBoundChangedEvent != null)
        OnBoundChangedEvent(this, objLower, objUpper, sStrVal);
    }

    #region Private fields
    #region Enum mode entry controls
    #region Internal control
    // Флаг видимости узла редактирования перечисления в панели границ.
    bool _enumVisible = false;
    // Видимость правого узла панели границ.
    private bool _upperBoundVisible = false;
    // Видимость левого узла панели границ.
    private bool _lowerBoundVisible = false;
    // Видимость поля формулы.
    private bool _formulaVisible = false;
    #endregion

    #region Internal data
    // Режим перечисления.
    private bool _bEnumMode = false;
    #endregion
    #endregion
    #region Bounds mode entry controls
    // Старое значение нижней границы.
    private object m_objLowerOld;
    // Старое значение верхней границы.
    private object m_objUpperOld;
    // Тип текущих моделируемых границ.(Границы пара-ра в файле можно редактировать)
    private MathParserUIMode m_CurMode;
    // Способ задания границ в комбинированном редакторе
    private bool m_bCmbModeUIFrml;
    // типы границ параметров.
    public nmProjInfo.nmTaskParamLimitType m_LimitType;
    #endregion

    /// <summary>
    /// Идентификатор текущего параметра.
    /// </summary>
    public string m_sCurID = "";

    // Редактор, с которым работали последний раз.
    private Control _editorCurrent;
    #endregion

    #region Стандартные функции
    public nmMathParserUI()
    {
      // This call is required by the Designer.
      InitializeComponent();
      // Must follow InitializeComponent, because it writes into the labels, the button and the
      // tooltip created there. It replaces the designer's literal texts with localized strings.
      InitTextValuesnmMathParsernmMathParserUI();
      // Overrides the designer's help file and keywords with ones resolved for the current
      // language.
      InitHelpTextValuesnmMathParsernmMathParserUI();
      // The completion popup is created here rather than by the designer. Its VisibleChanged
      // handler inserts the chosen identifier into the formula box when the popup closes.
      _dlgCompleteWord = new dlgCompleteWordList();
      _dlgCompleteWord.VisibleChanged += new EventHandler(_dlgCompleteWord_VisibleChanged);
      // Add any constructor code after InitializeComponent call
      m_sCurID = "";
      // No bound is required until SetMathBounds supplies the real limit flags.
      m_LimitType = nmProjInfo.nmTaskParamLimitType.Unlimited;
    }
    #region Run-time text values
    /// <summary>
    /// Only the designer-created controls are retexted here. The parameter name label is filled
    /// later by SetMathBounds or SetFormula.
    /// </summary>
    private void InitTextValuesnmMathParsernmMathParserUI()
    {
      lblUpperBound.Text = nmMUI.nmMUISupportForm.nmMathParser_nmMathParserUI_Label_label1_Text;
      lblLowerBound.Text = nmMUI.nmMUISupportForm.nmMathParser_nmMathParserUI_Label_label2_Text;
      label4.Text = nmMUI.nmMUISupportForm.nmMathParser_nmMathParserUI_Label_label4_Text;
      pbOk.Text = nmMUI.nmMUISupportForm.nmMathParser_nmMathParserUI_Button_pbOk_Text;
      cbIsEnum.Text = nmMUI.nmMUISupportForm.nmMathParser_nmMathParserUI_cbIsEnum_Text;

      toolTip.SetToolTip(this.tbFormula, nmMUI.nmMUISupportForm.nmMathParser_nmMathParserUI_tbFormula_Tooltip);
    }
    #endregion

    private void InitHelpTextValuesnmMathParsernmMathParserUI()
    {
      // The help namespace becomes the current-language path, so F1 on each control below opens
      // that language's topic.
      helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
      helpProvider.SetHelpNavigator(this.pnlFrmlParser, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.pnlFrmlParser, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_Panel_pnlFrmlParser_helpProvider_HelpKeyword);
      helpProvider.SetHelpNavigator(this.pnlBoundsUI, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.pnlBoundsUI, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_Panel_pnlBoundsUI_helpProvider_HelpKeyword);
      helpProvider.SetHelpNavigator(this.lblUpperBound, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.lblUpperBound, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_Label_label1_helpProvider_HelpKeyword);
      helpProvider.SetHelpNavigator(this.lblLowerBound, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.lblLowerBound, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_Label_label2_helpProvider_HelpKeyword);
      helpProvider.SetHelpNavigator(this.pnlFrmlsUI, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.pnlFrmlsUI, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_Panel_pnlFrmlsUI_helpProvider_HelpKeyword);
      helpProvider.SetHelpNavigator(this.label4, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.label4, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_Label_label4_helpProvider_HelpKeyword);
      helpProvider.SetHelpNavigator(this.tbLowerBound, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.tbLowerBound, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_TextBox_tbLowerBound_helpProvider_HelpKeyword);
      helpProvider.SetHelpNavigator(this.tbUpperBound, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.tbUpperBound, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_TextBox_tbUpperBound_helpProvider_HelpKeyword);
      helpProvider.SetHelpNavigator(this.tbFormula, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.tbFormula, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_TextBox_tbFormula_helpProvider_HelpKeyword);
      helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
      helpProvider.SetHelpKeyword(this.pbOk, nmMUI.nmMUISupportHelp.nmMathParser_nmMathParserUI_Button_pbOk_helpProvider_HelpKeyword);
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The popup is not registered in components, so it is disposed and cleared by hand before
        // the designer container.
        if (_dlgCompleteWord != null)
        {
          _dlgCompleteWord.Dispose();
          _dlgCompleteWord = null;
        }
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmMathParserUI));
      this.pnlFrmlParser = new System.Windows.Forms.Panel();
      this.pnlFrmlsUI = new System.Windows.Forms.Panel();
      this.tbFormula = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.pnlBoundsUI = new System.Windows.Forms.Panel();
      this.tbEnumVal = new System.Windows.Forms.TextBox();
      this.cbIsEnum = new System.Windows.Forms.CheckBox();
      this.lblUpperBound = new System.Windows.Forms.Label();
      this.tbLowerBound = new System.Windows.Forms.TextBox();
      this.lblLowerBound = new System.Windows.Forms.Label();
      this.tbUpperBound = new System.Windows.Forms.TextBox();
      this.pbOk = new System.Windows.Forms.Button();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.lblName = new System.Windows.Forms.Label();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.pnlFrmlParser.SuspendLayout();
      this.pnlFrmlsUI.SuspendLayout();
      this.pnlBoundsUI.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlFrmlParser
      // 
      this.pnlFrmlParser.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pnlFrmlParser.Controls.Add(this.pnlFrmlsUI);
      this.pnlFrmlParser.Dock = System.Windows.Forms.DockStyle.Fill;
      this.helpProvider.SetHelpKeyword(this.pnlFrmlParser, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.pnlFrmlParser, System.Windows.Forms.HelpNavigator.Topic);
      this.pnlFrmlParser.Location = new System.Drawing.Point(154, 0);
      this.pnlFrmlParser.Name = "pnlFrmlParser";
      this.helpProvider.SetShowHelp(this.pnlFrmlParser, true);
      this.pnlFrmlParser.Size = new System.Drawing.Size(851, 40);
      this.pnlFrmlParser.TabIndex = 0;
      // 
      // pnlFrmlsUI
      // 
      this.pnlFrmlsUI.Controls.Add(this.tbFormula);
      this.pnlFrmlsUI.Controls.Add(this.label4);
      this.pnlFrmlsUI.Dock = System.Windows.Forms.DockStyle.Fill;
      this.helpProvider.SetHelpKeyword(this.pnlFrmlsUI, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.pnlFrmlsUI, System.Windows.Forms.HelpNavigator.Topic);
      this.pnlFrmlsUI.Location = new System.Drawing.Point(0, 0);
      this.pnlFrmlsUI.Name = "pnlFrmlsUI";
      this.helpProvider.SetShowHelp(this.pnlFrmlsUI, true);
      this.pnlFrmlsUI.Size = new System.Drawing.Size(847, 36);
      this.pnlFrmlsUI.TabIndex = 2;
      this.pnlFrmlsUI.Visible = false;
      // 
      // tbFormula
      // 
      this.tbFormula.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tbFormula.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.helpProvider.SetHelpKeyword(this.tbFormula, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.tbFormula, System.Windows.Forms.HelpNavigator.Topic);
      this.tbFormula.Location = new System.Drawing.Point(32, 0);
      this.tbFormula.Name = "tbFormula";
      this.helpProvider.SetShowHelp(this.tbFormula, true);
      this.tbFormula.Size = new System.Drawing.Size(815, 28);
      this.tbFormula.TabIndex = 2;
      this.tbFormula.Text = "tbFormula";
      this.toolTip.SetToolTip(this.tbFormula, "Нажмите Ctrl+пробел или\r\nначните вводить идентификатор\r\nдля показа списка парамет" +
        "ров.");
      this.tbFormula.TextChanged += new System.EventHandler(this.tbFormula_TextChanged);
      this.tbFormula.Enter += new System.EventHandler(this.ctls_Enter);
      this.tbFormula.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ctls_KeyDown);
      this.tbFormula.Leave += new System.EventHandler(this.tbFormula_Leave);
      // 
      // label4
      // 
      this.label4.Dock = System.Windows.Forms.DockStyle.Left;
      this.helpProvider.SetHelpKeyword(this.label4, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.label4, System.Windows.Forms.HelpNavigator.Topic);
      this.label4.Location = new System.Drawing.Point(0, 0);
      this.label4.Name = "label4";
      this.helpProvider.SetShowHelp(this.label4, true);
      this.label4.Size = new System.Drawing.Size(32, 36);
      this.label4.TabIndex = 3;
      this.label4.Text = "=";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // pnlBoundsUI
      // 
      this.pnlBoundsUI.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pnlBoundsUI.Controls.Add(this.tbEnumVal);
      this.pnlBoundsUI.Controls.Add(this.cbIsEnum);
      this.pnlBoundsUI.Controls.Add(this.lblUpperBound);
      this.pnlBoundsUI.Controls.Add(this.tbLowerBound);
      this.pnlBoundsUI.Controls.Add(this.lblLowerBound);
      this.pnlBoundsUI.Controls.Add(this.tbUpperBound);
      this.pnlBoundsUI.Dock = System.Windows.Forms.DockStyle.Fill;
      this.helpProvider.SetHelpKeyword(this.pnlBoundsUI, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.pnlBoundsUI, System.Windows.Forms.HelpNavigator.Topic);
      this.pnlBoundsUI.Location = new System.Drawing.Point(154, 0);
      this.pnlBoundsUI.Name = "pnlBoundsUI";
      this.helpProvider.SetShowHelp(this.pnlBoundsUI, true);
      this.pnlBoundsUI.Size = new System.Drawing.Size(774, 40);
      this.pnlBoundsUI.TabIndex = 1;
      // 
      // tbEnumVal
      // 
      this.tbEnumVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F);
      this.tbEnumVal.Location = new System.Drawing.Point(150, 7);
      this.tbEnumVal.Name = "tbEnumVal";
      this.tbEnumVal.Size = new System.Drawing.Size(40, 28);
      this.tbEnumVal.TabIndex = 7;
      this.tbEnumVal.Visible = false;
      this.tbEnumVal.Enter += new System.EventHandler(this.ctls_Enter);
      this.tbEnumVal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ctls_KeyDown);
      // 
      // cbIsEnum
      // 
      this.cbIsEnum.Dock = System.Windows.Forms.DockStyle.Left;
      this.cbIsEnum.Location = new System.Drawing.Point(0, 0);
      this.cbIsEnum.Name = "cbIsEnum";
      this.cbIsEnum.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
      this.cbIsEnum.Size = new System.Drawing.Size(169, 36);
      this.cbIsEnum.TabIndex = 6;
      this.cbIsEnum.Text = "Перечисление";
      this.cbIsEnum.Visible = false;
      this.cbIsEnum.CheckedChanged += new System.EventHandler(this.cbIsEnum_CheckedChanged);
      // 
      // lblUpperBound
      // 
      this.lblUpperBound.Dock = System.Windows.Forms.DockStyle.Right;
      this.helpProvider.SetHelpKeyword(this.lblUpperBound, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.lblUpperBound, System.Windows.Forms.HelpNavigator.Topic);
      this.lblUpperBound.Location = new System.Drawing.Point(256, 0);
      this.lblUpperBound.Name = "lblUpperBound";
      this.helpProvider.SetShowHelp(this.lblUpperBound, true);
      this.lblUpperBound.Size = new System.Drawing.Size(144, 36);
      this.lblUpperBound.TabIndex = 2;
      this.lblUpperBound.Text = "Верхняя граница:";
      this.lblUpperBound.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // tbLowerBound
      // 
      this.tbLowerBound.Dock = System.Windows.Forms.DockStyle.Right;
      this.tbLowerBound.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.helpProvider.SetHelpKeyword(this.tbLowerBound, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.tbLowerBound, System.Windows.Forms.HelpNavigator.Topic);
      this.tbLowerBound.Location = new System.Drawing.Point(400, 0);
      this.tbLowerBound.Name = "tbLowerBound";
      this.helpProvider.SetShowHelp(this.tbLowerBound, true);
      this.tbLowerBound.Size = new System.Drawing.Size(104, 28);
      this.tbLowerBound.TabIndex = 3;
      this.tbLowerBound.Text = "e3wew";
      this.tbLowerBound.Enter += new System.EventHandler(this.ctls_Enter);
      this.tbLowerBound.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ctls_KeyDown);
      // 
      // lblLowerBound
      // 
      this.lblLowerBound.Dock = System.Windows.Forms.DockStyle.Right;
      this.helpProvider.SetHelpKeyword(this.lblLowerBound, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.lblLowerBound, System.Windows.Forms.HelpNavigator.Topic);
      this.lblLowerBound.Location = new System.Drawing.Point(504, 0);
      this.lblLowerBound.Name = "lblLowerBound";
      this.helpProvider.SetShowHelp(this.lblLowerBound, true);
      this.lblLowerBound.Size = new System.Drawing.Size(170, 36);
      this.lblLowerBound.TabIndex = 4;
      this.lblLowerBound.Text = "Нижняя граница:";
      this.lblLowerBound.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // tbUpperBound
      // 
      this.tbUpperBound.Dock = System.Windows.Forms.DockStyle.Right;
      this.tbUpperBound.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.helpProvider.SetHelpKeyword(this.tbUpperBound, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.tbUpperBound, System.Windows.Forms.HelpNavigator.Topic);
      this.tbUpperBound.Location = new System.Drawing.Point(674, 0);
      this.tbUpperBound.Name = "tbUpperBound";
      this.helpProvider.SetShowHelp(this.tbUpperBound, true);
      this.tbUpperBound.Size = new System.Drawing.Size(96, 28);
      this.tbUpperBound.TabIndex = 5;
      this.tbUpperBound.Enter += new System.EventHandler(this.ctls_Enter);
      this.tbUpperBound.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ctls_KeyDown);
      // 
      // pbOk
      // 
      this.pbOk.Dock = System.Windows.Forms.DockStyle.Right;
      this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
      this.pbOk.Image = ((System.Drawing.Image)(resources.GetObject("pbOk.Image")));
      this.pbOk.Location = new System.Drawing.Point(928, 0);
      this.pbOk.Name = "pbOk";
      this.helpProvider.SetShowHelp(this.pbOk, true);
      this.pbOk.Size = new System.Drawing.Size(77, 40);
      this.pbOk.TabIndex = 6;
      this.pbOk.Text = "OК";
      this.pbOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
      // 
      // helpProvider
      // 
      this.helpProvider.HelpNamespace = "Ioso.chm";
      // 
      // lblName
      // 
      this.lblName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblName.Dock = System.Windows.Forms.DockStyle.Left;
      this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.helpProvider.SetHelpKeyword(this.lblName, "Setting_task/rul_insert_formules.htm");
      this.helpProvider.SetHelpNavigator(this.lblName, System.Windows.Forms.HelpNavigator.Topic);
      this.lblName.Location = new System.Drawing.Point(0, 0);
      this.lblName.Name = "lblName";
      this.helpProvider.SetShowHelp(this.lblName, true);
      this.lblName.Size = new System.Drawing.Size(154, 40);
      this.lblName.TabIndex = 7;
      this.lblName.Text = "Имя";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // splitter1
      // 
      this.splitter1.Location = new System.Drawing.Point(154, 0);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new System.Drawing.Size(3, 40);
      this.splitter1.TabIndex = 8;
      this.splitter1.TabStop = false;
      // 
      // nmMathParserUI
      // 
      this.Controls.Add(this.splitter1);
      this.Controls.Add(this.pnlBoundsUI);
      this.Controls.Add(this.pbOk);
      this.Controls.Add(this.pnlFrmlParser);
      this.Controls.Add(this.lblName);
      this.Name = "nmMathParserUI";
      this.Size = new System.Drawing.Size(1005, 40);
      this.pnlFrmlParser.ResumeLayout(false);
      this.pnlFrmlsUI.ResumeLayout(false);
      this.pnlFrmlsUI.PerformLayout();
      this.pnlBoundsUI.ResumeLayout(false);
      this.pnlBoundsUI.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    // Устанавливает редактируемые границы и имя.
    public void SetMathBounds(string name, string sIdName, object objLower, object objUpper,
                              nmProjInfo.nmTaskParamLimitType tpltLimitType)
    {
      // Stores the name and bounds, fills both bound boxes, and records the identifier and limit
      // flags that RaiseBoundsEvent will enforce. The tooltip carries the full name only when the
      // measured text is wider than the label, i.e. when it is clipped.
      lblName.Text = name;
      toolTip.SetToolTip(lblName, TextRenderer.MeasureText(lblName.Text, lblName.Font).Width > lblName.Width ? lblName.Text : "");
      // These copies are what RaiseBoundsEvent writes back into a box after invalid input.
      // RaiseBoundsEvent replaces them only when a new pair is accepted.
      m_objLowerOld = objLower;
      m_objUpperOld = objUpper;
      // A null bound leaves its box empty and disabled. RaiseBoundsEvent reads a disabled box as
      // null, so that side cannot be entered.
      if (objLower == null)
      {
        tbLowerBound.Text = "";
        tbLowerBound.Enabled = false;
      }
      else
      {
        // The bound must be a boxed double. Any other boxed type makes the cast throw
        // InvalidCastException.
        tbLowerBound.Text = ((double)objLower).ToString();
        tbLowerBound.Enabled = true;
      }

      if (objUpper == null)
      {
        tbUpperBound.Text = "";
        tbUpperBound.Enabled = false;
      }
      else
      {
        tbUpperBound.Text = ((double)objUpper).ToString();
        tbUpperBound.Enabled = true;
      }

      m_sCurID = sIdName;
      m_LimitType = tpltLimitType;
      ResetEnabledOkButton();
    }

    /// <summary>
    /// Корректируем свойство Enabled кнопки Ok.
    /// </summary>
    private void ResetEnabledOkButton()
    {
      // The button is enabled only while at least one of the four visibility flags is set. The
      // flags start false and are changed only through their property setters, so the button stays
      // disabled until EnumVisible or EnumMode is assigned.
      pbOk.Enabled = _enumVisible || _lowerBoundVisible || _upperBoundVisible || _formulaVisible;
    }

    // Отображает формулу в панели формулы.
    public void SetFormula(string name, string sIdName, string sFormula)
    {
      lblName.Text = name;
      // Only the text, name and identifier change here; the visible panel stays as UIMode or
      // CmbModeUIFrml left it.
      tbFormula.Text = _tbFormula_oldText = sFormula;
      m_sCurID = sIdName;
    }

    #region <Границы>
    static public bool BoundsCheck(object objLower, object objUpper, nmProjInfo.nmTaskParamLimitType tpltLimitType)
    {
      // This overload shows an error to the user by always passing true for the display flag.
      return nmProjInfo.nmTaskParamInfoHelper.BoundsCheck(objLower, objUpper, tpltLimitType, true);
    }

    static public bool BoundsCheck(object objLower, object objUpper, nmProjInfo.nmTaskParamLimitType tpltLimitType, bool bShowError)
    {
      return nmProjInfo.nmTaskParamInfoHelper.BoundsCheck(objLower, objUpper, tpltLimitType, bShowError);
    }

    public static string BoundsToString(string sVarID, object objLower, object objUpper, nmProjInfo.nmTaskParamLimitType tpltLimitType,
                              System.Windows.Forms.Control wndOwner)
    {
      // The helper's result is what RaiseBoundsEvent treats as the verdict: null stops the change,
      // and any other string is sent with the event.
      return nmProjInfo.nmTaskParamInfoHelper.BoundsToString(sVarID, objLower, objUpper, tpltLimitType, false);
    }

    static public string BoundsFromString(string sBounds, out double dblLower, out double dblUpper,
                                            out nmProjInfo.nmTaskParamLimitType tpltLimitType)
    {
      // Parses text such as "0<=X<=10". Splitting on '<', '>' and '=' yields "0", "", "X", "",
      // "10". The "0" becomes the lower bound with MinLimited, "X" becomes the name, and "10"
      // becomes the upper bound with MaxLimited, so "X" is returned.
      string sVarName = null;
      dblLower = dblUpper = 0;
      tpltLimitType = 0;
      char[] chArrSymbolsSeparators = new char[] { '<', '>', '=' };
      // A leading non-number is taken as the name with no lower bound. For example, "X<5" gives
      // name "X", upper 5 and only MaxLimited.
      string[] sarrAllStrings = sBounds.Split(chArrSymbolsSeparators);
      if (sarrAllStrings == null || sarrAllStrings.Length == 0)
        return null;
      int nIdx = 0;
      foreach (string s in sarrAllStrings)
      {
        // Empty pieces left between two separators (and blanks around them) are skipped.
        if (s.Trim().Length == 0)
          continue;
        // nIdx is a small state machine. 0 expects a lower bound or a name, 1 expects the name,
        // and 2 expects upper bounds. In state 2 each further piece overwrites dblUpper, so in
        // "1<X<2<3" the last value, 3, wins.
        switch (nIdx)
        {
          case 0: // первая граница
            try
            {
              // The flag is set only after parsing, so a first piece that proves to be a name
              // leaves it clear.
              dblLower = Double.Parse(s);
              tpltLimitType |= nmProjInfo.nmTaskParamLimitType.MinLimited;
              nIdx = 1;
            }
            catch
            {
              sVarName = s.Trim();
              nIdx = 2;
            }
            break;
          case 1: // имя переменной
            sVarName = s.Trim();
            nIdx = 2;
            break;
          // Any non-empty piece after the name that fails to parse makes the whole string invalid.
          case 2: // вторая граница
            try
            {
              tpltLimitType |= nmProjInfo.nmTaskParamLimitType.MaxLimited;
              dblUpper = Double.Parse(s);
            }
            catch
            {
              return null;
            }
            break;
        }
      }
      return sVarName;
    }

    #region События
    // Создает новые границы на основе уже имеющихся, выполняя дополнительные проверки.
    // Вызывает соответствующее событие.
    private void RaiseBoundsEvent()
    {
      // Validates the lower bound first and then the upper. At the first failure it shows a
      // message, puts the last accepted value back into that box, and returns without raising the
      // event.
      bool bError = false;

      // Расчитываем нижнюю границу.
      object objNewLower = null;
      try
      {
        objNewLower = (tbLowerBound.Enabled && tbLowerBound.TextLength > 0) ?
          (object)Convert.ToDouble(tbLowerBound.Text) : null;
      }
      catch
      {
        bError = true;
      }

      // Because && binds tighter than ||, this reads: parse failed, or the box gave null while
      // m_LimitType requires a lower bound. For example, with MinLimited|MaxLimited and an empty
      // lower box, an error is shown.
      bError = bError || objNewLower == null
               && (m_LimitType & nmProjInfo.nmTaskParamLimitType.MinLimited) ==
               nmProjInfo.nmTaskParamLimitType.MinLimited;
      if (bError)
      {
        nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmMathParserUILowerIncorrectValue,
                                      nmMUI.nmMUISupport.nmMathParserUIBoundErrCaption,
                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
        // Restores the stored object's text. After a failed lower bound the upper box is left
        // untouched.
        tbLowerBound.Text = m_objLowerOld == null ? "" : m_objLowerOld.ToString();
        return;
      }

      // Расчитываем верхнюю границу.
      object objNewUpper = null;
      try
      {
        objNewUpper = (tbUpperBound.Enabled && tbUpperBound.TextLength > 0) ?
          (object)Convert.ToDouble(tbUpperBound.Text) : null;
      }
      catch
      {
        bError = true;
      }

      bError = bError || objNewUpper == null
               && (m_LimitType & nmProjInfo.nmTaskParamLimitType.MaxLimited) ==
               nmProjInfo.nmTaskParamLimitType.MaxLimited;
      if (bError)
      {
        nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmMathParserUIUpperIncorrectValue,
                                      nmMUI.nmMUISupport.nmMathParserUIBoundErrCaption,
                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
        tbUpperBound.Text = m_objUpperOld == null ? "" : m_objUpperOld.ToString();
        return;
      }
      // Собственно проверка.
      string strVal = BoundsToString(m_sCurID, objNewLower, objNewUpper, m_LimitType, this);
      if (strVal == null)
        return;

      // Все границы сформированы и прошли проверку, в том числе на соответствие типу.
      // Сообщение
      m_objLowerOld = objNewLower;
      m_objUpperOld = objNewUpper;
      RaiseOnBoundChangedEvent(objNewLower, objNewUpper, strVal);
    }
    #endregion

    /// <summary>
    /// Определить активный редактор для границ/числа.
    /// Возвращает null, если непонятно кому  установить фокус.
    /// </summary>
    /// <returns>Управляющий элемент.</returns>
    private Control FirstVisibleEditor()
    {
      // Picks the editor that gets focus when nothing else applies. The priority is enumeration
      // box, formula box, lower bound, then upper bound; null when none is visible.
      if (tbEnumVal.Visible)
        return tbEnumVal;
      if (FormulaVisible)
        return tbFormula;
      if (LowerBoundVisible)
          return tbLowerBound;
      if (tbUpperBound.Visible)
          return tbUpperBound;
      return null;
    }

    /// <summary>
    /// Восстановить фокус в редакторе, с которым работали последний раз.
    /// </summary>
    public void RestoreEditorFocus()
    {
      // The remembered editor is dropped when it has since been hidden, for example after a mode
      // switch, and the first visible editor is used instead.
      if (_editorCurrent == null || !_editorCurrent.Visible)
        _editorCurrent = FirstVisibleEditor();
      if (_editorCurrent != null && _editorCurrent.Visible)
        _editorCurrent.Focus();
    }
    #endregion

    #region Обработчики событий
    private void pbOk_Click(object sender, System.EventArgs e)
    {
      // The formula is upper-cased before validation, so both the checks and the event payload see
      // capital letters.
      tbFormula.Text = _tbFormula_oldText = tbFormula.Text.ToUpper();
      
      switch (m_CurMode)
      {
        case MathParserUIMode.cmboMode: // Панель с комбобоксом, панель с формулой и кнопка "Ок".
          // In combined mode the CmbModeUIFrml flag, not m_CurMode, decides whether the formula or
          // the bounds are validated.
          if (CmbModeUIFrml) // Режим с формулой
          {
            // Validation needs TaskInfo to be set; with no task, ParseFormulaSynthetic returns
            // false and nothing is raised.
            if (!ParseFormulaSynthetic(_projInfo, m_nmtiTask, tbFormula.Text, m_sCurID, this))
              return;
            RaiseOnBoundChangedEvent(null, null, tbFormula.Text);
          }
          else
            RaiseBoundsEvent();
          break;
        case MathParserUIMode.frmlMode:
          if (!ParseFormulaSynthetic(_projInfo, m_nmtiTask, tbFormula.Text, m_sCurID, this))
            return;
          RaiseOnBoundChangedEvent(null, null, tbFormula.Text);
          break;
        case MathParserUIMode.bundMode: // Панель с границами и кнопка "Ок".
          if (EnumMode)
          {
            // EnumFromString requires at least two numbers. On success the event carries the raw
            // text as typed, not the sorted list.
            if (EnumFromString(EnumText) != null)
              RaiseOnBoundChangedEvent(null, null, EnumText);
            else
              nmWinControls.nmMessageBox.Show(this, "Элементом перечисления должно быть вещественное или целое число. Минимальное количество элементов перечисления: 2, элементы перечисления должны задаваться через символы ',' или ';'",
                    "Неверный синтаксис перечисления",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          else
            RaiseBoundsEvent();
          break;
      }
    }
    #endregion
    #endregion

    #region Функции, Свойства.

    /// <summary>
    /// Applies panel visibility for a mode and re-evaluates the OK button. In combined mode the
    /// panels are left as they are, since UpdateCmbStatus owns them there.
    /// </summary>
    private void switchMode(MathParserUIMode CurMode)
    {
      switch (CurMode)
      {
        case MathParserUIMode.cmboMode:
          // Windows Forms docks controls from the back of the z-order forward. Sending the button
          // back lets it claim its right-edge strip before the Fill panels take the remaining
          // width.
          pbOk.SendToBack();
          break;

        case MathParserUIMode.frmlMode:
          // панель с формулой и кнопка "Ок"
          pnlFrmlsUI.Visible = true;
          pnlBoundsUI.Visible = false;
          pbOk.SendToBack();
          break;

        case MathParserUIMode.bundMode:
          // панель с границами и кнопка "Ок"
          pnlFrmlsUI.Visible = false;
          pnlBoundsUI.Visible = true;
          pbOk.SendToBack();
          break;
      }
      ResetEnabledOkButton();
    }

    #region Свойства
    // Режим отображения редактора.
    public MathParserUIMode UIMode
    {
      get
      {
        return m_CurMode;
      }
      set
      {
        // Every assignment reapplies switchMode, even when the mode is unchanged.
        m_CurMode = value;
        switchMode(m_CurMode);
      }
    }

    /// <summary>
    /// Режим показа в интерфейсе возможности указывать значения вещественного числа в режиме перечисления.
    /// </summary>
    public bool EnumVisible
    {
      get
      {
        return _enumVisible;
      }
      set
      {
        // Only shows or hides the checkbox; the current EnumMode is left as it was.
        _enumVisible = value;
        cbIsEnum.Visible = _enumVisible;
        ResetEnabledOkButton();
      }
    }
    /// <summary>
    /// Показ с правой стороны поля с помощью которого можно изменять.
    /// </summary>
    private bool UpperBoundVisible
    {
      get { return _upperBoundVisible; }
      set
      {
        // The box and its label are shown or hidden together, and the OK state follows.
        _upperBoundVisible = value;
        tbUpperBound.Visible = _upperBoundVisible;
        lblUpperBound.Visible = _upperBoundVisible;
        ResetEnabledOkButton();
      }
    }
    /// <summary>
    /// Показ с левой стороны поля с помощью которого можно изменять.
    /// </summary>
    private bool LowerBoundVisible
    {
      get { return _lowerBoundVisible; }
      set
      {
        _lowerBoundVisible = value;
        tbLowerBound.Visible = _lowerBoundVisible;
        lblLowerBound.Visible = _lowerBoundVisible;
        ResetEnabledOkButton();
      }
    }
    /// <summary>
    /// Показ поля формулы.
    /// </summary>
    private bool FormulaVisible
    {
      get { return _formulaVisible; }
      set
      {
        // Only the text box is toggled here; its panel's visibility is set elsewhere.
        tbFormula.Visible = _formulaVisible = value;
        ResetEnabledOkButton();
      }
    }

    /// <summary>
    /// Режим перечисления.
    /// </summary>
    public bool EnumMode
    {
      get { return _bEnumMode; }
      set
      {
        // Setting Checked raises CheckedChanged, which assigns the same value back to this
        // property. The second assignment does not change Checked, so no further event fires and
        // the recursion stops after one round.
        _bEnumMode = value;
        cbIsEnum.Checked = _bEnumMode;
        EnableEnumMode(_bEnumMode);
      }
    }

    /// <summary>
    /// Редактируемое значение перечисления. Передается в виде строки.
    /// </summary>
    public string EnumText
    {
      // Raw text; it is validated by EnumFromString only when OK is pressed.
      get { return tbEnumVal.Text;  }
      set { tbEnumVal.Text = value; }
    }

    /// <summary>
    /// Shows the formula panel or the bounds panel according to m_bCmbModeUIFrml, then recomputes
    /// the OK state.
    /// </summary>
    private void UpdateCmbStatus()
    {
      if (m_bCmbModeUIFrml)
      {
        this.pnlFrmlsUI.Visible = true;
        this.tbFormula.Width = 400;
        this.pnlBoundsUI.Visible = false;
      }
      else
      {
        this.pnlFrmlsUI.Visible = false;
        this.pnlBoundsUI.Visible = true;
      }
      ResetEnabledOkButton();
    }

    // Устанавливает заголовок: TRUE - формула, FALSE - пределы.
    public bool CmbModeUIFrml
    {
      get
      {
        return m_bCmbModeUIFrml;
      }
      set
      {
        // Assigning applies the panel switch immediately, whatever the current UIMode.
        m_bCmbModeUIFrml = value;
        UpdateCmbStatus();
      }
    }

    #region <ShptTask>

    // Объект задачи, определяющий файл и список основных/синтетических параметров.
    private nmProjInfo.nmTaskInfo m_nmtiTask;

    /// <summary>
    /// A new task clears the current identifier and the bound and formula texts. EnumText is left
    /// as it was.
    /// </summary>
    public nmProjInfo.nmTaskInfo TaskInfo
    {
      set
      {
        m_nmtiTask = value;
        m_sCurID = "";

        tbLowerBound.Text = "";
        tbUpperBound.Text = "";

        tbFormula.Text = _tbFormula_oldText = "";
      }
    }

    /// <summary>
    /// Project object used for identifier lookups, display names, element types and model data. The
    /// completion code and the parameter-based SetMathBounds overloads dereference it, so it must
    /// be set before they run.
    /// </summary>
    private nmProjInfo.nmProjInfoCls _projInfo;

    public nmProjInfo.nmProjInfoCls ProjInfo
    {
      set { _projInfo = value; }
    }
    #endregion

    #endregion

    /// <summary>
    /// s_id - идентификатор параметра задачи, для которого определяется формула.
    /// </summary>
    public static bool ParseFormulaSynthetic(nmProjInfo.nmProjInfoCls projInfo, nmProjInfo.nmTaskInfo nmtiTask, 
      string sFormula, string s_id, System.Windows.Forms.Control parent)
    {
      // Checks a formula token by token and, if every token is acceptable, hands a copy to the
      // math parser for a syntax check. Each rejection shows its own message box and returns
      // false. Returns false with no message when there is no task or no formula.
      if (nmtiTask == null) return false;
      if (sFormula == null || sFormula.Length <= 0) return false;

      // Прежняя обработка синтетики.
      string cFormulaWork = sFormula;
      // The token list is split once from the original text. Later Replace calls on cFormulaWork
      // therefore do not change which tokens are examined. Splitting on '.' and ',' turns "1.5"
      // into "1" and "5", both of which pass as numbers.
      foreach (string sWord in cFormulaWork.Split(new char[] { '^', '=', '+', '-', '*', '/', ' ', '(', ')', '.', ',', ';' },
        StringSplitOptions.RemoveEmptyEntries))
      {
        bool bCnahged = false;
        // Проверка на число.
        try
        {
          double dblValue = Convert.ToDouble(sWord);
        }
        catch
        {
          bCnahged = true;
        }
        if (!bCnahged)
          continue;

        // Далее все ошибки надо заряжать "вручную".
        bCnahged = false;
        // Only tokens longer than this are tested as parameter identifiers. Shorter tokens such as
        // "e", "pi" or "sh" go straight to the function-name list.
        const int cLenID = 2;
        //  Проверка на длину идентификатора. 
        if (sWord.Length > cLenID)
        {
          bool bIdCheck = false;
          // Проверка на "VS".
          if (sWord.Substring(0, cLenID) == nmSharedConst.nmParamIdPrefix.Synthetic)
          {
            // s_id must be at least two characters long here, or Substring throws. A synthetic
            // reference is rejected outright when the edited parameter has the input or output
            // prefix.
            if (s_id.Substring(0, cLenID) == nmSharedConst.nmParamIdPrefix.Out || s_id.Substring(0, cLenID) == nmSharedConst.nmParamIdPrefix.In)
            {
              nmWinControls.nmMessageBox.Show(parent, nmMUI.nmMUISupport.nmMathParserUIIncorrectFormulaText,
                  nmMUI.nmMUISupport.nmMathParserUIIncorrectFormulaCaption,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
              return false;
            }
            // Попытка вычленить индекс.
            string cStr = sWord.Substring(2);
            int iIndex = -1;
            try
            {
              // A suffix that is not an integer marks the token as bad. An integer suffix is then
              // looked up in the task's synthetic list by case-insensitive full identifier.
              iIndex = Convert.ToInt32(cStr);
            }
            catch
            {
              bCnahged = true;
            }
            // Проверка ссылки.
            if (iIndex > -1)
            {
              bool bFound = true;
              // The loop stops at the first match. bFound stays true only when no identifier
              // matched.
              for (int i = 0; i < nmtiTask.SyntheticParams.Count && bFound; i++)
                bFound = nmtiTask.SyntheticParams.Item(i).StringID.ToUpper() != sWord.ToUpper();
              if (bFound == true)
                bCnahged = true;
            }
            bIdCheck = true;
          }

          // Проверка на "VI".
          if (sWord.Substring(0, cLenID) == nmSharedConst.nmParamIdPrefix.In)
          {
            string cStr = sWord.Substring(2);
            int iIndex = -1;
            try
            {
              iIndex = Convert.ToInt32(cStr);
            }
            catch
            {
              bCnahged = true;
            }
            // Проверка ссылки.
            if (iIndex > -1)
            {
              bool bFound = true;
              for (int i = 0; i < nmtiTask.InParams.Count && bFound; i++)
                bFound = projInfo.GetStringID(nmtiTask.InParams.Item(i)).ToUpper() != sWord.ToUpper();
              if (bFound == true)
                bCnahged = true;
            }
            bIdCheck = true;
          }

          // Проверка на "VO".
          if (sWord.Substring(0, cLenID) == nmSharedConst.nmParamIdPrefix.Out)
          {
            // Для входного параметра не должно быть в формуле выходных.
            if (s_id.Substring(0, cLenID) == nmSharedConst.nmParamIdPrefix.In)
            {
              nmWinControls.nmMessageBox.Show(parent, nmMUI.nmMUISupport.nmMathParserUIIncorrectFormulaInText,
                  nmMUI.nmMUISupport.nmMathParserUIIncorrectFormulaCaption,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
              return false;
            }
            string cStr = sWord.Substring(2);
            int iIndex = -1;
            try
            {
              iIndex = Convert.ToInt32(cStr);
            }
            catch
            {
              bCnahged = true;
            }
            // Проверка ссылки.
            if (iIndex > -1)
            {
              bool bFound = true;
              for (int i = 0; i < nmtiTask.OutParams.Count && bFound; i++)
                bFound = projInfo.GetStringID(nmtiTask.OutParams.Item(i)).ToUpper() != sWord.ToUpper();
              if (bFound == true)
                bCnahged = true;
            }
            bIdCheck = true;
          }

          // A formula may not mention the parameter it defines.
          if (s_id.ToUpper() == sWord.ToUpper())
          {
            nmWinControls.nmMessageBox.Show(parent, string.Format(nmMUI.nmMUISupport.nmMathParserUIBadParamName, s_id),
                nmMUI.nmMUISupport.nmMathParserUIIncorrectFormulaCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
          }

          // Прямая замена.
          if (!bCnahged && bIdCheck == true)
          {
            cFormulaWork = cFormulaWork.Replace(sWord, "1");
            continue;
          }
        } // if (sWord.Length > 2)

        // Проверка имен функции.
        bCnahged = false;
        string _sWord = sWord.ToLower();
        // Case-insensitive list of the constants, functions and operators accepted as words. Any
        // other token ends validation with a message naming the token.
        if (!(_sWord == "pi" || _sWord == "e" || _sWord == "sin" || _sWord == "cos" || _sWord == "tg" || _sWord == "ctg" || _sWord == "arcsin" ||
             _sWord == "arccos" || _sWord == "arctg" || _sWord == "arcctg" || _sWord == "sh" || _sWord == "ch" || _sWord == "th" || _sWord == "cth" ||
             _sWord == "exp" || _sWord == "lg" || _sWord == "ln" || _sWord == "sqrt" || _sWord == "abs" || _sWord == "min" || _sWord == "max" || _sWord == "=" ||
             _sWord == "==" || _sWord == "!=" || _sWord == "<>" || _sWord == ">" || _sWord == "<" || _sWord == ">=" || _sWord == "<=" || _sWord == "and" ||
             _sWord == "&&" || _sWord == "or" || _sWord == "||"))
        { // Не найдено в списке поддерживаемых математических функций.
          bCnahged = true;
        }
        if (bCnahged)
        {
          // Поименованы переменная, попытка записать которую некорректна,
          // или левая часть формулы не записана в нотации, принятой
          // для проекта, или не поддерживающаяся функция.
          nmWinControls.nmMessageBox.Show(parent, String.Format(nmMUI.nmMUISupport.nmMathParserUIWrongOperatorOrInadmissibleVariableName, sWord),
              nmMUI.nmMUISupport.nmMathParserUIIncorrectFormulaCaption,
              MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }

      } // foreach (string sWord in cFormulaWork.Split(...


      IMathParser mp = new MathParserClass();
      bool bMathFormulaError = false;
      // The culture's default decimal separator is used, not a user override. It is replaced with
      // '.' before the working copy is passed to the parser.
      System.Globalization.NumberFormatInfo nfi1 = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.LCID, false).NumberFormat;
      cFormulaWork = cFormulaWork.Replace(nfi1.NumberDecimalSeparator, ".");
      // The parser reports failure through the ref flag rather than by throwing.
      mp.ParseExpression(cFormulaWork, ref bMathFormulaError);
      if (bMathFormulaError)
      {
        nmWinControls.nmMessageBox.Show(parent, nmMUI.nmMUISupport.nmMathParserUIInvalidSyntax,
                     nmMUI.nmMUISupport.nmMathParserUIIncorrectFormulaCaption,
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      return true;
    }
    #endregion

    #region Завершение и подсказки
    /// <summary>
    /// Builds completion lines "identifier&lt;TAB&gt;display name" for one parameter kind. For an
    /// input parameter the output and synthetic lists come back empty, in line with the formula
    /// rules. CurrentParamType throws when m_sCurID is not a known parameter.
    /// </summary>
    private List<string> CollectCompleteWordListItems(nmProjInfo.nmTaskParamType paramType, string format = "{0}\t{1}")
    {
      List<string> outList = new List<string>();
      switch (paramType)
      {
      case nmProjInfo.nmTaskParamType.In:
        foreach (nmProjInfo.nmInTaskParamInfo inParam in m_nmtiTask.InParams)
          outList.Add(string.Format(format, _projInfo.GetStringID(inParam), _projInfo.ParamGetDisplayName(inParam.RefID, true)));
        break;

      case nmProjInfo.nmTaskParamType.Out:
        if (CurrentParamType != nmProjInfo.nmTaskParamType.In)
        {
          foreach (nmProjInfo.nmOutTaskParamInfo outParam in m_nmtiTask.OutParams)
            outList.Add(string.Format(format, _projInfo.GetStringID(outParam), _projInfo.ParamGetDisplayName(outParam.RefID, true)));
        }
        break;

      case nmProjInfo.nmTaskParamType.Synthetic:
        if (CurrentParamType != nmProjInfo.nmTaskParamType.In)
        {
          foreach (nmProjInfo.nmSyntheticTaskParamInfo synParam in m_nmtiTask.SyntheticParams)
          {
            outList.Add(string.Format(format, synParam.StringID, synParam.Name));
          }
        }
        break;
      }
      return outList;
    }

    /// <summary>
    /// Оборачивающий вызов
    /// </summary>
    /// <param name="paramIdPrefixLen">Длина проверяемого префикса перед курсором.</param>
    private List<string> CollectCompleteWordListItems(int paramIdPrefixLen)
    {
      // Looks at the paramIdPrefixLen characters just before the caret. Returns null when the
      // caret is closer to the start than that, or when those characters match no allowed prefix.
      int pos = tbFormula.SelectionStart;
      if (pos < paramIdPrefixLen)
        return null;
      string prefix = tbFormula.Text.Substring(pos - paramIdPrefixLen, paramIdPrefixLen);
      // When prefixes share the checked characters, the input list is returned because it is
      // tested first.
      if (CheckParamPrefixID(prefix, paramIdPrefixLen, nmProjInfo.nmTaskParamType.In))
      {
        return CollectCompleteWordListItems(nmProjInfo.nmTaskParamType.In, "{0}\t{1}");
      }
      else if (CurrentParamType != nmProjInfo.nmTaskParamType.In && CheckParamPrefixID(prefix, paramIdPrefixLen, nmProjInfo.nmTaskParamType.Out))
      {
        return CollectCompleteWordListItems(nmProjInfo.nmTaskParamType.Out, "{0}\t{1}");
      }
      else if (CurrentParamType != nmProjInfo.nmTaskParamType.In && CheckParamPrefixID(prefix, paramIdPrefixLen, nmProjInfo.nmTaskParamType.Synthetic))
      {
        return CollectCompleteWordListItems(nmProjInfo.nmTaskParamType.Synthetic, "{0}\t{1}");
      }
      return null;
    }

    /// <summary>
    /// Необходимо проверить допустимость показа выпадающего списка для VO и VS. Если нет самого параметра,
    /// то показ не допустим.
    /// </summary>
    private void ShowCompeteWordList(List<string> items)
    {
      // Does nothing while the popup is already open.
      if (_dlgCompleteWord.Visible)
        return;
      _dlgCompleteWord.Items = items;

      System.Drawing.Point caretPos;
      // The caret position is in client coordinates of the focused box. It is moved just below the
      // text line and converted to screen coordinates.
      nmShared.nmWin32.GetCaretPos(out caretPos);
      {
        caretPos.X -= 4;
        caretPos.Y += tbFormula.Height - 4;
        caretPos = tbFormula.PointToScreen(caretPos);
      }
      Rectangle scrnBounds = Screen.PrimaryScreen.Bounds;

      // Clamps the popup so it ends inside the primary screen's bounds, shifting it left or up
      // when it would overflow.
      if (caretPos.X + _dlgCompleteWord.Width > scrnBounds.Width)
      {
        caretPos.X = scrnBounds.Width - _dlgCompleteWord.Width;
      }
      if (caretPos.Y + _dlgCompleteWord.Height > scrnBounds.Height)
      {
        caretPos.Y = scrnBounds.Height - _dlgCompleteWord.Height;
      }

      _dlgCompleteWord.Location = caretPos;
      _dlgCompleteWord.ParentEditor = tbFormula;
      _dlgCompleteWord.Show(this);
      // Focus returns to the formula box so typing goes on in the editor while the list is shown.
      tbFormula.Focus();
    }

    /// <summary>
    /// Проверка корректности префикса.
    /// </summary>
    private bool CheckParamPrefixID(string prefix, int prefixLen, nmProjInfo.nmTaskParamType paramType)
    {
      string stdPrefix = "";
      switch (paramType)
      {
      case nmProjInfo.nmTaskParamType.In:
        stdPrefix = nmSharedConst.nmParamIdPrefix.In;
        break;
      case nmProjInfo.nmTaskParamType.Out:
        stdPrefix = nmSharedConst.nmParamIdPrefix.Out;
        break;
      case nmProjInfo.nmTaskParamType.Synthetic:
        stdPrefix = nmSharedConst.nmParamIdPrefix.Synthetic;
        break;
      }
      // Compares, case-insensitively, against only the first prefixLen characters of the standard
      // prefix. A one-character check therefore matches on the first letter alone.
      return prefix.StartsWith(stdPrefix.Substring(0, prefixLen), StringComparison.InvariantCultureIgnoreCase);
    }

    private nmProjInfo.nmTaskParamType CurrentParamType
    {
      get
      {
        nmProjInfo.nmProjInfoCls.AddToLogAssertIf("nmMathParserUI.CurrentParamType. Несвоевременный вызов (нет _projInfo или m_sCurID).",
          _projInfo == null || string.IsNullOrEmpty(m_sCurID));
        // Maps the current identifier to input, output or synthetic. Any other element type is
        // logged and raises an exception, so callers need a valid m_sCurID.
        switch (_projInfo.IdToElemType(m_sCurID))
        {
        case nmProjInfo.nmProjInfoElemType.ModelFileInParam:
          return nmProjInfo.nmTaskParamType.In;
        case nmProjInfo.nmProjInfoElemType.ModelFileOutParam:
          return nmProjInfo.nmTaskParamType.Out;
        case nmProjInfo.nmProjInfoElemType.TaskSyntheticParam:
          return nmProjInfo.nmTaskParamType.Synthetic;
        }
        nmProjInfo.nmProjInfoCls.AddToLogAssertIf("nmMathParserUI.CurrentParamType. Не найден параметр задачи с m_sCurID = " + m_sCurID, true);
        throw new Exception("Internal error. Parameter not found: " + m_sCurID);
      }
    }

    /// <summary>
    /// Shared by every editor. Return and Space are handled first, and any key without its own case
    /// resets the prefix length and closes the popup without inserting anything.
    /// </summary>
    private void ctls_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
      case Keys.Return:
        {
          if (_dlgCompleteWord.Visible)
          {
            // Return closes the popup and accepts the selection. With no popup open, Return acts
            // as the OK button.
            _dlgCompleteWord.Hide(true);
          }
          else
          {
            pbOk_Click(pbOk, null);
          }
          break;
        }
      case Keys.Space:
        {
          if (sender is TextBox && ((Control)sender) == tbFormula)
          {
            if (e.Control && !e.Alt && !e.Shift)
            {// Обработка Ctrl+Space
              List<string> items;
              // Обработка Ctrl+пробел
              if ((items = CollectCompleteWordListItems(_paramIdPrefixLen = 2)) == null)
              {
                if ((items = CollectCompleteWordListItems(_paramIdPrefixLen = 1)) == null)
                {
                  items = CollectCompleteWordListItems(nmProjInfo.nmTaskParamType.In);
                  items.AddRange(CollectCompleteWordListItems(nmProjInfo.nmTaskParamType.Out));
                  items.AddRange(CollectCompleteWordListItems(nmProjInfo.nmTaskParamType.Synthetic));
                  _paramIdPrefixLen = 0;
                }
              }
              // Keeps the space character out of the text.
              e.SuppressKeyPress = true;
              ShowCompeteWordList(items);
            }
            else
            {
              if (_dlgCompleteWord.Visible)
              {// Отменить завершение
                _dlgCompleteWord.Hide(false);
              }
            }
          }
          break;
        }
      case Keys.V:
      case Keys.S:
        {
          List<string> items;
          // KeyDown fires before the letter is inserted, so the one-character check sees the
          // character already before the caret. The count rises to 2 because the letter being
          // typed will also be replaced when an item is chosen.
          if ((items = CollectCompleteWordListItems(_paramIdPrefixLen = 1)) != null)
          {
            _paramIdPrefixLen++;
            ShowCompeteWordList(items);
          }
          break;
        }
      case Keys.Escape:
        if (_dlgCompleteWord.Visible)
          _dlgCompleteWord.Hide(false);
        break;
      case Keys.Down:
      case Keys.Up:
        {
          if (_dlgCompleteWord.Visible)
          {
            int newInd = _dlgCompleteWord.SelectedIndex;
            // Up from no selection (-1) goes to ItemsCount; otherwise the index moves by one.
            // Suppressing the key stops the caret from moving in the text box.
            newInd = e.KeyCode == Keys.Up ? newInd < 0 ? _dlgCompleteWord.ItemsCount : newInd - 1 : newInd + 1;
            _dlgCompleteWord.SelectItem(newInd, true);
            e.SuppressKeyPress = true;
          }
          break;
        }
      default:
        {
          _paramIdPrefixLen = 0;
          if (_dlgCompleteWord.Visible)
            _dlgCompleteWord.Hide(false);
          break;
        }
      }
    }
    #endregion

    #region Обработка перечисления
    #region Обработчики событий
    private void cbIsEnum_CheckedChanged(object sender, EventArgs e)
    {
      // Keeps EnumMode in step with the checkbox when the user clicks it.
      EnumMode = cbIsEnum.Checked ? true : false;
    }
    #endregion

    /// <summary>
    /// Режим отображения поля перечисления.
    /// </summary>
    private void EnableEnumMode(bool bEnable)
    {
      // Enumeration and bounds editing are exclusive: turning enumeration on hides both bound
      // boxes and their labels.
      LowerBoundVisible = UpperBoundVisible = !bEnable;
      if (bEnable)
      {// Определяем  размещение tbEnumVal.
        tbEnumVal.Visible = true;
        // Brought to front so it docks last and Fill gives it the space left in the bounds panel.
        tbEnumVal.Dock = DockStyle.Fill;
        tbEnumVal.BringToFront();
        tbEnumVal.Width = 400;
      } 
      else 
      {
        tbEnumVal.Visible = false;
      }
      ResetEnabledOkButton();
    }

    #region Преобразования
    /// <summary>
    /// Преобразование перечисления в текстовый вид.
    /// </summary>
    public static string EnumToString(double[] darrEnum)
    {
      // Joins the values with ',' in invariant format, so [1, 2.5, 3] becomes "1,2.5,3". An empty
      // or null array gives "".
      if (darrEnum == null || darrEnum.Length == 0)
        return "";
      string sStr = "";
      for(int i = 0; i < darrEnum.Length; i ++)
      {
        // Elements are joined with ',', with none after the last one, and in invariant format, so
        // a ',' decimal separator of the culture cannot split a number when EnumFromString reads it.
        sStr += (i + 1 < darrEnum.Length) ? darrEnum[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + "," : darrEnum[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
      }
      return sStr;
    }

    /// <summary>
    /// Преобразование текста в массив перечислений.
    /// Возвращает null, если ошибка разбора или неудовлетворение требованию минимума в два элемента.
    /// </summary>
    public static double[] EnumFromString(string sStr)
    {
      double[] darrResult = null;
      if (sStr == null || sStr.Length <= 0)
        return null;
      // Spaces are removed, and both ',' and ';' separate elements. Empty pieces are skipped, so
      // "1,,2" reads as two values.
      sStr = sStr.Replace(" ", "");
      ArrayList arrLst = new ArrayList();
      foreach (string sWord in sStr.Split(new char[] { ',', ';' }))
      {
        if (sWord == "")
          continue;
        try
        {
          // Invariant parse, so '.' is the decimal point. Any element that fails to parse makes
          // the whole result null.
          double dblVal = Convert.ToDouble(sWord, System.Globalization.CultureInfo.InvariantCulture);
          arrLst.Add(dblVal);
        }
        catch
        {
          return null;
        }
      }
      // ArrayList.ToArray with the double type yields a double[].
      darrResult = (double[])arrLst.ToArray(0.0.GetType());
      // Fewer than two values is rejected. Duplicates are kept.
      if (darrResult.Length < 2)
        return null;
      // Sorted ascending, so "3; 1,2.5" returns [1, 2.5, 3].
      QuickSort(darrResult, 0, darrResult.Length - 1);
      return darrResult;
    }

    /// <summary>
    /// Метод быстрой сортировки
    /// </summary>
    /// <param name="item">Массив</param>
    /// <param name="left">Левая граница</param>
    /// <param name="right">Правая граница</param>
    private static void QuickSort(double[] item, int left, int right)
    {
        int i = left, j = right;
        // Partitions around the middle element. Trace for [3, 1, 2.5]: the pivot is 1, so 3 and 1
        // swap to give [1, 3, 2.5]. The right part [3, 2.5] then swaps to give [1, 2.5, 3].
        double x = item[(left + right) / 2];
        do
        {
          while ((item[i] < x) && (i < right)) i++;
          while ((item[j] > x) && (j > left)) j--;
          if (i <= j)
          {
            double temp = item[i]; item[i] = item[j]; item[j] = temp;
            i++; j--;
          }
        } while (i <= j);

        // Each side recurses only while it still holds two or more elements.
        if (left < j)
          QuickSort(item, left, j);
        if (i < right)
          QuickSort(item, i, right);
    }

    #endregion

    #endregion

    #region Обработчики событий

    private void ctls_Enter(object sender, EventArgs e)
    {
      // Remembers the last editor entered, for RestoreEditorFocus.
      _editorCurrent = ((Control)sender);
    }

    private void tbFormula_TextChanged(object sender, EventArgs e)
    {
    }

    #region Completion lists
    private string _tbFormula_oldText = "";
    /// <summary>
    /// Токен выравнивания для слова, подлежащего дополнению при выборе из списка.
    /// </summary>
    private int _paramIdPrefixLen = -1;
    /// <summary>
    /// Всплывающий список выбора вариантов дополнения.
    /// </summary>
    private dlgCompleteWordList _dlgCompleteWord;

    /// <summary>
    /// Acts only when the popup has just closed with a selection. Closing via Escape, Space or
    /// another key leaves Selected empty, so no text changes.
    /// </summary>
    private void _dlgCompleteWord_VisibleChanged(object sender, EventArgs e)
    {
      if (_dlgCompleteWord.Visible)
        return;
      if (string.IsNullOrEmpty(_dlgCompleteWord.Selected))
        return;
      string sItem = _dlgCompleteWord.Selected;
      // Every item built in this file contains a tab. Only the identifier before the tab is
      // inserted.
      sItem = sItem.Substring(0, sItem.IndexOf('\t'));

      string text = tbFormula.Text;
      int curPos = tbFormula.SelectionStart;
      if (curPos >= _paramIdPrefixLen)
      {
        // Replaces the prefix characters before the caret with the identifier and puts the caret
        // after it. For example, "A+Q" with the caret at 3, prefix length 1 and chosen "QR5"
        // becomes "A+QR5" with the caret at 5.
        tbFormula.Text = _tbFormula_oldText = text.Substring(0, (curPos - _paramIdPrefixLen)) + sItem + text.Substring(curPos);
        tbFormula.SelectionLength = 0;
        tbFormula.SelectionStart = curPos - _paramIdPrefixLen + sItem.Length;
      }
      tbFormula.Focus();
    }
    #endregion

    private void tbFormula_Leave(object sender, EventArgs e)
    {
      // Leaving the box closes the popup without inserting anything.
      _dlgCompleteWord.Hide(false);
    }

    #endregion
    #region Перегрузки для совместимости
    /// <summary>
    /// Расширение для задач в статистических тестах.
    /// </summary>
    public void SetMathBounds(nmProjInfo.nmInTaskParamInfo p)
    {
      // A null parameter disables the whole control, and it then shows an empty formula view.
      this.Enabled = p != null;
      // Имя.
      string paramName = p != null ? _projInfo.IdToFileParamName(p.RefID) : "";

      // Проверяем возможность редактирования.
      if (this.Enabled)
      {
        nmProjInfo.nmModelInfo model = _projInfo.IdToModel(p.RefID);
        // In a looping model the loop iterator cannot be edited, so that parameter also disables
        // the control.
        this.Enabled = !model.isLoop || p.RefID != model.LoopIteratorParam.ID;
      }
      if (!this.Enabled)
      {
        // A disabled control shows formula mode with no name, identifier or text.
        this.UIMode = MathParserUIMode.frmlMode;
        SetFormula(paramName, "", "");
        ResetEnabledOkButton();
        return;
      }
      // Тут доступ к _projInfo уже нормальный.
      string stringId = _projInfo.GetStringID(p);

      // Dependent inputs are defined by a formula. Every other input gets the enumeration checkbox
      // and the bounds panel, with both bounds required.
      if (nmProjInfo.nmInTaskParamType.Dependent == p.Type)
      {
        UIMode = MathParserUIMode.frmlMode;
        SetFormula(paramName, stringId, p.Formula);
      }
      else
      {
        this.EnumVisible = true;
        // EnumMode and its text are set before the mode switch, so the bounds panel opens already
        // in the right state.
        this.EnumMode = p.IsEnum;
        this.EnumText = EnumToString(p.dArrEnumVals);
        this.UIMode = MathParserUIMode.bundMode;
        if (EnumMode)
          SetMathBounds(paramName, stringId, p.LimitBottom, p.LimitTop, nmProjInfo.nmTaskParamLimitType.MinLimited | nmProjInfo.nmTaskParamLimitType.MaxLimited);
        else
          SetMathBounds(paramName, stringId, p.LimitBottom, p.LimitTop, nmProjInfo.nmTaskParamLimitType.MinLimited | nmProjInfo.nmTaskParamLimitType.MaxLimited);
      }
      ResetEnabledOkButton();
    }

    /// <summary>
    /// Расширение для задач в тестах Optimiz и Identif.
    /// </summary>
    public void SetMathBounds(nmProjInfo.nmOutTaskParamInfo p)
    {
      // A null parameter disables the control and clears both bounds, leaving the identifier
      // empty.
      this.Enabled = p != null;
      string paramName = p != null ? _projInfo.IdToFileParamName(p.RefID) : "";
      if (p == null)
      {
        SetMathBounds(paramName, "", null, null, nmProjInfo.nmTaskParamLimitType.Unlimited);
        ResetEnabledOkButton();
        return;
      }
      // Тут доступ к _projInfo уже нормальный.
      this.EnumVisible = false;
      string stringId = _projInfo.GetStringID(p);
      UIMode = MathParserUIMode.bundMode;
      // Only the sides named by the limit type are passed, and the rest arrive null, which
      // disables their boxes. A limit type outside these four cases leaves the previous values on
      // screen.
      switch (p.LimitType)
      {
      case nmProjInfo.nmOutTaskParamLimitType.Unlimited:
        SetMathBounds(paramName, stringId, null, null, (nmProjInfo.nmTaskParamLimitType)p.LimitType);
        break;
      case nmProjInfo.nmOutTaskParamLimitType.MaxLimited:
        SetMathBounds(paramName, stringId, null, p.LimitTop, (nmProjInfo.nmTaskParamLimitType)p.LimitType);
        break;
      case nmProjInfo.nmOutTaskParamLimitType.MinLimited:
        SetMathBounds(paramName, stringId, p.LimitBottom, null, (nmProjInfo.nmTaskParamLimitType)p.LimitType);
        break;
      case nmProjInfo.nmOutTaskParamLimitType.MinMaxLimited:
        SetMathBounds(paramName, stringId, p.LimitBottom, p.LimitTop,
          nmProjInfo.nmTaskParamLimitType.MinLimited | nmProjInfo.nmTaskParamLimitType.MaxLimited);
        break;
      }
      ResetEnabledOkButton();
    }

    /// <summary>
    /// Расширение для задач в тестах Optimiz, используемое для статических переменных-заглушек.
    /// </summary>
    public void SetMathBounds(nmProjInfo.nmSyntheticTaskParamInfo p)
    {
      // A null parameter disables the control in bounds mode with both bounds cleared.
      this.Enabled = p != null;
      string paramName = p != null ? p.Name : "";
      if (p == null)
      {
        UIMode = MathParserUIMode.bundMode;
        SetMathBounds(paramName, "", null, null, nmProjInfo.nmTaskParamLimitType.Unlimited);
        ResetEnabledOkButton();
        return;
      }

      this.EnumVisible = false;
      string stringId = p.StringID;
      // Synthetic parameters use combined mode. Their bounds and their formula are both loaded,
      // and CmbModeUIFrml, left as it was, decides which one is shown.
      UIMode = MathParserUIMode.cmboMode;
      switch (p.LimitType)
      {
      case nmProjInfo.nmSyntheticTaskParamLimitType.Unlimited:
        SetMathBounds(paramName, stringId, null, null, (nmProjInfo.nmTaskParamLimitType)p.LimitType);
        break;
      case nmProjInfo.nmSyntheticTaskParamLimitType.MaxLimited:
        SetMathBounds(paramName, stringId, null, p.LimitTop, (nmProjInfo.nmTaskParamLimitType)p.LimitType);
        break;
      case nmProjInfo.nmSyntheticTaskParamLimitType.MinLimited:
        SetMathBounds(paramName, stringId, p.LimitBottom, null, (nmProjInfo.nmTaskParamLimitType)p.LimitType);
        break;
      case nmProjInfo.nmSyntheticTaskParamLimitType.MinMaxLimited:
        SetMathBounds(paramName, stringId, p.LimitBottom, p.LimitTop,
          nmProjInfo.nmTaskParamLimitType.MinLimited | nmProjInfo.nmTaskParamLimitType.MaxLimited);
        break;
      }
      // Runs after the bounds are set. It assigns the same name and identifier again and loads the
      // stored formula.
      SetFormula(paramName, stringId, p.Formula);
      ResetEnabledOkButton();
    }

    #endregion
  }
}
