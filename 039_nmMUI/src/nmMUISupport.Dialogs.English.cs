/*
 * English display texts for the approximator's dialogs and controls, plus the file-dialog filter
 * for external-management task files, grouped as nested classes inside the partial nmMUISupport
 * class so each form can look up its captions by class and field name. Every nested class holds
 * only public static readonly strings, and each class computes its values once, in its static
 * initializer, the first time any of its fields is read. Several values are built from other
 * strings in scope, such as frmMain_Text, csBuildYear and the soldelin_ About-dialog texts, so
 * they change when those sources change. Some classes reuse another class's strings instead of
 * repeating them.
 */
#region NameSpace
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Microsoft.Win32;
#endregion

namespace nmMUI
{
public partial class nmMUISupport : nmMUISupportForm
{
	#region Classes
	#region Approximator
		public partial class Approximator
		{
			public partial class dlgAbout
			{
				/// <summary>
				/// String.Format puts an empty string in place of {0} in the shared About caption,
				/// which removes that placeholder. The source format may hold at most {0}: a {1}
				/// would throw a FormatException while dlgAbout initializes, and no dlgAbout field
				/// could then be read.
				/// </summary>
				public static readonly string Text = String.Format(soldelin_frmAboutInProgDlg_Text, "");
				public static readonly string lbkLaw_Text = soldelin_frmAboutInProgDlg_Label_lbkLaw_Text;
				public static readonly string tbUserName_Text = soldelin_frmAboutInProgDlg_TextBox_tbUserName_Text;
				/// <summary>
				/// Starts with the main window caption, so the About description names the program
				/// the same way the main form does.
				/// </summary>
				public static readonly string lbkAboutProg_Text = frmMain_Text + " - program for constructing mathematical models using approximation";
				public static readonly string lblVersion_Text = soldelin_frmAboutInProgDlg_Label_lblVersion_Text;
				public static readonly string lblCopyright_Text = "© Example Software, 2018-" + csBuildYear + ". All rights reserved.";
				public static readonly string lnkLinkToIosoSite_Text = soldelin_frmAboutInProgDlg_LinkLabel_lnkLinkToIosoSite_Text;
				public static readonly string lblProgIDText_Text = soldelin_frmAboutInProgDlg_LinkLabel_lblProgIDText_Text;
				public static readonly string lblActCodeText_Text = soldelin_frmAboutInProgDlg_LinkLabel_lblActCodeText_Text;
				public static readonly string pbActivate_Text = soldelin_frmAboutInProgDlg_pbActivate;
				/// <summary>
				/// One of the few dlgAbout button captions written out here instead of taken from
				/// the shared About-dialog strings.
				/// </summary>
				public static readonly string pbRequestLicense_Text = "Request the license...";
				public static readonly string pbLicServerSettings_Text = soldelin_frmAboutInProgDlg_pbLicServerSettings;
				public static readonly string pbOk_Text = soldelin_frmAboutInProgDlg_Button_pbOk_Text;

				/// <summary>
				/// Format string with a single {0} for the limit. It ends in CRLF so more lines can
				/// be appended directly after it.
				/// </summary>
				public static readonly string TrialVersionInfo = "Trial version. The creation and calculation of exe-models is limited to {0}.\r\n";
				/// <summary>
				/// Fixed banner framed by rule lines, with every line ending in CRLF, so it can be
				/// joined with the trial info text into one multi-line message.
				/// </summary>
				public static readonly string TrialVersionExpired = 
					"================================================\r\n" +
					"ATTENTION! The trial version has expired.\r\n" +
					"Contact the manufacturer for a license.\r\n" +
					"Trial models are also limited.\r\n" +
					"To continue performing calculations with them, they must be reactivated (loaded and saved) on the licensed version.\r\n" +
					"================================================\r\n";
				/// <summary>
				/// Three-line tooltip; the CRLF breaks set where the tooltip wraps.
				/// </summary>
				public static readonly string pbRequestLicense_ToolTip_Text =		
					"Create a file to request a local license for approximation.\r\n" +
					"WARNING! If the approximator is installed as part of LORNETRO\r\n" +
					"and the LORNETRO license is valid, you do not need to request a local license.";
			}

			/// <summary>
			/// Captions for the RBF settings dialog: grid column headers, diagram axes and
			/// per-parameter help texts. dlgStat reads several of these fields.
			/// </summary>
			public class dlgRbfProps
			{
				#region Constructor

