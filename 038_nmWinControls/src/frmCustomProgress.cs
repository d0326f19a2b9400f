namespace nmWinControls
{
    /// <summary>
    /// Progress dialog; 044 (frmMain.InterpolatedSeries.cs) names its wait-action delegate.
    /// </summary>
    public class frmCustomProgress : nmForm
    {
        /// <summary>
        /// The action a progress dialog waits for.
        /// </summary>
        public delegate void vbWaitAction();
    }
}
