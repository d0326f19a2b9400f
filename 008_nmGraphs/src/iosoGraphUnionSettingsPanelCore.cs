/*
 * Binds a set of WinForms controls, handed over one by one through Init, to whichever graph is
 * selected in an iosoGraphUnionCtl, and keeps the two in step. User edits reach the graph through
 * the event handlers, which call a Do_* method on GraphCurrent and then raise SettingChanged with
 * a nameof string. UpdateCurrentSettings, UpdateUserLabel and the Selected* setters run the other
 * way, copying the selected graph's state into the controls; guard flags stop some of those writes
 * from coming back as user edits. SetComboItems fills the three parameter combo boxes, gives each
 * entry a color and font by the parameter's role in the project, and comboBox_DrawItem paints
 * them. Init must run first, and GraphUnion must be set before most handlers do anything.
 */
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using System;
using System.Drawing;
using System.Windows.Forms;


namespace nmGraphs
{
    public partial class iosoGraphUnionSettingsPanelCore
    {
       
        #region fieds

        /// <summary>
        /// Host control: Init subscribes to its Load and Resize, and ResetHideLeft3D adds the two
        /// edge panels to its Controls collection.
        /// </summary>
        UserControl userControl;
        /// <summary>
        /// All control fields stay null until Init assigns them, and the methods below use them
        /// with no null checks, so Init has to run before any other member is used.
        /// </summary>
        ComboBox cbXParams, cbYParams, cbHistXPar;
        RadioButton rbLinX, rbLinY, rbShowAll, rbXYShowRangeAll, rbXYShowRangeParetoOnly,
                    rbShowFiltered, rbPercent, rbNumberPnt, rbLogX, rbLogY, rbRadarAbs,
                    rbRadarRelative, rbRadarDataLine, rbRadarDataPolygon, rbRadarAreaCircle,
                    rbRadarAreaPolygon, rbReqDefault, rbReqCurrent, rbReqMark, rbReqUser, rbReqPLM;
        CheckBox chbHistrAutoRedraw, chbxDetalization, chBoxDrawLabel, chbXYAutoRedraw,
                  chbRadarShowPareto, chbRadarShowValueLabels, chbRadarUseInversion,
                  cbRadarMarker, cbManualScale;
        Button pbHistrApl, pbRepaintMatrixGraph, pbSelectParam, pbNext, pbPrev, pbXYPlotApl,
               pbMarkerValues, pbPictureFile, pbExchangeXY, pbRadarSettings, pbReqCurrentRefresh,
               pbRadarMarkerValue;
        TextBox tbLabelXValue, tbLabelYValue, tbAxisX, tbAxisXVal, tbAxisY, tbAxisYVal,
                tbParameters, tbRowNum;
        Label lblPictureFileSelected, label1, label2, label3, label4, label5, label6,
              label7, label8, label9, label11, lblFileName;
        Control lblCaptionPoints, lblCaptionAxises, lblCaptionUserMarker, lblCaptionRedraw;
        Label lblPictureFile, lblSortColName, lblSortDir;
        Panel pnlUI, pnlRadarGUI, pnlPictureGUI, pnlCritGUI, pnlHistgrmGRUI, pnlMtrxGRUI,
              pnlParamGrUI, pnlSettingsPointsDelimiter, pnlSettingsPointsParetoRange,
              pnlSettingsPoints, pnlSettingsPointsFilteredRange;
        PictureBox picPicureFileHint;
        ToolTip toolTip;
        ListBox lbPicturesList;
        NumericUpDown nudMin, nudMax;
        GroupBox groupBox1;
        /// <summary>
        /// Source of GraphCurrent; while it is null, or its Selected graph is null, most handlers
        /// return at once and the controls change without any effect on a graph.
        /// </summary>
        private iosoGraphUnionCtl _graphUnion = null;
        /// <summary>
        /// Chooses the coloring rule in SetPredefinedColInfo: the task rule when true, the
        /// parametric rule otherwise.
        /// </summary>
        public bool IsTask = false;
        /// <summary>
        /// Read only by UpdateCurrentSettings to decide whether pnlSettingsPoints is sized along
        /// its width (true) or its height (false).
        /// </summary>
        public bool Vertical = false;
        /// <summary>
        /// True only while UpdateCurrentSettings sets the radar controls, so that
        /// cbRadarReqSource_SelectedIndexChanged ignores the requirement-source buttons it checks;
        /// the other radar handlers do not read it.
        /// </summary>
        bool bUpdateCurrentSettings = false;
        /// <summary>
        /// Reentrancy guard for UpdateUserLabel; it also makes LbPicturesList_SelectedIndexChanged
        /// ignore selection changes made while the picture list is rebuilt.
        /// </summary>
        bool _UpdateUserLabel = false;

        /// <summary>
        /// _hideLeft3D holds the requested edge-panel state, while _loaded records that the host's
        /// Load event has fired, since the edge panels are only created after that.
        /// </summary>
        bool _hideLeft3D = false;
        bool _loaded = false;
        /// <summary>
        /// Created on demand by ResetHideLeft3D and disposed when the option is turned off; the
        /// move and color methods do nothing unless both exist.
        /// </summary>
        Panel pnlHideLeft3D_top = null, pnlHideLeft3D_bottom = null;

        #endregion fieds

        #region ctor

        /// <summary>
        /// Takes every control by position, so a caller must pass them in exactly this order (for
        /// example groupBox1 comes after lblPictureFileSelected). Each call subscribes all handlers
        /// again, so calling it twice would make every event run its handler twice.
        /// </summary>
        public void Init(
            UserControl userControl,
            ComboBox cbXParams
            , ComboBox cbYParams
            , ComboBox cbHistXPar

            , RadioButton rbLinX
            , RadioButton rbLinY
            , RadioButton rbShowAll
            , RadioButton rbXYShowRangeAll
            , RadioButton rbXYShowRangeParetoOnly
            , RadioButton rbShowFiltered
            , RadioButton rbPercent
            , RadioButton rbNumberPnt
            , RadioButton rbLogX
            , RadioButton rbLogY
            , RadioButton rbRadarAbs
            , RadioButton rbRadarRelative
            , RadioButton rbRadarDataLine
            , RadioButton rbRadarDataPolygon
            , RadioButton rbRadarAreaCircle
            , RadioButton rbRadarAreaPolygon
            , RadioButton rbReqDefault
            , RadioButton rbReqCurrent
            , RadioButton rbReqMark
            , RadioButton rbReqUser
            , RadioButton rbReqPLM

            , CheckBox chbHistrAutoRedraw
            , CheckBox chbxDetalization
            , CheckBox chBoxDrawLabel
            , CheckBox chbXYAutoRedraw
            , CheckBox chbRadarShowPareto
            , CheckBox chbRadarShowValueLabels
            , CheckBox chbRadarUseInversion
            , CheckBox cbRadarMarker
            , CheckBox cbManualScale

            , Button pbHistrApl
            , Button pbRepaintMatrixGraph
            , Button pbSelectParam
            , Button pbNext
            , Button pbPrev
            , Button pbXYPlotApl
            , Button pbMarkerValues
            , Button pbPictureFile
            , Button pbExchangeXY
            , Button pbRadarSettings
            , Button pbReqCurrentRefresh
            , Button pbRadarMarkerValue

            , TextBox tbLabelXValue
            , TextBox tbLabelYValue
            , TextBox tbAxisX
            , TextBox tbAxisXVal
            , TextBox tbAxisY
            , TextBox tbAxisYVal
            , TextBox tbParameters
            , TextBox tbRowNum

            , Label lblPictureFileSelected
            , GroupBox groupBox1
            , Label label1
            , Label label2
            , Label label3
            , Label label4
            , Label label5
            , Label label6
            , Label label7
            , Label label8
            , Label label9
            , Label label11
            , Label lblFileName
            , Control lblCaptionPoints
            , Control lblCaptionAxises
            , Control lblCaptionUserMarker
            , Control lblCaptionRedraw

            , Label lblPictureFile
            , Label lblSortColName
            , Label lblSortDir

            , Panel pnlUI
            , Panel pnlRadarGUI
            , Panel pnlPictureGUI
            , Panel pnlCritGUI
            , Panel pnlHistgrmGRUI
            , Panel pnlMtrxGRUI
            , Panel pnlParamGrUI
            , Panel pnlSettingsPointsDelimiter
            , Panel pnlSettingsPointsParetoRange
            , Panel pnlSettingsPoints
            , Panel pnlSettingsPointsFilteredRange

            , PictureBox picPicureFileHint
            , ToolTip toolTip
            , ListBox lbPicturesList
            , NumericUpDown nudMin
            , NumericUpDown nudMax
            )
        {
            // The fields are assigned before InitTextValues and InitEvents because both read the
            // fields, not the parameters.
            this.userControl = userControl;
            this.cbXParams = cbXParams;
            this.cbYParams = cbYParams;
            this.cbHistXPar = cbHistXPar;
            this.rbLinX = rbLinX;
            this.rbLinY = rbLinY;
            this.rbShowAll = rbShowAll;
            this.rbXYShowRangeAll = rbXYShowRangeAll;
            this.rbXYShowRangeParetoOnly = rbXYShowRangeParetoOnly;
            this.rbShowFiltered = rbShowFiltered;
            this.rbPercent = rbPercent;
            this.rbNumberPnt = rbNumberPnt;
            this.rbLogX = rbLogX;
            this.rbLogY = rbLogY;
            this.rbRadarAbs = rbRadarAbs;
            this.rbRadarRelative = rbRadarRelative;
            this.rbRadarDataLine = rbRadarDataLine;
            this.rbRadarDataPolygon = rbRadarDataPolygon;
            this.rbRadarAreaCircle = rbRadarAreaCircle;
            this.rbRadarAreaPolygon = rbRadarAreaPolygon;
            this.rbReqDefault = rbReqDefault;
            this.rbReqCurrent = rbReqCurrent;
            this.rbReqMark = rbReqMark;
            this.rbReqUser = rbReqUser;
            this.rbReqPLM = rbReqPLM;
            this.chbHistrAutoRedraw = chbHistrAutoRedraw;
            this.chbxDetalization = chbxDetalization;
            this.chBoxDrawLabel = chBoxDrawLabel;
            this.chbXYAutoRedraw = chbXYAutoRedraw;
            this.chbRadarShowPareto = chbRadarShowPareto;
            this.chbRadarShowValueLabels = chbRadarShowValueLabels;
            this.chbRadarUseInversion = chbRadarUseInversion;
            this.cbRadarMarker = cbRadarMarker;
            this.cbManualScale = cbManualScale;
            this.pbHistrApl = pbHistrApl;
            this.pbRepaintMatrixGraph = pbRepaintMatrixGraph;
            this.pbSelectParam = pbSelectParam;
            this.pbNext = pbNext;
            this.pbPrev = pbPrev;
            this.pbXYPlotApl = pbXYPlotApl;
            this.pbMarkerValues = pbMarkerValues;
            this.pbPictureFile = pbPictureFile;
            this.pbExchangeXY = pbExchangeXY;
            this.pbRadarSettings = pbRadarSettings;
            this.pbReqCurrentRefresh = pbReqCurrentRefresh;
            this.pbRadarMarkerValue = pbRadarMarkerValue;
            this.tbLabelXValue = tbLabelXValue;
            this.tbLabelYValue = tbLabelYValue;
            this.tbAxisX = tbAxisX;
            this.tbAxisXVal = tbAxisXVal;
            this.tbAxisY = tbAxisY;
            this.tbAxisYVal = tbAxisYVal;
            this.tbParameters = tbParameters;
            this.tbRowNum = tbRowNum;
            this.lblPictureFileSelected = lblPictureFileSelected;
            this.groupBox1 = groupBox1;
            this.label1 = label1;
            this.label2 = label2;
            this.label3 = label3;
            this.label4 = label4;
            this.label5 = label5;
            this.label6 = label6;
            this.label7 = label7;
            this.label8 = label8;
            this.label9 = label9;
            this.label11 = label11;
            this.lblFileName = lblFileName;
            this.lblCaptionPoints = lblCaptionPoints;
            this.lblCaptionAxises = lblCaptionAxises;
            this.lblCaptionUserMarker = lblCaptionUserMarker;
            this.lblCaptionRedraw = lblCaptionRedraw;
            this.lblPictureFile = lblPictureFile;
            this.lblSortColName = lblSortColName;
            this.lblSortDir = lblSortDir;
            this.pnlUI = pnlUI;
            this.pnlPictureGUI = pnlPictureGUI;
            this.pnlRadarGUI = pnlRadarGUI;
            this.pnlCritGUI = pnlCritGUI;
            this.pnlHistgrmGRUI = pnlHistgrmGRUI;
            this.pnlMtrxGRUI = pnlMtrxGRUI;
            this.pnlParamGrUI = pnlParamGrUI;
            this.pnlSettingsPointsDelimiter = pnlSettingsPointsDelimiter;
            this.pnlSettingsPointsParetoRange = pnlSettingsPointsParetoRange;
            this.pnlSettingsPoints = pnlSettingsPoints;
            this.pnlSettingsPointsFilteredRange = pnlSettingsPointsFilteredRange;
            this.picPicureFileHint = picPicureFileHint;
            this.toolTip = toolTip;
            this.lbPicturesList = lbPicturesList;
            this.nudMin = nudMin;
            this.nudMax = nudMax;


            InitTextValues();
            InitEvents();

            // The PLM requirement source is offered only when SharedData.IsPlm holds at the time
            // Init runs; the flag is not checked again later.
            rbReqPLM.Enabled = SharedData.IsPlm;

        }

