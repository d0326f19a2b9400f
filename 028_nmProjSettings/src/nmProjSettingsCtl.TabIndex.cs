// The tab numbers (TabIndexes) of the project settings that nmMainCtl compares with SelectedTabIndex: Params is the
// page of all parameters (tbpAllParams, the third page of tabMain).
namespace nmProjSettings
{
    public partial class nmProjSettingsCtl
    {
        public enum TabIndexes { Params = 2 }
    }
}
