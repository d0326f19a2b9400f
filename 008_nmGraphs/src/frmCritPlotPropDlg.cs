/*
 * Provides a Windows Forms user control that edits the column styles and label fonts and colours
 * of an nmGraph3 object. SetDlgData stores the object, selects the background radio button and
 * loads its ColumnBack column into the fill control, the line control and the preview label. The
 * three radio buttons switch which of ColumnBack, ColumnFore or ColumnAbnormal is being edited.
 * Changes raised by the fill and line controls repaint the preview from m_CurEditedMarker. Three
 * font/colour button pairs use one shared FontDialog and one shared ColorDialog, write confirmed
 * choices straight into the nmGraph3 fields, then refresh the text previews.
 */
using nmGraphs.GraphsDlgs;
using nmMUI;
using nmProjInfo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace nmGraphs
{
    public class frmCritPlotPropDlg : System.Windows.Forms.UserControl
    {
        System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbInValidMarker;
        private System.Windows.Forms.RadioButton rbValidMarker;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private nmGraphs.GraphsDlgs.nmFillTypeCtrl nmFillTypeCtrl;
        private nmGraphs.GraphsDlgs.nmGraphLinePropCtrl nmGraphLinePropCtrl;
        private System.Windows.Forms.Label lblColumnPreview;
        private System.Windows.Forms.Panel pnlFake4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlFake5;
        private System.Windows.Forms.Panel pnlFake;
        private System.Windows.Forms.Panel pnlFake3;
        private System.Windows.Forms.Panel pnlFake2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.RadioButton rbAbnormalMarker;
        private System.Windows.Forms.GroupBox groupBoxValue;
        private System.Windows.Forms.GroupBox gbLabelPreviewValue;
        private System.Windows.Forms.Button pbLabelColorValue;
        private System.Windows.Forms.Button pbLabelFontValue;
        private System.Windows.Forms.Label lbLabelPreviewValue;
        private System.Windows.Forms.GroupBox groupBoxLabel;
        private System.Windows.Forms.GroupBox gbLabelPreviewLabel;
        private System.Windows.Forms.Label lbLabelPreviewLabel;
        private System.Windows.Forms.Button pbLabelColorLabel;
        private System.Windows.Forms.Button pbLabelFontLabel;
        private System.Windows.Forms.GroupBox groupBoxGraphLabel;
        private System.Windows.Forms.GroupBox gbLabelPreviewGraphLabel;
        private System.Windows.Forms.Label lbLabelPreviewGraphLabel;
        private System.Windows.Forms.Button pbLabelColorGraphLabel;
        private System.Windows.Forms.Button pbLabelFontGraphLabel;
        private System.Windows.Forms.FontDialog fontDialog;
        private System.Windows.Forms.ColorDialog colorDialog;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The object being edited, set by SetDlgData; every radio, font and colour handler reads
        /// it, and the font and colour buttons write their results into its fields.
        /// </summary>
        public nmGraph3 m_gbCritData;
        /// <summary>
        /// The column currently shown and edited; it stays null until SetDlgData runs, and the
        /// paint handler returns early in that case.
        /// </summary>
        nmHistColumn m_CurEditedMarker;

        public frmCritPlotPropDlg()
        {
            // Controls must exist before the localized texts, help strings and the Paint
            // subscription below can be applied to them.
            InitializeComponent();
            InitTextValuesnmGraphsfrmCritPlotPropDlg();
            InitHelpTextValuesnmGraphsfrmCritPlotPropDlg();
            // The preview label has no text of its own; its whole appearance comes from this
            // handler drawing the current column.
            lblColumnPreview.Paint += PicPaintEventHandler;
        }

        void InitTextValuesnmGraphsfrmCritPlotPropDlg()
        {
            groupBox1.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_GroupBox_groupBox1_Text;
            rbInValidMarker.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_RadioButton_rbValidMarker_Text;
            rbValidMarker.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_RadioButton_rbInValidMarker_Text;
            rbAbnormalMarker.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_RadioButton_rbAbnormalMarker_Text;
            nmGraphLinePropCtrl.Caption = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_nmGraphLinePropCtrl_Caption;
            groupBoxValue.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_GroupBox_groupBoxValue_Text;
            pbLabelColorValue.Text = nmMUISupportForm.nmGraphs_GfrmCritPlotPropDlgl_Button_pbLabelColorValue_Text;
            pbLabelFontValue.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_Button_pbLabelFontValue_Text;
            gbLabelPreviewValue.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_GroupBox_gbLabelPreviewValue_Text;
            lbLabelPreviewValue.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_Label_lbLabelPreviewValue_Text;
            groupBoxLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_GroupBox_groupBoxLabel_Text;
            pbLabelColorLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_Button_pbLabelColorLabel_Text;
            pbLabelFontLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_Button_pbLabelFontLabel_Text;
            gbLabelPreviewLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_GroupBox_gbLabelPreviewLabel_Text;
            lbLabelPreviewLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_Label_lbLabelPreviewLabel_Text;
            groupBoxGraphLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_GroupBox_groupBoxGraphLabel1_Text;
            pbLabelColorGraphLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_Button_pbLabelColorGraphLabel_Text;
            pbLabelFontGraphLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_Button_pbLabelFontGraphLabel_Text;
            gbLabelPreviewGraphLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_GroupBox_gbLabelPreviewGraphLabel_Text;
            lbLabelPreviewGraphLabel.Text = nmMUISupportForm.nmGraphs_frmCritPlotPropDlg_Label_lbLabelPreviewGraphLabel_Text;
        }

        void InitHelpTextValuesnmGraphsfrmCritPlotPropDlg()
        {
            // Runs after InitializeComponent, so this language-specific help file replaces the
            // namespace the designer assigned.
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpString(rbInValidMarker, nmMUISupportHelp.nmGraphs_frmCritPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpString);
            helpProvider.SetHelpString(rbValidMarker, nmMUISupportHelp.nmGraphs_frmCritPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpString);
            helpProvider.SetHelpString(rbAbnormalMarker, nmMUISupportHelp.nmGraphs_frmCritPlotPropDlg_RadioButton_rbAbnormalMarker_helpProvider_HelpString);
            helpProvider.SetHelpString(lblColumnPreview, nmMUISupportHelp.nmGraphs_frmCritPlotPropDlg_Label_lblColumnPreview_helpProvider_HelpString);
            helpProvider.SetHelpString(pbLabelColorValue, nmMUISupportHelp.nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelColor_helpProvider_HelpString);
            helpProvider.SetHelpString(pbLabelFontValue, nmMUISupportHelp.nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelFontValue_helpProvider_HelpString);
            helpProvider.SetHelpString(lbLabelPreviewValue, nmMUISupportHelp.nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Label_lbLabelPreviewValue_helpProvider_HelpString);
            helpProvider.SetHelpString(pbLabelColorLabel, nmMUISupportHelp.nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelColorLabel_helpProvider_HelpString);
            helpProvider.SetHelpString(pbLabelFontLabel, nmMUISupportHelp.nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelFontLabel_helpProvider_HelpString);
            helpProvider.SetHelpString(lbLabelPreviewLabel, nmMUISupportHelp.nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Label_lbLabelPreviewLabel_helpProvider_HelpString);
            helpProvider.SetHelpString(pbLabelColorGraphLabel, nmMUISupportHelp.nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelColorGraphLabel_helpProvider_HelpString);
            helpProvider.SetHelpString(pbLabelFontGraphLabel, nmMUISupportHelp.nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelFontGraphLabel_helpProvider_HelpString);
            helpProvider.SetHelpString(lbLabelPreviewGraphLabel, nmMUISupportHelp.nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Label_lbLabelPreviewGraphLabel_helpProvider_HelpString);
            // Passes this control's own help keyword, assigned in InitializeComponent, down to the
            // two child controls so F1 in them opens the same topic.
            nmGraphLinePropCtrl.SetHelpProviderKeyword(helpProvider.GetHelpKeyword(this));
            nmFillTypeCtrl.SetHelpProviderKeyword(helpProvider.GetHelpKeyword(this));
        }

        //************ Обработчики событий ************ 

        public void PicPaintEventHandler(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Paint can arrive before SetDlgData has chosen a column, so nothing is drawn then.
            if (m_CurEditedMarker == null)
            {
                return;
            }
            Graphics g = e.Graphics;

            // The fill is drawn before the outline so the border line stays visible on top of it.
            if (m_CurEditedMarker.FillType != nmColumnFillType.nmCFillNone)
            {
                // Stays null for any fill type other than solid or hatch, and then the fill step
                // is skipped.
                Brush br = null;
                if (m_CurEditedMarker.FillType == nmColumnFillType.nmCFillSolid)
                {
                    br = new SolidBrush(m_CurEditedMarker.ColumnColor);
                }
                else if (m_CurEditedMarker.FillType == nmColumnFillType.nmCFillHatch)
                {
                    // Hatch lines use the column colour over a white background.
                    br = new HatchBrush(m_CurEditedMarker.hs, m_CurEditedMarker.ColumnColor, Color.FromArgb(255, 255, 255));
                }
                if (br != null)
                {
                    // Inset by 10% of the label size on each side, leaving 80% in the middle; for
                    // the 200 by 200 label this gives a rectangle at (20, 20) of size 160 by 160.
                    // The outline below uses the same rectangle.
                    g.FillRectangle(br, (float)(lblColumnPreview.Width * 0.1), (float)(lblColumnPreview.Height * 0.1),
                        (float)(lblColumnPreview.Width - lblColumnPreview.Width * 0.2), (float)(lblColumnPreview.Height - lblColumnPreview.Height * 0.2));
                    // The brush is created in one of two branches, so it is disposed by hand here
                    // rather than with a using block.
                    br.Dispose();
                }
            }
            // With a line type of none, only the fill shows.
            if (m_CurEditedMarker.ColumnLine.Type != nmLineType.nmLTNone)
            {
                // GetLinePen builds the pen from the column's line settings; the using block
                // disposes it after drawing.
                using (Pen p = m_CurEditedMarker.ColumnLine.GetLinePen())
                {
                    g.DrawRectangle(p, (float)(lblColumnPreview.Width * 0.1), (float)(lblColumnPreview.Height * 0.1),
                        (float)(lblColumnPreview.Width - lblColumnPreview.Width * 0.2), (float)(lblColumnPreview.Height - lblColumnPreview.Height * 0.2));
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbAbnormalMarker = new System.Windows.Forms.RadioButton();
            this.rbInValidMarker = new System.Windows.Forms.RadioButton();
            this.rbValidMarker = new System.Windows.Forms.RadioButton();
            this.nmGraphLinePropCtrl = new nmGraphs.GraphsDlgs.nmGraphLinePropCtrl();
            this.nmFillTypeCtrl = new nmGraphs.GraphsDlgs.nmFillTypeCtrl();
            this.lblColumnPreview = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.groupBoxValue = new System.Windows.Forms.GroupBox();
            this.pnlFake4 = new System.Windows.Forms.Panel();
            this.gbLabelPreviewValue = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbLabelPreviewValue = new System.Windows.Forms.Label();
            this.pnlFake5 = new System.Windows.Forms.Panel();
            this.pnlFake = new System.Windows.Forms.Panel();
            this.pnlFake3 = new System.Windows.Forms.Panel();
            this.pnlFake2 = new System.Windows.Forms.Panel();
            this.pbLabelColorValue = new System.Windows.Forms.Button();
            this.pbLabelFontValue = new System.Windows.Forms.Button();
            this.groupBoxLabel = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbLabelPreviewLabel = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lbLabelPreviewLabel = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.pbLabelColorLabel = new System.Windows.Forms.Button();
            this.pbLabelFontLabel = new System.Windows.Forms.Button();
            this.groupBoxGraphLabel = new System.Windows.Forms.GroupBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.gbLabelPreviewGraphLabel = new System.Windows.Forms.GroupBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.lbLabelPreviewGraphLabel = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.pbLabelColorGraphLabel = new System.Windows.Forms.Button();
            this.pbLabelFontGraphLabel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.groupBox1.SuspendLayout();
            this.groupBoxValue.SuspendLayout();
            this.pnlFake4.SuspendLayout();
            this.gbLabelPreviewValue.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlFake2.SuspendLayout();
            this.groupBoxLabel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbLabelPreviewLabel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel7.SuspendLayout();
            this.groupBoxGraphLabel.SuspendLayout();
            this.panel8.SuspendLayout();
            this.gbLabelPreviewGraphLabel.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel13.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbAbnormalMarker);
            this.groupBox1.Controls.Add(this.rbInValidMarker);
            this.groupBox1.Controls.Add(this.rbValidMarker);
            this.groupBox1.Controls.Add(this.nmGraphLinePropCtrl);
            this.groupBox1.Controls.Add(this.nmFillTypeCtrl);
            this.groupBox1.Controls.Add(this.lblColumnPreview);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, false);
            this.groupBox1.Size = new System.Drawing.Size(512, 320);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Столбец";
            // 
            // rbAbnormalMarker
            // 
            this.helpProvider.SetHelpKeyword(this.rbAbnormalMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.rbAbnormalMarker, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbAbnormalMarker, "");
            this.rbAbnormalMarker.Location = new System.Drawing.Point(8, 72);
            this.rbAbnormalMarker.Name = "rbAbnormalMarker";
            this.helpProvider.SetShowHelp(this.rbAbnormalMarker, true);
            this.rbAbnormalMarker.Size = new System.Drawing.Size(290, 24);
            this.rbAbnormalMarker.TabIndex = 3;
            this.rbAbnormalMarker.Text = "для невычисляемого значения";
            this.rbAbnormalMarker.CheckedChanged += new System.EventHandler(this.rbAbnormalMarker_CheckedChanged);
            // 
            // rbInValidMarker
            // 
            this.helpProvider.SetHelpKeyword(this.rbInValidMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.rbInValidMarker, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbInValidMarker, "");
            this.rbInValidMarker.Location = new System.Drawing.Point(8, 48);
            this.rbInValidMarker.Name = "rbInValidMarker";
            this.helpProvider.SetShowHelp(this.rbInValidMarker, true);
            this.rbInValidMarker.Size = new System.Drawing.Size(290, 24);
            this.rbInValidMarker.TabIndex = 2;
            this.rbInValidMarker.Text = "для текущего значения";
            this.rbInValidMarker.CheckedChanged += new System.EventHandler(this.rbInValidMarker_CheckedChanged);
            // 
            // rbValidMarker
            // 
            this.rbValidMarker.Checked = true;
            this.helpProvider.SetHelpKeyword(this.rbValidMarker, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.rbValidMarker, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbValidMarker, "");
            this.rbValidMarker.Location = new System.Drawing.Point(8, 24);
            this.rbValidMarker.Name = "rbValidMarker";
            this.helpProvider.SetShowHelp(this.rbValidMarker, true);
            this.rbValidMarker.Size = new System.Drawing.Size(290, 24);
            this.rbValidMarker.TabIndex = 1;
            this.rbValidMarker.TabStop = true;
            this.rbValidMarker.Text = " фоновый";
            this.rbValidMarker.CheckedChanged += new System.EventHandler(this.rbValidMarker_CheckedChanged);
            // 
            // nmGraphLinePropCtrl
            // 
            this.nmGraphLinePropCtrl.Caption = "Ограничивающая линия";
            this.helpProvider.SetHelpKeyword(this.nmGraphLinePropCtrl, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.nmGraphLinePropCtrl, System.Windows.Forms.HelpNavigator.Topic);
            this.nmGraphLinePropCtrl.LineToSet = null;
            this.nmGraphLinePropCtrl.Location = new System.Drawing.Point(8, 96);
            this.nmGraphLinePropCtrl.Name = "nmGraphLinePropCtrl";
            this.helpProvider.SetShowHelp(this.nmGraphLinePropCtrl, true);
            this.nmGraphLinePropCtrl.ShowPreview = false;
            this.nmGraphLinePropCtrl.Size = new System.Drawing.Size(288, 120);
            this.nmGraphLinePropCtrl.TabIndex = 4;
            this.nmGraphLinePropCtrl.AfterLinePropUpdated += new nmGraphs.GraphsDlgs.nmEventHandlerAfterLinePropUpdated(this.nmGraphLinePropCtrl_AfterLinePropUpdated);
            // 
            // nmFillTypeCtrl
            // 
            this.nmFillTypeCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.nmFillTypeCtrl.FilledHistColumn = null;
            this.helpProvider.SetHelpKeyword(this.nmFillTypeCtrl, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.nmFillTypeCtrl, System.Windows.Forms.HelpNavigator.Topic);
            this.nmFillTypeCtrl.Location = new System.Drawing.Point(8, 224);
            this.nmFillTypeCtrl.Name = "nmFillTypeCtrl";
            this.helpProvider.SetShowHelp(this.nmFillTypeCtrl, true);
            this.nmFillTypeCtrl.Size = new System.Drawing.Size(496, 88);
            this.nmFillTypeCtrl.TabIndex = 5;
            this.nmFillTypeCtrl.AfterFillPropUpdated += new nmGraphs.GraphsDlgs.nmEventHandlerAfterFillPropUpdated(this.nmFillTypeCtrl_AfterFillPropUpdated);
            // 
            // lblColumnPreview
            // 
            this.lblColumnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblColumnPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.helpProvider.SetHelpKeyword(this.lblColumnPreview, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.lblColumnPreview, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lblColumnPreview, "Отображение образца выбранного цвета заливки.");
            this.lblColumnPreview.Location = new System.Drawing.Point(304, 16);
            this.lblColumnPreview.Name = "lblColumnPreview";
            this.helpProvider.SetShowHelp(this.lblColumnPreview, true);
            this.lblColumnPreview.Size = new System.Drawing.Size(200, 200);
            this.lblColumnPreview.TabIndex = 17;
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // groupBoxValue
            // 
            this.groupBoxValue.Controls.Add(this.pnlFake4);
            this.groupBoxValue.Controls.Add(this.pnlFake);
            this.groupBoxValue.Controls.Add(this.pnlFake3);
            this.groupBoxValue.Controls.Add(this.pnlFake2);
            this.groupBoxValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxValue.Location = new System.Drawing.Point(0, 320);
            this.groupBoxValue.Name = "groupBoxValue";
            this.helpProvider.SetShowHelp(this.groupBoxValue, false);
            this.groupBoxValue.Size = new System.Drawing.Size(512, 72);
            this.groupBoxValue.TabIndex = 11;
            this.groupBoxValue.TabStop = false;
            this.groupBoxValue.Text = "Шрифт значений";
            // 
            // pnlFake4
            // 
            this.pnlFake4.Controls.Add(this.gbLabelPreviewValue);
            this.pnlFake4.Controls.Add(this.pnlFake5);
            this.pnlFake4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFake4.Location = new System.Drawing.Point(200, 16);
            this.pnlFake4.Name = "pnlFake4";
            this.pnlFake4.Size = new System.Drawing.Size(301, 53);
            this.pnlFake4.TabIndex = 7;
            // 
            // gbLabelPreviewValue
            // 
            this.gbLabelPreviewValue.Controls.Add(this.panel1);
            this.gbLabelPreviewValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.gbLabelPreviewValue, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.gbLabelPreviewValue, System.Windows.Forms.HelpNavigator.Topic);
            this.gbLabelPreviewValue.Location = new System.Drawing.Point(0, 0);
            this.gbLabelPreviewValue.Name = "gbLabelPreviewValue";
            this.helpProvider.SetShowHelp(this.gbLabelPreviewValue, true);
            this.gbLabelPreviewValue.Size = new System.Drawing.Size(301, 45);
            this.gbLabelPreviewValue.TabIndex = 3;
            this.gbLabelPreviewValue.TabStop = false;
            this.gbLabelPreviewValue.Text = "Пример шрифта";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbLabelPreviewValue);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(295, 26);
            this.panel1.TabIndex = 3;
            // 
            // lbLabelPreviewValue
            // 
            this.lbLabelPreviewValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.lbLabelPreviewValue, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.lbLabelPreviewValue, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lbLabelPreviewValue, "Отображение образца выбранного шрифта с заданными параметрами.");
            this.lbLabelPreviewValue.Location = new System.Drawing.Point(0, 0);
            this.lbLabelPreviewValue.Name = "lbLabelPreviewValue";
            this.helpProvider.SetShowHelp(this.lbLabelPreviewValue, true);
            this.lbLabelPreviewValue.Size = new System.Drawing.Size(295, 26);
            this.lbLabelPreviewValue.TabIndex = 0;
            this.lbLabelPreviewValue.Text = "AbCdEfGH";
            this.lbLabelPreviewValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlFake5
            // 
            this.pnlFake5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFake5.Location = new System.Drawing.Point(0, 45);
            this.pnlFake5.Name = "pnlFake5";
            this.pnlFake5.Size = new System.Drawing.Size(301, 8);
            this.pnlFake5.TabIndex = 0;
            // 
            // pnlFake
            // 
            this.pnlFake.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlFake.Location = new System.Drawing.Point(501, 16);
            this.pnlFake.Name = "pnlFake";
            this.pnlFake.Size = new System.Drawing.Size(8, 53);
            this.pnlFake.TabIndex = 4;
            // 
            // pnlFake3
            // 
            this.pnlFake3.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlFake3.Location = new System.Drawing.Point(184, 16);
            this.pnlFake3.Name = "pnlFake3";
            this.pnlFake3.Size = new System.Drawing.Size(16, 53);
            this.pnlFake3.TabIndex = 6;
            // 
            // pnlFake2
            // 
            this.pnlFake2.Controls.Add(this.pbLabelColorValue);
            this.pnlFake2.Controls.Add(this.pbLabelFontValue);
            this.pnlFake2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlFake2.Location = new System.Drawing.Point(3, 16);
            this.pnlFake2.Name = "pnlFake2";
            this.pnlFake2.Size = new System.Drawing.Size(181, 53);
            this.pnlFake2.TabIndex = 6;
            // 
            // pbLabelColorValue
            // 
            this.helpProvider.SetHelpKeyword(this.pbLabelColorValue, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.pbLabelColorValue, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLabelColorValue, "Открывает диалоговое окно для выбора цвета шрифта.");
            this.pbLabelColorValue.Location = new System.Drawing.Point(96, 16);
            this.pbLabelColorValue.Name = "pbLabelColorValue";
            this.helpProvider.SetShowHelp(this.pbLabelColorValue, true);
            this.pbLabelColorValue.Size = new System.Drawing.Size(80, 23);
            this.pbLabelColorValue.TabIndex = 7;
            this.pbLabelColorValue.Text = "Цвет";
            this.pbLabelColorValue.Click += new System.EventHandler(this.pbLabelColorValue_Click);
            // 
            // pbLabelFontValue
            // 
            this.helpProvider.SetHelpKeyword(this.pbLabelFontValue, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.pbLabelFontValue, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLabelFontValue, "Список доступных шрифтов");
            this.pbLabelFontValue.Location = new System.Drawing.Point(8, 16);
            this.pbLabelFontValue.Name = "pbLabelFontValue";
            this.helpProvider.SetShowHelp(this.pbLabelFontValue, true);
            this.pbLabelFontValue.Size = new System.Drawing.Size(80, 24);
            this.pbLabelFontValue.TabIndex = 6;
            this.pbLabelFontValue.Text = "Шрифт";
            this.pbLabelFontValue.Click += new System.EventHandler(this.pbLabelFontValue_Click);
            // 
            // groupBoxLabel
            // 
            this.groupBoxLabel.Controls.Add(this.panel2);
            this.groupBoxLabel.Controls.Add(this.panel5);
            this.groupBoxLabel.Controls.Add(this.panel6);
            this.groupBoxLabel.Controls.Add(this.panel7);
            this.groupBoxLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxLabel.Location = new System.Drawing.Point(0, 392);
            this.groupBoxLabel.Name = "groupBoxLabel";
            this.helpProvider.SetShowHelp(this.groupBoxLabel, false);
            this.groupBoxLabel.Size = new System.Drawing.Size(512, 72);
            this.groupBoxLabel.TabIndex = 12;
            this.groupBoxLabel.TabStop = false;
            this.groupBoxLabel.Text = "Шрифт подписи критериев";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.gbLabelPreviewLabel);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(200, 16);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(301, 53);
            this.panel2.TabIndex = 7;
            // 
            // gbLabelPreviewLabel
            // 
            this.gbLabelPreviewLabel.Controls.Add(this.panel3);
            this.gbLabelPreviewLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.gbLabelPreviewLabel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.gbLabelPreviewLabel, System.Windows.Forms.HelpNavigator.Topic);
            this.gbLabelPreviewLabel.Location = new System.Drawing.Point(0, 0);
            this.gbLabelPreviewLabel.Name = "gbLabelPreviewLabel";
            this.helpProvider.SetShowHelp(this.gbLabelPreviewLabel, true);
            this.gbLabelPreviewLabel.Size = new System.Drawing.Size(301, 45);
            this.gbLabelPreviewLabel.TabIndex = 3;
            this.gbLabelPreviewLabel.TabStop = false;
            this.gbLabelPreviewLabel.Text = "Пример подписи";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lbLabelPreviewLabel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 16);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(295, 26);
            this.panel3.TabIndex = 3;
            // 
            // lbLabelPreviewLabel
            // 
            this.lbLabelPreviewLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.lbLabelPreviewLabel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.lbLabelPreviewLabel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lbLabelPreviewLabel, "Отображение образца выбранного шрифта с заданными параметрами.");
            this.lbLabelPreviewLabel.Location = new System.Drawing.Point(0, 0);
            this.lbLabelPreviewLabel.Name = "lbLabelPreviewLabel";
            this.helpProvider.SetShowHelp(this.lbLabelPreviewLabel, true);
            this.lbLabelPreviewLabel.Size = new System.Drawing.Size(295, 26);
            this.lbLabelPreviewLabel.TabIndex = 0;
            this.lbLabelPreviewLabel.Text = "AbCdEfGH";
            this.lbLabelPreviewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 45);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(301, 8);
            this.panel4.TabIndex = 0;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(501, 16);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(8, 53);
            this.panel5.TabIndex = 4;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(184, 16);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(16, 53);
            this.panel6.TabIndex = 6;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.pbLabelColorLabel);
            this.panel7.Controls.Add(this.pbLabelFontLabel);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point(3, 16);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(181, 53);
            this.panel7.TabIndex = 5;
            // 
            // pbLabelColorLabel
            // 
            this.helpProvider.SetHelpKeyword(this.pbLabelColorLabel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.pbLabelColorLabel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLabelColorLabel, "Открывает диалоговое окно для выбора цвета шрифта.");
            this.pbLabelColorLabel.Location = new System.Drawing.Point(96, 16);
            this.pbLabelColorLabel.Name = "pbLabelColorLabel";
            this.helpProvider.SetShowHelp(this.pbLabelColorLabel, true);
            this.pbLabelColorLabel.Size = new System.Drawing.Size(80, 23);
            this.pbLabelColorLabel.TabIndex = 9;
            this.pbLabelColorLabel.Text = "Цвет";
            this.pbLabelColorLabel.Click += new System.EventHandler(this.pbLabelColorLabel_Click);
            // 
            // pbLabelFontLabel
            // 
            this.helpProvider.SetHelpKeyword(this.pbLabelFontLabel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.pbLabelFontLabel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLabelFontLabel, "Список доступных шрифтов");
            this.pbLabelFontLabel.Location = new System.Drawing.Point(8, 16);
            this.pbLabelFontLabel.Name = "pbLabelFontLabel";
            this.helpProvider.SetShowHelp(this.pbLabelFontLabel, true);
            this.pbLabelFontLabel.Size = new System.Drawing.Size(80, 24);
            this.pbLabelFontLabel.TabIndex = 8;
            this.pbLabelFontLabel.Text = "Шрифт";
            this.pbLabelFontLabel.Click += new System.EventHandler(this.pbLabelFontLabel_Click);
            // 
            // groupBoxGraphLabel
            // 
            this.groupBoxGraphLabel.Controls.Add(this.panel8);
            this.groupBoxGraphLabel.Controls.Add(this.panel11);
            this.groupBoxGraphLabel.Controls.Add(this.panel12);
            this.groupBoxGraphLabel.Controls.Add(this.panel13);
            this.groupBoxGraphLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxGraphLabel.Location = new System.Drawing.Point(0, 464);
            this.groupBoxGraphLabel.Name = "groupBoxGraphLabel";
            this.helpProvider.SetShowHelp(this.groupBoxGraphLabel, false);
            this.groupBoxGraphLabel.Size = new System.Drawing.Size(512, 72);
            this.groupBoxGraphLabel.TabIndex = 13;
            this.groupBoxGraphLabel.TabStop = false;
            this.groupBoxGraphLabel.Text = "Шрифт подписи графика";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.gbLabelPreviewGraphLabel);
            this.panel8.Controls.Add(this.panel10);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(200, 16);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(301, 53);
            this.panel8.TabIndex = 7;
            // 
            // gbLabelPreviewGraphLabel
            // 
            this.gbLabelPreviewGraphLabel.Controls.Add(this.panel9);
            this.gbLabelPreviewGraphLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.gbLabelPreviewGraphLabel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.gbLabelPreviewGraphLabel, System.Windows.Forms.HelpNavigator.Topic);
            this.gbLabelPreviewGraphLabel.Location = new System.Drawing.Point(0, 0);
            this.gbLabelPreviewGraphLabel.Name = "gbLabelPreviewGraphLabel";
            this.helpProvider.SetShowHelp(this.gbLabelPreviewGraphLabel, true);
            this.gbLabelPreviewGraphLabel.Size = new System.Drawing.Size(301, 45);
            this.gbLabelPreviewGraphLabel.TabIndex = 3;
            this.gbLabelPreviewGraphLabel.TabStop = false;
            this.gbLabelPreviewGraphLabel.Text = "Пример подписи";
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.lbLabelPreviewGraphLabel);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(3, 16);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(295, 26);
            this.panel9.TabIndex = 3;
            // 
            // lbLabelPreviewGraphLabel
            // 
            this.lbLabelPreviewGraphLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.lbLabelPreviewGraphLabel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.lbLabelPreviewGraphLabel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lbLabelPreviewGraphLabel, "Отображение образца выбранного шрифта с заданными параметрами.");
            this.lbLabelPreviewGraphLabel.Location = new System.Drawing.Point(0, 0);
            this.lbLabelPreviewGraphLabel.Name = "lbLabelPreviewGraphLabel";
            this.helpProvider.SetShowHelp(this.lbLabelPreviewGraphLabel, true);
            this.lbLabelPreviewGraphLabel.Size = new System.Drawing.Size(295, 26);
            this.lbLabelPreviewGraphLabel.TabIndex = 0;
            this.lbLabelPreviewGraphLabel.Text = "AbCdEfGH";
            this.lbLabelPreviewGraphLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel10
            // 
            this.panel10.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel10.Location = new System.Drawing.Point(0, 45);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(301, 8);
            this.panel10.TabIndex = 0;
            // 
            // panel11
            // 
            this.panel11.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel11.Location = new System.Drawing.Point(501, 16);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(8, 53);
            this.panel11.TabIndex = 4;
            // 
            // panel12
            // 
            this.panel12.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel12.Location = new System.Drawing.Point(184, 16);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(16, 53);
            this.panel12.TabIndex = 6;
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.pbLabelColorGraphLabel);
            this.panel13.Controls.Add(this.pbLabelFontGraphLabel);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel13.Location = new System.Drawing.Point(3, 16);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(181, 53);
            this.panel13.TabIndex = 5;
            // 
            // pbLabelColorGraphLabel
            // 
            this.helpProvider.SetHelpKeyword(this.pbLabelColorGraphLabel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.pbLabelColorGraphLabel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLabelColorGraphLabel, "Открывает диалоговое окно для выбора цвета шрифта.");
            this.pbLabelColorGraphLabel.Location = new System.Drawing.Point(96, 16);
            this.pbLabelColorGraphLabel.Name = "pbLabelColorGraphLabel";
            this.helpProvider.SetShowHelp(this.pbLabelColorGraphLabel, true);
            this.pbLabelColorGraphLabel.Size = new System.Drawing.Size(80, 23);
            this.pbLabelColorGraphLabel.TabIndex = 11;
            this.pbLabelColorGraphLabel.Text = "Цвет";
            this.pbLabelColorGraphLabel.Click += new System.EventHandler(this.pbLabelColorGraphLabel_Click);
            // 
            // pbLabelFontGraphLabel
            // 
            this.helpProvider.SetHelpKeyword(this.pbLabelFontGraphLabel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this.pbLabelFontGraphLabel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLabelFontGraphLabel, "Список доступных шрифтов");
            this.pbLabelFontGraphLabel.Location = new System.Drawing.Point(8, 16);
            this.pbLabelFontGraphLabel.Name = "pbLabelFontGraphLabel";
            this.helpProvider.SetShowHelp(this.pbLabelFontGraphLabel, true);
            this.pbLabelFontGraphLabel.Size = new System.Drawing.Size(80, 24);
            this.pbLabelFontGraphLabel.TabIndex = 10;
            this.pbLabelFontGraphLabel.Text = "Шрифт";
            this.pbLabelFontGraphLabel.Click += new System.EventHandler(this.pbLabelFontGraphLabel_Click);
            // 
            // this
            // 
            this.Controls.Add(this.groupBoxGraphLabel);
            this.Controls.Add(this.groupBoxLabel);
            this.Controls.Add(this.groupBoxValue);
            this.Controls.Add(this.groupBox1);
            this.helpProvider.SetHelpKeyword(this, "Tabl_and_graphics/Graphics/Format_diagram/Format_Lin_His.htm");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "frmCritPlotPropDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(512, 544);
            this.groupBox1.ResumeLayout(false);
            this.groupBoxValue.ResumeLayout(false);
            this.pnlFake4.ResumeLayout(false);
            this.gbLabelPreviewValue.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlFake2.ResumeLayout(false);
            this.groupBoxLabel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.gbLabelPreviewLabel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.groupBoxGraphLabel.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.gbLabelPreviewGraphLabel.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        // Функция инициализации диалогового окна из шаблона
        public void SetDlgData(nmProjInfo.nmGraph3 gbHistData)
        {
            // Setting Checked raises CheckedChanged only if the button was not already checked, so
            // the explicit InitPreviewMarker call below is what loads the new object's ColumnBack
            // in every case.
            rbValidMarker.Checked = true;
            // The object is kept by reference; later edits in the font and colour handlers change
            // this same object.
            m_gbCritData = gbHistData;
            InitPreviewMarker(m_gbCritData.ColumnBack);
            // Loads the three text previews from the new object's fonts and colours.
            InitLabelPreview();
        }

        // Функция инициализации превью выбранного маркера
        void InitPreviewMarker(nmProjInfo.nmHistColumn Marker)
        {
            // Every later paint, fill update and line update works on this column until another
            // radio button is chosen.
            m_CurEditedMarker = Marker;

            // The child controls are pointed at this column and its line, so their edits target
            // the column now selected.
            nmFillTypeCtrl.FilledHistColumn = m_CurEditedMarker;
            nmGraphLinePropCtrl.LineToSet = m_CurEditedMarker.ColumnLine;

            // Refresh invalidates and repaints at once, so the preview matches the newly selected
            // column immediately.
            lblColumnPreview.Refresh(); // - перерисовка превью
        }

        private void rbValidMarker_CheckedChanged(object sender, System.EventArgs e)
        {
            // CheckedChanged fires both for the button being cleared and for the one being set;
            // this test lets only the newly selected button switch the column.
            if (rbValidMarker.Checked)
            {
                // показываем маркер для верных значений
                InitPreviewMarker(m_gbCritData.ColumnBack);
            }
        }

        private void rbInValidMarker_CheckedChanged(object sender, System.EventArgs e)
        {
            // As with the other radio buttons, only the button becoming checked acts; the one
            // being cleared does nothing.
            if (rbInValidMarker.Checked)
            {
                // показываем маркер для ошибочных значений
                InitPreviewMarker(m_gbCritData.ColumnFore);
            }
        }

        // Нажатие на кнопку OK
        private void pbOk_Click(object sender, System.EventArgs e)
        {
        }

        // Нажатие на кнопку Установить по умолчанию
        private void pbHistPropSetDefault_Click(object sender, System.EventArgs e)
        {
        }

        private void frmCritPlotPropDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        //************ Обработчики событий ************ 

        private void nmFillTypeCtrl_AfterFillPropUpdated(object sender)
        {
            // Only a repaint is needed, since the paint handler reads the fill settings straight
            // from m_CurEditedMarker.
            lblColumnPreview.Refresh();
        }

        private void nmGraphLinePropCtrl_AfterLinePropUpdated(object sender)
        {
            // Stores whatever LineToSet now refers to back into the current column before
            // repainting, so the pen drawn in the preview comes from the updated line.
            m_CurEditedMarker.ColumnLine = nmGraphLinePropCtrl.LineToSet;
            lblColumnPreview.Refresh();
        }

        /// <summary>
        /// Lets a host replace the help topic for this control's radio buttons and preview, and
        /// forwards the same keyword to both child controls.
        /// </summary>
        public void SetHelpProviderKeyword(string strValue)
        {
            helpProvider.SetHelpKeyword(this.rbInValidMarker, strValue);
            helpProvider.SetHelpKeyword(this.rbValidMarker, strValue);
            helpProvider.SetHelpKeyword(this.lblColumnPreview, strValue);
            nmFillTypeCtrl.SetHelpProviderKeyword(strValue);
            nmGraphLinePropCtrl.SetHelpProviderKeyword(strValue);
        }

        private void rbAbnormalMarker_CheckedChanged(object sender, EventArgs e)
        {
            // Only the button becoming checked loads the abnormal column; the cleared one is
            // ignored.
            if (rbAbnormalMarker.Checked)
            {
                // показываем маркер для невычисляемых значений
                InitPreviewMarker(m_gbCritData.ColumnAbnormal);
            }
        }
        /// <summary>
        /// Reapplies all three font and colour pairs every time, so a single method serves as the
        /// refresh after any of the six buttons.
        /// </summary>
        void InitLabelPreview()
        {
            // GetNetFont converts the stored font description into a System.Drawing.Font for the
            // label.
            lbLabelPreviewGraphLabel.Font = m_gbCritData.nmfGraphLabel.GetNetFont();
            lbLabelPreviewGraphLabel.ForeColor = m_gbCritData.clrGraphLabelColor;

            lbLabelPreviewLabel.Font = m_gbCritData.nmfColumnLabel.GetNetFont();
            lbLabelPreviewLabel.ForeColor = m_gbCritData.clrColumnLabelColor;

            lbLabelPreviewValue.Font = m_gbCritData.nmfColumnValueLabel.GetNetFont();
            lbLabelPreviewValue.ForeColor = m_gbCritData.clrColumnValueLabelColor;
        }

        private void pbLabelFontValue_Click(object sender, EventArgs e)
        {
            // The dialog is shared by three buttons, so it is preloaded with this label's current
            // font each time rather than keeping the last choice.
            fontDialog.Font = m_gbCritData.nmfColumnValueLabel.GetNetFont();

            // Cancelling leaves the stored font and the preview unchanged.
            if (DialogResult.OK != fontDialog.ShowDialog(this))
            {
                return;
            }

            // SetFont writes the chosen font back into the graph's font description; the preview
            // is then rebuilt from that stored value.
            m_gbCritData.nmfColumnValueLabel.SetFont(fontDialog.Font);

            InitLabelPreview();
        }

        private void pbLabelFontLabel_Click(object sender, EventArgs e)
        {
            // Preloads the shared dialog with the criteria label font before showing it.
            fontDialog.Font = m_gbCritData.nmfColumnLabel.GetNetFont();

            // On cancel, nothing is written back.
            if (DialogResult.OK != fontDialog.ShowDialog(this))
            {
                return;
            }

            // The confirmed font goes into the column label setting, and the preview is rebuilt
            // from it.
            m_gbCritData.nmfColumnLabel.SetFont(fontDialog.Font);

            InitLabelPreview();
        }

        private void pbLabelFontGraphLabel_Click(object sender, EventArgs e)
        {
            // Preloads the shared dialog with the graph label font.
            fontDialog.Font = m_gbCritData.nmfGraphLabel.GetNetFont();

            // On cancel, the graph label font is left as it was.
            if (DialogResult.OK != fontDialog.ShowDialog(this))
            {
                return;
            }

            // The confirmed font goes into the graph label setting, and all previews are reloaded.
            m_gbCritData.nmfGraphLabel.SetFont(fontDialog.Font);

            InitLabelPreview();
        }

        private void pbLabelColorValue_Click(object sender, EventArgs e)
        {
            // The shared colour dialog starts from the value-label colour currently stored.
            colorDialog.Color = m_gbCritData.clrColumnValueLabelColor;
            // Cancelling keeps the old colour.
            if (DialogResult.OK != colorDialog.ShowDialog(this))
            {
                return;
            }

            // The colour is written directly into the graph object, then shown through
            // InitLabelPreview.
            m_gbCritData.clrColumnValueLabelColor = colorDialog.Color;

            InitLabelPreview();
        }

        private void pbLabelColorLabel_Click(object sender, EventArgs e)
        {
            // Starts the shared colour dialog from the criteria label colour.
            colorDialog.Color = m_gbCritData.clrColumnLabelColor;
            // A cancelled dialog changes nothing.
            if (DialogResult.OK != colorDialog.ShowDialog(this))
            {
                return;
            }

            // Stores the confirmed colour for the column labels before refreshing the previews.
            m_gbCritData.clrColumnLabelColor = colorDialog.Color;

            InitLabelPreview();
        }

        private void pbLabelColorGraphLabel_Click(object sender, EventArgs e)
        {
            // Starts the shared colour dialog from the graph label colour.
            colorDialog.Color = m_gbCritData.clrGraphLabelColor;
            // A cancelled dialog changes nothing.
            if (DialogResult.OK != colorDialog.ShowDialog(this))
            {
                return;
            }

            // Stores the confirmed colour for the graph label; the preview picks it up in
            // InitLabelPreview.
            m_gbCritData.clrGraphLabelColor = colorDialog.Color;

            InitLabelPreview();
        }
    }
}
