// The member of nmTaskSettingCtl that nmMainCtl calls to open the algorithm settings of the task.
namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl
    {
        public void OptimAlgSettingsPage() { tabMain.SelectedTab = tbpAlgorithm; }
    }
}
