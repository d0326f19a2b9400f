using System.Windows.Forms;


using nmProjInfo;
using nmShared;
using nmMUI;
using nmGrid;

using nmProjSettings.plm;

namespace  nmProtocol
{
	/// <summary>
	/// Summary description for nmProtocolCtl.
	/// </summary>
    public partial class nmProtocolCtl : System.Windows.Forms.UserControl, nmShared.IDetailControl
    {
        #region регистрация/разрегистрация в реестре

        #endregion
    }
}
