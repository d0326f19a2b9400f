/*
 * Holds an approximation model: tabular data whose leading columns are inputs and trailing columns
 * are outputs, the column names, and one Algorithms group per output, each mapping an algorithm
 * name to an interpolation or fitting object built on the alglib_3_16_0 and alglib_3_4_0 classes.
 * Load and Save move this state to and from XML in three FileFormat layouts; algorithm state is
 * serialized, packed, passed through Encode or Decode and stored as text, and Save can instead
 * compile an executable that embeds the XML. Prepare builds every checked algorithm from the data,
 * giving each group the input columns plus its own output column, while a vector RBF is built once
 * over all outputs and shared by reference. In Model mode, Start runs a timer that polls an input
 * file, evaluates each output with the first checked algorithm of its group, writes the output and
 * log files, and exits on errors, on a stop file, or after one call in single-call mode.
 */
using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;

namespace CalraTo
{
  /// <summary>
  /// Data, Params and AlgorithmList are replaced or refilled by Load and then read by Save, Prepare
  /// and the timer callback, so a model must be loaded before it is prepared, and prepared before
  /// Start evaluates anything.
  /// </summary>
  public class SelteRexModel
  {
    #region MuiConst nmMUISupport
    /// <summary>
    /// Display names and message templates. The Name properties of the algorithm classes return
    /// these strings, and because Algorithms dictionaries are keyed by Name, each string is also
    /// the key of its algorithm within a group; two kinds that returned the same text could not
    /// share one group.
    /// </summary>
    public class MuiConst
    {
      public class nmMUISupport
      {
        public class Approximator
        {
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
          /// <summary>
          /// Templates containing {0} or {1} are filled with string.Format by LoadAlgorithm and the
          /// private Load, which either throw them or hand them back as errMessage.
          /// </summary>
          public static string SelteRexModel_LoadXml_RootNodeNotFound_Err_Msg
            = "Wrong format! The 'Root' node was not found.";
          public static string SelteRexModel_LoadXml_NameAttributeNotFound_Err_Msg
            = "Wrong format! 'Name' attribute is invalid or missed for 'Algorithm' node: '{0}'.";
          public static string SelteRexModel_LoadXml_UnknownSplineName_Err_Msg
            = "Wrong format! Unknown spline algorithm mode or missing 'Mode' attribute: '{0}'.";
          public static string SelteRexModel_LoadXml_UnknownShepardName_Err_Msg
            = "Unknown Shepard algorithm mode or missing 'Mode' attribute: '{0}'.";
          public static string SelteRexModel_LoadXml_UnknowNoiseName_Err_Msg
            = "Unknown Noise algorithm mode or missing 'Mode' attribute: '{0}'.";
          public static string SelteRexModel_LoadXml_UnknownPolynomialName_Err_Msg
            = "Unknown Polynomial algorithm grid type or missing 'Mode' attribute: '{0}'.";
          public static string SelteRexModel_LoadXml_UnknowAlgName_Err_Msg
            = "Unsupported or unknown algorithm: '{0}'.";
          public static string SelteRexModel_LoadXml_Data_ParametersMismatch_Err_Msg
            = "'Data' node has the invalid data: the number of parameters in different lines does not match.\r\nLine: {0}";
          public static string SelteRexModel_LoadXml_Data_ParameterNotNumeric_Err_Msg
            = "'Data' node has the invalid data: value is not converted to numeric.\r\nLine: {0}\r\nValue: {1}";
          public static string SelteRexModel_LoadXml_Algorithms_Err_Msg
            = "Algorithms not found.";
          /// <summary>
          /// The Log_Msg_ texts are written to the log file by the timer callback; every one except
          /// Log_Msg_Success is followed by process exit.
          /// </summary>
          public static string Log_Msg_Err_DataIsEmpty
            = "Error! Data is empty (model is not initialized).";
          public static string Log_Msg_Err_CannotReadInFile
            = "Error! An error occurred while trying to read the input file. The file may be locked:\r\n{0}";
          public static string Log_Msg_Err_CannotConvertValue
            = @"Error! Cannot convert loaded input parameter value to numeric: '{0}'";
          public static string Log_Msg_Err_NoAlgorithms
            = "Error! Algorithms list is empty (model is not initialized).";
          public static string Log_Msg_Err_ParamsMismatch
            = "Error! The number of parameters in the input file ({0}) and in the model data ({1}) does not match.";
          public static string Log_Msg_Err_ApproximationFailed
            = "Error! Approximation process failed:\r\n{0}";
          public static string Log_Msg_Success
            = @"Success.";
        }
      }
    }
    #endregion

    /// <summary>
    /// Equals the initial value of Version; Load overwrites Version from the Root node, and the
    /// Lagrange renaming, the Polynomial Mode attribute and the FileFormat default all branch on
    /// that loaded value.
    /// </summary>
    public const int VersionCurrent = 11;
    /// <summary>
    /// Name of the temporary XML file that SaveExe writes to the current directory and embeds; the
    /// same name is substituted into the generated program's source as its resource file name.
    /// </summary>
    public const string AmdlResourceName = "Resource_447BF64C1164479794770362F6569A8A.amdl";

    /// <summary>
    /// Only Modes.Model lets Start and Stop operate the polling timer; with None both return at
    /// once.
    /// </summary>
    public enum Modes
    {
      None,
      Model,
    }

    public Modes Mode = Modes.None;
    /// <summary>
    /// Selects the XML layout for Save and is set by Load: 1 writes flat, checked Algorithm nodes
    /// plus Parameter names and Data; 2 writes every Algorithms group with Checked and CoefDeterm;
    /// 3 writes only the first checked group, an Outputs count, Parameter names, no algorithm Data
    /// and no DOCTYPE.
    /// </summary>
    public int FileFormat = 0;
    public int LastErrorCode = 0;

    /// <summary>
    /// Rethrows any exception as alglib_3_4_0.alglibexception, wrapping other exception types by
    /// message only, so their original type and stack trace are lost; the timer callback then reads
    /// one uniform msg field. The method never returns normally, so callers follow it with a return
    /// only to satisfy the compiler.
    /// </summary>
    public static void alglib_3_4_0_ThrowAlglibException(Exception exc)
    {
      if( !(exc is alglib_3_4_0.alglibexception) )
        exc = new alglib_3_4_0.alglibexception(exc.Message);

      throw exc;
    }

    /// <summary>
    /// Same contract as the alglib_3_4_0 variant, for failures around alglib_3_16_0 calls.
    /// </summary>
    public static void alglib_3_16_0_ThrowAlglibException(Exception exc)
    {
      if( !(exc is alglib_3_16_0.alglibexception) )
        exc = new alglib_3_16_0.alglibexception(exc.Message);

      throw exc;
    }

    /// <summary>
    /// Taken from the Root node when loading and written back unchanged by Save, so a file loaded
    /// with an older number is saved with that number again.
    /// </summary>
    public int Version = 11;
    /// <summary>
    /// One row per sample, inputs first and then one column per entry of AlgorithmList; the XML
    /// loader rejects any row whose column count differs from the first row's.
    /// </summary>
    public List<double[]> Data = new List<double[]>();
    /// <summary>
    /// Column names in the same order as a Data row; when empty, outputs are labelled by index and
    /// input files by In_ or Out_ prefixes.
    /// </summary>
    public List<string> Params = new List<string>();

    /// <summary>
    /// Candidate algorithms for one output column, keyed by each algorithm's Name, so a group holds
    /// at most one algorithm per display name and Add throws ArgumentException on a duplicate.
    /// </summary>
    public class Algorithms : Dictionary<string, Algorithms.Algorithm>
    {
      /// <summary>
      /// Marks the whole output as selected: formats 1 and 3 save only checked groups and
      /// SelectedOutParams counts them.
      /// </summary>
      public bool Checked = true;

      /// <summary>
      /// Collects checked algorithms in the dictionary's enumeration order; the timer callback
      /// evaluates with element 0, so this order decides which algorithm answers when several are
      /// checked, and an empty result makes that lookup throw.
      /// </summary>
      public List<Algorithms.Algorithm> CheckedAlgorithmsList()
      {
        List<Algorithms.Algorithm> lst = new List<Algorithms.Algorithm>();
        foreach (var o in this)
        {
          if (o.Value.Checked)
            lst.Add(o.Value);
        }

        return lst;
      }

#pragma warning disable 0169

      /// <summary>
      /// Base for every approximation kind. Its virtual members either throw NotSupportedException
      /// or return inert defaults, so a subclass must override Prepare, Prepared, Unprepare,
      /// Calculate and Name for every path it is used on, plus Serialize, Deserialize and
      /// CreateCopy if it is saved or duplicated.
      /// </summary>
      public class Algorithm : IAlgorithm
      {
        /// <summary>
        /// Backing field for Checked; it is internal so that CreateCopy in subclasses can copy the
        /// flag without running the setter, which would call Unprepare.
        /// </summary>
        internal bool _checked = false;

        /// <summary>
        /// Binder for the BinaryFormatter that rewrites one old type-name prefix and refuses every
        /// type outside the alglib data shapes.
        /// </summary>
        private class AlglibSerializationBinder : SerializationBinder
        {
          public override Type BindToType(string assemblyName, string typeName)
          {
            // A name such as alglib+idwinterpolant becomes alglib_3_4_0+idwinterpolant, so streams
            // that recorded the nested class under alglib bind to the renamed class; Replace
            // affects every occurrence, including generic arguments inside the name.
            typeName = typeName.Replace("alglib+", "alglib_3_4_0+");

            // Type.GetType returns null for a name it cannot resolve, and IsAlglibDataType turns
            // that null into a SerializationException instead of a null binding.
            Type type = Type.GetType(string.Format("{0}, {1}",
                       typeName, assemblyName));

            if( !IsAlglibDataType(type) )
              throw new SerializationException(string.Format("Type is not allowed: '{0}, {1}'.", typeName, assemblyName));

            return type;
          }

          /// <summary>
          /// Accepts primitives, strings, arrays of accepted types at any depth (double[][] is
          /// checked through its element type twice) and any type from the two alglib assemblies;
          /// null and everything else are refused.
          /// </summary>
          private static bool IsAlglibDataType(Type type)
          {
            if( type == null )
              return false;

            if( type.IsArray )
              return IsAlglibDataType(type.GetElementType());

            return type.IsPrimitive
              || type == typeof(string)
              || type.Assembly == typeof(alglib_3_4_0).Assembly
              || type.Assembly == typeof(alglib_3_16_0).Assembly;
          }
        }
        /// <summary>
        /// Returns an independent duplicate, used when format 3 models are expanded to several
        /// outputs; kinds that do not override it throw there.
        /// </summary>
        public virtual Algorithms.Algorithm CreateCopy()
        {
          throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a new formatter with the restricting binder on each access, so no formatter state
        /// carries from one call to the next.
        /// </summary>
        public virtual BinaryFormatter Serializer
        {
          get
          {
            return new BinaryFormatter() { Binder = new Algorithm.AlglibSerializationBinder() };
          }
        }

        /// <summary>
        /// Null by default; SaveAlgorithmData treats null as an error, while subclasses return an
        /// empty array for an unprepared model.
        /// </summary>
        public virtual byte[] Serialize()
        {
          return null;
        }

        /// <summary>
        /// Does nothing by default, so kinds without persisted state ignore any stored Data.
        /// </summary>
        public virtual void Deserialize(byte[] data)
        {
        }

        /// <summary>
        /// Unchecking drops the prepared model while keeping settings, and clears CoefDeterm to NaN
        /// before the flag is stored; checking has no side effect, so the algorithm stays
        /// unprepared until Prepare runs.
        /// </summary>
        public virtual bool Checked
        {
          get
          {
            return _checked;
          }

          set
          {
            if (!value)
            {
              Unprepare(false);
              _coefDeterm = Double.NaN;
            }

            _checked = value;
          }
        }

        public virtual bool Prepared
        {
          get
          {
            return false;
          }
        }

        public virtual bool Prepare(List<double[]> dataXsY)
        {
          throw new NotSupportedException();
        }

        /// <summary>
        /// A request for one output (ny = 1) is routed to the one-argument overload; only Rbf
        /// overrides this to accept several outputs.
        /// </summary>
        public virtual bool Prepare(List<double[]> dataXsYs, int ny)
        {
          if (1 == ny)
            return Prepare(dataXsYs);

          throw new NotSupportedException();
        }

        public virtual void Unprepare(bool dropSettings)
        {
          throw new NotSupportedException();
        }

        public virtual double Calculate(double[] xVals)
        {
          throw new NotSupportedException();
        }

        public virtual double[] CalculateVector(double[] xVals)
        {
          throw new NotSupportedException();
        }

        public virtual string Name
        {
          get
          {
            throw new NotSupportedException();
          }
        }

        /// <summary>
        /// NaN means no value; format 2 saves the attribute only when it is a number and loads NaN
        /// when it is missing.
        /// </summary>
        public virtual double CoefDeterm // Коэффициент детерминированности
        {
          get
          {
            return _coefDeterm;
          }

          set
          {
            _coefDeterm = value;
          }
        }

        private double _coefDeterm = Double.NaN;
      }
#pragma warning restore 0169

      /// <summary>
      /// Converts the list of rows into the arrays the alglib calls take. Every method reads the
      /// column count from the first row, so an empty list throws ArgumentOutOfRangeException and a
      /// later row shorter than the first throws IndexOutOfRangeException.
      /// </summary>
      public class AlgorithmHelper
      {
        /// <summary>
        /// Copies every column into an n-by-nParams matrix and reports nx = nParams - ny; for
        /// example 10 rows of 5 values with ny = 2 give n = 10 and nx = 3, the last two columns
        /// being the targets.
        /// </summary>
        internal static double[,] PrepareDataXY(List<double[]> dataXsY, int ny, out int n, out int nx)
        {
          n = dataXsY.Count();
          int nParams = dataXsY[0].Length;
          nx = nParams - ny;

          double[,] data = new double[n, nParams];

          for( int i = 0; i < n; ++i )
          {
            double[] dArr = dataXsY[i];

            for( int j = 0; j < nParams; ++j )
            {
              data[i, j] = dArr[j];
            }
          }

          return data;
        }

        internal static double[,] PrepareDataXY(List<double[]> dataXsY, out int n, out int nx)
        {
          return PrepareDataXY(dataXsY, 1, out n, out nx);
        }

        /// <summary>
        /// Returns all but the last column, the inputs of single-output data: rows of {x1, x2, y}
        /// become a two-column matrix.
        /// </summary>
        internal static double[,] PrepareDataX(List<double[]> dataXsY)
        {
          int n = dataXsY.Count();
          int nParams = dataXsY[0].Length - 1;

          double[,] data = new double[n, nParams];

          for( int i = 0; i < n; ++i )
          {
            try
            {
              double[] dArr = dataXsY[i];

              for( int j = 0; j < nParams; ++j )
              {
                data[i, j] = dArr[j];
              }
            }
            catch( Exception eX )
            {
              throw eX;
            }
          }

          return data;
        }

