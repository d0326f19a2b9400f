// The two IDetailControl members that nmDetailCtl calls when it switches the status view in and out;
// they set the flags that the other files read (_bStatusActivated, _bDoAfterActivateControl).
namespace nmStatus
{
    public partial class nmStatusCtl
    {
        public void DoAfterActivateControl()
        {
            _bDoAfterActivateControl = true;
            try
            {
                _bStatusActivated = true;
                // The agent locator refreshes while the status view is shown and no ping check runs.
                if (!_bCheckPingInUse)
                    agentLocator.AutoRefresh = true;
            }
            finally
            {
                _bDoAfterActivateControl = false;
            }
        }

        public void DoBeforeDeActivateControl()
        {
            _bStatusActivated = false;
            agentLocator.AutoRefresh = false;
        }
    }
}
