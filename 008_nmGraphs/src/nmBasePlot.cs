/*
 * Common base of CriteriaPlot and HistPlot, holding one protected 1×1 ARGB bitmap.
 */
namespace nmGraphs
{
    public class nmBasePlot
    {
        #region Public var

        protected System.Drawing.Bitmap _bmpCashedGraphImage = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        #endregion Public var
    }
}
