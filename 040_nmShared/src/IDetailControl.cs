namespace nmShared
{
    /// <summary>
    /// Notification code
    /// </summary>
    public enum DetailControlNotificationCode
    {
        /// <summary>
        /// Do nothing
        /// </summary>
        dcncNothing = 0,
        /// <summary>
        /// Message to setup some input control on Tab info enabless - value must be bool
        /// </summary>
        dcncOnAfterAutoRefreshModeSwitch = 1,
        /// <summary>
        /// Message to detail control what everithing changes - value is null
        /// </summary>
        dcncOnRefreshNeed = 2,
        /// <summary>
        /// Message from control before and after save ("true">"false") - value is the attr of_SaveFiles object
        /// </summary>
        dcncOnBeforeSave = 3,
        /// <summary>
        /// Message from control before start checking the stage ping
        /// </summary>
        dcncOnBeforeCheckPing = 4,
        /// <summary>
        /// Message from control after check the stage ping
        /// </summary>
        dcncOnAfterCheckPing = 5,
        /// <summary>
        /// Message from manager before close the project
        /// </summary>
        dcncOnCloseProject = 6,
        BeginModelStart = 7, ModelStarted = 8, ModelStopped = 9, // Values that nmProjSettings uses.
        SourceChanged = dcncOnCloseProject // The name that nmMain sends as the project closes.
    }

    /// <summary>
    /// Interface for detail controls - used by CalcMethod
    /// </summary>
    public interface IDetailControl
    {
        /// <summary>
        /// Before deactivate the control
        /// </summary>
        void DoBeforeDeActivateControl();

        /// <summary>
        /// After activate the control
        /// </summary>
        void DoAfterActivateControl();

        /// <summary>
        /// Event fired before model calculation is started
        /// </summary>
        void DoBeforeStartCalculate();

        /// <summary>
        /// Event fired after model calculation is ended
        /// </summary>
        void DoAfterStopCalculate();

        /// <summary>
        /// Realization of callback method fired from the CalcMethod
        /// </summary>
        /// <param name="dcnc">notification code</param>
        /// <param name="oVal">notification information container (WorkWnd or NULL)</param>
        void OnReceiveNotification(DetailControlNotificationCode dcnc, object oVal);
    }
}
