/*
 * Provides the Russian texts for the radial basis function settings dialog: labels explaining the
 * scale factor S, grid column headers, histogram axis titles and name/description pairs for three
 * algorithm parameters. The descriptions state the allowed ranges (RBase and NLayers at least 1,
 * LambdaNS at least 0) only as text; nothing here enforces them. dlgStat reuses the number, name
 * and step column headers and the axis titles, so changes here also show up in the statistics
 * dialog.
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
            public class dlgRbfProps
            {
                #region Localizable strings
                public static readonly string Text = "Настройки алгоритма РБФ";

                public static readonly string lblS_Text = "S - масштабный коэф.для параметров";
                public static readonly string lblSRecommendedFormula1_Text = "Рекомендуется:";
                /// <summary>
                /// The three recommended-formula labels appear as consecutive lines, and the
                /// leading spaces indent the formula under "Рекомендуется:". For example, an
                /// average step of 0.5, a step deviation of 0.2 and K = 2 give S = 0.5 + 0.2 * 2 =
                /// 0.9.
                /// </summary>
                public static readonly string lblSRecommendedFormula2_Text = "   S = Ср.шаг + Ср.кв.отклонение * K";
                public static readonly string lblSRecommendedFormula3_Text = "   где K =";
                /// <summary>
                /// Continuing the example, S = 0.9 and RBase = 3 give RBase(S) = 2.7 by this
                /// formula.
                /// </summary>
                public static readonly string lblRBaseSFormula_Text = "RBase(S) = S * RBase";
                public static readonly string chbxUseS_Text = "Использовать индивидуальные RBase";

                public static readonly string pbRecommended_Text = "Рекомендуемые";
                public static readonly string pbApply_Text = "Принять";
                public static readonly string pbOk_Text = "OK";
                public static readonly string pbCancel_Text = "Отмена";

                public static readonly string dgMain_colNumber_HeaderText = "№";
                public static readonly string dgMain_colName_HeaderText = "Параметр";
                public static readonly string dgMain_colAverageStep_HeaderText = "Ср.шаг";
                public static readonly string dgMain_colStepDeviation_HeaderText = "Ср.кв. откл.шага";
	            public static readonly string dgMain_colS_HeaderText = "S";
	            public static readonly string dgMain_colRBaseS_HeaderText = "RBase(S)";
	            /// <summary>
	            /// This header names the finest detail the model still resolves. For example,
	            /// RBase(S) = 8 with NLayers = 4 gives 8 / 2^3 = 1, and changes over a smaller step
	            /// are smoothed.
	            /// </summary>
	            public static readonly string dgMain_colPenalized_HeaderText = "RBase(S) / 2^(Nlayers -1)";

                public static readonly string diagram_AxisXTitle = "Размер шага";
                public static readonly string diagram_AxisYTitle = "Кол-во шагов";

                /// <summary>
                /// Each parameter has a _Text name carrying its allowed range in brackets and a
                /// matching _Desc help text. RBase, NLayers and LambdaNS all follow this pattern.
                /// </summary>
                public static readonly string RBase_Text = "RBase [>= 1]";
                public static readonly string RBase_Desc =
                    "Начальный радиус. Должен быть >= 1.\r\n"
                    + "Указывает расстояние от точки, на котором работает метод аппроксимации "
                    + "(какие «дырки» между точками необходимо заделывать).\r\n"
                    + "О передаче «мелких деталей» функции свидетельствует отношение RBase/2^(Nlayers -1). "
                    + "Сглаживаться будут значения с меньшим шагом, чем величина этого отношения.\r\n"
                    + "Рекомендация: установить значение Rbase – в 2-3 раза выше максимального расстояния между точками по аргументу.";
                public static readonly string NLayers_Text = "NLayers [>= 1]";
                public static readonly string NLayers_Desc =
                    "Количество слоев модели. Должно быть >= 1.\r\n"
                    + "Влияет на сглаживание частых (с малым расстоянием по аргументу) изменений функции. "
                    + "Величина отношение RBase/2^(Nlayers -1) свидетельствует о максимальном  расстоянии между точками, "
                    + "на котором происходит сглаживание.\r\nРекомендуется начинать со значения 5.";
                public static readonly string LambdaNS_Text = "LambdaNS [>= 0]";
                /// <summary>
                /// Describes two regimes. At 0, smoothing comes from RBase and NLayers alone; above
                /// 0, larger values make the function more linear and lengthen model building. The
                /// suggested starting values are 1e-5 to 1e-6, and 1e-2 means strong smoothing.
                /// </summary>
                public static readonly string LambdaNS_Desc =
                    "Параметр управления сглаживанием (помогает уменьшить шум):\r\n"
                    + "   - при LambdaNS = 0 управление детализацией и сглаживанием аппроксимационной модели осуществляется сочетанием параметров RBase и RBase/NLayers;\r\n"
                    + "   - при LambdaNS > 0 увеличение значение параметра приводит к увеличение линейности функции. При этом увеличивается время построения модели.\r\n"
                    + "Оптимальное значение параметра зависит от вида функции. Хорошее значение для начала - 1e-5 ... 1e-6 (при малых значениях RBase/2^NLayers), что соответствует слегка заметному сглаживанию функции. Значение 1e-2 обычно означает, что применяется довольно сильное сглаживание. При уменьшении значений NLayers и RBase линейность функции  достигается при больших LamdaNS (1 и более).";
                #endregion Localizable strings

            }
        }
    }
}
