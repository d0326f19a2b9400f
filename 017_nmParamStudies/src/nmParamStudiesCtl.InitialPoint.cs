namespace nmParamStudies
{
    public partial class nmParamStudiesCtl
    {
        /// <summary>
        /// "Copy to initial points" of the protocol grid, beside "Copy to status": the host (nmDetailCtl)
        /// subscribes to hand the point to the task settings. Its menu item waits for its text
        /// (nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_MenuItem_mniCopyToInitialPoints_Text).
        /// </summary>
        public event nmResult.SendProtocolPointEventHandler NeedCopyPointToInitialPoint;
    }
}
