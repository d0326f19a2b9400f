/*
 * Edits the settings of one graph (an XY plot, a histogram or a criteria plot) in a tabbed dialog.
 * SetGraphData must be called first: it stores the graph mode, index and task flag that every
 * later handler reads, keeps the result of CopyGraph1/2/3 as the working data, rebuilds the tab
 * set for that mode and loads the controls. ApplyChanges writes the control values back into the
 * working data through the m_gbBaseData alias, and can push XY settings to every graph of the
 * active or default project; OK and Apply then raise ApplyGraphProp so the caller receives the
 * working data. The default button and the profile buttons overwrite the working data from project
 * defaults or an ini file, then rerun SetGraphData to refresh the controls. Tab switches are
 * checked, and the dialog returns to the previous tab if the axis page the user is leaving holds
 * invalid values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmWinControls;

using nmShared;
using nmProjInfo;
using nmProjSettings=nmProjInfo.nmProjInfoCls;

namespace nmGraphs
{
    /// <summary>
    /// Диалоговое окно с настройками графиков.
    /// </summary>
    public class frmBaseGrphPropDlg : nmForm
    {
        /// <summary>
        /// File dialog filters in "description|pattern" pairs; ProfileFileDlgFilter chooses one by
        /// graph mode, so the load and save dialogs only offer the extension that matches the
        /// current graph type.
        /// </summary>
        public static readonly String nmProjSettings_frmBaseGrphPropDlg_ProfileFileFilter_XYPlot = "Шаблон настроек графика (*.gxy)|*.gxy|Все файлы (*.*)|*.*";
        public static readonly String nmProjSettings_frmBaseGrphPropDlg_ProfileFileFilter_HistogramPlot = "Шаблон настроек гистограммы (*.ghp)|*.ghp|Все файлы (*.*)|*.*";
        public static readonly String nmProjSettings_frmBaseGrphPropDlg_ProfileFileFilter_Criter = "Шаблон настроек критериев (*.gcr)|*.gcr|Все файлы (*.*)|*.*";
        #region Инициализация формы
        #region Конструкторы
        /// <summary>
        /// InitializeComponent must run first, because the text and help setup that follows writes
        /// into the controls it creates.
        /// </summary>
        public frmBaseGrphPropDlg()
        {
            InitializeComponent();
            InitTextValuesnmGraphsfrmBaseGrphPropDlg();
            InitHelpTextValuesnmGraphsfrmBaseGrphPropDlg();

            // Used by pbGraphSetDefault_Click to turn redraw off while the controls are refilled.
            m_RedrawDriver = new nmRedrawDriver(this);

            // Both axis editors report through OnTestRecalcAxis, which raises this dialog's own
            // TestRecalcAxis, so subscribers hear about either axis from one event with the dialog
            // as sender.
            this.nmAxisPropCtrlX.TestRecalcAxis += new nmEventHandlerTestRecalcAxis(this.OnTestRecalcAxis);
            this.nmAxisPropCtrlY.TestRecalcAxis += new nmEventHandlerTestRecalcAxis(this.OnTestRecalcAxis);
        }
        /// <summary>
        /// Replaces the designer's help file with the path for the current interface language, then
        /// sets localized help strings and keywords on the buttons and on each embedded editor.
        /// </summary>
        private void InitHelpTextValuesnmGraphsfrmBaseGrphPropDlg()
        {
	           // This assignment overrides the HelpNamespace that InitializeComponent set, so it
	           // has to run after it.
	           this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

            this.helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_Button_pbCancel_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(pbCancel, nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_Button_pbCancel_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_Button_pbOk_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(pbOk, nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_Button_pbOk_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(pbGraphSetDefault, nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_Button_pbGraphSetDefault_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(pbGraphSetDefault, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(pbGraphSetDefault, nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_Button_pbGraphSetDefault_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(pbApply, nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_Button_pbApply_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(pbApply, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(pbApply, nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_Button_pbApply_helpProvider_HelpKeyword);
            glpTopAxis.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_nmGraphLinePropCtrl_glpTopAxis_helpProvider_HelpKeyword);
            glpRightAxis.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_nmGraphLinePropCtrl_glpRightAxis_helpProvider_HelpKeyword);
            nmColorCtrl.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_nmColorCtrl_nmColorCtrl_helpProvider_HelpKeyword);
            nmAxisPropCtrlY.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_nmAxisPropCtrl_nmAxisPropCtrlY_helpProvider_HelpKeyword);
            frmHistPlotPropDlg.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_frmHistPlotPropDlg_frmHistPlotPropDlg_helpProvider_HelpKeyword);
            frmXYPlotPropDlg.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_frmXYPlotPropDlg_frmXYPlotPropDlg_helpProvider_HelpKeyword);
}
        /// <summary>
        /// Overwrites the designer's built-in Russian captions with strings from the language
        /// resources; the top and right line editors use the same caption.
        /// </summary>
        private void InitTextValuesnmGraphsfrmBaseGrphPropDlg()
        {
            this.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_Text;
            this.pbCancel.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_Button_pbCancel_Text;
            this.pbOk.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_Button_pbOk_Text;
            this.pbGraphSetDefault.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_Button_pbGraphSetDefault_Text;
            this.tpXYProp.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_TabPage_tpXYProp_Text;
            this.tpHistProp.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_TabPage_tpHistProp_Text;
            this.tpBackColor.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_TabPage_tpBackColor_Text;
            this.tpXAxis.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_TabPage_tpXAxis_Text;
            this.tpYAxis.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_TabPage_tpYAxis_Text;
            this.tpTopAxis.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_TabPage_tpTopAxis_Text;
            this.tpRightAxis.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_TabPage_tpRightAxis_Text;
            this.pbApply.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_Button_pbApply_Text;
            // Both border line editors show one shared caption resource, so only their tab titles
            // tell them apart.
            this.glpTopAxis.Caption = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmAxisPropCtrl_nmGraphLinePropCtrl_Caption;
            this.glpRightAxis.Caption = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmAxisPropCtrl_nmGraphLinePropCtrl_Caption;
            this.tpCritProp.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_TabPage_tpCritProp_Text;
            this.cbxApplyToAllPlots.Text = nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_CheckBox_cbxApplyToAllPlots_Text;
            toolTip.SetToolTip(pbLoadProfile, nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_pbLoadProfile_Tooltip);
            toolTip.SetToolTip(pbSaveProfile, nmMUI.nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_pbSaveProfile_Tooltip);
}

        #endregion
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // This is the standard designer dispose pattern: owned components are released only on
            // an explicit Dispose, never from the finalizer path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBaseGrphPropDlg));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpHistProp = new System.Windows.Forms.TabPage();
            this.frmHistPlotPropDlg = new frmHistPlotPropDlg();
            this.tpCritProp = new System.Windows.Forms.TabPage();
            this.frmCritPlotPropDlg = new frmCritPlotPropDlg();
            this.tpXYProp = new System.Windows.Forms.TabPage();
            this.cbxApplyToAllPlots = new System.Windows.Forms.CheckBox();
            this.frmXYPlotPropDlg = new frmXYPlotPropDlg();
            this.tpBackColor = new System.Windows.Forms.TabPage();
            this.nmColorCtrl = new nmWinControls.nmColorCtrl();
            this.tpYAxis = new System.Windows.Forms.TabPage();
            this.nmAxisPropCtrlY = new nmGraphs.GraphsDlgs.nmAxisPropCtrl();
            this.tpXAxis = new System.Windows.Forms.TabPage();
            this.nmAxisPropCtrlX = new nmGraphs.GraphsDlgs.nmAxisPropCtrl();
            this.tpRightAxis = new System.Windows.Forms.TabPage();
            this.glpRightAxis = new nmGraphs.GraphsDlgs.nmGraphLinePropCtrl();
            this.tpTopAxis = new System.Windows.Forms.TabPage();
            this.glpTopAxis = new nmGraphs.GraphsDlgs.nmGraphLinePropCtrl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbSaveProfile = new System.Windows.Forms.Button();
            this.pbLoadProfile = new System.Windows.Forms.Button();
            this.pbApply = new System.Windows.Forms.Button();
            this.pbGraphSetDefault = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.panel1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tpHistProp.SuspendLayout();
            this.tpCritProp.SuspendLayout();
            this.tpXYProp.SuspendLayout();
            this.tpBackColor.SuspendLayout();
            this.tpYAxis.SuspendLayout();
            this.tpXAxis.SuspendLayout();
            this.tpRightAxis.SuspendLayout();
            this.tpTopAxis.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(613, 587);
            this.panel1.TabIndex = 0;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.tabMain);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(613, 587);
            this.panel6.TabIndex = 9;
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tpHistProp);
            this.tabMain.Controls.Add(this.tpCritProp);
            this.tabMain.Controls.Add(this.tpXYProp);
            this.tabMain.Controls.Add(this.tpBackColor);
            this.tabMain.Controls.Add(this.tpYAxis);
            this.tabMain.Controls.Add(this.tpXAxis);
            this.tabMain.Controls.Add(this.tpRightAxis);
            this.tabMain.Controls.Add(this.tpTopAxis);
            this.tabMain.Location = new System.Drawing.Point(10, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.helpProvider.SetShowHelp(this.tabMain, false);
            this.tabMain.Size = new System.Drawing.Size(595, 583);
            this.tabMain.TabIndex = 33;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            this.tabMain.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabMain_KeyDown);
            // 
            // tpHistProp
            // 
            this.tpHistProp.Controls.Add(this.frmHistPlotPropDlg);
            this.tpHistProp.Location = new System.Drawing.Point(4, 25);
            this.tpHistProp.Name = "tpHistProp";
            this.tpHistProp.Size = new System.Drawing.Size(587, 546);
            this.tpHistProp.TabIndex = 1;
            this.tpHistProp.Text = "Гистограмма";
            // 
            // frmHistPlotPropDlg
            // 
            this.frmHistPlotPropDlg.Location = new System.Drawing.Point(0, 9);
            this.frmHistPlotPropDlg.Name = "frmHistPlotPropDlg";
            this.helpProvider.SetShowHelp(this.frmHistPlotPropDlg, false);
            this.frmHistPlotPropDlg.Size = new System.Drawing.Size(566, 451);
            this.frmHistPlotPropDlg.TabIndex = 0;
            // 
            // tpCritProp
            // 
            this.tpCritProp.Controls.Add(this.frmCritPlotPropDlg);
            this.tpCritProp.Location = new System.Drawing.Point(4, 25);
            this.tpCritProp.Name = "tpCritProp";
            this.tpCritProp.Size = new System.Drawing.Size(587, 554);
            this.tpCritProp.TabIndex = 7;
            this.tpCritProp.Text = "Критерии";
            // 
            // frmCritPlotPropDlg
            // 
            this.frmCritPlotPropDlg.Location = new System.Drawing.Point(10, 9);
            this.frmCritPlotPropDlg.Name = "frmCritPlotPropDlg";
            this.frmCritPlotPropDlg.Size = new System.Drawing.Size(566, 559);
            this.frmCritPlotPropDlg.TabIndex = 0;
            // 
            // tpXYProp
            // 
            this.tpXYProp.Controls.Add(this.cbxApplyToAllPlots);
            this.tpXYProp.Controls.Add(this.frmXYPlotPropDlg);
            this.tpXYProp.Location = new System.Drawing.Point(4, 25);
            this.tpXYProp.Name = "tpXYProp";
            this.tpXYProp.Size = new System.Drawing.Size(587, 546);
            this.tpXYProp.TabIndex = 0;
            this.tpXYProp.Text = "График";
            // 
            // cbxApplyToAllPlots
            // 
            this.cbxApplyToAllPlots.AutoSize = true;
            this.cbxApplyToAllPlots.Location = new System.Drawing.Point(10, 498);
            this.cbxApplyToAllPlots.Name = "cbxApplyToAllPlots";
            this.cbxApplyToAllPlots.Size = new System.Drawing.Size(225, 21);
            this.cbxApplyToAllPlots.TabIndex = 1;
            this.cbxApplyToAllPlots.Text = "Применить ко всем графикам";
            this.cbxApplyToAllPlots.UseVisualStyleBackColor = true;
            this.cbxApplyToAllPlots.CheckedChanged += new System.EventHandler(this.cbxApplyToAllPlots_CheckedChanged);
            // 
            // frmXYPlotPropDlg
            // 
            this.frmXYPlotPropDlg.Location = new System.Drawing.Point(10, 9);
            this.frmXYPlotPropDlg.Name = "frmXYPlotPropDlg";
            this.helpProvider.SetShowHelp(this.frmXYPlotPropDlg, false);
            this.frmXYPlotPropDlg.Size = new System.Drawing.Size(572, 498);
            this.frmXYPlotPropDlg.TabIndex = 0;
            // 
            // tpBackColor
            // 
            this.tpBackColor.Controls.Add(this.nmColorCtrl);
            this.tpBackColor.Location = new System.Drawing.Point(4, 25);
            this.tpBackColor.Name = "tpBackColor";
            this.tpBackColor.Size = new System.Drawing.Size(192, 71);
            this.tpBackColor.TabIndex = 2;
            this.tpBackColor.Text = "Фон";
            // 
            // nmColorCtrl
            // 
            this.nmColorCtrl.ColorDefault = System.Drawing.Color.Empty;
            this.nmColorCtrl.ColorValue = System.Drawing.Color.Empty;
            this.nmColorCtrl.Location = new System.Drawing.Point(8, 16);
            this.nmColorCtrl.Name = "nmColorCtrl";
            this.nmColorCtrl.ShowColumnGroupBox = false;
            this.helpProvider.SetShowHelp(this.nmColorCtrl, false);
            this.nmColorCtrl.Size = new System.Drawing.Size(549, 285);
            this.nmColorCtrl.TabIndex = 0;
            // 
            // tpYAxis
            // 
            this.tpYAxis.Controls.Add(this.nmAxisPropCtrlY);
            this.tpYAxis.Location = new System.Drawing.Point(4, 25);
            this.tpYAxis.Name = "tpYAxis";
            this.tpYAxis.Size = new System.Drawing.Size(192, 71);
            this.tpYAxis.TabIndex = 4;
            this.tpYAxis.Text = "Ось Y";
            // 
            // nmAxisPropCtrlY
            // 
            this.nmAxisPropCtrlY.Location = new System.Drawing.Point(10, 9);
            this.nmAxisPropCtrlY.Name = "nmAxisPropCtrlY";
            this.helpProvider.SetShowHelp(this.nmAxisPropCtrlY, false);
            this.nmAxisPropCtrlY.Size = new System.Drawing.Size(572, 619);
            this.nmAxisPropCtrlY.TabIndex = 0;
            // 
            // tpXAxis
            // 
            this.tpXAxis.Controls.Add(this.nmAxisPropCtrlX);
            this.tpXAxis.Location = new System.Drawing.Point(4, 25);
            this.tpXAxis.Name = "tpXAxis";
            this.tpXAxis.Size = new System.Drawing.Size(192, 71);
            this.tpXAxis.TabIndex = 3;
            this.tpXAxis.Text = "Ось X";
            // 
            // nmAxisPropCtrlX
            // 
            this.nmAxisPropCtrlX.Location = new System.Drawing.Point(10, 9);
            this.nmAxisPropCtrlX.Name = "nmAxisPropCtrlX";
            this.nmAxisPropCtrlX.Size = new System.Drawing.Size(572, 603);
            this.nmAxisPropCtrlX.TabIndex = 0;
            // 
            // tpRightAxis
            // 
            this.tpRightAxis.Controls.Add(this.glpRightAxis);
            this.tpRightAxis.Location = new System.Drawing.Point(4, 25);
            this.tpRightAxis.Name = "tpRightAxis";
            this.tpRightAxis.Size = new System.Drawing.Size(192, 71);
            this.tpRightAxis.TabIndex = 6;
            this.tpRightAxis.Text = "Граница правая";
            // 
            // glpRightAxis
            // 
            this.glpRightAxis.Caption = "Линия";
            this.glpRightAxis.LineToSet = null;
            this.glpRightAxis.Location = new System.Drawing.Point(10, 9);
            this.glpRightAxis.Name = "glpRightAxis";
            this.helpProvider.SetShowHelp(this.glpRightAxis, false);
            this.glpRightAxis.ShowPreview = true;
            this.glpRightAxis.Size = new System.Drawing.Size(547, 129);
            this.glpRightAxis.TabIndex = 1;
            // 
            // tpTopAxis
            // 
            this.tpTopAxis.Controls.Add(this.glpTopAxis);
            this.tpTopAxis.Location = new System.Drawing.Point(4, 25);
            this.tpTopAxis.Name = "tpTopAxis";
            this.tpTopAxis.Size = new System.Drawing.Size(192, 71);
            this.tpTopAxis.TabIndex = 5;
            this.tpTopAxis.Text = "Граница верхняя";
            // 
            // glpTopAxis
            // 
            this.glpTopAxis.Caption = "Линия";
            this.glpTopAxis.LineToSet = null;
            this.glpTopAxis.Location = new System.Drawing.Point(10, 9);
            this.glpTopAxis.Name = "glpTopAxis";
            this.helpProvider.SetShowHelp(this.glpTopAxis, false);
            this.glpTopAxis.ShowPreview = true;
            this.glpTopAxis.Size = new System.Drawing.Size(547, 129);
            this.glpTopAxis.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pbSaveProfile);
            this.panel2.Controls.Add(this.pbLoadProfile);
            this.panel2.Controls.Add(this.pbApply);
            this.panel2.Controls.Add(this.pbGraphSetDefault);
            this.panel2.Controls.Add(this.pbOk);
            this.panel2.Controls.Add(this.pbCancel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 587);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(613, 37);
            this.panel2.TabIndex = 1;
            // 
            // pbSaveProfile
            // 
            this.pbSaveProfile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pbSaveProfile.FlatAppearance.BorderSize = 0;
            this.pbSaveProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.helpProvider.SetHelpKeyword(this.pbSaveProfile, "Setting_project/Auto/Models/Setting_properties_model.htm");
            this.helpProvider.SetHelpNavigator(this.pbSaveProfile, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbSaveProfile, "");
            this.pbSaveProfile.Image = ((System.Drawing.Image)(resources.GetObject("pbSaveProfile.Image")));
            this.pbSaveProfile.Location = new System.Drawing.Point(10, 0);
            this.pbSaveProfile.Name = "pbSaveProfile";
            this.helpProvider.SetShowHelp(this.pbSaveProfile, true);
            this.pbSaveProfile.Size = new System.Drawing.Size(19, 29);
            this.pbSaveProfile.TabIndex = 41;
            this.toolTip.SetToolTip(this.pbSaveProfile, "Сохранить настройки модели в файл");
            this.pbSaveProfile.Click += new System.EventHandler(this.pbSaveProfile_Click);
            // 
            // pbLoadProfile
            // 
            this.pbLoadProfile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pbLoadProfile.FlatAppearance.BorderSize = 0;
            this.pbLoadProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.helpProvider.SetHelpKeyword(this.pbLoadProfile, "Setting_project/Auto/Models/Setting_properties_model.htm");
            this.helpProvider.SetHelpNavigator(this.pbLoadProfile, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLoadProfile, "");
            this.pbLoadProfile.Image = ((System.Drawing.Image)(resources.GetObject("pbLoadProfile.Image")));
            this.pbLoadProfile.Location = new System.Drawing.Point(34, 0);
            this.pbLoadProfile.Name = "pbLoadProfile";
            this.helpProvider.SetShowHelp(this.pbLoadProfile, true);
            this.pbLoadProfile.Size = new System.Drawing.Size(19, 29);
            this.pbLoadProfile.TabIndex = 40;
            this.toolTip.SetToolTip(this.pbLoadProfile, "Загрузить настройки модели из файла");
            this.pbLoadProfile.Click += new System.EventHandler(this.pbLoadProfile_Click);
            // 
            // pbApply
            // 
            this.helpProvider.SetHelpKeyword(this.pbApply, "Tabl_and_graphics/Graphics/Format_diagram/Format_diagram.htm");
            this.helpProvider.SetHelpNavigator(this.pbApply, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbApply, "Сохранение всех измененных значений параметров, не  закрывая диалогового окна.");
            this.pbApply.Location = new System.Drawing.Point(403, 0);
            this.pbApply.Name = "pbApply";
            this.helpProvider.SetShowHelp(this.pbApply, true);
            this.pbApply.Size = new System.Drawing.Size(96, 28);
            this.pbApply.TabIndex = 12;
            this.pbApply.Text = "Применить";
            this.pbApply.Click += new System.EventHandler(this.pbApply_Click);
            // 
            // pbGraphSetDefault
            // 
            this.helpProvider.SetHelpKeyword(this.pbGraphSetDefault, "Tabl_and_graphics/Graphics/Format_diagram/Format_diagram.htm");
            this.helpProvider.SetHelpNavigator(this.pbGraphSetDefault, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbGraphSetDefault, "Восстановление встроенных настроек формата диаграммы.");
            this.pbGraphSetDefault.Location = new System.Drawing.Point(60, 0);
            this.pbGraphSetDefault.Name = "pbGraphSetDefault";
            this.helpProvider.SetShowHelp(this.pbGraphSetDefault, true);
            this.pbGraphSetDefault.Size = new System.Drawing.Size(122, 28);
            this.pbGraphSetDefault.TabIndex = 10;
            this.pbGraphSetDefault.Text = "По умолчанию";
            this.pbGraphSetDefault.Click += new System.EventHandler(this.pbGraphSetDefault_Click);
            // 
            // pbOk
            // 
            this.helpProvider.SetHelpKeyword(this.pbOk, "Tabl_and_graphics/Graphics/Format_diagram/Format_diagram.htm");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(301, 1);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(96, 28);
            this.pbOk.TabIndex = 11;
            this.pbOk.Text = "OК";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "Tabl_and_graphics/Graphics/Format_diagram/Format_diagram.htm");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(505, 0);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(96, 28);
            this.pbCancel.TabIndex = 13;
            this.pbCancel.Text = "Отмена";
            // 
            // helpProvider.HelpNamespace
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // frmBaseGrphPropDlg
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(613, 624);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBaseGrphPropDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Свойства диаграммы";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmBaseGrphPropDlg_Closing);
            this.Load += new System.EventHandler(this.frmBaseGrphPropDlg_Load);
            this.panel1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tpHistProp.ResumeLayout(false);
            this.tpCritProp.ResumeLayout(false);
            this.tpXYProp.ResumeLayout(false);
            this.tpXYProp.PerformLayout();
            this.tpBackColor.ResumeLayout(false);
            this.tpYAxis.ResumeLayout(false);
            this.tpXAxis.ResumeLayout(false);
            this.tpRightAxis.ResumeLayout(false);
            this.tpTopAxis.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region Необходимые атрибуты
        /// <summary>
        /// Created in the constructor for this form and used to suspend redraw while defaults are
        /// being applied.
        /// </summary>
        protected nmRedrawDriver m_RedrawDriver;
        
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private Panel panel6;
        private ColorDialog colorDialog;
        private Button pbGraphSetDefault;
        private HelpProvider helpProvider;
        private ToolTip toolTip;
        private TabControl tabMain;
        private TabPage tpXYProp;
        private TabPage tpHistProp;
        private TabPage tpBackColor;
        private TabPage tpXAxis;
        private TabPage tpYAxis;
        private TabPage tpTopAxis;
        private TabPage tpRightAxis;
        private GraphsDlgs.nmAxisPropCtrl nmAxisPropCtrlX;
        private GraphsDlgs.nmAxisPropCtrl nmAxisPropCtrlY;
        private nmGraphs.GraphsDlgs.nmGraphLinePropCtrl glpTopAxis;
        private nmGraphs.GraphsDlgs.nmGraphLinePropCtrl glpRightAxis;
        private nmColorCtrl nmColorCtrl;
        private frmHistPlotPropDlg frmHistPlotPropDlg;
        private frmXYPlotPropDlg frmXYPlotPropDlg;
        private Button pbApply;
        private TabPage tpCritProp;
        private frmCritPlotPropDlg frmCritPlotPropDlg;
        private CheckBox cbxApplyToAllPlots;
        private Button pbSaveProfile;
        private Button pbLoadProfile;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// SetGraphData sets only the field that matches m_gtNewMode; the other two keep whatever
        /// they held before (null if never set), and all three are still passed to ApplyGraphProp.
        /// </summary>
        public nmGraph1 m_gbXYData;
        public nmGraph2 m_gbHistData;
        public nmGraph3 m_gbCritData;
        /// <summary>
        /// Points to the same object as the active type-specific field, so the shared tabs
        /// (background, axes, border lines) read and write through it for any graph type.
        /// </summary>
        public nmGraphBase m_gbBaseData;

        /// <summary>
        /// Chosen graph type; it decides which pages exist, which data field is live, which profile
        /// filter and ini section are used and whether propagation to all plots can happen.
        /// </summary>
        nmProjInfo.GraphType m_gtNewMode;
        /// <summary>
        /// Position of this graph in the default project's graph arrays; it stays -1 until
        /// SetGraphData is called, and pbGraphSetDefault_Click indexes with it.
        /// </summary>
        int GraphIndex = -1;
        /// <summary>
        /// Active makes ApplyChanges propagate into the active project; Default makes it target the
        /// default project and hides the default button on load.
        /// </summary>
        public ProjectSettingType SettingType = ProjectSettingType.Active;
        public enum ProjectSettingType
        {
            Default = 0,
            Active,
            /// <summary>
            /// Alias with the same value 0 as Default, so both names compare equal.
            /// </summary>
            eOnlyDefaultProjectSettings = Default // The name that nmMain uses.
        }

        /// <summary>
        /// True for task graphs and false for parametric-study graphs; it picks which settings
        /// collection is read for defaults and written when applying to all plots.
        /// </summary>
        bool IsTask;

        /// <summary>
        /// Stays true only while pbGraphSetDefault_Click runs, so tab changes caused by the rebuild
        /// skip validation.
        /// </summary>
        bool m_bSetDefault;
        /// <summary>
        /// Хранит предыдущую вкладку tabMain после её смены события tabMain_SelectedIndexChanged
        /// </summary>
        TabPage m_tpSelectedTabOld;
        /// <summary>
        /// Пометка о том, что обработка события tabMain_SelectedIndexChanged не завершена.
        /// Необходима для предотвращения выполнения операций во время обработки предыдущего события
        /// последующие обработки события tabMain_SelectedIndexChanged которые в конечном итоге обнаружили
        /// бы ошибку в неактуальной на этот момент вкладке.
        /// </summary>
        bool b_tabMain_SelectedIndexChanged;
        #endregion

        #region функции установки информации в форму выбором вида графика
        /// <summary>
        /// Установка данных в диалоговую форму
        /// <param name="gbGraphData">Данные для установки</param>
        /// </summary>
        public void SetGraphData(nmProjInfo.nmGraphBase gbGraphData, nmProjInfo.GraphType gtNewMode,int graphIndex, bool isTask )
        {
            // The mode, index and task flag are stored before anything else because the handlers
            // that run later all depend on them.
            m_gtNewMode = gtNewMode;
            GraphIndex = graphIndex;
            IsTask = isTask;
            // Graphs outside a task always have their data set type forced to Fixed, and this is
            // done on the passed object itself before the copy is made.
            if (!isTask && gbGraphData.DataSetType != nmProjInfo.nmGraphDataSetType.Fixed)
                gbGraphData.DataSetType = nmProjInfo.nmGraphDataSetType.Fixed;
            // The control stays hidden while all pages are removed and added back, so the rebuild
            // is never drawn page by page.
            tabMain.Visible = false;

            // Saved so the same page can be reselected after the rebuild, for example when
            // defaults or a profile are reloaded while the user is on the X axis tab.
            TabPage tpSelectedTab = tabMain.SelectedTab;
            tabMain.Controls.Remove(tpXYProp);
            tabMain.Controls.Remove(tpHistProp);
            tabMain.Controls.Remove(tpCritProp);
            tabMain.Controls.Remove(tpBackColor);
            tabMain.Controls.Remove(tpYAxis);
            tabMain.Controls.Remove(tpXAxis);
            tabMain.Controls.Remove(tpTopAxis);
            tabMain.Controls.Remove(tpRightAxis);
            // строим желаемую вкладку
            switch (gtNewMode)
            {
                // Each branch stores the copied graph both in its typed field and in m_gbBaseData,
                // fills the type's own editor and adds only that type's page.
                case nmProjInfo.GraphType.nmgt_XYPlot:
                    m_gbXYData = nmGraph1.CopyGraph1(((nmGraph1)gbGraphData));
                    m_gbBaseData = m_gbXYData;
                    frmXYPlotPropDlg.SetDlgData(m_gbXYData);
                    tabMain.Controls.Add(tpXYProp); 
                    break;
                case nmProjInfo.GraphType.nmgt_HistogramPlot:
                    m_gbHistData = nmGraph2.CopyGraph2(((nmGraph2)gbGraphData));
                    m_gbBaseData = m_gbHistData; 
                    frmHistPlotPropDlg.SetDlgData(m_gbHistData);
                    tabMain.Controls.Add(tpHistProp);
                    break;
                case nmProjInfo.GraphType.nmgt_Criteries:
                    m_gbCritData = nmGraph3.CopyGraph3((nmGraph3)gbGraphData);
                    m_gbBaseData = m_gbCritData; 
                    frmCritPlotPropDlg.SetDlgData(m_gbCritData);
                    tabMain.Controls.Add(tpCritProp);
                    break;
            }
            
            // The background page is always present. The four axis and border pages are added for
            // XY and histogram graphs only, so a criteria graph shows two pages.
            tabMain.Controls.Add(tpBackColor);
            if (gtNewMode != nmProjInfo.GraphType.nmgt_Criteries)
            {
                tabMain.Controls.Add(tpYAxis);
                tabMain.Controls.Add(tpXAxis);
                tabMain.Controls.Add(tpTopAxis);
                tabMain.Controls.Add(tpRightAxis);
            }

            // Any color the user sets is kept in the color editor until ApplyChanges copies it
            // back.
            nmColorCtrl.ColorValue = m_gbBaseData.BackColor;
            // Так задумано!
            nmColorCtrl.ColorDefault = System.Drawing.SystemColors.Window;
            // Линии невидимых границ.
            glpTopAxis.LineToSet = m_gbBaseData.Axises.nmaTop.GridLineAxis;
            // The line editors receive the GridLineAxis objects of the top and right axes, and
            // ApplyChanges later assigns their LineToSet back to those axes.
            glpRightAxis.LineToSet = m_gbBaseData.Axises.nmaRight.GridLineAxis;

            // Оси - границы.
            nmAxisPropCtrlX.SetDlgData(m_gbBaseData.Axises.nmaBottom, nmAxisOrientation.Horizontal);
            // The X editor gets the bottom axis and the Y editor gets the left axis. For criteria
            // graphs these editors are loaded too, even though their pages are hidden, so
            // ApplyChanges writes those axes back unchanged.
            nmAxisPropCtrlY.SetDlgData(m_gbBaseData.Axises.nmaLeft, nmAxisOrientation.Vertical);

            tabMain.SelectedTab = tpSelectedTab;
            tabMain.Visible = true;
}
		#endregion
		
		#region Обработчики событий формы
		/// <summary>
		/// Checks only the axis page that the tab handler last accepted as current. Before the
		/// first tab change m_tpSelectedTabOld is null, and for non-axis pages the method returns
		/// true, so nothing is checked in those cases.
		/// </summary>
		private bool CheckVals()
		{
            if (tpXAxis == m_tpSelectedTabOld)
                return nmAxisPropCtrlX.CheckVals();
            if (tpYAxis == m_tpSelectedTabOld)
                return nmAxisPropCtrlY.CheckVals();
            
            return true;
        }

        /// <summary>
        /// Replaces the Graph1 of each entry with CopyGraph1 of the edited XY data but keeps the
        /// entry's own DataSetType; for example, an entry whose type is not Fixed keeps that type
        /// while every other setting comes from this dialog.
        /// </summary>
        private void GraphXYCopyTo(nmGraphSettings[] graphs) //изменяет данные в графиках типа 1
        {
            foreach (var graph in graphs)
            {
                var gds_type = graph.Graph1.DataSetType;
                graph.Graph1 = nmProjInfo.nmGraph1.CopyGraph1(m_gbXYData);
                graph.Graph1.DataSetType = gds_type;
            }
        }
        /// <summary>
        /// Применение изменений
        /// </summary>
		private bool ApplyChanges()
		{
			// If validation fails, nothing is written and the caller stops: OK leaves the dialog
			// open, and Apply does not raise the event.
			if (CheckVals() == false)
				return false;
            //Применение изменений выбранной диаграммы
            m_gbBaseData.BackColor = nmColorCtrl.ColorValue;
            // The bottom and left axes come from the editors. The top and right axes are CopyAxis
            // results of those same axes, so they mirror the bottom and left axes.
            m_gbBaseData.Axises.nmaBottom = nmAxisPropCtrlX.Axis;
            m_gbBaseData.Axises.nmaLeft = nmAxisPropCtrlY.Axis;
            m_gbBaseData.Axises.nmaTop = nmAxis.CopyAxis(nmAxisPropCtrlX.Axis);
            m_gbBaseData.Axises.nmaRight = nmAxis.CopyAxis(nmAxisPropCtrlY.Axis);
            // The grid lines must be assigned after the CopyAxis calls above, because those calls
            // replace the top and right axes and would otherwise drop the lines edited on the
            // border tabs.
            m_gbBaseData.Axises.nmaTop.GridLineAxis = glpTopAxis.LineToSet;
            m_gbBaseData.Axises.nmaRight.GridLineAxis = glpRightAxis.LineToSet;


            //Копирование данных на все графики
            if (m_gtNewMode == nmProjInfo.GraphType.nmgt_XYPlot && cbxApplyToAllPlots.Checked)
            {
                // Propagation happens only for XY graphs with the checkbox ticked; SettingType
                // chooses between the active project and the default project as the target.
                var settings = SettingType == ProjectSettingType.Active ? nmProjSettings.ActiveProject : nmProjSettings.Default.Project;
                // For tasks, every task's graph array is overwritten, and so is the array of its
                // current result profile if it has one; otherwise the parametric-study graph array
                // is overwritten.
                if (IsTask)
                {
                    foreach (nmTaskInfo task in settings.Tasks)
                    {
                        GraphXYCopyTo(task.GraphSettings.Graps);
                        // A negative index means the task has no current result profile, so only
                        // its main graph array is updated.
                        if (task._iCurResultGUIProfile >=0 )
                        {
                            var resprofile = (ResultGUIProfile)task._arrResultGUIProfiles[task._iCurResultGUIProfile];
                            GraphXYCopyTo(resprofile.GraphSettings.Graps);
                        }
                    }
                }
                else //параметрик
                {
                    GraphXYCopyTo(settings.ParamStudioGraphSettings.Graps);
                 }

            }

            return true;
		}
		
        /// <summary>
        /// Обработчик кнопки "ОК"
        /// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			// Переключаем фокус для коррекции значений.
			this.pbOk.Focus();
			// The event is raised before DialogResult is set, so subscribers take the data while
			// the dialog is still open; setting DialogResult to OK then closes the modal dialog.
			if (ApplyChanges())
			{
                //Управление в диалог вызова.
                FireApplyGraphProp();
                this.DialogResult = DialogResult.OK;
            }
        }

		/// <summary>
		/// Overwrites the working data with the default project's settings for the graph at
		/// GraphIndex (from the task defaults or the parametric defaults, chosen by IsTask) and
		/// reloads every control through SetGraphData.
		/// </summary>
		private void pbGraphSetDefault_Click(object sender, System.EventArgs e)
		{
			//  Устанавливаем признак установления умолчаний в графиках.
			m_bSetDefault = true;
            // Redraw is turned off here and turned back on in the finally block, so the dialog is
            // not repainted while SetGraphData removes and re-adds the pages.
            m_RedrawDriver.SetRedraw(false);
			try
			{
				///  Задаем параметры умолчаний в разных графиках.
                switch (m_gtNewMode)
                {
                    // Marks, label position and the label flag are saved before ApplyTo and
                    // restored after it, so only the project-level XY settings go back to their
                    // defaults.
                    case nmProjInfo.GraphType.nmgt_XYPlot:
                        //сохранение информации которая не относиться к проекту
                        var MarkParams = new List<MarkParam>( m_gbXYData._MarkParams.ToArray()); 
                        double _dLabelX = m_gbXYData._dLabelX;
                        double _dLabelY = m_gbXYData._dLabelY;
                        bool _bDrawLabel = m_gbXYData._bDrawLabel;
                     
                        //копирование проектных значений
                        if (IsTask)
                            nmProjSettings.Default.Task.GraphSettings.Graps[GraphIndex].Graph1.ApplyTo(m_gbXYData);
                        else
                            nmProjSettings.Default.Project.ParamStudioGraphSettings.Graps[GraphIndex].Graph1.ApplyTo(m_gbXYData);

                        //восстановление параметров недолговечных
                        m_gbXYData._MarkParams = MarkParams;
                        m_gbXYData._dLabelX = _dLabelX;
                        m_gbXYData._dLabelY = _dLabelY;
                        m_gbXYData._bDrawLabel = _bDrawLabel;
                        
                        //заполнение измменяемых данных
                        m_gbBaseData = m_gbXYData;
                        // SetGraphData copies the reset data again and refills the tabs;
                        // m_bSetDefault keeps the tab handler from validating during this rebuild.
                        SetGraphData(m_gbXYData, m_gtNewMode, GraphIndex, IsTask);
                        break;
                    // The histogram and criteria graphs have no per-graph values to keep, so
                    // ApplyTo overwrites them completely.
                    case nmProjInfo.GraphType.nmgt_HistogramPlot:
                        if (IsTask)
                            nmProjSettings.Default.Task.GraphSettings.Graps[GraphIndex].Graph2.ApplyTo(m_gbHistData);
                        else
                            nmProjSettings.Default.Project.ParamStudioGraphSettings.Graps[GraphIndex].Graph2.ApplyTo(m_gbHistData);

                        
                        m_gbBaseData = m_gbHistData;
                        SetGraphData(m_gbHistData, m_gtNewMode, GraphIndex,IsTask);
                        break;
                    case  nmProjInfo.GraphType.nmgt_Criteries:
                        if (IsTask)
                            nmProjSettings.Default.Task.GraphSettings.Graps[GraphIndex].GraphCriteriaZoom.ApplyTo(m_gbCritData);
                        else
                            nmProjSettings.Default.Project.ParamStudioGraphSettings.Graps[GraphIndex].GraphCriteriaZoom.ApplyTo(m_gbCritData);
                        
                        m_gbBaseData = m_gbCritData;
                        SetGraphData(m_gbCritData, m_gtNewMode, GraphIndex, IsTask);
                        break; 
                }
				return;
			}
			catch (System.Exception)
			{
				// Any exception ends the reset without a message; whatever ApplyTo had already
				// changed before the error stays in the working data.
				return;
			}
			finally
			{
				//  Снимаем признак установления умолчаний в графиках.
				m_RedrawDriver.SetRedraw(true); 
				// This is cleared after redraw resumes, so the tab validation that follows works
				// normally again.
				m_bSetDefault = false;
			}
		}

		private void frmBaseGrphPropDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		/// <summary>
		/// Like OK, but the dialog stays open; the axis editors are then reloaded from the axes now
		/// stored in the graph, so they edit those objects from now on.
		/// </summary>
		private void pbApply_Click(object sender, System.EventArgs e)
		{
			if (!ApplyChanges())
				return;
            // Управление в диалог вызова.
            FireApplyGraphProp();
			nmAxisPropCtrlX.SetDlgData(m_gbBaseData.Axises.nmaBottom, nmAxisOrientation.Horizontal);
			nmAxisPropCtrlY.SetDlgData(m_gbBaseData.Axises.nmaLeft, nmAxisOrientation.Vertical);
		}

        /// <summary>
        /// Passes the axis by ref, so if a subscriber replaces the axis, the new axis reaches the
        /// axis editor that raised the request.
        /// </summary>
        private void OnTestRecalcAxis(object sender, nmAxisOrientation nmaoAxisOrientation, ref nmAxis nmaAxis)
        {
            FireTestRecalcAxis(nmaoAxisOrientation, ref nmaAxis);
        }
        #endregion

        #region Делегаты - классы обработчиков и события

        /// <summary>
        /// Subscribers receive all three typed data fields together with the mode and the
        /// apply-to-all flag, and must pick the field that matches the mode.
        /// </summary>
        public event nmEventHandlerApplyGraphProp ApplyGraphProp;
        private void FireApplyGraphProp()
        {
            if (ApplyGraphProp != null)
            {
                ApplyGraphProp(this, m_gbXYData, m_gbHistData, m_gbCritData, m_gtNewMode, cbxApplyToAllPlots.Checked);
            }
        }

        public event nmEventHandlerTestRecalcAxis TestRecalcAxis;
        /// <summary>
        /// The axis goes out and comes back by ref through the caller's handler; if no handler is
        /// attached, the axis is left unchanged.
        /// </summary>
        private void FireTestRecalcAxis(nmAxisOrientation nmaoAxisOrientation, ref nmAxis nmaAxis)
        {
            if (TestRecalcAxis != null)
            {
                TestRecalcAxis(this, nmaoAxisOrientation, ref nmaAxis);
            }
        }
        #endregion
        #region Методы обработки специальных клавиш клавиатуры для контекстной подсказки

        /// <summary>
        /// Pressing F1 alone opens the help topic for the selected page. The two axis pages share
        /// one keyword and the two border pages share another; the criteria page has no keyword, so
        /// F1 is not handled there.
        /// </summary>
        private void tabMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1 && e.Modifiers == 0)
            {
                string sHelpKeyword = null;
                if (tabMain.SelectedTab == tpXYProp)
                    sHelpKeyword = nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_frmXYPlotPropDlg_frmXYPlotPropDlg_helpProvider_HelpKeyword;
                if (tabMain.SelectedTab == tpHistProp)
                    sHelpKeyword = nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_frmHistPlotPropDlg_frmHistPlotPropDlg_helpProvider_HelpKeyword;
                if (tabMain.SelectedTab == tpXAxis || tabMain.SelectedTab == tpYAxis)
                    sHelpKeyword = nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_nmAxisPropCtrl_nmAxisPropCtrlY_helpProvider_HelpKeyword;
                if (tabMain.SelectedTab == tpRightAxis || tabMain.SelectedTab == tpTopAxis)
                    sHelpKeyword = nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_nmGraphLinePropCtrl_glpRightAxis_helpProvider_HelpKeyword;

                if (tabMain.SelectedTab == tpBackColor)
                    sHelpKeyword = nmMUI.nmMUISupportHelp.nmGraphs_frmBaseGrphPropDlg_nmColorCtrl_nmColorCtrl_helpProvider_HelpKeyword;

                // e.Handled is set only when a keyword was found, so on other pages the key is not
                // marked handled here.
                if (sHelpKeyword != null && sHelpKeyword.Length > 0)
                {
                    e.Handled = true;
                    Help.ShowHelp(null, helpProvider.HelpNamespace, sHelpKeyword);
                }
            }
        }
        #endregion

        #region Переключение страниц с фильтрацией ошибок

        /// <summary>
        /// Обработка выбрали других вкладок формы.
        /// <remarks>Перемещается назад в случае не корректости данных на предыдущей вкладке.</remarks>
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting SelectedTab below raises this event again from inside the handler; this flag
            // makes that nested call return at once, so the page being restored is not validated a
            // second time.
            if (b_tabMain_SelectedIndexChanged)
                return;
            b_tabMain_SelectedIndexChanged = true;
            try
            {
				
                // During a default reset there is no validation, and the previous page is not
                // updated either.
                if (!m_bSetDefault)
                {
                    // m_tpSelectedTabOld keeps pointing to the invalid page, so the next attempt
                    // to leave it checks it again.
                    if (CheckVals() == false)
                    {
                        // Возвращать только если это было вызвано не завершением обработки события
                        // в результате которой выбрана была только что выбранная вкладка.
                        ////  Если b_tabMain_SelectedIndexChanged не сработает, то
                        //// этот метод будет вызван основным циклом повторно, откуда он  попадет
                        //// в приведенный выше if (b_tabMain_SelectedIndexChanged)
                        // возвращать нужно в любом случае, сразу после возвращения всё будет сделано
                        // просто нужно будет видеть предыдущую вкладку
                        tabMain.SelectedTab = m_tpSelectedTabOld;
                        return;
                    }
                    // Records the newly accepted page; CheckVals will check this page on the next
                    // switch or when OK or Apply is pressed.
                    m_tpSelectedTabOld = tabMain.SelectedTab;
                }
            }
            finally
            {
                // The flag is cleared even after an early return or an exception, so later tab
                // changes are still handled.
                b_tabMain_SelectedIndexChanged = false;
            }
        }
        #endregion

        private void frmBaseGrphPropDlg_Load(object sender, EventArgs e)
        {
            // The default button is shown only when the dialog edits the active project's
            // settings.
            pbGraphSetDefault.Visible = (SettingType != ProjectSettingType.Default);
        }

        /// <summary>
        /// The filter follows the current graph mode; if the user cancels the file dialog, nothing
        /// is loaded.
        /// </summary>
        private void pbLoadProfile_Click(object sender, EventArgs e)
        {
            openFileDialog.Filter = ProfileFileDlgFilter;
            openFileDialog.InitialDirectory = nmGetAdditionalFilePath.GetLocalGUIPresetsFolder();
            if (DialogResult.OK != openFileDialog.ShowDialog(this))
                return;
            LoadFromProfile(openFileDialog.FileName);
        }

        private void pbSaveProfile_Click(object sender, EventArgs e)
        {
            // The file dialog starts in the local presets folder and suggests the name
            // "graphSettings"; if the user cancels, nothing is written.
            saveFileDialog.Filter = ProfileFileDlgFilter;
            saveFileDialog.InitialDirectory = nmGetAdditionalFilePath.GetLocalGUIPresetsFolder();
            saveFileDialog.FileName = "graphSettings";
            if (DialogResult.OK != saveFileDialog.ShowDialog(this))
                return;
            SaveToProfile(saveFileDialog.FileName);
        }

        /// <summary>
        /// Modes other than the three graph types get the literal "ERROR" instead of a filter.
        /// </summary>
        private string ProfileFileDlgFilter
        {
            get 
            {
                switch (m_gtNewMode)
                {
                    case nmProjInfo.GraphType.nmgt_XYPlot:
                        return nmProjSettings_frmBaseGrphPropDlg_ProfileFileFilter_XYPlot;
                        
                    case nmProjInfo.GraphType.nmgt_HistogramPlot:
                        return nmProjSettings_frmBaseGrphPropDlg_ProfileFileFilter_HistogramPlot;
                        
                    case nmProjInfo.GraphType.nmgt_Criteries:
                        return nmProjSettings_frmBaseGrphPropDlg_ProfileFileFilter_Criter;

                    default: return "ERROR";
                }
            }
        }

        /// <summary>
        /// Only the working data of the current type is placed into a new nmGraphSettings and
        /// written under a fixed section name. LoadFromProfile reads the same section names, so a
        /// file only loads back for the same graph type. Any error is shown to the user as its
        /// exception message.
        /// </summary>
        private void SaveToProfile(string path)
        {
            try
            {
                var iniFile = new lornetroIniFile(path, true);

                var graphRes = new nmGraphSettings();

                switch (m_gtNewMode)
                {
                    case nmProjInfo.GraphType.nmgt_XYPlot:
                        graphRes.Graph1 = m_gbXYData;
                        nmProjSettings.DefaultProject.SaveXYPlot(iniFile,  "Graph_Task_Plot",graphRes);
                        break;
                    case nmProjInfo.GraphType.nmgt_HistogramPlot:
                        graphRes.Graph2 = m_gbHistData;
                        nmProjSettings.DefaultProject.SaveHistogram(iniFile, "Graph_Task_Histogram", graphRes);
                        break;
                    case nmProjInfo.GraphType.nmgt_Criteries:
                        graphRes.GraphCriteriaZoom = m_gbCritData;
                        nmProjSettings.DefaultProject.SaveObjectives(iniFile, "Graph_Task_Objectives", graphRes);
                        break;
                }

                iniFile.Save();
            }
            catch (Exception e)
            {
                nmMessageBox.ShowError(this, e.Message);
            }
        }

        /// <summary>
        /// Reads the file into a new nmGraphSettings, applies the section for the current type onto
        /// the working data and reloads the controls through SetGraphData. For XY graphs, marks and
        /// label settings are kept as they are in the default reset. Any error is shown as its
        /// message, and changes already applied remain.
        /// </summary>
        private void LoadFromProfile(string path)
        {
            try
            {
                var iniFile = new lornetroIniFile(path, true);

                var graphRes = new nmGraphSettings();

                switch (m_gtNewMode)
                {
                    case nmProjInfo.GraphType.nmgt_XYPlot:
                        var MarkParams = new List<MarkParam>(m_gbXYData._MarkParams.ToArray());
                        double _dLabelX = m_gbXYData._dLabelX;
                        double _dLabelY = m_gbXYData._dLabelY;
                        bool _bDrawLabel = m_gbXYData._bDrawLabel;

                        nmProjSettings.DefaultProject.LoadXYPlot(iniFile, "Graph_Task_Plot", graphRes);
                        graphRes.Graph1.ApplyTo(m_gbXYData);

                        //восстановление данных
                        m_gbXYData._MarkParams = MarkParams;
                        m_gbXYData._dLabelX = _dLabelX;
                        m_gbXYData._dLabelY = _dLabelY;
                        m_gbXYData._bDrawLabel = _bDrawLabel;

                        //заполнение измменяемых данных
                        m_gbBaseData = m_gbXYData;
                        SetGraphData(m_gbXYData, m_gtNewMode, GraphIndex, IsTask);
                        break;
                    case nmProjInfo.GraphType.nmgt_HistogramPlot:
                        nmProjSettings.DefaultProject.LoadHistogram(iniFile, "Graph_Task_Histogram", graphRes);
                        
                        graphRes.Graph2.ApplyTo(m_gbHistData);
                        
                        m_gbBaseData = m_gbHistData;
                        SetGraphData(m_gbHistData, m_gtNewMode, GraphIndex, IsTask);
                        break;
                    case nmProjInfo.GraphType.nmgt_Criteries:
                        nmProjSettings.DefaultProject.LoadObjectives(iniFile, "Graph_Task_Objectives", graphRes);

                        graphRes.GraphCriteriaZoom.ApplyTo(m_gbCritData);

                        m_gbBaseData = m_gbCritData;
                        SetGraphData(m_gbCritData, m_gtNewMode, GraphIndex, IsTask);
                        break;
                }
            }
            catch (Exception e)
            {
                nmMessageBox.ShowError(this, e.Message);
            }

        }

        private void cbxApplyToAllPlots_CheckedChanged(object sender, EventArgs e)
        {

        }

    }
}
