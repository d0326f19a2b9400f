/*
 * Implements a modal dialog that edits the number format, text alignment, width, font and fill
 * color of the columns selected in an nmGridCtl. UpdateFromGrid reads the visible selection and
 * copies its first column into m_ColInfo. It also checks each property across the whole selection,
 * so mixed values show as the "<Default>" alignment item, a three-state width box or a partial
 * format string. Control handlers write edits into m_ColInfo and m_sFormat and call
 * SetDefault(false), while m_bLoading silences the guarded handlers during updates the code makes
 * itself. Apply maps the selection to array column indexes, writes the settings to the main grid
 * and then to each grid in CommonFormatGrid with the same indexes, and reloads the dialog from the
 * main grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
#pragma warning disable CS0108

using nmShared;
using nmWinControls;

using nmMUI;


namespace nmGrid
{
	/// <summary>
	/// Страница диалога формата ячеек
	/// </summary>
    public class nmGridColumnsPP2 : nmForm
	{
		#region components

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpNumber;
		private System.Windows.Forms.GroupBox gbTextAlignment;
		private System.Windows.Forms.ComboBox cbVertical;
		private System.Windows.Forms.ComboBox cbHorizontal;
		private System.Windows.Forms.Label lblVertical;
		private System.Windows.Forms.Label lblHorizontal;
		private System.Windows.Forms.Button pbApply;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Button pbDefault;
		private System.Windows.Forms.TabPage tpWidth;
		private System.Windows.Forms.TabPage tpFont;
		private System.Windows.Forms.TabPage tpPatterns;
		private System.Windows.Forms.Label lblWidthColumns;
		private System.Windows.Forms.CheckBox chbxAutoWidth;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel pnlNumber;
		private System.Windows.Forms.GroupBox gbSample;
		private System.Windows.Forms.Label lblSample;
		private nmWinControls.nmFormatCtrl nmFormat;
		private nmWinControls.nmFontCtlr nmFontCtlr;
		private nmWinControls.nmColorCtrl nmColorCtrl;
		private System.Windows.Forms.Panel pnlWidth;
		private System.Windows.Forms.NumericUpDown nudWidthColumns;
		private System.Windows.Forms.CheckBox cbToAllResultGrid;
		private System.Windows.Forms.CheckBox chxDecimalsForColWidth;

		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Working copy of the first selected column; handlers store edits here and
		/// Apply_InternalColumn copies them to every selected column.
		/// </summary>
		protected nmShared.nmGridColumnInfo m_ColInfo = new nmGridColumnInfo(true);
		/// <summary>
		/// Selection in visible-column indexes, refreshed by UpdateFromGrid; every loop maps it
		/// through ArrFromVisibleColIndex before touching ColumnArr.
		/// </summary>
		protected nmShared.nmGridSelectionRect m_ColSelection = new nmGridSelectionRect();
		/// <summary>
		/// Main grid; UpdateFromGrid and the width helpers dereference it, so it must be set before
		/// they run.
		/// </summary>
		protected nmWinControls.nmGridCtl m_grd;
		#endregion

		#region private member data
		/// <summary>
		/// Value that UpdateNumberPreview formats to show a sample of the chosen format.
		/// </summary>
		private const double cdblTestVal = 125.00;
		/// <summary>
		/// Set by SetDefault(true) and cleared by any later edit; when set, Apply resets columns to
		/// defaults instead of writing m_ColInfo.
		/// </summary>
		private bool m_bSetAllToDef=false;//Указывает, что нужно установить параметры колонки как на умолчание
		/// <summary>
		/// Filled by UpdateFromGrid from an exact string comparison of the Format of every selected
		/// column.
		/// </summary>
		private bool m_bFormatIdentical;//Одинаковы ли форматы у всех выделенных колонок
		/// <summary>
		/// When false, Apply leaves each column's back color alone; picking a color sets it to
		/// true.
		/// </summary>
		private bool m_bColorIdentical;//Одинаков ли цвет у всех выделенных колонок
		/// <summary>
		/// Default format taken from FormatsArr for the first selected column, or that column's own
		/// Format when the lookup fails; SetDefault copies it into m_sFormat.
		/// </summary>
		private string m_sDefFrmt = "F0";//Формат, заданный в Colors и Format для колонки по умолчанию
		/// <summary>
		/// May hold only a letter, only the digits or nothing when the selection is mixed;
		/// SetFormat merges it with each column's own format.
		/// </summary>
		private string m_sFormat = "";//Текущий формат, выбранный в диалоге
		/// <summary>
		/// Width mode that GetWidthMode computes across the selection; UpdateFromGrid uses it to
		/// set the auto-width check box.
		/// </summary>
		System.Windows.Forms.CheckState m_csoldState;//Старое состояние Автоширины
		/// <summary>
		/// Offset between cbHorizontal indexes and the positions 1..3 of left, middle and right: 0
		/// while the "&lt;Default&gt;" item is at index 0, -1 once UpdateFromGrid removes it.
		/// </summary>
		private int _iIndexFromH;
		/// <summary>
		/// Same offset for cbVertical, whose positions 1..3 are top, center and bottom.
		/// </summary>
		private int _iIndexFromV;
		/// <summary>
		/// While true, UpdateFromGrid returns at once and the guarded handlers ignore changes the
		/// code makes to the controls itself.
		/// </summary>
		private bool m_bLoading; // блокировка обработчиков при загрузке

		/// <summary>
		/// Используется для управления изменениями зависимости формата колонки Grid
		///  от формата одноименной колонки ResultGrid.
		/// </summary>
		private List<nmGridCtl> _commonFormatGrid = new List<nmGridCtl>();
		#endregion

        #region constructor

		/// <summary>
		/// конструктор
		/// </summary>
		public nmGridColumnsPP2()
		{
			// Without a grid, no selection is loaded; m_grd must be set before UpdateFromGrid or
			// the width helpers run.
			InitializeComponent();
            InitializeComponentManual();
            InitTextValues();
            InitHelpTextValues();
        }
        /// <summary>
        /// Controls are built and localized before m_grd is assigned, and UpdateFromGrid then fills
        /// them; it throws before its own try block when the grid has no column selected, so that
        /// error leaves this constructor.
        /// </summary>
        public nmGridColumnsPP2(nmGridCtl grd) {
            InitializeComponent();
            InitializeComponentManual();
            InitTextValues();
            InitHelpTextValues();
            m_grd = grd;
            UpdateFromGrid();
        }
        /// <summary>
        /// Removes the fill tab; nmColorCtrl is still created and updated, it just is no longer
        /// shown.
        /// </summary>
        public void HideBackColorPage()
		{
			tabControl1.TabPages.Remove(tpPatterns);
		}
        #endregion

        #region internal methods
        /// <summary>
        /// Replaces the help namespace and help strings set by InitializeComponent with those for
        /// the current language; the three composite controls all get the same help keyword.
        /// </summary>
        private void InitHelpTextValues()
		{
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
            this.helpProvider.SetHelpString(this.cbVertical, nmMUISupportHelp.nmGrid_nmGridColumnsPP2_ComboBox_cbVertical_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.cbVertical, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.cbVertical, nmMUISupportHelp.nmGrid_nmGridColumnsPP2_ComboBox_cbVertical_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.cbHorizontal, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_ComboBox_cbHorizontal_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.cbHorizontal, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.cbHorizontal, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_ComboBox_cbHorizontal_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.pbApply, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbApply_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbApply, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbApply, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbApply_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.pbCancel, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbCancel_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbCancel, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbCancel_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.pbOk, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbOk_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbOk, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbOk_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.pbDefault, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbDefault_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbDefault, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbDefault, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbDefault_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.chbxAutoWidth, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.chbxAutoWidth, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.chbxAutoWidth, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.lblSample, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Label_lblSample_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.lblSample, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.lblSample, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Label_lblSample_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.nudWidthColumns, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_NumericUpDown_nudWidthColumns_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.nudWidthColumns, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.nudWidthColumns, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_NumericUpDown_nudWidthColumns_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.chxDecimalsForColWidth, nmMUI.nmMUISupportHelp.nmWinControls_nmFormatCtrl_CheckBox_chxDecimalsForColWidth_helpProvider_HelpString);


			this.nmFormat.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword);
			this.nmFontCtlr.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword);
			this.nmColorCtrl.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword);
		}

		/// <summary>
		/// Replaces the designer's combo items with localized ones; each list keeps four entries
		/// with item 0 as the default entry, which the offset logic in SetAligment and
		/// UpdateControls relies on.
		/// </summary>
		private void InitializeComponentManual()
		{
			this.cbVertical.Items.Clear();
			this.cbVertical.Items.AddRange(new object[] {
			nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbVertical_Item0,
			nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbVertical_Item1,
			nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbVertical_Item2,
			nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbVertical_Item3});

			this.cbHorizontal.Items.Clear();
			this.cbHorizontal.Items.AddRange(new object[] {
			nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbHorizontal_Item0,
			nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbHorizontal_Item1,
			nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbHorizontal_Item2,
			nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbHorizontal_Item3});
		}

		/// <summary>
		/// Overwrites every caption the designer set with its localized text.
		/// </summary>
		private void InitTextValues()
		{
			this.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Text;

			this.tpNumber.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_TabPage_tpNumber_Text;
			this.gbTextAlignment.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_GroupBox_gbTextAlignment_Text;
			this.lblVertical.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Label_lblVertical_Text;
			this.lblHorizontal.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Label_lblHorizontal_Text;
			this.pbApply.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Button_pbApply_Text;
			this.pbCancel.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Button_pbCancel_Text;
			this.pbOk.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Button_pbOk_Text;
			this.pbDefault.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Button_pbDefault_Text;
			this.tpWidth.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_TabPage_tpWidth_Text;
			this.tpFont.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_TabPage_tpFont_Text;
			this.tpPatterns.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_TabPage_tpPatterns_Text;
			this.lblWidthColumns.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Label_lblWidthColumns_Text;
			this.chbxAutoWidth.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_Text;
			this.gbSample.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_GroupBox_gbSample_Text;
			this.lblSample.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Label_lblSample_Text;

			this.cbToAllResultGrid.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_CheckBox_cbToAllResultGrid_Text;
			this.chxDecimalsForColWidth.Text = nmMUI.nmMUISupportForm.nmWinControls_nmFormatCtrl_CheckBox_chxDecimalsForColWidth_Text;
		}


		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			nmWinControls.nmFontCtrlSetting nmFontCtrlSetting1 = new nmWinControls.nmFontCtrlSetting();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpNumber = new System.Windows.Forms.TabPage();
			this.pnlNumber = new System.Windows.Forms.Panel();
			this.chxDecimalsForColWidth = new System.Windows.Forms.CheckBox();
			this.gbSample = new System.Windows.Forms.GroupBox();
			this.lblSample = new System.Windows.Forms.Label();
			this.nmFormat = new nmWinControls.nmFormatCtrl();
			this.gbTextAlignment = new System.Windows.Forms.GroupBox();
			this.cbVertical = new System.Windows.Forms.ComboBox();
			this.cbHorizontal = new System.Windows.Forms.ComboBox();
			this.lblVertical = new System.Windows.Forms.Label();
			this.lblHorizontal = new System.Windows.Forms.Label();
			this.tpWidth = new System.Windows.Forms.TabPage();
			this.pnlWidth = new System.Windows.Forms.Panel();
			this.lblWidthColumns = new System.Windows.Forms.Label();
			this.chbxAutoWidth = new System.Windows.Forms.CheckBox();
			this.nudWidthColumns = new System.Windows.Forms.NumericUpDown();
			this.tpFont = new System.Windows.Forms.TabPage();
			this.nmFontCtlr = new nmWinControls.nmFontCtlr();
			this.tpPatterns = new System.Windows.Forms.TabPage();
			this.nmColorCtrl = new nmWinControls.nmColorCtrl();
			this.pbApply = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.pbDefault = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.cbToAllResultGrid = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tpNumber.SuspendLayout();
			this.pnlNumber.SuspendLayout();
			this.gbSample.SuspendLayout();
			this.gbTextAlignment.SuspendLayout();
			this.tpWidth.SuspendLayout();
			this.pnlWidth.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudWidthColumns)).BeginInit();
			this.tpFont.SuspendLayout();
			this.tpPatterns.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpNumber);
			this.tabControl1.Controls.Add(this.tpWidth);
			this.tabControl1.Controls.Add(this.tpFont);
			this.tabControl1.Controls.Add(this.tpPatterns);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			helpProvider.SetShowHelp(this.tabControl1, false);
			this.tabControl1.Size = new System.Drawing.Size(427, 280);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
			// 
			// tpNumber
			// 
			this.tpNumber.Controls.Add(this.pnlNumber);
			this.tpNumber.Controls.Add(this.gbTextAlignment);
			this.tpNumber.Location = new System.Drawing.Point(4, 22);
			this.tpNumber.Name = "tpNumber";
			helpProvider.SetShowHelp(this.tpNumber, false);
			this.tpNumber.Size = new System.Drawing.Size(419, 254);
			this.tpNumber.TabIndex = 0;
			this.tpNumber.Text = "7";
			// 
			// pnlNumber
			// 
			this.pnlNumber.Controls.Add(this.chxDecimalsForColWidth);
			this.pnlNumber.Controls.Add(this.gbSample);
			this.pnlNumber.Controls.Add(this.nmFormat);
			this.pnlNumber.Location = new System.Drawing.Point(8, 7);
			this.pnlNumber.Name = "pnlNumber";
			helpProvider.SetShowHelp(this.pnlNumber, false);
			this.pnlNumber.Size = new System.Drawing.Size(407, 110);
			this.pnlNumber.TabIndex = 12;
			// 
			// chxDecimalsForColWidth
			// 
			this.chxDecimalsForColWidth.AutoSize = true;
			this.chxDecimalsForColWidth.Location = new System.Drawing.Point(209, 36);
			this.chxDecimalsForColWidth.Name = "chxDecimalsForColWidth";
			this.chxDecimalsForColWidth.Size = new System.Drawing.Size(124, 17);
			this.chxDecimalsForColWidth.TabIndex = 22;
			this.chxDecimalsForColWidth.Text = "по ширине колонки";
			this.chxDecimalsForColWidth.UseVisualStyleBackColor = true;
			this.chxDecimalsForColWidth.CheckedChanged += new System.EventHandler(this.chxDecimalsForColWidth_CheckedChanged);
			// 
			// gbSample
			// 
			this.gbSample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.gbSample.Controls.Add(this.lblSample);
			this.gbSample.Location = new System.Drawing.Point(209, 63);
			this.gbSample.Name = "gbSample";
			helpProvider.SetShowHelp(this.gbSample, false);
			this.gbSample.Size = new System.Drawing.Size(189, 43);
			this.gbSample.TabIndex = 13;
			this.gbSample.TabStop = false;
			this.gbSample.Text = "Sample";
			// 
			// lblSample
			// 
			this.helpProvider.SetHelpKeyword(this.lblSample, "Tabl_and_graphics/Table/Format_cells.htm");
			this.helpProvider.SetHelpNavigator(this.lblSample, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.lblSample, "Отображение вида выбранного числового формата. ");
			this.lblSample.Location = new System.Drawing.Point(16, 16);
			this.lblSample.Name = "lblSample";
			helpProvider.SetShowHelp(this.lblSample, true);
			this.lblSample.Size = new System.Drawing.Size(144, 16);
			this.lblSample.TabIndex = 0;
			this.lblSample.Text = "125.00";
			// 
			// nmFormat
			// 
			this.nmFormat.FormatString = "F0";
			this.nmFormat.Location = new System.Drawing.Point(3, 3);
			this.nmFormat.Name = "nmFormat";
			helpProvider.SetShowHelp(this.nmFormat, false);
			this.nmFormat.Size = new System.Drawing.Size(395, 72);
			this.nmFormat.TabIndex = 14;
			this.nmFormat.AfterFormatChanged += new nmWinControls.nmEventHandlerAfterFormatChanged(this.nmFormat_AfterFormatChanged);
			// 
			// gbTextAlignment
			// 
			this.gbTextAlignment.Controls.Add(this.cbVertical);
			this.gbTextAlignment.Controls.Add(this.cbHorizontal);
			this.gbTextAlignment.Controls.Add(this.lblVertical);
			this.gbTextAlignment.Controls.Add(this.lblHorizontal);
			this.gbTextAlignment.Location = new System.Drawing.Point(8, 119);
			this.gbTextAlignment.Name = "gbTextAlignment";
			helpProvider.SetShowHelp(this.gbTextAlignment, false);
			this.gbTextAlignment.Size = new System.Drawing.Size(407, 129);
			this.gbTextAlignment.TabIndex = 11;
			this.gbTextAlignment.TabStop = false;
			this.gbTextAlignment.Text = "Выравнивание";
			// 
			// cbVertical
			// 
			this.cbVertical.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.helpProvider.SetHelpKeyword(this.cbVertical, "Tabl_and_graphics/Table/Format_cells.htm");
			this.helpProvider.SetHelpNavigator(this.cbVertical, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.cbVertical, "Выбор горизонтального выравнивания текста в ячейках по левому краю ячеек, по центру " +
        "или по правому краю.");
			this.cbVertical.Items.AddRange(new object[] {
            "<Default>",
            "по верхнему краю",
            "по центру",
            "по нижнему краю"});
			this.cbVertical.Location = new System.Drawing.Point(16, 88);
			this.cbVertical.Name = "cbVertical";
			helpProvider.SetShowHelp(this.cbVertical, true);
			this.cbVertical.Size = new System.Drawing.Size(112, 21);
			this.cbVertical.TabIndex = 3;
			this.cbVertical.SelectedIndexChanged += new System.EventHandler(this.cbVertical_SelectedIndexChanged);
			// 
			// cbHorizontal
			// 
			this.cbHorizontal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.helpProvider.SetHelpKeyword(this.cbHorizontal, "Tabl_and_graphics/Table/Format_cells.htm");
			this.helpProvider.SetHelpNavigator(this.cbHorizontal, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.cbHorizontal, "Выбор вертикального выравнивания текста в ячейках по верхней границе ячеек, по сере" +
        "дине или по нижней границе.");
			this.cbHorizontal.Items.AddRange(new object[] {
            "<Default>",
            "по левому краю",
            "по центру",
            "по правому краю"});
			this.cbHorizontal.Location = new System.Drawing.Point(16, 40);
			this.cbHorizontal.Name = "cbHorizontal";
			helpProvider.SetShowHelp(this.cbHorizontal, true);
			this.cbHorizontal.Size = new System.Drawing.Size(112, 21);
			this.cbHorizontal.TabIndex = 2;
			this.cbHorizontal.SelectedIndexChanged += new System.EventHandler(this.cbHorizontal_SelectedIndexChanged);
			// 
			// lblVertical
			// 
			this.lblVertical.Location = new System.Drawing.Point(16, 72);
			this.lblVertical.Name = "lblVertical";
			helpProvider.SetShowHelp(this.lblVertical, false);
			this.lblVertical.Size = new System.Drawing.Size(112, 16);
			this.lblVertical.TabIndex = 1;
			this.lblVertical.Text = "по вертикали:";
			// 
			// lblHorizontal
			// 
			this.lblHorizontal.Location = new System.Drawing.Point(16, 24);
			this.lblHorizontal.Name = "lblHorizontal";
			helpProvider.SetShowHelp(this.lblHorizontal, false);
			this.lblHorizontal.Size = new System.Drawing.Size(112, 16);
			this.lblHorizontal.TabIndex = 0;
			this.lblHorizontal.Text = "по горизонтали:";
			// 
			// tpWidth
			// 
			this.tpWidth.Controls.Add(this.pnlWidth);
			this.tpWidth.Location = new System.Drawing.Point(4, 22);
			this.tpWidth.Name = "tpWidth";
			helpProvider.SetShowHelp(this.tpWidth, false);
			this.tpWidth.Size = new System.Drawing.Size(419, 254);
			this.tpWidth.TabIndex = 1;
			this.tpWidth.Text = "Width";
			// 
			// pnlWidth
			// 
			this.pnlWidth.Controls.Add(this.lblWidthColumns);
			this.pnlWidth.Controls.Add(this.chbxAutoWidth);
			this.pnlWidth.Controls.Add(this.nudWidthColumns);
			this.pnlWidth.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlWidth.Location = new System.Drawing.Point(0, 0);
			this.pnlWidth.Name = "pnlWidth";
			helpProvider.SetShowHelp(this.pnlWidth, false);
			this.pnlWidth.Size = new System.Drawing.Size(419, 254);
			this.pnlWidth.TabIndex = 3;
			// 
			// lblWidthColumns
			// 
			this.lblWidthColumns.Location = new System.Drawing.Point(15, 20);
			this.lblWidthColumns.Name = "lblWidthColumns";
			helpProvider.SetShowHelp(this.lblWidthColumns, false);
			this.lblWidthColumns.Size = new System.Drawing.Size(109, 16);
			this.lblWidthColumns.TabIndex = 1;
			this.lblWidthColumns.Text = "Ширина столбца:";
			this.lblWidthColumns.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// chbxAutoWidth
			// 
			this.chbxAutoWidth.Checked = true;
			this.chbxAutoWidth.CheckState = System.Windows.Forms.CheckState.Checked;
			this.helpProvider.SetHelpKeyword(this.chbxAutoWidth, "Tabl_and_graphics/Table/Format_cells.htm");
			this.helpProvider.SetHelpNavigator(this.chbxAutoWidth, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.chbxAutoWidth, "Снимите флажок для непосредственного ввода значения ширины выделенного столбца.");
			this.chbxAutoWidth.Location = new System.Drawing.Point(24, 48);
			this.chbxAutoWidth.Name = "chbxAutoWidth";
			helpProvider.SetShowHelp(this.chbxAutoWidth, true);
			this.chbxAutoWidth.Size = new System.Drawing.Size(209, 16);
			this.chbxAutoWidth.TabIndex = 0;
			this.chbxAutoWidth.Text = "Авто";
			this.chbxAutoWidth.CheckedChanged += new System.EventHandler(this.chbxAutoWidth_CheckedChanged);
			// 
			// nudWidthColumns
			// 
			this.helpProvider.SetHelpKeyword(this.nudWidthColumns, "Tabl_and_graphics/Table/Format_cells.htm");
			this.helpProvider.SetHelpNavigator(this.nudWidthColumns, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.nudWidthColumns, "Ширина выделенного столбца. По умолчанию ширина столбцов определяется автоматическ" +
        "и.");
			this.nudWidthColumns.Location = new System.Drawing.Point(136, 24);
			this.nudWidthColumns.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.nudWidthColumns.Name = "nudWidthColumns";
			helpProvider.SetShowHelp(this.nudWidthColumns, true);
			this.nudWidthColumns.Size = new System.Drawing.Size(96, 20);
			this.nudWidthColumns.TabIndex = 2;
			this.nudWidthColumns.ValueChanged += new System.EventHandler(this.nudWidthColumns_ValueChanged);
			this.nudWidthColumns.Leave += new System.EventHandler(this.nudWidthColumns_ValueChanged);
			// 
			// tpFont
			// 
			this.tpFont.Controls.Add(this.nmFontCtlr);
			this.tpFont.Location = new System.Drawing.Point(4, 22);
			this.tpFont.Name = "tpFont";
			helpProvider.SetShowHelp(this.tpFont, false);
			this.tpFont.Size = new System.Drawing.Size(419, 254);
			this.tpFont.TabIndex = 2;
			this.tpFont.Text = "Шрифт";
			// 
			// nmFontCtlr
			// 
			this.nmFontCtlr.FontBackColor = System.Drawing.Color.Empty;
			this.nmFontCtlr.FontForeColor = System.Drawing.SystemColors.Control;
			this.nmFontCtlr.FontValue = new System.Drawing.Font("Agency FB", 10F);
			this.nmFontCtlr.Location = new System.Drawing.Point(8, 8);
			this.nmFontCtlr.Name = "nmFontCtlr";
			this.nmFontCtlr.Preview = true;
			this.nmFontCtlr.Settings = nmFontCtrlSetting1;
			helpProvider.SetShowHelp(this.nmFontCtlr, false);
			this.nmFontCtlr.Size = new System.Drawing.Size(407, 240);
			this.nmFontCtlr.TabIndex = 0;
			this.nmFontCtlr.AfterFontSelected += new nmWinControls.nmEventHandlerAfterFontSelected(this.nmFontCtlr_AfterFontSelected);
			// 
			// tpPatterns
			// 
			this.tpPatterns.Controls.Add(this.nmColorCtrl);
			this.tpPatterns.Location = new System.Drawing.Point(4, 22);
			this.tpPatterns.Name = "tpPatterns";
			helpProvider.SetShowHelp(this.tpPatterns, false);
			this.tpPatterns.Size = new System.Drawing.Size(419, 254);
			this.tpPatterns.TabIndex = 3;
			this.tpPatterns.Text = "Заливка";
			// 
			// nmColorCtrl
			// 
			this.nmColorCtrl.ColorDefault = System.Drawing.Color.Empty;
			this.nmColorCtrl.ColorValue = System.Drawing.Color.Empty;
			this.nmColorCtrl.Location = new System.Drawing.Point(8, 8);
			this.nmColorCtrl.Name = "nmColorCtrl";
			this.nmColorCtrl.ShowColumnGroupBox = false;
			helpProvider.SetShowHelp(this.nmColorCtrl, false);
			this.nmColorCtrl.Size = new System.Drawing.Size(407, 240);
			this.nmColorCtrl.TabIndex = 0;
			this.nmColorCtrl.AfterColorSelected += new nmWinControls.nmEventHandlerAfterColorSelected(this.nmColorCtrl_AfterColorSelected);
			// 
			// pbApply
			// 
			this.helpProvider.SetHelpKeyword(this.pbApply, "Tabl_and_graphics/Table/Format_cells.htm");
			this.helpProvider.SetHelpNavigator(this.pbApply, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbApply, "Сохранение всех измененных значений параметров, не закрывая диалогового окна.");
			this.pbApply.Location = new System.Drawing.Point(264, 296);
			this.pbApply.Name = "pbApply";
			helpProvider.SetShowHelp(this.pbApply, true);
			this.pbApply.Size = new System.Drawing.Size(80, 24);
			this.pbApply.TabIndex = 24;
			this.pbApply.Text = "Применить";
			this.pbApply.Click += new System.EventHandler(this.pbApply_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Tabl_and_graphics/Table/Format_cells.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(351, 296);
			this.pbCancel.Name = "pbCancel";
			helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(80, 24);
			this.pbCancel.TabIndex = 23;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// pbOk
			// 
			this.helpProvider.SetHelpKeyword(this.pbOk, "Tabl_and_graphics/Table/Format_cells.htm");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(178, 296);
			this.pbOk.Name = "pbOk";
			helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(80, 24);
			this.pbOk.TabIndex = 22;
			this.pbOk.Text = "OK";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// pbDefault
			// 
			this.helpProvider.SetHelpKeyword(this.pbDefault, "Tabl_and_graphics/Table/Format_cells.htm");
			this.helpProvider.SetHelpNavigator(this.pbDefault, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbDefault, "Восстановление встроенных настроек формата ячеек. ");
			this.pbDefault.Location = new System.Drawing.Point(7, 296);
			this.pbDefault.Name = "pbDefault";
			helpProvider.SetShowHelp(this.pbDefault, true);
			this.pbDefault.Size = new System.Drawing.Size(96, 24);
			this.pbDefault.TabIndex = 25;
			this.pbDefault.Text = "По умолчанию";
			this.pbDefault.Click += new System.EventHandler(this.pbDefault_Click);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// cbToAllResultGrid
			// 
			this.cbToAllResultGrid.AutoSize = true;
			this.cbToAllResultGrid.Location = new System.Drawing.Point(20, 293);
			this.cbToAllResultGrid.Name = "cbToAllResultGrid";
			this.cbToAllResultGrid.Size = new System.Drawing.Size(189, 17);
			this.cbToAllResultGrid.TabIndex = 26;
			this.cbToAllResultGrid.Text = "Для всех таблиц раздела Result";
			this.cbToAllResultGrid.UseVisualStyleBackColor = true;
			this.cbToAllResultGrid.Visible = false;
			// 
			// nmGridColumnsPP
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(439, 332);
			this.Controls.Add(this.pbDefault);
			this.Controls.Add(this.pbApply);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "nmGridColumnsPP2";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Формат столбца";
			this.tabControl1.ResumeLayout(false);
			this.tpNumber.ResumeLayout(false);
			this.pnlNumber.ResumeLayout(false);
			this.pnlNumber.PerformLayout();
			this.gbSample.ResumeLayout(false);
			this.gbTextAlignment.ResumeLayout(false);
			this.tpWidth.ResumeLayout(false);
			this.pnlWidth.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudWidthColumns)).EndInit();
			this.tpFont.ResumeLayout(false);
			this.tpPatterns.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Applies first, then sets DialogResult, which closes the form when it is shown modally.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			pbApply_Click(null, null);
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Можно ли менять формат колонки
		/// </summary>
		private bool IsChangedFormat(nmGridCtl targetGrid, nmGridColumnInfo colInfo)
		{
			// проверки на просейвательные колонки, создаваемые при запуске
			if (null == colInfo
				|| null == targetGrid
				|| null == targetGrid.ColumnArr)
				return false;

			// Columns whose caption matches one of these localized protocol or result captions
			// keep their format.
			if (colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlTask
				|| colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlTime
				|| colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlNiter
				|| colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlNcall
				|| colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlNo
				|| colInfo.Caption == nmMUI.nmMUISupport.nmResultCtlParetoGridUpdateNcall
				|| colInfo.Caption == nmMUI.nmMUISupport.nmResultCtlHistoryGridUpdateNcall
				|| colInfo.Caption == nmMUI.nmMUISupport.nmResultCtlObjImprGridUpdateNcall)
			{
				return false;
			}

			// Columns whose format is "g" in any case count as locked as well.
			if (colInfo.Format.ToLower() == "g")
				return false;

			try
			{
				string sFormat0 = targetGrid.FormatsArr[colInfo.Index];
			}
			catch
			{
			}
            // Any column that passed the checks above counts as changeable.
            return true;
		}

		/// <summary>
		/// Используется для управления изменениями зависимости формата колонки Grid
		///  от формата одноименной колонки ResultGrid.
		/// </summary>
		public List<nmGridCtl> CommonFormatGrid
		{
			get { return _commonFormatGrid; }
			// Setting a non-empty list shows cbToAllResultGrid; a later null or empty list does
			// not hide it again.
			set
			{
				_commonFormatGrid = value;
				if (null != _commonFormatGrid 
					&& _commonFormatGrid.Count > 0)
					cbToAllResultGrid.Visible = true;
			}
		}

		/// <summary>
		/// Writes the dialog state into one column, given as an array index of targetGrid, and
		/// rebuilds that column with InitGridCol.
		/// </summary>
		private void Apply_InternalColumn(nmGridCtl targetGrid, int iColumnIndex)
		{
			int iColSel = iColumnIndex;

			if (m_bSetAllToDef)
			{
				// For a column whose format is locked, Default = true also replaces its format, so
				// the format is saved, the default is applied and rebuilt, and the old format is
				// restored with Default cleared.
				if (!IsChangedFormat(targetGrid, targetGrid.ColumnArr[iColSel]))
				{
					// the problem: set default does not set format
					string oldFormat = targetGrid.ColumnArr[iColSel].Format;

					targetGrid.ColumnArr[iColSel].Default = true; // also sets default format!
					targetGrid.InitGridCol(iColSel);

					//back to use format definition from Scripts/Colors>Format
					targetGrid.ColumnArr[iColSel].Default = false;
					targetGrid.ColumnArr[iColSel].Format = oldFormat;
				}
				else
					targetGrid.ColumnArr[iColSel].Default = true;
			}
			else
			{
				// Back color is written only when the selection shared one color or the user
				// picked one, so mixed colors are kept.
				if (m_bColorIdentical)
					targetGrid.ColumnArr[iColSel].BackColor = m_ColInfo.BackColor;

				// Font and fore color go through the font control's settings together with the
				// column's own values rather than being replaced by one font.
				targetGrid.ColumnArr[iColSel].Font = nmFontCtlr.Settings.MixFontWithCurFntSettngs(targetGrid.ColumnArr[iColSel].Font);
				targetGrid.ColumnArr[iColSel].ForeColor = nmFontCtlr.Settings.MixColorWithCurColorSettngs
				(targetGrid.ColumnArr[iColSel].ForeColor);

				// A format change is written only to columns that IsChangedFormat allows.
				if (IsChangedFormat(targetGrid, targetGrid.ColumnArr[iColSel]))
					targetGrid.ColumnArr[iColSel].Format = SetFormat(targetGrid.ColumnArr[iColSel].Format);

				targetGrid.ColumnArr[iColSel].TextAlign = SetAligment(targetGrid.ColumnArr[iColSel].TextAlign);

				// Indeterminate means the selection had mixed widths and the user left the box
				// untouched, so each column keeps its own width.
				if (chbxAutoWidth.CheckState != CheckState.Indeterminate)
					targetGrid.ColumnArr[iColSel].Width = m_ColInfo.Width;

				targetGrid.ColumnArr[iColSel].DecimalsByColumnWidth = m_ColInfo.DecimalsByColumnWidth;
				// After the edits, the Default flag is recomputed from the resulting values rather
				// than taken from the dialog.
				targetGrid.ColumnArr[iColSel].Default = GetDefaultFromColSettings(targetGrid, targetGrid.ColumnArr[iColSel]);
			}
			targetGrid.InitGridCol(iColSel);

		}
		/// <summary>
		/// Maps the visible selection of the main grid to array indexes, for example visible 2..4
		/// gives three entries; the same list is then used for every common grid.
		/// </summary>
		private List<int> GetRealColIndexFromMainGrid()
		{
			List<int> result = new List<int>();
			for (int iColSel = m_ColSelection.ColSelStart; iColSel <= m_ColSelection.ColSelEnd; iColSel++)
			{
				result.Add(m_grd.ArrFromVisibleColIndex(iColSel));
			}
			return result;
		}

		/// <summary>
		/// Redraw is turned off during the loop and restored afterwards even when an error is
		/// swallowed.
		/// </summary>
		private void Apply_Internal(nmGridCtl targetGrid, List<int> lstColIndex)
		{
			bool oldRedraw = targetGrid.Redraw;// запрет отрисовки
			targetGrid.Redraw = false;
			try
			{
				//запоминаем старые значения
				int oldGridCol = targetGrid.Grid.Col;
				// Cursor and selection are saved because Resort and the column rebuilds can move
				// them.
				int oldGridColSel = targetGrid.Grid.ColSel;
				int oldGridRow = targetGrid.Grid.Row;
				int oldGridRowSel = targetGrid.Grid.RowSel;

				//устанавливаем для всех выделенных колонок параметры колонки такими, какими они назначены в диалоге
				for (int i = 0; i < lstColIndex.Count; i++)
				{
					// Each index is an array index, so it is passed on without mapping.
					Apply_InternalColumn(targetGrid, lstColIndex[i]);
				}

				//переустанавливаем таблицу в состояние до вызова диалога
				targetGrid.Resort();
				// Listeners are notified after Resort, and the cursor and selection are restored
				// after that.
				targetGrid.FireColumnInfoChange();
				targetGrid.Grid.Col = oldGridCol;
				targetGrid.Grid.Row = oldGridRow;
				targetGrid.Grid.ColSel = oldGridColSel;
				targetGrid.Grid.RowSel = oldGridRowSel;

				// Reloads the dialog from the main grid after every grid, so m_ColInfo and
				// m_sFormat used for the next common grid are the values read back from the main
				// grid.
				UpdateFromGrid();

			}
			catch (Exception)
			{
			}
			targetGrid.Redraw = oldRedraw;// разрешение отрисовки
		}

		/// <summary>
		/// Applies to the main grid, then to each grid in CommonFormatGrid with the same column
		/// indexes, then reloads the dialog; any exception is swallowed.
		/// </summary>
		private void pbApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				List<int> lstColIndex = GetRealColIndexFromMainGrid();

				Apply_Internal(m_grd, lstColIndex);

				if (null != _commonFormatGrid
					&& _commonFormatGrid.Count > 0)
				{
					for (int i = 0; i < _commonFormatGrid.Count; i++)
						Apply_Internal(_commonFormatGrid[i], lstColIndex);
				}

				UpdateFromGrid();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the alignment only from the two combo boxes and their offsets. With offset 0,
		/// index 0 gives the eDefault or eHDefault flag and indexes 1..3 give top/center/bottom or
		/// left/middle/right; with offset -1, indexes 0..2 give those three values.
		/// </summary>
		private nmGridAlingnment SetAligment(nmGridAlingnment nmgaOldAlign)
		{
			nmGridAlingnmentBase nmgabVOld = 0;
			if ((nmGridAlingnment.eTop & nmgaOldAlign) != 0)
				nmgabVOld = nmGridAlingnmentBase.eTop;
			else if ((nmGridAlingnment.eCenter & nmgaOldAlign) != 0)
				nmgabVOld = nmGridAlingnmentBase.eCenter;
			else if ((nmGridAlingnment.eBottom & nmgaOldAlign) != 0)
				nmgabVOld = nmGridAlingnmentBase.eBottom;

			nmGridAlingnmentBase nmgabHOld = 0;
			if ((nmGridAlingnment.eLeft & nmgaOldAlign) != 0)
				nmgabHOld = nmGridAlingnmentBase.eLeft;
			else if ((nmGridAlingnment.eMiddle & nmgaOldAlign) != 0)
				nmgabHOld = nmGridAlingnmentBase.eMiddle;
			else if ((nmGridAlingnment.eRight & nmgaOldAlign) != 0)
				nmgabHOld = nmGridAlingnmentBase.eRight;

			nmGridAlingnment nmgaNew = 0;

			if (cbVertical.SelectedIndex == 0 && _iIndexFromV == 0)
				nmgaNew |= nmGridAlingnment.eDefault;
			if (cbHorizontal.SelectedIndex == 0 && _iIndexFromH == 0)
				nmgaNew |= nmGridAlingnment.eHDefault;

			if (_iIndexFromV + 1 == cbVertical.SelectedIndex)
				nmgaNew |= nmGridAlingnment.eTop;
			if (_iIndexFromV + 2 == cbVertical.SelectedIndex)
				nmgaNew |= nmGridAlingnment.eCenter;
			if (_iIndexFromV + 3 == cbVertical.SelectedIndex)
				nmgaNew |= nmGridAlingnment.eBottom;

			if (_iIndexFromH + 1 == cbHorizontal.SelectedIndex)
				nmgaNew |= nmGridAlingnment.eLeft;
			if (_iIndexFromH + 2 == cbHorizontal.SelectedIndex)
				nmgaNew |= nmGridAlingnment.eMiddle;
			if (_iIndexFromH + 3 == cbHorizontal.SelectedIndex)
				nmgaNew |= nmGridAlingnment.eRight;
			return nmgaNew;
		}

		/// <summary>
		/// Sets DialogResult, which closes a modal dialog without applying.
		/// </summary>
		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Only marks the dialog state as default; nothing reaches the grid until Apply or OK.
		/// </summary>
		private void pbDefault_Click(object sender, System.EventArgs e)
		{
			SetDefault(true);
		}

		/// <summary>
		/// Compares every selected column's Format with colInfo.Format by exact string, so "F2" and
		/// "f2" count as different.
		/// </summary>
		private bool IsFormatIdentical(nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
		{
			//ColumnTitle is not validated anymore, hoping m_ColSelection is already fulfilled
			if ((null == colInfo) || (null == m_ColSelection) || (null == m_grd) || (null == m_grd.ColumnArr))
				return false;

			for (int iColSel = iColSelStart; iColSel <= iColSelEnd; iColSel++)
			{
				int iRealColSel = m_grd.ArrFromVisibleColIndex(iColSel);

				if (m_grd.ColumnArr[iRealColSel].Format != colInfo.Format)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Checks left, then middle, then right, and falls back to the column class's default
		/// horizontal value when none of these flags is set.
		/// </summary>
		private nmGridAlingnmentBase GridTextAlingmentToBaseH(nmGridAlingnment ga)
		{
			nmGridAlingnmentBase nmgabHOld = 0;
			if ((nmGridAlingnment.eLeft & ga) != 0)
				nmgabHOld = nmGridAlingnmentBase.eLeft;
			else if ((nmGridAlingnment.eMiddle & ga) != 0)
				nmgabHOld = nmGridAlingnmentBase.eMiddle;
			else if ((nmGridAlingnment.eRight & ga) != 0)
				nmgabHOld = nmGridAlingnmentBase.eRight;
			else
				nmgabHOld = nmGridColumnInfo.nmGridDefaultAlingmentH;
			return nmgabHOld;
		}

		/// <summary>
		/// Same mapping for top, center and bottom, falling back to the default vertical value.
		/// </summary>
		private nmGridAlingnmentBase GridTextAlingmentToBaseV(nmGridAlingnment ga)
		{
			nmGridAlingnmentBase nmgabVOld = 0;
			if ((nmGridAlingnment.eTop & ga) != 0)
				nmgabVOld = nmGridAlingnmentBase.eTop;
			else if ((nmGridAlingnment.eCenter & ga) != 0)
				nmgabVOld = nmGridAlingnmentBase.eCenter;
			else if ((nmGridAlingnment.eBottom & ga) != 0)
				nmgabVOld = nmGridAlingnmentBase.eBottom;
			else
				nmgabVOld = nmGridColumnInfo.nmGridDefaultAlingmentV;
			return nmgabVOld;
		}

		/// <summary>
		/// A column matches when its mapped value shares a bit with that of colInfo, which is a
		/// copy of the first selected column.
		/// </summary>
		private bool IsAlignHIdentical(nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
		{
			//ColumnTitle is not validated anymore, hoping m_ColSelection is already fulfilled
			if ((null == colInfo) || (null == m_ColSelection) || (null == m_grd) || (null == m_grd.ColumnArr))
				return false;

			nmGridAlingnmentBase nmgabHOld = GridTextAlingmentToBaseH(colInfo.TextAlign);

			for (int iColSel = iColSelStart; iColSel <= iColSelEnd; iColSel++)
			{
				int iRealColSel = m_grd.ArrFromVisibleColIndex(iColSel);

				if ((GridTextAlingmentToBaseH(m_grd.ColumnArr[iRealColSel].TextAlign) & nmgabHOld) == 0)
					return false;
			}
			return true;
		}

		private bool IsAlignVIdentical(nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
		{
			//ColumnTitle is not validated anymore, hoping m_ColSelection is already fulfilled
			if ((null == colInfo) || (null == m_ColSelection) || (null == m_grd) || (null == m_grd.ColumnArr))
				return false;

			nmGridAlingnmentBase nmgabVOld = GridTextAlingmentToBaseV(colInfo.TextAlign);

			for (int iColSel = iColSelStart; iColSel <= iColSelEnd; iColSel++)
			{
				int iRealColSel = m_grd.ArrFromVisibleColIndex(iColSel);

				if ((GridTextAlingmentToBaseV(m_grd.ColumnArr[iRealColSel].TextAlign) & nmgabVOld) == 0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Widths are compared exactly, so auto (-1) and any fixed width count as different.
		/// </summary>
		private bool IsWidthValueIdentical(nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
		{
			if ((null == colInfo) || (null == m_ColSelection) || (null == m_grd) || (null == m_grd.ColumnArr))
				return false;

			for (int iColSel = iColSelStart; iColSel <= iColSelEnd; iColSel++)
			{
				int iRealColSel = m_grd.ArrFromVisibleColIndex(iColSel);

				if (m_grd.ColumnArr[iRealColSel].Width != colInfo.Width)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns Indeterminate when any selected width differs, Checked when all are -1 (auto)
		/// and Unchecked when all share a fixed width; for example -1,-1 gives Checked, 80,80
		/// Unchecked and -1,80 Indeterminate.
		/// </summary>
		private CheckState GetWidthMode(nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
		{
			if ((null == colInfo) || (null == m_ColSelection) || (null == m_grd) || (null == m_grd.ColumnArr))
				return CheckState.Unchecked;

			for (int iColSel = iColSelStart; iColSel <= iColSelEnd; iColSel++)
			{
				int iRealColSel = m_grd.ArrFromVisibleColIndex(iColSel);

				if (m_grd.ColumnArr[iRealColSel].Width != colInfo.Width)
					return CheckState.Indeterminate;
			}
			if (colInfo.Width == -1)
				return CheckState.Checked;
			return CheckState.Unchecked;
		}

		/// <summary>
		/// Compares back colors with Color equality, so two colors count as the same only when
		/// every field of the Color struct matches.
		/// </summary>
		private bool IsBackColorIdentical(nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
		{
			if ((null == colInfo) || (null == m_ColSelection) || (null == m_grd) || (null == m_grd.ColumnArr))
				return false;

			for (int iColSel = iColSelStart; iColSel <= iColSelEnd; iColSel++)
			{
				int iRealColSel = m_grd.ArrFromVisibleColIndex(iColSel);

				if (m_grd.ColumnArr[iRealColSel].BackColor != colInfo.BackColor)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Starts from the first column's font and fore color and mixes in every selected column,
		/// so the font control can show which attributes are shared; null inputs give fresh
		/// settings.
		/// </summary>
		private nmWinControls.nmFontCtrlSetting GetFontSettingsMode(nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
		{
			nmWinControls.nmFontCtrlSetting result = new nmFontCtrlSetting();
			if ((null == colInfo) || (null == m_ColSelection) || (null == m_grd) || (null == m_grd.ColumnArr))
				return result;

			result.SetInitialFont(colInfo.Font, colInfo.ForeColor);

			for (int iColSel = iColSelStart; iColSel <= iColSelEnd; iColSel++)
			{
				int iRealColSel = m_grd.ArrFromVisibleColIndex(iColSel);

				result.MixCurFntSettngsWithFont(m_grd.ColumnArr[iRealColSel].Font, m_grd.ColumnArr[iRealColSel].ForeColor);
			}
			return result;
		}

		/// <summary>
		/// Returns the leading format letter, for example "F" for "F2"; a format that starts with a
		/// digit or symbol, such as "0.00", gives "".
		/// </summary>
		private string GetFormatLetter(string sFormat)
		{
			if ((sFormat == "") || (sFormat == null))
				return "";
			if (Char.IsLetter(sFormat[0]))
				return sFormat.Substring(0, 1);
			else
				return "";
		}

		/// <summary>
		/// Returns what follows the letter, for example "2" for "F2" and "" for "F", or the whole
		/// string when there is no leading letter.
		/// </summary>
		private string GetFormatDigit(string sFormat)
		{
			if ((sFormat == "") || (sFormat == null))
				return "";
			if (Char.IsLetter(sFormat[0]))
				return sFormat.Substring(1, sFormat.Length - 1);
			else
				return sFormat;
		}

		/// <summary>
		/// Merges the dialog format with a column's format part by part: the letter comes from
		/// m_sFormat (in lower case) unless that is empty, and likewise the digits. For old "F2",
		/// m_sFormat "e" gives "e2", "3" gives "F3" and "" leaves "F2".
		/// </summary>
		private string SetFormat(string sOldFormat)
		{
			string sEToCompare = GetFormatLetter(sOldFormat);
			string sENew = GetFormatLetter(m_sFormat).ToLower();
			string sDotToComare = GetFormatDigit(m_sFormat).ToLower();
			string sResult = "";

			if (sENew == "")
				sResult = sEToCompare;
			else
				sResult = sENew;
			if (sDotToComare == "")
                sResult += GetFormatDigit(sOldFormat);
			else
				sResult += sDotToComare;
		
			return sResult;
		}

		/// <summary>
		/// Keeps only the parts shared by every selected column, in lower case: "F2","F3" gives
		/// "f"; "F2","E2" gives "2"; "F2","E3" gives "".
		/// </summary>
		private string GetFormat(nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
		{
			if ((null == colInfo) || (null == m_ColSelection) || (null == m_grd) || (null == m_grd.ColumnArr))
				return "";

			int i;
			string sEToCompare = GetFormatLetter(colInfo.Format).ToLower();
			string sDotToComare = GetFormatDigit(colInfo.Format).ToLower();
			bool l1 = true, l2 = true;

			for (int iColSel = iColSelStart; iColSel <= iColSelEnd; iColSel++)
			{
				i = m_grd.ArrFromVisibleColIndex(iColSel);
				if (GetFormatLetter(m_grd.ColumnArr[i].Format).ToLower() != sEToCompare)
					l2 = false;
				if (GetFormatDigit(m_grd.ColumnArr[i].Format).ToLower() != sDotToComare)
					l1 = false;
			}
            return (l2?sEToCompare : "") + (l1 ? sDotToComare : "");
		}

        /// <summary>
        /// Re-entry while loading is ignored, for example from Apply_Internal while SetDefault or
        /// another load runs.
        /// </summary>
        protected void UpdateFromGrid()
        {
            if (m_bLoading) return;
			// Разбираемся с формой: NumberPage и т.д.
			m_ColSelection = m_grd.GridSelectionRect();

			// An empty or negative selection throws before the try block, so the caller receives
			// the exception and m_bLoading stays false.
			if (m_ColSelection.ColSelEnd - m_ColSelection.ColSelStart + 1 <= 0
				|| m_ColSelection.ColSelStart < 0
				|| m_ColSelection.ColSelEnd < 0)
			{
				throw new Exception(nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_NoColumnSelected_Error);
			}
			// Set before the controls are filled so that their change handlers do not write the
			// loaded values back as user edits.
			m_bLoading = true;
			try
			{
				// заполняем структуру описывающую колонку
				m_ColInfo = m_grd.ColumnArr[m_grd.ArrFromVisibleColIndex(m_ColSelection.ColSelStart)].CreateCopy();

				// Заполняем формат
				m_bFormatIdentical = IsFormatIdentical(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);

				// FormatsArr may be missing, too short or hold null; each case falls back to the
				// column's own format.
				try
				{
					m_sDefFrmt = m_grd.FormatsArr[m_grd.ArrFromVisibleColIndex(m_ColSelection.ColSelStart)];
					if (null == m_sDefFrmt)
						m_sDefFrmt = m_ColInfo.Format;
				}
				catch { m_sDefFrmt = m_ColInfo.Format; }
				m_sFormat = GetFormat(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);
				// A "d" format is shown and edited as "F0".
				if (m_sFormat.ToLower() == "d")
					m_sFormat = "F0";

				//проверка "заблокированных" колонок, у которых формат нельзя менять
				bool bLockedFormats = true;

				// The number panel stays enabled as long as at least one selected column allows a
				// format change.
				for (int iColSel = m_ColSelection.ColSelStart; iColSel <= m_ColSelection.ColSelEnd; iColSel++)
				{
					int iRealColSel = m_grd.ArrFromVisibleColIndex(iColSel);
					if (IsChangedFormat(m_grd, m_grd.ColumnArr[iRealColSel]))
					{
						bLockedFormats = false;
						break;
					}
				}
				nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pnlNumber, !bLockedFormats);


				// Выравнивание
				if (!IsAlignHIdentical(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd))
					cbHorizontal.SelectedIndex = 0;
				else
				{
					// When the selection agrees, the "<Default>" entry is removed once and the
					// offset becomes -1; this code never puts it back. When it disagrees, index 0
					// stays selected to show the mixed state.
					if (cbHorizontal.Items.Count > 3)
					{
						cbHorizontal.Items.RemoveAt(0);
						_iIndexFromH = -1;
					}
				}

				if (!IsAlignVIdentical(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd))
					cbVertical.SelectedIndex = 0;
				else
				{
					if (cbVertical.Items.Count > 3)
					{
						cbVertical.Items.RemoveAt(0);
						_iIndexFromV = -1;
					}
				}

				// Ширина
				m_csoldState = GetWidthMode(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);
				// The third state is offered only when the selection has mixed widths.
				chbxAutoWidth.ThreeState = (m_csoldState == CheckState.Indeterminate);
				chbxAutoWidth.CheckState = m_csoldState;

				// цвет и шрифт
				m_bColorIdentical = IsBackColorIdentical(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);
				nmFontCtlr.Settings = GetFontSettingsMode(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);

				// Called while m_bLoading is still true, so the combo, width and format handlers
				// ignore what UpdateControls changes.
				UpdateControls();
			}
			catch (System.Exception ex)
			{
				// Errors found while loading are shown to the user; m_bLoading is cleared in the
				// finally block either way.
				nmWinControls.nmMessageBox.Show(Form.ActiveForm, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				m_bLoading = false;
			}

		}

		/// <summary>
		/// Обновим контролы диалога на основании наших внутренних значений
		/// </summary>
		protected void UpdateControls()
		{
			nmFormat.FormatString = m_sFormat;
			// Setting this raises chxDecimalsForColWidth_CheckedChanged when the value changes;
			// that handler has no m_bLoading guard.
			isDecimalsByColumnWidth = m_ColInfo.DecimalsByColumnWidth;
			#region init alignment
			// The combo is left alone only when it shows "<Default>" for a mixed selection (index
			// 0, offset 0) and no reset to defaults is pending.
			if(m_bSetAllToDef || 0 != cbHorizontal.SelectedIndex || 0 != _iIndexFromH)
			{
				nmGridAlingnmentBase nmgabHOld = GridTextAlingmentToBaseH(m_ColInfo.TextAlign);

				if ((nmGridAlingnmentBase.eLeft & nmgabHOld) != 0)
					cbHorizontal.SelectedIndex = _iIndexFromH + 1;
				else if ((nmGridAlingnmentBase.eMiddle & nmgabHOld) != 0)
					cbHorizontal.SelectedIndex = _iIndexFromH + 2;
				else if ((nmGridAlingnmentBase.eRight & nmgabHOld) != 0)
					cbHorizontal.SelectedIndex = _iIndexFromH + 3;
				else
					cbHorizontal.SelectedIndex = _iIndexFromH + 3;
			}

			// The vertical fallback is center (offset + 2), while the horizontal one above is
			// right (offset + 3).
			if (m_bSetAllToDef || 0 != cbVertical.SelectedIndex || 0 != _iIndexFromV)
			{
                nmGridAlingnmentBase nmgabVOld = GridTextAlingmentToBaseV(m_ColInfo.TextAlign);
				if ((nmGridAlingnmentBase.eTop & nmgabVOld) != 0)
					cbVertical.SelectedIndex = _iIndexFromV + 1;
				else if ((nmGridAlingnmentBase.eCenter & nmgabVOld) != 0)
					cbVertical.SelectedIndex = _iIndexFromV + 2;
				else if ((nmGridAlingnmentBase.eBottom & nmgabVOld) != 0)
					cbVertical.SelectedIndex = _iIndexFromV + 3;
				else
					cbVertical.SelectedIndex = _iIndexFromV + 2;
			}
			#endregion

			// Width is reset after the format so that the auto width is read from the current grid
			// state.
			UpdateNumberPreview();
			ResetAutoWidthEnabled(true);
			#region init colors
			// The font preview always takes the first column's back color; the color control is
			// set only when all selected columns share it.
			nmFontCtlr.FontBackColor = m_ColInfo.BackColor;
			if(m_bColorIdentical)
			{
				nmColorCtrl.ColorValue = m_ColInfo.BackColor;
				nmColorCtrl.ColorDefault = m_grd.GridBackColor;
			}
			#endregion
		}


		/// <summary>
		/// Shows the test value in the sample label only while the label is enabled and
		/// nmFormat.IsPrecisDef() returns true.
		/// </summary>
		protected void UpdateNumberPreview()
		{
			if (m_sFormat == null)
				return;

			if (lblSample.Enabled && nmFormat.IsPrecisDef())
			{
				// A bare "f" or "e" with no digits, or an empty format, leaves the sample blank;
				// "F2" or "0.00" is formatted, and "d" is shown as "F0".
				if (m_sFormat.ToLower() != "f" && m_sFormat.ToLower() != "e" && m_sFormat != ""
					|| (m_sFormat.Length > 1 && (m_sFormat[0] == 'f' || m_sFormat[0] == 'F' || m_sFormat[0] == 'e' || m_sFormat[0] == 'E')))
				{
					lblSample.Text = nmShared.nmGridFormatHelper.Format(cdblTestVal,
						"d" == m_sFormat ? "F0" : m_sFormat);
				}
				else
					lblSample.Text = "";
			}
			else
				lblSample.Text = "";

		}

		/// <summary>
		/// Passes the visible index of the first selected column to the grid.
		/// </summary>
		protected int GridGetCurrentColWidth()
		{
			return m_grd.GridGetColWidth(m_ColSelection.ColSelStart);
		}

		/// <summary>
		/// Measures the auto width by setting the column to -1, rebuilding it, reading its width
		/// and then restoring the old width and the cursor; events and redraw are off while this
		/// runs.
		/// </summary>
		protected int GridGetCurrentColAutoWidth()
		{
			int oldGridCol = m_grd.Grid.Col;
			int oldGridColSel = m_grd.Grid.ColSel;
			int oldGridRow = m_grd.Grid.Row;
			int oldGridRowSel = m_grd.Grid.RowSel;
			int iColumn = m_grd.ArrFromVisibleColIndex(m_ColSelection.ColSelStart);

			int iOldWidth = m_grd.ColumnArr[iColumn].Width;


			m_grd.ColumnArr[iColumn].Width = -1;


			m_grd.FastGridSkipFireEvent(true);// отключим
			m_grd.Redraw = false;// запретим перерисовку
			try
			{
				m_grd.InitGridCol(iColumn);
				int result = m_grd.GridGetColWidth(m_ColSelection.ColSelStart);

				m_grd.ColumnArr[iColumn].Width = iOldWidth;

				m_grd.InitGridCol(iColumn);

				m_grd.Grid.Col = oldGridCol;
				m_grd.Grid.Row = oldGridRow;
				m_grd.Grid.ColSel = oldGridColSel;
				m_grd.Grid.RowSel = oldGridRowSel;


				return result;
			}
			finally
			{
				// Redraw is switched on here whatever its state was before the call.
				m_grd.Redraw = true;
				m_grd.FastGridSkipFireEvent(false);//включим
			}
		}

		/// <summary>
		/// bLoad is true when the dialog is filled from the grid and false when the user toggles
		/// the check box.
		/// </summary>
		protected void ResetAutoWidthEnabled(bool bLoad)
		{
			// In auto mode the spinner shows the measured auto width but stays disabled; assigning
			// Value must stay within its 0..100000 range.
			if (chbxAutoWidth.Checked)
			{
				m_ColInfo.Width = -1;
				nudWidthColumns.Value = GridGetCurrentColAutoWidth();
				nudWidthColumns.BackColor = SystemColors.Control;
			}
			else
			{
				// When loading, the column's current width is shown; when the user switches auto
				// off, the measured auto width is the starting value instead.
				m_ColInfo.Width =
					bLoad ? GridGetCurrentColWidth() : GridGetCurrentColAutoWidth();

				nudWidthColumns.Value = m_ColInfo.Width;
				nudWidthColumns.BackColor = SystemColors.Window;
			}
			// The spinner is enabled only when auto width is off.
			nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudWidthColumns, !chbxAutoWidth.Checked);
		}

		/// <summary>
		/// Recomputes the width and clears the pending reset to defaults so that Apply writes the
		/// new width.
		/// </summary>
		private void chbxAutoWidth_CheckedChanged(object sender, System.EventArgs e)
		{
            if (m_bLoading) return;
			ResetAutoWidthEnabled(false);
			SetDefault(false);
		}

		/// <summary>
		/// Also wired to the spinner's Leave event so that a typed value is taken when focus moves
		/// away.
		/// </summary>
		private void nudWidthColumns_ValueChanged(object sender, System.EventArgs e)
		{
            if (m_bLoading) return;
			if (chbxAutoWidth.Checked)
				m_ColInfo.Width = -1;
			else
				m_ColInfo.Width = (int)nudWidthColumns.Value;

			SetDefault(false);
		}

		/// <summary>
		/// Forwards to the value handler with no sender or arguments.
		/// </summary>
		private void nudWidthColumns_Leave(object sender, System.EventArgs e)
		{
			nudWidthColumns_ValueChanged(null, null);
		}
		/// <summary>
		/// Changes the digits through the format control and applies at once, only while the number
		/// panel is enabled.
		/// </summary>
		public void RazradLess()
		{
			if (pnlNumber.Enabled)
			{
				nmFormat.RazradLess();
				pbApply_Click(null, null);
			}
		}
		public void RazradMore()
		{
			if (pnlNumber.Enabled)
			{
				nmFormat.RazradMore();
				pbApply_Click(null, null);
			}
		}
		// Горизонтальное выравнивание
		private void cbHorizontal_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (m_bLoading) return;
			nmGridAlingnment nmgaOld = 0;

			// Both combos are read relative to their offsets; position 0 (the "<Default>" entry)
			// becomes center vertically and right horizontally. For example, offset 0 with
			// vertical index 0 and horizontal index 2 gives eCenter | eMiddle.
			int iVAli = cbVertical.SelectedIndex - _iIndexFromV;
			switch (iVAli)
			{
				case 0:
					nmgaOld |= nmGridAlingnment.eCenter;
					break;
				case 1:
					nmgaOld |= nmGridAlingnment.eTop;
					break;
				case 2:
					nmgaOld |= nmGridAlingnment.eCenter;
					break;
				case 3:
					nmgaOld |= nmGridAlingnment.eBottom;
					break;
			}

			switch (cbHorizontal.SelectedIndex - _iIndexFromH)
			{
				case 0:
					nmgaOld |= nmGridAlingnment.eRight;
					break;
				case 1:
					nmgaOld |= nmGridAlingnment.eLeft;
					break;
				case 2:
					nmgaOld |= nmGridAlingnment.eMiddle;
					break;
				case 3:
					nmgaOld |= nmGridAlingnment.eRight;
					break;
			}

			// Stored in m_ColInfo for UpdateControls, while Apply builds each column's alignment
			// through SetAligment from the combo indexes.
			m_ColInfo.TextAlign = nmgaOld;
			SetDefault(false);
		}
		/// <summary>
		/// Forwards to the horizontal handler, which rebuilds both axes and shares its m_bLoading
		/// guard.
		/// </summary>
		private void cbVertical_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cbHorizontal_SelectedIndexChanged(null, null);
		}
		/// <summary>
		/// A column counts as default only when its colors match the grid's, its font is the same
		/// object as GridFont (Font has no == operator, so != compares references), its TextAlign
		/// is 0, its format is exactly "G" and its width is -1.
		/// </summary>
		private bool GetDefaultFromColSettings(nmGridCtl targetGrid, nmGridColumnInfo colInfo)
		{
			//Default color settings
			if (colInfo.ForeColor != (targetGrid == null ? SystemColors.ControlText : targetGrid.ForeColor))
				return false;
			if (colInfo.BackColor != (targetGrid == null ? SystemColors.Control : targetGrid.GridBackColor))
				return false;
			if (colInfo.Font != targetGrid.GridFont)
				return false;

			//Default alignment
			if (colInfo.TextAlign != 0)
				return false;

			//Default format
			if (colInfo.Format != "G")
				return false;

			//Default width
			if (colInfo.Width != -1)
				return false;

			return true;
		}

		/// <summary>
		/// SetDefault(false) only clears the flags, which every edit handler relies on;
		/// SetDefault(true) also loads the default values into the dialog without touching the
		/// grid.
		/// </summary>
		protected void SetDefault(bool bDefault)
		{
			m_ColInfo.Default = bDefault;
            m_bSetAllToDef = bDefault;
			if (bDefault)
			{

                // Set while defaults are written to the controls so the guarded handlers do not
                // clear the flag again; exceptions are swallowed and the flag is then reset.
                m_bLoading = true;
				// Попробуем двигать по реальной колонке
				try
				{
                    m_ColInfo.ForeColor = m_grd == null ? SystemColors.ControlText : m_grd.ForeColor;
                    m_ColInfo.BackColor = m_grd == null ? SystemColors.Control : m_grd.GridBackColor;
                    m_ColInfo.Font = m_grd.GridFont;

					m_ColInfo.TextAlign = 0;
					
					// A current "G" format in any case is kept; any other format becomes
					// m_sDefFrmt.
					if (m_sFormat.ToUpper() != "G")
						m_sFormat = m_sDefFrmt;
					m_ColInfo.Width = -1;
					// Its handler returns early because m_bLoading is set, whereas the decimals
					// box below has no guard and updates m_ColInfo and nmFormat.
					chbxAutoWidth.Checked = true;
					chxDecimalsForColWidth.Checked = true;
					UpdateControls();


					// The font control takes the grid's Font and GridForeColor, while m_ColInfo
					// above took GridFont and ForeColor.
					nmFontCtlr.FontValue = m_grd.Font;
					nmFontCtlr.FontForeColor = m_grd.GridForeColor;

					nmColorCtrl.ColorValue = m_ColInfo.BackColor;
					nmColorCtrl.ColorDefault = m_grd.GridBackColor;

					UpdateNumberPreview();

				}
				catch { }
                m_bLoading = false;
			}
		}

		/// <summary>
		/// Takes the new format, refreshes the sample and clears the pending reset to defaults.
		/// </summary>
		private void nmFormat_AfterFormatChanged(object sender, string sFormatNewValue, string sPreviewText)
		{
            if (m_bLoading) return;

			m_sFormat = sFormatNewValue;
            UpdateNumberPreview();
			SetDefault(false);
		}

		/// <summary>
		/// Not guarded by m_bLoading; a null font keeps the previous font, but the fore color is
		/// always taken.
		/// </summary>
		private void nmFontCtlr_AfterFontSelected(object sender, Font fFontValue, Color cFontForeColor)
		{
			if (fFontValue != null)
				m_ColInfo.Font = (Font)fFontValue;
			m_ColInfo.ForeColor = cFontForeColor;

			SetDefault(false);
		}

		/// <summary>
		/// Marking the color as identical makes Apply write it to every selected column, even when
		/// they differed before.
		/// </summary>
		private void nmColorCtrl_AfterColorSelected(object sender, Color NewBackColor)
		{
			m_ColInfo.BackColor = NewBackColor;
			nmFontCtlr.FontBackColor = NewBackColor;

			m_bColorIdentical = true;

			SetDefault(false);
		}

		/// <summary>
		/// F1 with no modifier key opens the tab control's help topic and marks the key as handled.
		/// </summary>
		private void tabControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1 && (e.Modifiers == 0))
			{
				e.Handled = true;
				Help.ShowHelp(null, helpProvider.HelpNamespace, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_TabControl_tabControl1_helpProvider_HelpKeyword);				
			}
		}
		/// <summary>
		/// Setting this raises the check box handler when the value changes, which keeps nmFormat
		/// and m_ColInfo in step.
		/// </summary>
		public bool isDecimalsByColumnWidth
		{
			get { return chxDecimalsForColWidth.Checked; }
			set { chxDecimalsForColWidth.Checked = value; }
		}
		/// <summary>
		/// Keeps nmFormat.DecimalPlacesEnabled opposite to the check box and stores the choice in
		/// m_ColInfo. It returns early only when both already agree, for example when the box is
		/// checked, m_ColInfo holds true and decimal places are disabled.
		/// </summary>
		private void chxDecimalsForColWidth_CheckedChanged(object sender, EventArgs e)
		{
			if (m_ColInfo.DecimalsByColumnWidth == chxDecimalsForColWidth.Checked
				&& nmFormat.DecimalPlacesEnabled != chxDecimalsForColWidth.Checked)
				return;
			nmFormat.DecimalPlacesEnabled = !chxDecimalsForColWidth.Checked;
			m_ColInfo.DecimalsByColumnWidth = chxDecimalsForColWidth.Checked;
		}
	}
}
