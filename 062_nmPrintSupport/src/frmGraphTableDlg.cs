/*
 * Runs a modal dialog that edits print settings for either a table (PrintedTable) or an image
 * (PrintedImage). The caller picks the mode with SetDlgMode, loads values with SetDlgFromTable or
 * SetDlgFromGraph, shows the form, and after OK reads the controls back with GetDlgFromTable or
 * GetDlgFromGraph. Both modes share the centering check boxes and the page-order radio buttons,
 * while each mode has its own group box in the same spot. The m_bTableMode flag, set by the
 * loaders, tells the default button which default object to reload.
 */
using nmShared;
using nmMUI;
using nmWinControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace nmPrintSupport;

public class frmGraphTableDlg : nmForm
{
	private Button pbByDefault;

	private Button pbCancel;

	private Button pbOk;

	private GroupBox groupBox5;

	private CheckBox chkbVerticalAlign;

	private CheckBox chkbHrzntAlign;

	private GroupBox groupBox4;

	private RadioButton rbRightDown;

	private RadioButton rbDownRight;

	private Label label11;

	private NumericUpDown nudPageHeightCol;

	private Label label10;

	private NumericUpDown nudPageWidthCol;

	private RadioButton rbPageMash;

	private Label label9;

	private NumericUpDown nudPercentMashVal;

	private RadioButton rbPercentMash;

	private CheckBox chkbPrintLeftHeader;

	private CheckBox chkbPrintUpHeader;

	private GroupBox gbTable;

	private GroupBox gbGraph;

	private HelpProvider helpProvider;

	private ToolTip toolTip;

	/// <summary>
	/// Hidden box whose help keyword is the graph-mode topic; SetDlgMode copies it onto the visible
	/// controls.
	/// </summary>
	private TextBox tbDummyGraph;

	/// <summary>
	/// Hidden box whose help keyword is the table-mode topic, read by SetDlgMode in the same way.
	/// </summary>
	private TextBox tbDummyGrid;

	private IContainer components;

	/// <summary>
	/// Set true by SetDlgFromTable and false by SetDlgFromGraph. It is false before any loader
	/// runs, so the default button then reloads graph defaults.
	/// </summary>
	private bool m_bTableMode;

	/// <summary>
	/// Freshly built objects act as the reset source; their field values come from the PrintedImage
	/// and PrintedTable initializers.
	/// </summary>
	private PrintedImage m_piDefault = new PrintedImage();

	private PrintedTable m_ptDefault = new PrintedTable();

	public frmGraphTableDlg()
	{
		// Controls are null until InitializeComponent runs. The two init calls then overwrite the
		// designer's texts, help strings and help namespace with localized values, so this order
		// matters.
		InitializeComponent();
		InitTextValuesnmPrintSupportfrmGraphTableDlg();
		InitHelpTextValuesnmPrintSupportfrmGraphTableDlg();
	}

