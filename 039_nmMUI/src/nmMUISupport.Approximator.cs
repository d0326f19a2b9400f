/*
 * Holds the Russian user-interface text of the approximation application as static string fields
 * of the nested partial class Approximator. The text covers display names and tooltips for the
 * approximation algorithms, captions for the main window, dialogs, menus and combo-box items,
 * composite format strings with numbered placeholders, and log and error messages. No logic runs
 * here beyond string concatenation and reads of Environment.NewLine during type initialization. A
 * few fields are built from other fields in this file: a shared window title, the X-steps mode
 * name, a reused tooltip and the error-column header. Each of those source fields is declared
 * above the fields that use it, so it is already set when they are built.
 */
using System;

namespace nmMUI
{
    /// <summary>
    /// Const parts of resources.
    /// Константные части ресурсов.
    /// </summary>
    public partial class nmMUISupport : nmMUISupportForm
    {

        public partial class Approximator
        {

            #region Константы: алгоритмы и хинты UI
            /// <summary>
            /// Display name for the user-defined function entry; the text reads "User function
            /// (UD)". Like most algorithm names in this region, the Russian label ends with a short
            /// Latin code in parentheses. That code keeps entries distinguishable when the label is
            /// clipped or when names are compared across the list. The field is static readonly,
            /// not const. Its value is set once when the class is first initialized and cannot be
            /// changed afterwards. Because it is not a compile-time constant, it cannot be used
            /// where C# demands one, such as a switch case label or an attribute argument.
            /// </summary>
            public static readonly string Algorithm_UserDefined_Name = "Пользовательская функция (UD)";

            /// <summary>
            /// Label "Polynomial interpolation (PI)". It opens a pair with the next field that
            /// shows the naming rule this list follows. Fields without "Fit" in their name carry
            /// the word for interpolation and a code ending in I. Fields with "Fit" carry the word
            /// for approximation and a code ending in F. The same I/F split holds for the rational
            /// pair and for the spline group below. Anyone adding an algorithm should keep the
            /// field name, the Russian wording and the trailing code letter in step. A mismatch
            /// makes the list contradict itself.
            /// </summary>
            public static readonly string Algorithm_Polynomial_Name = "Полиномиальная интерполяция (PI)";
            /// <summary>
            /// Label "Polynomial approximation (PF)". It is the Fit counterpart of the polynomial
            /// interpolation name above. The two share the leading P of their code, and only the
            /// trailing letter tells interpolation (PI) from approximation (PF). In a user-facing
            /// list the Russian words differ only in their second word, so the code in parentheses
            /// is the quickest way to tell them apart. Renaming either field affects only code that
            /// refers to it by identifier. The string content can be edited freely, but it is
            /// compared or displayed elsewhere as set here.
            /// </summary>
            public static readonly string Algorithm_PolynomialFit_Name = "Полиномиальная аппроксимация (PF)";
            /// <summary>
            /// Label "Rational interpolation (RI)". It follows the same pattern as the polynomial
            /// pair: the base field without "Fit" uses the interpolation wording and an
            /// I-terminated code. The R prefix is shared with the approximation variant in the next
            /// field. As with every field in this class, the string is public and static, so any
            /// code with access to nmMUISupport.Approximator can read it without an instance. Being
            /// readonly, it cannot be reassigned after type initialization.
            /// </summary>
            public static readonly string Algorithm_Rational_Name = "Рациональная интерполяция (RI)";
            /// <summary>
            /// Label "Rational approximation (RF)". It is the Fit variant of the rational
            /// interpolation entry, with the code ending in F to match the approximation wording.
            /// Together with the polynomial pair, this gives two interpolation/approximation pairs
            /// that differ only in the first word of the label and the last letter of the code. A
            /// new pair should copy this layout so the visible list stays regular.
            /// </summary>
            public static readonly string Algorithm_RationalFit_Name = "Рациональная аппроксимация (RF)";

            /// <summary>
            /// Label "Linear spline (SLI)". It starts the spline group, whose seven entries all
            /// carry a code beginning with S. The four interpolating splines (this one, cubic,
            /// Catmull-Rom and Akima) end their codes in I. The three approximating ones end in F,
            /// matching the I/F rule of the polynomial and rational pairs. The Russian text is the
            /// full label shown for the method. The code in parentheses stays in Latin letters, so
            /// it reads the same whichever language surrounds it.
            /// </summary>
            public static readonly string Algorithm_LinearSpline_Name = "Линейный сплайн (SLI)";
            public static readonly string Algorithm_CubicSpline_Name = "Кубический сплайн (SCI)";
            public static readonly string Algorithm_CatmullRomSpline = "Сплайн Катмулла-Рома (SCRI)";
            public static readonly string Algorithm_AkimaSpline_Name = "Сплайн Акимы (SAI)";
            /// <summary>
            /// Label "Approximation by cubic spline (SCF)". The Russian adjective is shortened to
            /// "куб." to keep the label compact next to the other approximating splines. This field
            /// pairs with Algorithm_CubicSpline_Name: same "SC" stem, with F instead of I.
            /// Shortened forms like this one and "штраф." below matter when a translation is placed
            /// in the same space: a much longer label may be clipped in whatever control shows the
            /// list.
            /// </summary>
            public static readonly string Algorithm_CubicSplineFit_Name = "Аппроксимация куб.сплайном (SCF)";
            /// <summary>
            /// Label "Approximation by Hermite spline (SHF)". It is the second approximating
            /// spline, with the F ending shared by the cubic and penalized fits. No interpolating
            /// Hermite entry is declared among these names, so the H stem appears only in this
            /// code. The wording begins with the noun for approximation, which keeps all three Fit
            /// spline labels starting with the same word and sorting together alphabetically.
            /// </summary>
            public static readonly string Algorithm_HermiteSplineFit_Name = "Аппроксимация сплайном Эрмита (SHF)";
            /// <summary>
            /// Label "Approximation by penalized spline (SPF)". The adjective is shortened to
            /// "штраф." to fit the label, like "куб." two fields up. This is the last spline entry.
            /// It closes the group of seven S-prefixed codes: four interpolating (I) and three
            /// approximating (F). After it, the list moves to the inverse-distance and Shepard
            /// methods, which use a different code scheme with dashes and no trailing I/F letter.
            /// </summary>
            public static readonly string Algorithm_PenalizedSplineFit_Name = "Аппроксимация штраф.сплайном (SPF)";

            /// <summary>
            /// Bare label "IDW" with no Russian words and no parenthesized code, unlike the entries
            /// around it. It is one of five algorithm names in this region without a trailing code,
            /// the others being the four RBF labels that start with "РБФ" and have no parentheses.
            /// The two noise-oriented variants that follow reuse "IDW" at the start of their text
            /// and extend it into the IDWN codes. That keeps this plain entry visually grouped with
            /// them in a list.
            /// </summary>
            public static readonly string Algorithm_IDW_Name = "IDW";
            /// <summary>
            /// Label "IDW for noisy data, simplified (IDWN-S)". The field name uses Linear, and its
            /// text adds "simplified" and the "-S" code suffix. The field name with Quadratic,
            /// next, has neither. The same Linear/simplified versus Quadratic/full pairing repeats
            /// for the Shepard entries below. The loader error texts further down mention an
            /// unknown 'Noise' mode and a missing 'Mode' attribute. So these two labels correspond
            /// to the two modes of a single Noise algorithm family rather than to separate
            /// algorithms.
            /// </summary>
            public static readonly string Algorithm_LinearNoise_Name = "IDW для шумных, упрощенный (IDWN-S)";
            /// <summary>
            /// Label "IDW for noisy data (IDWN)". It is the Quadratic member of the noise pair: the
            /// same wording as the previous field without "simplified", and the code without the
            /// "-S" suffix. If a third mode were added, its label would need a code distinct from
            /// both IDWN and IDWN-S. Otherwise users could not tell the entries apart in the
            /// algorithm list.
            /// </summary>
            public static readonly string Algorithm_QuadraticNoise_Name = "IDW для шумных (IDWN)";
            /// <summary>
            /// Label "Shepard, simplified (SH-S)". Like the noise pair, the Linear field carries
            /// "simplified" and an "-S" suffix on its code. The loader error message about an
            /// unknown 'Shepard' mode, further down this file, refers to the same algorithm family.
            /// These two labels are the user-visible names for its two modes. The text uses a comma
            /// before "simplified", matching the IDWN-S wording, so both simplified entries read
            /// alike.
            /// </summary>
            public static readonly string Algorithm_LinearShepard_Name = "Шепард, упрощенный (SH-S)";
            /// <summary>
            /// Label "Shepard (SH)". It is the Quadratic member of the Shepard pair and the full,
            /// unsimplified counterpart of SH-S. It ends the inverse-distance group of five labels:
            /// IDW, IDWN-S, IDWN, SH-S and SH. After it come the RBF entries, which are the only
            /// algorithms in this region that also have tooltip fields.
            /// </summary>
            public static readonly string Algorithm_QuadraticShepard_Name = "Шепард (SH)";