				/// <summary>
				/// The instance constructor does nothing; every field is static.
				/// </summary>
				public dlgRbfProps()
				{
				}
				#endregion
				public static readonly string Text = "RBF algorithm settings";
				public static readonly string lblS_Text = "S - scale factor for parameters";
				/// <summary>
				/// The three lblSRecommendedFormula texts are shown one under another to spell out
				/// the recommended S formula. The leading spaces indent the second and third lines
				/// under "Recommended:".
				/// </summary>
				public static readonly string lblSRecommendedFormula1_Text = "Recommended:";
				public static readonly string lblSRecommendedFormula2_Text = "   S = Avg.step + Std.step.dvn * K";
				public static readonly string lblSRecommendedFormula3_Text = "   where K =";
				public static readonly string lblRBaseSFormula_Text = "RBase(S) = S * RBase";
				public static readonly string chbxUseS_Text = "Use individual RBases";
				public static readonly string pbRecommended_Text = "Recommended";		
				public static readonly string pbApply_Text = "Apply";
				public static readonly string pbOk_Text = "OK";
				public static readonly string pbCancel_Text = "Cancel";
				public static readonly string dgMain_colNumber_HeaderText = "#";
				public static readonly string dgMain_colName_HeaderText = "Parameter";
				public static readonly string dgMain_colAverageStep_HeaderText = "Avg.step";
				public static readonly string dgMain_colStepDeviation_HeaderText = "Std.step. dvn.";
				public static readonly string dgMain_colS_HeaderText = "S";
				public static readonly string dgMain_colRBaseS_HeaderText = "RBase(S)";
				/// <summary>
				/// Header for the column holding RBase(S) / 2^(Nlayers - 1). For example, RBase(S)
				/// = 8 with 3 layers gives 8 / 2^2 = 2, the step below which, per RBase_Desc,
				/// values are smoothed.
				/// </summary>
				public static readonly string dgMain_colPenalized_HeaderText = "RBase(S) / 2^(Nlayers -1)";
				public static readonly string diagram_AxisXTitle = "Step size";
				public static readonly string diagram_AxisYTitle = "Steps";
				/// <summary>
				/// Each label gives the allowed range in brackets, and the matching _Desc string is
				/// the help text for the same parameter.
				/// </summary>
				public static readonly string RBase_Text = "RBase [>= 1]";
				/// <summary>
				/// Multi-line help text built by concatenation. CRLF separates the paragraphs, and
				/// \" puts literal quotes around holes.
				/// </summary>
				public static readonly string RBase_Desc =
					"Starting radius. Must be> = 1.\r\n" +
					"Indicates the distance from the point at which the approximation method works (which \"holes\" between the points should be closed).\r\n" +
					"The transfer of \"small details\" of the function is evidenced by the ratio RBase/2^(Nlayers -1). The values will be smoothed with a smaller step than the value of this ratio.\r\n" +
					"Recommendation: set the Rbase value - 2-3 times higher than the maximum distance between points by argument.";
				public static readonly string NLayers_Text = "NLayers [>= 1]";
				public static readonly string NLayers_Desc =
					"The number of layers in the model. Should be >= 1.\r\n" +
					"Affects the smoothing of frequent (with a small argument distance) changes in the function. The value of the ratio RBase/2^(Nlayers -1) indicates the maximum distance between the points at which smoothing occurs.\r\n" +
					"It is recommended to start with a value";
				public static readonly string LambdaNS_Text = "LambdaNS [>= 0]";
				public static readonly string LambdaNS_Desc =
					"Anti-aliasing control parameter (it helps to reduce noise):\r\n" +
					"   - for LambdaNS = 0 the detail and smoothing of the approximation model is controlled by a combination of the RBase and RBase/NLayers parameters;\r\n" +
					"   - for LambdaNS> 0 an increase in the parameter value leads to an increase in the linearity of the function. This increases the time to build the model.\r\n" +
					"The optimal value of the parameter depends on the type of function. A good start value is 1e-5 ... 1e-6 (at low RBase/2^NLayers), which corresponds to slightly noticeable smoothing of the function. A value of 1e-2 usually means that pretty strong anti-aliasing is being applied. With decreasing NLayers and RBase values, the linearity of the function is achieved for large LamdaNS (1 or more).";
			}

			/// <summary>
			/// Captions for the statistics dialog. The number, name and step columns and the
			/// step-diagram axes come from dlgRbfProps, so both dialogs show identical headers.
			/// </summary>
			public class dlgStat
			{
				#region Constructor

