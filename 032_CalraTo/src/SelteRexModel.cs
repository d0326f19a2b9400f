/*
 * Builds interpolation and fitting models from tabular data, with one set of candidate algorithms
 * per output column, and evaluates them, clamping each result. The models are saved as XML or
 * compiled into an executable. Each entry of AlgorithmList is an Algorithms dictionary for one
 * output. Its algorithm classes wrap alglib interpolants and models, are trained by Prepare from
 * rows whose trailing columns are outputs, and are evaluated through the static Calculate. Save
 * and LoadAlgorithm share one XML layout chosen by FileFormat 1, 2 or 3, and a trained model
 * travels through Serialize, GZip and Encode on the way out and Decode, unpacking and Deserialize
 * on the way back. In Model mode a timer polls an input file in WorkDir, writes results and a log,
 * and exits on a stop file, on an error, or after one request in single-call mode.
 */
using Microsoft.CSharp;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Text;
using System.Linq;
using System.Xml;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;

namespace CalraTo
{
  //===========================================================================
  public partial class SelteRexModel
  {
    //-------------------------------------------------------------------------
    public class Algorithms : Dictionary<String, Algorithms.Algorithm> // Контейнер для набора алгоритмов
    {
      /// <summary>
      /// One output column's candidate algorithms, keyed by each algorithm's Name, so two
      /// algorithms with the same display name cannot share a set. This flag switches the whole set
      /// on or off. When it is false, both list methods below return an empty list whatever the
      /// individual algorithms' flags say.
      /// </summary>
      public Boolean Checked = true;

      //-----------------------------------------------------------------------
      public interface IAlgorithm
      {
        /// <summary>
        /// Contract every algorithm follows: Prepare trains from rows whose last column (or last ny
        /// columns) are outputs, Prepared reports whether a trained model exists, Calculate
        /// evaluates it, and Serialize/Deserialize move the trained state to and from bytes stored
        /// in the model file.
        /// </summary>
        Algorithm CreateCopy();

        Boolean Checked { get; set; }
        Boolean Prepare(List<double[]> dataXsY);
        Boolean Prepare(List<double[]> dataXsYs, int ny);
        Boolean Prepared { get; }
        void Unprepare(Boolean dropSettings);
        double Calculate(double[] xVals);
        double[] CalculateVector(double[] xVals);

        String Name { get; }
        Byte[] Serialize();
        void Deserialize(Byte[] data);
        Double CoefDeterm { get; set; }
      }


      #region Методы для списка алгоритмов
      /// <summary>
      /// Returns the algorithms a caller may use for this output. The timer handler takes element
      /// [0] of this list as the algorithm that answers a request, so the dictionary's enumeration
      /// order decides which checked algorithm wins.
      /// </summary>
      public List<Algorithm> CheckedAlgorithmsList()
      {
        var result = new List<Algorithm>();
        if (!Checked) return result;
        foreach (var kvp in this) if (kvp.Value.Checked) result.Add(kvp.Value);
        return result;
      }

      /// <summary>
      /// Same filter as CheckedAlgorithmsList, plus the requirement that the algorithm already
      /// holds a trained model, so callers can evaluate every returned entry without preparing it
      /// first.
      /// </summary>
      public List<Algorithm> PreparedAlgorithmsList()
      {
        var result = new List<Algorithm>();
        if (!Checked) return result;
        foreach(var kvp in this) if (kvp.Value.Checked && kvp.Value.Prepared) result.Add(kvp.Value);
        return result;
      }
      #endregion

      #region Реализации "Алгоритмов"
      //-----------------------------------------------------------------
      public class Algorithm : IAlgorithm
      {
        /// <summary>
        /// Backing store for Checked, internal so CreateCopy implementations can copy the flag
        /// without running the setter's side effects (Unprepare and resetting CoefDeterm).
        /// </summary>
        internal Boolean _checked;

        #region Методы для сериализации\десериализации конкретных объектов "Алгоритма"
        /// <summary>
        /// Restricts BinaryFormatter to the types an alglib interpolant graph can contain. Any
        /// other type named in the stream makes deserialization throw instead of being
        /// instantiated.
        /// </summary>
        private class AlglibSerializationBinder : System.Runtime.Serialization.SerializationBinder
        {
          public override Type BindToType(string assemblyName, string typeName)
          {
            // Nested type names recorded under any of the three listed prefixed alglib class names
            // are rewritten to the plain alglib class, so those streams resolve to the nested
            // types of the alglib class loaded here.
            typeName = typeName.Replace("alglib_3_4_0+", "alglib+");
            typeName = typeName.Replace("alglib_3_16_0+", "alglib+");
            typeName = typeName.Replace("alglib_dev_2022_02_10+", "alglib+");
            var type = System.Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
            if (null == type || !IsAllowedType(type))
              throw new System.Runtime.Serialization.SerializationException(String.Format("Unexpected type in serialized data: {0}", typeName));
            return type;
          }

          /// <summary>
          /// Accepts a type when, after stripping every array rank, it is a primitive, String or
          /// Decimal, or when it is the alglib class or one of its nested types from the same
          /// assembly. For example, double[][] reduces to double and passes, and
          /// alglib+barycentricinterpolant passes through the prefix test.
          /// </summary>
          private static Boolean IsAllowedType(Type type)
          {
            while (type.IsArray) type = type.GetElementType();
            if (type.IsPrimitive || type == typeof(String) || type == typeof(Decimal)) return true;
            var alglibType = typeof(alglib);
            return type.Assembly == alglibType.Assembly && null != type.FullName
              && (type.FullName == alglibType.FullName || type.FullName.StartsWith(alglibType.FullName + "+", StringComparison.Ordinal));
          }
        }

        /// <summary>
        /// Hands out a new formatter with the restricting binder on every access, so every
        /// Serialize and Deserialize override in the subclasses goes through the same type check.
        /// </summary>
        public virtual BinaryFormatter Serializer
        {
          get
          {
            return new BinaryFormatter() { Binder = new AlglibSerializationBinder() };
          }
        }

        /// <summary>
        /// The default has no state to store and returns null. SaveAlgorithmData treats null as an
        /// error, so any algorithm that can be saved must override this and return at least an
        /// empty array.
        /// </summary>
        public virtual Byte[] Serialize()
        {
          return null;
        }

        public virtual void Deserialize(Byte[] data)
        {
        }
        #endregion

        #region Базовый функционал Алгоритма
        /// <summary>
        /// Each concrete algorithm supplies its own copy. LoadAlgorithms_Format_Model calls this to
        /// give every extra output of a format-3 model its own instance, and the base throws
        /// NotImplementedException.
        /// </summary>
        public virtual Algorithm CreateCopy()
        {
          throw new NotImplementedException();
        }

        /// <summary>
        /// Unchecking calls Unprepare(false) and clears CoefDeterm before the flag changes, so a
        /// disabled algorithm keeps its settings but loses its trained model. Because the base
        /// Unprepare throws, a subclass that is ever unchecked needs its own Unprepare.
        /// </summary>
        public virtual Boolean Checked
        {
          get { return _checked; }
          set
          {
            if (!value)
            {
              Unprepare(false);
              CoefDeterm = Double.NaN;
            }
            _checked = value;
          }
        }

        public virtual Boolean Prepared
        {
          get { return false; }
        }

        public virtual Boolean Prepare(List<double[]> dataXsY)
        {
          throw new NotImplementedException();
        }

        /// <summary>
        /// Multi-output entry point. The base accepts only ny == 1 and forwards to the
        /// single-output Prepare; a larger ny reaches NotImplementedException unless a subclass
        /// overrides this, as RbfBase does.
        /// </summary>
        public virtual Boolean Prepare(List<double[]> dataXsYs, int ny)
        {
          if (1 == ny) return Prepare(dataXsYs);
          throw new NotImplementedException();
        }

        public virtual void Unprepare(Boolean dropSettings)
        {
          throw new NotImplementedException();
        }

        public virtual Double Calculate(double[] xVals)
        {
          throw new NotImplementedException();
        }

        public virtual Double[] CalculateVector(double[] xVals)
        {
          throw new NotImplementedException();
        }