            /// <summary>
            /// Label "RBF, linear model (RBF-L)". It opens the radial-basis-function group. Each of
            /// its seven name fields is followed by a _Tooltip field with a longer explanation, and
            /// no other algorithm here has one. The three entries with parenthesized codes (RBF-L,
            /// RBF-C, RBF-Z) differ only in the term added to the sum of basis functions. Their
            /// tooltips spell out that term: linear, constant or none.
            /// </summary>
            public static readonly string Algorithm_RbfLinear_Name = "РБФ, линейная модель (RBF-L)";
            /// <summary>
            /// Seven-line tooltip joined with literal CR-LF pairs rather than Environment.NewLine;
            /// the last line has no trailing break. Translated, it says: a one-dimensional function
            /// whose model is f(x, y) = SUM(RBF[i]) + a*x + b*y + c, where RBF[i] is the i-th
            /// radial basis function and a*x + b*y + c is the linear term. The linear terms give
            /// better extrapolation, an exactly linear model when the data fit a linear function
            /// perfectly, and linear asymptotic behaviour. The leading spaces on the formula line
            /// indent it under the heading line.
            /// </summary>
            public static readonly string Algorithm_RbfLinear_Tooltip = "Одномерная функция. Это означает, что модель выглядит так:\r\n" +
                                                                        "   f (x, y) = SUM (RBF [i]) + a * x + b * y + c,\r\n" +
                                                                        "   где RBF [i] - I-я радиальная базисная функция; a * x + by + c - линейный член.\r\n" +
                                                                        "Наличие линейных членов в модели дает:\r\n" +
                                                                        "- улучшенные экстраполяционные свойства;\r\n" +
                                                                        "- линейность модели, когда данные могут быть идеально подогнаны линейной функцией;\r\n" +
                                                                        "- линейную асимптотику.";

            /// <summary>
            /// Label "RBF, constant model (RBF-C)". It is the middle member of the L/C/Z trio. Its
            /// model keeps only a constant after the basis-function sum, sitting between the linear
            /// model's full a*x + b*y + c and the zero model's nothing. The code suffix C matches
            /// the word "constant" in the Russian label, as L and Z match "linear" and "zero" in
            /// their neighbours.
            /// </summary>
            public static readonly string Algorithm_RbfConstant_Name = "РБФ, константная модель (RBF-C)";
            /// <summary>
            /// Three-line tooltip with CR-LF breaks, translated as: this gives a model f(x, y) =
            /// SUM(RBF[i]) + c, where c is a constant equal to the mean value of the function over
            /// the data set. Worked through on the tooltip's own terms: for outputs 2, 4 and 6 the
            /// constant would be (2 + 4 + 6) / 3 = 4, added everywhere on top of the basis-function
            /// sum. Unlike the linear tooltip, this one has no leading spaces on the formula line.
            /// </summary>
            public static readonly string Algorithm_RbfConstant_Tooltip = "Получит модель, которая выглядит так:\r\n" +
                                                                          "f (x, y) = SUM (RBF [i]) + c, где c - постоянная,\r\n" +
                                                                          "которая равна среднему значению функции в наборе данных.";

            /// <summary>
            /// Label "RBF, zero model (RBF-Z)". It is the last of the three coded RBF variants:
            /// nothing is added to the sum of basis functions. After this entry, the remaining RBF
            /// labels drop the parenthesized code and start with "РБФ" alone. Translations should
            /// keep the three coded entries visibly parallel, since their labels differ in one word
            /// each.
            /// </summary>
            public static readonly string Algorithm_RbfZero_Name = "РБФ, нулевая модель (RBF-Z)";
            /// <summary>
            /// Two-line tooltip, translated as "Ordinary RBF without a polynomial part: f(x, y) =
            /// SUM(RBF[i])". Set side by side with the linear and constant tooltips, it shows the
            /// progression across the trio. RBF-L adds a*x + b*y + c, RBF-C adds only c, and RBF-Z
            /// adds nothing. This text calls those additions the polynomial part, so the constant c
            /// counts as a degree-zero polynomial and the linear term as degree one.
            /// </summary>
            public static readonly string Algorithm_RbfZero_Tooltip = "Обычный RBF без полиномиальной части:\r\n" +
                                                                      "f (x, y) = SUM (RBF [i])";

            /// <summary>
            /// Label made only of the Cyrillic abbreviation "РБФ", with no parenthesized code. It
            /// is one of the five algorithm names without one. The field name says Vector, and its
            /// tooltip in the next field describes a multidimensional function. Because the visible
            /// label is so short, the tooltip is what tells this entry apart from the three coded
            /// RBF variants for a user.
            /// </summary>
            public static readonly string Algorithm_RbfVector_Name = "РБФ";
            /// <summary>
            /// Two-line tooltip, translated as "Multidimensional function. Approximates all output
            /// parameters of the model at once." It is the counterpart of the linear-model tooltip,
            /// which opens with "One-dimensional function". The contrast means this entry produces
            /// every output in one model, while the coded RBF variants handle one output function
            /// each. The break between the two sentences is a literal CR-LF, like the other RBF
            /// tooltips.
            /// </summary>
            public static readonly string Algorithm_RbfVector_Tooltip = "Многомерная функция.\r\n" +
                                                                        "Аппроксимирует сразу все выходные параметры модели.";

            /// <summary>
            /// Label "RBF, fast spline". It is the first of three entries sharing the prefix "РБФ,
            /// быстрый" ("RBF, fast"). All three lack a parenthesized code and rely on the
            /// following word to tell them apart. Their tooltips are one line each, shorter than
            /// those of the coded RBF variants, and mostly restate the kind of basis function the
            /// label names.
            /// </summary>
            public static readonly string Algorithm_RbfPlateSpline_Name = "РБФ, быстрый сплайн";
            /// <summary>
            /// One-line tooltip translated as "RBF, thin plate spline". It names in full the spline
            /// kind that the label shortens to "fast spline". There is no line break, so it renders
            /// as a single line in whatever tooltip control shows it. The pair of name and tooltip
            /// here follows the same Name/_Tooltip field layout as the other six RBF entries.
            /// </summary>
            public static readonly string Algorithm_RbfPlateSpline_Tooltip = "РБФ, сплайн тонких пластин";

            /// <summary>
            /// Label "RBF, fast biharmonic". It is the second of the three "fast" RBF entries. The
            /// field name says Harmonic, while the label and tooltip use the word biharmonic. Like
            /// the other two fast entries, it has no parenthesized code, so translations should
            /// keep the distinguishing word near the start of the label where it is least likely to
            /// be clipped.
            /// </summary>
            public static readonly string Algorithm_RbfHarmonic_Name = "РБФ, быстрый бигармонический";
            /// <summary>
            /// One-line tooltip translated as "Biharmonic RBF". It repeats the basis-function kind
            /// from the label without "fast". It adds no formula, unlike the tooltips of the coded
            /// RBF variants, so hovering over this entry shows only the kind of basis function.
            /// </summary>
            public static readonly string Algorithm_RbfHarmonic_Tooltip = "Бигармонический РБФ";

            /// <summary>
            /// Label "RBF, fast multiquadratic". It is the last of the three "fast" RBF entries and
            /// the last algorithm label in this region. The field name is QuadraticAuto, while the
            /// tooltip that follows calls it an auto-quadratic RBF, so the label and tooltip use
            /// two different adjectives for the same entry.
            /// </summary>
            public static readonly string Algorithm_RbfQuadraticAuto_Name = "РБФ, быстрый мультиквадратичный";
            /// <summary>
            /// One-line tooltip translated as "Auto-quadratic RBF". It follows the field name's
            /// QuadraticAuto rather than the label's "multiquadratic". This is the last of the
            /// seven RBF tooltip fields. No algorithm before the RBF group has a tooltip field in
            /// this class, so a hover text for other methods would need a new field.
            /// </summary>
            public static readonly string Algorithm_RbfQuadraticAuto_Tooltip = "Автоквадратический РБФ";
            #endregion

            #region Блок констант для передачи текста в локализатор
            #region frmMain constants
            /// <summary>
            /// Text
            /// </summary>
            private static readonly string frmMain_Text_Shared = "LORNETRO. Аппроксимация 1.3";
            /// <summary>
            /// Main window title, formed by appending " (ограниченная версия)", meaning "(limited
            /// version)", to the private shared title declared just above. Static field
            /// initializers in one file run in declaration order. The shared part is therefore
            /// assigned before this concatenation reads it. Moving this line above the shared field
            /// would make it read null and yield only the suffix, since concatenating null with a
            /// string gives the string. Keeping the shared part private means other code sees only
            /// the finished title.
            /// </summary>
            public static readonly string frmMain_Text = frmMain_Text_Shared + " (ограниченная версия)";
            #endregion

            #region dlgSelectDataSource constants
            /// <summary>
            /// lblProjPath.Text
            /// </summary>
            public static readonly string dlgSelectDataSource_lblProjPath_Text = "Путь к файлу:";
            /// <summary>
            /// lblLornetroLoadDataMode.Text
            /// </summary>
            public static readonly string dlgSelectDataSource_lblLornetroLoadDataMode_Text = "Из проекта LORNETRO брать:";
            /// <summary>
            /// lblLornetroModelsSelected.Text
            /// </summary>
            public static readonly string dlgSelectDataSource_lblLornetroModelsSelected_Text = "Для моделей LORNETRO:";
            /// <summary>
            /// lblLastOpenedFiles.Text
            /// </summary>
            public static readonly string dlgSelectDataSource_lblLastOpenedFiles_Text = "Последние:";
            #endregion

            #region frmMain other
            #region ctlautoAxises
            /// <summary>
            /// lblAutoAxises.Text
            /// </summary>
            public static readonly string frmMain_lblAutoAxises_Text = "Автомасштаб:";
            #endregion

            #region interpolationLineStyles
            /// <summary>
            /// lblInterpolationLineStyle.Text
            /// </summary>
            public static readonly string frmMain_lblInterpolationLineStyle_Text = "Тип графика:";
            #endregion

            #region xsteps
            /// <summary>
            /// XSteps mode name
            /// </summary>
            private static readonly string XStepsModeName = "X-точек";
            /// <summary>
            /// lblXSteps.Text
            /// </summary>
            public static readonly string frmMain_lblXSteps_Text = XStepsModeName + ":";
            #endregion