				public dlgStat()
				{
				}
				#endregion
				public static readonly string Text = "Statistics";
				/// <summary>
				/// Needs two arguments, the selected count and then the total. For example, 40 and
				/// 120 give "Selected points: 40 (total: 120)".
				/// </summary>
				public static readonly string lblInfo_Text = "Selected points: {0} (total: {1})";
				/// <summary>
				/// Reading dlgRbfProps here makes its static initializer run before this value is
				/// taken. Changing the text of that field changes both dialogs.
				/// </summary>
				public static readonly string dgMain_colNumber_HeaderText = dlgRbfProps.dgMain_colNumber_HeaderText;
				public static readonly string dgMain_colName_HeaderText = dlgRbfProps.dgMain_colName_HeaderText;
				public static readonly string dgMain_colMinVal_HeaderText = "Min. val.";
				public static readonly string dgMain_colMaxVal_HeaderText = "Max. val.";
				public static readonly string dgMain_colAverageStep_HeaderText = dlgRbfProps.dgMain_colAverageStep_HeaderText;
				public static readonly string dgMain_colStepDeviation_HeaderText = dlgRbfProps.dgMain_colStepDeviation_HeaderText;
				public static readonly string diagramVal_AxisXTitle = "Values";
				public static readonly string diagramVal_AxisYTitle = "Hits";
				public static readonly string diagramStep_AxisXTitle = dlgRbfProps.diagram_AxisXTitle;
				public static readonly string diagramStep_AxisYTitle = dlgRbfProps.diagram_AxisYTitle;
			}

			/// <summary>
			/// Captions for the dialog that shows a polynomial in analytical form, with offset,
			/// scale and power adjustments, rounding options and formula tooltips.
			/// </summary>
			public class dlgToPow
			{
				#region Constructor

				public dlgToPow()
				{
				}
				#endregion
				public static readonly string Text = "Analytical form of a polynomial function";
				public static readonly string lblOutParams_Text = "Output parameter:";
				public static readonly string gbxAdjustment_Text = "Adjustment:";
				public static readonly string lblC_Text = "C (offset):";
				public static readonly string lblS_Text = "S (scale):";
				public static readonly string lblPower_Text = "Power:";
				public static readonly string pbDrop_Text = "Reset";
				public static readonly string pbAuto_Text = "Auto";
				public static readonly string lblWarning_Text = "The executable model (.exe) creation for the modified formula is not available.";
				public static readonly string pbRecalculate_ToolTipText = "Recalculate";
				public static readonly string pbFormulaManually_ToolTipText = "Edit the Formula";
				public static readonly string pbCopyToClipboard_ToolTipText = "Copy to Clipboard";
				/// <summary>
				/// The three cmbRoundTo entries are named by position 0, 1 and 2. The last two end
				/// with a colon.
				/// </summary>
				public static readonly string cmbRoundTo_Item0_Text = "Do not round the coefficients";		
				public static readonly string cmbRoundTo_Item1_Text = "Round up the coefficient to decimal places:";
				public static readonly string cmbRoundTo_Item2_Text = "Round up the coefficient to significant digits:";
			}

			/// <summary>
			/// Captions for the user-defined function dialog. The output-parameter label and the
			/// recalculate and copy tooltips come from dlgToPow, while the Apply, OK and Cancel
			/// buttons keep their own copies.
			/// </summary>
			public class dlgAlgUserDefinedProps
			{
				#region Constructor

				public dlgAlgUserDefinedProps()
				{
				}
				#endregion
				public static readonly string Text = "User Defined Function";
				public static readonly string lblOutParams_Text = dlgToPow.lblOutParams_Text;
				public static readonly string pbApply_Text = "Apply";
				public static readonly string pbOk_Text = "OK";
				public static readonly string pbCancel_Text = "Cancel";
				/// <summary>
				/// Two placeholders, for the lower and upper X bounds. For example, 0 and 10 give
				/// "X-value range: 0 .... 10".
				/// </summary>
				public static readonly string lblXRange_FormatText = "X-value range: {0} .... {1}";
				public static readonly string pbRecalculate_ToolTipText = dlgToPow.pbRecalculate_ToolTipText;
				public static readonly string pbPasteFromClipboard_ToolTipText = "Paste from Clipboard";
				public static readonly string pbCopyToClipboard_ToolTipText = dlgToPow.pbCopyToClipboard_ToolTipText;
			}

