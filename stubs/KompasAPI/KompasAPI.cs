// Stand-in for the KOMPAS-3D API (host of 048 WelraLio): the application objects that the ProgIDs
// KOMPAS.Application.5 and KOMPAS.Application.7 create, and the interface types the module uses of them.
// A document is read from the stand-in's own part file (see Document), its variables are recomputed on a
// rebuild, and a file is written where an export is asked for. Only the members that the module uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Kompas6API5;
using Kompas6API7;
using Kompas6Constants;
using Kompas6Constants3D;
using KompasAPI7;

namespace Kompas6Constants
{
    public enum ksHideMessageEnum { ksHideMessageNo, ksHideMessageYes }
    public enum DocumentCloseOptions { kdDoNotSaveChanges }
    public enum ksTreeTypeEnum { ksMultiTree }
}

namespace Kompas6Constants3D
{
    public enum ksObj3dTypeEnum { o3d_unknown, o3d_mateConstraintGroup }
}

namespace Kompas6API5
{
    public interface KompasObject
    {
        bool Visible { get; set; }
        void ActivateControllerAPI();
        int ksIsModule3DActive();
        bool ksModule3D(bool activate);
        object ActiveDocument3D();
        object ksSystemPath(int pathType);
        void Quit();
    }

    public interface Document3D
    {
        object AdditionFormatParam();
        bool SaveAsToAdditionFormat(string fileName, object param);
        object RasterFormatParam();
        bool SaveAsToRasterFormat(string fileName, object param);
    }

    public interface ksDocument3D { }

    /// <summary>The application object of ProgID KOMPAS.Application.5; it shares the documents of the .7 one.</summary>
    [ProgId("KOMPAS.Application.5")]
    public class Application5 : KompasObject
    {
        int _module3D;

        public bool Visible { get; set; }
        public void ActivateControllerAPI() { }
        public int ksIsModule3DActive() { return _module3D; }
        public bool ksModule3D(bool activate) { _module3D = activate ? 1 : 0; return true; }
        public object ActiveDocument3D() { return Application7.Active; }
        public object ksSystemPath(int pathType) { return Path.GetDirectoryName(typeof(Application5).Assembly.Location); }
        public void Quit() { Application7.Active = null; }
    }

    /// <summary>Export settings, set by name by the caller.</summary>
    public class FormatParam
    {
        public int format, colorBPP, colorType, extResolution, rangeIndex;
        public bool topolgyIncluded, formatBinary, greyScale, onlyThinLine, multiPageOutput;
        public double extScale;
        public void Init() { }
    }
}

namespace Kompas6API7
{
    public interface _Application
    {
        ksHideMessageEnum HideMessage { get; set; }
        IKompasDocument ActiveDocument { get; }
        IDocuments Documents { get; }
    }

    /// <summary>The application object of ProgID KOMPAS.Application.7.</summary>
    [ProgId("KOMPAS.Application.7")]
    public class Application7 : _Application, IDocuments
    {
        internal static Document Active;

        public ksHideMessageEnum HideMessage { get; set; }
        public IKompasDocument ActiveDocument { get { return Active; } }
        public IDocuments Documents { get { return this; } }

        public IKompasDocument Open(string pathName, bool visible, bool readOnly)
        {
            if (!File.Exists(pathName))
                throw new COMException("File not found: " + pathName);
            return Active = new Document(pathName);
        }
    }
}

namespace KompasAPI7
{
    /// <summary>A property with arguments, read as <c>obj.Name[a, b]</c>.</summary>
    public class Indexed<T>
    {
        readonly Func<object[], T> _get;
        public Indexed(Func<object[], T> get) { _get = get; }
        public T this[params object[] args] { get { return _get(args); } }
    }

    public interface IDocuments
    {
        IKompasDocument Open(string pathName, bool visible, bool readOnly);
    }

    public interface IKompasDocument
    {
        bool Close(DocumentCloseOptions options);
        bool Save();
    }

    public interface IKompasDocument3D : IKompasDocument
    {
        Part7 TopPart { get; }
        /// <summary>
        /// The caller holds its own embedded copy of the interop enum KompasAPIObjectTypeEnum; Mono has no
        /// type equivalence, so the type is handed out as a value of the caller's copy.
        /// </summary>
        dynamic Type { get; }
        bool RebuildDocument();
    }