        public virtual String Name
        {
          get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// NaN means no quality figure is known. The Checked setter resets it to NaN, and
        /// SaveAlgorithm writes the attribute only in format 2 and only when the value is not NaN.
        /// </summary>
        private double _coefDeterm = Double.NaN;
        public virtual Double CoefDeterm
        {
          get { return _coefDeterm; }
          set { _coefDeterm = value; }
        }

        public override String ToString()
        {
          return Name;
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class AlgorithmHelper
      {
        /// <summary>
        /// Copies jagged rows into an n × nc matrix for alglib. The width nc comes from row 0, so
        /// shorter later rows throw and longer ones are truncated, and an empty list throws on
        /// dataXsY[0]. nx is the width minus ny: three rows of four values with ny = 2 give n = 3,
        /// nx = 2 and a 3×4 matrix.
        /// </summary>
        internal static double[,] PrepareDataXY(List<double[]> dataXsY, int ny, out int n, out int nx)
        {
          n = dataXsY.Count;
          var nc = dataXsY[0].Length;
          nx = nc - ny;

          var result = new double[n, nc];
          for (var i = 0; i < n; i++)
          {
            var item = dataXsY[i];
            for (var j = 0; j < nc; j++) result[i, j] = item[j];
          }
          return result;
        }

        /// <summary>
        /// Single-output shortcut: with one trailing output column, nx is the row width minus one.
        /// </summary>
        internal static double[,] PrepareDataXY(List<double[]> dataXsY, out int n, out int nx)
        {
          return AlgorithmHelper.PrepareDataXY(dataXsY, 1, out n, out nx);
        }

        /// <summary>
        /// Matrix of all columns except the last, sized from the first row. The catch only rethrows
        /// what the inner copy raised.
        /// </summary>
        internal static double[,] PrepareDataX(List<double[]> dataXsY)
        {
          var n = dataXsY.Count;
          var nx = dataXsY[0].Length - 1;

          var result = new double[n, nx];
          for (var i = 0; i < n; i++)
          {
            try
            {
              var item = dataXsY[i];
              for (var j = 0; j < nx; j++) result[i, j] = item[j];
            }
            catch (Exception e)
            {
              throw e;
            }
          }
          return result;
        }

        /// <summary>
        /// Extracts one column as a vector, for example column 0 (x) or column 1 (y) for the
        /// one-dimensional interpolators, which read their two inputs this way.
        /// </summary>
        internal static double[] PrepareParamData(List<double[]> dataXsY, int paramIndex)
        {
          var first = new double[dataXsY.Count];
          for (var i = 0; i < first.Length; i++) first[i] = dataXsY[i][paramIndex];
          return first;
        }

        /// <summary>
        /// The output is taken to be the last column of the first row's width.
        /// </summary>
        internal static double[] PrepareDataY(List<double[]> dataXsY)
        {
          return PrepareParamData(dataXsY, dataXsY[0].Length - 1);
        }
      }

      //-----------------------------------------------------------------
      public class UserDefined : Algorithm
      {
        /// <summary>
        /// A UserDefined algorithm is driven by a formula string instead of data. Each instance
        /// owns its Calculator, and LastError and LastErrorPos report that calculator's most recent
        /// failure.
        /// </summary>
        private Calculator _calculator = new Calculator();
        private bool _prepared = false;
        private string _formula = null;

        #region Реализации "Алгоритма"
        public override Boolean Prepared
        {
          get { return _prepared; }
        }

        /// <summary>
        /// Clears only the prepared flag unless dropSettings is set, in which case the formula is
        /// discarded too.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
        {
          _prepared = false;
          if (dropSettings) _formula = null;
        }

        /// <summary>
        /// Only the first input is used; the formula is a function of a single x.
        /// </summary>
        public override double Calculate(double[] xVals)
        {
          return Calculate(xVals[0]);
        }

        public override Byte[] Serialize()
        {
          return new Byte[0];
        }

        public override void Deserialize(Byte[] data)
        {
        }

        /// <summary>
        /// The copy gets its own new Calculator but carries the formula, the prepared flag and the
        /// checked flag, so it can be evaluated without calling Prepare again.
        /// </summary>
        public override Algorithm CreateCopy()
        {
          return new UserDefined() { CoefDeterm = this.CoefDeterm, _formula = this._formula, _prepared = this._prepared, _checked = this._checked };
        }
        #endregion

        /// <summary>
        /// Convenience overload: the data argument is ignored by Prepare(List), so null is fine.
        /// </summary>
        public Boolean Prepare()
        {
          return Prepare(null);
        }

        /// <summary>
        /// Training is just a validity probe: the formula is evaluated at x = 1, and the algorithm
        /// counts as prepared when that gives a number rather than NaN. An empty formula yields NaN
        /// and so stays unprepared.
        /// </summary>
        public override bool Prepare(List<double[]> dataXsY)
        {
          return _prepared = !Double.IsNaN(CalculateInternal(1));
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_UserDefined_Name; }
        }

        /// <summary>
        /// Substitutes x into the expression and evaluates it. Every x or X that is not preceded by
        /// a letter is replaced by x.ToString(), which follows the current culture's number format.
        /// For "exp(x)" with x = 3, the x in exp follows e and stays, the next one follows '(' and
        /// becomes 3, giving "exp(3)".
        /// </summary>
        public static double CalculateFormula(Calculator calculator, string expr, double x)
        {
          if (String.IsNullOrWhiteSpace(expr)) return Double.NaN;
          var v = x.ToString();

          var modifiedExpr = new StringBuilder();
          for (var i = 0; i < expr.Length; i++)
          {
            var c = expr[i];

            // Characters other than x and X pass through unchanged.
            if ('x' != c && 'X' != c)
            {
              modifiedExpr.Append(c);
              continue;
            }

            // Буква х заменяется значением, если это самостоятельный символ,
            // а не часть слова.
            if (0 != i && Calculator.IsLetter(expr, i - 1))
            {
              modifiedExpr.Append(c);
              continue;
            }
            if (0 == i || !Calculator.IsLetter(expr, i - 1))
            {
              modifiedExpr.Append(v);
              continue;
            }
          }

          return calculator.Calculate(modifiedExpr.ToString());
        }

        private double CalculateInternal(double x)
        {
          return CalculateFormula(_calculator, _formula, x);
        }

        /// <summary>
        /// Returns NaN rather than evaluating when Prepare has not succeeded since the last formula
        /// change.
        /// </summary>
        public double Calculate(double x)
        {
          if (!Prepared) return Double.NaN;
          return CalculateInternal(x);
        }

        public string Formula
        {
          get { return _formula; }
          // Assigning a different formula drops the prepared state, so Prepare must be called
          // again before Calculate returns anything but NaN. Reassigning the same string keeps it
          // prepared.
          set { if (value != _formula) { Unprepare(false); _formula = value; } }
        }


        public string LastError
        {
          get { return _calculator.LastError; }
        }

        public int LastErrorPos
        {
          get { return _calculator.LastErrorPos; }
        }
      }

      //-----------------------------------------------------------------
      public class BarycentricBase : Algorithm
      {
        #region Реализации "Алгоритма"
        /// <summary>
        /// Shared base for the polynomial and rational interpolators. A trained model is an alglib
        /// barycentric interpolant, and it counts as prepared whenever that object exists.
        /// </summary>
        public override Boolean Prepared
        {
          get { return null != _interpolant; }
        }

        /// <summary>
        /// Also discards the power-form interpolant, because it was derived from the model being
        /// dropped.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
        {
          _interpolant = null;
          UnpreparePow();
        }

        public override double Calculate(double[] xVals)
        {
          return Calculate(xVals[0]);
        }

        /// <summary>
        /// Returns an empty array when nothing is trained, which SaveAlgorithmData writes as an
        /// empty Data node instead of treating it as an error.
        /// </summary>
        public override Byte[] Serialize()
        {
          if (_interpolant == null) return new Byte[0];
          MemoryStream ms = new MemoryStream();
          this.Serializer.Serialize(ms, _interpolant);
          return ms.ToArray();
        }

        /// <summary>
        /// The binder limits the stream to alglib types; the cast then fails if the stream held
        /// some other alglib object.
        /// </summary>
        public override void Deserialize(Byte[] data)
        {
          MemoryStream ms = new MemoryStream(data);
          _interpolant = (alglib.barycentricinterpolant)this.Serializer.Deserialize(ms);
        }
        #endregion

        /// <summary>
        /// Evaluates the barycentric form directly. Calling it before Prepare hands alglib a null
        /// interpolant.
        /// </summary>
        public double Calculate(double x)
        {
          return alglib.barycentriccalc(_interpolant, x);
        }

        protected alglib.barycentricinterpolant _interpolant = null;

        /// <summary>
        /// Converts the trained interpolant into power-basis coefficients of t = (x - offset) /
        /// scale. The out array stays null when nothing is trained, and the catch only rethrows
        /// alglib's exception.
        /// </summary>
        public void ToPow(double offset, double scale, out double[] coefficients)
        {
          coefficients = null;
          if (!Prepared) return;
          try
          {
            alglib.polynomialbar2pow(_interpolant, offset, scale, out coefficients);
          }
          catch (Exception e)
          {
            throw e;
          }
        }

        /// <summary>
        /// Gives each term its sign with a separating space: 2 becomes "+ 2", and -2 becomes "- 2".
        /// Zero is not positive, so it prints as "- 0".
        /// </summary>
        private static String ResetLeadingSymbol(double dbl)
        {
          if (dbl > 0) return "+ " + Utils.ToString(dbl);
          else return "- " + Utils.ToString(Math.Abs(dbl));
        }

        /// <summary>
        /// Bit flags, combined with | and tested with &amp;.
        /// </summary>
        public enum PowToStringModes
        {
          Multiline = 1,            // Разделять на строки
          MultiplicationSign = 2,   // Добавлять символ "*" как знак умножения
          ShowY = 4                 // Показывать y = (Prefix) представление выражения
        }

        public static String PowToStringModeShowYPrefix = "y = ";

        /// <summary>
        /// Formats power coefficients as text. Coefficient [0] is written bare, [1] gets the linear
        /// term, and each later one adds ^i. With offset 0, scale 1, the default modes and
        /// coefficients that print as 1, -2 and 3, the result is "y = 1 - 2*x + 3*x^2".
        /// </summary>
        public static String PowToString(double offset
                                       , double scale
                                       , double[] coefficients
                                       , PowToStringModes mode = (PowToStringModes.MultiplicationSign
                                                               | PowToStringModes.ShowY)
                                       , int roundTo = -2)
        {
          var multiline = 0 != (mode & PowToStringModes.Multiline);
          var mulSign = 0 != (mode & PowToStringModes.MultiplicationSign);
          var showY = 0 != (mode & PowToStringModes.ShowY);

          // Offset and scale are rounded the same way as the coefficients, so the printed variable
          // matches the printed precision.
          offset = Utils.Round(offset, roundTo);
          scale = Utils.Round(scale, roundTo);

          // The variable part is x, or (x-offset) when offset is non-zero, then divided by scale
          // unless scale is 1: offset 2 and scale 4 give ((x-2)/4) on one line.
          var X = (0 == offset) ? "x" : String.Format("(x-{0})", offset);
          var left = (1 == scale) ? X : String.Format(multiline ? "{0}/{1}" : "({0}/{1})", X, scale);

          var list = new List<String>();
          String head = null;
          // Multiline output first defines z = (x-offset)/scale on its own line and then writes
          // the polynomial in z, which avoids repeating the long subexpression in every term.
          if (multiline)
          {
            head = "z = " + left + "\r\n";
            left = "z";
          }
          // C0
          var single = "{0}";
          // C1
          var firstPow = (mulSign ? "*" : "") + left;
          var fp = "{0}" + firstPow;
          // CN, N > 1
          var nPow = fp + "^{1}";

          // The constant term gets no sign prefix, and it is the only term written when there is a
          // single coefficient.
          list.Add(String.Format(single, Utils.Round(coefficients[0], roundTo)));

          if (1 < coefficients.Length)
          {
            list.Add(String.Format(fp, ResetLeadingSymbol(Utils.Round(coefficients[1], roundTo))));
            for (var i = 2; i < coefficients.Length; i++)
            {
              var currentRoundedCoefficients = Utils.Round(coefficients[i], roundTo);
              list.Add(String.Format(nPow, ResetLeadingSymbol(currentRoundedCoefficients), i));
            }
          }

          // The "z = ..." line, when present, comes before the optional "y = " prefix. Terms are
          // joined with spaces, which keeps the sign prefixes readable.
          return (head ?? "") + (showY ? PowToStringModeShowYPrefix : "") + String.Join(" ", list.ToArray());
        }

        /// <summary>
        /// Instance form: computes the coefficients with ToPow and formats them. When the algorithm
        /// is unprepared the coefficients are null, and indexing them in the static method throws.
        /// </summary>
        public String PowToString(double offset
                                , double scale
                                , PowToStringModes mode = (PowToStringModes.MultiplicationSign
                                                        | PowToStringModes.ShowY)
                                , int roundTo = -2
          )
        {
          double[] coefficients;
          this.ToPow(offset, scale, out coefficients);
          return SelteRexModel.Algorithms.BarycentricBase.PowToString(offset, scale, coefficients, mode, roundTo);
        }

        /// <summary>
        /// Builds a second interpolant from the power coefficients, rounded first unless roundTo is
        /// -1. CalculatePow can then evaluate the polynomial as it would be printed and be compared
        /// with Calculate. The algorithm must be prepared, because the coefficients come from
        /// ToPow.
        /// </summary>
        public void PreparePow(double offset, double scale, int roundTo = -1)
        {
          double[] coefficients = null;
          this.ToPow(offset, scale, out coefficients);

          // Rounding happens in place on the array ToPow returned, so the trained interpolant
          // itself is unaffected.
          if (-1 != roundTo)
            for (var i = 0; i < coefficients.Length; i++) coefficients[i] = Utils.Round(coefficients[i], roundTo);

          alglib.polynomialpow2bar(coefficients, coefficients.Length, offset, scale, out _interpolantPow);
        }

        #region Обратная связь с точностью
        /// <summary>
        /// Power-form copy of the model. It is set only by PreparePow and cleared by Unprepare and
        /// UnpreparePow, and it is independent of Serialize, which stores only the main
        /// interpolant.
        /// </summary>
        protected alglib.barycentricinterpolant _interpolantPow = null;
        public Boolean PreparedPow
        {
          get { return null != _interpolantPow; }
        }

        public void UnpreparePow()
        {
          _interpolantPow = null;
        }

        /// <summary>
        /// Evaluates the rounded power form. PreparePow must have run first.
        /// </summary>
        public double CalculatePow(double x)
        {
          return alglib.barycentriccalc(_interpolantPow, x);
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class Polynomial : BarycentricBase
      {
        /// <summary>
        /// Grid assumptions for polynomial interpolation. General uses the actual x values; the
        /// other modes use only the first and last x as the interval, together with the y values.
        /// </summary>
        public enum Modes
        {
          General,
          Equidistant,
          Chebyshev1,
          Chebyshev2
        }

        public Modes Mode;

        #region Реализации "Алгоритма"
        /// <summary>
        /// Deep-copies the trained interpolant through alglib's make_copy, so the copy can be
        /// evaluated or retrained independently of the original.
        /// </summary>
        public override Algorithm CreateCopy()
        {
          return new Polynomial()
          {
            CoefDeterm = this.CoefDeterm,
            Mode = this.Mode,
            _interpolant = _interpolant != null ? (alglib.barycentricinterpolant)_interpolant.make_copy() : null,
            _checked = this._checked
          };
        }

        /// <summary>
        /// Reads x from column 0 and y from column 1 only. Extra input columns are ignored, so this
        /// is strictly one-dimensional.
        /// </summary>
        public override Boolean Prepare(List<double[]> dataXsY)
        {
          var first = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          var second = AlgorithmHelper.PrepareParamData(dataXsY, 1);
          // Duplicate x values are merged into one key by the averaging helper, leaving each x a
          // single y, as the interpolation builders need.
          var dict = Utils.PrepareParamDataWithAveraging(first, second);
          first = dict.Keys.ToArray();
          second = dict.Values.ToArray();


          // The interval ends are the first and last keys in the helper's enumeration order, which
          // are the extreme x values only when that order is sorted.
          var iBottom = first[0];
          var iTop = first[first.Length - 1];
          // Returns true whenever the chosen builder does not throw. A Modes value outside the
          // four cases builds nothing and still returns true, with Prepared staying false.
          switch (Mode)
          {
            case Modes.General: alglib.polynomialbuild(first, second, out _interpolant); break;
            case Modes.Equidistant: alglib.polynomialbuildeqdist(iBottom, iTop, second, out _interpolant); break;
            case Modes.Chebyshev1: alglib.polynomialbuildcheb1(iTop, iBottom, second, out _interpolant); break;
            case Modes.Chebyshev2: alglib.polynomialbuildcheb2(iTop, iBottom, second, out _interpolant); break;
          }
          return true;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_Polynomial_Name; }
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class PolynomialFit : BarycentricBase
      {
        /// <summary>
        /// M is the basis size passed to alglib's polynomial least-squares fit. SaveAlgorithm
        /// writes Auto = true exactly when M equals 8, and loading with Auto restores 8.
        /// </summary>
        public const int DefaultM = 8;

        public Int32 M = DefaultM;

        #region Реализации "Алгоритма"
        public override Algorithm CreateCopy()
        {
          return new PolynomialFit()
          {
            CoefDeterm = this.CoefDeterm,
            M = this.M,
            _interpolant = _interpolant != null ? (alglib.barycentricinterpolant)_interpolant.make_copy() : null,
            _checked = this._checked
          };
        }

        /// <summary>
        /// Fits rather than interpolates: averaged (x, y) pairs and M go to polynomialfit. The info
        /// code and the report are not checked, and true is returned whenever alglib does not
        /// throw.
        /// </summary>
        public override Boolean Prepare(List<double[]> dataXsY)
        {
          var first = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          var second = AlgorithmHelper.PrepareParamData(dataXsY, 1);
          var dict = Utils.PrepareParamDataWithAveraging(first, second);

          int info;
          alglib.polynomialfitreport report;
          alglib.polynomialfit(dict.Keys.ToArray(), dict.Values.ToArray(), M, out info, out _interpolant, out report);
          return true;
        }

        /// <summary>
        /// Dropping settings restores the default basis size after clearing the model.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
        {
          base.Unprepare(dropSettings);
          if (dropSettings) M = DefaultM;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_PolynomialFit_Name; }
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class Rational : BarycentricBase
      {
        /// <summary>
        /// Floater-Hormann degree; -1 means choose automatically. SaveAlgorithm writes Auto = true
        /// for any negative D.
        /// </summary>
        public Int32 D = -1;

        #region Реализации "Алгоритма"
        public override Algorithm CreateCopy()
        {
          return new Rational()
          {
            CoefDeterm = this.CoefDeterm,
            D = this.D,
            _interpolant = _interpolant != null ? (alglib.barycentricinterpolant)_interpolant.make_copy() : null,
            _checked = this._checked
          };
        }

        /// <summary>
        /// Clamps the degree to 0..n-1 and fills in the automatic choice. d = 7 with n = 5 gives 4;
        /// d = -1 with n = 10 gives 4; d = -1 with n = 3 gives 2; d = 2 with n = 5 stays 2.
        /// </summary>
        public static int CorrectD(int d, int n)
        {
          if (d >= n) d = n - 1;
          else if (d < 0) d = 5 <= n ? 4 : n - 1;

          return d;
        }

        /// <summary>
        /// Builds a Floater-Hormann rational interpolant from the averaged points, passing the
        /// point count and a degree limited by CorrectD.
        /// </summary>
        public override Boolean Prepare(List<double[]> dataXsY)
        {
          var first = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          var second = AlgorithmHelper.PrepareParamData(dataXsY, 1);
          var dict = Utils.PrepareParamDataWithAveraging(first, second);
          var xs = dict.Keys.ToArray();
          var ys = dict.Values.ToArray();

          // The degree is limited using the length of the column before averaging, while the
          // interpolant is built from the averaged xs.
          alglib.barycentricbuildfloaterhormann(xs, ys, xs.Length, SelteRexModel.Algorithms.Rational.CorrectD(D, first.Length), out _interpolant);
          return true;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_Rational_Name; }
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class RationalFit : BarycentricBase
      {
        /// <summary>
        /// Number of basis functions for the Floater-Hormann least-squares fit. Default 8, restored
        /// by Unprepare(true) and by loading with Auto.
        /// </summary>
        public const int DefaultM = 8;

        public Int32 M = DefaultM;

        #region Реализации "Алгоритма"
        public override Algorithm CreateCopy()
        {
          return new RationalFit()
          {
            CoefDeterm = this.CoefDeterm,
            M = this.M,
            _interpolant = _interpolant != null ? (alglib.barycentricinterpolant)_interpolant.make_copy() : null,
            _checked = this._checked
          };
        }

        /// <summary>
        /// Averaged points, their count and M go to barycentricfitfloaterhormann. info and the
        /// report are ignored, and true is returned whenever alglib does not throw.
        /// </summary>
        public override Boolean Prepare(List<double[]> dataXsY)
        {
          var first = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          var second = AlgorithmHelper.PrepareParamData(dataXsY, 1);
          var dict = Utils.PrepareParamDataWithAveraging(first, second);
          var xs = dict.Keys.ToArray();

          int info;
          alglib.barycentricfitreport report;
          alglib.barycentricfitfloaterhormann(xs, dict.Values.ToArray(), xs.Length, M, out info, out _interpolant, out report);
          return true;
        }

        public override void Unprepare(Boolean dropSettings)
        {
          base.Unprepare(dropSettings);
          if (dropSettings) M = DefaultM;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RationalFit_Name; }
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class SplineBase : Algorithm
      {
        /// <summary>
        /// One-dimensional spline family. Mode records which builder a subclass uses, and
        /// SaveAlgorithm writes it as the Mode attribute. Fitting covers all three least-squares
        /// spline classes, which SaveAlgorithm tells apart by their type.
        /// </summary>
        public enum Modes
        {
          Linear,
          Cubic,
          CatmullRom,
          Akima,
          Fitting
        }

        public Modes Mode;

        /// <summary>
        /// A spline counts as prepared when this object exists; it is serialized with the same
        /// restricted BinaryFormatter as the barycentric models.
        /// </summary>
        protected alglib.spline1dinterpolant _interpolant = null;

        #region Реализации "Алгоритма"
        public override Boolean Prepared
        {
          get { return null != _interpolant; }
        }

        /// <summary>
        /// Template for every spline: extract columns 0 and 1, average duplicate x values, then let
        /// the subclass's Prepare(arrX, arrY) build the interpolant. The return value is Prepared,
        /// so a builder that leaves the field null reports failure.
        /// </summary>
        public override Boolean Prepare(List<double[]> dataXsY)
        {
          var first = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          var second = AlgorithmHelper.PrepareParamData(dataXsY, 1);
          var dict = Utils.PrepareParamDataWithAveraging(first, second);

          Prepare(dict.Keys.ToArray(), dict.Values.ToArray());
          return this.Prepared;
        }

        /// <summary>
        /// Spline settings such as Monotone or M survive here; the fitting subclasses reset their
        /// own settings when dropSettings is set.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
        {
          _interpolant = null;
        }

        /// <summary>
        /// Only the first input is used. Any failure, including evaluating with no trained spline,
        /// leaves as an alglib exception.
        /// </summary>
        public override double Calculate(double[] xVals)
        {
          double paramX = xVals[0];
          try
          {
            return alglib.spline1dcalc(_interpolant, paramX);
          }
          catch (Exception e)
          {
            // The helper always throws, so the NaN after it is never returned.
            alglib_ThrowAlglibException(e);
            return Double.NaN;
          }
        }

        public override Byte[] Serialize()
        {
          if (_interpolant == null) return new Byte[0];
          MemoryStream ms = new MemoryStream();
          this.Serializer.Serialize(ms, _interpolant);
          return ms.ToArray();
        }

        public override void Deserialize(Byte[] data)
        {
          MemoryStream ms = new MemoryStream(data);
          _interpolant = (alglib.spline1dinterpolant)this.Serializer.Deserialize(ms);
        }
        #endregion

        /// <summary>
        /// Scalar form, wrapping x in a one-element array for the override above.
        /// </summary>
        public Double Calculate(double x)
        {
          return Calculate(new double[] { x });
        }

        /// <summary>
        /// Renders the trained spline as a tab-separated table: a header describing the cubic form
        /// in t = x - x[i], then one line per segment with its bounds and coefficients C0..C3. The
        /// spline must be prepared, because the table comes from spline1dunpack.
        /// </summary>
        public string GetFunction()
        {
          // 0..n - segments (intervals), n+1 points
          // one segment can be expressed as f = C0 + C1*t + C2*t^2 + C3*t^3
          int n;
          double[,] splinetable;
          // spline1dunpack returns n and a table with one row per segment. Columns 0 and 1 are the
          // segment bounds and columns 2 to 5 are C0 to C3, the six values each output line
          // prints.
          alglib.spline1dunpack(_interpolant, out n, out splinetable);

          String str = "f(x) = C0 + C1*t + C2*t^2 + C3*t^3; t = x-x[i]\r\n";
          str += "-------------------------------------------------\r\n";
          str += "i\tx[i]\tx[i+1]\tC0\tC1\tC2\tC3\r\n";

          for (var i = 0; i < n - 1; i++)
            str += String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\r\n", i, splinetable[i, 0], splinetable[i, 1], splinetable[i, 2], splinetable[i, 3], splinetable[i, 4], splinetable[i, 5]);
          return str;
        }

        /// <summary>
        /// Each spline subclass overrides this to build _interpolant from the averaged arrays. The
        /// base does nothing, which leaves the base class permanently unprepared.
        /// </summary>
        protected virtual void Prepare(double[] arrX, double[] arrY)
        {
        }
      }

      //-----------------------------------------------------------------
      public class SplineLinear : SplineBase
      {
        /// <summary>
        /// Sets the mode that SaveAlgorithm writes as "Linear".
        /// </summary>
        public SplineLinear()
        {
          Mode = SplineBase.Modes.Linear;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LinearSpline_Name; }
        }

        /// <summary>
        /// Builds a piecewise-linear spline. alglib errors come back as alglib exceptions so the
        /// timer handler can report their message.
        /// </summary>
        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            alglib.spline1dbuildlinear(arrX, arrY, out _interpolant);
          }
          catch (Exception e)
          {
            alglib_ThrowAlglibException(e);
          }
        }
      }

      //-----------------------------------------------------------------
      public class SplineCubic : SplineBase
      {
        /// <summary>
        /// Chooses alglib's monotone cubic builder instead of the ordinary one. It is stored as the
        /// Monotone attribute for cubic splines only.
        /// </summary>
        public bool Monotone = false;

        public SplineCubic()
        {
          Mode = SplineBase.Modes.Cubic;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_CubicSpline_Name; }
        }

        /// <summary>
        /// The Monotone flag decides the builder on every Prepare call, so changing it only takes
        /// effect after the next Prepare.
        /// </summary>
        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            if (Monotone)
              alglib.spline1dbuildmonotone(arrX, arrY, out _interpolant);
            else
              alglib.spline1dbuildcubic(arrX, arrY, out _interpolant);
          }
          catch (Exception e)
          {
            alglib_ThrowAlglibException(e);
          }

        }
      }

      //-----------------------------------------------------------------
      public class SplineCatmullRom : SplineBase
      {
        /// <summary>
        /// Catmull-Rom spline built with alglib's default parameters. It has no settings of its own
        /// and is stored with Mode "CatmullRom".
        /// </summary>
        public SplineCatmullRom()
        {
          Mode = SplineBase.Modes.CatmullRom;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_CatmullRomSpline; }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            alglib.spline1dbuildcatmullrom(arrX, arrY, out _interpolant);
          }
          catch (Exception e)
          {
            alglib_ThrowAlglibException(e);
          }
        }
      }

      //-----------------------------------------------------------------
      public class SplineAkima : SplineBase
      {
        /// <summary>
        /// Akima spline with no settings of its own, stored with Mode "Akima".
        /// </summary>
        public SplineAkima()
        {
          Mode = SplineBase.Modes.Akima;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_AkimaSpline_Name; }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            alglib.spline1dbuildakima(arrX, arrY, out _interpolant);
          }
          catch (Exception e)
          {
            alglib_ThrowAlglibException(e);
          }
        }
      }

      //-----------------------------------------------------------------
      public class SplineFitBase : SplineBase
      {
        /// <summary>
        /// Shared settings for the least-squares spline fits. M is passed to the alglib fitting
        /// call, and Auto = true is written only when M is 4 (and, for the penalized fit, LambdaNS
        /// is 0.001).
        /// </summary>
        public const int DefaultM = 4;

        public Int32 M = DefaultM;
        /// <summary>
        /// Fit report filled by the last Prepare. It is cleared together with the model and is not
        /// part of Serialize.
        /// </summary>
        public alglib.spline1dfitreport Report = null;


        public SplineFitBase()
        {
          Mode = SplineBase.Modes.Fitting;
        }

        /// <summary>
        /// Clears the report along with the model so it cannot describe a model that no longer
        /// exists.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
        {
          base.Unprepare(dropSettings);
          Report = null;
          if (dropSettings) M = DefaultM;
        }
      }

