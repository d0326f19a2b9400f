/*
 * Turns WinForms HelpProvider help on or off for a control, and for the children of panels and
 * group boxes. Labels are always skipped. When enabling, controls that derive directly from
 * UserControl are left alone. SwitchEnabledWithHelp changes a control's Enabled state and then
 * sets its help to match.
 */
using System.Windows.Forms;

namespace nmShared
{
  public class nmHelpDriver
  {
    public static void EnableControlChildrenHelp(HelpProvider hp, Control ctlParent, bool bEnabled)
    {
      foreach (Control control in ctlParent.Controls)
      {
        // When enabling, disabled children are skipped. When disabling, every child is processed.
        if (control.Enabled || !bEnabled)
          nmHelpDriver.EnableControlHelp(hp, control, bEnabled);
      }
    }

    public static void EnableControlChildrenHelp(HelpProvider hp, Control ctl)
    {
      nmHelpDriver.EnableControlChildrenHelp(hp, ctl, ctl.Enabled);
    }

    public static void EnableControlHelp(HelpProvider hp, Control ctl, bool bEnabled)
    {
      System.Type type = ctl.GetType();
      string str = type.ToString();
      if (str == "System.Windows.Forms.Label")
        return;
      // Only the immediate base type's name is compared, so deeper descendants of UserControl are
      // not caught here.
      if (bEnabled && type.BaseType.ToString() == "System.Windows.Forms.UserControl")
        return;
      if (str == "System.Windows.Forms.Panel" || str == "System.Windows.Forms.GroupBox")
        nmHelpDriver.EnableControlChildrenHelp(hp, ctl, bEnabled);
      else
        hp.SetShowHelp(ctl, bEnabled);
    }

    public static void EnableControlHelp(HelpProvider hp, Control ctl)
    {
      nmHelpDriver.EnableControlHelp(hp, ctl, ctl.Enabled);
    }

    public static void SwitchEnabledWithHelp(HelpProvider hp, Control ctl, bool bEnabled)
    {
      if (ctl.Enabled == bEnabled)
        return;
      ctl.Enabled = bEnabled;
      nmHelpDriver.EnableControlHelp(hp, ctl);
    }
  }
}