    public interface Part7
    {
        string FileName { get; }
        string Name { get; }
        bool Detail { get; }
        IEnumerable Parts { get; }
    }

    public interface IVariable7
    {
        string Name { get; }
        double Value { get; set; }
        string Expression { get; }
        string Note { get; }
    }

    public interface IFeature7
    {
        Indexed<int> VariablesCount { get; }
        Indexed<IVariable7> Variable { get; }
        IVariable7 get_Variable(bool external, bool inSource, string name);
        object[] this[ksTreeTypeEnum treeType, bool a, bool b] { get; }
        string Name { get; }
        int ObjectError { get; }
        bool Excluded { get; }
        bool Valid { get; }
        int State { get; }
        ksObj3dTypeEnum FeatureType { get; }
    }

    public interface IMassInertiaParam7
    {
        void Calculate();
        double Mass { get; }
        double Volume { get; }
        double Density { get; }
        double Area { get; }
        double Xc { get; }
        double Yc { get; }
        double Zc { get; }
        double Jx { get; }
        double Jy { get; }
        double Jz { get; }
        double Jxy { get; }
        double Jxz { get; }
        double Jyz { get; }
        double Jx0 { get; }
        double Jy0 { get; }
        double Jz0 { get; }
        double LX { get; }
        double LY { get; }
        double Lz { get; }
        double Lxy { get; }
        double Lxz { get; }
        double Lyz { get; }
    }

    public class Variable7 : IVariable7
    {
        double _value;
        public string Name { get; internal set; }
        public string Expression { get; internal set; }
        public string Note { get; internal set; }
        /// <summary>Setting a value replaces the variable's expression by that number.</summary>
        public double Value
        {
            get { return _value; }
            set { _value = value; Expression = value.ToString("R", CultureInfo.InvariantCulture); }
        }
        internal void SetComputed(double value) { _value = value; }
    }

    /// <summary>
    /// A 3D document (a part .m3d, or .a3d taken as an assembly) of the stand-in's own text format, one item a
    /// line ('#' starts a comment):
    ///   name = expression // note       a variable: a number or a formula of other variables
    ///   mass: volume = f; area = f; density = f; Xc = f; ...    the mass/inertia values as formulas
    ///                                   (mass is volume * density unless given; a value not given is 0)
    /// </summary>
    public class Document : IKompasDocument3D, Document3D, Part7, IFeature7, IMassInertiaParam7
    {
        readonly List<Variable7> _vars = new List<Variable7>();
        readonly Dictionary<string, string> _massFormulas = new Dictionary<string, string>();
        readonly Dictionary<string, double> _mass = new Dictionary<string, double>();

        public Document(string fileName)
        {
            FileName = fileName;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.StartsWith("mass:"))
                {
                    foreach (string item in line.Substring(5).Split(';'))
                        _massFormulas[item.Split('=')[0].Trim()] = item.Substring(item.IndexOf('=') + 1).Trim();
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string expr = line.Substring(eq + 1), note = "";
                int slashes = expr.IndexOf("//");
                if (slashes >= 0) { note = expr.Substring(slashes + 2).Trim(); expr = expr.Substring(0, slashes); }
                _vars.Add(new Variable7 { Name = line.Substring(0, eq).Trim(), Expression = expr.Trim(), Note = note });
            }
            if (!RebuildDocument())
                throw new COMException("Rebuild error in " + fileName);
        }

