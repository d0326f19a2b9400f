using System.Windows.Forms;

namespace nmShared
{
    /// <summary>nmHelpDriver.SwitchEnabledWithHelp called on the help provider.</summary>
    public static class nmHelpDriverExtension
    {
        public static void SwitchEnabledWithHelp(this HelpProvider hp, Control ctl, bool bEnabled)
        {
            nmHelpDriver.SwitchEnabledWithHelp(hp, ctl, bEnabled);
        }
    }
}