        /// <summary>
        /// Extracts one column across all rows; the one-dimensional algorithms use index 0 for x
        /// and index 1 for y.
        /// </summary>
        internal static double[] PrepareParamData(List<double[]> dataXsY, int paramIndex)
        {
          double[] data = new double[dataXsY.Count];

          for( int i = 0; i < data.Length; ++i )
          {
            double[] dArr = dataXsY[i];

            data[i] = dArr[paramIndex];
          }

          return data;
        }

        /// <summary>
        /// Takes the last column of each row, positioned by the first row's length.
        /// </summary>
        internal static double[] PrepareDataY(List<double[]> dataXsY)
        {
          return PrepareParamData(dataXsY, dataXsY[0].Length - 1);
        }
      }

      /// <summary>
      /// Shared base for one-dimensional barycentric models: it holds the interpolant, evaluates
      /// only xVals[0], and persists through the binder-restricted BinaryFormatter.
      /// </summary>
      public class BarycentricBase : Algorithm
      {
        protected alglib_3_16_0.barycentricinterpolant _interpolant;

        public override bool Prepared
        {
          get
          {
            return !(null == _interpolant);
          }
        }

        /// <summary>
        /// Settings belong to the subclasses, so dropSettings is ignored here and subclasses reset
        /// their own parameters after calling this.
        /// </summary>
        public override void Unprepare(bool dropSettings)
        {
          _interpolant = null;
        }

        public override double Calculate(double[] xVals)
        {
          double x = xVals[0];

          return alglib_3_16_0.barycentriccalc(_interpolant, x);
        }

        public override byte[] Serialize()
        {
          // An unprepared model serializes to an empty array, which SaveAlgorithmData writes as an
          // empty Data node and LoadAlgorithm skips on reading.
          if( _interpolant == null )
            return new byte[0];

          MemoryStream mStream = new MemoryStream();
          Serializer.Serialize(mStream, _interpolant);
          return mStream.ToArray();
        }

        /// <summary>
        /// Deserialization errors propagate; LoadAlgorithm swallows them, leaving the algorithm
        /// unprepared so that Prepare(false) rebuilds it.
        /// </summary>
        public override void Deserialize(byte[] data)
        {
          MemoryStream mStream = new MemoryStream(data);
          _interpolant = (alglib_3_16_0.barycentricinterpolant)Serializer.Deserialize(mStream);
        }

        public double Calculate(double x)
        {
          return Calculate(new double[] { x });
        }

        /// <summary>
        /// Converts the barycentric form to power-basis coefficients in t = (x - offset) / scale,
        /// with coefficients[i] multiplying t^i; the result stays null when the model is
        /// unprepared.
        /// </summary>
        public void ToPow(double offset, double scale, out double[] coefficients)
        {
          coefficients = null;

          if( !this.Prepared )
            return;

          alglib_3_16_0.polynomialbar2pow(_interpolant, offset, scale, out coefficients);
        }

        /// <summary>
        /// Gives a coefficient an explicit sign for joining: 3 becomes "+ 3", -2 becomes "- 2", and
        /// 0 becomes "- 0", because only strictly positive values take the plus sign.
        /// </summary>
        private static string ResetLeadingSymbol(double dbl)
        {
          if( dbl > 0 )
            return "+ " + dbl;

          return "- " + Math.Abs(dbl);
        }

        /// <summary>
        /// Builds a readable polynomial: coefficients {1, -2, 3} with offset 0 and scale 1 give "1
        /// - 2*x + 3*x^2", while offset 2 and scale 4 replace each x with ((x-2)/4). Index 1 is
        /// read unconditionally, so at least two coefficients are required.
        /// </summary>
        public static string PowToString(double offset, double scale, double[] coefficients)
        {
          string strX = (0.0 == offset) ? "x" : string.Format("(x-{0})", offset);
          string subX = (1.0 == scale) ? strX : "(" + strX + "/" + scale + ")";
          string C0 = "{0}";
          string ci = "{0}*" + subX;
          string cn = "{0}*" + subX + "^{1}";
          List<string> strList = new List<string>();

          strList.Add(string.Format(C0, coefficients[0]));
          strList.Add(string.Format(ci, ResetLeadingSymbol(coefficients[1])));

          for( int i = 2; i < coefficients.Length; ++i )
          {
            strList.Add(string.Format(cn, ResetLeadingSymbol(coefficients[i]), i));
          }

          return string.Join(" ", strList);
        }

        public string PowToString(double offset, double scale)
        {
          double[] coefficients;

          this.ToPow(offset, scale, out coefficients);

          return PowToString(offset, scale, coefficients);
        }
      }

      public class Polynomial : BarycentricBase
      {
        public enum Modes
        {
          General,
          Equidistant,
          Chebyshev1,
          Chebyshev2,
        }

        /// <summary>
        /// Chooses the alglib build routine in Prepare; Save and Load persist it as the Mode
        /// attribute.
        /// </summary>
        public Algorithms.Polynomial.Modes Mode = Modes.General;

        public override Algorithms.Algorithm CreateCopy()
        {
          return new Algorithms.Polynomial()
          {
            CoefDeterm = this.CoefDeterm,
            Mode = this.Mode,
            _interpolant = (_interpolant != null) ? (alglib_3_16_0.barycentricinterpolant)this._interpolant.make_copy() : null,
            _checked = _checked
          };
        }

        /// <summary>
        /// Builds from columns 0 and 1 only. The SortedDictionary returned by Utils gives ascending
        /// x with no repeated value, which the alglib builders rely on. General interpolates at the
        /// actual x; Equidistant passes only the first and last x together with all y values.
        /// Returns true whenever no exception is thrown.
        /// </summary>
        public override bool Prepare(List<double[]> dataXsY)
        {
          double[] x = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          double[] y = AlgorithmHelper.PrepareParamData(dataXsY, 1);

          SortedDictionary<double, double> sdXY = Utils.PrepareParamDataWithAveraging(x, y);
          x = sdXY.Keys.ToArray();
          y = sdXY.Values.ToArray();

          // Despite the names, these hold the smallest and largest x after sorting.
          double lowY = x[0];
          double highY = x[x.Length - 1];

          switch( Mode )
          {
          case Modes.General:
            alglib_3_16_0.polynomialbuild(x, y, out _interpolant);
            break;

          case Modes.Equidistant:
            alglib_3_16_0.polynomialbuildeqdist(lowY, highY, y, out _interpolant);
            break;

          case Modes.Chebyshev1:
            alglib_3_16_0.polynomialbuildcheb1(highY, lowY, y, out _interpolant);
            break;

          case Modes.Chebyshev2:
            alglib_3_16_0.polynomialbuildcheb2(highY, lowY, y, out _interpolant);
            break;
          }

          return true;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_Polynomial_Name;
          }
        }
      }

      public class PolynomialFit : BarycentricBase
      {
        /// <summary>
        /// Number of basis functions passed to polynomialfit; Load sets it back to this value
        /// whenever Auto is true.
        /// </summary>
        public const int DefaultM = 8;
        public int M = DefaultM;

        public override Algorithms.Algorithm CreateCopy()
        {
          return new Algorithms.PolynomialFit()
          {
            CoefDeterm = this.CoefDeterm,
            M = this.M,
            _interpolant = (_interpolant != null) ? (alglib_3_16_0.barycentricinterpolant)this._interpolant.make_copy() : null,
            _checked = _checked
          };
        }

        public override bool Prepare(List<double[]> dataXsY)
        {
          double[] x = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          double[] y = AlgorithmHelper.PrepareParamData(dataXsY, 1);

          SortedDictionary<double, double> sdXY = Utils.PrepareParamDataWithAveraging(x, y);
          x = sdXY.Keys.ToArray();
          y = sdXY.Values.ToArray();

          int info;
          alglib_3_16_0.polynomialfitreport rep;
          // The completion code and report are not examined, so a completed call counts as
          // success.
          alglib_3_16_0.polynomialfit(x, y, M, out info, out _interpolant, out rep);

          return true;
        }

        /// <summary>
        /// With dropSettings the fit size returns to DefaultM after the interpolant is dropped.
        /// </summary>
        public override void Unprepare(bool dropSettings)
        {
          base.Unprepare(dropSettings);

          if( dropSettings )
          {
            this.M = DefaultM;
          }
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_PolynomialFit_Name;
          }
        }
      }

      public class Rational : BarycentricBase
      {
        /// <summary>
        /// -1 asks CorrectD for an automatic value at build time; Load sets -1 whenever Auto is
        /// true.
        /// </summary>
        public int D = -1;

        /// <summary>
        /// Clamps a requested degree to the point count: d = 12 with n = 10 gives 9, d = 2 with n =
        /// 10 stays 2, and any negative d gives 4 when n &gt;= 5, otherwise n - 1 (3 for n = 4).
        /// </summary>
        public static int CorrectD(int d, int n)
        {
          if( d >= n )
            d = n - 1;
          else if( d < 0 )
            d = (n >= 5) ? 4 : n - 1;

          return d;
        }

        public override Algorithms.Algorithm CreateCopy()
        {
          return new Algorithms.Rational()
          {
            CoefDeterm = this.CoefDeterm,
            D = this.D,
            _interpolant = (_interpolant != null) ? (alglib_3_16_0.barycentricinterpolant)this._interpolant.make_copy() : null,
            _checked = _checked
          };
        }

        public override bool Prepare(List<double[]> dataXsY)
        {
          double[] x = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          double[] y = AlgorithmHelper.PrepareParamData(dataXsY, 1);

          SortedDictionary<double, double> sdXY = Utils.PrepareParamDataWithAveraging(x, y);
          x = sdXY.Keys.ToArray();
          y = sdXY.Values.ToArray();

          // Floater-Hormann interpolation over the sorted points, with the degree corrected by
          // CorrectD against the number of input rows.
          alglib_3_16_0.barycentricbuildfloaterhormann(x, y, x.Length, CorrectD(D, dataXsY.Count), out _interpolant);

          return true;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_Rational_Name;
          }
        }
      }

      public class RationalFit : BarycentricBase
      {
        /// <summary>
        /// Number of basis functions passed to barycentricfitfloaterhormann; Auto in the file
        /// restores this value.
        /// </summary>
        public const int DefaultM = 8;
        public int M = DefaultM;

        public override Algorithms.Algorithm CreateCopy()
        {
          return new Algorithms.RationalFit()
          {
            CoefDeterm = this.CoefDeterm,
            M = this.M,
            _interpolant = (_interpolant != null) ? (alglib_3_16_0.barycentricinterpolant)this._interpolant.make_copy() : null,
            _checked = _checked
          };
        }

        public override bool Prepare(List<double[]> dataXsY)
        {
          double[] x = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          double[] y = AlgorithmHelper.PrepareParamData(dataXsY, 1);

          SortedDictionary<double, double> sdXY = Utils.PrepareParamDataWithAveraging(x, y);
          x = sdXY.Keys.ToArray();
          y = sdXY.Values.ToArray();

          int info;
          alglib_3_16_0.barycentricfitreport rep;
          alglib_3_16_0.barycentricfitfloaterhormann(x, y, x.Length, M, out info, out _interpolant, out rep);

          return true;
        }

