using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// Flat button drawn on a panel: the button face (ButtonBackColor, Image, ButtonText) sits inside
    /// a one-pixel ring of the panel colour, and the border shows the pressed state
    /// (BorderStylePressed / BorderStyleUnPressed). A click raises ButtonClick.
    /// </summary>
    public class nmPnlButton : Panel
    {
        private bool _pressed = false;
        private BorderStyle _borderStylePressed = BorderStyle.Fixed3D;
        private BorderStyle _borderStyleUnPressed = BorderStyle.None;
        private Color _buttonBackColor = SystemColors.Control;
        private Color _buttonForeColor = SystemColors.ControlText;
        private string _buttonText = "";
        private Image _image = null;
        private string _toolTipText = "";
        private ToolTip _toolTip;

        public nmPnlButton()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BorderStyle = _borderStyleUnPressed;
        }

        public event EventHandler ButtonClick;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (ButtonClick != null) ButtonClick(this, e);
        }

        [DefaultValue(false)]
        public bool Pressed
        {
            get { return _pressed; }
            set
            {
                _pressed = value;
                BorderStyle = _pressed ? _borderStylePressed : _borderStyleUnPressed;
                Invalidate();
            }
        }

        public BorderStyle BorderStylePressed
        {
            get { return _borderStylePressed; }
            set { _borderStylePressed = value; if (_pressed) BorderStyle = value; }
        }

        public BorderStyle BorderStyleUnPressed
        {
            get { return _borderStyleUnPressed; }
            set { _borderStyleUnPressed = value; if (!_pressed) BorderStyle = value; }
        }

        public Color ButtonBackColor
        {
            get { return _buttonBackColor; }
            set { _buttonBackColor = value; Invalidate(); }
        }

        public Color ButtonForeColor
        {
            get { return _buttonForeColor; }
            set { _buttonForeColor = value; Invalidate(); }
        }

        public string ButtonText
        {
            get { return _buttonText; }
            set { _buttonText = value ?? ""; Invalidate(); }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Invalidate(); }
        }

        public Color PanelBackColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public Color PanelForeColor
        {
            get { return ForeColor; }
            set { ForeColor = value; }
        }

        public string ToolTip
        {
            get { return _toolTipText; }
            set
            {
                _toolTipText = value ?? "";
                if (_toolTip == null)
                {
                    if (_toolTipText.Length == 0) return;
                    _toolTip = new ToolTip();
                }
                _toolTip.SetToolTip(this, _toolTipText);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rc = ClientRectangle;
            using (SolidBrush brPanel = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(brPanel, rc);
            rc.Inflate(-1, -1);
            if (rc.Width <= 0 || rc.Height <= 0) return;
            using (SolidBrush brButton = new SolidBrush(_buttonBackColor))
                e.Graphics.FillRectangle(brButton, rc);
            if (_image != null)
            {
                e.Graphics.DrawImage(_image, rc.X + (rc.Width - _image.Width) / 2, rc.Y + (rc.Height - _image.Height) / 2, _image.Width, _image.Height);
            }
            if (_buttonText.Length > 0)
            {
                TextRenderer.DrawText(e.Graphics, _buttonText, Font, rc, _buttonForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _toolTip != null)
            {
                _toolTip.Dispose();
                _toolTip = null;
            }
            base.Dispose(disposing);
        }
    }
}