            #region LornetroCheckCtl
            /// <summary>
            /// lornetroCheckCtl_lblInfo.Text
            /// </summary>
            public static readonly string frmMain_lornetroCheckCtl_lblInfo_Text = "Коэффициент детерминации:";
            /// <summary>
            /// lornetroCheckCtl_pbFunc.Text
            /// </summary>
            public static readonly string frmMain_lornetroCheckCtl_pbFunc_Text = "Показать функцию" ;
            #endregion

            #region ParamX & ParamY
            /// <summary>
            /// lblParamY.Text
            /// </summary>
            public static readonly string frmMain_lblParamY_Text = "Ось Y:";
            /// <summary>
            /// lblParamX.Text
            /// </summary>
            public static readonly string frmMain_lblParamX_Text = "Ось X:";
            #endregion

            #region sst_LabelProgress
            /// <summary>
            /// sstLabelProgress.Text
            /// </summary>
            public static readonly string frmMain_sstLabelProgress_Text = "Прогресс загрузки:";
            /// <summary>
            /// sstLabelProgress_LornetroProjLoading.Text
            /// </summary>
            public static readonly string frmMain_sstLabelProgress_LornetroProjLoading_Text = "Загрузка проекта LORNETRO...";
            /// <summary>
            /// sstLabelProgress_ColumnsCreating.Text
            /// </summary>
            public static readonly string frmMain_sstLabelProgress_ColumnsCreating_Text = "Формирование колонок...";
            /// <summary>
            /// sstLabelProgress_DataLoading.Text
            /// </summary>
            public static readonly string frmMain_sstLabelProgress_DataLoading_Text = "Загрузка данных:";
            /// <summary>
            /// sstLabelProgress_DataLoaded.Text
            /// </summary>
            public static readonly string frmMain_sstLabelProgress_DataLoaded_Text = "Данные загружены.";
            #endregion

            #region sst_Stat
            /// <summary>
            /// _sst_Stat.ToolTipText
            /// </summary>
            public static readonly string frmMain_sstStat_ToolTip = "Статистика по массиву исходных данных.";
            #endregion

            #region dgParams
            /// <summary>
            /// dgParams_ApprCol_Caption = "{0}: {1}";
            /// 0 - column caption. 1- alg's name subcaption
            /// </summary>
            public static readonly string frmMain_dgParams_ApprCol_Caption = "{0}: {1}";
            #endregion

            #region Пользовательский интерфейс, не попавший в ресурсы при создании (нахожу по тексту кода)
            // dlgSelectDataSource
            public static readonly string dlgSelectDataSource_dfLornetroModelsSelected_Text = "Все модели проекта";

            // #2600
            public static readonly string frmMain_dgParams_colNumber_HeaderText = "№";
            #endregion
            #endregion
            #endregion

            #region Блок заголовков из комментариев лейблов, попавших в ресурсы (нахожу по тексту комментария)

            // frmMain
            //tabs
            /// <summary>
            /// pageModel.Text = "Модель";
            /// </summary>
            public static readonly string frmMain_pageModel_Text = "Модель";
            /// <summary>
            /// pageParametric.Text = "Анализ";
            /// </summary>
            public static readonly string frmMain_pageParametric_Text = "Анализ";



            //026
            /// <summary>
            /// pbParamValGenerator.Text = "Генерировать точки"; // #2699
            /// </summary>
            public static readonly string frmMain_pbParamValGenerator_Text = "Генерировать точки";


            // lblAlgListCaptions.Text = "Методы";
            /// <summary>
            /// lblAlgListCaptions.Text = "Методы";
            /// </summary>
            public static readonly string frmMain_lblAlgListCaptions_Text = "Методы";

            // pnlAlgsDelimiterMulti.Text = "Многомерные";
            /// <summary>
            /// pnlAlgsDelimiterMulti.Text = "Многомерные";
            /// </summary>
            public static readonly string frmMain_pnlAlgsDelimiterMultiparams_Text = "Многомерные";

            // pnlAlgsDelimiterSingle.Text = "Одномерные";
            /// <summary>
            /// pnlAlgsDelimiterSingle.Text = "Одномерные";
            /// </summary>
            public static readonly string frmMain_pnlAlgsDelimiterSingleparams_Text = "Одномерные";

            // #2592
            /// <summary>
            /// pbShowAlgorithms.ToolTipText = "Показывать список методов аппроксимации";
            /// </summary>
            public static readonly string frmMain_tsShowAlgorithms_ToolTip = "Показывать список методов аппроксимации";

            // #2595
            /// <summary>
            /// lblLineHistory.Text = "История линий:";
            /// </summary>
            public static readonly string frmMain_lblLineHistory_Text = "История линий:";

            // #2596
            /// <summary>
            /// pbTracks.ToolTipText = "Показывать ползунки настроек константных значений";
            /// </summary>
            public static readonly string frmMain_tsShowTracks_ToolTip = "Показывать ползунки настроек константных значений";

            // #2602
            /// <summary>
            /// pbGrid.ToolTipText = "Показывать таблицу";
            /// </summary>
            public static readonly string frmMain_tsShowGrid_ToolTip = "Показывать таблицу";

            // #2606
            /// <summary>
            /// pbResearch.Text = "Экстремумы"; // #2599
            /// </summary>
            public static readonly string frmMain_pbResearch_Text = "Экстремумы";
            /// <summary>
            /// cbxReapproximate.Text = "перестраивать автоматически";
            /// </summary>
            public static readonly string frmMain_cbxReapproximate_Text = "перестраивать автоматически";

            // #2607
            /// <summary>
            /// cbxGridColAutoFormat.Text = "Округлять значения";
            /// </summary>
            public static readonly string frmMain_cbxGridColAutoFormat_Text = "Округлять значения";
            /// <summary>
            /// cbxGridColAutoFormat.ToolTipText = "Округлять значения при отображении в ячейках таблицы." + System.Environment.NewLine +
            /// "Значения округляются только для показа, данные остаются неизменными.";
            /// </summary>
            public static readonly string frmMain_cbxGridColAutoFormat_TollTip = "Округлять значения при отображении в ячейках таблицы." + System.Environment.NewLine +
            "Значения округляются только для показа, данные остаются неизменными.";

            #region contextmenu
            // mniCheckItems таблицы с данными (Grid) #2615
            /// <summary>
            /// mniGridsCheckColumns.dlgCheckItems.Text
            /// </summary>
            public static readonly string frmMain_mniGridsCheckColumns_dlgCheckItems_Text = nmGrid_dlgUnhideColumn_Text;

            // mniCheckItems таблицы с данными (AlgsSettings) #2615
            /// <summary>
            /// pbAlgsSettings.dlgCheckItems.Text
            /// </summary>
            public static readonly string frmMain_pbAlgsSettings_dlgCheckItems_Text = "Показать алгоритмы";
            #endregion
            #endregion

            #region Блок констант для контекстного меню
            /// <summary>
            /// Menu_GridsUncheckConstants = "Выключить константы";
            /// </summary>
            public static readonly string frmMain_Menu_GridsUncheckConstants = "Выключить константы";
            /// <summary>
            /// Menu_UncheckedParamsVisible = "Показывать выключенные";
            /// </summary>
            public static readonly string frmMain_Menu_UncheckedParamsVisible = "Показывать выключенные";
            /// <summary>
            /// Menu_GridsRenameHeader = "Переименовать колонку";
            /// </summary>
            public static readonly string frmMain_Menu_GridsRenameHeader = "Переименовать колонку";
            /// <summary>
            /// mniGridsDeleteCol.Text = "Удалить колонку";
            /// </summary>
            public static readonly string frmMain_Menu_mniGridsDeleteCol = "Удалить колонку";
            /// <summary>
            /// Menu_GridsCopy = "Копировать";
            /// </summary>
            public static readonly string frmMain_Menu_GridsCopy = "Копировать";
            /// <summary>
            /// Menu_GridsCopyToParametric = "Копировать в \"Анализ\"";
            /// </summary>
            public static readonly string frmMain_Menu_GridsCopyToParametric = "Копировать в \"Анализ\"";
            /// <summary>
            /// Menu_GridsInsert = "Вставить новую строку";
            /// </summary>
            public static readonly string frmMain_Menu_GridsInsert = "Вставить новую строку";
            /// <summary>
            /// Menu_GridsDelete = "Удалить выделенные строки";
            /// </summary>
            public static readonly string frmMain_Menu_GridsDelete = "Удалить выделенные строки";
            /// <summary>
            /// Menu_GridsDeleteAll = "Удалить все строки";
            /// </summary>
            public static readonly string frmMain_Menu_GridsDeleteAll = "Удалить все строки";
            /// <summary>
            /// Menu_GridsCheckAll = "Отметить все строки";
            /// </summary>
            public static readonly string frmMain_Menu_GridsCheckAll = "Отметить все строки";
            /// <summary>
            /// Menu_GridsUncheckAll = "Снять отметки со всех строк";
            /// </summary>
            public static readonly string frmMain_Menu_GridsUncheckAll = "Снять отметки со всех строк";
            /// <summary>
            /// Menu_GridsCheckColumns = "Отметить параметры...";
            /// </summary>
            public static readonly string frmMain_Menu_GridsCheckColumns = "Отметить параметры...";
            /// <summary>
            /// Menu_GridsSelectAll = "Выделить все";
            /// </summary>
            public static readonly string frmMain_Menu_GridsSelectAll = "Выделить все";
            /// <summary>
            /// mniFilters.Text = "Фильтровать...";
            /// </summary>
            public static readonly string frmMain_Menu_mniGridsFilters = "Фильтровать...";
            /// <summary>
            /// Menu_GridsToPow = "В степенной ряд...";
            /// </summary>
            public static readonly string frmMain_Menu_GridsToPow = "В степенной ряд...";
            #endregion