        /// <summary>
        /// Fills captions from the localized resource properties of nmMUISupportForm; lblFileName
        /// is cleared because it later shows the selected picture file, set in UpdateUserLabel.
        /// </summary>
        private void InitTextValues()
        {
            groupBox1.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_GroupBox_groupBox1_Text;
            label4.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label4_Text;
            label3.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label3_Text;
            label2.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label2_Text;
            label1.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label1_Text;
            pbXYPlotApl.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Button_pbXYPlotApl_Text;
            chbXYAutoRedraw.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_CheckBox_chbXYAutoRedraw_Text;
            rbShowFiltered.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbShowFiltered_Text;
            rbShowAll.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbShowAll_Text;
            rbLogY.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbLogY_Text;
            rbLinY.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbLinY_Text;
            rbLogX.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbLogX_Text;
            rbLinX.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbLinX_Text;
            rbXYShowRangeAll.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbXYShowRangeAll_Text;
            rbXYShowRangeParetoOnly.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbXYShowRangeParetoOnly_Text;
            pbHistrApl.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Button_pbHistrApl_Text;
            chbHistrAutoRedraw.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_CheckBox_chbHistrAutoRedraw_Text;
            rbPercent.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbPercent_Text;
            rbNumberPnt.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbNumberPnt_Text;
            pbSelectParam.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Button_pbSelectParam_Text;
            label5.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label5_Text;
            label6.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label6_Text;
            label7.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label7_Text;
            label8.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label8_Text;
            // The matrix repaint button reuses the caption text of the XY apply button.
            pbRepaintMatrixGraph.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Button_pbXYPlotApl_Text;
            label9.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label9_Text;
            label11.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label11_Text;
            lblPictureFile.Text = nmMUISupportForm.nmGraphs_nmGraphCtl_Label_lblPictureFile_Text;
            // The hint picture has no caption of its own; its text is given only as a tooltip.
            toolTip.SetToolTip(picPicureFileHint, nmMUISupportForm.nmGraphs_nmGraphCtl_picPicureFileHint_Text);
            lblFileName.Text = "";
            lblCaptionPoints.Text = nmMUISupportForm.nmGraphs_iosoGraphUnionCtl_Label_lblCaptionPoints_Text;
            lblCaptionAxises.Text = nmMUISupportForm.nmGraphs_iosoGraphUnionCtl_Label_lblCaptionAxises_Text;
            lblCaptionUserMarker.Text = nmMUISupportForm.nmGraphs_iosoGraphUnionCtl_Label_lblCaptionUserMarker_Text;
            lblCaptionRedraw.Text = nmMUISupportForm.nmGraphs_iosoGraphUnionCtl_Label_lblCaptionRedraw_Text;
            // The draw-label check box reuses the user-marker caption text.
            chBoxDrawLabel.Text = nmMUISupportForm.nmGraphs_iosoGraphUnionCtl_Label_lblCaptionUserMarker_Text;
            pbMarkerValues.Text = nmMUISupportForm.nmGraphs_iosoGraphUnionCtl_Label_pbValues_Text;
            chbxDetalization.Text = nmMUISupportForm.nmGraphs_iosoGraphUnionCtl_chbxDetalization_Text;
        }

        private void InitEvents()
        {

            // The three combo boxes share comboBox_DrawItem, which paints each GraphParam entry in
            // its own font and color.
            cbXParams.DrawItem += comboBox_DrawItem;
            cbXParams.SelectedIndexChanged += cbXParams_SelectedIndexChanged;

            cbYParams.DrawItem += comboBox_DrawItem;
            cbYParams.SelectedIndexChanged += cbYParams_SelectedIndexChanged;

            cbHistXPar.DrawItem += comboBox_DrawItem;
            cbHistXPar.SelectedIndexChanged += cbHistXPar_SelectedIndexChanged;

            // Both lin buttons share one handler that tells X from Y by sender; rbLogX and rbLogY
            // get no handler, so a switch to log mode reaches the graph only through the
            // CheckedChanged of the lin button being cleared.
            rbLinX.CheckedChanged += rbLin_CheckedChanged;
            rbLinY.CheckedChanged += rbLin_CheckedChanged;

            rbShowAll.CheckedChanged += rbShowAll_CheckedChanged;
            rbShowFiltered.CheckedChanged += rbShowFiltered_CheckedChanged;

            // Both range buttons share one handler, which always reads rbXYShowRangeParetoOnly, so
            // either event yields the same value.
            rbXYShowRangeParetoOnly.CheckedChanged += rbXYShowDiapazon_CheckedChanged;
            rbXYShowRangeAll.CheckedChanged += rbXYShowDiapazon_CheckedChanged;

            rbPercent.CheckedChanged += rbPercent_CheckedChanged;
            rbNumberPnt.CheckedChanged += rbNumberPnt_CheckedChanged;

            // Each radar pair shares one handler, which runs both for the button being cleared and
            // for the one being checked.
            rbRadarAbs.CheckedChanged += rbRadarValuesMode_CheckedChanged;
            rbRadarRelative.CheckedChanged += rbRadarValuesMode_CheckedChanged;

            rbRadarAreaCircle.CheckedChanged += rbRadarArea_CheckedChanged;
            rbRadarAreaPolygon.CheckedChanged += rbRadarArea_CheckedChanged;

            rbRadarDataLine.CheckedChanged += rbRadarDataDraw_CheckedChanged;
            rbRadarDataPolygon.CheckedChanged += rbRadarDataDraw_CheckedChanged;

            // All five requirement-source buttons share one handler, which acts only on the button
            // that became checked.
            rbReqDefault.CheckedChanged += cbRadarReqSource_SelectedIndexChanged;
            rbReqCurrent.CheckedChanged += cbRadarReqSource_SelectedIndexChanged;
            rbReqMark.CheckedChanged += cbRadarReqSource_SelectedIndexChanged;
            rbReqUser.CheckedChanged += cbRadarReqSource_SelectedIndexChanged;
            rbReqPLM.CheckedChanged += cbRadarReqSource_SelectedIndexChanged;

            chbHistrAutoRedraw.CheckedChanged += chbHistrAutoRedraw_CheckedChanged;
            chbxDetalization.CheckedChanged += chbxDetalization_CheckedChanged;
            chBoxDrawLabel.CheckedChanged += chBoxDrawLabel_CheckedChanged;
            chbXYAutoRedraw.CheckedChanged += chbXYAutoRedraw_CheckedChanged;
            chbRadarShowValueLabels.CheckedChanged += chbRadarShowValueLabels_CheckedChanged;
            chbRadarUseInversion.CheckedChanged += chbRadarUseInversion_CheckedChanged;
            // cbRadarMarker shares the draw-label handler; that handler mirrors the two check
            // boxes so they always show the same state.
            cbRadarMarker.CheckedChanged += chBoxDrawLabel_CheckedChanged;
            chbRadarShowPareto.CheckedChanged += chbRadarShowPareto_CheckedChanged;

            pbHistrApl.Click += pbHistrApl_Click;
            pbRepaintMatrixGraph.Click += pbRepaintMatrixGraph_Click;
            pbSelectParam.Click += pbSelectParam_Click;
            pbNext.Click += pbNext_Click;
            pbPrev.Click += pbPrev_Click;
            pbXYPlotApl.Click += pbXYPlotApl_Click;
            pbMarkerValues.Click += pbMarkerValues_Click;
            pbPictureFile.Click += pbPictureFile_Click;
            pbExchangeXY.Click += pbExchangeXY_Click;
            pbRadarSettings.Click += pbRadarSettings_Click;
            pbReqCurrentRefresh.Click += pbReqCurrentRefresh_Click;
            // The radar marker button triggers the same graph action as pbMarkerValues.
            pbRadarMarkerValue.Click += pbMarkerValues_Click;

            lbPicturesList.SelectedIndexChanged += LbPicturesList_SelectedIndexChanged;

            // Load enables creation of the edge panels, and Resize keeps them placed along pnlUI.
            this.userControl.Load += iosoGraphUnionSettingsPanelH_Load;
            this.userControl.Resize += iosoGraphUnionSettingsPanelH_Resize;

            // Click rather than CheckedChanged is used, so assigning Checked in
            // UpdateCurrentSettings does not run this handler; only a user click does.
            cbManualScale.Click += CbManualScale_Click;
            // ValueChanged also fires when UpdateCurrentSettings assigns Value, so loading
            // settings sends the scale back to the graph and raises SettingChanged.
            nudMin.ValueChanged += NudMin_ValueChanged;
            nudMax.ValueChanged += NudMax_ValueChanged;
        }

