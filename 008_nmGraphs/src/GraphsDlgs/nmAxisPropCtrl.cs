/*
 * A WinForms user control that edits one axis: its line style, label font and color, scale bounds
 * in automatic or manual mode, major and minor tick marks with their labels, grid lines and the
 * display of task and filter bounds. SetDlgData stores the result of nmAxis.CopyAxis in m_Axis,
 * raises TestRecalcAxis so a subscriber can recompute it, fills the controls, and runs the
 * checkbox handlers so the enabled states match the data. While the user edits, the value handlers
 * write the controls back into m_Axis through GetAxis, raise the event again and refresh the
 * dependent fields. The Axis property does the same write-back and returns m_Axis. For logarithmic
 * axes, m_Axis holds base-10 exponents and the bound controls show plain values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using nmShared;
using nmWinControls;
using nmMUI;
using static nmMUI.nmMUISupportHelp;
using static nmMUI.nmMUISupportForm;
using nmProjInfo;

namespace nmGraphs.GraphsDlgs
{
	/// <summary>
	/// Summary description for nmAxisPropCtrl.
	/// </summary>
	public class nmAxisPropCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Working axis that every handler reads and changes. SetDlgData sets it, and the digit and
        /// grid dialogs and the TestRecalcAxis subscribers may replace it. Reading the field
        /// directly skips the write-back from the controls that the Axis property performs.
        /// </summary>
        public nmAxis m_Axis;
        /// <summary>
        /// Passed to the TestRecalcAxis subscribers so they know which axis they are recomputing.
        /// SetDlgData overwrites it; until then it stays Horizontal.
        /// </summary>
        protected nmAxisOrientation m_AxisOrientation = nmAxisOrientation.Horizontal;
        /// <summary>
        /// True only while SetDlgData runs. cbMajDivSettingMode_SelectedIndexChanged checks it so
        /// that setting ckbMajDivAutoMode.Checked from code does not start a recalculation while
        /// the controls are only half filled.
        /// </summary>
        private bool bSetDlgData = false;
        #region Designer Fields
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button pbLabelColor;
        private System.Windows.Forms.Button pbLabelFont;
        /// <summary>
        /// Shows or hides the major tick marks themselves (DivisionMajor.bDivRender). The similarly
        /// named chkbRednerMajDiv below controls the labels on those ticks (Digital.bRenderDig).
        /// </summary>
        private System.Windows.Forms.CheckBox chkbRenderMajDiv;
        private System.Windows.Forms.CheckBox chkbRednerMajDiv;
        private System.Windows.Forms.Button pbMajDigProp;
        /// <summary>
        /// Shows or hides the minor tick marks (DivisionMinor.bDivRender). chkbRednerMinDiv below
        /// controls their labels.
        /// </summary>
        private System.Windows.Forms.CheckBox chkbRenderMinDiv;
        private System.Windows.Forms.CheckBox chkbRednerMinDiv;
        private System.Windows.Forms.Button pbMinDigProp;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.FontDialog fontDialog;
        private System.Windows.Forms.GroupBox gbMin;
        private System.Windows.Forms.Label lblMajLen;
        private System.Windows.Forms.Label lblMajStep;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private nmGraphLinePropCtrl nmGraphLinePropCtrl;
        private System.Windows.Forms.GroupBox gbLabelPreview;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbLabelPreview;
        private System.Windows.Forms.RadioButton rbAutoScaleMode;
        private System.Windows.Forms.RadioButton rbManualScaleMode;
        private System.Windows.Forms.CheckBox ckbMajDivAutoMode;
        private System.Windows.Forms.Button pbGridLineProp;
        private System.Windows.Forms.Button pbGridLinePropMin;
        private System.Windows.Forms.CheckBox chkbGridLinePropMin;
        private System.Windows.Forms.CheckBox chkbGridLinePropMaj;
        /// <summary>
        /// GetAxis reads this control's Text, not its Value. SetScaleBoundValues rewrites its
        /// DecimalPlaces, Increment, Minimum, Maximum and Value each time the bounds are refreshed.
        /// </summary>
        private System.Windows.Forms.NumericUpDown tbScaleLowerBound;
        private System.Windows.Forms.NumericUpDown tbScaleUpperBound;
        /// <summary>
        /// Step between major ticks. It is editable only when major ticks are shown, automatic step
        /// is off and the axis is not logarithmic. In automatic step mode it only displays the
        /// computed dStep.
        /// </summary>
        private System.Windows.Forms.NumericUpDown tbMajDivManualStep;
        private System.Windows.Forms.NumericUpDown tbMajLen;
        /// <summary>
        /// Minor ticks per major interval. GetAxis copies this count into both
        /// DivisionMinor.CountByInterval and GridLineMinorCountByInterval.
        /// </summary>
        private System.Windows.Forms.NumericUpDown tbMinDivCol;
        private System.Windows.Forms.NumericUpDown tbMinLen;
        /// <summary>
        /// The panels in this series hold no logic and exist only for docked spacing in the layout.
        /// </summary>
        private System.Windows.Forms.Panel pnlFake;
        private System.Windows.Forms.Panel pnlFake2;
        private System.Windows.Forms.Panel pnlFake3;
        private System.Windows.Forms.Panel pnlFake4;
        private System.Windows.Forms.Panel pnlFake5;
        private System.Windows.Forms.Panel pnlFake6;
        private System.Windows.Forms.Panel pnlFake7;
        private System.Windows.Forms.Panel pnlFake8;
        private System.Windows.Forms.Panel pnlFake9;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel pnl;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.GroupBox gpBounds;
        private System.Windows.Forms.CheckBox cbDrawFilterBounds;
        private System.Windows.Forms.CheckBox cbDrawTaskBounds;
        /// <summary>
        /// Maps to Label.CriterShow. Checked writes cstShowGraphical and unchecked writes
        /// cstDontShow. On load, any value other than cstDontShow shows as checked, so another
        /// stored show mode comes back as cstShowGraphical.
        /// </summary>
        private CheckBox chkbDrawGraphCrit;

        /// <summary>
        /// Container that owns the tool tip created with it; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        // Конструктор    
        public nmAxisPropCtrl()
        {
            // Must run first, because the two calls after it set text and help on the controls it
            // creates.
            InitializeComponent();

            // Replaces the designer captions with the localized strings brought in by the using
            // static directives.
            GraphsDlgsnmAxisPropCtrl();
            // Overrides the designer help settings: the help file path comes from the current
            // language, and each control gets a localized help string and keyword.
            InitHelpTextValuesnmGraphsGraphsDlgsnmAxisPropCtrl();
        }

        // Инициализация текстовых значений.        
        private void InitHelpTextValuesnmGraphsGraphsDlgsnmAxisPropCtrl()
        {
            // Для всех
            this.helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();


            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.pbLabelColor, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelColor_helpProvider_HelpString);
            // Each control gets a help string, a Topic navigator and a keyword, so pressing F1 on
            // it opens the help namespace at that keyword.
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.pbLabelColor, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.pbLabelColor, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelColor_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.pbLabelFont, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelFont_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.pbLabelFont, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.pbLabelFont, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelFont_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.chkbRenderMajDiv, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMajDiv_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.chkbRenderMajDiv, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.chkbRenderMajDiv, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMajDiv_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.chkbRednerMajDiv, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMajDiv_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.chkbRednerMajDiv, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.chkbRednerMajDiv, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMajDiv_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.pbMajDigProp, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMajDigProp_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.pbMajDigProp, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.pbMajDigProp, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMajDigProp_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.chkbRenderMinDiv, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMinDiv_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.chkbRenderMinDiv, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.chkbRenderMinDiv, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMinDiv_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.chkbRednerMinDiv, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMinDiv_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.chkbRednerMinDiv, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.chkbRednerMinDiv, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMinDiv_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.pbMinDigProp, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMinDigProp_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.pbMinDigProp, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.pbMinDigProp, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMinDigProp_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.lbLabelPreview, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_lbLabelPreview_helpProvider_HelpString);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.rbAutoScaleMode, nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbAutoScaleMode_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.rbAutoScaleMode, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.rbAutoScaleMode, nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbAutoScaleMode_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.rbManualScaleMode, nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbManualScaleMode_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.rbManualScaleMode, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.rbManualScaleMode, nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbManualScaleMode_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.ckbMajDivAutoMode, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_ckbMajDivAutoMode_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.ckbMajDivAutoMode, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.ckbMajDivAutoMode, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_ckbMajDivAutoMode_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.pbGridLineProp, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLineProp_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.pbGridLineProp, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.pbGridLineProp, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLineProp_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.pbGridLinePropMin, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLinePropMin_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.pbGridLinePropMin, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.pbGridLinePropMin, nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLinePropMin_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.chkbGridLinePropMin, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMin_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.chkbGridLinePropMin, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.chkbGridLinePropMin, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMin_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.chkbGridLinePropMaj, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMaj_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.chkbGridLinePropMaj, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.chkbGridLinePropMaj, nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMaj_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.tbScaleLowerBound, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleLowerBound_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.tbScaleLowerBound, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.tbScaleLowerBound, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleLowerBound_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.tbScaleUpperBound, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleUpperBound_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.tbScaleUpperBound, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.tbScaleUpperBound, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleUpperBound_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.tbMajDivManualStep, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajDivManualStep_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.tbMajDivManualStep, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.tbMajDivManualStep, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajDivManualStep_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.tbMajLen, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajLen_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.tbMajLen, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.tbMajLen, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajLen_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.tbMinDivCol, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinDivCol_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.tbMinDivCol, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.tbMinDivCol, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinDivCol_helpProvider_HelpKeyword);
            // Для всех
            this.helpProvider.SetHelpString((System.Windows.Forms.Control)this.tbMinLen, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinLen_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.tbMinLen, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.tbMinLen, nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinLen_helpProvider_HelpKeyword);


            // Для всех
            this.nmGraphLinePropCtrl.SetHelpProviderKeyword(nmGraphs_GraphsDlgs_nmAxisPropCtrl_nmGraphLinePropCtrl_nmGraphLinePropCtrl_helpProvider_HelpKeyword);
        }

        /// <summary>
        /// Assigns localized text to the labels, group boxes, buttons and checkboxes, and to the
        /// embedded line control's Caption. Runs once from the constructor.
        /// </summary>
        private void GraphsDlgsnmAxisPropCtrl()
        {
            // Для всех
            this.label7.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_label7_Text;
            this.label6.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_label6_Text;
            this.groupBox3.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_groupBox3_Text;
            this.groupBox2.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_groupBox2_Text;
            this.label2.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_label2_Text;
            this.label1.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_label1_Text;
            this.groupBox1.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_groupBox1_Text;
            this.pbLabelColor.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelColor_Text;
            this.pbLabelFont.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelFont_Text;
            this.chkbRenderMajDiv.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMajDiv_Text;
            this.chkbRednerMajDiv.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMajDiv_Text;
            this.pbMajDigProp.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMajDigProp_Text;
            this.chkbRenderMinDiv.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMinDiv_Text;
            this.chkbRednerMinDiv.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMinDiv_Text;
            this.pbMinDigProp.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMinDigProp_Text;
            this.gbMin.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_gbMin_Text;
            this.lblMajLen.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_lblMajLen_Text;
            this.lblMajStep.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_lblMajStep_Text;
            this.gbLabelPreview.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_gbLabelPreview_Text;
            this.lbLabelPreview.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_lbLabelPreview_Text;
            this.rbAutoScaleMode.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbAutoScaleMode_Text;
            this.rbManualScaleMode.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbManualScaleMode_Text;
            this.ckbMajDivAutoMode.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_ckbMajDivAutoMode_Text;
            this.pbGridLineProp.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLineProp_Text;
            this.pbGridLinePropMin.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLinePropMin_Text;
            this.chkbGridLinePropMin.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMin_Text;
            this.chkbGridLinePropMaj.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMaj_Text;
            this.tbScaleLowerBound.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleLowerBound_Text;
            this.tbScaleUpperBound.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleUpperBound_Text;
            this.tbMajDivManualStep.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajDivManualStep_Text;
            this.tbMajLen.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajLen_Text;
            this.tbMinDivCol.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinDivCol_Text;
            this.tbMinLen.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinLen_Text;


            // Для всех
            this.nmGraphLinePropCtrl.Caption = nmGraphs_GraphsDlgs_nmAxisPropCtrl_nmGraphLinePropCtrl_Caption;
            this.gpBounds.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_gpBounds_Text;
            this.cbDrawTaskBounds.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_cbDrawTaskBounds_Text;
            this.cbDrawFilterBounds.Text = nmGraphs_GraphsDlgs_nmAxisPropCtrl_cbDrawFilterBounds_Text;
            this.chkbDrawGraphCrit.Text = GraphsDlgs_nmAxisPropCtrl_chkbDrawGraphCrit_Text;
        }

        /// <summary>
        /// When disposing is true, releases the components container, which owns the tool tip. The
        /// base call then disposes the child controls. On a finalizer call only the base part runs.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
            if (disposing)
                if (components != null)
                    components.Dispose();
            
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmAxisPropCtrl));
            this.gbMin = new System.Windows.Forms.GroupBox();
            this.tbMinLen = new System.Windows.Forms.NumericUpDown();
            this.tbMinDivCol = new System.Windows.Forms.NumericUpDown();
            this.pbMinDigProp = new System.Windows.Forms.Button();
            this.chkbRednerMinDiv = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.chkbRenderMinDiv = new System.Windows.Forms.CheckBox();
            this.chkbGridLinePropMin = new System.Windows.Forms.CheckBox();
            this.pbGridLinePropMin = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbMajLen = new System.Windows.Forms.NumericUpDown();
            this.tbMajDivManualStep = new System.Windows.Forms.NumericUpDown();
            this.ckbMajDivAutoMode = new System.Windows.Forms.CheckBox();
            this.pbMajDigProp = new System.Windows.Forms.Button();
            this.chkbRednerMajDiv = new System.Windows.Forms.CheckBox();
            this.lblMajStep = new System.Windows.Forms.Label();
            this.chkbRenderMajDiv = new System.Windows.Forms.CheckBox();
            this.lblMajLen = new System.Windows.Forms.Label();
            this.chkbGridLinePropMaj = new System.Windows.Forms.CheckBox();
            this.pbGridLineProp = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlFake7 = new System.Windows.Forms.Panel();
            this.pnlFake8 = new System.Windows.Forms.Panel();
            this.tbScaleUpperBound = new System.Windows.Forms.NumericUpDown();
            this.tbScaleLowerBound = new System.Windows.Forms.NumericUpDown();
            this.pnlFake6 = new System.Windows.Forms.Panel();
            this.pnlFake9 = new System.Windows.Forms.Panel();
            this.rbManualScaleMode = new System.Windows.Forms.RadioButton();
            this.rbAutoScaleMode = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnl = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlFake4 = new System.Windows.Forms.Panel();
            this.gbLabelPreview = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbLabelPreview = new System.Windows.Forms.Label();
            this.pnlFake5 = new System.Windows.Forms.Panel();
            this.pnlFake = new System.Windows.Forms.Panel();
            this.pnlFake3 = new System.Windows.Forms.Panel();
            this.pnlFake2 = new System.Windows.Forms.Panel();
            this.chkbDrawGraphCrit = new System.Windows.Forms.CheckBox();
            this.pbLabelColor = new System.Windows.Forms.Button();
            this.pbLabelFont = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.nmGraphLinePropCtrl = new nmGraphLinePropCtrl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.gpBounds = new System.Windows.Forms.GroupBox();
            this.cbDrawFilterBounds = new System.Windows.Forms.CheckBox();
            this.cbDrawTaskBounds = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.gbMin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbMinLen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMinDivCol)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbMajLen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMajDivManualStep)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlFake7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbScaleUpperBound)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbScaleLowerBound)).BeginInit();
            this.pnlFake9.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlFake4.SuspendLayout();
            this.gbLabelPreview.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlFake2.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel3.SuspendLayout();
            this.gpBounds.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMin
            // 
            this.gbMin.Controls.Add(this.tbMinLen);
            this.gbMin.Controls.Add(this.tbMinDivCol);
            this.gbMin.Controls.Add(this.pbMinDigProp);
            this.gbMin.Controls.Add(this.chkbRednerMinDiv);
            this.gbMin.Controls.Add(this.label7);
            this.gbMin.Controls.Add(this.label6);
            this.gbMin.Controls.Add(this.chkbRenderMinDiv);
            this.gbMin.Controls.Add(this.chkbGridLinePropMin);
            this.gbMin.Controls.Add(this.pbGridLinePropMin);
            this.gbMin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbMin.Location = new System.Drawing.Point(240, 0);
            this.gbMin.Name = "gbMin";
            this.helpProvider.SetShowHelp(this.gbMin, false);
            this.gbMin.Size = new System.Drawing.Size(240, 176);
            this.gbMin.TabIndex = 11;
            this.gbMin.TabStop = false;
            this.gbMin.Text = "Засечки дополнительные";
            // 
            // tbMinLen
            // 
            this.helpProvider.SetHelpKeyword(this.tbMinLen, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.tbMinLen, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbMinLen, "Поле ввода длины маркера делений.");
            this.tbMinLen.Location = new System.Drawing.Point(70, 72);
            this.tbMinLen.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.tbMinLen.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.tbMinLen.Name = "tbMinLen";
            this.helpProvider.SetShowHelp(this.tbMinLen, true);
            this.tbMinLen.Size = new System.Drawing.Size(56, 22);
            this.tbMinLen.TabIndex = 19;
            // 
            // tbMinDivCol
            // 
            this.helpProvider.SetHelpKeyword(this.tbMinDivCol, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.tbMinDivCol, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbMinDivCol, "Поле ввода значения интервала, через который будут установлены маркеры делений и " +
        "дополнительные линии сетки.");
            this.tbMinDivCol.Location = new System.Drawing.Point(70, 48);
            this.tbMinDivCol.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.tbMinDivCol.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.tbMinDivCol.Name = "tbMinDivCol";
            this.helpProvider.SetShowHelp(this.tbMinDivCol, true);
            this.tbMinDivCol.Size = new System.Drawing.Size(56, 22);
            this.tbMinDivCol.TabIndex = 18;
            // 
            // pbMinDigProp
            // 
            this.helpProvider.SetHelpKeyword(this.pbMinDigProp, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.pbMinDigProp, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbMinDigProp, "Открывает диалоговое окно для настройки свойств оцифровки дополнительных маркеров" +
        " делений.");
            this.pbMinDigProp.Location = new System.Drawing.Point(8, 104);
            this.pbMinDigProp.Name = "pbMinDigProp";
            this.helpProvider.SetShowHelp(this.pbMinDigProp, true);
            this.pbMinDigProp.Size = new System.Drawing.Size(96, 24);
            this.pbMinDigProp.TabIndex = 20;
            this.pbMinDigProp.Text = "Оцифровка";
            this.pbMinDigProp.Click += new System.EventHandler(this.pbMinDigProp_Click);
            // 
            // chkbRednerMinDiv
            // 
            this.helpProvider.SetHelpKeyword(this.chkbRednerMinDiv, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.chkbRednerMinDiv, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chkbRednerMinDiv, "Установите флажок для отображения оцифровки дополнительных маркеров делений.");
            this.chkbRednerMinDiv.Location = new System.Drawing.Point(120, 104);
            this.chkbRednerMinDiv.Name = "chkbRednerMinDiv";
            this.helpProvider.SetShowHelp(this.chkbRednerMinDiv, true);
            this.chkbRednerMinDiv.Size = new System.Drawing.Size(104, 24);
            this.chkbRednerMinDiv.TabIndex = 21;
            this.chkbRednerMinDiv.Text = "Показывать";
            this.chkbRednerMinDiv.CheckedChanged += new System.EventHandler(this.chkbRednerMinDiv_CheckedChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 16);
            this.label7.TabIndex = 10;
            this.label7.Text = "Длина:";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 48);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 16);
            this.label6.TabIndex = 8;
            this.label6.Text = "Засечек:";
            // 
            // chkbRenderMinDiv
            // 
            this.helpProvider.SetHelpKeyword(this.chkbRenderMinDiv, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.chkbRenderMinDiv, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chkbRenderMinDiv, "Установите флажок для отображения на оси дополнительных маркеров делений.");
            this.chkbRenderMinDiv.Location = new System.Drawing.Point(8, 24);
            this.chkbRenderMinDiv.Name = "chkbRenderMinDiv";
            this.helpProvider.SetShowHelp(this.chkbRenderMinDiv, true);
            this.chkbRenderMinDiv.Size = new System.Drawing.Size(160, 16);
            this.chkbRenderMinDiv.TabIndex = 17;
            this.chkbRenderMinDiv.Text = "Показывать засечки";
            this.chkbRenderMinDiv.CheckedChanged += new System.EventHandler(this.chkbRenderMinDiv_CheckedChanged);
            // 
            // chkbGridLinePropMin
            // 
            this.helpProvider.SetHelpKeyword(this.chkbGridLinePropMin, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.chkbGridLinePropMin, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chkbGridLinePropMin, "Установите флажок для отображения дополнительной сетки.");
            this.chkbGridLinePropMin.Location = new System.Drawing.Point(120, 136);
            this.chkbGridLinePropMin.Name = "chkbGridLinePropMin";
            this.helpProvider.SetShowHelp(this.chkbGridLinePropMin, true);
            this.chkbGridLinePropMin.Size = new System.Drawing.Size(104, 24);
            this.chkbGridLinePropMin.TabIndex = 23;
            this.chkbGridLinePropMin.Text = "Показывать";
            this.chkbGridLinePropMin.CheckedChanged += new System.EventHandler(this.chkbGridLinePropMin_CheckedChanged);
            // 
            // pbGridLinePropMin
            // 
            this.helpProvider.SetHelpKeyword(this.pbGridLinePropMin, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.pbGridLinePropMin, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbGridLinePropMin, "Открывает диалоговое окно для настройки свойств дополнительной сетки.");
            this.pbGridLinePropMin.Location = new System.Drawing.Point(8, 136);
            this.pbGridLinePropMin.Name = "pbGridLinePropMin";
            this.helpProvider.SetShowHelp(this.pbGridLinePropMin, true);
            this.pbGridLinePropMin.Size = new System.Drawing.Size(96, 24);
            this.pbGridLinePropMin.TabIndex = 22;
            this.pbGridLinePropMin.Text = "Сетка";
            this.pbGridLinePropMin.Click += new System.EventHandler(this.pbGridLinePropMin_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tbMajLen);
            this.groupBox3.Controls.Add(this.tbMajDivManualStep);
            this.groupBox3.Controls.Add(this.ckbMajDivAutoMode);
            this.groupBox3.Controls.Add(this.pbMajDigProp);
            this.groupBox3.Controls.Add(this.chkbRednerMajDiv);
            this.groupBox3.Controls.Add(this.lblMajStep);
            this.groupBox3.Controls.Add(this.chkbRenderMajDiv);
            this.groupBox3.Controls.Add(this.lblMajLen);
            this.groupBox3.Controls.Add(this.chkbGridLinePropMaj);
            this.groupBox3.Controls.Add(this.pbGridLineProp);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Name = "groupBox3";
            this.helpProvider.SetShowHelp(this.groupBox3, false);
            this.groupBox3.Size = new System.Drawing.Size(232, 176);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Засечки основные";
            // 
            // tbMajLen
            // 
            this.helpProvider.SetHelpKeyword(this.tbMajLen, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.tbMajLen, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbMajLen, "Поле ввода длины маркера делений.");
            this.tbMajLen.Location = new System.Drawing.Point(70, 72);
            this.tbMajLen.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.tbMajLen.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.tbMajLen.Name = "tbMajLen";
            this.helpProvider.SetShowHelp(this.tbMajLen, true);
            this.tbMajLen.Size = new System.Drawing.Size(56, 22);
            this.tbMajLen.TabIndex = 11;
            // 
            // tbMajDivManualStep
            // 
            this.tbMajDivManualStep.DecimalPlaces = 3;
            this.helpProvider.SetHelpKeyword(this.tbMajDivManualStep, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.tbMajDivManualStep, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbMajDivManualStep, "Поле ввода значения интервала, через который будут установлены маркеры делений и" +
        " основные линии сетки.");
            this.tbMajDivManualStep.Location = new System.Drawing.Point(70, 48);
            this.tbMajDivManualStep.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.tbMajDivManualStep.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.tbMajDivManualStep.Name = "tbMajDivManualStep";
            this.helpProvider.SetShowHelp(this.tbMajDivManualStep, true);
            this.tbMajDivManualStep.Size = new System.Drawing.Size(56, 22);
            this.tbMajDivManualStep.TabIndex = 10;
            this.tbMajDivManualStep.ValueChanged += new System.EventHandler(this.tbMajDivManualStep_ValueChanged);
            this.tbMajDivManualStep.Leave += new System.EventHandler(this.tbMajDivManualStep_ValueChanged);
            // 
            // ckbMajDivAutoMode
            // 
            this.helpProvider.SetHelpKeyword(this.ckbMajDivAutoMode, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.ckbMajDivAutoMode, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.ckbMajDivAutoMode, "Флажок Авто используется для автоматического определения интервала, через котор" +
        "ый будут установлены основные маркеры делений и основные линии сетки.");
            this.ckbMajDivAutoMode.Location = new System.Drawing.Point(136, 48);
            this.ckbMajDivAutoMode.Name = "ckbMajDivAutoMode";
            this.helpProvider.SetShowHelp(this.ckbMajDivAutoMode, true);
            this.ckbMajDivAutoMode.Size = new System.Drawing.Size(56, 22);
            this.ckbMajDivAutoMode.TabIndex = 12;
            this.ckbMajDivAutoMode.Text = "Авто";
            this.ckbMajDivAutoMode.CheckedChanged += new System.EventHandler(this.cbMajDivSettingMode_SelectedIndexChanged);
            // 
            // pbMajDigProp
            // 
            this.helpProvider.SetHelpKeyword(this.pbMajDigProp, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.pbMajDigProp, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbMajDigProp, "Открывает диалоговое окно для настройки свойств оцифровки основных маркеров делен" +
        "ий.");
            this.pbMajDigProp.Location = new System.Drawing.Point(8, 104);
            this.pbMajDigProp.Name = "pbMajDigProp";
            this.helpProvider.SetShowHelp(this.pbMajDigProp, true);
            this.pbMajDigProp.Size = new System.Drawing.Size(96, 24);
            this.pbMajDigProp.TabIndex = 13;
            this.pbMajDigProp.Text = "Оцифровка";
            this.pbMajDigProp.Click += new System.EventHandler(this.pbMajDigProp_Click);
            // 
            // chkbRednerMajDiv
            // 
            this.helpProvider.SetHelpKeyword(this.chkbRednerMajDiv, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.chkbRednerMajDiv, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chkbRednerMajDiv, "Установите флажок для отображения оцифровки основных маркеров делений");
            this.chkbRednerMajDiv.Location = new System.Drawing.Point(120, 104);
            this.chkbRednerMajDiv.Name = "chkbRednerMajDiv";
            this.helpProvider.SetShowHelp(this.chkbRednerMajDiv, true);
            this.chkbRednerMajDiv.Size = new System.Drawing.Size(104, 24);
            this.chkbRednerMajDiv.TabIndex = 14;
            this.chkbRednerMajDiv.Text = "Показывать";
            this.chkbRednerMajDiv.CheckedChanged += new System.EventHandler(this.chkbRednerMajDiv_CheckedChanged);
            // 
            // lblMajStep
            // 
            this.lblMajStep.Location = new System.Drawing.Point(8, 48);
            this.lblMajStep.Name = "lblMajStep";
            this.lblMajStep.Size = new System.Drawing.Size(64, 16);
            this.lblMajStep.TabIndex = 8;
            this.lblMajStep.Text = "Шаг:";
            // 
            // chkbRenderMajDiv
            // 
            this.helpProvider.SetHelpKeyword(this.chkbRenderMajDiv, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.chkbRenderMajDiv, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chkbRenderMajDiv, "Установите флажок для отображения на оси основных маркеров делений.");
            this.chkbRenderMajDiv.Location = new System.Drawing.Point(12, 24);
            this.chkbRenderMajDiv.Name = "chkbRenderMajDiv";
            this.helpProvider.SetShowHelp(this.chkbRenderMajDiv, true);
            this.chkbRenderMajDiv.Size = new System.Drawing.Size(160, 16);
            this.chkbRenderMajDiv.TabIndex = 9;
            this.chkbRenderMajDiv.Text = "Показывать засечки";
            this.chkbRenderMajDiv.CheckedChanged += new System.EventHandler(this.chkbRenderMajDiv_CheckedChanged);
            // 
            // lblMajLen
            // 
            this.lblMajLen.Location = new System.Drawing.Point(8, 72);
            this.lblMajLen.Name = "lblMajLen";
            this.lblMajLen.Size = new System.Drawing.Size(64, 16);
            this.lblMajLen.TabIndex = 2;
            this.lblMajLen.Text = "Длина:";
            // 
            // chkbGridLinePropMaj
            // 
            this.helpProvider.SetHelpKeyword(this.chkbGridLinePropMaj, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.chkbGridLinePropMaj, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chkbGridLinePropMaj, "Установите флажок для отображения основной сетки.");
            this.chkbGridLinePropMaj.Location = new System.Drawing.Point(120, 136);
            this.chkbGridLinePropMaj.Name = "chkbGridLinePropMaj";
            this.helpProvider.SetShowHelp(this.chkbGridLinePropMaj, true);
            this.chkbGridLinePropMaj.Size = new System.Drawing.Size(104, 24);
            this.chkbGridLinePropMaj.TabIndex = 16;
            this.chkbGridLinePropMaj.Text = "Показывать";
            this.chkbGridLinePropMaj.CheckedChanged += new System.EventHandler(this.chkbGridLinePropMaj_CheckedChanged);
            // 
            // pbGridLineProp
            // 
            this.helpProvider.SetHelpKeyword(this.pbGridLineProp, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.pbGridLineProp, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbGridLineProp, "Открывает диалоговое окно для настройки свойств основной сетки.");
            this.pbGridLineProp.Location = new System.Drawing.Point(8, 136);
            this.pbGridLineProp.Name = "pbGridLineProp";
            this.helpProvider.SetShowHelp(this.pbGridLineProp, true);
            this.pbGridLineProp.Size = new System.Drawing.Size(96, 24);
            this.pbGridLineProp.TabIndex = 15;
            this.pbGridLineProp.Text = "Сетка";
            this.pbGridLineProp.Click += new System.EventHandler(this.pbGridLineProp_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.Controls.Add(this.pnl);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 200);
            this.groupBox2.Name = "groupBox2";
            this.helpProvider.SetShowHelp(this.groupBox2, false);
            this.groupBox2.Size = new System.Drawing.Size(480, 80);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Масштабирование";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pnlFake7);
            this.panel2.Controls.Add(this.pnlFake6);
            this.panel2.Controls.Add(this.pnlFake9);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 18);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(474, 51);
            this.panel2.TabIndex = 12;
            // 
            // pnlFake7
            // 
            this.pnlFake7.Controls.Add(this.pnlFake8);
            this.pnlFake7.Controls.Add(this.tbScaleUpperBound);
            this.pnlFake7.Controls.Add(this.tbScaleLowerBound);
            this.pnlFake7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFake7.Location = new System.Drawing.Point(360, 0);
            this.pnlFake7.Name = "pnlFake7";
            this.pnlFake7.Size = new System.Drawing.Size(106, 51);
            this.pnlFake7.TabIndex = 10;
            // 
            // pnlFake8
            // 
            this.pnlFake8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFake8.Location = new System.Drawing.Point(0, 22);
            this.pnlFake8.Name = "pnlFake8";
            this.pnlFake8.Size = new System.Drawing.Size(106, 7);
            this.pnlFake8.TabIndex = 8;
            // 
            // tbScaleUpperBound
            // 
            this.tbScaleUpperBound.DecimalPlaces = 3;
            this.tbScaleUpperBound.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpProvider.SetHelpKeyword(this.tbScaleUpperBound, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.tbScaleUpperBound, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbScaleUpperBound, "Поле ввода наибольшего значения, показываемого на оси.");
            this.tbScaleUpperBound.Location = new System.Drawing.Point(0, 0);
            this.tbScaleUpperBound.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.tbScaleUpperBound.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.tbScaleUpperBound.Name = "tbScaleUpperBound";
            this.helpProvider.SetShowHelp(this.tbScaleUpperBound, true);
            this.tbScaleUpperBound.Size = new System.Drawing.Size(106, 22);
            this.tbScaleUpperBound.TabIndex = 7;
            this.tbScaleUpperBound.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tbScaleUpperBound.ValueChanged += new System.EventHandler(this.tbScaleLowerBound_ValueChanged);
            this.tbScaleUpperBound.Leave += new System.EventHandler(this.tbScaleLowerBound_ValueChanged);
            // 
            // tbScaleLowerBound
            // 
            this.tbScaleLowerBound.DecimalPlaces = 3;
            this.tbScaleLowerBound.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProvider.SetHelpKeyword(this.tbScaleLowerBound, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.tbScaleLowerBound, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbScaleLowerBound, "Поле ввода наименьшего значения, показываемого на оси");
            this.tbScaleLowerBound.Location = new System.Drawing.Point(0, 29);
            this.tbScaleLowerBound.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.tbScaleLowerBound.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.tbScaleLowerBound.Name = "tbScaleLowerBound";
            this.helpProvider.SetShowHelp(this.tbScaleLowerBound, true);
            this.tbScaleLowerBound.Size = new System.Drawing.Size(106, 22);
            this.tbScaleLowerBound.TabIndex = 8;
            this.tbScaleLowerBound.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.tbScaleLowerBound.ValueChanged += new System.EventHandler(this.tbScaleLowerBound_ValueChanged);
            this.tbScaleLowerBound.Leave += new System.EventHandler(this.tbScaleLowerBound_ValueChanged);
            // 
            // pnlFake6
            // 
            this.pnlFake6.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlFake6.Location = new System.Drawing.Point(466, 0);
            this.pnlFake6.Name = "pnlFake6";
            this.pnlFake6.Size = new System.Drawing.Size(8, 51);
            this.pnlFake6.TabIndex = 9;
            // 
            // pnlFake9
            // 
            this.pnlFake9.Controls.Add(this.rbManualScaleMode);
            this.pnlFake9.Controls.Add(this.rbAutoScaleMode);
            this.pnlFake9.Controls.Add(this.label1);
            this.pnlFake9.Controls.Add(this.label2);
            this.pnlFake9.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlFake9.Location = new System.Drawing.Point(0, 0);
            this.pnlFake9.Name = "pnlFake9";
            this.pnlFake9.Size = new System.Drawing.Size(360, 51);
            this.pnlFake9.TabIndex = 11;
            // 
            // rbManualScaleMode
            // 
            this.helpProvider.SetHelpKeyword(this.rbManualScaleMode, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.rbManualScaleMode, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbManualScaleMode, resources.GetString("rbManualScaleMode.HelpString"));
            this.rbManualScaleMode.Location = new System.Drawing.Point(8, 27);
            this.rbManualScaleMode.Name = "rbManualScaleMode";
            this.helpProvider.SetShowHelp(this.rbManualScaleMode, true);
            this.rbManualScaleMode.Size = new System.Drawing.Size(200, 20);
            this.rbManualScaleMode.TabIndex = 6;
            this.rbManualScaleMode.Text = "Ручной режим";
            // 
            // rbAutoScaleMode
            // 
            this.helpProvider.SetHelpKeyword(this.rbAutoScaleMode, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.rbAutoScaleMode, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbAutoScaleMode, resources.GetString("rbAutoScaleMode.HelpString"));
            this.rbAutoScaleMode.Location = new System.Drawing.Point(8, 2);
            this.rbAutoScaleMode.Name = "rbAutoScaleMode";
            this.helpProvider.SetShowHelp(this.rbAutoScaleMode, true);
            this.rbAutoScaleMode.Size = new System.Drawing.Size(200, 20);
            this.rbAutoScaleMode.TabIndex = 5;
            this.rbAutoScaleMode.Text = "Автоматический режим";
            this.rbAutoScaleMode.CheckedChanged += new System.EventHandler(this.cbScaleMode_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(226, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Нижняя граница";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(226, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Верхняя граница";
            // 
            // pnl
            // 
            this.pnl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl.Location = new System.Drawing.Point(3, 69);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(474, 8);
            this.pnl.TabIndex = 13;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pnlFake4);
            this.groupBox1.Controls.Add(this.pnlFake);
            this.groupBox1.Controls.Add(this.pnlFake3);
            this.groupBox1.Controls.Add(this.pnlFake2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 120);
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, false);
            this.groupBox1.Size = new System.Drawing.Size(480, 72);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Подпись";
            // 
            // pnlFake4
            // 
            this.pnlFake4.Controls.Add(this.gbLabelPreview);
            this.pnlFake4.Controls.Add(this.pnlFake5);
            this.pnlFake4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFake4.Location = new System.Drawing.Point(234, 18);
            this.pnlFake4.Name = "pnlFake4";
            this.pnlFake4.Size = new System.Drawing.Size(235, 51);
            this.pnlFake4.TabIndex = 7;
            // 
            // gbLabelPreview
            // 
            this.gbLabelPreview.Controls.Add(this.panel1);
            this.gbLabelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbLabelPreview.Location = new System.Drawing.Point(0, 0);
            this.gbLabelPreview.Name = "gbLabelPreview";
            this.helpProvider.SetShowHelp(this.gbLabelPreview, false);
            this.gbLabelPreview.Size = new System.Drawing.Size(235, 43);
            this.gbLabelPreview.TabIndex = 3;
            this.gbLabelPreview.TabStop = false;
            this.gbLabelPreview.Text = "Пример подписи";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbLabelPreview);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(229, 22);
            this.panel1.TabIndex = 3;
            // 
            // lbLabelPreview
            // 
            this.lbLabelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpString(this.lbLabelPreview, "Отображение образца выбранного шрифта с заданными параметрами.");
            this.lbLabelPreview.Location = new System.Drawing.Point(0, 0);
            this.lbLabelPreview.Name = "lbLabelPreview";
            this.helpProvider.SetShowHelp(this.lbLabelPreview, true);
            this.lbLabelPreview.Size = new System.Drawing.Size(229, 22);
            this.lbLabelPreview.TabIndex = 0;
            this.lbLabelPreview.Text = "AbCdEfGH";
            this.lbLabelPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlFake5
            // 
            this.pnlFake5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFake5.Location = new System.Drawing.Point(0, 43);
            this.pnlFake5.Name = "pnlFake5";
            this.pnlFake5.Size = new System.Drawing.Size(235, 8);
            this.pnlFake5.TabIndex = 0;
            // 
            // pnlFake
            // 
            this.pnlFake.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlFake.Location = new System.Drawing.Point(469, 18);
            this.pnlFake.Name = "pnlFake";
            this.pnlFake.Size = new System.Drawing.Size(8, 51);
            this.pnlFake.TabIndex = 4;
            // 
            // pnlFake3
            // 
            this.pnlFake3.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlFake3.Location = new System.Drawing.Point(224, 18);
            this.pnlFake3.Name = "pnlFake3";
            this.pnlFake3.Size = new System.Drawing.Size(10, 51);
            this.pnlFake3.TabIndex = 6;
            // 
            // pnlFake2
            // 
            this.pnlFake2.Controls.Add(this.chkbDrawGraphCrit);
            this.pnlFake2.Controls.Add(this.pbLabelColor);
            this.pnlFake2.Controls.Add(this.pbLabelFont);
            this.pnlFake2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlFake2.Location = new System.Drawing.Point(3, 18);
            this.pnlFake2.Name = "pnlFake2";
            this.pnlFake2.Size = new System.Drawing.Size(221, 51);
            this.pnlFake2.TabIndex = 5;
            // 
            // chkbDrawGraphCrit
            // 
            this.chkbDrawGraphCrit.AutoSize = true;
            this.chkbDrawGraphCrit.Location = new System.Drawing.Point(5, 0);
            this.chkbDrawGraphCrit.Name = "chkbDrawGraphCrit";
            this.chkbDrawGraphCrit.Size = new System.Drawing.Size(212, 21);
            this.chkbDrawGraphCrit.TabIndex = 2;
            this.chkbDrawGraphCrit.Text = "Графический вид критерия";
            this.chkbDrawGraphCrit.UseVisualStyleBackColor = true;
            // 
            // pbLabelColor
            // 
            this.helpProvider.SetHelpKeyword(this.pbLabelColor, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.pbLabelColor, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLabelColor, "Открывает диалоговое окно для выбора цвета шрифта.");
            this.pbLabelColor.Location = new System.Drawing.Point(98, 21);
            this.pbLabelColor.Name = "pbLabelColor";
            this.helpProvider.SetShowHelp(this.pbLabelColor, true);
            this.pbLabelColor.Size = new System.Drawing.Size(80, 24);
            this.pbLabelColor.TabIndex = 4;
            this.pbLabelColor.Text = "Цвет";
            this.pbLabelColor.Click += new System.EventHandler(this.pbLabelColor_Click);
            // 
            // pbLabelFont
            // 
            this.helpProvider.SetHelpKeyword(this.pbLabelFont, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
            this.helpProvider.SetHelpNavigator(this.pbLabelFont, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLabelFont, "Список доступных шрифтов");
            this.pbLabelFont.Location = new System.Drawing.Point(5, 21);
            this.pbLabelFont.Name = "pbLabelFont";
            this.helpProvider.SetShowHelp(this.pbLabelFont, true);
            this.pbLabelFont.Size = new System.Drawing.Size(80, 24);
            this.pbLabelFont.TabIndex = 3;
            this.pbLabelFont.Text = "Шрифт";
            this.pbLabelFont.Click += new System.EventHandler(this.pbLabelFont_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.gbMin);
            this.panel7.Controls.Add(this.panel8);
            this.panel7.Controls.Add(this.groupBox3);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 288);
            this.panel7.Name = "panel7";
            this.helpProvider.SetShowHelp(this.panel7, false);
            this.panel7.Size = new System.Drawing.Size(480, 176);
            this.panel7.TabIndex = 16;
            // 
            // panel8
            // 
            this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel8.Location = new System.Drawing.Point(232, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(8, 176);
            this.panel8.TabIndex = 11;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 280);
            this.panel6.Name = "panel6";
            this.helpProvider.SetShowHelp(this.panel6, false);
            this.panel6.Size = new System.Drawing.Size(480, 8);
            this.panel6.TabIndex = 15;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 192);
            this.panel5.Name = "panel5";
            this.helpProvider.SetShowHelp(this.panel5, false);
            this.panel5.Size = new System.Drawing.Size(480, 8);
            this.panel5.TabIndex = 14;
            // 
            // nmGraphLinePropCtrl
            // 
            this.nmGraphLinePropCtrl.Caption = "Линия";
            this.nmGraphLinePropCtrl.Dock = System.Windows.Forms.DockStyle.Top;
            this.nmGraphLinePropCtrl.LineToSet = null;
            this.nmGraphLinePropCtrl.Location = new System.Drawing.Point(0, 0);
            this.nmGraphLinePropCtrl.Name = "nmGraphLinePropCtrl";
            this.helpProvider.SetShowHelp(this.nmGraphLinePropCtrl, false);
            this.nmGraphLinePropCtrl.ShowPreview = true;
            this.nmGraphLinePropCtrl.Size = new System.Drawing.Size(480, 112);
            this.nmGraphLinePropCtrl.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.gpBounds);
            this.panel3.Controls.Add(this.panel7);
            this.panel3.Controls.Add(this.panel6);
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Controls.Add(this.groupBox1);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.nmGraphLinePropCtrl);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(480, 518);
            this.panel3.TabIndex = 13;
            // 
            // gpBounds
            // 
            this.gpBounds.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gpBounds.Controls.Add(this.cbDrawFilterBounds);
            this.gpBounds.Controls.Add(this.cbDrawTaskBounds);
            this.gpBounds.Location = new System.Drawing.Point(3, 470);
            this.gpBounds.Name = "gpBounds";
            this.gpBounds.Size = new System.Drawing.Size(474, 45);
            this.gpBounds.TabIndex = 17;
            this.gpBounds.TabStop = false;
            this.gpBounds.Text = "Показывать ограничения";
            // 
            // cbDrawFilterBounds
            // 
            this.cbDrawFilterBounds.AutoSize = true;
            this.cbDrawFilterBounds.Location = new System.Drawing.Point(117, 22);
            this.cbDrawFilterBounds.Name = "cbDrawFilterBounds";
            this.cbDrawFilterBounds.Size = new System.Drawing.Size(89, 21);
            this.cbDrawFilterBounds.TabIndex = 25;
            this.cbDrawFilterBounds.Text = "Фильтра";
            this.cbDrawFilterBounds.UseVisualStyleBackColor = true;
            // 
            // cbDrawTaskBounds
            // 
            this.cbDrawTaskBounds.AutoSize = true;
            this.cbDrawTaskBounds.Location = new System.Drawing.Point(5, 22);
            this.cbDrawTaskBounds.Name = "cbDrawTaskBounds";
            this.cbDrawTaskBounds.Size = new System.Drawing.Size(79, 21);
            this.cbDrawTaskBounds.TabIndex = 24;
            this.cbDrawTaskBounds.Text = "Задачи";
            this.cbDrawTaskBounds.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 112);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(480, 8);
            this.panel4.TabIndex = 13;
            // 
            // nmAxisPropCtrl
            // 
            this.Controls.Add(this.panel3);
            this.Name = "nmAxisPropCtrl";
            this.Size = new System.Drawing.Size(480, 518);
            this.gbMin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbMinLen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMinDivCol)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbMajLen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMajDivManualStep)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.pnlFake7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbScaleUpperBound)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbScaleLowerBound)).EndInit();
            this.pnlFake9.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.pnlFake4.ResumeLayout(false);
            this.gbLabelPreview.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlFake2.ResumeLayout(false);
            this.pnlFake2.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.gpBounds.ResumeLayout(false);
            this.gpBounds.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


        private void label1_Click(object sender, System.EventArgs e)
        {
        
        }

        #region Properties
        /// <summary>
        /// Свойство отображающее или устанавливающее режим масштабирования.
        /// </summary>
        private bool AutoScale
        {
            // Automatic mode means exactly that rbAutoScaleMode is checked. The manual radio
            // button is never consulted.
            get
            { 
                return rbAutoScaleMode.Checked;
            }

            set
            {
                // Setting Checked here raises rbAutoScaleMode.CheckedChanged only when the value
                // actually changes. That event leads to SetScaleBoundsGUI through
                // cbScaleMode_SelectedIndexChanged.
                rbAutoScaleMode.Checked = value;
                // Set explicitly, because unchecking one radio button from code does not check the
                // other one.
                rbManualScaleMode.Checked = !value;
            }
        }
        #endregion

        /// <summary>
        /// Функция, устанавливающая в элементы управления свойства 
        /// axis.
        /// </summary>
        /// 
        /// <param name="Axis">
        /// Параметр задается структура, содержащая тою информацию какая должна отобразиться 
        /// в объектах элемента.
        /// </param>
        public void SetDlgData(nmProjInfo.nmAxis Axis, nmAxisOrientation AxisOrientation)
        {
            // Raised before any control is filled, so the CheckedChanged cascades below know they
            // are part of the load. Cleared at the end of the method.
            bSetDlgData = true;

            // All later edits and dialogs work on the object returned by CopyAxis, not on the Axis
            // argument.
            m_Axis = nmAxis.CopyAxis(Axis);
            m_AxisOrientation = AxisOrientation;

            // Lets a subscriber compute limits and steps under the stored resizing mode before
            // they are copied into the controls.
            FireTestRecalcAxis(false);

            this.InitLabelPreview();
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // the stored lengths, step and count must fall inside the ranges set in
            // InitializeComponent.
            tbMajLen.Value          = m_Axis.DivisionMajor.pixelLength;
            // CalcAutoMajStep returns DivisionMajor.dStep, so both branches display the current
            // dStep converted to decimal. For example, a dStep of 2.5 shows as 2.500 because the
            // field has three decimal places.
            tbMajDivManualStep.Value = m_Axis.DivisionMajor.bAutomaticalSetting ? CalcAutoMajStep() : (decimal)m_Axis.DivisionMajor.dStep;
            tbMinDivCol.Value       = m_Axis.DivisionMinor.CountByInterval;
            tbMinLen.Value          = m_Axis.DivisionMinor.pixelLength;            

            // GetAxis later reads this line style back and assigns it to the grid and to both tick
            // divisions.
            nmGraphLinePropCtrl.LineToSet = m_Axis.GridLineAxis;

            // Setting AutoScale can already fire SetScaleBoundsGUI through the radio handler. That
            // is harmless because the call at the end of this method repeats it once everything is
            // loaded.
            if(m_Axis.ResizingMode == nmProjInfo.nmGraphResizingMode.nmAutomaticalResizingMode)
            {
                AutoScale = true;
            }
            else
            {
                AutoScale = false;
            }

            // If the value changes, this raises cbMajDivSettingMode_SelectedIndexChanged. That
            // handler enables or disables the step field and fills it, then stops at the
            // bSetDlgData check without recalculating.
            ckbMajDivAutoMode.Checked = m_Axis.DivisionMajor.bAutomaticalSetting;

            if(m_Axis.DivisionMajor.Digital.bRenderDig == true)
            {
                chkbRednerMajDiv.Checked = true;
            }
            else
            {
                chkbRednerMajDiv.Checked = false;
            }

            if(m_Axis.DivisionMinor.Digital.bRenderDig == true)
            {
                chkbRednerMinDiv.Checked = true;
            }
            else
            {
                chkbRednerMinDiv.Checked = false;
            }

            // The handlers are called directly because assigning Checked fires CheckedChanged only
            // on a change. The direct calls ensure the enabled states are applied even when the
            // checkbox already held the loaded value. The handlers ignore sender and e.
            chkbRednerMajDiv_CheckedChanged(null,null);
            chkbRednerMinDiv_CheckedChanged(null,null);

            if(m_Axis.DivisionMinor.bDivRender == true)
            {
                chkbRenderMinDiv.Checked = true;
            }
            else
            {
                chkbRenderMinDiv.Checked = false;
            }
            // Runs after the label handlers. It re-derives the minor label controls from
            // chkbRednerMajDiv, which by now holds its loaded value.
            chkbRenderMinDiv_CheckedChanged(null,null);

            if(m_Axis.DivisionMajor.bDivRender == true)
            {
                chkbRenderMajDiv.Checked = true;
            }
            else
            {
                chkbRenderMajDiv.Checked = false;
            }

            // Run last among the tick handlers because it enables or disables the whole minor
            // group box, and that decides what is reachable in the end.
            chkbRenderMajDiv_CheckedChanged(null,null);
            
            chkbGridLinePropMaj.Checked = m_Axis.bRenderLineMajor;
            // The major grid handler also enables or disables the minor grid checkbox and then
            // calls the minor grid handler. The explicit minor call below therefore repeats it
            // after chkbGridLinePropMin has been loaded.
            chkbGridLinePropMaj_CheckedChanged(null,null);

            chkbGridLinePropMin.Checked = m_Axis.bRenderLineMinor;
            chkbGridLinePropMin_CheckedChanged(null,null);

            this.cbDrawTaskBounds.Checked = m_Axis.TaskBounds.DrawBound;
            this.cbDrawFilterBounds.Checked = m_Axis.FilterBounds.DrawBound;

            // Any CriterShow other than cstDontShow counts as shown.
            chkbDrawGraphCrit.Checked = m_Axis.Label.CriterShow != CriterShowType.cstDontShow;

            // Logarithmic axes lock the step field, the minor count and the automatic step
            // checkbox. The two render handlers repeat this lock, so toggling them later does not
            // unlock these controls.
            if (m_Axis.bLog)
            {
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMajDivManualStep, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMinDivCol, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, ckbMajDivAutoMode, false);
            }
                        

            // Final pass: sets whether the bound controls are editable, refreshes their values and
            // formatting, and on automatic axes records the computed limits as the manual ones.
            SetScaleBoundsGUI(AutoScale);

            // From here on, handler calls come from the user and may trigger recalculation.
            bSetDlgData = false;
        }

        #region Диалоги выбора шрифта и цвета (Label)

        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка кнопки.
        /// Приинициализации шрифта подписи.
        /// </summary>        
        private void pbLabelFont_Click(object sender, System.EventArgs e)
        {
            // The dialog opens on the current label font. Any result other than OK leaves the axis
            // unchanged.
            fontDialog.Font = m_Axis.Label.nmfnt.GetNetFont();
            if(fontDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // The chosen font is stored in the axis label's own font object. The preview then
            // re-reads it from there.
            m_Axis.Label.nmfnt.SetFont(fontDialog.Font);

            // Покажем реакцию на изменение
            InitLabelPreview();
        }


        /// <summary>
        /// Инициализирует предварительный просмотр подписи по текущему 
        /// шрифту и цвету.
        /// </summary>
        private void InitLabelPreview()
        {
            // The preview takes its font and color from m_Axis, so it shows what is stored, not
            // what is pending in a dialog.
            lbLabelPreview.Font      = m_Axis.Label.nmfnt.GetNetFont();
            lbLabelPreview.ForeColor = m_Axis.Label.Color;
        }


        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка кнопки выбора цвета.
        /// В данном случае цвета подписи.
        /// </summary>        
        private void pbLabelColor_Click(object sender, System.EventArgs e)
        {
            // Same pattern as the font button: start from the stored color, and store and preview
            // only on OK.
            colorDialog.Color = m_Axis.Label.Color;
            if(colorDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // Покажем реакцию на изменение
            m_Axis.Label.Color = colorDialog.Color;
            InitLabelPreview();
        }
        #endregion

        /// <summary>
        /// Функция делает свойства axis'a доступными (недоступными).
        /// </summary>
        private void cbScaleMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Wired only to rbAutoScaleMode.CheckedChanged. Switching between the two radio
            // buttons always changes that button's state, so one handler covers both directions.
            SetScaleBoundsGUI(AutoScale);
        }

        /// <summary>
        /// Value displayed in the lower-bound control, in plain units even for logarithmic axes.
        /// </summary>
        private double GetScaleLowerBoundValue(bool bAutoScale)
        {            
            double dVal = Double.NaN;
            // Uses the computed MinValue in automatic mode, or when the manual bounds are equal,
            // for example both 0. Equal manual bounds cannot form a range. Otherwise the manual
            // minimum is shown.
            if(bAutoScale  ||  m_Axis.dManualMinValue == m_Axis.dManualMaxValue)
            {
                dVal = m_Axis.MinValue;
            }
            else
            {
                dVal = m_Axis.dManualMinValue;
            }

            if (m_Axis.bLog)
            {
                // Logarithmic axes store the exponent, so a stored -2 is shown as 0.01.
                dVal = Math.Pow(10, dVal);
            }

            return dVal;
        }

        /// <summary>
        /// Value displayed in the upper-bound control. The chosen value is passed through
        /// m_Axis.ValueFrom before it is returned.
        /// </summary>
        private double GetScaleUpperBoundValue(bool bAutoScale)
        {
            double dVal = Double.NaN;
            // In automatic mode with MinValue and MaxValue both 0, the upper bound becomes 1 so
            // the displayed range has nonzero width.
            if (bAutoScale && m_Axis.MaxValue == m_Axis.MinValue && m_Axis.MinValue == 0)
            {
                dVal = 1;
            }
            else if(bAutoScale  ||  m_Axis.dManualMinValue == m_Axis.dManualMaxValue)
            {
                dVal = m_Axis.MaxValue;
            }
            else
            {
                dVal = m_Axis.dManualMaxValue;
            }

            return m_Axis.ValueFrom(dVal);
        }

        private double GetScaleLowerBoundFromControl()
        {
            double dVal = Convert.ToDouble(tbScaleLowerBound.Text);

            if (m_Axis.bLog)
            {
                // On a logarithmic axis, a non-positive bound has no exponent, so it throws and
                // CheckVals reports it. A positive bound becomes its exponent, for example 100
                // becomes 2.
                if (dVal <= 0) 
                    throw new Exception();
                else if (dVal > 0)
                    dVal = Math.Log10(dVal);
            }

            return dVal;
        }
        /// <summary>
        /// Same rules as the lower bound: parses Text, throws for non-positive values on
        /// logarithmic axes, and returns log10 otherwise, so 1000 becomes 3.
        /// </summary>
        private double GetScaleUpperBoundFromControl()
        {
            double dVal = Convert.ToDouble(tbScaleUpperBound.Text);

            if (m_Axis.bLog)
            {
                if (dVal <= 0) 
                    throw new Exception();
                else if (dVal > 0)
                    dVal = Math.Log10(dVal);
            }

            return dVal;
        }

        /// <summary>
        /// Refreshes both bound controls: the number of decimals, the spin increment, the allowed
        /// range, and finally the values.
        /// </summary>
        private void SetScaleBoundValues(bool bAutoScale)
        {
            /* дабы запретить выставлять полностью нулевые границы - приводит к плохо работающему
             * лоцированию - генерит нулевое деление */
            double min = GetScaleLowerBoundValue(bAutoScale);
            // Both values are in plain units at this point, so the formatting below works on what
            // the user sees.
            double max = GetScaleUpperBoundValue(bAutoScale);

            // Both bounds start with zero decimals. A zero-width range keeps that default.
            double dNum = 0;
            int    iFormatPlace = 0;
            double diff = max - min;
            if (diff != 0) // Если нулевой диапазон, количество знаков устнавлено в изначальное 0
            {
                try
                {
                    if (!Double.IsInfinity(min) &&
                        !Double.IsNaN(min))  // может бежать и бесконечно
                    {
                        // Decimals needed for small minimums: for min = 0.005, log10 gives -2.3,
                        // and the integer part of its absolute value gives 2. Minimums with an
                        // absolute value of 1 or more give a non-negative logarithm and add
                        // nothing.
                        dNum = Math.Log10(Math.Abs(min));
                        if (!Double.IsInfinity(dNum) &&
                            !Double.IsNaN(dNum) &&
                            dNum < 0)
                        {
                            iFormatPlace = (int)Math.Abs(dNum);
                        }
                    }
                }
                catch { }

                // Если и так плохо, то и так плохо остается:
                dNum = Math.Log10(Math.Abs(diff));
                // The range gets the same treatment, and the larger count wins. For example, a
                // diff of 0.002 gives 2. Three extra places are then added, giving 5 for that
                // example, so spinning does not immediately round away the digits.
                if (!Double.IsInfinity(dNum) &&
                    !Double.IsNaN(dNum) &&
                    dNum < 0 &&
                    (int)Math.Abs(dNum) > iFormatPlace)
                {
                    iFormatPlace = (int)Math.Abs(dNum);
                }
                // Небольшой запас, чтобы не дергалась лоцирование
                iFormatPlace = iFormatPlace + 3;

                // Раз уж все не так плохо выставим лучшее / самое-самое
                if (!Double.IsInfinity(diff) &&
                    !Double.IsNaN(diff) &&
                    !Double.IsInfinity(min) &&
                    !Double.IsNaN(min))
                {
                    // The decimals actually needed are taken from the text of Math.Abs(diff): the
                    // index of the last digit 1-9, minus one. For a one-digit integer part, that
                    // is the position of the last nonzero decimal. For example, with text
                    // "0.00012000…", the index is 6 and overallPlace is 5. That replaces 6 (3 + 3)
                    // only because it is both greater than 3 and smaller.
                    int overallPlace = nmMathHelper.Format(Math.Abs(diff), "F64").LastIndexOfAny("123456789".ToCharArray()) - 1;
                    if (overallPlace > 3 && overallPlace < iFormatPlace)
                        iFormatPlace = overallPlace;
                    overallPlace = nmMathHelper.Format(Math.Abs(min), "F64").LastIndexOfAny("123456789".ToCharArray()) - 1;
                    if (overallPlace > 3 && overallPlace < iFormatPlace)
                        iFormatPlace = overallPlace;
                }
            }

            // Both controls share the same precision, so their displays line up.
            tbScaleLowerBound.DecimalPlaces = iFormatPlace;
            tbScaleUpperBound.DecimalPlaces = tbScaleLowerBound.DecimalPlaces;

            // Это так, чтобы именно на 10-ть порядково больше была метрика
            double incr = nmMathHelper.SmartRound(diff / 10, 999, 4);
            try
            {
                // The increment is a tenth of the range, rounded by nmMathHelper.SmartRound. The
                // decimal cast throws for NaN, infinite or too-large values, and Increment rejects
                // negative values. In those cases the old increment is kept.
                tbScaleLowerBound.Increment = (decimal)incr;
            }
            catch (Exception)
            {
            }
            // The upper bound spins by the same step as the lower one.
            tbScaleUpperBound.Increment = tbScaleLowerBound.Increment;


            // Minimum or Maximum is widened to include the new value first. Otherwise Value would
            // throw ArgumentOutOfRangeException, for example for a bound below the designer
            // Minimum.
            decimal temp = (decimal)min;
            if (tbScaleLowerBound.Minimum > temp)
                tbScaleLowerBound.Minimum = temp;
            else if (tbScaleLowerBound.Maximum < temp)
                tbScaleLowerBound.Maximum = temp;
            // Setting Value raises ValueChanged, which calls tbScaleLowerBound_ValueChanged. That
            // handler does nothing unless the bounds are editable and the step is automatic.
            tbScaleLowerBound.Value = temp;

            // Same widening for the upper bound before its value is set.
            temp = (decimal)max;
            if (tbScaleUpperBound.Minimum > temp)
                tbScaleUpperBound.Minimum = temp;
            else if (tbScaleUpperBound.Maximum < temp)
                tbScaleUpperBound.Maximum = temp;
            tbScaleUpperBound.Value = temp;
        }

        private void SetScaleBoundsGUI(bool bAutoScale)
        {
            // The bounds are editable only in manual mode. Other handlers use
            // tbScaleLowerBound.Enabled to tell which mode is active.
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbScaleUpperBound, !bAutoScale);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbScaleLowerBound, !bAutoScale);

            if (bAutoScale)
            {
                // In automatic mode the subscriber recomputes the limits with ResizingMode forced
                // to automatic. FireTestRecalcAxis restores the stored mode afterwards.
                FireTestRecalcAxis(true);
            }

            // Fills the controls from the limits just computed, or from the manual ones.
            SetScaleBoundValues(bAutoScale);


            // These corrections run after the controls were filled, so they change m_Axis; the
            // controls show them only at the next refresh.
            if (m_Axis.bLog)
            {
                // Запрет на выставление 0 в логарифмических осях
                double zero = 1d / Math.Pow(10, tbScaleLowerBound.DecimalPlaces);
                // With 3 decimal places, zero is 0.001. If the displayed lower bound is below
                // that, MinValue becomes log10(0.001) = -3.
                if (GetScaleLowerBoundValue(true) < zero)
                    m_Axis.MinValue = Math.Log10(zero);
                // With 3 decimal places, one is 0.01. If the range has collapsed or inverted,
                // MaxValue becomes log10(0.01) = -2.
                double one = 1 / Math.Pow(10, tbScaleUpperBound.DecimalPlaces - 1);
                if (m_Axis.MaxValue <= m_Axis.MinValue)
                    m_Axis.MaxValue = Math.Log10(one);
            }

            
            // In automatic mode the computed step is shown in the locked step field, and the
            // computed limits are saved as the manual ones. After switching to manual, the bounds
            // therefore start from what was displayed.
            if (bAutoScale) // Нужно для лин масштаба OR НЕПРавомерных установок The Log'a
            {                
                if (!tbMajDivManualStep.Enabled)
                {
                    tbMajDivManualStep.Text = m_Axis.DivisionMajor.dStep.ToString();
                }
                // Запоминание пределов
                m_Axis.dManualMinValue = m_Axis.MinValue;
                m_Axis.dManualMaxValue = m_Axis.MaxValue;
            }
        }

        /// <summary>
        /// Функция возвращающая масштаб с изменениями.
        /// </summary>
        /// 
        /// <returns>
        /// Возвращает сформированную структуру с установленными значениями.
        /// </returns>
        private nmAxis GetAxis()
        {
            // Null until SetDlgData has run, so the Axis property returns null before then.
            if(m_Axis == null)
            {
                return null;
            }

            // Only manual mode reads the bounds back. Automatic mode keeps the limits the
            // subscriber computed.
            if (AutoScale)
            {
                m_Axis.ResizingMode  = nmProjInfo.nmGraphResizingMode.nmAutomaticalResizingMode;
            }
            else
            {
                m_Axis.ResizingMode  = nmProjInfo.nmGraphResizingMode.nmManualResizingMode;
                // May throw for unparsable text, or for non-positive values on logarithmic axes.
                // The internal callers run CheckVals(true) first.
                m_Axis.dManualMinValue = GetScaleLowerBoundFromControl();
                m_Axis.dManualMaxValue = GetScaleUpperBoundFromControl();
            }

            // One line style from the embedded control serves the grid and both tick divisions.
            m_Axis.GridLineAxis = nmGraphLinePropCtrl.LineToSet;

            m_Axis.DivisionMajor.DivisionLine = nmGraphLinePropCtrl.LineToSet;
            m_Axis.DivisionMinor.DivisionLine = nmGraphLinePropCtrl.LineToSet;

            m_Axis.DivisionMajor.bDivRender  = chkbRenderMajDiv.Checked;
            m_Axis.DivisionMajor.pixelLength  = Convert.ToInt32(tbMajLen.Value);

            m_Axis.DivisionMajor.bAutomaticalSetting = ckbMajDivAutoMode.Checked;
            // The step is read back even in automatic step mode, where the field shows the
            // computed dStep, so the value written back is the same.
            m_Axis.DivisionMajor.dStep = Convert.ToDouble(tbMajDivManualStep.Value);
            
              
            m_Axis.DivisionMajor.Digital.bRenderDig = chkbRednerMajDiv.Checked;

            


            m_Axis.DivisionMinor.bDivRender       = chkbRenderMinDiv.Checked;
            // Convert.ToInt32 on a decimal rounds to the nearest even integer, so 2.5 becomes 2.
            m_Axis.DivisionMinor.CountByInterval  = Convert.ToInt32(tbMinDivCol.Value);
            m_Axis.DivisionMinor.pixelLength      = Convert.ToInt32(tbMinLen.Value);
            m_Axis.DivisionMinor.Digital.bRenderDig = chkbRednerMinDiv.Checked;

            // The minor grid density always follows the minor tick count.
            m_Axis.GridLineMinorCountByInterval = m_Axis.DivisionMinor.CountByInterval;

            m_Axis.bRenderLineMajor = chkbGridLinePropMaj.Checked;
            m_Axis.bRenderLineMinor = chkbGridLinePropMin.Checked;

            m_Axis.TaskBounds.DrawBound = this.cbDrawTaskBounds.Checked;
            m_Axis.FilterBounds.DrawBound = this.cbDrawFilterBounds.Checked;

            // Only two of the criterion display modes can be produced here.
            m_Axis.Label.CriterShow = chkbDrawGraphCrit.Checked ? CriterShowType.cstShowGraphical : CriterShowType.cstDontShow;

            return m_Axis;
        }
        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка флажка визуализации
        /// основных делений.
        /// Включает или запрещает редактирование полей.
        /// </summary>
        private void chkbRenderMajDiv_CheckedChanged(object sender, System.EventArgs e)
        {
            // The major tick checkbox gates the major fields and also the whole minor group box.
            bool bCheck = chkbRenderMajDiv.Checked;
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, gbMin, bCheck);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMajLen, bCheck);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, ckbMajDivAutoMode, bCheck);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, chkbRednerMajDiv, bCheck);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, lblMajLen, bCheck);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, lblMajStep, bCheck);

            // When ticks are shown, the step field is editable only with automatic step off. The
            // digit properties button is enabled only when labels are shown. Otherwise all of them
            // are disabled.
            if (bCheck)
            {
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMajDivManualStep, !ckbMajDivAutoMode.Checked);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, lblMajStep, !ckbMajDivAutoMode.Checked);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbMajDigProp, chkbRednerMajDiv.Checked);
            }
            else
            {
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMajDivManualStep, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, lblMajStep, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbMajDigProp, false);
            }

            // The logarithmic lock runs last, so it overrides the enabled states set above.
            if (m_Axis.bLog)
            {
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMajDivManualStep, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMinDivCol, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, ckbMajDivAutoMode, false);
            }
        }

        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка флажка визуализации
        /// оцифровки для основных делений.
        /// Включает или запрещает редактирование полей.
        /// </summary>
        private void chkbRednerMajDiv_CheckedChanged(object sender, System.EventArgs e)
        {
            // The major labels checkbox gates its properties button and also the minor label
            // controls.
            bool bCheck = chkbRednerMajDiv.Checked;

            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbMajDigProp, bCheck);

            // Оцифровка дочерних для текущего
            if (bCheck)
            {
                // tbMinLen.Enabled reflects whether minor ticks are shown and the minor group is
                // enabled. The minor label controls are enabled only then. If chkbRednerMinDiv is
                // unchecked, its button keeps its current state.
                if (tbMinLen.Enabled)
                {
                    nmHelpDriver.SwitchEnabledWithHelp(helpProvider, chkbRednerMinDiv, true);
                    if (chkbRednerMinDiv.Checked)
                    {
                        nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbMinDigProp, true);
                    }
                }
            }
            else
            {
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, chkbRednerMinDiv, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbMinDigProp, false);
            }
        }

        /// <summary>
        /// No computation happens here. It returns the dStep most recently set by a TestRecalcAxis
        /// subscriber, or the stored one.
        /// </summary>
        private decimal CalcAutoMajStep()
        {
            return (decimal)m_Axis.DivisionMajor.dStep;
        }

        /// <summary>
        /// Callback функция, обрабатывающая событие изменения флажка
        /// автоматического интервала между основными линиями.        
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbMajDivSettingMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The step field is editable only when automatic step is off. Automatic mode
            // immediately shows the current dStep.
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMajDivManualStep, !ckbMajDivAutoMode.Checked);
            if (ckbMajDivAutoMode.Checked)
            {
                tbMajDivManualStep.Value = CalcAutoMajStep();
            }

            // During SetDlgData, or when switching to a manual step, nothing is recalculated.
            if (bSetDlgData || !ckbMajDivAutoMode.Checked)
            {
                return;
            }

            // Нужно проверить корректность введенных значений и если все ok, то расчитать
            if (!CheckVals(true))
            {
                // The silent check stops the recalculation when any field is invalid, without
                // showing a message.
                return;
            }

            // Writes the controls into m_Axis, lets the subscriber recompute the step, and then
            // shows that step in the locked field.
            m_Axis = GetAxis();
            FireTestRecalcAxis(false);

            if (!tbMajDivManualStep.Enabled)
            {
                tbMajDivManualStep.Text = m_Axis.DivisionMajor.dStep.ToString();
            }

            // A disabled lower-bound control means automatic scaling, so the bounds may have
            // changed too and are redisplayed.
            if (!tbScaleLowerBound.Enabled) // Автоматическое масштабирование
            {
                SetScaleBoundValues(AutoScale);
            }
        }


        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка флажка визуализации
        /// засечек для дополнительных делений.
        /// Включает или запрещает редактирование полей.
        /// </summary>
        private void chkbRenderMinDiv_CheckedChanged(object sender, System.EventArgs e)
        {
            // The minor ticks checkbox gates the minor count and length, and also the minor label
            // controls.
            bool bCheck = chkbRenderMinDiv.Checked;

            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMinDivCol, bCheck);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMinLen, bCheck);


            if (bCheck)
            {
                // Оцифровка дочерних для текущего
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, chkbRednerMinDiv, chkbRednerMajDiv.Checked);

                // Minor labels are available only when major labels are on. Their properties
                // button needs both label checkboxes checked.
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbMinDigProp, (chkbRednerMajDiv.Checked && chkbRednerMinDiv.Checked));
            }
            else
            {
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, chkbRednerMinDiv, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbMinDigProp, false);
            }

            // The same logarithmic lock as in the major handler, so toggling minor ticks cannot
            // unlock the step or count fields.
            if (m_Axis.bLog)
            {
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMajDivManualStep, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbMinDivCol, false);
                nmHelpDriver.SwitchEnabledWithHelp(helpProvider, ckbMajDivAutoMode, false);
            }
        }

        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка флажка визуализации
        /// оцифровки для дополнительных делений
        /// Включает или запрещает редактирование полей.
        /// </summary>
        private void chkbRednerMinDiv_CheckedChanged(object sender, System.EventArgs e)
        {
            // Looks only at its own checkbox. The major handlers re-apply the major-labels
            // condition whenever they run.
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbMinDigProp, chkbRednerMinDiv.Checked);
        }

        #region Функции, обрабатывающие события щелчка кнопок.
        
        /// <summary>
        /// Вывод диалоговый окон свойств оцифровки для основных делений
        /// </summary>
        private void pbMajDigProp_Click(object sender, System.EventArgs e)
        {
            // The dialog is created per click and disposed by using, whatever the result.
            using (frmDigitProp dlg = new frmDigitProp())
            {
                // The dialog starts from the current major label settings.
                dlg.SetDlgData( m_Axis.DivisionMajor.Digital );
                
                if(dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                
                // Only OK replaces the major label settings, with the object the dialog returns.
                m_Axis.DivisionMajor.Digital = dlg.m_AxisDivisionDigital;
            }
        }

        /// <summary>
        /// Вывод диалоговый окон свойств оцифровки для дополнительных делений
        /// </summary>
        private void pbMinDigProp_Click(object sender, System.EventArgs e)
        {
            // Same pattern as the major digits button, applied to the minor division.
            using (frmDigitProp dlg = new frmDigitProp())
            {
                dlg.SetDlgData(m_Axis.DivisionMinor.Digital);
                
                if(dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                
                // Only OK replaces the minor label settings.
                m_Axis.DivisionMinor.Digital = dlg.m_AxisDivisionDigital;
            }
        }

        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка кнопки диалоговов
        /// окна свойств сеток для основных делений.
        /// Устанавливает данные для окна, вызывает окно и после того, как было
        /// все установлено извлекает данные из диалогового окна для 
        /// дальнейшего использования.
        /// </summary>
        private void pbGridLineProp_Click(object sender, System.EventArgs e)
        {
            using (frmGridLinePropDlg dlg = new frmGridLinePropDlg())
            {
                // true selects the major grid settings in the shared grid dialog.
                dlg.SetDlgData(m_Axis, true);
                if(dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // On OK, the whole working axis becomes the dialog's axis. The controls on this
                // form are not refilled.
                m_Axis = dlg.m_Axis;
            }
        }

        #endregion

        // Проверяет корректность всех полей. 
        public bool CheckVals()
        {
            // Public check that reports the first invalid field in a message box.
            return CheckVals(false);
        }

        /// <summary>
        /// Validates the fields in order and returns false at the first failure. When bSilence is
        /// set, the failure is not reported. The handlers use the silent form so that intermediate
        /// edits produce no pop-ups.
        /// </summary>
        private bool CheckVals(bool bSilence)
        {
            // Получим минимальное значение шкалы
            double dVal = 0;
            try
            {
                // Parse failures, and non-positive bounds on logarithmic axes, come here as
                // exceptions.
                dVal = GetScaleLowerBoundFromControl();
            }
            catch
            {
                if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr1, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            double dRngMin = dVal;

            // Получим максимальное значение шкалы
            dVal = 0;
            try
            {
                dVal = GetScaleUpperBoundFromControl();
            }
            catch
            {
                if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr2, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            double dRngMax = dVal;

            // поверим: dMaxyVal > dMinVal
            if(dRngMax <= dRngMin)
            {
                // The upper bound must be strictly greater. Equal bounds such as 5 and 5 are
                // rejected. Logarithmic axes compare exponents, which preserves the order.
                if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr3, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Длинна основных засечек
            try
            {
                // The conversion rounds, and overflow falls into the catch with its own message.
                // The length must be zero or more.
                int iVal = Convert.ToInt32(tbMajLen.Value);
                if(iVal < 0)
                {
                    if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr4, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch
            {
                if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr5, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Шаг основных засечек
            try
            {
                double fVal = Convert.ToDouble(tbMajDivManualStep.Value);
                // The step must be strictly positive, because zero cannot space ticks.
                if(fVal <= 0)
                {
                    if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr6, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch
            {
                if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr7, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            
            // Длинна дополнительных засечек
            try
            {
                // The minor tick length follows the same rule as the major length: an integer of
                // zero or more.
                int iVal = Convert.ToInt32(tbMinLen.Value);
                if(iVal < 0)
                {
                    if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr8, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch
            {
                if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr9, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Количество дополнительных засечек
            try
            {
                // A count of 0 minor ticks is accepted; only negative counts fail.
                int iVal = Convert.ToInt32(tbMinDivCol.Value);
                if(iVal < 0)
                {
                    if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr10, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch
            {
                if (!bSilence) nmMessageBox.Show(Form.ActiveForm, nmMUISupport.frmAxisPropDlgErr11, nmMUISupport.frmAxisPropDlgErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Reached only when every field passed.
            return true;
        }        

        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка кнопки диалоговов
        /// окна свойств сеток для дополнительных делений.
        /// Устанавливает данные для окна, вызывает окно и после того, как было
        /// все установлено извлекает данные из диалогового окна для 
        /// дальнейшего использования.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbGridLinePropMin_Click(object sender, System.EventArgs e)
        {
            using (frmGridLinePropDlg dlg = new frmGridLinePropDlg())
            {
                // false selects the minor grid settings in the shared grid dialog.
                dlg.SetDlgData(m_Axis, false);
                if(dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Same as the major grid button: on OK the working axis is replaced without
                // refilling the controls.
                m_Axis = dlg.m_Axis;
            }
        }


        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка флажка визуализации
        /// сетки для основных делений.
        /// Включает или запрещает доступность управляющих полей.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkbGridLinePropMaj_CheckedChanged(object sender, System.EventArgs e)
        {
            // The major grid button follows its checkbox. The minor grid checkbox is enabled only
            // while that button is, so the minor grid depends on the major one.
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbGridLineProp, chkbGridLinePropMaj.Checked);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, chkbGridLinePropMin, pbGridLineProp.Enabled);
            // Chained so the minor grid button re-evaluates both checkboxes whenever the major one
            // changes.
            chkbGridLinePropMin_CheckedChanged(sender, e);
        }

        /// <summary>
        /// Callback функция, обрабатывающая событие щелчка флажка визуализации
        /// сетки для дополнительных делений.
        /// Включает или запрещает доступность управляющих полей.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkbGridLinePropMin_CheckedChanged(object sender, System.EventArgs e)
        {
            // The minor grid button needs both grid checkboxes checked.
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbGridLinePropMin, chkbGridLinePropMin.Checked && chkbGridLinePropMaj.Checked);
        }

        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Свойство, возвращающее axis по значениям на контроле.
        /// </summary>
        public nmProjInfo.nmAxis Axis
        {
            get
            {
                // Each read writes the current control values into m_Axis and returns that same
                // object, not a new one. In manual mode it throws if a bound cannot be parsed.
                return GetAxis();
            }
        }

        //////////////////////  Recal Axis  ///////////////////////////////////////

        /// <summary>
        /// Обработка события, возникающая при изменении свойств axis'a.
        /// </summary>
        public event nmEventHandlerTestRecalcAxis TestRecalcAxis;

        /// <summary>
        /// Raises TestRecalcAxis, optionally forcing automatic resizing for the duration of the
        /// call.
        /// </summary>
        private void FireTestRecalcAxis(bool bForceAutomaticalAxisResizing)
        {
            // Without subscribers, nothing is recalculated and m_Axis keeps its values.
            if (TestRecalcAxis != null)
            {
                // The stored resizing mode is saved so that forcing automatic mode affects only
                // this one recalculation.
                nmGraphResizingMode sv = m_Axis.ResizingMode;
                
                if (bForceAutomaticalAxisResizing)
                {
                    m_Axis.ResizingMode  = nmProjInfo.nmGraphResizingMode.nmAutomaticalResizingMode;
                }

                // m_Axis is passed by ref, so a subscriber may replace the object as well as
                // change it.
                TestRecalcAxis(this, m_AxisOrientation, ref m_Axis);
                // Restores the saved mode on whichever object m_Axis now refers to.
                m_Axis.ResizingMode = sv;
            }

        }

        //////////////////////////////////////////////////////////////////////////
		// Обработчики событий контролов.

		// Нижняя граница
		private void tbScaleLowerBound_ValueChanged(object sender, System.EventArgs e)
		{
            // Wired to ValueChanged and Leave of both bound controls. It acts only in manual scale
            // mode, since the control is enabled only then.
            if (!tbScaleLowerBound.Enabled) return;
            // An enabled step field means a manual step, which needs no recomputation.
            if (tbMajDivManualStep.Enabled) return; // Авто интервалы
            // A half-typed or inverted range does not trigger a recalculation.
            if (!CheckVals(true))  return;

			// The subscriber recomputes the automatic step for the new bounds, and the locked step
			// field is updated to show it.
			m_Axis = GetAxis();
            FireTestRecalcAxis(false);
			tbMajDivManualStep.Text = m_Axis.DivisionMajor.dStep.ToString();
		}

		// Шаг оцифровки
		private void tbMajDivManualStep_ValueChanged(object sender, System.EventArgs e)
		{
			// Wired to both ValueChanged and Leave of the step field. It acts only when the step
			// is manual.
			if (!tbMajDivManualStep.Enabled) return;  // Авто интервалы    
            // An enabled lower-bound control means manual scaling, whose bounds do not depend on
            // the step.
            if (tbScaleLowerBound.Enabled) return; // Автоматическое масштабирование
            // Silent check, as in the bounds handler.
            if (!CheckVals(true))  return;

			// With automatic scaling, the subscriber may choose new limits for the new step.
			m_Axis = GetAxis();
            FireTestRecalcAxis(false);
        
            // Redisplays the limits the subscriber may have changed, with refreshed formatting.
            SetScaleBoundValues(AutoScale);
		}

        //////////////////////////////////////////////////////////////////////////
        // Help Support

        /// <summary>
        /// Метод вызываемый для присвоения свойству HelpKeyword,
        /// заданному для компонента HelpProvider значения из переменной strValue.
        /// </summary>
        /// <param name="strValue">
        /// Переменная, которая содержит значение, которое присваивается свойству HelpKeyword.
        /// </param>
        /// 
        /// <returns>
        /// Данный метод не возвращает значений.
        /// </returns>
		public void SetHelpProviderKeyword(string strValue)
        {
            // Для всех
            helpProvider.SetHelpKeyword(this.pbLabelColor, strValue);

            // Для всех
            helpProvider.SetHelpKeyword(this.pbLabelFont, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.chkbRenderMajDiv, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.chkbRednerMajDiv, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.pbMajDigProp, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.chkbRenderMinDiv, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.chkbRednerMinDiv, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.pbMinDigProp, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.rbAutoScaleMode, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.rbManualScaleMode, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.ckbMajDivAutoMode, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.pbGridLineProp, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.pbGridLinePropMin, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.chkbGridLinePropMin, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.chkbGridLinePropMaj, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.tbScaleLowerBound, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.tbScaleUpperBound, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.tbMajDivManualStep, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.tbMajLen, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.tbMinDivCol, strValue);
            // Для всех
            helpProvider.SetHelpKeyword(this.tbMinLen, strValue);


            // Для всех
            this.nmGraphLinePropCtrl.SetHelpProviderKeyword(strValue);
        }
	}
}
