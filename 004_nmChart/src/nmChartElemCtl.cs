/*
 * A WinForms user control that shows one element of a project chart: a model, an input or output
 * data file, or a file parameter, read from the project data through an element index. Setting
 * ElemID or ElemIndex resolves the index and the model (_m), then UpdateView colours the panel,
 * picks the icon, fills the name, host and file labels, and AlignElemControls sizes the control
 * around them. During a run, ExecutionTime, IterationFinished and the Progress* properties move
 * the progress bar and raise Progress with percent increases. Clicks on the panel, labels,
 * expanders, verbs, menu and approximation checker become ElemClick, ElemVerb, ElemExpand,
 * ElemCollapse and ElemPropertyChanged events, and DrawControlOnImage paints a static copy of the
 * labels onto an image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using nmChart.Properties;

using nmProjInfo;
using nmShared;
using nmShared2;
using nmWinControls;

namespace nmChart
{
    /// <summary>
    /// Most members read both m_Elem (the index into m_ProjInfo) and _m (the model bound to the
    /// element), so the project must be bound before an index or ID is assigned.
    /// </summary>
    public class nmChartElemCtl : UserControl
    {
        #region New Private Methods -- Support for Text and Images
        /// <summary>
        /// Character limits for TrimTextByLen: a text longer than its limit is cut to the limit
        /// minus FILLER's length and FILLER is appended, so the result is exactly the limit long; a
        /// 20-character model name becomes its first 15 characters plus "..", 17 in all.
        /// </summary>
        public static short MAX_MODEL_TEXT_LEN = 17;
        public static short MAX_LOOP_CONDITION_TEXT_LEN = 21;
        public static short MAX_HOST_TEXT_LEN = 16;
        public static short MAX_FILE_TEXT_LEN = 17;
        /// <summary>
        /// Appended to every trimmed text; its length is subtracted from the limit before cutting.
        /// </summary>
        public static string FILLER = "..";

        /// <summary>
        /// Highlighted reports true only when lblText's background equals this colour.
        /// </summary>
        protected static Color m_clrHighlightBack = nmSharedConst.iosoColor.BackHighlight;
        protected static Color m_clrHighlightFore = SystemColors.HighlightText;
        protected static Color m_clrNormalBack = SystemColors.Window;
        protected static Color m_clrNormalFore = SystemColors.WindowText;

        /// <summary>
        /// Replaces the verb tooltips set in InitializeComponent with localized resource strings;
        /// the constructor calls it right after InitializeComponent so these texts win.
        /// </summary>
        private void InitTextValuenmChartnmChartElemCtl()
        {
            toolTip.SetToolTip(this.picVerb1, nmMUI.nmMUISupportForm.nmChart_nmChartElemCtl_PictureBox_picVerb1_helpProvider_HelpString);
            toolTip.SetToolTip(this.picVerb2, nmMUI.nmMUISupportForm.nmChart_nmChartElemCtl_PictureBox_picVerb2_helpProvider_HelpString2);
            toolTip.SetToolTip(this.picVerb3, nmMUI.nmMUISupportForm.nmChart_nmChartElemCtl_PictureBox_picVerb3_helpProvider_HelpString);
        }
        /// <summary>
        /// Sent as an int through ElemPropertyChanged; lblAproximationChecker_Click raises
        /// AproximationUse after a successful toggle.
        /// </summary>
        public enum Properties
        {
            AproximationUse = 0,
            ApproximationAutoUpdateUse = 1
        }

        /// <summary>
        /// Maps an element to an index into lblIcon's ImageList; -1 is returned for null, Unknown,
        /// Proj and any type without an icon. The casts assume objElem matches nmpietType, and a
        /// mismatch throws InvalidCastException.
        /// </summary>
        protected int ImageIndexByElem(Object objElem, nmProjInfoElemType nmpietType)
        {
            if (objElem == null) return -1;

            switch (nmpietType)
            {
                case nmProjInfoElemType.Model:
                    nmModelInfo nmmi = (nmModelInfo)objElem;
                    return nmModelInfo.getModelImageIndex(nmmi.ModelTypeGuid);
                case nmProjInfoElemType.ModelFileIn:
                    nmDataFileInfo nmdfi = (nmDataFileInfo)objElem;
                    // A data input file with a transfer file attached gets the transfer icon
                    // instead of the plain input icon.
                    if (nmdfi.nmdfiTransferFile != null)
                        return nmSharedConst.nmTvModelIcon.ciImgIndexFileTransfer;
                    return nmSharedConst.nmTvModelIcon.ciImgIndexFileDatIn;
                case nmProjInfoElemType.ModelFileOut:
                    return nmSharedConst.nmTvModelIcon.ciImgIndexFileDatOut;
                case nmProjInfoElemType.ModelFileInParam:
                    nmFileParamInfo nmpfi = (nmFileParamInfo)objElem;
                    // The transfer check runs first, so a transfer parameter with a String format
                    // still gets the transfer icon.
                    if (nmFileParamType.Transfer == nmpfi.Type)
                        return nmSharedConst.nmTvModelIcon.ciImgIndexParamTransferFromOut;
                    if (nmFileParamFormatType.String == nmpfi.Format.FormatType)
                        return nmSharedConst.nmTvModelIcon.ciImgIndexParamInText;
                    return nmSharedConst.nmTvModelIcon.ciImgIndexParamIn;
                case nmProjInfoElemType.ModelFileOutParam:
                    return nmSharedConst.nmTvModelIcon.ciImgIndexParamOut;
                case nmProjInfoElemType.ModelFileOutArray:
                    return nmSharedConst.nmTvModelIcon.ciImgIndexArrayOut;

                case nmProjInfoElemType.Unknown:
                case nmProjInfoElemType.Proj:
                    return -1;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Returns null unchanged and leaves texts within the limit as they are. len must be at
        /// least FILLER.Length, or Substring gets a negative length; all limits used here are well
        /// above it.
        /// </summary>
        protected string TrimTextByLen(string s, int len)
        {
            if (s != null && s.Length > len)
                s = s.Substring(0, len - FILLER.Length) + FILLER;
            return s;
        }

        /// <summary>
        /// Returns the label text and puts the untrimmed text into fullText for a tooltip. File
        /// names are trimmed to the model limit, parameter names are returned whole, and
        /// unsupported types give null.
        /// </summary>
        protected string TextByElem(Object objElem, nmProjInfoElemType nmpietType, out string fullText)
        {
            fullText = null;
            if (objElem == null) return null;

            switch (nmpietType)
            {
                case nmProjInfoElemType.Model:
                    var nmmi = (nmModelInfo)objElem;

                    // For loop models the Separator is split on CR and LF characters with empty
                    // entries dropped, so "a\r\nb" gives ["a", "b"]; every other model gets an
                    // empty array, making both values empty.
                    var guides = nmModelTypeGuides.Loop == nmmi.ModelTypeGuid && !string.IsNullOrEmpty(nmmi.LoopConditionParam.Separator) ? nmmi.LoopConditionParam.Separator.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    string value1 = guides.Length > 0 ? guides[0] : "";
                    string value2 = guides.Length > 1 ? guides[1] : "";
                    // A loop shows LOOP_PREFIX plus the second separator line, or PredefinedValue
                    // when there is none: Separator "x\r\ny<3" gives "if y<3". Other models show
                    // their name.
                    string text = nmModelTypeGuides.Loop == nmmi.ModelTypeGuid ? LOOP_PREFIX + (string.IsNullOrEmpty(value2) ? nmmi.LoopConditionParam.PredefinedValue : value2) : nmmi.Name;
                    // The limit follows isLoopElem, the control's own model, not nmmi: 21
                    // characters for loops, 17 otherwise.
                    string shortText = TrimTextByLen(text, isLoopElem ? nmChartElemCtl.MAX_LOOP_CONDITION_TEXT_LEN : nmChartElemCtl.MAX_MODEL_TEXT_LEN);

                    // For loops the full text is PredefinedValue plus the first separator line on
                    // a new line, not the "if" text, so the tooltip and the label differ in
                    // content.
                    fullText = nmModelTypeGuides.Loop == nmmi.ModelTypeGuid ?
                        (nmmi.LoopConditionParam.PredefinedValue + (string.IsNullOrWhiteSpace(value1) ? "" : "\r\n" + value1)) : text;

                    return shortText;
                case nmProjInfoElemType.ModelFileIn:
                case nmProjInfoElemType.ModelFileOut:
                    fullText = ((nmDataFileInfo)objElem).Name;
                    return TrimTextByLen(fullText, nmChartElemCtl.MAX_MODEL_TEXT_LEN);
                case nmProjInfoElemType.ModelFileInParam:
                case nmProjInfoElemType.ModelFileOutParam:
                    // Parameter names are not trimmed; short and full text are the same string, so
                    // SetTextToLabel sets no tooltip for them.
                    return fullText = ((nmFileParamInfo)objElem).Name;


                case nmProjInfoElemType.Unknown:
                case nmProjInfoElemType.Proj:
                // Output arrays get no text, so lblText shows nothing.
                case nmProjInfoElemType.ModelFileOutArray:
                    return null;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Trims the text to len and passes the untrimmed text as the full text, so the tooltip
        /// appears only when trimming happened.
        /// </summary>
        private void SetTextToLabel(Label lbl, string text, int len)
        {
            SetTextToLabel(lbl, TrimTextByLen(text, len), text);
        }
        /// <summary>
        /// Sets the label's visible text and gives it the full text as tooltip only when the shown
        /// text is shorter.
        /// </summary>
        private void SetTextToLabel(Label lbl, string shortText, string fullText)
        {
            lbl.Text = shortText;
            // Model labels of a loop carry LOOP_PREFIX, which the full text lacks, so its 3
            // characters are taken off before comparing; the offset is chosen by element type, not
            // by which label is passed.
            int loopOffset = m_Elem.Type == nmProjInfoElemType.Model && ((nmModelInfo)m_ProjInfo.ElemFromIndex(m_Elem)).isLoop ? LOOP_PREFIX.Length : 0;
            // Passing null to SetToolTip clears any tooltip left from a previous text on this
            // label.
            var tooltipText = shortText != null && fullText != null && shortText.Length - loopOffset < fullText.Length ? fullText : null;
            toolTip.SetToolTip(lbl, tooltipText);
        }
        private void UpdateLabelFileOrTimeText()
        {
            // In status mode the file label shows the elapsed run time instead of the file name.
            if (StatusMode)
            {
                // ExecutionTime is treated as milliseconds and cut to whole seconds: 75500 gives
                // 75 s, shown by the "g" format as "0:01:15"; zero or negative gives "0:00:00".
                var time = TimeSpan.FromSeconds(ExecutionTime > 0 ? ExecutionTime / 1000 : 0);
                SetTextToLabel(lblFileName, time.ToString("g"), nmChartElemCtl.MAX_FILE_TEXT_LEN);
            }
            else
                SetTextToLabel(lblFileName, GetFileNameText(), nmChartElemCtl.MAX_FILE_TEXT_LEN);
        }

        private void UpdateLabelHostText()
        {

            // Host text is the model's IP, trimmed to 16 characters.
            SetTextToLabel(lblHost, GetHostText(), MAX_HOST_TEXT_LEN);
        }
        private void UpdateLabelNameText()
        {
            string fullText;
            // TextByElem fills fullText through its out parameter, so it must run before the
            // three-argument SetTextToLabel receives it.
            SetTextToLabel(lblText, TextByElem(m_ProjInfo.ElemFromIndex(m_Elem), m_Elem.Type, out fullText), fullText);
        }

        /// <summary>
        /// Arranges the child controls and sizes the element according to its type.
        /// </summary>
        /// <param name="bOnlyLoop">When set, only loop elements are arranged.</param>
        protected void AlignElemControls(bool bOnlyLoop = false)
        {
            // Lays out the child labels and sets the control's Width and Height per element type.
            // UpdateView passes true so only loop elements are re-laid out on each refresh; other
            // elements keep their layout until Arrows or TextWidth change.
            if (bOnlyLoop && !isLoopElem) return;

            // Adds the width of each arrow whose flag is set in m_Arrows; with both flags and
            // designer sizes that is 18 + 16 = 34 pixels.
            int arrowsWidth = ((m_Arrows & nmChartElemArrows.Left) != 0 ? lblArrowLeft.Width : 0) + ((m_Arrows & nmChartElemArrows.Right) != 0 ? lblArrowRight.Width : 0);
            // The border labels take the expanders' widths so the side margins match.
            lblRightBorder.Width = lblRightExpander.Width;
            lblLeftBorder.Width = lblLeftExpander.Width;
            // Places picVerb3 vertically from the panel height, its own height, the left
            // expander's top and, while the progress bar is shown, the bar's top.
            picVerb3.Top = pnlMain.Height - picVerb3.Height - lblLeftExpander.Top - (progressBar.Visible ? progressBar.Top : 0);

            switch (m_Elem.Type)
            {
                case nmProjInfoElemType.Model:
                    // Host and file texts are refreshed first because their label widths feed the
                    // width calculation below.
                    UpdateLabelHostText();
                    UpdateLabelFileOrTimeText();
                    // Width is arrows plus the widest of the four labels plus 10 plus both
                    // borders; with no arrows, a widest label of 90 and borders of 16 each, 90 +
                    // 10 + 32 = 132, which the designer MinimumSize of 160 raises to 160.
                    this.Width = arrowsWidth + Math.Max(lblFileName.Width, Math.Max(lblText.Width, Math.Max(lblIcon.Width, lblHost.Width))) + 10 + lblRightBorder.Width + lblLeftBorder.Width;
                    // Host and file labels go behind, name and icon to the front, so overlapping
                    // labels never hide the name.
                    lblHost.SendToBack();
                    lblFileName.SendToBack();
                    lblText.BringToFront();
                    lblIcon.BringToFront();
                    lblIcon2.SendToBack();
                    // The icon is centred horizontally, 5 pixels from the top of the panel.
                    lblIcon.Location = new Point((pnlMain.Width - lblIcon.Width) / 2, 5);
                    // Loop elements hide the host and file labels.
                    lblHost.Visible = lblFileName.Visible = !isLoopElem;
                    // The loop badge and its count show only for loops in status mode with a
                    // non-empty count text.
                    lblIcon2.Visible = lblLoopCount.Visible = isLoopElem && StatusMode && lblLoopCount.Text.Length > 0;
                    // In status mode a non-loop model hides its icon.
                    lblIcon.Visible = isLoopElem || !StatusMode;

                    if (isLoopElem)
                    {
                        // The height sum is clamped by the designer limits to between 96 and 130
                        // pixels.
                        this.Height = lblText.Height + lblIcon.Height + lblHost.Height + lblFileName.Height + 20;
                        lblText.TextAlign = ContentAlignment.MiddleCenter;
                        lblText.Font = new Font("Microsoft Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
                        lblText.AutoSize = true;
                        // Centred on the control's width, not the panel's, so the arrow labels
                        // shift it.
                        int textLeft = (this.Width - lblText.Width) / 2;
                        // Puts the name 30 pixels below the icon's vertical centre.
                        lblText.Location = new Point(textLeft, lblIcon.Top + lblIcon.Height / 2 - lblText.Height / 2 + 30);

                        if (StatusMode)
                        {
                            lblIcon2.Location = new Point((pnlMain.Width - lblIcon2.Width) / 2, lblText.Bottom);
                            lblLoopCount.Location = new Point(lblIcon2.Left + lblIcon2.Width / 2 - lblLoopCount.Width / 2, lblIcon2.Top + lblIcon2.Height / 2 - lblLoopCount.Height / 2 + 2);
                            // Counts of three or more characters use the smaller 6.75 point font
                            // so they fit the badge.
                            float fontSize = lblLoopCount.Text != null && lblLoopCount.Text.Length > 2 ? 6.75F : 8.25F;
                            lblLoopCount.Font = new Font("Microsoft Segoe UI", fontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
                        }
                    }
                    else if (_bProgressBarVisible)
                    {
                        // With the progress bar shown there is no icon row: height uses the bar's
                        // height and width grows by 9 pixels.
                        this.Height = lblText.Height + progressBar.Height + lblHost.Height + lblFileName.Height + 20;
                        this.Width += 9;
                        lblText.TextAlign = ContentAlignment.TopCenter;
                        lblText.AutoSize = true;
                        lblText.Location = new Point((pnlMain.Width - lblText.Width) / 2, 10);
                        int textHeight = lblText.Height;
                        // Host sits 15 pixels under the name, the file name directly under the
                        // host.
                        lblHost.Location = new Point((pnlMain.Width - lblHost.Width) / 2, textHeight + 15);
                        lblFileName.Location = new Point((pnlMain.Width - lblFileName.Width) / 2, lblHost.Height + textHeight + 15);
                    }
                    else
                    {
                        // Default model layout: icon, then name in bold, host and file name
                        // stacked downward.
                        this.Height = lblText.Height + lblIcon.Height + lblHost.Height + lblFileName.Height + 20;
                        lblText.TextAlign = ContentAlignment.TopCenter;
                        lblText.AutoSize = true;
                        lblText.Font = new Font("Microsoft Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
                        lblText.Location = new Point((pnlMain.Width - lblText.Width) / 2, lblIcon.Height + 10);
                        lblHost.Location = new Point((pnlMain.Width - lblHost.Width) / 2, lblText.Height + lblIcon.Height + 10);

                        // A file text at or above the limit is moved right by half of picVerb3's
                        // width, away from picVerb3 at the bottom left.
                        if (lblFileName.Text.Length >= MAX_FILE_TEXT_LEN)
                            lblFileName.Location = new Point((pnlMain.Width - lblFileName.Width) / 2 + picVerb3.Size.Width / 2, lblIcon.Height + lblHost.Height + lblText.Height + 10);
                        else
                            lblFileName.Location = new Point((pnlMain.Width - lblFileName.Width) / 2, lblIcon.Height + lblHost.Height + lblText.Height + 10);
                    }
                    break;
                // Data files stack icon, name and file name; width follows the wider of name and
                // icon.
                case nmProjInfoElemType.ModelFileIn:
                case nmProjInfoElemType.ModelFileOut:
                    UpdateLabelFileOrTimeText();
                    this.Width = arrowsWidth + (lblText.Width > lblIcon.Width ? lblText.Width : lblIcon.Width) + 10 + lblRightBorder.Width + lblLeftBorder.Width;
                    this.Height = lblText.Height + lblIcon.Height + lblFileName.Height + 15;
                    lblIcon.Location = new Point((pnlMain.Width - lblIcon.Width) / 2, 5);
                    lblText.Location = new Point((pnlMain.Width - lblText.Width) / 2, lblIcon.Height + 10);
                    lblFileName.Location = new Point((pnlMain.Width - lblFileName.Width) / 2, lblIcon.Height + lblText.Height + 15);
                    break;
                // Input parameters put the text on the left and the icon to its right.
                case nmProjInfoElemType.ModelFileInParam:
                    this.Width = arrowsWidth + lblText.Width + lblIcon.Width + 15;
                    this.Height = (lblText.Height > lblIcon.Height ? lblText.Height : lblIcon.Height) + 10;
                    // Whichever of text and icon is shorter is centred vertically against the
                    // taller one; the taller one sits 5 pixels down.
                    lblIcon.Location = new Point(lblText.Width + 5, lblText.Height > lblIcon.Height ? (lblText.Height - lblIcon.Height) / 2 : 5);
                    lblText.Location = new Point(5, lblText.Height > lblIcon.Height ? 5 : (lblIcon.Height - lblText.Height) / 2);
                    break;
                // Output parameters mirror the input layout: icon on the left, text to its right.
                case nmProjInfoElemType.ModelFileOutParam:
                    this.Width = arrowsWidth + lblText.Width + lblIcon.Width + 15;
                    this.Height = (lblText.Height > lblIcon.Height ? lblText.Height : lblIcon.Height) + 10;
                    lblIcon.Location = new Point(5, lblText.Height > lblIcon.Height ? (lblText.Height - lblIcon.Height) / 2 : 5);
                    lblText.Location = new Point(lblIcon.Width + 5, lblText.Height > lblIcon.Height ? 5 : (lblIcon.Height - lblText.Height) / 2);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// True only when the project, the index and the model resolved from it all exist and the
        /// model's type is the loop type.
        /// </summary>
        private bool isLoopElem
        {
            get
            {
                if (m_ProjInfo == null || m_Elem == null) return false;

                var model = m_ProjInfo.ModelFromIndex(m_Elem);
                if (model == null) return false;

                return nmModelTypeGuides.Loop == model.ModelTypeGuid;
            }
        }

        /// <summary>
        /// Updates the look of the element according to the project data.
        /// </summary>
        public void UpdateView()
        {
            // Runs first because it also sets BackColor; the switch below overrides that colour
            // for data files and parameters.
            UpdateApproximationViewFromBaseModel();

            object elem = m_ProjInfo.ElemFromIndex(m_Elem);
            // In status mode the icon index is left as is, so an image set by the StatusMode
            // setter stays.
            if (!StatusMode)
                lblIcon.ImageIndex = ImageIndexByElem(elem, m_Elem.Type);

            bool verb2Visible = false;
            if (_m != null)
            {
                // The panel gets the model type, which StatusMode, ProgressBarVisible and
                // toolTip_Popup read to tell loops.
                pnlMain.ModelType = _m.ModelTypeGuid;
                if (isLoopElem)
                {
                    // A loop's icon tooltip shows the model name.
                    toolTip.SetToolTip(lblIcon, _m.Name);
                }
                else if (!_m.isEmbedded)
                {
                    // The eye image shows "on" only when ShowGUI is set and UiMode is not the
                    // default value.
                    bool showGui = _m.ShowGUI && _m.UiMode != default(nmModelInfo.UiModes);
                    picVerb2.BackgroundImage = showGui ? Resources.eye_yes16 : Resources.eye_no16;
                    verb2Visible = true;
                }
            }
            // The setter returns early for loops, so a loop's picVerb2 keeps its state.
            ElemVerb2Visible = verb2Visible;

            pnlMain.ElemType = m_Elem.Type;
            // Each file and parameter type has a fixed background colour; everything else is a
            // model.
            switch (m_Elem.Type)
            {
                case nmProjInfoElemType.ModelFileIn:
                    BackColor = Color.DarkSeaGreen;
                    break;
                case nmProjInfoElemType.ModelFileOut:
                    BackColor = Color.SandyBrown;
                    break;
                case nmProjInfoElemType.ModelFileInParam:
                    BackColor = Color.LightGreen;
                    break;
                case nmProjInfoElemType.ModelFileOutParam:
                    BackColor = Color.Salmon;
                    break;
                default:
                    // Models get the approximation colour when approximation is checked, otherwise
                    // the shared finished-model colour.
                    BackColor = AproximationChecked ? Color.FromArgb(204, 232, 255) : nmSharedConst.iosoColor.clrChartColorFinishedForModel;
                    break;
            }

            // The name is set after the colour so AlignElemControls, called below for loops, sees
            // the current text width.
            UpdateLabelNameText();
            if (isLoopElem)
                lblLoopCount.Text = m_ProjInfo.ModelFromIndex(m_Elem).LocalPath;

            // The left expander shows only for data files that have parameters; the setter ignores
            // loops.
            LeftExpanderVisible = ExpanderVisibleByElemIndex(m_Elem);
            // DoubleBordersVisibleByElemIndex returns false here, so both border labels are
            // hidden.
            lblRightBorder.Visible = lblLeftBorder.Visible = DoubleBordersVisibleByElemIndex(m_Elem);
            lblHost.Visible = IsHostVisible();
            lblFileName.Visible = IsFileNameVisible();

            AlignElemControls(true);
            // Runs last so that, for data files, its parameter list replaces the tooltips
            // SetTextToLabel put on lblText, lblHost and lblFileName.
            UpdateFileToolTip();
        }

        /// <summary>
        /// For data files, builds the file's parameter display names, one per line, and sets that
        /// text as tooltip on the panel and all four text labels.
        /// </summary>
        private void UpdateFileToolTip()
        {
            if (m_Elem.Type != nmProjInfoElemType.ModelFileIn &&
                m_Elem.Type != nmProjInfoElemType.ModelFileOut) return;

            object elem = m_ProjInfo.ElemFromIndex(m_Elem);
            if (elem == null) return;

            var nmdfi = (nmDataFileInfo)elem;
            var sb = new StringBuilder();
            for (int i = 0; i < nmdfi.Params.Count; i++)
            {
                // Each name is padded by spaces and ends with a newline; parameters p1 and p2 give
                // " p1 \n p2 \n".
                sb.Append(" " + m_ProjInfo.ParamGetDisplayName(nmdfi.Params[i], false) + " \n");
            }

            string tooltipText = sb.ToString();
            toolTip.SetToolTip(pnlMain, tooltipText);
            toolTip.SetToolTip(lblText, tooltipText);
            toolTip.SetToolTip(lblIcon, tooltipText);
            toolTip.SetToolTip(lblHost, tooltipText);
            toolTip.SetToolTip(lblFileName, tooltipText);
        }

        /// <summary>
        /// Returns false for every index, so the double side borders are neither shown nor drawn by
        /// DrawControlOnImage.
        /// </summary>
        protected bool DoubleBordersVisibleByElemIndex(nmProjInfoElemIndex pieIndex)
        {
            return false;
        }

        /// <summary>
        /// True for models and for data input and output files; parameters have no file label.
        /// </summary>
        protected bool IsFileNameVisible()
        {
            return m_Elem.Type == nmProjInfoElemType.Model ||
                   m_Elem.Type == nmProjInfoElemType.ModelFileIn ||
                   m_Elem.Type == nmProjInfoElemType.ModelFileOut;
        }

        /// <summary>
        /// Returns the file-name part of the path: the model's LocalPath for models, the data
        /// file's LocalPath for files, "" for anything else or a missing element.
        /// </summary>
        protected string GetFileNameText()
        {
            if (m_Elem.Type == nmProjInfoElemType.Model)
            {
                // For models the first entry of Indexes is used as the position in the project's
                // model list.
                var model = m_ProjInfo.Models[m_Elem.Indexes[0]];
                return model != null ? Path.GetFileName(model.LocalPath) : "";
            }

            if (m_Elem.Type != nmProjInfoElemType.ModelFileIn &&
                m_Elem.Type != nmProjInfoElemType.ModelFileOut) return "";

            object elem = m_ProjInfo.ElemFromIndex(m_Elem);
            if (elem == null) return "";

            return Path.GetFileName(((nmDataFileInfo)elem).LocalPath);
        }

        /// <summary>
        /// Only models show a host label.
        /// </summary>
        protected bool IsHostVisible()
        {
            return m_Elem.Type == nmProjInfoElemType.Model;
        }

        /// <summary>
        /// Reads the model through Indexes[0] whatever the element type; AlignElemControls calls it
        /// only for models.
        /// </summary>
        protected string GetHostText()
        {
            var model = m_ProjInfo.Models[m_Elem.Indexes[0]];
            return model != null ? model.IP : "";
        }

        /// <summary>
        /// True only for data files with at least one parameter; the cast assumes the index
        /// resolves to a data file.
        /// </summary>
        protected bool ExpanderVisibleByElemIndex(nmProjInfoElemIndex nmpieIndex)
        {
            switch (nmpieIndex.Type)
            {
                case nmProjInfoElemType.ModelFileIn:
                case nmProjInfoElemType.ModelFileOut:
                    return ((nmDataFileInfo)m_ProjInfo.ElemFromIndex(nmpieIndex)).Params.Count > 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Binds a new project and re-resolves the current ID against it: the ElemID setter
        /// rebuilds the index and _m and calls UpdateView.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProjInfo)
        {
            m_ProjInfo = nmpiProjInfo;
            ElemID = (int)m_uiID;
        }

        /// <summary>
        /// SetTextToLabel subtracts this prefix's length when deciding if a loop label was trimmed.
        /// </summary>
        const string LOOP_PREFIX = "if ";
        #endregion
        private nmChartPanel pnlMain;
        private Label lblText;
        private Label lblArrowLeft;
        private Label lblArrowRight;
        private Label lblIcon;
        private Label lblRightBorder;
        private Label lblLeftBorder;
        private Label lblHost;
        private Label lblTopBorder;
        private Label lblBottomBorder;
        private ProgressBar progressBar;
        private nmChartPanel lblLeftExpander;
        private nmChartPanel lblRightExpander;
        private Label lblFileName;
        private ToolTip toolTip;
        private PictureBox picVerb1;
        private PictureBox picVerb2;
        private PictureBox picVerb3;
        private Label lblLoopCount;
        private PictureBox lblIcon2;
        private Label lblApproximationA;
        private Label lblApproximationE;
        private Label lblApproximationChecker;
        private Label lblMenu;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The model bound to this element, refreshed on every ElemIndex assignment; many setters
        /// compare its type with the loop type and return early for loops.
        /// </summary>
        private nmModelInfo _m;
        private bool _isRunningProject;
        /// <summary>
        /// Last percent sent through Progress; only increases are reported, and it returns to 0
        /// when ProgressValue is set to the minimum.
        /// </summary>
        private int _percent;

        /// <summary>
        /// Never null after the ElemIndex setter, which replaces null with a fresh index.
        /// </summary>
        protected nmProjInfoElemIndex m_Elem = new nmProjInfoElemIndex();
        /// <summary>
        /// ID resolved from m_Elem; 0 when no project is bound.
        /// </summary>
        protected uint m_uiID;
        protected nmProjInfoCls m_ProjInfo;
        protected nmChartElemArrows m_Arrows;

        /// <summary>
        /// -1 until the owner sets a level; TopLevel is true only at level 0.
        /// </summary>
        protected int _iLevel = -1;
        protected int _iColIndex = -1;
        protected bool _bFileTransfer;
        /// <summary>
        /// Mirrors the last value given to the new Visible property.
        /// </summary>
        protected bool m_bDisplay = true;
        protected bool _bSelected;

        /// <summary>
        /// Iteration times for the progress average, at most MAX_RUNNING_TIME_ARRAY_LENGTH entries.
        /// </summary>
        protected ArrayList _iterations = new ArrayList(MAX_RUNNING_TIME_ARRAY_LENGTH);
        protected bool _bProgressBarVisible;

        /// <summary>
        /// Set by the owner; FullFrameRect unites them with FrameRect when they are not empty.
        /// </summary>
        public Rectangle InFilesRect = Rectangle.Empty;
        public Rectangle OutFilesRect = Rectangle.Empty;

        readonly Color SelectedColor = Color.Green;
        private readonly Color ModelColor = Color.FromArgb(200, 200, 200);

        protected short _maxIterationsCount;
        protected short _currentIteration;
        protected int _executionTime;
        protected bool _statusMode;
        /// <summary>
        /// Expander state is kept only in the expander's text: "-" is expanded, "+" collapsed.
        /// </summary>
        const string csExpanded = "-";
        const string csCollapsed = "+";

        const int SelectedBorderWidth = 3;
        /// <summary>
        /// Cap on stored iteration times; further times are dropped, so the average covers the
        /// first 100 iterations.
        /// </summary>
        const short MAX_RUNNING_TIME_ARRAY_LENGTH = 100;

        private nmModelInfo.ReadinessStages _readinessStage = nmModelInfo.ReadinessStages.None;

        #region Public Fields
        /// <summary>
        /// The aliases share values: Run is 1, Compare is 3 and AutoUpdate is 4; RaiseElemVerb
        /// sends the value as an int.
        /// </summary>
        public enum Verbs { Verb1 = 1, Verb2, ApproximationShowCompareDialog, ShowMenu, Run = Verb1, Compare = ApproximationShowCompareDialog, AutoUpdate = ShowMenu };
        #endregion

        #region Constructors and Dispose

        //
        //  Constructors
        //

        public nmChartElemCtl(nmProjInfoCls nmpiProj, uint uiElemID, ImageList imgList, bool bVisible, nmChartElemArrows nmceaArrows)
        {
            // Children must exist before the localized tooltips are set on them.
            InitializeComponent();
            InitTextValuenmChartnmChartElemCtl();

            // The E label starts with an unknown count; SetAproximationChecked returns false at
            // once here because no project is bound yet.
            UpdateApproximationModelPointsNumber(-1);
            SetAproximationChecked(false, false);
            lblLoopCount.Text = "";
            lblLeftExpander.BackColor = Control.DefaultBackColor;
            lblRightExpander.BackColor = Control.DefaultBackColor;
            lblLeftExpander.Radius = 5;
            lblRightExpander.Radius = 5;
            lblLeftExpander.IsButtonStyle = true;
            lblRightExpander.IsButtonStyle = true;

            // Builds the rounded outline from the current client rectangle; the Resize handler
            // does the same on every size change.
            CalcPanelRegion();

            // Runs before a project is bound, so its AlignElemControls call sees a blank index.
            Arrows = nmceaArrows;
            this.Visible = bVisible;

            // The ImageList is set before the element is bound so the icon index chosen by
            // UpdateView resolves to an image.
            ImageList = imgList;
            // ProjInfoUpdate binds the project and re-applies ID 0 from m_uiID; the next line then
            // binds the real element, each through the ElemIndex setter and UpdateView.
            ProjInfoUpdate(ref nmpiProj);
            ElemID = (int)uiElemID;

            // _bProgressBarVisible is still false here, so the bar starts hidden.
            progressBar.Visible = _bProgressBarVisible;

            // m_Elem is set by ElemID

            _m = m_ProjInfo.IdToModel(uiElemID);

            // update view should be last
            UpdateView();

        }

        #endregion Constructors and Dispose
        #region Public Properties

        //
        //  Public Properties
        //
        public override Color BackColor
        {
            // The panel fills the control, so its colour is the one seen; the getter reads it from
            // there.
            get
            {
                return this.pnlMain.BackColor;
            }
            set
            {
                // Setting base.BackColor raises BackColorChanged, whose handler runs UpdateView
                // under a re-entry guard.
                base.BackColor = this.pnlMain.BackColor = value;
            }
        }

        /// <summary>
        /// While a project runs, the run and GUI verbs are disabled and the approximation checker
        /// shows a message instead of toggling.
        /// </summary>
        public bool IsRunningProject
        {
            get
            {
                return _isRunningProject;
            }
            set
            {
                _isRunningProject = value;
                SetVerbEnabled(Verbs.Verb1, !value);
                SetVerbEnabled(Verbs.Verb2, !value);
            }
        }

        /// <summary>
        /// Copies the approximation settings of the active project's model with the same ID into
        /// _m, passing false to CopyTo; _m must not be null.
        /// </summary>
        public void UpdateApproximationFromBaseModel()
        {

            var baseModel = nmProjInfoCls.ActiveProject.Models[_m.ID];
            if (baseModel == null) return;

            baseModel.ApproximationModel.CopyTo(_m.ApproximationModel, false);
        }

        /// <summary>
        /// Shows, hides and fills the approximation widgets and menu from _m's approximation
        /// settings, and sets the approximation background colour.
        /// </summary>
        public void UpdateApproximationViewFromBaseModel()
        {
            // Assigning BackColor raises BackColorChanged; the guarded handler calls UpdateView,
            // which calls back here.
            this.BackColor = this.AproximationChecked ? Color.FromArgb(204, 232, 255) : nmSharedConst.iosoColor.clrChartColorFinishedForModel;

            // The widgets belong only to a non-loop model element whose own ID is the model's ID,
            // and only while the progress bar is shown.
            var visible = _m != null && !_m.isLoop && this.ElemID == _m.ID && _bProgressBarVisible;
            lblMenu.Visible = visible;
            // The approximation labels also need the global availability setting; the menu does
            // not.
            lblApproximationA.Visible = lblApproximationE.Visible = lblApproximationChecker.Visible = visible = visible && nmShared.lornetroSettings.ApproximationIsAvailable;

            if (visible)
            {
                //Обновляем E а затем смотрим какой должна быть галка (т.к. в общем случае она может быть отменена из-за проблем с моделью)
                UpdateApproximationFromBaseModel();

                // The E label is hidden when no approximation model path is set.
                this.lblApproximationE.Visible = !string.IsNullOrEmpty(_m.ApproximationModel.ModelPath);
                // The tooltip on both labels is the model path, or a localized "not selected" text
                // when empty.
                var fileNameTTValue = string.IsNullOrEmpty(_m.ApproximationModel.ModelPath) ? nmMUI.nmMUISupportForm.nmChart_nmChartElemCtl_Approximation_ToolTipText_ModelNotSelected : _m.ApproximationModel.ModelPath;

                toolTip.SetToolTip(this.lblApproximationA, fileNameTTValue);
                toolTip.SetToolTip(this.lblApproximationE, fileNameTTValue);

                this.lblApproximationE.BackColor = this.lblApproximationA.BackColor = Color.Transparent;
                // Label text is black when approximation is checked, grey otherwise.
                this.lblApproximationE.ForeColor = this.lblApproximationA.ForeColor = this.AproximationChecked ? Color.Black : Color.Gray;

                // Three cases: the approximation file exists, so its point count is shown; it is
                // in use but missing, so a red warning with yellow text is shown; otherwise the
                // count shows "?".
                if (_m.ApproximationModel.Exists())
                {
                    this.UpdateApproximationModelPointsNumber(_m.ApproximationModel.PointsCount);
                }
                else if (_m.ApproximationModel.Use)
                {
                    this.lblApproximationE.Text = nmMUI.nmMUISupportForm.nmChart_nmChartElemCtl_lblApproximationE_Text_FileNotFound;
                    this.lblApproximationE.BackColor = Color.Red;
                    this.lblApproximationE.ForeColor = Color.Yellow;
                }
                else
                    this.UpdateApproximationModelPointsNumber(-1);

                // The checker image follows Use.
                this.lblApproximationChecker.Image = _m.ApproximationModel.Use ? Resources.status_approximation_on
                    : Resources.status_approximation_off;

                // Use takes precedence over AutoUpdate when choosing the A image.
                this.lblApproximationA.Image = _m.ApproximationModel.Use ? Resources.Ap_s
                    : _m.ApproximationModel.AutoUpdate.Use ? Resources.А_re : Resources.Ap;

                // The A label is disabled when the path is empty or whitespace.
                this.lblApproximationA.Enabled = !string.IsNullOrWhiteSpace(_m.ApproximationModel.ModelPath);
            }
            else
                this.UpdateApproximationModelPointsNumber(-1);
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip component.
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
        /// Creates the child controls, wires their events and sets the size limits of 160x96 to
        /// 200x130, which clamp every Width and Height assignment in AlignElemControls. pnlMain
        /// fills the space between the arrows docked left and right, and BackColorChanged is
        /// subscribed after the initial colour is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmChartElemCtl));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.picVerb3 = new System.Windows.Forms.PictureBox();
            this.picVerb2 = new System.Windows.Forms.PictureBox();
            this.picVerb1 = new System.Windows.Forms.PictureBox();
            this.lblArrowRight = new System.Windows.Forms.Label();
            this.lblArrowLeft = new System.Windows.Forms.Label();
            this.pnlMain = new nmChart.nmChartPanel();
            this.lblMenu = new System.Windows.Forms.Label();
            this.lblIcon = new System.Windows.Forms.Label();
            this.lblLoopCount = new System.Windows.Forms.Label();
            this.lblLeftExpander = new nmChart.nmChartPanel();
            this.lblText = new System.Windows.Forms.Label();
            this.lblHost = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblRightExpander = new nmChart.nmChartPanel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblRightBorder = new System.Windows.Forms.Label();
            this.lblLeftBorder = new System.Windows.Forms.Label();
            this.lblBottomBorder = new System.Windows.Forms.Label();
            this.lblTopBorder = new System.Windows.Forms.Label();
            this.lblIcon2 = new System.Windows.Forms.PictureBox();
            this.lblApproximationE = new System.Windows.Forms.Label();
            this.lblApproximationChecker = new System.Windows.Forms.Label();
            this.lblApproximationA = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picVerb3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVerb2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVerb1)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblIcon2)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTip_Popup);
            // 
            // picVerb3
            // 
            this.picVerb3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picVerb3.BackColor = System.Drawing.Color.Transparent;
            this.picVerb3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picVerb3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picVerb3.Image = global::nmChart.Properties.Resources.save2;
            this.picVerb3.Location = new System.Drawing.Point(6, 92);
            this.picVerb3.Name = "picVerb3";
            this.picVerb3.Size = new System.Drawing.Size(16, 16);
            this.picVerb3.TabIndex = 17;
            this.picVerb3.TabStop = false;
            this.toolTip.SetToolTip(this.picVerb3, "Показать диалог для настройки хранимого файла");
            this.picVerb3.Visible = false;
            this.picVerb3.Click += new System.EventHandler(this.picVerb3_Click);
            // 
            // picVerb2
            // 
            this.picVerb2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.picVerb2.BackColor = System.Drawing.Color.Transparent;
            this.picVerb2.BackgroundImage = global::nmChart.Properties.Resources.eye_yes16;
            this.picVerb2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picVerb2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picVerb2.Enabled = false;
            this.picVerb2.Location = new System.Drawing.Point(140, 90);
            this.picVerb2.Name = "picVerb2";
            this.picVerb2.Size = new System.Drawing.Size(20, 20);
            this.picVerb2.TabIndex = 16;
            this.picVerb2.TabStop = false;
            this.toolTip.SetToolTip(this.picVerb2, "Дополнительные функции 2");
            this.picVerb2.Visible = false;
            this.picVerb2.Click += new System.EventHandler(this.picVerb2_Click);
            // 
            // picVerb1
            // 
            this.picVerb1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picVerb1.BackColor = System.Drawing.Color.Transparent;
            this.picVerb1.BackgroundImage = global::nmChart.Properties.Resources.model_run_top;
            this.picVerb1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picVerb1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picVerb1.Location = new System.Drawing.Point(142, 4);
            this.picVerb1.Name = "picVerb1";
            this.picVerb1.Size = new System.Drawing.Size(16, 16);
            this.picVerb1.TabIndex = 15;
            this.picVerb1.TabStop = false;
            this.toolTip.SetToolTip(this.picVerb1, "Запустить модель");
            this.picVerb1.Visible = false;
            this.picVerb1.Click += new System.EventHandler(this.picVerb1_Click);
            // 
            // lblArrowRight
            // 
            this.lblArrowRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblArrowRight.Image = ((System.Drawing.Image)(resources.GetObject("lblArrowRight.Image")));
            this.lblArrowRight.Location = new System.Drawing.Point(184, 0);
            this.lblArrowRight.Name = "lblArrowRight";
            this.lblArrowRight.Size = new System.Drawing.Size(16, 130);
            this.lblArrowRight.TabIndex = 2;
            // 
            // lblArrowLeft
            // 
            this.lblArrowLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblArrowLeft.Image = ((System.Drawing.Image)(resources.GetObject("lblArrowLeft.Image")));
            this.lblArrowLeft.Location = new System.Drawing.Point(0, 0);
            this.lblArrowLeft.Name = "lblArrowLeft";
            this.lblArrowLeft.Size = new System.Drawing.Size(18, 130);
            this.lblArrowLeft.TabIndex = 1;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlMain.Controls.Add(this.lblMenu);
            this.pnlMain.Controls.Add(this.lblIcon);
            this.pnlMain.Controls.Add(this.lblLoopCount);
            this.pnlMain.Controls.Add(this.lblLeftExpander);
            this.pnlMain.Controls.Add(this.picVerb3);
            this.pnlMain.Controls.Add(this.lblText);
            this.pnlMain.Controls.Add(this.picVerb2);
            this.pnlMain.Controls.Add(this.lblHost);
            this.pnlMain.Controls.Add(this.lblFileName);
            this.pnlMain.Controls.Add(this.lblRightExpander);
            this.pnlMain.Controls.Add(this.progressBar);
            this.pnlMain.Controls.Add(this.lblRightBorder);
            this.pnlMain.Controls.Add(this.lblLeftBorder);
            this.pnlMain.Controls.Add(this.lblBottomBorder);
            this.pnlMain.Controls.Add(this.lblTopBorder);
            this.pnlMain.Controls.Add(this.picVerb1);
            this.pnlMain.Controls.Add(this.lblIcon2);
            this.pnlMain.Controls.Add(this.lblApproximationE);
            this.pnlMain.Controls.Add(this.lblApproximationChecker);
            this.pnlMain.Controls.Add(this.lblApproximationA);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.ElemType = nmProjInfo.nmProjInfoElemType.Unknown;
            this.pnlMain.Location = new System.Drawing.Point(18, 0);
            this.pnlMain.ModelType = new System.Guid("0f5efff5-d8bc-4bdb-845d-217baa6f08b9");
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Selected = false;
            this.pnlMain.Size = new System.Drawing.Size(166, 130);
            this.pnlMain.TabIndex = 0;
            this.pnlMain.Click += new System.EventHandler(this.pnlMain_Click);
            this.pnlMain.DoubleClick += new System.EventHandler(this.lbl_DoubleClick);
            // 
            // lblMenu
            // 
            this.lblMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMenu.BackColor = System.Drawing.Color.Transparent;
            this.lblMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblMenu.Image = global::nmChart.Properties.Resources.menu16;
            this.lblMenu.Location = new System.Drawing.Point(140, 3);
            this.lblMenu.Name = "lblMenu";
            this.lblMenu.Size = new System.Drawing.Size(20, 20);
            this.lblMenu.TabIndex = 24;
            this.lblMenu.Click += new System.EventHandler(this.lblMenu_Click);
            this.lblMenu.MouseEnter += new System.EventHandler(this.lblMenu_MouseEnter);
            this.lblMenu.MouseLeave += new System.EventHandler(this.lblMenu_MouseLeave);
            // 
            // lblIcon
            // 
            this.lblIcon.BackColor = System.Drawing.Color.Transparent;
            this.lblIcon.Location = new System.Drawing.Point(30, 12);
            this.lblIcon.Name = "lblIcon";
            this.lblIcon.Size = new System.Drawing.Size(24, 24);
            this.lblIcon.TabIndex = 0;
            this.lblIcon.Click += new System.EventHandler(this.pnlMain_Click);
            this.lblIcon.DoubleClick += new System.EventHandler(this.lbl_DoubleClick);
            // 
            // lblLoopCount
            // 
            this.lblLoopCount.AutoSize = true;
            this.lblLoopCount.BackColor = System.Drawing.Color.Transparent;
            this.lblLoopCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblLoopCount.ForeColor = System.Drawing.Color.Gray;
            this.lblLoopCount.Location = new System.Drawing.Point(72, 92);
            this.lblLoopCount.Name = "lblLoopCount";
            this.lblLoopCount.Size = new System.Drawing.Size(28, 15);
            this.lblLoopCount.TabIndex = 19;
            this.lblLoopCount.Text = "888";
            this.lblLoopCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblLoopCount.Visible = false;
            // 
            // lblLeftExpander
            // 
            this.lblLeftExpander.ElemType = nmProjInfo.nmProjInfoElemType.Unknown;
            this.lblLeftExpander.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblLeftExpander.Location = new System.Drawing.Point(6, 6);
            this.lblLeftExpander.ModelType = new System.Guid("0f5efff5-d8bc-4bdb-845d-217baa6f08b9");
            this.lblLeftExpander.Name = "lblLeftExpander";
            this.lblLeftExpander.Selected = false;
            this.lblLeftExpander.Size = new System.Drawing.Size(16, 16);
            this.lblLeftExpander.TabIndex = 5;
            this.lblLeftExpander.Text = "+";
            this.lblLeftExpander.Visible = false;
            this.lblLeftExpander.Click += new System.EventHandler(this.lblExpander_Click);
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.BackColor = System.Drawing.Color.Transparent;
            this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblText.Location = new System.Drawing.Point(60, 30);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(56, 17);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "lblText";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblText.Click += new System.EventHandler(this.pnlMain_Click);
            this.lblText.DoubleClick += new System.EventHandler(this.lbl_DoubleClick);
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.BackColor = System.Drawing.Color.Transparent;
            this.lblHost.Location = new System.Drawing.Point(53, 48);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(51, 17);
            this.lblHost.TabIndex = 9;
            this.lblHost.Text = "lblHost";
            this.lblHost.Click += new System.EventHandler(this.pnlMain_Click);
            this.lblHost.DoubleClick += new System.EventHandler(this.lbl_DoubleClick);
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.BackColor = System.Drawing.Color.Transparent;
            this.lblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblFileName.Location = new System.Drawing.Point(53, 68);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(72, 17);
            this.lblFileName.TabIndex = 14;
            this.lblFileName.Text = "model.exe";
            this.lblFileName.Visible = false;
            this.lblFileName.Click += new System.EventHandler(this.pnlMain_Click);
            this.lblFileName.DoubleClick += new System.EventHandler(this.lbl_DoubleClick);
            // 
            // lblRightExpander
            // 
            this.lblRightExpander.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRightExpander.ElemType = nmProjInfo.nmProjInfoElemType.Unknown;
            this.lblRightExpander.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblRightExpander.Location = new System.Drawing.Point(144, 6);
            this.lblRightExpander.ModelType = new System.Guid("0f5efff5-d8bc-4bdb-845d-217baa6f08b9");
            this.lblRightExpander.Name = "lblRightExpander";
            this.lblRightExpander.Selected = false;
            this.lblRightExpander.Size = new System.Drawing.Size(16, 16);
            this.lblRightExpander.TabIndex = 13;
            this.lblRightExpander.Text = "+";
            this.lblRightExpander.Visible = false;
            this.lblRightExpander.Click += new System.EventHandler(this.lblRightExpander_Click);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(3, 125);
            this.progressBar.Maximum = 0;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(159, 4);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 12;
            this.progressBar.Click += new System.EventHandler(this.pnlMain_Click);
            // 
            // lblRightBorder
            // 
            this.lblRightBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRightBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRightBorder.Location = new System.Drawing.Point(162, -1);
            this.lblRightBorder.Name = "lblRightBorder";
            this.lblRightBorder.Size = new System.Drawing.Size(5, 132);
            this.lblRightBorder.TabIndex = 7;
            // 
            // lblLeftBorder
            // 
            this.lblLeftBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLeftBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLeftBorder.Location = new System.Drawing.Point(-1, -1);
            this.lblLeftBorder.Name = "lblLeftBorder";
            this.lblLeftBorder.Size = new System.Drawing.Size(5, 132);
            this.lblLeftBorder.TabIndex = 8;
            // 
            // lblBottomBorder
            // 
            this.lblBottomBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBottomBorder.Location = new System.Drawing.Point(0, 128);
            this.lblBottomBorder.Name = "lblBottomBorder";
            this.lblBottomBorder.Size = new System.Drawing.Size(167, 3);
            this.lblBottomBorder.TabIndex = 11;
            this.lblBottomBorder.Visible = false;
            // 
            // lblTopBorder
            // 
            this.lblTopBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTopBorder.Location = new System.Drawing.Point(-1, -1);
            this.lblTopBorder.Name = "lblTopBorder";
            this.lblTopBorder.Size = new System.Drawing.Size(167, 3);
            this.lblTopBorder.TabIndex = 10;
            this.lblTopBorder.Visible = false;
            // 
            // lblIcon2
            // 
            this.lblIcon2.BackColor = System.Drawing.Color.Transparent;
            this.lblIcon2.Image = global::nmChart.Properties.Resources.gray_loop;
            this.lblIcon2.Location = new System.Drawing.Point(63, 76);
            this.lblIcon2.Name = "lblIcon2";
            this.lblIcon2.Size = new System.Drawing.Size(34, 28);
            this.lblIcon2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.lblIcon2.TabIndex = 20;
            this.lblIcon2.TabStop = false;
            this.lblIcon2.Visible = false;
            this.lblIcon2.VisibleChanged += new System.EventHandler(this.lblIcon2_VisibleChanged);
            this.lblIcon2.Click += new System.EventHandler(this.pnlMain_Click);
            // 
            // lblApproximationE
            // 
            this.lblApproximationE.AutoSize = true;
            this.lblApproximationE.BackColor = System.Drawing.Color.Transparent;
            this.lblApproximationE.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblApproximationE.Location = new System.Drawing.Point(2, 61);
            this.lblApproximationE.Name = "lblApproximationE";
            this.lblApproximationE.Size = new System.Drawing.Size(15, 15);
            this.lblApproximationE.TabIndex = 22;
            this.lblApproximationE.Text = "E";
            // 
            // lblApproximationChecker
            // 
            this.lblApproximationChecker.BackColor = System.Drawing.Color.Transparent;
            this.lblApproximationChecker.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblApproximationChecker.Image = global::nmChart.Properties.Resources.status_approximation_off;
            this.lblApproximationChecker.Location = new System.Drawing.Point(3, 48);
            this.lblApproximationChecker.Name = "lblApproximationChecker";
            this.lblApproximationChecker.Size = new System.Drawing.Size(32, 16);
            this.lblApproximationChecker.TabIndex = 23;
            this.lblApproximationChecker.Click += new System.EventHandler(this.lblAproximationChecker_Click);
            // 
            // lblApproximationA
            // 
            this.lblApproximationA.BackColor = System.Drawing.Color.Transparent;
            this.lblApproximationA.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblApproximationA.Image = global::nmChart.Properties.Resources.Ap;
            this.lblApproximationA.Location = new System.Drawing.Point(5, 24);
            this.lblApproximationA.Name = "lblApproximationA";
            this.lblApproximationA.Size = new System.Drawing.Size(24, 30);
            this.lblApproximationA.TabIndex = 21;
            // 
            // nmChartElemCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.lblArrowRight);
            this.Controls.Add(this.lblArrowLeft);
            this.MaximumSize = new System.Drawing.Size(200, 130);
            this.MinimumSize = new System.Drawing.Size(160, 96);
            this.Name = "nmChartElemCtl";
            this.Size = new System.Drawing.Size(200, 130);
            this.BackColorChanged += new System.EventHandler(this.nmChartElemCtl_BackColorChanged);
            this.LocationChanged += new System.EventHandler(this.nmChartElemCtl_Move);
            this.Resize += new System.EventHandler(this.nmChartElemCtl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picVerb3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVerb2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVerb1)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblIcon2)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Gets or sets the Model stage.
        /// </summary>
        public nmModelInfo.ReadinessStages Stage
        {
            get
            {
                return _readinessStage;
            }
            set
            {
                _readinessStage = value;

                // Only a visible control is invalidated; a hidden one repaints when shown.
                if (Visible)
                {
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the index representing current element.
        /// </summary>
        public nmProjInfoElemIndex ElemIndex
        {
            get
            {
                return m_Elem;
            }
            set
            {
                // A null value becomes a fresh index, keeping m_Elem non-null.
                m_Elem = value == null ? new nmProjInfoElemIndex() : value;
                // Without a project the ID falls back to 0.
                m_uiID = m_ProjInfo == null ? 0 : m_ProjInfo.IdFromIndex(m_Elem);
                // _m is resolved from the passed value and may be null for elements without a
                // model.
                _m = m_ProjInfo.ModelFromIndex(value);
                // Every index change refreshes the whole view.
                UpdateView();
            }
        }

        /// <summary>
        /// Gets or sets the ID of the project element.
        /// </summary>
        public int ElemID
        {
            get
            {
                return (int)m_uiID;
            }
            set
            {
                // The ID is turned into an index through the project; with no project the index
                // setter receives null and uses a blank index.
                ElemIndex = m_ProjInfo == null ? null : m_ProjInfo.IdToIndex((uint)value);
            }
        }

        /// <summary>
        /// Gets or sets the ImageList used by the ElemCtl to display an icon corresponding to the current element.
        /// </summary>
        public ImageList ImageList
        {
            get
            {
                return lblIcon.ImageList;
            }
            set
            {
                lblIcon.ImageList = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the element's text should be highlighted.
        /// </summary>
        public bool Highlighted
        {
            get
            {
                return lblText.BackColor == m_clrHighlightBack;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets pnlMain.BorderStyle property.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get
            {
                return pnlMain.BorderStyle;
            }
            set
            {
                pnlMain.BorderStyle = value;
            }
        }
        #endregion Public Properties
        #region public


        public bool LeftExpanderVisible
        {
            get
            {
                return lblLeftExpander.Visible;
            }
            set
            {
                // Loop models never show expanders; the request is ignored and the stored flag
                // stays unchanged.
                if (_m != null && nmModelTypeGuides.Loop == _m.ModelTypeGuid) return;
                lblLeftExpander.Visible = _bLblLeftExpanderVisible = value;
            }
        }
        public bool RightExpanderVisible
        {
            get
            {
                return lblRightExpander.Visible;
            }
            set
            {
                if (_m != null && nmModelTypeGuides.Loop == _m.ModelTypeGuid) return;
                lblRightExpander.Visible = _bLblRightExpanderVisible = value;
            }
        }
        /// <summary>
        /// Record the last visibility requested for expanders and verbs.
        /// </summary>
        private bool _bLblLeftExpanderVisible = false;
        private bool _bLblRightExpanderVisible = false;
        private bool _bElemVerb1Visible = false;
        private bool _bElemVerb2Visible = false;
        private bool _bElemVerb3Visible = false;

        public bool LeftExpanded
        {
            get
            {
                return csExpanded == lblLeftExpander.Text;
            }
            set
            {
                // No change, no event: collapse and expand events fire only when the state really
                // flips.
                if (LeftExpanded == value) return;

                if (!value)
                {
                    lblLeftExpander.Text = csCollapsed;
                    // ExpandEventArgs(true) marks the left expander; RightExpanded passes false.
                    RaiseElemCollapse(this, m_Elem, new ExpandEventArgs(true));
                }
                else
                {
                    lblLeftExpander.Text = csExpanded;
                    RaiseElemExpand(this, m_Elem, new ExpandEventArgs(true));
                }
            }
        }

        public bool RightExpanded
        {
            get
            {
                return csExpanded == lblRightExpander.Text;
            }
            set
            {
                // Same rule as LeftExpanded: events fire only on a real change.
                if (RightExpanded == value) return;

                if (!value)
                {
                    lblRightExpander.Text = csCollapsed;
                    RaiseElemCollapse(this, m_Elem, new ExpandEventArgs(false));
                }
                else
                {
                    lblRightExpander.Text = csExpanded;
                    RaiseElemExpand(this, m_Elem, new ExpandEventArgs(false));
                }
            }
        }


        /// <summary>
        /// Makes the first verb visible or checks if a verb is visible.
        /// </summary>
        private bool ElemVerb1Visible
        {
            get
            {
                return _bElemVerb1Visible;
            }
            set
            {
                if (_m != null && nmModelTypeGuides.Loop == _m.ModelTypeGuid) return;
                var nmiModel = (nmModelInfo)m_ProjInfo.ElemFromIndex(ElemIndex);

                picVerb1.Visible = false;
            }
        }

        /// <summary>
        /// Makes the second verb visible or checks if a verb is visible.
        /// </summary>
        private bool ElemVerb2Visible
        {
            get
            {
                return _bElemVerb2Visible;
            }
            set
            {
                // Loops keep picVerb2 as it is.
                if (_m != null && nmModelTypeGuides.Loop == _m.ModelTypeGuid) return;

                picVerb2.Visible = _bElemVerb2Visible = value;
                // Being visible is not enough: the GUI verb is enabled only when the model's
                // UiMode is CanUI.
                SetVerbEnabled(Verbs.Verb2, _m != null && nmModelInfo.UiModes.CanUI == _m.UiMode);
            }
        }

        /// <summary>
        /// Makes the third verb visible or checks if a verb is visible.
        /// </summary>
        public bool ElemVerb3Visible
        {
            get
            {
                return _bElemVerb3Visible;
            }
            set
            {
                if (_m != null && nmModelTypeGuides.Loop == _m.ModelTypeGuid) return;
                // The save verb is allowed only when the element is a data file or a model.
                var obj = (object)m_ProjInfo.ElemFromIndex(ElemIndex);
                bool isValidObj = obj is nmDataFileInfo || obj is nmModelInfo;
                picVerb3.Visible = _bElemVerb3Visible = value && isValidObj;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the verb state was changed and not saved yet.
        /// Can be used when notifying the user about unsaved changes.
        /// </summary>
        public int ElemVerb3State
        {
            get
            {
                // Reports 1 when picVerb3 holds the save image and 0 otherwise; setting 1 shows
                // the save image, any other value the save2 image.
                return Resources.save == picVerb3.Image ? 1 : 0;
            }
            set
            {
                picVerb3.Image = 1 == value ? Resources.save : Resources.save2;
            }
        }

        /// <summary>
        /// Gets or sets arrows displayed next to the nmChartElemCrtl.
        /// </summary>
        public nmChartElemArrows Arrows
        {
            get
            {
                return m_Arrows;
            }
            set
            {
                m_Arrows = nmChartElemArrows.None;
                lblArrowLeft.Visible = (m_Arrows & nmChartElemArrows.Left) != 0;
                lblArrowRight.Visible = (m_Arrows & nmChartElemArrows.Right) != 0;

                // Arrow widths enter the control's width, so the layout is recomputed.
                AlignElemControls(false);
            }
        }
        public Rectangle FrameRect
        {
            get
            {
                // The panel's bounds in the parent's coordinates, offset by the control's
                // position.
                return new Rectangle(this.Left + pnlMain.Left, this.Top + pnlMain.Top, pnlMain.Width, pnlMain.Height);
            }
        }
        public Rectangle FullFrameRect
        {
            get
            {
                // Unites the frame with each non-empty file rectangle; a frame at (100,50,160,96)
                // and in-files at (20,60,60,40) give (20,50,240,96).
                Rectangle rectFrame = this.FrameRect;

                if (this.InFilesRectangle != Rectangle.Empty)
                {
                    rectFrame = Rectangle.Union(rectFrame, this.InFilesRectangle);
                }

                if (this.OutFilesRectangle != Rectangle.Empty)
                {
                    rectFrame = Rectangle.Union(rectFrame, this.OutFilesRectangle);
                }

                return rectFrame;
            }
        }
        public Rectangle InFilesRectangle
        {
            get
            {
                return InFilesRect;
            }
        }
        public Rectangle OutFilesRectangle
        {
            get
            {
                return OutFilesRect;
            }
        }
        public bool TopLevel
        {
            get
            {
                // Level 0 is the top; the default -1 counts as not top level.
                return _iLevel == 0;
            }
        }
        /// <summary>
        /// Gets or sets whether the element is a file transfer element.
        /// </summary>
        public bool FileTransfer
        {
            get
            {
                return _bFileTransfer;
            }
            set
            {
                _bFileTransfer = value;
            }
        }

        /// <summary>
        /// Gets or sets element's level in the scheme.
        /// </summary>
        public int Level
        {
            get
            {
                return _iLevel;
            }
            set
            {
                _iLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets element's column index in the scheme.
        /// </summary>
        public int ColumnIndex
        {
            get
            {
                return _iColIndex;
            }
            set
            {
                _iColIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the element's text.
        /// </summary>
        public int TextWidth
        {
            get
            {
                return lblText.Width;
            }
            set
            {
                // A fixed width replaces auto-sizing: 100 requested becomes 150, then the layout
                // runs again.
                lblText.AutoSize = false;
                lblText.Width = value + 50;
                AlignElemControls();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the element has been selected.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _bSelected;
            }

            set
            {
                // Nothing changes when the state is the same.
                if (value == _bSelected) return;

                pnlMain.Selected = value;
                // Selected text is blue; otherwise it takes the host label's text colour.
                lblText.ForeColor = value ? Color.FromArgb(46, 117, 182) : lblHost.ForeColor;
                _bSelected = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this element should be displayed.
        /// </summary>
        public bool Display
        {
            get
            {
                return m_bDisplay;
            }
            set
            {
                // Goes through the new Visible property so m_bDisplay stays in step.
                this.Visible = value;
            }
        }

        public bool StatusMode
        {
            get
            {
                return _statusMode;
            }
            set
            {
                _statusMode = value;
                // Loops get a fixed loop image, which UpdateView leaves alone in status mode.
                if (nmProjInfo.nmModelTypeGuides.Loop == pnlMain.ModelType)
                {
                    lblIcon.Image = Resources.loop_icon_11228_16;
                }
                UpdateView();
            }
        }

        /// <summary>
        /// Hides Control.Visible so m_bDisplay is updated; code holding the control as a plain
        /// Control bypasses this and leaves m_bDisplay unchanged.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = m_bDisplay = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the element's progress bar should be visible.
        /// </summary>
        public bool ProgressBarVisible
        {
            get { return _bProgressBarVisible; }
            set
            {
                // Loop elements never show a progress bar.
                if (nmModelTypeGuides.Loop == pnlMain.ModelType) return;
                progressBar.Visible = _bProgressBarVisible = value;
                lblMenu.Visible = _bProgressBarVisible;
                // UpdateView re-checks the approximation widgets, whose visibility depends on the
                // progress bar.
                UpdateView();
            }
        }

        #endregion
        #region ElemCtl properties
        /// <summary>
        /// Гets or sets a minimum value representing the start of the progress range to be sets
        /// for the progress bar.
        /// </summary>
        public int ProgressMinimum
        {
            get
            {
                return progressBar.Minimum;
            }
            set
            {
                // Negative minimums are stored as 0.
                progressBar.Minimum = value > 0 ? value : 0;
            }
        }

        /// <summary>
        /// Gets or sets a maximum value representing the end of the progress range to be sets
        /// for the progress bar.
        /// </summary>
        public int ProgressMaximum
        {
            get
            {
                return progressBar.Maximum;
            }
            set
            {
                // A maximum below the minimum is raised to it: minimum 10 and value 5 give maximum
                // 10.
                progressBar.Maximum = value > ProgressMinimum ? value : ProgressMinimum;
            }
        }

        /// <summary>
        /// Gets or sets a value representing the current progress.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return progressBar.Value;
            }
            set
            {
                // Assigning the current value does nothing and raises no Progress event.
                if (progressBar.Value == value) return;

                // Out-of-range values are clamped: range 0..100 and value 130 give 100.
                if (value < progressBar.Minimum)
                {
                    progressBar.Value = progressBar.Minimum;
                }
                else if (value > progressBar.Maximum)
                {
                    progressBar.Value = progressBar.Maximum;
                }
                else
                {
                    progressBar.Value = value;
                }

                // Comparing the requested value with the minimum resets the reported percent, so a
                // restarted bar reports again from zero.
                if (progressBar.Minimum == value)
                {
                    _percent = 0;
                }

                RaiseProgress();
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the current iteration.
        /// </summary>
        public int CurrentIteration
        {
            get
            {
                return _currentIteration;
            }
            set
            {
                // Negative values are ignored; others are stored as short.
                if (value >= 0 && value != _currentIteration)
                {
                    _currentIteration = (short)value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the maximum iterations count.
        /// </summary>
        public int MaxIterationsCount
        {
            get
            {
                return _maxIterationsCount;
            }
            set
            {
                // Negative counts are ignored; others are stored as short.
                if (value >= 0)
                {
                    _maxIterationsCount = (short)value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that represents execution time.
        /// </summary>
        public int ExecutionTime
        {
            get
            {
                return _executionTime;
            }
            set
            {
                // Times are accepted only while the progress mode is running.
                if (_innerProgressMode != CurrentProgressMode.cpmRunning) return;

                if (value >= 0)
                {
                    _executionTime = value;

                    // The first iteration has no average yet, so the bar is parked halfway; an
                    // empty 0..0 range is first widened to 0..2 and set to 1.
                    if (CurrentIteration == 0)
                    {
                        if (progressBar.Minimum + progressBar.Maximum == 0)
                        {
                            progressBar.Maximum = 2;
                            ProgressValue = 1;
                        }
                        else
                        {
                            ProgressValue = (progressBar.Minimum + progressBar.Maximum) / 2;
                        }
                    }
                    else
                    {
                        // Later iterations use the previous average as Maximum and cap the value
                        // at 90% of the range: 0..1000 gives a limit of 900, so a time of 1200
                        // shows 900.
                        int progressBarLimit = CalcProgressBarLimit();
                        if (progressBarLimit <= progressBar.Minimum)
                        {
                            // A range too small for a useful limit, such as 0..1 giving 0, falls
                            // back to the full Maximum.
                            progressBarLimit = progressBar.Maximum;
                        }
                        ProgressValue = value > progressBarLimit ? progressBarLimit : value;
                    }

                    // In status mode the file label shows the new time.
                    UpdateLabelFileOrTimeText();
                }
            }
        }

        protected void AddIterationTime(int time)
        {
            // Times beyond the cap are dropped without error.
            if (_iterations.Count >= MAX_RUNNING_TIME_ARRAY_LENGTH) return;

            _iterations.Add(time);
        }

        protected int AverageIterationTime()
        {
            // An empty history averages to 0.
            if (_iterations.Count == 0) return 0;

            int avgIterationTime = 0;

            foreach (int iterationTime in _iterations)
            {
                avgIterationTime += iterationTime;
            }
            // Integer average: 1000, 2000 and 4000 give 2333.
            return avgIterationTime / _iterations.Count;
        }

        /// <summary>
        /// Finishes the current iteration and updates the progress bar and other variables accordingly.
        /// </summary>
        public void IterationFinished()
        {
            // With no recorded time the bar is simply filled; an empty range is first widened to
            // 0..2 so it can be filled.
            if (_executionTime < 1)
            {
                if (progressBar.Minimum + progressBar.Maximum == 0)
                {
                    progressBar.Maximum = 2;
                    ProgressValue = 1;
                }
                ProgressValue = progressBar.Maximum;
                return;
            }

            // The finished time goes into the history before ExecutionTime is cleared through its
            // property.
            AddIterationTime(ExecutionTime);
            ExecutionTime = 0;
            _currentIteration++;
            // The new average becomes the range for the next iteration, and the bar is shown full.
            progressBar.Maximum = AverageIterationTime();
            ProgressValue = progressBar.Maximum;
        }

        /// <summary>
        /// Calculates the progress bar limit as 90% of its range.
        /// </summary>
        /// <returns></returns>
        internal int CalcProgressBarLimit()
        {
            // 90% of the range, truncated: 0..500 gives 450, 0..5 gives 4.
            return (int)((progressBar.Maximum - progressBar.Minimum) * 0.9);
        }

        /// <summary>
        /// Initializes progress bar.
        /// </summary>
        public void InitProgressBar()
        {
            // Resets the range to 0..0, so the next ExecutionTime takes the empty-range branch,
            // and clears history and iteration count.
            progressBar.Maximum = progressBar.Minimum = 0;
            _iterations.Clear();
            _currentIteration = 0;
        }
        #endregion ElemCtl properties
        #region Public Methods

        /// <summary>
        /// Draws the control on the given image.
        /// </summary>
        /// <param name="image">Image to draw the control on.</param>
        /// <param name="collapsed">Collapse/expand flag.</param>
        public void DrawControlOnImage(Image image, bool collapsed)
        {
            const uint controlBits = 0x4 | 0x8 | 0x10 | 0x20;
            IntPtr controlEnabledFlags = new IntPtr(controlBits);
            // Current expander states are saved so a collapsed drawing can show "+" and the states
            // can be restored afterwards.
            bool bLeftExpanded = LeftExpanded;
            bool bRightExpanded = RightExpanded;

            if (collapsed)
            {
                SetExpanderState(true, false);
                SetExpanderState(false, false);
            }

            using (Pen borderPen = new Pen(Color.Black, 1.0f))
            {
                using (SolidBrush backgroundBrush = new SolidBrush(Color.White))
                {
                    using (Graphics graph = Graphics.FromImage(image))
                    {
                        // The whole control area is painted white first, so transparent labels
                        // show white.
                        graph.FillRectangle(backgroundBrush, 0, 0, Bounds.Width, Bounds.Height);
                        bool bArrowLeft = (this.Arrows & nmChartElemArrows.Left) != 0;
                        bool bArrowRight = (this.Arrows & nmChartElemArrows.Right) != 0;
                        bool bRightBorder = DoubleBordersVisibleByElemIndex(m_Elem);
                        bool bLeftBorder = DoubleBordersVisibleByElemIndex(m_Elem);
                        bool bHost = IsHostVisible();
                        bool bFileName = IsFileNameVisible();

                        // Panel children have panel-relative positions; the panel sits right of
                        // the left arrow, so they shift by its width when it is shown.
                        int widthShift = (bArrowLeft ? lblArrowLeft.Width : 0);

                        if (bArrowLeft)
                        {
                            // Arrow labels are children of the control itself and need no shift.
                            DrawLabel(graph, lblArrowLeft);
                        }

                        if (bArrowRight)
                        {
                            DrawLabel(graph, lblArrowRight);
                        }

                        if (bLeftBorder)
                        {
                            DrawLabel(graph, lblLeftBorder, widthShift);
                        }

                        if (bRightBorder)
                        {
                            DrawLabel(graph, lblRightBorder, widthShift);
                        }

                        // Icon and name labels are drawn for every type; picture boxes, the
                        // progress bar and the approximation labels are not drawn.
                        DrawLabel(graph, lblIcon, widthShift);

                        DrawLabel(graph, lblText, widthShift);

                        if (bHost)
                        {
                            DrawLabel(graph, lblHost, widthShift);
                        }
                        if (bFileName)
                        {
                            DrawLabel(graph, lblFileName, widthShift);
                        }

                        // Four lines draw a one-pixel black frame around the panel area, starting
                        // at the shift.
                        graph.DrawLine(borderPen, widthShift, 0, widthShift, FrameRect.Height - 1);
                        graph.DrawLine(borderPen, widthShift, 0, widthShift + FrameRect.Width - 1, 0);
                        graph.DrawLine(borderPen, widthShift, FrameRect.Height - 1, widthShift + FrameRect.Width - 1, FrameRect.Height - 1);
                        graph.DrawLine(borderPen, widthShift + FrameRect.Width - 1, 0, widthShift + FrameRect.Width - 1, FrameRect.Height - 1);
                    }
                }
            }

            if (collapsed)
            {
                // Restores the saved states with SetExpanderState, which raises no events.
                SetExpanderState(true, bLeftExpanded);
                SetExpanderState(false, bRightExpanded);
            }
        }

        /// <summary>
        /// Draws the given Label on the given Graphics.
        /// </summary>
        /// <param name="g">Graphics to draw Label on.</param>
        /// <param name="label">Label to draw .</param>
        void DrawLabel(Graphics g, Label label)
        {
            // Draws with no horizontal offset.
            DrawLabel(g, label, 0);
        }

        /// <summary>
        /// Draws the given Label on the given Graphics.
        /// </summary>
        /// <param name="g">Graphics to draw Label on.</param>
        /// <param name="label">Label to draw.</param>
        /// <param name="nLeftOffset">Label offset.</param>
        void DrawLabel(Graphics g, Label label, int nLeftOffset)
        {
            // The label is drawn at its own position moved right by nLeftOffset.
            int left = label.Left + nLeftOffset;
            Rectangle labelRectangle = new Rectangle(left, label.Top, label.Width,
                                                      label.Height);

            using (SolidBrush labelBrush = new SolidBrush(label.BackColor))
            {
                // A transparent background brush paints nothing, leaving what is already there.
                g.FillRectangle(labelBrush, labelRectangle);

                // Only FixedSingle labels get an outline, in their text colour.
                if (label.BorderStyle == BorderStyle.FixedSingle)
                {
                    using (Pen borderPen = new Pen(label.ForeColor, 1.0f))
                    {
                        g.DrawRectangle(borderPen, labelRectangle);
                    }
                }

                if (label.Text.Length > 0)
                {
                    using (SolidBrush labelTextBrush = new SolidBrush(label.ForeColor))
                    {
                        RectangleF labelTextRectangle = new RectangleF(new Point(left, label.Top), label.Size);

                        using (StringFormat stringFormat = new StringFormat())
                        {
                            // Horizontal alignment: right columns map to Far, centre columns to
                            // Center, left columns to Near.
                            switch (label.TextAlign)
                            {
                                case ContentAlignment.TopRight:
                                case ContentAlignment.MiddleRight:
                                case ContentAlignment.BottomRight:
                                    stringFormat.Alignment = StringAlignment.Far;
                                    break;
                                case ContentAlignment.TopCenter:
                                case ContentAlignment.MiddleCenter:
                                case ContentAlignment.BottomCenter:
                                    stringFormat.Alignment = StringAlignment.Center;
                                    break;
                                case ContentAlignment.TopLeft:
                                case ContentAlignment.MiddleLeft:
                                case ContentAlignment.BottomLeft:
                                    stringFormat.Alignment = StringAlignment.Near;
                                    break;
                            }

                            // Only middle rows centre vertically; top and bottom rows both draw
                            // from the top.
                            switch (label.TextAlign)
                            {
                                case ContentAlignment.MiddleRight:
                                case ContentAlignment.MiddleCenter:
                                case ContentAlignment.MiddleLeft:
                                    stringFormat.LineAlignment = StringAlignment.Center;
                                    break;
                                default:
                                    stringFormat.LineAlignment = StringAlignment.Near;
                                    break;
                            }

                            g.DrawString(label.Text, label.Font, labelTextBrush, labelTextRectangle,
                                          stringFormat);
                        }
                    }
                }

                if (label.Image != null)
                {
                    // The image is centred inside the label's rectangle at its natural size.
                    Rectangle imgRect = new Rectangle(new Point(0), label.Image.Size);
                    imgRect.Location = new Point(0)
                    {
                        X = (label.Width - label.Image.Width) / 2 + left,
                        Y = (label.Height - label.Image.Height) / 2 + label.Top
                    };
                    g.DrawImage(label.Image, imgRect);
                }
            }
        }
        /// <summary>
        /// Sets the expander text directly; unlike LeftExpanded and RightExpanded it raises no
        /// expand or collapse event.
        /// </summary>
        public void SetExpanderState(bool IsLeft, bool IsExpanded)
        {
            if (IsLeft)
            {
                lblLeftExpander.Text = IsExpanded ? "-" : "+";
            }
            else
            {
                lblRightExpander.Text = IsExpanded ? "-" : "+";
            }

        }

        #endregion Public Methods

        #region Event Handling

        /// <summary>
        /// Raised when the user double clicks on the element (except for the verbs).
        /// </summary>
        public event nmChart.ElemDoubleClickHandler ElemDoubleClick;

        /// <summary>
        /// Raised when the element is being expanded.
        /// </summary>
        public event nmChart.ElemExpandHandler ElemExpand;

        /// <summary>
        /// Raised when the element is being collapsed.
        /// </summary>
        public event nmChart.ElemCollapseHandler ElemCollapse;

        /// <summary>
        /// Raised when the element has been clicked.
        /// </summary>
        public event nmChart.ElemClickHandler ElemClick;

        /// <summary>
        /// Raises ElemDoubleClick event (see above).
        /// </summary>
        /// <param name="elem">Project element data.</param>
        /// <param name="id">Project element ID.</param>
        /// <param name="e">Event arguments.</param>
        private void RaiseElemDoubleClick(object elem, uint id, EventArgs e)
        {
            // Nothing happens when no handler is attached.
            if (ElemDoubleClick != null)
            {
                ElemDoubleClick(this, elem, id, e);
            }
        }

        /// <summary>
        /// Raises ElemExpand event (see above).
        /// </summary>
        /// <param name="elem">Project element data.</param>
        /// <param name="index">Project element index.</param>
        /// <param name="e">Event arguments.</param>
        private void RaiseElemExpand(object elem, nmProjInfoElemIndex index, ExpandEventArgs e)
        {
            if (ElemExpand != null)
            {
                ElemExpand(this, elem, index, e);
            }
        }

        /// <summary>
        /// Raises ElemCollapse event (see above).
        /// </summary>
        /// <param name="elem">Project element data.</param>
        /// <param name="index">Project element index.</param>
        /// <param name="e">Event arguments.</param>
        private void RaiseElemCollapse(object elem, nmProjInfoElemIndex index, ExpandEventArgs e)
        {
            if (ElemCollapse != null)
            {
                ElemCollapse(this, elem, index, e);
            }
        }

        /// <summary>
        /// Raises ElemClick event (see above).
        /// </summary>
        /// <param name="elem">Project element data.</param>
        private void RaiseElemClick(object elem)
        {
            if (ElemClick != null)
            {
                ElemClick(this, elem);
            }
        }

        #region progress simulation
        /// <summary>
        /// Raised when progress is being made.
        /// </summary>
        public event nmChart.ProgressEventHandler Progress;

        /// <summary>
        /// Raises Progress event.
        /// </summary>
        private void RaiseProgress()
        {
            // Only a range with Maximum above Minimum reports; percent is the value over the range
            // width, so 0..200 at 50 gives 25, and after 10 the delta sent is 15.
            if (Progress != null && progressBar.Maximum > progressBar.Minimum)
            {
                int percent = 100 * ProgressValue / (progressBar.Maximum - progressBar.Minimum);
                int delta = percent - _percent;

                // Falling or equal percents are not reported.
                if (delta > 0)
                {
                    _percent = percent;
                    Progress(this, percent, delta);
                }
            }
        }
        #endregion
        /// <summary>
        /// Raised when the user has clicked on a verb of the ElemCtl.
        /// </summary>
        public event nmChart.ElemVerbEventHandler ElemVerb;

        /// <summary>
        /// Raises ElemVerb event (see above).
        /// </summary>
        /// <param name="verb">Index specifying the verb that was clicked.</param>
        private void RaiseElemVerb(Verbs verb)
        {
            if (ElemVerb != null)
            {
                // The listener gets this element's ID and the verb as an int.
                ElemVerb(this, m_uiID, (int)verb);
            }
        }

        /// <summary>
        /// Raised when a property of the element has been changed by the user.
        /// </summary>
        public event nmChart.ElemPropertyChangedEventHandler ElemPropertyChanged;

        /// <summary>
        /// Raises ElemPropertyChanged event (see above).
        /// </summary>
        /// <param name="prop">Property that was changed.</param>
        private void RaiseElemPropertyChanged(Properties prop)
        {
            if (ElemPropertyChanged != null)
            {
                ElemPropertyChanged(this, m_uiID, (int)prop);
            }
        }

        /// <summary>
        /// Handles the DoubleClick event of the children Labels.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void lbl_DoubleClick(object sender, EventArgs e)
        {
            // The sender is the clicked child label or panel.
            RaiseElemDoubleClick(sender, m_uiID, e);
        }

        /// <summary>
        /// Handles Click events of the left expander.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void lblExpander_Click(object sender, EventArgs e)
        {
            // The click is raised before toggling, so listeners see the click before the expand or
            // collapse event.
            RaiseElemClick(this);

            LeftExpanded = !LeftExpanded;
        }

        /// <summary>
        /// Handles the Click event of the pnlMain.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void pnlMain_Click(object sender, EventArgs e)
        {
            RaiseElemClick(this);
            // Selecting after the click lets click handlers run while the element is still
            // unselected.
            Selected = true;
        }

        /// <summary>
        /// Handles Click events of right expander.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void lblRightExpander_Click(object sender, EventArgs e)
        {
            RaiseElemClick(this);

            RightExpanded = !RightExpanded;
        }

        /// <summary>
        /// Handles the Resize event of the nmChartElemCtl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void nmChartElemCtl_Resize(object sender, EventArgs e)
        {
            // The rounded outline is rebuilt from the new client size.
            CalcPanelRegion();
        }
        #endregion
        #region Model progress

        #region Progress mode of the model
        private CurrentProgressMode _innerProgressMode;
        public CurrentProgressMode ProgressMode
        {
            get
            {
                return _innerProgressMode;
            }
            set
            {
                // ExecutionTime accepts values only while this is cpmRunning.
                _innerProgressMode = value;
            }
        }
        #endregion
        #endregion
        #region Private Methods

        /// <summary>
        /// Handles Paint event.
        /// </summary>
        /// <param name="e">An PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        #endregion




        #region Public methods for color management
        /// <summary>
        /// Subscribes the handler to the Paint event of the inner panel.
        /// </summary>
        public void SubscribeInnerPanelPaint(PaintEventHandler handler)
        {
            // Handlers paint on the inner panel, which covers the visible area between the arrows.
            this.pnlMain.Paint += handler;
        }

        /// <summary>
        /// Unsubscribes the handler from the Paint event of the inner panel.
        /// </summary>
        public void UnsubscribeInnerPanelPaint(PaintEventHandler handler)
        {
            this.pnlMain.Paint -= handler;
        }
        #endregion

        private void nmChartElemCtl_Move(object sender, EventArgs e)
        {
            UpdateExpanderParent();
        }

        private void UpdateExpanderParent()
        {
        }

        #region Methods for verbs

        //Sets the enabled state of a verb
        private void SetVerbEnabled(Verbs verb, bool enabled)
        {
            // Verb2 is also limited to models whose UiMode is CanUI;
            // ApproximationShowCompareDialog maps to picVerb3 and ShowMenu to lblMenu, other verbs
            // are ignored.
            switch (verb)
            {
                case Verbs.Verb1:
                    picVerb1.Enabled = enabled;
                    break;
                case Verbs.Verb2:
                    picVerb2.Enabled = enabled && _m != null && nmModelInfo.UiModes.CanUI == _m.UiMode;
                    break;
                case Verbs.ShowMenu:
                    lblMenu.Enabled = enabled;
                    break;
                case Verbs.ApproximationShowCompareDialog:
                    picVerb3.Enabled = enabled;
                    break;
                default:
                    break;
            }
        }
        #endregion

        private bool _backColorChangedRunning;
        private void nmChartElemCtl_BackColorChanged(object sender, EventArgs e)
        {
            // UpdateView sets BackColor itself (the approximation colour, then the element type's colour),
            // which raises this event again; without the guard the two colours alternate without end.
            if (_backColorChangedRunning) return;
            // The finally block clears the guard even when UpdateView throws.
            _backColorChangedRunning = true;
            try { UpdateView(); } finally { _backColorChangedRunning = false; }
        }

        /// <summary>
        /// Событие Popup панели подсказок при наведении курсора на элемент управления формы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolTip_Popup(object sender, PopupEventArgs e)
        {
            // Tooltips on the verbs and approximation labels always appear.
            if (e.AssociatedControl == picVerb1 || e.AssociatedControl == picVerb2 || e.AssociatedControl == picVerb3 ||
                e.AssociatedControl == lblApproximationE || e.AssociatedControl == lblApproximationA || e.AssociatedControl == lblApproximationChecker)
            {
                return;
            }
            // For other controls, tooltips appear only for loop models and data files; on non-loop
            // models and parameters the popup is cancelled, including the full-name tooltips from
            // SetTextToLabel.
            if (pnlMain.ModelType != nmModelTypeGuides.Loop &&
                m_Elem.Type != nmProjInfoElemType.ModelFileIn &&
                m_Elem.Type != nmProjInfoElemType.ModelFileOut)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Обработка события клика по кнопке 1 verb
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Событие</param>
        private void picVerb1_Click(object sender, EventArgs e)
        {
            // The element click goes out before the verb, as in every verb handler.
            RaiseElemClick(this);
            RaiseElemVerb(Verbs.Verb1);
        }

        /// <summary>
        /// Обработка события клика по кнопке 2 verb
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Событие</param>
        private void picVerb2_Click(object sender, EventArgs e)
        {
            RaiseElemClick(this);
            RaiseElemVerb(Verbs.Verb2);
        }

        void picVerb3_Click(object sender, EventArgs e)
        {
            RaiseElemClick(this);
            // Sends value 3, which listeners also know as Compare.
            RaiseElemVerb(Verbs.ApproximationShowCompareDialog);
        }
        private void lblIcon2_VisibleChanged(object sender, EventArgs e)
        {
            _ = Visible;
        }
        /// <summary>
        /// Returns true when the requested state was applied; false when there is no bound element
        /// or model, when a user-driven choice yields no path, or when the chosen model is not
        /// compatible.
        /// </summary>
        public bool SetAproximationChecked(bool value, bool byUser)
        {
            if (m_ProjInfo == null || (nmModelInfo)m_ProjInfo.ElemFromIndex(ElemIndex) == null) return false;

            // The active project's model with the same ID keeps the shared copy of the settings;
            // _m is written first and copied there only after the compatibility check.
            var baseModel = nmProjInfoCls.ActiveProject.Models[_m.ID];

            if (baseModel == null) return false;

            if (value)
            {
                // A user-driven check with no file on disk asks the user to choose one;
                // programmatic calls keep the stored path. Both sides of & are always evaluated.
                string filePath = !File.Exists(_m.ApproximationModel.ModelPath) & byUser ? _m.ApproximationModel.ChooseModel() : _m.ApproximationModel.ModelPath;
                // Only user-driven calls abort on an empty path; the view is refreshed so the
                // checker shows the unchanged state.
                if (string.IsNullOrWhiteSpace(filePath) & byUser) // Если указанного файла нет на диске или же аппроксиматор не выбран
                {
                    UpdateApproximationViewFromBaseModel();
                    return false;
                }

                // Kept for rollback: an incompatible choice puts the shared model's previous path
                // back into _m.
                string oldFilePath = baseModel.ApproximationModel.ModelPath;

                _m.ApproximationModel.ModelPath = filePath;

                if (_m.ApproximationModel.CheckCompatible(_m, byUser)) // Если аппроксиматор совместим
                {
                    _m.ApproximationModel.Use = true;
                    // On success the whole setting, now with Use set, is copied into the shared
                    // model with CopyTo's flag set to true.
                    _m.ApproximationModel.CopyTo(baseModel.ApproximationModel, true);
                }
                else
                {
                    _m.ApproximationModel.ModelPath = oldFilePath;
                    UpdateApproximationViewFromBaseModel();
                    return false;
                }
            }
            else
            {
                // Unchecking clears Use on both copies without touching the path.
                baseModel.ApproximationModel.Use = _m.ApproximationModel.Use = false;
            }

            UpdateApproximationViewFromBaseModel();

            return true;
        }

        /// <summary>
        /// False when no model is bound.
        /// </summary>
        public bool AproximationChecked => _m != null ? _m.ApproximationModel.Use : false;

        private void UpdateApproximationModelPointsNumber(int number)
        {
            // Shows a fixed symbol, a space, then the count, or "?" for any negative number; 250
            // gives the symbol followed by " 250".
            lblApproximationE.Text = String.Concat(Convert.ToChar(931), " ", number < 0 ? "?" : number.ToString());
        }
        private void lblAproximationChecker_Click(object sender, EventArgs e)
        {
            RaiseElemClick(this);
            // During a run the toggle is refused with a message.
            if (IsRunningProject)
            {
                nmMessageBox.Show(this, nmMUI.nmMUISupport.cs_nmChart_lblAproximationChecker_Info_Msg);
            }
            else
            {
                // Only a successful toggle raises the property-changed event.
                if (this.SetAproximationChecked(!AproximationChecked, byUser: true))
                    RaiseElemPropertyChanged(Properties.AproximationUse);
            }
        }

        private void lblMenu_Click(object sender, EventArgs e)
        {
            RaiseElemClick(this);
            // The menu icon sends the ShowMenu verb, value 4, also known as AutoUpdate.
            RaiseElemVerb(Verbs.ShowMenu);
        }

        private void lblMenu_MouseEnter(object sender, EventArgs e)
        {
            // Hover feedback: grey on enter, transparent on leave.
            lblMenu.BackColor = Color.LightGray;
        }

        private void lblMenu_MouseLeave(object sender, EventArgs e)
        {
            lblMenu.BackColor = Color.Transparent;
        }

        /// <summary>
        /// Builds a path of the client rectangle with rounded corners of radius 10 and a region
        /// from it.
        /// </summary>
        private void CalcPanelRegion()
        {
            Rectangle rect = this.ClientRectangle;
            GraphicsPath gp = nmGDIPlusHelper.CreateRoundRect(rect, 10);
            Region reg = new Region(gp);
        }
    }
}
