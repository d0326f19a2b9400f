using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// Панель lornetroPanel
    /// </summary>
    public partial class lornetroPanelCtl : Panel
    {

        /// <summary>
        /// Конструктор
        /// </summary>
        public lornetroPanelCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Устанавливает или сбрасывает указанный ControlStyles флажок, точно указывает, является ли элемент управления разрисуются самим и поддерживает ли двойная буферизация.
        /// </summary>
        /// <param name="flag">The ControlStyles битах для установки или сбросить. </param>
        /// <param name="value">true, чтобы установить битах указанное значение; в противном случае — false.</param>
        public new void SetStyle(ControlStyles flag, bool value)
        {
            // SetStyle is protected on Control. This public wrapper lets code outside the class
            // set styles such as double buffering. It hides the base method rather than overriding
            // it.
            base.SetStyle(flag, value);
        }
    }
}
