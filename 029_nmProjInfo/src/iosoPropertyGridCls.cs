// iosoPropertyGridCls: the property grid of the algorithm and model-connection settings panels
// (nmThirdPartyAlgSettings, 028 nmPropertySettings). Its callers use only what PropertyGrid has.
using System.Windows.Forms;

namespace nmProjInfo
{
    public class iosoPropertyGridCls : PropertyGrid
    {
    }
}
