// The handler of the core's ConfirmAbnormalPoint in the form of its delegate: the logs of the point
// come with its crash info.
using nmProjInfo;
using nmThreadCore;

namespace nmMain
{
    public partial class nmMainCtl
    {
        private ConfirmAbnormalPointRetVals m_Core_ConfirmAbnormalPoint(object sender, ref nmCrashInfo ci, string ip, int elapsedSeconds)
        {
            return m_Core_ConfirmAbnormalPoint(sender, ref ci, ci.Logs, ip, elapsedSeconds);
        }
    }
}
