using nmProjInfo;

namespace nmTaskSetting
{
    /// <summary>
    /// Handler of nmTaskSettingCtl.ProjViewChanged: the view info names the object now shown.
    /// </summary>
    public delegate void EventHandlerTaskSettingsViewInfo(object sender, nmTaskSettingsViewInfo e);
}
