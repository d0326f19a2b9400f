/*
 * A user control for editing histogram formatting: the number of columns, and the fill and border
 * of three column kinds (points passing the filter, points failing it, and the selected point).
 * SetDlgData binds an nmGraph2 and, through InitPreviewMarker, points the fill and line child
 * controls at one of its nmHistColumn objects. The radio buttons switch which column object is
 * bound. Update events from the child controls repaint the preview label, and its Paint handler
 * draws the bound column. Column count edits and border line edits are written straight into the
 * bound objects; there is no separate apply step.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using nmProjInfo;
using nmShared;
using nmSharedConst;

namespace nmGraphs
{
    /// <summary>
    /// Информация о форматировании столбцов ГИСТОГРАММЫ
    /// </summary>
    public class frmHistPlotPropDlg : System.Windows.Forms.UserControl
    {
        #region VS Designer
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbInvalidMarker;
        private System.Windows.Forms.RadioButton rbValidMarker;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private GraphsDlgs.nmFillTypeCtrl nmFillTypeCtrl;
        private GraphsDlgs.nmGraphLinePropCtrl nmGraphLinePropCtrl;
        private System.Windows.Forms.NumericUpDown tbColNum;
        private System.Windows.Forms.Label lblColumnPreview;
        private RadioButton rbSelectedMarker;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent must run first because it creates the controls that the next calls
        /// fill in. The localized texts then replace the designer's default strings. The Paint
        /// handler is attached afterwards, once lblColumnPreview exists.
        /// </summary>
        public frmHistPlotPropDlg()
        {
            InitializeComponent();
            
            InitTextValuesnmGraphsfrmHistPlotPropDlg();
            InitHelpTextValuesnmGraphsfrmHistPlotPropDlg();
            lblColumnPreview.Paint += new PaintEventHandler(PicPaintEventHandler);
        }
        /// <summary>
        /// Each caption comes from the nmMUI resource strings, so it overrides the literal text set
        /// in InitializeComponent.
        /// </summary>
        private void InitTextValuesnmGraphsfrmHistPlotPropDlg()
        {
            groupBox1.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotPropDlg_GroupBox_groupBox1_Text;
            rbInvalidMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotPropDlg_RadioButton_rbInValidMarker_Text;
            rbValidMarker.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotPropDlg_RadioButton_rbValidMarker_Text;
            label1.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotPropDlg_Label_label1_Text;
            tbColNum.Text = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotPropDlg_NumericUpDown_tbColNum_Text;
            nmGraphLinePropCtrl.Caption = nmMUI.nmMUISupportForm.nmGraphs_frmHistPlotPropDlg_nmGraphLinePropCtrl_Caption;
        }
        private void InitHelpTextValuesnmGraphsfrmHistPlotPropDlg()
        {
            // The help file path is switched to the current language's file, replacing the
            // designer's fixed HelpNamespace.
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            
            helpProvider.SetHelpString(rbInvalidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(rbInvalidMarker, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(rbInvalidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpKeyword);

            helpProvider.SetHelpString(rbValidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(rbValidMarker, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(rbValidMarker, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpKeyword);

            helpProvider.SetHelpString(lblColumnPreview, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Label_lblColumnPreview_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(lblColumnPreview, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(lblColumnPreview, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Label_lblColumnPreview_helpProvider_HelpKeyword);

            helpProvider.SetHelpString(tbColNum, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_NumericUpDown_tbColNum_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(tbColNum, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbColNum, nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_NumericUpDown_tbColNum_helpProvider_HelpKeyword);

            nmGraphLinePropCtrl.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_nmGraphLinePropCtrl_nmGraphLinePropCtrl_helpProvider_HelpKeyword);
            nmFillTypeCtrl.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_nmFillTypeCtrl_nmFillTypeCtrl_helpProvider_HelpKeyword);
            
        }
        
        /// <summary>
        /// Draws a sample column inset by 10% on every side of the label. For the designer size
        /// 152x209, the rectangle starts at (15.2, 20.9) and is 121.6 by 167.2. The fill is drawn
        /// before the outline so the border stays visible on top.
        /// </summary>
        public void PicPaintEventHandler(object sender, PaintEventArgs e)
        {
            // No column is bound until SetDlgData runs, so nothing is painted before that.
            if (m_CurEditedMarker == null) 
            {
                return;
            }

            Graphics g = e.Graphics;
            

            if (m_CurEditedMarker.FillType != nmColumnFillType.FILL_NONE)
            {
                Brush cb=null;
                if (m_CurEditedMarker.FillType == nmColumnFillType.FILL_SOLID)
                {
                    cb = new SolidBrush(m_CurEditedMarker.ColumnColor);
                }
                if (m_CurEditedMarker.FillType == nmColumnFillType.FILL_BY_TEMPLATE)
                {
                    // Template fill uses the column's hatch style, with the column colour as
                    // foreground over a white background.
                    cb = new System.Drawing.Drawing2D.HatchBrush(m_CurEditedMarker.hs, m_CurEditedMarker.ColumnColor, Color.FromArgb(255, 255, 255));
                }
                g.FillRectangle(cb, (float)(lblColumnPreview.Width * 0.1),
                                    (float)(lblColumnPreview.Height * 0.1),
                                    (float)(lblColumnPreview.Width - lblColumnPreview.Width * 0.2),
                                    (float)(lblColumnPreview.Height - lblColumnPreview.Height * 0.2));
            }

            // The outline is drawn only when a line type is set; the pen is disposed when the
            // using block ends.
            if (m_CurEditedMarker.ColumnLine.Type != nmLineType.LINE_NONE)
            {
                using (Pen cp = m_CurEditedMarker.ColumnLine.GetLinePen())
                {
                    g.DrawRectangle(cp, (float)(lblColumnPreview.Width * 0.1),
                                        (float)(lblColumnPreview.Height * 0.1),
                                        (float)(lblColumnPreview.Width - lblColumnPreview.Width * 0.2),
                                        (float)(lblColumnPreview.Height - lblColumnPreview.Height * 0.2));
                }
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns the tooltip; child controls are released by the
            // base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbSelectedMarker = new System.Windows.Forms.RadioButton();
            this.rbInvalidMarker = new System.Windows.Forms.RadioButton();
            this.rbValidMarker = new System.Windows.Forms.RadioButton();
            this.nmGraphLinePropCtrl = new nmGraphs.GraphsDlgs.nmGraphLinePropCtrl();
            this.nmFillTypeCtrl = new nmGraphs.GraphsDlgs.nmFillTypeCtrl();
            this.lblColumnPreview = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.tbColNum = new System.Windows.Forms.NumericUpDown();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbColNum)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.rbSelectedMarker);
            this.groupBox1.Controls.Add(this.rbInvalidMarker);
            this.groupBox1.Controls.Add(this.rbValidMarker);
            this.groupBox1.Controls.Add(this.nmGraphLinePropCtrl);
            this.groupBox1.Controls.Add(this.nmFillTypeCtrl);
            this.groupBox1.Controls.Add(this.lblColumnPreview);
            this.groupBox1.Location = new System.Drawing.Point(8, 40);
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, false);
            this.groupBox1.Size = new System.Drawing.Size(464, 331);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Столбец";
            // 
            // rbSelectedMarker
            // 
            this.helpProvider.SetHelpKeyword(this.rbSelectedMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm");
            this.helpProvider.SetHelpNavigator(this.rbSelectedMarker, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbSelectedMarker, "Форматирование столбцов для точек, не удовлетворяющих настройке фильтра");
            this.rbSelectedMarker.Location = new System.Drawing.Point(8, 72);
            this.rbSelectedMarker.Name = "rbSelectedMarker";
            this.helpProvider.SetShowHelp(this.rbSelectedMarker, true);
            this.rbSelectedMarker.Size = new System.Drawing.Size(290, 24);
            this.rbSelectedMarker.TabIndex = 4;
            this.rbSelectedMarker.Text = "для выбранной точки";
            this.rbSelectedMarker.CheckedChanged += new System.EventHandler(this.rbSelectedMarker_CheckedChanged);
            // 
            // rbInvalidMarker
            // 
            this.helpProvider.SetHelpKeyword(this.rbInvalidMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm");
            this.helpProvider.SetHelpNavigator(this.rbInvalidMarker, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbInvalidMarker, "Форматирование столбцов для точек, не удовлетворяющих настройке фильтра");
            this.rbInvalidMarker.Location = new System.Drawing.Point(8, 48);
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
            this.helpProvider.SetHelpKeyword(this.rbValidMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm");
            this.helpProvider.SetHelpNavigator(this.rbValidMarker, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbValidMarker, "Форматирование столбцов для точек, удовлетворяющих настройке фильтра.");
            this.rbValidMarker.Location = new System.Drawing.Point(8, 24);
            this.rbValidMarker.Name = "rbValidMarker";
            this.helpProvider.SetShowHelp(this.rbValidMarker, true);
            this.rbValidMarker.Size = new System.Drawing.Size(290, 24);
            this.rbValidMarker.TabIndex = 2;
            this.rbValidMarker.TabStop = true;
            this.rbValidMarker.Text = "для удовлетворяющих фильтру точек";
            this.rbValidMarker.CheckedChanged += new System.EventHandler(this.rbValidMarker_CheckedChanged);
            // 
            // nmGraphLinePropCtrl
            // 
            this.nmGraphLinePropCtrl.Caption = "Ограничивающая линия";
            this.nmGraphLinePropCtrl.LineToSet = null;
            this.nmGraphLinePropCtrl.Location = new System.Drawing.Point(8, 113);
            this.nmGraphLinePropCtrl.Name = "nmGraphLinePropCtrl";
            this.helpProvider.SetShowHelp(this.nmGraphLinePropCtrl, false);
            this.nmGraphLinePropCtrl.ShowPreview = false;
            this.nmGraphLinePropCtrl.Size = new System.Drawing.Size(288, 120);
            this.nmGraphLinePropCtrl.TabIndex = 5;
            this.nmGraphLinePropCtrl.AfterLinePropUpdated += new nmGraphs.GraphsDlgs.nmEventHandlerAfterLinePropUpdated(this.nmGraphLinePropCtrl_AfterLinePropUpdated);
            // 
            // nmFillTypeCtrl
            // 
            this.nmFillTypeCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nmFillTypeCtrl.FilledHistColumn = null;
            this.nmFillTypeCtrl.Location = new System.Drawing.Point(10, 239);
            this.nmFillTypeCtrl.Name = "nmFillTypeCtrl";
            this.helpProvider.SetShowHelp(this.nmFillTypeCtrl, false);
            this.nmFillTypeCtrl.Size = new System.Drawing.Size(448, 86);
            this.nmFillTypeCtrl.TabIndex = 6;
            this.nmFillTypeCtrl.AfterFillPropUpdated += new nmGraphs.GraphsDlgs.nmEventHandlerAfterFillPropUpdated(this.nmFillTypeCtrl_AfterFillPropUpdated);
            // 
            // lblColumnPreview
            // 
            this.lblColumnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblColumnPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.helpProvider.SetHelpKeyword(this.lblColumnPreview, "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm");
            this.helpProvider.SetHelpNavigator(this.lblColumnPreview, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lblColumnPreview, "Отображение образца выбранного цвета заливки.");
            this.lblColumnPreview.Location = new System.Drawing.Point(304, 24);
            this.lblColumnPreview.Name = "lblColumnPreview";
            this.helpProvider.SetShowHelp(this.lblColumnPreview, true);
            this.lblColumnPreview.Size = new System.Drawing.Size(152, 209);
            this.lblColumnPreview.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, false);
            this.label1.Size = new System.Drawing.Size(152, 24);
            this.label1.TabIndex = 12;
            this.label1.Text = "Количество столбцов:";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // tbColNum
            // 
            this.helpProvider.SetHelpKeyword(this.tbColNum, "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm");
            this.helpProvider.SetHelpNavigator(this.tbColNum, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.tbColNum, "Максимальное количество столбцов одновременно отображаемых на гистограмме.");
            this.tbColNum.Location = new System.Drawing.Point(160, 14);
            this.tbColNum.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.tbColNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tbColNum.Name = "tbColNum";
            this.helpProvider.SetShowHelp(this.tbColNum, true);
            this.tbColNum.Size = new System.Drawing.Size(56, 20);
            this.tbColNum.TabIndex = 1;
            this.tbColNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tbColNum.ValueChanged += new System.EventHandler(this.tbColNum_ValueChanged);
            this.tbColNum.Leave += new System.EventHandler(this.tbColNum_ValueChanged);
            // 
            // frmHistPlotPropDlg
            // 
            this.Controls.Add(this.tbColNum);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Name = "frmHistPlotPropDlg";
            this.Size = new System.Drawing.Size(480, 374);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbColNum)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        
        /// <summary>
        /// Bound graph settings. It stays null until SetDlgData, and tbColNum_ValueChanged checks
        /// for that.
        /// </summary>
        public nmProjInfo.nmGraph2 m_gbHistData;  // Форматирование столбцов Гистограммы
        /// <summary>
        /// The column object currently being edited: ColumnValid, ColumnInvalid or ColumnSelected
        /// of m_gbHistData.
        /// </summary>
        private nmProjInfo.nmHistColumn m_CurEditedMarker;

        /// <summary>
        /// Задание группы настроек
        /// </summary>
        /// <param name="gbHistData">настройки столбцов Гистограммы</param>
        public void SetDlgData(nmProjInfo.nmGraph2 gbHistData)
        {

            // Resets the editor to the filter-passing column. If this button is already checked,
            // no CheckedChanged event fires, so InitPreviewMarker is also called explicitly below.
            rbValidMarker.Checked = true;
            m_gbHistData = gbHistData;

            InitPreviewMarker(m_gbHistData.ColumnValid);

            // Setting Value raises ValueChanged, which writes the same count back into
            // m_gbHistData since it is already assigned. A count outside 1..10000000 makes
            // NumericUpDown throw ArgumentOutOfRangeException.
            tbColNum.Value = (decimal)m_gbHistData.iColumnCount;
        }
        /// <summary>
        /// Rebinds both child editors to the given column and its border line, then repaints the
        /// preview right away so it matches the new selection.
        /// </summary>
        private void InitPreviewMarker(nmProjInfo.nmHistColumn Marker)
        {
            m_CurEditedMarker = Marker;

            nmFillTypeCtrl.FilledHistColumn = m_CurEditedMarker;
            nmGraphLinePropCtrl.LineToSet = m_CurEditedMarker.ColumnLine;

            lblColumnPreview.Refresh();
        }
        private void rbValidMarker_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both the button losing the check and the one gaining it;
            // this guard lets only the newly checked button rebind.
            if (rbValidMarker.Checked == false) { return; };
            InitPreviewMarker(m_gbHistData.ColumnValid);
        }

        private void rbInvalidMarker_CheckedChanged(object sender, EventArgs e)
        {
            if (rbInvalidMarker.Checked == false) { return; };
            
            InitPreviewMarker(m_gbHistData.ColumnInvalid);
        }
        private void rbSelectedMarker_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSelectedMarker.Checked == false) { return; };
            
            InitPreviewMarker(m_gbHistData.ColumnSelected);
        }
        

        /// <summary>
        /// No value is copied back here; only the preview is repainted to show the new fill.
        /// </summary>
        private void nmFillTypeCtrl_AfterFillPropUpdated(object sender)
        {
           lblColumnPreview.Refresh();
        }

        /// <summary>
        /// The line editor's LineToSet is stored into the current column before repainting, so the
        /// preview and the saved settings both use the new border.
        /// </summary>
        private void nmGraphLinePropCtrl_AfterLinePropUpdated(object sender)
        {
            m_CurEditedMarker.ColumnLine = nmGraphLinePropCtrl.LineToSet;
            lblColumnPreview.Refresh();
        }

        /// <summary>
        /// This handler is also wired to Leave, so a typed value is committed when focus leaves the
        /// box. The decimal is cast to int, which truncates any fraction.
        /// </summary>
        private void tbColNum_ValueChanged(object sender, EventArgs e)
        {
            if (m_gbHistData == null) return;
            m_gbHistData.iColumnCount =(int)tbColNum.Value;
        }
        #region HELP
        /// <summary>
        /// Replaces the help topic keyword for the two filter radio buttons, the preview, the count
        /// box and both child editors, overriding the per-control keywords set in the constructor.
        /// </summary>
        public  void SetHelpProviderKeyword(string strValue)
        {
            helpProvider.SetHelpKeyword(rbInvalidMarker, strValue);
            helpProvider.SetHelpKeyword(rbValidMarker, strValue);
            helpProvider.SetHelpKeyword(lblColumnPreview, strValue);
         
            helpProvider.SetHelpKeyword(tbColNum, strValue);


            nmFillTypeCtrl.SetHelpProviderKeyword(strValue);
            nmGraphLinePropCtrl.SetHelpProviderKeyword(strValue);
        }
        #endregion



    }
}
