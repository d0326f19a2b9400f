/*
 * Builds the English and Russian parameter descriptions that the algorithm-properties dialog of
 * the main form shows, and loads that dialog for one algorithm. CreateManager looks at the runtime
 * type of the algorithm object, sets which dialog options are offered, and calls a per-algorithm
 * builder with either the algorithm's stored values or default values. Each builder fills the
 * "english" and "russian" locales of a general manager with a header, a description and a
 * '#'-separated template string whose placeholders carry the current values.
 * UpdatedlgAlgProperties takes the algorithm from a check control's Tag and builds the manager. It
 * hands the result to the dialog, keeps the pieces in _algPropertiesOnApplyObject for the later
 * apply step, and passes the grid's input and output values for error estimation.
 */
#region Using directives

using nmGraphs;
using nmMUISupport = nmMUI.nmMUISupport;
using nmOptimizerLib;
using nmParamStudies;
using nmProjInfo;
using nmRegMUIConst;
using nmShared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;

#endregion
namespace SelteRex {
    public partial class frmMain : Form {

        #region Algorithms properties support.

        #region Build properties

        #region CreateAlgProperties_IDW

        /// <summary>
        /// Builds the IDW description from a search radius and a layer count. With no arguments it
        /// uses a radius of 5 and 16 layers. Both locales receive the same values, so the dialog
        /// shows identical numbers whichever language is active.
        /// </summary>
        private nmProjInfo.iosoAgentModelManagerInfo CreateAlgProperties_IDW(double sRad = 5, int nLayers = 16)
        {
            // Radii above 10 are rounded to a whole number before they reach the template, while
            // smaller radii keep their fraction. Math.Round rounds halves to even: 12.6 becomes 13
            // and 12.5 becomes 12, but 7.3 stays 7.3.
            if(sRad > 10) sRad = Math.Round(sRad); // Fix UI problemper

            // The locale lookups below index by the keys "english" and "russian", so the manager
            // returned here must already hold both of them.
            nmProjInfo.iosoAgentModelManagerInfo manager = nmProjInfo.iosoAgentModelManagerInfo.CreateGeneral();

            nmProjInfo.iosoAgentModelManagerInfo.Locale locale;

            #region English locale

            locale = manager.Locales["english"];

            locale.HeaderText = "IDW";

            locale.HeaderDescription =
                "Multilayer Stabilized Inverse Distance Weighting method.\r\n"
                + "Interpolation/fitting with improved Shepard-like algorithm.\r\n"
                + "The method gives good results for arrays of input data with the same scale of values."
                + " In other cases, it is preferable to use the RBF method with setting the scaling factors.";

            // Placeholders: {0} is the lower bound shown in the label (0), {1} is the radius, {2}
            // is the minimum layer count (1), {3} is the current layer count and {4} is the
            // default count (16) quoted in the help text. The radius goes through decimal so a
            // small value such as 1e-5 is written as plain digits ("0.00001") instead of exponent
            // form. A parameter line holds the kind, name, label, type, parenthesized range, value
            // and help, in that order.
            locale.Template =
                string.Format(
                    "system_parameter#manager_name=IDW Model\r\n"         
                    + "algorithm_parameter#sRad#" + "Search Radius" + " [> {0}]" + "#double" + "#(0.0000000000000001;-)#{1}#"
                        + "Initial search radius, > {0} is required. A model value is obtained by "
                        + "\"smart\" averaging of the dataset points within search radius.\r\n"
                    + "algorithm_parameter#nLayers#" + "Layers Number" + " [>= {2}]" + "#int" + "#({2};-)#{3}#"
                        + "Number of layers in the model." + EOL
                        + "By default, {4} layers is built, which is enough for most cases."+EOL
                        + "The more layers you have, the finer details can"
                            + "  be  reproduced  with IDW model. The less layers you have, the less"
                            + " memory and CPU time is  consumed by the model."+EOL
                        + "Memory consumption grows linearly with layers count,"
                            + "  running  time  grows sub-linearly. The default number of"
                            + " layers ({4}) allows you to reproduce details at distance"
                            + " down to 1/65536 of the search radius. You will rarely need to change it.",
                        0,
                        (decimal)sRad,
                        1,
                        nLayers,
                        16
                    );

            #endregion English locale

            #region Russian locale

            // Mirrors the English template field for field with the same placeholder numbering and
            // arguments. A change to one argument list or parameter line has to be repeated here,
            // or the two languages will disagree.
            locale = manager.Locales["russian"];

            locale.HeaderText = "IDW";

            locale.HeaderDescription =
                "Метод многослойного стабилизированного обратного взвешивания расстояний.\r\n"
                + "Интерполяция/аппроксимация с помощью улучшенного алгоритма, подобного Шепарду.\r\n"
                + "Метод дает хорошие результаты для массивов входных данных с одинаковым масштабом значений."
                + " В других случаях предпочтительнее использовать метод РБФ с указанием масштабных коэффициентов.";

            locale.Template =
                string.Format(
                    "system_parameter#manager_name=IDW Model\r\n"
                    + "algorithm_parameter#sRad#"+"Радиус поиска"+" [> {0}]"+"#double"+"#(0.0000000000000001;-)#{1}#"
                        + "Начальный радиус поиска, должен быть > {0}. Значение модели получается путем "
                        + "«умного» усреднения точек набора данных в пределах радиуса поиска.\r\n"
                    + "algorithm_parameter#nLayers#"+"Количество слоев"+" [>= {2}]"+"#int"+"#({2};-)#{3}#"
                        + "Количество слоев, используемых моделью." + EOL
                        + "По умолчанию строятся {4} слоя, чего достаточно для большинства случаев."+EOL
                        + "Чем больше слоев, тем более мелкие детали могут быть"
                            + " воспроизведены с помощью модели IDW. Чем меньше слоев, тем меньше"
                            + " памяти и процессорного времени потребляет модель."+EOL
                        + "Потребление памяти растет линейно с увеличением количества"
                            + " слоев, время работы - сублинейно. Количество слоев по"
                            + " умолчанию ({4}) позволяет воспроизводить детали на расстоянии до"
                            + " 1/65536 от радиуса поиска. Вам редко придется его менять."+EOL,
                        0,
                        (decimal)sRad,
                        1,
                        nLayers,
                        16
                    );

            #endregion Russian locale

            // The manager now holds both localized descriptions. The caller picks the one for the
            // active language.
            return manager;
        }
        #endregion CreateAlgProperties_IDW

