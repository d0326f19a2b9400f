/*
 * Draws a criteria chart on a fixed 0–100 by 0–100 field through one nmGraph3 instance. AddCrtArr
 * stores the criteria and the parameter index lists, and DoPaintCriterPlot then reads one
 * calc-protocol point's values by those indexes. Zoom and coordinate conversion are passed
 * straight to that nmGraph3.
 */
using nmProjInfo;

namespace nmGraphs
{
    public class CriteriaPlot : nmBasePlot
    {
        #region private var

        private nmTaskInfo _nmti;
        private System.Collections.ArrayList _arOutCrit;
        private System.Collections.ArrayList _arSynCrit;
        private Crtiteria[] _arrCrtrs;

        #endregion private var

        #region Public var

        public nmGraph3 _CritGraph = new nmGraph3();

        #endregion Public var

        #region Public methods

        /// <summary>
        /// Stores the references as given, without copying. Call it before any paint that passes a
        /// point index other than -1.
        /// </summary>
        public void AddCrtArr(Crtiteria[] arrCrtrs, nmTaskInfo nmti, System.Collections.ArrayList arOutCrit, System.Collections.ArrayList arSynCrit)
        {
            _nmti = nmti;
            _arOutCrit = arOutCrit;
            _arSynCrit = arSynCrit;
            _arrCrtrs = arrCrtrs;
        }

        public void DoPaintCriterPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rRealBox, System.Drawing.Rectangle rClipBox, nmGraph2 gr2, int iDrawCrtPntIndex)
        {
            System.Collections.ArrayList listCrit = null;
            // An index of -1 or no task info leaves listCrit null, and the graph is drawn without
            // point values.
            if ((-1) != iDrawCrtPntIndex & null != _nmti)
            {
                listCrit = new System.Collections.ArrayList(_arrCrtrs.Length);
                nmCalcProtocolPoint p = _nmti.CalcProtocol.GetItem(iDrawCrtPntIndex);

                // Output-parameter values go first and synthetic ones after, each in the order of
                // its index list. For example, output indexes [2, 5] and synthetic [0] give
                // [Out[2], Out[5], Syn[0]].
                for (int i = 0, loopTo = _arOutCrit.Count - 1; i <= loopTo; i++)
                    listCrit.Add(((object[])p.Protocol.OutParams)[(int)_arOutCrit[i]]);
                for (int i = 0, loopTo1 = _arSynCrit.Count - 1; i <= loopTo1; i++)
                    listCrit.Add(((object[])p.Protocol.SyntheticParams)[(int)_arSynCrit[i]]);
            }

            // Both axis ranges are fixed at 0–100 here rather than taken from the data.
            _CritGraph.Draw(g, rRealBox, nmMUI.nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miCritGraph_Text, "2", 0, 100, 0, 100, _arrCrtrs, listCrit);
        }

        /// <summary>
        /// Converts through the graph's current zoom state, like the zoom members below.
        /// </summary>
        public double WinX2Real(double x)
        {
            return _CritGraph.WinX2Real(x);
        }

        public double WinY2Real(double y)
        {
            return _CritGraph.WinY2Real(y);
        }

        public bool ZoomOutIsEnabled
        {
            get
            {
                return _CritGraph.ZoomOutIsEnabled;
            }
        }

        public bool ZoomInIsEnabled
        {
            get
            {
                return _CritGraph.ZoomInIsEnabled;
            }
        }

        public System.Drawing.SizeF ZoomIn()
        {
            return _CritGraph.ZoomIn();
        }

        public System.Drawing.SizeF ZoomOut()
        {
            return _CritGraph.ZoomOut();
        }

        public System.Drawing.SizeF ZoomReset(double dW, double dH)
        {
            return _CritGraph.ZoomReset(dW, dH);
        }

        public System.Drawing.SizeF ZoomResetPhysical(double dW, double dH)
        {
            return _CritGraph.ZoomResetPhysical(dW, dH);
        }
        #endregion Public methods

    }
}