      //-----------------------------------------------------------------
      public class SplineCubicFit : SplineFitBase
      {
        /// <summary>
        /// Cubic least-squares spline fit with M basis functions. info is ignored, and success is
        /// judged by Prepared in SplineBase.
        /// </summary>
        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_CubicSplineFit_Name; }
        }

        /// <summary>
        /// Report is filled directly through the out argument, so it is replaced on every
        /// successful build.
        /// </summary>
        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            int info;
            alglib.spline1dfitcubic(arrX, arrY, M, out info, out _interpolant, out Report);
          }
          catch (Exception e)
          {
            alglib_ThrowAlglibException(e);
          }
        }
      }

      //-----------------------------------------------------------------
      public class SplineHermiteFit : SplineFitBase
      {
        /// <summary>
        /// Hermite least-squares spline fit with M basis functions, stored with Mode "HermiteFit".
        /// </summary>
        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_HermiteSplineFit_Name; }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            int info;
            alglib.spline1dfithermite(arrX, arrY, M, out info, out _interpolant, out Report);
          }
          catch (Exception e)
          {
            alglib_ThrowAlglibException(e);
          }
        }
      }

      //-----------------------------------------------------------------
      public class SplinePenalizedFit : SplineFitBase
      {
        /// <summary>
        /// Default penalty coefficient. SaveAlgorithm's Auto test compares LambdaNS against the
        /// same 0.001 written as a literal.
        /// </summary>
        public const double DefaultLambdaNS = 0.001;

        public Double LambdaNS = DefaultLambdaNS;

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_PenalizedSplineFit_Name; }
        }

        /// <summary>
        /// Penalized fit: M and LambdaNS both go to spline1dfit, which fills the report.
        /// </summary>
        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            alglib.spline1dfit(arrX, arrY, M, LambdaNS, out _interpolant, out Report);
          }
          catch (Exception e)
          {
            alglib_ThrowAlglibException(e);
          }
        }

        /// <summary>
        /// Resets the penalty as well as M when settings are dropped, so Auto is true again on the
        /// next save.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
        {
          base.Unprepare(dropSettings);
          if (dropSettings)
          {
            M = DefaultM;
            LambdaNS = DefaultLambdaNS;
          }
        }
      }

      //-----------------------------------------------------------------
      public class IDW : Algorithm
      {
        /// <summary>
        /// One alglib evaluation buffer per managed thread id, so several threads can evaluate the
        /// same model at once without sharing scratch memory.
        /// </summary>
        [NonSerialized]
        private ConcurrentDictionary<int, alglib.idwcalcbuffer> CalcThreadBuffers = new ConcurrentDictionary<Int32, alglib.idwcalcbuffer>();

        /// <summary>
        /// Defaults applied at build time whenever SRad is negative or NLayers is below 1. The
        /// fields themselves keep -1 so that the save code can tell an automatic setting from an
        /// explicit one.
        /// </summary>
        public const double DefaultSRad = 5;
        public const int DefaultNLayers = 16;

        public Double SRad = -1;
        public Int32 NLayers = -1;

        alglib.idwmodel _model = null;

        /// <summary>
        /// Copies the settings and deep-copies the trained model. The thread buffers are not
        /// copied, and the copy creates its own on first use.
        /// </summary>
        public override Algorithm CreateCopy()
        {
          return new IDW()
          {
            CoefDeterm = this.CoefDeterm,
            NLayers = this.NLayers,
            SRad = this.SRad,
            _model = _model != null ? (alglib.idwmodel)_model.make_copy() : null,
            _checked = this._checked
          };
        }

        #region Реализации "Алгоритма"
        public override Boolean Prepared
        {
          get { return null != _model; }
        }

        /// <summary>
        /// Builds an n-dimensional IDW model from all input columns, with the last column as the
        /// single output. Radius and layer count fall back to the defaults when unset; the fit
        /// report is not checked and true is returned whenever alglib does not throw.
        /// </summary>
        public override Boolean Prepare(List<double[]> dataXsY)
        {
          int n, nx;
          var xy = AlgorithmHelper.PrepareDataXY(dataXsY, out n, out nx);

          // build IDW model using mostly default settings
          alglib.idwbuilder builder;
          alglib.idwbuildercreate(nx, 1, out builder);
          alglib.idwbuildersetpoints(builder, xy);
          alglib.idwbuildersetalgomstab(builder, SRad < 0 ? DefaultSRad : SRad);
          alglib.idwbuildersetnlayers(builder, NLayers < 1 ? DefaultNLayers : NLayers);
          alglib.idwreport rep;
          alglib.idwfit(builder, out _model, out rep);
          // Buffers created for an earlier model are discarded so no thread evaluates the new
          // model with a buffer sized for the old one.
          CalcInit();
          return true;
        }

        /// <summary>
        /// Clears the buffers as well as the model. Dropping settings returns both tuning values to
        /// the -1 automatic marker.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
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
        /// Takes or creates this thread's buffer under a lock, then evaluates outside it, so only
        /// buffer lookup is serialized.
        /// </summary>
        public override double Calculate(double[] xVals)
        {
          alglib.idwcalcbuffer buf;
          lock (this)
          {
            var threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (!CalcThreadBuffers.ContainsKey(threadId))
            {
              alglib.idwcreatecalcbuffer(_model, out buf);
              // Inside the lock this thread's key was just found absent, so the update delegate
              // that throws is not reached in that path.
              CalcThreadBuffers.AddOrUpdate(threadId, buf, (key, existingVal) =>
              {
                throw new ArgumentException("CalcThreadBuffers.AddOrUpdate error: key already exists.");
              });
            }
            else
            {
              buf = CalcThreadBuffers[threadId];
            }
          }

          var results = new double[1] { 0 };
          // Thread-safe evaluation with this thread's own buffer. The single-element results array
          // receives the one output value.
          alglib.idwtscalcbuf(_model, buf, xVals, ref results);
          return results[0];
        }

        /// <summary>
        /// Uses alglib's own string serialization rather than BinaryFormatter, stored as UTF-8
        /// bytes and reversed by Deserialize.
        /// </summary>
        public override Byte[] Serialize()
        {
          if (_model == null) return new Byte[0];
          string s_model;
          alglib.idwserialize(_model, out s_model);
          return System.Text.Encoding.UTF8.GetBytes(s_model);
        }

        /// <summary>
        /// The thread buffers are not cleared here, so a buffer created for a previous model would
        /// still be reused by its thread.
        /// </summary>
        public override void Deserialize(Byte[] data)
        {
          alglib.idwunserialize(System.Text.Encoding.UTF8.GetString(data), out _model);
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_IDW_Name; }
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class NoiseBase : Algorithm
      {
        /// <summary>
        /// Noise algorithms keep only their mode and the NQ/NW settings for saving and loading.
        /// They are never prepared and Calculate returns NaN, and LoadAlgorithm unchecks them on
        /// load.
        /// </summary>
        public enum Modes
        {
          Linear = 0,
          Quadratic = 1,
        }

        public Int32 NQ = -1;
        public Int32 NW = -1;
        public Modes Mode;

        #region Реализации "Алгоритма"
        public override Boolean Prepared
        {
          get { return false; }
        }

        public override Boolean Prepare(List<double[]> dataXsY)
        {
          return false;
        }

        /// <summary>
        /// Only settings exist to reset; dropping them returns NQ and NW to -1.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
        {
          if (dropSettings)
          {
            NQ = -1;
            NW = -1;
          }
        }

        public override double Calculate(double[] xVals)
        {
          return Double.NaN;
        }

        public override Byte[] Serialize()
        {
          return new Byte[0];
        }

        public override void Deserialize(Byte[] data)
        {
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class NoiseLinear : NoiseBase
      {
        public NoiseLinear()
        {
          Mode = NoiseBase.Modes.Linear;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LinearNoise_Name; }
        }
      }

      //-----------------------------------------------------------------
      public class NoiseQuadratic : NoiseBase
      {
        public NoiseQuadratic()
        {
          Mode = NoiseBase.Modes.Quadratic;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_QuadraticNoise_Name; }
        }
      }

      //-----------------------------------------------------------------
      public class ShepardBase : Algorithm
      {
        /// <summary>
        /// Same shape as NoiseBase for the Shepard family: settings are kept for the file, no model
        /// is built, and LoadAlgorithm unchecks these on load.
        /// </summary>
        public enum Modes
        {
          Linear = 0,
          Quadratic = 1,
        }

        public Int32 NQ = -1;
        public Int32 NW = -1;
        public Modes Mode;

        #region Реализации "Алгоритма"
        public override Boolean Prepared
        {
          get { return false; }
        }

        public override Boolean Prepare(List<double[]> dataXsY)
        {
          return false;
        }

        public override void Unprepare(Boolean dropSettings)
        {
          if (dropSettings)
          {
            NQ = -1;
            NW = -1;
          }
        }

        public override double Calculate(double[] xVals)
        {
          return Double.NaN;
        }

        public override Byte[] Serialize()
        {
          return new Byte[0];
        }

        public override void Deserialize(Byte[] data)
        {
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class ShepardLinear : ShepardBase
      {
        public ShepardLinear()
        {
          Mode = ShepardBase.Modes.Linear;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LinearShepard_Name; }
        }
      }

      //-----------------------------------------------------------------
      public class ShepardQuadratic : ShepardBase
      {
        public ShepardQuadratic()
        {
          Mode = ShepardBase.Modes.Quadratic;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_QuadraticShepard_Name; }
        }
      }

      //-----------------------------------------------------------------
      public class RbfBase : Algorithm
      {
        /// <summary>
        /// Per-thread alglib evaluation buffers, as in IDW. They are emptied whenever the model is
        /// rebuilt or dropped, so a buffer never outlives the model it was created for.
        /// </summary>
        [NonSerialized]
        private ConcurrentDictionary<int, alglib.rbfcalcbuffer> CalcThreadBuffers = new ConcurrentDictionary<Int32, alglib.rbfcalcbuffer>();

        protected alglib.rbfmodel _model = null;

        /// <summary>
        /// Set to freeze a model (for example one just deserialized) so later Prepare calls return
        /// false without rebuilding it.
        /// </summary>
        private Boolean _preparingLocked = false;

        /// <summary>
        /// Each RBF subclass configures the basis function on a model that already has points.
        /// Returning false aborts the build, and the base throws.
        /// </summary>
        protected virtual Boolean SetAlgorithm(alglib.rbfmodel model)
        {
          throw new NotImplementedException();
        }

        /// <summary>
        /// Shared build sequence: create a model for nx inputs and ny outputs, load the points
        /// (with per-input scales when s is non-empty), let the subclass pick the algorithm, then
        /// build. It returns true only when alglib reports termination type 1.
        /// </summary>
        protected Boolean Prepare(List<double[]> data, int ny, double[] s, out alglib.rbfmodel model)
        {
          model = null;
          // Old buffers are dropped before building, because they belong to the model being
          // replaced.
          CalcInit();

          int n, nx;
          double[,] dataXY = AlgorithmHelper.PrepareDataXY(data, ny, out n, out nx);

          alglib.rbfreport rep;
          try
          {
            alglib.rbfcreate(nx, ny, out model);
            // Scales let inputs of very different ranges be treated comparably. Without them every
            // input axis uses the same scale.
            if (s != null && s.Length > 0)
              alglib.rbfsetpointsandscales(model, dataXY, s);
            else
              alglib.rbfsetpoints(model, dataXY);

            // When the subclass rejects the configuration, the out model is set back to null so
            // the caller ends up unprepared.
            if (!SetAlgorithm(model))
            {
              model = null;
              return false;
            }

            alglib.rbfbuildmodel(model, out rep);
          }
          catch (Exception e)
          {
            alglib_ThrowAlglibException(e);
            return false;
          }
          // The caller's model reference is already assigned at this point; the return value alone
          // reports whether the build met termination type 1.
          return (rep.terminationtype == 1);
        }

        /// <summary>
        /// Checked by both Prepare overloads before anything else, and copied by Rbf.CreateCopy.
        /// </summary>
        public Boolean PreparingLocked
        {
          get { return _preparingLocked; }
          set { _preparingLocked = value; }
        }

        public void CalcInit()
        {
          CalcThreadBuffers.Clear();
        }

        #region Реализации "Алгоритма"
        public override Boolean Prepared
        {
          get { return null != _model; }
        }

        public override Boolean Prepare(List<double[]> dataXsY)
        {
          return Prepare(dataXsY, 1);
        }

        /// <summary>
        /// The model is built straight into _model through the out parameter, so a rejected
        /// configuration also clears the current model.
        /// </summary>
        public override Boolean Prepare(List<double[]> dataXsYs, int ny)
        {
          if (PreparingLocked) return false;
          return Prepare(dataXsYs, ny, null, out _model);
        }

        /// <summary>
        /// Settings live in subclasses; here only the model and the buffers that depend on it are
        /// discarded.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
        {
          _model = null;
          CalcInit();
        }

        public override double Calculate(double[] xVals)
        {
          return CalculateVector(xVals)[0];
        }

        /// <summary>
        /// Returns all outputs for one input vector. Buffer handling matches IDW: lookup under
        /// lock, evaluation outside it.
        /// </summary>
        public override Double[] CalculateVector(double[] xVals)
        {
          alglib.rbfcalcbuffer buf;
          // Locking on the instance serializes buffer creation for all threads using this
          // algorithm.
          lock (this)
          {
            var threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (!CalcThreadBuffers.ContainsKey(threadId))
            {
              alglib.rbfcreatecalcbuffer(_model, out buf);
              CalcThreadBuffers.AddOrUpdate(threadId, buf, (key, existingVal) =>
              {
                throw new ArgumentException("CalcThreadBuffers.AddOrUpdate error: key already exists.");
              });
            }
            else
            {
              buf = CalcThreadBuffers[threadId];
            }
          }
          // The one-element array is passed by ref so alglib can supply an array with one value
          // per model output. The static Calculate indexes it by the output number.
          double[] results = new double[1] { 0 };
          try
          {
            alglib.rbftscalcbuf(_model, buf, xVals, ref results);
          }
          catch (Exception e)
          {
            alglib_ThrowAlglibException(e);
            return null;
          }
          
          return results;
        }

        /// <summary>
        /// alglib string serialization, the same scheme as IDW.
        /// </summary>
        public override Byte[] Serialize()
        {
          if (_model == null) return new Byte[0];
          String s_model;
          alglib.rbfserialize(_model, out s_model);
          return System.Text.Encoding.UTF8.GetBytes(s_model);
        }

        public override void Deserialize(Byte[] data)
        {
          alglib.rbfunserialize(System.Text.Encoding.UTF8.GetString(data), out _model);
        }
        #endregion
      }

      //-----------------------------------------------------------------
      /// <summary>
      /// Алгоритм Radial Basis Function (RBF)
      /// </summary>
      public class Rbf : RbfBase
      {
        /// <summary>
        /// 0 for RBase means "use the recommended or default value". SetAlgorithm replaces 0, and
        /// anything below MinimumRBase, with DefaultRBase before building.
        /// </summary>
        public const double NeedRecommendedRBase = 0;
        public const double DefaultRBase = 3;
        public const double MinimumRBase = 1;
        public const int DefaultNLayers = 5;
        public const double DefaultLambdaNS = 0;
        public const double DefaultK = 2.5;

        /// <summary>
        /// Vector is the multi-output mode. One model serves every output column, and the three
        /// aliases share its value.
        /// </summary>
        public enum Modes
        {
          Linear = 0,
          Constant = 1,
          Zero = 2,
          Vector = 3,
          MultiVariantKV3 = Vector, RBF_MODE_OPTIMIZE = Vector, Recommended = Vector // the names the approximation program uses for the vector RBF
        }

        public Modes Mode;
        public double RBase;
        public int NLayers = DefaultNLayers;
        public double LambdaNS;
        /// <summary>
        /// Per-input scales passed to alglib when UseS is true. Values that are not positive are
        /// raised to SMin by CorrectS.
        /// </summary>
        public double[] S;
        /// <summary>
        /// When true, Prepare makes sure S fits the data before building; when false, points are
        /// loaded without scales.
        /// </summary>
        public Boolean UseS = true;
        public double K = DefaultK;

        public Rbf()
        {
        }

        public Rbf(Modes mode)
          : this()
        {
          Mode = mode;
        }

        public const double SMin = 0.000001;

        /// <summary>
        /// Replaces zero or negative scales with SMin. Example: [0.5, 0, -2] becomes [0.5,
        /// 0.000001, 0.000001]. A null S is left alone.
        /// </summary>
        public void CorrectS()
        {
          if (null == S) return;
          for (var i = 0; i < S.Length; i++ )
            if (S[i] <= 0) S[i] = SMin;
        }

        /// <summary>
        /// Рекомендуемое значение RBase.
        /// </summary>
        /// <param name="limits">Границы диапазона интерполяции.</param>
        /// <param name="round">Округлять.</param>
        /// <returns>R.</returns>
        public static Double RecommendRBase(List<lornetroFrequencyDiagram.Limit> limits, bool round = true)
        {
          // rMax starts at 0, so only positive range maxima can raise it; with all maxima at or
          // below 0 the default radius is used.
          var rMax = 0.0;
          foreach (var item in limits)
            if (rMax < item.Max) rMax = item.Max;

          // The recommendation scales the widest range by the default factor: a largest Max of 2.5
          // gives 7.5, and of 0.2 gives 0.6, which the next line lifts to 3 because it is below
          // the minimum.
          var rBaseRec = 0 == rMax ? Rbf.DefaultRBase : rMax * Rbf.DefaultRBase;
          if (rBaseRec < Rbf.MinimumRBase) rBaseRec = Rbf.DefaultRBase;

          // Values of 10 or more are rounded to whole numbers when requested; smaller ones keep
          // their fraction. 12.6 becomes 13, while 7.5 stays 7.5.
          return round && !(rBaseRec < 10) ? Math.Round(rBaseRec) : rBaseRec;
        }

        /// <summary>
        /// Рекомендуемое значение RBase.
        /// </summary>
        /// <param name="paramCount">Размерность X.</param>
        /// <param name="values">Значения параметров.</param>
        /// <returns>R.</returns>
        public static Double RecommendRBase(int paramCount, List<double[]> values)
        {
          // Computes per-input limits from the data values with the limits helper, then applies
          // the rule above with rounding.
          var limits = lornetroFrequencyDiagram.CalcLimits(paramCount, lornetroFrequencyDiagram.SourceTypes.Steps, values, true, true);
          return Rbf.RecommendRBase(limits, true);
        }

        #region Реализации "Алгоритма"

        /// <summary>
        /// Linear and Vector use alglib's hierarchical RBF with RBase, NLayers and LambdaNS, after
        /// writing back a default RBase when it is 0 or below the minimum. Constant and Zero only
        /// set the polynomial term. Any other value rejects the build.
        /// </summary>
        protected override Boolean SetAlgorithm(alglib.rbfmodel model)
        {
          switch (Mode)
          {
            case Modes.Linear:
            case Modes.Vector:
              // This writes to the field, so after a build the algorithm holds the radius actually
              // used; SaveAlgorithm then stores 3 instead of 0 and no longer writes Auto.
              if (RBase == 0) RBase = Rbf.DefaultRBase;
              else if (RBase < MinimumRBase) RBase = Rbf.DefaultRBase;
              alglib.rbfsetalgohierarchical(model, RBase, NLayers, LambdaNS);
              break;
            case Modes.Constant: alglib.rbfsetconstterm(model); break;
            case Modes.Zero: alglib.rbfsetzeroterm(model); break;
            default: return false;
          }
          return true;
        }

        /// <summary>
        /// Only Vector mode may train on several outputs at once; the other modes accept ny == 1
        /// and otherwise report failure without building.
        /// </summary>
        private Boolean Prepare(Modes mode, List<double[]> data, int ny, double[] s, out alglib.rbfmodel model)
        {
          model = null;

          var valid = (Modes.Vector == mode || 1 == ny) ? true : false;
          return valid ? Prepare(data, ny, s, out model) : false;
        }

        /// <summary>
        /// Copies every setting, clones S and deep-copies the model, so changing the copy's scales
        /// cannot affect the original.
        /// </summary>
        public override Algorithm CreateCopy()
        {
          return new Rbf()
          {
            CoefDeterm = this.CoefDeterm,
            K = this.K,
            LambdaNS = this.LambdaNS,
            Mode = this.Mode,
            NLayers = this.NLayers,
            PreparingLocked = this.PreparingLocked,
            RBase = this.RBase,
            UseS = this.UseS,
            S = this.S != null ? this.S.ToArray() : null,
            _model = _model != null ? (alglib.rbfmodel)_model.make_copy() : null,
            _checked = this._checked
          };
        }

        /// <summary>
        /// Makes sure S is present before building. It is recomputed from the data with RBase and K
        /// when it is null, does not match the input count, or contains only 1s; any other S of the
        /// right length is kept as given.
        /// </summary>
        public override Boolean Prepare(List<double[]> dataXsYs, int ny)
        {
          if (PreparingLocked) return false;
          if (UseS)
          {
            int nx = dataXsYs[0].Length - ny;
            // nx counts the input columns: a 5-column row with ny = 2 has 3 inputs.
            var needInit = null == S || S.Length != nx;
            if (!needInit)
            {
              // The loop stops at the first element that is not 1. needInit stays true only when
              // every scale is exactly 1: [1, 1] is recomputed, [1, 0.5] is kept.
              needInit = true;
              for (var i = 0; i < S.Length && needInit; needInit = S[i++] == 1) ;
            }

            if (needInit)
            {
              S = Utils.ReInitS(dataXsYs, nx, RBase, K);
            }
          }

          return Prepare(Mode, dataXsYs, ny, UseS ? S : null, out _model);
        }

        /// <summary>
        /// Scales are always discarded, so the next Prepare with UseS recomputes them. Dropped
        /// settings return to the automatic values (RBase 0, 5 layers, LambdaNS 0), while K and
        /// UseS are kept.
        /// </summary>
        public override void Unprepare(Boolean dropSettings)
        {
          S = null;
          if (dropSettings)
          {
            RBase = 0;
            NLayers = 5;
            LambdaNS = 0;
          }
          base.Unprepare(dropSettings);
        }

        /// <summary>
        /// The name depends on Mode, and Algorithms dictionaries are keyed by Name, so changing
        /// Mode after an Rbf has been added leaves it under its old key.
        /// </summary>
        public override string Name
        {
          get
          {
            switch (Mode)
            {
              case Modes.Zero:
                return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfZero_Name;
              case Modes.Constant:
                return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfConstant_Name;
              case Modes.Linear:
                return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfLinear_Name;
              case Modes.Vector:
                return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfVector_Name;
            }
            return "ERROR";
          }
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class RbfPlateSpline : RbfBase
      {
        /// <summary>
        /// Thin-plate spline RBF with no settings of its own. Only the model and the checked flag
        /// are copied, and CoefDeterm starts at NaN in the copy.
        /// </summary>
        public RbfPlateSpline()
        {
        }

        protected override Boolean SetAlgorithm(alglib.rbfmodel model)
        {
          alglib.rbfsetalgothinplatespline(model);
          return true;
        }

        public override Algorithm CreateCopy()
        {
          return new RbfPlateSpline()
          {
            _model = _model != null ? (alglib.rbfmodel)_model.make_copy() : null,
            _checked = this._checked
          };
        }

        /// <summary>
        /// Static so the display name can be read without creating an instance; it is also the
        /// dictionary key for this algorithm.
        /// </summary>
        public static string AlgName = SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfPlateSpline_Name;
        public override string Name
        {
          get { return SelteRexModel.Algorithms.RbfPlateSpline.AlgName; }
        }
      }

      //-----------------------------------------------------------------
      public class RbfHarmonic : RbfBase
      {
        /// <summary>
        /// Biharmonic RBF. Like the thin-plate variant it has no tunable settings and copies only
        /// its model and checked flag.
        /// </summary>
        public RbfHarmonic()
        {
        }

        protected override Boolean SetAlgorithm(alglib.rbfmodel model)
        {
          alglib.rbfsetalgobiharmonic(model);
          return true;
        }

        public override Algorithm CreateCopy()
        {
          return new RbfHarmonic()
          {
            _model = _model != null ? (alglib.rbfmodel)_model.make_copy() : null,
            _checked = this._checked
          };
        }

        public static string AlgName = SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfHarmonic_Name;
        public override string Name
        {
          get { return SelteRexModel.Algorithms.RbfHarmonic.AlgName; }
        }
      }

      //-----------------------------------------------------------------
      public class RbfQuadraticAuto : RbfBase
      {
        /// <summary>
        /// Multiquadric RBF whose parameter alglib chooses itself, so nothing beyond the model
        /// needs saving.
        /// </summary>
        public RbfQuadraticAuto()
        {
        }

        protected override Boolean SetAlgorithm(alglib.rbfmodel model)
        {
          alglib.rbfsetalgomultiquadricauto(model);
          return true;
        }

        public override Algorithm CreateCopy()
        {
          return new RbfQuadraticAuto()
          {
            _model = _model != null ? (alglib.rbfmodel)_model.make_copy() : null,
            _checked = this._checked
          };
        }

        public static string AlgName = SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfQuadraticAuto_Name;
        public override string Name
        {
          get { return SelteRexModel.Algorithms.RbfQuadraticAuto.AlgName; }
        }
      }

      //------------------------------------------------------------------------------------------
      public class LeastSquaresBase : Algorithm
      {
        /// <summary>
        /// LoadAlgorithm unchecks every algorithm of this family on load and does not read its
        /// stored data.
        /// </summary>
        public enum Modes
        {
          Linear = 0,
          Nonlinear = 1,
        }

        public Modes Mode;
      }

      //-----------------------------------------------------------------
      public class LeastSquaresLinear : LeastSquaresBase
      {
        public LeastSquaresLinear()
        {
          Mode = LeastSquaresBase.Modes.Linear;
        }

        #region Реализации "Алгоритма"
        /// <summary>
        /// Solves a linear least-squares problem with the last column as the target and all other
        /// columns as basis values, and reports success when the report's average error is a
        /// number.
        /// </summary>
        public override Boolean Prepare(List<double[]> dataXsY)
        {
          var xs = AlgorithmHelper.PrepareDataX(dataXsY);
          int info;
          double[] c;
          alglib.lsfitreport rep;
          alglib.lsfitlinear(AlgorithmHelper.PrepareDataY(dataXsY), xs, out info, out c, out rep);
          return !double.IsNaN(rep.avgerror);
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LeastSquaresLinear_Name; }
        }
        #endregion
      }

      //-----------------------------------------------------------------
      public class LeastSquaresNonlinear : LeastSquaresBase
      {
        protected alglib.lsfitstate _interpolant = null;

        #region Реализации "Алгоритма"
        public override void Unprepare(Boolean dropSettings)
        {
          _interpolant = null;
        }

        public LeastSquaresNonlinear()
        {
          Mode = LeastSquaresBase.Modes.Linear;
        }

        public override string Name
        {
          get { return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LeastSquaresNonlinear_Name; }
        }

        private static void function(double[] coeff, double[] x, ref double func, object obj)
        {
          // this callback calculates f(c,x)=c[0]/((1+c[1]*c[2]*x)^(1/c[3]))
          func = coeff[0] / Math.Pow(1 + coeff[1] * coeff[2] * x[0], 1 / coeff[3]);
        }

        private static bool Prepare(List<double[]> dataXsY, double[] c, double diffstep, out alglib.lsfitstate state)
        {
          double[,] x = { { -1 }, { -0.8 }, { -0.6 }, { -0.4 }, { -0.2 }, { 0.0 }, { 0.2 }, { 0.4 }, { 0.6 }, { 0.8 }, { 1.0 } };
          double[] y = { 0.22, 0.38, 0.58, 0.79, 0.94, 1.00, 0.94, 0.79, 0.58, 0.38, 0.22 };
          c = new double[] { 0.22, 0.38, 0.58, 0.79, 0.94, 1.00, 0.94, 0.79, 0.58, 0.38, 0.22 };
          diffstep = 0.0001;

          alglib.lsfitcreatef(x, y, c, diffstep, out state);
          alglib.lsfitfit(state, function, null, null);
          return true;
        }

        public override Boolean Prepare(List<double[]> dataXsY)
        {
          var ys = AlgorithmHelper.PrepareDataY(dataXsY);

          return Prepare(dataXsY, ys, 0.000001, out _interpolant);
        }

        public static Double Calculate(alglib.lsfitstate lsfitstate, double[] xVals)
        {
          return lsfitstate.g[0];
        }

        public override Double Calculate(double[] xVals)
        {
          return Calculate(_interpolant, xVals);
        }
        #endregion
      }
      #endregion
    }
    //-------------------------------------------------------------------------

    public enum Modes
    {
      /// <summary>
      /// Run modes of the model. Start and Stop act only in Model, the mode that turns on the
      /// polling loop over the input, output and stop files.
      /// </summary>
      None,
      Model,
      Interactive,
      Batch,
      Remote
    }

    /// <summary>
    /// Input and output column counts; -1 means not set. ParamsCount fills it as Params.Count minus
    /// the output count.
    /// </summary>
    public class ModelParamCount
    {
      public Int32 Inputs = -1;
      public Int32 Outputs = -1;

      public ModelParamCount(int inputs, int outputs)
      {
        Inputs = inputs;
        Outputs = outputs;
      }
    }
    //-------------------------------------------------------------------------
    public static readonly String LogFileNameDefault = "log.dat";
    /// <summary>
    /// Default file names are relative to WorkDir. SaveExe turns them into per-model names through
    /// GenerateFileName, for example model_in.dat.
    /// </summary>
    public static readonly String InFileNameDefault = "in.dat";
    public static readonly String OutFileNameDefault = "out.dat";
    //-------------------------------------------------------------------------
    public Modes Mode = Modes.None;
    /// <summary>
    /// Written to the Root's Version attribute on save. On load, Version below 3 also fixes
    /// FileFormat, and values of 6 or less enable the lagrange name and skip reading the Polynomial
    /// Mode attribute.
    /// </summary>
    public const Int32 VersionCurrent = 30;
    public Int32 Version = VersionCurrent;

    /// <summary>
    /// Fixed name under which SaveExe embeds the saved XML in the generated executable and stores
    /// its temporary copy.
    /// </summary>
    public const string AmdlResourceName = "Resource_447BF64C1164479794770362F6569A8A.amdl";
    /// <summary>
    /// XML layout selector. 1 is a model with data embedded, 2 a project with every algorithm and
    /// its state, and 3 a model for a single shared algorithm set whose data lives in a sibling
    /// .csv file.
    /// </summary>
    public Int32 FileFormat = 0;

    //-------------------------------------------------------------------------
    private static readonly double MaxCalcResult = 7.922816251426434e+26;
    /// <summary>
    /// Results beyond ±MaxCalcResult are clamped to this range by Calculate.
    /// </summary>
    private static readonly double MinCalcResult = -MaxCalcResult;

    //-------------------------------------------------------------------------
    public List<double[]> Data = new List<double[]>();
    /// <summary>
    /// Maps a global column index to the list of string values that column's numbers stand for.
    /// When null or empty, all values are plain numbers.
    /// </summary>
    public Dictionary<Int32, ParamEntry> MapStringOutParams = null;
    public List<String> Params = new List<String>();
    /// <summary>
    /// One Algorithms set per output column, in column order. Row width minus this count gives the
    /// number of inputs.
    /// </summary>
    public List<Algorithms> AlgorithmList = new List<Algorithms>();
    /// <summary>
    /// id-to-algorithm table used during one Save or Load, so a shared vector Rbf is written once
    /// and read back as one instance. It is cleared at the start and end of both operations.
    /// </summary>
    Dictionary<String, Object> _references = new Dictionary<String, Object>();

    /// <summary>
    /// Reset to 0 at the start of Save.
    /// </summary>
    public Int32 LastErrorCode = 0;

    //-------------------------------------------------------------------------
    public String LogFileName = LogFileNameDefault;
    public String InFileName = InFileNameDefault;
    public String OutFileName = OutFileNameDefault;
    //-------------------------------------------------------------------------
    private String _workDir = null;
    /// <summary>
    /// Resolved lazily. If the process start info has no working directory, the executable's base
    /// directory is used, and creating a missing directory is tried once with any failure ignored.
    /// </summary>
    public String WorkDir {
      get {
        if (null == _workDir)
        {
          _workDir = Process.GetCurrentProcess().StartInfo.WorkingDirectory;
          if (String.IsNullOrEmpty(_workDir))
          {
            Console.WriteLine("Рабочему процессу не указали текущий каталог. Будет взят каталог исполняемого файла.");
            _workDir = AppDomain.CurrentDomain.BaseDirectory;
          }
          if (!Directory.Exists(_workDir))
          {
            try { Directory.CreateDirectory(_workDir); }
            catch { }
          }
        }
        return _workDir;
      }
      set { _workDir = value; }
    }

    private String MakeFullWorkPath(String fileName)
    {
      return Path.Combine(WorkDir, fileName);
    }

    /// <summary>
    /// The stop-signal file "stop.sgn" in WorkDir. Its presence makes the timer handler delete it,
    /// log the fact and exit.
    /// </summary>
    public String StopFilePath {
      get { return MakeFullWorkPath("stop.sgn"); }
    }

    /// <summary>
    /// Joins prefix and postfix with an underscore: "model" and "in.dat" give "model_in.dat".
    /// </summary>
    public static String GenerateFileName(String fileNamePrefix, String postfix)
    {
      return fileNamePrefix + '_' + postfix;
    }

    /// <summary>
    /// Keeps the model's directory and replaces its extension with the suffix: "dir/model.exe" with
    /// "in.dat" gives "dir/model_in.dat".
    /// </summary>
    public static String GenerateFilePath(String modelPath, String postfix)
    {
      return GenerateFileName(Path.Combine(Path.GetDirectoryName(modelPath), Path.GetFileNameWithoutExtension(modelPath)), postfix);
    }

    public String LogFilePath {
      get { return MakeFullWorkPath(LogFileName); }
    }

    public String InFilePath {
      get { return MakeFullWorkPath(InFileName); }
    }

    public String OutFilePath {
      get { return MakeFullWorkPath(OutFileName); }
    }

    // Файл может быть открыт другим процессом, поэтому запись повторяется несколько раз с паузой.
    public static void WriteFile(String path, String text)
    {
      WriteFile(path, text, Encoding.Default);
    }

    /// <summary>
    /// Pause between attempts when the file cannot be opened.
    /// </summary>
    public static int WriteFileWaitingMs = 500;
    /// <summary>
    /// Tries up to ten times to open the file exclusively, sleeping WriteFileWaitingMs after each
    /// failed open. A failure while writing is swallowed and not retried, and after ten failed
    /// opens the method returns without an error.
    /// </summary>
    public static void WriteFile(String path, String text, Encoding encoding)
    {
      for (var c = 0; c < 10; c++)
      {
        try
        {
          // FileMode.Create truncates an existing file, and FileShare.None keeps other readers out
          // until the stream is closed.
          var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
          try
          {
            var bytes = encoding.GetBytes(text);
            fileStream.Write(bytes, 0, bytes.Length);
          }
          catch { }
          // Reached whether or not the write succeeded, so the handle is released before the loop
          // breaks.
          if (null != fileStream) fileStream.Close();
        }
        catch
        {
          // Only a failed open reaches here; the loop then retries with the next attempt.
          System.Threading.Thread.Sleep(SelteRexModel.WriteFileWaitingMs);
          continue;
        }
        break;
      }
    }

    public void WriteLogFile(String s)
    {
      WriteFile(LogFilePath, s);
    }

    /// <summary>
    /// Every error path of the timer handler ends here: the message goes to the log and the process
    /// exits with code 0.
    /// </summary>
    public void WriteLogFileAndExit(String s)
    {
      WriteLogFile(s);
      Exit();
    }

    private void WriteInFile(String s)
    {
      WriteFile(InFilePath, s);
    }

    private void WriteOutFile(String s)
    {
      WriteFile(OutFilePath, s);
    }

    /// <summary>
    /// Stops the timer before exiting so no further tick starts during shutdown.
    /// </summary>
    private void Exit()
    {
      _timerModel.Stop();
      Environment.Exit(0);
    }
    //-------------------------------------------------------------------------
    public class MuiConst
    {
      /// <summary>
      /// Display strings and message templates. The fields are static and writable, so they can be
      /// replaced at run time, and the algorithm Name properties return them as dictionary keys.
      /// </summary>
      public class nmMUISupport
      {
        public class Approximator
        {
          public static String Algorithm_UserDefined_Name = "User Defined (UD)";
          public static String Algorithm_Polynomial_Name = "Polynomial Interpolation (PI)";
          public static String Algorithm_PolynomialFit_Name = "Polynomial Fitting (PF)";
          public static String Algorithm_Rational_Name = "Rational Interpolation (RI)";
          public static String Algorithm_RationalFit_Name = "Rational Fitting (RF)";
          public static String Algorithm_LinearSpline_Name = "Linear Spline (SLI)";
          public static String Algorithm_CubicSpline_Name = "Cubic Spline (SCI)";
          public static String Algorithm_CatmullRomSpline = "Catmull-Rom Spline (SCRI)";
          public static String Algorithm_AkimaSpline_Name = "Akima Spline (SAI)";
          public static String Algorithm_CubicSplineFit_Name = "Cubic Spline Fitting (SCF)";
          public static String Algorithm_HermiteSplineFit_Name = "Hermite Spline Fitting (SHF)";
          public static String Algorithm_PenalizedSplineFit_Name = "Penalized Spline Fitting (SPF)";
          public static String Algorithm_IDW_Name = "IDW";
          public static String Algorithm_LinearNoise_Name = "IDW for noise, simple (IDWN-S)";
          public static String Algorithm_QuadraticNoise_Name = "IDW for noise (IDWN)";
          public static String Algorithm_LinearShepard_Name = "Shepard, simple (SH-S)";
          public static String Algorithm_QuadraticShepard_Name = "Shepard (SH)";
          public static String Algorithm_LeastSquaresLinear_Name = "Linear Least Square";
          public static String Algorithm_LeastSquaresNonlinear_Name = "Nonlinear Least Square";
          public static String Algorithm_RbfLinear_Name = "RBF, Linear Model (RBF-L)";
          public static String Algorithm_RbfConstant_Name = "RBF, Constant Model (RBF-C)";
          public static String Algorithm_RbfZero_Name = "RBF, Zero Model  (RBF-Z)";
          public static String Algorithm_RbfVector_Name = "RBF";
          public static String Algorithm_RbfPlateSpline_Name = "RBF Plate Spline";
          public static String Algorithm_RbfHarmonic_Name = "RBF Harmonic";
          public static String Algorithm_RbfQuadraticAuto_Name = "RBF Auto Quadratic";

          public static String SelteRexModel_LoadXml_RootNodeNotFound_Err_Msg = "Wrong format! The 'Root' node was not found.";
          public static String SelteRexModel_LoadXml_NameAttributeNotFound_Err_Msg = "Wrong format! 'Name' attribute is invalid or missed for 'Algorithm' node: '{0}'.";
          public static String SelteRexModel_LoadXml_UnknownSplineName_Err_Msg = "Wrong format! Unknown spline algorithm mode or missing 'Mode' attribute: '{0}'.";
          public static String SelteRexModel_LoadXml_UnknownShepardName_Err_Msg = "Unknown Shepard algorithm mode or missing 'Mode' attribute: '{0}'.";
          public static String SelteRexModel_LoadXml_UnknowNoiseName_Err_Msg = "Unknown Noise algorithm mode or missing 'Mode' attribute: '{0}'.";
          public static String SelteRexModel_LoadXml_UnknownPolynomialName_Err_Msg = "Unknown Polynomial algorithm grid type or missing 'Mode' attribute: '{0}'.";
          public static String SelteRexModel_LoadXml_UnknowAlgName_Err_Msg = "Unsupported or unknown algorithm: '{0}'.";
          public static String SelteRexModel_LoadXml_Data_ParametersMismatch_Err_Msg = "'Data' node has the invalid data: the number of parameters in different lines does not match.\r\nLine: {0}";
          public static String SelteRexModel_LoadXml_Data_ParameterNotNumeric_Err_Msg = "'Data' node has the invalid data: value is not converted to numeric.\r\nLine: {0}\r\nValue: {1}";
          public static String SelteRexModel_LoadXml_Algorithms_Err_Msg = "Algorithms not found.";

          public static String Log_Msg_Err_DataIsEmpty = "Error! Data is empty (model is not initialized).";
          public static String Log_Msg_Err_CannotReadInFile = "Error! An error occurred while trying to read the input file. The file may be locked:\r\n{0}";
          public static String Log_Msg_Err_CannotConvertValue = "Error! Cannot convert loaded input parameter value to numeric: '{0}'";
          public static String Log_Msg_Err_NoAlgorithms = "Error! Algorithms list is empty (model is not initialized).";
          public static String Log_Msg_Err_ParamsMismatch = "Error! The number of parameters in the input file ({0}) and in the model data ({1}) does not match.";
          public static String Log_Msg_Err_ApproximationFailed = "Error! Approximation process failed:\r\n{0}";
          public static String Log_Msg_Success = "Success.";

          /// <summary>
          /// Appended to the first input line of the sample input file, after a dash.
          /// </summary>
          public static String InFileParamValuesRange = "range";

        }
      }
    }
    //-------------------------------------------------------------------------
    private System.Timers.Timer _timerModel = new System.Timers.Timer();
    /// <summary>
    /// Serializes Start, Stop and each tick, so a Stop cannot interleave with a request being
    /// processed.
    /// </summary>
    private object _lockObject_Closed = new object();
    /// <summary>
    /// Write time of the last input file handled successfully; a request is processed only when the
    /// file is newer. Starts at the earliest DateTime, so any existing file counts as new.
    /// </summary>
    private DateTime _lastWriteTime = new DateTime(0);
    private bool _closed;
    /// <summary>
    /// Request counter printed to the console; reset by Start.
    /// </summary>
    private ulong _callNumber;
    /// <summary>
    /// When set, the process exits after the first successful request.
    /// </summary>
    private bool _singleCallMode;

    public SelteRexModel()
    {
      _timerModel.Elapsed += new System.Timers.ElapsedEventHandler(_timerModel_Elapsed);
      // Polling interval of 100 ms.
      _timerModel.Interval = 10d * 10d;
    }
    //-------------------------------------------------------------------------
    public void Start(Boolean singleCall)
    {
      // These are set before the mode check, so they take effect even outside Model mode, where
      // the timer is not started.
      _singleCallMode = singleCall;
      _callNumber = 0;
      if (Mode != Modes.Model) return;
      lock (_lockObject_Closed)
      {
        // The previous log is removed, so the log only ever shows this run's last result.
        File.Delete(LogFilePath);
        _timerModel.Start();
      }
    }

    /// <summary>
    /// Sets _closed under the lock; a tick already waiting on the lock then returns at once, and a
    /// tick in progress will not restart the timer.
    /// </summary>
    public void Stop()
    {
      if (Mode != Modes.Model) return;
      lock (_lockObject_Closed)
      {
        _closed = true;
        if (_timerModel.Enabled) _timerModel.Stop();
      }
    }

    /// <summary>
    /// One polling step. The timer is stopped while the request runs and restarted at the end, so
    /// ticks never overlap. It checks for empty data and the stop file, reads a new input file,
    /// validates the values, evaluates every selected output, and writes the output and log files.
    /// </summary>
    private void _timerModel_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
      lock (_lockObject_Closed)
      {
        if (_closed) return;
        _timerModel.Stop();
        // System.Timers.Timer raises Elapsed on pool threads, so the per-thread number format is
        // reset on every tick.
        Utils.ResetThreadNumberDecimalSeparator();

        // Without data no algorithm can have been prepared, so the process exits instead of
        // waiting.
        if (0 == Data.Count)
        {
          WriteLogFileAndExit(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_DataIsEmpty);
          return;
        }

        if (File.Exists(StopFilePath))
        {
          DeleteStopFile();
          WriteLogFileAndExit(String.Format("Stop file found: \"{0}\"", StopFilePath));
          return;
        }

        if (File.Exists(InFilePath))
        {
          var lastWriteTime = File.GetLastWriteTime(InFilePath);
          // Only a newer write time counts as a new request. The same file is not processed twice,
          // and a request that fails exits the process anyway.
          if (lastWriteTime > _lastWriteTime)
          {
            _callNumber++;
            Console.WriteLine("\r\n#" + _callNumber.ToString());

            String[] inLines = null;
            // Reading is retried up to ten times at 500 ms intervals in case the writer still
            // holds the file, and the stop file is checked between attempts.
            for (var i = 0; i < 10 && null == inLines; i++)
            {
              try
              {
                inLines = File.ReadAllLines(InFilePath, Encoding.Default);
              }
              catch
              {
                System.Threading.Thread.Sleep(500);
                if (File.Exists(StopFilePath))
                {
                  DeleteStopFile();
                  WriteLogFileAndExit(String.Format("Stop file found: \"{0}\"", StopFilePath));
                  return;
                }
              }
            }
            if (null == inLines)
            {
              WriteLogFileAndExit(String.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_CannotReadInFile, InFilePath));
              return;
            }
            Console.WriteLine("=== Inputs ===\r\n" + String.Join("\r\n", inLines));

            var inValues = new List<double>();
            foreach (var line in inLines)
            {
              if (String.IsNullOrWhiteSpace(line)) continue;
              // Only the first token of each non-blank line is a value; tabs and spaces separate
              // tokens, so trailing text such as "(X1)" is ignored.
              var cells = line.Split("\t ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
              if (0 == cells.Length) continue;
              double value;
              // The value is parsed with the current culture first and again with commas changed
              // to dots, so "1,5" is accepted in either form.
              if (!Double.TryParse(cells[0], out value) && !Double.TryParse(cells[0].Replace(",", "."), out value))
              {
                WriteLogFileAndExit(String.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_CannotConvertValue, line));
                return;
              }
              inValues.Add(value);
            }

            if (0 == AlgorithmList.Count)
            {
              WriteLogFileAndExit(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_NoAlgorithms);
              return;
            }

            // The values must match the input width: rows of 5 columns with 2 output sets need
            // exactly 3 values.
            if (inValues.Count != Data[0].Length - AlgorithmList.Count)
            {
              WriteLogFileAndExit(String.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_ParamsMismatch, inValues.Count, Data[0].Length - AlgorithmList.Count));
              return;
            }

            try
            {
              // Only the first SelectedOutParams sets are evaluated, each by its first checked
              // algorithm, and results are written in that order.
              var outCount = SelectedOutParams();
              var inCount = Params.Count - outCount;
              var sb = new StringBuilder();
              for (var i = 0; i < outCount; i++)
              {
                // The output index i selects this output's column when the algorithm is a shared
                // vector Rbf.
                var result = Calculate(AlgorithmList[i].CheckedAlgorithmsList()[0], inValues.ToArray(), i);
                var resultObj = GetMappingObj(inCount + i, result);
                // Each output line holds the value (translated to its string name when the column
                // is mapped) followed by the parameter name, or by its index when Params is empty.
                sb.AppendFormat("{0} ({1})\r\n", resultObj, Params.Count > 0 ? Params[inCount + i] : i.ToString());
              }
              WriteOutFile(sb.ToString());
              Console.Write("=== Outputs ===\r\n" + sb.ToString());
            }
            catch (Exception exc)
            {
              // alglib exceptions carry their text in msg, which is preferred here over
              // Exception.Message.
              var msg = String.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_ApproximationFailed, exc is alglib.alglibexception ? ((alglib.alglibexception)exc).msg : exc.Message);
              WriteLogFileAndExit(msg);
              return;
            }

            // Recorded only after the output file was written, then the log reports success.
            _lastWriteTime = lastWriteTime;
            WriteLogFile(MuiConst.nmMUISupport.Approximator.Log_Msg_Success);
            if (_singleCallMode) Exit();
          }
        }

        // A Stop during processing prevents the restart.
        if (_closed) return;
        _timerModel.Start();
      }
    }

    /// <summary>
    /// Gives up silently after ten failed deletions 50 ms apart; a missing file ends the loop at
    /// once.
    /// </summary>
    private void DeleteStopFile()
    {
      for (var attempt = 0; attempt < 10; )
      {
        try
        {
          if (File.Exists(StopFilePath)) File.Delete(StopFilePath);
          return;
        }
        catch
        {
          attempt++;
          System.Threading.Thread.Sleep(50);
        }
      }
    }

    /// <summary>
    /// Runs the given model executable hidden with "-amdl", waits about ten seconds, and returns
    /// the path of the .amdl file expected next to it. A process that does not finish is closed,
    /// then killed, and an exception is thrown, as it is when the file is missing.
    /// </summary>
    public static String RequestAmdlFile(String amdlExeModelPath)
    {
      var startInfo = new ProcessStartInfo(amdlExeModelPath, "-amdl");
      startInfo.WindowStyle = ProcessWindowStyle.Hidden;
      Process process;
      try
      {
        process = Process.Start(startInfo);
      }
      catch (Exception)
      {
        throw new Exception("Unknown exception occuired while thw process was starting. Maybe executable approximation model file does not exist: " + amdlExeModelPath);
      }

      // 101 checks of 100 ms each, so attempts ends at -1 only when the process is still running
      // after the last one.
      var attempts = 100;
      for (; !process.HasExited && attempts >= 0; attempts--)
        System.Threading.Thread.Sleep(100);

      // Escalates from closing the main window to releasing the handle to killing the process,
      // waiting 500 ms before each check.
      if (attempts < 0)
      {
        if (!process.HasExited)
        {
          process.CloseMainWindow();
          System.Threading.Thread.Sleep(500);
          if (!process.HasExited)
          {
            process.Close();
            System.Threading.Thread.Sleep(500);
            if (!process.HasExited) process.Kill();
          }
        }
        throw new Exception("Process not finished. It was terminated. Maybe invalid executable approximation model file or approximation model file is not executable: " + amdlExeModelPath);
      }

      // The expected file has the executable's name with the .amdl extension, in the same
      // directory.
      var amdlFilePath = Path.Combine(Path.GetDirectoryName(amdlExeModelPath), Path.GetFileNameWithoutExtension(amdlExeModelPath) + ".amdl");
      if (!File.Exists(amdlFilePath))
        throw new Exception("AMDL-file not created. Maybe invalid executable approximation model file or approximation model file is not executable: " + amdlExeModelPath);
      return amdlFilePath;
    }
    //-------------------------------------------------------------------------
    public List<double[]> SetMappingData(List<object[]> data, out Dictionary<int, ParamEntry> map, bool useNames = true, string defaultName = null)
    {
      // Converts mixed rows into numbers, with string columns mapped to indices, and keeps the
      // result as Data and the map as MapStringOutParams.
      Data = ParamEntry.SetMappingData(data, out map, useNames, defaultName, ParamEntry.MapDataModes.Full);
      MapStringOutParams = map;
      return Data;
    }

    public void SetMappingData(List<object[]> data, bool useNames = true, string defaultName = null)
    {
      Dictionary<int, ParamEntry> map;
      SetMappingData(data, out map, useNames, defaultName);
    }

    /// <summary>
    /// Reverse of SetMappingData: numeric rows become object rows with mapped columns shown as
    /// their names.
    /// </summary>
    public List<object[]> GetMappingData(List<double[]> data)
    {
      return ParamEntry.GetMappingData(data, MapStringOutParams);
    }

    /// <summary>
    /// row holds values starting at global column inputCount. When no map applies, every value is
    /// copied as a boxed double; a mapped column is turned into its name by rounding to an index.
    /// </summary>
    public static object[] GetMappingDataRow(double[] row, Dictionary<int, ParamEntry> map, int inputCount)
    {
      if (null == row) return null;
      var n = row.Length;
      var result = new object[n];
      // An empty or missing map means every column is numeric.
      if (null == map || 0 == map.Count) for (var j = 0; j < n; j++) result[j] = row[j];
      else
      {
        for (var j = 0; j < n; j++)
        {
          ParamEntry paramEntry;
          var globalIndex = inputCount + j;
          if (!map.TryGetValue(globalIndex, out paramEntry) || null == paramEntry.Names)
          {
            result[j] = row[j];
          }
          else
          {
            var val = row[j];
            // Values out of range become index -1, which yields DefaultName. With names [a, b, c],
            // 1.4 rounds to 1 and gives b, while 2.6 rounds to 3, fails the bound check on the
            // next line and gives DefaultName.
            var int32Index = Double.IsNaN(val) || Double.IsInfinity(val) || val < 0 || val >= paramEntry.Names.Count ? -1 : (Int32)Math.Round(val);
            result[j] = (0 <= int32Index && int32Index < paramEntry.Names.Count) ? paramEntry.Names[int32Index] : paramEntry.DefaultName;
          }
        }
      }
      return result;
    }

    public object[] GetMappingRow(double[] row)
    {
      return GetMappingDataRow(row, MapStringOutParams, InParamsCount());
    }

    public static double[] SetMappingRow(object[] row, Dictionary<int, ParamEntry> map, int inputCount)
    {
      if (null == row) return null;
      // A map is required here; an empty one means no column is mapped.
      if (null == map) throw new ArgumentNullException("map");
      var n = row.Length;
      var result = new double[n];
      for (var j = 0; j < n; j++)
      {
        var val = row[j];
        var globalIndex = inputCount + j;

        ParamEntry paramEntry;
        if (map.TryGetValue(globalIndex, out paramEntry))
        {
          var str = null == val ? "" : val.ToString();
          result[j] = paramEntry.Names.AddOrGetIndex(str);
        }
        else
        {
          try { result[j] = Convert.ToDouble(val); }
          catch { result[j] = Double.NaN; }
        }
      }
      return result;
    }

    /// <summary>
    /// Turns a number into what the caller should show: the mapped object for a column with an
    /// entry, otherwise the number itself.
    /// </summary>
    public static object GetMappingObj(int globalParamIndex, double dbl, Dictionary<int, ParamEntry> map)
    {
      ParamEntry paramEntry;
      return (null == map || !map.TryGetValue(globalParamIndex, out paramEntry) || null == paramEntry) ? (object)dbl : (object)paramEntry.GetMappingObj(dbl, true);
    }

    public object GetMappingObj(int globalParamIndex, double dbl)
    {
      return GetMappingObj(globalParamIndex, dbl, MapStringOutParams);
    }

    /// <summary>
    /// Object-to-number conversion for one column. Mapped columns use the entry's lookup, and, when
    /// appendMapIfNotFound is set, an unknown value is added to the names and gets the new index.
    /// </summary>
    public static Double GetMappingVal(int globalParamIndex, object obj, Dictionary<int, ParamEntry> map, bool appendMapIfNotFound = false)
    {
      ParamEntry paramEntry;
      if (null != map && map.TryGetValue(globalParamIndex, out paramEntry) && null != paramEntry)
      {
        // The second argument is the negation of appendMapIfNotFound, so lookup strictness is the
        // opposite of the append option.
        var result = paramEntry.GetMappingVal(obj, !appendMapIfNotFound);
        if (Double.IsNaN(result) & appendMapIfNotFound)
        {
          result = paramEntry.Names.AddOrGetIndex(null == obj ? null : obj.ToString());
        }

        return result;
      }
      else
      {
        // Unmapped columns are converted as numbers.
        return Utils.IsNumber(obj) ? (double)obj : Convert.ToDouble(obj);
      }
    }

    public Double GetMappingVal(int globalParamIndex, object obj)
    {
      return GetMappingVal(globalParamIndex, obj, MapStringOutParams, false);
    }

    //-------------------------------------------------------------------------
    public virtual Byte[] Encode(Byte[] arr)
    {
      // The base has no encoding, so saving any algorithm with non-empty serialized data requires
      // a subclass that overrides this.
      throw new Exception("Encode must be overrided!");
    }

    /// <summary>
    /// Inverse step used on load: drops the first four bytes and XORs every remaining byte with a
    /// fixed value.
    /// </summary>
    public virtual Byte[] Decode(Byte[] arr)
    {
      List<Byte> l = new List<Byte>(arr);
      l.RemoveRange(0, 4);
      var decoder = Convert.ToByte(15);
      for (var i = 0; i < l.Count; i++)
        l[i] = (byte)(l[i] ^ decoder);
      return l.ToArray();
    }
    //-------------------------------------------------------------------------
    private void SaveAlgorithmData(XmlNode xmlNodeAlgorithm, Algorithms.Algorithm algBase)
    {
      // Non-empty state is GZip-packed and then passed through Encode. An empty array is written
      // as it is, and LoadAlgorithm skips an empty Data text, leaving the algorithm unprepared.
      var dataBytes = algBase.Serialize();
      if (null != dataBytes && 0 != dataBytes.Length)
      {
        dataBytes = Encode(Utils.Compressor.Pack(dataBytes, Utils.Compressor.Type.GZip));
      }
      // A null from Serialize means the algorithm provided no state at all, which is treated as a
      // save failure.
      if (null == dataBytes) throw new Exception("Serialize error. Maybe license problem.");
      // Stored as text produced by the byte-to-string helper; LoadAlgorithm reverses it with
      // StringToByteArray before Decode.
      xmlNodeAlgorithm.AppendNode("Data", Utils.ByteArrayToString(dataBytes), false);
    }

    private void SaveAlgorithm(XmlNode xmlNodeRoot, Algorithms.Algorithm algBase)
    {
      var xmlNodeAlgorithm = xmlNodeRoot.AppendNode("Algorithm");
      // Функции (Rbf) - это один инстанс используемый несколько раз для независимых выходов,
      // де-факто их можно связать с любым одним независимым выходом.
      if (1 == FileFormat && algBase is Algorithms.Rbf && ((Algorithms.Rbf)algBase).Mode == Algorithms.Rbf.Modes.Vector)
      {
        // Search by reference for the instance; a default (null) key means this is the first time
        // it is written.
        var id = _references.FirstOrDefault(pair => pair.Value == algBase).Key;
        if (null != id)
        {
          // Несколько независимых выходов, задается ref ссылающийся на первый найденный
          xmlNodeAlgorithm.AppendAttribute("ref", id);
          return;
        }
        else
        {
          // Fresh unique id for the first occurrence. Later outputs refer to it by ref and skip
          // all other attributes, so only the first node carries data and settings.
          id = "ref_" + Guid.NewGuid().ToString("N");
          _references.Add(id, algBase);
          xmlNodeAlgorithm.AppendAttribute("id", id);
        }
      }

      // Format 3 stores no model state in the file; only the settings are saved.
      if (3 != FileFormat)
        SaveAlgorithmData(xmlNodeAlgorithm, algBase);

      // Only project files keep the checked flag and quality figure per algorithm; model files
      // drop unchecked algorithms instead.
      if (2 == FileFormat) 
      { 
        xmlNodeAlgorithm.AppendAttribute("Checked", algBase.Checked ? "true" : "false");
        if (!Double.IsNaN(algBase.CoefDeterm))
          xmlNodeAlgorithm.AppendAttribute("CoefDeterm", algBase.CoefDeterm.ToString());
      }

      // Each branch writes Name, which LoadAlgorithm maps back to a class, plus that class's
      // settings. Order matters only where types derive from one another, and none of the tested
      // classes do.
      if (algBase is Algorithms.UserDefined)
      {
        var alg = (Algorithms.UserDefined)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "UserDefined");
        xmlNodeAlgorithm.AppendAttribute("Formula", alg.Formula);
      }
      else if (algBase is Algorithms.Polynomial)
      {
        var alg = (Algorithms.Polynomial)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "Polynomial");
        String mode;
        switch (alg.Mode)
        {
          case Algorithms.Polynomial.Modes.General: mode = "General"; break;
          case Algorithms.Polynomial.Modes.Equidistant: mode = "Equidistant"; break;
          case Algorithms.Polynomial.Modes.Chebyshev1: mode = "Chebyshev1"; break;
          case Algorithms.Polynomial.Modes.Chebyshev2: mode = "Chebyshev2"; break;
          default: mode = "Linear"; break;
        }
        xmlNodeAlgorithm.AppendAttribute("Mode", mode);
      }
      else if (algBase is Algorithms.PolynomialFit)
      {
        var alg = (Algorithms.PolynomialFit)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "PolynomialFit");
        // Auto marks the default basis size so loading restores 8 whatever M says.
        xmlNodeAlgorithm.AppendAttribute("Auto", (8 == alg.M) ? "true" : "false");
        xmlNodeAlgorithm.AppendAttribute("M", alg.M.ToString());
      }
      else if (algBase is Algorithms.Rational)
      {
        var alg = (Algorithms.Rational)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "Rational");
        // Auto for any negative degree; loading with Auto sets D back to -1.
        xmlNodeAlgorithm.AppendAttribute("Auto", (alg.D < 0) ? "true" : "false");
        xmlNodeAlgorithm.AppendAttribute("D", alg.D.ToString());
      }
      else if (algBase is Algorithms.RationalFit)
      {
        var alg = (Algorithms.RationalFit)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "RationalFit");
        xmlNodeAlgorithm.AppendAttribute("Auto", (8 == alg.M) ? "true" : "false");
        xmlNodeAlgorithm.AppendAttribute("M", alg.M.ToString());
      }
      else if (algBase is Algorithms.SplineBase)
      {
        var alg = (Algorithms.SplineBase)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "Spline");
        String mode;
        switch (alg.Mode)
        {
          case Algorithms.SplineBase.Modes.Linear: mode = "Linear"; break;
          case Algorithms.SplineBase.Modes.Cubic: mode = "Cubic"; break;
          case Algorithms.SplineBase.Modes.CatmullRom: mode = "CatmullRom"; break;
          case Algorithms.SplineBase.Modes.Akima: mode = "Akima"; break;
          case Algorithms.SplineBase.Modes.Fitting:
            mode = null;

            if (algBase is Algorithms.SplineCubicFit) mode = "CubicFit";
            else if (algBase is Algorithms.SplineHermiteFit) mode = "HermiteFit";
            else if (algBase is Algorithms.SplinePenalizedFit) mode = "PenalizedFit";

            if (null == mode) throw new Exception("Internal error");
            break;
          default: throw new Exception("Internal error");
        }
        xmlNodeAlgorithm.AppendAttribute("Mode", mode);
        // Only cubic splines save Monotone, and only fitting splines save M and their Auto flag.
        if (alg.Mode == Algorithms.SplineBase.Modes.Cubic)
          xmlNodeAlgorithm.AppendAttribute("Monotone", ((Algorithms.SplineCubic)alg).Monotone.ToString());
        else if (alg.Mode == Algorithms.SplineBase.Modes.Fitting)
        {
          var o = (Algorithms.SplineFitBase)alg;
          // Auto requires M = 4 and, for the penalized fit only, LambdaNS = 0.001; the other fits
          // need only M = 4.
          var auto = (4 == o.M) && (!(o is Algorithms.SplinePenalizedFit) || (0.001 == ((Algorithms.SplinePenalizedFit)o).LambdaNS));
          xmlNodeAlgorithm.AppendAttribute("Auto", auto ? "true" : "false");
          xmlNodeAlgorithm.AppendAttribute("M", o.M.ToString());
          if (o is Algorithms.SplinePenalizedFit)
            xmlNodeAlgorithm.AppendAttribute("LambdaNS", ((Algorithms.SplinePenalizedFit)o).LambdaNS.ToString());
        }
      }
      else if (algBase is Algorithms.ShepardBase)
      {
        var alg = (Algorithms.ShepardBase)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "Shepard");
        // Mode 0 is written as Linear and any other value as Quadratic.
        xmlNodeAlgorithm.AppendAttribute("Mode", 0 == (int)alg.Mode ? "Linear" : "Quadratic");
        xmlNodeAlgorithm.AppendAttribute("Nq", alg.NQ.ToString());
        xmlNodeAlgorithm.AppendAttribute("Nw", alg.NW.ToString());
      }
      else if (algBase is Algorithms.NoiseBase)
      {
        var alg = (Algorithms.NoiseBase)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "Noise");
        xmlNodeAlgorithm.AppendAttribute("Mode", 0 == (int)alg.Mode ? "Linear" : "Quadratic");
        xmlNodeAlgorithm.AppendAttribute("Nq", alg.NQ.ToString());
        xmlNodeAlgorithm.AppendAttribute("Nw", alg.NW.ToString());
      }
      else if (algBase is Algorithms.IDW)
      {
        var alg = (Algorithms.IDW)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "IDW");

        // SRad counts as automatic when it is negative, equals 5, or, outside format 2, equals the
        // radius computed from the data. The data-based default is evaluated only when the first
        // two tests fail.
        var autoSRad = 0 > alg.SRad || 5 == alg.SRad || 2 != FileFormat && alg.SRad == IdwSRadDefault(0);
        var autoNLayers = 1 > alg.NLayers || 16 == alg.NLayers;
        xmlNodeAlgorithm.AppendAttribute("Auto", autoSRad & autoNLayers ? "true" : "false");

        xmlNodeAlgorithm.AppendAttribute("SRad", alg.SRad.ToString());
        xmlNodeAlgorithm.AppendAttribute("NLayers", alg.NLayers.ToString());
      }
      else if (algBase is Algorithms.Rbf)
      {
        var alg = (Algorithms.Rbf)algBase;
        xmlNodeAlgorithm.AppendAttribute("Name", "Rbf");
        String mode;
        switch (alg.Mode)
        {
          case Algorithms.Rbf.Modes.Linear: mode = "Linear"; break;
          case Algorithms.Rbf.Modes.Constant: mode = "Constant"; break;
          case Algorithms.Rbf.Modes.Zero: mode = "Zero"; break;
          case Algorithms.Rbf.Modes.Vector: mode = "Vector"; break;
          default: mode = null; break;
        }
        if (!String.IsNullOrEmpty(mode)) xmlNodeAlgorithm.AppendAttribute("Mode", mode);

        // Auto also requires matching scales, tested below. Loading an Auto node resets all of
        // these and turns UseS off.
        var auto = (0 == alg.RBase && 5 == alg.NLayers && 0 == alg.LambdaNS);
        var eqS = !alg.UseS;

        // For a vector Rbf using scales outside format 2, S is compared with scales recomputed
        // from the current data. A missing or wrongly sized S is replaced by the recomputed one,
        // which leaves eqS false.
        if (Algorithms.Rbf.Modes.Vector == alg.Mode && !eqS && 2 != FileFormat)
        {
          var s = ReinitS(alg.RBase, alg.K);
          if (null == alg.S || alg.S.Length != s.Length) alg.S = s;
          else for (var i = 0; i < s.Length; i++) if (!(eqS = s[i] == alg.S[i])) break;
        }

        // With UseS false, eqS starts true, so auto then depends only on RBase, NLayers and
        // LambdaNS.
        auto = auto && eqS;
        xmlNodeAlgorithm.AppendAttribute("Auto", auto ? "true" : "false");

        xmlNodeAlgorithm.AppendAttribute("RBase", alg.RBase.ToString());
        xmlNodeAlgorithm.AppendAttribute("NLayers", alg.NLayers.ToString());
        xmlNodeAlgorithm.AppendAttribute("LambdaNS", alg.LambdaNS.ToString());
        xmlNodeAlgorithm.AppendAttribute("UseS", alg.UseS ? "true" : "false");
        // The scales are written semicolon-separated; LoadAlgorithm reads them with the same
        // separator.
        xmlNodeAlgorithm.AppendAttributeArray("S", alg.S, ";");
        xmlNodeAlgorithm.AppendAttribute("K", alg.K.ToString());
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
      else
      {
        // Any algorithm type not listed above, such as the least-squares classes, aborts the save.
        throw new Exception(String.Format("Unsupported or unknown algorithm in the AlgorithmList.", ""));
      }
    }

    /// <summary>
    /// Recomputes per-input scales from the input columns of Data with the given radius and factor.
    /// </summary>
    public Double[] ReinitS(Double rBase, Double k)
    {
      return Utils.ReInitS(rBase, k, Utils.GetInParamsValues(Data, this.InParamsCount()));
    }

    /// <summary>
    /// Data-derived IDW radius for input selectedIndex, from scales computed with radius 1 and
    /// factor 2. When no scales can be computed, the IDW default of 5 is returned.
    /// </summary>
    public Double IdwSRadDefault(int selectedIndex)
    {
      var radBaseFactorS = this.ReinitS(1, 2);
      return null == radBaseFactorS ? Algorithms.IDW.DefaultSRad : Utils.CalcRBaseS(1, radBaseFactorS[selectedIndex]);
    }

    /// <summary>
    /// Creates the document with an XML declaration and, outside format 3, a DOCTYPE declaring
    /// Algorithm's id as an XML ID and ref as an IDREF. That declaration is what lets
    /// GetElementById find the shared Rbf node when loading.
    /// </summary>
    public XmlDocument Save(Int32 outParametersNumber = -1)
    {
      XmlDocument xmlDoc = new XmlDocument();
      XmlProcessingInstruction xmlInfo = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
      xmlDoc.AppendChild(xmlInfo);
      if (3 != FileFormat)
      {
        XmlDocumentType docType = xmlDoc.CreateDocumentType("Root", null, null, "\r\n  <!ELEMENT Algorithm ANY>\r\n  <!ATTLIST Algorithm id ID #IMPLIED>\r\n  <!ATTLIST Algorithm ref IDREF #IMPLIED>\r\n");
        xmlDoc.InsertAfter(docType, xmlInfo);
      }

      return Save(xmlDoc, outParametersNumber);
    }

    public XmlDocument Save(XmlDocument xmlDoc, Int32 outParametersNumber = -1)
    {
      // Fills an existing document: algorithms, value map, parameter names and, in format 1, the
      // data rows. outParametersNumber limits how many outputs are written; -1 means all.
      LastErrorCode = 0;
      _references.Clear();
      int algBaseCount = this.AlgorithmList.Count;
      // Model formats leave unchecked output sets out, so they do not count toward the outputs.
      if (1 == FileFormat || 3 == FileFormat)
      {
        foreach (var alg in this.AlgorithmList) if (!alg.Checked) algBaseCount--;
      }
      // Inputs are whatever parameters are not outputs: 5 names with 2 counted sets give 3 inputs.
      var xCount = Params.Count - algBaseCount;

      // A requested count larger than the available outputs is cut to the available number.
      if (outParametersNumber > algBaseCount)
        outParametersNumber = algBaseCount;

      var yCount = outParametersNumber >= 0 ? outParametersNumber : algBaseCount;

      XmlNode xmlNodeRoot = xmlDoc.AppendNode("Root");
      xmlNodeRoot.AppendAttribute("Version", Version.ToString());
      xmlNodeRoot.AppendAttribute("FileFormat", this.FileFormat.ToString());
      if (3 == FileFormat)
      {
        xmlNodeRoot.AppendAttribute("Outputs", yCount.ToString());
      }

      // Алгоритмы
      if (AlgorithmList.Count > 0)
      {
        for (var i = 0; i < this.AlgorithmList.Count; i++)
        {
          var algs = AlgorithmList[i];
          // Model formats skip unchecked sets entirely; project format writes every set, checked
          // or not.
          if ((1 == this.FileFormat || 3 == FileFormat) && !algs.Checked) continue;
          var xmlNodeAlgorithmsTarget = (1 == this.FileFormat || 3 == FileFormat) ? null : xmlNodeRoot.AppendNode("Algorithms");
          // Model formats write only checked algorithms, directly under Root; project format
          // writes every algorithm inside an Algorithms node per set.
          var algList = null == xmlNodeAlgorithmsTarget ? algs.CheckedAlgorithmsList() : algs.Values.ToList();

          foreach (var alg in algList)
            this.SaveAlgorithm(null == xmlNodeAlgorithmsTarget ? xmlNodeRoot : xmlNodeAlgorithmsTarget, alg);

          // Format 3 keeps a single set; loading recreates the other outputs from it.
          if (3 == FileFormat) break;
        }
      }

      // The map is written before the Parameter and Data nodes, so SaveMap here finds no Data node
      // to move.
      this.SaveMap(xmlNodeRoot);

      // Параметры
      if (1 == FileFormat || 3 == FileFormat) 
      {
        // Writes the first xCount + yCount names from Params; if Params is shorter, indexing it
        // throws.
        for (var i = 0; i < xCount + yCount; i++)
        {
          var param = Params[i];
          var xmlNodeParam = xmlNodeRoot.AppendNode("Parameter");
          xmlNodeParam.AppendAttribute("Name", param);
        }
      }

      // Данные
      if (1 == FileFormat && Data.Count > 0)
      {
        // Each row is written tab-separated with the columns trimmed to inputs plus written
        // outputs, one row per line, which is the layout Load parses.
        var xmlNodeData = xmlNodeRoot.AppendNode("Data");
        StringBuilder sb = new StringBuilder();
        foreach (var dataRow in Data)
        {
          sb.Append(dataRow[0]);
          for (int j = 1; j < xCount + yCount; j++)
          {
            sb.Append("\t");
            sb.Append(dataRow[j]);
          }
          sb.Append("\r\n");
        }
        xmlNodeData.InnerText = sb.ToString();
      }

      // Ids from this save must not leak into the next one.
      _references.Clear();
      return xmlDoc;
    }

    /// <summary>
    /// Writes the value map into a ParamValueMap node, clearing an existing one first. Each entry
    /// records its column index and ID and, when it has names, the Used flag, the default name and
    /// each name with its position.
    /// </summary>
    public static void SaveMap(XmlNode xmlNodeRoot, Dictionary<int, ParamEntry> mapStringOutParams)
    {
      if (null != mapStringOutParams)
      {
        XmlNode xmlNodeMap = xmlNodeRoot.SelectSingleNode("ParamValueMap");
        // When the map node is new, an existing Data node is moved in front of it, keeping Data
        // ahead of the map in the document.
        if (null == xmlNodeMap)
        {
          xmlNodeMap = xmlNodeRoot.AppendNode("ParamValueMap");
          var xmlNodeData = xmlNodeRoot.SelectSingleNode("Data");
          if (null != xmlNodeData)
          {
            xmlNodeRoot.InsertBefore(xmlNodeData, xmlNodeMap);
          }
        }
        else
        {
          xmlNodeMap.RemoveAll();
        }

        foreach (var entry in mapStringOutParams)
        {
          // LoadMap reads back exactly these attribute names (Index, ID, Used, DefaultName,
          // Value).
          var xmlNodeEntry = xmlNodeMap.AppendNode("ParamEntry");
          xmlNodeEntry.AppendAttribute("Index", entry.Key.ToString());
          xmlNodeEntry.AppendAttribute("ID", entry.Value.ID.ToString());

          if (null != entry.Value.Names)
          {
            var xmlNodeNames = xmlNodeEntry.AppendNode("Names");
            xmlNodeNames.AppendAttribute("Used", entry.Value.UseNames.ToString());
            xmlNodeNames.AppendAttribute("DefaultName", entry.Value.DefaultName);
            for (var i = 0; i < entry.Value.Names.Count; i++)
            {
              var xmlNodeVal = xmlNodeNames.AppendNode("Val");
              xmlNodeVal.AppendAttribute("Index", i.ToString());
              xmlNodeVal.AppendAttribute("Value", entry.Value.Names[i]);
            }
          }
        }
      }
    }

    private void SaveMap(XmlNode xmlNodeRoot)
    {
      SaveMap(xmlNodeRoot, MapStringOutParams);
    }

    /// <summary>
    /// Builds the document, then saves it as a compiled executable when the name ends in .exe (any
    /// case), or otherwise as an XML file.
    /// </summary>
    public XmlDocument Save(String fileName, Int32 outParametersNumber = -1, Boolean b = false)
    {
      XmlDocument xmlDoc = Save(outParametersNumber);
      if (null == xmlDoc) return null;

      try
      {
        if (0 == String.Compare(Path.GetExtension(fileName), ".exe", true ))
        {
          SaveExe(fileName, xmlDoc, b);
        }
        else
        {
          // In format 3 there is no DOCTYPE, so ChildNodes[1] is the Root element; an INFO node
          // naming the matching executable and the current time is added there.
          if (3 == FileFormat)
          {
            ((XmlNode)xmlDoc.ChildNodes[1]).AppendNode("INFO", "Created for [" + Path.GetFileNameWithoutExtension(fileName) + ".exe] at " + DateTime.Now.ToString(), true);
          }
          xmlDoc.Save(fileName);
        }
      }
      catch (Exception e) { throw e; }

      return xmlDoc;
    }

    /// <summary>
    /// Compiles the executable template into fileName with the saved XML embedded as a resource.
    /// The template's placeholders are filled with the resource name and per-model file names, and
    /// any compile error is logged and rethrown.
    /// </summary>
    private void SaveExe(String fileName, XmlDocument xmlDoc, Boolean b = false)
    {
      // Set before the template is read, so that reading of Template happens with this flag
      // already in place.
      ModelExeSource.IsTrialBuild = b;
      string template = ModelExeSource.Template;
      CSharpCodeProvider provider = new CSharpCodeProvider();
      CompilerParameters parameters = new CompilerParameters
      {
        OutputAssembly = fileName,
        GenerateExecutable = true
      };
      parameters.CompilerOptions = "-platform:anycpu";
      parameters.ReferencedAssemblies.AddRange(new String[]{  "Microsoft.CSharp.dll"
                                                            , "System.dll"
                                                            , "System.Core.dll"
                                                            , "System.Data.dll"
                                                            , "System.Data.DataSetExtensions.dll"
                                                            , "System.Xml.dll"
                                                            , "System.Xml.Linq.dll"});
      String outFileName0 = Path.GetFileNameWithoutExtension(fileName);
      // The XML is written to a temp file named after the fixed resource name, because the
      // compiler embeds resources from files.
      String tempFileName = Path.Combine(Path.GetTempPath(), SelteRexModel.AmdlResourceName);
      xmlDoc.Save(tempFileName);
      parameters.EmbeddedResources.Add(tempFileName);
      String dataCode = "";

      // For "model.exe" the generated program uses model_program.log, model_in.dat, model_out.dat
      // and model_log.dat.
      template = template.Replace(ModelExeSource.ResourceFilePlaceHolder, Path.GetFileName(tempFileName));
      template = template.Replace(ModelExeSource.AssemblyLogFileNamePlaceHolder, SelteRexModel.GenerateFileName(outFileName0, "program.log"));
      template = template.Replace(ModelExeSource.InFileNamePlaceHolder, SelteRexModel.GenerateFileName(outFileName0, SelteRexModel.InFileNameDefault));
      template = template.Replace(ModelExeSource.OutFileNamePlaceHolder, SelteRexModel.GenerateFileName(outFileName0, SelteRexModel.OutFileNameDefault));
      template = template.Replace(ModelExeSource.LogFileNamePlaceHolder, SelteRexModel.GenerateFileName(outFileName0, SelteRexModel.LogFileNameDefault));
      // The data placeholder is filled with an empty string; the model travels as the embedded
      // resource instead.
      template = template.Replace(ModelExeSource.AmdlPlaceHolder, dataCode);

      CompilerResults results = provider.CompileAssemblyFromSource(parameters, template);

      // The temp file is deleted whether or not the compilation succeeded.
      if (File.Exists(tempFileName)) File.Delete(tempFileName);

      if (results.Errors.Count > 0)
      {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("{0} errors:\r\n", results.Errors.Count);

        foreach (CompilerError e in results.Errors)
        {
          sb.AppendFormat("[Line {0}; Pos {1}]: {2}\r\n", e.Line, e.Column, e.ErrorText);
        }

        // The log gets the template with each line numbered from 1, so the line numbers in the
        // compiler errors can be matched against it.
        var lines = template.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < lines.Length; i++)
        {
          lines[i] = (i + 1).ToString() + "\t" + lines[i];
        }
        WriteLogFile(string.Join("\r\n", lines) + "\r\n--------------------------------------------------\r\n" + sb.ToString());
        throw new Exception(sb.ToString());
      }
    }

    /// <summary>
    /// Writes Data as semicolon-separated text, with mapped columns shown as names when a map
    /// exists. The old file is deleted first, and the write uses the retrying WriteFile.
    /// </summary>
    public void SaveData(String fileName)
    {
      var sb = new StringBuilder();
      foreach (var row in Data)
      {
        if (MapStringOutParams != null && MapStringOutParams.Count > 0)
        {
          AppendRow(sb, GetMappingRow(row));
        }
        else
        {
          AppendRow(sb, row);
        }

      }

      if (File.Exists(fileName)) File.Delete(fileName);
      SelteRexModel.WriteFile(fileName, sb.ToString());
    }

    /// <summary>
    /// Needs at least one element, because row[0] is written without a separator.
    /// </summary>
    private void AppendRow<T>(StringBuilder sb, T[] row)
    {
      sb.Append(row[0]);
      for (int j = 1; j < row.Length; j++)
      {
        sb.Append(";");
        sb.Append(row[j]);
      }
      sb.Append("\r\n");
    }
    //-------------------------------------------------------------------------
    public Int32 SelectedOutParams()
    {
      // Counts the output sets whose set-level flag is on, regardless of the algorithms inside
      // them.
      Int32 n = 0;
      for (Int32 i = 0; i < AlgorithmList.Count; i++)
        if (AlgorithmList[i].Checked) n++;
      return n;
    }

    /// <summary>
    /// Number of input columns: parameter names minus checked output sets.
    /// </summary>
    private Int32 InParamsCount()
    {
      return ParamsCount().Inputs;
    }

    private Int32 OutParamsCount(Boolean selectedOnly = true)
    {
      if (!selectedOnly) return AlgorithmList.Count;
      return SelectedOutParams();
    }

    /// <summary>
    /// Outputs are the checked sets by default, or all sets when selectedOnly is false; inputs are
    /// the remaining parameter names.
    /// </summary>
    private ModelParamCount ParamsCount(Boolean selectedOnly = true)
    {
      var oc = OutParamsCount(selectedOnly);
      return new ModelParamCount(this.Params.Count - oc, oc);
    }

    /// <summary>
    /// Writes example files from the first data row. The input file lists each input value with its
    /// name and [min;max] range, and the first line is marked with the range suffix. The output
    /// file lists each output value, mapped to a name where needed. Data must not be empty.
    /// </summary>
    public void SaveSampleDataFiles()
    {
      Int32 n = SelectedOutParams();

      StringBuilder sb = new StringBuilder();
      // The split between inputs and outputs uses the checked set count, the same rule as
      // InParamsCount.
      for (Int32 i = 0; i < Data[0].Length - n; i++)
      {
        double iMin;
        double iMax;
        Utils.CalcMinMax(Data, i, out iMin, out iMax);
        // A line looks like "0.5 (X1) [0;1]-range" for the first input and "2 (X2) [1;3]" for the
        // others; In_i is used when Params is empty.
        sb.AppendFormat("{0} ({1}) [{2};{3}]{4}\r\n", Data[0][i], Params.Count > 0 ? Params[i] : "In_" + i, iMin, iMax, i == 0 ? "-" + MuiConst.nmMUISupport.Approximator.InFileParamValuesRange : "");
      }
      WriteInFile(sb.ToString());
      sb.Clear();
      // Output columns follow the inputs; their values go through GetMappingObj, so mapped outputs
      // print as names.
      for (Int32 i = Data[0].Length - n; i < Data[0].Length; i++)
      {
        sb.AppendFormat("{0} ({1})\r\n", GetMappingObj(i, Data[0][i]), Params.Count > 0 ? Params[i] : "Out_" + i);
      }
      WriteOutFile(sb.ToString());
    }
    //-------------------------------------------------------------------------
    #region Algorithm Load methods
    private Algorithms.Algorithm LoadAlgorithm(XmlNode xmlNodeAlgorithm, Int32 fileFormat)
    {
      // An id registers the instance, and a ref points to an earlier or later node's id. Both
      // resolve to a single shared instance through _references.
      var id = xmlNodeAlgorithm.GetAttribute("id");
      var refId = xmlNodeAlgorithm.GetAttribute("ref");
      // A node that names itself in ref is treated as having no ref.
      if (refId == id) refId = null;
      if (!String.IsNullOrWhiteSpace(refId))
      {
        // A ref to an instance that is already loaded returns that same object, which is how all
        // outputs end up sharing one vector Rbf.
        if (_references.ContainsKey(refId))
        {
          return (Algorithms.Algorithm)_references[refId];
        }

        // A ref to a node not yet loaded is resolved through the DTD-declared ID and loaded from
        // there; that load registers it under its id.
        xmlNodeAlgorithm = xmlNodeAlgorithm.OwnerDocument.GetElementById(refId);
        return LoadAlgorithm(xmlNodeAlgorithm, fileFormat);
      }

      // The same id met again returns the already loaded instance instead of a second copy.
      if (!String.IsNullOrWhiteSpace(id) && _references.ContainsKey(id))
      {
        return (Algorithms.Algorithm)_references[id];
      }

      Algorithms.Algorithm algBase = null;

      var name = xmlNodeAlgorithm.GetAttribute("Name");
      if (String.IsNullOrWhiteSpace(name))
        throw new Exception(String.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_NameAttributeNotFound_Err_Msg, name));

      // Names are matched case-insensitively through their lower-case form.
      var key = Utils.ToLower(name);
      // Older files may call the polynomial interpolator "lagrange"; for Version 6 or less it is
      // read as Polynomial.
      if ("lagrange" == key && this.Version <= 6)
      {
        key = "polynomial";
        name = "Polynomial";
      }

      switch (key)
      {
        // UD
        case "userdefined":
          {
            Algorithms.UserDefined alg = new Algorithms.UserDefined();
            alg.Formula = xmlNodeAlgorithm.GetAttribute("Formula");
            algBase = alg;
            break;
          }

        // PI
        case "polynomial":
          {
            var alg = new Algorithms.Polynomial();
            var modeId = "general";
            // From Version 6 on the Mode attribute is required and must be one of the four grids;
            // earlier files always get General.
            if (this.Version >= 6)
            {
              modeId = xmlNodeAlgorithm.GetAttribute("Mode", "ATTRIBUTE NOT FOUND");
              switch (Utils.ToLower(modeId))
              {
                case "general": alg.Mode = Algorithms.Polynomial.Modes.General; break;
                case "equidistant": alg.Mode = Algorithms.Polynomial.Modes.Equidistant; break;
                case "chebyshev1": alg.Mode = Algorithms.Polynomial.Modes.Chebyshev1; break;
                case "chebyshev2": alg.Mode = Algorithms.Polynomial.Modes.Chebyshev2; break;
                default: throw new Exception(String.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknownPolynomialName_Err_Msg, modeId));
              }
            }
            algBase = alg;
            break;
          }

        // PF
        case "polynomialfit":
          {
            Algorithms.PolynomialFit alg = new Algorithms.PolynomialFit();
            bool auto = xmlNodeAlgorithm.GetAtributeBool("Auto");
            // With Auto the stored M is ignored and 8 is used; without it, a missing M also gives
            // 8.
            alg.M = auto ? 8 : xmlNodeAlgorithm.GetAttributeInt("M", 8);
            algBase = alg;
            break;
          }

        // RI
        case "rational":
          {
            Algorithms.Rational alg = new Algorithms.Rational();
            bool auto = xmlNodeAlgorithm.GetAtributeBool("Auto");
            // Auto, or a missing D, gives -1, which CorrectD turns into an automatic degree.
            alg.D = auto ? -1 : xmlNodeAlgorithm.GetAttributeInt("D", -1);
            algBase = alg;
            break;
          }

        // RF
        case "rationalfit":
          {
            Algorithms.RationalFit alg = new Algorithms.RationalFit();
            bool auto = xmlNodeAlgorithm.GetAtributeBool("Auto");
            alg.M = auto ? 8 : xmlNodeAlgorithm.GetAttributeInt("M", 8);
            algBase = alg;
            break;
          }

        // Spline
        case "spline":
          {
            Algorithms.SplineBase alg;
            String modeString = xmlNodeAlgorithm.GetAttribute("Mode");
            switch (Utils.ToLower(modeString))
            {
              case "linear":
                alg = new Algorithms.SplineLinear();
                break;
              case "cubic":
                alg = new Algorithms.SplineCubic();
                ((Algorithms.SplineCubic)alg).Monotone = xmlNodeAlgorithm.GetAtributeBool("Monotone");
                break;
              case "catmullrom":
                alg = new Algorithms.SplineCatmullRom();
                break;
              case "akima":
                alg = new Algorithms.SplineAkima();
                break;
              case "cubicfit":
                alg = new Algorithms.SplineCubicFit();
                ((Algorithms.SplineCubicFit)alg).M = xmlNodeAlgorithm.GetAtributeBool("Auto") ? 4 : xmlNodeAlgorithm.GetAttributeInt("M", 4);
                break;
              case "hermitefit":
                alg = new Algorithms.SplineHermiteFit();
                ((Algorithms.SplineHermiteFit)alg).M = xmlNodeAlgorithm.GetAtributeBool("Auto") ? 4 : xmlNodeAlgorithm.GetAttributeInt("M", 4);
                break;
              case "penalizedfit":
                {
                  var f = new Algorithms.SplinePenalizedFit();
                  // Auto restores both the basis size and the penalty defaults; otherwise each
                  // value missing from the node falls back to its default.
                  if (xmlNodeAlgorithm.GetAtributeBool("Auto"))
                  {
                    f.M = 4;
                    f.LambdaNS = 0.001;
                  }
                  else
                  {
                    f.M = xmlNodeAlgorithm.GetAttributeInt("M", 4);
                    f.LambdaNS = xmlNodeAlgorithm.GetAttributeDouble("LambdaNS", 0.001);
                  }
                  alg = f;
                  break;
                }
              default: throw new Exception(String.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknownSplineName_Err_Msg, modeString));
            }
            algBase = alg;
            break;
          }

        // Shepard
        case "shepard":
          {
            Algorithms.ShepardBase alg;
            String modeString = xmlNodeAlgorithm.GetAttribute("Mode");
            switch (Utils.ToLower(modeString))
            {
              case "linear":
                alg = new Algorithms.ShepardLinear();
                break;
              case "quadratic":
                alg = new Algorithms.ShepardQuadratic();
                break;
              default: throw new Exception(String.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknownShepardName_Err_Msg, modeString));
            }
            // Settings missing from the node become 0 here, while Unprepare(true) resets them to
            // -1.
            alg.NQ = xmlNodeAlgorithm.GetAttributeInt("Nq", 0);
            alg.NW = xmlNodeAlgorithm.GetAttributeInt("Nw", 0);
            algBase = alg;
            break;
          }

        // Noise
        case "noise":
          {
            Algorithms.NoiseBase alg;
            String modeString = xmlNodeAlgorithm.GetAttribute("Mode");
            switch (Utils.ToLower(modeString))
            {
              case "linear":
                alg = new Algorithms.NoiseLinear();
                break;
              case "quadratic":
                alg = new Algorithms.NoiseQuadratic();
                break;
              default: throw new Exception(String.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknowNoiseName_Err_Msg, modeString));
            }
            alg.NQ = xmlNodeAlgorithm.GetAttributeInt("Nq", 0);
            alg.NW = xmlNodeAlgorithm.GetAttributeInt("Nw", 0);
            algBase = alg;
            break;
          }

        // IDW
        case "idw":
          {
            Algorithms.IDW alg = new Algorithms.IDW();
            bool auto = xmlNodeAlgorithm.GetAtributeBool("Auto");
            // Auto stores -1 for both values, so Prepare applies the defaults of 5 and 16 at build
            // time.
            if (auto)
            {
              alg.SRad = -1;
              alg.NLayers = -1;
            }
            else
            {
              alg.SRad = xmlNodeAlgorithm.GetAttributeDouble("SRad", -1);
              alg.NLayers = xmlNodeAlgorithm.GetAttributeInt("NLayers", 16);
            }
            algBase = alg;
            break;
          }

        // Rbf
        case "rbf":
          {
            Algorithms.Rbf alg = new Algorithms.Rbf();
            switch (Utils.ToLower(xmlNodeAlgorithm.GetAttribute("Mode", "")))
            {
              case "linear": alg.Mode = Algorithms.Rbf.Modes.Linear; break;
              case "constant": alg.Mode = Algorithms.Rbf.Modes.Constant; break;
              case "zero": alg.Mode = Algorithms.Rbf.Modes.Zero; break;
              case "vector": alg.Mode = Algorithms.Rbf.Modes.Vector; break;
              // A missing or unknown Mode falls back to Vector.
              default: alg.Mode = Algorithms.Rbf.Modes.Vector; break;
            }

            // Auto discards stored values: RBase 0, five layers, no smoothing and no scales.
            if (xmlNodeAlgorithm.GetAtributeBool("Auto"))
            {
              alg.RBase = 0;
              alg.NLayers = 5;
              alg.LambdaNS = 0;
              alg.UseS = false;
              alg.S = null;
              alg.K = Algorithms.Rbf.DefaultK;
            }
            else
            {
              alg.RBase = xmlNodeAlgorithm.GetAttributeDouble("RBase", 0);
              alg.NLayers = xmlNodeAlgorithm.GetAttributeInt("NLayers", 5);
              alg.LambdaNS = xmlNodeAlgorithm.GetAttributeDouble("LambdaNS", 0);
              // A missing UseS keeps the field's initial value of true.
              alg.UseS = xmlNodeAlgorithm.GetAtributeBool("UseS", alg.UseS);
              alg.S = xmlNodeAlgorithm.GetAttributeDoubleArray("S", ";", null);
              // Stored scales of zero or below are raised to the minimum before use.
              alg.CorrectS();
              alg.K = xmlNodeAlgorithm.GetAttributeDouble("K", Algorithms.Rbf.DefaultK);
            }
            algBase = alg;
            break;
          }

        // RbfPlateSpline
        case "rbfplatespline": { algBase = new Algorithms.RbfPlateSpline(); break; }

        // RbfHarmonic
        case "rbfharmonic": { algBase = new Algorithms.RbfHarmonic(); break; }

        // RbfQuadraticAuto
        case "rbfquadraticauto": { algBase = new Algorithms.RbfQuadraticAuto(); break; }

        default: throw new Exception(String.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknowAlgName_Err_Msg, name));
      }

      // Only project files carry per-algorithm flags. Setting Checked to false here already
      // triggers the setter's Unprepare.
      if (2 == fileFormat)
      {
        algBase.Checked = xmlNodeAlgorithm.GetAtributeBool("Checked");
        algBase.CoefDeterm = xmlNodeAlgorithm.GetAttributeDouble("CoefDeterm", Double.NaN);
      }

      // Нет смысла грузить данные по алгоритмам которые не будут обсчитаны
      if (algBase is Algorithms.LeastSquaresBase
        || algBase is Algorithms.NoiseBase
        || algBase is Algorithms.ShepardBase
        || (algBase is Algorithms.Polynomial && (Algorithms.Polynomial.Modes.Chebyshev1 == ((Algorithms.Polynomial)algBase).Mode || Algorithms.Polynomial.Modes.Chebyshev2 == ((Algorithms.Polynomial)algBase).Mode)))
      {
        // These types are always unchecked after loading, and any stored data is not read for
        // them.
        algBase.Checked = false;
      }
      else
      {
        // Stored state is optional; without a Data node, or with empty text, the algorithm stays
        // unprepared until Prepare runs.
        var xmlNodeData = xmlNodeAlgorithm.SelectSingleNode("Data");
        if (null != xmlNodeData)
        {
          var dataString = xmlNodeData.InnerText;
          if (!String.IsNullOrEmpty(dataString))
          {
            // Mirror of SaveAlgorithmData: text to bytes, Decode, GZip unpack, then the
            // algorithm's own Deserialize.
            var dataBytesDecoded = Decode(Utils.StringToByteArray(dataString));
            var dataBytesUnpacked = Utils.Compressor.Unpack(dataBytesDecoded, Utils.Compressor.Type.GZip);
            try
            {
              algBase.Deserialize(dataBytesUnpacked);
            }
            catch (Exception)
            {
              // State that fails to deserialize is dropped, keeping the settings, so the algorithm
              // loads unprepared instead of failing the whole file.
              algBase.Unprepare(false);
            }
          }
        }
      }

      // A duplicate id makes Add throw; Load turns that into an error message.
      if (!String.IsNullOrWhiteSpace(id))
      {
        _references.Add(id, algBase);
      }
      return algBase;
    }

    /// <summary>
    /// Model layout: each Algorithm under Root becomes its own checked set with one algorithm. A
    /// file without Algorithm nodes yields an empty list.
    /// </summary>
    private List<Algorithms> LoadAlgorithms_Format_Model(XmlNode xmlNodeRoot)
    {
      var result = new List<Algorithms>();
      var xmlNodeListAlgorithm = xmlNodeRoot.SelectNodes("Algorithm");
      if (null == xmlNodeListAlgorithm || 0 == xmlNodeListAlgorithm.Count)
      {
        return new List<Algorithms>();
      }

      foreach (XmlNode xmlNodeAlgorithm in xmlNodeListAlgorithm)
      {
        // Format 1 is passed for formats 1 and 3 alike, so format-2 attributes are never read
        // here.
        var algBase = LoadAlgorithm(xmlNodeAlgorithm, 1);
        var algs = new Algorithms();

        // Every algorithm in a model file is active, whatever was stored.
        algBase.Checked = true;
        algs.Add(algBase.Name, algBase);
        result.Add(algs);
      }

      // Format 3 stores one set; the Outputs attribute (0 treated as 1) says how many sets to
      // build from it.
      if (3 == FileFormat)
      {
        var outs = xmlNodeRoot.GetAttributeInt("Outputs");
        // A missing Outputs attribute reads as 0 and is treated as a single output.
        if (0 == outs) outs = 1;
        var algs0 = result[0];
        for (var i = 1; i < outs; i++)
        {
          var algs = new Algorithms();
          foreach (var kvp in algs0)
          {
            var alg = kvp.Value;

            // Векторный Rbf не клонируется - он общий для всех выходов
            algs.Add(alg.Name, alg is Algorithms.Rbf && ((Algorithms.Rbf)alg).Mode == Algorithms.Rbf.Modes.Vector ? alg : alg.CreateCopy());
          }
          result.Add(algs);
        }
      }

      return result;
    }

    /// <summary>
    /// Project layout: each Algorithms node is one set holding all its algorithms with their stored
    /// flags. An Algorithms node without Algorithm children empties the whole result.
    /// </summary>
    private List<Algorithms> LoadAlgorithms_Format_Project(XmlNode xmlNodeRoot)
    {
      var result = new List<Algorithms>();
      var xmlNodeListAlgorithms = xmlNodeRoot.SelectNodes("Algorithms");
      if (null == xmlNodeListAlgorithms || 0 == xmlNodeListAlgorithms.Count) return new List<Algorithms>();

      foreach (XmlNode xmlNodeAlgorithms in xmlNodeListAlgorithms)
      {
        var xmlNodeListAlgorithm = xmlNodeAlgorithms.SelectNodes("Algorithm");
        // Returns an empty list rather than skipping the node, which drops sets already read.
        if (null == xmlNodeListAlgorithm || 0 == xmlNodeListAlgorithm.Count) return new List<Algorithms>();
        var algs = new Algorithms();

        foreach (XmlNode xmlNodeAlgorithm in xmlNodeListAlgorithm)
        {
          var algBase = LoadAlgorithm(xmlNodeAlgorithm, 2);

          // Keys are display names, so two algorithms with the same name in one set make Add
          // throw.
          algs.Add(algBase.Name, algBase);
        }

        result.Add(algs);
      }

      return result;
    }

    /// <summary>
    /// Dispatches on the file format; an unknown format yields no algorithms rather than an error.
    /// </summary>
    public List<Algorithms> LoadAlgorithms(XmlNode xmlNodeRoot, int fileFormat)
    {
      switch (fileFormat)
      {
        case 1:
        case 3:  return LoadAlgorithms_Format_Model(xmlNodeRoot);

        case 2:  return LoadAlgorithms_Format_Project(xmlNodeRoot);

        default: return new List<Algorithms>();
      }
    }
    #endregion

    /// <summary>
    /// Replaces the algorithms, parameter names, value map and data from the document. It returns
    /// false with a message for a missing Root, an algorithm that fails to load, a row of a
    /// different width or a value that is not a number.
    /// </summary>
    private Boolean Load(XmlDocument xmlDoc, out String errMessage)
    {
      errMessage = null;
      _references.Clear();
      XmlNode xmlNodeRoot = xmlDoc.SelectSingleNode("Root");
      if (null == xmlNodeRoot)
      {
        errMessage = MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_RootNodeNotFound_Err_Msg;
        return false;
      }

      // A missing Version reads as 1.
      Version = xmlNodeRoot.GetAttributeInt("Version", 1);

      // Before Version 3 the version number doubles as the format; later files store FileFormat,
      // and a missing one defaults to 1.
      if (Version < 3) FileFormat = Version;
      else FileFormat = xmlNodeRoot.GetAttributeInt("FileFormat", 1);

      // Алгоритмы
      try
      {
        // AlgorithmList is replaced only when every algorithm node loads; on failure the old list
        // remains.
        AlgorithmList = LoadAlgorithms(xmlNodeRoot, FileFormat);
      }
      catch (Exception e)
      {
        errMessage = e.Message; return false;
      }

      // Параметры
      Params.Clear();
      XmlNodeList xmlNodeListParam = xmlNodeRoot.SelectNodes("Parameter");
      if (null != xmlNodeListParam)
        foreach (XmlNode xmlNodeParam in xmlNodeListParam)
        {
          Params.Add(xmlNodeParam.GetAttribute("Name"));
        }

      // Replaced unconditionally; a file without a map leaves MapStringOutParams null.
      MapStringOutParams = LoadMap(xmlNodeRoot);

      // Данные
      Data.Clear();
      XmlNode xmlNodeData = xmlNodeRoot.SelectSingleNode("Data");
      if (null != xmlNodeData)
      {
        // Both CR and LF split lines and empty entries are dropped, so blank lines and either line
        // ending are accepted.
        String[] lines = xmlNodeData.InnerText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        foreach (String dataRowString in lines)
        {
          String[] dataRowStringArray = dataRowString.Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
          // The first row fixes the width; a later row of a different width stops the load.
          if (0 < Data.Count && dataRowStringArray.Length != Data[0].Length)
          {
            errMessage = String.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_Data_ParametersMismatch_Err_Msg, dataRowString);
            return false;
          }

          Double[] dataRow = new Double[dataRowStringArray.Length];
          for (var j = 0; j < dataRow.Length; j++)
          {
            String dataString = dataRowStringArray[j];

            Double dataNumeric;
            // Parsed with the current culture, without the comma fallback used for input files.
            Boolean ok = Double.TryParse(dataString, out dataNumeric);
            if (!ok)
            {
              errMessage = String.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_Data_ParameterNotNumeric_Err_Msg, dataRowString, dataString);
              return false;
            }

            dataRow[j] = dataNumeric;
          }

          Data.Add(dataRow);
        }
      }
      // Ids must not carry over to the next Save or Load.
      _references.Clear();
      return true;
    }

    /// <summary>
    /// Reads a ParamValueMap back into the dictionary, keyed by each entry's Index attribute.
    /// Returns null when there is no map node, and a duplicate Index makes Add throw.
    /// </summary>
    public static Dictionary<Int32, ParamEntry> LoadMap(XmlNode xmlNodeRoot)
    {
      XmlNode xmlNodeMap = xmlNodeRoot.SelectSingleNode("ParamValueMap");
      if (null != xmlNodeMap)
      {
        XmlNodeList xmlNodeListEntry = xmlNodeMap.SelectNodes("ParamEntry");
        if (null != xmlNodeListEntry)
        {
          var m = new Dictionary<Int32, ParamEntry>();
          foreach (XmlNode xmlNodeEntry in xmlNodeListEntry)
          {
            var vals = new UniqueList<String>();
            var xmlNodeNames = xmlNodeEntry.SelectSingleNode("Names");
            if (null != xmlNodeNames)
            {
              var xmlNodeListVal = xmlNodeNames.SelectNodes("Val");
              if (null != xmlNodeListVal)
                foreach (XmlNode xmlNodeVal in xmlNodeListVal)
                  vals.Add(xmlNodeVal.GetAttribute("Value"));
            }
            // DefaultName falls back to a "Default" attribute when missing; entries without Names
            // get an empty name list, Used false and no default.
            var paramEntry = new ParamEntry((UInt32)xmlNodeEntry.GetAttributeInt("ID"), vals,
              null == xmlNodeNames ? false : xmlNodeNames.GetAtributeBool("Used"),
              null == xmlNodeNames ? null : xmlNodeNames.GetAttribute("DefaultName", xmlNodeNames.GetAttribute("Default", null)));
            m.Add(xmlNodeEntry.GetAttributeInt("Index"), paramEntry);
          }
          return m;
        }
      }
      return null;
    }

    /// <summary>
    /// Throwing variant of the private Load.
    /// </summary>
    public void Load(XmlDocument xmlDoc)
    {
      String errMessage;
      if (!Load(xmlDoc, out errMessage)) throw new Exception(errMessage);
    }

    /// <summary>
    /// Returns null when the text is not XML; a document that parses but has invalid content throws
    /// from Load instead.
    /// </summary>
    public XmlDocument LoadXml(String xml)
    {
      var xmlDoc = new XmlDocument();
      try { xmlDoc.LoadXml(xml); }
      catch (Exception) { return null; }
      Load(xmlDoc);
      return xmlDoc;
    }

    /// <summary>
    /// Returns null when the file cannot be read or parsed as XML. For format 3 the data comes from
    /// a .csv file with the same name next to it.
    /// </summary>
    public XmlDocument Load(String xmlFile)
    {
      XmlDocument xmlDoc = new XmlDocument();
      try { xmlDoc.Load(xmlFile); }
      catch (Exception) { return null ; }
      Load(xmlDoc);

      // Format 3 keeps no Data node, so rows are read from the CSV when one exists; without it
      // Data stays empty.
      if (3 == FileFormat)
      {
        String csvFileName = Path.Combine(Path.GetDirectoryName(xmlFile), Path.GetFileNameWithoutExtension(xmlFile) + ".csv");
        if (File.Exists(csvFileName))
        {
          var columns = new List<String>();
          var lines = new List<String>(File.ReadAllLines(csvFileName, Encoding.Default));
          // Column and decimal separators are detected from the file's lines, choosing among ; ,
          // or tab and . or ,.
          var csvDelimiters = new Utils.Csv.Delimiters(";,\t", ".,");
          Utils.Csv.AutodetectDelimiters(lines, csvDelimiters);
          var rows = new List<double[]>();

          for (int i = 0; i < lines.Count; i++)
          {
            String line = lines[i];
            // Lines with fewer than two cells are skipped.
            var cells = line.Split(new char[] { csvDelimiters.Column }, StringSplitOptions.RemoveEmptyEntries); // Убирает '' поля, которые могли быть вызваны лишним символом в конце строки в extcel

            if (null == cells || 2 > cells.Length)
              continue;

            // Первая строка - заголовок, если в ней есть нечисловые ячейки
            if (0 == i)
            {
              // A first line with any non-numeric cell is taken as the header and its cells as
              // column names; an all-numeric first line is read as data and the collected names
              // are discarded.
              var isNumeric = true;
              for (var j = 0; j < cells.Length; j++)
              {
                columns.Add(cells[j]);

                double v;
                if (!Utils.Csv.CellToDouble(cells, j, csvDelimiters.Decimal, out v))
                {
                  isNumeric = false;
                }
              }

              if (!isNumeric)
              {
                continue;
              }
              columns.Clear();
            }

            // Cells that do not parse are left as 0 in the row.
            var row = new double[cells.Length];
            for (int j = 0; j < cells.Length; j++)
            {
              double v;
              if (Utils.Csv.CellToDouble(cells, j, csvDelimiters.Decimal, out v))
              {
                row[j] = v;
              }
            }

            // Rows whose width differs from the first accepted row are dropped silently, unlike
            // the XML loader, which fails.
            if (rows.Count > 0 && rows[0].Length != row.Length)
            {
              continue;
            }
            rows.Add(row);
          }

          // dataOffset is the row width, or 0 without rows.
          var dataOffset = rows.Count > 0 ? rows[0].Length : 0;
          // Names in the XML take priority; the CSV header is used only when the XML had none.
          if (Params.Count == 0) Params = columns;

          // Without any names, inputs and outputs are numbered from 1: five columns with two sets
          // give In_1..In_3, Out_1 and Out_2.
          if (Params.Count == 0)
          {
            var outs = AlgorithmList.Count;
            var inCount = dataOffset - outs;

            var csvColumns = new List<String>();

            for (Int32 i = 0; i < inCount; i++)
            {
              csvColumns.Add("In_" + (i + 1).ToString());
            }

            for (Int32 i = inCount; i < dataOffset; i++)
            {
              csvColumns.Add("Out_" + (i - inCount + 1).ToString());
            }
            Params = csvColumns;
          }

          Data = rows;
        }
      }

      return xmlDoc;
    }

    /// <summary>
    /// Trains every set. A single set trains on the full rows; with several sets, set i trains on
    /// the input columns plus output column i only. force = false skips algorithms that are already
    /// prepared.
    /// </summary>
    public void Prepare(Boolean force = true)
    {
      if (null == AlgorithmList || 0 == AlgorithmList.Count) throw new Exception(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_Algorithms_Err_Msg);
      // With one set the rows already end in its single output column, so no reshaping is needed.
      if (1 == AlgorithmList.Count)
      {
        // single
        Prepare(AlgorithmList[0], this.Data, this.Data, force, null);
      }
      else
      {
        for (var i = 0; i < AlgorithmList.Count; i++)
        {
          // A new reduced copy of the data is built for each output, so the preparation of one set
          // cannot alter the rows another set sees.
          var dataModified = new List<double[]>();
          foreach (var row in this.Data)
          {
            // Row [x0, x1, y0, y1] with two sets has width 3. Set 0 gets [x0, x1, y0] and set 1
            // gets [x0, x1, y1], because the last cell reads row[2 + i].
            var rowModified = new double[row.Length - AlgorithmList.Count + 1];
            for (var j = 0; j < rowModified.Length; j++ )
            {
              // 0...{Inputs ......rowModified.Length - 1} <- {0...Inputs ......}  + row[Inputs + i]
              if (j < rowModified.Length - 1) rowModified[j] = row[j];
              else rowModified[j] = row[rowModified.Length + i - 1];
            }
            dataModified.Add(rowModified);
          }
          // Full data and the first set are passed along so a vector Rbf can train on every output
          // once and be shared by the others.
          Prepare(AlgorithmList[i], dataModified, this.Data, force, AlgorithmList[0]);
        }
      }
    }

    /// <summary>
    /// Prepares each checked algorithm in one set. A vector Rbf trains on the full rows; a set
    /// other than the first takes the first set's instance under the same name.
    /// </summary>
    private void Prepare(Algorithms algs, List<double[]> dataSingle, List<double[]> dataFull, Boolean force, Algorithms firstPreparedAlgs = null)
    {
      // A rebinding is needed only for sets after the first.
      var rebindRbfVector = null != firstPreparedAlgs && !object.Equals(firstPreparedAlgs, algs );

      var activeAlgs = algs.CheckedAlgorithmsList();
      for (var j = 0; j < activeAlgs.Count; j++)
      {
        var alg = activeAlgs[j];
        // Without force, trained algorithms are left as they are, which also keeps a deserialized
        // model.
        if (!force && alg.Prepared) continue;
        // Vector Rbf: the number of outputs is the full row width minus the reduced width plus
        // one; widths 4 and 3 give ny = 2.
        if (alg is Algorithms.Rbf && Algorithms.Rbf.Modes.Vector == ((Algorithms.Rbf)alg).Mode)
        {
          // Векторный Rbf общий для всех выходов: берется экземпляр из первого набора
          if (rebindRbfVector) algs[alg.Name] = firstPreparedAlgs[alg.Name];
          else try { alg.Prepare(dataFull, dataFull[0].Length - dataSingle[0].Length + 1); }
          catch (Exception e) { throw e; }
        }
        else alg.Prepare(dataSingle);
      }
    }
    //-------------------------------------------------------------------------
    /// <summary>
    /// Open and prepare approximation model.
    /// </summary>
    /// <param name="modelTaskFile">Path to model file.</param>
    /// <param name="force">True for preparing all algorithms without check Prepare.</param>
    public Boolean Prepare(String modelTaskFile, Boolean force = false)
    {
      // Returns false for an unreadable file, missing data or missing parameter names; loading
      // errors in a readable file throw instead.
      if (null == Load(modelTaskFile))
        return false;
      if (null == Data || 0 == Data.Count)
        return false;
      if (null == Params || 0 == Params.Count)
        return false;
      Prepare(force);
      return true;
    }
    //-------------------------------------------------------------------------
    public static Double Calculate(Algorithms.IAlgorithm alg, Double[] xVals, Int32 yIndex = 0)
    {
      // Evaluates one output. A vector Rbf returns all outputs and yIndex picks one; any other
      // algorithm returns its single value. Results are clamped to ±MaxCalcResult, infinities
      // included, and NaN throws so an invalid value never reaches the output file.
      try
      {
        double calcedResult;
        if (alg is Algorithms.Rbf && Algorithms.Rbf.Modes.Vector == ((Algorithms.Rbf)alg).Mode)
        {
          var yValsVector = ((Algorithms.Rbf)alg).CalculateVector(xVals);
          calcedResult = yValsVector[yIndex];
        }
        else calcedResult = alg.Calculate(xVals);

        // NaN fails both comparisons, so it reaches the third test and throws.
        if (calcedResult > MaxCalcResult) calcedResult = MaxCalcResult;
        else if (calcedResult < MinCalcResult) calcedResult = MinCalcResult;
        else if (Double.IsNaN(calcedResult)) throw new Exception("The interpolation results in an invalid value.");
        return calcedResult;
      }
      catch (Exception e) { throw e; }
    }
    //-------------------------------------------------------------------------
    public static void alglib_ThrowAlglibException(Exception exc)
    {
      // Any exception is converted to an alglib exception with the same message and thrown, so
      // this method never returns normally and callers report a uniform exception type.
      if (!(exc is alglib.alglibexception))
        exc = new alglib.alglibexception(exc.Message);
      throw exc;
    }
  }
}
