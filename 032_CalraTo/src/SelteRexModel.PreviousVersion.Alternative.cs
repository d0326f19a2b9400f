/*
 * Fits and evaluates approximation models over tabular data: each Data row holds inputs followed
 * by one output column per AlgorithmList group, and each group keys alternative algorithms (alglib
 * interpolants or a user formula) by name. Load reads the model from XML and, in one format, a
 * sibling CSV. Prepare slices the columns per group and fits the checked algorithms, and the
 * static Calculate evaluates one with clamping. Save writes XML holding each algorithm's fitted
 * state as packed, Encode-transformed bytes, or compiles an executable that embeds it. In Model
 * mode a timer polls an input file, computes each group's output and writes output and log files.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using System.Timers;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Linq;
using System.Threading;
using System.Xml;
using static alglib;

namespace CalraTo
{
    /// <summary>
    /// Holds the whole model state shared by the load, prepare, save and polling paths. Data rows
    /// put the input values first and then one output value per group, in AlgorithmList order.
    /// Params names the same columns in the same order. Because inputs are always counted as the
    /// column count minus the group count, adding or removing a group without reshaping Data shifts
    /// which columns are read as outputs.
    /// </summary>
    public class SelteRexModel
    {
        #region formula max / min values
        /// <summary>
        /// Bounds applied by the static Calculate. A finite result outside them is replaced by the
        /// nearer bound rather than rejected, and so is an infinity: 1e30 becomes
        /// 7.922816251426434E+26 and negative infinity becomes the lower bound. Only NaN turns into
        /// an exception.
        /// </summary>
        static readonly double MaxCalcResult = 7.922816251426434E+26;
        static readonly double MinCalcResult = -7.922816251426434E+26;
        #endregion

        /// <summary>
        /// Start and Stop act only when Mode is Model. With the default None both return at once,
        /// so the polling timer never runs.
        /// </summary>
        public enum Modes { None, Model }

        /// <summary>
        /// A group of alternative algorithms for one output column, keyed by the Name each
        /// algorithm had when it was added. Dictionary.Add throws on a duplicate name, so a group
        /// can hold only one algorithm per display name. The group's own Checked flag decides
        /// whether it takes part: Save in formats 1 and 3, SelectedOutParams, and both list methods
        /// below all consult it.
        /// </summary>
        public class Algorithms : Dictionary<string, Algorithms.Algorithm>
        {
            /// <summary>
            /// Group-level switch, on by default. Turning it off hides every member from
            /// CheckedAlgorithmsList and PreparedAlgorithmsList without touching the members' own
            /// Checked flags or their fitted state.
            /// </summary>
            public bool Checked = true;

            /// <summary>
            /// Returns an empty list when the whole group is unchecked; otherwise it returns the
            /// checked members in dictionary enumeration order. The polling handler and Prepare
            /// both take their algorithms from this list, and the handler uses element 0 as the
            /// group's active algorithm, so the order in which algorithms were added matters when
            /// several are checked.
            /// </summary>
            public List<Algorithm> CheckedAlgorithmsList()
            {
                var list = new List<Algorithm>();
                if (!Checked)
                    return list;
                foreach (var kvp in this)
                    if (kvp.Value.Checked)
                        list.Add(kvp.Value);
                return list;
            }

            /// <summary>
            /// Same filter as CheckedAlgorithmsList plus Prepared. Noise and Shepard instances
            /// therefore never appear here, because their Prepared is always false.
            /// </summary>
            public List<Algorithm> PreparedAlgorithmsList()
            {
                var list = new List<Algorithm>();
                if (!Checked)
                    return list;
                foreach (var kvp in this)
                    if (kvp.Value.Checked && kvp.Value.Prepared)
                        list.Add(kvp.Value);
                return list;
            }

            #region Интерфейс и базовый класс алгоритмов

            /// <summary>
            /// Contract shared by every algorithm. Prepare fits from rows of inputs followed by
            /// outputs, and Calculate evaluates at one input vector. Serialize and Deserialize
            /// carry the fitted state into and out of the Data node of a saved file. In the
            /// two-argument Prepare, ny is the number of trailing output columns in each row.
            /// </summary>
            public interface IAlgorithm
            {
                Algorithm CreateCopy();
                bool Checked { get; set; }
                bool Prepare(List<double[]> dataXsY);
                bool Prepare(List<double[]> dataXsYs, int ny);
                bool Prepared { get; }
                void Unprepare(bool dropSettings);
                double Calculate(double[] xVals);
                double[] CalculateVector(double[] xVals);
                string Name { get; }
                byte[] Serialize();
                void Deserialize(byte[] data);
                double CoefDeterm { get; set; }
            }

            /// <summary>
            /// Default implementation of the contract. Most members throw NotSupportedException, so
            /// a subclass must override Prepare, Unprepare, Calculate and Name to be usable.
            /// Prepared is false and Serialize returns null by default, and SaveAlgorithmData
            /// rejects a null payload with an exception.
            /// </summary>
            public class Algorithm : IAlgorithm
            {
                /// <summary>
                /// Kept internal so that CreateCopy in subclasses can copy the flag directly. Going
                /// through the setter with false would run Unprepare on the new copy.
                /// </summary>
                internal bool _checked = false;

                public virtual Algorithm CreateCopy()
                { throw new NotSupportedException(); } 

                /// <summary>
                /// Builds a fresh BinaryFormatter on every access, fitted with the type-restricting
                /// binder below. The barycentric and spline algorithms use it to write and read
                /// their alglib interpolant objects.
                /// </summary>
                public virtual System.Runtime.Serialization.Formatters.Binary.BinaryFormatter Serializer
                {
                    get
                    {
                        var fmt = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        fmt.Binder = new AlglibSerializationBinder();
                        return fmt;
                    }
                }

                public virtual byte[] Serialize()
                {
                    return null;
                }

                public virtual void Deserialize(byte[] data)
                {
                }

                private class AlglibSerializationBinder : System.Runtime.Serialization.SerializationBinder
                {
                    /// <summary>
                    /// Rewrites any type name that starts with one of the three listed prefixes so
                    /// that it starts with "alglib+". For example, prefix+barycentricinterpolant
                    /// becomes alglib+barycentricinterpolant. It then resolves the name against the
                    /// assembly recorded in the stream, and falls back to a lookup inside the
                    /// loaded alglib assembly. An unresolved or disallowed type raises
                    /// SerializationException. LoadAlgorithm catches that around Deserialize and
                    /// leaves the algorithm unprepared.
                    /// </summary>
                    public override Type BindToType(string assemblyName, string typeName)
                    {
                        typeName = typeName.Replace("alglib_3_4_0+", "alglib+");
                        typeName = typeName.Replace("alglib_3_16_0+", "alglib+");
                        typeName = typeName.Replace("alglib_dev_2022_02_10+", "alglib+");
                        var type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName))
                            ?? typeof(alglib).Assembly.GetType(typeName);
                        if (type == null || !IsAlglibDataType(type))
                            throw new System.Runtime.Serialization.SerializationException(
                                string.Format("Type is not allowed in algorithm data: '{0}, {1}'.", typeName, assemblyName));
                        return type;
                    }

                    /// <summary>
                    /// Unwraps array element types first, so double[,][] is judged as double.
                    /// Primitives, string and decimal pass. Any other type passes only if it lives
                    /// in the alglib assembly and is either the alglib class itself or nested in
                    /// it; nested type full names use '+', as in alglib+spline1dinterpolant.
                    /// </summary>
                    private static bool IsAlglibDataType(Type type)
                    {
                        while (type.IsArray)
                            type = type.GetElementType();
                        if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
                            return true;
                        var fullName = type.FullName;
                        return type.Assembly == typeof(alglib).Assembly && fullName != null
                            && (fullName == "alglib" || fullName.StartsWith("alglib+", StringComparison.Ordinal));
                    }
                }

                /// <summary>
                /// Видимость функции в графическом приложении
                /// </summary>
                public virtual bool Checked
                {
                    get { return _checked; }
                    set
                    {
                        // Unchecking drops the fitted state through Unprepare(false), which keeps
                        // the settings, and resets CoefDeterm to NaN. Checking only sets the flag,
                        // so an algorithm that is checked again needs a new Prepare before
                        // Calculate gives values.
                        if (!value)
                        {
                            Unprepare(false);
                            this.CoefDeterm = double.NaN;
                        }
                        _checked = value;
                    }
                }

                /// <summary>
                /// Функция готова к расчетам
                /// </summary>
                public virtual bool Prepared
                { get { return false; } }

                /// <summary>
                /// Подготавливает функцию к расчетам на основе набора данных
                /// </summary>
                /// <param name="dataXsY"></param>
                /// <returns></returns>
                public virtual bool Prepare(List<double[]> dataXsY)
                { throw new NotSupportedException(); }

                /// <summary>
                /// Подготавливает функцию к расчетам на основе набора данных
                /// </summary>
                /// <param name="dataXsYs"></param>
                /// <param name="ny"></param>
                /// <returns></returns>
                public virtual bool Prepare(List<double[]> dataXsYs, int ny)
                {
                    // Only single-output requests are forwarded to the one-argument Prepare. Any
                    // ny other than 1 throws unless a subclass overrides this overload; among the
                    // classes here, RbfBase and Rbf do.
                    if (1 == ny)
                        return Prepare(dataXsYs);
                    throw new NotSupportedException();
                }

                /// <summary>
                /// Отменяет подготовку к расчетам
                /// </summary>
                /// <param name="dropSettings">сбросить настройки</param>
                public virtual void Unprepare(bool dropSettings)
                { throw new NotSupportedException(); }

                /// <summary>
                /// Приближает значение в точке
                /// </summary>
                /// <param name="xVals"></param>
                /// <returns></returns>
                public virtual double Calculate(double[] xVals)
                { throw new NotSupportedException(); }
                /// <summary>
                /// Приближает значение в точке несколько выходных параметров одновременно.
                /// </summary>
                /// <param name="xVals"></param>
                /// <returns></returns>
                public virtual double[] CalculateVector(double[] xVals)
                { throw new NotSupportedException(); }

                public virtual string Name
                { get { throw new NotSupportedException(); } }

                /// <summary>
                /// NaN means no determination coefficient is known. Save writes the CoefDeterm
                /// attribute only in format 2 and only when the value is not NaN. Load in format 2
                /// reads it back with NaN as the default.
                /// </summary>
                private double _coefDeterm = double.NaN;
                /// <summary>
                /// Коэффициент детерминированности после обучения
                /// </summary>
                public virtual double CoefDeterm
                { get { return _coefDeterm; } set { _coefDeterm = value; } }

                /// <summary>
                /// Returns Name, so an Rbf instance's text follows its current Mode.
                /// </summary>
                public override string ToString()
                {
                    return Name;
                }
            }


            /// <summary>
            /// Converts lists of rows into the arrays alglib builders take. Every method takes the
            /// column count from the first row. An empty list therefore throws
            /// ArgumentOutOfRangeException, a later row that is shorter throws
            /// IndexOutOfRangeException, and extra values in a longer row are ignored.
            /// </summary>
            public class AlgorithmHelper 
            {
                /// <summary>
                /// Copies the rows into an n by paramCount matrix and reports nx as the columns
                /// left after removing the ny trailing outputs. Example: 3 rows of 4 values with ny
                /// 1 give n 3, nx 3 and a 3x4 matrix whose last column holds the outputs. That is
                /// the layout the IDW and RBF builders expect.
                /// </summary>
                internal static double[,] PrepareDataXY(List<double[]> dataXsY, int ny, out int n, out int nx)
                {
                    n = dataXsY.Count;
                    int paramCount = dataXsY[0].Length;

                    nx = paramCount - ny;
                    double[,] arr = new double[n, paramCount];
                    for (int index = 0; index < n; index++)
                    {
                        var datum = dataXsY[index];
                        for (int paramIndex = 0; paramIndex < paramCount; paramIndex++)
                            arr[index, paramIndex] = datum[paramIndex];
                    }
                    return arr;
                }

                internal static double[,] PrepareDataXY(List<double[]> dataXsY, out int n, out int nx)
                { return PrepareDataXY(dataXsY, 1, out n, out nx); }

                /// <summary>
                /// Copies every column except the last. Rows [x1, x2, y] become an n by 2 matrix of
                /// inputs only, which is the form the linear least-squares call takes.
                /// </summary>
                internal static double[,] PrepareDataX(List<double[]> dataXsY)
                {
                    int n = dataXsY.Count;
                    int nx = dataXsY[0].Length - 1;
                    double[,] arr = new double[n, nx];

                    for (int i = 0; i < n; i++) 
                    {
                        try
                        {
                            var datum = dataXsY[i];
                            for (int j = 0; j < nx; j++) 
                                arr[i, j] = datum[j];
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                    return arr;
                }

                /// <summary>
                /// Extracts one column by index from every row. Example: index 0 of [[1,5],[2,7]]
                /// gives [1,2]. The one-dimensional algorithms call it with 0 for x and 1 for y.
                /// </summary>
                internal static double[] PrepareParamData(List<double[]> dataXsY, int paramIndex)
                {
                    double[] arr = new double[dataXsY.Count];
                    for (int index = 0; index < arr.Length; index++)
                    {
                        var datum = dataXsY[index];
                        arr[index] = datum[paramIndex];
                    }
                    return arr;
                }

                /// <summary>
                /// Extracts the last column, measured by the first row's width.
                /// </summary>
                internal static double[] PrepareDataY(List<double[]> dataXsY)
                {
                    return PrepareParamData(dataXsY, dataXsY[0].Length - 1);
                }
            }
            #endregion


            #region Пользовательская функция

            /// <summary>
            /// Evaluates a user-typed formula in x through a Calculator instead of fitting data. It
            /// counts as prepared once the formula yields a number at x = 1. The formula itself is
            /// stored as an XML attribute by SaveAlgorithm, not in the serialized payload.
            /// </summary>
            public class UserDefined : Algorithm
            {
                bool _prepared = false;
                string _formula = null;

                public override bool Prepared
                { get { return _prepared; } }

                /// <summary>
                /// Clears the prepared flag. Only dropSettings also forgets the formula text, so
                /// unchecking (which passes false) keeps it.
                /// </summary>
                public override void Unprepare(bool dropSettings)
                {
                    _prepared = false;
                    if (dropSettings)
                    {
                        _formula = null;
                    }
                }

                /// <summary>
                /// Uses only the first input value; any further inputs are ignored.
                /// </summary>
                public override double Calculate(double[] xVals)
                {
                    return Calculate(xVals[0]);
                }

                /// <summary>
                /// Returns an empty array, so SaveAlgorithmData stores an empty Data node and skips
                /// both compression and Encode for this type.
                /// </summary>
                public override byte[] Serialize()
                {
                    return new byte[0];
                }

                public override void Deserialize(byte[] data)
                {
                }

                /// <summary>
                /// Copies the formula, prepared flag and CoefDeterm, but not _checked, so the copy
                /// starts unchecked. The copy gets its own Calculator through the field
                /// initializer, so its error state is independent.
                /// </summary>
                public override Algorithm CreateCopy()
                {
                    var fn = new UserDefined();
                    fn.CoefDeterm = CoefDeterm;
                    fn._formula = _formula;
                    fn._prepared = _prepared;
                    return fn;
                }

                public bool Prepare()
                { return Prepare(null); }

                /// <summary>
                /// The data argument is ignored. Preparation is a test evaluation at x = 1: "2*x"
                /// gives 2 and prepares, while an empty or whitespace formula gives NaN and leaves
                /// it unprepared. Prepare() passes null for the same effect.
                /// </summary>
                public override bool Prepare(List<double[]> dataXsY)
                {
                    _prepared = !double.IsNaN(Algorithms.UserDefined.CalculateFormula(_calculator, _formula, 1));
                    return _prepared;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_UserDefined_Name; } }

                /// <summary>
                /// Substitutes the value textually and hands the result to the calculator. Each x
                /// or X not preceded by a letter, as judged by Calculator.IsLetter, becomes
                /// x.ToString() in the current culture. Example: "2*x+X" with x = 3 becomes
                /// "2*3+3". In "max(x,1)" the x inside "max" follows 'a' and is kept, while the
                /// argument x is replaced. A null or blank expression returns NaN without calling
                /// the calculator.
                /// </summary>
                public static double CalculateFormula(Calculator calculator, string expr, double x)
                {
                    if (string.IsNullOrWhiteSpace(expr))
                        return double.NaN;
                    var str1 = x.ToString();
                    var stringBuilder = new StringBuilder();
                    for (int index = 0; index < expr.Length; ++index)
                    {
                        var ch = expr[index];
                        if ('x' != (int)ch && 'X' != (int)ch)
                            stringBuilder.Append(ch);
                        else if (index == 0 || !Calculator.IsLetter(expr, index - 1))
                        {
                            if (index == 0 || !Calculator.IsLetter(expr, index - 1))
                            {
                                stringBuilder.Append(str1);
                            }
                        }
                        else
                            stringBuilder.Append(ch);
                    }
                    return calculator.Calculate(stringBuilder.ToString());
                }

                private double CalculateInternal(double x)
                {
                    return CalculateFormula(_calculator, _formula, x);
                }

                /// <summary>
                /// One Calculator per instance. Its LastError and LastErrorPos describe the most
                /// recent evaluation and are exposed by the two properties at the end of the class.
                /// </summary>
                private Calculator _calculator = new Calculator();

                /// <summary>
                /// Returns NaN until Prepare succeeds. Because changing Formula unprepares, every
                /// formula change needs a new Prepare before values come back.
                /// </summary>
                public double Calculate(double x)
                {
                    if (!Prepared)
                        return double.NaN;
                    return CalculateInternal(x);
                }

                public string Formula
                {
                    get { return _formula; }
                    // Only a different value unprepares. Assigning the same text keeps the
                    // prepared state, so repeated assignments from an editor do not force
                    // re-preparation.
                    set { if (value != _formula) { Unprepare(false); _formula = value; } }
                }
                public string LastError { get { return _calculator.LastError; } }
                public int LastErrorPos { get { return _calculator.LastErrorPos; } }
            }
            #endregion


            #region alglib.barycentricbuild based algorithms

            /// <summary>
            /// Shared base for algorithms stored as an alglib barycentric interpolant over one
            /// input column. A second interpolant, built by PreparePow from power-basis
            /// coefficients, can be evaluated separately with CalculatePow. Prepared reflects only
            /// the main interpolant.
            /// </summary>
            public class BarycentricBase : Algorithm
            {
                protected barycentricinterpolant _interpolant = null;
                protected barycentricinterpolant _interpolantPow = null;

                public override bool Prepared
                { get { return _interpolant != null; } }

                /// <summary>
                /// Drops both interpolants. This base has no settings to reset; the subclasses
                /// reset M and similar values in their own overrides when dropSettings is true.
                /// </summary>
                public override void Unprepare(bool dropSettings)
                {
                    _interpolant = null;
                    UnpreparePow();
                }

                public override double Calculate(double[] xVals)
                {
                    return Calculate(xVals[0]);
                }

                /// <summary>
                /// Stores only the main interpolant, and returns an empty array when unprepared.
                /// The power-form interpolant is never written, so after loading PreparePow must
                /// run again before CalculatePow is usable.
                /// </summary>
                public override byte[] Serialize()
                {
                    if (_interpolant == null)
                        return new byte[0];

                    var stream = new MemoryStream();
                    Serializer.Serialize(stream, _interpolant);
                    return stream.ToArray();
                }

                public override void Deserialize(byte[] data)
                {
                    var stream = new MemoryStream(data);
                    _interpolant = (barycentricinterpolant)Serializer.Deserialize(stream);
                }

                /// <summary>
                /// Calls barycentriccalc directly with no Prepared check, so calling it before
                /// Prepare passes a null interpolant to alglib.
                /// </summary>
                public double Calculate(double x)
                {
                    return barycentriccalc(_interpolant, x);
                }

                /// <summary>
                /// Converts the interpolant into power-basis coefficients for the variable (x -
                /// offset) / scale; PowToString prints that variable the same way. When the
                /// algorithm is not prepared, coefficients stays null.
                /// </summary>
                public void ToPow(double offset, double scale, out double[] coefficients)
                {
                    coefficients = null;
                    if (!Prepared)
                        return;

                    try
                    {
                        polynomialbar2pow(_interpolant, offset, scale, out coefficients);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }

                /// <summary>
                /// Produces the sign-separated text of a non-constant term: 2.5 gives "+ 2.5" and
                /// -2.5 gives "- 2.5". Zero is not greater than zero, so it gives "- 0".
                /// </summary>
                static string ResetLeadingSymbol(double dbl)
                {
                    if (dbl > 0)
                        return "+ " + Utils.ToString(dbl);
                    else
                        return "- " + Utils.ToString(Math.Abs(dbl));
                }

                /// <summary>
                /// Bit flags that combine with |. The default used by both PowToString methods is
                /// MultiplicationSign | ShowY.
                /// </summary>
                public enum PowToStringModes { Multiline = 1, MultiplicationSign = 2, ShowY = 4 }
                public static string PowToStringModeShowYPrefix = "y = ";
                /// <summary>
                /// Builds the formula text from power coefficients. Example: coefficients [1, -2,
                /// 3] with offset 0, scale 1 and default mode give "y = 1 - 2*x + 3*x^2", assuming
                /// Utils.Round leaves those values unchanged. Offset 2 and scale 0.5 turn the
                /// variable into ((x-2)/0.5). Multiline mode writes "z = (x-2)/0.5" on a first line
                /// and then uses z in the terms. The coefficients array must be non-null with at
                /// least one element.
                /// </summary>
                public static string PowToString(double offset, double scale, double[] coefficients,
                    PowToStringModes mode = PowToStringModes.MultiplicationSign | PowToStringModes.ShowY,
                    int roundTo = -2)
                {
                    bool multiline = PowToStringModes.Multiline == (PowToStringModes.Multiline & mode);
                    bool mulSign = PowToStringModes.MultiplicationSign == (PowToStringModes.MultiplicationSign & mode);
                    bool showY = PowToStringModes.ShowY == (PowToStringModes.ShowY & mode);

                    // Offset and scale are rounded before they are compared with 0 and 1. An
                    // offset that rounds to 0 is printed as plain x, and a scale that rounds to 1
                    // is omitted.
                    offset = Utils.Round(offset, roundTo);
                    scale = Utils.Round(scale, roundTo);

                    var xStr = 0 == offset ? "x" : "(x-" + offset + ")";
                    var formulaPrefix = 1 == scale ? xStr : (multiline ? string.Format("{0}/{1}", xStr, scale) : string.Format("({0}/{1})", xStr, scale));

                    var lst = new List<string>();

                    string mline = null;
                    if (multiline)
                    {
                        mline = "z = " + formulaPrefix + "\r\n";
                        formulaPrefix = "z";
                    }

                    string cStr = "{0}";
                    string sign = mulSign ? "*" : "";
                    string xStr2 = "{0}" + sign + formulaPrefix;
                    string powStr = "{0}" + sign + formulaPrefix + "^{1}";
                    
                    // The constant term is printed as a bare number. Terms from the linear one
                    // upward get their sign from ResetLeadingSymbol, which prints absolute values,
                    // so a negative coefficient never shows two signs.
                    lst.Add(string.Format(cStr, Utils.Round(coefficients[0], roundTo)));
                    if (coefficients.Length > 1)
                    {
                        lst.Add(string.Format(xStr2, ResetLeadingSymbol(Utils.Round(coefficients[1], roundTo))));
                        for (int i = 2; i < coefficients.Length; i++)
                            lst.Add(string.Format(powStr, ResetLeadingSymbol(Utils.Round(coefficients[i], roundTo)), i));
                    }

                    return mline + (showY ? PowToStringModeShowYPrefix : "") + string.Join(" ", lst);
                }

                /// <summary>
                /// Instance form: converts this interpolant with ToPow and formats the result with
                /// the static overload. That overload needs a non-null array, so it requires a
                /// prepared algorithm.
                /// </summary>
                public string PowToString(double offset, double scale,
                    PowToStringModes mode = PowToStringModes.MultiplicationSign | PowToStringModes.ShowY,
                    int roundTo = -2)
                {
                    double[] coefficients;
                    ToPow(offset, scale, out coefficients);

                    return PowToString(offset, scale, coefficients, mode, roundTo);
                }

                /// <summary>
                /// Rebuilds a second interpolant from the power coefficients using the same offset
                /// and scale, so CalculatePow tracks Calculate apart from rounding. A roundTo of -1
                /// means no rounding; any other value rounds every coefficient with Utils.Round
                /// before the rebuild.
                /// </summary>
                public void PreparePow(double offset, double scale, int roundTo = -1)
                {
                    double[] coefficients = null;
                    ToPow(offset, scale, out coefficients);

                    /// rbf полином иногда не считается со слишком длинными десятичными дробями
                    if (-1 != roundTo)
                        for (int i = 0; i < coefficients.Length; i++)
                            coefficients[i] = Utils.Round(coefficients[i], roundTo);
                    
                    polynomialpow2bar(coefficients, coefficients.Length, offset, scale, out _interpolantPow);
                }

                public bool PreparedPow
                { get { return _interpolantPow != null; } }
                
                public void UnpreparePow()
                {
                    _interpolantPow = null;
                }

                /// <summary>
                /// Evaluates the interpolant built by PreparePow, with no check that PreparePow has
                /// run.
                /// </summary>
                public double CalculatePow(double x)
                {
                    return barycentriccalc(_interpolantPow, x);
                }
            }

            /// <summary>
            /// Polynomial interpolation through the collapsed points. Mode selects the node grid.
            /// Equidistant and both Chebyshev modes pass only the y values plus the first and last
            /// x to alglib, so interior x positions do not enter those builds. Chebyshev instances
            /// are unchecked by LoadAlgorithm whenever a file is read.
            /// </summary>
            public class Polynomial : BarycentricBase
            {
                public enum Modes { General, Equidistant, Chebyshev1, Chebyshev2, }

                public Modes Mode = Modes.General;

                public override Algorithm CreateCopy()
                {
                    var p = new Polynomial();
                    p.CoefDeterm = CoefDeterm;
                    p.Mode = Mode;
                    p._interpolant = _interpolant != null ? (barycentricinterpolant)_interpolant.make_copy() : null;
                    p._checked = _checked;
                    return p;
                }

                /// <summary>
                /// Reads column 0 as x and column 1 as y; any further columns are ignored.
                /// Utils.PrepareParamDataWithAveraging returns a dictionary keyed by x, so each x
                /// appears once. The first and last keys are taken as xMin and xMax, which relies
                /// on that dictionary enumerating keys in ascending order. The method returns true
                /// unless a builder throws.
                /// </summary>
                public override bool Prepare(List<double[]> dataXsY)
                {
                    var xs = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 0);
                    var ys = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 1);
                    var dic = Utils.PrepareParamDataWithAveraging(xs, ys);
                    xs = dic.Keys.ToArray();
                    ys = dic.Values.ToArray();

                    double xMin = xs[0];
                    double xMax = xs[xs.Length-1];
                    switch (Mode)
                    {
                        case Modes.General:
                            polynomialbuild(xs, ys, out _interpolant);
                            break;
                        case Modes.Equidistant:
                            polynomialbuildeqdist(xMin, xMax, ys, out _interpolant);
                            break;
                        case Modes.Chebyshev1:
                            polynomialbuildcheb1(xMax, xMin, ys, out _interpolant);
                            break;
                        case Modes.Chebyshev2:
                            polynomialbuildcheb2(xMax, xMin, ys, out _interpolant);
                            break;
                    }
                            return true;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_Polynomial_Name; } }
            }

            /// <summary>
            /// Least-squares polynomial fit. M is passed to polynomialfit as its basis-function
            /// count, with 8 as the default. The method returns true whatever info code the fit
            /// reports, as long as nothing throws.
            /// </summary>
            public class PolynomialFit : BarycentricBase
            {
                public const int DefaultM = 8;
                public int M = DefaultM;

                public override Algorithm CreateCopy()
                {
                    var p = new PolynomialFit();
                    p.CoefDeterm = CoefDeterm;
                    p.M = this.M;
                    p._interpolant = _interpolant != null ? (barycentricinterpolant)_interpolant.make_copy() : null;
                    p._checked = _checked;
                    return p;
                }

                public override bool Prepare(List<double[]> dataXsY)
                {
                    var xs = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 0);
                    var ys = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 1);
                    var dic = Utils.PrepareParamDataWithAveraging(xs, ys);
                    xs = dic.Keys.ToArray();
                    ys = dic.Values.ToArray();

                    int info;
                    polynomialfitreport rep;

                    polynomialfit(xs, ys, M, out info, out _interpolant, out rep);

                        return true;
                }

                /// <summary>
                /// Runs the base reset of both interpolants, and with dropSettings also restores M
                /// to 8, which LoadAlgorithm and SaveAlgorithm treat as the Auto value.
                /// </summary>
                public override void Unprepare(bool dropSettings)
                {
                    base.Unprepare(dropSettings);
                    if (dropSettings)
                    {
                        M = DefaultM;
                    }
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_PolynomialFit_Name; } }
            }

            /// <summary>
            /// Floater-Hormann rational interpolation with degree parameter D. A D of -1 means
            /// automatic choice through CorrectD when Prepare runs.
            /// </summary>
            public class Rational : BarycentricBase
            {
                public int D = -1;
                /// <summary>
                /// Clamps d against the point count n. If d &gt;= n it becomes n - 1, and a
                /// negative d becomes 4 when n &gt;= 5, otherwise n - 1. Examples: d 12, n 10 gives
                /// 9; d -1, n 10 gives 4; d -1, n 3 gives 2. Any d between 0 and n - 1 is returned
                /// unchanged.
                /// </summary>
                public static int CorrectD(int d, int n)
                {

                    if (d >= n)
                        d = n - 1;
                    else if (d < 0) 
                        d = (n >= 5 ? 4 : n - 1);
                    return d;
                }

                public override Algorithm CreateCopy()
                {
                    var p = new Rational();
                    p.CoefDeterm = CoefDeterm;
                    p.D = this.D;
                    p._interpolant = _interpolant != null ? (barycentricinterpolant)_interpolant.make_copy() : null;
                    p._checked = _checked;
                    return p;
                }

                public override bool Prepare(List<double[]> dataXsY)
                {
                    var xs = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 0);
                    var ys = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 1);
                    var dic = Utils.PrepareParamDataWithAveraging(xs, ys);
                    xs = dic.Keys.ToArray();
                    ys = dic.Values.ToArray();
                    // The degree is corrected against dataXsY.Count, the row count before
                    // duplicate x values were collapsed, while the point count passed to alglib is
                    // xs.Length after collapsing. Example: 10 rows with 8 distinct x and D = -1
                    // give degree 4 over 8 points.
                    barycentricbuildfloaterhormann(xs, dic.Values.ToArray(), xs.Length, CorrectD(D, dataXsY.Count), out _interpolant);
                    return true;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_Rational_Name; } }
            }

            /// <summary>
            /// Floater-Hormann rational fit with M basis functions and a default of 8. Like
            /// PolynomialFit, it returns true regardless of the info code the library reports.
            /// </summary>
            public class RationalFit : BarycentricBase
            {
                public const int DefaultM = 8;
                public int M = DefaultM;

                public override Algorithm CreateCopy()
                {
                    var p = new RationalFit();
                    p.CoefDeterm = CoefDeterm;
                    p.M = this.M;
                    p._interpolant = _interpolant != null ? (barycentricinterpolant)_interpolant.make_copy() : null;
                    p._checked = _checked;
                    return p;
                }

                public override bool Prepare(List<double[]> dataXsY)
                {
                    var xs = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 0);
                    var ys = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 1);
                    var dic = Utils.PrepareParamDataWithAveraging(xs, ys);
                    xs = dic.Keys.ToArray();
                    ys = dic.Values.ToArray();
                    int info;
                    barycentricfitreport rep;
                    barycentricfitfloaterhormann(xs, dic.Values.ToArray(), xs.Length, M, out info, out _interpolant, out rep);

                    return true;
                }

                /// <summary>
                /// With dropSettings, restores M to 8 after the base clears the interpolants.
                /// </summary>
                public override void Unprepare(bool dropSettings)
                {
                    base.Unprepare(dropSettings);
                    if (dropSettings)
                    {
                        M = DefaultM;
                    }
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_RationalFit_Name; } }
            }
            #endregion


            #region parametricspline based algorithms

            /// <summary>
            /// Template for one-dimensional spline algorithms. The public Prepare extracts and
            /// collapses x and y, calls the protected Prepare hook, and reports success by whether
            /// that hook set _interpolant. Mode mirrors the concrete subclass, set in each
            /// constructor, and SaveAlgorithm uses it to choose the Mode attribute.
            /// </summary>
            public class SplineBase : Algorithm
            {
                public enum Modes { Linear, Cubic, CatmullRom, Akima, Fitting, }
                public Modes Mode = Modes.Linear;

                protected spline1dinterpolant _interpolant = null;

                /// <summary>
                /// The base hook does nothing, so a bare SplineBase never becomes prepared and its
                /// public Prepare returns false.
                /// </summary>
                protected virtual void Prepare(double[] arrX, double[] arrY)
                {
                }

                public override bool Prepared
                { get { return _interpolant != null; } }

                public override bool Prepare(List<double[]> dataXsY)
                {
                    var xs = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 0);
                    var ys = Algorithms.AlgorithmHelper.PrepareParamData(dataXsY, 1);
                    var dic = Utils.PrepareParamDataWithAveraging(xs, ys);
                    xs = dic.Keys.ToArray();
                    ys = dic.Values.ToArray();
                    Prepare(xs, ys);
                    return Prepared;
                }

                public override void Unprepare(bool dropSettings)
                {
                    _interpolant = null;
                }

                /// <summary>
                /// Evaluates at the first input only. Any exception from spline1dcalc is rethrown
                /// as an alglibexception, so callers see a single exception type; the return after
                /// that call is never reached.
                /// </summary>
                public override double Calculate(double[] xVals)
                {
                    double x = xVals[0];
                    try
                    {
                        return spline1dcalc(_interpolant, x);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                        return double.NaN;
                    }
                }

                public override byte[] Serialize()
                {
                    if (_interpolant == null)
                        return new byte[0];

                    var stream = new MemoryStream();
                    Serializer.Serialize(stream, _interpolant);
                    return stream.ToArray();
                }

                public override void Deserialize(byte[] data)
                {
                    var stream = new MemoryStream(data);
                    _interpolant = (spline1dinterpolant)Serializer.Deserialize(stream);
                }

                /// <summary>
                /// Wraps the scalar into a one-element array so that it follows the same exception
                /// path as the vector form.
                /// </summary>
                public double Calculate(double x)
                {
                    return Calculate(new double[] { x });
                }

                /// <summary>
                /// Formats the piecewise cubic table returned by spline1dunpack. Each row i gives
                /// the segment ends x[i] and x[i+1] and the coefficients C0 to C3 of t = x - x[i].
                /// The loop writes k - 1 rows, one per segment between k nodes. The algorithm must
                /// be prepared, because the unpack call receives _interpolant directly.
                /// </summary>
                public string GetFunction()
                {
                    int k;
                    double[,] c;

                    spline1dunpack(_interpolant, out k, out c);
                    string str = "f(x) = C0 + C1*t + C2*t^2 + C3*t^3; t = x-x[i]\r\n";
                    str += "-------------------------------------------------\r\n";
                    str += "i\tx[i]\tx[i+1]\tC0\tC1\tC2\tC3\r\n";
                    for (int i = 0; i < k - 1; i++)
                    {
                        str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\r\n", i, c[i, 0], c[i, 1], c[i, 2], c[i, 3], c[i, 4], c[i, 5]);
                    }
                    return str;
                }
            }

            public class SplineLinear : SplineBase
            {
                public SplineLinear()
                {
                    Mode = Modes.Linear;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_LinearSpline_Name; } }

                protected override void Prepare(double[] arrX, double[] arrY)
                {
                    try
                    {
                        // Builds piecewise linear segments through the collapsed points. Library
                        // failures are rethrown as alglibexception, so the public Prepare does not
                        // return false for them; it never gets the chance.
                        spline1dbuildlinear(arrX, arrY, out _interpolant);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                    }
                }
            }

            public class SplineCubic : SplineBase
            {
                /// <summary>
                /// Selects the monotone cubic builder instead of the ordinary one. SaveAlgorithm
                /// writes the flag as the Monotone attribute, and LoadAlgorithm restores it with
                /// false as the default.
                /// </summary>
                public bool Monotone = false;

                public SplineCubic()
                {
                    Mode = Modes.Cubic;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_CubicSpline_Name; } }

                protected override void Prepare(double[] arrX, double[] arrY)
                {
                    try
                    {
                        if (Monotone)
                            spline1dbuildmonotone(arrX, arrY, out _interpolant);
                        else
                            spline1dbuildcubic(arrX, arrY, out _interpolant);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                    }
                }
            }

            public class SplineCatmullRom : SplineBase
            {
                public SplineCatmullRom()
                {
                    Mode = Modes.CatmullRom;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_CatmullRomSpline; } }

                protected override void Prepare(double[] arrX, double[] arrY)
                {
                    try
                    {
                        // Catmull-Rom spline through the collapsed points; errors are rethrown as
                        // alglibexception.
                        spline1dbuildcatmullrom(arrX, arrY, out _interpolant);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                    }
                }
            }

            public class SplineAkima : SplineBase
            {
                public SplineAkima()
                {
                    Mode = Modes.Akima;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_AkimaSpline_Name; } }

                protected override void Prepare(double[] arrX, double[] arrY)
                {
                    try
                    {
                        // Akima spline through the collapsed points; errors are rethrown as
                        // alglibexception.
                        spline1dbuildakima(arrX, arrY, out _interpolant);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                    }
                }
            }

            /// <summary>
            /// Base for spline fits controlled by M, default 4. Report keeps the last fit report
            /// and is cleared together with the interpolant. All fit subclasses share Mode Fitting,
            /// so SaveAlgorithm tells them apart by their concrete type.
            /// </summary>
            public class SplineFitBase : SplineBase
            {
                public const int DefaultM = 4;
                public alglib.spline1dfitreport Report;
                public int M = DefaultM;

                public SplineFitBase()
                {
                    Mode = Modes.Fitting;
                }

                /// <summary>
                /// Clears the interpolant and Report; with dropSettings, M returns to its default
                /// of 4.
                /// </summary>
                public override void Unprepare(bool dropSettings)
                {
                    base.Unprepare(dropSettings);
                    Report = null;
                    if (dropSettings)
                        M = DefaultM;
                }

            }

            public class SplineCubicFit : SplineFitBase
            {
                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_CubicSplineFit_Name; } }

                protected override void Prepare(double[] arrX, double[] arrY)
                {
                    try
                    {
                        int info;
                        // Cubic spline least-squares fit with M passed to spline1dfitcubic. The
                        // info code is not checked; success is judged only by _interpolant being
                        // set.
                        spline1dfitcubic(arrX, arrY, M, out info, out _interpolant, out Report);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                    }
                }
            }

            public class SplineHermiteFit : SplineFitBase
            {
                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_HermiteSplineFit_Name; } }

                protected override void Prepare(double[] arrX, double[] arrY)
                {
                    try
                    {
                        int info;
                        // Hermite spline least-squares fit with M passed to spline1dfithermite,
                        // handled the same way as the cubic fit.
                        spline1dfithermite(arrX, arrY, M, out info, out _interpolant, out Report);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                    }
                }
            }

            /// <summary>
            /// Penalized spline fit. M and the nonlinearity penalty LambdaNS are both passed to
            /// spline1dfit; SaveAlgorithm marks the algorithm Auto only when both hold their
            /// defaults.
            /// </summary>
            public class SplinePenalizedFit : SplineFitBase
            {
                public const double DefaultLambdaNS = 0.001;
                public double LambdaNS = DefaultLambdaNS;

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_PenalizedSplineFit_Name; } }

                protected override void Prepare(double[] arrX, double[] arrY)
                {
                    try
                    {
                        spline1dfit(arrX, arrY, M, LambdaNS, out _interpolant, out Report);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                    }
                }

                /// <summary>
                /// Resets both M and LambdaNS when dropSettings is true. The base override already
                /// resets M, so only LambdaNS is new here.
                /// </summary>
                public override void Unprepare(bool dropSettings)
                {
                    base.Unprepare(dropSettings);
                    if (dropSettings)
                    {
                        M = DefaultM;
                        LambdaNS = DefaultLambdaNS;
                    }
                }
            }
            #endregion


            #region IDW

            /// <summary>
            /// Inverse distance weighting over all input columns, with the last column of each row
            /// as the single output. SRad and NLayers of -1 mean automatic values chosen in
            /// Prepare.
            /// </summary>
            public class IDW : Algorithm
            {
                public const double DefaultSRad = 5;
                public const int DefaultNLayers = 16;

                alglib.idwmodel _model = null;

                /// <summary>
                /// Per-thread evaluation buffers keyed by managed thread id. They are tied to the
                /// model they were created from, so Prepare and Unprepare clear them through
                /// CalcInit.
                /// </summary>
                [NonSerialized]
                ConcurrentDictionary<int, alglib.idwcalcbuffer> CalcThreadBuffers =
                    new ConcurrentDictionary<int, alglib.idwcalcbuffer>();

                /// <summary>
                /// Negative SRad and NLayers below 1 mean automatic. Prepare then uses 5 and 16,
                /// and SaveAlgorithm counts either form as Auto.
                /// </summary>
                public double SRad = -1;
                public int NLayers = -1;

                public override Algorithm CreateCopy()
                {
                    var p = new IDW();
                    p.CoefDeterm = CoefDeterm;
                    p.NLayers = NLayers;
                    p.SRad = SRad;
                    // The copy gets its own model copy and, through the field initializer, an
                    // empty buffer dictionary, so it never shares buffers with the original.
                    p._model = _model != null ? (alglib.idwmodel)_model.make_copy() : null;
                    p._checked = _checked;
                    return p;
                }

                public override bool Prepared
                { get { return _model != null; } }

                /// <summary>
                /// Builds an IDW model with nx inputs and one output from the full data matrix. It
                /// uses the MSTAB variant with radius SRad (5 when negative) and NLayers layers (16
                /// when below 1). The old buffers are cleared because they belong to the previous
                /// model. The method returns true unless alglib throws.
                /// </summary>
                public override bool Prepare(List<double[]> dataXsY)
                {
                    int n, nx;
                    var m = Algorithms.AlgorithmHelper.PrepareDataXY(dataXsY, out n, out nx);
                    idwbuilder builder;
                    idwbuildercreate(nx, 1, out builder);
                    idwbuildersetpoints(builder, m);
                    idwbuildersetalgomstab(builder, SRad < 0 ? 5 : SRad);
                    idwbuildersetnlayers(builder, NLayers < 1 ? DefaultNLayers : NLayers);
                    idwreport rep;
                    idwfit(builder, out _model, out rep);
                    CalcInit();
                    return true;
                }

                public override void Unprepare(bool dropSettings)
                {
                    _model = null;
                    CalcInit();
                    if (dropSettings)
                    {
                        SRad = -1;
                        NLayers = -1;
                    }
                }

                public void CalcInit()
                {
                    CalcThreadBuffers.Clear();
                }

                /// <summary>
                /// The buffer for the calling thread is looked up or created under the instance
                /// lock, and evaluation runs outside the lock, so several threads can evaluate at
                /// once, each with its own buffer. The key is known to be absent inside the same
                /// lock, so the throwing update delegate below is never invoked. Only the first
                /// output value is returned.
                /// </summary>
                public override double Calculate(double[] xVals)
                {
                    alglib.idwcalcbuffer buf;
                    lock (this)
                    {
                        int tid = Thread.CurrentThread.ManagedThreadId;
                        if (!CalcThreadBuffers.ContainsKey(tid))
                        {
                            idwcreatecalcbuffer(_model, out buf);
                            CalcThreadBuffers.AddOrUpdate(tid, buf, (key, existingVal) =>
                            {
                                throw new System.ArgumentException("CalcThreadBuffers.AddOrUpdate error: key already exists.");
                            });
                        }
                        else
                            buf = CalcThreadBuffers[tid];
                    }
                    double[] v = new double[1];
                    idwtscalcbuf(_model, buf, xVals, ref v);
                    return v[0];
                }

                /// <summary>
                /// Uses alglib's own string serialization encoded as UTF-8, not the
                /// BinaryFormatter, so the type binder plays no part for IDW. An unprepared model
                /// yields an empty array.
                /// </summary>
                public override byte[] Serialize()
                {
                    if (_model == null)
                        return new byte[0];

                    string str;
                    idwserialize(_model, out str);
                    return System.Text.Encoding.UTF8.GetBytes(str);
                }

                public override void Deserialize(byte[] data)
                {
                    idwunserialize(System.Text.Encoding.UTF8.GetString(data), out _model);
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_IDW_Name; } }
            }
            #endregion

            #region Noise

            /// <summary>
            /// Keeps only a mode and the NQ and NW settings so that they survive a save and load
            /// round trip. It is never prepared, Prepare returns false, and Calculate returns NaN;
            /// LoadAlgorithm unchecks every instance it reads.
            /// </summary>
            public class NoiseBase : Algorithm
            {
                public enum Modes { Linear, Quadratic, }
                public Modes Mode = Modes.Linear;

                public int NQ = -1;
                public int NW = -1;

                public override bool Prepared
                { get { return false; } }

                public override bool Prepare(List<double[]> dataXsY) 
                { return false; }

                /// <summary>
                /// Resets NQ and NW to -1 only when dropSettings is true; there is no fitted state
                /// to drop.
                /// </summary>
                public override void Unprepare(bool dropSettings)
                {
                    if (dropSettings)
                    {
                        NQ = -1;
                        NW = -1;
                    }
                }

                public override double Calculate(double[] xVals)
                { return double.NaN; }

                public override byte[] Serialize()
                { return new byte[0]; }

                public override void Deserialize(byte[] data)
                { }
            }


            public class NoiseLinear : NoiseBase
            {
                public NoiseLinear()
                {
                    Mode = Modes.Linear;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_LinearNoise_Name; } }
            }


            public class NoiseQuadratic : NoiseBase
            {
                public NoiseQuadratic()
                {
                    Mode = Modes.Quadratic;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_QuadraticNoise_Name; } }
            }
            #endregion


            #region Shepard

            /// <summary>
            /// Mirrors NoiseBase: it stores mode, NQ and NW for the file, is never prepared, and
            /// returns NaN from Calculate. LoadAlgorithm also unchecks every Shepard instance it
            /// reads.
            /// </summary>
            public class ShepardBase : Algorithm
            {
                public enum Modes { Linear, Quadratic }
                public Modes Mode = Modes.Linear;

                public int NQ = -1;
                public int NW = -1;

                public override bool Prepared
                { get { return false; } }

                public override bool Prepare(List<double[]> dataXsY)
                { return false; }

                public override void Unprepare(bool dropSettings)
                {
                    if (dropSettings)
                    {
                        NQ = -1;
                        NW = -1;
                    }
                }

                public override double Calculate(double[] xVals)
                { return double.NaN; }

                public override byte[] Serialize()
                { return new byte[0]; }

                public override void Deserialize(byte[] data)
                { }
            }


            public class ShepardLinear : ShepardBase
            {
                public ShepardLinear()
                {
                    Mode = Modes.Linear;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_LinearShepard_Name; } }
            }


            public class ShepardQuadratic : ShepardBase
            {
                public ShepardQuadratic()
                {
                    Mode = Modes.Quadratic;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_QuadraticShepard_Name; } }
            }

            #endregion


            #region RBF

            /// <summary>
            /// Base for radial basis function models that can have several inputs and several
            /// outputs. Subclasses choose the RBF algorithm through SetAlgorithm. Evaluation uses
            /// per-thread buffers in the same way as IDW.
            /// </summary>
            public class RbfBase : Algorithm
            {
                [NonSerialized]
                ConcurrentDictionary<int, alglib.rbfcalcbuffer> CalcThreadBuffers =
                    new ConcurrentDictionary<int, alglib.rbfcalcbuffer>();

                protected rbfmodel _model = null;

                /// <summary>
                /// When set, both public Prepare overloads return false without touching the
                /// current model. This keeps a fitted or loaded model in place when Prepare(force)
                /// runs over all algorithms.
                /// </summary>
                private bool _preparingLocked = false;

                /// <summary>
                /// Hook that configures the algorithm on a freshly created model. Returning false
                /// makes Prepare drop the model and report failure; the base throws, so RbfBase
                /// itself cannot prepare.
                /// </summary>
                protected virtual bool SetAlgorithm(rbfmodel model)
                { throw new NotSupportedException(); }

                /// <summary>
                /// Строит аппроксимацию в соответствии с РБФ 
                /// по многомерному датасету
                /// </summary>
                protected bool Prepare(List<double[]> data, int ny, double[] s, out rbfmodel model)
                {
                    // Callers pass the _model field as the out argument, so every write to model
                    // lands in that field at once. This line clears the field before anything is
                    // built, and the evaluation buffers are cleared with it.
                    model = null;
                    CalcInit();
                    int n;
                    int nx;
                    double[,] m = Algorithms.AlgorithmHelper.PrepareDataXY(data, ny, out n, out nx);
                    rbfreport rep;
                    try
                    {
                        rbfcreate(nx, ny, out model);
                        // Scales are used only when a non-empty array is given. Otherwise the
                        // points are set without scaling, as RbfBase's own Prepare always does by
                        // passing null.
                        if (s != null && s.Length > 0) 
                            rbfsetpointsandscales(model, m, s);
                        else 
                            rbfsetpoints(model, m);
                        if (!SetAlgorithm(model)) {
                            model = null;
                            return false;
                        }
                        rbfbuildmodel(model, out rep);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                        return false;
                    }
                    // Success requires termination type 1 from rbfbuildmodel. Any other value
                    // returns false while the built model stays in the out argument, so Prepared
                    // can be true even when this returns false.
                    return 1 == rep.terminationtype;
                }

                public bool PreparingLocked { get { return _preparingLocked; } set { _preparingLocked = value; } }

                public void CalcInit()
                {
                    CalcThreadBuffers.Clear();
                }

                public override bool Prepared
                { get { return _model != null; } }

                public override bool Prepare(List<double[]> dataXsY)
                {
                    return Prepare(dataXsY, 1);
                }

                public override bool Prepare(List<double[]> dataXsYs, int ny)
                {
                    if (PreparingLocked)
                        return false;
                    return Prepare(dataXsYs, ny, null, out _model);
                }

                public override void Unprepare(bool dropSettings)
                {
                    _model = null;
                    CalcInit();
                }
                /// <summary>
                /// Single-output evaluation takes element 0 of the vector result.
                /// </summary>
                public override double Calculate(double[] xVals)
                { return CalculateVector(xVals)[0]; }
                /// <summary>
                /// Gets or creates the calling thread's buffer under the lock in the same way as
                /// IDW.Calculate, then evaluates outside the lock.
                /// </summary>
                public override double[] CalculateVector(double[] xVals)
                {
                    alglib.rbfcalcbuffer buf;
                    lock (this)
                    {
                        int tid = Thread.CurrentThread.ManagedThreadId;
                        if (!CalcThreadBuffers.ContainsKey(tid))
                        {
                            rbfcreatecalcbuffer(_model, out buf);
                            CalcThreadBuffers.AddOrUpdate(tid, buf, (key, existingVal) =>
                            {
                                throw new System.ArgumentException("CalcThreadBuffers.AddOrUpdate error: key already exists.");
                            });
                        }
                        else
                            buf = CalcThreadBuffers[tid];
                    }
                    // The one-element array is passed by ref so the library can size it to the
                    // model's output count. Vector mode then reads elements beyond 0 through the
                    // static Calculate. Exceptions are rethrown as alglibexception, so the null
                    // return is never reached.
                    double[] yVals = new double[1];
                    try
                    {
                        rbftscalcbuf(_model, buf, xVals, ref yVals);
                    }
                    catch (Exception ex)
                    {
                        alglib_ThrowAlglibException(ex);
                        return null;
                    }
                    return yVals;
                }

                /// <summary>
                /// Stored through alglib's string serialization as UTF-8, bypassing the
                /// BinaryFormatter and its binder. An unprepared model writes an empty array.
                /// </summary>
                public override byte[] Serialize()
                {
                    if (_model == null)
                        return new byte[0];

                    string str;
                    rbfserialize(_model, out str);
                    return System.Text.Encoding.UTF8.GetBytes(str);
                }

                public override void Deserialize(byte[] data)
                {
                    rbfunserialize(System.Text.Encoding.UTF8.GetString(data), out _model);
                }
            }

            /// <summary>
            /// Configurable RBF with four modes. Linear, Constant and Zero accept only one output
            /// column. Vector mode fits all output columns at once, and Prepare shares that single
            /// instance across groups.
            /// </summary>
            public class Rbf : RbfBase
            {
                public enum Modes { Linear, Constant, Zero, Vector, }
                public Modes Mode = Modes.Linear;

                /// <summary>
                /// An RBase of 0 means "choose for me". SetAlgorithm replaces it, and any value
                /// below MinimumRBase, with DefaultRBase 3 when the model is built.
                /// </summary>
                public const double NeedRecommendedRBase = 0;
                public const double DefaultRBase = 3;
                public const double MinimumRBase = 1;
                public const int DefaultNLayers = 5;
                public const double DefaultLambdaNS = 0;
                public const double DefaultK = 2.5;

                public double RBase = NeedRecommendedRBase;
                public int NLayers = DefaultNLayers;
                public double LambdaNS = DefaultLambdaNS;
                /// <summary>
                /// When true, each input column gets a scale, recomputed by Prepare as needed and
                /// passed to the library. SaveAlgorithm treats UseS false as one condition for
                /// Auto.
                /// </summary>
                public bool UseS = true;
                public double K = DefaultK;
                public double[] Scales = null;
                /// <summary>
                /// Floor that CorrectS substitutes for non-positive scales.
                /// </summary>
                public const double SMin = 1E-06;

                public Rbf()
                { }

                public Rbf(Modes mode) : this()
                {
                    Mode = mode;
                }

                /// <summary>
                /// Replaces every scale at or below zero with SMin. Example: [0.5, 0, -2] becomes
                /// [0.5, 1E-06, 1E-06]. LoadAlgorithm calls it right after reading the S attribute.
                /// </summary>
                public void CorrectS()
                {
                    if (Scales != null)
                    {
                        for (int i=0; i<Scales.Length; i++) 
                            if (Scales[i] <= 0) 
                                Scales[i] = SMin;
                    }
                }

                /// <summary>
                /// Takes the largest limit.Max, with the search starting at 0 so negative maxima
                /// are ignored, and multiplies it by DefaultRBase 3. A zero maximum or a product
                /// below 1 gives 3. When round is set, results of 10 or more are rounded to the
                /// nearest integer. Examples: max 2.5 gives 7.5 unrounded; max 4.2 gives 12.6,
                /// which becomes 13; max 0.2 gives 0.6, which falls back to 3.
                /// </summary>
                public static double RecommendRBase(List<lornetroFrequencyDiagram.Limit> limits, bool round = true)
                {
                    double absMax = 0;
                    foreach (var limit in limits)
                        if (absMax < limit.Max)
                            absMax = limit.Max;
                    double d = absMax != 0 ? absMax * DefaultRBase : DefaultRBase;
                    if (d < MinimumRBase)
                        d = DefaultRBase;
                    if (round && 10 <= d)
                        return System.Math.Round(d);
                    return d;
                }

                public static double RecommendRBase(int paramCount, List<double[]> values)
                {
                    // Obtains per-parameter limits from the raw rows with
                    // lornetroFrequencyDiagram.CalcLimits and applies the same rule, with rounding
                    // on.
                    return RecommendRBase(
                        lornetroFrequencyDiagram.CalcLimits(paramCount, lornetroFrequencyDiagram.SourceTypes.Steps, values, true, true)
                    );
                }

                /// <summary>
                /// Linear and Vector modes use the hierarchical algorithm. RBase is corrected in
                /// the field itself first: 0 or any value below 1 becomes 3. After a build the
                /// field therefore holds 3 rather than 0, and SaveAlgorithm then writes Auto as
                /// false. Constant and Zero set only the polynomial term.
                /// </summary>
                protected override bool SetAlgorithm(rbfmodel model)
                {
                    switch (Mode)
                    {
                        case Modes.Linear:
                        case Modes.Vector:
                            if (RBase == 0)
                                RBase = DefaultRBase;
                            else if (RBase < Rbf.MinimumRBase)
                                RBase = Rbf.DefaultRBase;
                            rbfsetalgohierarchical(model, RBase, NLayers, LambdaNS);
                            break;
                        case Modes.Constant:
                            rbfsetconstterm(model);
                            break;
                        case Modes.Zero:
                            rbfsetzeroterm(model);
                            break;
                        default:
                            return false;
                    }
                    return true;
                }

                /// <summary>
                /// Enforces one output column for Linear, Constant and Zero, returning false
                /// otherwise; Vector accepts any ny. Unknown modes return false before any model is
                /// created.
                /// </summary>
                bool Prepare(Modes mode, List<double[]> data, int ny, double[] s, out rbfmodel model)
                {
                    model = null;
                    switch (mode)
                    {
                        case Modes.Linear:
                        case Modes.Constant:
                        case Modes.Zero:
                            if (1 != ny)
                                return false;
                            break;
                        case Modes.Vector:
                            break;
                        default:
                            return false;
                    }
                    return Prepare(data, ny, s, out model);
                }

                /// <summary>
                /// Copies every setting, a separate Scales array and a copy of the model. The copy
                /// starts with empty evaluation buffers of its own.
                /// </summary>
                public override Algorithm CreateCopy()
                {
                    var p = new Rbf();
                    p.CoefDeterm = CoefDeterm;
                    p.K = K;
                    p.LambdaNS = LambdaNS;
                    p.Mode = Mode;
                    p.NLayers = NLayers;
                    p.PreparingLocked = PreparingLocked;
                    p.RBase = RBase;
                    p.UseS = UseS;
                    p.Scales = Scales != null ? Scales.ToArray() : null;
                    p._model = _model != null ? (alglib.rbfmodel)_model.make_copy() : null;
                    p._checked = _checked;
                    return p;
                }

                /// <summary>
                /// When UseS is on, the scales are rebuilt with Utils.ReInitS if they are missing,
                /// have the wrong length for nx = row length - ny, or are all exactly 1. Example:
                /// with nx 3, [1,1,1] is rebuilt and [1,2,1] is kept. The loop keeps reinit true
                /// only while every element equals 1.
                /// </summary>
                public override bool Prepare(List<double[]> dataXsYs, int ny)
                {
                    if (PreparingLocked)
                        return false;
                    if (UseS)
                    {
                        var nx = dataXsYs[0].Length - ny;
                        var reinit = null == Scales || !(Scales.Length == nx);
                        if (!reinit)
                        {
                            reinit = true;
                            for (int i = 0; i < Scales.Length && reinit; i++)
                                reinit = 1 == Scales[i];
                        }
                        if (reinit)
                            Scales = Utils.ReInitS(dataXsYs, nx, RBase, K);
                    }
                    return Prepare(Mode, dataXsYs, ny, UseS ? Scales : null, out _model);
                }

                /// <summary>
                /// Always discards Scales, so the next Prepare with UseS computes them again.
                /// dropSettings also restores RBase, NLayers and LambdaNS to their defaults before
                /// the base drops the model and buffers.
                /// </summary>
                public override void Unprepare(bool dropSettings)
                {
                    Scales = null;
                    if (dropSettings)
                    {
                        RBase = NeedRecommendedRBase;
                        NLayers = DefaultNLayers;
                        LambdaNS = DefaultLambdaNS;
                    }
                    base.Unprepare(dropSettings);
                }

                /// <summary>
                /// The display name, and thus the dictionary key, depends on Mode. Values outside
                /// the enum give "ERROR".
                /// </summary>
                public override string Name
                { get { switch (Mode) {
                        case Modes.Zero:        return MuiConst.nmMUISupport.Approximator.Algorithm_RbfZero_Name;
                        case Modes.Constant:    return MuiConst.nmMUISupport.Approximator.Algorithm_RbfConstant_Name;
                        case Modes.Linear:      return MuiConst.nmMUISupport.Approximator.Algorithm_RbfLinear_Name;
                        case Modes.Vector:      return MuiConst.nmMUISupport.Approximator.Algorithm_RbfVector_Name;
                        default:                return "ERROR";
                    } } }
            }

            /// <summary>
            /// Thin plate spline RBF with no settings. CreateCopy carries only the model and the
            /// checked flag; CoefDeterm and PreparingLocked start at their defaults in the copy.
            /// </summary>
            public class RbfPlateSpline : RbfBase
            {
                public RbfPlateSpline()
                {
                }
                protected override bool SetAlgorithm(rbfmodel model)
                {
                    rbfsetalgothinplatespline(model);
                    return true;
                }

                public override Algorithm CreateCopy()
                {
                    var p = new RbfPlateSpline();
                    p._model = _model != null ? (alglib.rbfmodel)_model.make_copy() : null;
                    p._checked = _checked;
                    return p;
                }

                public static string AlgName = MuiConst.nmMUISupport.Approximator.Algorithm_RbfPlateSpline_Name;

                public override string Name
                { get { return AlgName; } }
            }

            /// <summary>
            /// Biharmonic RBF; it has no settings and copies only the model and the checked flag.
            /// </summary>
            public class RbfHarmonic : RbfBase
            {
                public RbfHarmonic()
                {
                }

                protected override bool SetAlgorithm(rbfmodel model)
                {
                    rbfsetalgobiharmonic(model);
                    return true;
                }

                public override Algorithm CreateCopy()
                {
                    var p = new RbfHarmonic();
                    p._model = _model != null ? (alglib.rbfmodel)_model.make_copy() : null;
                    p._checked = _checked;
                    return p;
                }

                public static string AlgName = MuiConst.nmMUISupport.Approximator.Algorithm_RbfHarmonic_Name;

                public override string Name
                { get { return AlgName; } }
            }

            /// <summary>
            /// Multiquadric RBF with automatic shape parameter; it is copied the same way as the
            /// other fixed-algorithm RBFs.
            /// </summary>
            public class RbfQuadraticAuto : RbfBase
            {
                public RbfQuadraticAuto()
                {
                }
                protected override bool SetAlgorithm(rbfmodel model)
                {
                    rbfsetalgomultiquadricauto(model);
                    return true;
                }
                public override Algorithm CreateCopy()
                {
                    var p = new RbfQuadraticAuto();
                    p._model = _model != null ? (alglib.rbfmodel)_model.make_copy() : null;
                    p._checked = _checked;
                    return p;
                }

                public static string AlgName = MuiConst.nmMUISupport.Approximator.Algorithm_RbfQuadraticAuto_Name;

                public override string Name
                { get { return AlgName; } }
            }
            #endregion


            #region LeastSquares

            /// <summary>
            /// Least-squares family. SaveAlgorithm has no branch for these types and throws for
            /// them, and LoadAlgorithm never creates them.
            /// </summary>
            public class LeastSquaresBase : Algorithm
            {
                public enum Modes { Linear, Nonlinear, }
                public Modes Mode = Modes.Linear;

                public LeastSquaresBase() { }
            }

            public class LeastSquaresLinear : LeastSquaresBase
            {
                public LeastSquaresLinear() 
                { 
                    Mode = Modes.Linear; 
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_LeastSquaresLinear_Name; } }
                /// <summary>
                /// Fits the last column as a linear combination of the input columns. The result is
                /// true when the report's average error is a number.
                /// </summary>
                public override bool Prepare(List<double[]> dataXsY)
                {
                    var m = Algorithms.AlgorithmHelper.PrepareDataX(dataXsY);
                    double[] c;
                    int info;
                    lsfitreport rep;
                    lsfitlinear(Algorithms.AlgorithmHelper.PrepareDataY(dataXsY), m, out info, out c, out rep);
                    return !double.IsNaN(rep.avgerror);
                }
            }

            /// <summary>
            /// Нелинейный метод наименьших квадратов 
            /// для поиска коэффициентов степенной зависимости вида
            /// y = c0 / ((1 + c1*c2*x)^(1/c3))
            /// </summary>
            public class LeastSquaresNonlinear : LeastSquaresBase
            {
                protected alglib.lsfitstate _interpolant;

                public override void Unprepare(bool dropSettings)
                {
                    _interpolant = null;
                }

                public LeastSquaresNonlinear()
                {
                    Mode = Modes.Linear;
                }

                public override string Name
                { get { return MuiConst.nmMUISupport.Approximator.Algorithm_LeastSquaresNonlinear_Name; } }

                #region PrepareLsfit

                static void function(double[] coeff, double[] x, ref double func, object obj)
                {
                    func = coeff[0] / Math.Pow(1 + coeff[1] * coeff[2] * x[0], 1 / coeff[3]);
                }

                static bool Prepare(List<double[]> dataXsY, double[] c, double diffstep, out alglib.lsfitstate state)
                {
                    var x = new double[,]
                        {
                            {-1},{-0.8},{-0.6},{-0.4},{-0.2},
                            {0.0},{0.2},{0.4},{0.6},{0.8},{1.0}
                        };
                    var y = new double[]
                    {
                        0.2200,0.3800,0.5800,0.7900,0.9400,1,0.9400,0.7900,0.5800,0.3800,0.2200
                    };
                    c = new double[]
                    {
                        0.2200,0.3800,0.5800,0.7900,0.9400,1,0.9400,0.7900,0.5800,0.3800,0.2200
                    };
                    diffstep = 0.0001;
                    lsfitcreatef(x, y, c, diffstep, out state);
                    var func = new ndimensional_pfunc(function);
                    lsfitfit(state, func, null, null);
                    return true;
                }

                public override bool Prepare(List<double[]> dataXsY)
                {
                    var m = Algorithms.AlgorithmHelper.PrepareDataY(dataXsY);
                    return Prepare(dataXsY, m, 0.000001, out _interpolant);
                }

                public static double Calculate(alglib.lsfitstate lsfitstate, double[] xVals)
                {
                    return lsfitstate.g[0];
                }

                public override double Calculate(double[] xVals)
                {
                    return Calculate(_interpolant, xVals);
                }
                #endregion
            }
            #endregion
        }


        /// <summary>
        /// Written to Root on save and overwritten by Load. Load uses it for legacy handling: below
        /// 3 it also becomes the file format, up to 6 "lagrange" is read as polynomial, and from 6
        /// the polynomial Mode attribute is read.
        /// </summary>
        public int Version = 28;
        /// <summary>
        /// Selects the XML layout. Formats 1 and 3 write checked groups flat under Root with
        /// parameter names, and format 1 adds Data. Format 3 omits algorithm payloads, saves only
        /// the first checked group and reads data from a sibling CSV. Format 2 writes every group
        /// in its own Algorithms node with Checked and CoefDeterm. Load returns no algorithms for
        /// format 0.
        /// </summary>
        public int FileFormat = 0;
        /// <summary>
        /// Reset to 0 at the start of each Save(XmlDocument); nothing in this class assigns any
        /// other value.
        /// </summary>
        public int LastErrorCode;

        public List<double[]> Data = new List<double[]>();
        public List<string> Params = new List<string>();
        public const int VersionCurrent = 28;

        /// <summary>
        /// One group per output column, in the same order as the trailing Data columns.
        /// </summary>
        public List<Algorithms> AlgorithmList = new List<Algorithms>();

        #region Executable app approximation model and file names
        /// <summary>
        /// Used both as the temporary file name for the model XML and as the embedded resource name
        /// in the generated executable; the template's resource placeholder receives the same name.
        /// </summary>
        public const string AmdlResourceName = "Resource_447BF64C1164479794770362F6569A8A.amdl";
        #endregion

        #region File path and file names
        public static readonly string LogFileNameDefault = "log.dat";
        public static readonly string InFileNameDefault = "in.dat";
        public static readonly string OutFileNameDefault = "out.dat";

        /// <summary>
        /// File names resolved under WorkDir by the path properties. SaveExe ignores these instance
        /// values and builds its names from the static defaults, prefixed with the executable's
        /// name.
        /// </summary>
        public string LogFileName = LogFileNameDefault;
        public string InFileName = InFileNameDefault;
        public string OutFileName = OutFileNameDefault;

        /// <summary>
        /// Pause between attempts when WriteFile cannot open its target.
        /// </summary>
        public static int WriteFileWaitingMs = 500;
        #endregion
        private string _workDir = null;

        /// <summary>
        /// Maps id strings to shared algorithm instances, so that one Vector RBF is written once
        /// and referenced elsewhere, and resolved back to one object on load. Save and Load both
        /// clear it at start and end, so ids never carry over between documents.
        /// </summary>
        private Dictionary<string, object> _references = new Dictionary<string, object>();

        /// <summary>
        /// Polls the input file every 100 ms in Model mode. The handler stops it while working and
        /// restarts it afterwards, so ticks never overlap.
        /// </summary>
        private System.Timers.Timer _timerModel = new System.Timers.Timer();
        public Modes Mode;
        /// <summary>
        /// Guards _closed and the timer's start and stop across Start, Stop and the Elapsed
        /// handler, which System.Timers.Timer raises on thread-pool threads.
        /// </summary>
        private object _lockObject_Closed = new object();
        private bool _closed = false;
        /// <summary>
        /// Last write time of the input file that was processed successfully. Starting at the
        /// minimum date means the first existing input file is processed.
        /// </summary>
        private DateTime _lastWriteTime = new DateTime(0);

        private ulong _callNumber = 0;

        private bool _singleCallMode = false;

        #region public wrappers for alglib functions

        /// <summary>
        /// Ensures callers only ever see alglibexception. Any other exception is replaced by one
        /// carrying just its message, which drops its type and stack. The method always throws.
        /// </summary>
        public static void alglib_ThrowAlglibException(Exception exc)
        {
            if (!(exc is alglib.alglibexception))
                exc = new alglib.alglibexception(exc.Message);
            throw exc;
        }
 
        #endregion
        /// <summary>
        /// Display names and message templates. The fields are static and writable, so they can be
        /// replaced at run time. Algorithm names become Algorithms dictionary keys at insertion, so
        /// a replacement affects only algorithms added afterwards.
        /// </summary>
        public class MuiConst
        {
            public class nmMUISupport
            {
                public class Approximator
                {
                    public static string Algorithm_UserDefined_Name = "User Defined (UD)";
                    public static string Algorithm_Polynomial_Name = "Polynomial Interpolation (PI)";
                    public static string Algorithm_PolynomialFit_Name = "Polynomial Fitting (PF)";
                    public static string Algorithm_Rational_Name = "Rational Interpolation (RI)";
                    public static string Algorithm_RationalFit_Name = "Rational Fitting (RF)";
                    public static string Algorithm_LinearSpline_Name = "Linear Spline (SLI)";
                    public static string Algorithm_CubicSpline_Name = "Cubic Spline (SCI)";
                    public static string Algorithm_CatmullRomSpline = "Catmull-Rom Spline (SCRI)";
                    public static string Algorithm_AkimaSpline_Name = "Akima Spline (SAI)";
                    public static string Algorithm_CubicSplineFit_Name = "Cubic Spline Fitting (SCF)";
                    public static string Algorithm_HermiteSplineFit_Name = "Hermite Spline Fitting (SHF)";
                    public static string Algorithm_PenalizedSplineFit_Name = "Penalized Spline Fitting (SPF)";
                    public static string Algorithm_IDW_Name = "IDW";
                    public static string Algorithm_LinearNoise_Name = "IDW for noise, simple (IDWN-S)";
                    public static string Algorithm_QuadraticNoise_Name = "IDW for noise (IDWN)";
                    public static string Algorithm_LinearShepard_Name = "Shepard, simple (SH-S)";
                    public static string Algorithm_QuadraticShepard_Name = "Shepard (SH)";
                    public static string Algorithm_LeastSquaresLinear_Name = "Linear Least Square";
                    public static string Algorithm_LeastSquaresNonlinear_Name = "Nonlinear Least Square";
                    public static string Algorithm_RbfLinear_Name = "RBF, Linear Model (RBF-L)";
                    public static string Algorithm_RbfConstant_Name = "RBF, Constant Model (RBF-C)";
                    public static string Algorithm_RbfZero_Name = "RBF, Zero Model  (RBF-Z)";
                    public static string Algorithm_RbfVector_Name = "RBF";
                    public static string Algorithm_RbfPlateSpline_Name = "RBF Plate Spline";
                    public static string Algorithm_RbfHarmonic_Name = "RBF Harmonic";
                    public static string Algorithm_RbfQuadraticAuto_Name = "RBF Auto Quadratic";


                    public static string SelteRexModel_LoadXml_RootNodeNotFound_Err_Msg = "Wrong format! The 'Root' node was not found.";
                    public static string SelteRexModel_LoadXml_NameAttributeNotFound_Err_Msg = "Wrong format! 'Name' attribute is invalid or missed for 'Algorithm' node: '{0}'.";
                    public static string SelteRexModel_LoadXml_UnknownSplineName_Err_Msg = "Wrong format! Unknown spline algorithm mode or missing 'Mode' attribute: '{0}'.";
                    public static string SelteRexModel_LoadXml_UnknownShepardName_Err_Msg = "Unknown Shepard algorithm mode or missing 'Mode' attribute: '{0}'.";
                    public static string SelteRexModel_LoadXml_UnknowNoiseName_Err_Msg = "Unknown Noise algorithm mode or missing 'Mode' attribute: '{0}'.";
                    public static string SelteRexModel_LoadXml_UnknownPolynomialName_Err_Msg = "Unknown Polynomial algorithm grid type or missing 'Mode' attribute: '{0}'.";
                    public static string SelteRexModel_LoadXml_UnknowAlgName_Err_Msg = "Unsupported or unknown algorithm: '{0}'.";
                    public static string SelteRexModel_LoadXml_Data_ParametersMismatch_Err_Msg = "'Data' node has the invalid data: the number of parameters in different lines does not match.\r\nLine: {0}";
                    public static string SelteRexModel_LoadXml_Data_ParameterNotNumeric_Err_Msg = "'Data' node has the invalid data: value is not converted to numeric.\r\nLine: {0}\r\nValue: {1}";
                    public static string SelteRexModel_LoadXml_Algorithms_Err_Msg = "Algorithms not found.";

                    public static string Log_Msg_Err_DataIsEmpty = "Error! Data is empty (model is not initialized).";
                    public static string Log_Msg_Err_CannotReadInFile = "Error! An error occurred while trying to read the input file. The file may be locked:\r\n{0}";
                    public static string Log_Msg_Err_CannotConvertValue = "Error! Cannot convert loaded input parameter value to numeric: '{0}'";
                    public static string Log_Msg_Err_NoAlgorithms = "Error! Algorithms list is empty (model is not initialized).";
                    public static string Log_Msg_Err_ParamsMismatch = "Error! The number of parameters in the input file ({0}) " +
                        "and in the model data ({1}) does not match.";
                    public static string Log_Msg_Err_ApproximationFailed = "Error! Approximation process failed:\r\n{0}";
                    public static string Log_Msg_Success = "Success.";


                    public static string InFileParamValuesRange = "range";
                }
            }
        }

        public SelteRexModel()
        {
            // Wires the polling handler and sets the 100 ms interval. The timer stays stopped
            // until Start runs in Model mode.
            _timerModel.Elapsed += new ElapsedEventHandler(_timerModel_Elapsed);
            _timerModel.Interval = 100;
        }

        /// <summary>
        /// The base refuses to encode. SaveAlgorithmData calls Encode for every non-empty payload,
        /// so saving a prepared interpolant-based algorithm needs an override of this method.
        /// </summary>
        public virtual byte[] Encode(byte[] arr)
        { throw new Exception("Encode must be overrided!"); }
        /// <summary>
        /// Drops the first four bytes and XORs every remaining byte with one fixed key byte. Six
        /// input bytes give two output bytes. An input shorter than four bytes makes RemoveRange
        /// throw ArgumentException.
        /// </summary>
        public virtual byte[] Decode(byte[] arr)
        {
            var lst = new List<byte>(arr);
            lst.RemoveRange(0, 4);
            var key = Convert.ToByte(15);
            for (int i = 0; i < lst.Count; i++)
                lst[i] = (byte)(lst[i] ^ key);
            return lst.ToArray();
        }

        #region subs for save


        /// <summary>
        /// Сохраняет алгоритм
        /// </summary>
        private void SaveAlgorithmData(XmlNode xmlNodeAlgorithm, Algorithms.Algorithm algBase)
        {
            // Non-empty payloads are GZip-packed and then passed through Encode. Empty payloads
            // are stored as they are, which keeps the base Encode from being reached for
            // UserDefined, Noise, Shepard and unprepared algorithms. LoadAlgorithm reverses these
            // steps in the opposite order: decode, then unpack.
            var data = algBase.Serialize();
            if (data != null && data.Length > 0)
                data = Encode(Utils.Compressor.Pack(data, Utils.Compressor.Type.GZip));
            if (data == null)
                throw new Exception("Serialize error. Maybe license problem.");
            xmlNodeAlgorithm.AppendNode("Data", Utils.ByteArrayToString(data));
        }

        private void SaveAlgorithm(XmlNode xmlNodeRoot, Algorithms.Algorithm algBase)
        {
            // Writes one Algorithm element. The optional id or ref comes first, then Data unless
            // in format 3, then format-2 flags, then type-specific attributes. The type checks are
            // ordered, and any type not listed, such as the least-squares classes, ends in an
            // exception.
            var xmlNodeAlgorithm = xmlNodeRoot.AppendNode("Algorithm");

            // In format 1 a Vector RBF may be shared by several groups. The first time it is seen
            // it gets a fresh id and full contents; later occurrences get only a ref attribute
            // pointing to that id and nothing else. FirstOrDefault compares by reference, and its
            // default pair has a null key, which signals the first sighting.
            if (1 == FileFormat && algBase is Algorithms.Rbf && ((Algorithms.Rbf)algBase).Mode == Algorithms.Rbf.Modes.Vector)
            {
                var refId = _references.FirstOrDefault(pair => pair.Value == algBase).Key;
                if (refId != null)
                {
                    xmlNodeAlgorithm.AppendAttribute("ref", refId);
                    return;
                }
                else
                {
                    refId = "ref_" + Guid.NewGuid().ToString("N");
                    _references.Add(refId, algBase);
                    xmlNodeAlgorithm.AppendAttribute("id", refId);
                }
            }

            // Format 3 writes settings only, so its algorithms load unprepared and must be fitted
            // from the CSV data.
            if (3 != FileFormat)
                SaveAlgorithmData(xmlNodeAlgorithm, algBase);

            // Only format 2 keeps per-algorithm checked state and CoefDeterm; the other formats
            // rebuild or force the checked state on load.
            if (2 == FileFormat)
            {
                xmlNodeAlgorithm.AppendAttribute("Checked", algBase.Checked ? "true" : "false");
                if (!double.IsNaN(algBase.CoefDeterm))
                    xmlNodeAlgorithm.AppendAttribute("CoefDeterm", algBase.CoefDeterm.ToString());
            }

            if (algBase is Algorithms.UserDefined)
            {
                var a = (Algorithms.UserDefined)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "UserDefined");
                xmlNodeAlgorithm.AppendAttribute("Formula", a.Formula);
            }
            else if (algBase is Algorithms.Polynomial)
            {
                var a = (Algorithms.Polynomial)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "Polynomial");
                string mode;
                switch (a.Mode)
                {
                    case Algorithms.Polynomial.Modes.General:
                        mode = "General"; break;
                    case Algorithms.Polynomial.Modes.Equidistant:
                        mode = "Equidistant"; break;
                    case Algorithms.Polynomial.Modes.Chebyshev1:
                        mode = "Chebyshev1"; break;
                    case Algorithms.Polynomial.Modes.Chebyshev2:
                        mode = "Chebyshev2"; break;
                    default:
                        mode = "Linear"; break;
                }
                xmlNodeAlgorithm.AppendAttribute("Mode", mode);
            }
            else if (algBase is Algorithms.PolynomialFit)
            {
                var a = (Algorithms.PolynomialFit)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "PolynomialFit");
                xmlNodeAlgorithm.AppendAttribute("Auto", a.M == Algorithms.PolynomialFit.DefaultM ? "true" : "false");
                xmlNodeAlgorithm.AppendAttribute("M", a.M.ToString());
            }
            else if (algBase is Algorithms.Rational)
            {
                var a = (Algorithms.Rational)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "Rational");
                // Auto is true when D already equals its corrected value for n = Params.Count -
                // AlgorithmList.Count. Example: 5 params and 1 group give n 4, so D 3 is written
                // as Auto while D -1 is not, because CorrectD(-1, 4) is 3. Loading Auto as true
                // sets D back to -1.
                xmlNodeAlgorithm.AppendAttribute("Auto", a.D == Algorithms.Rational.CorrectD(a.D, Params.Count - AlgorithmList.Count) ? "true" : "false");
                xmlNodeAlgorithm.AppendAttribute("D", a.D.ToString());
            }
            else if (algBase is Algorithms.RationalFit)
            {
                var a = (Algorithms.RationalFit)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "RationalFit");
                xmlNodeAlgorithm.AppendAttribute("Auto", a.M == Algorithms.RationalFit.DefaultM ? "true" : "false");
                xmlNodeAlgorithm.AppendAttribute("M", a.M.ToString());

            }
            else if (algBase is Algorithms.SplineBase)
            {
                var a = (Algorithms.SplineBase)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "Spline");
                string mode;
                switch (a.Mode)
                {
                    case Algorithms.SplineBase.Modes.Linear:
                        mode = "Linear"; break;
                    case Algorithms.SplineBase.Modes.Cubic:
                        mode = "Cubic"; break;
                    case Algorithms.SplineBase.Modes.CatmullRom:
                        mode = "CatmullRom"; break;
                    case Algorithms.SplineBase.Modes.Akima:
                        mode = "Akima"; break;
                    case Algorithms.SplineBase.Modes.Fitting:
                        // All fit subclasses share Mode Fitting, so the attribute comes from the
                        // concrete type. A fit type outside these three reaches the Internal error
                        // exception.
                        mode = (algBase is Algorithms.SplineCubicFit ? "CubicFit" :
                               (algBase is Algorithms.SplineHermiteFit ? "HermiteFit" :
                               (algBase is Algorithms.SplinePenalizedFit ? "PenalizedFit" : null)));
                        if (mode == null)
                            throw new Exception("Internal error");
                        break;
                    default:
                        throw new Exception("Internal error");
                }
                xmlNodeAlgorithm.AppendAttribute("Mode", mode);
                if (a.Mode == Algorithms.SplineBase.Modes.Cubic)
                {
                    xmlNodeAlgorithm.AppendAttribute("Monotone", ((Algorithms.SplineCubic)a).Monotone.ToString());
                }
                else if (a.Mode == Algorithms.SplineBase.Modes.Fitting)
                {
                    // Auto means M is at its default and, for the penalized fit, LambdaNS is at
                    // its default too. LoadAlgorithm restores exactly those defaults when it reads
                    // Auto as true.
                    var auto = ((Algorithms.SplineFitBase)a).M == Algorithms.SplineFitBase.DefaultM
                                && (!(a is Algorithms.SplinePenalizedFit)
                                    || ((Algorithms.SplinePenalizedFit)a).LambdaNS == Algorithms.SplinePenalizedFit.DefaultLambdaNS);

                    xmlNodeAlgorithm.AppendAttribute("Auto", auto ? "true" : "false");
                    xmlNodeAlgorithm.AppendAttribute("M", ((Algorithms.SplineFitBase)a).M.ToString());
                    if (a is Algorithms.SplinePenalizedFit)
                    {
                        xmlNodeAlgorithm.AppendAttribute("LambdaNS", ((Algorithms.SplinePenalizedFit)a).LambdaNS.ToString());
                    }
                }
            }
            else if (algBase is Algorithms.ShepardBase)
            {
                var a = (Algorithms.ShepardBase)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "Shepard");
                xmlNodeAlgorithm.AppendAttribute("Mode", a.Mode == Algorithms.ShepardBase.Modes.Linear ? "Linear" : "Quadratic");
                xmlNodeAlgorithm.AppendAttribute("Nq", a.NQ.ToString());
                xmlNodeAlgorithm.AppendAttribute("Nw", a.NW.ToString());
            }
            else if (algBase is Algorithms.NoiseBase)
            {
                var a = (Algorithms.NoiseBase)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "Noise");
                xmlNodeAlgorithm.AppendAttribute("Mode", a.Mode == Algorithms.NoiseBase.Modes.Linear ? "Linear" : "Quadratic");
                xmlNodeAlgorithm.AppendAttribute("Nq", a.NQ.ToString());
                xmlNodeAlgorithm.AppendAttribute("Nw", a.NW.ToString());
            }
            else if (algBase is Algorithms.IDW)
            {
                var a = (Algorithms.IDW)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "IDW");
                // Auto accepts a negative SRad or 5, or, outside format 2, the data-derived radius
                // from IdwSRadDefault(0), combined with NLayers below 1 or equal to 16. Computing
                // that radius calls ReinitS, which needs Data.
                var auto = (a.SRad < 0 || a.SRad == 5 || (2 != FileFormat && a.SRad == IdwSRadDefault(0)))
                            && (a.NLayers < 1 || a.NLayers == 16);
                xmlNodeAlgorithm.AppendAttribute("Auto", auto ? "true" : "false");
                xmlNodeAlgorithm.AppendAttribute("SRad", a.SRad.ToString());
                xmlNodeAlgorithm.AppendAttribute("NLayers", a.NLayers.ToString());
            }
            else if (algBase is Algorithms.Rbf)
            {
                var a = (Algorithms.Rbf)algBase;
                xmlNodeAlgorithm.AppendAttribute("Name", "Rbf");
                string mode;
                switch (a.Mode)
                {
                    case Algorithms.Rbf.Modes.Linear:
                        mode = "Linear"; break;
                    case Algorithms.Rbf.Modes.Constant:
                        mode = "Constant"; break;
                    case Algorithms.Rbf.Modes.Zero:
                        mode = "Zero"; break;
                    case Algorithms.Rbf.Modes.Vector:
                        mode = "Vector"; break;
                    default:
                        mode = null; break;
                }
                if (!string.IsNullOrEmpty(mode))
                    xmlNodeAlgorithm.AppendAttribute("Mode", mode);

                // For a Vector RBF with UseS outside format 2, the stored scales are compared with
                // freshly computed ones. When they are missing or differ in length they are
                // replaced and Auto stays false; otherwise Auto holds only if every element
                // matches. Save can therefore change a.Scales.
                var auto = !a.UseS;
                if (Algorithms.Rbf.Modes.Vector == a.Mode && !auto && 2 != FileFormat)
                {
                    var s = ReinitS(a.RBase, a.K);
                    if (a.Scales == null || a.Scales.Length != s.Length)
                        a.Scales = s;
                    else { 
                        for (int i = 0; i < s.Length; i++)
                            if (!(auto = s[i] == a.Scales[i]))
                                break;
                    }
                }
                // Auto requires RBase 0, 5 layers, LambdaNS 0 and no custom scales. When
                // LoadAlgorithm reads Auto as true it ignores the numeric attributes written next
                // and restores these defaults.
                xmlNodeAlgorithm.AppendAttribute("Auto", a.RBase == 0 && a.NLayers == 5 && a.LambdaNS == 0 && auto ? "true" : "false");
                xmlNodeAlgorithm.AppendAttribute("RBase", a.RBase.ToString());
                xmlNodeAlgorithm.AppendAttribute("NLayers", a.NLayers.ToString());
                xmlNodeAlgorithm.AppendAttribute("LambdaNS", a.LambdaNS.ToString());
                xmlNodeAlgorithm.AppendAttribute("UseS", a.UseS ? "true" : "false");
                xmlNodeAlgorithm.AppendAttributeArray("S", a.Scales, ";");
                xmlNodeAlgorithm.AppendAttribute("K", a.K.ToString());
            }
            else if (algBase is Algorithms.RbfPlateSpline)
            {
                xmlNodeAlgorithm.AppendAttribute("Name", "RbfPlateSpline");
            }
            else if (algBase is Algorithms.RbfHarmonic)
            {
                xmlNodeAlgorithm.AppendAttribute("Name", "RbfHarmonic");
            }
            else if (algBase is Algorithms.RbfQuadraticAuto)
            {
                xmlNodeAlgorithm.AppendAttribute("Name", "RbfQuadraticAuto");
            }
            else throw new Exception("Unsupported or unknown algorithm in the AlgorithmList.");
        }

        /// <summary>
        /// Counts input columns as Params.Count minus the checked groups, then hands the input
        /// values to Utils.ReInitS. With 6 params and 2 checked groups, nx is 4.
        /// </summary>
        public double[] ReinitS(double rBase, double k)
        {
            var nx = Params.Count;
            foreach (var alg in AlgorithmList)
                if (alg.Checked)
                    --nx;
            return Utils.ReInitS(rBase, k, Utils.GetInParamsValues(Data, nx));
        }

        /// <summary>
        /// Uses unit base and factor 2 for the scales, then converts the scale of the chosen input
        /// into a radius with Utils.CalcRBaseS. It falls back to 5 when no scales come back.
        /// </summary>
        public double IdwSRadDefault(int selectedIndex)
        {
            var s = ReinitS(1, 2);
            if (s == null)
                return 5;
            return Utils.CalcRBaseS(1, s[selectedIndex]);
        }

        /// <summary>
        /// Сохраняет модель
        /// </summary>
        public XmlDocument Save(int outParametersNumber = -1)
        {
            // Creates the document with an XML declaration. Formats other than 3 add a DOCTYPE
            // that declares Algorithm id as ID and ref as IDREF. GetElementById in LoadAlgorithm
            // finds shared instances only because of that declaration.
            var xmlDoc = new XmlDocument();
            /// Подготавливаем XmlDocument
            {
                var xmlProcessingInstruction = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                xmlDoc.AppendChild(xmlProcessingInstruction);

                if (3 != FileFormat)
                {
                    var xmlDocumentType = xmlDoc.CreateDocumentType("Root", null, null,
                        "\r\n" +
                        "  <!ELEMENT Algorithm ANY>\r\n" +
                        "  <!ATTLIST Algorithm id ID #IMPLIED>\r\n" +
                        "  <!ATTLIST Algorithm ref IDREF #IMPLIED>\r\n");
                    xmlDoc.InsertAfter(xmlDocumentType, xmlProcessingInstruction);
                }
            }
            return Save(xmlDoc, outParametersNumber);
        }

        /// <summary>
        /// Writes into a document already prepared by the caller.
        /// </summary>
        public XmlDocument Save(XmlDocument xmlDoc, int outParametersNumber = -1)
        {
            LastErrorCode = 0;
            _references.Clear();

            var AlgorithmCount = AlgorithmList.Count;
            int inParamCount, outParamCount;
            // Formats 1 and 3 count only checked groups as outputs; formats 0 and 2 count every
            // group. Example: 6 params and 3 groups with 2 checked give AlgorithmCount 2 and 4
            // inputs in format 1, but 3 and 3 in format 2.
            if (1 == FileFormat || 3 == FileFormat)
            {
                foreach (var alg in AlgorithmList)
                    if (!alg.Checked)
                        --AlgorithmCount;
            }
            inParamCount = Params.Count - AlgorithmCount;
            // outParametersNumber is capped at the group count, and a negative value means all of
            // them. These counts decide how many Parameter names and Data columns formats 1 and 3
            // write.
            if (outParametersNumber > AlgorithmCount)
                outParametersNumber = AlgorithmCount;
            outParamCount = outParametersNumber >= 0 ? outParametersNumber : AlgorithmCount;


            var xmlNodeRoot = xmlDoc.AppendNode("Root");
            xmlNodeRoot.AppendAttribute("Version", Version.ToString());

            xmlNodeRoot.AppendAttribute("FileFormat", FileFormat.ToString());
            if (3 == FileFormat)
                xmlNodeRoot.AppendAttribute("Outputs", outParamCount.ToString());

            if (AlgorithmList.Count > 0)
            {
                for (int si = 0; si < AlgorithmList.Count; si++)
                {
                    var schemeSet = AlgorithmList[si];

                    // Formats 1 and 3 skip unchecked groups and write checked members straight
                    // under Root. The other formats write every group into its own Algorithms node
                    // with all members, checked or not.
                    if (1 != FileFormat && 3 != FileFormat || schemeSet.Checked)
                    {
                        var arrg = 1 != FileFormat && 3 != FileFormat ? xmlNodeRoot.AppendNode("Algorithms") : null;
                        foreach (var alg in arrg == null ? schemeSet.CheckedAlgorithmsList() : schemeSet.Values.ToList())
                            SaveAlgorithm(arrg ?? xmlNodeRoot, alg);

                        // Format 3 keeps only the first checked group; LoadAlgorithms_Format_Model
                        // later replicates it using the Outputs attribute.
                        if (3 == FileFormat)
                            break;
                    }
                }
            }

            if (1 == FileFormat || 3 == FileFormat)
            {
                // Writes the names of the input columns plus the chosen output columns. This
                // indexes Params, so it needs at least inParamCount + outParamCount names.
                for (int i = 0; i < inParamCount + outParamCount; i++)
                {
                    var s = Params[i];
                    xmlNodeRoot.AppendNode("Parameter").AppendAttribute("Name", s);
                }
            }

            // Only format 1 embeds the data: one line per row, values separated by tabs, CRLF line
            // ends, and only the first inParamCount + outParamCount columns. Load splits on the
            // same tab and line characters.
            if (1 == FileFormat && Data.Count > 0)
            {
                var xmlNodeQuesptions = xmlNodeRoot.AppendNode("Data");
                var sb = new StringBuilder();
                foreach (var pds in Data)
                {
                    sb.Append(pds[0]);
                    for (var n = 1; n < inParamCount + outParamCount; n++)
                    {
                        sb.Append("\t");
                        sb.Append(pds[n]);
                    }
                    sb.Append("\r\n");
                }
                xmlNodeQuesptions.InnerText = sb.ToString();
            }

            _references.Clear();
            return xmlDoc;
        }

        /// <summary>
        /// The .exe check ignores case. For an executable the XML is compiled in and not written as
        /// a file. The b flag passes only to ModelExeSource.B.
        /// </summary>
        public XmlDocument Save(string fileName, int outParametersNumber = -1, bool b = false)
        {
            var xmlDoc = Save(outParametersNumber);
            if (xmlDoc == null) return null;

            try
            {
                if (String.Compare(Path.GetExtension(fileName), ".exe", true) == 0)
                {
                    SaveExe(fileName, xmlDoc, b);
                }
                else
                {
                    // Format 3 writes no DOCTYPE, so ChildNodes[1] is the Root element right after
                    // the declaration. The INFO node records the executable name and creation time
                    // there.
                    if (3 == FileFormat)
                        xmlDoc.ChildNodes[1].AppendNode("INFO", "Created for [" + Path.GetFileNameWithoutExtension(fileName) + ".exe] at " + DateTime.Now.ToString(), true);
                    xmlDoc.Save(fileName);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return xmlDoc;
        }

        /// <summary>
        /// Fills the executable template's placeholders with the embedded resource name and with
        /// log, input and output file names prefixed by the executable's name. It then compiles an
        /// executable that embeds the model XML. For an output named model.exe, the input file
        /// becomes model_in.dat.
        /// </summary>
        private void SaveExe(string fileName, XmlDocument xmlDoc, bool b = false)
        {
            ModelExeSource.B = b;
            string code = ModelExeSource.Template;
            CSharpCodeProvider compiler = new CSharpCodeProvider();
            CompilerParameters parameters = new CompilerParameters();
            parameters.OutputAssembly = fileName;
            parameters.GenerateExecutable = true;
            parameters.CompilerOptions = "-platform:anycpu";
            parameters.ReferencedAssemblies.AddRange(new[] {
                "Microsoft.CSharp.dll",
                "System.dll", "System.Core.dll", "System.Data.dll", "System.Data.DataSetExtensions.dll", "System.Xml.dll", "System.Xml.Linq.dll"
            });
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            // The model XML is written under the system temp directory with the fixed resource
            // name, embedded from there, and deleted after compilation whether or not compilation
            // succeeds.
            var resFileName = Path.Combine(Path.GetTempPath(), AmdlResourceName);
            xmlDoc.Save(resFileName);
            parameters.EmbeddedResources.Add(resFileName);
            string amdl = "";
            code = code.Replace(ModelExeSource.ResourceFilePlaceHolder, Path.GetFileName(resFileName))
                .Replace(ModelExeSource.AssemblyLogFileNamePlaceHolder, GenerateFileName(fileNameWithoutExtension, "program.log"))
                       .Replace(ModelExeSource.InFileNamePlaceHolder, GenerateFileName(fileNameWithoutExtension, InFileNameDefault))
                       .Replace(ModelExeSource.OutFileNamePlaceHolder,  GenerateFileName(fileNameWithoutExtension, OutFileNameDefault))
                       .Replace(ModelExeSource.LogFileNamePlaceHolder, GenerateFileName(fileNameWithoutExtension, LogFileNameDefault))
                       .Replace(ModelExeSource.AmdlPlaceHolder, amdl);
            CompilerResults cr = compiler.CompileAssemblyFromSource(parameters, new[] { code });
            
            if (File.Exists(resFileName))
                File.Delete(resFileName);

            // On errors the log gets the generated source with each line numbered from 1, followed
            // by the error list, and the same list is thrown as the exception message. Line
            // numbers in the errors can then be matched against the listing.
            if (cr.Errors.Count > 0)
            {
                var sb = new StringBuilder();
                sb.AppendFormat("{0} errors:\r\n", cr.Errors.Count);
                foreach (CompilerError ce in cr.Errors)
                    sb.AppendFormat("[Line {0}; Pos {1}]: {2}\r\n", ce.Line, ce.Column, ce.ErrorText);

                var lst = code.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                for (int i = 0; i < lst.Length; i++)
                    lst[i] = (i + 1) + "\t" + lst[i];
                WriteLogFile(string.Join("\r\n", lst) + 
                    "\r\n--------------------------------------------------\r\n" + 
                    sb.ToString());
                throw new Exception(sb.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Writes every row with semicolons between values and CRLF line ends. Any existing file is
        /// deleted first, and the write itself goes through the retrying WriteFile.
        /// </summary>
        public void SaveData(string fileName)
        {
            var sb = new StringBuilder();
            foreach (var dataString in Data)
            {
                sb.Append(dataString[0]);
                for (int i = 1; i < dataString.Length; i++)
                {
                    sb.Append(";");
                    sb.Append(dataString[i]);
                }
                sb.Append("\r\n");
            }
            if (File.Exists(fileName)) File.Delete(fileName);
            WriteFile(fileName, sb.ToString());
        }

        /// <summary>
        /// Counts checked groups only. SaveSampleDataFiles uses the count to split Data's columns
        /// into inputs and outputs.
        /// </summary>
        public int SelectedOutParams()
        {
            int SelectedOutParams = 0;

            for (int i = 0; i < AlgorithmList.Count; i++)
            {
                if (AlgorithmList[i].Checked)
                    SelectedOutParams++;
            }
            return SelectedOutParams;
        }

        /// <summary>
        /// Writes sample input and output files from the first data row. Each input line is "value
        /// (name) [min;max]", and the first also carries the "-range" suffix; output lines are
        /// "value (name)". The polling handler reads only the first space- or tab-separated token
        /// of each line, so these files are valid input as written. Example first input line: "1
        /// (a) [0;5]-range".
        /// </summary>
        public void SaveSampleDataFiles()
        {
            int selectedOutParams = SelectedOutParams();
            var sb = new StringBuilder();

            for (int i = 0; i < Data[0].Length - selectedOutParams; i++)
            {
                double min, max;
                Utils.CalcMinMax(Data, i, out min, out max);
                sb.AppendFormat("{0} ({1}) [{2};{3}]{4}\r\n",
                    Data[0][i],
                    Params.Count > 0 ? Params[i] : "In_" + i,
                    min, max,
                    0 == i ? "-" + MuiConst.nmMUISupport.Approximator.InFileParamValuesRange : "");
            }
            WriteInFile(sb.ToString());

            sb.Clear();
            for (int i = Data[0].Length - selectedOutParams; i < Data[0].Length; i++)
            {
                sb.AppendFormat("{0} ({1})\r\n",
                    Data[0][i],
                    Params.Count > 0 ? Params[i] : "Out_" + i);
            }
            WriteOutFile(sb.ToString());
        }

        #region subs load
        /// <summary>
        /// Resolves shared instances before reading the node. A ref equal to the node's own id is
        /// ignored. A known ref returns the registered instance. An unknown ref jumps to the
        /// element with that id and loads it, which registers it. A node whose id is already
        /// registered returns that instance, so the element itself is never parsed twice.
        /// </summary>
        private Algorithms.Algorithm LoadAlgorithm(XmlNode xmlNodeAlgorithm, int fileFormat)
        {
            var id = xmlNodeAlgorithm.GetAttribute("id", null);
            var refId = xmlNodeAlgorithm.GetAttribute("ref", null);
            if (refId == id)
                refId = null;
            if (!string.IsNullOrWhiteSpace(refId))
            {
                if (_references.ContainsKey(refId))
                    return (Algorithms.Algorithm)_references[refId];
                xmlNodeAlgorithm = xmlNodeAlgorithm.OwnerDocument.GetElementById(refId);
                return LoadAlgorithm(xmlNodeAlgorithm, fileFormat);
            }
            if (!string.IsNullOrWhiteSpace(id) && _references.ContainsKey(id))
                return (Algorithms.Algorithm)_references[id];
 
            Algorithms.Algorithm alg = null;
            var algModeStr = xmlNodeAlgorithm.GetAttribute("Name", null);
            if (string.IsNullOrWhiteSpace(algModeStr)) {
                throw new System.Exception(string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_NameAttributeNotFound_Err_Msg, algModeStr));
            }
            // Algorithm names are matched in lower case. Files up to Version 6 may call the
            // polynomial algorithm "lagrange", which maps onto the current polynomial case.
            var mode = Utils.ToLower(algModeStr);
            if ("lagrange" == mode && Version <= 6) {
                mode = "polynomial";
                algModeStr = "Polynomial";
            }
            switch (mode)
            {
                case "userdefined":
                    alg = new Algorithms.UserDefined()
                    {
                        Formula = xmlNodeAlgorithm.GetAttribute("Formula", null),
                    };
                    break;
                case "polynomial":
                    {
                        Algorithms.Polynomial a = new Algorithms.Polynomial();
                        var modeStr = "general";
                        // Polynomial Mode is read only from Version 6 on; older files keep
                        // General. An unknown mode string throws, which Load turns into an error
                        // message.
                        if (Version >= 6)
                        {
                            modeStr = xmlNodeAlgorithm.GetAttribute("Mode", "ATTRIBUTE NOT FOUND");
                            switch (Utils.ToLower(modeStr))
                            {
                                case "general":
                                    a.Mode = Algorithms.Polynomial.Modes.General; break;
                                case "equidistant":
                                    a.Mode = Algorithms.Polynomial.Modes.Equidistant; break;
                                case "chebyshev1":
                                    a.Mode = Algorithms.Polynomial.Modes.Chebyshev1; break;
                                case "chebyshev2":
                                    a.Mode = Algorithms.Polynomial.Modes.Chebyshev2; break;
                                default:
                                    throw new System.Exception(string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknownPolynomialName_Err_Msg, modeStr));
                            }
                        }
                        alg = a;
                    }
                    break;
                case "polynomialfit":
                    // Auto true forces the default M of 8 whatever the M attribute holds;
                    // otherwise M is read with 8 as the fallback.
                    alg = new Algorithms.PolynomialFit()
                    {
                        M = (xmlNodeAlgorithm.GetAtributeBool("Auto", false) ? Algorithms.PolynomialFit.DefaultM : xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.PolynomialFit.DefaultM))
                    };
                    break;
                case "rational":
                    alg = new Algorithms.Rational()
                    {
                        D = xmlNodeAlgorithm.GetAtributeBool("Auto", false) ? -1 : xmlNodeAlgorithm.GetAttributeInt("D", -1)
                    };
                    break;
                case "rationalfit":
                    alg = new Algorithms.RationalFit()
                    {
                        M = (xmlNodeAlgorithm.GetAtributeBool("Auto", false) ? Algorithms.RationalFit.DefaultM : xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.RationalFit.DefaultM))
                    };
                    break;
                case "spline":
                    {
                        Algorithms.SplineBase a;
                        var modeStr = xmlNodeAlgorithm.GetAttribute("Mode", null);
                        switch (Utils.ToLower(modeStr))
                        {
                            case "linear":
                                a = new Algorithms.SplineLinear();
                                break;
                            case "cubic":
                                a = new Algorithms.SplineCubic()
                                {
                                    Monotone = xmlNodeAlgorithm.GetAtributeBool("Monotone", false)
                                };
                                break;
                            case "catmullrom":
                                a = new Algorithms.SplineCatmullRom();
                                break;
                            case "akima":
                                a = new Algorithms.SplineAkima();
                                break;
                            case "cubicfit":
                                a = new Algorithms.SplineCubicFit()
                                {
                                    M = (xmlNodeAlgorithm.GetAtributeBool("Auto", false) ? Algorithms.SplineFitBase.DefaultM : xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.SplineFitBase.DefaultM))
                                };
                                break;
                            case "hermitefit":
                                a = new Algorithms.SplineHermiteFit()
                                {
                                    M = (xmlNodeAlgorithm.GetAtributeBool("Auto", false) ? Algorithms.SplineFitBase.DefaultM : xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.SplineFitBase.DefaultM))
                                };
                                break;
                            case "penalizedfit":
                                var z = new Algorithms.SplinePenalizedFit();
                                if (xmlNodeAlgorithm.GetAtributeBool("Auto", false))
                                {
                                    z.M = Algorithms.SplineFitBase.DefaultM;
                                    z.LambdaNS = Algorithms.SplinePenalizedFit.DefaultLambdaNS;
                                }
                                else
                                {
                                    z.M = (xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.SplineFitBase.DefaultM));
                                    z.LambdaNS = (xmlNodeAlgorithm.GetAttributeDouble("LambdaNS", Algorithms.SplinePenalizedFit.DefaultLambdaNS));
                                }
                                a = z;
                                break;
                            default:
                                throw new System.Exception(string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknownSplineName_Err_Msg, modeStr));
                        }
                        alg = a;
                    }
                    break;
                case "shepard":
                    {
                        Algorithms.ShepardBase a;
                        var modeStr = xmlNodeAlgorithm.GetAttribute("Mode", null);
                        switch (Utils.ToLower(modeStr))
                        {
                            case "linear":
                                a = new Algorithms.ShepardLinear();
                                break;
                            case "quadratic":
                                a = new Algorithms.ShepardQuadratic();
                                break;
                            default:
                                throw new System.Exception(string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknownShepardName_Err_Msg, modeStr));
                        }
                        // Missing Nq and Nw attributes give 0 here, while Unprepare with
                        // dropSettings resets them to -1.
                        a.NQ = xmlNodeAlgorithm.GetAttributeInt("Nq", 0);
                        a.NW = xmlNodeAlgorithm.GetAttributeInt("Nw", 0);
                        alg = a;
                    }
                    break;
                case "noise":
                    {
                        Algorithms.NoiseBase a;
                        var modeStr = xmlNodeAlgorithm.GetAttribute("Mode", null);
                        switch (Utils.ToLower(modeStr))
                        {
                            case "linear":
                                a = new Algorithms.NoiseLinear();
                                break;
                            case "quadratic":
                                a = new Algorithms.NoiseQuadratic();
                                break;
                            default:
                                throw new System.Exception(string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknowNoiseName_Err_Msg, modeStr));
                        }
                        a.NQ = xmlNodeAlgorithm.GetAttributeInt("Nq", 0);
                        a.NW = xmlNodeAlgorithm.GetAttributeInt("Nw", 0);
                        alg = a;
                    }
                    break;
                case "idw":
                    {
                        var a = new Algorithms.IDW();
                        // Auto gives -1 for both settings so that Prepare picks 5 and 16.
                        // Otherwise a missing NLayers attribute defaults to 16 and a missing SRad
                        // to -1.
                        if (xmlNodeAlgorithm.GetAtributeBool("Auto", false))
                        {
                            a.SRad = -1;
                            a.NLayers = -1;
                        }
                        else
                        {
                            a.SRad = xmlNodeAlgorithm.GetAttributeDouble("SRad", -1);
                            a.NLayers = xmlNodeAlgorithm.GetAttributeInt("NLayers", 16);
                        }
                        alg = a;
                    }
                    break;
                case "rbf":
                    {
                        var a = new Algorithms.Rbf();
                        // A missing or unknown Mode falls through to Vector.
                        switch (Utils.ToLower(xmlNodeAlgorithm.GetAttribute("Mode", "")))
                        {
                            case "linear":
                                a.Mode = Algorithms.Rbf.Modes.Linear; break;
                            case "constant":
                                a.Mode = Algorithms.Rbf.Modes.Constant; break;
                            case "zero":
                                a.Mode = Algorithms.Rbf.Modes.Zero; break;
                            case "vector":
                                a.Mode = Algorithms.Rbf.Modes.Vector; break;
                            default:
                                a.Mode = Algorithms.Rbf.Modes.Vector; break;
                        }
                        // Auto resets every setting to its default and turns scales off. Otherwise
                        // each attribute is read with its default as the fallback, and the loaded
                        // scales pass through CorrectS.
                        if (xmlNodeAlgorithm.GetAtributeBool("Auto", false))
                        {
                            a.RBase = Algorithms.Rbf.NeedRecommendedRBase;
                            a.NLayers = Algorithms.Rbf.DefaultNLayers;
                            a.LambdaNS = Algorithms.Rbf.DefaultLambdaNS;
                            a.UseS = false;
                            a.Scales = null;
                            a.K = Algorithms.Rbf.DefaultK;
                        }
                        else
                        {
                            a.RBase = xmlNodeAlgorithm.GetAttributeDouble("RBase", Algorithms.Rbf.NeedRecommendedRBase);
                            a.NLayers = xmlNodeAlgorithm.GetAttributeInt("NLayers", Algorithms.Rbf.DefaultNLayers);
                            a.LambdaNS = xmlNodeAlgorithm.GetAttributeDouble("LambdaNS", Algorithms.Rbf.DefaultLambdaNS);
                            a.UseS = xmlNodeAlgorithm.GetAttributeBool("UseS", a.UseS);
                            a.Scales = xmlNodeAlgorithm.GetAttributeDoubleArray("S", ";", null);
                            a.CorrectS();
                            a.K = xmlNodeAlgorithm.GetAttributeDouble("K", Algorithms.Rbf.DefaultK);
                        }
                        alg = a;
                    }
                    break;
                case "rbfplatespline":
                    alg = new Algorithms.RbfPlateSpline();
                    break;
                case "rbfharmonic":
                    alg = new Algorithms.RbfHarmonic();
                    break;
                case "rbfquadraticauto":
                    alg = new Algorithms.RbfQuadraticAuto();
                    break;
                default:
                    throw new Exception(string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknowAlgName_Err_Msg, algModeStr));
            }

            
            // Only format 2 restores the stored checked flag and CoefDeterm. The format-1 loader
            // forces Checked to true afterwards.
            if (2 == fileFormat)
            {
                alg.Checked = xmlNodeAlgorithm.GetAtributeBool("Checked", false);
                alg.CoefDeterm = xmlNodeAlgorithm.GetAttributeDouble("CoefDeterm", double.NaN);
            }

            // Types that carry no fitted payload, and Chebyshev polynomials, are forced unchecked.
            // Going through the setter also runs Unprepare(false) on them, and any Data node they
            // carry is not read.
            if (alg is Algorithms.LeastSquaresBase 
                || alg is Algorithms.NoiseBase 
                || alg is Algorithms.ShepardBase
                || alg is Algorithms.Polynomial && (Algorithms.Polynomial.Modes.Chebyshev1 == ((Algorithms.Polynomial)alg).Mode || Algorithms.Polynomial.Modes.Chebyshev2 == ((Algorithms.Polynomial)alg).Mode))
            {
                alg.Checked = false;
            }
            else
            {
                var xmlNodeQuesptions = xmlNodeAlgorithm.SelectSingleNode("Data");
                if (xmlNodeQuesptions != null)
                {
                    var strData = xmlNodeQuesptions.InnerText;
                    if (!string.IsNullOrEmpty(strData))
                    {
                        // Reverses SaveAlgorithmData: text to bytes, Decode, then GZip unpack.
                        // Errors in these steps escape this method. Only errors from Deserialize
                        // itself are caught, and they leave the algorithm unprepared with its
                        // settings intact.
                        var data = Utils.Compressor.Unpack(
                            Decode(Utils.StringToByteArray(strData)),
                            Utils.Compressor.Type.GZip);
                        try
                        {
                            alg.Deserialize(data);
                        }
                        catch (Exception)
                        {
                            alg.Unprepare(false);
                        }
                            
                    }
                }
            }
            // Registering the id lets later ref attributes and repeated ids resolve to this same
            // instance.
            if (!string.IsNullOrWhiteSpace(id))
                _references.Add(id, alg);
            return alg;
        }

        /// <summary>
        /// Formats 1 and 3: every Algorithm node becomes its own single-member group, marked
        /// checked, so the node order matches the output column order. With no Algorithm nodes the
        /// result is empty.
        /// </summary>
        private List<Algorithms> LoadAlgorithms_Format_Model(XmlNode xmlNodeRoot)
        {
            var res = new List<Algorithms>();
            var xmlNodeAlgorithms = xmlNodeRoot.SelectNodes("Algorithm");
            if (xmlNodeAlgorithms == null || xmlNodeAlgorithms.Count == 0)
                return new List<Algorithms>();
            foreach (XmlNode xmlNodeAlgorithm in xmlNodeAlgorithms)
            {
                var alg = LoadAlgorithm(xmlNodeAlgorithm, 1);

                var algItem = new Algorithms();
                alg.Checked = true;
                algItem.Add(alg.Name, alg);
                res.Add(algItem);
            }
            // Reads the FileFormat field set by Load just before. Format 3 saved only the first
            // group, so it is replicated up to the Outputs count, with 0 meaning 1. A Vector RBF
            // is shared by reference, and everything else is copied with CreateCopy. Example:
            // Outputs 3 with one Algorithm node gives 3 groups.
            if (3 == FileFormat)
            {
                var m = xmlNodeRoot.GetAttributeInt("Outputs", 0);
                if (0 == m)
                    m = 1;
                var r = res[0];
                for (int i = 1; i < m; i++)
                {
                    var algItem = new Algorithms();
                    foreach (var kvp in r)
                    {
                        var alg = kvp.Value;
                        algItem.Add(alg.Name, (alg is Algorithms.Rbf && ((Algorithms.Rbf)alg).Mode == Algorithms.Rbf.Modes.Vector) ? alg : alg.CreateCopy());
                    }
                    res.Add(algItem);
                }
            }
            return res;
        }

        /// <summary>
        /// Format 2: one group per Algorithms node, with its members keyed by Name. A single
        /// Algorithms node with no Algorithm children makes the whole result empty. A repeated name
        /// within a group makes Dictionary.Add throw, and Load reports that as an error message.
        /// </summary>
        private List<Algorithms> LoadAlgorithms_Format_Project(XmlNode xmlNodeRoot)
        {
            var res = new List<Algorithms>();

            var xmlNodeArrangements = xmlNodeRoot.SelectNodes("Algorithms");
            if (xmlNodeArrangements == null || xmlNodeArrangements.Count == 0)
                return new List<Algorithms>();

            foreach (XmlNode xmlNodeArr in xmlNodeArrangements)
            {
                var xmlNodeSchemes = xmlNodeArr.SelectNodes("Algorithm");
                if (xmlNodeSchemes == null || xmlNodeSchemes.Count == 0)
                    return new List<Algorithms>();
                var schemeSet = new Algorithms();
                foreach (XmlNode xmlNodeScheme in xmlNodeSchemes)
                {
                    var alg = LoadAlgorithm(xmlNodeScheme, 2);
                     schemeSet.Add(alg.Name, alg);
                }

                res.Add(schemeSet);
            }
            return res;
        }

        /// <summary>
        /// Formats 1 and 3 share the flat layout, and 2 uses grouped nodes. Any other format number
        /// yields no algorithms without an error.
        /// </summary>
        public List<Algorithms> LoadAlgorithms(XmlNode xmlNodeRoot, int fileFormat)
        {
            switch (fileFormat)
            {
                case 1:
                case 3:
                    return LoadAlgorithms_Format_Model(xmlNodeRoot);

                case 2:
                    return LoadAlgorithms_Format_Project(xmlNodeRoot);
                default:
                    return new List<Algorithms>();
            }
        }

        /// <summary>
        /// Reads Root, Version, the format, the algorithms, the parameter names and the data in
        /// that order. It reports the first problem through errMessage and a false return. An
        /// algorithm error returns before Params and Data are cleared, so the previous names and
        /// rows stay in place.
        /// </summary>
        private bool Load(XmlDocument xmlDoc, out string errMessage)
        {
            errMessage = null;
            _references.Clear();
            var xmlNodeRoot = xmlDoc.SelectSingleNode("Root");
            if (xmlNodeRoot == null)
            {
                errMessage = MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_RootNodeNotFound_Err_Msg;
                return false;
            }
            // A missing Version attribute counts as 1. Versions below 3 use their own number as
            // the file format, and later files read the FileFormat attribute, which also defaults
            // to 1.
            Version = xmlNodeRoot.GetAttributeInt("Version", 1);

            if (Version < 3)
            {
                FileFormat = Version;
            }
            else
            {
                FileFormat = xmlNodeRoot.GetAttributeInt("FileFormat", 1);
            }

            try
            {
                AlgorithmList = LoadAlgorithms(xmlNodeRoot, FileFormat);
            }
            catch (Exception e)
            {
                errMessage = e.Message;
                return false;
            }

            Params.Clear();
            var xmlNodeParams = xmlNodeRoot.SelectNodes("Parameter");
            if (xmlNodeParams != null)
            {
                foreach (XmlNode xmlNodeParam in xmlNodeParams)
                {
                    Params.Add(xmlNodeParam.GetAttribute("Name", null));
                }
            }

            Data.Clear();
            var xmlNodeQuesptions = xmlNodeRoot.SelectSingleNode("Data");
            if (xmlNodeQuesptions != null)
            {
                // Splits on carriage return and line feed separately and drops empty entries, so
                // CRLF, LF and blank lines are all accepted. Each row then splits on tabs.
                var lines = xmlNodeQuesptions.InnerText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lines)
                {
                    var row = line.Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // Every row must have as many values as the first row. The first mismatch
                    // stops loading and reports the offending line.
                    if (Data.Count > 0 && row.Length != Data[0].Length)
                    {
                        errMessage = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_Data_ParametersMismatch_Err_Msg, line);
                        return false;
                    }
                    var arr = new double[row.Length];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        var val = row[i];
                        double dbl;
                        if (!double.TryParse(val, out dbl))
                        {
                            errMessage = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_Data_ParameterNotNumeric_Err_Msg, line, val);
                            return false;
                        }
                        arr[i] = dbl;
                    }

                    Data.Add(arr);
                }
            }
            _references.Clear();
            return true;
        }

        public void Load(XmlDocument xmlDoc)
        {
            string errMessage;
            if (!Load(xmlDoc, out errMessage))
                throw new Exception(errMessage);
        }

        /// <summary>
        /// Disables external resolution before parsing. Malformed XML returns null, but a
        /// well-formed document with wrong content throws from Load(XmlDocument).
        /// </summary>
        public XmlDocument LoadXml(string xml)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(xml);
            }
            catch (System.Exception)
            {
                return null;
            }
            Load(xmlDoc);
            return xmlDoc;
        }

        /// <summary>
        /// Same handling as LoadXml, reading from a file. In format 3 the data then comes from a
        /// CSV file with the same base name in the same folder, replacing any Data found in the
        /// XML.
        /// </summary>
        public XmlDocument Load(string xmlFile)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(xmlFile);
            }
            catch (System.Exception)
            {
                return null;
            }
            Load(xmlDoc);

            if (3 == FileFormat)
            {
                var csvFile = Path.Combine(Path.GetDirectoryName(xmlFile), Path.GetFileNameWithoutExtension(xmlFile) + ".csv");
                if (File.Exists(csvFile))
                {
                    List<string> paramNames = new List<string>();
                    List<string> lines = new List<string>(File.ReadAllLines(csvFile, Encoding.Default));
                    // Candidate column separators are semicolon, comma and tab, and candidate
                    // decimal marks are dot and comma. Utils.Csv.AutodetectDelimiters chooses
                    // among them from the file's lines.
                    var delimiters = new Utils.Csv.Delimiters(";,\t", ".,");
                    Utils.Csv.AutodetectDelimiters(lines, delimiters);
                    var lstDouble = new List<double[]>();
                    for (int i = 0; i < lines.Count; i++)
                    {
                        var cells = lines[i].Split(new[] { delimiters.Column }, StringSplitOptions.RemoveEmptyEntries);
                        // Lines with fewer than two cells are skipped, including the literal first
                        // line. In that case header detection never happens, because it checks
                        // only index 0.
                        if (null == cells || cells.Length < 2)
                            continue;
                        // The first line becomes the header when any cell fails numeric
                        // conversion. When every cell converts, the collected names are discarded
                        // and the line is kept as data.
                        if (0 == i)
                        {
                            var allToDouble = true;
                            for (int j = 0; j < cells.Length; j++)
                            {
                                paramNames.Add(cells[j]);
                                double dbl;
                                if (!Utils.Csv.CellToDouble(cells, j, delimiters.Decimal, out dbl))
                                    allToDouble = false;
                            }
                            if (!allToDouble)
                                continue;
                            paramNames.Clear();
                        }
                        // A cell that fails conversion stays 0 in a data row and is not rejected.
                        var dd = new double[cells.Length];
                        for (int j = 0; j < cells.Length; j++)
                        {
                            double dbl;
                            if (Utils.Csv.CellToDouble(cells, j, delimiters.Decimal, out dbl))
                                dd[j] = dbl;
                        }
                        // Rows whose width differs from the first accepted row are skipped
                        // silently.
                        if (lstDouble.Count > 0 && lstDouble[0].Length != dd.Length)
                            continue;
                        lstDouble.Add(dd);
                    }
                    var inputParamCount = lstDouble.Count > 0 ? lstDouble[0].Length : 0;
                    // Header names are used only when the XML carried no Parameter nodes. Without
                    // either, names are generated with the group count as the output count.
                    // Example: 4 columns and 1 group give In_1, In_2, In_3, Out_1.
                    if (0 == Params.Count)
                        Params = paramNames;
                    if (0 == Params.Count)
                    {
                        var lst = new List<string>();
                        var numCount = AlgorithmList.Count;
                        var dtCount = inputParamCount - numCount;
                        for (var i = 0; i < dtCount; i++)
                            lst.Add("In_" + (i + 1));
                        for (var i = dtCount; i < inputParamCount; i++)
                            lst.Add("Out_" + (i - dtCount + 1));
                        Params = lst;
                    }
                    Data = lstDouble;
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// With one group the algorithms see every column. With several, group i gets the input
        /// columns plus output column i only. Vector RBFs are the exception: they see the full
        /// rows, and later groups reuse the first group's instance. force false skips algorithms
        /// that are already prepared.
        /// </summary>
        public void Prepare(bool force = true)
        {
            if (AlgorithmList == null || AlgorithmList.Count == 0)
                throw new System.Exception(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_Algorithms_Err_Msg);
            if (1 == AlgorithmList.Count)
                Prepare(AlgorithmList[0], Data, Data, force);
            else
                for (int i = 0; i < AlgorithmList.Count; i++)
                {
                    var algs = new List<double[]>();
                    foreach (var dataRow in Data)
                    {
                        // Each sliced row keeps the L - G input columns and appends column L - G +
                        // i. Example: rows of 5 values with 2 groups give inputs 0 to 2, and group
                        // 0 gets column 3 while group 1 gets column 4.
                        var lst = new double[dataRow.Length - AlgorithmList.Count + 1];
                        for (int j = 0; j < lst.Length; j++)
                        {
                            if (j < lst.Length - 1)
                                lst[j] = dataRow[j];
                            else
                                lst[j] = dataRow[lst.Length + i - 1];
                        }
                        algs.Add(lst);
                    }
                    Prepare(AlgorithmList[i], algs, Data, force, AlgorithmList[0]);
                }
        }

        private void Prepare(Algorithms algs, List<double[]> dataSingle, List<double[]> dataFull, bool force, Algorithms firstPreparedAlgs = null)
        {
            // In the multi-group path every group after the first reuses that group's Vector RBF.
            // The single-group path passes no first group, so nothing is skipped there.
            bool skipVector = firstPreparedAlgs != null && algs != firstPreparedAlgs;
            var arr = algs.CheckedAlgorithmsList();
            for (int j = 0; j < arr.Count; j++)
            {
                var a = arr[j];
                if (force || !a.Prepared)
                {
                    if (a is Algorithms.Rbf && Algorithms.Rbf.Modes.Vector == ((Algorithms.Rbf)a).Mode)
                    {
                        // The dictionary entry is replaced with the first group's instance. The
                        // loop continues over the list copied before the replacement, so iteration
                        // is unaffected.
                        if (skipVector)
                            algs[a.Name] = firstPreparedAlgs[a.Name];
                        else
                        {
                            try
                            {
                                // ny is the number of output columns: full width minus sliced
                                // width plus 1. Rows of 5 sliced to 4 give 2.
                                a.Prepare(dataFull, dataFull[0].Length - dataSingle[0].Length + 1);
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                        }
                    }
                    else
                    {
                        // All other algorithms are fitted on the group's own slice.
                        // PreparingLocked RBFs return false here and keep their model.
                        a.Prepare(dataSingle);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a model file, requires non-empty Data and Params, then fits only algorithms that
        /// are not yet prepared. Models loaded with their payloads therefore keep them, while
        /// format-3 models are fitted from their CSV data.
        /// </summary>
        public bool Prepare(string modelTaskFile)
        {
            if (Load(modelTaskFile) == null)
                return false;
            if (Data == null || Data.Count == 0)
                return false;
            if (Params == null || Params.Count == 0)
                return false;
            Prepare(false);
            return true;
        }

        /// <summary>
        /// A Vector RBF is evaluated once, and yIndex selects the output, which the polling handler
        /// passes as the group index. Every other algorithm returns its single value.
        /// </summary>
        public static double Calculate(Algorithms.IAlgorithm alg, double[] xVals, int yIndex = 0)
        {
            try
            {
                double r;
                if (alg is Algorithms.Rbf && Algorithms.Rbf.Modes.Vector == ((Algorithms.Rbf)alg).Mode)
                {
                    var arr = ((Algorithms.Rbf)alg).CalculateVector(xVals);
                    r = arr[yIndex];
                }
                else
                    r = alg.Calculate(xVals);
                // NaN fails every comparison, so it reaches the last branch and throws. Infinities
                // are clamped to the bounds instead of failing.
                if (MaxCalcResult < r)
                    r = MaxCalcResult;
                else if (MinCalcResult > r)
                    r = MinCalcResult;
                else if (double.IsNaN(r))
                    throw new Exception("The interpolation results in an invalid value.");
                return r;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Application files GetFilePath
        /// <summary>
        /// Resolved lazily on first use. An empty working directory from the current process's
        /// start info falls back to the application base directory. A missing directory is created
        /// if possible, and failures there are ignored. Assigning the property skips all of this.
        /// </summary>
        public string WorkDir
        {
            get
            {
                if (_workDir == null) {
                    _workDir = Process.GetCurrentProcess().StartInfo.WorkingDirectory;
                    if (string.IsNullOrEmpty(_workDir)) {
                        Console.WriteLine("Рабочему процессу не указали текущий каталог. Будет взят каталог исполняемого файла.");
                        _workDir = AppDomain.CurrentDomain.BaseDirectory;
                    }
                    if (!Directory.Exists(_workDir))
                    {
                        try
                        { Directory.CreateDirectory(_workDir); }
                        catch { }
                    }
                }
                return _workDir;
            }
            set { _workDir = value; }
        }

        private string MakeFullWorkPath(string fileName)
        {
            return Path.Combine(WorkDir, fileName);
        }

        /// <summary>
        /// Возвращает путь к файлу останова initDir + Stop.sgn
        /// </summary>
        /// <returns></returns>
        public string StopFilePath
        {
            // The stop signal file lives in WorkDir; the polling handler looks for it on every
            // tick and after each failed read.
            get { return MakeFullWorkPath("stop.sgn"); }
        }

        /// <summary>
        /// Joins with an underscore: ("model", "in.dat") gives "model_in.dat".
        /// </summary>
        public static string GenerateFileName(string fileNamePrefix, string postfix)
        {
            return fileNamePrefix + "_" + postfix;
        }

        /// <summary>
        /// Keeps the model's folder and base name and swaps its extension for the suffix:
        /// C:\m\a.amdl with "log.dat" gives C:\m\a_log.dat.
        /// </summary>
        public static string GenerateFilePath(string modelPath, string postfix)
        {
            return GenerateFileName(
                Path.Combine(Path.GetDirectoryName(modelPath), Path.GetFileNameWithoutExtension(modelPath)),
                postfix);
        }

        /// <summary>
        /// Возвращает путь к файлу сообщений  initDir + Log.dat
        /// </summary>
        /// <returns></returns>
        public string LogFilePath
        {   get { return MakeFullWorkPath(LogFileName); }   }

        /// <summary>
        /// Возвращает путь к файлу входных данных  initDir + In.dat
        /// </summary>
        /// <returns></returns>
        public string InFilePath
        {   get { return MakeFullWorkPath(InFileName); }   }

        /// <summary>
        /// Возвращает путь к файлу выходных данных  initDir + Out.dat
        /// </summary>
        /// <returns></returns>
        public string OutFilePath
        {   get { return MakeFullWorkPath(OutFileName); }   }


        public static void WriteFile(string path, string text)
        {
            WriteFile(path, text, Encoding.Default);
        }

        /// <summary>
        /// Tries up to 10 times to open the file for exclusive writing, waiting WriteFileWaitingMs
        /// between failed opens. Once the file opens, write errors are swallowed and the loop ends.
        /// If every attempt fails the method returns without writing and without an error.
        /// </summary>
        public static void WriteFile(string path, string text, Encoding encoding)
        {
            FileStream file = null;
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
                    try
                    {
                        var bytes = encoding.GetBytes(text);
                        file.Write(bytes, 0, bytes.Length);
                    }
                    catch { }
                    if (file != null)
                        file.Close();
                }
                catch
                {
                    Thread.Sleep(WriteFileWaitingMs);
                    continue;
                }
                break;
            }
        }

        public void WriteLogFile(string s)
        {
            WriteFile(LogFilePath, s);
        }

        /// <summary>
        /// Every error path in the polling handler ends here, so the log holds the last message
        /// before the process exits.
        /// </summary>
        public void WriteLogFileAndExit(string s)
        {
            WriteLogFile(s);
            Exit();
        }

        private void WriteInFile(string s)
        {
            WriteFile(InFilePath, s);
        }

        private void WriteOutFile(string s)
        {
            WriteFile(OutFilePath, s);
        }
        #endregion

        #region methods of Model executable app

        /// <summary>
        /// Stops polling and ends the process with exit code 0, on errors and on normal single-call
        /// completion alike.
        /// </summary>
        private void Exit()
        {
            _timerModel.Stop();
            Environment.Exit(0);
        }

        /// <summary>
        /// The call mode and counter are set even outside Model mode, but only Model mode clears
        /// the previous log and starts the timer.
        /// </summary>
        public void Start(bool singleCall)
        {
            _singleCallMode = singleCall;
            _callNumber = 0;

            if (Mode != Modes.Model)
                return;
            lock (_lockObject_Closed)
            {
                File.Delete(LogFilePath);
                _timerModel.Start();
            }
        }

        /// <summary>
        /// Sets _closed so that a tick already waiting on the lock returns at once and the timer is
        /// never restarted.
        /// </summary>
        public void Stop()
        {
            if (Mode != Modes.Model)
                return;
            lock (_lockObject_Closed)
            {
                _closed = true;
                if (_timerModel.Enabled) _timerModel.Stop();
            }
        }

        private void _timerModel_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_lockObject_Closed)
            {
                if (_closed) return;
                // The timer is stopped while a call is processed and restarted at the end. A slow
                // calculation therefore delays the next poll instead of overlapping with it.
                _timerModel.Stop();
                Utils.ResetThreadNumberDecimalSeparator();
                // Checks run in order: empty data first, then the stop file, then the input file.
                // Each failure logs and exits the process.
                if (Data.Count == 0)
                {
                    WriteLogFileAndExit(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_DataIsEmpty);
                    return;
                }
                

                if (File.Exists(StopFilePath))
                {
                    DeleteStopFile();
                    
                    WriteLogFileAndExit(string.Format("Stop file found: \"{0}\"", StopFilePath));
                    return;
                }

                if (File.Exists(InFilePath))
                {
                    DateTime fileInfoLastWriteTime = File.GetLastWriteTime(InFilePath);
                    // Only a write time newer than the last successful call triggers work, so
                    // rewriting the input file is what requests the next calculation.
                    if (fileInfoLastWriteTime > _lastWriteTime)
                    {
                        _callNumber++;
                        
                        Console.WriteLine("\r\n#" + _callNumber.ToString());

                        string[] lines = null;
                        // Up to 10 read attempts 500 ms apart, since the writer may still hold the
                        // file. The stop file is checked between attempts so that a stop request
                        // is not delayed by a locked input.
                        for (int i = 0; i < 10 && lines == null; i++)
                        try
                        {
                            lines = File.ReadAllLines(InFilePath, Encoding.Default);
                        }
                        catch
                        {
                            Thread.Sleep(500);
                            if (File.Exists(StopFilePath))
                            {
                                DeleteStopFile();
                                
                                WriteLogFileAndExit(string.Format("Stop file found: \"{0}\"", StopFilePath));
                                return;
                            }
                        }
                        if (lines == null)
                        {
                            WriteLogFileAndExit(string.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_CannotReadInFile, InFilePath));
                            return;
                        }
                        System.Console.WriteLine("=== Inputs ===\r\n" + string.Join("\r\n", lines));

                        var dbls = new List<double>();
                        for (int i = 0; i < lines.Length; i++)
                        {
                            var line = lines[i];
                            if (string.IsNullOrWhiteSpace(line))
                                continue;
                            // Only the first space- or tab-separated token of each non-blank line
                            // is read. "1.5 (a) [0;5]-range" contributes 1.5, which matches the
                            // layout SaveSampleDataFiles writes.
                            var ss = line.Split("\t ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                            if (ss.Length == 0)
                                continue;
                            double dbl;
                            // A token that fails to parse is retried with commas replaced by dots.
                            // If it still fails, the line is logged and the process exits.
                            if (!double.TryParse(ss[0], out dbl))
                            {
                                if (!double.TryParse(ss[0].Replace(",", "."), out dbl))
                                {
                                    WriteLogFileAndExit(string.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_CannotConvertValue, line));
                                    return;
                                }
                            }
                            dbls.Add(dbl);
                        }
                        if (AlgorithmList.Count == 0)
                        {
                            WriteLogFileAndExit(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_NoAlgorithms);
                            return;
                        }
                        // The input count must equal the row width minus the number of groups,
                        // with unchecked groups counted too. Rows of 5 values and 2 groups need
                        // exactly 3 inputs.
                        if (dbls.Count != Data[0].Length - AlgorithmList.Count)
                        {
                            WriteLogFileAndExit(string.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_ParamsMismatch, dbls.Count, Data[0].Length - 1, Encoding.Default));
                            return;
                        }                            
                        try
                        {
                            var outTmp = AlgorithmList.Count;
                            var inCount = Params.Count - outTmp;
                            var sb = new StringBuilder();
                            for (int i = 0; i < outTmp; i++)
                            {
                                // Each group is evaluated through the first of its checked
                                // algorithms, with the group index as the output index. A group
                                // with no checked algorithm makes the indexing throw, which the
                                // catch below logs before exiting.
                                var r = Calculate(AlgorithmList[i].CheckedAlgorithmsList()[0], dbls.ToArray(), i);
                                sb.AppendFormat("{0} ({1})\r\n", r, Params.Count > 0 ? Params[inCount + i] : i.ToString());
                            }

                            WriteOutFile(sb.ToString());
                            System.Console.Write("=== Outputs ===\r\n" + sb.ToString());
                        }
                        catch (Exception ex)
                        {
                            var s = string.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_ApproximationFailed, 
                                    ex is alglib.alglibexception ? ((alglib.alglibexception)ex).msg : ex.Message);
                            WriteLogFileAndExit(s);
                            return;
                        }

                        // The time stamp is recorded only after a successful write, so a failed
                        // call is never marked as done; errors exit the process in any case.
                        _lastWriteTime = fileInfoLastWriteTime;
                        WriteLogFile(MuiConst.nmMUISupport.Approximator.Log_Msg_Success);
                        if (_singleCallMode)
                            Exit();
                    }
                }
                // A Stop that arrived during processing prevents the restart.
                if (_closed) return;
                _timerModel.Start();
            }
        }

        /// <summary>
        /// Up to 10 deletion attempts 50 ms apart. The first success, or a file that is already
        /// gone, ends the loop.
        /// </summary>
        private void DeleteStopFile()
        {
            int i = 0;
            while (i < 10)
            {
                try
                {
                    if (File.Exists(StopFilePath))
                        File.Delete(StopFilePath);
                    break;
                }
                catch
                {
                    ++i;
                    System.Threading.Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Runs the model executable with the -amdl argument and expects it to leave an .amdl file
        /// with the same base name next to itself. Returns that file's path.
        /// </summary>
        public static string RequestAmdlFile(string amdlExeModelPath)
        {
            var startInfo = new ProcessStartInfo(amdlExeModelPath, "-amdl");
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Process p;
            try
            {
                p = Process.Start(startInfo);
            }
            catch (Exception)
            {
                throw new Exception("Unknown exception occuired while thw process was starting."
                    + " Maybe executable approximation model file does not exist: " + amdlExeModelPath);
            }
            // Polls every 100 ms while the process runs. The counter starts at 100 and ends at -1
            // after 101 polls, about 10 seconds. An unfinished process is then asked to close,
            // killed after another 500 ms if still running, and reported as an exception.
            var i = 100;
            while (!p.HasExited && i >= 0)
            {
                Thread.Sleep(100);
                --i;
            }
            if (i < 0)
            {
                if (!p.HasExited)
                {
                    p.CloseMainWindow();
                    Thread.Sleep(500);
                    if (!p.HasExited)
                        p.Kill();
                }
                throw new Exception("Process not finished. It was terminated. Maybe invalid executable approximation model file or approximation model file is not executable: " + amdlExeModelPath);
            }
            var amdl = Path.Combine(Path.GetDirectoryName(amdlExeModelPath), Path.GetFileNameWithoutExtension(amdlExeModelPath) + ".amdl");
            if (!File.Exists(amdl))
                throw new Exception("AMDL-file not created. Maybe invalid executable approximation model file or approximation model file is not executable: " + amdlExeModelPath);
            return amdl;
        }
        #endregion
    }
}
