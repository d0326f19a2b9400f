/*
 * A color picker control with a "no color" button, a fixed grid of 48 standard swatches, 16
 * editable custom swatches, a button that opens ColorDialog, and a large label that shows the
 * current color. Every swatch choice goes through nmPnlButton_ButtonClick, which releases all
 * buttons, presses the chosen one, paints the sample and, unless m_bLoading is set, stores the
 * color and raises AfterColorSelected. Setting ColorValue or ColorDefault runs
 * UpdateSelectedBkColor under m_bLoading, so code-driven changes press the matching swatch without
 * raising the event. ShowColumnGroupBox can drop the surrounding frame by reparenting the content
 * panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace nmWinControls
{
	/// <summary>
	/// nmColorCtrl содержит набор реализованных в коде опреаций с элементами формы 
	/// класса nmColorCtrl.
	/// </summary>
	public class nmColorCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Default help text given to each swatch by InitColorButton and to pbClr0.
		/// InitHelpTextValuesnmWinControlsnmColorCtrl later replaces it with localized text.
		/// </summary>
		private const string ColorButtonHelpString = "Выбор цвета заливки. Выберите нужный цвет или параметр Нет для удаления цвета заливки.";

		private System.Windows.Forms.GroupBox gbColumnsShading;
		private System.Windows.Forms.GroupBox gbClrSample;
		private System.Windows.Forms.Label lblClrSample;
		private System.Windows.Forms.Button pbMoreColors;
		/// <summary>
		/// The "no color" button. Choosing it makes ColorDefault the selected value instead of a
		/// swatch color.
		/// </summary>
		private nmPnlButton pbClr0;
		private System.Windows.Forms.Label lblColColor;
		private System.Windows.Forms.Panel pnlColorMain;
		/// <summary>
		/// Holds 16 editable swatches, pbClr49 to pbClr64, in 2 rows of 8. pbMoreColors_Click and
		/// UpdateSelectedBkColor recolor these at run time.
		/// </summary>
		private System.Windows.Forms.Panel pnlColorCustom;
		private nmPnlButton pbClr63;
		private nmPnlButton pbClr64;
		private nmPnlButton pbClr62;
		private nmPnlButton pbClr61;
		private nmPnlButton pbClr60;
		private nmPnlButton pbClr59;
		private nmPnlButton pbClr58;
		private nmPnlButton pbClr57;
		private nmPnlButton pbClr55;
		private nmPnlButton pbClr56;
		private nmPnlButton pbClr54;
		private nmPnlButton pbClr53;
		private nmPnlButton pbClr52;
		private nmPnlButton pbClr51;
		private nmPnlButton pbClr50;
		private nmPnlButton pbClr49;
		/// <summary>
		/// Holds 48 fixed swatches, pbClr1 to pbClr48, in 6 rows of 8. Every child must be an
		/// nmPnlButton, because the loops over Controls cast each child to that type.
		/// </summary>
		private System.Windows.Forms.Panel pnlColorStandart;
		private nmPnlButton pbClr47;
		private nmPnlButton pbClr48;
		private nmPnlButton pbClr46;
		private nmPnlButton pbClr45;
		private nmPnlButton pbClr44;
		private nmPnlButton pbClr43;
		private nmPnlButton pbClr42;
		private nmPnlButton pbClr41;
		private nmPnlButton pbClr39;
		private nmPnlButton pbClr40;
		private nmPnlButton pbClr38;
		private nmPnlButton pbClr37;
		private nmPnlButton pbClr36;
		private nmPnlButton pbClr35;
		private nmPnlButton pbClr34;
		private nmPnlButton pbClr33;
		private nmPnlButton pbClr31;
		private nmPnlButton pbClr32;
		private nmPnlButton pbClr30;
		private nmPnlButton pbClr29;
		private nmPnlButton pbClr28;
		private nmPnlButton pbClr27;
		private nmPnlButton pbClr26;
		private nmPnlButton pbClr25;
		private nmPnlButton pbClr23;
		private nmPnlButton pbClr24;
		private nmPnlButton pbClr22;
		private nmPnlButton pbClr21;
		private nmPnlButton pbClr20;
		private nmPnlButton pbClr19;
		private nmPnlButton pbClr18;
		private nmPnlButton pbClr17;
		private nmPnlButton pbClr15;
		private nmPnlButton pbClr16;
		private nmPnlButton pbClr14;
		private nmPnlButton pbClr13;
		private nmPnlButton pbClr12;
		private nmPnlButton pbClr11;
		private nmPnlButton pbClr10;
		private nmPnlButton pbClr9;
		private nmPnlButton pbClr7;
		private nmPnlButton pbClr8;
		private nmPnlButton pbClr6;
		private nmPnlButton pbClr5;
		private nmPnlButton pbClr4;
		private nmPnlButton pbClr3;
		private nmPnlButton pbClr2;
		private nmPnlButton pbClr1;
		/// <summary>
		/// Content panel. ShowColumnGroupBox moves it between gbColumnsShading and this control.
		/// </summary>
		private System.Windows.Forms.Panel pnlFake;
		private System.Windows.Forms.Panel pnlFake2;
		private System.Windows.Forms.Panel pnlFake3;
		private System.Windows.Forms.Panel pnlFake4;
		/// <summary>
		/// panel1, panel2 and panel3 are empty docked strips that only add margins of 8, 8 and 5
		/// pixels.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Blocks the ShowColumnGroupBox setter while the constructor runs.
		/// </summary>
		private bool _bIsInitialize = false;

		/// <summary>
		/// While the constructor runs, _bIsInitialize is true. During that time the
		/// ShowColumnGroupBox setter does nothing.
		/// </summary>
		public nmColorCtrl()
		{
			_bIsInitialize = true;

			// Builds the control tree with the designer's Russian texts and help strings. The two
			// calls below must come after it, because they overwrite those values.
			InitializeComponent();

			InitTextValuesnmWinControlsnmColorCtrl();						//Инициализация текстов элементов интерфейса и всплывающих окон

			InitHelpTextValuesnmWinControlsnmColorCtrl();					//Инициализация текстов контекстной помощи класса и ее элементов

			// From here on, ShowColumnGroupBox assignments take effect.
			_bIsInitialize = false;
		}

		/// <summary>
		/// Replaces the texts set in InitializeComponent with localized strings from nmMUI.
		/// </summary>
		private void InitTextValuesnmWinControlsnmColorCtrl()
		{
			this.gbColumnsShading.Text				= nmMUI.nmMUISupportForm.nmWinControls_nmColorCtrl_GroupBox_gbColumnsShading_Text;
			this.gbClrSample.Text					= nmMUI.nmMUISupportForm.nmWinControls_nmColorCtrl_GroupBox_gbClrSample_Text;
			this.pbMoreColors.Text					= nmMUI.nmMUISupportForm.nmWinControls_nmColorCtrl_Button_pbMoreColors_Text;
			this.lblColColor.Text					= nmMUI.nmMUISupportForm.nmWinControls_nmColorCtrl_Label_lblColColor_Text;
			// pbClr0 draws its caption through ButtonText, not Text.
			this.pbClr0.ButtonText					= nmMUI.nmMUISupportForm.nmWinControls_nmColorCtrl_Button_pbClr0_Text;
		}

		/// <summary>
		/// Replaces the help texts and help file set in InitializeComponent with localized ones.
		/// </summary>
		private void InitHelpTextValuesnmWinControlsnmColorCtrl()
		{
			// Overrides the help file name given in InitializeComponent with the file for the
			// current language.
			this.helpProvider.HelpNamespace			= nmMUI.nmMuiSettings.GetPathToCurrentLang();
			this.helpProvider.SetHelpString(this.lblClrSample	, nmMUI.nmMUISupportHelp.nmWinControls_nmColorCtrl_Label_lblClrSample_helpProvider_HelpString);
			this.helpProvider.SetHelpString(this.pbMoreColors	, nmMUI.nmMUISupportHelp.nmWinControls_nmColorCtrl_Button_pbMoreColors_helpProvider_HelpString);
			this.helpProvider.SetHelpString(this.pbClr0			, nmMUI.nmMUISupportHelp.nmWinControls_nmColorCtrl_Button_pbClr_helpProvider_HelpString);

			// Covers all 64 swatches through the panel collections, replacing the
			// ColorButtonHelpString constant each one received.
			foreach (Control tmpCtrl in this.pnlColorStandart.Controls)
				this.helpProvider.SetHelpString(tmpCtrl, nmMUI.nmMUISupportHelp.nmWinControls_nmColorCtrl_Button_pbClr_helpProvider_HelpString);
			foreach (Control tmpCtrl in this.pnlColorCustom.Controls)
				this.helpProvider.SetHelpString(tmpCtrl, nmMUI.nmMUISupportHelp.nmWinControls_nmColorCtrl_Button_pbClr_helpProvider_HelpString);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// components owns the ToolTip created with it. The HelpProvider is not added to
				// it.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Applies the common swatch setup. Buttons are 12x12 on a 16-pixel pitch, so the column is
		/// col = (nX - 8) / 16 and the row is (nY - 8) / 16; for example, pbClr64 at (120, 24) sits
		/// in column 7, row 1.
		/// </summary>
		private void InitColorButton(nmPnlButton btn, string strName, Color clrBack, int nX, int nY, int nTabIndex, bool bCustom)
		{
			// Only custom swatches get a fixed border when released. Standard swatches are
			// borderless until pressed, while custom ones switch to a 3D border when pressed.
			if (bCustom)
				btn.BorderStyle = BorderStyle.FixedSingle;
			btn.BorderStylePressed = bCustom ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;
			btn.BorderStyleUnPressed = bCustom ? BorderStyle.FixedSingle : BorderStyle.None;
			btn.ButtonBackColor = clrBack;
			btn.ButtonForeColor = SystemColors.ControlText;
			btn.ButtonText = "";
			this.helpProvider.SetHelpNavigator(btn, HelpNavigator.Topic);
			this.helpProvider.SetHelpString(btn, ColorButtonHelpString);
			btn.Image = null;
			btn.Location = new Point(nX, nY);
			btn.Name = strName;
			btn.PanelBackColor = SystemColors.Control;
			btn.PanelForeColor = SystemColors.ControlText;
			btn.Pressed = false;
			this.helpProvider.SetShowHelp(btn, true);
			btn.Size = new Size(12, 12);
			btn.TabIndex = nTabIndex;
			btn.ToolTip = "";
			// Subscribes on every call, so calling this twice for one button would run the click
			// handler twice.
			btn.ButtonClick += new EventHandler(this.nmPnlButton_ButtonClick);
			btn.DoubleClick += new EventHandler(this.pbClr25_DoubleClick);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.gbColumnsShading = new GroupBox();
			this.pnlFake = new Panel();
			this.pnlFake3 = new Panel();
			this.gbClrSample = new GroupBox();
			this.lblClrSample = new Label();
			this.panel3 = new Panel();
			this.panel1 = new Panel();
			this.pnlFake2 = new Panel();
			this.pbMoreColors = new Button();
			this.pbClr0 = new nmPnlButton();
			this.lblColColor = new Label();
			this.pnlColorMain = new Panel();
			this.pnlColorCustom = new Panel();
			this.pbClr63 = new nmPnlButton();
			this.pbClr64 = new nmPnlButton();
			this.pbClr62 = new nmPnlButton();
			this.pbClr61 = new nmPnlButton();
			this.pbClr60 = new nmPnlButton();
			this.pbClr59 = new nmPnlButton();
			this.pbClr58 = new nmPnlButton();
			this.pbClr57 = new nmPnlButton();
			this.pbClr55 = new nmPnlButton();
			this.pbClr56 = new nmPnlButton();
			this.pbClr54 = new nmPnlButton();
			this.pbClr53 = new nmPnlButton();
			this.pbClr52 = new nmPnlButton();
			this.pbClr51 = new nmPnlButton();
			this.pbClr50 = new nmPnlButton();
			this.pbClr49 = new nmPnlButton();
			this.pnlColorStandart = new Panel();
			this.pbClr47 = new nmPnlButton();
			this.pbClr48 = new nmPnlButton();
			this.pbClr46 = new nmPnlButton();
			this.pbClr45 = new nmPnlButton();
			this.pbClr8 = new nmPnlButton();
			this.pbClr44 = new nmPnlButton();
			this.pbClr43 = new nmPnlButton();
			this.pbClr42 = new nmPnlButton();
			this.pbClr41 = new nmPnlButton();
			this.pbClr39 = new nmPnlButton();
			this.pbClr40 = new nmPnlButton();
			this.pbClr38 = new nmPnlButton();
			this.pbClr37 = new nmPnlButton();
			this.pbClr36 = new nmPnlButton();
			this.pbClr35 = new nmPnlButton();
			this.pbClr34 = new nmPnlButton();
			this.pbClr33 = new nmPnlButton();
			this.pbClr31 = new nmPnlButton();
			this.pbClr32 = new nmPnlButton();
			this.pbClr30 = new nmPnlButton();
			this.pbClr29 = new nmPnlButton();
			this.pbClr28 = new nmPnlButton();
			this.pbClr27 = new nmPnlButton();
			this.pbClr26 = new nmPnlButton();
			this.pbClr25 = new nmPnlButton();
			this.pbClr23 = new nmPnlButton();
			this.pbClr24 = new nmPnlButton();
			this.pbClr22 = new nmPnlButton();
			this.pbClr21 = new nmPnlButton();
			this.pbClr20 = new nmPnlButton();
			this.pbClr19 = new nmPnlButton();
			this.pbClr18 = new nmPnlButton();
			this.pbClr17 = new nmPnlButton();
			this.pbClr15 = new nmPnlButton();
			this.pbClr16 = new nmPnlButton();
			this.pbClr14 = new nmPnlButton();
			this.pbClr13 = new nmPnlButton();
			this.pbClr12 = new nmPnlButton();
			this.pbClr11 = new nmPnlButton();
			this.pbClr10 = new nmPnlButton();
			this.pbClr9 = new nmPnlButton();
			this.pbClr7 = new nmPnlButton();
			this.pbClr6 = new nmPnlButton();
			this.pbClr5 = new nmPnlButton();
			this.pbClr4 = new nmPnlButton();
			this.pbClr3 = new nmPnlButton();
			this.pbClr2 = new nmPnlButton();
			this.pbClr1 = new nmPnlButton();
			this.panel2 = new Panel();
			this.pnlFake4 = new Panel();
			this.toolTip = new ToolTip(this.components);
			this.helpProvider = new HelpProvider();
			this.gbColumnsShading.SuspendLayout();
			this.pnlFake.SuspendLayout();
			this.pnlFake3.SuspendLayout();
			this.gbClrSample.SuspendLayout();
			this.pnlFake2.SuspendLayout();
			this.pnlColorMain.SuspendLayout();
			this.pnlColorCustom.SuspendLayout();
			this.pnlColorStandart.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbColumnsShading
			// 
			this.gbColumnsShading.Controls.Add(this.pnlFake);
			this.gbColumnsShading.Controls.Add(this.panel2);
			this.gbColumnsShading.Controls.Add(this.pnlFake4);
			this.gbColumnsShading.Dock = DockStyle.Fill;
			this.gbColumnsShading.Location = new Point(0, 0);
			this.gbColumnsShading.Name = "gbColumnsShading";
			this.helpProvider.SetShowHelp(this.gbColumnsShading, false);
			this.gbColumnsShading.Size = new Size(536, 416);
			this.gbColumnsShading.TabIndex = 1;
			this.gbColumnsShading.TabStop = false;
			this.gbColumnsShading.Text = "Выбор цвета";
			this.gbColumnsShading.Enter += new EventHandler(this.gbColumnsShading_Enter);
			// 
			// pnlFake
			// 
			this.pnlFake.Controls.Add(this.pnlFake3);
			this.pnlFake.Controls.Add(this.pnlFake2);
			this.pnlFake.Dock = DockStyle.Fill;
			this.pnlFake.Location = new Point(11, 18);
			this.pnlFake.Name = "pnlFake";
			this.helpProvider.SetShowHelp(this.pnlFake, false);
			this.pnlFake.Size = new Size(522, 387);
			this.pnlFake.TabIndex = 0;
			// 
			// pnlFake3
			// 
			this.pnlFake3.Controls.Add(this.gbClrSample);
			this.pnlFake3.Controls.Add(this.panel3);
			this.pnlFake3.Controls.Add(this.panel1);
			this.pnlFake3.Dock = DockStyle.Fill;
			this.pnlFake3.Location = new Point(144, 0);
			this.pnlFake3.Name = "pnlFake3";
			this.helpProvider.SetShowHelp(this.pnlFake3, false);
			this.pnlFake3.Size = new Size(378, 387);
			this.pnlFake3.TabIndex = 1;
			// 
			// gbClrSample
			// 
			this.gbClrSample.Controls.Add(this.lblClrSample);
			this.gbClrSample.Dock = DockStyle.Fill;
			this.gbClrSample.Location = new Point(0, 0);
			this.gbClrSample.Name = "gbClrSample";
			this.helpProvider.SetShowHelp(this.gbClrSample, false);
			this.gbClrSample.Size = new Size(370, 382);
			this.gbClrSample.TabIndex = 9;
			this.gbClrSample.TabStop = false;
			this.gbClrSample.Text = "Пример";
			// 
			// lblClrSample
			// 
			this.lblClrSample.BackColor = SystemColors.Window;
			this.lblClrSample.BorderStyle = BorderStyle.Fixed3D;
			this.lblClrSample.Dock = DockStyle.Fill;
			this.helpProvider.SetHelpNavigator(this.lblClrSample, HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.lblClrSample, "Отображение образца выбранного цвета заливки.");
			this.lblClrSample.Location = new Point(3, 18);
			this.lblClrSample.Name = "lblClrSample";
			this.helpProvider.SetShowHelp(this.lblClrSample, true);
			this.lblClrSample.Size = new Size(364, 361);
			this.lblClrSample.TabIndex = 1;
			this.lblClrSample.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// panel3
			// 
			this.panel3.Dock = DockStyle.Bottom;
			this.panel3.Location = new Point(0, 382);
			this.panel3.Name = "panel3";
			this.helpProvider.SetShowHelp(this.panel3, false);
			this.panel3.Size = new Size(370, 5);
			this.panel3.TabIndex = 11;
			// 
			// panel1
			// 
			this.panel1.Dock = DockStyle.Right;
			this.panel1.Location = new Point(370, 0);
			this.panel1.Name = "panel1";
			this.helpProvider.SetShowHelp(this.panel1, false);
			this.panel1.Size = new Size(8, 387);
			this.panel1.TabIndex = 10;
			// 
			// pnlFake2
			// 
			this.pnlFake2.Controls.Add(this.pbMoreColors);
			this.pnlFake2.Controls.Add(this.pbClr0);
			this.pnlFake2.Controls.Add(this.lblColColor);
			this.pnlFake2.Controls.Add(this.pnlColorMain);
			this.pnlFake2.Dock = DockStyle.Left;
			this.pnlFake2.Location = new Point(0, 0);
			this.pnlFake2.Name = "pnlFake2";
			this.helpProvider.SetShowHelp(this.pnlFake2, false);
			this.pnlFake2.Size = new Size(144, 387);
			this.pnlFake2.TabIndex = 0;
			// 
			// pbMoreColors
			// 
			this.helpProvider.SetHelpNavigator(this.pbMoreColors, HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbMoreColors, "Отображение дополнительных цветов.");
			this.pbMoreColors.Location = new Point(15, 203);
			this.pbMoreColors.Name = "pbMoreColors";
			this.helpProvider.SetShowHelp(this.pbMoreColors, true);
			this.pbMoreColors.Size = new Size(112, 24);
			this.pbMoreColors.TabIndex = 8;
			this.pbMoreColors.Text = "Другой цвет...";
			this.pbMoreColors.Click += new EventHandler(this.pbMoreColors_Click);
			// 
			// pbClr0
			// 
			this.pbClr0.BorderStyle = BorderStyle.FixedSingle;
			this.pbClr0.BorderStylePressed = BorderStyle.Fixed3D;
			this.pbClr0.BorderStyleUnPressed = BorderStyle.FixedSingle;
			this.pbClr0.ButtonBackColor = SystemColors.Control;
			this.pbClr0.ButtonForeColor = SystemColors.ControlText;
			this.pbClr0.ButtonText = "Нет цвета";
			this.helpProvider.SetHelpNavigator(this.pbClr0, HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbClr0, ColorButtonHelpString);
			this.pbClr0.Image = null;
			this.pbClr0.Location = new Point(11, 16);
			this.pbClr0.Name = "pbClr0";
			this.pbClr0.PanelBackColor = SystemColors.Control;
			this.pbClr0.PanelForeColor = SystemColors.Control;
			this.pbClr0.Pressed = false;
			this.helpProvider.SetShowHelp(this.pbClr0, true);
			this.pbClr0.Size = new Size(116, 26);
			this.pbClr0.TabIndex = 6;
			this.pbClr0.ToolTip = "";
			this.pbClr0.ButtonClick += new EventHandler(this.nmPnlButton_ButtonClick);
			this.pbClr0.Click += new EventHandler(this.nmPnlButton_ButtonClick);
			// 
			// lblColColor
			// 
			this.lblColColor.Location = new Point(8, 0);
			this.lblColColor.Name = "lblColColor";
			this.helpProvider.SetShowHelp(this.lblColColor, false);
			this.lblColColor.Size = new Size(88, 16);
			this.lblColColor.TabIndex = 5;
			this.lblColColor.Text = "&Цвет:";
			// 
			// pnlColorMain
			// 
			this.pnlColorMain.Controls.Add(this.pnlColorCustom);
			this.pnlColorMain.Controls.Add(this.pnlColorStandart);
			this.pnlColorMain.Location = new Point(0, 48);
			this.pnlColorMain.Name = "pnlColorMain";
			this.helpProvider.SetShowHelp(this.pnlColorMain, false);
			this.pnlColorMain.Size = new Size(136, 149);
			this.pnlColorMain.TabIndex = 7;
			// 
			// pnlColorCustom
			// 
			this.pnlColorCustom.Controls.Add(this.pbClr63);
			this.pnlColorCustom.Controls.Add(this.pbClr64);
			this.pnlColorCustom.Controls.Add(this.pbClr62);
			this.pnlColorCustom.Controls.Add(this.pbClr61);
			this.pnlColorCustom.Controls.Add(this.pbClr60);
			this.pnlColorCustom.Controls.Add(this.pbClr59);
			this.pnlColorCustom.Controls.Add(this.pbClr58);
			this.pnlColorCustom.Controls.Add(this.pbClr57);
			this.pnlColorCustom.Controls.Add(this.pbClr55);
			this.pnlColorCustom.Controls.Add(this.pbClr56);
			this.pnlColorCustom.Controls.Add(this.pbClr54);
			this.pnlColorCustom.Controls.Add(this.pbClr53);
			this.pnlColorCustom.Controls.Add(this.pbClr52);
			this.pnlColorCustom.Controls.Add(this.pbClr51);
			this.pnlColorCustom.Controls.Add(this.pbClr50);
			this.pnlColorCustom.Controls.Add(this.pbClr49);
			this.pnlColorCustom.Dock = DockStyle.Fill;
			this.pnlColorCustom.Location = new Point(0, 104);
			this.pnlColorCustom.Name = "pnlColorCustom";
			this.helpProvider.SetShowHelp(this.pnlColorCustom, false);
			this.pnlColorCustom.Size = new Size(136, 45);
			this.pnlColorCustom.TabIndex = 1;
			// 
			// Custom color buttons
			// 
			InitColorButton(this.pbClr63, "pbClr63", Color.White, 104, 24, 63, true);
			InitColorButton(this.pbClr64, "pbClr64", Color.White, 120, 24, 64, true);
			InitColorButton(this.pbClr62, "pbClr62", Color.White, 88, 24, 62, true);
			InitColorButton(this.pbClr61, "pbClr61", Color.White, 72, 24, 61, true);
			InitColorButton(this.pbClr60, "pbClr60", Color.White, 56, 24, 60, true);
			InitColorButton(this.pbClr59, "pbClr59", Color.White, 40, 24, 59, true);
			InitColorButton(this.pbClr58, "pbClr58", Color.White, 24, 24, 58, true);
			InitColorButton(this.pbClr57, "pbClr57", Color.White, 8, 24, 57, true);
			InitColorButton(this.pbClr55, "pbClr55", Color.White, 104, 8, 55, true);
			InitColorButton(this.pbClr56, "pbClr56", Color.White, 120, 8, 56, true);
			InitColorButton(this.pbClr54, "pbClr54", Color.White, 88, 8, 54, true);
			InitColorButton(this.pbClr53, "pbClr53", Color.White, 72, 8, 53, true);
			InitColorButton(this.pbClr52, "pbClr52", Color.White, 56, 8, 52, true);
			InitColorButton(this.pbClr51, "pbClr51", Color.White, 40, 8, 51, true);
			InitColorButton(this.pbClr50, "pbClr50", Color.White, 24, 8, 50, true);
			InitColorButton(this.pbClr49, "pbClr49", Color.White, 8, 8, 49, true);
			// 
			// pnlColorStandart
			// 
			this.pnlColorStandart.Controls.Add(this.pbClr47);
			this.pnlColorStandart.Controls.Add(this.pbClr48);
			this.pnlColorStandart.Controls.Add(this.pbClr46);
			this.pnlColorStandart.Controls.Add(this.pbClr45);
			this.pnlColorStandart.Controls.Add(this.pbClr8);
			this.pnlColorStandart.Controls.Add(this.pbClr44);
			this.pnlColorStandart.Controls.Add(this.pbClr43);
			this.pnlColorStandart.Controls.Add(this.pbClr42);
			this.pnlColorStandart.Controls.Add(this.pbClr41);
			this.pnlColorStandart.Controls.Add(this.pbClr39);
			this.pnlColorStandart.Controls.Add(this.pbClr40);
			this.pnlColorStandart.Controls.Add(this.pbClr38);
			this.pnlColorStandart.Controls.Add(this.pbClr37);
			this.pnlColorStandart.Controls.Add(this.pbClr36);
			this.pnlColorStandart.Controls.Add(this.pbClr35);
			this.pnlColorStandart.Controls.Add(this.pbClr34);
			this.pnlColorStandart.Controls.Add(this.pbClr33);
			this.pnlColorStandart.Controls.Add(this.pbClr31);
			this.pnlColorStandart.Controls.Add(this.pbClr32);
			this.pnlColorStandart.Controls.Add(this.pbClr30);
			this.pnlColorStandart.Controls.Add(this.pbClr29);
			this.pnlColorStandart.Controls.Add(this.pbClr28);
			this.pnlColorStandart.Controls.Add(this.pbClr27);
			this.pnlColorStandart.Controls.Add(this.pbClr26);
			this.pnlColorStandart.Controls.Add(this.pbClr25);
			this.pnlColorStandart.Controls.Add(this.pbClr23);
			this.pnlColorStandart.Controls.Add(this.pbClr24);
			this.pnlColorStandart.Controls.Add(this.pbClr22);
			this.pnlColorStandart.Controls.Add(this.pbClr21);
			this.pnlColorStandart.Controls.Add(this.pbClr20);
			this.pnlColorStandart.Controls.Add(this.pbClr19);
			this.pnlColorStandart.Controls.Add(this.pbClr18);
			this.pnlColorStandart.Controls.Add(this.pbClr17);
			this.pnlColorStandart.Controls.Add(this.pbClr15);
			this.pnlColorStandart.Controls.Add(this.pbClr16);
			this.pnlColorStandart.Controls.Add(this.pbClr14);
			this.pnlColorStandart.Controls.Add(this.pbClr13);
			this.pnlColorStandart.Controls.Add(this.pbClr12);
			this.pnlColorStandart.Controls.Add(this.pbClr11);
			this.pnlColorStandart.Controls.Add(this.pbClr10);
			this.pnlColorStandart.Controls.Add(this.pbClr9);
			this.pnlColorStandart.Controls.Add(this.pbClr7);
			this.pnlColorStandart.Controls.Add(this.pbClr6);
			this.pnlColorStandart.Controls.Add(this.pbClr5);
			this.pnlColorStandart.Controls.Add(this.pbClr4);
			this.pnlColorStandart.Controls.Add(this.pbClr3);
			this.pnlColorStandart.Controls.Add(this.pbClr2);
			this.pnlColorStandart.Controls.Add(this.pbClr1);
			this.pnlColorStandart.Dock = DockStyle.Top;
			this.pnlColorStandart.Location = new Point(0, 0);
			this.pnlColorStandart.Name = "pnlColorStandart";
			this.helpProvider.SetShowHelp(this.pnlColorStandart, false);
			this.pnlColorStandart.Size = new Size(136, 104);
			this.pnlColorStandart.TabIndex = 0;
			// 
			// Standart color buttons
			// 
			InitColorButton(this.pbClr47, "pbClr47", Color.FromArgb(0, 0, 64), 104, 88, 47, false);
			InitColorButton(this.pbClr48, "pbClr48", Color.FromArgb(64, 0, 64), 120, 88, 48, false);
			InitColorButton(this.pbClr46, "pbClr46", Color.FromArgb(0, 64, 64), 88, 88, 46, false);
			InitColorButton(this.pbClr45, "pbClr45", Color.FromArgb(0, 64, 0), 72, 88, 45, false);
			InitColorButton(this.pbClr8, "pbClr8", Color.FromArgb(255, 192, 255), 120, 8, 8, false);
			InitColorButton(this.pbClr44, "pbClr44", Color.FromArgb(64, 64, 0), 56, 88, 44, false);
			InitColorButton(this.pbClr43, "pbClr43", Color.FromArgb(128, 64, 64), 40, 88, 43, false);
			InitColorButton(this.pbClr42, "pbClr42", Color.FromArgb(64, 0, 0), 24, 88, 42, false);
			InitColorButton(this.pbClr41, "pbClr41", Color.Black, 8, 88, 41, false);
			InitColorButton(this.pbClr39, "pbClr39", Color.Navy, 104, 72, 39, false);
			InitColorButton(this.pbClr40, "pbClr40", Color.Purple, 120, 72, 40, false);
			InitColorButton(this.pbClr38, "pbClr38", Color.Teal, 88, 72, 38, false);
			InitColorButton(this.pbClr37, "pbClr37", Color.Green, 72, 72, 37, false);
			InitColorButton(this.pbClr36, "pbClr36", Color.Olive, 56, 72, 36, false);
			InitColorButton(this.pbClr35, "pbClr35", Color.FromArgb(128, 64, 0), 40, 72, 35, false);
			InitColorButton(this.pbClr34, "pbClr34", Color.Maroon, 24, 72, 34, false);
			InitColorButton(this.pbClr33, "pbClr33", Color.FromArgb(64, 64, 64), 8, 72, 33, false);
			InitColorButton(this.pbClr31, "pbClr31", Color.FromArgb(0, 0, 192), 104, 56, 31, false);
			InitColorButton(this.pbClr32, "pbClr32", Color.FromArgb(192, 0, 192), 120, 56, 32, false);
			InitColorButton(this.pbClr30, "pbClr30", Color.FromArgb(0, 192, 192), 88, 56, 30, false);
			InitColorButton(this.pbClr29, "pbClr29", Color.FromArgb(0, 192, 0), 72, 56, 29, false);
			InitColorButton(this.pbClr28, "pbClr28", Color.FromArgb(192, 192, 0), 56, 56, 28, false);
			InitColorButton(this.pbClr27, "pbClr27", Color.FromArgb(192, 64, 0), 40, 56, 27, false);
			InitColorButton(this.pbClr26, "pbClr26", Color.FromArgb(192, 0, 0), 24, 56, 26, false);
			InitColorButton(this.pbClr25, "pbClr25", Color.Gray, 8, 56, 25, false);
			InitColorButton(this.pbClr23, "pbClr23", Color.Blue, 104, 40, 23, false);
			InitColorButton(this.pbClr24, "pbClr24", Color.Magenta, 120, 40, 24, false);
			InitColorButton(this.pbClr22, "pbClr22", Color.Aqua, 88, 40, 22, false);
			InitColorButton(this.pbClr21, "pbClr21", Color.Lime, 72, 40, 21, false);
			InitColorButton(this.pbClr20, "pbClr20", Color.Yellow, 56, 40, 20, false);
			InitColorButton(this.pbClr19, "pbClr19", Color.FromArgb(255, 128, 0), 40, 40, 19, false);
			InitColorButton(this.pbClr18, "pbClr18", Color.Red, 24, 40, 18, false);
			InitColorButton(this.pbClr17, "pbClr17", Color.Silver, 8, 40, 17, false);
			InitColorButton(this.pbClr15, "pbClr15", Color.FromArgb(128, 128, 255), 104, 24, 16, false);
			InitColorButton(this.pbClr16, "pbClr16", Color.FromArgb(255, 128, 255), 120, 24, 16, false);
			InitColorButton(this.pbClr14, "pbClr14", Color.FromArgb(128, 255, 255), 88, 24, 15, false);
			InitColorButton(this.pbClr13, "pbClr13", Color.FromArgb(128, 255, 128), 72, 24, 14, false);
			InitColorButton(this.pbClr12, "pbClr12", Color.FromArgb(255, 255, 128), 56, 24, 13, false);
			InitColorButton(this.pbClr11, "pbClr11", Color.FromArgb(255, 192, 128), 40, 24, 12, false);
			InitColorButton(this.pbClr10, "pbClr10", Color.FromArgb(255, 128, 128), 24, 24, 11, false);
			InitColorButton(this.pbClr9, "pbClr9", Color.FromArgb(224, 224, 224), 8, 24, 10, false);
			InitColorButton(this.pbClr7, "pbClr7", Color.FromArgb(192, 192, 255), 104, 8, 8, false);
			InitColorButton(this.pbClr6, "pbClr6", Color.FromArgb(192, 255, 255), 88, 8, 7, false);
			InitColorButton(this.pbClr5, "pbClr5", Color.FromArgb(192, 255, 192), 72, 8, 6, false);
			InitColorButton(this.pbClr4, "pbClr4", Color.FromArgb(255, 255, 192), 56, 8, 5, false);
			InitColorButton(this.pbClr3, "pbClr3", Color.FromArgb(255, 224, 192), 40, 8, 4, false);
			InitColorButton(this.pbClr2, "pbClr2", Color.FromArgb(255, 192, 192), 24, 8, 3, false);
			this.pbClr1.BackColor = SystemColors.Control;
			InitColorButton(this.pbClr1, "pbClr1", Color.White, 8, 8, 2, false);
			// 
			// panel2
			// 
			this.panel2.Dock = DockStyle.Left;
			this.panel2.Location = new Point(3, 18);
			this.panel2.Name = "panel2";
			this.helpProvider.SetShowHelp(this.panel2, false);
			this.panel2.Size = new Size(8, 387);
			this.panel2.TabIndex = 2;
			// 
			// pnlFake4
			// 
			this.pnlFake4.Dock = DockStyle.Bottom;
			this.pnlFake4.Location = new Point(3, 405);
			this.pnlFake4.Name = "pnlFake4";
			this.helpProvider.SetShowHelp(this.pnlFake4, false);
			this.pnlFake4.Size = new Size(530, 8);
			this.pnlFake4.TabIndex = 1;
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// nmColorCtrl
			// 
			this.Controls.Add(this.gbColumnsShading);
			this.Name = "nmColorCtrl";
			this.Size = new Size(536, 416);
			this.gbColumnsShading.ResumeLayout(false);
			this.pnlFake.ResumeLayout(false);
			this.pnlFake3.ResumeLayout(false);
			this.gbClrSample.ResumeLayout(false);
			this.pnlFake2.ResumeLayout(false);
			this.pnlColorMain.ResumeLayout(false);
			this.pnlColorCustom.ResumeLayout(false);
			this.pnlColorStandart.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// While true, a swatch click only changes what is shown; m_ColorValue stays as it is and
		/// no event fires. The ColorValue and ColorDefault setters set it around
		/// UpdateSelectedBkColor.
		/// </summary>
		private bool m_bLoading;
		/// <summary>
		/// Re-entry guard for the ShowColumnGroupBox setter while pnlFake is being moved.
		/// </summary>
		private bool _IsSetShowColumnGroupBox;

		private void gbColumnsShading_Enter(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shared handler for all swatches and pbClr0, also called directly with a null EventArgs.
		/// It assumes sender is an nmPnlButton.
		/// </summary>
		private void nmPnlButton_ButtonClick(object sender, EventArgs e)
		{
			// Releases every button first, so at most one is shown as pressed.
			foreach (nmPnlButton tmpBtn in pnlColorStandart.Controls ) tmpBtn.Pressed = false;
			foreach (nmPnlButton tmpBtn in pnlColorCustom.Controls ) tmpBtn.Pressed = false;
			pbClr0.Pressed = false;

			nmPnlButton pnlBtn = (nmPnlButton) sender;
			pnlBtn.Pressed = true;
			// pbClr0 is recognized by name and shows ColorDefault. Any other button shows its own
			// ButtonBackColor.
			lblClrSample.BackColor =  pnlBtn.Name == pbClr0.Name ?  m_ColorDefault : pnlBtn.ButtonBackColor ;
			if (m_bLoading) return;
			// The value is read back from the label, so choosing pbClr0 makes ColorValue equal
			// ColorDefault.
			m_ColorValue = lblClrSample.BackColor;
			FireAfterColorSelected();
		}

		/// <summary>
		/// Finds the button that represents m_ColorValue and selects it. The order is the default
		/// button, then standard swatches, then custom swatches, then recoloring pbClr49.
		/// </summary>
		protected void UpdateSelectedBkColor ()
		{
			nmPnlButton pbSelected = null;

			if (pbSelected == null)
			{
				// default
				if (m_ColorDefault == m_ColorValue)
				{
					// When the default color also appears in the grid, pbClr0 wins. For example,
					// ColorDefault = White and ColorValue = White presses pbClr0, not pbClr1.
					pbSelected = pbClr0;
				}
			}

			if (pbSelected == null)
			{
				// Standart
				foreach (nmPnlButton tmpBtn in pnlColorStandart.Controls )
				{
					// This uses Color's == operator, which compares named-color identity as well
					// as ARGB. Color.Red and Color.FromArgb(255, 0, 0) therefore do not match
					// here.
					if (tmpBtn.ButtonBackColor == m_ColorValue)
					{
						pbSelected = tmpBtn;
						break;
					}
				}
			}

			if (pbSelected == null)
			{
				// Custom
				foreach (nmPnlButton tmpBtn in pnlColorCustom.Controls )
				{
					if (tmpBtn.ButtonBackColor == m_ColorValue)
					{
						pbSelected = tmpBtn;
						break;
					}
				}
			}

			if (pbSelected == null)
			{
				// Back color not in matrix - use Custom last button and recolor
				pbSelected = pbClr49;
				// This overwrites whatever custom color pbClr49 held before.
				pbSelected.ButtonBackColor = m_ColorValue;
			}

			// Event firing depends on m_bLoading. Calls from the ColorValue and ColorDefault
			// setters do not raise AfterColorSelected.
			nmPnlButton_ButtonClick(pbSelected , null);
		}


		protected Color m_ColorValue = Color.Empty;
		public Color ColorValue
		{
			get
			{
				return m_ColorValue;
			}
			// Color.Empty is stored but leaves the pressed button and the sample as they were.
			set
			{
				m_bLoading = true;
				try
				{
					m_ColorValue = value;
					if (m_ColorValue == Color.Empty) return ;
					UpdateSelectedBkColor();
				}
				finally
				{
					m_bLoading = false;
				}
			}
		}

		/// <summary>
		/// Shows ColorDialog starting at the current color. Cancel leaves everything unchanged.
		/// </summary>
		private void pbMoreColors_Click(object sender, EventArgs e)
		{
			using (ColorDialog dlg = new ColorDialog())
			{
				dlg.Color = m_ColorValue;
				if (DialogResult.OK != dlg.ShowDialog(this)) return;

				m_ColorValue = dlg.Color;
				nmPnlButton pnlBtn = null;
				// Reuses the pressed custom swatch, if there is one, so repeated picks overwrite
				// the same slot. Otherwise the picked color goes to pbClr49.
				foreach (nmPnlButton tmpBtn in pnlColorCustom.Controls )
				{
					if (tmpBtn.Pressed)
					{
						pnlBtn = tmpBtn;
						break;
					}
				}

				if (pnlBtn == null ) pnlBtn = pbClr49;

				pnlBtn.ButtonBackColor = m_ColorValue;
				// m_bLoading is false here, so this stores the color and raises
				// AfterColorSelected.
				nmPnlButton_ButtonClick(pnlBtn, null);
			}
		}

		private Color m_ColorDefault = Color.Empty;
		public Color ColorDefault
		{
			get
			{
				return m_ColorDefault;
			}
			// Re-runs the selection because a new default can change whether pbClr0 matches
			// ColorValue. Color.Empty is stored without re-running it.
			set
			{
				m_bLoading = true;
				try
				{
					m_ColorDefault = value;
					if (m_ColorDefault == Color.Empty) return ;
					UpdateSelectedBkColor();
				}
				finally
				{
					m_bLoading = false;
				}

			}
		}

		public event nmEventHandlerAfterColorSelected AfterColorSelected;

		/// <summary>
		/// Sends m_ColorValue to subscribers. With no subscribers, nothing happens.
		/// </summary>
		private void FireAfterColorSelected()
		{
			if (AfterColorSelected != null)
			{
				AfterColorSelected(this, this.m_ColorValue);
			}
		}

		private void pbClr25_DoubleClick(object sender, EventArgs e)
		{

		}

		[System.ComponentModel.Category("Appearance")]
		public bool ShowColumnGroupBox
		{
			get
			{
				// Visible also reports false while any parent is hidden, so the getter can differ
				// from the last value assigned.
				return gbColumnsShading.Visible;
			}
			set
			{
				// While the constructor runs, assignments are ignored.
				if (_bIsInitialize) return;

				if (_IsSetShowColumnGroupBox)
					return;

				_IsSetShowColumnGroupBox = true;

				gbColumnsShading.Visible = value;

				// When the frame is hidden, pnlFake, which fills its parent, becomes a direct
				// child of this control so the swatches stay visible without the group box;
				// showing the frame moves it back.
				if (!value)
				{
					gbColumnsShading.Controls.Remove(pnlFake);
					this.Controls.Add(pnlFake);
				}
				else
				{
					this.Controls.Remove(pnlFake);
					gbColumnsShading.Controls.Add(pnlFake);
				}

				_IsSetShowColumnGroupBox = false;
			}
		}

		/// <summary>
		/// Gives pbClr0, lblClrSample, pbMoreColors and each of the 64 swatches the same help
		/// keyword.
		/// </summary>
		public void SetHelpProviderKeyword(string strValue)
		{
			this.helpProvider.SetHelpKeyword(this.lblClrSample		, strValue);
			this.helpProvider.SetHelpKeyword(this.pbMoreColors		, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr0			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr63			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr64			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr62			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr61			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr60			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr59			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr58			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr57			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr55			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr56			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr54			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr53			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr52			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr51			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr50			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr49			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr47			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr48			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr46			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr45			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr44			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr43			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr42			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr41			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr39			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr40			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr38			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr37			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr36			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr35			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr34			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr33			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr31			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr32			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr30			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr29			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr28			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr27			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr26			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr25			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr23			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr24			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr22			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr21			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr20			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr19			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr18			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr17			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr15			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr16			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr14			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr13			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr12			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr11			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr10			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr9			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr7			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr8			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr6			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr5			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr4			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr3			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr2			, strValue);
			this.helpProvider.SetHelpKeyword(this.pbClr1			, strValue);
		}

	}
}
