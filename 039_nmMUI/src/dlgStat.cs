/*
 * Holds the texts for the statistics dialog: its title, a selection counter, grid column headers
 * and axis titles for a value histogram and a step histogram. Column and step-axis strings that
 * match the RBF settings dialog are read from dlgRbfProps, so that type is initialized first and
 * both dialogs keep identical headings.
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
            public class dlgStat
            {
                #region Localizable Strings

                public static readonly string Text = "Статистика";

                /// <summary>
                /// {0} is the number of selected points and {1} the total. For example, 12 and 40
                /// give "Точек выбрано: 12 (всего: 40)".
                /// </summary>
                public static readonly string lblInfo_Text = "Точек выбрано: {0} (всего: {1})";

                public static readonly string dgMain_colNumber_HeaderText = dlgRbfProps.dgMain_colNumber_HeaderText;
                public static readonly string dgMain_colName_HeaderText = dlgRbfProps.dgMain_colName_HeaderText;
                public static readonly string dgMain_colMinVal_HeaderText = "Мин. знач.";
                public static readonly string dgMain_colMaxVal_HeaderText = "Макс. знач.";
                public static readonly string dgMain_colAverageStep_HeaderText = dlgRbfProps.dgMain_colAverageStep_HeaderText;
                public static readonly string dgMain_colStepDeviation_HeaderText = dlgRbfProps.dgMain_colStepDeviation_HeaderText;

                /// <summary>
                /// The value histogram's axis titles are defined here, unlike the step histogram
                /// below, which shares its titles with dlgRbfProps.
                /// </summary>
                public static readonly string diagramVal_AxisXTitle = "Значения";
                public static readonly string diagramVal_AxisYTitle = "Кол-во значений";

                public static readonly string diagramStep_AxisXTitle = dlgRbfProps.diagram_AxisXTitle;
                public static readonly string diagramStep_AxisYTitle = dlgRbfProps.diagram_AxisYTitle;

                #endregion Localizable Strings

            }
        }
    }
}
