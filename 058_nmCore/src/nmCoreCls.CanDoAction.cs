// The event of the calculation core that nmMainCtl hooks (m_Core.CanDoAction): the core hands on the
// question of a thread core (e.g. action 1001, retry connecting to a model) to its owner.
using nmNetworkTools;

namespace nmCore
{
    public partial class nmCoreCls
    {
        public event CanDoActionHandler CanDoAction;
    }
}
