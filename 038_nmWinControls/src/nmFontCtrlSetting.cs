using System.Drawing;

namespace nmWinControls
{
    /// <summary>
    /// Font attributes shared by several objects (e.g. the selected grid columns): each attribute
    /// (family, size, bold, italic, underline, strikeout, colour) is either defined, with one value
    /// for all, or not, where the objects differ. Applying the setting to a font changes only its
    /// defined attributes.
    /// </summary>
    public class nmFontCtrlSetting
    {
        private string _name = null;
        private float _size = 0f;
        private FontStyle _style = FontStyle.Regular;
        private Color _color = Color.Empty;

        private bool _nameDefined = false;
        private bool _sizeDefined = false;
        private FontStyle _styleDefined = 0;
        private bool _colorDefined = false;

        private const FontStyle csAllStyles = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout;

        internal string FontName { get { return _nameDefined ? _name : null; } set { _name = value; _nameDefined = value != null; } }
        internal float FontSize { get { return _sizeDefined ? _size : 0f; } set { _size = value; _sizeDefined = value > 0f; } }
        internal Color FontColor { get { return _colorDefined ? _color : Color.Empty; } set { _color = value; _colorDefined = true; } }

        /// <summary>
        /// True when all objects agree on this style bit.
        /// </summary>
        internal bool IsStyleDefined(FontStyle style) { return (_styleDefined & style) == style; }
        internal bool HasStyle(FontStyle style) { return (_style & style) == style; }
        internal void SetStyle(FontStyle style, bool on)
        {
            _style = on ? (_style | style) : (_style & ~style);
            _styleDefined |= style;
        }

        /// <summary>
        /// Starts from one font and colour: every attribute is defined.
        /// </summary>
        public void SetInitialFont(Font font, Color color)
        {
            _colorDefined = true;
            _color = color;
            if (font == null)
            {
                _nameDefined = _sizeDefined = false;
                _styleDefined = 0;
                return;
            }
            _name = font.Name;
            _size = font.Size;
            _style = font.Style;
            _nameDefined = _sizeDefined = true;
            _styleDefined = csAllStyles;
        }

        /// <summary>
        /// Mixes one more font and colour in: an attribute in which it differs becomes undefined.
        /// </summary>
        public void MixCurFntSettngsWithFont(Font font, Color color)
        {
            if (_colorDefined && _color != color) _colorDefined = false;
            if (font == null) return;
            if (_nameDefined && _name != font.Name) _nameDefined = false;
            if (_sizeDefined && _size != font.Size) _sizeDefined = false;
            _styleDefined &= ~(_style ^ font.Style);
        }

        /// <summary>
        /// The font with the defined attributes of this setting put in place of its own.
        /// </summary>
        public Font MixFontWithCurFntSettngs(Font font)
        {
            string name = _nameDefined ? _name : (font != null ? font.Name : SystemFonts.DefaultFont.Name);
            float size = _sizeDefined ? _size : (font != null ? font.Size : SystemFonts.DefaultFont.Size);
            FontStyle style = font != null ? font.Style : FontStyle.Regular;
            style = (style & ~_styleDefined) | (_style & _styleDefined);
            return new Font(name, size, style);
        }

        public Color MixColorWithCurColorSettngs(Color color)
        {
            return _colorDefined ? _color : color;
        }
    }
}
