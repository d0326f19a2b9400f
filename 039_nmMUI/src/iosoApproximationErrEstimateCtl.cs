/*
 * Supplies texts for the control that charts approximation error: the label and choices for
 * absolute or relative error, axis titles for the per-row error chart and axis titles for the
 * error histogram.
 */
#region Using directives

using System.Windows.Forms;

#endregion
namespace nmMUI
{
    public partial class nmMUISupport
    {
        public partial class Approximator
        {
            public class iosoApproximationErrEstimateCtl
            {
                #region Localizable Strings

                public static readonly string lblRadioButtons = "Погрешность:";
                public static readonly string rbAbsolute_Text = "абсолютная";
                public static readonly string rbRelative_Text = "относительная";

                public static readonly string chart_AxisX_Title = "Номер строки";
                public static readonly string chart_AxisY_Title_Absolute = "Абс. погрешность";
                public static readonly string chart_AxisY_Title_Relative = "Отн. погрешность";

                /// <summary>
                /// The histogram's X-axis titles copy the chart's Y-axis titles. Static fields
                /// initialize in textual order, so these two must stay below the fields they read,
                /// or they would be null.
                /// </summary>
                public static readonly string histogram_AxisX_Title_Absolute = chart_AxisY_Title_Absolute;
                public static readonly string histogram_AxisX_Title_Relative = chart_AxisY_Title_Relative;
                public static readonly string histogram_AxisY_Title = "f(y)";

                #endregion Localizable Strings
            }
        }
    }
}
