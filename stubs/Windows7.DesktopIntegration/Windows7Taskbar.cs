// Stand-in for the Windows 7 taskbar sample library (Windows7.DesktopIntegration): only the members that
// nmShared calls. There is no Windows taskbar here, so the progress shown on the taskbar button is not drawn.
using System.Drawing;
using System.Windows.Forms;

namespace Windows7.DesktopIntegration
{
    public static class Windows7Taskbar
    {
        public enum ThumbnailProgressState
        {
            NoProgress = 0,
            Indeterminate = 1,
            Normal = 2,
            Error = 4,
            Paused = 8
        }
    }
}

namespace Windows7.DesktopIntegration.WindowsForms
{
    public static class WindowsFormsExtensions
    {
        public static void SetTaskbarProgressState(Form form, Windows7Taskbar.ThumbnailProgressState state)
        {
        }

        public static void SetTaskbarOverlayIcon(Form form, Icon icon, string description)
        {
        }

        public static void SetTaskbarProgress(ProgressBar progressBar)
        {
        }
    }
}