            #region Блок констант для локализации выпадающих списков и комбо-боксов
            #region dlgSelectDataSource
            /// <summary>
            /// cmbLornetroLoadDataMode_Item_ParamProtocol
            /// </summary>
            public static readonly string dlgSelectDataSource_cmbLornetroLoadDataMode_Item_ParamProtocol = "Протокол параметрии";
            /// <summary>
            /// cmbLornetroLoadDataMode_Item_CurTaskProtocol
            /// </summary>
            public static readonly string dlgSelectDataSource_cmbLornetroLoadDataMode_Item_CurTaskProtocol = "Протокол текущей задачи";
            /// <summary>
            /// cmbLornetroLoadDataMode_Item_FullProtocol
            /// </summary>
            public static readonly string dlgSelectDataSource_cmbLornetroLoadDataMode_Item_FullProtocol = "Общий протокол";
            #endregion

            #region ctlautoAxises
            /// <summary>
            /// cmbAutoAxises_Item_SrcData.Text
            /// </summary>
            public static readonly string frmMain_cmbAutoAxises_Item_SrcData = "По исходным данным";
            /// <summary>
            /// cmbAutoAxises_Item_InterpolationResult.Text
            /// </summary>
            public static readonly string frmMain_cmbAutoAxises_Item_InterpolationResult = "По результатам интерполяции";
            #endregion

            #region interpolationLineStyles
            /// <summary>
            /// cmbInterpolationLineStyle_Item_Points.Text
            /// </summary>
            public static readonly string frmMain_cmbInterpolationLineStyle_Item_Points = "Точки";
            /// <summary>
            /// cmbInterpolationLineStyle_Item_Lines.Text
            /// </summary>
            public static readonly string frmMain_cmbInterpolationLineStyle_Item_Lines = "Зависимость";
            #endregion

            #endregion

            #region Блок констант для локализации диалоговых окон
            #region dlgSelectSrcLornetroModels
            /// <summary>
            /// dlgSelectSrcLornetroModels.Text
            /// </summary>
            public static readonly string dlgSelectSrcLornetroModels_Text = "Выбор моделей LORNETRO для аппроксимации";
            /// <summary>
            /// dlgSelectSrcLornetroModels_lblSelectModels.Text
            /// </summary>
            public static readonly string dlgSelectSrcLornetroModels_lblSelectModels_Text = "Выбор моделей:";
            /// <summary>
            /// dlgSelectSrcLornetroModels_lblModelParams.Text
            /// </summary>
            public static readonly string dlgSelectSrcLornetroModels_lblModelParams_Text = "Параметры моделей:";
            /// <summary>
            /// dlgSelectSrcLornetroModels_lblDesc.Text
            /// </summary>
            public static readonly string dlgSelectSrcLornetroModels_lblDesc_Text = "Описание:";
            /// <summary>
            /// dlgSelectSrcLornetroModels_lblAddress.Text
            /// </summary>
            public static readonly string dlgSelectSrcLornetroModels_lblAddress_Text = "Ip-адрес/TCP-порт:";
            /// <summary>
            /// dlgSelectSrcLornetroModels_lblLocalPath.Text
            /// </summary>
            public static readonly string dlgSelectSrcLornetroModels_lblLocalPath_Text = "Локальный путь:";
            /// <summary>
            /// dlgSelectSrcLornetroModels_pbOk.Text
            /// </summary>
            public static readonly string dlgSelectSrcLornetroModels_pbOk_Text = "OK";
            /// <summary>
            /// dlgSelectSrcLornetroModels_pbCancel.Text
            /// </summary>
            public static readonly string dlgSelectSrcLornetroModels_pbCancel_Text = "Отмена";
            #endregion

            #region dlgSelectDataSource
            /// <summary>
            /// dlgSelectDataSource.Text
            /// </summary>
            public static readonly string dlgSelectDataSource_Text = "Открыть";
            /// <summary>
            /// dlgSelectDataSource_pbOk.Text
            /// </summary>
            public static readonly string dlgSelectDataSource_pbOk_Text = "OK";
            /// <summary>
            /// dlgSelectDataSource_pbCancel.Text
            /// </summary>
            public static readonly string dlgSelectDataSource_pbCancel_Text = "Отмена";
            #endregion

            #region dlgLineProps
            /// <summary>
            /// dlgLineProps.Text
            /// </summary>
            public static readonly string dlgLineProps_Text = "Свойства линии";
            /// <summary>
            /// dlgLineProps_gbPoints.Text
            /// </summary>
            public static readonly string dlgLineProps_gbPoints_Text = "Точки";
            /// <summary>
            /// dlgLineProps_cbxUsePointsOnLine.Text
            /// </summary>
            public static readonly string dlgLineProps_cbxUsePointsOnLine_Text = "Отображать точки на линии";
            /// <summary>
            /// dlgLineProps_pbOk.Text
            /// </summary>
            public static readonly string dlgLineProps_pbOk_Text = "OK";
            /// <summary>
            /// dlgLineProps_pbCancel.Text
            /// </summary>
            public static readonly string dlgLineProps_pbCancel_Text = "Отмена";
            #endregion

            #region lornetroChartPointPropsCtl
            /// <summary>
            /// lornetroChartPointPropsCtl_lblPointBorderColor.Text 
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_lblPointBorderColor_Text = "Цвет бордюра:";
            /// <summary>
            /// lornetroChartPointPropsCtl_lblPointBorderWidth.Text 
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_lblPointBorderWidth_Text = "Ширина бордюра:";
            /// <summary>
            /// lornetroChartPointPropsCtl_lblPointColor.Text 
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_lblPointColor_Text = "Цвет:";
            /// <summary>
            /// lornetroChartPointPropsCtl_lblPointSize.Text 
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_lblPointSize_Text = "Размер:";
            /// <summary>
            /// lornetroChartPointPropsCtl_lblPointStyle.Text
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_lblPointStyle_Text = "Стиль:";
            /// <summary>
            /// lornetroChartPointPropsCtl_gbPointPreview.Text
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_gbPointPreview_Text = "Пример точки";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[0]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item0 = "Нет";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[1]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item1 = "Квадрат";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[2]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item2 = "Круг";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[3]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item3 = "Ромб";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[4]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item4 = "Треугольник";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[5]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item5 = "Крест";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[6]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item6 = "Звезда, 4 луча";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[7]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item7 = "Звезда, 5 лучей";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[8]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item8 = "Звезда, 6 лучей";
            /// <summary>
            /// lornetroChartPointPropsCtl_cmbPointStyle.Items[9]
            /// </summary>
            public static readonly string lornetroChartPointPropsCtl_cmbPointStyle_Item9 = "Звезда, 10 лучей";
            #endregion

            #region Контекстное меню
            /// <summary>
            /// lornetroChart.mniZoomIn.Text
            /// </summary>
            public static readonly string lornetroChartCtl_mniZoomIn_Text = "Увеличить";
            /// <summary>
            /// lornetroChart.mniZoomOut.Text
            /// </summary>
            public static readonly string lornetroChartCtl_mniZoomOut_Text = "Уменьшить";
            /// <summary>
            /// lornetroChart.mniZoomReset.Text
            /// </summary>
            public static readonly string lornetroChartCtl_mniZoomReset_Text = "Автомасштабировать";
            #endregion

            #region dlgBasePointsProps
            /// <summary>
            /// dlgBasePointsProps.Text
            /// </summary>
            public static readonly string dlgBasePointsProps_Text = "Отображение точек базовой модели";
            /// <summary>
            /// dlgBasePointsProps_pbOk.Text
            /// </summary>
            public static readonly string dlgBasePointsProps_pbOk_Text = "OK";
            /// <summary>
            /// dlgBasePointsProps_pbCancel.Text
            /// </summary>
            public static readonly string dlgBasePointsProps_pbCancel_Text = "Отмена";
            /// <summary>
            /// dlgBasePointsProps_pageGeneral.Text
            /// </summary>
            public static readonly string dlgBasePointsProps_pageGeneral_Text = "Обычные";
            /// <summary>
            /// dlgBasePointsProps_pageSelected.Text
            /// </summary>
            public static readonly string dlgBasePointsProps_pageSelected_Text = "Выделенные";
            /// <summary>
            /// dlgBasePointsProps_pagePareto.Text
            /// </summary>
            public static readonly string dlgBasePointsProps_pagePareto_Text = "Парето";
            #endregion

            #region dlgSettings
            /// <summary>
            /// dlgSettings.Text
            /// </summary>
            public static readonly string dlgSettings_Text = "Настройки";
            /// <summary>
            /// dlgSettings_pbSaveAsDefault.Text
            /// </summary>
            public static readonly string dlgSettings_pbSaveAsDefault_Text = "Использовать по умолчанию";
            /// <summary>
            /// pbSaveAsDefault.ToolTip
            /// </summary>
            public static readonly string dlgSettings_pbSaveAsDefault_ToolTip = "Сохранить настройки интерфейса для использования по умолчанию";
            /// <summary>
            /// dlgSettings_pbCheckAll.Text
            /// </summary>
            public static readonly string dlgSettings_pbCheckAll_Text = "Включить все";
            /// <summary>
            /// dlgSettings_pageAlgs.Text
            /// </summary>
            public static readonly string dlgSettings_pageAlgs_Text = "Алгоритмы";
            /// <summary>
            /// dlgSettings_pageBasePointsProps.Text
            /// </summary>
            public static readonly string dlgSettings_pageBasePointsProps_Text = "Исходные данные";
            #endregion

