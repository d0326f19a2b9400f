/*
 * Provides the Russian texts for the control that sets up an extremum search over a grid of
 * parameter values. These cover options, step-count controls, limits on the number of minima and
 * maxima, the calculation count and time estimate with unit suffixes, grid column headers,
 * tooltips, progress captions and an out-of-memory message. Each parameter row carries a start
 * value, end value, step and step count, or a constant. No string holds a placeholder, so any
 * numbers are joined to them by the caller.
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
            public class lornetroResearchExtremaCtl
            {
                #region Localizable Strings

                public static readonly string cbxUseBorderPoints_Text = "Добавлять в результаты начальную и конечную точку графика";
                public static readonly string lblStepCountAllSet_Text = "Кол-во шагов для параметров:";
                public static readonly string pbStepCountAllSet_Text = "Задать";
                public static readonly string gbMinMax_Text = "Максимальное кол-во:";
                public static readonly string lblMin_Text = "- минимумов:";
                public static readonly string lblMax_Text = "- максимумов:";
                public static readonly string lblCalcCountCaption_Text = "Кол-во расчетов:";
                public static readonly string lblCalcTimeCaption_Text = "Длительность:";
                /// <summary>
                /// The unit suffixes start with a space so they can follow a number directly; for
                /// example, 45 followed by lblCalcTimeCount_min reads "45 мин.".
                /// lblCalcTimeCount_err is a word meaning infeasible, shown instead of a duration.
                /// </summary>
                public static readonly string lblCalcTimeCount_sec = " сек.";
                public static readonly string lblCalcTimeCount_min = " мин.";
                public static readonly string lblCalcTimeCount_hour = " час.";
                public static readonly string lblCalcTimeCount_day = " дней";
                public static readonly string lblCalcTimeCount_err = "невыполнимо";
                /// <summary>
                /// Memory-saving mode trades speed for memory, which is why the second
                /// too-many-points tooltip and OutOfMemoryErrMsg both point the user to it.
                /// </summary>
                public static readonly string cbxNoCash_Text = "Экономить память (расчет дольше)";
                public static readonly string cbxNeedDetail_Text = "Динамическое уменьшение шага до точности:";
                public static readonly string lblNeedDetailMaxLevel_Text = "Предельное кол-во расчетов около экстремума:";

                public static readonly string dgMain_colNumber_HeaderText = "№";
                public static readonly string dgMain_colName_HeaderText = "Параметр";
                public static readonly string dgMain_colIsVariable_HeaderText = "Исследовать";
                public static readonly string dgMain_colMin_HeaderText = "Начальное значение";
                public static readonly string dgMain_colMax_HeaderText = "Конечное значение";
                public static readonly string dgMain_colStep_HeaderText = "Шаг";
                public static readonly string dgMain_colStepsAmount_HeaderText = "Кол-во шагов";
                public static readonly string dgMain_colConstVal_HeaderText = "Константа";

                /// <summary>
                /// There are two variants of the too-many-points tooltip. The first only asks for
                /// fewer points; the second also suggests turning on memory-saving mode.
                /// </summary>
                public static readonly string lblCalcCountValue_toolTip_Text_TooManyPoints =
                    "Количество необходимых расчетов превышает допустимое.\r\n" +
                    "Уменьшите количество точек.";
                public static readonly string lblCalcCountValue_toolTip_Text_TooManyPoints2 =
                    "Количество необходимых расчетов превышает допустимое.\r\n" +
                    "Уменьшите количество точек или включите режим экономии памяти.";
                public static readonly string lblCalcCountValue_toolTip_Text_PointsAmount =
                    "Количество точек, которые будут расчитаны.\r\n" +
                    "Чем их больше, тем дольше будут вычисления.";
                /// <summary>
                /// The time estimate excludes extremum refinement, which can add considerably,
                /// depending on how many extrema are found and on the search settings.
                /// </summary>
                public static readonly string lblCalcTimeValue_toolTip_Text =
                    "Приблизительное время расчета (без учета уточнения экстремумов).\r\n" +
                    "Может существенно увеличиться в режиме уточнения экстремумов\r\n" +
                    "(в этом случае зависит от количества экстремумов и настройки поиска).";

                public static readonly string dlgProgress_Text1 = "Предварительный расчет";
                public static readonly string dlgProgress_Text2 = "Поиск экстремумов";

                public static readonly string OutOfMemoryErrMsg =
                    "Уменьшите количество точек или включите режим экономии памяти.";


                #endregion Localizable Strings

            }
        }
    }
}