        #region CreateAlgProperties_Rbf

        /// <summary>
        /// Builds the RBF description in both locales from the starting radius, layer count and
        /// smoothing parameter. rBase fills {0}, nLayers fills {1} and lambdaNS fills {2}. Only
        /// lambdaNS is cast to decimal, so a typical value such as 1e-5 appears as "0.00001" rather
        /// than "1E-05". The two numbers before it are formatted as given.
        /// </summary>
        private nmProjInfo.iosoAgentModelManagerInfo CreateAlgProperties_Rbf(
            double rBase, int nLayers, double lambdaNS, CalraTo.SelteRexModel.Algorithms.Rbf.Modes mode)
        {
            nmProjInfo.iosoAgentModelManagerInfo manager = nmProjInfo.iosoAgentModelManagerInfo.CreateGeneral();

            nmProjInfo.iosoAgentModelManagerInfo.Locale locale;

            #region English locale

            locale = manager.Locales["english"];

            locale.HeaderText = "RBF";

            locale.HeaderDescription = "Radial basis function approximation. Hierarchical alghorithm.";

            // The help text ties detail to RBase/2^(NLayers-1). For example, RBase 8 with NLayers
            // 4 gives 8/2^3 = 1, so variations on a finer step than 1 are smoothed. The template
            // itself only carries the values; it does not check them.
            locale.Template =
                string.Format("system_parameter#manager_name=RBF Model\r\n"         
                    + "algorithm_parameter#rBase#RBase [>= 1]#double#(1;-)#{0}#"
                        + "Starting radius. Must be> = 1." + EOL
                        + "Indicates the distance from the point at which the approximation method"
                            + " works (which \"holes\" between the points should be closed)." + EOL
                        + "The transfer of \"small details\" of the function is evidenced by the"
                            + " ratio RBase/2^(Nlayers -1). The values will be smoothed"
                            + " with a smaller step than the value of this ratio." + EOL
                        + "Recommendation: set the Rbase value - 2-3 times higher than the maximum"
                            + " distance between points by argument.\r\n"
                    + "algorithm_parameter#nLayers#NLayers [>= 1]#int#(1;-)#{1}#"
                        + "The number of layers in the model. Should be >= 1." + EOL
                        + "Affects the smoothing of frequent (with a small argument distance)"
                            + " changes in the function. The value of the ratio RBase/2^(Nlayers -1)"
                            + " indicates the maximum distance between the points at which smoothing occurs." + EOL
                        + "It is recommended to start with a value of 5.\r\n"
                    + "algorithm_parameter#lambdaNS#LambdaNS [>= 0]#double#(0;-)#{2}#"
                        + "Anti-aliasing control parameter (it helps to reduce noise):" + EOL
                        + "   - for LambdaNS = 0 the detail and smoothing of the approximation model is"
                            + " controlled by a combination of the RBase and RBase/NLayers parameters;"+EOL
                        + "   - for LambdaNS> 0 an increase in the parameter value leads to an"
                            + " increase in the linearity of the function. This increases the time"
                            + " to build the model." + EOL
                        + "The optimal value of the parameter depends on the type of function."
                            + " A good start value is 1e-5 ... 1e-6 (at low RBase/2^NLayers), which"
                            + " corresponds to slightly noticeable smoothing of the function. A"
                            + " value of 1e-2 usually means that pretty strong anti-aliasing is being applied."
                            + " With decreasing NLayers and RBase values, the linearity of the function"
                            + " is achieved for large LamdaNS (1 or more).\r\n",
                        rBase,
                        nLayers,
                        (decimal)lambdaNS
                    );

            #endregion English locale

            #region Russian locale

            // The Russian parameter lines keep the same names (rBase, nLayers, lambdaNS), types,
            // ranges and placeholders as the English ones. Only the labels, the help text and the
            // manager name are translated.
            locale = manager.Locales["russian"];

            // The header uses the Cyrillic abbreviation, while the English locale keeps "RBF".
            locale.HeaderText = "РБФ";

            locale.HeaderDescription =
                "Аппроксимация радиально-базисными функциями. Иерархический алгоритм.";

            locale.Template =
                string.Format("system_parameter#manager_name=Модель РБФ\r\n"         
                    + "algorithm_parameter#rBase#RBase [>= 1]#double#(1;-)#{0}#"
                        + "Начальный радиус. Должен быть >= 1." + EOL
                        + "Указывает расстояние от точки, на котором работает метод аппроксимации"
                            + " (какие «дырки» между точками необходимо заделывать)." + EOL
                        + "О передаче «мелких деталей» функции свидетельствует отношение RBase/2^(Nlayers -1)."
                            + " Сглаживаться будут значения с меньшим шагом, чем величина этого отношения." + EOL
                        + "Рекомендация: установить значение Rbase – в 2-3 раза выше"
                            + " максимального расстояния между точками по аргументу.\r\n"
                    + "algorithm_parameter#nLayers#NLayers [>= 1]#int#(1;-)#{1}#"
                        + "Количество слоев модели. Должно быть >= 1." + EOL
                        + "Влияет на сглаживание частых (с малым расстоянием по аргументу)"
                            + " изменений функции. Величина отношение RBase/2^(Nlayers -1) свидетельствует"
                            + " о максимальном  расстоянии между точками, на котором происходит сглаживание." + EOL
                        + "Рекомендуется начинать со значения 5.\r\n"
                    + "algorithm_parameter#lambdaNS#LambdaNS [>= 0]#double#(0;-)#{2}#"
                        + "Параметр управления сглаживанием (помогает уменьшить шум):" + EOL
                        + "   - при LambdaNS = 0 управление детализацией и сглаживанием аппроксимационной"
                            + " модели осуществляется сочетанием параметров RBase и RBase/NLayers;"+EOL
                        + "   - при LambdaNS > 0 увеличение значение параметра приводит к увеличение"
                            + " линейности функции. При этом увеличивается время построения модели." + EOL
                        + "Оптимальное значение параметра зависит от вида функции. Хорошее значение"
                            + " для начала - 1e-5 ... 1e-6 (при малых значениях RBase/2^NLayers), что"
                            + " соответствует слегка заметному сглаживанию функции. Значение 1e-2 обычно"
                            + " означает, что применяется довольно сильное сглаживание. При уменьшении"
                            + " значений NLayers и RBase линейность функции  достигается при больших"
                            + " LamdaNS (1 и более).\r\n",
                        rBase,
                        nLayers,
                        (decimal)lambdaNS
                    );

            #endregion Russian locale

            return manager;
        }
        #endregion CreateAlgProperties_Rbf

