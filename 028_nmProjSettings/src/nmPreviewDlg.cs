using System.Drawing;
using System.Windows.Forms;

namespace nmProjSettings
{
    /// <summary>A small window that shows a model's preview image, scaled to fit.</summary>
    public class nmPreviewDlg : Form
    {
        private readonly PictureBox _picture = new PictureBox();

        public nmPreviewDlg()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            _picture.Dock = DockStyle.Fill;
            _picture.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(_picture);
        }

        public Image PictureBox
        {
            get { return _picture.Image; }
            set { _picture.Image = value; }
        }
    }
}
