/*
 * Supplies the title, the Reset, Search and Close button labels and the Extrema and Pareto tab
 * captions for the dialog that searches approximation functions for extrema. Every value is a
 * fixed literal with no placeholders.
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
            public class dlgResearching
            {
                #region Localizable Strings

                public static readonly string Text = "Поиск экстремумов функций аппроксимации";

                public static readonly string pbReset_Text = "Очистить";
                public static readonly string pbSearch_Text = "Найти";
                public static readonly string pbClose_Text = "Закрыть";

                public static readonly string pageExprema_Text = "Экстремумы";
                public static readonly string pagePareto_Text = "Парето";

                #endregion Localizable Strings

            }
        }
    }
}