        #region CreateManager

        /// <summary>
        /// Chooses the description builder for an algorithm and sets which options the dialog
        /// offers. resetByDefault asks for default values instead of the algorithm's current ones.
        /// </summary>
        private nmProjInfo.iosoAgentModelManagerInfo CreateManager(
            CalraTo.SelteRexModel.Algorithms.Algorithm alg, bool resetByDefault)
        {
            // Placeholder result. An algorithm of none of the listed types gets this bare instance
            // back, not null.
            nmProjInfo.iosoAgentModelManagerInfo manager = new nmProjInfo.iosoAgentModelManagerInfo();

            #region Get paramsDimension
            
            // Computed before the type dispatch, but only the Shepard and Noise branches pass it
            // on, as the input dimension.
            int paramsDimension = GetInParamColsCount(true, true);

            #endregion Get paramsDimension

            // The type tests run in order and the first match wins. If a listed type derives from
            // one tested earlier, it is handled by the earlier branch, so reordering the chain can
            // change which builder runs. The branches that offer only Apply (Polynomial,
            // PolynomialFit, RationalFit, SplineCubic) ignore resetByDefault and always show
            // current values. Every branch that offers All honours the reset.
            if (alg is CalraTo.SelteRexModel.Algorithms.Polynomial) {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.Apply;
                CalraTo.SelteRexModel.Algorithms.Polynomial algPolynomial = (CalraTo.SelteRexModel.Algorithms.Polynomial)alg;
                manager = CreateAlgProperties_Polynomial(algPolynomial.Mode);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.PolynomialFit)
            {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.Apply;
                CalraTo.SelteRexModel.Algorithms.PolynomialFit algPolynomialFit =
                    (CalraTo.SelteRexModel.Algorithms.PolynomialFit)alg;
                manager = CreateAlgProperties_PolynomialFit(algPolynomialFit.M);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.Rational)
            {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.All;
                CalraTo.SelteRexModel.Algorithms.Rational algRational =
                    (CalraTo.SelteRexModel.Algorithms.Rational)alg;
                // On reset, -1 is passed in place of the stored D.
                manager = resetByDefault ?
                    CreateAlgProperties_Rational(-1) :
                    CreateAlgProperties_Rational(algRational.D);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.RationalFit) {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.Apply;
                CalraTo.SelteRexModel.Algorithms.RationalFit algRationalFit =
                    (CalraTo.SelteRexModel.Algorithms.RationalFit)alg;
                manager = CreateAlgProperties_RationalFit(algRationalFit.M);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.SplineCubic) {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.Apply;
                CalraTo.SelteRexModel.Algorithms.SplineCubic algSplineCubic =
                    (CalraTo.SelteRexModel.Algorithms.SplineCubic)alg;
                manager = CreateAlgProperties_SplineCubic(algSplineCubic.Monotone);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.SplineCubicFit)
            {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.All;
                CalraTo.SelteRexModel.Algorithms.SplineCubicFit algSplineCubicFit =
                    (CalraTo.SelteRexModel.Algorithms.SplineCubicFit)alg;
                // On reset, M = 4 is used instead of the stored M.
                manager = resetByDefault ?
                    CreateAlgProperties_SplineCubicFit(4) :
                    CreateAlgProperties_SplineCubicFit(algSplineCubicFit.M);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.SplineHermiteFit)
            {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.All;
                CalraTo.SelteRexModel.Algorithms.SplineHermiteFit algSplineHermiteFit =
                    (CalraTo.SelteRexModel.Algorithms.SplineHermiteFit)alg;
                // Same reset rule as the cubic fit: M = 4 on reset, otherwise the algorithm's own
                // M.
                manager = resetByDefault ?
                    CreateAlgProperties_SplineHermiteFit(4) :
                    CreateAlgProperties_SplineHermiteFit(algSplineHermiteFit.M);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.SplinePenalizedFit)
            {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.All;
                CalraTo.SelteRexModel.Algorithms.SplinePenalizedFit algSplinePenalizedFit =
                    (CalraTo.SelteRexModel.Algorithms.SplinePenalizedFit)alg;
                // On reset, M = 4 and a smoothing parameter of 0.001 are used. Otherwise both come
                // from the algorithm.
                manager = resetByDefault ?
                    CreateAlgProperties_SplinePenalizedFit(4, 0.001) :
                    CreateAlgProperties_SplinePenalizedFit(algSplinePenalizedFit.M, algSplinePenalizedFit.LambdaNS);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.ShepardBase) {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.All;
                CalraTo.SelteRexModel.Algorithms.ShepardBase algRbf =
                    (CalraTo.SelteRexModel.Algorithms.ShepardBase)alg;
                // Even on reset, NQ and Mode are taken from the current algorithm. Only NW is left
                // out, and the default builder supplies it.
                manager = resetByDefault ?
                    CreateAlgProperties_Shepard_Default(algRbf.NQ, paramsDimension, algRbf.Mode) :
                    CreateAlgProperties_Shepard(algRbf.NQ, algRbf.NW, paramsDimension, algRbf.Mode);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.NoiseBase) {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.All;
                CalraTo.SelteRexModel.Algorithms.NoiseBase algNoise =
                    (CalraTo.SelteRexModel.Algorithms.NoiseBase)alg;
                // Follows the same pattern as the Shepard branch: the reset keeps NQ and Mode, and
                // drops the stored NW.
                manager = resetByDefault ?
                    CreateAlgProperties_NoiseDefault(algNoise.NQ, paramsDimension, algNoise.Mode) :
                    CreateAlgProperties_Noise(algNoise.NQ, algNoise.NW, paramsDimension, algNoise.Mode);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.IDW) {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.All;
                CalraTo.SelteRexModel.Algorithms.IDW algIDW =
                    (CalraTo.SelteRexModel.Algorithms.IDW)alg;

                // Defaults are used not only on reset but also when the stored values are out of
                // range. For example, SRad -1 or NLayers 0 gives the default description even when
                // resetByDefault is false. SRad 0 and NLayers 1 do not trigger this and are shown
                // as stored.
                manager = (resetByDefault || algIDW.SRad < 0 || algIDW.NLayers < 1) ?
                    CreateAlgProperties_IDWDefault() : // Update default properties forced
                    CreateAlgProperties_IDW(algIDW.SRad, algIDW.NLayers);
            }
            else if(alg is CalraTo.SelteRexModel.Algorithms.Rbf) {
                _dlgAlgProperties.ExtendedOptions = dlgAlgProps.Options.All;
                CalraTo.SelteRexModel.Algorithms.Rbf algRbf =
                    (CalraTo.SelteRexModel.Algorithms.Rbf)alg;

                // Reset values come from a freshly constructed Rbf, so the defaults shown are
                // whatever that constructor sets. Mode is still taken from the current algorithm
                // in both paths.
                if(resetByDefault)
                {
                    CalraTo.SelteRexModel.Algorithms.Rbf algRbfDefault =
                        new CalraTo.SelteRexModel.Algorithms.Rbf();
                    manager = CreateAlgProperties_Rbf(
                        algRbfDefault.RBase, algRbfDefault.NLayers, algRbfDefault.LambdaNS, algRbf.Mode); // Update default properties forced
                }
                else
                {
                    manager = CreateAlgProperties_Rbf(
                        algRbf.RBase, algRbf.NLayers, algRbf.LambdaNS, algRbf.Mode);
                }
            }

            return manager;
        }
        #endregion CreateManager
        #endregion Build properties