			/// <summary>
			/// Texts for the error-estimate control, with paired absolute and relative variants
			/// that match the rbAbsolute and rbRelative captions.
			/// </summary>
			public class iosoApproximationErrEstimateCtl
			{
				#region Constructor

				public iosoApproximationErrEstimateCtl()
				{
				}
				#endregion
				public static readonly string lblRadioButtons = "Error:";
				public static readonly string rbAbsolute_Text = "Absolute";
				public static readonly string rbRelative_Text = "Relative";
				public static readonly string chart_AxisX_Title = "Point No.";
				public static readonly string chart_AxisY_Title_Absolute = "Abs. error";
				public static readonly string chart_AxisY_Title_Relative = "Rel. error";
				/// <summary>
				/// The histogram's X axis reuses the chart's Y titles. Static fields in one class
				/// initialize in textual order, so these two must stay below the chart_AxisY
				/// fields; moved above them, they would read null.
				/// </summary>
				public static readonly string histogram_AxisX_Title_Absolute = chart_AxisY_Title_Absolute;
				public static readonly string histogram_AxisX_Title_Relative = chart_AxisY_Title_Relative;
				public static readonly string histogram_AxisY_Title = "f(y)";
			}

			public class dlgWaiting
			{
				#region Constructor

				public dlgWaiting()
				{
				}
				#endregion
				public static readonly string Text = "Waiting...";
			}

			/// <summary>
			/// Captions for the extrema research control: grid headers, step settings, the
			/// computation-count and duration estimates, memory options, tooltips and progress
			/// texts.
			/// </summary>
			public class lornetroResearchExtremaCtl
			{
				#region Constructor

				public lornetroResearchExtremaCtl()
				{
				}
				#endregion
				public static readonly string cbxUseBorderPoints_Text = "Add the start and end point of the graph to the results";
				public static readonly string lblStepCountAllSet_Text = "Number of steps for parameters:";
				public static readonly string pbStepCountAllSet_Text = "To set";
				public static readonly string gbMinMax_Text = "Maximum quantity:";
				public static readonly string lblMin_Text = "- minimums:";
				public static readonly string lblMax_Text = "- maximums:";
				public static readonly string lblCalcCountCaption_Text = "Computations:";
				public static readonly string lblCalcTimeCaption_Text = "Duration:";

				public static readonly string dgMain_colNumber_HeaderText = "#";
				public static readonly string dgMain_colName_HeaderText = "Parameter";
				public static readonly string dgMain_colIsVariable_HeaderText = "Research";
				public static readonly string dgMain_colMin_HeaderText = "Starting Value";
				public static readonly string dgMain_colMax_HeaderText = "End Value";
				public static readonly string dgMain_colStep_HeaderText = "Step";
				public static readonly string dgMain_colStepsAmount_HeaderText = "Steps Amount";	//Количество шагов
				public static readonly string dgMain_colConstVal_HeaderText = "Constant";

				/// <summary>
				/// The unit suffixes start with a space so they can be appended to a number, for
				/// example "3" + " min" gives "3 min". lblCalcTimeCount_err has no leading space.
				/// </summary>
				public static readonly string lblCalcTimeCount_sec = " sec";
				public static readonly string lblCalcTimeCount_min = " min";
				public static readonly string lblCalcTimeCount_hour = " hours";
				public static readonly string lblCalcTimeCount_day = " days";
				public static readonly string lblCalcTimeCount_err = "impossible";

				public static readonly string cbxNoCash_Text = "Memory economy (slower)";
				public static readonly string cbxNeedDetail_Text = "Dynamically reduced step to achieve accuracy:";
				public static readonly string lblNeedDetailMaxLevel_Text = "Limit number of calculations near the extremum:";

				/// <summary>
				/// Two tooltip variants for a point count that is too high. The second also names
				/// the memory-economy option, with the same advice as OutOfMemoryErrMsg.
				/// </summary>
				public static readonly string lblCalcCountValue_toolTip_Text_TooManyPoints = "The number of calculations required is too high.\r\nReduce the number of points.";
				public static readonly string lblCalcCountValue_toolTip_Text_TooManyPoints2 = "The number of calculations required is too high.\r\nReduce the number of points or enable memory economy mode.";
				public static readonly string lblCalcCountValue_toolTip_Text_PointsAmount = "The number of points to be calculated.\r\nThe more points, the longer the calculation will take.";
				/// <summary>
				/// The CRLF breaks make this a three-line tooltip.
				/// </summary>
				public static readonly string lblCalcTimeValue_toolTip_Text = "Estimated calculation time (without detailing the extrema).\r\nIn the extremum detail mode, there may be more\r\n(in this case it depends on the number of extremums and search settings).";

