/*
 * Dialog that edits the display settings of the selected columns of an nmGridCtl and writes them
 * back to that grid and to any further grids. The settings are number format, text alignment,
 * width, font and fore colour, and back colour. UpdateFromGrid reads the grid's selection and
 * copies the first selected column into m_ColInfo as the working state. It then checks which
 * settings agree across the selection and loads the controls, with m_bLoading holding off the
 * guarded change handlers meanwhile. Each handler stages its edit in m_ColInfo or m_sFormat and
 * calls SetDefault(false), while the Default button stages a reset through SetDefault(true). Apply
 * maps the visible selection to column array indices, merges the staged values into those columns
 * of the main grid and of each grid in CommonFormatGrid, and reloads the dialog from the main
 * grid.
 */
namespace nmGrid
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Collections.Generic;
    using nmWinControls;
    


	/// <summary>
	/// Summary description for GridColumnsPP2.
	/// </summary>
	public class nmGridColumnsPP2 : nmWinControls.nmForm
	{
        #region Private/Protected Fields
        /// <summary>
        /// Grid whose selected columns the dialog reads and edits; only the grid constructor
        /// assigns it, and most methods dereference it.
        /// </summary>
        protected nmGridCtl m_grd;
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
        private Panel pnlWidth;
        private NumericUpDown nudWidthColumns;
        /// <summary>
        /// Working state taken from the first selected column by UpdateFromGrid; handlers stage
        /// edits in it, and Apply copies its back colour, width and decimals flag to each column.
        /// </summary>
        protected nmShared.nmGridColumnInfo m_ColInfo = new nmShared.nmGridColumnInfo(true);
        /// <summary>
        /// Visible column range of the grid selection at the last UpdateFromGrid;
        /// ColSelStart..ColSelEnd are inclusive visible indices, mapped through
        /// ArrFromVisibleColIndex before any ColumnArr access.
        /// </summary>
        protected nmShared.nmGridSelectionRect m_ColSelection = new nmShared.nmGridSelectionRect();
        private CheckBox cbToAllResultGrid;
        /// <summary>
        /// Number formatted into lblSample to preview the staged format.
        /// </summary>
        private const double cdblTestVal=125.0;
        /// <summary>
        /// Format restored by the Default button; UpdateFromGrid takes it from the grid's
        /// FormatsArr entry for the first selected column, or from that column's own Format when
        /// the entry is null or cannot be read.
        /// </summary>
        private string m_sDefFrmt = "F0";
        /// <summary>
        /// Extra grids that receive the same changes on apply, at the same array column indices as
        /// the main grid.
        /// </summary>
        private List<nmGridCtl> _commonFormatGrid = new List<nmGridCtl>();
        private CheckBox chxDecimalsForColWidth;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// True after the Default button until any edit handler calls SetDefault(false); while set,
        /// Apply_InternalColumn resets columns instead of merging staged values.
        /// </summary>
        private bool m_bSetAllToDef;
        private bool m_bFormatIdentical;
        /// <summary>
        /// Whether the staged back colour is written on apply: true when all selected columns share
        /// one back colour or the user picked a colour.
        /// </summary>
        private bool m_bColorIdentical;
        private CheckState m_csoldState;
        /// <summary>
        /// Staged number format, which may be partial: only a letter, only digits, or empty when
        /// the selection disagrees on both; SetFormat fills the missing part from each column's own
        /// format.
        /// </summary>
        private string m_sFormat = "";
        /// <summary>
        /// Combo offset: 0 while cbHorizontal still has its leading keep item, -1 after
        /// UpdateFromGrid removes it, so SelectedIndex - _iIndexFromH gives the position in the
        /// four-item layout.
        /// </summary>
        private int _iIndexFromH;
        /// <summary>
        /// Same offset for cbVertical.
        /// </summary>
        private int _iIndexFromV;
        /// <summary>
        /// Set while controls are filled programmatically; guarded handlers and UpdateFromGrid
        /// return early while it is true, so loading stages no edits.
        /// </summary>
        private bool m_bLoading;
        #endregion

        #region Init Form
        /// <summary>
        /// Builds the controls without a grid; m_grd stays null and nothing is loaded.
        /// </summary>
        public nmGridColumnsPP2()
        {
            InitializeComponent();
            InitializeComponentManual();
            InitTextValuesnmGridnmGridColumnsPP2();  /* »нициализаци€ локализуемых заголовков  */
            InitHelpTextValuesnmGridnmGridColumnsPP2();               /* »нициализаци€ hlp текст€   */
        }

        /// <summary>
        /// The combos must hold their four localized items before UpdateFromGrid runs, since it may
        /// remove the first item; an empty selection makes UpdateFromGrid throw out of this
        /// constructor.
        /// </summary>
        public nmGridColumnsPP2(nmGridCtl grd)
        {
            InitializeComponent();
            InitializeComponentManual();
            InitTextValuesnmGridnmGridColumnsPP2();  /* »нициализаци€ локализуемых заголовков  */
            InitHelpTextValuesnmGridnmGridColumnsPP2();               /* »нициализаци€ hlp текст€   */
            m_grd = grd;
            UpdateFromGrid();
        }

        /// <summary>
        /// Only removes the fill tab; the apply logic for back colour is unchanged.
        /// </summary>
        public void HideBackColorPage()
        {
            this.tabControl1.TabPages.Remove(this.tpPatterns);
        }
        
        //заполнение св-вами соответствующих компонентов формы
        void InitHelpTextValuesnmGridnmGridColumnsPP2()
        {
            // Points help at the current language's file, replacing the file name set in
            // InitializeComponent, then attaches string, topic navigator and keyword per control.
            this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

            this.helpProvider.SetHelpString(cbVertical, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_ComboBox_cbVertical_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(cbVertical, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(cbVertical, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_ComboBox_cbVertical_helpProvider_HelpKeyword);
            
            this.helpProvider.SetHelpString(cbHorizontal, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_ComboBox_cbHorizontal_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(cbHorizontal, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(cbHorizontal, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_ComboBox_cbHorizontal_helpProvider_HelpKeyword);

            this.helpProvider.SetHelpString(pbApply, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbApply_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(pbApply, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(pbApply, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbApply_helpProvider_HelpKeyword);
            
            this.helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbCancel_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(pbCancel, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbCancel_helpProvider_HelpKeyword);
            
            this.helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbOk_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(pbOk, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbOk_helpProvider_HelpKeyword);
            
            this.helpProvider.SetHelpString(pbDefault, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbDefault_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(pbDefault, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(pbDefault, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Button_pbDefault_helpProvider_HelpKeyword);
            
            this.helpProvider.SetHelpString(chbxAutoWidth, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(chbxAutoWidth, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(chbxAutoWidth, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_helpProvider_HelpKeyword);
            
            this.helpProvider.SetHelpString(lblSample, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Label_lblSample_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(lblSample, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(lblSample, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_Label_lblSample_helpProvider_HelpKeyword);

            this.helpProvider.SetHelpString(nudWidthColumns, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_NumericUpDown_nudWidthColumns_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(nudWidthColumns, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(nudWidthColumns, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_NumericUpDown_nudWidthColumns_helpProvider_HelpKeyword);

            this.helpProvider.SetHelpString(chxDecimalsForColWidth, nmMUI.nmMUISupportHelp.nmWinControls_nmFormatCtrl_CheckBox_chxDecimalsForColWidth_helpProvider_HelpString);
            
            // The three composite controls take their keyword through their own
            // SetHelpProviderKeyword, all with the same keyword here.
            this.nmFormat.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword);
            this.nmFontCtlr.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword);
            this.nmColorCtrl.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword); 
        }
        /// <summary>
        /// Replaces the designer's combo items with localized ones; each combo keeps four items,
        /// and index 0 is the keep-current entry that UpdateFromGrid may remove and SetAligment
        /// treats specially.
        /// </summary>
        private void InitializeComponentManual()
        {
            this.cbVertical.Items.Clear();
            this.cbVertical.Items.AddRange(new object[]{nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbVertical_Item0,
nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbVertical_Item1,
nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbVertical_Item2,
nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbVertical_Item3});
            this.cbHorizontal.Items.Clear();
            this.cbHorizontal.Items.AddRange(new object[]{nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbHorizontal_Item0,
nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbHorizontal_Item1,
nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbHorizontal_Item2,
nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_cbHorizontal_Item3});
        }
        //заполнение св-вами соответствующих компонентов формы
        void InitTextValuesnmGridnmGridColumnsPP2()
        {
            /* nmGridColumnsPP2 FormLocalizationSettings */
            //nmMUISupportForm
            this.Text                     = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Text;

            this.tpNumber.Text                     = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_TabPage_tpNumber_Text;
            this.gbTextAlignment.Text              = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_GroupBox_gbTextAlignment_Text;
            this.lblVertical.Text                  = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Label_lblVertical_Text;
            this.lblHorizontal.Text                = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Label_lblHorizontal_Text;
            this.pbApply.Text                      = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Button_pbApply_Text;
            this.pbCancel.Text                     = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Button_pbCancel_Text;
            this.pbOk.Text                         = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Button_pbOk_Text;
            this.pbDefault.Text                    = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Button_pbDefault_Text;

            this.tpWidth.Text                      = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_TabPage_tpWidth_Text;
            this.tpFont.Text                       = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_TabPage_tpFont_Text;
            this.tpPatterns.Text                   = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_TabPage_tpPatterns_Text;
            this.lblWidthColumns.Text              = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Label_lblWidthColumns_Text;
            this.chbxAutoWidth.Text                = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_Text;
            this.gbSample.Text                     = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_GroupBox_gbSample_Text;
            this.lblSample.Text                    = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_Label_lblSample_Text;

            // The check box is shown only once CommonFormatGrid receives a non-empty list.
            this.cbToAllResultGrid.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridColumnsPP2_CheckBox_cbToAllResultGrid_Text;

            this.chxDecimalsForColWidth.Text       = nmMUI.nmMUISupportForm.nmWinControls_nmFormatCtrl_CheckBox_chxDecimalsForColWidth_Text;


        }
        #endregion

        #region Methods
        /// <summary>
        /// Clean up any resources being used.
		/// </summary>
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

        /// <summary>
        /// Designer layout; many captions, combo items and help texts set here are overwritten by
        /// the constructors' later calls. nudWidthColumns has its ValueChanged handler attached to
        /// Leave as well, so leaving the box commits the width again.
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
            this.tabControl1.Location = new System.Drawing.Point(10, 9);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.helpProvider.SetShowHelp(this.tabControl1, false);
            this.tabControl1.Size = new System.Drawing.Size(512, 323);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
            // 
            // tpNumber
            // 
            this.tpNumber.Controls.Add(this.pnlNumber);
            this.tpNumber.Controls.Add(this.gbTextAlignment);
            this.tpNumber.Location = new System.Drawing.Point(4, 25);
            this.tpNumber.Name = "tpNumber";
            this.helpProvider.SetShowHelp(this.tpNumber, false);
            this.tpNumber.Size = new System.Drawing.Size(504, 294);
            this.tpNumber.TabIndex = 0;
            this.tpNumber.Text = "7";
            // 
            // pnlNumber
            // 
            this.pnlNumber.Controls.Add(this.chxDecimalsForColWidth);
            this.pnlNumber.Controls.Add(this.gbSample);
            this.pnlNumber.Controls.Add(this.nmFormat);
            this.pnlNumber.Location = new System.Drawing.Point(10, 8);
            this.pnlNumber.Name = "pnlNumber";
            this.helpProvider.SetShowHelp(this.pnlNumber, false);
            this.pnlNumber.Size = new System.Drawing.Size(488, 127);
            this.pnlNumber.TabIndex = 12;
            // 
            // chxDecimalsForColWidth
            // 
            this.chxDecimalsForColWidth.AutoSize = true;
            this.chxDecimalsForColWidth.Location = new System.Drawing.Point(251, 42);
            this.chxDecimalsForColWidth.Name = "chxDecimalsForColWidth";
            this.chxDecimalsForColWidth.Size = new System.Drawing.Size(159, 21);
            this.chxDecimalsForColWidth.TabIndex = 22;
            this.chxDecimalsForColWidth.Text = "по ширине колонки";
            this.chxDecimalsForColWidth.UseVisualStyleBackColor = true;
            this.chxDecimalsForColWidth.CheckedChanged += new System.EventHandler(this.chxDecimalsForColWidth_CheckedChanged);
            // 
            // gbSample
            // 
            this.gbSample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSample.Controls.Add(this.lblSample);
            this.gbSample.Location = new System.Drawing.Point(251, 73);
            this.gbSample.Name = "gbSample";
            this.helpProvider.SetShowHelp(this.gbSample, false);
            this.gbSample.Size = new System.Drawing.Size(227, 49);
            this.gbSample.TabIndex = 13;
            this.gbSample.TabStop = false;
            this.gbSample.Text = "Sample";
            // 
            // lblSample
            // 
            this.helpProvider.SetHelpKeyword(this.lblSample, "Tabl_and_graphics/Table/Format_cells.htm");
            this.helpProvider.SetHelpNavigator(this.lblSample, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lblSample, "Отображение вида выбранного числового формата. ");
            this.lblSample.Location = new System.Drawing.Point(19, 18);
            this.lblSample.Name = "lblSample";
            this.helpProvider.SetShowHelp(this.lblSample, true);
            this.lblSample.Size = new System.Drawing.Size(173, 19);
            this.lblSample.TabIndex = 0;
            this.lblSample.Text = "125.00";
            // 
            // nmFormat
            // 
            this.nmFormat.DecimalPlacesEnabled = true;
            this.nmFormat.FormatString = "F0";
            this.nmFormat.Location = new System.Drawing.Point(4, 3);
            this.nmFormat.Name = "nmFormat";
            this.helpProvider.SetShowHelp(this.nmFormat, false);
            this.nmFormat.Size = new System.Drawing.Size(474, 84);
            this.nmFormat.TabIndex = 14;
            this.nmFormat.AfterFormatChanged += new nmWinControls.nmEventHandlerAfterFormatChanged(this.nmFormat_AfterFormatChanged);
            // 
            // gbTextAlignment
            // 
            this.gbTextAlignment.Controls.Add(this.cbVertical);
            this.gbTextAlignment.Controls.Add(this.cbHorizontal);
            this.gbTextAlignment.Controls.Add(this.lblVertical);
            this.gbTextAlignment.Controls.Add(this.lblHorizontal);
            this.gbTextAlignment.Location = new System.Drawing.Point(10, 137);
            this.gbTextAlignment.Name = "gbTextAlignment";
            this.helpProvider.SetShowHelp(this.gbTextAlignment, false);
            this.gbTextAlignment.Size = new System.Drawing.Size(488, 149);
            this.gbTextAlignment.TabIndex = 11;
            this.gbTextAlignment.TabStop = false;
            this.gbTextAlignment.Text = "Выравнивание";
            // 
            // cbVertical
            // 
            this.cbVertical.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpKeyword(this.cbVertical, "Tabl_and_graphics/Table/Format_cells.htm");
            this.helpProvider.SetHelpNavigator(this.cbVertical, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.cbVertical, "Выбор горизонтального выравнивания текста в ячейках по левому краю ячеек, по цент" +
                    "ру или по правому краю.");
            this.cbVertical.Items.AddRange(new object[] {
            "<Default>",
            "по верхнему краю",
            "по центру",
            "по нижнему краю"});
            this.cbVertical.Location = new System.Drawing.Point(19, 102);
            this.cbVertical.Name = "cbVertical";
            this.helpProvider.SetShowHelp(this.cbVertical, true);
            this.cbVertical.Size = new System.Drawing.Size(135, 24);
            this.cbVertical.TabIndex = 3;
            this.cbVertical.SelectedIndexChanged += new System.EventHandler(this.cbVertical_SelectedIndexChanged);
            // 
            // cbHorizontal
            // 
            this.cbHorizontal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpKeyword(this.cbHorizontal, "Tabl_and_graphics/Table/Format_cells.htm");
            this.helpProvider.SetHelpNavigator(this.cbHorizontal, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.cbHorizontal, "Выбор вертикального выравнивания текста в ячейках по верхней границе ячеек, по се" +
                    "редине или по нижней границе.");
            this.cbHorizontal.Items.AddRange(new object[] {
            "<Default>",
            "по левому краю",
            "по центру",
            "по правому краю"});
            this.cbHorizontal.Location = new System.Drawing.Point(19, 46);
            this.cbHorizontal.Name = "cbHorizontal";
            this.helpProvider.SetShowHelp(this.cbHorizontal, true);
            this.cbHorizontal.Size = new System.Drawing.Size(135, 24);
            this.cbHorizontal.TabIndex = 2;
            this.cbHorizontal.SelectedIndexChanged += new System.EventHandler(this.cbHorizontal_SelectedIndexChanged);
            // 
            // lblVertical
            // 
            this.lblVertical.Location = new System.Drawing.Point(19, 83);
            this.lblVertical.Name = "lblVertical";
            this.helpProvider.SetShowHelp(this.lblVertical, false);
            this.lblVertical.Size = new System.Drawing.Size(135, 19);
            this.lblVertical.TabIndex = 1;
            this.lblVertical.Text = "по вертикали:";
            // 
            // lblHorizontal
            // 
            this.lblHorizontal.Location = new System.Drawing.Point(19, 28);
            this.lblHorizontal.Name = "lblHorizontal";
            this.helpProvider.SetShowHelp(this.lblHorizontal, false);
            this.lblHorizontal.Size = new System.Drawing.Size(135, 18);
            this.lblHorizontal.TabIndex = 0;
            this.lblHorizontal.Text = "по горизонтали:";
            // 
            // tpWidth
            // 
            this.tpWidth.Controls.Add(this.pnlWidth);
            this.tpWidth.Location = new System.Drawing.Point(4, 25);
            this.tpWidth.Name = "tpWidth";
            this.helpProvider.SetShowHelp(this.tpWidth, false);
            this.tpWidth.Size = new System.Drawing.Size(504, 294);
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
            this.helpProvider.SetShowHelp(this.pnlWidth, false);
            this.pnlWidth.Size = new System.Drawing.Size(504, 294);
            this.pnlWidth.TabIndex = 3;
            // 
            // lblWidthColumns
            // 
            this.lblWidthColumns.Location = new System.Drawing.Point(18, 23);
            this.lblWidthColumns.Name = "lblWidthColumns";
            this.helpProvider.SetShowHelp(this.lblWidthColumns, false);
            this.lblWidthColumns.Size = new System.Drawing.Size(131, 19);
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
            this.chbxAutoWidth.Location = new System.Drawing.Point(29, 55);
            this.chbxAutoWidth.Name = "chbxAutoWidth";
            this.helpProvider.SetShowHelp(this.chbxAutoWidth, true);
            this.chbxAutoWidth.Size = new System.Drawing.Size(251, 19);
            this.chbxAutoWidth.TabIndex = 0;
            this.chbxAutoWidth.Text = "Авто";
            this.chbxAutoWidth.CheckedChanged += new System.EventHandler(this.chbxAutoWidth_CheckedChanged);
            // 
            // nudWidthColumns
            // 
            this.helpProvider.SetHelpKeyword(this.nudWidthColumns, "Tabl_and_graphics/Table/Format_cells.htm");
            this.helpProvider.SetHelpNavigator(this.nudWidthColumns, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.nudWidthColumns, "Ширина выделенного столбца. По умолчанию ширина столбцов определяется автоматич" +
                    "ески.");
            this.nudWidthColumns.Location = new System.Drawing.Point(163, 28);
            this.nudWidthColumns.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudWidthColumns.Name = "nudWidthColumns";
            this.helpProvider.SetShowHelp(this.nudWidthColumns, true);
            this.nudWidthColumns.Size = new System.Drawing.Size(115, 22);
            this.nudWidthColumns.TabIndex = 2;
            this.nudWidthColumns.ValueChanged += new System.EventHandler(this.nudWidthColumns_ValueChanged);
            this.nudWidthColumns.Leave += new System.EventHandler(this.nudWidthColumns_ValueChanged);
            // 
            // tpFont
            // 
            this.tpFont.Controls.Add(this.nmFontCtlr);
            this.tpFont.Location = new System.Drawing.Point(4, 25);
            this.tpFont.Name = "tpFont";
            this.helpProvider.SetShowHelp(this.tpFont, false);
            this.tpFont.Size = new System.Drawing.Size(504, 294);
            this.tpFont.TabIndex = 2;
            this.tpFont.Text = "Шрифт";
            // 
            // nmFontCtlr
            // 
            this.nmFontCtlr.FontBackColor = System.Drawing.Color.Empty;
            this.nmFontCtlr.FontForeColor = System.Drawing.SystemColors.Control;
            this.nmFontCtlr.FontValue = new System.Drawing.Font("Agency FB", 10F);
            this.nmFontCtlr.Location = new System.Drawing.Point(10, 9);
            this.nmFontCtlr.Name = "nmFontCtlr";
            this.nmFontCtlr.Preview = true;
            this.nmFontCtlr.Settings = nmFontCtrlSetting1;
            this.helpProvider.SetShowHelp(this.nmFontCtlr, false);
            this.nmFontCtlr.Size = new System.Drawing.Size(488, 277);
            this.nmFontCtlr.TabIndex = 0;
            this.nmFontCtlr.AfterFontSelected += new nmWinControls.nmEventHandlerAfterFontSelected(this.nmFontCtlr_AfterFontSelected);
            // 
            // tpPatterns
            // 
            this.tpPatterns.Controls.Add(this.nmColorCtrl);
            this.tpPatterns.Location = new System.Drawing.Point(4, 25);
            this.tpPatterns.Name = "tpPatterns";
            this.helpProvider.SetShowHelp(this.tpPatterns, false);
            this.tpPatterns.Size = new System.Drawing.Size(504, 294);
            this.tpPatterns.TabIndex = 3;
            this.tpPatterns.Text = "Заливка";
            // 
            // nmColorCtrl
            // 
            this.nmColorCtrl.ColorDefault = System.Drawing.Color.Empty;
            this.nmColorCtrl.ColorValue = System.Drawing.Color.Empty;
            this.nmColorCtrl.Location = new System.Drawing.Point(10, 9);
            this.nmColorCtrl.Name = "nmColorCtrl";
            this.nmColorCtrl.ShowColumnGroupBox = false;
            this.helpProvider.SetShowHelp(this.nmColorCtrl, false);
            this.nmColorCtrl.Size = new System.Drawing.Size(488, 277);
            this.nmColorCtrl.TabIndex = 0;
            this.nmColorCtrl.AfterColorSelected += new nmWinControls.nmEventHandlerAfterColorSelected(this.nmColorCtrl_AfterColorSelected);
            // 
            // pbApply
            // 
            this.helpProvider.SetHelpKeyword(this.pbApply, "Tabl_and_graphics/Table/Format_cells.htm");
            this.helpProvider.SetHelpNavigator(this.pbApply, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbApply, "Сохранение всех измененных значений параметров, не закрывая диалогового окна.");
            this.pbApply.Location = new System.Drawing.Point(317, 342);
            this.pbApply.Name = "pbApply";
            this.helpProvider.SetShowHelp(this.pbApply, true);
            this.pbApply.Size = new System.Drawing.Size(96, 27);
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
            this.pbCancel.Location = new System.Drawing.Point(421, 342);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(96, 27);
            this.pbCancel.TabIndex = 23;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // pbOk
            // 
            this.helpProvider.SetHelpKeyword(this.pbOk, "Tabl_and_graphics/Table/Format_cells.htm");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(214, 342);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(96, 27);
            this.pbOk.TabIndex = 22;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbDefault
            // 
            this.helpProvider.SetHelpKeyword(this.pbDefault, "Tabl_and_graphics/Table/Format_cells.htm");
            this.helpProvider.SetHelpNavigator(this.pbDefault, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbDefault, "Восстановление встроенных настроек формата ячеек. ");
            this.pbDefault.Location = new System.Drawing.Point(8, 342);
            this.pbDefault.Name = "pbDefault";
            this.helpProvider.SetShowHelp(this.pbDefault, true);
            this.pbDefault.Size = new System.Drawing.Size(116, 27);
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
            // nmGridColumnsPP2
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(523, 373);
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
		/// <summary>
		/// Applies first; setting DialogResult then closes the modal dialog with OK, and since
		/// apply swallows its errors the dialog closes either way.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			pbApply_Click(null, null);
			DialogResult = DialogResult.OK;
		}
        
        /// <summary>
        /// Decides whether a column's number format may be edited: false for null input, for
        /// columns with any of the listed protocol and result captions, and for a general format
        /// "g" in any case; true otherwise. Example: "G" gives false, "F2" gives true.
        /// </summary>
        private bool IsChangedFormat(nmGridCtl targetGrid, nmShared.nmGridColumnInfo colInfo)
        {
            if (colInfo == null || targetGrid == null || targetGrid.ColumnArr == null)
                return false;

            if (colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlTask || colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlTime || colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlNiter || colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlNcall || colInfo.Caption == nmMUI.nmMUISupport.nmProtocolCtlNo || colInfo.Caption == nmMUI.nmMUISupport.nmResultCtlParetoGridUpdateNcall ||
                colInfo.Caption == nmMUI.nmMUISupport.nmResultCtlHistoryGridUpdateNcall || colInfo.Caption == nmMUI.nmMUISupport.nmResultCtlObjImprGridUpdateNcall)
                return false;

            if (colInfo.Format.ToLower() == "g")
                return false;

            try
            {
                string sFormat = targetGrid.FormatsArr[colInfo.Index];
            }
            catch { }
            return true;
        }

        /// <summary>
        /// Setting a non-empty list shows cbToAllResultGrid, and a later empty or null list does
        /// not hide it again; the apply path reads the list directly and does not consult the check
        /// box.
        /// </summary>
        public List<nmGridCtl> CommonFormatGrid
        {
            get
            { return _commonFormatGrid; }
            set
            { 
                _commonFormatGrid = value;
                if (_commonFormatGrid != null && _commonFormatGrid.Count > 0)
                {
                    cbToAllResultGrid.Visible = true;
                }
            }
        }

        /// <summary>
        /// Writes the staged settings into array column iColumnIndex of targetGrid and
        /// re-initialises it once at the end.
        /// </summary>
        private void Apply_InternalColumn(nmGridCtl targetGrid, int iColumnIndex)
        {
            int i = iColumnIndex;
            if (this.m_bSetAllToDef)
            {
                // Reset branch: a column with a non-editable format is initialised once with
                // Default set, then Default is cleared and its saved format put back before the
                // final InitGridCol; other columns just get Default set.
                if (IsChangedFormat(targetGrid, targetGrid.ColumnArr[i]) == false)
                {
                    string sFormat = targetGrid.ColumnArr[i].Format;
                    targetGrid.ColumnArr[i].Default = true;
                    targetGrid.InitGridCol(i);
                    targetGrid.ColumnArr[i].Default = false;
                    targetGrid.ColumnArr[i].Format = sFormat;
                }
                else
                {
                    targetGrid.ColumnArr[i].Default = true;
                }
            }
            else
            {
                // Back colour is written only when the selection agreed on one or the user chose
                // one; otherwise each column keeps its own.
                if (m_bColorIdentical)
                    targetGrid.ColumnArr[i].BackColor = m_ColInfo.BackColor;

                // Font and fore colour are each passed through the font control's settings
                // together with the column's current value.
                targetGrid.ColumnArr[i].Font = nmFontCtlr.Settings.MixFontWithCurFntSettngs(targetGrid.ColumnArr[i].Font);

                targetGrid.ColumnArr[i].ForeColor = nmFontCtlr.Settings.MixColorWithCurColorSettngs(targetGrid.ColumnArr[i].ForeColor);
                // The staged, possibly partial format is merged only into columns whose format is
                // editable.
                if (IsChangedFormat(targetGrid, targetGrid.ColumnArr[i]) != false)
                {
                    targetGrid.ColumnArr[i].Format = SetFormat(targetGrid.ColumnArr[i].Format);
                }

                targetGrid.ColumnArr[i].TextAlign = SetAligment(targetGrid.ColumnArr[i].TextAlign);

                // Indeterminate means the widths differed and the user left them, so they stay;
                // otherwise the staged width is written, -1 meaning auto.
                if (chbxAutoWidth.CheckState != CheckState.Indeterminate)
                {
                    targetGrid.ColumnArr[i].Width = m_ColInfo.Width;
                }

                targetGrid.ColumnArr[i].DecimalsByColumnWidth = m_ColInfo.DecimalsByColumnWidth;


                // The Default flag is recomputed: true only if the column now equals the grid's
                // own defaults.
                targetGrid.ColumnArr[i].Default = GetDefaultFromColSettings(targetGrid, targetGrid.ColumnArr[i]);
            }
            targetGrid.InitGridCol(i);
        }

        /// <summary>
        /// One array index per visible column from ColSelStart to ColSelEnd, in order, all resolved
        /// against the main grid.
        /// </summary>
        private List<int> GetRealColIndexFromMainGrid()
        {
            List<int> lstIndex = new List<int>();
            for (int i = m_ColSelection.ColSelStart; i <= m_ColSelection.ColSelEnd; i++)
            {
                lstIndex.Add(m_grd.ArrFromVisibleColIndex(i));
            }
            return lstIndex;
        }
        /// <summary>
        /// Redraw is turned off and the cursor and selection saved because re-initialising and
        /// re-sorting columns can move them; both are restored afterwards. An exception abandons
        /// the rest silently, but Redraw is still restored.
        /// </summary>
        private void Apply_Internal(nmGridCtl targetGrid, List<int> lstColIndex)
        {
            bool bRedraw = targetGrid.Redraw;
            targetGrid.Redraw = false;
            try
            {
                int lOldCol =    targetGrid.Grid.Col;
                int lOldColSel = targetGrid.Grid.ColSel;
                int lOldRow =    targetGrid.Grid.Row;
                int lOldRowSel = targetGrid.Grid.RowSel;

                for (int iCol = 0; iCol < lstColIndex.Count; iCol++)
                {
                    Apply_InternalColumn(targetGrid, lstColIndex[iCol]);
                }

                // Sort and change notification run once after all columns, not per column.
                targetGrid.Resort();
                targetGrid.FireColumnInfoChange();

                targetGrid.Grid.Col = lOldCol;
                targetGrid.Grid.Row = lOldRow;
                targetGrid.Grid.ColSel = lOldColSel;
                targetGrid.Grid.RowSel = lOldRowSel;
                // Reloads the dialog from m_grd, not targetGrid, so after the main grid the staged
                // state is re-read from its updated columns before the extra grids are processed.
                this.UpdateFromGrid();
            }
            catch (Exception)
            {
            }
            targetGrid.Redraw = bRedraw;
        }
        private void pbApply_Click(object sender, System.EventArgs e)
        {
            //1. берем основной грид и применяем к нему все изменени€
            try
            {
                // Indices come from the main grid only and are reused unchanged for each grid in
                // CommonFormatGrid.
                List<int> lstColIndex = GetRealColIndexFromMainGrid();
                Apply_Internal(m_grd, lstColIndex);
                if(_commonFormatGrid != null && _commonFormatGrid.Count > 0)
                {
                    for (int i = 0; i < _commonFormatGrid.Count; i++)
                    {
                        Apply_Internal(_commonFormatGrid[i], lstColIndex);
                    }
                }
                this.UpdateFromGrid();
            }
            catch (Exception)
            {
            }
		}

        /// <summary>
        /// Builds a column's new alignment from the two combos. For each axis, when the combo shows
        /// its keep item (index 0 with offset 0) the column's current bit is kept; otherwise
        /// positions 1, 2, 3 give 8, 16, 32 vertically and 1, 2, 4 horizontally. Example:
        /// _iIndexFromV = -1 and cbVertical index 1 give position 2, so bit 16.
        /// </summary>
        private nmShared.nmGridAlingnment SetAligment(nmShared.nmGridAlingnment nmgaOldAlign)
        {
            // The current bit is searched in the order 8, 16, 32; if none is set the value stays 0
            // and nothing is kept.
            int nmgaOldAlignValueV = (8 & (int)nmgaOldAlign);
            if (nmgaOldAlignValueV != 0)
            {
                nmgaOldAlignValueV = 8;
            }
            else if ((16 & (int)nmgaOldAlign) != 0)
            {
                nmgaOldAlignValueV = 16;
            }
            else if ((32 & (int)nmgaOldAlign) != 0)
            {
                nmgaOldAlignValueV = 32;
            }


            int nmgaOldAlignValueH = (1 & (int)nmgaOldAlign);
            if (nmgaOldAlignValueH != 0)
            {
                nmgaOldAlignValueH = 1;
            }
            else if ((2 & (int)nmgaOldAlign) != 0)
            {
                nmgaOldAlignValueH = 2;
            }
            else if ((4 & (int)nmgaOldAlign) != 0)
            {
                nmgaOldAlignValueH = 4;
            }

            // Starts empty, so any other bits of the old alignment are dropped.
            nmShared.nmGridAlingnment nmgaAlign = (nmShared.nmGridAlingnment)0;

            if (cbVertical.SelectedIndex == 0 && _iIndexFromV == 0)
                nmgaAlign |= (nmShared.nmGridAlingnment)nmgaOldAlignValueV;

            if (cbHorizontal.SelectedIndex == 0 && _iIndexFromH == 0)
                nmgaAlign |= (nmShared.nmGridAlingnment)nmgaOldAlignValueH;

            	// Vertical
			if ((_iIndexFromV + 1) == cbVertical.SelectedIndex)
				nmgaAlign |= (nmShared.nmGridAlingnment)8;

			if (_iIndexFromV + 2 == cbVertical.SelectedIndex)
				nmgaAlign |= (nmShared.nmGridAlingnment)16;

			if (_iIndexFromV + 3 == cbVertical.SelectedIndex)
				nmgaAlign |= (nmShared.nmGridAlingnment)32;

				// Horizontal
			if (_iIndexFromH + 1 == cbHorizontal.SelectedIndex)
					nmgaAlign |= (nmShared.nmGridAlingnment)1;

			if (_iIndexFromH + 2 == cbHorizontal.SelectedIndex)
					nmgaAlign |= (nmShared.nmGridAlingnment)2;

			if (_iIndexFromH + 3 == cbHorizontal.SelectedIndex)
					nmgaAlign |= (nmShared.nmGridAlingnment)4;

            return nmgaAlign;
		}

		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
        }
        
        /// <summary>
        /// Only stages a reset; nothing reaches the grid until Apply or OK.
        /// </summary>
        private void pbDefault_Click(object sender, System.EventArgs e)
        {
			SetDefault(true);
        }
        
        /// <summary>
        /// Exact, case-sensitive comparison of each selected column's format with the first
        /// column's.
        /// </summary>
        private bool IsFormatIdentical(nmShared.nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
        {
            if (colInfo == null || m_ColSelection == null || m_grd == null || m_grd.ColumnArr == null)
                return false;

            for (int iCol = iColSelStart; iCol <= iColSelEnd; iCol++)
            {
                int iColIndex = m_grd.ArrFromVisibleColIndex(iCol);
                if (m_grd.ColumnArr[iColIndex].Format != colInfo.Format)
                    return false;
            }
            
            return true;
        }

		/// <summary>
		/// Reduces a combined alignment to one horizontal value, taking the first set bit of 1, 2,
		/// 4 in that order, else the column info default. Example: 9 (1|8) gives 1.
		/// </summary>
		private nmShared.nmGridAlingnmentBase GridTextAlingmentToBaseH(nmShared.nmGridAlingnment ga)
		{
			nmShared.nmGridAlingnmentBase nmgab=(nmShared.nmGridAlingnmentBase)0;
			if ((1 & (int)ga) != 0)
                nmgab = (nmShared.nmGridAlingnmentBase)1;
			else if ((2 & (int)ga) != 0)
                nmgab = (nmShared.nmGridAlingnmentBase)2;
			else if ((4 & (int)ga) != 0)
                nmgab = (nmShared.nmGridAlingnmentBase)4;
			else
				nmgab = nmShared.nmGridColumnInfo.nmGridDefaultAlingmentH;
			return nmgab;
		}
        
        
		/// <summary>
		/// Vertical counterpart, checking 8, 16, 32 in that order. Example: 9 gives 8.
		/// </summary>
		private nmShared.nmGridAlingnmentBase GridTextAlingmentToBaseV(nmShared.nmGridAlingnment ga)
		{
			nmShared.nmGridAlingnmentBase nmgab = (nmShared.nmGridAlingnmentBase)0;
			if ((8 & (int)ga) != 0)
				nmgab = (nmShared.nmGridAlingnmentBase)8;
			else if ((16 & (int)ga) != 0)
				nmgab = (nmShared.nmGridAlingnmentBase)16;
			else if ((32 & (int)ga) != 0)
				nmgab = (nmShared.nmGridAlingnmentBase)32;
			else
				nmgab = nmShared.nmGridColumnInfo.nmGridDefaultAlingmentV;
			return nmgab;
		}

        /// <summary>
        /// A column matches when its reduced value shares a bit with the first column's reduced
        /// value; any mismatch returns false.
        /// </summary>
        private bool IsAlignHIdentical(nmShared.nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
        {
            if (colInfo == null || m_ColSelection == null || m_grd == null || m_grd.ColumnArr == null)
                return false;

			nmShared.nmGridAlingnmentBase ga = GridTextAlingmentToBaseH(colInfo.TextAlign);
            
            for (int iCol = iColSelStart; iCol <= iColSelEnd; iCol++)
            {
                int iColIndex = m_grd.ArrFromVisibleColIndex(iCol);
                if ((GridTextAlingmentToBaseH(m_grd.ColumnArr[iColIndex].TextAlign)
					& ga) == 0)
            	    return false;
            }
            
            return true;
        }

        private bool IsAlignVIdentical(nmShared.nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
        {
            if (colInfo == null || m_ColSelection == null || m_grd == null || m_grd.ColumnArr == null)
                return false;

			nmShared.nmGridAlingnmentBase ga = GridTextAlingmentToBaseV(colInfo.TextAlign);
            
            for (int iCol = iColSelStart; iCol <= iColSelEnd; iCol++)
            {
                int iColIndex = m_grd.ArrFromVisibleColIndex(iCol);
                if ((GridTextAlingmentToBaseV(m_grd.ColumnArr[iColIndex].TextAlign)
					& ga) == 0)
            	    return false;
            }
            
            return true;
        }

        /// <summary>
        /// Exact width comparison, where -1 stands for auto width.
        /// </summary>
        private bool IsWidthValueIdentical(nmShared.nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
        {
            if (colInfo == null || m_ColSelection == null || m_grd == null || m_grd.ColumnArr == null)
                return false;

            for (int iCol = iColSelStart; iCol <= iColSelEnd; iCol++)
            {
                int iColIndex = m_grd.ArrFromVisibleColIndex(iCol);
                if (m_grd.ColumnArr[iColIndex].Width != colInfo.Width)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the selection's widths to the Auto check box: Indeterminate when any width differs
        /// from the first, Checked when all are -1, Unchecked when all share a fixed width. Null
        /// inputs give Unchecked.
        /// </summary>
        private CheckState GetWidthMode(nmShared.nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
        {
            if (colInfo == null || m_ColSelection == null || m_grd == null || m_grd.ColumnArr == null)
                return CheckState.Unchecked;

            for (int iCol = iColSelStart; iCol <= iColSelEnd; iCol++)
            {
                int iColIndex = m_grd.ArrFromVisibleColIndex(iCol);
                if (m_grd.ColumnArr[iColIndex].Width != colInfo.Width)
                    return CheckState.Indeterminate;
            }
            
            if (colInfo.Width == -1)
                return CheckState.Checked;
            else
                return CheckState.Unchecked;
        }
        
        /// <summary>
        /// True only if every selected column has the first column's back colour.
        /// </summary>
        private bool IsBackColorIdentical(nmShared.nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
        {
            if (colInfo == null || m_ColSelection == null || m_grd == null || m_grd.ColumnArr == null)
                return false;

            for (int iCol = iColSelStart; iCol <= iColSelEnd; iCol++)
            {
                int iColIndex = m_grd.ArrFromVisibleColIndex(iCol);
                if (m_grd.ColumnArr[iColIndex].BackColor != colInfo.BackColor)
                    return false;
            }
            
            return true;
        }

        /// <summary>
        /// Starts from the first column's font and fore colour and mixes in each selected column,
        /// including the first; the result becomes nmFontCtlr.Settings, which Apply uses per
        /// column. Null inputs give fresh settings.
        /// </summary>
        private nmFontCtrlSetting GetFontSettingsMode(nmShared.nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
        {
            nmFontCtrlSetting nmFontCtrlSetting = new nmFontCtrlSetting();
            if (colInfo == null || m_ColSelection == null || m_grd == null || m_grd.ColumnArr == null)
                return nmFontCtrlSetting;
 
            nmFontCtrlSetting.SetInitialFont(colInfo.Font, colInfo.ForeColor);

            for (int iCol = iColSelStart; iCol <= iColSelEnd; iCol++)
            {
                int iColIndex = m_grd.ArrFromVisibleColIndex(iCol);
                nmFontCtrlSetting.MixCurFntSettngsWithFont(m_grd.ColumnArr[iColIndex].Font, m_grd.ColumnArr[iColIndex].ForeColor);                
            }

            return nmFontCtrlSetting;
        }

        /// <summary>
        /// Leading letter of a format, or empty when the format is empty, null or starts with a
        /// non-letter. Example: "F2" gives "F", "0.00" gives "".
        /// </summary>
        private string GetFormatLetter(string sFormat)
        {
            if (sFormat == "" || sFormat == null)
                return "";
            if (Char.IsLetter(sFormat[0]))
                return sFormat.Substring(0, 1);
            else
                return "";
        }

        /// <summary>
        /// Text after the leading letter, or the whole string when there is none. Example: "F2"
        /// gives "2", "E" gives "", "0.00" gives "0.00".
        /// </summary>
        private string GetFormatDigit(string sFormat)
        {
            if (sFormat == "" || sFormat == null)
                return "";
            if (Char.IsLetter(sFormat[0]))
                return sFormat.Substring(1, sFormat.Length - 1);
            else
                return sFormat;
        }

        /// <summary>
        /// Merges the staged m_sFormat into a column's format, taking each part that m_sFormat
        /// lacks from the old format. Example: old "F2" and staged "e" give "e2"; old "E1" and
        /// staged "3" give "E3". New parts come out lower-case, kept parts keep their case.
        /// </summary>
        private string SetFormat(string sOldFormat)
        {
            string sOldFormatLetter = GetFormatLetter(sOldFormat);//old 

            string sFormatLetter = GetFormatLetter(m_sFormat).ToLower();//new
            string sFormatDigit = GetFormatDigit(m_sFormat).ToLower();//new

            string sNewFormat = "";
            if (sFormatLetter == "")
            {
                sNewFormat = sOldFormatLetter;
            }
            else
            {
                sNewFormat = sFormatLetter;
            }

            if (sFormatDigit == "")
            {
                sNewFormat += GetFormatDigit(sOldFormat);
            }
            else
            {
                sNewFormat += sFormatDigit;
            }


            return sNewFormat;
        }

        /// <summary>
        /// ¬озвращает формат, который имеет выделенная группа €чеек (m_iColSelStart...m_iColSelEnd)
        /// Ќапример, если дл€ всех этих €чеек формат равен F2, то будет возвращен F2, а если же равен F2 и F3,
        /// то будет возвращен F. ≈сли формат для всех этих €чеек различен, то будет возвращена пуста€ строка.
        /// </summary>
        private string GetFormat(nmShared.nmGridColumnInfo colInfo, int iColSelStart, int iColSelEnd)
        {
            if (colInfo == null || m_ColSelection == null || m_grd == null || m_grd.ColumnArr == null)
                return "";

            // Parts are compared lower-case, and each part survives only if every selected column
            // agrees on it, so the result is lower-case. Example: F2 and E2 give "2".
            string sFormatLetter =  GetFormatLetter(colInfo.Format).ToLower();
            string sFormatDigit = GetFormatDigit(colInfo.Format).ToLower(); 

            bool bIsFormatDigitNact = true;
            bool bIsFormatLetterNact = true;
            for (int iCol = iColSelStart; iCol <= iColSelEnd; iCol++)
            {
                int iColIndex = m_grd.ArrFromVisibleColIndex(iCol);

                if (GetFormatLetter(m_grd.ColumnArr[iColIndex].Format).ToLower() != sFormatLetter)
                    bIsFormatLetterNact = false;

                if (GetFormatDigit(m_grd.ColumnArr[iColIndex].Format).ToLower() != sFormatDigit)
                    bIsFormatDigitNact = false;
            }


            return (bIsFormatLetterNact ? sFormatLetter : "") + (bIsFormatDigitNact ? sFormatDigit : "");
        }
        
        /// <summary>
        /// »нициализаци€ переменных в соответствии с выделенными в данный момент гридом.
        /// ‘ункци€ должна вызыватьс€ при каждом открытии диалога (при условии, что используетс€ один и тот же экземпл€р формы)
        /// </summary>
        protected void UpdateFromGrid()
        {
            // Returns at once while a load is already running.
            if (m_bLoading == true)
                return;
            m_ColSelection = m_grd.GridSelectionRect();
            // An empty or negative selection throws before the try block, so the caller gets the
            // exception; later errors are shown in a message box instead.
            if (m_ColSelection.ColSelEnd - m_ColSelection.ColSelStart + 1 <= 0 ||
                m_ColSelection.ColSelStart < 0 ||
                m_ColSelection.ColSelEnd < 0)
                throw new Exception(nmMUI.nmMUISupport.cs_nmGrid_nmGridColumnsPP2_NoColumnSelected_Error);

            m_bLoading = true;
            try
            {
                // The first selected visible column is the reference for every comparison below.
                m_ColInfo = m_grd.ColumnArr[m_grd.ArrFromVisibleColIndex(m_ColSelection.ColSelStart)].CreateCopy();
                m_bFormatIdentical = this.IsFormatIdentical(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);
                try
                {
                    // Any failure reading FormatsArr, or a null entry, falls back to the column's
                    // own format.
                    m_sDefFrmt = m_grd.FormatsArr[m_grd.ArrFromVisibleColIndex(m_ColSelection.ColSelStart)];
                    if (m_sDefFrmt == null)
                        m_sDefFrmt = this.m_ColInfo.Format;
                }
                catch
                {
                    m_sDefFrmt = this.m_ColInfo.Format;
                }

                m_sFormat = GetFormat(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);
                // A staged "d" is shown and applied as "F0".
                if (m_sFormat.ToLower() == "d")
                    m_sFormat = "F0";

                #region Proc with changed format
                // The number panel is enabled when at least one selected column has an editable
                // format.
                bool bFormatDef = true;
                for (int i = m_ColSelection.ColSelStart; i <= m_ColSelection.ColSelEnd; i++)
                {
                    int icolIndex = m_grd.ArrFromVisibleColIndex(i);
                    if (IsChangedFormat(m_grd, m_grd.ColumnArr[icolIndex]))
                    {
                        bFormatDef = false;
                        break;
                    }
                }
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pnlNumber, !bFormatDef);
                #endregion
                
                // Mixed horizontal alignment selects the keep item; uniform alignment removes that
                // item once, making the offset -1, and UpdateControls then selects the matching
                // option. The item is not added back on later loads of the same instance.
                if (!this.IsAlignHIdentical(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd))
                {
                    cbHorizontal.SelectedIndex = 0;
                }
                else
                {
                    if (cbHorizontal.Items.Count > 3)
					{
						cbHorizontal.Items.RemoveAt(0);
						_iIndexFromH = -1;
                	}
				}

                if (!this.IsAlignVIdentical(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd))
                {
                    cbVertical.SelectedIndex = 0;
                }
                else
                {
					if (cbVertical.Items.Count > 3)
					{
						cbVertical.Items.RemoveAt(0);
						_iIndexFromV = -1;
					}
				}
                
                // Three-state is offered only when the widths differ, so the user can leave them
                // untouched.
                m_csoldState = this.GetWidthMode(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);

                chbxAutoWidth.ThreeState = (m_csoldState == CheckState.Indeterminate);
                chbxAutoWidth.CheckState = (m_csoldState == CheckState.Indeterminate) ? CheckState.Indeterminate : m_csoldState;

                m_bColorIdentical = IsBackColorIdentical(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);
                nmFontCtlr.Settings = GetFontSettingsMode(m_ColInfo, m_ColSelection.ColSelStart, m_ColSelection.ColSelEnd);

                UpdateControls();
            }
            catch (Exception ex)
            {
                nmMessageBox.Show(Form.ActiveForm,
                                ex.Message,
                                this.Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop);
            }
            finally
            {
                m_bLoading = false;
            }
        }

		/// <summary>
		/// Internal use: Keeps the controls synchronized to internal variables.
		/// </summary>
		protected void UpdateControls()
		{
            // Both callers run this with m_bLoading set, so the guarded change handlers it
            // triggers stage nothing.
            nmFormat.FormatString = m_sFormat;

            // Setting the check box runs chxDecimalsForColWidth_CheckedChanged, which has no
            // m_bLoading guard and updates nmFormat's decimal places.
            this.isDecimalsByColumnWidth = this.m_ColInfo.DecimalsByColumnWidth;
            // A combo is repositioned unless it shows its keep item with offset 0, and a reset
            // always repositions it. Bits 1, 2, 4 select positions 1, 2, 3, and any other value
            // falls to position 3. Example: offset -1 and bit 2 select index 1.
            if (m_bSetAllToDef || cbHorizontal.SelectedIndex != 0 || _iIndexFromH != 0)
			{
                nmShared.nmGridAlingnmentBase nmgaTextAlingmentH = this.GridTextAlingmentToBaseH( this.m_ColInfo.TextAlign );
				if ((1 & (int)nmgaTextAlingmentH) != 0)
					cbHorizontal.SelectedIndex =  _iIndexFromH + 1;
                else if ((2 & (int)nmgaTextAlingmentH) != 0)
					cbHorizontal.SelectedIndex = _iIndexFromH + 2;
                else if ((4 & (int)nmgaTextAlingmentH) != 0)
					cbHorizontal.SelectedIndex = _iIndexFromH + 3;
				else
					cbHorizontal.SelectedIndex = _iIndexFromH + 3;
			}
            // Vertical mapping works the same, but a value with none of 8, 16, 32 falls to
            // position 2.
            if (m_bSetAllToDef || cbVertical.SelectedIndex != 0 || _iIndexFromV != 0)
			{
				nmShared.nmGridAlingnmentBase nmgaTextAlingmentV = this.GridTextAlingmentToBaseV( this.m_ColInfo.TextAlign );
				if ((8 & (int)nmgaTextAlingmentV) != 0)
					cbVertical.SelectedIndex = _iIndexFromV + 1;
                else if ((16 & (int)nmgaTextAlingmentV) != 0)
					cbVertical.SelectedIndex = _iIndexFromV+ 2;
                else if ((32 & (int)nmgaTextAlingmentV) != 0)
					cbVertical.SelectedIndex = _iIndexFromV + 3;
				else
					cbVertical.SelectedIndex = _iIndexFromV + 2;
			}

            UpdateNumberPreview();
            // Reloads the width controls, measuring the auto width when Auto is set.
            this.ResetAutoWidthEnabled(true);

            nmFontCtlr.FontBackColor = m_ColInfo.BackColor;
            // The colour control is loaded only when the selection agreed on one back colour.
            if (m_bColorIdentical)
            {
                nmColorCtrl.ColorValue = m_ColInfo.BackColor;
                nmColorCtrl.ColorDefault = m_grd.GridBackColor;
            }
        }


        /// <summary>
        /// Formats cdblTestVal only when the sample label is enabled, nmFormat.IsPrecisDef() holds
        /// and the format is neither empty nor a bare "f" or "e" without a digit count; otherwise
        /// the sample is blank. Example: "F2" shows 125.0 in F2, "f" shows nothing.
        /// </summary>
        protected void UpdateNumberPreview()
        {
            if (m_sFormat == null)
                return;

            if (lblSample.Enabled && nmFormat.IsPrecisDef() &&
                ((m_sFormat.ToLower() != "f" &&
                    m_sFormat.ToLower() != "e" &&
                    m_sFormat != "")
                || (m_sFormat.Length > 1 &&
                    (m_sFormat[0] == 'f' || m_sFormat[0] == 'F'
                    || m_sFormat[0] == 'e' || m_sFormat[0] == 'E'))))
            {
                lblSample.Text = nmShared.nmGridFormatHelper.Format(cdblTestVal, (m_sFormat == "d") ? ("F0") : m_sFormat);   // m_sFormat == "d" означает целое число (разр€д на тыс€чи) => нужно установить в ноль кол-во знаков дес€тичных.
            }
            else
            {
                lblSample.Text = "";
            }
        }
		
		/// <summary>
		/// Displayed width of the first selected column, read by visible index.
		/// </summary>
		protected int GridGetCurrentColWidth()
		{
			return m_grd.GridGetColWidth(m_ColSelection.ColSelStart);
		}

		/// <summary>
		/// ѕредполагаетс€, что все столбцы находтились в режиме AutoWidth и в данный момент 
		/// сменили свой режимчек на ManualWidth,обновили колончики grd-сеткчи,
		/// но данные еще остались прежними. AddMoreFormatRazradMenu нам бы 
		/// узнать истинную ширину автосетки. ls решаетс€ перебрасывкой   
		/// Width автосетки.¬ итфе эта тупа€ функци€ пришла на смену функци€м       
		/// </summary>
		/// <returns></returns>
		protected int GridGetCurrentColAutoWidth()
		{
			// Measures the auto width of the first selected column: sets its Width to -1,
			// initialises and reads the column, then restores the old width and initialises again.
			// Cursor, selection and grid events are saved or suspended around the probe, and
			// Redraw ends true whatever it was before.
			int lOldCol =    m_grd.Grid.Col;
			int lOldColSel = m_grd.Grid.ColSel;
			int lOldRow =    m_grd.Grid.Row;
			int lOldRowSel = m_grd.Grid.RowSel;

			int iColIndex = m_grd.ArrFromVisibleColIndex(m_ColSelection.ColSelStart);
			int lOldWidth= m_grd.ColumnArr[iColIndex].Width;
			m_grd.ColumnArr[iColIndex].Width = -1;

            m_grd.FastGridSkipFireEvent(true);
            m_grd.Redraw = false;
            try
            {
                m_grd.InitGridCol(iColIndex);
                int lRetVal = m_grd.GridGetColWidth(m_ColSelection.ColSelStart);

                m_grd.ColumnArr[iColIndex].Width = lOldWidth;
                m_grd.InitGridCol(iColIndex);

                m_grd.Grid.Col = lOldCol;
                m_grd.Grid.Row = lOldRow;
                m_grd.Grid.ColSel = lOldColSel;
                m_grd.Grid.RowSel = lOldRowSel;

                return lRetVal;
            }
            finally
            {
                m_grd.Redraw = true;
                m_grd.FastGridSkipFireEvent(false);
            }
		}

		/// <summary>
		/// ”станавливает в положение AutoWidth и включает/выключает nudWidthColumns.
		/// early: только включает nudWidthColumns.
		/// </summary>
		protected void ResetAutoWidthEnabled(bool bLoad)
		{
			// Indeterminate also counts as Checked here, so mixed widths stage -1 in m_ColInfo,
			// although Apply skips width while the box is Indeterminate.
			if (chbxAutoWidth.Checked)
			{
                m_ColInfo.Width = -1;

                nudWidthColumns.Value = this.GridGetCurrentColAutoWidth();
                nudWidthColumns.BackColor = System.Drawing.SystemColors.Control;
			}
			else
			{
                // bLoad true reads the current width; false, when the user has just cleared Auto,
                // starts the spin box at the measured auto width.
                m_ColInfo.Width = bLoad ? GridGetCurrentColWidth() : GridGetCurrentColAutoWidth();

                // Setting Value fires nudWidthColumns_ValueChanged unless m_bLoading is set.
                nudWidthColumns.Value = m_ColInfo.Width;
                nudWidthColumns.BackColor = System.Drawing.SystemColors.Window;
			}
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudWidthColumns, !chbxAutoWidth.Checked);

		}

		#region Event handlers

		private void chbxAutoWidth_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.m_bLoading) return;
            
			// Any user toggle also cancels a pending reset through SetDefault(false).
			ResetAutoWidthEnabled(false);
			SetDefault(false);
		}
        
		private void nudWidthColumns_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.m_bLoading) return;

            // The spin box value is ignored while Auto is set.
            if (chbxAutoWidth.Checked)
            {
                m_ColInfo.Width = -1;
            }
            else
            {
                m_ColInfo.Width = (int)nudWidthColumns.Value;
            }

            SetDefault(false);
		}

        private void nudWidthColumns_Leave(object sender, System.EventArgs e)
        {
            // Forwards to the ValueChanged handler.
            nudWidthColumns_ValueChanged(null, null);
        }

		/// <summary>
		/// Calls nmFormat.RazradLess and applies at once to the grid, without OK; nothing happens
		/// while the number panel is disabled.
		/// </summary>
		public void RazradLess()
		{
            if (pnlNumber.Enabled)
            {
                nmFormat.RazradLess();
                pbApply_Click(null, null);
            }
		}
		/// <summary>
		/// Calls nmFormat.RazradMore and applies at once, under the same panel condition.
		/// </summary>
		public void RazradMore()
		{
            if (pnlNumber.Enabled)
            {
                nmFormat.RazradMore();
                pbApply_Click(null, null);
            }
		}

		private void cbHorizontal_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.m_bLoading) return;

            // Rebuilds m_ColInfo.TextAlign from both combos, which lets
            // cbVertical_SelectedIndexChanged reuse this handler. Position 0, the keep item, maps
            // to 16 vertically and 4 horizontally in this staged value, while Apply computes
            // alignment per column in SetAligment. Example: offset -1, cbVertical 0 and
            // cbHorizontal 1 give positions 1 and 2, so 8|2 = 10.
            nmShared.nmGridAlingnment nmgaNewAlign = (nmShared.nmGridAlingnment)0;
            
            int lNewAlign = cbVertical.SelectedIndex - _iIndexFromV;
            switch (lNewAlign)
            {
                case 0:
                    nmgaNewAlign |= (nmShared.nmGridAlingnment)16;
                    break;
                case 1:
                    nmgaNewAlign |= (nmShared.nmGridAlingnment)8;
                    break;
                case 2:
                    nmgaNewAlign |= (nmShared.nmGridAlingnment)16;
                    break;
                case 3:
                    nmgaNewAlign |= (nmShared.nmGridAlingnment)32;
                    break;
            }
            
            lNewAlign = (this.cbHorizontal.SelectedIndex - _iIndexFromH);
            switch (lNewAlign)
			{
				case 0:
					nmgaNewAlign |= (nmShared.nmGridAlingnment)4;
					break;
				case 1:
					nmgaNewAlign |= (nmShared.nmGridAlingnment)1;
					break;
				case 2:
					nmgaNewAlign |= (nmShared.nmGridAlingnment)2;
					break;
				case 3:
					nmgaNewAlign |= (nmShared.nmGridAlingnment)4;
					break;
			}
            m_ColInfo.TextAlign = nmgaNewAlign;
            SetDefault(false);
		}

        private void cbVertical_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            cbHorizontal_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// True only when the column matches the grid's defaults in every respect: fore colour,
        /// back colour, the very same font object, no alignment bits, format exactly "G" and width
        /// -1.
        /// </summary>
        private bool GetDefaultFromColSettings(nmGridCtl targetGrid, nmShared.nmGridColumnInfo colInfo)
        {
            if (colInfo.ForeColor != (targetGrid == null ? System.Drawing.SystemColors.ControlText : targetGrid.ForeColor))
                return false;
            if (colInfo.BackColor != (targetGrid == null ? System.Drawing.SystemColors.Control : targetGrid.GridBackColor))
                return false;
            if (!Object.ReferenceEquals(colInfo.Font, targetGrid.GridFont))
                return false;
            if (colInfo.TextAlign != (nmShared.nmGridAlingnment)0)
                return false;
            if (colInfo.Format != "G")
                return false;
            if (colInfo.Width != -1)
                return false;
            return true;
        }

		/// <summary>
		/// false just marks the staged state as edited and cancels a pending reset. true stages a
		/// full reset of m_ColInfo to the grid's defaults and reloads the controls under
		/// m_bLoading; Apply then carries it out through the reset branch of Apply_InternalColumn.
		/// </summary>
		protected void SetDefault(bool bDefault)
		{
            m_ColInfo.Default = bDefault;
            m_bSetAllToDef = bDefault;
            if(bDefault)
			{
                this.m_bLoading = true;
                try
                {
                    m_ColInfo.ForeColor = (m_grd == null ? System.Drawing.SystemColors.ControlText : m_grd.ForeColor);
                    m_ColInfo.BackColor = (m_grd == null ? System.Drawing.SystemColors.Control : m_grd.GridBackColor);
                    m_ColInfo.Font = m_grd.GridFont;
                    m_ColInfo.TextAlign = (nmShared.nmGridAlingnment)0;
                    // A staged general format is kept; anything else returns to m_sDefFrmt.
                    if (m_sFormat.ToUpper() != "G")
                        m_sFormat = m_sDefFrmt;
                    m_ColInfo.Width = -1;
                    // Its handler is guarded, so it does not call SetDefault(false) back.
                    chbxAutoWidth.Checked = true;
                    // Its handler has no guard, so it also disables decimal places in nmFormat and
                    // sets the flag in m_ColInfo.
                    chxDecimalsForColWidth.Checked = true;

                    UpdateControls();
                    nmFontCtlr.FontValue = m_grd.Font;               
                    nmFontCtlr.FontForeColor = m_grd.GridForeColor;
                    nmColorCtrl.ColorValue = m_ColInfo.BackColor;
                    nmColorCtrl.ColorDefault = m_grd.GridBackColor;
                    UpdateNumberPreview();
                }
                catch { }
                // Errors during the reset are swallowed, and the flag is cleared either way.
                this.m_bLoading = false;
			}
        }
        private void nmFormat_AfterFormatChanged(object sender, string sFormatNewValue, string sPreviewText)
        {
            if (this.m_bLoading)
                return;
            // The format control's new string becomes the staged format.
            this.m_sFormat = sFormatNewValue;
            UpdateNumberPreview();
            SetDefault(false);
        }
        private void nmFontCtlr_AfterFontSelected(object sender, System.Drawing.Font fFontValue, System.Drawing.Color cFontForeColor)
        {
            if (fFontValue != null)//in case if we want to change the font Ia grid
                this.m_ColInfo.Font = fFontValue;
            // The fore colour is always taken, even when the font is not.
            this.m_ColInfo.ForeColor = cFontForeColor;
            SetDefault(false);
        }
        private void nmColorCtrl_AfterColorSelected(object sender, System.Drawing.Color NewBackColor)
        {
            m_ColInfo.BackColor = NewBackColor;
            this.nmFontCtlr.FontBackColor = NewBackColor;
            // Marks the colour as writable, so Apply gives every selected column this back colour.
            this.m_bColorIdentical = true;
            SetDefault(false);
        }
		#endregion
        private void tabControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 without modifiers opens the tab control's help topic and stops further handling
            // of the key.
            if (e.KeyCode == Keys.F1 && e.Modifiers == 0)
            {
                e.Handled = true;
                System.Windows.Forms.Help.ShowHelp(null, helpProvider.HelpNamespace, nmMUI.nmMUISupportHelp.nmGrid_nmGridColumnsPP2_TabControl_tabControl1_helpProvider_HelpKeyword);
            }
        }
        #endregion

		/// <summary>
		/// Mirrors the check box; setting it fires chxDecimalsForColWidth_CheckedChanged.
		/// </summary>
		public bool isDecimalsByColumnWidth
		{
			get
			{
				return this.chxDecimalsForColWidth.Checked;
			}

			set
			{
				this.chxDecimalsForColWidth.Checked = value;
			}
		}

        private void chxDecimalsForColWidth_CheckedChanged(object sender, EventArgs e)
        {
            // Returns early only when the state is already consistent: m_ColInfo matches the box,
            // and nmFormat's decimal places are enabled exactly when the box is clear. Otherwise
            // checking the box disables decimal places and stores the flag, without calling
            // SetDefault(false).
            if (m_ColInfo.DecimalsByColumnWidth == this.chxDecimalsForColWidth.Checked &&
                nmFormat.DecimalPlacesEnabled != chxDecimalsForColWidth.Checked)
                return;

            this.nmFormat.DecimalPlacesEnabled = !chxDecimalsForColWidth.Checked;
            m_ColInfo.DecimalsByColumnWidth = this.chxDecimalsForColWidth.Checked;
        }

	}
}
