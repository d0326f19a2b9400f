/*
 * Provides the Russian texts for the dialog that shows a polynomial approximation in analytic
 * form. These cover the output-parameter caption, the C offset, S scale and power settings, the
 * reset and auto-fit buttons, a warning that no .exe model can be built from an edited formula,
 * tooltips and three rounding choices. dlgAlgUserDefinedProps reads the output-parameter label and
 * two tooltips from here, so editing them changes that dialog too.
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
            public class dlgToPow
            {
                #region Localizable Strings

                public static readonly string Text = "Аналитическая форма полиномиальной функции";

                public static readonly string lblOutParams_Text = "Выходной параметр:";
                public static readonly string gbxAdjustment_Text = "Настройка:";
                public static readonly string lblC_Text = "C (отступ):";
                public static readonly string lblS_Text = "S (масштаб):";
                public static readonly string lblPower_Text = "Степень:";
                public static readonly string pbDrop_Text = "Сбросить";
                public static readonly string pbAuto_Text = "Подобрать";
                public static readonly string lblWarning_Text = "Создание исполняемой модели (.ехе)  для измененной формулы недоступно.";

                public static readonly string pbRecalculate_ToolTipText = "Перестроить график";
                public static readonly string pbFormulaManually_ToolTipText = "Редактировать функцию";
                public static readonly string pbCopyToClipboard_ToolTipText = "Скопировать в буфер обмена";

                /// <summary>
                /// The items are named in index order 0, 1, 2. Item 0 turns rounding off, item 1
                /// rounds coefficients to a number of decimal places and item 2 to a number of
                /// significant digits.
                /// </summary>
                public static readonly string cmbRoundTo_Item0_Text = "Не округлять коэффициенты";
                public static readonly string cmbRoundTo_Item1_Text = "Округлять коэффициенты до кол-ва десятичных знаков:";
                public static readonly string cmbRoundTo_Item2_Text = "Округлять коэффициенты до кол-ва значимых цифр:";

                #endregion Localizable Strings

            }
        }
    }
}