            #region dlgProgress
            /// <summary>
            /// dlgProgress.Text
            /// </summary>
            public static readonly string dlgProgress_Text = "Построение модели аппроксимации";
            /// <summary>
            /// dlgProgress_pbCancel.Text
            /// </summary>
            public static readonly string dlgProgress_pbCancel_Text = "Прервать";
            /// <summary>
            /// dlgProgress_Text2.Text
            /// </summary>
            public static readonly string dlgProgress_Text2 = "Ожидание прерывания пользователем...";
            /// <summary>
            /// dlgProgress_Text3.Text
            /// </summary>
            public static readonly string dlgProgress_Text3 = "Ожидание прерывания...";
            #endregion

            #region dlgSelectOutParams
            /// <summary>
            /// dlgSelectOutParams.Text
            /// </summary>
            public static readonly string dlgSelectOutParams_Text = "Файл данных";
            /// <summary>
            /// dlgSelectOutParams_cbxFirstLineIsColCaptions.Text
            /// </summary>
            public static readonly string dlgSelectOutParams_cbxFirstLineIsColCaptions_Text = "Первая строка - заголовки колонок";
            /// <summary>
            /// dlgSelectOutParams_lblAboutColCount.Text
            /// </summary>
            public static readonly string dlgSelectOutParams_lblAboutColCount_Text = "Столбцов в файле:";
            /// <summary>
            /// dlgSelectOutParams_lblAboutRowCount.Text
            /// </summary>
            public static readonly string dlgSelectOutParams_lblAboutRowCount_Text = "Строк в файле:";
            /// <summary>
            /// dlgSelectOutParams_lblOutParams.Text
            /// </summary>
            public static readonly string dlgSelectOutParams_lblOutParams_Text = "Выходных параметров:";
            /// <summary>
            /// dlgSelectOutParams_lblOutParams.ToolTip
            /// </summary>
            public static readonly string dlgSelectOutParams_lblOutParams_ToolTip = "Выходные параметры - в конце списка колонок.";
            /// <summary>
            /// dlgSelectOutParams_lblDelimiter.Text
            /// </summary>
            public static readonly string dlgSelectOutParams_lblDelimiter_Text = "Разделитель колонок:";
            /// <summary>
            /// dlgSelectOutParams_lblDecimalPoint.Text
            /// </summary>
            public static readonly string dlgSelectOutParams_lblDecimalPoint_Text = "Десятичный разделитель:";
            /// <summary>
            /// dlgSelectOutParams_pbOk.Text
            /// </summary>
            public static readonly string dlgSelectOutParams_pbOk_Text = "OK";
            /// <summary>
            /// dlgSelectOutParams_cmbDelimiters.Items[1].Text
            /// </summary>
            public static readonly string dlgSelectOutParams_cmbDelimiters_Item1_Text = "Точка с запятой";
            /// <summary>
            /// dlgSelectOutParams_cmbDelimiters.Items[2].Text
            /// </summary>
            public static readonly string dlgSelectOutParams_cmbDelimiters_Item2_Text = "Запятая";
            /// <summary>
            /// dlgSelectOutParams_cmbDelimiters.Items[3].Text
            /// </summary>
            public static readonly string dlgSelectOutParams_cmbDelimiters_Item3_Text = "Табуляция";
            /// <summary>
            /// dlgSelectOutParams_cmbDecimalPoint.Items[1].Text
            /// </summary>
            public static readonly string dlgSelectOutParams_cmbDecimalPoint_Item1_Text = "Точка";
            /// <summary>
            /// dlgSelectOutParams_cmbDecimalPoint.Items[2].Text
            /// </summary>
            public static readonly string dlgSelectOutParams_cmbDecimalPoint_Item2_Text = "Запятая";
            #endregion

            #region dlgCheckItems
            /// <summary>
            /// pbCheckAll
            /// </summary>
            public static readonly string dlgCheckItems_pbCheckAll_Text = "Включить все";
            /// <summary>
            /// pbUncheckAll
            /// </summary>
            public static readonly string dlgCheckItems_pbUncheckAll_Text = "Отключить все";
            #endregion
            #endregion

            #region Блок констант, не попавших в ресурсы при создании (нахожу по тексту кода)
            // #2621
            /// <summary>
            /// frmMain_chart.PointToolTipFormat = "#{4}\r\n{0}: {2}\r\n{1}: {3}";
            /// </summary>
            public static readonly string frmMain_chart_Point_ToolTip = "#{4}" + System.Environment.NewLine +
                                                                        "{0}: {2}" + System.Environment.NewLine +
                                                                        "{1}: {3}";

            /// <summary>
            /// lblCoeffDeterm_XStepMode.ToolTip
            /// </summary>
            public static readonly string frmMain_lblCoeffDeterm_XStepMode_ToolTip = "Коэффициент детерминации определен только при совпадении X-координат точек базовой и аппроксимационной моделей." + System.Environment.NewLine +
                                                                                      "Для этого нужно выключить режим \"" + XStepsModeName + "\")";
            /// <summary>
            /// lblCoeffDeterm_NoData.ToolTip
            /// </summary>
            public static readonly string frmMain_lblCoeffDeterm_NoData_ToolTip = "Отсутствуют данные для определения коэффициента детерминации.";

            /// <summary>
            /// cmbParamX.ToolTip
            /// </summary>
            public static readonly string frmMain_cmbParamX_ToolTip = "Выбор параметра для показа по оси X.";
            /// <summary>
            /// cmbParamY.ToolTip
            /// </summary>
            public static readonly string frmMain_cmbParamY_ToolTip = "Выбор параметра для показа по оси Y.";


            // dlgSelectDataSource
            /// <summary>
            /// pbSelectFile.ToolTip
            /// </summary>
            public static readonly string dlgSelectDataSource_pbSelectFile_ToolTip = "Выбрать файл с протоколом для загрузки" + System.Environment.NewLine +
                                                                                     "и последующей интерполяции.";
            /// <summary>
            /// cmbLornetroLoadDataMode.ToolTip
            /// </summary>
            public static readonly string dlgSelectDataSource_cmbLornetroLoadDataMode_ToolTip = "Определяет источник данных при загрузке из проекта LORNETRO (*.opmx;*.opm;*.popm).";
            /// <summary>
            /// pbSelectSrcLornetroModels.ToolTip
            /// </summary>
            public static readonly string dlgSelectDataSource_pbSelectSrcLornetroModels_ToolTip = "Выбрать файл с протоколом для загрузки" + System.Environment.NewLine +
                                                                                              "и последующей интерполяции.";
            /// <summary>
            /// cmbInterpolationLineStyle.ToolTip
            /// </summary>
            public static readonly string frmMain_cmbInterpolationLineStyle_ToolTip = "Тип линии интерполяции на графике.";
            /// <summary>
            /// chbxXSteps.ToolTip
            /// </summary>
            public static readonly string frmMain_chbxXSteps_ToolTip = "Включить равномерный шаг по X.";
            /// <summary>
            /// cbxGraphTrackApprCols.ToolTip
            /// </summary>
            public static readonly string frmMain_cbxGraphTrackApprCols_ToolTip = "Показывать аппроксимированные значения в верткальных диаграммах.";

            /// <summary>
            /// tsLoad.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsLoad_ToolTip = "Загрузить данные";
            /// <summary>
            /// tsInterpolate.ToolTipText = "Аппроксимировать";
            /// </summary>
            public static readonly string frmMain_tsInterpolate_ToolTip = "Аппроксимировать";
            /// <summary>
            /// tsSaveProject.ToolTipText = "Сохранить проект аппроксимации";
            /// </summary>
            public static readonly string frmMain_tsSaveProject_ToolTip = "Сохранить проект аппроксимации";

            /// <summary>
            /// tsCreateModel.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsCreateModel_ToolTip = "Создать аппроксимирующую модель";
            /// <summary>
            /// tsShowGraphics.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsShowGraphics_ToolTip = "Показывать графики";
            /// <summary>
            /// tsShowGraphSettings.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsShowGraphSettings_ToolTip = "Показывать настройки графиков";
            /// <summary>
            /// #2600
            /// tsCheckColumns.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsCheckColumns_ToolTip_Enabled = "Включить/выключить параметры модели (колонки в таблице).";
            /// <summary>
            /// #2600
            /// tsCheckColumns.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsCheckColumns_ToolTip_Disabled = "Включить/выключить параметры модели (колонки в таблице)." + System.Environment.NewLine +
                                                                                    "Включите показ таблицы для активации этой кнопки.";
            /// <summary>
            /// #2600
            /// tsUncheckedParamsVisible.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsUncheckedParamsVisible_ToolTip = "Показывать выключенные параметры";

            /// <summary>
            /// tsGraphTrackApprCols.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsGraphTrackApprCols_ToolTip = frmMain_cbxGraphTrackApprCols_ToolTip;
            /// <summary>
            /// tsShowVertexDiagrams.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsShowVertexDiagrams_ToolTip = "Показывать вертикальные диаграммы" + System.Environment.NewLine +
                                                                "(может замедлять работу)";
            /// <summary>
            /// tsSaveSettingsAsDefault.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsSaveSettingsAsDefault_ToolTip = "Настройка и сохранение пользовательского интерфейса";
            /// <summary>
            /// tsRegistration.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsRegistration_ToolTip = "О программе Аппроксимация LORNETRO";

