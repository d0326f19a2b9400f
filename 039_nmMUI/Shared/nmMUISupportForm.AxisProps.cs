// Texts of 008's axis properties control (GraphsDlgs/nmAxisPropCtrl.cs reads them through using static) that
// neither language set held, written once for both builds from the control's own designer texts (English).
namespace nmMUI
{
    public partial class nmMUISupportForm
    {
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_label7_Text = "Length:";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_label6_Text = "Ticks:";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_groupBox3_Text = "Major ticks";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_groupBox2_Text = "Scale";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_label2_Text = "Upper bound";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_label1_Text = "Lower bound";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_groupBox1_Text = "Label";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelColor_Text = "Color";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelFont_Text = "Font";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMajDiv_Text = "Show ticks";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMajDiv_Text = "Show";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMajDigProp_Text = "Digits";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMinDiv_Text = "Show ticks";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMinDiv_Text = "Show";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMinDigProp_Text = "Digits";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_gbMin_Text = "Minor ticks";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_lblMajLen_Text = "Length:";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_lblMajStep_Text = "Step:";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_GroupBox_gbLabelPreview_Text = "Label preview";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_lbLabelPreview_Text = "AbCdEfGH";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbAutoScaleMode_Text = "Automatic";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbManualScaleMode_Text = "Manual";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_ckbMajDivAutoMode_Text = "Auto";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLineProp_Text = "Grid";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLinePropMin_Text = "Grid";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMin_Text = "Show";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMaj_Text = "Show";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleLowerBound_Text = "";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleUpperBound_Text = "";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajDivManualStep_Text = "";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajLen_Text = "";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinDivCol_Text = "";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinLen_Text = "";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_gpBounds_Text = "Show bounds";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_cbDrawTaskBounds_Text = "Task";
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_cbDrawFilterBounds_Text = "Filter";
        public static readonly string GraphsDlgs_nmAxisPropCtrl_chkbDrawGraphCrit_Text = "Graphical view of the criterion";
    }
}
