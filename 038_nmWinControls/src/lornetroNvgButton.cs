/*
 * Two navigation button controls. lornetroNvgButton puts a flat image button inside a panel whose
 * Fixed3D border marks the pressed state, with a caption label below it. Clicks toggle Pressed,
 * pressing raises ButtonClick, and the shown image is picked from four optional images by the
 * Active, Pressed and Enabled states. lornetroNvgButton2 is a caption strip whose own background
 * shows through as a border around an inset inner panel. Pressing one releases any pressed
 * lornetroNvgButton2 siblings in the same parent, so a group acts like radio buttons, and every
 * change of Pressed raises OnPress.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace nmWinControls
{
    public class lornetroNvgButton : UserControl
    {
        private IContainer components;
        private Button btn;
        private Label lbl;
        private Panel pnl;
        private ToolTip toolTip;

        public lornetroNvgButton() : base()
        {
            InitializeComponent();
            // Clears the designer resource image so nothing shows until an image property is set.
            btn.Image = null;
            // pnl starts with the default None border, so Pressed is already false. This call
            // therefore returns at once and raises no ButtonClick.
            Pressed = false;
            // The caption starts as the control name set in InitializeComponent.
            Text = this.Name;
        }

        #region Данные-члены класса
        private bool _locked = false;
        /// <summary>
        /// When set, a click can press the button but not release it, so only code can set Pressed
        /// back to false.
        /// </summary>
        private bool _sticky = false;
        private bool _active = false;

        /// <summary>
        /// UpdateImage picks one of these per state and falls back to _image, which may itself be
        /// null.
        /// </summary>
        private Image _image;
        private Image _imageDisabled;
        private Image _imagePressed;
        private Image _imageActive;

        /// <summary>
        /// The panel border is the pressed-state flag itself.
        /// </summary>
        private static readonly BorderStyle csBorderPressed = BorderStyle.Fixed3D;
        private static readonly BorderStyle csBorderUnPressed = BorderStyle.None;

        #endregion

        #region Данные и методы объекта

        public bool Locked
        {
            get { return _locked; }
            set { if (_locked == value) return; _locked = value; }
        }

        public bool Pressed
        {
            // No separate field exists: the state is read from the panel border, so anything that
            // changes pnl.BorderStyle changes Pressed.
            get { return (pnl.BorderStyle == csBorderPressed); }
            set
            {
                if (Pressed == value) return;
                // Only pressing is gated and announced; releasing just resets the border and image
                // without raising events.
                if (value)
                    if (!FireBeforeButtonClick()) return;
                // The border is set before UpdateImage, which reads Pressed back from it, and
                // before ButtonClick, so handlers see the new state.
                pnl.BorderStyle = value ? csBorderPressed : csBorderUnPressed;
                UpdateImage();
                if (value)
                    FireButtonClick();
            }
        }

        public bool Sticky
        {
            get { return _sticky; }
            set { _sticky = value; }
        }

        public string ToolTip
        {
            // Write-only. The tip is attached to the inner button, so it shows over the image, not
            // over the caption.
            set { toolTip.SetToolTip(btn, value); }
        }

        public new bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                if (value == Enabled) return;
                base.Enabled = value;
                // Active and disabled never coexist: disabling drops Active here, and activating a
                // disabled button enables it in the Active setter.
                if (Active && !value)
                    Active = false;
                UpdateImage();
            }
        }

        public bool Active
        {
            get { return _active; }
            set
            {
                if (Active == value) return;
                _active = value;
                // The Enabled setter also calls UpdateImage, so activating a disabled button
                // updates the image twice.
                if (Active && !Enabled)
                    Enabled = true;
                UpdateImage();
            }
        }

        public void UpdateImage(bool enabled)
        {
            // Priority is the active image, then the pressed image, then the disabled image when
            // not enabled, else the normal image, and each step is skipped if its image is null.
            // Example: pressed, disabled, ImagePressed null, ImageDisabled set gives
            // ImageDisabled.
            Image img = null;
            if (Active && (_imageActive != null))
                img = _imageActive;
            else
                if (Pressed && (_imagePressed != null))
                    img = _imagePressed;
                else
                    if (!enabled && (_imageDisabled != null))
                        img = _imageDisabled;
                    else
                        img = _image;
            // Assigns only when the chosen image differs from the current one.
            if (btn.Image != img) btn.Image = img;
        }

        public void UpdateImage()
        {
            UpdateImage(Enabled);
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [SettingsBindable(true)]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public override string Text
        {
            get { return lbl.Text; }
            set { lbl.Text = value; }
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                // Shows the new image at once only when the normal image would be in use;
                // otherwise it takes effect at the next UpdateImage.
                if (Enabled && !Pressed) btn.Image = value;
            }
        }

        public Image ImageDisabled
        {
            get { return _imageDisabled; }
            set
            {
                _imageDisabled = value;
                if (!Enabled && !Pressed) btn.Image = value;
            }
        }

        public Image ImagePressed
        {
            get { return _imagePressed; }
            set
            {
                _imagePressed = value;
                if (Pressed) btn.Image = value;
            }
        }

        public Image ImageActive
        {
            get { return _imageActive; }
            set
            {
                _imageActive = value;
                if (Active) btn.Image = value;
            }
        }

        #endregion

        #region События объекта lornetroNvgButton

        public event EventHandler hButtonClick;
        /// <summary>
        /// Forwards to hButtonClick, so handlers added through either name share one list.
        /// </summary>
        public event EventHandler ButtonClick
        {
            add { hButtonClick += value; }
            remove { hButtonClick -= value; }
        }
        protected void FireButtonClick()
        {
            // Raised with null EventArgs, so handlers must not read e.
            if (hButtonClick != null) hButtonClick(this, null);
        }

        public event lornetroBeforeButtonClick BeforeButtonClick;
        protected bool FireBeforeButtonClick()
        {
            // Returns true in every case, so setting Pressed to true is never cancelled.
            return true;
        }

        #endregion

        // ***** Обработчики событий элементов *****
        private void btn_Click(object sender, EventArgs e)
        {
            // A sticky button ignores clicks while pressed; otherwise each click toggles it, and
            // pressing raises ButtonClick.
            if (Sticky && Pressed) return;
            Pressed = !Pressed;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The 62×62 button sits at (-2,-2) inside a 58×58 panel, so its edges are clipped and only
        /// the panel border frames it. The label at y 65, anchored left and right, carries the
        /// caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(lornetroNvgButton));
            this.btn = new System.Windows.Forms.Button();
            this.lbl = new System.Windows.Forms.Label();
            this.pnl = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn
            // 
            this.btn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn.Image = ((System.Drawing.Image)(resources.GetObject("btn.Image")));
            this.btn.Location = new System.Drawing.Point(-2, -2);
            this.btn.Name = "btn";
            this.btn.Size = new System.Drawing.Size(62, 62);
            this.btn.TabIndex = 0;
            this.btn.UseVisualStyleBackColor = false;
            this.btn.Click += new System.EventHandler(this.btn_Click);
            // 
            // lbl
            // 
            this.lbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lbl.Location = new System.Drawing.Point(0, 65);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(100, 36);
            this.lbl.TabIndex = 1;
            this.lbl.Text = "Кнопка навигационная";
            this.lbl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnl
            // 
            this.pnl.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnl.Controls.Add(this.btn);
            this.pnl.Location = new System.Drawing.Point(21, 5);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(58, 58);
            this.pnl.TabIndex = 2;
            // 
            // lornetroNvgButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.pnl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "lornetroNvgButton";
            this.Size = new System.Drawing.Size(100, 100);
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }

    /************************** lornetroNvgButton2 class **************************/
    public class lornetroNvgButton2 : UserControl
    {
        private IContainer components;
        private Panel pnl;
        private Label lbl;
        private Panel pnlMain;
        private Panel pnlUnderLine;

        public lornetroNvgButton2()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            // Parent is null during construction, so no siblings are touched; this applies the
            // unpressed colours and raises OnPress before any handler can be attached.
            Pressed = false;
        }

        //// Данные-члены объекта
        private bool _resetBorderEnabled = false;
        /// <summary>
        /// Gap in pixels between the control edge and pnlMain. The control's own background fills
        /// this gap and forms the border.
        /// </summary>
        private int _borderWidth = 1;
        /// <summary>
        /// Border colours are painted as base.BackColor and inner colours as pnlMain.BackColor.
        /// </summary>
        private Color _borderColor = SystemColors.Control;
        private Color _borderColorPressed = Color.Red;
        private Color _backColorGeneral = SystemColors.Control;
        private Color _backColorPressed = SystemColors.ControlDark;

        /// <summary>
        /// Starts pressed only until the constructor sets Pressed to false, which applies the
        /// unpressed colours; so setting Pressed to true on a new button releases its siblings and
        /// raises OnPress.
        /// </summary>
        private bool _pressed = true;

        private void ResetBorderWidth()
        {
            // Этот метод необходим для корректного отображения типовой
            //  кнопки после её изменения в контейнере при маском значении
            //  BorderWidth. Встроенное изменение позиции и размера кнопки, видимо
            //  является некорректным и приводит к паводению клиенрской части кнопки.
            if (!_resetBorderEnabled) 
                return;

            // Insets pnlMain by the border width on each side. Example: client 212×28 and width 1
            // give bounds (1, 1, 210, 26). With width 14 on that control the height becomes 0.
            pnlMain.SetBounds(
                _borderWidth, _borderWidth, 
                pnlMain.Parent.ClientSize.Width - 2*_borderWidth,
                pnlMain.Parent.ClientSize.Height - 2*_borderWidth);
        }

        //// Свойства объекта
        //
        public ContentAlignment TextAlign
        {
            get { return lbl.TextAlign; }
            set { lbl.TextAlign = value; }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public override string Text
        {
            get { return lbl.Text; }
            set { lbl.Text = value; }
        }

        /// <summary>
        /// Sets the font on the control, on pnlMain and on the label, because the label has its own
        /// designer font and would not follow base.Font.
        /// </summary>
        public new Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                pnlMain.Font = value;
                lbl.Font = value;
            }
        }

        // ShowUnderline - свойство, управляющее видимостью подчёркивания
        //  Если страница публичная, то подчёркивание должно быть видимым,
        //  если страница частная, то подчёркивание не видно.
        // Подчёркивание находится внизу кнопки.
        public bool ShowUnderline
        {
            get { return pnlUnderLine.Visible; }
            set { pnlUnderLine.Visible = value; }
        }

        public int LeftIndent
        {
            // pnl docks left inside pnlMain, so its width pushes the caption right; it is
            // transparent, and clicks on it also press the button.
            get { return pnl.Width; }
            set { pnl.Width = value; }
        }

        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                if (BorderWidth == value) return;
                _borderWidth = value;
                // Before Load this only stores the width, because ResetBorderWidth returns until
                // _resetBorderEnabled is set.
                ResetBorderWidth();
            }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                if (_borderColor == value) return;
                _borderColor = value;
                // These colours belong to the unpressed look, so they are applied at once only
                // when the button is not pressed.
                if (!Pressed) { 
                    base.BackColor = _borderColor;
                    pnlMain.BackColor = _backColorGeneral;
                }
            }
        }

        public Color BorderColorPressed
        {
            get { return _borderColorPressed; }
            set
            {
                if (_borderColorPressed == value) return;
                _borderColorPressed = value;
                if (Pressed) { 
                    base.BackColor = _borderColorPressed;
                    pnlMain.BackColor = _backColorPressed;
                }
            }
        }

        /// <summary>
        /// The setter ignores every value, so the BackColor line in InitializeComponent has no
        /// effect. The border colour changes only through base.BackColor in BorderColor,
        /// BorderColorPressed and Pressed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SettingsBindable(false)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { }
        }

        public Color BackColorGeneral
        {
            get { return _backColorGeneral; }
            set
            {
                if (_backColorGeneral == value) return;
                _backColorGeneral = value;
                if (!Pressed) pnlMain.BackColor = _backColorGeneral;
            }
        }

        public Color BackColorPressed
        {
            get { return _backColorPressed; }
            set
            {
                if (_backColorPressed == value) return;
                _backColorPressed = value;
                if (Pressed) pnlMain.BackColor = _backColorPressed;
            }
        }

        // Нажатая кнопка
        public bool Pressed
        {
            get { return _pressed; }
            set
            {
                if (value == _pressed) return;
                // Пробегаемся по всем элементам родительского контейнера
                //  и, если находим нажатую кнопку, то снимаем нажатие с неё.
                if (value && !_pressed && Parent != null)
                {
                    foreach (Control ctrl in Parent.Controls)
                    {
                        if (this == ctrl) continue;
                        if (ctrl is lornetroNvgButton2)
                        {
                            lornetroNvgButton2 btn = (lornetroNvgButton2)ctrl;
                            if (btn.Pressed)
                                btn.Pressed = false;
                        }
                    }
                }
                base.BackColor = value ? _borderColorPressed : _borderColor;
                pnlMain.BackColor = value ? _backColorPressed : _backColorGeneral;
                _pressed = value;
                // The underline colour tracks the state even while it is hidden: highlight when
                // pressed, light grey otherwise.
                pnlUnderLine.BackColor = value ? 
                    nmSharedConst.lornetroColor.BackHighlight : Color.LightGray;
                // Raised on both press and release, so a handler must read Pressed to tell which
                // happened.
                RaiseOnPress();
            }
        }

        //// События объекта
        //
        public event EventHandler OnPress;
        private void RaiseOnPress()
        {
            if (OnPress != null)
            {
                OnPress(this, new EventArgs());
            }
        }

        //// Обработчики событий объекта
        //
        private void lbl_Click(object sender, EventArgs e)
        {
            // A click only presses the button; release comes from pressing a sibling or setting
            // Pressed to false in code.
            Pressed = true;
        }

        private void lornetroNvgButton2_Resize(object sender, EventArgs e)
        {
        }

        private void lornetroNvgButton2_Load(object sender, EventArgs e)
        {
            // Border layout is enabled only once the control is loaded, and then the current
            // BorderWidth is applied; later BorderWidth changes apply at once.
            _resetBorderEnabled = true;
            ResetBorderWidth();
        }

        private void lornetroNvgButton2_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void lornetroNvgButton2_ClientSizeChanged(object sender, EventArgs e)
        {
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer places pnlMain at (4, 4), and Load replaces that with the BorderWidth
        /// inset. Inside pnlMain the controls dock in reverse order of adding: pnl on the left, the
        /// underline at the bottom across the width right of pnl (hence its location (10, 16)), and
        /// the label filling the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnl = new System.Windows.Forms.Panel();
            this.lbl = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlUnderLine = new System.Windows.Forms.Panel();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.BackColor = System.Drawing.Color.Transparent;
            this.pnl.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnl.Location = new System.Drawing.Point(0, 0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(10, 19);
            this.pnl.TabIndex = 0;
            this.pnl.Click += new System.EventHandler(this.lbl_Click);
            // 
            // lbl
            // 
            this.lbl.BackColor = System.Drawing.Color.Transparent;
            this.lbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl.Location = new System.Drawing.Point(10, 0);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(192, 16);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "Параметрия";
            this.lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl.Click += new System.EventHandler(this.lbl_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMain.Controls.Add(this.lbl);
            this.pnlMain.Controls.Add(this.pnlUnderLine);
            this.pnlMain.Controls.Add(this.pnl);
            this.pnlMain.Location = new System.Drawing.Point(4, 4);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(202, 19);
            this.pnlMain.TabIndex = 1;
            // 
            // pnlUnderLine
            // 
            this.pnlUnderLine.BackColor = nmSharedConst.lornetroColor.BackHighlight;
            this.pnlUnderLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlUnderLine.Location = new System.Drawing.Point(10, 16);
            this.pnlUnderLine.Name = "pnlUnderLine";
            this.pnlUnderLine.Size = new System.Drawing.Size(192, 3);
            this.pnlUnderLine.TabIndex = 1;
            this.pnlUnderLine.Visible = false;
            // 
            // lornetroNvgButton2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(150)))), ((int)(((byte)(66)))));
            this.Controls.Add(this.pnlMain);
            this.Name = "lornetroNvgButton2";
            this.Size = new System.Drawing.Size(212, 28);
            this.Load += new System.EventHandler(this.lornetroNvgButton2_Load);
            this.ClientSizeChanged += new System.EventHandler(this.lornetroNvgButton2_ClientSizeChanged);
            this.VisibleChanged += new System.EventHandler(this.lornetroNvgButton2_VisibleChanged);
            this.Resize += new System.EventHandler(this.lornetroNvgButton2_Resize);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
