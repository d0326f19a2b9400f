using System.ComponentModel;
using System.Windows.Forms;

namespace nmShared
{
    /// <summary>
    /// Design mode of a control: true while it is hosted by a designer. Control.DesignMode is false
    /// in the constructor and for nested controls, so the whole parent chain and the licence usage
    /// mode are asked.
    /// </summary>
    public static class ControlDesignModeExtensions
    {
        public static bool DesignModeLORNETRO(this Control control)
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return true;

            for (Control c = control; c != null; c = c.Parent)
            {
                if (c.Site != null && c.Site.DesignMode)
                    return true;
            }
            return false;
        }
    }
}
