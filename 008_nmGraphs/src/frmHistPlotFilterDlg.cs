/*
 * Dialog for editing lower and upper filter bounds per parameter over a histogram. It works on a
 * copy of the filter settings, taken from a task when m_nmtiItem is set and from the project's
 * protocol filter otherwise. SetPrjInfo fills the parameter list and selects a row. The selection
 * handler saves the previous row into m_nmFps, redraws the histogram for the new parameter and
 * loads its bounds into the check boxes and text boxes. Bounds change by dragging the handles
 * under the plot, converted through the painter's WinX2Real, or by typing; typed values are
 * validated once m_BoundChanged marks them pending. Slider moves, toggles and Apply recount
 * passing points by briefly swapping m_nmFps into the stored filter, while OK and Apply write
 * m_nmFps back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using nmProjInfo;
using nmWinControls;
using nmGrid;

namespace nmGraphs
{
    public class frmHistPlotFilterDlg : nmForm
    {
        /// <summary>
        /// Тип действия с ползунком
        /// </summary>
        private enum SliderMoveMode
        {
            /// <summary>
            /// Which handle, if any, the left mouse button is dragging; set on MouseDown by
            /// GetSliderHit and reset to none on MouseUp or MouseLeave.
            /// </summary>
            none = 0,
            LowerSlider,
            UpperSlider,
        };

        /// <summary>
        /// Values 1 and 2 act as bit flags and Both equals their OR, which CheckVals tests with a
        /// bitwise AND; LowerChanged and UpperChanged also tell CheckUpperMoreLowerStatus which
        /// text box to focus on failure.
        /// </summary>
        private enum nmHistPlotFilterDlgBoundChanged
        {
            None = 0,     // 0000'0000
            LowerChanged, // 0000'0001
            UpperChanged, // 0000'0010
            Both          // 0000'0011
        };

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Handle width in pixels; the slider panel is widened by this amount on each side of the
        /// plot area so the lower handle can sit left of its bound line and the upper handle right
        /// of it.
        /// </summary>
        private int m_iSliderWidth = 10;
        /// <summary>
        /// Thickness of the black bound line drawn at the inner edge of each visible handle.
        /// </summary>
        private int m_iSliderLineWidth = 4;
        private Panel panel2;
        private Button pbOk;
        public nmGraphPainterCtl nmGraphPainterCtl1;
        
        /// <summary>
        /// Row of lwParamList whose bounds the controls currently show; -1 until the first
        /// selection, and the same index addresses m_nmFps.
        /// </summary>
        private int m_iCurParamSelectedIndex = -1;
        /// <summary>
        /// Cleared by lwParamList_Enter when a pending edit fails validation, so the next row
        /// switch skips SaveVals and the rejected text is not stored; set back to true after each
        /// switch.
        /// </summary>
        private bool m_bSaveOnlwParamListSelectedIndexChanged = true;
        private Label label2;
        private Label label3;
        private Label label4;
        private Panel pnlSliders;
        private CheckBox chkbLower;
        private CheckBox chkbUpper;
        private System.Windows.Forms.TextBox tbLowerVal;
        private System.Windows.Forms.TextBox tbUpperVal;
        private System.Windows.Forms.TextBox tbFilterCount;
        private System.Windows.Forms.Button pbClearAll;
        private System.Windows.Forms.Button pbClear;

        /// <summary>
        /// Hit-test rectangles of the two handles, rebuilt on each paint of pnlSliders.
        /// </summary>
        private System.Drawing.Rectangle m_rLowerSliderRect;
        private System.Drawing.Rectangle m_rUpperSliderRect;
        /// <summary>
        /// Left edge of each handle in pnlSliders coordinates; the lower handle's right edge (x +
        /// m_iSliderWidth) and the upper handle's left edge mark the bound positions.
        /// </summary>
        private int m_iLowerSliderXPos;
        private int m_iUpperSliderXPos;
        private System.Windows.Forms.Button pbApply;

        private nmProjInfo.nmProjInfoCls m_ProjInfo;
        /// <summary>
        /// Chooses the task overload of SetHistPlotParamDraw in UpdateHistgrPlot; which filter is
        /// edited is chosen separately, by m_nmtiItem being non-null.
        /// </summary>
        public bool m_bUseTask = false;
        /// <summary>
        /// When non-null, the dialog edits this task's filter instead of the project's protocol
        /// filter.
        /// </summary>
        public nmProjInfo.nmTaskInfo m_nmtiItem;
        /// <summary>
        /// Working copy of the filter settings, one entry per list row; ApplyChanges puts it into
        /// the stored filter, while UpdateTextBoundVal only swaps a copy in and out.
        /// </summary>
        public nmProjInfo.nmFilterParamSettings m_nmFps;
        public nmGraphPainterCtl m_nmGraphPainterCtl;

        // Запрошенные в проекте расчетные точки.
        public int[] _callIndexes = null;

        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button pbGetSetsFromTask;

        /// <summary>
        /// Passed through to SetHistPlotParamDraw together with _callIndexes.
        /// </summary>
        public int _selectedCallIndex = -1;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ColumnHeader chParamName;
        private System.Windows.Forms.ColumnHeader chLower;
        private System.Windows.Forms.ColumnHeader chUpper;
        private System.Windows.Forms.ListView lwParamList;
        private Panel panel3;        
        private Panel pnlAdditional;
        private CheckBox cbxUseLimitAccuracy;
        private CheckBox cbxShowFilteredOnly;
        // Левая граница график.
        private double m_iMinX;
        // Правая граница график.
        private double m_iMaxX;

        /// <summary>
        /// True while InitDlgUIFromFilter sets the check boxes, so the check box handlers show the
        /// stored bounds instead of deriving new ones from the plot edges.
        /// </summary>
        private bool bInitFromPrj = false;
        /// <summary>
        /// Offset between the mouse and the grabbed handle's left edge at MouseDown, so the handle
        /// keeps its grab point while dragged; e.g. a click at x = 65 on a handle at 60 gives 5,
        /// and a later move to 120 puts the handle at 115.
        /// </summary>
        private int m_iDeltaX;
        private SliderMoveMode m_CurSliderMode = SliderMoveMode.none;

        /// <summary>
        /// Re-entrancy guards: each check box handler may reset Checked itself, which would raise
        /// CheckedChanged again.
        /// </summary>
        private bool m_b_chkbLower_CheckedChanged = false;
        private bool m_b_chkbUpper_CheckedChanged = false;

        /// <summary>
        /// Marks a typed bound as waiting for validation; set by Leave, the Enter key and the check
        /// box handlers, and consumed by CheckUpperMoreLowerStatus.
        /// </summary>
        private nmHistPlotFilterDlgBoundChanged m_BoundChanged;
        /// <summary>
        /// Text box contents captured on each KeyPress and restored by tbsVal_TextChanged when the
        /// new text does not parse.
        /// </summary>
        private string _oldText;

        /// <summary>
        /// Builds the controls, applies localized captions and help, then sizes the slider panel
        /// around the whole plot; the handle positions set here stand until AfterDraw reports the
        /// real plot area. The plot's property menu is turned off.
        /// </summary>
        public frmHistPlotFilterDlg()
        {
            InitializeComponent();
            
            InitTextValuesnmGraphsfrmHistPlotFilterDlg();
            InitHelpTextValuesnmGraphsfrmHistPlotFilterDlg();
            
            InitSlidersPnlSize(nmGraphPainterCtl1.Location.X, nmGraphPainterCtl1.Size.Width);
            pnlSliders.Paint += new PaintEventHandler(PicPaintEventHandler);
            SetLowerSliderXPos(m_iSliderWidth);
            m_iUpperSliderXPos = m_iSliderWidth * 2;
            nmGraphPainterCtl1.PropMenuEnable = false;
        }

        /// <summary>
        /// Replaces the designer help strings and keywords with localized ones from
        /// nmMUISupportHelp, using the current language's help file as the namespace.
        /// </summary>
        private void InitHelpTextValuesnmGraphsfrmHistPlotFilterDlg()
        {
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbOk, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbOk, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbOk_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(chkbLower, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbLower_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(chkbLower, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(chkbLower, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbLower_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(chkbUpper, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbUpper_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(chkbUpper, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(chkbUpper, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbUpper_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(tbLowerVal, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_TextBox_tbLowerVal_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(tbLowerVal, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbLowerVal, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_TextBox_tbLowerVal_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(tbUpperVal, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_TextBox_tbUpperVal_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(tbUpperVal, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbUpperVal, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_TextBox_tbUpperVal_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(tbFilterCount, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_TextBox_tbFilterCount_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(tbFilterCount, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbFilterCount, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_TextBox_tbFilterCount_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbClearAll, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbClearAll_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbClearAll, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbClearAll, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbClearAll_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbClear, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbClear_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbClear, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbClear, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbClear_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbApply, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbApply_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbApply, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbApply, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbApply_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbGetSetsFromTask, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbGetSetsFromTask_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbGetSetsFromTask, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbGetSetsFromTask, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_Button_pbGetSetsFromTask_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(lwParamList, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_ListView_lwParamList_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(lwParamList, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(lwParamList, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_ListView_lwParamList_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(nmGraphPainterCtl1, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_nmGraphPainterCtl_nmGraphPainterCtl1_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(nmGraphPainterCtl1, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nmGraphPainterCtl1, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_nmGraphPainterCtl_nmGraphPainterCtl1_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(cbxUseLimitAccuracy, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxUseLimitAccuracy_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(cbxUseLimitAccuracy, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(cbxUseLimitAccuracy, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxUseLimitAccuracy_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(cbxShowFilteredOnly, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxShowFilteredOnly_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(cbxShowFilteredOnly, HelpNavigator.Topic);
        }

        /// <summary>
        /// Replaces designer captions with localized texts; chParamName keeps its empty caption.
        /// </summary>
        private void InitTextValuesnmGraphsfrmHistPlotFilterDlg()
        {
            this.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_Button_pbOk_Text;
            label2.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_Label_label2_Text;
            label3.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_Label_label3_Text;
            label4.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_Label_label4_Text;
            chkbLower.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbLower_Text;
            chkbUpper.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbUpper_Text;
            pbClearAll.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_Button_pbClearAll_Text;
            pbClear.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_Button_pbClear_Text;
            pbApply.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_Button_pbApply_Text;
            pbGetSetsFromTask.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_Button_pbGetSetsFromTask_Text;
            chLower.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_ColumnHeader_chLower_Text;
            chUpper.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_ColumnHeader_chUpper_Text;
            cbxUseLimitAccuracy.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxUseLimitAccuracy_Text;
            cbxShowFilteredOnly.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxShowFilteredOnly_Text;
        }


        /// <summary>
        /// Отрисовка ползунков
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PicPaintEventHandler(object sender, PaintEventArgs e)
        {
            try
            {

                Graphics g = e.Graphics;
                using (Brush b = new SolidBrush(Color.FromArgb(0, 0, 0)))
                {
                    using (Brush b2 = new SolidBrush(Color.FromArgb(255, 0, 0)))
                    {
                        // The rectangles are rebuilt from the current positions on every paint, so
                        // GetSliderHit tests against what was last drawn.
                        m_rLowerSliderRect = new Rectangle(m_iLowerSliderXPos, 0, m_iSliderWidth, pnlSliders.Height);
                        m_rUpperSliderRect = new Rectangle(m_iUpperSliderXPos, 0, m_iSliderWidth, pnlSliders.Height);

                        // A handle and its shading appear only while its bound is set (check box
                        // cleared): red fills from the panel's left end to the lower handle's
                        // right edge, marking the excluded range, and a black line of
                        // m_iSliderLineWidth sits at that edge.
                        if (!chkbLower.Checked)
                        {
                            g.FillRectangle(b2, 0, 0, m_iLowerSliderXPos + m_iSliderWidth, pnlSliders.Height);
                            g.FillRectangle(b, m_iLowerSliderXPos + m_iSliderWidth - m_iSliderLineWidth, 0, m_iSliderLineWidth, pnlSliders.Height);
                        }
                        // The upper side mirrors it: red runs from the upper handle's left edge to
                        // the panel end, and the black line starts one pixel left of that edge.
                        if (!chkbUpper.Checked)
                        {
                            g.FillRectangle(b2, m_iUpperSliderXPos, 0, pnlSliders.Width - m_iUpperSliderXPos - 1, pnlSliders.Height);
                            g.FillRectangle(b, m_iUpperSliderXPos - 1, 0, m_iSliderLineWidth, pnlSliders.Height);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Свойство, определяющее видимость check-box-a "Учитывать точность соблюдения ограничений" 
        /// </summary>
        public bool UseLimitAccuracyVisible
        {
            // Toggles visibility only; the checked state reaches m_nmFps through
            // cbxUseLimitAccuracy_CheckedChanged.
            get { return this.cbxUseLimitAccuracy.Visible; }
            set { this.cbxUseLimitAccuracy.Visible = value; }
        }

        /// <summary>The approximation program (044) sets it off: this dialog's texts are not wrapped either way.</summary>
        public bool WrapText { get; set; }

        /// <summary>
        /// Gets and sets the visibility of cbxShowFilteredOnly, not its checked state; the checked
        /// state is copied to m_nmFps.ShowFilteredOnly by its handler.
        /// </summary>
        public bool ShowFilteredOnly
        {
            get { return this.cbxShowFilteredOnly.Visible; }
            set { this.cbxShowFilteredOnly.Visible = value; }
        }

        /// <summary>
        /// Свойство, определяющее видимость кнопки "...из задачи" 
        /// </summary>
        public bool GetSetsFromTaskVisible
        {
            get { return this.pbGetSetsFromTask.Visible; }
            set { this.pbGetSetsFromTask.Visible = value; }
        }

        /// <summary>
        /// m_nmtiItem and m_bUseTask must already be set, because InitNewFilter and
        /// UpdateHistgrPlot branch on them. The project is stored and the plot configured before
        /// InitNewFilter builds m_nmFps. InitGraphs then counts points and fills the list from it,
        /// and SelectParamInGrid runs last because selecting a row triggers
        /// lwParamList_SelectedIndexChanged, which needs both the list and m_nmFps.
        /// </summary>
        public void SetPrjInfo(nmProjInfo.nmProjInfoCls picInfo, int iSelPraramIndex, int[] callIndexes, int selectedCallIndex)
        {
            _selectedCallIndex = selectedCallIndex;

            _callIndexes = callIndexes;
            nmGraphPainterCtl1.CurDrawType = nmProjInfo.GraphType.nmGTHistPlot;
            nmGraphPainterCtl1.AfterDraw += new nmProjInfo.AfterDrawEventHandler(nmGraphPainterCtl1_AfterDraw);
            m_ProjInfo = picInfo;

            // The task button is enabled only when the project has a selected task, since
            // InitFilterFromSelectedTask reads that task.
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbGetSetsFromTask, m_ProjInfo.Tasks.SelectedExists);

            nmGraphPainterCtl1.SetPrjInfo(m_ProjInfo);
            InitGraphUI();
            InitNewFilter(false);
            InitGraphs();
            SelectParamInGrid(iSelPraramIndex);
        }

        public nmProjInfo.nmProjInfoCls ProjInfo
        {
            get
            {
                return this.m_ProjInfo;
            }
        }

        /// <summary>
        /// Установка свойств данных - осей, сетки и тд.
        /// </summary>
        private void InitGraphUI()
        {
            // Styles both axes the same way: 18 pt Arial for the caption and major tick numbers,
            // minor ticks and grid lines hidden, axis captions off; it then marks the canvas as a
            // filter histogram and resets zoom.
            nmGraphBase gs = (nmGraphBase)nmGraphPainterCtl1.GetHistPlotProp();
            System.Drawing.Font fnt = new System.Drawing.Font("Arial", 18, FontStyle.Regular);
            gs.Axises.nmaLeft.Label.nmfnt.SetFont(fnt);
            gs.Axises.nmaLeft.DivisionMinor.bDivRender = false;
            gs.Axises.nmaLeft.DivisionMinor.Digital.bRenderDig = false;
            gs.Axises.nmaLeft.DivisionMajor.Digital.nmfnt.SetFont(fnt);
            gs.Axises.nmaLeft.GridLineMajor.Type = nmLineType.nmLTNone;
            gs.Axises.nmaLeft.GridLineMinor.Type = nmLineType.nmLTNone;
            gs.Axises.nmaLeft.Label.bDrawLabel = false;

            gs.Axises.nmaBottom.Label.nmfnt.SetFont(fnt);
            gs.Axises.nmaBottom.DivisionMinor.bDivRender = false;
            gs.Axises.nmaBottom.DivisionMinor.Digital.bRenderDig = false;
            gs.Axises.nmaBottom.DivisionMajor.Digital.nmfnt.SetFont(fnt);
            gs.Axises.nmaBottom.GridLineMajor.Type = nmLineType.nmLTNone;
            gs.Axises.nmaBottom.GridLineMinor.Type = nmLineType.nmLTNone;
            gs.Axises.nmaBottom.Label.bDrawLabel = false;
            gs.cnv._bIsFilterHist = true;
            nmGraphPainterCtl1.ZoomReset();

        }

        /// <summary>
        /// Отрисовка графиков на графе и в таблице.
        /// </summary>
        private void InitGraphs()
        {
            // Counts passing points before the list is filled, so tbFilterCount is ready when the
            // first row is selected.
            UpdateTextBoundVal();
            FillGrid();
        }

        /// <summary>
        /// Заполнение таблицы данными по параметрам
        /// </summary>
        private void FillGrid()
        {
            // The last argument tells the helper whether task parameters are included; the list
            // gets one row per name, and row i maps to m_nmFps[i].
            object[] names = nmProjGridHelper.GetParamNames(m_ProjInfo, true, true, m_nmtiItem != null);
            if (names == null)
            {
                return;
            }
            // A task filter may hold fewer entries than there are names; the missing tail comes
            // from the selected task's settings. E.g. 3 stored entries and 5 names:
            // InitFilterFromSelectedTask yields 5, entries 3 and 4 are appended to the saved
            // settings, and the saved object becomes m_nmFps again.
            if ((m_nmtiItem != null) && (m_nmFps.Count < names.Length))
            {
                nmFilterParamSettings fps = m_nmFps;
                InitFilterFromSelectedTask();

                for (int i = fps.Count; i < m_nmFps.Count; i++)
                {
                    fps.Add(m_nmFps[i]);
                }
                m_nmFps = fps;
            }

            lwParamList.BeginUpdate();
            try
            {
                // Scroll position and selection are remembered so that rebuilding the rows does
                // not move the view.
                int iPrevTopItem = (lwParamList.TopItem == null) ? -1 : lwParamList.TopItem.Index;
                int iPrevSelItem = GetSelectedParamIndexInGrid();

                lwParamList.Items.Clear();
                for (int i = 0; i < names.Length; i++)
                {
                    AddParamToGrid((string)names[i], m_nmFps[i]);
                }
                if (iPrevTopItem >= 0 && iPrevTopItem < lwParamList.Items.Count)
                {
                    // Scrolling to the last row first makes the following EnsureVisible bring the
                    // old top row to the top of the view rather than the bottom.
                    lwParamList.EnsureVisible(lwParamList.Items.Count - 1);
                    lwParamList.EnsureVisible(iPrevTopItem);
                }
                if (iPrevSelItem >= 0 && iPrevSelItem < lwParamList.Items.Count)
                {
                    // Reselecting the same row raises SelectedIndexChanged, which returns early
                    // because the index equals m_iCurParamSelectedIndex.
                    lwParamList.Items[iPrevSelItem].Selected = true;
                }
            }
            catch (System.Exception)
            {
            }

            // EndUpdate follows a catch that swallows every exception, so it runs even when
            // filling throws.
            lwParamList.EndUpdate();
            pnlSliders.Refresh();
        }

        /// <summary>
        /// Вставка в заданную строку данных о границах
        /// </summary>
        /// <param name="iSelIndex"></param>
        /// <param name="fps"></param>
        private void SetGridLowerUpperVals(int iSelIndex, nmFilterParamSetting fps)
        {
            // Sub-items 1 and 2 are the Lower and Upper columns; an unset bound shows the
            // localized none text instead of a number.
            ListViewItem lwit = lwParamList.Items[iSelIndex];
            lwit.SubItems[1].Text = (fps.bLimitLower) ? fps.dLimitLower.ToString() : nmMUI.nmMUISupport.csHistoryProtocolFilter_ValueBound_None;
            lwit.SubItems[2].Text = (fps.bLimitUpper) ? fps.dLimitUpper.ToString() : nmMUI.nmMUISupport.csHistoryProtocolFilter_ValueBound_None;
        }

        /// <summary>
        /// Добавление в таблицу информации о названии и конкретных значениях границ.
        /// </summary>
        /// <param name="sParamName"></param>
        /// <param name="fps"></param>
        private void AddParamToGrid(string sParamName, nmFilterParamSetting fps)
        {
            #region Проверка наличия параметра, если нет - тогда добавлять пользовательскую информацию
            // The row caption comes from the element found by RefID, so every branch replaces the
            // sParamName argument.
            object el = m_ProjInfo.ElemFromID(fps.RefID);
            if (el == null)
            {
                // A missing element is logged and shown with its ID rather than skipped, which
                // keeps rows aligned with m_nmFps indexes.
                nmShared.SharedLog.AddToLogAssert(string.Format(@"frmHistPlotFilterDlg.AddParamToGrid. Параметр для фильтра не найден, ID = {0}", fps.RefID));

                sParamName = string.Format(@"NOT FOUND! (ID:{0})", fps.RefID);
            }
            else
            {
                // File parameters use the project's display name, synthetic task parameters their
                // Name, and any other type a marker with its type name and ID.
                sParamName =
                  (el is nmProjInfo.nmFileParamInfo) ? m_ProjInfo.ParamGetDisplayName((nmFileParamInfo)el, false)
                : (el is nmProjInfo.nmSyntheticTaskParamInfo) ? ((nmSyntheticTaskParamInfo)el).Name
                : string.Format(@"UNSUPPORTED TYPE! ({0}, ID:{1})", el.GetType().Name, fps.RefID);
            }
            #endregion

            ListViewItem newItem = lwParamList.Items.Add(sParamName);
            newItem.SubItems.Add((fps.bLimitLower) ? fps.dLimitLower.ToString() : nmMUI.nmMUISupport.csHistoryProtocolFilter_ValueBound_None);
            newItem.SubItems.Add((fps.bLimitUpper) ? fps.dLimitUpper.ToString() : nmMUI.nmMUISupport.csHistoryProtocolFilter_ValueBound_None);
        }

        /// <summary>
        /// Выделение выбранной строки
        /// </summary>
        /// <param name="iSelIndex"></param>
        private void SelectParamInGrid(int iSelIndex)
        {
            // Negative indexes select the first row. Selecting raises
            // lwParamList_SelectedIndexChanged, which loads that parameter, and Select gives the
            // list focus, which runs lwParamList_Enter when focus moves to it.
            if (lwParamList.Items.Count < 1)
            {
                return;
            }
            if (iSelIndex < 0)
            {
                iSelIndex = 0;
            }
            lwParamList.Items[iSelIndex].Selected = true;
            lwParamList.Items[iSelIndex].EnsureVisible();
            lwParamList.Select();
        }


        /// <summary>
        /// Получение индекса выбранного параметра в таблице
        /// </summary>
        /// <returns></returns>
        private int GetSelectedParamIndexInGrid()
        {
            // The list allows one selection, so the first selected item is the only one; -1 means
            // nothing is selected.
            if ((lwParamList.SelectedItems == null) || (lwParamList.SelectedItems.Count <= 0))
            {
                return -1;
            }
            return lwParamList.SelectedItems[0].Index;
        }

        /// <summary>
        /// Получение имени параметра по индексу.
        /// </summary>
        /// <returns></returns>
        private string GetParamNameByIndex(int iSelIndex)
        {
            // Returns the caption shown in the list, which may be a NOT FOUND or UNSUPPORTED
            // marker set by AddParamToGrid.
            return lwParamList.Items[iSelIndex].Text;
        }

        /// <summary>
        /// Установка заданного индекса выбранного значения в comboBox.
        /// </summary>
        /// <param name="cbTmp">comboBox</param>
        /// <param name="iIndex">Выбранный индекс.</param>
        private void SetCmbSelIndex(ComboBox cbTmp, int iIndex)
        {
            if ((cbTmp.Items.Count - 1 < iIndex) || (iIndex < 0))
            {
                cbTmp.SelectedIndex = 0;
            }
            cbTmp.SelectedIndex = iIndex;
        }

        /// <summary>
        /// Освобождает все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. The constructor later overwrites most captions and
        /// help strings set here with localized ones, and InitSlidersPnlSize and AfterDraw
        /// recompute the slider panel's location and size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHistPlotFilterDlg));
            this.panel2 = new System.Windows.Forms.Panel();
            this.cbxUseLimitAccuracy = new System.Windows.Forms.CheckBox();
            this.pbGetSetsFromTask = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbApply = new System.Windows.Forms.Button();
            this.cbxShowFilteredOnly = new System.Windows.Forms.CheckBox();
            this.tbUpperVal = new System.Windows.Forms.TextBox();
            this.tbLowerVal = new System.Windows.Forms.TextBox();
            this.chkbUpper = new System.Windows.Forms.CheckBox();
            this.chkbLower = new System.Windows.Forms.CheckBox();
            this.pbClearAll = new System.Windows.Forms.Button();
            this.pbClear = new System.Windows.Forms.Button();
            this.tbFilterCount = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlSliders = new System.Windows.Forms.Panel();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lwParamList = new System.Windows.Forms.ListView();
            this.chParamName = new System.Windows.Forms.ColumnHeader();
            this.chLower = new System.Windows.Forms.ColumnHeader();
            this.chUpper = new System.Windows.Forms.ColumnHeader();
            this.nmGraphPainterCtl1 = new nmGraphPainterCtl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.pnlAdditional = new System.Windows.Forms.Panel();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.panel2.Controls.Add(this.cbxUseLimitAccuracy);
            this.panel2.Controls.Add(this.pbGetSetsFromTask);
            this.panel2.Controls.Add(this.pbOk);
            this.panel2.Controls.Add(this.pbApply);
            this.panel2.Controls.Add(this.cbxShowFilteredOnly);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 335);
            this.panel2.Name = "panel2";
            this.helpProvider.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(863, 61);
            this.panel2.TabIndex = 4;
            this.helpProvider.SetHelpKeyword(this.cbxUseLimitAccuracy, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.cbxUseLimitAccuracy, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.cbxUseLimitAccuracy, "Учитывать ли точность соблюдения ограничений, настроенную в задаче.");
            this.cbxUseLimitAccuracy.Location = new System.Drawing.Point(10, 8);
            this.cbxUseLimitAccuracy.Name = "cbxUseLimitAccuracy";
            this.helpProvider.SetShowHelp(this.cbxUseLimitAccuracy, true);
            this.cbxUseLimitAccuracy.Size = new System.Drawing.Size(441, 22);
            this.cbxUseLimitAccuracy.TabIndex = 8;
            this.cbxUseLimitAccuracy.Text = "соблюдать точность ограничений";
            this.cbxUseLimitAccuracy.CheckedChanged += new System.EventHandler(this.cbxUseLimitAccuracy_CheckedChanged);
            this.helpProvider.SetHelpKeyword(this.pbGetSetsFromTask, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.pbGetSetsFromTask, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbGetSetsFromTask, "Вставка значений левой и правой границы фильтруемого диапазона варьируемых параметров из настроек задачи. ");
            this.pbGetSetsFromTask.Location = new System.Drawing.Point(457, 21);
            this.pbGetSetsFromTask.Name = "pbGetSetsFromTask";
            this.helpProvider.SetShowHelp(this.pbGetSetsFromTask, true);
            this.pbGetSetsFromTask.Size = new System.Drawing.Size(125, 28);
            this.pbGetSetsFromTask.TabIndex = 7;
            this.pbGetSetsFromTask.Text = "...из задачи";
            this.pbGetSetsFromTask.Click += new System.EventHandler(this.pbGetSetsFromTask_Click);
            this.helpProvider.SetHelpKeyword(this.pbOk, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(592, 21);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(125, 28);
            this.pbOk.TabIndex = 0;
            this.pbOk.Text = "OК";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            this.helpProvider.SetHelpKeyword(this.pbApply, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.pbApply, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbApply, "Сохранение всех измененных значений параметров, не  закрывая диалогового окна.");
            this.pbApply.Location = new System.Drawing.Point(726, 21);
            this.pbApply.Name = "pbApply";
            this.helpProvider.SetShowHelp(this.pbApply, true);
            this.pbApply.Size = new System.Drawing.Size(125, 28);
            this.pbApply.TabIndex = 4;
            this.pbApply.Text = "Применить";
            this.pbApply.Click += new System.EventHandler(this.pbApply_Click);
            this.helpProvider.SetHelpKeyword(this.cbxShowFilteredOnly, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.cbxShowFilteredOnly, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.cbxShowFilteredOnly, "");
            this.cbxShowFilteredOnly.Location = new System.Drawing.Point(10, 28);
            this.cbxShowFilteredOnly.Name = "cbxShowFilteredOnly";
            this.helpProvider.SetShowHelp(this.cbxShowFilteredOnly, true);
            this.cbxShowFilteredOnly.Size = new System.Drawing.Size(476, 22);
            this.cbxShowFilteredOnly.TabIndex = 9;
            this.cbxShowFilteredOnly.Text = "показывать в таблице только отфильтрованные точки";
            this.cbxShowFilteredOnly.CheckedChanged += new System.EventHandler(this.cbxShowFilteredOnly_CheckedChanged);
            this.helpProvider.SetHelpKeyword(this.tbUpperVal, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.tbUpperVal, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbUpperVal, "Поле ввода значения правой границы фильтруемого диапазона. После ввода требуемого значения нажмите кнопку Применить.");
            this.tbUpperVal.Location = new System.Drawing.Point(552, 288);
            this.tbUpperVal.Name = "tbUpperVal";
            this.helpProvider.SetShowHelp(this.tbUpperVal, true);
            this.tbUpperVal.Size = new System.Drawing.Size(152, 22);
            this.tbUpperVal.TabIndex = 11;
            this.tbUpperVal.TextChanged += new System.EventHandler(this.tbsVal_TextChanged);
            this.tbUpperVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbUpperVal_KeyPress);
            this.tbUpperVal.Leave += new System.EventHandler(this.tbUpperVal_Leave);
            this.helpProvider.SetHelpKeyword(this.tbLowerVal, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.tbLowerVal, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbLowerVal, "Поле ввода значения левой границы фильтруемого диапазона. После ввода требуемого значения нажмите кнопку Применить.");
            this.tbLowerVal.Location = new System.Drawing.Point(352, 288);
            this.tbLowerVal.Name = "tbLowerVal";
            this.helpProvider.SetShowHelp(this.tbLowerVal, true);
            this.tbLowerVal.Size = new System.Drawing.Size(152, 22);
            this.tbLowerVal.TabIndex = 10;
            this.tbLowerVal.TextChanged += new System.EventHandler(this.tbsVal_TextChanged);
            this.tbLowerVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbLowerVal_KeyPress);
            this.tbLowerVal.Leave += new System.EventHandler(this.tbLowerVal_Leave);
            this.helpProvider.SetHelpKeyword(this.chkbUpper, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.chkbUpper, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chkbUpper, "Установите флажок, если Вам требуется отменить правую границу фильтруемого диапазона.");
            this.chkbUpper.Location = new System.Drawing.Point(616, 264);
            this.chkbUpper.Name = "chkbUpper";
            this.helpProvider.SetShowHelp(this.chkbUpper, true);
            this.chkbUpper.Size = new System.Drawing.Size(172, 18);
            this.chkbUpper.TabIndex = 9;
            this.chkbUpper.Text = "не задана";
            this.chkbUpper.CheckedChanged += new System.EventHandler(this.chkbUpper_CheckedChanged);
            this.helpProvider.SetHelpKeyword(this.chkbLower, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.chkbLower, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chkbLower, "Установите флажок, если Вам требуется отменить левую границу фильтруемого диапазона.");
            this.chkbLower.Location = new System.Drawing.Point(412, 264);
            this.chkbLower.Name = "chkbLower";
            this.helpProvider.SetShowHelp(this.chkbLower, true);
            this.chkbLower.Size = new System.Drawing.Size(120, 18);
            this.chkbLower.TabIndex = 8;
            this.chkbLower.Text = "не задана";
            this.chkbLower.CheckedChanged += new System.EventHandler(this.chkbLower_CheckedChanged);
            this.helpProvider.SetHelpKeyword(this.pbClearAll, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.pbClearAll, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbClearAll, "Удаление настроек фильтра для всех параметров проекта.");
            this.pbClearAll.Location = new System.Drawing.Point(730, 46);
            this.pbClearAll.Name = "pbClearAll";
            this.helpProvider.SetShowHelp(this.pbClearAll, true);
            this.pbClearAll.Size = new System.Drawing.Size(124, 28);
            this.pbClearAll.TabIndex = 7;
            this.pbClearAll.Text = "Очистить все";
            this.pbClearAll.Click += new System.EventHandler(this.pbClearAll_Click);
            this.helpProvider.SetHelpKeyword(this.pbClear, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.pbClear, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbClear, "Удаление настроек фильтра для выделенного параметра.");
            this.pbClear.Location = new System.Drawing.Point(730, 9);
            this.pbClear.Name = "pbClear";
            this.helpProvider.SetShowHelp(this.pbClear, true);
            this.pbClear.Size = new System.Drawing.Size(124, 28);
            this.pbClear.TabIndex = 6;
            this.pbClear.Text = "Очистить";
            this.pbClear.Click += new System.EventHandler(this.pbClear_Click);
            this.helpProvider.SetHelpKeyword(this.tbFilterCount, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.tbFilterCount, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbFilterCount, "Окно вывода информации о количестве точек удовлетворяющих настройкам фильтра.");
            this.tbFilterCount.Location = new System.Drawing.Point(730, 194);
            this.tbFilterCount.Name = "tbFilterCount";
            this.tbFilterCount.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.tbFilterCount, true);
            this.tbFilterCount.Size = new System.Drawing.Size(124, 22);
            this.tbFilterCount.TabIndex = 5;
            this.label4.Location = new System.Drawing.Point(728, 120);
            this.label4.Name = "label4";
            this.helpProvider.SetShowHelp(this.label4, false);
            this.label4.Size = new System.Drawing.Size(136, 72);
            this.label4.TabIndex = 4;
            this.label4.Text = "Количество точек, прошедших фильтр:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label3.Location = new System.Drawing.Point(552, 264);
            this.label3.Name = "label3";
            this.helpProvider.SetShowHelp(this.label3, false);
            this.label3.Size = new System.Drawing.Size(68, 18);
            this.label3.TabIndex = 1;
            this.label3.Text = "Верхняя";
            this.label2.Location = new System.Drawing.Point(352, 264);
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, false);
            this.label2.Size = new System.Drawing.Size(72, 18);
            this.label2.TabIndex = 0;
            this.label2.Text = "Нижняя";
            this.pnlSliders.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlSliders.Location = new System.Drawing.Point(344, 226);
            this.pnlSliders.Name = "pnlSliders";
            this.pnlSliders.Size = new System.Drawing.Size(368, 16);
            this.pnlSliders.TabIndex = 10;
            this.pnlSliders.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlSliders_MouseDown);
            this.pnlSliders.MouseLeave += new System.EventHandler(this.pnlSliders_MouseLeave);
            this.pnlSliders.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlSliders_MouseMove);
            this.pnlSliders.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlSliders_MouseUp);
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Location = new System.Drawing.Point(528, 268);
            this.panel1.Name = "panel1";
            this.helpProvider.SetShowHelp(this.panel1, false);
            this.panel1.Size = new System.Drawing.Size(6, 46);
            this.panel1.TabIndex = 13;
            this.lwParamList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chParamName,
            this.chLower,
            this.chUpper});
            this.lwParamList.FullRowSelect = true;
            this.lwParamList.GridLines = true;
            this.helpProvider.SetHelpKeyword(this.lwParamList, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.lwParamList, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lwParamList, "Список параметров, значения которых можно фильтровать в указанном диапазоне. Грани" +
                    "цы фильтруемого диапазона значений отображены в столбцах Левая граница и Правая" +
                    " граница. ");
            this.lwParamList.HideSelection = false;
            this.lwParamList.Location = new System.Drawing.Point(10, 9);
            this.lwParamList.MultiSelect = false;
            this.lwParamList.Name = "lwParamList";
            this.helpProvider.SetShowHelp(this.lwParamList, true);
            this.lwParamList.Size = new System.Drawing.Size(316, 300);
            this.lwParamList.TabIndex = 11;
            this.lwParamList.UseCompatibleStateImageBehavior = false;
            this.lwParamList.View = System.Windows.Forms.View.Details;
            this.lwParamList.SelectedIndexChanged += new System.EventHandler(this.lwParamList_SelectedIndexChanged);
            this.lwParamList.Enter += new System.EventHandler(this.lwParamList_Enter);
            this.chParamName.Text = "";
            this.chParamName.Width = 126;
            this.chLower.Text = "Lower";
            this.chLower.Width = 95;
            this.chUpper.Text = "Upper";
            this.chUpper.Width = 91;
            this.nmGraphPainterCtl1.AutoSize = true;
            this.nmGraphPainterCtl1.BackColor = System.Drawing.Color.White;
            this.nmGraphPainterCtl1.BorderColor = System.Drawing.Color.Transparent;
            this.nmGraphPainterCtl1.BorderIsVisible = false;
            this.nmGraphPainterCtl1.CurDrawType = nmProjInfo.GraphType.nmGTNone;
            this.nmGraphPainterCtl1.FormatsArr = null;
            this.helpProvider.SetHelpKeyword(this.nmGraphPainterCtl1, "Results/Graf_filter.htm");
            this.helpProvider.SetHelpNavigator(this.nmGraphPainterCtl1, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.nmGraphPainterCtl1, resources.GetString("nmGraphPainterCtl1.HelpString"));
            this.nmGraphPainterCtl1.IgnoreVisibleChangedEvent = false;
            this.nmGraphPainterCtl1.Location = new System.Drawing.Point(336, 9);
            this.nmGraphPainterCtl1.Name = "nmGraphPainterCtl1";
            this.nmGraphPainterCtl1.PropMenuEnable = true;
            this.nmGraphPainterCtl1.RedrawBackGroundOnly = false;
            this.nmGraphPainterCtl1.SetRedrawLocked = false;
            this.nmGraphPainterCtl1.ShowFiltered = false;
            this.helpProvider.SetShowHelp(this.nmGraphPainterCtl1, true);
            this.nmGraphPainterCtl1.ShowOnlyBoundDigValue = true;
            this.nmGraphPainterCtl1.Size = new System.Drawing.Size(384, 213);
            this.nmGraphPainterCtl1.TabIndex = 5;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Location = new System.Drawing.Point(10, 323);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(844, 6);
            this.panel3.TabIndex = 14;
            this.pnlAdditional.BackColor = System.Drawing.SystemColors.Window;
            this.pnlAdditional.Location = new System.Drawing.Point(336, 222);
            this.pnlAdditional.Name = "pnlAdditional";
            this.pnlAdditional.Size = new System.Drawing.Size(384, 32);
            this.pnlAdditional.TabIndex = 15;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(863, 396);
            this.Controls.Add(this.nmGraphPainterCtl1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lwParamList);
            this.Controls.Add(this.pnlSliders);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.chkbLower);
            this.Controls.Add(this.chkbUpper);
            this.Controls.Add(this.tbLowerVal);
            this.Controls.Add(this.tbUpperVal);
            this.Controls.Add(this.tbFilterCount);
            this.Controls.Add(this.pbClear);
            this.Controls.Add(this.pbClearAll);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pnlAdditional);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHistPlotFilterDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки фильтра";
            this.Load += new System.EventHandler(this.frmHistPlotFilterDlg_Load);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        

        private void frmHistPlotFilterDlg_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Places the panel one handle width left of the plot area and widens it by two handle
        /// widths. E.g. iX = 336 and iWidth = 384 give a panel at x = 326 that is 404 pixels wide,
        /// so plot x 336 is panel x 10.
        /// </summary>
        private void InitSlidersPnlSize(int iX, int iWidth)
        {
            pnlSliders.Location = new Point(iX - m_iSliderWidth, pnlSliders.Location.Y);
            pnlSliders.Size = new Size(iWidth + m_iSliderWidth * 2, pnlSliders.Size.Height);
        }

        private void SetLowerSliderXPos(int iNewVal)
        {
            // Only negative values are clamped here; upper limits are enforced by GetCorrectedVal
            // during dragging.
            if (iNewVal < 0)
            {
                iNewVal = 0;
            }
            m_iLowerSliderXPos = iNewVal;
        }

        private void SetUpperSliderXPos(int iNewVal)
        {
            if (iNewVal < 0)
            {
                iNewVal = 0;
            }
            m_iUpperSliderXPos = iNewVal;
        }
        
        /// <summary>
        /// Receives pixel positions inside the painter: plot edges iMinX and iMaxX and bound lines
        /// iLowerVal and iUpperVal. The panel is refitted to the plot area and the handles placed
        /// so the lower handle's right edge and the upper handle's left edge fall on the bound
        /// lines. E.g. iMinX = 40, iLowerVal = 100: the lower handle goes to x = 60 with its right
        /// edge at panel x 70, which is painter x 100 because the panel starts at painter x 30.
        /// </summary>
        private void nmGraphPainterCtl1_AfterDraw(int iMinX, int iMaxX, int iLowerVal, int iUpperVal)
        {
            m_iMinX = nmGraphPainterCtl1.WinX2Real(iMinX);
            m_iMaxX = nmGraphPainterCtl1.WinX2Real(iMaxX);
            InitSlidersPnlSize(nmGraphPainterCtl1.Location.X + iMinX, Math.Abs(iMaxX - iMinX));
            SetLowerSliderXPos(iLowerVal - iMinX);
            // Adding m_iSliderWidth offsets the one handle width by which the panel extends left
            // of the plot area.
            SetUpperSliderXPos(iUpperVal - iMinX + m_iSliderWidth);
            if (m_iCurParamSelectedIndex >= 0)
            {
                // Refreshes the current row's Lower and Upper cells from m_nmFps.
                SetGridLowerUpperVals(m_iCurParamSelectedIndex, m_nmFps[m_iCurParamSelectedIndex]);
            }
            pnlSliders.Refresh();
        }

        private void InitDlgUIFromFilter(nmProjInfo.nmFilterParamSettings fps, int iParamIndex)
        {

            // Suppresses the normal check box logic while stored values are loaded.
            bInitFromPrj = true;
            if (fps == null)
            {
                chkbLower.Checked = true;
                chkbUpper.Checked = true;
            }
            else
            {
                // Условие выхода из проблемной ситуации при загрузке некорректных проектов 
                if ((fps.Count <= iParamIndex) || (iParamIndex < 0))
                {
                    return;
                }
                // The check boxes mean "not set", so each is the inverse of its stored flag.
                chkbLower.Checked = !fps[iParamIndex].bLimitLower;
                chkbUpper.Checked = !fps[iParamIndex].bLimitUpper;
            }

            cbxUseLimitAccuracy.Checked = fps.UseObjectivePrecision;
            cbxShowFilteredOnly.Checked = fps.ShowFilteredOnly;

            // The handlers are called directly because setting Checked raises CheckedChanged only
            // when the value changes; with bInitFromPrj set, the bound handlers show the current
            // row's stored values.
            chkbLower_CheckedChanged(null, null);
            chkbUpper_CheckedChanged(null, null);
            cbxUseLimitAccuracy_CheckedChanged(null, null);
            cbxShowFilteredOnly_CheckedChanged(null, null);

            bInitFromPrj = false;

        }

        private void UpdateHistgrPlot()
        {
            // Nothing is drawn until SetPrjInfo supplies call indexes.
            if (_callIndexes == null)
            {
                return;
            }

            // m_bUseTask picks the overload that also takes the task; both draw the current row's
            // parameter by name and index.
            if (m_bUseTask)
            {
                nmGraphPainterCtl1.SetHistPlotParamDraw(GetParamNameByIndex(m_iCurParamSelectedIndex), "", m_iCurParamSelectedIndex, m_nmtiItem, _callIndexes, true, _selectedCallIndex, false);
            }
            else
            {
                nmGraphPainterCtl1.SetHistPlotParamDraw(GetParamNameByIndex(m_iCurParamSelectedIndex), "", m_iCurParamSelectedIndex, _callIndexes, true, _selectedCallIndex, false);
            }
            nmGraphPainterCtl1.ZoomReset();
            pnlSliders.Refresh();
        }

        private void pnlSliders_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag; GetSliderHit chooses the handle, and the grab
            // offset is stored in m_iDeltaX.
            if (e.Button == MouseButtons.Left)
            {
                if ((m_CurSliderMode = GetSliderHit(e.X)) != SliderMoveMode.none)
                {
                    if (GetSliderHit(e.X) == SliderMoveMode.LowerSlider)
                    {
                        m_iDeltaX = e.X - m_iLowerSliderXPos;
                    }
                    else
                    {
                        m_iDeltaX = e.X - m_iUpperSliderXPos;
                    }
                }
            }

        }

        private void pnlSliders_MouseMove(object sender, MouseEventArgs e)

        {
            // While the left button is held, GetCorrectedVal clamps the raw position e.X -
            // m_iDeltaX. Arguments are evaluated left to right, so iOldPos receives the position
            // from before the inline assignment stores the raw value.
            if (e.Button == MouseButtons.Left)
            {
                if (m_CurSliderMode == SliderMoveMode.LowerSlider)
                {
                    SetLowerSliderXPos(GetCorrectedVal(m_CurSliderMode, m_iLowerSliderXPos, m_iLowerSliderXPos = e.X - m_iDeltaX));
                }
                else if (m_CurSliderMode == SliderMoveMode.UpperSlider)
                {
                    SetUpperSliderXPos(GetCorrectedVal(m_CurSliderMode, m_iUpperSliderXPos, m_iUpperSliderXPos = e.X - m_iDeltaX));
                }
                // With no handle grabbed both flags are false, so both bounds arrive as NaN and
                // SetFilterBoundsDlgUI falls back to the text boxes.
                UpdateFilterBoundValue((m_CurSliderMode == SliderMoveMode.LowerSlider), (m_CurSliderMode == SliderMoveMode.UpperSlider));
            }
            // The resize cursor shows on both controls whenever the mouse is over a visible
            // handle, whether dragging or not.
            if (GetSliderHit(e.X) != SliderMoveMode.none)
            {
                pnlSliders.Cursor = nmGraphPainterCtl1.Cursor = System.Windows.Forms.Cursors.SizeWE;
            }
            else
            {
                pnlSliders.Cursor = nmGraphPainterCtl1.Cursor = System.Windows.Forms.Cursors.Default;
            }
            nmGraphPainterCtl1.Refresh();
            pnlSliders.Refresh();
        }

        /// <summary>
        /// A set bound with a real value is written to its text box. NaN keeps the typed value,
        /// which is parsed back from the box; TryParse yields 0 when it fails. An unset bound
        /// empties its box. The resulting values go to the painter, with each flag passed twice.
        /// </summary>
        private void SetFilterBoundsDlgUI(bool m_Lower, double dLowerVal, bool m_Upper, double dUpperVal)
        {
            if (m_Lower)
            {
                if (!double.IsNaN(dLowerVal))
                {
                    decimal d = (decimal)dLowerVal;
                    tbLowerVal.Text = Convert.ToString(d);
                    tbLowerVal.Text = Convert.ToString(dLowerVal);
                    tbLowerVal.Text = dLowerVal.ToString();
                }
                else
                {
                    double.TryParse(tbLowerVal.Text, out dLowerVal);
                }
                
            }
            else
            {
                tbLowerVal.Text = "";
            }

            if (m_Upper)
            {
                if (!double.IsNaN(dUpperVal))
                {
                    tbUpperVal.Text = dUpperVal.ToString();
                }
                else
                {
                    double.TryParse(tbUpperVal.Text, out dUpperVal);
                }
            }
            else
            {
                tbUpperVal.Text = "";
            }
            

            
            nmGraphPainterCtl1.SetFilterBounds(m_Lower, m_Lower, dLowerVal, m_Upper, m_Upper, dUpperVal);
        }

        private void UpdateTextBoundVal()
        {
            // Counts points passing m_nmFps without committing it: the task filter's settings are
            // copied aside, replaced by a copy of m_nmFps for GetNumPntsInFltrBnds, then restored
            // from the saved copy.
            if (m_nmtiItem != null)
            {
                nmProjInfo.nmFilterParamSettings tmpFPS = nmProjInfo.nmFilterParamSettings.CopyFromCol(m_nmtiItem.Filter.m_FilterSettings);
                m_nmtiItem.Filter.m_FilterSettings = nmProjInfo.nmFilterParamSettings.CopyFromCol(m_nmFps);
                tbFilterCount.Text = m_nmtiItem.Filter.GetNumPntsInFltrBnds(m_nmtiItem).ToString();
                m_nmtiItem.Filter.m_FilterSettings = nmProjInfo.nmFilterParamSettings.CopyFromCol(tmpFPS);
            }
            else
            {
                // The same swap on the project's protocol filter, counting over
                // ParamStudioProtocol.
                nmProjInfo.nmFilterParamSettings tmpFPS = nmProjInfo.nmFilterParamSettings.CopyFromCol(m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings);
                m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings = nmProjInfo.nmFilterParamSettings.CopyFromCol(m_nmFps);
                tbFilterCount.Text = m_ProjInfo.ParamStudioProtocolFilter.GetNumPntsInFltrBnds(m_ProjInfo.ParamStudioProtocol).ToString();
                m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings = nmProjInfo.nmFilterParamSettings.CopyFromCol(tmpFPS);
            }
            
        }

        /// <summary>
        /// Перемещение границ фильтра.
        /// </summary>
        private void UpdateFilterBoundValue()
        {
            // Treats both handles as moved, so both bounds are recomputed from the handle
            // positions.
            UpdateFilterBoundValue(true, true);
        }

        private void UpdateFilterBoundValue(bool lowerSliderMoved, bool upperSliderMoved)
        {

            // Converts a handle edge from panel to painter coordinates, then to a real value.
            // Because the panel starts at painter x iMinX - m_iSliderWidth, lowerX +
            // m_iSliderWidth maps back to the painter x reported in AfterDraw; e.g. panel offset
            // 30 and lowerX 60 give 30 + 60 + 10 = 100.
            double dLowerBound = lowerSliderMoved ? (nmGraphPainterCtl1.WinX2Real(pnlSliders.Left - nmGraphPainterCtl1.Left + m_iLowerSliderXPos + m_iSliderWidth))
                : Double.NaN;
            // The upper handle's left edge is its bound, so no width is added.
            double dUpperBound = upperSliderMoved ? (nmGraphPainterCtl1.WinX2Real(pnlSliders.Left - nmGraphPainterCtl1.Left + m_iUpperSliderXPos))
                : Double.NaN;

            // A bound whose check box is ticked is passed as unset, whatever its handle position.
            SetFilterBoundsDlgUI(!chkbLower.Checked, dLowerBound, !chkbUpper.Checked, dUpperBound);
            // The UI values are then saved into the current row, the pass count refreshed and the
            // row's cells redrawn, in that order, since each step reads what the previous one
            // wrote.
            SaveVals();
            UpdateTextBoundVal();
            SetGridLowerUpperVals(m_iCurParamSelectedIndex, m_nmFps[m_iCurParamSelectedIndex]);


        }

        /// <summary>
        /// Получает последний допустимый х при движении слайдеров фильтра.
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="iOldPos"></param>
        /// <param name="iNewPos"></param>
        /// <returns></returns>

        private int GetCorrectedVal(SliderMoveMode mode, int iOldPos, int iNewPos)
        {
            // Upper handle past the left end: snapped to the lower handle's right edge when the
            // lower bound is set, otherwise to one handle width.
            if (mode == SliderMoveMode.UpperSlider && iNewPos < 0) //иду за ограничение левое по верхнему.
            {
                if (!chkbLower.Checked)
                {
                    return m_iLowerSliderXPos + m_iSliderWidth;
                }
                return m_iSliderWidth;
            }
            // Upper handle past the right end: stopped so its whole width stays inside the panel,
            // e.g. 394 for a 404-pixel panel.
            if (mode == SliderMoveMode.UpperSlider && iNewPos + m_iSliderWidth > pnlSliders.Width)//иду за правое ограничение.
            {
                return pnlSliders.Width - m_iSliderWidth;
            }

            // The upper handle cannot cross the lower handle's right edge, even when the lower
            // bound is unset; e.g. with the lower handle at 60, a drag to 50 returns 70.
            if (mode == SliderMoveMode.UpperSlider && iNewPos < m_iLowerSliderXPos + m_iSliderWidth) //Толкаю нижнюю границу верх.
            {
                return m_iLowerSliderXPos + m_iSliderWidth;
            }

            // The lower handle stops at the panel's left end.
            if (mode == SliderMoveMode.LowerSlider && iNewPos < 0) //иду за левое ограничение.
            {
                return 0;
            }
            // Lower handle past the right end: placed just left of the upper handle when that
            // bound is set, otherwise two handle widths from the end, leaving room for the upper
            // handle.
            if (mode == SliderMoveMode.LowerSlider && iNewPos + m_iSliderWidth > pnlSliders.Width)//иду за правое ограничение.
            {
                if (!chkbUpper.Checked)
                {
                    return m_iUpperSliderXPos - m_iSliderWidth;
                }
                return (pnlSliders.Width - m_iSliderWidth - m_iSliderWidth);
            }

            // The lower handle cannot push past the upper one: with the upper handle at 200, a
            // drag to 195 (right edge 205) returns 190, so the two edges meet at 200.
            if (mode == SliderMoveMode.LowerSlider && iNewPos + m_iSliderWidth > m_iUpperSliderXPos) //Толкаю верхнюю границу вниз.
            {
                return m_iUpperSliderXPos - m_iSliderWidth;
            }
            if (mode == SliderMoveMode.LowerSlider && iNewPos + m_iSliderWidth > m_iUpperSliderXPos)
            {
                return iOldPos;
            }

            // The checks run in order and the first match wins; a position inside all limits is
            // returned unchanged.
            return iNewPos;

        }


        /// <summary>
        /// Проверяет попал ли курсор в слайдер.
        /// </summary>
        /// <param name="iX"></param>
        /// <returns></returns>
        private SliderMoveMode GetSliderHit(int iX)
        {
            // Edges are exclusive and the lower handle wins where the two overlap; a handle whose
            // "not set" box is ticked cannot be grabbed, matching the paint code that does not
            // draw it.
            if ((iX > m_rLowerSliderRect.X)
                && (iX < m_rLowerSliderRect.X + m_rLowerSliderRect.Width)
                && (!chkbLower.Checked)
                )
            {
                return SliderMoveMode.LowerSlider;
            }
            else if ((iX > m_rUpperSliderRect.X)
                && (iX < m_rUpperSliderRect.X + m_rUpperSliderRect.Width)
                && (!chkbUpper.Checked)
                )
            {
                return SliderMoveMode.UpperSlider;
            }
            return SliderMoveMode.none;
        }

        private void pnlSliders_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag; the bound values were already saved on each move.
            m_CurSliderMode = SliderMoveMode.none;
            pnlSliders.Cursor = nmGraphPainterCtl1.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Runs when the user toggles "not set", when DropBounds sets Checked, and when
        /// InitDlgUIFromFilter calls it directly.
        /// </summary>
        private void chkbLower_CheckedChanged(object sender, EventArgs e)
        {
            if (m_b_chkbLower_CheckedChanged)
            {
                return;
            }
            m_b_chkbLower_CheckedChanged = true;
            try
            {
                // A pending invalid edit blocks the toggle: the check box is flipped back (the
                // guard stops recursion) and nothing else changes.
                if (!CheckUpperMoreLowerStatus(true))
                {
                    chkbLower.Checked = !chkbLower.Checked;
                    return;
                }
                // The value box is enabled only while the bound is set.
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbLowerVal, !chkbLower.Checked);
                if (bInitFromPrj)
                {
                    // While loading, the current row's stored bounds are shown as they are.
                    SetFilterBoundsDlgUI(m_nmFps[m_iCurParamSelectedIndex].bLimitLower, m_nmFps[m_iCurParamSelectedIndex].dLimitLower,
                        m_nmFps[m_iCurParamSelectedIndex].bLimitUpper, m_nmFps[m_iCurParamSelectedIndex].dLimitUpper);
                    return;
                }
                if (!tbLowerVal.Enabled)
                {
                    tbLowerVal.Text = "";
                }
                // A newly set lower bound starts at the plot's left edge m_iMinX; the upper side
                // keeps its typed value, or takes m_iMaxX when unset, which is ignored because its
                // flag is false.
                SetFilterBoundsDlgUI(!chkbLower.Checked, m_iMinX, !chkbUpper.Checked, ((chkbUpper.Checked) ? m_iMaxX : Convert.ToDouble(tbUpperVal.Text)));
                if (tbLowerVal.Enabled)
                {
                    // The new value is marked as a lower edit and validated against the upper
                    // bound before it is saved.
                    m_BoundChanged = nmHistPlotFilterDlgBoundChanged.LowerChanged;
                    CheckUpperMoreLowerStatus(true);
                }
                // Saves the row, recounts passing points and rebuilds the list so the Lower column
                // updates.
                SaveVals();
                UpdateTextBoundVal();
                FillGrid();
            }
            finally
            {
                m_b_chkbLower_CheckedChanged = false;
            }
        }

        /// <summary>
        /// Same flow as chkbLower_CheckedChanged for the upper bound, with its own guard.
        /// </summary>
        private void chkbUpper_CheckedChanged(object sender, EventArgs e)
        {
            if (m_b_chkbUpper_CheckedChanged)
            {
                return;
            }
            m_b_chkbUpper_CheckedChanged = true;
            try
            {
                if (!CheckUpperMoreLowerStatus(true))
                {
                    chkbUpper.Checked = !chkbUpper.Checked;
                    return;
                }
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, tbUpperVal, !chkbUpper.Checked);
                if (bInitFromPrj)
                {
                    SetFilterBoundsDlgUI(m_nmFps[m_iCurParamSelectedIndex].bLimitLower, m_nmFps[m_iCurParamSelectedIndex].dLimitLower,
                        m_nmFps[m_iCurParamSelectedIndex].bLimitUpper, m_nmFps[m_iCurParamSelectedIndex].dLimitUpper);
                    return;
                }
                if (!tbUpperVal.Enabled)
                {
                    tbUpperVal.Text = "";
                }
                // A newly set upper bound starts at the plot's right edge m_iMaxX; the lower side
                // keeps its typed value, or takes m_iMinX when unset.
                SetFilterBoundsDlgUI(!chkbLower.Checked, ((chkbLower.Checked) ? m_iMinX : Convert.ToDouble(tbLowerVal.Text)), !chkbUpper.Checked, m_iMaxX);
                if (tbUpperVal.Enabled)
                {
                    m_BoundChanged = nmHistPlotFilterDlgBoundChanged.UpperChanged;
                    CheckUpperMoreLowerStatus(true);
                }
                SaveVals();
                UpdateTextBoundVal();
                FillGrid();
            }
            finally
            {
                m_b_chkbUpper_CheckedChanged = false;
            }
        }


        /// <summary>
        /// Инициализация фильтра для сеттингсов.
        /// </summary>
        /// <param name="bForceReinit">Если true - принудительно переинициализируем фильтр из модели.</param>
        private void InitNewFilter(bool bForceReinit)
        {
            // Creates the stored filter when it is missing or when forced, fills it with unset
            // bounds when it is empty or when forced, then takes m_nmFps as a copy so edits stay
            // local until ApplyChanges. With bForceReinit the stored filter is replaced at once,
            // before any OK.
            if (m_nmtiItem != null)
            {//For task
                if ((m_nmtiItem.Filter == null) | bForceReinit)
                {
                    m_nmtiItem.Filter = new nmFilter();
                }
                if ((m_nmtiItem.Filter.m_FilterSettings.Count == 0) | bForceReinit)
                {
                    m_nmtiItem.Filter.InitToNoneFromTask(m_nmtiItem);
                }
                m_nmFps = nmFilterParamSettings.CopyFromCol(m_nmtiItem.Filter.m_FilterSettings);
            }
            else
            {//For protocol
                // Protocol branch: the same steps, using the project's model information.
                if ((m_ProjInfo.ParamStudioProtocolFilter == null) | bForceReinit)
                {
                    m_ProjInfo.ParamStudioProtocolFilter = new nmFilter();
                }
                if ((m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings.Count == 0) | bForceReinit)
                {
                    m_ProjInfo.ParamStudioProtocolFilter.InitToNoneByModelInfo(m_ProjInfo);
                }
                m_nmFps = nmFilterParamSettings.CopyFromCol(m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings);
            }
        }

        /// <summary>
        /// Сохраняет данные, пришедшие из диалога. Вызывается при OK и применить.
        /// </summary>
        private void SaveVals()
        {
            // Nothing is saved before the first row is selected.
            if (m_iCurParamSelectedIndex < 0)
            {
                return;
            }

            // The flags are the inverse of the "not set" boxes.
            m_nmFps[m_iCurParamSelectedIndex].bLimitLower = !chkbLower.Checked;
            m_nmFps[m_iCurParamSelectedIndex].bLimitUpper = !chkbUpper.Checked;
            #region ограничения по нижней границе
            try
            {
                if (!chkbLower.Checked)
                {
                    m_nmFps[m_iCurParamSelectedIndex].dLimitLower = Convert.ToDouble(tbLowerVal.Text);
                }
                else
                {
                    m_nmFps[m_iCurParamSelectedIndex].dLimitLower = 0;
                }
            }
            catch
            {
            }
            #endregion
            #region ограничения по верхней границе
            try
            {
                if (!chkbUpper.Checked)
                {
                    m_nmFps[m_iCurParamSelectedIndex].dLimitUpper = Convert.ToDouble(tbUpperVal.Text);
                }
                else
                {
                    m_nmFps[m_iCurParamSelectedIndex].dLimitUpper = 1;
                }
            }
            catch
            {
            }
            #endregion
        }

        /// <summary>
        /// Проверка верхней и нижней границы. Если нижняя граница > верхней - выводит на экран месадж бокс.
        /// </summary>
        /// <param name="bCheck"></param>
        /// <returns></returns>
        private bool CheckUpperMoreLowerStatus(bool bCheck)
        {
            // Returns true at once when no edit is pending. Otherwise the marker is cleared first
            // so an edit is checked once; with bCheck false the edit is dropped unchecked, as
            // DropBounds does.
            nmHistPlotFilterDlgBoundChanged oldBoundChanged = m_BoundChanged;
            if (m_BoundChanged == nmHistPlotFilterDlgBoundChanged.None)
            {
                return true;
            }
            m_BoundChanged = nmHistPlotFilterDlgBoundChanged.None;
            if (!bCheck)
            {
                return true;
            }
            
            double dNewLower = 0;
            double dNewUpper = 1;
            // Both sides are re-read from the text boxes; on success they are written to the
            // current row, its cells and the painter.
            if (CheckVals(nmHistPlotFilterDlgBoundChanged.Both, out dNewLower, out dNewUpper))
            {
                m_nmFps[m_iCurParamSelectedIndex].dLimitLower = dNewLower;
                m_nmFps[m_iCurParamSelectedIndex].dLimitUpper = dNewUpper;
                SetGridLowerUpperVals(m_iCurParamSelectedIndex, m_nmFps[m_iCurParamSelectedIndex]);
                nmGraphPainterCtl1.SetFilterBounds(!chkbLower.Checked, !chkbLower.Checked, dNewLower, !chkbUpper.Checked, !chkbUpper.Checked, dNewUpper);
                return true;
            }
            else
            {
                // On failure, focus returns to the box that was edited and the row shows its last
                // stored values; callers use false to undo or block their action.
                if (nmHistPlotFilterDlgBoundChanged.LowerChanged == oldBoundChanged)
                {
                    tbLowerVal.Focus();
                }
                else
                {
                    tbUpperVal.Focus();
                }
                SetGridLowerUpperVals(m_iCurParamSelectedIndex, m_nmFps[m_iCurParamSelectedIndex]);
                return false;
            }
        }

        private void tbUpperVal_Leave(object sender, EventArgs e)
        {
            // Leaving a box marks its value as pending; the check happens at the next Enter key,
            // list focus, check box toggle, OK or Apply.
            m_BoundChanged = nmHistPlotFilterDlgBoundChanged.UpperChanged;
        }

        private void tbLowerVal_Leave(object sender, EventArgs e)
        {
            m_BoundChanged = nmHistPlotFilterDlgBoundChanged.LowerChanged;
        }

       

        private void tbLowerVal_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Saves the text before the key takes effect, for tbsVal_TextChanged; the Enter key
            // validates at once.
            _oldText = ((TextBox)sender).Text;

            if (e.KeyChar == '\r')
            {
                m_BoundChanged = nmHistPlotFilterDlgBoundChanged.LowerChanged;
                CheckUpperMoreLowerStatus(true);
            }
        }

        private void tbUpperVal_KeyPress(object sender, KeyPressEventArgs e)
        {
            _oldText = ((TextBox)sender).Text;

            if (e.KeyChar == '\r')
            {
                m_BoundChanged = nmHistPlotFilterDlgBoundChanged.UpperChanged;
                CheckUpperMoreLowerStatus(true);
            }
        }

        private bool tbsVal_TextChanged_called = false;

        private void tbsVal_TextChanged(object sender, EventArgs e)

        {
            // Rejects any text that fails double.TryParse under the current culture, including an
            // empty box, by restoring _oldText and moving the caret back one place; the flag stops
            // the restore from re-entering this handler.
            if (tbsVal_TextChanged_called)
            {
                return;
            }
            TextBox tbTemp = (TextBox)sender;
            double dTemp;
            if (!double.TryParse(tbTemp.Text, out dTemp))
            {
                tbsVal_TextChanged_called = true;
                int SelectionStart = tbTemp.SelectionStart;

                tbTemp.Text = _oldText;

                if (_oldText != null)
                {
                    if (_oldText.Length > 0 && SelectionStart > 0)
                    {
                        tbTemp.SelectionLength = 0;
                        tbTemp.SelectionStart = SelectionStart - 1;
                    }
                }
                tbsVal_TextChanged_called = false;
            }
        }
        /// <summary>
        /// Проверка введенных значений границ.
        /// </summary>
        /// <param name="bc"></param>
        /// <param name="dTestLower"></param>
        /// <param name="dTestUpper"></param>
        /// <returns></returns>
        private bool CheckVals(nmHistPlotFilterDlgBoundChanged bc, out double dTestLower, out double dTestUpper)
        {
            // Starts from the current row's stored values (0 and 1 when m_nmFps is null) and
            // overrides a side from its text box only when that bound is set and bc includes its
            // flag; with Both, each set bound is read.
            dTestLower = 0;
            dTestUpper = 1;
            if (m_nmFps != null)
            {
                dTestLower = m_nmFps[m_iCurParamSelectedIndex].dLimitLower;
                dTestUpper = m_nmFps[m_iCurParamSelectedIndex].dLimitUpper;
            }
            bool bTestLower = (!chkbLower.Checked) && ((int)bc & (int)nmHistPlotFilterDlgBoundChanged.LowerChanged) != (int)nmHistPlotFilterDlgBoundChanged.None;
            bool bTestUpper = (!chkbUpper.Checked) && ((int)bc & (int)nmHistPlotFilterDlgBoundChanged.UpperChanged) != (int)nmHistPlotFilterDlgBoundChanged.None;
            bool bTest = false;
            try
            {
                if (bTestLower)
                {
                    dTestLower = Convert.ToDouble(tbLowerVal.Text);
                }
            }
            catch
            {
                // Unparsable text reports an error for that side and fails the check.
                nmMessageBox.Show(this, nmMUI.nmMUISupport.frmHistPlotFilterDlgErr1, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            try
            {
                if (bTestUpper)
                {
                    dTestUpper = Convert.ToDouble(tbUpperVal.Text);
                }
            }
            catch
            {
                nmMessageBox.Show(this, nmMUI.nmMUISupport.frmHistPlotFilterDlgErr2, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The order test applies only when both sides were read, and equal values pass; e.g.
            // lower 5 with upper 3 fails with the third message, while lower 3 with upper 3
            // passes.
            bTest = !bTestLower || !bTestUpper;
            if (!bTest)
            {
                bTest = dTestLower <= dTestUpper;
            }
            if (!bTest)
            {
                nmMessageBox.Show(this, nmMUI.nmMUISupport.frmHistPlotFilterDlgErr3, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bTest;
        }

        /// <summary>
        /// Применяет внесенные изменения. Вызывается при OK и при "Применить".
        /// </summary>
        /// <returns>true - Если проверки прошли и границы корректны, false - в случае, если границы не корректны.</returns>
        private bool ApplyChanges()
        {
            // Stops on an invalid pending edit; otherwise it saves the row and assigns m_nmFps to
            // the task or protocol filter directly, without the CopyFromCol used in
            // UpdateTextBoundVal.
            if (!CheckUpperMoreLowerStatus(true))
                return false;
            SaveVals();
            if (m_nmtiItem != null)
            {
                m_nmtiItem.Filter.m_FilterSettings = m_nmFps;
            }
            else
            {
                m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings = m_nmFps;
            }
            return true;
        }

        #region Обработчики кнопок OK и Применить

        
        private void pbOk_Click(object sender, EventArgs e)
        {
            // Taking focus raises Leave on a text box being edited, which marks its value pending
            // so ApplyChanges validates it; the dialog closes only when that passes.
            pbOk.Focus();
            if (ApplyChanges())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Raised by Apply so the owner can redraw its histogram.
        /// </summary>
        public event ReDrawHistGraphDelegate ReDrawHistGraph;
        
        private void pbApply_Click(object sender, EventArgs e)
        {
            // The recount and the redraw event follow ApplyChanges whatever it returns.
            ApplyChanges();
            UpdateTextBoundVal();
            if (this.ReDrawHistGraph != null)
            {
                ReDrawHistGraph(this);
            }
        }


        #endregion
        #region Очистка границ фильтра

        private void pbClear_Click(object sender, EventArgs e)
        {
            // DropBounds ticks both "not set" boxes; UpdateFilterBoundValue then saves the row as
            // unset and refreshes the count and the row's cells.
            DropBounds();
            UpdateFilterBoundValue();
            nmGraphPainterCtl1.Refresh();
        }

        private void pbClearAll_Click(object sender, EventArgs e)
        {
            // Clears the current row, rebuilds the stored filter with all bounds unset, copies it
            // into m_nmFps, and reloads the list, plot and controls; the stored filter is reset
            // right away, not at OK.
            DropBounds();
            InitNewFilter(true);
            FillGrid();
            SelectParamInGrid(m_iCurParamSelectedIndex);
            UpdateHistgrPlot();
            InitDlgUIFromFilter(m_nmFps, m_iCurParamSelectedIndex);
            UpdateTextBoundVal();
        }
        #endregion
        #region Обработчик выбора параметра в таблице
        private void lwParamList_Enter(object sender, EventArgs e)
        {
            // Validates a pending edit when the list gains focus; a failure makes the next row
            // switch skip saving.
            m_bSaveOnlwParamListSelectedIndexChanged = CheckUpperMoreLowerStatus(true);
        }

        private void lwParamList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list raises this event also when the old row is deselected (index -1) and when
            // the same row is reselected; both cases are ignored.
            int iNewIndex = GetSelectedParamIndexInGrid();
            if (iNewIndex == m_iCurParamSelectedIndex)
            {
                return;
            }
            if (iNewIndex < 0)
            {
                return;
            }
            // Saves the row being left, unless its edit was rejected.
            if (m_bSaveOnlwParamListSelectedIndexChanged)
            {
                SaveVals();
            }
            m_bSaveOnlwParamListSelectedIndexChanged = true;
            m_iCurParamSelectedIndex = iNewIndex;
            
            // Draws the new parameter, then loads its stored bounds into the check boxes and text
            // boxes.
            UpdateHistgrPlot();
            InitDlgUIFromFilter(m_nmFps, m_iCurParamSelectedIndex);
            pnlSliders.Refresh();
        }


        #endregion
        #region Обработчик кнопки "Получить границы из задачи"

        /// <summary>
        /// Инициализация из задачи.
        /// </summary>
        private void InitFilterFromSelectedTask()
        {
            nmProjInfo.nmFilter curFilter = new nmProjInfo.nmFilter();
            // The accuracy box is ticked and written into the current m_nmFps first, so this holds
            // even when there is no selected task and m_nmFps otherwise stays as it was.
            cbxUseLimitAccuracy.Checked = true;
            cbxUseLimitAccuracy_CheckedChanged(null, null);
            // UseObjectivePrecision is set on the new filter before InitFromTask fills it; m_nmFps
            // then becomes a copy of that filter's settings.
            curFilter.m_FilterSettings.UseObjectivePrecision = true;
            nmProjInfo.nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;
            if (ti == null)
            {
                return;
            }
            curFilter.InitFromTask(ti);
            m_nmFps = nmFilterParamSettings.CopyFromCol(curFilter.m_FilterSettings);
        }

        /// <summary>
        /// Сброс границ фильтра
        /// </summary>
        protected void DropBounds()
        {
            // Discards any pending edit without checking, then ticks both "not set" boxes, which
            // runs their handlers, and empties the value boxes.
            this.CheckUpperMoreLowerStatus(false);
            tbUpperVal.Text = "1";
            tbLowerVal.Text = "0";
            chkbLower.Checked = chkbUpper.Checked = true;
            tbUpperVal.Text = "";
            tbLowerVal.Text = "";
        }

        private void pbGetSetsFromTask_Click(object sender, EventArgs e)
        {
            // Replaces every row with the selected task's bounds, then refreshes the list,
            // selection, count and controls.
            DropBounds();
            InitFilterFromSelectedTask();
            FillGrid();
            SelectParamInGrid(m_iCurParamSelectedIndex);
            UpdateTextBoundVal();
            InitDlgUIFromFilter(m_nmFps, m_iCurParamSelectedIndex);
        }

        private void pnlSliders_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the panel also ends a drag, so MouseMove does not resume it when the mouse
            // comes back.
            m_CurSliderMode = SliderMoveMode.none;
            pnlSliders.Cursor = nmGraphPainterCtl1.Cursor = System.Windows.Forms.Cursors.Default;
        }
        #endregion


        /// <summary>
        /// Создание грида со значениями фильтра.
        /// </summary>
        /// <param name="nmpi">Информация о проекте.</param>
        /// <param name="nmti">Задача, если null - используется фильтр протокола.</param>
        /// <returns>Грид созданный по данным настройкам.</returns>
        public static nmGrid.nmGridCtl CreateInitFilterGrid(nmProjInfo.nmProjInfoCls nmpi, nmProjInfo.nmTaskInfo nmti)
        {
            // Returns null when there is no project, no grid data or no columns.
            if (nmpi == null)
            {
                return null;
            }
            // A filter that has not been created yet is treated as empty settings.
            nmProjInfo.nmFilter srcFilter = (nmti != null) ? nmti.Filter : nmpi.ParamStudioProtocolFilter;
            nmProjInfo.nmFilterParamSettings fpsArray = (srcFilter != null) ? srcFilter.m_FilterSettings : null;
            #region источник данных, если пуст, то тогда его инициализировать
            // A missing or empty filter is shown as all-unset bounds built on a temporary filter;
            // the project and task are left unchanged.
            if ((fpsArray == null) || (fpsArray.Count == 0))
            {
                nmProjInfo.nmFilter tmpFilterNew = new nmProjInfo.nmFilter();
                if (nmti != null)
                {
                    tmpFilterNew.InitToNoneFromTask(nmti);
                }
                else
                {
                    tmpFilterNew.InitToNoneByModelInfo(nmpi);
                }
                fpsArray = nmProjInfo.nmFilterParamSettings.CopyFromCol(tmpFilterNew.m_FilterSettings);
            }
            #endregion

            nmGrid.nmGridCtl CustomGrid = new nmGrid.nmGridCtl();

            CustomGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            CustomGrid.CellAutoWidth = false;
            CustomGrid.FlagsOfUserOperationsEnabled = 156;
            CustomGrid.GridBackColor = System.Drawing.SystemColors.Window;
            CustomGrid.GridBackColorBkg = System.Drawing.Color.Gray;
            CustomGrid.GridBackColorFixed = System.Drawing.SystemColors.Control;
            CustomGrid.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            CustomGrid.GridForeColor = System.Drawing.SystemColors.WindowText;
            CustomGrid.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            CustomGrid.HeaderOrientation = nmShared.nmGridHeaderOrientation.nmGHOTop;
            CustomGrid.HeaderStyle = nmShared.nmGridHeaderStyle.nmGHSMultiColumn | nmShared.nmGridHeaderStyle.nmGHSColSpan;
            CustomGrid.Name = "nmGridCtl1";
            CustomGrid.Redraw = true;
            CustomGrid.ScrollPosH = 0;
            CustomGrid.ScrollPosV = 0;
            CustomGrid.Size = new System.Drawing.Size(400, 400);
            CustomGrid.SortColumnIndex = -1;
            CustomGrid.SortDirection = nmShared.nmGridSortDirection.nmGSDAscend;
            CustomGrid.TextVisible = false;



            #region Заполнение
            // Column 0 holds the row captions, and columns 1 onward map to fpsArray[i - 1]; e.g. 4
            // columns show the bounds of the first 3 settings.
            object[,] _objInfo = nmProjGridHelper.GetGridColumn(nmpi, true, true, 1, false);
            if (_objInfo == null)
            {
                return null;
            }
            CustomGrid.ValueArr = _objInfo;
            // Two appended rows: lower bounds first, then upper bounds.
            int iRToAdd = 2;//Row
            int iCToAdd = _objInfo.GetLength(1);//Column
            if (iCToAdd <= 0)
            {
                return null;
            }
            object[,] _objVal = new object[iRToAdd, iCToAdd];
            _objVal[0, 0] = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_ColumnHeader_chLower_Text;
            _objVal[1, 0] = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotFilterDlg_ColumnHeader_chUpper_Text;
            
            // Занесение данных из переменной в грид
            for (int i = 1; i < iCToAdd; i++)
            {
                nmProjInfo.nmFilterParamSetting fps = fpsArray[i - 1];
                _objVal[0, i] = (fps.bLimitLower) ? fps.dLimitLower.ToString() : nmMUI.nmMUISupport.csHistoryProtocolFilter_ValueBound_None;
                _objVal[1, i] = (fps.bLimitUpper) ? fps.dLimitUpper.ToString() : nmMUI.nmMUISupport.csHistoryProtocolFilter_ValueBound_None;
            }

            // The two rows go below the parameter rows, after which the column info is rebuilt and
            // the grid initialized.
            CustomGrid.ValueArrAddRange(_objVal);
            CustomGrid.ColInfoArrayUpdate();
            #endregion
            CustomGrid.InitGrid();

            return CustomGrid;
        }

        private void cbxUseLimitAccuracy_CheckedChanged(object sender, EventArgs e)
        {
            // Writes straight into the working copy; it reaches the stored filter through
            // ApplyChanges.
            m_nmFps.UseObjectivePrecision = cbxUseLimitAccuracy.Checked;
        }

        private void cbxShowFilteredOnly_CheckedChanged(object sender, EventArgs e)
        {
            // Same as the accuracy box: the working copy changes now, the stored filter at OK or
            // Apply.
            m_nmFps.ShowFilteredOnly = cbxShowFilteredOnly.Checked;
        }

    }
}
