using System.Windows.Forms;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : UserControl
    {
        /// <summary>
        /// TaskSettings in the task view; ProjSettings where the project settings view hosts the
        /// control on the project's shared synchronized task. Kept by the nmParameters page.
        /// </summary>
        public nmParameters.ViewModes ViewMode
        {
            get { return nmParameters.ViewMode; }
            set { nmParameters.ViewMode = value; }
        }
    }
}
