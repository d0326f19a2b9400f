/*
 * Collects the captions for the line and point properties dialog: its title, the four tab pages
 * (general, minima, maxima, Pareto), the group boxes on those pages and the OK and Cancel buttons.
 * Every value is a fixed Russian literal with no placeholders, so the dialog can assign them
 * straight to control Text properties.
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
            public class dlgLinePointProps
            {
                #region Localizable Strings

                public static readonly string Text = "Свойства линий и точек";

                public static readonly string pageGeneral_Text = "Основные";
                public static readonly string pageExtremaMin_Text = "Минимумы";
                public static readonly string pageExtremaMax_Text = "Максимумы";
                public static readonly string pagePareto_Text = "Парето";

                public static readonly string gbPoints_Text = "Точки";
                public static readonly string cbxUsePointsOnLine_Text = "Отображать точки на линии";

                public static readonly string propsLine_Caption = "Линия";

                /// <summary>
                /// Each extremum page has two group boxes, one for all points of that kind and one
                /// for the single global extremum. The maxima strings below mirror the minima
                /// strings.
                /// </summary>
                public static readonly string gbExtremaMinCommonPoints_Text = "Минимумы";
                public static readonly string gbExtremaMinBestPoints_Text = "Глобальный минимум";

                public static readonly string gbExtremaMaxCommonPoints_Text = "Максимумы";
                public static readonly string gbExtremaMaxBestPoints_Text = "Глобальный максимум";

                public static readonly string gbParetoPoints_Text = "Парето-оптимальные точки";

	            public static readonly string pbOk_Text = "OK";
	            public static readonly string pbCancel_Text = "Отмена";

                #endregion Localizable Strings

            }
        }
    }
}