        public override void Unprepare(bool dropSettings)
        {
          base.Unprepare(dropSettings);

          if( dropSettings )
          {
            this.M = DefaultM;
          }
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RationalFit_Name;
          }
        }
      }

      /// <summary>
      /// Template for one-dimensional splines: the public Prepare sorts the data and calls the
      /// protected Prepare that each subclass overrides, then reports success through Prepared.
      /// Mode is also what SaveAlgorithm uses to choose the saved Mode string.
      /// </summary>
      public class SplineBase : Algorithm
      {
        public enum Modes
        {
          Linear,
          Cubic,
          CatmullRom,
          Akima,
          Fitting,
        }

        public Modes Mode = Modes.Linear;

        protected alglib_3_16_0.spline1dinterpolant _interpolant;

        /// <summary>
        /// Does nothing here, so a plain SplineBase never becomes prepared and its Prepare returns
        /// false.
        /// </summary>
        protected virtual void Prepare(double[] arrX, double[] arrY)
        {
        }

        public override bool Prepared
        {
          get
          {
            return !(null == _interpolant);
          }
        }

        public override bool Prepare(List<double[]> dataXsY)
        {
          double[] x = AlgorithmHelper.PrepareParamData(dataXsY, 0);
          double[] y = AlgorithmHelper.PrepareParamData(dataXsY, 1);

          SortedDictionary<double, double> sdXY = Utils.PrepareParamDataWithAveraging(x, y);

          Prepare(sdXY.Keys.ToArray(), sdXY.Values.ToArray());

          // Unlike the other kinds, this returns Prepared, so a subclass that leaves the
          // interpolant null reports failure.
          return Prepared;
        }

        public override void Unprepare(bool dropSettings)
        {
          _interpolant = null;
        }

        /// <summary>
        /// Uses only xVals[0]; alglib errors come back as alglib_3_16_0.alglibexception, and the
        /// NaN return is there only to satisfy the compiler.
        /// </summary>
        public override double Calculate(double[] xVals)
        {
          double x = xVals[0];

          try
          {
            return alglib_3_16_0.spline1dcalc(_interpolant, x);
          }
          catch(Exception eX)
          {
            alglib_3_16_0_ThrowAlglibException(eX);
          }

          return Double.NaN;
        }

        public override byte[] Serialize()
        {
          if( _interpolant == null )
            return new byte[0];

          MemoryStream mStream = new MemoryStream();
          Serializer.Serialize(mStream, _interpolant);
          return mStream.ToArray();
        }

        public override void Deserialize(byte[] data)
        {
          MemoryStream mStream = new MemoryStream(data);
          _interpolant = (alglib_3_16_0.spline1dinterpolant)Serializer.Deserialize(mStream);
        }

        public double Calculate(double x)
        {
          return Calculate(new double[] { x });
        }
      }

      public class SplineLinear : SplineBase
      {
        public SplineLinear()
        {
          // Each subclass constructor fixes Mode so that SaveAlgorithm writes the matching Mode
          // string and LoadAlgorithm rebuilds the same class.
          Mode = SplineBase.Modes.Linear;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LinearSpline_Name;
          }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            alglib_3_16_0.spline1dbuildlinear(arrX, arrY, out _interpolant);
          }
          catch(Exception ex)
          {
            alglib_3_16_0_ThrowAlglibException(ex);
          }
        }
      }

      public class SplineCubic : SplineBase
      {
        /// <summary>
        /// True selects spline1dbuildmonotone instead of spline1dbuildcubic; it is saved as the
        /// Monotone attribute for Cubic mode only.
        /// </summary>
        public bool Monotone = false;

        public SplineCubic()
        {
          Mode = SplineBase.Modes.Cubic;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_CubicSpline_Name;
          }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            if( Monotone )
              alglib_3_16_0.spline1dbuildmonotone(arrX, arrY, out _interpolant);
            else
              alglib_3_16_0.spline1dbuildcubic(arrX, arrY, out _interpolant);
          }
          catch(Exception ex)
          {
            alglib_3_16_0_ThrowAlglibException(ex);
          }
        }

        /// <summary>
        /// Formats the unpacked spline as a tab-separated table with one row per segment between
        /// successive nodes, giving both segment bounds and the four coefficients of the local
        /// cubic in t = x - x[i]; it needs a prepared interpolant.
        /// </summary>
        public string GetFunction()
        {
          int n;
          double[,] ct;

          alglib_3_16_0.spline1dunpack(_interpolant, out n, out ct);

          string s = "f(x) = C0 + C1*t + C2*t^2 + C3*t^3; t = x-x[i]\r\n";
          s += "-------------------------------------------------\r\n";
          s += "i\tx[i]\tx[i+1]\tC0\tC1\tC2\tC3\r\n";

          for( int i = 0; i < n - 1; i++ )
          {
            s += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\r\n",
                                  i,
                                  ct[i, 0], ct[i, 1], ct[i, 2], ct[i, 3], ct[i, 4], ct[i, 5]);
          }

          return s;
        }
      }

      public class SplineCatmullRom : SplineBase
      {
        public SplineCatmullRom()
        {
          Mode = SplineBase.Modes.CatmullRom;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_CatmullRomSpline;
          }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            alglib_3_16_0.spline1dbuildcatmullrom(arrX, arrY, out _interpolant);
          }
          catch(Exception ex)
          {
            alglib_3_16_0_ThrowAlglibException(ex);
          }
        }
      }

      public class SplineAkima : SplineBase
      {
        public SplineAkima()
        {
          Mode = SplineBase.Modes.Akima;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_AkimaSpline_Name;
          }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            alglib_3_16_0.spline1dbuildakima(arrX, arrY, out _interpolant);
          }
          catch(Exception ex)
          {
            alglib_3_16_0_ThrowAlglibException(ex);
          }
        }
      }

      public class SplineFitBase : SplineBase
      {
        /// <summary>
        /// Default number of basis functions for every fitting spline; Auto is saved only while M
        /// equals it (and, for the penalized fit, LambdaNS equals its default).
        /// </summary>
        public const int DefaultM = 4;

        public int M = DefaultM;
        /// <summary>
        /// Fit report filled by the subclass Prepare and cleared on every Unprepare.
        /// </summary>
        public alglib_3_16_0.spline1dfitreport Report;

        public SplineFitBase()
        {
          Mode = SplineBase.Modes.Fitting;
        }

        public override void Unprepare(bool dropSettings)
        {
          base.Unprepare(dropSettings);

          Report = null;

          if( dropSettings )
          {
            this.M = DefaultM;
          }
        }
      }

      public class SplineCubicFit : SplineFitBase
      {
        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_CubicSplineFit_Name;
          }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            int info;
            alglib_3_16_0.spline1dfitcubic(arrX, arrY, M, out info, out _interpolant, out Report);
          }
          catch(Exception ex)
          {
            alglib_3_16_0_ThrowAlglibException(ex);
          }
        }
      }

      public class SplineHermiteFit : SplineFitBase
      {
        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_HermiteSplineFit_Name;
          }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            int info;
            alglib_3_16_0.spline1dfithermite(arrX, arrY, M, out info, out _interpolant, out Report);
          }
          catch(Exception ex)
          {
            alglib_3_16_0_ThrowAlglibException(ex);
          }
        }
      }

      public class SplinePenalizedFit : SplineFitBase
      {
        /// <summary>
        /// Default penalty weight passed to spline1dfit; Load restores it when Auto is true or the
        /// LambdaNS attribute is missing.
        /// </summary>
        public const double DefaultLambdaNS = 0.001;

        public double LambdaNS = DefaultLambdaNS;

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_PenalizedSplineFit_Name;
          }
        }

        protected override void Prepare(double[] arrX, double[] arrY)
        {
          try
          {
            alglib_3_16_0.spline1dfit(arrX, arrY, M, LambdaNS, out _interpolant, out Report);
          }
          catch(Exception ex)
          {
            alglib_3_16_0_ThrowAlglibException(ex);
          }
        }

        /// <summary>
        /// With dropSettings both M and LambdaNS return to their defaults after the base clears the
        /// interpolant and report.
        /// </summary>
        public override void Unprepare(bool dropSettings)
        {
          base.Unprepare(dropSettings);

          if( dropSettings )
          {
            this.M = DefaultM;
            this.LambdaNS = DefaultLambdaNS;
          }
        }
      }

      public class IDW : Algorithm
      {
        public const double DefaultSRad = 5d;
        public const int DefaultNLayers = 16;
        
        /// <summary>
        /// -1 means the default is resolved at build time (5 for SRad, 16 for NLayers); the -1
        /// values themselves are saved and loaded as they are.
        /// </summary>
        public double SRad = -1;
        public int NLayers = -1;

        private alglib_3_16_0.idwmodel _model;

        public override Algorithms.Algorithm CreateCopy()
        {
          return new Algorithms.IDW()
          {
            CoefDeterm = this.CoefDeterm,
            NLayers = this.NLayers,
            SRad = this.SRad,
            _model = _model != null ? (alglib_3_16_0.idwmodel)this._model.make_copy() : null,
            _checked = _checked
          };
        }

        public override bool Prepared
        {
          get
          {
            return !(null == _model);
          }
        }

        /// <summary>
        /// Builds an alglib_3_16_0 IDW model from the full matrix, with nx input columns and the
        /// last column as the single target, using the stabilized multilayer algorithm with the
        /// resolved radius and layer count; for example SRad = -1 and NLayers = 0 become 5 and 16.
        /// </summary>
        public override bool Prepare(List<double[]> dataXsY)
        {
          int n;
          int nx;
          double[,] xy = AlgorithmHelper.PrepareDataXY(dataXsY, out n, out nx);

          alglib_3_16_0.idwbuilder builder;
          alglib_3_16_0.idwbuildercreate(nx, 1, out builder);

          alglib_3_16_0.idwbuildersetpoints(builder, xy);

          alglib_3_16_0.idwbuildersetalgomstab(builder, (this.SRad < 0) ? DefaultSRad : this.SRad);
          alglib_3_16_0.idwbuildersetnlayers(builder, (this.NLayers < 1) ? DefaultNLayers : this.NLayers);

          alglib_3_16_0.idwreport rep;

          alglib_3_16_0.idwfit(builder, out _model, out rep);

          return true;
        }

        public override void Unprepare(bool dropSettings)
        {
          _model = null;

          if( dropSettings )
          {
            SRad = -1;
            NLayers = -1;
          }
        }

        /// <summary>
        /// idwcalc returns a vector of outputs, and this model was built with one, so only element
        /// 0 is returned.
        /// </summary>
        public override double Calculate(double[] xVals)
        {
          double[] y;

          alglib_3_16_0.idwcalc(_model, xVals, out y);

          return y[0];
        }

        /// <summary>
        /// Uses alglib's own string serialization, stored as UTF-8 bytes, rather than the
        /// BinaryFormatter.
        /// </summary>
        public override byte[] Serialize()
        {
          if( _model == null )
            return new byte[0];

          string s;
          alglib_3_16_0.idwserialize(_model, out s);

          var bytes = Encoding.UTF8.GetBytes(s);
          return bytes;
        }

        public override void Deserialize(byte[] data)
        {
          string s = Encoding.UTF8.GetString(data);

          alglib_3_16_0.idwunserialize(s, out _model);
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_IDW_Name;
          }
        }
      }

      /// <summary>
      /// Noise-tolerant IDW on the alglib_3_4_0 classes. NQ and NW at -1 (or 0, which Load uses as
      /// its fallback) are derived in Prepare; LoadAlgorithm never restores stored state for this
      /// kind and unchecks it.
      /// </summary>
      public class NoiseBase : Algorithm
      {
        public enum Modes
        {
          Linear,
          Quadratic,
        }

        public Modes Mode = Modes.Linear;
        public int NQ = -1;
        public int NW = -1;

        private alglib_3_4_0.idwinterpolant _interpolant;

        /// <summary>
        /// Picks the degree from the mode and derives missing counts: for ny = 2, Linear gives
        /// max(1.5 * 3, 2^2 + 1) = 5 plus 1, so nq = 6, and Quadratic gives 5 + 1 = 6; a missing nw
        /// is then 2 * nq = 12. Only an undefined mode value returns false.
        /// </summary>
        private static bool Prepare(Modes mode, List<double[]> dataXsY, int nq, int nw, out alglib_3_4_0.idwinterpolant idwinterpolant)
        {
          idwinterpolant = null;

          int nx;
          int ny;
          double[,] arrXY = AlgorithmHelper.PrepareDataXY(dataXsY, out nx, out ny);

          int degree;

          switch( mode )
          {
          case Modes.Linear:
            degree = 1;

            if( nq <= 0 )
              nq = (int)Math.Max(1.5 * (1 + ny), (int)Math.Pow(2, ny) + 1) + 1;

            break;

          case Modes.Quadratic:
            degree = 2;

            if( nq <= 0 )
              nq = Math.Max(0, (int)Math.Pow(2, ny) + 1) + 1;

            break;

          default:
            idwinterpolant = null;
            return false;
          }

          if( nw <= 0 )
            nw = 2 * nq;

          try
          {
            alglib_3_4_0.idwbuildnoise(arrXY, nx, ny, degree, nq, nw, out idwinterpolant);
          }
          catch(Exception eX)
          {
            alglib_3_4_0_ThrowAlglibException(eX);
          }

          return true;
        }

        /// <summary>
        /// Static so that it can evaluate any interpolant passed in; the NaN return is there only
        /// to satisfy the compiler.
        /// </summary>
        public static double Calculate(alglib_3_4_0.idwinterpolant idwinterpolant, double[] xVals)
        {
          try
          {
            return alglib_3_4_0.idwcalc(idwinterpolant, xVals);
          }
          catch(Exception eX)
          {
            alglib_3_4_0_ThrowAlglibException(eX);
          }

          return Double.NaN;
        }

        public override bool Prepared
        {
          get
          {
            return !(null == _interpolant);
          }
        }

        public override bool Prepare(List<double[]> dataXsY)
        {
          return Prepare(this.Mode, dataXsY, this.NQ, this.NW, out _interpolant);
        }

        /// <summary>
        /// With dropSettings the counts go back to -1, so the next Prepare derives them again.
        /// </summary>
        public override void Unprepare(bool dropSettings)
        {
          _interpolant = null;

          if( dropSettings )
          {
            NQ = -1;
            NW = -1;
          }
        }

        public override double Calculate(double[] xVals)
        {
          return Calculate(_interpolant, xVals);
        }

        public override byte[] Serialize()
        {
          if( _interpolant == null )
            return new byte[0];

          MemoryStream mStream = new MemoryStream();
          Serializer.Serialize(mStream, _interpolant);
          return mStream.ToArray();
        }

        public override void Deserialize(byte[] data)
        {
          MemoryStream mStream = new MemoryStream(data);
          _interpolant = (alglib_3_4_0.idwinterpolant)Serializer.Deserialize(mStream);
        }
      }

      public class NoiseLinear : NoiseBase
      {
        public NoiseLinear()
        {
          this.Mode = NoiseBase.Modes.Linear;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LinearNoise_Name;
          }
        }
      }

      public class NoiseQuadratic : NoiseBase
      {
        public NoiseQuadratic()
        {
          this.Mode = NoiseBase.Modes.Quadratic;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_QuadraticNoise_Name;
          }
        }
      }

      /// <summary>
      /// Mirrors NoiseBase apart from the builder call (idwbuildmodifiedshepard), so any change to
      /// the derived nq and nw rules has to be made in both classes.
      /// </summary>
      public class ShepardBase : Algorithm
      {
        public enum Modes
        {
          Linear,
          Quadratic,
        }

        public Modes Mode = Modes.Linear;
        public int NQ = -1;
        public int NW = -1;

        private alglib_3_4_0.idwinterpolant _interpolant;

        /// <summary>
        /// Same derivation as NoiseBase: for ny = 2 both modes give nq = 6 and nw = 12 when the
        /// stored counts are not positive.
        /// </summary>
        private static bool Prepare(Modes mode, List<double[]> dataXsY, int nq, int nw, out alglib_3_4_0.idwinterpolant idwinterpolant)
        {
          idwinterpolant = null;

          int nx;
          int ny;
          double[,] arrXY = AlgorithmHelper.PrepareDataXY(dataXsY, out nx, out ny);

          int degree;

          switch( mode )
          {
          case Modes.Linear:
            degree = 1;

            if( nq <= 0 )
              nq = (int)Math.Max(1.5 * (1 + ny), (int)Math.Pow(2, ny) + 1) + 1;

            break;

          case Modes.Quadratic:
            degree = 2;

            if( nq <= 0 )
              nq = Math.Max(0, (int)Math.Pow(2, ny) + 1) + 1;

            break;

          default:
            idwinterpolant = null;
            return false;
          }

          if( nw <= 0 )
            nw = 2 * nq;

          try
          {
            alglib_3_4_0.idwbuildmodifiedshepard(arrXY, nx, ny, degree, nq, nw, out idwinterpolant);
          }
          catch(Exception eX)
          {
            alglib_3_4_0_ThrowAlglibException(eX);
          }

          return true;
        }

        public static double Calculate(alglib_3_4_0.idwinterpolant idwinterpolant, double[] xVals)
        {
          try
          {
            return alglib_3_4_0.idwcalc(idwinterpolant, xVals);
          }
          catch(Exception eX)
          {
            alglib_3_4_0_ThrowAlglibException(eX);
          }

          return Double.NaN;
        }

        public override bool Prepared
        {
          get
          {
            return !(null == _interpolant);
          }
        }

        public override bool Prepare(List<double[]> dataXsY)
        {
          return Prepare(this.Mode, dataXsY, this.NQ, this.NW, out _interpolant);
        }

        public override void Unprepare(bool dropSettings)
        {
          _interpolant = null;

          if( dropSettings )
          {
            NQ = -1;
            NW = -1;
          }
        }

        public override double Calculate(double[] xVals)
        {
          return Calculate(_interpolant, xVals);
        }

        public override byte[] Serialize()
        {
          if(_interpolant == null)
            return new byte[0];

          MemoryStream mStream = new MemoryStream();

          Serializer.Serialize(mStream, _interpolant);

          return mStream.ToArray();
        }

        public override void Deserialize(byte[] data)
        {
          MemoryStream mStream = new MemoryStream(data);

          _interpolant = (alglib_3_4_0.idwinterpolant)Serializer.Deserialize(mStream);
        }
      }

      public class ShepardLinear : ShepardBase
      {
        public ShepardLinear()
        {
          this.Mode = ShepardBase.Modes.Linear;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LinearShepard_Name;
          }
        }
      }

      public class ShepardQuadratic : ShepardBase
      {
        public ShepardQuadratic()
        {
          this.Mode = ShepardBase.Modes.Quadratic;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_QuadraticShepard_Name;
          }
        }
      }

      /// <summary>
      /// Radial basis function model. Linear, Constant and Zero approximate a single output; Vector
      /// builds one model for all outputs, which Prepare at model level shares between output
      /// groups and Calculate indexes per output.
      /// </summary>
      public class Rbf : Algorithm
      {
        public enum Modes
        {
          Linear,
          Constant,
          Zero,
          Vector,
        }

        public const double DefaultRBase = 1.0;
        public const int DefaultNLayers = 5;
        public const double DefaultLambdaNS = 0.0;
        /// <summary>
        /// Only passed to ReinitS when SaveAlgorithm checks whether S still matches the
        /// data-derived scales.
        /// </summary>
        public const double DefaultK = 2;
        /// <summary>
        /// Replacement for non-positive scales, since CorrectS enforces strictly positive entries
        /// in S.
        /// </summary>
        public const double SMin = 0.000001;

        public Modes Mode = Modes.Linear;
        public double RBase = DefaultRBase;
        public int NLayers = DefaultNLayers;
        public double LambdaNS = DefaultLambdaNS;
        public double K = DefaultK;
        /// <summary>
        /// Per-input scales for rbfsetpointsandscales; null or empty means the points are set
        /// without scales.
        /// </summary>
        public double[] S = null;

        private alglib_3_16_0.rbfmodel _model;
        /// <summary>
        /// While set, Prepare returns false without touching the current model.
        /// </summary>
        private bool _preparingLocked;

        public Rbf()
        {
        }

        public Rbf(Modes mode)
          : this()
        {
          this.Mode = mode;
        }

        /// <summary>
        /// Replaces every non-positive scale with SMin: {0.5, 0, -1} becomes {0.5, 0.000001,
        /// 0.000001}; a null S is left as it is.
        /// </summary>
        public void CorrectS()
        {
          if( this.S == null )
            return;

          for( int i = 0; i < this.S.Length; i++ )
          {
            if( this.S[i] <= 0 )
              this.S[i] = SMin;
          }
        }

        /// <summary>
        /// Rejects scalar modes when ny is not 1, builds the point matrix with nx = columns - ny,
        /// attaches points with or without scales, chooses the hierarchical algorithm (Linear,
        /// Vector) or a constant or zero term (Constant, Zero), then builds; alglib errors are
        /// rethrown as alglib_3_16_0.alglibexception.
        /// </summary>
        private static bool Prepare(Modes mode, List<double[]> data, int ny, double rBase, int nLayers, double lambdaNS, double[] s, out alglib_3_16_0.rbfmodel model)
        {
          model = null;

          int n;
          int nx;

          switch( mode )
          {
          case Modes.Linear:
          case Modes.Constant:
          case Modes.Zero:
            if( 1 != ny )
              return false;

            break;

          case Modes.Vector:
            break;

          default:
            return false;
          }

          double[,] arrXY = AlgorithmHelper.PrepareDataXY(data, ny, out n, out nx);

          try
          {
            alglib_3_16_0.rbfcreate(nx, ny, out model);

            if( s != null && s.Length > 0 )
              alglib_3_16_0.rbfsetpointsandscales(model, arrXY, s);
            else
              alglib_3_16_0.rbfsetpoints(model, arrXY);

            switch( mode )
            {
            case Modes.Linear:
            case Modes.Vector:
              alglib_3_16_0.rbfsetalgohierarchical(model, rBase, nLayers, lambdaNS);
              break;

            case Modes.Constant:
              alglib_3_16_0.rbfsetconstterm(model);
              break;

            case Modes.Zero:
              alglib_3_16_0.rbfsetzeroterm(model);
              break;

            default:
              model = null;
              return false;
            }

            alglib_3_16_0.rbfreport rep;
            alglib_3_16_0.rbfbuildmodel(model, out rep);

            // Only termination type 1 counts as success.
            return 1 == rep.terminationtype;
          }
          catch(Exception eX)
          {
            alglib_3_16_0_ThrowAlglibException(eX);

            return false;
          }
        }

        /// <summary>
        /// Deep-copies S and the model so the copy can be rebuilt independently; PreparingLocked is
        /// copied as well.
        /// </summary>
        public override Algorithms.Algorithm CreateCopy()
        {
          return new Algorithms.Rbf()
          {
            CoefDeterm = this.CoefDeterm,
            K = this.K,
            LambdaNS = this.LambdaNS,
            Mode = this.Mode,
            NLayers = this.NLayers,
            PreparingLocked = this.PreparingLocked,
            RBase = this.RBase,
            S = this.S != null ? (double[])this.S.Clone() : null,
            _model = _model != null ? (alglib_3_16_0.rbfmodel)this._model.make_copy() : null,
            _checked = _checked
          };
        }

        public override bool Prepared
        {
          get
          {
            return !(null == _model);
          }
        }

        public override bool Prepare(List<double[]> dataXsY)
        {
          return Prepare(dataXsY, 1);
        }

        public override bool Prepare(List<double[]> dataXsYs, int ny)
        {
          if( PreparingLocked )
            return false;

          return Prepare(Mode, dataXsYs, ny, RBase, NLayers, LambdaNS, S, out _model);
        }

        /// <summary>
        /// S is dropped on every call, with or without dropSettings; dropSettings resets RBase,
        /// NLayers and LambdaNS but leaves K and Mode.
        /// </summary>
        public override void Unprepare(bool dropSettings)
        {
          _model = null;
          S = null;

          if( dropSettings )
          {
            RBase = DefaultRBase;
            NLayers = DefaultNLayers;
            LambdaNS = DefaultLambdaNS;
          }
        }

        /// <summary>
        /// Scalar evaluation returns component 0 of the vector result.
        /// </summary>
        public override double Calculate(double[] xVals)
        {
          return CalculateVector(xVals)[0];
        }

        public override double[] CalculateVector(double[] xVals)
        {
          double[] y;

          try
          {
            alglib_3_16_0.rbfcalc(_model, xVals, out y);
          }
          catch(Exception eX)
          {
            alglib_3_16_0_ThrowAlglibException(eX);
            return null;
          }

          return y;
        }

        public override byte[] Serialize()
        {
          if( null == _model )
            return new byte[0];

          string s;
          alglib_3_16_0.rbfserialize(this._model, out s);

          var bytes = Encoding.UTF8.GetBytes(s);
          return bytes;
        }

        public override void Deserialize(byte[] data)
        {
          string s = Encoding.UTF8.GetString(data);

          alglib_3_16_0.rbfunserialize(s, out _model);
        }

        /// <summary>
        /// The name depends on Mode, so the dictionary key under which an Rbf sits reflects its
        /// mode at insertion time.
        /// </summary>
        public override string Name
        {
          get
          {
            switch( Mode )
            {
            case Modes.Zero:
              return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfZero_Name;

            case Modes.Constant:
              return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfConstant_Name;

            case Modes.Linear:
              return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfLinear_Name;

            case Modes.Vector:
              return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_RbfVector_Name;

            default:
              return "ERROR";
            }
          }
        }

        public bool PreparingLocked
        {
          get
          {
            return _preparingLocked;
          }
          set
          {
            _preparingLocked = value;
          }
        }
      }

      public class LeastSquaresBase : Algorithm
      {
        public enum Modes
        {
          Linear,
          Nonlinear,
        }

        /// <summary>
        /// Both least-squares kinds are never restored from stored Data; LoadAlgorithm unchecks
        /// them on load and SaveAlgorithm has no branch for them.
        /// </summary>
        public Modes Mode = Modes.Linear;
      }

      public class LeastSquaresLinear : LeastSquaresBase
      {
        public LeastSquaresLinear()
        {
          this.Mode = LeastSquaresBase.Modes.Linear;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LeastSquaresLinear_Name;
          }
        }

        public override bool Prepare(List<double[]> dataXsY)
        {
          double[,] xData = AlgorithmHelper.PrepareDataX(dataXsY);
          double[] yData = AlgorithmHelper.PrepareDataY(dataXsY);

          int info;
          double[] c;
          alglib_3_16_0.lsfitreport rep;

          alglib_3_16_0.lsfitlinear(yData, xData, out info, out c, out rep);

          // Success is reported whenever the report's average error is a number.
          return !Double.IsNaN(rep.avgerror);
        }
      }

      public class LeastSquaresNonlinear : LeastSquaresBase
      {
        protected alglib_3_16_0.lsfitstate _interpolant;

        public override void Unprepare(bool dropSettings)
        {
          _interpolant = null;
        }

        public LeastSquaresNonlinear()
        {
          this.Mode = LeastSquaresBase.Modes.Linear;
        }

        public override string Name
        {
          get
          {
            return SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_LeastSquaresNonlinear_Name;
          }
        }

        // y = c0/(1+c1*c2*x)^(1/c3)
        private static void function(double[] coeff, double[] x, ref double func, object obj)
        {
          // Model function evaluated by lsfitfit: with coefficients {2, 1, 1, 1} and x = 0 it
          // gives 2 / 1^1 = 2.
          func = coeff[0] / Math.Pow(1 + coeff[1] * coeff[2] * x[0], 1 / coeff[3]);
        }

        private static bool Prepare(List<double[]> dataXsY, double[] c, double diffstep, out alglib_3_16_0.lsfitstate state)
        {
          double[,] x = new double[,] {
            { -1 }, { -0.8 }, { -0.6 }, { -0.4 }, { -0.2 }, { 0.0 }, { 0.2 }, { 0.4 }, { 0.6 }, { 0.8 }, { 1.0 } };

          double[] y = new double[] {
          0.22,
          0.38,
          0.58,
          0.79,
          0.94,
          1,
          0.94 ,
          0.79 ,
          0.58 ,
          0.38 ,
          0.22 };

          // коэффициенты
          c = new double[] { 0.22, 0.38, 0.58, 0.79, 0.94, 1, 0.94, 0.79, 0.58, 0.38, 0.22 };

          // шаг
          diffstep = 0.0001; // diffstep - шаг приращения параметра c[i]

          // таблица, входная функция, параметры, шаг
          alglib_3_16_0.lsfitcreatef(x, y, c, diffstep, out state);

          // собственно, выполняем аппроксимацию!
          alglib_3_16_0.lsfitfit(state, function, null, null); // function -> делегат

          return true;
        }

        public override bool Prepare(List<double[]> dataXsY)
        {
          double[] yData = AlgorithmHelper.PrepareDataY(dataXsY);

          return Prepare(dataXsY, yData, 0.000001, out _interpolant);
        }

        public static double Calculate(alglib_3_16_0.lsfitstate lsfitstate, double[] xVals)
        {
          return lsfitstate.g[0];
        }

        public override double Calculate(double[] xVals)
        {
          return Calculate(_interpolant, xVals);
        }
      }

      public interface IAlgorithm
      {
        /// <summary>
        /// Used by the format 3 loader to give every extra output its own instance of each
        /// non-vector algorithm.
        /// </summary>
        Algorithms.Algorithm CreateCopy();

        bool Checked { get; }

        /**
         * Performs the preparation
         */
        bool Prepare(List<double[]> dataXsY);

        /**
         * Performs the preparation in general form
         */
        bool Prepare(List<double[]> dataXsYs, int ny);

        /**
         * Returns true when the algorithm is prepared
         */
        bool Prepared { get; }

        /**
         * Removes the settings, related to Prepare procedure
         */
        void Unprepare(bool dropSettings);

        /**
         * Calculate function value
         */
        double Calculate(double[] xVals);

        /**
         * Calculate function value as a vector
         */
        double[] CalculateVector(double[] xVals);

        /**
         * Name of the algorithm
         */
        string Name { get; }

        /**
         * Serializes the calculated or restored algorithm
         */
        byte[] Serialize();

        /**
         * Restores the algorithm from the serialized value
         */
        void Deserialize(byte[] data);

        double CoefDeterm { get; set; } // Коэффициент детерминированности
      }
    }

    /// <summary>
    /// One group per output, in the order of the trailing Data columns; the index of a group also
    /// selects the component of a shared vector RBF in Calculate.
    /// </summary>
    public List<Algorithms> AlgorithmList = new List<Algorithms>();
    /// <summary>
    /// Shared by Save and Load for the id and ref scheme: Save maps keys to algorithms to find ones
    /// already written, Load maps ids to algorithms already built; both clear it before and after
    /// use.
    /// </summary>
    private Dictionary<string, object> _references = new Dictionary<string, object>();

    /// <summary>
    /// Default file names relative to the working directory; SaveExe prefixes each with the model
    /// name, as in model_in.dat.
    /// </summary>
    public static readonly string LogFileNameDefault = "log.dat";
    public static readonly string InFileNameDefault = "in.dat";
    public static readonly string OutFileNameDefault = "out.dat";

    /// <summary>
    /// Delay between attempts in WriteFile.
    /// </summary>
    public static int WriteFileWaitingMs = 500;

    public string LogFileName = LogFileNameDefault;
    public string InFileName = InFileNameDefault;
    public string OutFileName = OutFileNameDefault;

    private System.Timers.Timer _timerModel = new System.Timers.Timer();
    private object _lockObject_Closed = new object();
    private bool _closed = false;

    /// <summary>
    /// Starts at DateTime(0), so an input file that already exists when polling starts counts as
    /// new on the first tick.
    /// </summary>
    private DateTime _lastWriteTime = new DateTime(0);
    private ulong _callNumber = 0;
    private bool _singleCallMode = false;

    /// <summary>
    /// Clamping bounds applied by Calculate to every result, so overflowing or infinite values come
    /// out finite.
    /// </summary>
    private static readonly double MaxCalcResult = 7.922816251426434e+26;
    private static readonly double MinCalcResult = -7.922816251426434e+26;

    /// <summary>
    /// The timer polls every 100 ms; it is not started until Start runs in Model mode.
    /// </summary>
    public SelteRexModel()
    {
      _timerModel.Elapsed += new System.Timers.ElapsedEventHandler(_timerModel_Elapsed);
      _timerModel.Interval = 100; // msec
    }

    /// <summary>
    /// Has no base implementation, so saving any algorithm with non-empty serialized state throws
    /// unless a subclass overrides this.
    /// </summary>
    public virtual byte[] Encode(byte[] arr)
    {
      throw new Exception("Encode must be overrided!");
    }

    /// <summary>
    /// Drops the first four bytes and XORs each remaining byte with a fixed single-byte key, so 10
    /// input bytes give 6; fewer than 4 bytes make RemoveRange throw ArgumentException.
    /// </summary>
    public virtual byte[] Decode(byte[] arr)
    {
      var arrList = new List<byte>(arr);

      arrList.RemoveRange(0, 4);

      var key = Convert.ToByte(15);

      for( int i = 0; i < arrList.Count; ++i )
      {
        arrList[i] ^= key;
      }

      return arrList.ToArray();
    }

    #region Save
    /// <summary>
    /// Serialized state is packed with Utils.Compressor (GZip type), then passed through Encode,
    /// and stored as the text of a Data child; empty state is written as it is without packing.
    /// </summary>
    private void SaveAlgorithmData(XmlNode xmlNodeAlgorithm, Algorithms.Algorithm algBase)
    {
      var data = algBase.Serialize();
      if( data != null && data.Length > 0 )
        data = Encode(Utils.Compressor.Pack(data, Utils.Compressor.Type.GZip));

      if( data == null )
        throw new Exception("Serialize error. Maybe license problem.");

      xmlNodeAlgorithm.AppendNode("Data", Utils.ByteArrayToString(data));
    }

    /// <summary>
    /// Writes one Algorithm node: the optional id or ref, the Data payload, format 2 state, then a
    /// Name attribute and kind-specific settings chosen by runtime type. The Fitting subclasses are
    /// recognized by class, and unknown kinds throw.
    /// </summary>
    private void SaveAlgorithm(XmlNode xmlNodeRoot, Algorithms.Algorithm algBase)
    {
      XmlNode xmlNodeAlgorithm = xmlNodeRoot.AppendNode("Algorithm");

      // In format 1 the shared vector RBF appears once per output; the first occurrence receives a
      // fresh id and the full payload, and each later one becomes an empty node with only ref
      // pointing back to it.
      if( 1 == this.FileFormat // save full format only if we saving the model
        && algBase is Algorithms.Rbf // and algorithm is a RBF family
        && ((Algorithms.Rbf)algBase).Mode == Algorithms.Rbf.Modes.Vector ) // and it is the shell model,
      {
        // Reverse lookup by reference equality; when nothing matches, FirstOrDefault yields a
        // default pair whose Key is null.
        string key = _references.Where((pair) => pair.Value == algBase).FirstOrDefault().Key;

        if( key != null )
        {
          xmlNodeAlgorithm.AppendAttribute("ref", key);
          return;
        }

        // The "N" format gives 32 hex digits; the ref_ prefix keeps the value a valid XML ID,
        // which may not begin with a digit.
        key = "ref_" + Guid.NewGuid().ToString("N");
        _references.Add(key, algBase);
        xmlNodeAlgorithm.AppendAttribute("id", key);
      }

      // Format 3 carries no algorithm state at all; everything must be rebuilt from data after
      // loading.
      if( 3 != this.FileFormat )
        SaveAlgorithmData(xmlNodeAlgorithm, algBase);

      // Only the project format records per-algorithm selection and determination coefficients.
      if( 2 == this.FileFormat )
      {
        xmlNodeAlgorithm.AppendAttribute("Checked", (algBase.Checked) ? "true" : "false");

        if( !Double.IsNaN(algBase.CoefDeterm) )
          xmlNodeAlgorithm.AppendAttribute("CoefDeterm", algBase.CoefDeterm.ToString());
      }

      if( algBase is Algorithms.Polynomial )
      {
        var alg = (Algorithms.Polynomial)algBase;

        xmlNodeAlgorithm.AppendAttribute("Name", "Polynomial");

        string s;
        switch( alg.Mode )
        {
        case Algorithms.Polynomial.Modes.General:
          s = "General";
          break;

        case Algorithms.Polynomial.Modes.Equidistant:
          s = "Equidistant";
          break;

        case Algorithms.Polynomial.Modes.Chebyshev1:
          s = "Chebyshev1";
          break;

        case Algorithms.Polynomial.Modes.Chebyshev2:
          s = "Chebyshev2";
          break;

        // Reached only for an undefined enum value.
        default:
          s = "Linear";
          break;
        }

        xmlNodeAlgorithm.AppendAttribute("Mode", s);
      }
      else if( algBase is Algorithms.PolynomialFit )
      {
        var alg = (Algorithms.PolynomialFit)algBase;

        xmlNodeAlgorithm.AppendAttribute("Name", "PolynomialFit");
        // Auto is written as true exactly when M equals the default; on load Auto true ignores the
        // M attribute.
        xmlNodeAlgorithm.AppendAttribute("Auto", (alg.M == Algorithms.PolynomialFit.DefaultM) ? "true" : "false");
        xmlNodeAlgorithm.AppendAttribute("M", alg.M.ToString());
      }
      else if( algBase is Algorithms.Rational )
      {
        var alg = (Algorithms.Rational)algBase;

        xmlNodeAlgorithm.AppendAttribute("Name", "Rational");
        xmlNodeAlgorithm.AppendAttribute("Auto", (alg.D == Algorithms.Rational.CorrectD(alg.D, this.Params.Count - this.AlgorithmList.Count)) ? "true" : "false");
        xmlNodeAlgorithm.AppendAttribute("D", alg.D.ToString());
      }
      else if( algBase is Algorithms.RationalFit )
      {
        var alg = (Algorithms.RationalFit)algBase;

        xmlNodeAlgorithm.AppendAttribute("Name", "RationalFit");
        xmlNodeAlgorithm.AppendAttribute("Auto", (alg.M == Algorithms.RationalFit.DefaultM) ? "true" : "false");
        xmlNodeAlgorithm.AppendAttribute("M", alg.M.ToString());
      }
      else if( algBase is Algorithms.SplineBase )
      {
        var alg = (Algorithms.SplineBase)algBase;
        string s;

        xmlNodeAlgorithm.AppendAttribute("Name", "Spline");

        switch ( alg.Mode )
        {
        case Algorithms.SplineBase.Modes.Linear:
            s = "Linear";
            break;

        case Algorithms.SplineBase.Modes.Cubic:
            s = "Cubic";
            break;

        case Algorithms.SplineBase.Modes.CatmullRom:
            s = "CatmullRom";
            break;

        case Algorithms.SplineBase.Modes.Akima:
            s = "Akima";
            break;

        case Algorithms.SplineBase.Modes.Fitting:
            // All three fitting splines share Modes.Fitting, so the concrete class decides the
            // saved Mode; an unknown fitting class throws.
            s = ( algBase is Algorithms.SplineCubicFit ) ? "CubicFit"
                : ( algBase is Algorithms.SplineHermiteFit ) ? "HermiteFit"
                : ( algBase is Algorithms.SplinePenalizedFit ) ? "PenalizedFit"
                : null;

            if( null == s)
                throw new Exception("Internal error");

            break;

        default:
            throw new Exception("Internal error");
        }

        xmlNodeAlgorithm.AppendAttribute("Mode", s);

        if( alg.Mode == Algorithms.SplineBase.Modes.Cubic )
          xmlNodeAlgorithm.AppendAttribute("Monotone", ((Algorithms.SplineCubic)alg).Monotone.ToString());
        else if( alg.Mode == Algorithms.SplineBase.Modes.Fitting )
        {
          // Default only when M is the default and, for the penalized fit, LambdaNS is also the
          // default; for example M = 4 with LambdaNS = 0.01 gives false.
          bool isDefault
            = ((Algorithms.SplineFitBase)alg).M == Algorithms.SplineFitBase.DefaultM
            && ( !(alg is Algorithms.SplinePenalizedFit)
                || ( (Algorithms.SplinePenalizedFit)alg ).LambdaNS == Algorithms.SplinePenalizedFit.DefaultLambdaNS );

          xmlNodeAlgorithm.AppendAttribute("Auto", isDefault ? "true" : "false");
          xmlNodeAlgorithm.AppendAttribute("M", ((Algorithms.SplineFitBase)alg).M.ToString());

          if (alg is Algorithms.SplinePenalizedFit)
            xmlNodeAlgorithm.AppendAttribute("LambdaNS", ((Algorithms.SplinePenalizedFit) alg).LambdaNS.ToString());
        }
      }
      else if( algBase is Algorithms.ShepardBase )
      {
        var alg = (Algorithms.ShepardBase)algBase;

        xmlNodeAlgorithm.AppendAttribute("Name", "Shepard");

        // Nq and Nw are saved as their raw values, -1 when automatic; the loader's fallback of 0
        // also means automatic, because Prepare derives any count that is not positive.
        xmlNodeAlgorithm.AppendAttribute("Mode", (alg.Mode == Algorithms.ShepardBase.Modes.Linear) ? "Linear" : "Quadratic");
        xmlNodeAlgorithm.AppendAttribute("Nq", alg.NQ.ToString());
        xmlNodeAlgorithm.AppendAttribute("Nw", alg.NW.ToString());
      }
      else if( algBase is Algorithms.NoiseBase )
      {
        var alg = (Algorithms.NoiseBase)algBase;

        xmlNodeAlgorithm.AppendAttribute("Name", "Noise");

        xmlNodeAlgorithm.AppendAttribute("Mode", (alg.Mode == Algorithms.NoiseBase.Modes.Linear) ? "Linear" : "Quadratic");
        xmlNodeAlgorithm.AppendAttribute("Nq", alg.NQ.ToString());
        xmlNodeAlgorithm.AppendAttribute("Nw", alg.NW.ToString());
      }
      else if( algBase is Algorithms.IDW )
      {
        var alg = (Algorithms.IDW)algBase;

        xmlNodeAlgorithm.AppendAttribute("Name", "IDW");

        // Counts as default when negative, equal to DefaultSRad, or equal to the radius derived
        // from Data by IdwSRadDefault(0), so saving this kind evaluates the data.
        bool isIdwSRadDef = (alg.SRad < 0) || (alg.SRad == Algorithms.IDW.DefaultSRad) || (alg.SRad == IdwSRadDefault(0));
        bool isDefNLayers = (alg.NLayers < 1) || (alg.NLayers == Algorithms.IDW.DefaultNLayers);

        xmlNodeAlgorithm.AppendAttribute("Auto", (isIdwSRadDef && isDefNLayers) ? "true" : "false");
        xmlNodeAlgorithm.AppendAttribute("SRad", alg.SRad.ToString());
        xmlNodeAlgorithm.AppendAttribute("NLayers", alg.NLayers.ToString());
      }
      else if( algBase is Algorithms.Rbf )
      {
        var alg = (Algorithms.Rbf)algBase;

        xmlNodeAlgorithm.AppendAttribute("Name", "Rbf");

        string modeStr;

        switch( alg.Mode )
        {
        case Algorithms.Rbf.Modes.Linear:
          modeStr = "Linear";
          break;

        case Algorithms.Rbf.Modes.Constant:
          modeStr = "Constant";
          break;

        case Algorithms.Rbf.Modes.Zero:
          modeStr = "Zero";
          break;

        case Algorithms.Rbf.Modes.Vector:
          modeStr = "Vector";
          break;

        default:
          modeStr = null;
          break;
        }

        if( !String.IsNullOrEmpty(modeStr) )
          xmlNodeAlgorithm.AppendAttribute("Mode", modeStr);

        bool sIsNull = null == alg.S;

        // For a vector RBF with S set (outside format 2), S is compared with scales recomputed
        // from the data: a different length replaces S and keeps Auto false, while equal length
        // sets sIsNull to true only when every element matches, so S equal to the recomputed
        // scales counts as automatic.
        if( Algorithms.Rbf.Modes.Vector == alg.Mode && !sIsNull && this.FileFormat != 2 )
        {
          double[] s = ReinitS(alg.RBase, alg.K);

          if( alg.S.Length != s.Length )
          {
            alg.S = s;
          }
          else
          {
            for( int i = 0; i < s.Length; ++i )
            {
              sIsNull = s[i] == alg.S[i];

              if( !sIsNull )
                break;
            }
          }
        }

        xmlNodeAlgorithm.AppendAttribute("Auto", (alg.RBase == Algorithms.Rbf.DefaultRBase
            && alg.NLayers == Algorithms.Rbf.DefaultNLayers
            && alg.LambdaNS == Algorithms.Rbf.DefaultLambdaNS
            && sIsNull)
            ? "true" : "false");
        xmlNodeAlgorithm.AppendAttribute("RBase", alg.RBase.ToString());
        xmlNodeAlgorithm.AppendAttribute("NLayers", alg.NLayers.ToString());
        xmlNodeAlgorithm.AppendAttribute("LambdaNS", alg.LambdaNS.ToString());
        // Written with ";" as separator, the same one the loader uses for GetAttributeDoubleArray.
        xmlNodeAlgorithm.AppendAttributeArray("S", alg.S, ";");
        xmlNodeAlgorithm.AppendAttribute("K", alg.K.ToString());
      }
      else
      {
        // Reached, for example, by the least-squares kinds, which have no save branch.
        string s = string.Format("Unsupported or unknown algorithm in the AlgorithmList.");
        throw new Exception(s);
      }
    }

    /// <summary>
    /// Keeps the first nx columns of every row, nx being Params.Count - AlgorithmList.Count, and
    /// passes these input-only rows to Utils.ReInitS; for 5 columns and 2 groups each row is cut to
    /// 3 values.
    /// </summary>
    public double[] ReinitS( double rBase, double k )
    {
      int nx = this.Params.Count - this.AlgorithmList.Count;
      List<double[]> xData = new List<double[]>();

      foreach( var row in this.Data )
        xData.Add(row.Take(nx).ToArray());
        
      return Utils.ReInitS(rBase, k, xData);
    }
    
    /// <summary>
    /// Falls back to IDW.DefaultSRad when ReinitS yields null; otherwise derives the radius from
    /// the scale of the selected input column.
    /// </summary>
    public double IdwSRadDefault( int selectedIndex )
    {
      double[] solutionS = ReinitS(1, 2);

      if( null == solutionS )
        return Algorithms.IDW.DefaultSRad;

      return Utils.CalcRBaseS(1, solutionS[selectedIndex]);
    }

    /// <summary>
    /// Creates the XML declaration and, except in format 3, a DOCTYPE whose internal subset
    /// declares Algorithm id as ID and ref as IDREF; XmlDocument.GetElementById can only find
    /// elements through such a declaration, which the loader needs to resolve ref attributes.
    /// </summary>
    public XmlDocument Save( int outParametersNumber = -1 )
    {
      XmlDocument xmlDoc = new XmlDocument();

      XmlProcessingInstruction procInst = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
      xmlDoc.AppendChild(procInst);

      if( 3 != this.FileFormat )
      {
        XmlDocumentType xmlDocType = xmlDoc.CreateDocumentType("Root", null, null,
            @"
  <!ELEMENT Algorithm ANY>
  <!ATTLIST Algorithm id ID #IMPLIED>
  <!ATTLIST Algorithm ref IDREF #IMPLIED>
");

        xmlDoc.InsertAfter(xmlDocType, procInst);
      }

      return this.Save(xmlDoc, outParametersNumber);
    }

    /// <summary>
    /// Writes the model into the given document and returns it without writing to disk.
    /// outParametersNumber limits the outputs: above the group count it is clamped, and negative
    /// means all groups.
    /// </summary>
    public XmlDocument Save( XmlDocument xmlDoc, int outParametersNumber = -1 )
    {
      LastErrorCode = 0;

      _references.Clear();

      int algorithmsNum = AlgorithmList.Count;
      // Input-column count: for 5 Params and 2 groups this is 3.
      int requiredMinParamsNum = Params.Count - algorithmsNum;
      int paramsNum = requiredMinParamsNum;

      if( 1 == this.FileFormat || 3 == this.FileFormat )
      {
        paramsNum = Params.Count; // для формата FileFormat = 1 обязательное условие, чтобы в эксель сохранялось и то что не вычисляется

        foreach( var algs in AlgorithmList )
        {
          if (algs.Checked)
            paramsNum--;
        }
      }

      if( outParametersNumber > algorithmsNum )
        outParametersNumber = algorithmsNum;

      // With 2 groups, -1 exports 2 outputs, 1 exports only the first, and 5 is first clamped to
      // 2.
      int exportedOutParametersNumber = (outParametersNumber >= 0) ? outParametersNumber : algorithmsNum;

      {
        XmlNode xmlNodeRoot = xmlDoc.AppendNode("Root");

        xmlNodeRoot.AppendAttribute("Version", Version.ToString());
        xmlNodeRoot.AppendAttribute("FileFormat", FileFormat.ToString());

        if( 3 == FileFormat )
          xmlNodeRoot.AppendAttribute("Outputs", exportedOutParametersNumber.ToString());

        // Save Algorithms
        if( AlgorithmList.Count > 0 )
        {
          for (int i = 0; i < exportedOutParametersNumber; ++i)
          {
            Algorithms algs = AlgorithmList[i];

            // && binds before ||, so formats other than 1 and 3 write every group, while formats 1
            // and 3 write only checked groups.
            if( 1 != this.FileFormat && 3 != this.FileFormat || algs.Checked )
            {
              // Flat formats put Algorithm nodes straight under Root and save only checked
              // algorithms; the project format wraps each group in an Algorithms node and saves
              // all of them.
              XmlNode xmlNodeAlgorithms = (1 == this.FileFormat || 3 == this.FileFormat) ? null : xmlNodeRoot.AppendNode("Algorithms");
              List<Algorithms.Algorithm> lst = (xmlNodeAlgorithms == null) ? algs.CheckedAlgorithmsList() : algs.Values.ToList();

              foreach( var alg in lst )
                SaveAlgorithm((xmlNodeAlgorithms == null) ? xmlNodeRoot : xmlNodeAlgorithms, alg);

              // Format 3 stores a single group; the loader copies it Outputs times.
              if( 3 == FileFormat )
                break;
            }
          }
        }

        {
          if( 1 == this.FileFormat || 3 == this.FileFormat ) // для формата FileFormat = 1 обязательное условие, чтобы в эксель сохранялось и то что не вычисляется
          {
            // Writes the inputs plus the exported outputs: 3 inputs and 1 exported output give 4
            // Parameter nodes.
            for( int i = 0; i < requiredMinParamsNum + exportedOutParametersNumber; ++i )
            {
              string paramName = Params[i];
              XmlNode xmlNodeParam = xmlNodeRoot.AppendNode("Parameter");

              xmlNodeParam.AppendAttribute("Name", paramName);
            }
          }

          // Save In Data
          if( 1 == FileFormat && Data.Count > 0 )
          {
            XmlNode xmlNodeData = xmlNodeRoot.AppendNode("Data");
            StringBuilder sb = new StringBuilder();

            foreach( var row in this.Data )
            {
              sb.Append(row[0]);

              for( int i = 1; i < requiredMinParamsNum + exportedOutParametersNumber; ++i )
              {
                sb.Append("\t");
                sb.Append(row[i]);
              }

              sb.Append("\r\n");
            }

            xmlNodeData.InnerText = sb.ToString();
          }
        }
      }

      _references.Clear();

      return xmlDoc; // without save
    }

    /// <summary>
    /// Saves to disk: a name ending in .exe (compared case-insensitively) compiles an executable,
    /// anything else writes the XML. Any failure, compilation errors included, makes the result
    /// null.
    /// </summary>
    public XmlDocument Save( string fileName, int outParametersNumber = -1 )
    {
      XmlDocument xmlDoc = Save(outParametersNumber);

      if (xmlDoc == null)
        return null;

      try
      {        
        if( string.Compare(Path.GetExtension(fileName), ".exe", true) == 0 )
        {
          SaveExe(fileName, xmlDoc);
        }
        else
        {
          // In format 3 there is no DOCTYPE, so ChildNodes[1] is the Root node, and the INFO note
          // lands inside it.
          if( FileFormat == 3 )
            xmlDoc.ChildNodes[1].AppendNode("INFO", "Created for [" + Path.GetFileNameWithoutExtension(fileName) + ".exe] at " + DateTime.Now, true);

          xmlDoc.Save(fileName);
        }
      }
      catch( Exception )
      {
        xmlDoc = null;
      }

      return xmlDoc;
    }

    /// <summary>
    /// Compiles ModelExeSource.Template into an x86 executable that embeds the saved XML as a
    /// resource, after replacing the template placeholders with the resource name and with file
    /// names derived from the model name. On compile errors the numbered source and the error list
    /// go to the log and an exception is thrown.
    /// </summary>
    private void SaveExe(string fileName, XmlDocument xmlDoc)
    {
      string s = ModelExeSource.Template;
      CSharpCodeProvider csharpCodeProvider = new CSharpCodeProvider();
      System.CodeDom.Compiler.CompilerParameters compilerParams = new System.CodeDom.Compiler.CompilerParameters
      {
        OutputAssembly = fileName,
        GenerateExecutable = true
      };

      compilerParams.CompilerOptions = "-platform:x86";

      compilerParams.ReferencedAssemblies.AddRange(new string[] {
                "Microsoft.CSharp.dll",
                "System.dll",
                "System.Core.dll",
                "System.Data.dll",
                "System.Data.DataSetExtensions.dll",
                "System.Windows.Forms.dll",
                "System.Xml.dll",
                "System.Xml.Linq.dll"
        });

      string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);

      // Path.Combine with one argument returns it unchanged, so the temporary file is written to
      // the current directory.
      string resourseFileName = Path.Combine(SelteRexModel.AmdlResourceName);
      xmlDoc.Save(resourseFileName);
      compilerParams.EmbeddedResources.Add(resourseFileName);

      string amdlPlaceHolder = "";

      s = s.Replace(ModelExeSource.ResourceFilePlaceHolder, Path.GetFileName(resourseFileName))
        .Replace(ModelExeSource.AssemblyLogFileNamePlaceHolder, fileNameWithoutExtension + "_program.log")
        .Replace(ModelExeSource.InFileNamePlaceHolder, GenerateFileName(fileNameWithoutExtension, InFileNameDefault))
        .Replace(ModelExeSource.OutFileNamePlaceHolder, GenerateFileName(fileNameWithoutExtension, OutFileNameDefault))
        .Replace(ModelExeSource.LogFileNamePlaceHolder, GenerateFileName(fileNameWithoutExtension, LogFileNameDefault))
        .Replace(ModelExeSource.AmdlPlaceHolder, amdlPlaceHolder);

      // Invoke compilation.
      System.CodeDom.Compiler.CompilerResults compilerResults =
          csharpCodeProvider.CompileAssemblyFromSource(compilerParams, s);
      
      if( compilerResults.Errors.Count > 0 )
      {
        var sbErr = new System.Text.StringBuilder();
        sbErr.AppendFormat("{0} errors:\r\n", compilerResults.Errors.Count);

        foreach( System.CodeDom.Compiler.CompilerError CoErr in compilerResults.Errors )
          sbErr.AppendFormat("[Line {0}; Pos {1}]: {2}\r\n",
                                         CoErr.Line, CoErr.Column, CoErr.ErrorText);

        // Prefixes each source line with its 1-based number so the logged errors can be matched to
        // the generated source.
        var lines = s.Split(new string[] { "\r\n" }, StringSplitOptions.None);

        for( int j = 0; j < lines.Length; ++j )
        {
          lines[j] = (j + 1) + "\t" + lines[j];
        }
                
        WriteLogFile(string.Join("\r\n", lines) + "\r\n--------------------------------------------------\r\n" + sbErr.ToString());
        throw new Exception(sbErr.ToString());
      }

      // The temporary resource file is removed only once compilation has succeeded.
      if( File.Exists(resourseFileName) )
        File.Delete(resourseFileName);
    }

    /// <summary>
    /// Writes every Data row as semicolon-separated values with CRLF line ends, replacing any
    /// existing file.
    /// </summary>
    public void SaveData(string fileName)
    {
      StringBuilder sb = new StringBuilder();

      foreach( var arr in this.Data )
      {
        sb.Append(arr[0]);

        for( int i = 1; i < arr.Length; ++i )
        {
          sb.Append(";");
          sb.Append(arr[i]);
        }

        sb.Append("\r\n");
      }

      if( File.Exists(fileName) )
        File.Delete(fileName);

      WriteFile(fileName, sb.ToString());
    }

    /// <summary>
    /// Counts checked groups, which SaveSampleDataFiles treats as the trailing output columns.
    /// </summary>
    public int SelectedOutParams()
    {
      int n = 0;
      
      for( int i = 0; i < AlgorithmList.Count; ++i )
      {
        if( AlgorithmList[i].Checked )
          n++;
      }

      return n;
    }

    /// <summary>
    /// Writes the first data row as sample files: the input file gets one line per input such as
    /// "1.5 (Temp) [0;10]" with the column's minimum and maximum, and the output file gets one line
    /// per checked output. The polling loop reads only the first token of each line, so this layout
    /// is valid input.
    /// </summary>
    public void SaveSampleDataFiles()
    {
      int outParamsNum = SelectedOutParams();

      StringBuilder sb = new StringBuilder();

      for( int i = 0; i < this.Data[0].Length - outParamsNum; ++i )
      {
        double min;
        double max;

        Utils.CalcMinMax(Data, i, out min, out max);

        sb.AppendFormat("{0} ({1}) [{2};{3}]\r\n", this.Data[0][i],
              this.Params.Count > 0 ? this.Params[i] : "In_" + i, min, max);
      }

      WriteInFile(sb.ToString());

      sb.Clear();

      int start = this.Data[0].Length - outParamsNum;

      for( int i = start; i < this.Data[0].Length; ++i )
      {
        sb.AppendFormat("{0} ({1})\r\n", this.Data[0][i],
              this.Params.Count > 0 ? this.Params[i] : "Out_" + i.ToString());
      }

      WriteOutFile(sb.ToString());
    }
    #endregion

    #region Load
    /// <summary>
    /// Builds one algorithm from its node: a ref is resolved through _references or the element
    /// with that ID, the Name attribute selects the kind and settings, format 2 adds Checked and
    /// CoefDeterm, and stored Data is decoded and deserialized unless the kind is rebuilt from data
    /// anyway. A node with an id is registered so later refs reuse the same instance.
    /// </summary>
    private Algorithms.Algorithm LoadAlgorithm(XmlNode xmlNodeAlgorithm, int fileFormat)
    {
      string id = xmlNodeAlgorithm.GetAttribute("id", null);
      string refer = xmlNodeAlgorithm.GetAttribute("ref", null);

      // A node whose ref equals its own id is treated as having no ref, avoiding endless
      // recursion.
      if( refer == id )
        refer = null;

      if( !String.IsNullOrWhiteSpace(refer) )
      {
        if( _references.ContainsKey(refer) )
          return (Algorithms.Algorithm)_references[refer];

        // Requires the DOCTYPE written by Save; without the ID declaration GetElementById returns
        // null.
        xmlNodeAlgorithm = xmlNodeAlgorithm.OwnerDocument.GetElementById(refer);

        return LoadAlgorithm(xmlNodeAlgorithm, fileFormat);
      }

      if( !String.IsNullOrWhiteSpace(id) && _references.ContainsKey(id) )
        return (Algorithms.Algorithm)_references[id];

      string errMsg;
      Algorithms.Algorithm alg = null;

      string algName = xmlNodeAlgorithm.GetAttribute("Name", null);

      if( String.IsNullOrWhiteSpace(algName) )
      {
        errMsg = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_NameAttributeNotFound_Err_Msg, algName);
        throw new Exception(errMsg);
      }

      string nameLower = algName.ToLower();

      // Для старого формата изменено название "Lagrange", больше не используется
      if( "lagrange" == nameLower && this.Version <= 6 )
      {
        nameLower = "polynomial";
        algName = "Polynomial";
      }

      switch( nameLower )
      {
      case "polynomial":
        var polynomial = new Algorithms.Polynomial();

        string gridType = "general";
        // Files older than Version 6 carry no Mode and keep General; newer files must name a known
        // grid, and a missing attribute shows up as ATTRIBUTE NOT FOUND in the error.
        if (Version >= 6)
        {
          gridType = xmlNodeAlgorithm.GetAttribute("Mode", "ATTRIBUTE NOT FOUND");
          switch (gridType.ToLower())
          {
              case "general":
                polynomial.Mode = Algorithms.Polynomial.Modes.General;
                break;
              case "equidistant":
                polynomial.Mode = Algorithms.Polynomial.Modes.Equidistant;
                break;
              case "chebyshev1":
                polynomial.Mode = Algorithms.Polynomial.Modes.Chebyshev1;
                break;
              case "chebyshev2":
                polynomial.Mode = Algorithms.Polynomial.Modes.Chebyshev2;
                break;
              default:
                errMsg = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknownPolynomialName_Err_Msg, gridType);
                throw new Exception(errMsg);
          }
        }
        
        alg = polynomial;
        break;

      case "polynomialfit":
        var polynomialFit = new Algorithms.PolynomialFit();

        polynomialFit.M = (xmlNodeAlgorithm.GetAtributeBool("Auto", false))
          ? Algorithms.PolynomialFit.DefaultM : xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.PolynomialFit.DefaultM);

        alg = polynomialFit;
        break;

      case "rational":
        var rational = new Algorithms.Rational();

        // Auto maps to -1, which CorrectD resolves at build time; a missing D attribute also gives
        // -1.
        rational.D = (xmlNodeAlgorithm.GetAtributeBool("Auto", false))
          ? -1 : xmlNodeAlgorithm.GetAttributeInt("D", -1);

        alg = rational;
        break;

      case "rationalfit":
        var rationalFit = new Algorithms.RationalFit();

        rationalFit.M = (xmlNodeAlgorithm.GetAtributeBool("Auto", false))
          ? Algorithms.RationalFit.DefaultM : xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.RationalFit.DefaultM);

        alg = rationalFit;
        break;

      case "spline":
        Algorithms.SplineBase spline;
        string splineModeStr = xmlNodeAlgorithm.GetAttribute("Mode", null);

        switch( splineModeStr.ToLower() )
        {
        case "linear":
          spline = new Algorithms.SplineLinear();
          break;

        case "cubic":
          spline = new Algorithms.SplineCubic()
          {
            Monotone = xmlNodeAlgorithm.GetAtributeBool("Monotone", false)
          };
          break;

        case "catmullrom":
          spline = new Algorithms.SplineCatmullRom();
          break;

        case "akima":
          spline = new Algorithms.SplineAkima();
          break;

        case "cubicfit":
          spline = new Algorithms.SplineCubicFit()
          {
            M = (xmlNodeAlgorithm.GetAtributeBool("Auto", false))
              ? Algorithms.SplineFitBase.DefaultM : xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.SplineFitBase.DefaultM)
          };

          break;

        case "hermitefit":
          spline = new Algorithms.SplineHermiteFit()
          {
            M = (xmlNodeAlgorithm.GetAtributeBool("Auto", false))
              ? Algorithms.SplineFitBase.DefaultM : xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.SplineFitBase.DefaultM)
          };

          break;

        case "penalizedfit":
          var penalizedFit = new Algorithms.SplinePenalizedFit();

          if( xmlNodeAlgorithm.GetAtributeBool("Auto", false) )
          {
            penalizedFit.M = Algorithms.SplineFitBase.DefaultM;
            penalizedFit.LambdaNS = Algorithms.SplinePenalizedFit.DefaultLambdaNS;
          }
          else
          {
            penalizedFit.M = xmlNodeAlgorithm.GetAttributeInt("M", Algorithms.SplineFitBase.DefaultM);
            penalizedFit.LambdaNS = xmlNodeAlgorithm.GetAttributeDouble("LambdaNS", Algorithms.SplinePenalizedFit.DefaultLambdaNS);
          }

          spline = penalizedFit;
          break;

        default:

          errMsg = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknownSplineName_Err_Msg, splineModeStr);
          throw new Exception(errMsg);
        }

        alg = spline;
        break;

      case "shepard":
        Algorithms.ShepardBase shepard;

        string shepardModeStr = xmlNodeAlgorithm.GetAttribute("Mode", null);

        switch( shepardModeStr.ToLower() )
        {
        case "linear":
          shepard = new Algorithms.ShepardLinear();
          break;

        case "quadratic":
          shepard = new Algorithms.ShepardQuadratic();
          break;

        default:

          errMsg = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknownShepardName_Err_Msg, shepardModeStr);
          throw new Exception(errMsg);
        }

        // A missing attribute yields 0, which Prepare treats as a request to derive the count.
        shepard.NQ = xmlNodeAlgorithm.GetAttributeInt("Nq", 0);
        shepard.NW = xmlNodeAlgorithm.GetAttributeInt("Nw", 0);

        alg = shepard;
        break;

      case "noise":
        Algorithms.NoiseBase noise;

        string noiseModeStr = xmlNodeAlgorithm.GetAttribute("Mode", null);

        switch( noiseModeStr.ToLower() )
        {
        case "linear":
          noise = new Algorithms.NoiseLinear();
          break;

        case "quadratic":
          noise = new Algorithms.NoiseQuadratic();
          break;

        default:

          errMsg = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknowNoiseName_Err_Msg, noiseModeStr);
          throw new Exception(errMsg);
        }

        noise.NQ = xmlNodeAlgorithm.GetAttributeInt("Nq", 0);
        noise.NW = xmlNodeAlgorithm.GetAttributeInt("Nw", 0);

        alg = noise;
        break;

      case "idw":
        var idw = new Algorithms.IDW();

        if( xmlNodeAlgorithm.GetAtributeBool("Auto", false) )
        {
          idw.SRad = -1;
          idw.NLayers = -1;
        }
        else
        {
          // A missing SRad gives -1 (automatic), a missing NLayers gives the explicit default 16.
          idw.SRad = xmlNodeAlgorithm.GetAttributeDouble("SRad", -1);
          idw.NLayers = xmlNodeAlgorithm.GetAttributeInt("NLayers", Algorithms.IDW.DefaultNLayers);
        }

        alg = idw;
        break;

      case "rbf":
        Algorithms.Rbf rbf = new Algorithms.Rbf();

        // An empty or unrecognized Mode falls through to Vector.
        string modeStr = xmlNodeAlgorithm.GetAttribute("Mode", "");

        switch( modeStr.ToLower() )
        {
        case "linear":
          rbf.Mode = Algorithms.Rbf.Modes.Linear;
          break;

        case "constant":
          rbf.Mode = Algorithms.Rbf.Modes.Constant;
          break;

        case "zero":
          rbf.Mode = Algorithms.Rbf.Modes.Zero;
          break;

        case "vector":
          rbf.Mode = Algorithms.Rbf.Modes.Vector;
          break;

        default:
          {
            rbf.Mode = Algorithms.Rbf.Modes.Vector; //DEFAULT RBF
            break;
          }
        }

        if( xmlNodeAlgorithm.GetAtributeBool("Auto", false) )
        {
          rbf.RBase = Algorithms.Rbf.DefaultRBase;
          rbf.NLayers = Algorithms.Rbf.DefaultNLayers;
          rbf.LambdaNS = Algorithms.Rbf.DefaultLambdaNS;
          rbf.S = null;
          rbf.K = Algorithms.Rbf.DefaultK;
        }
        else
        {
          rbf.RBase = xmlNodeAlgorithm.GetAttributeDouble("RBase", Algorithms.Rbf.DefaultRBase);
          rbf.NLayers = xmlNodeAlgorithm.GetAttributeInt("NLayers", Algorithms.Rbf.DefaultNLayers);
          rbf.LambdaNS = xmlNodeAlgorithm.GetAttributeDouble("LambdaNS", Algorithms.Rbf.DefaultLambdaNS);
          // Loaded scales go through CorrectS, so zero or negative entries become SMin.
          rbf.S = xmlNodeAlgorithm.GetAttributeDoubleArray("S", ";", null);
          rbf.CorrectS();
          rbf.K = xmlNodeAlgorithm.GetAttributeDouble("K", Algorithms.Rbf.DefaultK);
        }

        alg = rbf;
        break;

      default:
        // Неизвестный алгоритм xmlNodeAlgorithm
        errMsg = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_UnknowAlgName_Err_Msg, algName);
        throw new Exception(errMsg);
      }

      if( 2 == fileFormat )
      {
        alg.Checked = xmlNodeAlgorithm.GetAtributeBool("Checked", false);
        alg.CoefDeterm = xmlNodeAlgorithm.GetAttributeDouble("CoefDeterm", double.NaN);
      }

      // These kinds are never restored from stored state and are unchecked, so Prepare skips them
      // until they are checked again; the format 1 and 3 loader re-checks everything afterwards.
      bool isPreperable = alg is Algorithms.LeastSquaresBase
        || alg is Algorithms.NoiseBase
        || alg is Algorithms.ShepardBase
        || ( alg is Algorithms.Polynomial
          && ( Algorithms.Polynomial.Modes.Chebyshev1 == ((Algorithms.Polynomial)alg).Mode
            || Algorithms.Polynomial.Modes.Chebyshev2 == ((Algorithms.Polynomial)alg).Mode ) );

      if( isPreperable )
      {
        alg.Checked = false;
      }
      else
      {
        // Reverses SaveAlgorithmData: text to bytes, Decode, unpack, then Deserialize; a failure
        // in Deserialize is ignored and leaves the algorithm unprepared, so Prepare(false) builds
        // it from data later.
        var xmlNodeAlgData = xmlNodeAlgorithm.SelectSingleNode("Data");

        if( xmlNodeAlgData != null )
        {
          string s = xmlNodeAlgData.InnerText;

          if( !String.IsNullOrEmpty(s) )
          {
            byte[] arr = Utils.StringToByteArray(s);

            arr = Decode(arr);

            arr = Utils.Compressor.Unpack(arr, Utils.Compressor.Type.GZip);

            try
            {
              alg.Deserialize(arr);
            }
            catch( Exception )
            { }
          }
        }
      }

      if( !String.IsNullOrWhiteSpace(id) )
        _references.Add(id, alg);

      return alg;
    }

    /// <summary>
    /// Every Algorithm node becomes a one-entry checked group, so group i corresponds to output i;
    /// an empty node list yields no groups.
    /// </summary>
    private List<Algorithms> LoadAlgorithms_Format_Model(XmlNode xmlNodeRoot)
    {
      List<Algorithms> algList = new List<Algorithms>();

      XmlNodeList xmlNodeListAlgorithms = xmlNodeRoot.SelectNodes("Algorithm");

      if( null == xmlNodeListAlgorithms || xmlNodeListAlgorithms.Count == 0 )
        return new List<Algorithms>();

      foreach( XmlNode xmlNodeAlgorithm in xmlNodeListAlgorithms )
        {
            Algorithms.Algorithm alg = LoadAlgorithm(xmlNodeAlgorithm, 1);
            
            var list = new Algorithms();

            alg.Checked = true;
            list.Add(alg.Name, alg);

            algList.Add(list);
        }

      // Format 3 stores one group and an Outputs count: with Outputs = 3 two more groups are
      // added, reusing the same vector RBF instance and giving every other algorithm a CreateCopy
      // duplicate; a count of 0 is read as 1.
      if( 3 == this.FileFormat )
      {
          int outputs = xmlNodeRoot.GetAttributeInt("Outputs", 0);

          if( 0 == outputs )
              outputs = 1;

          Algorithms list = algList[0];

          for( int i = 1; i < outputs; ++i)
          {
              Algorithms list2 = new Algorithms();

              foreach( var pair in list )
              {
                  var alg = pair.Value;

                  list2.Add(alg.Name, ((alg is Algorithms.Rbf) && (((Algorithms.Rbf)alg).Mode == Algorithms.Rbf.Modes.Vector)) ? alg
                    : alg.CreateCopy());
              }

              algList.Add(list2);
          }
      }

      return algList;
    }

    /// <summary>
    /// Each Algorithms node becomes one group keyed by algorithm Name; if any group node has no
    /// Algorithm children, the whole result is an empty list.
    /// </summary>
    private List<Algorithms> LoadAlgorithms_Format_Project(XmlNode xmlNodeRoot)
    {
      List<Algorithms> algList = new List<Algorithms>();

      XmlNodeList xmlNodeListAlgorithmList = xmlNodeRoot.SelectNodes("Algorithms");

      if( null == xmlNodeListAlgorithmList || xmlNodeListAlgorithmList.Count == 0 )
        return new List<Algorithms>();

      foreach( XmlNode xmlNodeAlgorithmList in xmlNodeListAlgorithmList )
      {
        XmlNodeList xmlNodeListAlgorithms = xmlNodeAlgorithmList.SelectNodes("Algorithm");

        if( null == xmlNodeListAlgorithms || xmlNodeListAlgorithms.Count == 0 )
          return new List<Algorithms>();

        var list = new Algorithms();

        foreach( XmlNode xmlNodeAlgorithm in xmlNodeListAlgorithms )
        {
          Algorithms.Algorithm alg = LoadAlgorithm(xmlNodeAlgorithm, 2);

          list.Add(alg.Name, alg);
        }

        algList.Add(list);
      }

      return algList;
    }

    /// <summary>
    /// Formats 1 and 3 share the flat reader; unknown formats produce an empty list rather than an
    /// error.
    /// </summary>
    public List<Algorithms> LoadAlgorithms(XmlNode xmlNodeRoot, int fileFormat)
    {
      switch( fileFormat )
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
    #endregion

    #region Load
    /// <summary>
    /// Reads Root attributes, algorithm groups, Parameter names and the Data table in that order,
    /// returning false with a message instead of throwing. Algorithms and Params are replaced
    /// before the data is parsed, so a failure in the data leaves the model partly loaded.
    /// </summary>
    private bool Load(XmlDocument xmlDoc, out string errMessage)
    {
      errMessage = null;

      _references.Clear();

      XmlNode xmlNodeRoot = xmlDoc.SelectSingleNode("Root");

      if( xmlNodeRoot == null )
      {
        errMessage = MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_RootNodeNotFound_Err_Msg;
        return false;
      }

      this.Version = xmlNodeRoot.GetAttributeInt("Version", 1);
      // Files older than Version 3 have no FileFormat attribute and use their Version number as
      // the format (1 or 2).
      this.FileFormat = Version < 3 ? Version : xmlNodeRoot.GetAttributeInt("FileFormat", 1);

      try
      {
        AlgorithmList = LoadAlgorithms(xmlNodeRoot, this.FileFormat);
      }
      catch( Exception eX )
      {
        errMessage = eX.Message;
        return false;
      }

      Params.Clear();

      XmlNodeList xmlNodeListParams = xmlNodeRoot.SelectNodes("Parameter");

      if( xmlNodeListParams != null )
      {
        foreach( XmlNode xmlNodeParam in xmlNodeListParams )
        {
          Params.Add(xmlNodeParam.GetAttribute("Name", null));
        }
      }

      Data.Clear();

      // Load Data
      {
        XmlNode xmlNodeData = xmlNodeRoot.SelectSingleNode("Data");

        if( xmlNodeData != null )
        {
          // Splitting on both CR and LF with empty entries removed accepts CRLF and LF line ends
          // alike.
          string[] aData = xmlNodeData.InnerText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

          for( int i = 0; i < aData.Length; ++i )
          {
            string[] bData = aData[i].Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            // The first row fixes the column count; any later row with a different count aborts
            // the load with that line in the message.
            if( Data.Count > 0 && bData.Length != Data[0].Length )
            {
              string s = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_Data_ParametersMismatch_Err_Msg, aData[i]);
              errMessage = s;
              return false;
            }

            double[] cData = new double[bData.Length];

            for( int j = 0; j < cData.Length; ++j )
            {
              string value = bData[j];
              double dbl;

              // Parses with the current culture's number format.
              if( !Double.TryParse(value, out dbl) )
              {
                string s = string.Format(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_Data_ParameterNotNumeric_Err_Msg, aData[i], value);
                errMessage = s;
                return false;
              }

              cData[j] = dbl;
            }

            Data.Add(cData);
          }
        }
      }

      _references.Clear();

      // Ready
      return true;
    }

    public void Load(XmlDocument xmlDoc)
    {
      string errMessage;
      if( !Load(xmlDoc, out errMessage) )
        throw new Exception(errMessage);
    }

    /// <summary>
    /// Malformed XML returns null, while a well-formed document that fails model loading throws
    /// with the loader's message.
    /// </summary>
    public XmlDocument LoadXml(string xml)
    {
      XmlDocument xmlDoc = new XmlDocument();

      try
      {
        xmlDoc.LoadXml(xml);
      }
      catch( Exception )
      {
        return null;
      }

      Load(xmlDoc);

      return xmlDoc;
    }

    /// <summary>
    /// Loads an XML model file; unreadable or malformed XML returns null. Format 3 files carry no
    /// Data, so a CSV file with the same base name, if present, supplies the rows and possibly the
    /// parameter names.
    /// </summary>
    public XmlDocument Load(string xmlFile)
    {
      XmlDocument xmlDoc = new XmlDocument();

      try
      {
        xmlDoc.Load(xmlFile);
      }
      catch( Exception )
      {
        return null;
      }

      Load(xmlDoc);

      // Последний шанс для 3-го формата
      if( 3 == this.FileFormat )
      {
        string csvFile = Path.Combine(
            Path.GetDirectoryName(xmlFile),
            Path.GetFileNameWithoutExtension(xmlFile) + ".csv");

        if( !File.Exists(csvFile) )
          return xmlDoc;

        var strList = new List<string>();
        var csv = new List<string>(File.ReadAllLines(csvFile, Encoding.Default));

        // The column separator is chosen from semicolon, comma and tab, and the decimal mark from
        // dot and comma, by inspecting the file's lines.
        var delimiters = new Utils.Csv.Delimiters(";,\t", ".,");
        Utils.Csv.AutodetectDelimiters(csv, delimiters);

        List<double[]> list = new List<double[]>();

        for( int i = 0; i < csv.Count; ++i )
        {
          var line = csv[i];

          var st = line.Split(new char[] { delimiters.Column }, StringSplitOptions.RemoveEmptyEntries);

          // Lines with fewer than two cells are skipped.
          if( null == st || st.Length < 2 )
            continue;

          // The first line is kept as a header when any cell is not numeric; if all cells parse,
          // the names are discarded and the line is read as data.
          if( 0 == i ) // Если первая строка - заголовки
          {
            bool ok = true;

            for( int j = 0; j < st.Length; ++j )
            {
              strList.Add(st[j]);

              double value;

              if( !Utils.Csv.CellToDouble(st, j, delimiters.Decimal, out value) )
                ok = false;
            }

            if( !ok )
              continue;

            strList.Clear();
          }

          var arr = new double[st.Length];

          for( int j = 0; j < arr.Length; ++j )
          {
            double value;

            // Cells that do not parse stay 0.
            if( Utils.Csv.CellToDouble(st, j, delimiters.Decimal, out value) )
              arr[j] = value;
          }

          // The first accepted row fixes the width; later rows of a different width are dropped.
          if( list.Count <= 0 || list[0].Length == arr.Length )
            list.Add(arr);
        }

        int paramNum = ( list.Count > 0 ) ? list[0].Length : 0;

        // Header names are used only when the XML supplied no Parameter nodes.
        if( 0 == this.Params.Count )
          this.Params = strList;

        // Without any names, 5 columns with 2 groups give In_1, In_2, In_3, Out_1 and Out_2.
        if( 0 == this.Params.Count )
        {
          strList = new List<string>();

          int parNum = this.AlgorithmList.Count;
          int minParamNum = paramNum - parNum;

          for( int i = 0; i < minParamNum; ++i )
            strList.Add("In_" + (i + 1));

          for( int i = minParamNum; i < paramNum; ++i )
            strList.Add("Out_" + (i - minParamNum + 1));

          this.Params = strList;
        }

        this.Data = list;
      }

      return xmlDoc;
    }
    #endregion

    /// <summary>
    /// Builds every checked algorithm; force = false keeps models already prepared, for instance
    /// those restored from stored Data. An empty AlgorithmList throws.
    /// </summary>
    public void Prepare(bool force = true)
    {
      if( null == this.AlgorithmList || 0 == this.AlgorithmList.Count )

        throw new Exception(MuiConst.nmMUISupport.Approximator.SelteRexModel_LoadXml_Algorithms_Err_Msg);

      // A single group receives the full rows, with the last column as its target.
      if( 1 == this.AlgorithmList.Count )
      {
        Prepare(this.AlgorithmList[0], this.Data, this.Data, force);
        return;
      }
            
      for( int i = 0; i < this.AlgorithmList.Count; ++i )
      {
        List<double[]> data = new List<double[]>();

        foreach( var src in this.Data )
        {
          // Each row is cut to the inputs plus output i: with 3 inputs and 2 outputs dest has 4
          // entries, the first three copied and the last taken from src[3 + i].
          double[] dest = new double[src.Length - this.AlgorithmList.Count + 1];

          for( int j = 0; j < dest.Length; ++j )
          {
            if( j < dest.Length - 1 )
              dest[j] = src[j];
            else
              dest[j] = src[dest.Length + i - 1];
          }
          
          data.Add(dest);
        }

        Prepare(this.AlgorithmList[i], data, this.Data, force, this.AlgorithmList[0]);
      }
    }

    /// <summary>
    /// Prepares the checked algorithms of one group. A vector RBF is built from the full rows with
    /// ny = total columns - group columns + 1 (5 - 4 + 1 = 2 outputs), but only for the first
    /// group; later groups receive the first group's instance by reference instead of building
    /// their own.
    /// </summary>
    private void Prepare(Algorithms algs, List<double[]> dataSingle, List<double[]> dataFull, bool force, Algorithms firstPreparedAlgs = null)
    {
      // True only when a first group was given and this is another group; for the first group and
      // the single-group path it is false, so the vector model is built there.
      bool ok = firstPreparedAlgs != null && firstPreparedAlgs != algs;

      var checkedAlgs = algs.CheckedAlgorithmsList();

      for( int i = 0; i < checkedAlgs.Count; ++i )
      {
        var alg = checkedAlgs[i];

        if( force || !alg.Prepared )
        {
          if( alg is Algorithms.Rbf && Algorithms.Rbf.Modes.Vector == ((Algorithms.Rbf)alg).Mode )
          {
            if( ok )
              algs[alg.Name] = firstPreparedAlgs[alg.Name];
            else
              alg.Prepare(dataFull, dataFull[0].Length - dataSingle[0].Length + 1);
          }
          else
          {
            alg.Prepare(dataSingle);
          }
        }        
      }
    }

    /// <summary>
    /// Loads a model file and prepares only what is not yet prepared; returns false when the XML
    /// could not be read.
    /// </summary>
    public bool Prepare(string modelTaskFile)
    {
      if( null == Load(modelTaskFile) )
        return false;

      Prepare(false);

      return true;
    }

    /// <summary>
    /// Evaluates one algorithm; a vector RBF returns all outputs and yIndex picks this group's
    /// component. Results above MaxCalcResult or below MinCalcResult, infinities included, are
    /// clamped, and NaN, which fails both comparisons, throws.
    /// </summary>
    public static double Calculate(Algorithms.IAlgorithm alg, double[] xVals, int yIndex = 0)
    {
      double calcResult;

      if( alg is Algorithms.Rbf && Algorithms.Rbf.Modes.Vector == ((Algorithms.Rbf)alg).Mode)
      {
        double[] yVals = ((Algorithms.Rbf)alg).CalculateVector(xVals);

          calcResult = yVals[yIndex];
      }
      else
      {
          calcResult = alg.Calculate(xVals);
      }

      if( MaxCalcResult < calcResult )
      {
        calcResult = MaxCalcResult;
      }
      else if( MinCalcResult > calcResult )
      {
        calcResult = MinCalcResult;
      }
      else if( Double.IsNaN(calcResult) )
      {
        throw new Exception("The interpolation results in an invalid value.");
      }

      return calcResult;
    }

    /// <summary>
    /// Resolves a name against the working directory from the process start info, or against the
    /// current directory when that is empty.
    /// </summary>
    private string MakeFullWorkPath(string fileName)
    {
      var workDir = Process.GetCurrentProcess().StartInfo.WorkingDirectory;

      if( String.IsNullOrEmpty(workDir) && !Directory.Exists(workDir) )
        workDir = Directory.GetCurrentDirectory();

      return Path.Combine(workDir, fileName);
    }

    /// <summary>
    /// The polling loop exits when this file exists.
    /// </summary>
    public string StopFilePath
    {
      get
      {
        return MakeFullWorkPath("stop.sgn");
      }
    }

    /// <summary>
    /// Joins with an underscore: ("model", "in.dat") gives "model_in.dat".
    /// </summary>
    public static string GenerateFileName(string fileNamePrefix, string postfix)
    {
      return fileNamePrefix + "_" + postfix;
    }

    /// <summary>
    /// Keeps the model's directory and drops its extension: models\a.amdl with in.dat gives
    /// models\a_in.dat.
    /// </summary>
    public static string GenerateFilePath(string modelPath, string postfix)
    {
      return GenerateFileName(Path.Combine(Path.GetDirectoryName(modelPath),
            Path.GetFileNameWithoutExtension(modelPath)), postfix);
    }

    public string LogFilePath
    {
      get
      {
        return MakeFullWorkPath(LogFileName);
      }
    }

    public string InFilePath
    {
      get
      {
        return MakeFullWorkPath(InFileName);
      }
    }

    public string OutFilePath
    {
      get
      {
        return MakeFullWorkPath(OutFileName);
      }
    }

    public static void WriteFile(string path, string text)
    {
      WriteFile(path, text, Encoding.Default);
    }

    /// <summary>
    /// Creates or truncates the file with no sharing, retrying up to ten times when the file cannot
    /// be opened and sleeping WriteFileWaitingMs while pumping window messages between attempts; an
    /// error while writing the bytes is ignored and ends the loop.
    /// </summary>
    public static void WriteFile(string path, string text, Encoding encoding)
    {
      for( int i = 0; i < 10; ++i )
      {
        try
        {
          using( FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None) )
          {
            try
            {
              Byte[] data = encoding.GetBytes(text);
              fs.Write(data, 0, data.Length);
            }
            catch
            { }
          }
        }
        catch
        {
          Thread.Sleep(WriteFileWaitingMs);
          Application.DoEvents();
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
    /// Every failure path of the polling loop ends here, so the log file carries the outcome and
    /// the process exit code is 0 either way.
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

    private void Exit()
    {
      _timerModel.Stop();

      Environment.Exit(0);
    }

    /// <summary>
    /// Resets the call counter, deletes the previous log and starts polling; outside Model mode it
    /// only records the single-call flag.
    /// </summary>
    public void Start(bool singleCall)
    {
      _singleCallMode = singleCall;
      _callNumber = 0;

      if( Mode != Modes.Model )
        return;

      lock( _lockObject_Closed )
      {
        File.Delete(LogFilePath);

        _timerModel.Start();
      }
    }

    /// <summary>
    /// Setting _closed under the same lock the tick handler takes makes any tick already queued
    /// return without work.
    /// </summary>
    public void Stop()
    {
      if( Mode != Modes.Model )
        return;

      lock( _lockObject_Closed )
      {
        _closed = true;

        if( _timerModel.Enabled )
          _timerModel.Stop();
      }
    }

    /// <summary>
    /// One polling step: it checks for data and the stop file, detects a newer input file by its
    /// write time, parses one value per non-blank line, evaluates every output group, and writes
    /// the output file and a success log. Every error is logged and ends the process.
    /// </summary>
    private void _timerModel_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
      lock( _lockObject_Closed )
      {
        if( _closed )
          return;

        // The timer is stopped while a tick runs and restarted at the end, so ticks never overlap
        // even when a read or calculation takes longer than the interval.
        _timerModel.Stop();

        // Timer ticks run on thread-pool threads, so the number format is reset on whichever
        // thread handles this tick before values are parsed and printed.
        Utils.ResetThreadNumberDecimalSeparator();

        if( Data.Count == 0 )
        {
          WriteLogFileAndExit(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_DataIsEmpty);
          return;
        }

        if( File.Exists(StopFilePath) )
        {
          WriteLogFileAndExit(string.Format("Stop file found: \"{0}\"", StopFilePath));
          return;
        }

        if( File.Exists(InFilePath) )
        {
          DateTime lastWriteTime = File.GetLastWriteTime(InFilePath);

          // Only a write time newer than the last processed one triggers a calculation, so an
          // unchanged input file is not evaluated twice.
          if( lastWriteTime > _lastWriteTime )
          {
            _callNumber++;

            Console.WriteLine("\r\n#" + _callNumber);

            string[] lines = null;

            // Up to ten read attempts 500 ms apart while the writer may still hold the file,
            // checking the stop file between them.
            for( int i = 0; i < 10 && lines == null; ++i ) // 5 sec
            {
              try
              {
                lines = File.ReadAllLines(InFilePath, Encoding.Default);
              }
              catch
              {
                Thread.Sleep(500);

                if( File.Exists(StopFilePath) )
                {
                  WriteLogFileAndExit(string.Format("Stop file found: \"{0}\"", StopFilePath));
                  return;
                }

                Application.DoEvents();
              }
            }

            if( lines == null )
            {
              WriteLogFileAndExit(string.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_CannotReadInFile, InFilePath));
              return;
            }

            Console.WriteLine("=== Inputs ===\r\n" + String.Join("\r\n", lines));

            List<double> valList = new List<double>();

            foreach( string s in lines )
            {
              if( !String.IsNullOrWhiteSpace(s) )
              {
                // Only the first tab- or space-separated token counts, so lines such as "1.5
                // (Temp) [0;10]" yield 1.5; a token that fails with the current culture is retried
                // with commas turned into dots.
                var sArr = s.Split("\t ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                if( sArr.Length > 0 )
                {
                  double dbl;
                  if( !Double.TryParse(sArr[0], out dbl) )
                    if( !Double.TryParse(sArr[0].Replace(",", "."), out dbl) )
                    {
                      WriteLogFileAndExit(string.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_CannotConvertValue, s));
                      return;
                    }

                  valList.Add(dbl);
                }
              }
            }

            if( this.AlgorithmList.Count == 0 )
            {
              WriteLogFileAndExit(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_NoAlgorithms);
              return;
            }

            // The number of values must equal the input-column count: 5 columns and 2 groups need
            // exactly 3 values.
            if( valList.Count != Data[0].Length - this.AlgorithmList.Count )
            {
              WriteLogFileAndExit(string.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_ParamsMismatch, valList.Count, Data[0].Length - 1, Encoding.Default));
              return;
            }

            try
            {
              int outParamsNum = this.AlgorithmList.Count;
              int totInParamsNum = Params.Count - outParamsNum;

              var strCalcResult = new StringBuilder();
              
              for( int i = 0; i < outParamsNum; ++i)
              {
                var algs = this.AlgorithmList[i];
                var lst = algs.CheckedAlgorithmsList();
                // The first checked algorithm of each group answers for that output; a group with
                // none checked throws here and is logged as a failed approximation.
                var alg = lst[0];

                double calcResult = Calculate(alg, valList.ToArray(), i);
                strCalcResult.AppendFormat("{0} ({1})\r\n", calcResult, (Params.Count > 0) ? Params[totInParamsNum + i] : i.ToString());
              }

              WriteOutFile(strCalcResult.ToString());
              Console.Write("=== Outputs ===\r\n" + strCalcResult.ToString());
            }
            catch( Exception eX )
            {
              // alglib exceptions contribute their msg field, any other exception its Message.
              string s = string.Format(MuiConst.nmMUISupport.Approximator.Log_Msg_Err_ApproximationFailed,
                eX is alglib_3_4_0.alglibexception ? ( (alglib_3_4_0.alglibexception)eX ).msg
                : eX is alglib_3_16_0.alglibexception ? ( (alglib_3_16_0.alglibexception)eX ).msg
                : eX.Message);
              WriteLogFileAndExit(s);

              return;
            }

            // Recorded only after a successful calculation; every failure path has already exited
            // the process.
            _lastWriteTime = lastWriteTime;

            WriteLogFile(MuiConst.nmMUISupport.Approximator.Log_Msg_Success);

            if( _singleCallMode )
              Exit();
          }
        }

        if( _closed )
          return;

        _timerModel.Start();
      }
    }

    /// <summary>
    /// Runs the model executable hidden with -amdl and expects an .amdl file with the same base
    /// name beside it. The wait allows about 101 polls of 100 ms; after that the process is asked
    /// to close, then closed, then killed, and an exception is thrown.
    /// </summary>
    public static string RequestAmdlFile(string amdlExeModelPath)
    {
      var psi = new ProcessStartInfo(amdlExeModelPath, "-amdl");

      psi.WindowStyle = ProcessWindowStyle.Hidden;

      Process p;

      try
      {
        p = Process.Start(psi);
      }
      catch( Exception )
      {
        throw new Exception("Unknown exception occuired while thw process was starting. Maybe executable approximation model file does not exist: " + amdlExeModelPath);
      }

      int tryNum = 100;

      while( !p.HasExited && tryNum >= 0 )
      {
        Application.DoEvents();

        Thread.Sleep(100);
        tryNum--;
      }

      // Reached only when the wait ran out; a process that exited within the limit skips straight
      // to the file check.
      if( tryNum < 0 )
      {
        if( !p.HasExited )
        {
          p.CloseMainWindow();

          Thread.Sleep(500);

          if( !p.HasExited )
          {
            p.Close();

            Thread.Sleep(500);

            if( !p.HasExited )
              p.Kill();
          }
        }

        throw new Exception("Process not finished. It was terminated. Maybe invalid executable approximation model file or approximation model file is not executable: " + amdlExeModelPath);
      }

      string amdlFile = Path.Combine(Path.GetDirectoryName(amdlExeModelPath), Path.GetFileNameWithoutExtension(amdlExeModelPath) + ".amdl");

      if( !File.Exists(amdlFile) )
      {
        throw new Exception("AMDL-file not created. Maybe invalid executable approximation model file or approximation model file is not executable: " + amdlExeModelPath);
      }

      return amdlFile;
    }
  }
}