            /// <summary>
            /// #2603
            /// tsGraphMode1 ToolTipText
            /// </summary>
            public static readonly string frmMain_tsGraphMode1_ToolTip = "Показывать один график";
            /// <summary>
            /// #2603
            /// tsGraphMode2 ToolTipText
            /// </summary>
            public static readonly string frmMain_tsGraphMode2_ToolTip = "Показывать два графика";
            /// <summary>
            /// #2603
            /// tsGraphMode3 ToolTipText
            /// </summary>
            public static readonly string frmMain_tsGraphMode3_ToolTip = "Показывать три графика";
            /// <summary>
            /// #2603
            /// tsGraphMode4 ToolTipText
            /// </summary>
            public static readonly string frmMain_tsGraphMode4_ToolTip = "Показывать четыре графика";
            /// <summary>
            /// #2603
            /// tsGraphMode6 ToolTipText
            /// </summary>
            public static readonly string frmMain_tsGraphMode6_ToolTip = "Показывать шесть графиков";

            /// <summary>
            /// tsFilter.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsFilter_ToolTip = "Настроить фильтрацию данных"; // #2627

            /// <summary>
            /// tsAutoCheckDependencyParams.ToolTipText
            /// </summary>
            public static readonly string frmMain_tsAutoCheckDependencyParams_ToolTip = "В режиме \"Зависимость\" при переключении входного параметра показывать зависимость для него." + 
                                                                                        Environment.NewLine + "При этом выбранный параметр становится независимым, а остальные - зависимыми.";

            /// <summary>
            /// cmbApprDataShowType.ToolTip
            /// </summary>
            public static readonly string frmMain_cmbApprDataShowType_ToolTip = "Показывать значения или погрешность в качестве результатов аппроксимации." + System.Environment.NewLine +
                                                                                     "При выборе \"Погрешность\" режим \"" + XStepsModeName + "\" будет недоступен.";

            // #2620
            /// <summary>
            /// pbAutoUpdate_Disabled_ToolTip
            /// </summary>
            public static readonly string frmMain_pbAutoUpdate_Disabled_ToolTip = "Чтобы сделать кнопки доступными, переключитесь" + System.Environment.NewLine +
                                                                                  "с модели аппроксимации на исходную модель.";

            // #2623
            /// <summary>
            /// pageModel_ToolTip
            /// </summary>
            public static readonly string frmMain_pageModel_ToolTip = "Создание функции аппроксимации";
            /// <summary>
            /// pageParametric_ToolTip
            /// </summary>
            public static readonly string frmMain_pageParametric_ToolTip = "Исследование функции аппроксимации";

            /// <summary>
            /// ApprErrorHeader
            /// </summary>
            public static readonly string frmMain_ApprErrorHeader = "Погрешность (Δ,%)";
            /// <summary>
            /// cmbApprDataShowType.Items[0]
            /// </summary>
            public static readonly string frmMain_cmbApprDataShowType_Item0 = "Значения";
            /// <summary>
            /// cmbApprDataShowType.Items[1]
            /// </summary>
            public static readonly string frmMain_cmbApprDataShowType_Item1 = frmMain_ApprErrorHeader;

            /// <summary>
            /// GridCellNanValue = "нет";
            /// </summary>
            public static readonly string frmMain_GridCellNanValue = "нет";

            /// <summary>
            /// InterpolationErrMsg = "Ошибка аппроксимации:\r\n{0}"
            /// </summary>
            public static readonly string frmMain_InterpolationErrMsg = "Ошибка аппроксимации:" + System.Environment.NewLine + "{0}";
            /// <summary>
            /// frmMain_InterpolationErrMsg_alglibexception
            /// </summary>
            public static readonly string frmMain_InterpolationErrMsg_alglibexception = "не удается построить функцию аппроксимации или выполнить интерполяцию." +
                                                                                        "\r\nВозможные причины:" +
                                                                                        "\r\n- исходные данные некорректны для выбранного алгоритма;" +
                                                                                        "\r\n- недостаточно исходных данных для выбранного алгоритма;" +
                                                                                        "\r\n- неработоспособные настройки для работы выбранного алгоритма с указанными исходными данными "+
                                                                                        "(только при наличии настроек у выбранного алгоритма).";
            /// <summary>
            /// dlgProgress_ImageUpdating_Msg = "Обновление отображения"
            /// </summary>
            public static readonly string frmMain_dlgProgress_ImageUpdating_Msg = "Обновление отображения";
            /// <summary>
            /// dlgProgress_ApprModelCreation_Msg = "Построение модели аппроксимации"
            /// </summary>
            public static readonly string frmMain_dlgProgress_ApprModelCreation_Msg = "Построение модели аппроксимации";
            /// <summary>
            /// Stopped = "Остановлено"
            /// </summary>
            public static readonly string frmMain_Stopped = "Остановлено";
            /// <summary>
            /// LoadCsvFormatErrMsg
            /// </summary>
            public static readonly string frmMain_LoadCsvFormatErrMsg = "Не удается преобразовать значение в число в строке (строка {0}, столбец {1})." +
                                                                    "\r\nВозможно, неправильный формат файла. В файле должно быть не менее двух колонок из значений, разделенных точкой с запятой или табуляцией.";
            /// <summary>
            /// LoadCsvFormatErrMsg2
            /// </summary>
            public static readonly string frmMain_LoadCsvFormatErrMsg2 = "В файле должно быть не менее 2-х колонок с данными.";
            /// <summary>
            /// LoadCsvFormatErrMsg3
            /// </summary>
            public static readonly string frmMain_LoadCsvFormatErrMsg3 = "Заголовков ({0}) должно быть не меньше чем колонок с данными ({1})." +
                                                                "\r\nБудут загружены данные без заголовков." +
                                                                "\r\nВы можете указать названия параметров в заголовках таблицы после загрузки данных.";
            /// <summary>
            /// LoadCsvFormatErrMsg4
            /// </summary>
            public static readonly string frmMain_LoadCsvFormatErrMsg4 = "Обнаружено больше заголовков ({0}) чем колонок с данными ({1})." +
                                                                "\r\nБудут загружены первые {0} заголовков.";

            /// <summary>
            /// ModelSavedSuccessMsg = "Модель сохранена успешно."
            /// </summary>
            public static readonly string frmMain_ModelSavedSuccessMsg = "Модель сохранена успешно.";

            /// <summary>
            /// ParamGeneratorModelName
            /// </summary>
            public static readonly string frmMain_ParamGeneratorModelName = "Аппроксимация";

            /// <summary>
            /// CellEndEdit_InvalidValue_Msg
            /// </summary>
            public static readonly string frmMain_CellEndEdit_InvalidValue_Msg = "Измените значение в ячейке так, чтобы оно стало числом.";
            /// <summary>
            /// Caption "Invalid value" that goes with frmMain_CellEndEdit_InvalidValue_Msg just
            /// above. That message asks the user to change the cell's value so it becomes a number.
            /// The two share the CellEndEdit_InvalidValue stem, with _Msg for the body text and
            /// _Caption for the title. This field has no XML summary, unlike its neighbours, but
            /// that only affects documentation tooltips in the editor, not the value or its use.
            /// </summary>
            public static readonly string frmMain_CellEndEdit_InvalidValue_Caption = "Недопустимое значение";

            /// <summary>
            /// frmMain_StatusBarLinesCountFormat
            /// </summary>
            public static readonly string frmMain_StatusBarLinesCountFormat = "Точек: {0} (всего: {1}; отключено: {2}; фильтр: {3}; вне допуска: {4}).   Параметров: {5}; выключено: {6}.";

            /// <summary>
            /// chartUnion_OnPaintError_Msg
            /// </summary>
            public static readonly string frmMain_chartUnion_OnPaintError_Msg = "Ошибка!" + Environment.NewLine + "Измените настройки, данные или масштаб.";

            /// <summary>
            /// dfColHeaderEditor_LostFocus_Msg
            /// </summary>
            public static readonly string frmMain_dfColHeaderEditor_LostFocus_Msg = "Имя уже используется. Задайте другое.";

            /// <summary>
            /// dlgCheckItems_NotEnoughParams_Msg
            /// </summary>
            public static readonly string frmMain_dlgCheckItems_NotEnoughParams_Msg = "Должен быть включен хотя бы один входной и один выходной параметр.";

            #region Не попавшие в ресурсы т.к. нахожу только по тексту кода
            // thirdPartyAlgSettings
            /// <summary>
            /// thirdPartyAlgSettings_Text
            /// </summary>
            public static readonly string frmThirdPartyAlgSettings_Text = "Настройки алгоритма";
            #endregion

            #region Сообщения лога, не попавшие в ресурсы т.к. нахожу только по тексту кода

            /// <summary>
            /// Log_Msg_Err_SrcFileExpected
            /// </summary>
            public static readonly string Log_Msg_Err_SrcFileExpected = "Ошибка! Ожидается файл с исходными данными или файл модели аппроксимации: {0}";
            /// <summary>
            /// Log_Msg_Err_EmptyModelPath
            /// </summary>
            public static readonly string Log_Msg_Err_EmptyModelPath = "Ошибка! Путь к файлу не указан.";
            /// <summary>
            /// Log_Msg_ModelCreated
            /// </summary>
            public static readonly string Log_Msg_ModelCreated = "Модель создана.";

            /// <summary>
            /// Log_Msg_Err_ModelNotCreated
            /// </summary>
            public static readonly string Log_Msg_Err_ModelNotCreated = "Ошибка! Модель не создана." + Environment.NewLine + "{0}";

