using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// Font picker: family, style, size, underline, strikeout and colour, with a preview on
    /// FontBackColor. Settings holds the attributes shared by the objects edited together; an
    /// attribute they don't share is shown empty and is left to each object until the user picks it.
    /// Every change raises AfterFontSelected.
    /// </summary>
    public class nmFontCtlr : UserControl
    {
        private ComboBox cbFont;
        private ComboBox cbFontStyle;
        private ComboBox cbSize;
        private CheckBox ckbxUnderline;
        private CheckBox chbxStrikethrough;
        private Button pbColorClick;
        private Label lblPreview;
        private Label lblFont;
        private Label lblFontStyle;
        private Label lblSize;
        private HelpProvider helpProvider;

        private static readonly FontStyle[] csStyles = { FontStyle.Regular, FontStyle.Italic, FontStyle.Bold, FontStyle.Bold | FontStyle.Italic };
        private static readonly float[] csSizes = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

        private nmFontCtrlSetting _settings = new nmFontCtrlSetting();
        private Font _font = SystemFonts.DefaultFont;
        private Color _foreColor = SystemColors.ControlText;
        private Color _backColor = Color.Empty;
        private bool _preview = true;
        private bool m_bLoading = false;

        public event nmEventHandlerAfterFontSelected AfterFontSelected;

        public nmFontCtlr()
        {
            InitializeComponent();
            m_bLoading = true;
            foreach (FontFamily ff in FontFamily.Families) cbFont.Items.Add(ff.Name);
            foreach (float f in csSizes) cbSize.Items.Add(f.ToString());
            m_bLoading = false;
            ShowSettings();
        }

        private void InitializeComponent()
        {
            this.cbFont = new ComboBox();
            this.cbFontStyle = new ComboBox();
            this.cbSize = new ComboBox();
            this.ckbxUnderline = new CheckBox();
            this.chbxStrikethrough = new CheckBox();
            this.pbColorClick = new Button();
            this.lblPreview = new Label();
            this.lblFont = new Label();
            this.lblFontStyle = new Label();
            this.lblSize = new Label();
            this.helpProvider = new HelpProvider();
            this.SuspendLayout();
            this.lblFont.Location = new Point(0, 0);
            this.lblFont.Size = new Size(180, 16);
            this.lblFont.Text = "Шрифт:";
            this.cbFont.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFont.Location = new Point(0, 18);
            this.cbFont.Size = new Size(180, 21);
            this.cbFont.TabIndex = 0;
            this.cbFont.SelectedIndexChanged += new EventHandler(this.cbFont_SelectedIndexChanged);
            this.lblFontStyle.Location = new Point(190, 0);
            this.lblFontStyle.Size = new Size(130, 16);
            this.lblFontStyle.Text = "Начертание:";
            this.cbFontStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFontStyle.Items.AddRange(new object[] { "Обычный", "Курсив", "Полужирный", "Полужирный курсив" });
            this.cbFontStyle.Location = new Point(190, 18);
            this.cbFontStyle.Size = new Size(130, 21);
            this.cbFontStyle.TabIndex = 1;
            this.cbFontStyle.SelectedIndexChanged += new EventHandler(this.cbFontStyle_SelectedIndexChanged);
            this.lblSize.Location = new Point(330, 0);
            this.lblSize.Size = new Size(70, 16);
            this.lblSize.Text = "Размер:";
            this.cbSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSize.Location = new Point(330, 18);
            this.cbSize.Size = new Size(70, 21);
            this.cbSize.TabIndex = 2;
            this.cbSize.SelectedIndexChanged += new EventHandler(this.cbSize_SelectedIndexChanged);
            this.ckbxUnderline.Location = new Point(0, 50);
            this.ckbxUnderline.Size = new Size(180, 20);
            this.ckbxUnderline.Text = "Подчеркнутый";
            this.ckbxUnderline.TabIndex = 3;
            this.ckbxUnderline.CheckStateChanged += new EventHandler(this.ckbxUnderline_CheckStateChanged);
            this.chbxStrikethrough.Location = new Point(0, 74);
            this.chbxStrikethrough.Size = new Size(180, 20);
            this.chbxStrikethrough.Text = "Зачеркнутый";
            this.chbxStrikethrough.TabIndex = 4;
            this.chbxStrikethrough.CheckStateChanged += new EventHandler(this.chbxStrikethrough_CheckStateChanged);
            this.pbColorClick.Location = new Point(0, 100);
            this.pbColorClick.Size = new Size(100, 24);
            this.pbColorClick.Text = "Цвет...";
            this.pbColorClick.TabIndex = 5;
            this.pbColorClick.Click += new EventHandler(this.pbColorClick_Click);
            this.lblPreview.BorderStyle = BorderStyle.FixedSingle;
            this.lblPreview.Location = new Point(190, 50);
            this.lblPreview.Size = new Size(210, 74);
            this.lblPreview.Text = "AaBbYyZz";
            this.lblPreview.TextAlign = ContentAlignment.MiddleCenter;
            this.helpProvider.SetHelpString(this.cbFont, nmMUI.nmMUISupportHelp.nmWinControls_nmFontCtlr_ComboBox_cbFont_helpProvider_HelpString);
            this.helpProvider.SetHelpString(this.cbFontStyle, nmMUI.nmMUISupportHelp.nmWinControls_nmFontCtlr_ComboBox_cbFontStyle_helpProvider_HelpString);
            this.helpProvider.SetHelpString(this.cbSize, nmMUI.nmMUISupportHelp.nmWinControls_nmFontCtlr_ComboBox_cbSize_helpProvider_HelpString);
            this.helpProvider.SetHelpString(this.ckbxUnderline, nmMUI.nmMUISupportHelp.nmWinControls_nmFontCtlr_CheckBox_ckbxUnderline_helpProvider_HelpString);
            this.helpProvider.SetHelpString(this.chbxStrikethrough, nmMUI.nmMUISupportHelp.nmWinControls_nmFontCtlr_CheckBox_chbxStrikethrough_helpProvider_HelpString);
            this.helpProvider.SetHelpString(this.pbColorClick, nmMUI.nmMUISupportHelp.nmWinControls_nmFontCtlr_Button_pbColorClick_helpProvider_HelpString);
            this.helpProvider.SetHelpString(this.lblPreview, nmMUI.nmMUISupportHelp.nmWinControls_nmFontCtlr_Label_lblPreview_helpProvider_HelpString);
            this.Controls.AddRange(new Control[] { this.lblFont, this.cbFont, this.lblFontStyle, this.cbFontStyle, this.lblSize, this.cbSize,
                this.ckbxUnderline, this.chbxStrikethrough, this.pbColorClick, this.lblPreview });
            this.Name = "nmFontCtlr";
            this.Size = new Size(410, 130);
            this.ResumeLayout(false);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public nmFontCtrlSetting Settings
        {
            get { return _settings; }
            set { _settings = value ?? new nmFontCtrlSetting(); ShowSettings(); }
        }

        /// <summary>
        /// The font with the picked attributes in place of its own.
        /// </summary>
        public Font FontValue
        {
            get { return _settings.MixFontWithCurFntSettngs(_font); }
            set
            {
                _font = value ?? SystemFonts.DefaultFont;
                _settings.SetInitialFont(_font, _foreColor);
                ShowSettings();
            }
        }

        public Color FontForeColor
        {
            get { return _settings.MixColorWithCurColorSettngs(_foreColor); }
            set { _foreColor = value; _settings.FontColor = value; UpdatePreview(); }
        }

        /// <summary>
        /// Background of the preview; Empty shows the control's own.
        /// </summary>
        public Color FontBackColor
        {
            get { return _backColor; }
            set { _backColor = value; UpdatePreview(); }
        }

        [DefaultValue(true)]
        public bool Preview
        {
            get { return _preview; }
            set { _preview = value; lblPreview.Visible = value; }
        }

        public void SetHelpProviderKeyword(string strValue)
        {
            foreach (Control c in Controls)
                helpProvider.SetHelpKeyword(c, strValue);
        }

        /// <summary>
        /// Shows the shared attributes; the others stay empty (no item, indeterminate box).
        /// </summary>
        private void ShowSettings()
        {
            m_bLoading = true;
            try
            {
                cbFont.SelectedIndex = (_settings.FontName != null) ? cbFont.Items.IndexOf(_settings.FontName) : -1;
                string sSize = _settings.FontSize.ToString();
                if (_settings.FontSize > 0f && !cbSize.Items.Contains(sSize))
                    cbSize.Items.Add(sSize);
                cbSize.SelectedIndex = (_settings.FontSize > 0f) ? cbSize.Items.IndexOf(sSize) : -1;
                FontStyle fsBoldItalic = (_settings.HasStyle(FontStyle.Bold) ? FontStyle.Bold : 0) | (_settings.HasStyle(FontStyle.Italic) ? FontStyle.Italic : 0);
                cbFontStyle.SelectedIndex = _settings.IsStyleDefined(FontStyle.Bold | FontStyle.Italic) ? Array.IndexOf(csStyles, fsBoldItalic) : -1;
                ShowStyleBox(ckbxUnderline, FontStyle.Underline);
                ShowStyleBox(chbxStrikethrough, FontStyle.Strikeout);
            }
            finally
            {
                m_bLoading = false;
            }
            UpdatePreview();
        }

        private void ShowStyleBox(CheckBox box, FontStyle style)
        {
            box.ThreeState = !_settings.IsStyleDefined(style);
            box.CheckState = box.ThreeState ? CheckState.Indeterminate : (_settings.HasStyle(style) ? CheckState.Checked : CheckState.Unchecked);
        }

        private void UpdatePreview()
        {
            lblPreview.Font = FontValue;
            lblPreview.ForeColor = FontForeColor;
            lblPreview.BackColor = (_backColor == Color.Empty) ? BackColor : _backColor;
        }

        private void FireAfterFontSelected()
        {
            UpdatePreview();
            if (AfterFontSelected != null) AfterFontSelected(this, FontValue, FontForeColor);
        }

        private void cbFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bLoading || cbFont.SelectedIndex < 0) return;
            _settings.FontName = (string)cbFont.SelectedItem;
            FireAfterFontSelected();
        }

        private void cbFontStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bLoading || cbFontStyle.SelectedIndex < 0) return;
            FontStyle fs = csStyles[cbFontStyle.SelectedIndex];
            _settings.SetStyle(FontStyle.Bold, (fs & FontStyle.Bold) != 0);
            _settings.SetStyle(FontStyle.Italic, (fs & FontStyle.Italic) != 0);
            FireAfterFontSelected();
        }

        private void cbSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bLoading || cbSize.SelectedIndex < 0) return;
            _settings.FontSize = float.Parse((string)cbSize.SelectedItem);
            FireAfterFontSelected();
        }

        private void ckbxUnderline_CheckStateChanged(object sender, EventArgs e)
        {
            if (m_bLoading || ckbxUnderline.CheckState == CheckState.Indeterminate) return;
            ckbxUnderline.ThreeState = false;
            _settings.SetStyle(FontStyle.Underline, ckbxUnderline.Checked);
            FireAfterFontSelected();
        }

        private void chbxStrikethrough_CheckStateChanged(object sender, EventArgs e)
        {
            if (m_bLoading || chbxStrikethrough.CheckState == CheckState.Indeterminate) return;
            chbxStrikethrough.ThreeState = false;
            _settings.SetStyle(FontStyle.Strikeout, chbxStrikethrough.Checked);
            FireAfterFontSelected();
        }

        private void pbColorClick_Click(object sender, EventArgs e)
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = FontForeColor;
                if (DialogResult.OK != dlg.ShowDialog(this)) return;
                _foreColor = dlg.Color;
                _settings.FontColor = dlg.Color;
                FireAfterFontSelected();
            }
        }
    }

    public delegate void nmEventHandlerAfterFontSelected(object sender, Font fFontValue, Color cFontForeColor);
}
