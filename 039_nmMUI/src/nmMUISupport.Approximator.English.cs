/*
 * English user-interface text for the approximation application, stored as static fields of a
 * nested class. It covers algorithm display names and tooltips, captions for the main form,
 * dialogs, chart controls and grid menus, toolbar tooltips, error and log messages, and file
 * dialog filters. Each value is fixed when the type initializes. A few values are built from
 * fields declared earlier, and that works because C# initializes static fields in textual order
 * within one declaration. Many values are composite-format templates with numbered placeholders,
 * so callers must fill them through String.Format with at least as many arguments as the highest
 * index plus one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using nmMUI;
namespace nmMUI
{
	public partial class nmMUISupport : nmMUISupportForm
	{
		public partial class Approximator
		{
			/// <summary>
			/// A public parameterless constructor with an empty body. Every text member in this
			/// declaration is static, so callers read it as Approximator.Name and need no instance
			/// for that.
			/// </summary>
			public Approximator() { }

			/// <summary>
			/// Display names for the approximation methods. Most end with a short code in
			/// parentheses, so a list can show the full name while the code stays easy to spot.
			/// Each is readonly, so it cannot be reassigned after the type initializes.
			/// </summary>
			public static readonly String Algorithm_UserDefined_Name = "User Defined (UD)";
			public static readonly String Algorithm_Polynomial_Name = "Polynomial Interpolation (PI)";
			public static readonly String Algorithm_PolynomialFit_Name = "Polynomial Fitting (PF)";
			public static readonly String Algorithm_Rational_Name = "Rational Interpolation (RI)";
			public static readonly String Algorithm_RationalFit_Name = "Rational Fitting (RF)";
			public static readonly String Algorithm_LinearSpline_Name = "Linear Spline (SLI)";
			public static readonly String Algorithm_CubicSpline_Name = "Cubic Spline (SCI)";
			/// <summary>
			/// This member is named without the _Name suffix its neighbours carry, so code that
			/// refers to it must use this exact spelling.
			/// </summary>
			public static readonly String Algorithm_CatmullRomSpline = "Catmull-Rom Spline (SCRI)";
			public static readonly String Algorithm_AkimaSpline_Name = "Akima Spline (SAI)";
			public static readonly String Algorithm_CubicSplineFit_Name = "Cubic Spline Fitting (SCF)";
			public static readonly String Algorithm_HermiteSplineFit_Name = "Hermite Spline Fitting (SHF)";
			public static readonly String Algorithm_PenalizedSplineFit_Name = "Penalized Spline Fitting (SPF)";
			/// <summary>
			/// The IDW and Shepard variants differ only by the word "simple" and the trailing "-S"
			/// in their codes. The pairs IDWN-S/IDWN and SH-S/SH are the only thing that tells the
			/// lighter and fuller modes apart in a list.
			/// </summary>
			public static readonly String Algorithm_IDW_Name = "IDW";
			public static readonly String Algorithm_LinearNoise_Name = "IDW for noise, simple (IDWN-S)";
			public static readonly String Algorithm_QuadraticNoise_Name = "IDW for noise (IDWN)";
			public static readonly String Algorithm_LinearShepard_Name = "Shepard, simple (SH-S)";
			public static readonly String Algorithm_QuadraticShepard_Name = "Shepard (SH)";

			/// <summary>
			/// From here on the RBF methods come as Name/Tooltip pairs. A tooltip keeps its breaks
			/// as \r\n, so a Windows Forms ToolTip shows each sentence on its own line.
			/// </summary>
			public static readonly String Algorithm_RbfLinear_Name = "RBF, linear model (RBF-L)";
			/// <summary>
			/// The tooltip is one text made of several concatenated pieces. Each piece except the
			/// last ends in \r\n, which yields seven lines describing the sum of radial functions
			/// plus a linear term in x and y.
			/// </summary>
			public static readonly String Algorithm_RbfLinear_Tooltip = "One-dimensional, Linear term. It means that model looks like:\r\n" +
					 "   f(x,y) = SUM(RBF[i]) + a*x + b*y + c,\r\n" +
					 "   where RBF[i] is I-th radial basis function and a*x+by+c is a linear term.\r\n" +
					 "Having linear terms in a model gives us:\r\n" +
					 "- improved extrapolation properties;\r\n" +
					 "- linearity of the model when data can be perfectly fitted by the linear function;\r\n" +
					 "- linear asymptotic behavior.";
			public static readonly String Algorithm_RbfConstant_Name = "RBF, constant model (RBF-C)";
			/// <summary>
			/// Three lines of text; the constant in the formula is described in the text itself as
			/// the mean function value over the dataset.
			/// </summary>
			public static readonly String Algorithm_RbfConstant_Tooltip = "Will get model which has form:\r\n" +
					 "f(x,y) = SUM(RBF[i]) + c, where c is a constant,\r\n" +
					 "which is equal to the average function value on the dataset.";
			/// <summary>
			/// The name has two spaces before "(RBF-Z)". Code that matches a selected name by
			/// string equality should compare against this field rather than a retyped literal.
			/// </summary>
			public static readonly String Algorithm_RbfZero_Name = "RBF, zero model  (RBF-Z)";
			public static readonly String Algorithm_RbfZero_Tooltip = "Just plain RBF without polynomial part:\r\nf(x,y) = SUM(RBF[i])";
			public static readonly String Algorithm_RbfVector_Name = "RBF";
			/// <summary>
			/// Unlike the single-output RBF entries above, this tooltip describes a model that
			/// approximates every output parameter in one pass.
			/// </summary>
			public static readonly String Algorithm_RbfVector_Tooltip = "Multidimensional function.\r\nApproximates all model output parameters at once.";

			/// <summary>
			/// The three fast RBF variants below follow the same Name/Tooltip pattern, each with a
			/// one-line tooltip.
			/// </summary>
			public static readonly String Algorithm_RbfPlateSpline_Name = "RBF, Fast Spline";
			public static readonly String Algorithm_RbfPlateSpline_Tooltip = "Plate Spline RBF";

			public static readonly String Algorithm_RbfHarmonic_Name = "RBF, Fast Biharmonic";
			public static readonly String Algorithm_RbfHarmonic_Tooltip = "Harmonic RBF";

			public static readonly String Algorithm_RbfQuadraticAuto_Name = "RBF, Fast Multiquadratic";
			public static readonly String Algorithm_RbfQuadraticAuto_Tooltip = "Autoquadratic RBF";

			//Shared* - текста одинаковые для всех виртуальных машин(например для всех NewUI) или для всех классических
			//в нужный момент или при рефакторинге присваивать ей другое значение
			private static readonly String frmMain_Text_Shared = "LORNETRO. Approximation 1.3";
			/// <summary>
			/// The public title. It takes its value from the private shared field just above, which
			/// must stay declared earlier in this declaration. A field placed later would still be
			/// null when this line runs, because static initializers execute in textual order.
			/// </summary>
			public static readonly String frmMain_Text = frmMain_Text_Shared;

			public static readonly String dlgSelectDataSource_lblProjPath_Text =  "Path to file:";
			public static readonly String dlgSelectDataSource_lblLornetroLoadDataMode_Text = "Get from LORNETRO project:";
			public static readonly String dlgSelectDataSource_lblLornetroModelsSelected_Text = "For LORNETRO models:";
			public static readonly String dlgSelectDataSource_lblLastOpenedFiles_Text = "Last opened:";
			public static readonly String frmMain_lblAutoAxises_Text = "Auto-scale:";
			public static readonly String frmMain_lblInterpolationLineStyle_Text = "Line type:";
			/// <summary>
			/// This private mode name is reused in three places: the label on the next line, the
			/// coefficient tooltip, and the data-show-type tooltip. Renaming the mode here updates
			/// all of them together.
			/// </summary>
			private static readonly String XStepsModeName = "X-points";
			/// <summary>
			/// Appends a colon to the mode name, so the label reads "X-points:".
			/// </summary>
			public static readonly String frmMain_lblXSteps_Text = XStepsModeName + ":";

			/// <summary>
			/// Label and button captions for the check control that shows the coefficient of
			/// determination and the formula.
			/// </summary>
			public static readonly String frmMain_lornetroCheckCtl_lblInfo_Text = "Coefficient of determination:";
			public static readonly String frmMain_lornetroCheckCtl_pbFunc_Text = "Show formula";

			public static readonly String frmMain_lblParamY_Text = "Axis Y:";
			public static readonly String frmMain_lblParamX_Text = "Axis X:";

			/// <summary>
			/// Status-strip texts for the load sequence. The data-loading text ends with a colon,
			/// while the finished text ends with a full stop.
			/// </summary>
			public static readonly String frmMain_sstLabelProgress_Text = "Loading progress:";
			public static readonly String frmMain_sstLabelProgress_LornetroProjLoading_Text = "LORNETRO Project loading...";
			public static readonly String frmMain_sstLabelProgress_ColumnsCreating_Text = "Columns creating...";
			public static readonly String frmMain_sstLabelProgress_DataLoading_Text = "Data loading:";
			public static readonly String frmMain_sstLabelProgress_DataLoaded_Text = "Data loaded.";

			public static readonly String frmMain_sstStat_ToolTip = "Source data statisics.";
			/// <summary>
			/// A two-slot caption for approximation columns. For example,
			/// String.Format(frmMain_dgParams_ApprCol_Caption, "Y", "PI") yields "Y: PI".
			/// </summary>
			public static readonly String frmMain_dgParams_ApprCol_Caption = "{0}: {1}";

			public static readonly String dlgSelectDataSource_dfLornetroModelsSelected_Text = "All project models";
			
			public static readonly String frmMain_dgParams_colNumber_HeaderText = "#";

			/// <summary>
			/// Tab captions for the two main pages; their tooltips appear further down as
			/// frmMain_pageModel_ToolTip and frmMain_pageParametric_ToolTip.
			/// </summary>
			public static readonly String frmMain_pageModel_Text = "Model";
			public static readonly String frmMain_pageParametric_Text = "Analysis";
			public static readonly String frmMain_pbParamValGenerator_Text = "Generate points";

			/// <summary>
			/// The caption of the method list plus two separator captions that split it into
			/// multi-dimensional and one-dimensional groups.
			/// </summary>
			public static readonly String frmMain_lblAlgListCaptions_Text = "Methods";
			public static readonly String frmMain_pnlAlgsDelimiterMultiparams_Text = "Multi-dimensional";
			public static readonly String frmMain_pnlAlgsDelimiterSingleparams_Text = "One-dimensional";

			public static readonly String frmMain_lblLineHistory_Text = "Lines history:";
			public static readonly String frmMain_pbResearch_Text = "Extrema";

			/// <summary>
			/// The checkbox text starts in lower case, unlike most captions here.
			/// </summary>
			public static readonly String frmMain_cbxReapproximate_Text = "rebuild automatically";
			public static readonly String frmMain_cbxGridColAutoFormat_Text = "Round off the values";
			/// <summary>
			/// The tooltip spans two lines, the second separated by \r\n.
			/// </summary>
			public static readonly String frmMain_cbxGridColAutoFormat_TollTip = "Round values when displayed in table cells.\r\nValues are rounded for display purposes only, data changes.";

			/// <summary>
			/// Reuses the unhide-column caption from the base form class. Reading another type's
			/// static field runs that type's static initialization first, so the value is already
			/// set when it is copied here.
			/// </summary>
			public static readonly String frmMain_mniGridsCheckColumns_dlgCheckItems_Text = nmMUISupportForm.nmGrid_dlgUnhideColumn_Text;
			
			public static readonly String frmMain_pbAlgsSettings_dlgCheckItems_Text = "Show algorithms";

			/// <summary>
			/// Grid context-menu texts. Items ending with "..." follow the Windows convention for
			/// commands that open a further dialog.
			/// </summary>
			public static readonly String frmMain_Menu_GridsUncheckConstants = "Uncheck constants";
			public static readonly String frmMain_Menu_UncheckedParamsVisible = "Show unchecked";
			public static readonly String frmMain_Menu_GridsRenameHeader = "Rename column";

			public static readonly String frmMain_Menu_mniGridsDeleteCol = "Delete column";

			public static readonly String frmMain_Menu_GridsCopy = "Copy";
			/// <summary>
			/// The text embeds escaped double quotes, so the page name appears as "Analysis" in
			/// quotes on the menu.
			/// </summary>
			public static readonly String frmMain_Menu_GridsCopyToParametric = "Copy to \"Analysis\"";
			public static readonly String frmMain_Menu_GridsInsert = "Insert new row";
			public static readonly String frmMain_Menu_GridsDelete = "Delete selected rows";
			public static readonly String frmMain_Menu_GridsDeleteAll = "Delete all rows";
			public static readonly String frmMain_Menu_GridsCheckAll = "Mark all rows";
			public static readonly String frmMain_Menu_GridsUncheckAll = "Unmark all rows";
			public static readonly String frmMain_Menu_GridsCheckColumns = "Mark parameters...";
			public static readonly String frmMain_Menu_GridsSelectAll = "Select all rows";
			public static readonly String frmMain_Menu_mniGridsFilters = "Filter...";

			public static readonly String frmMain_Menu_GridsToPow = "To Power Series...";

			/// <summary>
			/// Three choices for where protocol data comes from when a project is loaded, followed
			/// by the auto-scale choices and the line-style choices.
			/// </summary>
			public static readonly String dlgSelectDataSource_cmbLornetroLoadDataMode_Item_ParamProtocol = "Parametric protocol";
			public static readonly String dlgSelectDataSource_cmbLornetroLoadDataMode_Item_CurTaskProtocol = "Current task protocol";
			public static readonly String dlgSelectDataSource_cmbLornetroLoadDataMode_Item_FullProtocol = "Full protocol";
			public static readonly String frmMain_cmbAutoAxises_Item_SrcData = "On the source data";
			public static readonly String frmMain_cmbAutoAxises_Item_InterpolationResult = "By interpolation results";
			public static readonly String frmMain_cmbInterpolationLineStyle_Item_Points = "Points";
			public static readonly String frmMain_cmbInterpolationLineStyle_Item_Lines = "Dependence";

			///////////////////////////////////////////

			public static readonly String dlgSelectSrcLornetroModels_Text = "Select LORNETRO models for approximation";
			/// <summary>
			/// Labels and buttons for the dialog that selects source models; the dialog title is
			/// the field directly above.
			/// </summary>
			public static readonly String dlgSelectSrcLornetroModels_lblSelectModels_Text = "Select models:";
			public static readonly String dlgSelectSrcLornetroModels_lblModelParams_Text = "Models parameters:";
			public static readonly String dlgSelectSrcLornetroModels_lblDesc_Text = "Description:";
			public static readonly String dlgSelectSrcLornetroModels_lblAddress_Text = "Ip-address/TCP-port:";
			public static readonly String dlgSelectSrcLornetroModels_lblLocalPath_Text = "Local path:";
			public static readonly String dlgSelectSrcLornetroModels_pbOk_Text = "OK";
			public static readonly String dlgSelectSrcLornetroModels_pbCancel_Text = "Cancel";

			///////////////////////////////////////////

			public static readonly String dlgSelectDataSource_Text = "Open";
			public static readonly String dlgSelectDataSource_pbOk_Text = "OK";
			public static readonly String dlgSelectDataSource_pbCancel_Text = "Cancel";

			///////////////////////////////////////////

			public static readonly String dlgLineProps_Text = "Line Properties";
			/// <summary>
			/// Captions for the line properties dialog, including the checkbox that toggles points
			/// on the line.
			/// </summary>
			public static readonly String dlgLineProps_gbPoints_Text = "Points";
			public static readonly String dlgLineProps_cbxUsePointsOnLine_Text = "Display points on the line";
			public static readonly String dlgLineProps_pbOk_Text = "OK";
			public static readonly String dlgLineProps_pbCancel_Text = "Cancel";

			///////////////////////////////////////////

			public static readonly String lornetroChartPointPropsCtl_lblPointBorderColor_Text = "Border color:";
			/// <summary>
			/// Captions for the point property control; each label ends with a colon and the
			/// preview group title does not.
			/// </summary>
			public static readonly String lornetroChartPointPropsCtl_lblPointBorderWidth_Text = "Border width:";
			public static readonly String lornetroChartPointPropsCtl_lblPointColor_Text = "Color:";
			public static readonly String lornetroChartPointPropsCtl_lblPointSize_Text = "Size:";
			public static readonly String lornetroChartPointPropsCtl_lblPointStyle_Text = "Style:";
			public static readonly String lornetroChartPointPropsCtl_gbPointPreview_Text = "Point sample";

			/// <summary>
			/// Ten point-style choices with suffixes 0 to 9; Item0 is the "None" choice and the
			/// rest name marker shapes.
			/// </summary>
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item0 = "None";
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item1 = "Square";
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item2 = "Circle";
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item3 = "Diamond";
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item4 = "Triangle";
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item5 = "Cross";
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item6 = "4-points star";
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item7 = "5-points star";
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item8 = "6-points star";
			public static readonly String lornetroChartPointPropsCtl_cmbPointStyle_Item9 = "10-points star";

			///////////////////////////////////////////

			public static readonly String lornetroChartCtl_mniZoomIn_Text = "Zoom in";
			/// <summary>
			/// Context-menu texts for zooming the chart in, out and back to the initial view.
			/// </summary>
			public static readonly String lornetroChartCtl_mniZoomOut_Text = "Zoom out";
			public static readonly String lornetroChartCtl_mniZoomReset_Text = "Zoom reset";

			///////////////////////////////////////////
			public static readonly String dlgBasePointsProps_Text = "Base Chart Points Properties";
			/// <summary>
			/// OK/Cancel captions and the three page titles (General, Selected, Pareto) of the base
			/// points dialog.
			/// </summary>
			public static readonly String dlgBasePointsProps_pbOk_Text = "OK";
			public static readonly String dlgBasePointsProps_pbCancel_Text = "Cancel";
			public static readonly String dlgBasePointsProps_pageGeneral_Text = "General";
			public static readonly String dlgBasePointsProps_pageSelected_Text = "Selected";
			public static readonly String dlgBasePointsProps_pagePareto_Text = "Pareto";

			///////////////////////////////////////////
			
			public static readonly String dlgSettings_Text = "Settings";

			/// <summary>
			/// The save-as-default button has both a short caption and a longer tooltip.
			/// </summary>
			public static readonly String dlgSettings_pbSaveAsDefault_Text = "Save as default settings";
			public static readonly String dlgSettings_pbSaveAsDefault_ToolTip = "Save user interface settings as default";
			public static readonly String dlgSettings_pbCheckAll_Text = "Check all";

			public static readonly String dlgSettings_pageAlgs_Text = "Algorithms";
			public static readonly String dlgSettings_pageBasePointsProps_Text = "Initial data";
			
			//////////////////////////////////////////

			public static readonly String dlgProgress_Text = "Approximation Model Building";
			/// <summary>
			/// The terminate button caption and two waiting texts for the progress dialog. One
			/// waiting text mentions user termination and the other does not.
			/// </summary>
			public static readonly String dlgProgress_pbCancel_Text = "Terminate";
			public static readonly String dlgProgress_Text2 = "Waiting for User Termination...";
			public static readonly String dlgProgress_Text3 = "Waiting for Termination...";

			///////////////////////////////////////////
			public static readonly String dlgSelectOutParams_Text = "Data File";
			/// <summary>
			/// Texts for the data-file import dialog: a header-row checkbox, file statistics
			/// labels, and separator pickers.
			/// </summary>
			public static readonly String dlgSelectOutParams_cbxFirstLineIsColCaptions_Text = "The first row is column captions";
			public static readonly String dlgSelectOutParams_lblAboutColCount_Text = "Columns in the file:";
			public static readonly String dlgSelectOutParams_lblAboutRowCount_Text = "Rows in the file:";

			public static readonly String dlgSelectOutParams_lblOutParams_Text = "Output parameters:";
			/// <summary>
			/// The tooltip text says output parameters are the columns at the end of the list.
			/// </summary>
			public static readonly String dlgSelectOutParams_lblOutParams_ToolTip = "Output parameters - at the end of the column list.";
			public static readonly String dlgSelectOutParams_lblDelimiter_Text = "Column separator in file:";
			public static readonly String dlgSelectOutParams_lblDecimalPoint_Text = "Decimal separator:";
			public static readonly String dlgSelectOutParams_pbOk_Text = "OK";

			/// <summary>
			/// Separator choices are numbered from Item1, unlike the point styles, which start at
			/// Item0. There are three column separators and two decimal separators, and "Comma"
			/// appears in both lists.
			/// </summary>
			public static readonly String dlgSelectOutParams_cmbDelimiters_Item1_Text = "Semicolon";
			public static readonly String dlgSelectOutParams_cmbDelimiters_Item2_Text = "Comma";
			public static readonly String dlgSelectOutParams_cmbDelimiters_Item3_Text = "Tab";
			public static readonly String dlgSelectOutParams_cmbDecimalPoint_Item1_Text = "Dot";
			public static readonly String dlgSelectOutParams_cmbDecimalPoint_Item2_Text = "Comma";
			////////////////////////////////////////////
			public static readonly String dlgCheckItems_pbCheckAll_Text = "Check All";
			public static readonly String dlgCheckItems_pbUncheckAll_Text = "Uncheck All";

			/// <summary>
			/// A five-argument template in which slot 4 comes first. For example,
			/// String.Format(frmMain_chart_Point_ToolTip, "X", "Y", 1.5, 2, 7) gives "#7", then "X:
			/// 1.5", then "Y: 2" on three lines.
			/// </summary>
			public static readonly String frmMain_chart_Point_ToolTip = "#{4}\r\n{0}: {2}\r\n{1}: {3}";
			/// <summary>
			/// Splices the private mode name between quotes, so the second line of the tooltip
			/// contains "X-points". The field must stay below XStepsModeName to read it
			/// initialized.
			/// </summary>
			public static readonly String frmMain_lblCoeffDeterm_XStepMode_ToolTip = "The coefficient of determination is determined only if the X-coordinates of the points of the base and approximation models coincide.\r\nTo disable the mode of \"" + XStepsModeName + "\").";
			/// <summary>
			/// The tooltip shown when no data exists for the coefficient of determination; the "x"
			/// and "-" cases near the end of the class have their own texts.
			/// </summary>
			public static readonly String frmMain_lblCoeffDeterm_NoData_ToolTip = "There is no data to determine the coefficient of determination.";

			/// <summary>
			/// Tooltips for the two axis parameter pickers in the main form.
			/// </summary>
			public static readonly String frmMain_cmbParamX_ToolTip = "Select a parameter for the X-axis display.";
			public static readonly String frmMain_cmbParamY_ToolTip = "Select a parameter for the Y-axis display.";

			/// <summary>
			/// Tooltips for the data source dialog and for the main form's line style and
			/// uniform-step controls. Multi-line ones break with \r\n.
			/// </summary>
			public static readonly String dlgSelectDataSource_pbSelectFile_ToolTip = "Select a file with the protocol for loading\r\nand subsequent interpolation.";
			public static readonly String dlgSelectDataSource_cmbLornetroLoadDataMode_ToolTip = "Specifies the data source when it is loaded from the LORNETRO project (*.opm; *.popm).";
			public static readonly String dlgSelectDataSource_pbSelectSrcLornetroModels_ToolTip = "Select a file with the protocol for loading\r\nand subsequent interpolation.";
			public static readonly String frmMain_cmbInterpolationLineStyle_ToolTip = "Type of interpolation line on the graph.";
			public static readonly String frmMain_chbxXSteps_ToolTip = "Enable uniform step on X.";
			public static readonly String frmMain_cbxGraphTrackApprCols_ToolTip = "Show approximated values in the vertex diagrams.";
			
			/// <summary>
			/// Main toolbar tooltips for loading, approximating, saving the project and building
			/// the model.
			/// </summary>
			public static readonly String frmMain_tsLoad_ToolTip = "Load data";
			public static readonly String frmMain_tsInterpolate_ToolTip = "Approximate";
			public static readonly String frmMain_tsSaveProject_ToolTip = "Save the approximation project";
			public static readonly String frmMain_tsCreateModel_ToolTip = "Build the approximation model";

			/// <summary>
			/// Toolbar tooltips for toggling the panels of the main form.
			/// </summary>
			public static readonly String frmMain_tsShowGraphics_ToolTip = "Show graphics";
			public static readonly String frmMain_tsShowGraphSettings_ToolTip = "Show graphics settings";
			public static readonly String frmMain_tsShowAlgorithms_ToolTip = "Show approximation methods list";
			public static readonly String frmMain_tsShowTracks_ToolTip = "Show constant value sliders";
			public static readonly String frmMain_tsShowGrid_ToolTip = "Show tables";
			/// <summary>
			/// An enabled/disabled pair. The disabled variant repeats the first line and adds a
			/// second line saying the grid must be shown first.
			/// </summary>
			public static readonly String frmMain_tsCheckColumns_ToolTip_Enabled = "Mark/unmart model parameters (grid columns).";
			public static readonly String frmMain_tsCheckColumns_ToolTip_Disabled = "Mark/unmart model parameters (grid columns).\r\nShow the grid to activate this button.";
			public static readonly String frmMain_tsUncheckedParamsVisible_ToolTip = "Show unchecked parameters";

			/// <summary>
			/// Aliases the checkbox tooltip declared earlier, so both controls show the same text.
			/// Declaring that field below this one would make this field null.
			/// </summary>
			public static readonly String frmMain_tsGraphTrackApprCols_ToolTip = frmMain_cbxGraphTrackApprCols_ToolTip;
			public static readonly String frmMain_tsShowVertexDiagrams_ToolTip = "Show vertex diagrams\r\n(can slow down the work)";
			/// <summary>
			/// Diagram-layout tooltips exist for one, two, three, four and six diagrams; there is
			/// no text for five.
			/// </summary>
			public static readonly String frmMain_tsGraphMode1_ToolTip = "Show one diagram";
			public static readonly String frmMain_tsGraphMode2_ToolTip = "Show two diagrams";
			public static readonly String frmMain_tsGraphMode3_ToolTip = "Show three diagrams";
			public static readonly String frmMain_tsGraphMode4_ToolTip = "Show four diagrams";
			public static readonly String frmMain_tsGraphMode6_ToolTip = "Show six diagrams";

			/// <summary>
			/// A two-line tooltip explaining that switching the input parameter in dependency mode
			/// makes it the independent one.
			/// </summary>
			public static readonly String frmMain_tsAutoCheckDependencyParams_ToolTip = "In \"Dependency\" mode, when switching the input parameter, show the dependency for it. \r\nAt the same time, the selected parameter becomes independent, and the rest becomes dependent.";

			public static readonly String frmMain_tsSaveSettingsAsDefault_ToolTip = "Customize and save the user interface settings";

			public static readonly String frmMain_tsRegistration_ToolTip = "About LORNETRO Approximation";

			public static readonly String frmMain_tsFilter_ToolTip = "Configure data filtering";

			/// <summary>
			/// The second line splices the private mode name in quotes, giving "X-points" inside
			/// the text.
			/// </summary>
			public static readonly String frmMain_cmbApprDataShowType_ToolTip = "Show values ore dispersion as approximation results.\r\nIf \"Dispersion\" mode is selected then " + 
				"\"" + XStepsModeName + "\" mode will be inactive.";

			/// <summary>
			/// A two-line tooltip telling the user to switch back to the original model for the
			/// buttons to become available.
			/// </summary>
			public static readonly String frmMain_pbAutoUpdate_Disabled_ToolTip = "To make the buttons available, switch from\r\nthe approximation model to the original model.";

			public static readonly String frmMain_pageModel_ToolTip = "Creating an approximation function";
			public static readonly String frmMain_pageParametric_ToolTip = "Analysis of the approximation function";

			/// <summary>
			/// The error header uses the Greek delta and a percent sign. It is also the second
			/// choice of the show-type list below.
			/// </summary>
			public static readonly String frmMain_ApprErrorHeader = "Errors (Δ,%)";

			public static readonly String frmMain_cmbApprDataShowType_Item0 = "Values";
			/// <summary>
			/// Item1 reuses the error header, so the list entry and the header read identically.
			/// This line must stay below the header's declaration.
			/// </summary>
			public static readonly String frmMain_cmbApprDataShowType_Item1 = frmMain_ApprErrorHeader;

			/// <summary>
			/// The text shown in a grid cell whose value is not a number.
			/// </summary>
			public static readonly String frmMain_GridCellNanValue = "none";

			/// <summary>
			/// The caller supplies the failure detail through slot {0}, which lands on the second
			/// line.
			/// </summary>
			public static readonly String frmMain_InterpolationErrMsg = "Approximation failed:\r\n{0}";
			/// <summary>
			/// A multi-line explanation listing three probable causes, each introduced by a dash.
			/// </summary>
			public static readonly String frmMain_InterpolationErrMsg_alglibexception = "unable to construct the approximation function or perform interpolation.\r\nProbable causes are:\r\n- source data are incorrect for the selected algorithm;\r\n- insufficient source data for the selected algorithm;\r\n- inoperative settings for the selected algorithm to work with the specified source data (only if the selected algorithm has the settings).";

			/// <summary>
			/// Progress messages for image updating and model creation, plus the stopped state.
			/// </summary>
			public static readonly String frmMain_dlgProgress_ImageUpdating_Msg = "Image updating";
			public static readonly String frmMain_dlgProgress_ApprModelCreation_Msg = "Creation of the approximation model";
			public static readonly String frmMain_Stopped = "Stopped";

			public static readonly String frmMain_LoadCsvFormatErrMsg =
				"Cannot convert a value to a number in a row (line {0}, column {1}).\r\n" +
				"The file format may be incorrect. The file must contain at least two columns from semicolon-separated or tab-separated values.";
			public static readonly String frmMain_LoadCsvFormatErrMsg2 =
				"The file must contain at least 2 data columns.";
			/// <summary>
			/// Slot {0} is the header count and {1} the data-column count. With 3 and 5 the text
			/// begins "Headers (3) must be no less than columns with data (5)."
			/// </summary>
			public static readonly String frmMain_LoadCsvFormatErrMsg3 =
				"Headers ({0}) must be no less than columns with data ({1})." +
				"Data without headers will be loaded.\r\n" +
				"You can specify the parameter names in the table headers after the data is loaded";
			/// <summary>
			/// Slot {0} appears twice. With 6 headers and 4 columns the lines read "Found more
			/// headers (6) than data columns (4)." and "The first 6 headers will be loaded."
			/// </summary>
			public static readonly String frmMain_LoadCsvFormatErrMsg4 =
				"Found more headers ({0}) than data columns ({1}).\r\n" +
				"The first {0} headers will be loaded.";

			public static readonly String frmMain_ModelSavedSuccessMsg = "Model saved successfully.";
			public static readonly String frmMain_ParamGeneratorModelName = "Approximation";
			/// <summary>
			/// A message and caption pair used when an edited cell is not a number.
			/// </summary>
			public static readonly String frmMain_CellEndEdit_InvalidValue_Msg = "Change the value in the cell so that it becomes a number.";
			public static readonly String frmMain_CellEndEdit_InvalidValue_Caption = "Incorrect value";

			/// <summary>
			/// The status-bar template needs seven arguments, {0} to {6}. String.Format throws
			/// FormatException if fewer are passed. For example, 100, 120, 5, 10, 5, 8, 2 fill the
			/// point counts first and the parameter counts last.
			/// </summary>
			public static readonly String frmMain_StatusBarLinesCountFormat = "Points: {0} (all: {1}; inactive: {2}; filter: {3}; high error: {4}).   Parameters: {5}; inactive: {6}.";
			public static readonly String frmMain_chartUnion_OnPaintError_Msg = "Error!\r\nChange settings or data or zoom.";

			/// <summary>
			/// The first message refuses a duplicate column name; the second requires one input and
			/// one output parameter.
			/// </summary>
			public static readonly String frmMain_dfColHeaderEditor_LostFocus_Msg = "This name already exists.";
			public static readonly String frmMain_dlgCheckItems_NotEnoughParams_Msg = "At least one input and one output parameter must be enabled.";

			public static readonly String frmThirdPartyAlgSettings_Text = "Algorithm Settings";

			/// <summary>
			/// Log texts. Those with {0} take a path, a message or a value.
			/// Log_Msg_Err_ParamsMismatch takes the file count as {0} and the model count as {1},
			/// so 4 and 5 give "input file (4) and in the model data (5)".
			/// </summary>
			public static readonly String Log_Msg_Err_SrcFileExpected = "Error! A file with original data or an approximation model file is expected: {0}";
			public static readonly String Log_Msg_Err_EmptyModelPath = "Error! Path to model is empty.";
			public static readonly String Log_Msg_ModelCreated = "Model created.";
			public static readonly String Log_Msg_Err_ModelNotCreated = "Error! Model not created.\r\n{0}";
			public static readonly String Log_Msg_Err_DataIsEmpty = "Error! Original data is expected (model is not initialized).";
			public static readonly String Log_Msg_Err_CannotReadInFile = "Error! An error occurred while trying to read the input file. The file may be locked:\r\n{0}";
			public static readonly String Log_Msg_Err_CannotConvertValue = "Ошибка! Значение параметра из входного файла не конвертируется в числовое: '{0}'";
			public static readonly String Log_Msg_Err_NoAlgorithms = "Error! Algorithms list is empty (model is not initialized).";
			public static readonly String Log_Msg_Err_ParamsMismatch = "Error! The number of parameters in the input file ({0}) and in the model data ({1}) does not match.";
			public static readonly String Log_Msg_Err_ApproximationFailed = "Error! Approximation process failed:\r\n{0}";
			public static readonly String Log_Msg_Err_LoadModelFailed = "Error! Could not load or parse the model description to run the approximation.";
			public static readonly String Log_Msg_Success = "Success.";

			/// <summary>
			/// Unlike every other text here, this field is not readonly, so any code that can reach
			/// it may reassign it at runtime.
			/// </summary>
			public static String InFileParamValuesRange = "range";

			/// <summary>
			/// Messages for loading a model description from XML. Most use {0} for the offending
			/// node, mode or algorithm name. The data-node message takes the line as {0} and the
			/// bad value as {1}.
			/// </summary>
			public static readonly String SelteRexModel_LoadXml_RootNodeNotFound_Err_Msg = "Wrong format! The 'Root' node was not found.";
			public static readonly String SelteRexModel_LoadXml_NameAttributeNotFound_Err_Msg = "Wrong format! 'Name' attribute is invalid or missed for 'Algorithm' node: '{0}'.";
			public static readonly String SelteRexModel_LoadXml_UnknownSplineName_Err_Msg = "Wrong format! Unknown spline algorithm mode or missing 'Mode' attribute: '{0}'.";
			public static readonly String SelteRexModel_LoadXml_UnknownShepardName_Err_Msg = "Unknown Shepard algorithm mode or missing 'Mode' attribute: '{0}'.";
			public static readonly String SelteRexModel_LoadXml_UnknowNoiseName_Err_Msg = "Unknown Noise algorithm mode or missing 'Mode' attribute: '{0}'.";
			public static readonly String SelteRexModel_LoadXml_UnknowAlgName_Err_Msg = "Unsupported or unknown algorithm: '{0}'.";
			public static readonly String SelteRexModel_LoadXml_Data_ParametersMismatch_Err_Msg = "'Data' node has the invalid data: the number of parameters in different lines does not match.\r\nLine: {0}";
			public static readonly String SelteRexModel_LoadXml_Data_ParameterNotNumeric_Err_Msg = "'Data' node has the invalid data: value is not converted to numeric.\r\nLine: {0}\r\nValue: {1}";
			public static readonly String SelteRexModel_LoadXml_Algorithms_Err_Msg = "Algorithms not found.";

			/// <summary>
			/// The quoted {0} slot receives the rejected text; the caption is shown with it.
			/// </summary>
			public static readonly String Utils_IncorrectValue_Err_Msg = "Value \"{0}\" is incorrect. Expected number.";
			public static readonly String Utils_IncorrectValue_Err_Caption = "Incorrect value";

			/// <summary>
			/// A license error message and caption; {0} on the second line carries the detail.
			/// </summary>
			public static readonly String Utils_License_CannotLoad_Err_Msg = "Cannot load the license.\r\n{0}";
			public static readonly String Utils_License_CannotLoad_Err_Caption = "License error";

			public static readonly String Utils_License_ResctrictedLicense_Err_Msg = "Under the terms of the license, this action is not available.";

			/// <summary>
			/// Captions for file-opening and deserialization error boxes.
			/// </summary>
			public static readonly String OpenFile_Err_Caption = "Error opening file";
			public static readonly String Deserialize_Err_Caption = "Unserialized error";

			/// <summary>
			/// A two-line instruction requiring one input parameter on one axis and one output
			/// parameter on the other.
			/// </summary>
			public static readonly String CheckSelectedApprColIndexes_Msg = "In the drop-down lists for the X and Y axes, the parameters selected for the approximation must be selected.\r\nWhile in one drop-down list there should be an input parameter, and in the other - an output parameter.";

			/// <summary>
			/// Loading messages. The first two take the detail or file name in {0}; the next two
			/// cover missing input or output parameters.
			/// </summary>
			public static readonly String LoadFromFile_Err_Msg = "An error occurred while trying to load the data.\r\n{0}";
			public static readonly String LoadFromFile_CannotLoad_Err_Msg = "Cannot load the file: \r\n{0}";
			public static readonly String LoadFromFile_NeedInParams_Err_Msg = "No input parameters. Approximation is impossible.";
			public static readonly String LoadFromFile_NeedOutParams_Err_Msg = "No output parameters. Approximation is impossible.";
			public static readonly String LoadFromFile_Err_Caption = "Loading from file";

			/// <summary>
			/// A warning and caption requiring at least one input and one output parameter.
			/// </summary>
			public static readonly String CheckParam_Warn_Msg = "At least one input and at least one output parameter must be selected for approximation";
			public static readonly String CheckParam_Warn_Caption = "Select parameter";

			public static readonly String SelectFile_Dlg_Caption = "Select file to loading";
			/// <summary>
			/// A file dialog filter of five description|pattern pairs joined by "|". The project
			/// pair lists three extensions separated by ";" in both halves. FilterIndex is 1-based,
			/// so CSV is 1 and "All files" is 5.
			/// </summary>
			public static readonly String SelectFile_Dlg_Filter = "CSV files (*.csv)|*.csv|" +
				"LORNETRO projects (*.opmx;*.opm;*.popm)|*.opmx;*.opm;*.popm|" +
				"Approximation model (*.exe)|*.exe|" +
				"Approximation project (*.apr)|*.apr|" +
				"All files (*.*)|*.*";

			public static readonly String SaveAmldFile_Dlg_Caption = "Select a file to save the executable approximation model";
			/// <summary>
			/// Two filter pairs: index 1 for executable models and index 2 for configuration files.
			/// </summary>
			public static readonly String SaveAmldFile_Dlg_Filter = "Approximation model(*.exe)|*.exe|Approximation model configuration (*.acfg)|*.acfg";
			public static readonly String SaveAmldFile_Unexpected_Err_Msg = "Unexpected error.";
			/// <summary>
			/// The text states a limit of five input parameters across two lines.
			/// </summary>
			public static readonly String SaveAmldFile_BetaVersionInParamsLimit_Err_Msg = "Maximum number of input parameters exceeded.\r\nIn the beta version, no more than 5 input parameters are supported.";

			/// <summary>
			/// A model creation error with its detail in {0} and a caption.
			/// </summary>
			public static readonly String BuildModel_Err_Msg = "Model not created.\r\n{0}";
			public static readonly String BuildModel_Err_Caption = "Model creation error";

			/// <summary>
			/// A warning and caption saying one parameter will be made non-constant by force; a
			/// separate message allows only one method for model creation.
			/// </summary>
			public static readonly String TrackChecked_NoVariableParam_Wrn_Msg = "At least one of the parameters should not be constant, otherwise the approximation becomes meaningless.\r\nThe parameter will be made non-constant by force.";
			public static readonly String TrackChecked_NoVariableParam_Wrn_Caption = "Configure parameters";
			public static readonly String CreateModel_Warn_Msg = "To create an approximating model, only one approximation method should be chosen.";

			public static readonly String SaveProjFile_Dlg_Caption = "Select approximation project file to loading";
			/// <summary>
			/// Two filter pairs: index 1 for project files and index 2 for all files.
			/// </summary>
			public static readonly String SaveProjFile_Dlg_Filter = "Approximation projects (*.apr)|*.apr|All files (*.*)|*.*";
			/// <summary>
			/// A yes/no question about keeping synthetic parameters, then the save success text.
			/// </summary>
			public static readonly String SaveProjFile_Synthetic_Quest = "Would you like to keep the LORNETRO-synthetic parameters?";
			public static readonly String ApprProjFileSaved_Msg = "The approximathion project was saved successfully.";

			/// <summary>
			/// A question asked before saving the current interface settings as defaults.
			/// </summary>
			public static readonly String SaveDefaultGuiSettings_Quest = "Save these user interface settings as default?";

			/// <summary>
			/// A two-line refusal restating that one input and one output parameter must stay
			/// checked.
			/// </summary>
			public static readonly String DeleteColumnLastCheckedParameterDenial = "You cannot remove a last checked parameter.\r\nAt least one input parameter and at least one output parameter must be checked.";

			public static readonly String LangItemClick_Msg = "Перезапустите приложение для вступления в силу выбранного языка интерфейса.";

			public static readonly String CheckComObjectErr_Caption = "Checking the integrity of the approximator";
			/// <summary>
			/// A multi-line instruction built from concatenated pieces. Every piece ends in \r\n
			/// except the last, so each step of re-registering the COM library appears on its own
			/// line.
			/// </summary>
			public static readonly String CheckComObjectErr_Msg = "It was detected that the COM library COMNtwrkHlprLib.dll is no longer registered on this computer.\r\n" +
				"This could have happened as a result of removing the full version of LORNETRO without removing the LORNETRO Approximation.\r\n" +
				"For the LORNETRO Approximation to work, the specified library must be registered.\r\n" +
				"It is located in the LORNETROLibs subdirectory (relative to the LORNETRO Approximation installation directory).\r\n" +
				"To register, open the Windows command console (cmd.exe) with administrator rights and run the \"regsvr32 COMNtwrkHlprLib.dll\" command in the current library directory (or substitute the full path to the library).\r\n" +
				"Alternative way: Install full LORNETRO or reinstall LORNETRO approximation.";

			/// <summary>
			/// A two-line message shown when the version's support period is over.
			/// </summary>
			public static readonly String BetaVersionTimeIsOver = "Support for the version of LORNETRO Approximation has expired.\r\nPlease contact the developer for a new license.";
		
			/// <summary>
			/// Two lines shown when research finds no extrema.
			/// </summary>
			public static readonly String ResearchCompletedEmpty_Msg = "Research completed.\r\n" +
				"No extrema found.";
			/// <summary>
			/// A question about deleting existing analysis-table rows.
			/// </summary>
			public static readonly String ResearchCompletedAnalysisExists_Msg = "There are rows in the table. Delete them?";
			/// <summary>
			/// Five slots: minima count, maxima count, then three slots in parentheses after each
			/// question. For example, 2, 3, "Yes", "No", "Cancel" gives "Minimums: 2, maximims: 3
			/// was found." followed by the three choices.
			/// </summary>
			public static readonly String ResearchCompletedExtrema_Msg = "Research completed. The results will be shown in graphs.\r\n" +
				"Minimums: {0}, maximims: {1} was found.\r\n" +
				"Copy results to analysis table ({2})?\r\n" +
				"Do not copy results to analysis table ({3})?\r\n" +
				"Do nothing ({4})?";
			/// <summary>
			/// Four slots: the Pareto point count first, then the three choice texts.
			/// </summary>
			public static readonly String ResearchCompletedPareto_Msg = "Research completed. The results will be shown in graphs.\r\n" +
				"The optimal Pareto points are found: {0}.\r\n" +
				"Copy results to analysis table ({1})?\r\n" +
				"Do not copy results to analysis table ({2})?\r\n" +
				"Do nothing ({3})?";
			/// <summary>
			/// Shown when no Pareto point is found.
			/// </summary>
			public static readonly String ResearchNoPareto_Msg = "No optimal Pareto points found.";

			/// <summary>
			/// Two preconditions for research: approximation must run first, and Pareto search
			/// needs more than one output parameter.
			/// </summary>
			public static readonly String ResearchExtremaDisabled_Msg = "Perform approximation before searching for extrema.";
			public static readonly String ResearchParetoDisabled_Msg = "The optimal Pareto points researching is performed only for multicriteria tasks.\r\n" +
				"Output parameters amount must be > 1.";
			/// <summary>
			/// Three quoted slots naming the choices to clear settings and results, to clear
			/// settings only, or to cancel.
			/// </summary>
			public static readonly String ResearchClear_Msg = "Select \"{0}\" to clear the researching settings and delete previous results.\r\n" +
				"Select \"{1}\" to clear the researching settings only.\r\n" +
				"Select\"{2}\" to cancel.";

			/// <summary>
			/// Short info texts: "x" when the coefficient is NaN and "-" when it is not defined.
			/// The tooltips below explain each case.
			/// </summary>
			public static readonly String CoefDetermIsNaN_InfoText = "x";
			public static readonly String CoefDetermNotDefined_InfoText = "-";
			/// <summary>
			/// The tooltip text describes constant outputs that still differ from the
			/// approximation. Here the spread of outputs is zero, so the ratio inside the
			/// coefficient has no value.
			/// </summary>
			public static readonly String CoefDetermIsNaN_InfoToolTip = "It is impossible to calculate the coefficient of determination.\r\nAll values of the model output parameter are equal (constant),\r\nbut not all coincide with the approximation results.";
			public static readonly String CoefDetermNotDefined_InfoToolTip = "The coefficient of determination is indeterminable.";

			public partial class dlgAbout
			{
				/// <summary>
				/// A public empty constructor for the nested partial dialog class; it sets no state
				/// here.
				/// </summary>
				public dlgAbout() { }
			}
		}
	}
}