            /// <summary>
            /// Log_Msg_Err_DataIsEmpty
            /// </summary>
            public static readonly string Log_Msg_Err_DataIsEmpty = "Ошибка! Отсутствуют исходные данные (модель не инициализирована).";
            /// <summary>
            /// Log_Msg_Err_CannotReadInFile
            /// </summary>
            public static readonly string Log_Msg_Err_CannotReadInFile = "Ошибка! Неудачные попытки чтения входного файла. Возможно, файл заблокирован:" + 
                                                                         Environment.NewLine + "{0}";
            /// <summary>
            /// Log_Msg_Err_CannotConvertValue
            /// </summary>
            public static readonly string Log_Msg_Err_CannotConvertValue = "Ошибка! Значение параметра из входного файла не конвертируется в числовое: '{0}'";
            /// <summary>
            /// Log_Msg_Err_NoAlgorithms
            /// </summary>
            public static readonly string Log_Msg_Err_NoAlgorithms = "Ошибка! Список алгоритмов пуст (модель не инициализирован).";
            /// <summary>
            /// Log_Msg_Err_ParamsMismatch
            /// </summary>
            public static readonly string Log_Msg_Err_ParamsMismatch = "Ошибка! Количество параметров во входном файле ({0}) и в данных модели ({1}) не совпадают.";
            /// <summary>
            /// Log_Msg_Err_ApproximationFailed
            /// </summary>
            public static readonly string Log_Msg_Err_ApproximationFailed = "Ошибка! Аппроксимация не удалась:" + Environment.NewLine +
                                                                            "{0}";
            /// <summary>
            /// Log_Msg_Err_LoadModelFailed
            /// </summary>
            public static readonly string Log_Msg_Err_LoadModelFailed = "Ошибка! Не удалось загрузить или разобрать описание модели для запуска аппроксимации.";

            /// <summary>
            /// Success
            /// </summary>
            public static readonly string Log_Msg_Success = "Успешно.";
            #endregion

            #region Класс SelteRexModel
            // LoadXml
            /// <summary>
            /// LoadXml_RootNodeNotFound_Err_Msg
            /// </summary>
            public static readonly string SelteRexModel_LoadXml_RootNodeNotFound_Err_Msg = "Неправильный формат! Узел 'Root' не найден.";
            /// <summary>
            /// LoadXml_NameAttributeNotFound_Err_Msg
            /// </summary>
            public static readonly string SelteRexModel_LoadXml_NameAttributeNotFound_Err_Msg = "Неправильный формат! Атрибут 'Name' содержит недопустимое значение или отсутствует в узле 'Algorithm': '{0}'.";
            /// <summary>
            /// LoadXml_UnknownSplineName_Err_Msg
            /// </summary>
            public static readonly string SelteRexModel_LoadXml_UnknownSplineName_Err_Msg = "Неправильный формат! Неизвестный алгоритм сплайна или пропущен атрибут 'Mode': '{0}'.";
            /// <summary>
            /// LoadXml_UnknownShepardName_Err_Msg
            /// </summary>
            public static readonly string SelteRexModel_LoadXml_UnknownShepardName_Err_Msg = "Неизвестный режим алгоритма 'Shepard' mode или пропущен атрибут 'Mode': '{0}'.";
            /// <summary>
            /// LoadXml_UnknowNoiseName_Err_Msg
            /// </summary>
            public static readonly string SelteRexModel_LoadXml_UnknowNoiseName_Err_Msg = "Неизвестный режим алгоритма 'Noise' или пропущен атрибут 'Mode': '{0}'.";
            /// <summary>
            /// LoadXml_UnknowAlgName_Err_Msg
            /// </summary>
            public static readonly string SelteRexModel_LoadXml_UnknowAlgName_Err_Msg = "Алгоритм неизвестен или не поддерживается: '{0}'.";
            /// <summary>
            /// LoadXml_Data_ParametersMismatch_Err_Msg
            /// </summary>
            public static readonly string SelteRexModel_LoadXml_Data_ParametersMismatch_Err_Msg = "Узел 'Data' содержит некорректные данные: число параметров в разных строках не совпадает." + Environment.NewLine+
                                                                                                          "Строка: {0}";
            /// <summary>
            /// LoadXml_Data_ParameterNotNumeric_Err_Msg
            /// </summary>
            public static readonly string SelteRexModel_LoadXml_Data_ParameterNotNumeric_Err_Msg = "Узел 'Data' содержит некорректные данные: значение не преобразуется в числовое." + Environment.NewLine +
                                                                                                           "Строка: {0}" + Environment.NewLine +
                                                                                                           "Значение: {1}";
            /// <summary>
            /// LoadXml_Algorithms_Err_Msg
            /// </summary>
            public static readonly string SelteRexModel_LoadXml_Algorithms_Err_Msg = "Алгоритм не найден.";

            #endregion

            #region Класс Utils
            /// <summary>
            /// IncorrectValue_Err_Msg
            /// </summary>
            public static readonly string Utils_IncorrectValue_Err_Msg = "Значение \"{0}\" является некорректным. Ожидается число.";
            /// <summary>
            /// IncorrectValue_Err_Caption
            /// </summary>
            public static readonly string Utils_IncorrectValue_Err_Caption = "Некорректное значение";

            #region Сообщения о проблемах с лицензированием
            /// <summary>
            /// msg_License_CannotLoad_Err_Msg
            /// </summary>
            public static readonly string Utils_License_CannotLoad_Err_Msg = "Не удается загрузить лицензию." + Environment.NewLine +
                                                                             "{0}";
            /// <summary>
            /// msg_License_CannotLoad_Err_Caption
            /// </summary>
            public static readonly string Utils_License_CannotLoad_Err_Caption = "Проблемы с лицензированием";
            /// <summary>
            /// msg_License_ResctrictedLicense_Err_Msg
            /// </summary>
            public static readonly string Utils_License_ResctrictedLicense_Err_Msg = "По условиям лицензии это действие не доступно.";
            #endregion

            /// <summary>
            /// OpenFile_Err_Caption
            /// </summary>
            public static readonly string OpenFile_Err_Caption = "Ошибка при открытии файла";

            /// <summary>
            /// Deserialize_Err_Caption
            /// </summary>
            public static readonly string Deserialize_Err_Caption = "Ошибка десериализации";
            #endregion

            #region Класс frmMain
            /// <summary>
            /// CheckSelectedApprColIndexes_Msg
            /// </summary>
            public static readonly string CheckSelectedApprColIndexes_Msg = "В выпадающих списках для оси X и Y должны быть выбраны параметры, выбранные для аппроксимации." + Environment.NewLine +
                                                                            "Причем в одном выпадающем списке должен быть входной параметр, а в другом - выходной.";

            /// <summary>
            /// LoadFromFile_Err_Msg
            /// </summary>
            public static readonly string LoadFromFile_Err_Msg = "Произошла ошибка при попытке загрузить данные." + Environment.NewLine +
                                                            "{0}";
            /// <summary>
            /// LoadFromFile_CannotLoad_Err_Msg
            /// </summary>
            public static readonly string LoadFromFile_CannotLoad_Err_Msg = "Не удается загрузить файл: " + Environment.NewLine +
                                                                            "{0}";
            /// <summary>
            /// LoadFromFile_NeedInParams_Err_Msg
            /// </summary>
            public static readonly string LoadFromFile_NeedInParams_Err_Msg = "Аппроксимация невозможна: нет входных параметров.";
            /// <summary>
            /// LoadFromFile_NeedOutParams_Err_Msg
            /// </summary>
            public static readonly string LoadFromFile_NeedOutParams_Err_Msg = "Аппроксимация невозможна: нет выходных параметров.";
            /// <summary>
            /// LoadFromFile_Err_Caption
            /// </summary>
            public static readonly string LoadFromFile_Err_Caption = "Загрузка из файла";

            /// <summary>
            /// CheckParam_Warn_Msg
            /// </summary>
            public static readonly string CheckParam_Warn_Msg = "Хотя бы один входной и хотя бы один выходной параметры должны быть выбраны для аппроксимации";
            /// <summary>
            /// CheckParam_Warn_Caption
            /// </summary>
            public static readonly string CheckParam_Warn_Caption = "Выбор параметра";

            /// <summary>
            /// SelectFile_Dlg_Caption
            /// </summary>
            public static readonly string SelectFile_Dlg_Caption = "Выбор файла для загрузки";
            /// <summary>
            /// SelectFile_Dlg_Filter
            /// </summary>
            public static readonly string SelectFile_Dlg_Filter = "CSV-файлы (*.csv)|*.csv"+
                                                                  "|Проект LORNETRO (*.opmx;*.opm;*.popm)|*.opmx;*.opm;*.popm" +
                                                                  "|Модель аппроксимации (*.exe)|*.exe" +
                                                                  "|Проект аппроксимации (*.apr)|*.apr" +
                                                                  "|Все файлы (*.*)|*.*";

            /// <summary>
            /// SaveAmldFile_Dlg_Caption
            /// </summary>
            public static readonly string SaveAmldFile_Dlg_Caption = "Выбор файла для сохранения исполняемой модели аппроксимации";
            /// <summary>
            /// SaveAmldFile_Dlg_Filter
            /// </summary>
            public static readonly string SaveAmldFile_Dlg_Filter = "Модель аппроксимации (*.exe)|*.exe" +
                                                                    "|Конфигурация модели аппроксимации (*.acfg)|*.acfg";

            /// <summary>
            /// SaveAmldFile_Unexpected_Err_Msg
            /// </summary>
            public static readonly string SaveAmldFile_Unexpected_Err_Msg = "Неопределенная ошибка.";