        /// <summary>
        /// All three scale handlers send the same triple of manual flag, minimum and maximum, so
        /// the graph always gets both bounds together; the decimal values are cast to double.
        /// </summary>
        private void NudMax_ValueChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            GraphCurrent.Do_radarScaleChange(cbManualScale.Checked, (double)nudMin.Value, (double)nudMax.Value);
            RaiseSettingChanged(nameof(NudMax_ValueChanged));
        }

        private void NudMin_ValueChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            GraphCurrent.Do_radarScaleChange(cbManualScale.Checked, (double)nudMin.Value, (double)nudMax.Value);
            RaiseSettingChanged(nameof(NudMin_ValueChanged));
        }

        /// <summary>
        /// The spinners are enabled only in manual mode; with no selected graph the click changes
        /// nothing, including their enabled state.
        /// </summary>
        private void CbManualScale_Click(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            nudMin.Enabled = nudMax.Enabled = cbManualScale.Checked;
            GraphCurrent.Do_radarScaleChange(cbManualScale.Checked, (double)nudMin.Value, (double)nudMax.Value);
            RaiseSettingChanged(nameof(CbManualScale_Click));
        }
        #endregion ctor

        #region mtds

        /// <summary>
        /// Snapshot of the XY, histogram, matrix and picture controls; the radar options,
        /// requirement source and manual scale are not part of it. The getter builds a new object
        /// on each call.
        /// </summary>
        public iosoGraphUnionSettingsPanelData Data
        {
            get
            {
                return new iosoGraphUnionSettingsPanelData
                {
                    Index_cbXParams = cbXParams.SelectedIndex,
                    Index_cbYParams = cbYParams.SelectedIndex,
                    Index_cbHistXPar = cbHistXPar.SelectedIndex,

                    Checked_rbLinX = rbLinX.Checked,
                    Checked_rbLinY = rbLinY.Checked,
                    Checked_rbShowAll = rbShowAll.Checked,
                    Checked_rbShowFiltered = rbShowFiltered.Checked,
                    Checked_rbXYShowRangeAll = rbXYShowRangeAll.Checked,
                    Checked_rbXYShowRangeParetoOnly = rbXYShowRangeParetoOnly.Checked,
                    Checked_rbPercent = rbPercent.Checked,
                    Checked_rbNumberPnt = rbNumberPnt.Checked,
                    Checked_rbLogX = rbLogX.Checked,
                    Checked_rbLogY = rbLogY.Checked,
                    Checked_chbHistrAutoRedraw = chbHistrAutoRedraw.Checked,
                    Checked_chbxDetalization = chbxDetalization.Checked,
                    Checked_chBoxDrawLabel = chBoxDrawLabel.Checked,
                    Checked_chbXYAutoRedraw = chbXYAutoRedraw.Checked,

                    Text_tbLabelXValue = tbLabelXValue.Text,
                    Text_tbLabelYValue = tbLabelYValue.Text,
                    Text_tbAxisX = tbAxisX.Text,
                    Text_tbAxisXVal = tbAxisXVal.Text,
                    Text_tbAxisY = tbAxisY.Text,
                    Text_tbAxisYVal = tbAxisYVal.Text,
                    Text_tbParameters = tbParameters.Text,
                    Text_tbRowNum = tbRowNum.Text,
                    Text_lblPictureFileSelected = lblPictureFileSelected.Text
                };
            }
            // Restores values in the order written; each assignment that changes a control fires
            // its handler, so restoring also pushes values to the current graph and raises
            // SettingChanged. Any exception stops the restore silently: a saved Index_cbXParams of
            // 5 against a combo holding 3 items throws on the first line and nothing else is
            // restored.
            set
            {
                if (value == null) return;
                try
                {
                    iosoGraphUnionSettingsPanelData d = (iosoGraphUnionSettingsPanelData)value;
                    this.cbXParams.SelectedIndex = d.Index_cbXParams;
                    this.cbYParams.SelectedIndex = d.Index_cbYParams;
                    this.cbHistXPar.SelectedIndex = d.Index_cbHistXPar;

                    this.rbLinX.Checked = d.Checked_rbLinX;
                    this.rbLinY.Checked = d.Checked_rbLinY;
                    this.rbShowAll.Checked = d.Checked_rbShowAll;
                    this.rbShowFiltered.Checked = d.Checked_rbShowFiltered;
                    this.rbXYShowRangeAll.Checked = d.Checked_rbXYShowRangeAll;
                    this.rbXYShowRangeParetoOnly.Checked = d.Checked_rbXYShowRangeParetoOnly;
                    this.rbPercent.Checked = d.Checked_rbPercent;
                    this.rbNumberPnt.Checked = d.Checked_rbNumberPnt;
                    this.rbLogX.Checked = d.Checked_rbLogX;
                    this.rbLogY.Checked = d.Checked_rbLogY;
                    this.chbHistrAutoRedraw.Checked = d.Checked_chbHistrAutoRedraw;
                    this.chbxDetalization.Checked = d.Checked_chbxDetalization;
                    // One stored flag drives both the draw-label box and the radar marker box; the
                    // chained assignment sets chBoxDrawLabel first, and the mirror handler's guard
                    // stops the second write from repeating the graph call.
                    this.cbRadarMarker.Checked = this.chBoxDrawLabel.Checked = d.Checked_chBoxDrawLabel;
                    this.chbXYAutoRedraw.Checked = d.Checked_chbXYAutoRedraw;

                    this.tbLabelXValue.Text = d.Text_tbLabelXValue;
                    this.tbLabelYValue.Text = d.Text_tbLabelYValue;
                    this.tbAxisX.Text = d.Text_tbAxisX;
                    this.tbAxisXVal.Text = d.Text_tbAxisXVal;
                    this.tbAxisY.Text = d.Text_tbAxisY;
                    this.tbAxisYVal.Text = d.Text_tbAxisYVal;
                    this.tbParameters.Text = d.Text_tbParameters;
                    this.tbRowNum.Text = d.Text_tbRowNum;
                    this.lblPictureFileSelected.Text = d.Text_lblPictureFileSelected;
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Gives callers direct access to the combo boxes, for example to read or fill their items.
        /// </summary>
        public ComboBox get_cbHistXPar
        {
            get { return cbHistXPar; }
        }

        /// <summary>
        /// Combo box.
        /// </summary>
        public ComboBox get_cbXParams
        {
            get { return cbXParams; }
        }
        /// <summary>
        /// Combo box.
        /// </summary>
        public ComboBox get_cbYParams
        {
            get { return cbYParams; }
        }
        /// <summary>
        /// Null when no union control is set; otherwise the union's Selected graph, which can
        /// itself be null, so callers check the result.
        /// </summary>
        private nmGraphCtl GraphCurrent
        {
            get
            {
                if (_graphUnion == null) return null;
                return _graphUnion.Selected;
            }
        }
        /// <summary>
        /// Первая панель для графика.
        /// </summary>
        public iosoGraphUnionCtl GraphUnion
        {
            get { return _graphUnion; }
            set { _graphUnion = value; }
        }

        /// <summary>
        /// Перемещает значения в ComboBox Items. Проводит их предварительную модификацию, т.е.
        /// добавляется окончание.
        /// </summary>
        public void SetComboItems()
        {
            // BeginUpdate and EndUpdate keep the combos from repainting while they are cleared and
            // refilled; they are cleared even when no graph is selected, so they end up empty in
            // that case.
            cbXParams.BeginUpdate();
            cbYParams.BeginUpdate();
            cbHistXPar.BeginUpdate();
            cbXParams.Items.Clear();
            cbYParams.Items.Clear();
            cbHistXPar.Items.Clear();
            if (GraphCurrent != null)
            {
                // The item arrays are colored in place through ref before they are added, so every
                // entry already has its font and color when it is first drawn.
                nmGraphCtl.PanelInfo pi = GraphCurrent.GetPanelInfo();
                SetPredefinedColInfo(GraphCurrent.ProjInfo, ref pi.cbXParamsItems, cbXParams.Font);
                SetPredefinedColInfo(GraphCurrent.ProjInfo, ref pi.cbYParamsItems, cbYParams.Font);
                SetPredefinedColInfo(GraphCurrent.ProjInfo, ref pi.cbHistXParItems, cbHistXPar.Font);
                cbXParams.Items.AddRange(pi.cbXParamsItems);
                cbYParams.Items.AddRange(pi.cbYParamsItems);
                cbHistXPar.Items.AddRange(pi.cbHistXParItems);
            }
            cbXParams.EndUpdate();
            cbYParams.EndUpdate();
            cbHistXPar.EndUpdate();
        }
        /// <summary>
        /// Returns true without assigning when the index is already selected, so no
        /// SelectedIndexChanged fires; returns false and changes nothing for an index outside the
        /// items. With 3 items, index 4 gives false, and index -1 gives true only if nothing is
        /// selected, otherwise false.
        /// </summary>
        private bool Do_cb_Select(ComboBox cb, int index)
        {
            if (cb.SelectedIndex == index) return true;
            if (index < 0 || index >= cb.Items.Count) return false;
            cb.SelectedIndex = index;
            return true;
        }
        /// <summary>
        /// Turns a parameter's array index into a combo position through cbFindParamByArrIndex; a
        /// negative result means the parameter is not listed and yields false.
        /// </summary>
        private bool Do_cb_SelectByArrIndex(ComboBox cb, int arrParamIndex)
        {
            int newIndex = cbFindParamByArrIndex(cb, arrParamIndex);
            if (newIndex < 0) return false;
            return this.Do_cb_Select(cb, newIndex);
        }
        /// <summary>
        /// Выбрать на текущей панели контрола оси X параметр со aParamIndex.
        /// </summary>
        public bool Do_cbXParams_Select(int index)
        {
            return this.Do_cb_Select(this.cbXParams, index);
        }
        /// <summary>
        /// Выбрать на текущей панели контрола оси Y параметр со aParamIndex.
        /// </summary>
        public bool Do_cbYParams_Select(int index)
        {
            return this.Do_cb_Select(this.cbYParams, index);
        }
        /// <summary>
        /// Выбрать на текущей панели контрола оси X гистограммы параметр со aParamIndex.
        /// </summary>
        public bool Do_cbHistXPar_Select(int index)
        {
            return this.Do_cb_Select(this.cbHistXPar, index);
        }
        /// <summary>
        /// Выбрать на текущей панели контрола оси X параметр со aParamIndex.
        /// </summary>
        public bool cbXParamsSelectByArrIndex(int arrParamIndex)
        {
            // These variants take the parameter's array index rather than its position in the
            // combo, which can differ when only some parameters are listed.
            return this.Do_cb_SelectByArrIndex(this.cbXParams, arrParamIndex);
        }
        /// <summary>
        /// Выбрать на текущей панели контрола оси Y параметр со aParamIndex.
        /// </summary>
        public bool cbYParamsSelectByArrIndex(int arrParamIndex)
        {
            return this.Do_cb_SelectByArrIndex(this.cbYParams, arrParamIndex);
        }
        /// <summary>
        /// Выбрать на текущей панели контрола оси X гистограммы параметр со aParamIndex.
        /// </summary>
        public bool cbHistXParSelectByArrIndex(int arrParamIndex)
        {
            return this.Do_cb_SelectByArrIndex(this.cbHistXPar, arrParamIndex);
        }

        /// <summary>
        /// выставить цвет и шрифт колонок taskInfo.Params
        /// </summary>
        protected void SetPredefinedColInfo(nmProjInfoCls projInfo, ref object[] paramArr, Font baseFont)
        {
            // Task projects color by dependent, constraint and objective membership; other
            // projects color by model inputs and outputs.
            if (IsTask)
            {
                SetPredefinedColInfo_Task(projInfo, ref paramArr, baseFont);
                return;
            }
            SetPredefinedColInfo_Parametric(projInfo, ref paramArr, baseFont);
        }
        /// <summary>
        /// выставить цвет и шрифт колонок taskInfo.Params
        /// </summary>
        protected void SetPredefinedColInfo_Task(nmProjInfoCls projInfo, ref object[] paramArr, Font baseFont)
        {
            // With no project info the array is left as it is, so entries keep their existing Font
            // and ForeColor; an entry whose Font was never set is then logged, not drawn, by
            // comboBox_DrawItem.
            if (projInfo == null) return;

            // Исходные данные
            nmCollection SourceData1, SourceData2AsObj, DependentData, ConstraintData;
            // Splits the project's parameters into four name collections; this method checks names
            // against DependentData, ConstraintData and SourceData2AsObj.
            nmProjInfoCls.GetSortedParams(projInfo, out SourceData1, out SourceData2AsObj, out DependentData, out ConstraintData);
            // заменить шрифт параметров
            for (int i = 0; i < paramArr.Length; i++)
            {
                // Every element must be a GraphParam or the cast throws; it is written back at the
                // end of the loop so the changes persist whether GraphParam is a class or a
                // struct.
                GraphParam curParam = (GraphParam)paramArr[i];
                curParam.Font = baseFont;
                // слева задачи (независимые)
                bool is_ind = false;
                // Names are compared with string ==, which is ordinal and case-sensitive; a match
                // makes the entry bold black and marks it as is_ind.
                foreach (string strIndParam in DependentData)
                {
                    if (curParam.Name == strIndParam)
                    {
                        Font newFont = new Font(baseFont.FontFamily, baseFont.Size, FontStyle.Bold);
                        curParam.Font = newFont;
                        curParam.ForeColor = Color.Black;
                        is_ind = true;
                        break;
                    }
                }
                // The font was just set to baseFont, so this branch runs only when baseFont is
                // itself bold, giving non-dependent entries a regular font.
                if (!is_ind && curParam.Font.Bold)
                {
                    Font newFont = new Font(baseFont.FontFamily, baseFont.Size, FontStyle.Regular);
                    curParam.Font = newFont;
                }
                // параметр-ограничение
                bool is_constr = false;
                foreach (string strIndParam in ConstraintData)
                {
                    if (curParam.Name == strIndParam)
                    {
                        // A name already marked is_ind leaves the constraint loop without being
                        // marked as a constraint.
                        if (is_ind) break; // параметры не могут быть одновременно и независимые и функции
                        Font newFont = new Font(baseFont.FontFamily, baseFont.Size, FontStyle.Regular);
                        curParam.Font = newFont;
                        curParam.ForeColor = iosoColor.ForeParamConstraint;
                        is_constr = true;
                        break;
                    }
                }
                bool is_obj = false;
                foreach (string strObjParam in SourceData2AsObj)
                {
                    if (curParam.Name == strObjParam)
                    {
                        is_obj = true;
                        break;
                    }
                }
                //функции, за исключением параметров-ограничений голубые, остальное - черное
                if (!is_constr && is_ind) curParam.ForeColor = iosoColor.ForeParamObjective;
                if (!is_constr && !is_ind) curParam.ForeColor = Color.Black;
                //целевые параметры - зеленые
                if (is_obj) curParam.ForeColor = iosoColor.ForeParamIndependent;

                paramArr[i] = curParam;
            }
        }
        /// <summary>
        /// выставить цвет и шрифт колонок projInfo/check_tol
        /// </summary>
        protected void SetPredefinedColInfo_Parametric(nmProjInfoCls projInfo, ref object[] paramArr, Font baseFont)
        {
            // The two GetParams calls differ only in which boolean flags are set, giving two name
            // lists; each entry starts in baseFont and black before the checks.
            if (projInfo == null) return;
            nmFileParamInfoCln modPars = nmProjInfoHelper.GetParams(projInfo, true, false, false, false, null, false);
            nmFileParamInfoCln modOuts = nmProjInfoHelper.GetParams(projInfo, false, false, true, false, null, false);

            for (int i = 0; i < paramArr.Length; i++)
            {
                GraphParam curParam = (GraphParam)paramArr[i];
                curParam.Font = baseFont;
                curParam.ForeColor = Color.Black;

                foreach (nmFileParamInfo info in modPars)
                {
                    if (curParam.Name == info.Name)
                    {
                        curParam.ForeColor = iosoColor.ForeParamIndependent;
                        break;
                    }
                }

                // The output list is checked second, so a name present in both lists ends up with
                // ForeParamObjective.
                foreach (nmFileParamInfo info in modOuts)
                {
                    if (curParam.Name == info.Name)
                    {
                        curParam.ForeColor = iosoColor.ForeParamObjective;
                        break;
                    }
                }
                paramArr[i] = curParam;
            }
        }
        /// <summary>
        /// Устанавливает содержимое Graph_Matrix_rcParameters и Graph_Matrix_parameters
        /// </summary>
        public void SelectedSetMatrixPlot(int[] arriMatrixParamIndexes, object[] arrMatrixParamNames)
        {
            // The axis name and value boxes are cleared first so that text from the previous
            // matrix does not stay on screen; GraphCurrent must be non-null here, as it is used
            // directly.
            tbAxisX.Text = "";
            tbAxisY.Text = "";
            tbAxisXVal.Text = "";
            tbAxisYVal.Text = "";
            GraphCurrent.UpdateMatrixParams(arriMatrixParamIndexes, arrMatrixParamNames);
            // Builds the parameter caption, though pbRepaintMatrixGraph_ResetEnabled may then
            // replace it with the graph's own string.
            this.SelectedUpdateMatrixGUI(arrMatrixParamNames);
        }
        /// <summary>
        /// Each Selected* setter updates its control and then the graph; with no selected graph
        /// both are left as they were.
        /// </summary>
        public void SelectedSetRowNumber(string sRowNumberText)
        {
            if (GraphCurrent == null) return;
            tbRowNum.Text = sRowNumberText;
            GraphCurrent.SetRowNumber(sRowNumberText);
        }
        public void SelectedSetSortingColName(string sName)
        {
            if (GraphCurrent == null) return;
            lblSortColName.Text = sName;
            GraphCurrent.SetSortingColName(sName);
        }
        public void SelectedSetSortDirection(string sDirection)
        {
            if (GraphCurrent == null) return;
            lblSortDir.Text = sDirection;
            GraphCurrent.SetSortDirection(sDirection);
        }
        /// <summary>
        /// Enables or disables the previous-row button on the panel and tells the graph the same
        /// state.
        /// </summary>
        public void SelectedSetEnabledPrev(bool bEnabled)
        {
            if (GraphCurrent == null) return;
            pbPrev.Enabled = bEnabled;
            GraphCurrent.SetEnabledPrev(bEnabled);
        }
        public void SelectedSetEnabledNext(bool bEnabled)
        {
            if (GraphCurrent == null) return;
            pbNext.Enabled = bEnabled;
            GraphCurrent.SetEnabledNext(bEnabled);
        }
        /// <summary>
        /// Shows exactly one of the six mode panels for each listed draw type and hides the rest; a
        /// draw type not listed leaves panel visibility as it was.
        /// </summary>
        public void ShowPanelOnGraphModeChanging()
        {
            if (GraphCurrent == null) return;
            switch (GraphCurrent.CurDrawType)
            {
                case GraphType.Criterium:
                    pnlCritGUI.Show();
                    pnlHistgrmGRUI.Hide();
                    pnlMtrxGRUI.Hide();
                    pnlParamGrUI.Hide();
                    pnlPictureGUI.Hide();
                    pnlRadarGUI.Hide();
                    break;
                case GraphType.Histogram:
                    pnlCritGUI.Hide();
                    pnlHistgrmGRUI.Show();
                    pnlMtrxGRUI.Hide();
                    pnlParamGrUI.Hide();
                    pnlPictureGUI.Hide();
                    pnlRadarGUI.Hide();
                    break;
                case GraphType.Grid_Matrix:
                    pnlCritGUI.Hide();
                    pnlHistgrmGRUI.Hide();
                    pnlMtrxGRUI.Show();
                    pnlParamGrUI.Hide();
                    pnlPictureGUI.Hide();
                    pnlRadarGUI.Hide();
                    break;
                case GraphType.Grid_Params:
                    pnlCritGUI.Hide();
                    pnlHistgrmGRUI.Hide();
                    pnlMtrxGRUI.Hide();
                    pnlParamGrUI.Show();
                    pnlPictureGUI.Hide();
                    pnlRadarGUI.Hide();
                    break;
                case GraphType.Picture:
                    pnlCritGUI.Hide();
                    pnlHistgrmGRUI.Hide();
                    pnlMtrxGRUI.Hide();
                    pnlParamGrUI.Hide();
                    pnlRadarGUI.Hide();
                    pnlPictureGUI.Show();
                    break;
                case GraphType.Radar:
                    pnlCritGUI.Hide();
                    pnlHistgrmGRUI.Hide();
                    pnlMtrxGRUI.Hide();
                    pnlParamGrUI.Hide();
                    pnlRadarGUI.Show();
                    pnlPictureGUI.Hide();
                    break;
            }
        }
        /// <summary>
        /// This function sets tbParameters.Text value and updates the repaint button state
        /// </summary>
        /// <param name="arrMatrixParamNames"></param>
        private void SelectedUpdateMatrixGUI(object[] arrMatrixParamNames)
        {
            // Appends each non-null name with a leading space, a comma between items and a full
            // stop after the last: names {"a", null, "b"} give the caption plus " a, b.". A null
            // or empty array gives the caption plus the not-found text.
            tbParameters.Text = nmMUISupport.nmGraphCtlParamCaption;
            if (arrMatrixParamNames == null || arrMatrixParamNames.GetLength(0) == 0)
            {
                tbParameters.Text += nmMUISupport.nmGraphCtlNotFound;
                this.pbRepaintMatrixGraph_ResetEnabled();
                return;
            }
            for (int i = 0; i < arrMatrixParamNames.Length; i++)
            {
                if (arrMatrixParamNames[i] != null)
                {
                    tbParameters.Text += " " + arrMatrixParamNames[i]?.ToString();
                    if (i + 1 < arrMatrixParamNames.Length) tbParameters.Text += ",";
                    else tbParameters.Text += ".";
                }
            }
            // In matrix mode this call overwrites the text just built with GetMatrixParamsString
            // from the graph.
            this.pbRepaintMatrixGraph_ResetEnabled();
        }
        /// <summary>
        /// Controls whether or not painting button is enabled
        /// </summary>
        private void pbRepaintMatrixGraph_ResetEnabled()
        {
            // Outside matrix mode the button is disabled and the text is left alone; in matrix
            // mode the text comes from the graph and the button is enabled only if that text is
            // not blank and is not just the bare caption.
            if (GraphCurrent == null || GraphCurrent.CurDrawType != GraphType.Grid_Matrix)
            {
                pbRepaintMatrixGraph.Enabled = false;
                return;
            }
            tbParameters.Text = GraphCurrent.GetMatrixParamsString();
            this.pbRepaintMatrixGraph.Enabled = !string.IsNullOrWhiteSpace(this.tbParameters.Text) && this.tbParameters.Text != nmMUISupport.nmGraphCtlParamCaption;
        }
        /// <summary>
        /// Инициализация на указанной панели элементов управления.
        /// </summary>
        public void UpdateCurrentSettings()
        {
            // Requires a selected graph, since GraphCurrent is used directly; it copies the
            // graph's m_GraphSettings into the controls.
            nmGraphSettings settings = GraphCurrent.m_GraphSettings;
            this.cbRadarMarker.Checked = this.chBoxDrawLabel.Checked = settings.Graph1._bDrawLabel;
            // A NaN label position is shown as an empty box; other values use double.ToString in
            // the current culture.
            tbLabelXValue.Text = double.IsNaN(settings.Graph1._dLabelX) ? "" : settings.Graph1._dLabelX.ToString();
            tbLabelYValue.Text = double.IsNaN(settings.Graph1._dLabelY) ? "" : settings.Graph1._dLabelY.ToString();
            chbHistrAutoRedraw.Checked = settings.bHistAutoRedraw;
            chbXYAutoRedraw.Checked = settings.bXYAutoRedraw;

            nmGraphCtl.SetComboParams(cbXParams, settings.m_iCurXParamSelectedIndex);
            nmGraphCtl.SetComboParams(cbYParams, settings.m_iCurYParamSelectedIndex);
            nmGraphCtl.SetComboParams(cbHistXPar, settings.m_iCurHistXParamsSelectedIndex);

            // These writes are outside the bUpdateCurrentSettings guard, so when a value changes
            // its handler runs, calls the graph with the same value and raises SettingChanged.
            rbShowAll.Checked = !settings.m_bUseFilters;
            rbShowFiltered.Checked = settings.m_bUseFilters;

            rbPercent.Checked = settings.bHistPercent;
            try
            {
                // The flag is set inside try so that finally clears it even if a later assignment
                // throws.
                bUpdateCurrentSettings = true;
                if (settings.use_radar_abs_value)
                {
                    rbRadarAbs.Checked = true;
                }
                else
                {
                    rbRadarRelative.Checked = true;
                }
                if (settings.use_radar_area_draw)
                {
                    rbRadarDataPolygon.Checked = true;
                }
                else
                {
                    rbRadarDataLine.Checked = true;
                }
                if (settings.use_radar_circle_mode)
                {
                    rbRadarAreaCircle.Checked = true;
                }
                else
                {
                    rbRadarAreaPolygon.Checked = true;
                }
                chbRadarShowPareto.Checked = settings.show_pareto;
                chbRadarShowValueLabels.Checked = settings.show_radar_values;
                chbRadarUseInversion.Checked = settings.use_radar_inversion;
                // The refresh button is disabled first and enabled again only for the Current
                // source.
                pbReqCurrentRefresh.Enabled = false;
                switch (settings.RequirementSource)
                {
                    case RadarRequirementSource.Default:
                        rbReqDefault.Checked = true;
                        break;
                    case RadarRequirementSource.Current:
                        if (!rbReqCurrent.Checked)
                        {
                            rbReqCurrent.Checked = true;
                        }
                        pbReqCurrentRefresh.Enabled = true;
                        break;
                    case RadarRequirementSource.Mark:
                        rbReqMark.Checked = true;
                        break;
                    case RadarRequirementSource.User:
                        rbReqUser.Checked = true;
                        break;
                    case RadarRequirementSource.PLM:
                        rbReqPLM.Checked = true;
                        break;
                }
                cbManualScale.Checked = settings.use_manual_scale;
                // The decimal cast throws OverflowException for NaN or infinite values, and
                // NumericUpDown throws if a value is outside its Minimum to Maximum range; finally
                // still clears the flag, but the rest of the method is skipped.
                nudMin.Value = (decimal)settings.manual_min;
                nudMax.Value = (decimal)settings.manual_max;
                nudMin.Enabled = nudMax.Enabled = cbManualScale.Checked;
            }
            finally
            {
                bUpdateCurrentSettings = false;
            }
            // The Pareto range controls and their delimiter are shown only for the
            // ParetoFilteredMarked data set type.
            bool showParetoRange = (nmGraphDataSetType.ParetoFilteredMarked == settings.DataSetType);
            pnlSettingsPointsDelimiter.Visible = pnlSettingsPointsParetoRange.Visible = showParetoRange;
            if (Vertical)
            {
                // Example: widths 120, 4 and 120 give 244 with the Pareto range shown and 120
                // without it; the horizontal case below also adds the caption height.
                pnlSettingsPoints.Width =
                    showParetoRange ?
                    pnlSettingsPointsFilteredRange.Width + pnlSettingsPointsDelimiter.Width + pnlSettingsPointsParetoRange.Width :
                    pnlSettingsPointsFilteredRange.Width;
            }
            else
            {
                pnlSettingsPoints.Height =
                    showParetoRange ?
                    pnlSettingsPointsFilteredRange.Height + pnlSettingsPointsDelimiter.Height + pnlSettingsPointsParetoRange.Height + lblCaptionPoints.Height :
                    pnlSettingsPointsFilteredRange.Height + lblCaptionPoints.Height
                    ;
            }
            // Each button is assigned only when it differs from the setting, to avoid extra
            // CheckedChanged events; the two checks together leave exactly one of them matching
            // bXYParetoRangeOnly.
            if (rbXYShowRangeParetoOnly.Checked != settings.bXYParetoRangeOnly)
            {
                rbXYShowRangeParetoOnly.Checked = settings.bXYParetoRangeOnly;
            }
            if (rbXYShowRangeAll.Checked == settings.bXYParetoRangeOnly)
            {
                rbXYShowRangeAll.Checked = !settings.bXYParetoRangeOnly;
            }
            // Runs last so that the repaint button and the visible mode panel reflect the settings
            // just loaded.
            this.pbRepaintMatrixGraph_ResetEnabled();
            this.ShowPanelOnGraphModeChanging();
        }

        /// <summary>
        /// Расширяет графики параметрами на панели управления. Параметры не сохраняются.
        /// Перегрузка. Только для графиков.
        //  (!) вызывается, когда один из компонентов изменился.
        /// </summary>
        public void InitParams(GraphParam[] visibleParamList)
        {
            // Hands the three combos and the visible parameters to the static
            // nmGraphCtl.InitParams, which fills them.
            nmGraphCtl.InitParams(this.cbXParams, this.cbYParams, this.cbHistXPar, visibleParamList);
        }
        /// <summary>
        /// Устанавливает текст тбификации осей на панели UnionCtl.
        /// </summary>
        public void SetMatrixAxisXY(int paramIndexX, int paramIndexY, bool bIsXYGrph)
        {
            // For a non-XY graph all four axis boxes are cleared; otherwise only the names are set
            // and the value boxes keep their text.
            if (!bIsXYGrph)
            {
                tbAxisX.Text = "";
                tbAxisY.Text = "";
                tbAxisXVal.Text = "";
                tbAxisYVal.Text = "";
                return;
            }
            tbAxisX.Text = GraphCurrent.ParamNameByIndex(paramIndexX);
            tbAxisY.Text = GraphCurrent.ParamNameByIndex(paramIndexY);
        }
        public void SetMatrixAxisXYVals(double iXVal, double iYVal, int iXAxis, int iYAxis, bool bShowXY)
        {
            if (bShowXY)
            {

                // Each axis index is checked against the format array; a missing array, an index
                // out of range or a null entry gives an empty format. With 3 formats and iXAxis 5,
                // X is formatted with "".
                string[] arrFmt = GraphCurrent.FormatsArr;
                string sFmt = (arrFmt != null && arrFmt.Length > iXAxis && iXAxis >= 0) && (arrFmt[iXAxis] != null) ? arrFmt[iXAxis] : "";
                // The localized abnormal-point text is passed to nmMathHelper.Format as its third
                // argument.
                tbAxisXVal.Text = nmShared.nmMathHelper.Format(iXVal, sFmt, nmMUISupport.nmSharedConstcsAbnormalPoint);
                sFmt = (arrFmt != null && arrFmt.Length > iYAxis && iYAxis >= 0) && (arrFmt[iYAxis] != null) ? arrFmt[iYAxis] : "";
                tbAxisYVal.Text = nmShared.nmMathHelper.Format(iYVal, sFmt, nmMUISupport.nmSharedConstcsAbnormalPoint);
            }
            else
            {
                tbAxisXVal.Text = "";
                tbAxisYVal.Text = "";
            }
        }
        /// <summary>
        /// Устанавливает текст метв на панели UnionCtl.
        /// </summary>
        public void UpdateUserLabel()
        {
            // The label boxes are filled before the guard is set, so a reentrant call returns
            // without rebuilding the list.
            if (_UpdateUserLabel) return;

            tbLabelXValue.Text = GraphCurrent.LabelXValue;
            tbLabelYValue.Text = GraphCurrent.LabelYValue;
            try
            {
                _UpdateUserLabel = true;
                lbPicturesList.BeginUpdate();
                lbPicturesList.Items.Clear();
                lbPicturesList.ClearSelected();
                // The null-conditional chain yields null when the graph has no settings or no
                // picture, and that is treated as no picture chosen.
                string destination = GraphCurrent.m_GraphSettings?.GraphPicture?.PictureFile;
                // Without a picture file the selection labels are cleared; the method returns only
                // when there is no active project, otherwise it still fills the list. The return
                // happens inside try, so finally still calls EndUpdate and clears the guard.
                if (destination == null || nmProjInfoCls.ActiveProject == null)
                {
                    lblPictureFileSelected.Text = "";
                    lblFileName.Text = "";
                    if (nmProjInfoCls.ActiveProject == null) return;
                }
                // далее, если результаты можели есть - покажем
                foreach (nmModelInfo model in nmProjInfoCls.ActiveProject.Models)
                {
                    foreach (nmModelSafeFileInfo fileInfo in model.SafeFiles)
                    {
                        string s_file_ext = System.IO.Path.GetExtension(fileInfo.Destination);
                        string s_file_name = System.IO.Path.GetFileName(fileInfo.Destination);
                        int i = -1;
                        PictureListItem item = new PictureListItem
                        {
                            Destination = fileInfo.Destination,
                            Name = s_file_name + " (" + model.Name + ")",
                            ID = fileInfo.ID
                        };
                        i = lbPicturesList.Items.Add(item);
                        // Paths are compared ignoring case; on a match the entry is selected and
                        // SelectedIndexChanged is called directly, because the guard suppresses
                        // the list's own event. If several entries match, each one is sent to the
                        // graph and the last stays selected.
                        if (destination != null
                            && fileInfo.Destination != null
                            && fileInfo.Destination.Equals(destination, StringComparison.InvariantCultureIgnoreCase))
                        {
                            lblPictureFileSelected.Text = model.Name;
                            lblFileName.Text = s_file_name;
                            lbPicturesList.SelectedIndex = i;
                            this.SelectedIndexChanged();
                        }
                    }
                }
                // When nothing matched, the first entry is selected and sent to the graph, so a
                // non-empty list always ends with a selection.
                if (lbPicturesList.Items.Count > 0 && lbPicturesList.SelectedIndex < 0)
                {
                    lbPicturesList.SelectedIndex = 0;
                    this.SelectedIndexChanged();
                }
            }
            finally
            {
                // EndUpdate runs in finally to pair with BeginUpdate on every path, including the
                // early return.
                lbPicturesList.EndUpdate();
                _UpdateUserLabel = false;
            }
        }
        private void LbPicturesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_UpdateUserLabel) return;
            this.SelectedIndexChanged();
        }
        /// <summary>
        /// Sends the selected entry's destination and ID to the graph; the cast assumes the list
        /// holds PictureListItem values.
        /// </summary>
        private void SelectedIndexChanged()
        {
            if (GraphCurrent == null) return;
            PictureListItem curItem = (PictureListItem)lbPicturesList.SelectedItem;
            GraphCurrent.PictureChange(curItem.Destination, curItem.ID);
            this.RaiseSettingChanged(nameof(LbPicturesList_SelectedIndexChanged));
        }

        /// <summary>
        /// List entry for one saved file; ToString returns Name, which the ListBox shows as the
        /// entry's text.
        /// </summary>
        struct PictureListItem
        {
            public string Destination;
            public uint ID;
            public string Name;
            public override string ToString()
            {
                return this.Name;
            }
        }

        /// <summary>
        /// Read-only view of the detalization check box; changes to it are reported through
        /// MatrixDetalizationStateChanged.
        /// </summary>
        public bool MatrixDetalization
        {
            get
            {
                return chbxDetalization.Checked;
            }
        }
        /// <summary>
        /// Показать верхнюю рамку.
        /// </summary>
        public bool HideLeft3D
        {
            // The setter applies the new state at once through ResetHideLeft3D; before the host
            // has loaded, only the flag is stored and the Load handler applies it later.
            get { return _hideLeft3D; }
            set
            {
                _hideLeft3D = value;
                this.ResetHideLeft3D();
            }
        }
        /// <summary>
        /// Должен быть TRUE,
        /// </summary>
        private void ResetHideLeft3D()
        {
            // Until Load has fired the host may not be laid out, so nothing is created and the
            // stored flag waits for the Load handler.
            if (!this._loaded) return;
            if (_hideLeft3D)
            {
                // Each panel is created only once, added to the host and brought to the front so
                // that it draws over the controls under it; color and position are then set.
                if (pnlHideLeft3D_top == null)
                {
                    pnlHideLeft3D_top = new Panel();
                    pnlHideLeft3D_top.Name = "pnlHideLeft3D_top";
                    userControl.Controls.Add(pnlHideLeft3D_top);
                    pnlHideLeft3D_top.BringToFront();
                }
                if (pnlHideLeft3D_bottom == null)
                {
                    pnlHideLeft3D_bottom = new Panel();
                    pnlHideLeft3D_bottom.Name = "pnlHideLeft3D_bottom";
                    userControl.Controls.Add(pnlHideLeft3D_bottom);
                    pnlHideLeft3D_bottom.BringToFront();
                }
                this.pnlHideLeft3DResetColor();
                this.pnlHideLeft3DMove();
            }
            else
            {
                // Turning the option off removes and disposes both panels and sets the fields to
                // null, so turning it on again creates new ones.
                if (pnlHideLeft3D_top != null)
                {
                    userControl.Controls.Remove(pnlHideLeft3D_top);
                    pnlHideLeft3D_top.Dispose();
                    pnlHideLeft3D_top = null;
                }
                if (pnlHideLeft3D_bottom != null)
                {
                    userControl.Controls.Remove(pnlHideLeft3D_bottom);
                    pnlHideLeft3D_bottom.Dispose();
                    pnlHideLeft3D_bottom = null;
                }
            }
        }

        private void iosoGraphUnionSettingsPanelH_Load(object sender, EventArgs e)
        {
            this._loaded = true;
            this.ResetHideLeft3D();
        }
        private void iosoGraphUnionSettingsPanelH_Resize(object sender, EventArgs e)
        {
            this.pnlHideLeft3DMove();
        }

        private void pnlHideLeft3DResetColor()
        {
            if (pnlHideLeft3D_bottom == null || pnlHideLeft3D_top == null) return;
            // The bottom strip takes pnlUI's color; the top strip takes the axis caption color in
            // Grid_Params mode and pnlUI's color otherwise. It is called only from
            // ResetHideLeft3D, so the top color follows the draw type at that moment.
            pnlHideLeft3D_bottom.BackColor = pnlUI.BackColor;
            pnlHideLeft3D_top.BackColor = (GraphCurrent != null && GraphCurrent.CurDrawType == GraphType.Grid_Params) ?
                lblCaptionAxises.BackColor : pnlUI.BackColor;
        }
        private void pnlHideLeft3DMove()
        {
            if (pnlHideLeft3D_bottom == null || pnlHideLeft3D_top == null) return;
            // Example: pnlUI.Top 10, pnlUI.Height 200 and a caption height of 20 give a 4 by 20
            // top strip at (0, 12) and a 4 by 176 bottom strip at (0, 32), which ends 2 pixels
            // above the bottom of pnlUI.
            pnlHideLeft3D_top.Location = new Point(0, this.pnlUI.Top + 2);
            pnlHideLeft3D_top.Size = new Size(4, lblCaptionAxises.Height);
            pnlHideLeft3D_bottom.Location = new Point(0, pnlHideLeft3D_top.Top + pnlHideLeft3D_top.Height);
            pnlHideLeft3D_bottom.Size = new Size(pnlHideLeft3D_top.Width, pnlUI.Height - pnlHideLeft3D_top.Height - 2 - 2);
        }
        /// <summary>
        /// выбрали параметр оси X гистограммы
        /// </summary>
        private void cbHistXPar_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Forwards the combo position, which can be -1 when nothing is selected.
            if (GraphCurrent == null) return;
            GraphCurrent.Do_cbHistXPar_Select(cbHistXPar.SelectedIndex);
            this.RaiseSettingChanged(nameof(cbHistXPar_SelectedIndexChanged));
        }
        /// <summary>
        /// смена опции
        /// </summary>
        private void rbNumberPnt_CheckedChanged(object sender, EventArgs e)
        {
            // rbNumberPnt and rbPercent each have their own handler, so one switch calls the graph
            // twice, once with true and once with false, and raises SettingChanged twice.
            if (GraphCurrent == null) return;
            GraphCurrent.Do_rbNumberPnt_Check(rbNumberPnt.Checked);
            this.RaiseSettingChanged(nameof(rbNumberPnt_CheckedChanged));
        }
        /// <summary>
        /// смена опции
        /// </summary>
        private void rbPercent_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            GraphCurrent.Do_rbPercent_Check(rbPercent.Checked);
            this.RaiseSettingChanged(nameof(rbPercent_CheckedChanged));
        }
        /// <summary>
        /// перерисовать график гистограммы
        /// </summary>
        private void pbHistrApl_Click(object sender, EventArgs e)
        {
            // Tells the graph to redraw its histogram with the current settings.
            if (GraphCurrent == null) return;
            GraphCurrent.Do_pbHistrApl_Click();
            this.RaiseSettingChanged(nameof(pbHistrApl_Click));
        }
        /// <summary>
        /// выбрали параметр оси Y.
        /// </summary>
        private void cbYParams_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The left axis label takes the color of the chosen entry before the graph switches
            // parameter; this handler raises no SettingChanged.
            if (GraphCurrent == null) return;
            if (cbYParams.SelectedItem != null)
            {
                GraphParam gItem = (GraphParam)cbYParams.SelectedItem;
                GraphCurrent.m_GraphSettings.Graph1.Axises.nmaLeft.Label.Color = gItem.ForeColor;
            }
            GraphCurrent.Do_cbYParams_Select(cbYParams.SelectedIndex);
        }
        /// <summary>
        /// выбор логарифмического режима для параметров осей X и Y.
        /// </summary>
        private void rbLin_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            // Any sender other than rbLinX is treated as the Y button.
            RadioButton rbCurrent = (RadioButton)sender;
            if (rbCurrent == rbLinX) GraphCurrent.Do_rbLinX_Check(rbCurrent.Checked);
            else GraphCurrent.Do_rbLinY_Check(rbCurrent.Checked);
            this.RaiseSettingChanged(nameof(rbLin_CheckedChanged));
        }
        /// <summary>
        /// выбрали параметр оси X.
        /// </summary>
        private void cbXParams_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            try
            {
                // The bottom axis label takes the color of the chosen entry before the graph
                // switches its X parameter.
                if (cbXParams.SelectedItem != null)
                {
                    GraphParam gItem = (GraphParam)cbXParams.SelectedItem;
                    GraphCurrent.m_GraphSettings.Graph1.Axises.nmaBottom.Label.Color = gItem.ForeColor;
                }
                GraphCurrent.Do_cbXParams_Select(cbXParams.SelectedIndex);
                this.RaiseSettingChanged(nameof(cbXParams_SelectedIndexChanged));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Radar: Default, Marked or Current.
        /// </summary>
        private void cbRadarReqSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the buttons checked by UpdateCurrentSettings and the event of the button
            // being cleared, so each switch makes one graph call; the refresh button is enabled
            // only for the Current source.
            if (bUpdateCurrentSettings) return;
            if (GraphCurrent == null) return;
            RadioButton rb = (RadioButton)sender;
            if (!rb.Checked) return;
            pbReqCurrentRefresh.Enabled = false;
            if (rb == this.rbReqDefault)
            {
                GraphCurrent.Do_RadarSourceChange(RadarRequirementSource.Default);
            }
            if (rb == this.rbReqCurrent)
            {
                GraphCurrent.Do_RadarSourceChange(RadarRequirementSource.Current);
                pbReqCurrentRefresh.Enabled = true;
            }
            if (rb == this.rbReqMark)
            {
                GraphCurrent.Do_RadarSourceChange(RadarRequirementSource.Mark);
            }
            if (rb == this.rbReqUser)
            {
                GraphCurrent.Do_RadarSourceChange(RadarRequirementSource.User);
            }
            if (rb == this.rbReqPLM)
            {
                GraphCurrent.Do_RadarSourceChange(RadarRequirementSource.PLM);
            }
            this.RaiseSettingChanged(nameof(cbRadarReqSource_SelectedIndexChanged));
        }
        /// <summary>
        /// смена опции
        /// </summary>
        private void rbShowAll_CheckedChanged(object sender, EventArgs e)
        {
            // The graph gets both the checked and the cleared state, but SettingChanged is raised
            // only for the button that became checked, so one switch gives one event.
            if (GraphCurrent == null) return;
            GraphCurrent.Do_rbShowAll_Check(rbShowAll.Checked);
            if (rbShowAll.Checked) this.RaiseSettingChanged(nameof(rbShowAll_CheckedChanged));
        }

        /// <summary>
        /// смена опции
        /// </summary>
        private void rbShowFiltered_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            GraphCurrent.Do_rbShowFiltered_Check(rbShowFiltered.Checked);
            if (rbShowFiltered.Checked) this.RaiseSettingChanged(nameof(rbShowFiltered_CheckedChanged));
        }
        /// <summary>
        /// Radar: Circle or Polygon.
        /// </summary>
        private void rbRadarArea_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            // The value is chosen by which button sent the event, not by its Checked state, and
            // the handler runs for both buttons of the pair.
            if ((RadioButton)sender == this.rbRadarAreaCircle)
            {
                GraphCurrent.Do_rbadarCircle_Check(true);
            }
            else
            {
                GraphCurrent.Do_rbadarCircle_Check(false);
            }
            this.RaiseSettingChanged(nameof(rbRadarArea_CheckedChanged));
        }
        /// <summary>
        /// Radar: Values mode.
        /// </summary>
        private void rbRadarValuesMode_CheckedChanged(object sender, EventArgs e)
        {
            // As with the area mode, the value depends on the sender: true for rbRadarAbs, false
            // for rbRadarRelative.
            if (GraphCurrent == null) return;
            if ((RadioButton)sender == this.rbRadarAbs)
            {
                GraphCurrent.Do_rbadarValues_Check(true);
            }
            else
            {
                GraphCurrent.Do_rbadarValues_Check(false);
            }
            this.RaiseSettingChanged(nameof(rbRadarArea_CheckedChanged));
        }
        /// <summary>
        /// Line or Polygon
        /// </summary>
        private void rbRadarDataDraw_CheckedChanged(object sender, EventArgs e)
        {
            // The cleared button is ignored, so only the newly checked one reaches the graph: Line
            // sends false and Polygon sends true.
            if (GraphCurrent == null) return;
            RadioButton rb = (RadioButton)sender;
            if (!rb.Checked) return;
            if (rb == this.rbRadarDataLine)
            {
                GraphCurrent.Do_rbadarDataDraw_Check(false);
            }
            else
            {
                GraphCurrent.Do_rbadarDataDraw_Check(true);
            }
            this.RaiseSettingChanged(nameof(rbRadarArea_CheckedChanged));
        }
        /// <summary>
        /// смена числа выводимых на график маркеров предельных значений
        /// </summary>
        private void pbMarkerValues_Click(object sender, EventArgs e)
        {
            // Also runs for pbRadarMarkerValue, so both buttons make the same graph call.
            if (GraphCurrent == null) return;
            GraphCurrent.Do_pbMarkerValues_Click();
            this.RaiseSettingChanged(nameof(pbMarkerValues_Click));
        }
        /// <summary>
        /// Настройки Radar
        /// </summary>
        private void pbRadarSettings_Click(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;

            // Opens the graph's radar settings; SettingChanged is raised with the picture-file
            // name.
            GraphCurrent.Do_pbRadarSettings_Click();
            this.RaiseSettingChanged(nameof(pbPictureFile_Click));
        }
        /// <summary>
        /// файл с рисунком
        /// </summary>
        private void pbPictureFile_Click(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;

            // Passes false to the graph's picture-file action.
            GraphCurrent.Do_pbPictureFile_Click(false);
            this.RaiseSettingChanged(nameof(pbPictureFile_Click));
        }
        /// <summary>
        /// Обработка события - при нажатини кнопки меняем параметры оси X и Y.
        /// </summary>
        private void pbExchangeXY_Click(object sender, EventArgs e)
        {
            // Redraw is turned off and the zoom reset before the swap, so the two combo changes do
            // not each draw the graph. Example: X at 2 and Y at 5 become X at 5 and Y at 2, and
            // each selection fires that combo's handler. Equal or unset indexes return early with
            // redraw restored and no SettingChanged.
            if (GraphCurrent == null) return;
            GraphCurrent.SetRedraw(false);
            try
            {
                GraphCurrent.ZoomReset();
                int indexX = cbXParams.SelectedIndex;
                int indexY = cbYParams.SelectedIndex;
                if (indexX == indexY || indexX < 0 || indexY < 0)
                {
                    GraphCurrent.SetRedraw(true);
                    return;
                }
                this.Do_cb_Select(this.cbXParams, indexY);
                this.Do_cb_Select(this.cbYParams, indexX);
            }
            catch (Exception)
            {
            }
            // Redraw is restored after the try block as well, so it comes back on even after a
            // caught exception.
            GraphCurrent.SetRedraw(true);
            this.RaiseSettingChanged(nameof(pbExchangeXY_Click));
        }
        /// <summary>
        /// реализует обновление текущего требования
        /// </summary>
        private void pbReqCurrentRefresh_Click(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            // Sends the Current source again, so the graph rebuilds its requirement values from
            // the current state.
            GraphCurrent.Do_RadarSourceChange(RadarRequirementSource.Current);
            this.RaiseSettingChanged(nameof(pbMarkerValues_Click));
        }
        /// <summary>
        /// смена опции
        /// </summary>
        bool _chBoxDrawLabel_CheckedChanged = false;
        private void chBoxDrawLabel_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            try
            {
                if (_chBoxDrawLabel_CheckedChanged) return;
                _chBoxDrawLabel_CheckedChanged = true;
                CheckBox cb = (CheckBox)sender;
                // Example: the user checks chBoxDrawLabel, cbRadarMarker is set to match, its
                // event stops at the guard, and the graph gets a single call with true.
                if (cb == chBoxDrawLabel) cbRadarMarker.Checked = chBoxDrawLabel.Checked;
                else chBoxDrawLabel.Checked = cbRadarMarker.Checked;
                GraphCurrent.Do_chBoxDrawLabel_Check(cb.Checked);
                this.RaiseSettingChanged(nameof(chBoxDrawLabel_CheckedChanged));
            }
            finally
            {
                _chBoxDrawLabel_CheckedChanged = false;
            }
        }

        /// <summary>
        /// смена опции
        /// </summary>
        private void chbXYAutoRedraw_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the XY auto-redraw option in the graph; rbXYShowDiapazon_CheckedChanged reads
            // the check box to decide whether to redraw.
            if (GraphCurrent == null) return;
            GraphCurrent.Do_chbXYAutoRedraw_Check(chbXYAutoRedraw.Checked);
            this.RaiseSettingChanged(nameof(chbXYAutoRedraw_CheckedChanged));
        }
        /// <summary>
        /// смена опции
        /// </summary>
        private void chbHistrAutoRedraw_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            // Stores the histogram auto-redraw option in the graph.
            GraphCurrent.Do_chbHistrAutoRedraw_Check(chbHistrAutoRedraw.Checked);
            this.RaiseSettingChanged(nameof(chbHistrAutoRedraw_CheckedChanged));
        }
        /// <summary>
        /// Radar: Inversion
        /// </summary>
        private void chbRadarUseInversion_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            // Passes the inversion option to the radar graph.
            GraphCurrent.Do_radarInverc_Check(chbRadarUseInversion.Checked);
            this.RaiseSettingChanged(nameof(chbRadarUseInversion_CheckedChanged));
        }
        /// <summary>
        /// Radar: Show value labels.
        /// </summary>
        private void chbRadarShowValueLabels_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            // Passes the value-label option to the radar graph.
            GraphCurrent.Do_radarShowLabels_Check(chbRadarShowValueLabels.Checked);
            this.RaiseSettingChanged(nameof(chbRadarUseInversion_CheckedChanged));
        }
        /// <summary>
        /// Radar: Show Pareto.
        /// </summary>
        private void chbRadarShowPareto_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            // Passes the Pareto display option to the radar graph.
            GraphCurrent.Do_radarShowPareto_Check(chbRadarShowPareto.Checked);
            this.RaiseSettingChanged(nameof(chbRadarShowPareto_CheckedChanged));
        }
        /// <summary>
        /// по нажатию кнопки перерисовывает XY-график
        /// </summary>
        private void pbXYPlotApl_Click(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            // Tells the graph to redraw its XY plot with the current settings.
            GraphCurrent.Do_pbXYPlotApl_Click();
            this.RaiseSettingChanged(nameof(pbXYPlotApl_Click));
        }
        /// <summary>
        /// Prev
        /// </summary>
        private void pbPrev_Click(object sender, EventArgs e)
        {
            // Previous and next only move the graph's row and raise no SettingChanged.
            if (GraphCurrent == null) return;
            GraphCurrent.Do_pbPrev_Click();
        }
        /// <summary>
        /// Next
        /// </summary>
        private void pbNext_Click(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            GraphCurrent.Do_pbNext_Click();
        }
        /// <summary>
        /// выбираем параметры, для которых будет построена матрица
        /// </summary>
        private void pbSelectParam_Click(object sender, EventArgs e)
        {
            if (GraphCurrent == null) return;
            // The graph returns the new parameter text; the enable check that follows may replace
            // it with the graph's matrix string.
            tbParameters.Text = GraphCurrent.Do_pbSelectParam_Click();
            pbRepaintMatrixGraph_ResetEnabled();
            this.RaiseSettingChanged(nameof(pbSelectParam_Click));
        }
        /// <summary>
        /// перерисовать матрицу графиков
        /// </summary>
        private void pbRepaintMatrixGraph_Click(object sender, EventArgs e)
        {
            // Tells the graph to redraw its matrix with the current parameter set.
            if (GraphCurrent == null) return;
            GraphCurrent.Do_pbRepaintMatrixGraph_Click();
            this.RaiseSettingChanged(nameof(pbRepaintMatrixGraph_Click));
        }
        /// <summary>
        /// смена опции
        /// </summary>
        private void rbXYShowDiapazon_CheckedChanged(object sender, EventArgs e)
        {
            // Applies only to the ParetoFilteredMarked data set type. The setting is stored only
            // when it differs, so the second event of a switch finds it equal and does not redraw
            // again; a redraw happens only with XY auto-redraw on. SettingChanged is raised for
            // every event that passes the type check.
            if (GraphCurrent == null || GraphCurrent.m_GraphSettings == null) return;
            if (nmGraphDataSetType.ParetoFilteredMarked != GraphCurrent.m_GraphSettings.DataSetType) return;
            bool val1 = rbXYShowRangeParetoOnly.Checked;
            if (GraphCurrent.m_GraphSettings.bXYParetoRangeOnly != val1)
            {
                GraphCurrent.m_GraphSettings.bXYParetoRangeOnly = val1;
                if (chbXYAutoRedraw.Checked) GraphCurrent.UpdatePlot();
            }
            this.RaiseSettingChanged(nameof(rbXYShowDiapazon_CheckedChanged));
        }

        #endregion mtds

        #region global event

        /// <summary>
        /// Raised after a user change has been passed to the graph, with a nameof string naming one
        /// of this class's handlers as its argument.
        /// </summary>
        public event nmEventHandlerSettingChanged SettingChanged;

        private void RaiseSettingChanged(string name)
        {
            // Checks for subscribers before invoking, since an event with no subscribers is null.
            if (SettingChanged != null) SettingChanged(this, name);
        }

        /// <summary>
        /// Raised from the detalization check box handler, even when no graph is selected.
        /// </summary>
        public event iosoEventHandlerMatrixDetalizationStateChanged MatrixDetalizationStateChanged;
        private void RaiseMatrixDetalizationStateChanged(bool newState)
        {
            if (MatrixDetalizationStateChanged != null) MatrixDetalizationStateChanged(this, newState);
        }

        #endregion global event

        #region

        private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Indexes outside the items, such as -1 for an empty box, are skipped; a selected
            // entry is drawn in white over the highlight, other entries in their own ForeColor. An
            // entry with no Font is logged rather than drawn, though the background and focus
            // rectangle are still painted.
            ComboBox cb = (ComboBox)sender;
            if ((e.Index < 0) || (e.Index >= cb.Items.Count)) return;
            GraphParam graphListItem = (GraphParam)cb.Items[e.Index];
            e.DrawBackground();

            if (graphListItem.Font == null)
            {
                nmShared.SharedLog.AddToLog(string.Format("ERROR! ASSERT! iosoGraphUnionSettingsPanelCore. Не установлен curParam.Font в comboBox_DrawItem для [{0}]!", cb));
            }
            else
            {
                using (SolidBrush b = new SolidBrush((e.State & DrawItemState.Selected) == DrawItemState.Selected ? Color.White : graphListItem.ForeColor))
                {
                    e.Graphics.DrawString(graphListItem.Name, graphListItem.Font, b, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
            }
            e.DrawFocusRectangle();
        }

        #endregion

        private void chbxDetalization_CheckedChanged(object sender, EventArgs e)
        {
            // Reports only the new state; the graph is not called here, and listeners read the
            // state or MatrixDetalization.
            this.RaiseMatrixDetalizationStateChanged(chbxDetalization.Checked);
        }
    }
}
