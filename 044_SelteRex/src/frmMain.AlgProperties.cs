// The settings descriptions of the algorithms that frmMain.CreateManager asks for (those of IDW and RBF are
// in frmMain.AlgPropertiesDialog.cs): one template line a setting, in the format of
// nmDynamicObject.LoadPropertiesFromLORNETROOptDescString, under the names dlgAlgPropertiesOnApply reads back.
using System;
using Algs = CalraTo.SelteRexModel.Algorithms;
using ManagerInfo = nmProjInfo.iosoAgentModelManagerInfo;

namespace SelteRex
{
    public partial class frmMain
    {
        /// <summary>A manager with the same header, description and template in every locale.</summary>
        private static ManagerInfo CreateAlgPropertiesManager(string header, string description, string modelName, string template)
        {
            ManagerInfo manager = ManagerInfo.CreateGeneral();
            foreach (var localeName in new[] { "english", "russian" })
            {
                var locale = manager.Locales[localeName];
                locale.HeaderText = header;
                locale.HeaderDescription = description;
                locale.Template = "system_parameter#manager_name=" + modelName + "\r\n" + template;
            }
            return manager;
        }

        private static string AlgPropertyLine(string name, string displayName, string type, string range, object defaultValue, string comment)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "algorithm_parameter#{0}#{1}#{2}#{3}#{4}#{5}\r\n", name, displayName, type, range, defaultValue, comment);
        }

        private ManagerInfo CreateAlgProperties_Polynomial(Algs.Polynomial.Modes mode)
        {
            var modes = string.Join("|", Enum.GetNames(typeof(Algs.Polynomial.Modes)));
            return CreateAlgPropertiesManager("Polynomial Interpolation", "Barycentric polynomial interpolation through all the points.", "Polynomial Model",
                AlgPropertyLine("mode", "Grid type", "string_enum", "[" + modes + "]", mode, "The type of the grid of the source points."));
        }

        private ManagerInfo CreateAlgProperties_PolynomialFit(int m)
        {
            return CreateAlgPropertiesManager("Polynomial Fitting", "Least squares fitting by a polynomial of the given degree.", "Polynomial Fitting Model",
                AlgPropertyLine("n", "Degree [>= 0]", "int", "(0;-)", Math.Max(0, m - 1), "The degree of the polynomial."));
        }

        private ManagerInfo CreateAlgProperties_Rational(int d)
        {
            return CreateAlgPropertiesManager("Rational Interpolation", "Floater-Hormann rational interpolation.", "Rational Model",
                AlgPropertyLine("d", "D [>= 0]", "int", "(0;-)", d < 0 ? 3 : d, "The degree of the blending polynomials."));
        }

        private ManagerInfo CreateAlgProperties_RationalFit(int m)
        {
            return CreateAlgPropertiesManager("Rational Fitting", "Least squares fitting by a rational function.", "Rational Fitting Model",
                AlgPropertyLine("m", "M [>= 2]", "int", "(2;-)", m, "The number of basis functions."));
        }

        private ManagerInfo CreateAlgProperties_SplineCubic(bool monotone)
        {
            return CreateAlgPropertiesManager("Cubic Spline", "Cubic spline interpolation.", "Cubic Spline Model",
                AlgPropertyLine("monotone", "Monotone", "bool", "-", monotone, "Keep the spline monotone between the points."));
        }

        private ManagerInfo CreateAlgProperties_SplineCubicFit(int m)
        {
            return CreateAlgPropertiesManager("Cubic Spline Fitting", "Least squares fitting by a cubic spline.", "Cubic Spline Fitting Model",
                AlgPropertyLine("m", "M [>= 4]", "int", "(4;-)", m, "The number of basis functions."));
        }

        private ManagerInfo CreateAlgProperties_SplineHermiteFit(int m)
        {
            return CreateAlgPropertiesManager("Hermite Spline Fitting", "Least squares fitting by a Hermite spline.", "Hermite Spline Fitting Model",
                AlgPropertyLine("m", "M [>= 4]", "int", "(4;-)", m, "The number of basis functions (even)."));
        }

        private ManagerInfo CreateAlgProperties_SplinePenalizedFit(int m, double lambdaNS)
        {
            return CreateAlgPropertiesManager("Penalized Spline Fitting", "Penalized regression spline fitting.", "Penalized Spline Fitting Model",
                AlgPropertyLine("m", "M [>= 4]", "int", "(4;-)", m, "The number of basis functions.")
                + AlgPropertyLine("lambdaNS", "LambdaNS [>= 0]", "double", "(0;-)", (decimal)lambdaNS, "The smoothing of the spline."));
        }

        private ManagerInfo CreateAlgProperties_Shepard(int nq, int nw, int dim, Algs.ShepardBase.Modes mode)
        {
            int nqMin = Shepard_RecommendedNqMin(nq, dim, mode), nwMin = Shepard_nwMin(dim);
            return CreateAlgPropertiesManager("Shepard", "Modified Shepard method (IDW with nodal functions).", "Shepard Model",
                AlgPropertyLine("nq", "NQ [>= " + nqMin + "]", "int", "(" + nqMin + ";-)", Math.Max(nq, nqMin), "The number of points used to build the nodal functions.")
                + AlgPropertyLine("nw", "NW [>= " + nwMin + "]", "int", "(" + nwMin + ";-)", Math.Max(nw, nwMin), "The number of points used to weight and interpolate."));
        }

        private ManagerInfo CreateAlgProperties_Shepard_Default(int nq, int dim, Algs.ShepardBase.Modes mode)
        {
            int nqMin = Shepard_RecommendedNqMin(nq, dim, mode);
            return CreateAlgProperties_Shepard(nqMin, Shepard_RecommendedNwMin(nqMin, Shepard_nwMin(dim)), dim, mode);
        }

        private ManagerInfo CreateAlgProperties_Noise(int nq, int nw, int dim, Algs.NoiseBase.Modes mode)
        {
            return CreateAlgProperties_Shepard(nq, nw, dim, (Algs.ShepardBase.Modes)(int)mode);
        }

        private ManagerInfo CreateAlgProperties_NoiseDefault(int nq, int dim, Algs.NoiseBase.Modes mode)
        {
            return CreateAlgProperties_Shepard_Default(nq, dim, (Algs.ShepardBase.Modes)(int)mode);
        }

        private ManagerInfo CreateAlgProperties_IDWDefault()
        {
            return CreateAlgProperties_IDW(IdwSRadDefaultInvoke(), Algs.IDW.DefaultNLayers);
        }
    }
}