	private void InitHelpTextValuesnmPrintSupportfrmGraphTableDlg()
	{
		// Replaces the help namespace set in InitializeComponent with the file for the current
		// language.
		helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
		helpProvider.SetHelpString(pbByDefault, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_Button_pbByDefault_helpProvider_HelpString);
		helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_Button_pbCancel_helpProvider_HelpString);
		helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_Button_pbOk_helpProvider_HelpString);
		helpProvider.SetHelpString(chkbVerticalAlign, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_CheckBox_chkbVerticalAlign_helpProvider_HelpString);
		helpProvider.SetHelpString(chkbHrzntAlign, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_CheckBox_chkbHrzntAlign_helpProvider_HelpString);
		helpProvider.SetHelpString(rbRightDown, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_RadioButton_rbRightDown_helpProvider_HelpString);
		helpProvider.SetHelpString(rbDownRight, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_RadioButton_rbDownRight_helpProvider_HelpString);
		helpProvider.SetHelpString(nudPageHeightCol, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPageHeightCol_helpProvider_HelpString);
		helpProvider.SetHelpString(nudPageWidthCol, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPageWidthCol_helpProvider_HelpString);
		helpProvider.SetHelpString(rbPageMash, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_RadioButton_rbPageMash_helpProvider_HelpString);
		helpProvider.SetHelpString(nudPercentMashVal, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPercentMashVal_helpProvider_HelpString);
		helpProvider.SetHelpString(rbPercentMash, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_RadioButton_rbPercentMash_helpProvider_HelpString);
		helpProvider.SetHelpString(chkbPrintLeftHeader, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_CheckBox_chkbPrintLeftHeader_helpProvider_HelpString);
		helpProvider.SetHelpString(chkbPrintUpHeader, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_CheckBox_chkbPrintUpHeader_helpProvider_HelpString);
		// The hidden boxes only hold topic keywords, so each needs the Topic navigator for its
		// keyword to open a page.
		helpProvider.SetHelpNavigator(tbDummyGraph, HelpNavigator.Topic);
		helpProvider.SetHelpKeyword(tbDummyGraph, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_TextBox_tbDummyGraph_helpProvider_HelpKeyword);
		helpProvider.SetHelpNavigator(tbDummyGrid, HelpNavigator.Topic);
		helpProvider.SetHelpKeyword(tbDummyGrid, nmMUISupportHelp.nmPrintSupport_frmGraphTableDlg_TextBox_tbDummyGrid_helpProvider_HelpKeyword);
	}

	private void InitTextValuesnmPrintSupportfrmGraphTableDlg()
	{
		Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_Text;
		pbByDefault.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_Button_pbByDefault_Text;
		pbCancel.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_Button_pbCancel_Text;
		pbOk.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_Button_pbOk_Text;
		groupBox5.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_GroupBox_groupBox5_Text;
		chkbVerticalAlign.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_CheckBox_chkbVerticalAlign_Text;
		chkbHrzntAlign.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_CheckBox_chkbHrzntAlign_Text;
		groupBox4.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_GroupBox_groupBox4_Text;
		rbRightDown.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_RadioButton_rbRightDown_Text;
		rbDownRight.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_RadioButton_rbDownRight_Text;
		label11.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_Label_label11_Text;
		nudPageHeightCol.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPageHeightCol_Text;
		label10.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_Label_label10_Text;
		nudPageWidthCol.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPageWidthCol_Text;
		rbPageMash.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_RadioButton_rbPageMash_Text;
		label9.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_Label_label9_Text;
		nudPercentMashVal.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPercentMashVal_Text;
		rbPercentMash.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_RadioButton_rbPercentMash_Text;
		chkbPrintLeftHeader.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_CheckBox_chkbPrintLeftHeader_Text;
		chkbPrintUpHeader.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_CheckBox_chkbPrintUpHeader_Text;
		gbTable.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_GroupBox_gbTable_Text;
		gbGraph.Text = nmMUISupportForm.nmPrintSupport_frmGraphTableDlg_GroupBox_gbGraph_Text;
	}

	protected override void Dispose(bool disposing)
	{
		// components owns the ToolTip; it is released only on an explicit dispose, not from a
		// finalizer.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// gbTable and gbGraph sit at the same location, so exactly one is shown. This call does not
	/// set m_bTableMode; a matching SetDlgFrom call is still needed.
	/// </summary>
	public void SetDlgMode(bool bTable)
	{
		gbTable.Visible = bTable;
		gbGraph.Visible = !bTable;
		SetHelpProviderKeyword(bTable ? helpProvider.GetHelpKeyword(tbDummyGrid) : helpProvider.GetHelpKeyword(tbDummyGraph));
	}

	/// <summary>
	/// The scale controls keep their values in table mode. If m_pos matches neither enum value,
	/// both radio buttons end up unchecked, and GetDlgFromTable would then write posRightDown.
	/// </summary>
	public void SetDlgFromTable(PrintedTable pt)
	{
		m_bTableMode = true;
		chkbPrintUpHeader.Checked = pt.m_bPrintFixedRow;
		chkbPrintLeftHeader.Checked = pt.m_bPrintFixedCol;
		chkbHrzntAlign.Checked = pt.m_bHAlign;
		chkbVerticalAlign.Checked = pt.m_bVAlign;
		rbDownRight.Checked = pt.m_pos == PaperOutSequence.posDownRight;
		rbRightDown.Checked = pt.m_pos == PaperOutSequence.posRightDown;
	}

	/// <summary>
	/// Writes into the caller's object. Any state other than rbDownRight being checked maps to
	/// posRightDown.
	/// </summary>
	public void GetDlgFromTable(ref PrintedTable pt)
	{
		pt.m_bPrintFixedRow = chkbPrintUpHeader.Checked;
		pt.m_bPrintFixedCol = chkbPrintLeftHeader.Checked;
		pt.m_bHAlign = chkbHrzntAlign.Checked;
		pt.m_bVAlign = chkbVerticalAlign.Checked;
		if (rbDownRight.Checked)
		{
			pt.m_pos = PaperOutSequence.posDownRight;
		}
		else
		{
			pt.m_pos = PaperOutSequence.posRightDown;
		}
	}

	/// <summary>
	/// NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum and Maximum. The
	/// percent box allows 1 to 10000, and the page counts have a minimum of 1 with the default
	/// maximum. The explicit enable calls at the end are needed because CheckedChanged fires only
	/// when a value actually changes, so an unchanged radio button would leave the old enabled
	/// state.
	/// </summary>
	public void SetDlgFromGraph(PrintedImage pi)
	{
		m_bTableMode = false;
		chkbHrzntAlign.Checked = pi.m_bHAlign;
		chkbVerticalAlign.Checked = pi.m_bVAlign;
		rbDownRight.Checked = pi.m_pos == PaperOutSequence.posDownRight;
		rbRightDown.Checked = pi.m_pos == PaperOutSequence.posRightDown;
		rbPercentMash.Checked = pi.m_bMashtabMode;
		rbPageMash.Checked = !pi.m_bMashtabMode;
		nudPercentMashVal.Value = pi.m_iMashtab;
		nudPageWidthCol.Value = pi.m_iWidthPageNum;
		nudPageHeightCol.Value = pi.m_iHeightPageNum;
		nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudPercentMashVal, rbPercentMash.Checked);
		nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudPageWidthCol, rbPageMash.Checked);
		nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudPageHeightCol, rbPageMash.Checked);
	}

	/// <summary>
	/// All image fields are written whatever scale mode is chosen, so the inactive numbers still
	/// keep their last values. The decimals are cast to int; no decimal places are configured, so
	/// the values are whole numbers.
	/// </summary>
	public void GetDlgFromGraph(ref PrintedImage pi)
	{
		pi.m_bHAlign = chkbHrzntAlign.Checked;
		pi.m_bVAlign = chkbVerticalAlign.Checked;
		if (rbDownRight.Checked)
		{
			pi.m_pos = PaperOutSequence.posDownRight;
		}
		else
		{
			pi.m_pos = PaperOutSequence.posRightDown;
		}
		pi.m_bMashtabMode = rbPercentMash.Checked;
		pi.m_iMashtab = (int)nudPercentMashVal.Value;
		pi.m_iWidthPageNum = (int)nudPageWidthCol.Value;
		pi.m_iHeightPageNum = (int)nudPageHeightCol.Value;
	}

	/// <summary>
	/// Designer layout. Every Russian text and help string set here is overwritten by the localized
	/// init methods called from the constructor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.pbByDefault = new System.Windows.Forms.Button();
		this.pbCancel = new System.Windows.Forms.Button();
		this.pbOk = new System.Windows.Forms.Button();
		this.groupBox5 = new System.Windows.Forms.GroupBox();
		this.chkbVerticalAlign = new System.Windows.Forms.CheckBox();
		this.chkbHrzntAlign = new System.Windows.Forms.CheckBox();
		this.groupBox4 = new System.Windows.Forms.GroupBox();
		this.rbRightDown = new System.Windows.Forms.RadioButton();
		this.rbDownRight = new System.Windows.Forms.RadioButton();
		this.gbGraph = new System.Windows.Forms.GroupBox();
		this.nudPageHeightCol = new System.Windows.Forms.NumericUpDown();
		this.nudPageWidthCol = new System.Windows.Forms.NumericUpDown();
		this.label9 = new System.Windows.Forms.Label();
		this.nudPercentMashVal = new System.Windows.Forms.NumericUpDown();
		this.rbPercentMash = new System.Windows.Forms.RadioButton();
		this.label10 = new System.Windows.Forms.Label();
		this.label11 = new System.Windows.Forms.Label();
		this.rbPageMash = new System.Windows.Forms.RadioButton();
		this.gbTable = new System.Windows.Forms.GroupBox();
		this.chkbPrintLeftHeader = new System.Windows.Forms.CheckBox();
		this.chkbPrintUpHeader = new System.Windows.Forms.CheckBox();
		this.helpProvider = new System.Windows.Forms.HelpProvider();
		this.tbDummyGraph = new System.Windows.Forms.TextBox();
		this.tbDummyGrid = new System.Windows.Forms.TextBox();
		this.toolTip = new System.Windows.Forms.ToolTip(this.components);
		this.groupBox5.SuspendLayout();
		this.groupBox4.SuspendLayout();
		this.gbGraph.SuspendLayout();
		this.nudPageHeightCol.BeginInit();
		this.nudPageWidthCol.BeginInit();
		this.nudPercentMashVal.BeginInit();
		this.gbTable.SuspendLayout();
		base.SuspendLayout();
		this.helpProvider.SetHelpNavigator(this.pbByDefault, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.pbByDefault, " Восстановление встроенных настроек печати.");
		this.pbByDefault.Location = new System.Drawing.Point(10, 303);
		this.pbByDefault.Name = "pbByDefault";
		this.helpProvider.SetShowHelp(this.pbByDefault, true);
		this.pbByDefault.Size = new System.Drawing.Size(144, 29);
		this.pbByDefault.TabIndex = 9;
		this.pbByDefault.Text = "По умолчанию";
		this.pbByDefault.Click += new System.EventHandler(pbByDefault_Click);
		this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
		this.pbCancel.Location = new System.Drawing.Point(504, 304);
		this.pbCancel.Name = "pbCancel";
		this.helpProvider.SetShowHelp(this.pbCancel, true);
		this.pbCancel.Size = new System.Drawing.Size(86, 29);
		this.pbCancel.TabIndex = 13;
		this.pbCancel.Text = "Отмена";
		this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
		this.pbOk.Location = new System.Drawing.Point(408, 304);
		this.pbOk.Name = "pbOk";
		this.helpProvider.SetShowHelp(this.pbOk, true);
		this.pbOk.Size = new System.Drawing.Size(86, 29);
		this.pbOk.TabIndex = 12;
		this.pbOk.Text = "ОК";
		this.groupBox5.Controls.Add(this.chkbVerticalAlign);
		this.groupBox5.Controls.Add(this.chkbHrzntAlign);
		this.groupBox5.Location = new System.Drawing.Point(10, 222);
		this.groupBox5.Name = "groupBox5";
		this.helpProvider.SetShowHelp(this.groupBox5, false);
		this.groupBox5.Size = new System.Drawing.Size(582, 73);
		this.groupBox5.TabIndex = 7;
		this.groupBox5.TabStop = false;
		this.groupBox5.Text = "Центрировать на странице";
		this.helpProvider.SetHelpNavigator(this.chkbVerticalAlign, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.chkbVerticalAlign, "Выравнивание изображения диаграммы по центру страницы горизонтально.");
		this.chkbVerticalAlign.Location = new System.Drawing.Point(168, 32);
		this.chkbVerticalAlign.Name = "chkbVerticalAlign";
		this.helpProvider.SetShowHelp(this.chkbVerticalAlign, true);
		this.chkbVerticalAlign.Size = new System.Drawing.Size(128, 24);
		this.chkbVerticalAlign.TabIndex = 8;
		this.chkbVerticalAlign.Text = "вертикально";
		this.helpProvider.SetHelpNavigator(this.chkbHrzntAlign, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.chkbHrzntAlign, "Выравнивание изображения диаграммы по центру страницы вертикально.");
		this.chkbHrzntAlign.Location = new System.Drawing.Point(16, 32);
		this.chkbHrzntAlign.Name = "chkbHrzntAlign";
		this.helpProvider.SetShowHelp(this.chkbHrzntAlign, true);
		this.chkbHrzntAlign.Size = new System.Drawing.Size(141, 24);
		this.chkbHrzntAlign.TabIndex = 7;
		this.chkbHrzntAlign.Text = "горизонтально";
		this.groupBox4.Controls.Add(this.rbRightDown);
		this.groupBox4.Controls.Add(this.rbDownRight);
		this.groupBox4.Location = new System.Drawing.Point(10, 129);
		this.groupBox4.Name = "groupBox4";
		this.helpProvider.SetShowHelp(this.groupBox4, false);
		this.groupBox4.Size = new System.Drawing.Size(582, 83);
		this.groupBox4.TabIndex = 8;
		this.groupBox4.TabStop = false;
		this.groupBox4.Text = "Последовательность вывода страниц";
		this.helpProvider.SetHelpNavigator(this.rbRightDown, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.rbRightDown, "Печать изображения вправо, затем вниз.");
		this.rbRightDown.Location = new System.Drawing.Point(19, 46);
		this.rbRightDown.Name = "rbRightDown";
		this.helpProvider.SetShowHelp(this.rbRightDown, true);
		this.rbRightDown.Size = new System.Drawing.Size(549, 28);
		this.rbRightDown.TabIndex = 6;
		this.rbRightDown.Text = "вправо, затем вниз";
		this.rbDownRight.Checked = true;
		this.helpProvider.SetHelpNavigator(this.rbDownRight, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.rbDownRight, "Печать изображения вниз, затем вправо.");
		this.rbDownRight.Location = new System.Drawing.Point(19, 18);
		this.rbDownRight.Name = "rbDownRight";
		this.helpProvider.SetShowHelp(this.rbDownRight, true);
		this.rbDownRight.Size = new System.Drawing.Size(549, 28);
		this.rbDownRight.TabIndex = 5;
		this.rbDownRight.TabStop = true;
		this.rbDownRight.Text = "вниз, затем в право";
		this.gbGraph.Controls.Add(this.nudPageHeightCol);
		this.gbGraph.Controls.Add(this.nudPageWidthCol);
		this.gbGraph.Controls.Add(this.label9);
		this.gbGraph.Controls.Add(this.nudPercentMashVal);
		this.gbGraph.Controls.Add(this.rbPercentMash);
		this.gbGraph.Controls.Add(this.label10);
		this.gbGraph.Controls.Add(this.label11);
		this.gbGraph.Controls.Add(this.rbPageMash);
		this.gbGraph.Location = new System.Drawing.Point(10, 9);
		this.gbGraph.Name = "gbGraph";
		this.helpProvider.SetShowHelp(this.gbGraph, false);
		this.gbGraph.Size = new System.Drawing.Size(582, 111);
		this.gbGraph.TabIndex = 9;
		this.gbGraph.TabStop = false;
		this.gbGraph.Text = "Масштаб";
		this.helpProvider.SetHelpNavigator(this.nudPageHeightCol, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.nudPageHeightCol, "Число страниц в высоту");
		this.nudPageHeightCol.Location = new System.Drawing.Point(408, 64);
		this.nudPageHeightCol.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		this.nudPageHeightCol.Name = "nudPageHeightCol";
		this.helpProvider.SetShowHelp(this.nudPageHeightCol, false);
		this.nudPageHeightCol.Size = new System.Drawing.Size(57, 22);
		this.nudPageHeightCol.TabIndex = 4;
		this.nudPageHeightCol.Value = new decimal(new int[4] { 1, 0, 0, 0 });
		this.helpProvider.SetHelpNavigator(this.nudPageWidthCol, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.nudPageWidthCol, "Число страниц в ширину.");
		this.nudPageWidthCol.Location = new System.Drawing.Point(232, 64);
		this.nudPageWidthCol.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		this.nudPageWidthCol.Name = "nudPageWidthCol";
		this.helpProvider.SetShowHelp(this.nudPageWidthCol, false);
		this.nudPageWidthCol.Size = new System.Drawing.Size(58, 22);
		this.nudPageWidthCol.TabIndex = 3;
		this.nudPageWidthCol.Value = new decimal(new int[4] { 1, 0, 0, 0 });
		this.nudPageWidthCol.ValueChanged += new System.EventHandler(rbPercentMash_CheckedChanged);
		this.label9.Location = new System.Drawing.Point(192, 28);
		this.label9.Name = "label9";
		this.helpProvider.SetShowHelp(this.label9, false);
		this.label9.Size = new System.Drawing.Size(368, 18);
		this.label9.TabIndex = 2;
		this.label9.Text = "% от натуральной величины";
		this.helpProvider.SetHelpNavigator(this.nudPercentMashVal, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.nudPercentMashVal, "Значение коэффициента масштабирования в %. Задает масштаб увеличения и уменьшения распечатки изображения диаграммы на странице в процентах по отношению к нормальному размеру. Под нормальным размером диаграммы понимается её размер на экране.");
		this.nudPercentMashVal.Location = new System.Drawing.Point(125, 28);
		this.nudPercentMashVal.Maximum = new decimal(new int[4] { 10000, 0, 0, 0 });
		this.nudPercentMashVal.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		this.nudPercentMashVal.Name = "nudPercentMashVal";
		this.helpProvider.SetShowHelp(this.nudPercentMashVal, true);
		this.nudPercentMashVal.Size = new System.Drawing.Size(57, 22);
		this.nudPercentMashVal.TabIndex = 1;
		this.nudPercentMashVal.Value = new decimal(new int[4] { 1, 0, 0, 0 });
		this.rbPercentMash.Checked = true;
		this.helpProvider.SetHelpNavigator(this.rbPercentMash, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.rbPercentMash, "Масштабирование распечатываемого изображения на странице в процентах по отношению к нормальному размеру.");
		this.rbPercentMash.Location = new System.Drawing.Point(19, 28);
		this.rbPercentMash.Name = "rbPercentMash";
		this.helpProvider.SetShowHelp(this.rbPercentMash, true);
		this.rbPercentMash.Size = new System.Drawing.Size(106, 20);
		this.rbPercentMash.TabIndex = 0;
		this.rbPercentMash.TabStop = true;
		this.rbPercentMash.Text = "установить:";
		this.rbPercentMash.CheckedChanged += new System.EventHandler(rbPercentMash_CheckedChanged);
		this.label10.Location = new System.Drawing.Point(296, 65);
		this.label10.Name = "label10";
		this.helpProvider.SetShowHelp(this.label10, false);
		this.label10.Size = new System.Drawing.Size(112, 18);
		this.label10.TabIndex = 5;
		this.label10.Text = "стр. в ширину и ";
		this.label11.Location = new System.Drawing.Point(472, 64);
		this.label11.Name = "label11";
		this.helpProvider.SetShowHelp(this.label11, false);
		this.label11.Size = new System.Drawing.Size(104, 18);
		this.label11.TabIndex = 7;
		this.label11.Text = "стр. в высоту";
		this.helpProvider.SetHelpNavigator(this.rbPageMash, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.rbPageMash, "Автоматическое масштабирование в зависимости от указанного количества  страниц. ");
		this.rbPageMash.Location = new System.Drawing.Point(19, 59);
		this.rbPageMash.Name = "rbPageMash";
		this.helpProvider.SetShowHelp(this.rbPageMash, true);
		this.rbPageMash.Size = new System.Drawing.Size(221, 28);
		this.rbPageMash.TabIndex = 2;
		this.rbPageMash.Text = "разместить не более чем на: ";
		this.rbPageMash.CheckedChanged += new System.EventHandler(rbPageMash_CheckedChanged);
		this.gbTable.Controls.Add(this.chkbPrintLeftHeader);
		this.gbTable.Controls.Add(this.chkbPrintUpHeader);
		this.gbTable.Location = new System.Drawing.Point(10, 9);
		this.gbTable.Name = "gbTable";
		this.helpProvider.SetShowHelp(this.gbTable, false);
		this.gbTable.Size = new System.Drawing.Size(566, 111);
		this.gbTable.TabIndex = 9;
		this.gbTable.TabStop = false;
		this.gbTable.Text = "Печатать на каждой странице";
		this.helpProvider.SetHelpNavigator(this.chkbPrintLeftHeader, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.chkbPrintLeftHeader, "Печать на каждой странице документа названия строк.");
		this.chkbPrintLeftHeader.Location = new System.Drawing.Point(19, 65);
		this.chkbPrintLeftHeader.Name = "chkbPrintLeftHeader";
		this.helpProvider.SetShowHelp(this.chkbPrintLeftHeader, true);
		this.chkbPrintLeftHeader.Size = new System.Drawing.Size(154, 37);
		this.chkbPrintLeftHeader.TabIndex = 1;
		this.chkbPrintLeftHeader.Text = "столбец заголовков";
		this.helpProvider.SetHelpNavigator(this.chkbPrintUpHeader, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.chkbPrintUpHeader, "Печать на каждой странице документа названия столбцов.");
		this.chkbPrintUpHeader.Location = new System.Drawing.Point(19, 28);
		this.chkbPrintUpHeader.Name = "chkbPrintUpHeader";
		this.helpProvider.SetShowHelp(this.chkbPrintUpHeader, true);
		this.chkbPrintUpHeader.Size = new System.Drawing.Size(154, 37);
		this.chkbPrintUpHeader.TabIndex = 0;
		this.chkbPrintUpHeader.Text = "строку заголовков";
		this.helpProvider.HelpNamespace = "Ioso.chm";
		this.helpProvider.SetHelpKeyword(this.tbDummyGraph, "Print/Print_diagram.htm");
		this.helpProvider.SetHelpNavigator(this.tbDummyGraph, System.Windows.Forms.HelpNavigator.Topic);
		this.tbDummyGraph.Location = new System.Drawing.Point(182, 314);
		this.tbDummyGraph.Name = "tbDummyGraph";
		this.helpProvider.SetShowHelp(this.tbDummyGraph, true);
		this.tbDummyGraph.Size = new System.Drawing.Size(48, 22);
		this.tbDummyGraph.TabIndex = 10;
		this.tbDummyGraph.TabStop = false;
		this.tbDummyGraph.Text = "textBox1";
		this.tbDummyGraph.Visible = false;
		this.helpProvider.SetHelpKeyword(this.tbDummyGrid, "Print/Print_table.htm");
		this.helpProvider.SetHelpNavigator(this.tbDummyGrid, System.Windows.Forms.HelpNavigator.Topic);
		this.tbDummyGrid.Location = new System.Drawing.Point(240, 314);
		this.tbDummyGrid.Name = "tbDummyGrid";
		this.helpProvider.SetShowHelp(this.tbDummyGrid, true);
		this.tbDummyGrid.Size = new System.Drawing.Size(38, 22);
		this.tbDummyGrid.TabIndex = 11;
		this.tbDummyGrid.TabStop = false;
		this.tbDummyGrid.Text = "textBox2";
		this.tbDummyGrid.Visible = false;
		base.AcceptButton = this.pbOk;
		this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
		base.CancelButton = this.pbCancel;
		base.ClientSize = new System.Drawing.Size(602, 344);
		base.Controls.Add(this.tbDummyGrid);
		base.Controls.Add(this.tbDummyGraph);
		base.Controls.Add(this.groupBox4);
		base.Controls.Add(this.groupBox5);
		base.Controls.Add(this.pbByDefault);
		base.Controls.Add(this.pbCancel);
		base.Controls.Add(this.pbOk);
		base.Controls.Add(this.gbGraph);
		base.Controls.Add(this.gbTable);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.HelpButton = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "frmGraphTableDlg";
		base.ShowInTaskbar = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Свойства ";
		this.groupBox5.ResumeLayout(false);
		this.groupBox4.ResumeLayout(false);
		this.gbGraph.ResumeLayout(false);
		this.nudPageHeightCol.EndInit();
		this.nudPageWidthCol.EndInit();
		this.nudPercentMashVal.EndInit();
		this.gbTable.ResumeLayout(false);
		base.ResumeLayout(false);
	}

	/// <summary>
	/// Also subscribed to nudPageWidthCol.ValueChanged, so a change in the width count re-applies
	/// the percent box's enabled state from rbPercentMash.
	/// </summary>
	private void rbPercentMash_CheckedChanged(object sender, EventArgs e)
	{
		nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudPercentMashVal, rbPercentMash.Checked);
	}

	/// <summary>
	/// Width and height counts are enabled together only while page-fit scaling is selected.
	/// </summary>
	private void rbPageMash_CheckedChanged(object sender, EventArgs e)
	{
		nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudPageWidthCol, rbPageMash.Checked);
		nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudPageHeightCol, rbPageMash.Checked);
	}

	/// <summary>
	/// Gives one keyword to all 14 visible input and button controls. The hidden boxes are left
	/// out, so their keywords stay intact as the sources SetDlgMode reads.
	/// </summary>
	public void SetHelpProviderKeyword(string strValue)
	{
		helpProvider.SetHelpKeyword(pbByDefault, strValue);
		helpProvider.SetHelpKeyword(pbCancel, strValue);
		helpProvider.SetHelpKeyword(pbOk, strValue);
		helpProvider.SetHelpKeyword(chkbVerticalAlign, strValue);
		helpProvider.SetHelpKeyword(chkbHrzntAlign, strValue);
		helpProvider.SetHelpKeyword(rbRightDown, strValue);
		helpProvider.SetHelpKeyword(rbDownRight, strValue);
		helpProvider.SetHelpKeyword(nudPageHeightCol, strValue);
		helpProvider.SetHelpKeyword(nudPageWidthCol, strValue);
		helpProvider.SetHelpKeyword(rbPageMash, strValue);
		helpProvider.SetHelpKeyword(nudPercentMashVal, strValue);
		helpProvider.SetHelpKeyword(rbPercentMash, strValue);
		helpProvider.SetHelpKeyword(chkbPrintLeftHeader, strValue);
		helpProvider.SetHelpKeyword(chkbPrintUpHeader, strValue);
	}

	/// <summary>
	/// Only the controls are reset; the caller's object changes only if it reads the dialog back
	/// after OK. For example, after SetDlgFromTable the flag is true, so the click reloads
	/// m_ptDefault.
	/// </summary>
	private void pbByDefault_Click(object sender, EventArgs e)
	{
		if (m_bTableMode)
		{
			SetDlgFromTable(m_ptDefault);
		}
		else
		{
			SetDlgFromGraph(m_piDefault);
		}
	}
}