        // IKompasDocument3D
        public Part7 TopPart { get { return this; } }
        public dynamic Type
        {
            get
            {
                System.Type enumType = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType("Kompas6Constants.KompasAPIObjectTypeEnum")).First(t => t != null);
                return Enum.Parse(enumType, Detail ? "ksObjectPartDocument" : "ksObjectAssemblyDocument");
            }
        }

        /// <summary>Recomputes every variable from its expression, then the mass values; false if a formula fails.</summary>
        public bool RebuildDocument()
        {
            try
            {
                var done = new Dictionary<string, double>();
                foreach (Variable7 v in _vars)
                    v.SetComputed(ValueOf(v.Name, done, new HashSet<string>()));
                Calculate();
                ObjectError = 0;
                return true;
            }
            catch (Exception)
            {
                ObjectError = 1;
                return false;
            }
        }

        double ValueOf(string name, Dictionary<string, double> done, HashSet<string> busy)
        {
            double value;
            if (done.TryGetValue(name, out value)) return value;
            Variable7 v = _vars.FirstOrDefault(x => x.Name == name);
            if (v == null) throw new FormatException("Unknown variable " + name);
            if (!busy.Add(name)) throw new FormatException("Variable " + name + " refers to itself");
            return done[name] = StandIn.Formula.Eval(v.Expression, n => ValueOf(n, done, busy));
        }

        // IKompasDocument
        public bool Close(DocumentCloseOptions options) { if (Application7.Active == this) Application7.Active = null; return true; }
        public bool Save() { return Write(FileName, null); }

        bool Write(string fileName, string header)
        {
            var lines = new List<string>();
            if (header != null) lines.Add("# " + header);
            lines.AddRange(_vars.Select(v => v.Name + " = " + v.Expression + (v.Note == "" ? "" : " // " + v.Note)));
            lines.Add("mass: " + string.Join("; ", _massFormulas.Select(f => f.Key + " = " + f.Value)));
            File.WriteAllLines(fileName, lines);
            return true;
        }

        // Document3D (API5): exports write the model in the stand-in's format, images a blank picture
        public object AdditionFormatParam() { return new FormatParam(); }
        public object RasterFormatParam() { return new FormatParam(); }
        public bool SaveAsToAdditionFormat(string fileName, object param) { return Write(fileName, "format " + ((FormatParam)param).format + " of " + Name); }
        public bool SaveAsToRasterFormat(string fileName, object param)
        {
            using (var bmp = new System.Drawing.Bitmap(64, 64))
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp)) g.Clear(System.Drawing.Color.White);
                bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            }
            return true;
        }

        // Part7
        public string FileName { get; }
        public string Name { get { return Path.GetFileNameWithoutExtension(FileName.Replace('\\', '/')); } }
        public bool Detail { get { return !FileName.EndsWith(".a3d", StringComparison.OrdinalIgnoreCase); } }
        public IEnumerable Parts { get { return new Part7[0]; } }

        // IFeature7: the document's variables; it has no feature tree of its own
        public Indexed<int> VariablesCount { get { return new Indexed<int>(a => _vars.Count); } }
        public Indexed<IVariable7> Variable { get { return new Indexed<IVariable7>(a => _vars[(int)a[2]]); } }
        public IVariable7 get_Variable(bool external, bool inSource, string name) { return _vars.FirstOrDefault(v => v.Name == name); }
        public object[] this[ksTreeTypeEnum treeType, bool a, bool b] { get { return null; } }
        public int ObjectError { get; private set; }
        public bool Excluded { get { return false; } }
        public bool Valid { get { return ObjectError == 0; } }
        public int State { get { return 0; } }
        public ksObj3dTypeEnum FeatureType { get { return ksObj3dTypeEnum.o3d_unknown; } }

        // IMassInertiaParam7
        public void Calculate()
        {
            _mass.Clear();
            foreach (var f in _massFormulas)
                _mass[f.Key] = StandIn.Formula.Eval(f.Value, n => _vars.First(v => v.Name == n).Value);
            if (!_mass.ContainsKey("mass")) _mass["mass"] = M("volume") * M("density");
        }

        double M(string name) { double v; return _mass.TryGetValue(name, out v) ? v : 0; }

        public double Mass { get { return M("mass"); } }
        public double Volume { get { return M("volume"); } }
        public double Density { get { return M("density"); } }
        public double Area { get { return M("area"); } }
        public double Xc { get { return M("Xc"); } }
        public double Yc { get { return M("Yc"); } }
        public double Zc { get { return M("Zc"); } }
        public double Jx { get { return M("Jx"); } }
        public double Jy { get { return M("Jy"); } }
        public double Jz { get { return M("Jz"); } }
        public double Jxy { get { return M("Jxy"); } }
        public double Jxz { get { return M("Jxz"); } }
        public double Jyz { get { return M("Jyz"); } }
        public double Jx0 { get { return M("Jx0"); } }
        public double Jy0 { get { return M("Jy0"); } }
        public double Jz0 { get { return M("Jz0"); } }
        public double LX { get { return M("LX"); } }
        public double LY { get { return M("LY"); } }
        public double Lz { get { return M("Lz"); } }
        public double Lxy { get { return M("Lxy"); } }
        public double Lxz { get { return M("Lxz"); } }
        public double Lyz { get { return M("Lyz"); } }
    }
}
