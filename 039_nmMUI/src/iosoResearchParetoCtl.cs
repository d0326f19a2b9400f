/*
 * Holds the column headers of the Pareto criteria grid, the three criterion choices for each
 * parameter (ignore, minimize, maximize) and a data source entry for the model's original data.
 * All values are fixed literals, so the grid's item list and the data source combo box can be
 * filled directly from them.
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
            public class iosoResearchParetoCtl
            {
                #region Localizable Strings

                public static readonly string dgParetoCriteria_colNumber_HeaderText = "№";
                public static readonly string dgParetoCriteria_colName_HeaderText = "Параметр";
                public static readonly string dgParetoCriteria_colCriteria_HeaderText = "Критерии";
                public static readonly string dgParetoCriteria_colCriteria_Item_Uncontrolled = "Не учитывать";
                public static readonly string dgParetoCriteria_colCriteria_Item_Minimized = "Минимизировать";
                public static readonly string dgParetoCriteria_colCriteria_Item_Maximized = "Максимизировать";

                public static readonly string cbxDataSource_Item_BaseModel = "Исходные данные модели";

                #endregion Localizable Strings

            }
        }
    }
}