				/// <summary>
				/// Two progress-dialog captions, one for the preliminary calculations and one for
				/// the extremum search.
				/// </summary>
				public static readonly string dlgProgress_Text1 = "Preliminary Calculations";
				public static readonly string dlgProgress_Text2 = "Search for extrema";
				public static readonly string OutOfMemoryErrMsg = "Reduce the number of points or enable memory economy mode.";
			}

			/// <summary>
			/// Grid and combo texts for the Pareto research control. The three criterion items mark
			/// a parameter as not used, minimized or maximized.
			/// </summary>
			public class lornetroResearchParetoCtl
			{
				#region Constructor

				public lornetroResearchParetoCtl()
				{
				}
				#endregion
				public static readonly string dgParetoCriteria_colNumber_HeaderText = "#";
				public static readonly string dgParetoCriteria_colName_HeaderText = "Parameter";
				public static readonly string dgParetoCriteria_colCriteria_HeaderText = "Criterion";
				public static readonly string dgParetoCriteria_colCriteria_Item_Uncontrolled = "Not used";
				public static readonly string dgParetoCriteria_colCriteria_Item_Minimized = "Minimized";
				public static readonly string dgParetoCriteria_colCriteria_Item_Maximized = "Maximized";

				public static readonly string cbxDataSource_Item_BaseModel = "Model source data";
			}

			/// <summary>
			/// Captions for the research dialog, its Reset, Search and Close buttons, and its
			/// extrema and Pareto pages.
			/// </summary>
			public class dlgResearching
			{
				#region Constructor

				public dlgResearching()
				{
				}
				#endregion
				public static readonly string Text = "Researching Extrema of Approximation Functions";
				public static readonly string pbReset_Text = "Reset";
				public static readonly string pbSearch_Text = "Search";
				public static readonly string pbClose_Text = "Close";

				public static readonly string pageExprema_Text = "Exprema";
				public static readonly string pagePareto_Text = "Pareto";
			}

			/// <summary>
			/// Captions for the line and point properties dialog: its four pages, the line
			/// settings, and the point groups for other and global minimums and maximums and for
			/// Pareto-optimal points.
			/// </summary>
			public class dlgLinePointProps
			{
				#region Constructor

				public dlgLinePointProps()
				{
				}
				#endregion
				public static readonly string Text = "Line and Points Properties";
				public static readonly string pageGeneral_Text = "General";
				public static readonly string pageExtremaMin_Text = "Minimums";
				public static readonly string pageExtremaMax_Text = "Maximums";
				public static readonly string pagePareto_Text = "Pareto";
				public static readonly string propsLine_Caption = "Line";
				public static readonly string gbPoints_Text = "Points";
				public static readonly string cbxUsePointsOnLine_Text = "Display points on the line";
				public static readonly string gbExtremaMinCommonPoints_Text = "Other minimums";
				public static readonly string gbExtremaMinBestPoints_Text = "Global minimum";
				public static readonly string gbExtremaMaxCommonPoints_Text = "Other maximums";
				public static readonly string gbExtremaMaxBestPoints_Text = "Global maximum";
				public static readonly string gbParetoPoints_Text = "Pareto-optimal points";
				public static readonly string pbOk_Text = "OK";
				public static readonly string pbCancel_Text = "Отмена";
			}

		}
	#endregion
	#region ExternalManagement
		/// <summary>
		/// Texts and the extension for external-management task files.
		/// </summary>
		public class ExternalManagement
		{
			#region Constructor

			public ExternalManagement()
			{
			}
			#endregion
			/// <summary>
			/// The extension includes the leading dot, so it can be appended straight after "*" in
			/// a filter pattern.
			/// </summary>
			public static readonly string TaskFileExt = ".iosotask";
			/// <summary>
			/// Builds a file-dialog filter in the "description|pattern" form. With ".iosotask" the
			/// description ends in "(*.iosotask)" and the pattern is "*.iosotask". Both halves are
			/// built from TaskFileExt, so they always match.
			/// </summary>
			public static readonly string FileDlgFilter = "LORNETRO external &management task file (*" + TaskFileExt + ")|*" + TaskFileExt;
		}
	#endregion
	#endregion
}
}
