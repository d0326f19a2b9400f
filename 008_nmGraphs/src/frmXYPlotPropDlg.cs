/*
 * Provides the property page for an XY plot's data set. It edits the connecting line through an
 * embedded line-properties control, and it edits up to seven kinds of point markers, each with a
 * foreground and a background variant. The radio buttons choose the marker kind and the tab
 * chooses the variant. That pair resolves to one nmPointMarker slot in m_gbXYData, which becomes
 * m_CurEditedMarker. Font, size, colour and visibility edits change that marker directly, while a
 * new symbol comes from a reused modeless chooser and replaces the slot only when that chooser
 * closes without cancelling. SetDlgData must run before the user interacts, and m_bLoad stops
 * control events from echoing back while the controls are being filled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using nmProjInfo;
using nmShared;

using nmGraphs.GraphsDlgs;

namespace nmGraphs
{
	/// <summary>
	/// Summary description for frmXYPlotPropDlg.
	/// </summary>
	public class frmXYPlotPropDlg : UserControl
	{		
		/// <summary>
		/// The graph being edited. SetDlgData replaces it with the caller's object, so every marker
		/// and flag change made here lands in that object.
		/// </summary>
		public nmProjInfo.nmGraph1 m_gbXYData = new nmProjInfo.nmGraph1();
		private System.Windows.Forms.GroupBox groupBox1;
		private HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;

		#region Вспомогательны переменные
			/// <summary>
			/// The marker whose settings the font, size, colour and visibility controls currently
			/// show and change. InitPreviewMarker sets it.
			/// </summary>
			private nmPointMarker	m_CurEditedMarker;
			private ToolTip			toolTip;
			/// <summary>
			/// Re-entrancy guard. While it is true, control event handlers and InitPreviewMarker
			/// return at once, so filling controls in code does not write values back or recurse.
			/// </summary>
			private bool			m_bLoad;
		#endregion
			

		/// <summary>
		/// One symbol-chooser instance, reused for every edit. The constructor subscribes its
		/// BeforeClose event, which is where an accepted choice is stored.
		/// </summary>
		private nmShooseSymbolDlb Dlg	= new nmShooseSymbolDlb();	// диалог выбора символов
		private nmGraphLinePropCtrl nmGraphLinePropCtrl;
		private Panel pnlFake;
		private Panel pnlFakePreview;
		private Panel panel2;
		private nmWinControls.nmButton pbColor;
		private Button pbColorClick;
		private Label lblColor;
		private Label label1;
		private Label lblSize;
		private NumericUpDown nudFontSize;
		private Label lblFont;
		private ComboBox cbFonts;
		private Button pbMarkerSet;
		private RadioButton rbSelectedMarker;
		private RadioButton rbInvalidMarker;
		private RadioButton rbValidMarker;
		private Label lblMarkerPreview;
		private RadioButton rbParetoMarker;
		private Panel pnlSymbolSettings;
		private TabControl tabSymbolSettings;
		private TabPage tpSymbolForeground;
		private TabPage tpSymbolBackground;
		private CheckBox cbUseMarker;
		private PictureBox picBoxPreview;
		private PictureBox picBoxPreview2;
		private RadioButton rbParetoInvalidMarker;
		private RadioButton rbUserLabelMarker;
		private RadioButton rbNonCalculatedMarker;
		private CheckBox cbDrawSelectedPointVals;

		/// <summary>
		/// Text drawn by lblMarkerPreview_Paint. It is left empty when the symbol has to be painted
		/// by hand.
		/// </summary>
		private string m_sMarkerPreviewText = "";

		/// <summary>
		/// The rest of the constructor applies localized captions and help, then loads the font
		/// list and wires the chooser.
		/// </summary>
		public frmXYPlotPropDlg()
		{
			InitializeComponent();

			InitTextValuesnmGraphsfrmXYPlotPropDlg();
			InitHelpTextValuesnmGraphsfrmXYPlotPropDlg();

			// Wraps each installed font family in an nmFontFamily so the combo box can list them.
			// InitPreviewMarker later matches entries by family name.
			InstalledFontCollection myFontCollection	= new System.Drawing.Text.InstalledFontCollection();
			nmFontFamily[] mas							= new nmFontFamily[myFontCollection.Families.GetLength(0)];
			int i = 0;		
			foreach ( System.Drawing.FontFamily ff in myFontCollection.Families )
			{
				mas[i++] = new nmFontFamily(ff);
			}

			cbFonts.Items.Clear();
			cbFonts.Items.AddRange((object[])mas);
			Dlg.BeforeClose +=new nmEventHandlerBeforeClose(Dlg_BeforeClose);

			// The non-calculated button starts hidden and takes the Pareto button's position.
			// SetDlgData never shows both at once, so they share one slot in the layout.
			rbNonCalculatedMarker.Visible = false;
			rbNonCalculatedMarker.Location = rbParetoMarker.Location;
		}
		#region Установить текст интерфейса для frmXYPlotPropDlg.cs
		/// <summary>
		/// Replaces the designer's caption texts with strings from the language resources.
		/// </summary>
		private void InitTextValuesnmGraphsfrmXYPlotPropDlg()
		{
			this.groupBox1.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_GroupBox_groupBox1_Text;
			this.lblColor.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_Label_lblColor_Text;
			this.label1.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_Label_label1_Text;
			this.lblSize.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_Label_lblSize_Text;
			this.nudFontSize.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_NumericUpDown_nudFontSize_Text;
			this.lblFont.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_Label_lblFont_Text;
			this.rbSelectedMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_RadioButton_rbSelectedMarker_Text;
			this.rbInvalidMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_RadioButton_rbInValidMarker_Text;
			this.rbValidMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_RadioButton_rbValidMarker_Text;
			this.rbParetoMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoMarker_Text;
			this.rbNonCalculatedMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_RadioButton_rbNonCalculatedMarker_Text;
			this.rbParetoInvalidMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoInvalidMarker_Text;

			this.nmGraphLinePropCtrl.Caption = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_nmGraphLinePropCtrl_Caption;
			
			this.tpSymbolForeground.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_tpSymbolForeground_Text;
			this.tpSymbolBackground.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_tpSymbolBackground_Text;
			this.cbUseMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_cbUseMarker_Text;

			this.rbUserLabelMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmXYPlotPropDlg_RadioButton_rbUserMarker_Text;
		}
		#endregion

		#region Установить текст подсказки для frmXYPlotPropDlg.cs
		/// <summary>
		/// Gives each control a localized help string, a Topic navigator and a keyword. The help
		/// file path comes from the current language and replaces the designer's value.
		/// </summary>
		private void InitHelpTextValuesnmGraphsfrmXYPlotPropDlg()
		{
			this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
			//
			// pbColorClick
			//
			helpProvider.SetHelpString(this.pbColorClick, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_Button_pbColorClick_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.pbColorClick, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.pbColorClick, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_Button_pbColorClick_helpProvider_HelpKeyword);
			//
			//
			// nudFontSize
			//
			helpProvider.SetHelpString(this.nudFontSize, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_NumericUpDown_nudFontSize_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.nudFontSize, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.nudFontSize, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_NumericUpDown_nudFontSize_helpProvider_HelpKeyword);
			//
			// cbFonts
			//
			helpProvider.SetHelpString(this.cbFonts, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_ComboBox_cbFonts_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.cbFonts, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.cbFonts, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_ComboBox_cbFonts_helpProvider_HelpKeyword);
			//
			// pbMarkerSet
			//
			helpProvider.SetHelpString(this.pbMarkerSet, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_Button_pbMarkerSet_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.pbMarkerSet, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.pbMarkerSet, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_Button_pbMarkerSet_helpProvider_HelpKeyword);
			//
			// rbSelectedMarker
			//
			helpProvider.SetHelpString(this.rbSelectedMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbSelectedMarker_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.rbSelectedMarker, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.rbSelectedMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbSelectedMarker_helpProvider_HelpKeyword);
			//
			// rbInvalidMarker
			//
			helpProvider.SetHelpString(this.rbInvalidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.rbInvalidMarker, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.rbInvalidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpKeyword);
			//
			// rbValidMarker
			//
			helpProvider.SetHelpString(this.rbValidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.rbValidMarker, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.rbValidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpKeyword);
			//
			// rbParetoMarker
			//
			helpProvider.SetHelpString(this.rbParetoMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoMarker_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.rbParetoMarker, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.rbParetoMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoMarker_helpProvider_HelpKeyword);
			//
			// rbParetoInvalidMarker
			//
			helpProvider.SetHelpString(this.rbParetoInvalidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoInvalidMarker_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.rbParetoInvalidMarker, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.rbParetoInvalidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoInvalidMarker_helpProvider_HelpKeyword);
			//
			// rbNonCalculatedMarker
			//
			helpProvider.SetHelpString(this.rbNonCalculatedMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_NonCalculatedMarker_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.rbNonCalculatedMarker, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.rbNonCalculatedMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_RadioButton_NonCalculatedMarker_helpProvider_HelpKeyword);
			//
			// lblMarkerPreview
			//
			helpProvider.SetHelpString(this.lblMarkerPreview, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_Label_lblMarkerPreview_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.lblMarkerPreview, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.lblMarkerPreview, nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_Label_lblMarkerPreview_helpProvider_HelpKeyword);
			this.nmGraphLinePropCtrl.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmXYPlotPropDlg_nmGraphLinePropCtrl_nmGraphLinePropCtrl_helpProvider_HelpKeyword);
		}
		#endregion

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pnlFakePreview = new System.Windows.Forms.Panel();
			this.picBoxPreview2 = new System.Windows.Forms.PictureBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.cbDrawSelectedPointVals = new System.Windows.Forms.CheckBox();
			this.rbNonCalculatedMarker = new System.Windows.Forms.RadioButton();
			this.rbUserLabelMarker = new System.Windows.Forms.RadioButton();
			this.rbParetoInvalidMarker = new System.Windows.Forms.RadioButton();
			this.tabSymbolSettings = new System.Windows.Forms.TabControl();
			this.tpSymbolForeground = new System.Windows.Forms.TabPage();
			this.pnlSymbolSettings = new System.Windows.Forms.Panel();
			this.picBoxPreview = new System.Windows.Forms.PictureBox();
			this.cbUseMarker = new System.Windows.Forms.CheckBox();
			this.pbColor = new nmWinControls.nmButton();
			this.pbColorClick = new System.Windows.Forms.Button();
			this.lblColor = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblSize = new System.Windows.Forms.Label();
			this.nudFontSize = new System.Windows.Forms.NumericUpDown();
			this.lblFont = new System.Windows.Forms.Label();
			this.cbFonts = new System.Windows.Forms.ComboBox();
			this.pbMarkerSet = new System.Windows.Forms.Button();
			this.tpSymbolBackground = new System.Windows.Forms.TabPage();
			this.rbParetoMarker = new System.Windows.Forms.RadioButton();
			this.rbSelectedMarker = new System.Windows.Forms.RadioButton();
			this.rbInvalidMarker = new System.Windows.Forms.RadioButton();
			this.rbValidMarker = new System.Windows.Forms.RadioButton();
			this.lblMarkerPreview = new System.Windows.Forms.Label();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.pnlFake = new System.Windows.Forms.Panel();
			this.nmGraphLinePropCtrl = new nmGraphs.GraphsDlgs.nmGraphLinePropCtrl();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.pnlFakePreview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBoxPreview2)).BeginInit();
			this.panel2.SuspendLayout();
			this.tabSymbolSettings.SuspendLayout();
			this.tpSymbolForeground.SuspendLayout();
			this.pnlSymbolSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBoxPreview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFontSize)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.pnlFakePreview);
			this.groupBox1.Controls.Add(this.panel2);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(0, 128);
			this.groupBox1.Name = "groupBox1";
			this.helpProvider.SetShowHelp(this.groupBox1, false);
			this.groupBox1.Size = new System.Drawing.Size(560, 386);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Маркер";
			// 
			// pnlFakePreview
			// 
			this.pnlFakePreview.Controls.Add(this.picBoxPreview2);
			this.pnlFakePreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlFakePreview.Location = new System.Drawing.Point(328, 18);
			this.pnlFakePreview.Name = "pnlFakePreview";
			this.pnlFakePreview.Size = new System.Drawing.Size(229, 365);
			this.pnlFakePreview.TabIndex = 31;
			// 
			// picBoxPreview2
			// 
			this.picBoxPreview2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right));
			this.picBoxPreview2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picBoxPreview2.Location = new System.Drawing.Point(7, 148);
			this.picBoxPreview2.Name = "picBoxPreview2";
			this.picBoxPreview2.Size = new System.Drawing.Size(211, 202);
			this.picBoxPreview2.TabIndex = 1;
			this.picBoxPreview2.TabStop = false;
			this.picBoxPreview2.Paint += new System.Windows.Forms.PaintEventHandler(this.picBoxPreview_Paint);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.cbDrawSelectedPointVals);
			this.panel2.Controls.Add(this.rbNonCalculatedMarker);
			this.panel2.Controls.Add(this.rbUserLabelMarker);
			this.panel2.Controls.Add(this.rbParetoInvalidMarker);
			this.panel2.Controls.Add(this.tabSymbolSettings);
			this.panel2.Controls.Add(this.rbParetoMarker);
			this.panel2.Controls.Add(this.rbSelectedMarker);
			this.panel2.Controls.Add(this.rbInvalidMarker);
			this.panel2.Controls.Add(this.rbValidMarker);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel2.Location = new System.Drawing.Point(3, 18);
			this.panel2.Name = "panel2";
			this.helpProvider.SetShowHelp(this.panel2, false);
			this.panel2.Size = new System.Drawing.Size(325, 365);
			this.panel2.TabIndex = 32;
			// 
			// cbDrawSelectedPointVals
			// 
			this.cbDrawSelectedPointVals.AutoSize = true;
			this.cbDrawSelectedPointVals.Location = new System.Drawing.Point(11, 333);
			this.cbDrawSelectedPointVals.Name = "cbDrawSelectedPointVals";
			this.cbDrawSelectedPointVals.Size = new System.Drawing.Size(308, 21);
			this.cbDrawSelectedPointVals.TabIndex = 10;
			this.cbDrawSelectedPointVals.Text = "отрисовывать значения выбранной точки";
			this.cbDrawSelectedPointVals.UseVisualStyleBackColor = true;
			this.cbDrawSelectedPointVals.CheckedChanged += new System.EventHandler(this.cbDrawSelectedPointVals_CheckedChanged);
			// 
			// rbNonCalculatedMarker
			// 
			this.helpProvider.SetHelpNavigator(this.rbNonCalculatedMarker, System.Windows.Forms.HelpNavigator.Topic);
			this.rbNonCalculatedMarker.Location = new System.Drawing.Point(161, 88);
			this.rbNonCalculatedMarker.Name = "rbNonCalculatedMarker";
			this.helpProvider.SetShowHelp(this.rbNonCalculatedMarker, true);
			this.rbNonCalculatedMarker.Size = new System.Drawing.Size(290, 24);
			this.rbNonCalculatedMarker.TabIndex = 9;
			this.rbNonCalculatedMarker.Text = "для нерассчитанных точек";
			this.rbNonCalculatedMarker.CheckedChanged += new System.EventHandler(this.rbNonCalculatedMarker_CheckedChanged);
			// 
			// rbUserLabelMarker
			// 
			this.helpProvider.SetHelpKeyword(this.rbUserLabelMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.rbUserLabelMarker, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbUserLabelMarker, "Изменение параметров маркера для произвольно выбранной точки. ");
			this.rbUserLabelMarker.Location = new System.Drawing.Point(11, 68);
			this.rbUserLabelMarker.Name = "rbUserLabelMarker";
			this.helpProvider.SetShowHelp(this.rbUserLabelMarker, true);
			this.rbUserLabelMarker.Size = new System.Drawing.Size(290, 24);
			this.rbUserLabelMarker.TabIndex = 5;
			this.rbUserLabelMarker.Text = "для метки пользователя";
			this.rbUserLabelMarker.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			// 
			// rbParetoInvalidMarker
			// 
			this.helpProvider.SetHelpKeyword(this.rbParetoInvalidMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.rbParetoInvalidMarker, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbParetoInvalidMarker, "Изменение параметров маркера для произвольно выбранной точки. ");
			this.rbParetoInvalidMarker.Location = new System.Drawing.Point(11, 108);
			this.rbParetoInvalidMarker.Name = "rbParetoInvalidMarker";
			this.helpProvider.SetShowHelp(this.rbParetoInvalidMarker, true);
			this.rbParetoInvalidMarker.Size = new System.Drawing.Size(308, 24);
			this.rbParetoInvalidMarker.TabIndex = 7;
			this.rbParetoInvalidMarker.Text = "для Парето точек, не удовлетворяющих фильтру";
			this.rbParetoInvalidMarker.CheckedChanged += new System.EventHandler(this.rbParetoInvalidMarker_CheckedChanged);
			// 
			// tabSymbolSettings
			// 
			this.tabSymbolSettings.Controls.Add(this.tpSymbolForeground);
			this.tabSymbolSettings.Controls.Add(this.tpSymbolBackground);
			this.tabSymbolSettings.Location = new System.Drawing.Point(11, 140);
			this.tabSymbolSettings.Name = "tabSymbolSettings";
			this.tabSymbolSettings.SelectedIndex = 0;
			this.tabSymbolSettings.Size = new System.Drawing.Size(308, 187);
			this.tabSymbolSettings.TabIndex = 8;
			this.tabSymbolSettings.SelectedIndexChanged += new System.EventHandler(this.tabSymbolSettings_SelectedIndexChanged);
			// 
			// tpSymbolForeground
			// 
			this.tpSymbolForeground.Controls.Add(this.pnlSymbolSettings);
			this.tpSymbolForeground.Location = new System.Drawing.Point(4, 25);
			this.tpSymbolForeground.Name = "tpSymbolForeground";
			this.tpSymbolForeground.Padding = new System.Windows.Forms.Padding(3);
			this.tpSymbolForeground.Size = new System.Drawing.Size(300, 158);
			this.tpSymbolForeground.TabIndex = 0;
			this.tpSymbolForeground.Text = "Передний";
			this.tpSymbolForeground.UseVisualStyleBackColor = true;
			// 
			// pnlSymbolSettings
			// 
			this.pnlSymbolSettings.Controls.Add(this.picBoxPreview);
			this.pnlSymbolSettings.Controls.Add(this.cbUseMarker);
			this.pnlSymbolSettings.Controls.Add(this.pbColor);
			this.pnlSymbolSettings.Controls.Add(this.pbColorClick);
			this.pnlSymbolSettings.Controls.Add(this.lblColor);
			this.pnlSymbolSettings.Controls.Add(this.label1);
			this.pnlSymbolSettings.Controls.Add(this.lblSize);
			this.pnlSymbolSettings.Controls.Add(this.nudFontSize);
			this.pnlSymbolSettings.Controls.Add(this.lblFont);
			this.pnlSymbolSettings.Controls.Add(this.cbFonts);
			this.pnlSymbolSettings.Controls.Add(this.pbMarkerSet);
			this.pnlSymbolSettings.Location = new System.Drawing.Point(3, 3);
			this.pnlSymbolSettings.Name = "pnlSymbolSettings";
			this.pnlSymbolSettings.Size = new System.Drawing.Size(276, 152);
			this.pnlSymbolSettings.TabIndex = 44;
			// 
			// picBoxPreview
			// 
			this.picBoxPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right));
			this.picBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picBoxPreview.Location = new System.Drawing.Point(143, 41);
			this.picBoxPreview.Name = "picBoxPreview";
			this.picBoxPreview.Size = new System.Drawing.Size(119, 80);
			this.picBoxPreview.TabIndex = 2;
			this.picBoxPreview.TabStop = false;
			this.picBoxPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.picBoxPreview_Paint);
			// 
			// cbUseMarker
			// 
			this.cbUseMarker.AutoSize = true;
			this.cbUseMarker.Checked = true;
			this.cbUseMarker.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbUseMarker.Location = new System.Drawing.Point(4, 127);
			this.cbUseMarker.Name = "cbUseMarker";
			this.cbUseMarker.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cbUseMarker.Size = new System.Drawing.Size(122, 21);
			this.cbUseMarker.TabIndex = 13;
			this.cbUseMarker.Text = "Использовать";
			this.cbUseMarker.UseVisualStyleBackColor = true;
			this.cbUseMarker.CheckedChanged += new System.EventHandler(this.cbUseMarker_CheckedChanged);
			// 
			// pbColor
			// 
			this.pbColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbColor.Location = new System.Drawing.Point(83, 99);
			this.pbColor.Name = "pbColor";
			this.helpProvider.SetShowHelp(this.pbColor, true);
			this.pbColor.Size = new System.Drawing.Size(46, 16);
			this.pbColor.TabIndex = 12;
			this.pbColor.TabStop = false;
			// 
			// pbColorClick
			// 
			this.helpProvider.SetHelpKeyword(this.pbColorClick, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.pbColorClick, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbColorClick, "Открытие диалогового окна, в котором можно изменить цвет маркера.");
			this.pbColorClick.Location = new System.Drawing.Point(75, 95);
			this.pbColorClick.Name = "pbColorClick";
			this.helpProvider.SetShowHelp(this.pbColorClick, true);
			this.pbColorClick.Size = new System.Drawing.Size(62, 26);
			this.pbColorClick.TabIndex = 12;
			this.pbColorClick.Click += new System.EventHandler(this.pbColorClick_Click);
			// 
			// lblColor
			// 
			this.lblColor.Location = new System.Drawing.Point(1, 97);
			this.lblColor.Name = "lblColor";
			this.helpProvider.SetShowHelp(this.lblColor, false);
			this.lblColor.Size = new System.Drawing.Size(70, 24);
			this.lblColor.TabIndex = 40;
			this.lblColor.Text = "Цвет:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(1, 65);
			this.label1.Name = "label1";
			this.helpProvider.SetShowHelp(this.label1, false);
			this.label1.Size = new System.Drawing.Size(70, 24);
			this.label1.TabIndex = 39;
			this.label1.Text = "Символ:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSize
			// 
			this.lblSize.Location = new System.Drawing.Point(1, 41);
			this.lblSize.Name = "lblSize";
			this.helpProvider.SetShowHelp(this.lblSize, false);
			this.lblSize.Size = new System.Drawing.Size(70, 24);
			this.lblSize.TabIndex = 38;
			this.lblSize.Text = "Размер:";
			this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudFontSize
			// 
			this.helpProvider.SetHelpKeyword(this.nudFontSize, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.nudFontSize, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.nudFontSize, "Поле ввода требуемого размера маркера.");
			this.nudFontSize.Location = new System.Drawing.Point(75, 41);
			this.nudFontSize.Name = "nudFontSize";
			this.helpProvider.SetShowHelp(this.nudFontSize, true);
			this.nudFontSize.Size = new System.Drawing.Size(62, 22);
			this.nudFontSize.TabIndex = 10;
			this.nudFontSize.ValueChanged += new System.EventHandler(this.nudFontSize_ValueChanged);
			// 
			// lblFont
			// 
			this.lblFont.Location = new System.Drawing.Point(1, 9);
			this.lblFont.Name = "lblFont";
			this.helpProvider.SetShowHelp(this.lblFont, false);
			this.lblFont.Size = new System.Drawing.Size(70, 24);
			this.lblFont.TabIndex = 36;
			this.lblFont.Text = "Шрифт:";
			this.lblFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbFonts
			// 
			this.helpProvider.SetHelpKeyword(this.cbFonts, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.cbFonts, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.cbFonts, "Раскрывающийся список Шрифт, в котором можно изменить шрифтовое оформление выбр" +
					"анного маркера.");
			this.cbFonts.ItemHeight = 16;
			this.cbFonts.Location = new System.Drawing.Point(77, 9);
			this.cbFonts.Name = "cbFonts";
			this.helpProvider.SetShowHelp(this.cbFonts, true);
			this.cbFonts.Size = new System.Drawing.Size(185, 24);
			this.cbFonts.TabIndex = 9;
			this.cbFonts.SelectedIndexChanged += new System.EventHandler(this.cbFonts_SelectedIndexChanged);
			// 
			// pbMarkerSet
			// 
			this.helpProvider.SetHelpKeyword(this.pbMarkerSet, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.pbMarkerSet, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbMarkerSet, "Открытие диалогового окна, в котором можно выбрать другой знак маркера.");
			this.pbMarkerSet.Location = new System.Drawing.Point(75, 65);
			this.pbMarkerSet.Name = "pbMarkerSet";
			this.helpProvider.SetShowHelp(this.pbMarkerSet, true);
			this.pbMarkerSet.Size = new System.Drawing.Size(62, 26);
			this.pbMarkerSet.TabIndex = 11;
			this.pbMarkerSet.Click += new System.EventHandler(this.pbMarkerSet_Click);
			this.pbMarkerSet.Paint += new System.Windows.Forms.PaintEventHandler(this.pbMarkerSet_Paint);
			// 
			// tpSymbolBackground
			// 
			this.tpSymbolBackground.Location = new System.Drawing.Point(4, 25);
			this.tpSymbolBackground.Name = "tpSymbolBackground";
			this.tpSymbolBackground.Padding = new System.Windows.Forms.Padding(3);
			this.tpSymbolBackground.Size = new System.Drawing.Size(300, 158);
			this.tpSymbolBackground.TabIndex = 1;
			this.tpSymbolBackground.Text = "Фоновый";
			this.tpSymbolBackground.UseVisualStyleBackColor = true;
			// 
			// rbParetoMarker
			// 
			this.helpProvider.SetHelpKeyword(this.rbParetoMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.rbParetoMarker, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbParetoMarker, "Изменение параметров маркера для произвольно выбранной точки. ");
			this.rbParetoMarker.Location = new System.Drawing.Point(11, 88);
			this.rbParetoMarker.Name = "rbParetoMarker";
			this.helpProvider.SetShowHelp(this.rbParetoMarker, true);
			this.rbParetoMarker.Size = new System.Drawing.Size(290, 24);
			this.rbParetoMarker.TabIndex = 6;
			this.rbParetoMarker.Text = "для Парето точек";
			this.rbParetoMarker.CheckedChanged += new System.EventHandler(this.rbParetoMarker_CheckedChanged);
			// 
			// rbSelectedMarker
			// 
			this.helpProvider.SetHelpKeyword(this.rbSelectedMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.rbSelectedMarker, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbSelectedMarker, "Изменение параметров маркера для произвольно выбранной точки. ");
			this.rbSelectedMarker.Location = new System.Drawing.Point(11, 48);
			this.rbSelectedMarker.Name = "rbSelectedMarker";
			this.helpProvider.SetShowHelp(this.rbSelectedMarker, true);
			this.rbSelectedMarker.Size = new System.Drawing.Size(290, 24);
			this.rbSelectedMarker.TabIndex = 4;
			this.rbSelectedMarker.Text = "для выбранной пользователем точки";
			this.rbSelectedMarker.CheckedChanged += new System.EventHandler(this.rbSelectedMarker_CheckedChanged);
			// 
			// rbInvalidMarker
			// 
			this.helpProvider.SetHelpKeyword(this.rbInvalidMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.rbInvalidMarker, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbInvalidMarker, "Изменение параметров маркера для точек, не удовлетворяющих настройкам фильтра. " +
					"");
			this.rbInvalidMarker.Location = new System.Drawing.Point(11, 28);
			this.rbInvalidMarker.Name = "rbInvalidMarker";
			this.helpProvider.SetShowHelp(this.rbInvalidMarker, true);
			this.rbInvalidMarker.Size = new System.Drawing.Size(290, 24);
			this.rbInvalidMarker.TabIndex = 3;
			this.rbInvalidMarker.Text = "для не удовлетворяющих фильтру точек";
			this.rbInvalidMarker.CheckedChanged += new System.EventHandler(this.rbInvalidMarker_CheckedChanged);
			// 
			// rbValidMarker
			// 
			this.rbValidMarker.Checked = true;
			this.helpProvider.SetHelpKeyword(this.rbValidMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm");
			this.helpProvider.SetHelpNavigator(this.rbValidMarker, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbValidMarker, "Изменение параметров маркера для точек, удовлетворяющих настройкам фильтра.");
			this.rbValidMarker.Location = new System.Drawing.Point(11, 8);
			this.rbValidMarker.Name = "rbValidMarker";
			this.helpProvider.SetShowHelp(this.rbValidMarker, true);
			this.rbValidMarker.Size = new System.Drawing.Size(290, 24);
			this.rbValidMarker.TabIndex = 2;
			this.rbValidMarker.TabStop = true;
			this.rbValidMarker.Text = "для удовлетворяющих фильтру точек";
			this.rbValidMarker.CheckedChanged += new System.EventHandler(this.rbValidMarker_CheckedChanged);
			// 
			// lblMarkerPreview
			// 
			this.lblMarkerPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpProvider.SetHelpNavigator(this.lblMarkerPreview, System.Windows.Forms.HelpNavigator.Topic);
			this.lblMarkerPreview.Location = new System.Drawing.Point(0, 0);
			this.lblMarkerPreview.Name = "lblMarkerPreview";
			this.helpProvider.SetShowHelp(this.lblMarkerPreview, true);
			this.lblMarkerPreview.Size = new System.Drawing.Size(231, 121);
			this.lblMarkerPreview.TabIndex = 0;
			this.lblMarkerPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.lblMarkerPreview_Paint);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// pnlFake
			// 
			this.pnlFake.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlFake.Location = new System.Drawing.Point(0, 120);
			this.pnlFake.Name = "pnlFake";
			this.helpProvider.SetShowHelp(this.pnlFake, false);
			this.pnlFake.Size = new System.Drawing.Size(560, 8);
			this.pnlFake.TabIndex = 11;
			// 
			// nmGraphLinePropCtrl
			// 
			this.nmGraphLinePropCtrl.Caption = "Соединительная линия";
			this.nmGraphLinePropCtrl.Dock = System.Windows.Forms.DockStyle.Top;
			this.nmGraphLinePropCtrl.LineToSet = null;
			this.nmGraphLinePropCtrl.Location = new System.Drawing.Point(0, 0);
			this.nmGraphLinePropCtrl.Name = "nmGraphLinePropCtrl";
			this.helpProvider.SetShowHelp(this.nmGraphLinePropCtrl, false);
			this.nmGraphLinePropCtrl.ShowPreview = true;
			this.nmGraphLinePropCtrl.Size = new System.Drawing.Size(560, 120);
			this.nmGraphLinePropCtrl.TabIndex = 1;
			// 
			// frmXYPlotPropDlg
			// 
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pnlFake);
			this.Controls.Add(this.nmGraphLinePropCtrl);
			this.Name = "frmXYPlotPropDlg";
			this.Size = new System.Drawing.Size(560, 529);
			this.groupBox1.ResumeLayout(false);
			this.pnlFakePreview.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picBoxPreview2)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.tabSymbolSettings.ResumeLayout(false);
			this.tpSymbolForeground.ResumeLayout(false);
			this.pnlSymbolSettings.ResumeLayout(false);
			this.pnlSymbolSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBoxPreview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFontSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		//Установить строку поиска для фоновой помощи. Если контрола в данном окне нет то впечатку текст строки strValue
		public void SetHelpProviderKeyword(string strValue)
		{
			// Points every listed control at one help keyword and forwards it to the line control.
			helpProvider.SetHelpKeyword(this.pbColorClick, strValue);
			helpProvider.SetHelpKeyword(this.nudFontSize, strValue);
			helpProvider.SetHelpKeyword(this.cbFonts, strValue);
			helpProvider.SetHelpKeyword(this.pbMarkerSet, strValue);
			helpProvider.SetHelpKeyword(this.rbSelectedMarker, strValue);
			helpProvider.SetHelpKeyword(this.rbInvalidMarker, strValue);
			helpProvider.SetHelpKeyword(this.rbValidMarker, strValue);
			helpProvider.SetHelpKeyword(this.lblMarkerPreview, strValue);
			helpProvider.SetHelpKeyword(this.rbParetoMarker, strValue);
			helpProvider.SetHelpKeyword(this.rbNonCalculatedMarker, strValue);
			nmGraphLinePropCtrl.SetHelpProviderKeyword(strValue);
		}

		/// <summary>
		/// Loads a graph into the page. It first resets to the valid marker on the foreground tab
		/// with m_bLoad raised, so those changes fire no handlers. The panel is moved by hand
		/// because the tab handler is suppressed.
		/// </summary>
		public void SetDlgData(nmProjInfo.nmGraph1 gbXYData)
		{
			m_bLoad = true;	
			rbValidMarker.Checked = true;
			tabSymbolSettings.SelectedTab = tpSymbolForeground;
			tpSymbolBackground.Controls.Remove(pnlSymbolSettings);
			tpSymbolForeground.Controls.Add(pnlSymbolSettings);
			m_bLoad = false;
			
			// m_bLoad is lowered before this call, because InitPreviewMarker would return at once
			// while it is set.
			m_gbXYData = gbXYData;		
			InitPreviewMarker(MarkerValid);
			nmGraphLinePropCtrl.LineToSet = m_gbXYData.Line;
			// This also fires cbDrawSelectedPointVals_CheckedChanged, which writes the same value
			// straight back.
			cbDrawSelectedPointVals.Checked = m_gbXYData._bDrawSelectedVals;

			// Picks which radio buttons appear for the data set type. EQUAL_TIME shows the
			// non-calculated button and hides both Pareto buttons. PARETO hides all three, because
			// MarkerValid and MarkerInvalid already map to the Pareto slots in that case. Any
			// other type shows the Pareto buttons only.
			switch (gbXYData.DataSetType)
			{
				case nmGraphDataSetType.EQUAL_TIME:
					{
						rbParetoMarker.Visible = false;
						rbParetoInvalidMarker.Visible = false;
						rbNonCalculatedMarker.Visible = true;
					}
					break;
				case nmGraphDataSetType.PARETO:
					{
						// If a now-hidden Pareto button were checked, the check moves to the valid
						// or invalid button, which edit the same slots for PARETO data.
						if (rbParetoMarker.Checked)
						{
							rbParetoMarker.Checked = false;
							rbValidMarker.Checked = true;
						}

						if (rbParetoInvalidMarker.Checked)
						{
							rbParetoInvalidMarker.Checked = false;
							rbInvalidMarker.Checked = true;
						}

						rbParetoMarker.Visible = false;
						rbParetoInvalidMarker.Visible = false;
						rbNonCalculatedMarker.Visible = false;
					} break;
				default:
					{
						rbParetoMarker.Visible = true;
						rbParetoInvalidMarker.Visible = true;
						rbNonCalculatedMarker.Visible = false;
					}
				break;
			}
		}		

		/// <summary>
		/// Makes Marker the current one and copies its font, colour, symbol and visibility into the
		/// controls. m_bLoad is raised while it does so, so the combo box and spinner handlers it
		/// triggers do not write back.
		/// </summary>
		private void InitPreviewMarker(nmPointMarker Marker)
		{
			// Also blocks the calls that cbFonts and nudFontSize events make back into this method
			// while the controls are being set.
			if(m_bLoad)return;
			m_bLoad=true;
			m_CurEditedMarker=Marker;
			
			lblMarkerPreview.Font		= Marker.MarkerFont.GetNetFont();
			lblMarkerPreview.ForeColor	= Marker.Color;
			// The symbol button always uses the marker's font family at size 10, so large marker
			// sizes still fit on it.
			System.Drawing.Font curFont = new System.Drawing.Font(lblMarkerPreview.Font.Name, 10);
			pbMarkerSet.Font = curFont;

			// A symbol of "&" is not put into the Text property. pbMarkerSet_Paint draws it with
			// nmFont.DrawControlText instead, and the label preview text is left empty.
			if (DrawSymbolPatchCheck(m_CurEditedMarker.sMarkSymbol))
			{
				// Надо рисовать на контроле собственоручно
				m_sMarkerPreviewText = "";
				pbMarkerSet.Text = "";
			}
			else
			{
				m_sMarkerPreviewText = Marker.sMarkSymbol;
				pbMarkerSet.Text			= m_CurEditedMarker.sMarkSymbol;
			}
			pbColor.BackColor			= Marker.Color;

			RedrawMarkerPreview();
			pbMarkerSet.Refresh();

			// Searches the font list for the marker's family by name. If nothing matches, i ends
			// at Count and the selection becomes -1. The spinner is then set to the font size,
			// which must lie within its Minimum and Maximum range.
			Font cur_font = lblMarkerPreview.Font;
			int i=0;
			for (; i<cbFonts.Items.Count; ++i) 
			{
				if(((nmFontFamily)cbFonts.Items[i]).FontFamily.Name==cur_font.Name)break;
			}
			cbFonts.SelectedIndex=(i>=cbFonts.Items.Count)?(-1):(i);

			// шрифтовые параметры
			nudFontSize.Value=(decimal)cur_font.Size;

			// видимость
			cbUseMarker.Checked = Marker.Used;
			
			// Repaints the previews again after the visibility check box has been updated.
			RedrawMarkerPreview();

			m_bLoad=false;
		}

		/// <summary>
		/// Hands the chooser a fresh marker that copies the current colour, font, symbol and Used
		/// flag. The stored marker then stays unchanged until Dlg_BeforeClose accepts a result.
		/// </summary>
		private void pbMarkerSet_Click(object sender, System.EventArgs e)
		{
			nmPointMarker tempMarker = new nmPointMarker();
			tempMarker.SetDefaultProp();
			tempMarker.Color				= m_CurEditedMarker.Color;		// цвет
			tempMarker.MarkerFont.SetFont( m_CurEditedMarker.MarkerFont.GetNetFont() );		// шрифт 
			tempMarker.sMarkSymbol		= m_CurEditedMarker.sMarkSymbol;	// информация для построени
			tempMarker.Used				= m_CurEditedMarker.Used;		// используется при отображении графика на всех точках

			Dlg.PointMarker				= tempMarker;								
			Dlg.Location				= this.PointToScreen(pbMarkerSet.Location);
			// Shows the chooser modelessly, so this method returns before a choice is made. The
			// result arrives in Dlg_BeforeClose.
			Dlg.Show(this);
		}

		private void pbXYPropSetDefault_Click(object sender, System.EventArgs e)
		{

		}

		private void pbOk_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Runs when the chooser closes. On cancel, nothing changes. Otherwise the chooser's marker
		/// replaces the slot picked by the tab and the checked radio button. Valid and invalid go
		/// through the properties that switch to Pareto slots for PARETO data.
		/// </summary>
		private void Dlg_BeforeClose(object sender, bool bIsCancel)
		{
			if (!bIsCancel) 
			{	
				// The foreground tab writes the first-set slots and the background tab writes the
				// slots ending in 2. Only one radio button in the panel can be checked, so at most
				// one branch runs.
				if (tabSymbolSettings.SelectedTab == tpSymbolForeground)
				{
					if (rbValidMarker.Checked)
						MarkerValid = Dlg.PointMarker;
					else if (rbInvalidMarker.Checked)
						MarkerInvalid = Dlg.PointMarker;
					else if (rbSelectedMarker.Checked)
						m_gbXYData.ptMarkerSelected = Dlg.PointMarker;
					else if (rbUserLabelMarker.Checked)
						m_gbXYData.ptMarkerLabel = Dlg.PointMarker;
					else if (rbParetoMarker.Checked)
						m_gbXYData.ptMarkerPareto = Dlg.PointMarker;
					else if (rbParetoInvalidMarker.Checked)
						m_gbXYData.ptMarkerParetoInvalid = Dlg.PointMarker;
					else if (rbNonCalculatedMarker.Checked)
						m_gbXYData.ptMarkerNonCalculated = Dlg.PointMarker;
				}
				else
				{
					if (rbValidMarker.Checked)
						MarkerValid2 = Dlg.PointMarker;
					else if (rbInvalidMarker.Checked)
						MarkerInvalid2 = Dlg.PointMarker;
					else if (rbSelectedMarker.Checked)
						m_gbXYData.ptMarkerSelected2 = Dlg.PointMarker;
					else if (rbUserLabelMarker.Checked)
						m_gbXYData.ptMarkerLabel2 = Dlg.PointMarker;
					else if (rbParetoMarker.Checked)
						m_gbXYData.ptMarkerPareto2 = Dlg.PointMarker;
					else if (rbParetoInvalidMarker.Checked)
						m_gbXYData.ptMarkerParetoInvalid2 = Dlg.PointMarker;
					else if (rbNonCalculatedMarker.Checked)
						m_gbXYData.ptMarkerNonCalculated2 = Dlg.PointMarker;
				}

				// The draw-selected-values flag is saved again here, on top of its own check box
				// handler.
				m_gbXYData._bDrawSelectedVals = cbDrawSelectedPointVals.Checked;

				// Makes the newly stored marker the edited one, so the next font or colour change
				// applies to it and not to the replaced object.
				InitPreviewMarker(Dlg.PointMarker);
			}
		}

		/// <summary>
		/// Applies the chosen family to the current marker, then reloads the controls and previews
		/// from it.
		/// </summary>
		private void cbFonts_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FontFromControls();	 
			InitPreviewMarker(m_CurEditedMarker);
		}

		/// <summary>
		/// Builds a font from the selected family and the spinner size and stores it in the current
		/// marker. It does nothing during loading or when no family is selected.
		/// </summary>
		protected void FontFromControls()
		{
			if (m_bLoad)
				return;

			if (cbFonts.SelectedIndex < 0)
				return;

			Font curNetFont = null;
			float curSize	= (float)nudFontSize.Value;
			string curName	= ((nmFontFamily)cbFonts.SelectedItem).FontFamily.Name;
			// The Font constructor can throw, for example when the size is 0 or the family lacks a
			// regular style. In that case the marker keeps its present font. For example, with the
			// spinner at 0, new Font throws and the old font is written back unchanged.
			try
			{
				curNetFont = new Font(curName,curSize);
			}
			catch
			{
				curNetFont = m_CurEditedMarker.MarkerFont.GetNetFont();
			}

			m_CurEditedMarker.MarkerFont.SetFont( curNetFont );
		}

		/// <summary>
		/// Same path as a font change. A new size is stored through FontFromControls, then the
		/// controls are reloaded.
		/// </summary>
		private void nudFontSize_ValueChanged(object sender, System.EventArgs e)
		{
			FontFromControls();	 
			InitPreviewMarker(m_CurEditedMarker);
		}

		/// <summary>
		/// Opens a colour dialog seeded with the current marker colour and applies the result only
		/// on OK. The previews are refreshed either way.
		/// </summary>
		private void pbColorClick_Click(object sender, System.EventArgs e)
		{
			using (ColorDialog curColorDialog = new ColorDialog())
			{
				curColorDialog.Color = m_CurEditedMarker.Color;
				if (DialogResult.OK == curColorDialog.ShowDialog(this))
				{
					m_CurEditedMarker.Color = curColorDialog.Color;
				}
			}

			InitPreviewMarker(m_CurEditedMarker);
		}


		/// <summary>
		/// Returns true only for the "&amp;" symbol, which the code paints by hand instead of
		/// putting into a control's Text.
		/// </summary>
		bool DrawSymbolPatchCheck(string sSymbol)
		{
			return sSymbol == "&";
		}

		/// <summary>
		/// Paints the "&amp;" symbol onto the symbol button in the button's own font and fore
		/// colour. Every other symbol is shown through the button's Text.
		/// </summary>
		private void pbMarkerSet_Paint(object sender, PaintEventArgs e)
		{
			Font font = this.pbMarkerSet.Font;

			// Paint can arrive before any marker has been loaded.
			if (m_CurEditedMarker == null)
				return;

			// нарисовать текст, чтоб в наших щрифтах он отображался коректно
			if (!DrawSymbolPatchCheck(m_CurEditedMarker.sMarkSymbol))
				return;
			
			nmShared.nmFont.DrawControlText(this.m_CurEditedMarker.sMarkSymbol, this.pbMarkerSet.ForeColor, (Control)sender, e.Graphics, font);
		}

		private void lblMarkerSet_Paint(object sender, PaintEventArgs e)
		{
			Font font = this.lblMarkerPreview.Font;

			if (m_CurEditedMarker == null)
				return;

			// нарисовать текст, чтоб в наших щрифтах он отображался коректно
			if (!DrawSymbolPatchCheck(m_CurEditedMarker.sMarkSymbol))
				return;
			
			nmShared.nmFont.DrawControlText(this.m_CurEditedMarker.sMarkSymbol, this.m_CurEditedMarker.Color, (Control)sender, e.Graphics, font);
		}

		/// <summary>
		/// Clears the label and draws m_sMarkerPreviewText centred in the marker's font and colour.
		/// For example, a 231x121 label and a 20x18 text give x = 115 - 10 = 105 and y = 60 - 9 =
		/// 51, because the width and height are halved as integers.
		/// </summary>
		private void lblMarkerPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// очистить фон
			e.Graphics.Clear(lblMarkerPreview.BackColor);

			// рассчитать длину текста
			SizeF textSize = e.Graphics.MeasureString(m_sMarkerPreviewText, lblMarkerPreview.Font);

			// нарисовать текст по центру
			using (SolidBrush curBrush = new SolidBrush(lblMarkerPreview.ForeColor))
			{
				e.Graphics.DrawString(m_sMarkerPreviewText,
							lblMarkerPreview.Font,
							curBrush,
							lblMarkerPreview.Width / 2 - textSize.Width / 2,
							lblMarkerPreview.Height / 2 - textSize.Height / 2);
			}
		}


		#region Вспомогательныне методы

		/// <summary>
		/// True only when a graph is loaded and its data set type is PARETO.
		/// </summary>
		bool isParetoType{get{return (m_gbXYData!=null && nmProjInfo.nmGraphDataSetType.PARETO==m_gbXYData.DataSetType);}}
		/// <summary>
		/// The valid marker as seen by this page. For PARETO data it reads and writes
		/// ptMarkerPareto, otherwise ptMarkerValid. MarkerValid2, MarkerInvalid and MarkerInvalid2
		/// follow the same rule for their own slots.
		/// </summary>
		nmPointMarker MarkerValid
		{
			get{return isParetoType ? m_gbXYData.ptMarkerPareto: m_gbXYData.ptMarkerValid;}
			set{if(isParetoType)m_gbXYData.ptMarkerPareto=value;else m_gbXYData.ptMarkerValid=value;}
		}
		nmPointMarker MarkerValid2
		{
			get{return isParetoType ? m_gbXYData.ptMarkerPareto2: m_gbXYData.ptMarkerValid2;}
			set{if(isParetoType)m_gbXYData.ptMarkerPareto2=value;else m_gbXYData.ptMarkerValid2=value;}
		}
		nmPointMarker MarkerInvalid
		{
			get{return isParetoType ? m_gbXYData.ptMarkerParetoInvalid: m_gbXYData.ptMarkerInvalid;}
			set{if(isParetoType)m_gbXYData.ptMarkerParetoInvalid=value;else m_gbXYData.ptMarkerInvalid=value;}
		}
		nmPointMarker MarkerInvalid2
		{
			get{return isParetoType ? m_gbXYData.ptMarkerParetoInvalid2: m_gbXYData.ptMarkerInvalid2;}
			set{if(isParetoType)m_gbXYData.ptMarkerParetoInvalid2=value;else m_gbXYData.ptMarkerInvalid2=value;}
		}
		#endregion

		// Действия со свойствами маркера
		#region
		private void rbValidMarker_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires for the button being unchecked as well as the one being
			// checked. Each radio handler acts only for the newly checked button, and it loads the
			// marker for the current tab.
			if (m_bLoad)
				return;

			if (rbValidMarker.Checked)
			{
				InitPreviewMarker(tabSymbolSettings.SelectedTab == tpSymbolForeground ? MarkerValid : MarkerValid2);
			}
		}

		private void rbInvalidMarker_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_bLoad)
				return;

			if (rbInvalidMarker.Checked)
			{
				InitPreviewMarker(tabSymbolSettings.SelectedTab == tpSymbolForeground ? MarkerInvalid : MarkerInvalid2);
			}
		}

		private void rbSelectedMarker_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_bLoad)
				return;

			if (rbSelectedMarker.Checked)
			{
				InitPreviewMarker(tabSymbolSettings.SelectedTab == tpSymbolForeground ? m_gbXYData.ptMarkerSelected : m_gbXYData.ptMarkerSelected2);
			}
		}

		private void rbParetoMarker_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_bLoad)
				return;

			if (rbParetoMarker.Checked)
			{
				InitPreviewMarker(tabSymbolSettings.SelectedTab == tpSymbolForeground ? m_gbXYData.ptMarkerPareto : m_gbXYData.ptMarkerPareto2);
			}
		}

		private void rbParetoInvalidMarker_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_bLoad)
				return;

			if (rbParetoInvalidMarker.Checked)
			{
				InitPreviewMarker(tabSymbolSettings.SelectedTab == tpSymbolForeground ? m_gbXYData.ptMarkerParetoInvalid : m_gbXYData.ptMarkerParetoInvalid2);
			}
		}
		private void rbNonCalculatedMarker_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_bLoad)
				return;

			if (rbNonCalculatedMarker.Checked)
			{
				InitPreviewMarker(tabSymbolSettings.SelectedTab == tpSymbolForeground ? m_gbXYData.ptMarkerNonCalculated : m_gbXYData.ptMarkerNonCalculated2);
			}
		}

		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_bLoad)
				return;

			if (rbUserLabelMarker.Checked)
			{
				InitPreviewMarker(tabSymbolSettings.SelectedTab == tpSymbolForeground ? m_gbXYData.ptMarkerLabel : m_gbXYData.ptMarkerLabel2);
			}
		}

		/// <summary>
		/// Only one pnlSymbolSettings exists. It is moved onto whichever tab page is selected, so
		/// one set of controls edits either the foreground or the background marker.
		/// </summary>
		private void tabSymbolSettings_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_bLoad)
				return;

			if (tabSymbolSettings.SelectedTab == tpSymbolForeground)
			{
				tpSymbolBackground.Controls.Remove(pnlSymbolSettings);
				tpSymbolForeground.Controls.Add(pnlSymbolSettings);

				// Finds the first-set marker for the checked radio button. When none of the
				// specific buttons is checked, it falls back to MarkerValid.
				InitPreviewMarker((rbNonCalculatedMarker.Checked) ? m_gbXYData.ptMarkerNonCalculated :
							((rbParetoInvalidMarker.Checked) ? m_gbXYData.ptMarkerParetoInvalid :
							((rbParetoMarker.Checked) ? m_gbXYData.ptMarkerPareto :
							((rbSelectedMarker.Checked) ? m_gbXYData.ptMarkerSelected :
							((rbUserLabelMarker.Checked) ? m_gbXYData.ptMarkerLabel :
							((rbInvalidMarker.Checked) ? MarkerInvalid :
							MarkerValid))))));
			}
			else
			{
				tpSymbolForeground.Controls.Remove(pnlSymbolSettings);
				tpSymbolBackground.Controls.Add(pnlSymbolSettings);

				// Same lookup for the background set, using the slots ending in 2.
				InitPreviewMarker((rbNonCalculatedMarker.Checked) ? m_gbXYData.ptMarkerNonCalculated2 :
							((rbParetoInvalidMarker.Checked) ? m_gbXYData.ptMarkerParetoInvalid2 :
							((rbParetoMarker.Checked) ? m_gbXYData.ptMarkerPareto2 :
							((rbSelectedMarker.Checked) ? m_gbXYData.ptMarkerSelected2 :
							((rbUserLabelMarker.Checked) ? m_gbXYData.ptMarkerLabel2 :
							((rbInvalidMarker.Checked) ? MarkerInvalid2 :
							MarkerValid2))))));
			}
		}

		/// <summary>
		/// Writes the Used flag to the slot for the current tab and radio button, in the same order
		/// as the tab handler, then repaints the previews. Writes are skipped while loading.
		/// </summary>
		private void cbUseMarker_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_bLoad)
				return;

			if (tabSymbolSettings.SelectedTab == tpSymbolForeground)
			{
				if (rbNonCalculatedMarker.Checked)
					m_gbXYData.ptMarkerNonCalculated.Used = cbUseMarker.Checked;
				else if (rbParetoInvalidMarker.Checked)
					m_gbXYData.ptMarkerParetoInvalid.Used = cbUseMarker.Checked;
				else if (rbParetoMarker.Checked)
					m_gbXYData.ptMarkerPareto.Used = cbUseMarker.Checked;
				else if (rbSelectedMarker.Checked)
					m_gbXYData.ptMarkerSelected.Used = cbUseMarker.Checked;
				else if(rbUserLabelMarker.Checked)
					m_gbXYData.ptMarkerLabel.Used = cbUseMarker.Checked;
				else if (rbInvalidMarker.Checked)
					MarkerInvalid.Used = cbUseMarker.Checked;
				else
					MarkerValid.Used = cbUseMarker.Checked;
			}
			else
			{
				if (rbNonCalculatedMarker.Checked)
					m_gbXYData.ptMarkerNonCalculated2.Used = cbUseMarker.Checked;
				else if (rbParetoInvalidMarker.Checked)
					m_gbXYData.ptMarkerParetoInvalid2.Used = cbUseMarker.Checked;
				else if (rbParetoMarker.Checked)
					m_gbXYData.ptMarkerPareto2.Used = cbUseMarker.Checked;
				else if (rbSelectedMarker.Checked)
					m_gbXYData.ptMarkerSelected2.Used = cbUseMarker.Checked;
				else if(rbUserLabelMarker.Checked)
					m_gbXYData.ptMarkerLabel2.Used = cbUseMarker.Checked;
				else if (rbInvalidMarker.Checked)
					MarkerInvalid2.Used = cbUseMarker.Checked;
				else
					MarkerValid2.Used = cbUseMarker.Checked;
			}

			RedrawMarkerPreview();
		}


		/// <summary>
		/// Draws the marker's symbol centred in the picture box in its own font and colour. For
		/// example, a 119x80 box and a 30x20 text give (44.5, 30).
		/// </summary>
		private void DrawSymbol(PictureBox picBox, Graphics g, nmPointMarker marker)
		{
			// A marker with Used off is skipped, so the preview shows only the background there.
			if (!marker.Used)
				return;

			string sym				= marker.sMarkSymbol;
			System.Drawing.Font f	= marker.MarkerFont.GetNetFont();
			SizeF textSize			= g.MeasureString(sym, f);

			PointF textPos  = new PointF((picBox.Width - textSize.Width) / 2, (picBox.Height - textSize.Height) / 2);
			using (SolidBrush brush = new SolidBrush(marker.Color))
			{
				g.DrawString(sym, f,
					brush,
					textPos);
			}

		}

		/// <summary>
		/// Both picture boxes share this handler. The overload below tells them apart by sender.
		/// </summary>
		private void picBoxPreview_Paint(object sender, PaintEventArgs e)
		{
			this.RedrawMarkerPreview((PictureBox)sender, e.Graphics, e.ClipRectangle);
		}

		/// <summary>
		/// Invalidate followed by Update repaints both previews at once instead of waiting for the
		/// next paint cycle.
		/// </summary>
		private void RedrawMarkerPreview()
		{
			picBoxPreview.Invalidate();
			picBoxPreview.Update();
			picBoxPreview2.Invalidate();
			picBoxPreview2.Update();
		}

		/// <summary>
		/// Finds the foreground and background markers for the checked radio button and paints them
		/// into picBox. If either marker is missing, or no graph is loaded, nothing is drawn, not
		/// even the background.
		/// </summary>
		private void RedrawMarkerPreview(PictureBox picBox, Graphics g, Rectangle clipRect)
		{
			nmPointMarker invalidMarker = null;
			nmPointMarker invalidMarker2 = null;

			if (m_gbXYData == null)
				return;

			if (rbValidMarker.Checked)
			{
				invalidMarker	= MarkerValid;
				invalidMarker2	= MarkerValid2;
			}
			else if (rbInvalidMarker.Checked)
			{
				invalidMarker	= MarkerInvalid;
				invalidMarker2	= MarkerInvalid2;
			}
			else if (rbSelectedMarker.Checked)
			{
				invalidMarker	= m_gbXYData.ptMarkerSelected;
				invalidMarker2	= m_gbXYData.ptMarkerSelected2;
			}
			else if (rbUserLabelMarker.Checked)
			{
				invalidMarker	= m_gbXYData.ptMarkerLabel;
				invalidMarker2	= m_gbXYData.ptMarkerLabel2;
			}
			else if (rbParetoMarker.Checked)
			{
				invalidMarker	= m_gbXYData.ptMarkerPareto;
				invalidMarker2	= m_gbXYData.ptMarkerPareto2;
			}
			else if (rbParetoInvalidMarker.Checked)
			{
				invalidMarker	= m_gbXYData.ptMarkerParetoInvalid;
				invalidMarker2	= m_gbXYData.ptMarkerParetoInvalid2;
			}
			else if (rbNonCalculatedMarker.Checked)
			{
				invalidMarker	= m_gbXYData.ptMarkerNonCalculated;
				invalidMarker2	= m_gbXYData.ptMarkerNonCalculated2;
			}

			// если маркеров нет ничего не рисуем
			if (invalidMarker == null || invalidMarker2 == null)
				return;

			// очищаем фон
			using (SolidBrush backGroundColorBrushForeground = new SolidBrush(picBox.BackColor))
			{
				// Only the clip rectangle is cleared. This is enough because the paint event
				// repaints only that area.
				g.FillRectangle(backGroundColorBrushForeground, clipRect);
			}

			// The small preview on the tab shows just the marker for the selected tab. The large
			// preview shows both markers.
			if (picBox == picBoxPreview)
			{
				// отрисовка обычного маркера
				if (tabSymbolSettings.SelectedTab == tpSymbolForeground)
				{
					DrawSymbol(picBoxPreview, g, invalidMarker);
				}
				else
				{
					DrawSymbol(picBoxPreview, g, invalidMarker2);
				}
			}
			else
			{
				// отрисовка превью
				DrawSymbol(picBox, g, invalidMarker2);
				// The background marker is drawn first, so the foreground one lands on top of it.
				DrawSymbol(picBox, g, invalidMarker);
			}

		}


		/// <summary>
		/// Writes straight to the graph with no m_bLoad check, so it also runs when SetDlgData sets
		/// the check box.
		/// </summary>
		private void cbDrawSelectedPointVals_CheckedChanged(object sender, EventArgs e)
		{
			m_gbXYData._bDrawSelectedVals = cbDrawSelectedPointVals.Checked;
		}
		#endregion
	}
}