        #region UpdatedlgAlgProperties

        // True on successful update
        private bool UpdatedlgAlgProperties(iosoCheckCtl ctl, bool resetByDefault)
        {
            // The control's Tag has to hold an Algorithm instance. Any other object makes this
            // cast throw before the dialog is touched.
            CalraTo.SelteRexModel.Algorithms.Algorithm alg =
                (CalraTo.SelteRexModel.Algorithms.Algorithm)ctl.Tag;

            #region Fill saveData with data

            // The resetByDefault flag is passed straight through, so the Apply-only algorithms
            // show their current values even when a reset is requested.
            nmProjInfo.iosoAgentModelManagerInfo manager = CreateManager(alg, resetByDefault);

            #region Exit if no manager

            // Returns false without changing the dialog or the apply state, so the previous
            // contents stay as they were.
            if(manager == null) return false;

            #endregion Exit if no manager

            #region Fill manager properties

            // The dialog edits this object, built from the manager's template, rather than the
            // manager itself.
            nmProjInfo.nmDynamicObject obj = CreatePropertiesObject(manager);

            #endregion Fill manager properties
            #endregion Fill saveData with data

            #region Locales support

            // CurrentLocale must name a locale the manager holds, which is "english" or "russian"
            // as filled by the builders.
            _dlgAlgProperties.HeaderText = manager.Locales[CurrentLocale].HeaderText;
            _dlgAlgProperties.HeaderDescription = manager.Locales[CurrentLocale].HeaderDescription;

            #endregion Locales support

            _dlgAlgProperties.CurrentAlgorithm2 = obj;

            // A fresh object is created on every call and replaces the previous one. The apply
            // step therefore sees the algorithm, control, edited object and manager from the
            // latest call, together with whether defaults were used.
            _algPropertiesOnApplyObject = new AlgPropertiesOnApplyObject();

            _algPropertiesOnApplyObject.alg = alg;
            _algPropertiesOnApplyObject.ctl = ctl;
            _algPropertiesOnApplyObject.dynObj = obj;
            _algPropertiesOnApplyObject.manager = manager;

            _algPropertiesOnApplyObject.Default = resetByDefault;

            #region Selected param support

            // A negative index, such as when no name matches the current selection, is clamped to
            // 0 so the first parameter is preselected.
            List<String> paramsNames = GetParamsNames(false, false, true);
            int selectedParamIndex = FindSelectedParamIndex(paramsNames);
            if(selectedParamIndex < 0) selectedParamIndex = 0;

            #endregion Selected param support

            // Input and output values are read from the dgModel grid. The null list is passed in
            // place of a column list.
            List<double[]> audValues = GetInParamsValues(dgModel, (List<int>)null);
            List<double[]> audValuesBest = GetOutParamsValues(dgModel, null);

            int[] callIndexes = GetCallIndexes(dgModel);

            // Passes the algorithm name, the grid values, the parameter names, the state of the
            // unchecked-parameters toggle, the chosen index and the call indexes, so the dialog
            // can estimate the error for this algorithm.
            _dlgAlgProperties.ErrEstimateSetData(alg.Name,
                audValues, paramsNames, audValuesBest,
                tsUncheckedParamsVisible.Checked, selectedParamIndex,
                callIndexes);

            // Reached only after the dialog and the apply state have both been filled.
            return true;
        }

        #endregion UpdatedlgAlgProperties

        #endregion Algorithms properties support.
    }
}