            /// <summary>
            /// SaveAmldFile_BetaVersionInParamsLimit_Err_Msg
            /// </summary>
            public static readonly string SaveAmldFile_BetaVersionInParamsLimit_Err_Msg = "Превышено допустимое количество входных параметров." +
                                                                                  Environment.NewLine + "В бета-версии поддерживается не более чем 5 входных параметров.";

            /// <summary>
            /// BuildModel_Err_Msg
            /// </summary>
            public static readonly string BuildModel_Err_Msg = "Не удалось создать модель." + Environment.NewLine +
                                                               "{0}";

            /// <summary>
            /// BuildModel_Err_Caption
            /// </summary>
            public static readonly string BuildModel_Err_Caption = "Ошибка создания модели";

            /// <summary>
            /// TrackChecked_NoVariableParam_Wrn_Msg
            /// </summary>
            public static readonly string TrackChecked_NoVariableParam_Wrn_Msg = "Хотя бы один из параметров не должен быть константным, иначе аппроксимация теряет смысл." + System.Environment.NewLine +
                                                                                 "Параметр будет сделан неконстантным принудительно.";
            /// <summary>
            /// TrackChecked_NoVariableParam_Wrn_Caption
            /// </summary>
            public static readonly string TrackChecked_NoVariableParam_Wrn_Caption = "Настройка параметров";

            /// <summary>
            /// CreateModel_LiteVersionDenied_Wrn_Msg = "Создание исполняемого файла аппроксимирующей модели LORNETRO в ограниченной версии невозможно." +
            /// Environment.NewLine + "Пожалуйста, обратитесь к разработчику для получения полной версии.";
            /// </summary>
            public static readonly string CreateModel_LiteVersionDenied_Wrn_Msg = "Создание исполняемого файла аппроксимирующей модели LORNETRO в ограниченной версии невозможно." +
            System.Environment.NewLine + "Пожалуйста, обратитесь к разработчику для получения полной версии.";

            /// <summary>
            /// CreateModel_Warn_Msg
            /// </summary>
            public static readonly string CreateModel_Warn_Msg = "Для создания аппроксимирующей модели должен быть выбран только один метод аппроксимации.";

            /// <summary>
            /// SaveProjFile_Dlg_Caption
            /// </summary>
            public static readonly string SaveProjFile_Dlg_Caption = "Выбор файла для сохранения проекта аппроксимации";
            /// <summary>
            /// SaveProjFile_Dlg_Filter
            /// </summary>
            public static readonly string SaveProjFile_Dlg_Filter = "Проекты аппроксимации (*.apr)|*.apr" +
                                                                    "|Все файлы (*.*)|*.*";

            /// <summary>
            /// SaveProjFile_Synthetic_Quest
            /// </summary>
            public static readonly string SaveProjFile_Synthetic_Quest = "Сохранять LORNETRO-синтетические параметры?";

            /// <summary>
            /// ApprProjFileSaved_Msg
            /// </summary>
            public static readonly string ApprProjFileSaved_Msg = "Проект аппроксимации успешно сохранен.";

            /// <summary>
            /// msg_SaveDefaultGuiSettings_Quest
            /// </summary>
            public static readonly string SaveDefaultGuiSettings_Quest = "Сохранить эти настройки пользовательского интерфейса как настройки по умолчанию?";

            /// <summary>
            /// msg_DeleteColumnLastCheckedParameterDenial
            /// </summary>
            public static readonly string DeleteColumnLastCheckedParameterDenial = "Нельзя удалить единственный включенный параметр." + System.Environment.NewLine +
                                                                                   "Обязательно должен быть включен хотя бы один входной параметр и хотя бы один выходной параметр.";
            /// <summary>
            /// LangItemClick_Msg
            /// </summary>
            public static readonly string LangItemClick_Msg = "Relaunch the application to take effect of changing interface language.";

            #region Проверка целостности аппроксиматора на старте
            /// <summary>
            /// Caption при ошибке
            /// </summary>
            public static readonly string CheckComObjectErr_Caption = "Проверка целостности аппроксиматора";
            /// <summary>
            /// Текст ошибки при ликвидации COM-объекта, от которого зависит аппроксиматор
            /// </summary>
            public static readonly string CheckComObjectErr_Msg = "Обнаружено, что COM-библиотека COMNtwrkHlprLib.dll больше не зарегистрирована на данном компьютере." + System.Environment.NewLine +
                                                                      "Это могло произойти в результате удаления полной версии LORNETRO без удаления LORNETRO-аппроксимации." + System.Environment.NewLine +
                                                                      "Для работы LORNETRO-аппроксимации необходимо зарегистрировать указанную библиотеку." + System.Environment.NewLine +
                                                                      "Она находится в подкаталоге LORNETROLibs (относительно каталога установки аппроксимации LORNETRO)." + System.Environment.NewLine +
                                                                      "Для регистрации откройте командную консоль Windows (cmd.exe) с правами администратора и выполните команду \"regsvr32 COMNtwrkHlprLib.dll\" в текущем каталоге библиотеки (или подставьте полный путь до библиотеки)." + System.Environment.NewLine +
                                                                      "Альтернатива: установите полную версию LORNETRO или переустановите аппроксимацию LORNETRO.";
            #endregion

            /// <summary>
            /// BetaVersionTimeIsOver = "Истек срок поддержки LORNETRO-аппроксимации." + System.Environment.NewLine + "Пожалуйста, обратитесь к разработчику за новой лицензией."
            /// </summary>
            public static readonly string BetaVersionTimeIsOver = "Истек срок поддержки LORNETRO-аппроксимации." + System.Environment.NewLine + 
                                                                  "Пожалуйста, обратитесь к разработчику за новой лицензией.";

            /// <summary>
            /// ResearchCompletedEmpty_Msg
            /// </summary>
            public static readonly string ResearchCompletedEmpty_Msg = "Исследование завершено." + System.Environment.NewLine + "Экстремумы не найдены.";

            /// <summary>
            /// ResearchCompletedAnalysisExists_Msg
            /// </summary>
            public static readonly string ResearchCompletedAnalysisExists_Msg = "В таблице есть строки. Удалить их?";

            /// <summary>
            /// ResearchCompletedExtrema_Msg
            /// </summary>
            public static readonly string ResearchCompletedExtrema_Msg = "Исследование завершено. Результаты будут показаны на графиках." + System.Environment.NewLine +
                                                                         "Найдены минимумы: {0}, максимумы: {1}." + System.Environment.NewLine +
                                                                         "Скопировать результаты в таблицу анализа ({2})?" + System.Environment.NewLine +
                                                                         "Не копировать результаты в таблицу анализа ({3})?" + System.Environment.NewLine +
                                                                         "Не делать ничего ({4})?";

            /// <summary>
            /// ResearchCompletedPareto_Msg
            /// </summary>
            public static readonly string ResearchCompletedPareto_Msg = "Исследование завершено. Результаты будут показаны на графиках." + System.Environment.NewLine +
                                                                        "Найдены оптимальные точки Парето: {0}." + System.Environment.NewLine +
                                                                        "Скопировать результаты в таблицу анализа ({1})?" + System.Environment.NewLine +
                                                                        "Не копировать результаты в таблицу анализа ({2})?" + System.Environment.NewLine +
                                                                        "Не делать ничего ({3})?";

            /// <summary>
            /// ResearchNoPareto_Msg
            /// </summary>
            public static readonly string ResearchNoPareto_Msg = "Оптимальные точки Парето не найдены.";

            /// <summary>
            /// ResearchExtremaDisabled_Msg
            /// </summary>
            public static readonly string ResearchExtremaDisabled_Msg = "Выполните аппроксимацию прежде, чем искать экстремумы.";
            /// <summary>
            /// ResearchParetoDisabled_Msg
            /// </summary>
            public static readonly string ResearchParetoDisabled_Msg = "Поиск оптимальных точек Парето выполняется только для многокритериальных задач." + System.Environment.NewLine +
                                                                       "Кол-во выходных параметров должно быть > 1.";
            /// <summary>
            /// ResearchClear_Msg
            /// </summary>
            public static readonly string ResearchClear_Msg = "Чтобы очистить настройки поиска и удалить результаты предыдущих исследований, выберите \"{0}\"." + System.Environment.NewLine +
                                                              "Чтобы только очистить настройки поиска, выберите \"{1}\"." + System.Environment.NewLine +
                                                              "Для отмены выберите \"{2}\".";

            /// <summary>
            /// CoefDetermIsNaN_InfoText
            /// </summary>
            public static readonly string CoefDetermIsNaN_InfoText = "x";
            /// <summary>
            /// CoefDetermNotDefined_InfoText
            /// </summary>
            public static readonly string CoefDetermNotDefined_InfoText = "-";
            /// <summary>
            /// CoefDetermIsNaN_InfoToolTip
            /// </summary>
            public static readonly string CoefDetermIsNaN_InfoToolTip = "Невозможно рассчитать коэффициент детерминации." + System.Environment.NewLine +
                                                                        "Все значения выходного параметра модели равны (константа)," + System.Environment.NewLine +
                                                                        "но не все совпадают с результатами аппроксимации.";
            /// <summary>
            /// CoefDetermNotDefined_InfoToolTip
            /// </summary>
            public static readonly string CoefDetermNotDefined_InfoToolTip = "Коэффициент детерминации для такого случая не определяется.";

            #endregion

           

            #endregion

            /// <summary>
            /// Text "диапазон", meaning "range". It is declared after every region has closed, and
            /// it is the only field in this class without readonly. Any code can therefore reassign
            /// it at runtime, and later readers then see the new value. All the other strings here
            /// are fixed once type initialization finishes.
            /// </summary>
            public static string InFileParamValuesRange = "диапазон";
        }
    }
}
