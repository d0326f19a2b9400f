// Names that the frmMain pieces read: the keys of the custom properties of the chart series and points, the
// prefixes of the grid column names, colours and the window messages of the chart area's message filter;
// and the enabling, the defaults and the least point numbers of the interpolation methods.
using System;
using System.Drawing;

namespace SelteRex
{
    public partial class frmMain
    {
        private const string csSeriesCustomPropertyName_Type = "SeriesType";
        private const string csExtremaSeriesKey = "Extrema";
        private const string csParetoSeriesKey = "Pareto";
        private const string csPointCustomProp_ExtremumType = "ExtremumType";
        private const string csPointCustomProp_ExtremumType_Min = "Min";
        private const string csPointCustomProp_ExtremumType_Max = "Max";
        private const string AdditionalSeriesNamePostfix_Pow = " (pow)";
        private const string ErrLimited = "ErrLimited";
        private const string prefix_colParamIn = "colParamIn";
        private const string prefix_colParamOut = "colParamOut";
        private const string prefix_colParamOutputApproximation = prefix_colParamOut + "Appr";
        private const int ParamColHeaderLeftPadding = 18;
        private static readonly Color ParamOutApproximationForeColor_ValueError = Color.Red;
        private static readonly Color ParamOutApproximationForeColor_ValueNoError = Color.Black;

        /// <summary>The model of the window, read by its controls.</summary>
        internal static SelteRexModel2 Model { get { return _model; } }

        /// <summary>
        /// The algorithms of one input parameter (the second group of AvailableAlgCtlsGroups) are enabled only
        /// while exactly one input parameter is checked; the multi-parameter ones while any is.
        /// </summary>
        private void ReinitEnabledInterpolationMethods()
        {
            int inCount = GetInParamColsCount(true);
            foreach (var ctl in AlgorithmsControls(false, true))
            {
                var alg = ctl.Tag as CalraTo.SelteRexModel.Algorithms.Algorithm;
                bool multi = alg is CalraTo.SelteRexModel.Algorithms.RbfBase || alg is CalraTo.SelteRexModel.Algorithms.ShepardBase
                    || alg is CalraTo.SelteRexModel.Algorithms.IDW || alg is CalraTo.SelteRexModel.Algorithms.LeastSquaresBase
                    || alg is CalraTo.SelteRexModel.Algorithms.NoiseBase;
                ctl.Enabled = inCount > 0 && (multi || inCount == 1);
            }
        }

        /// <summary>The default search radius of IDW, derived by the model from the source data (on the window's thread).</summary>
        private double IdwSRadDefaultInvoke()
        {
            IdwSRadDefaultDelegate d = () => _model.IdwSRadDefault(0);
            return InvokeRequired ? (double)Invoke(d) : d();
        }

        // The least numbers of points of the modified Shepard method (its nodal functions and its weights) for a
        // dimension, as the ALGLIB documentation of idwbuildmodifiedshepard gives them.
        private static int Shepard_RecommendedNqMin(int nq, int dim, CalraTo.SelteRexModel.Algorithms.ShepardBase.Modes mode)
        {
            int pow2 = (1 << dim) + 1;
            int min = mode == CalraTo.SelteRexModel.Algorithms.ShepardBase.Modes.Linear
                ? (int)Math.Ceiling(1.5 * (1 + dim))
                : (int)Math.Ceiling(0.75 * (dim + 2) * (dim + 1));
            return Math.Max(min, pow2);
        }

        private static int Shepard_nwMin(int dim)
        {
            return (1 << dim) + 1;
        }

        private static int Shepard_RecommendedNwMin(int nqMin, int nwMin)
        {
            return Math.Max(2 * nqMin, nwMin);
        }
    }

    /// <summary>The mouse messages that lornetroChartUnionCtl's message filter picks out.</summary>
    public enum WindowMessages
    {
        MOUSEFIRST = 0x0200,
        MOUSEMOVE = 0x0200,
        MOUSEWHEEL = 0x020A,
        MOUSELAST = 0x020E
    }
}
