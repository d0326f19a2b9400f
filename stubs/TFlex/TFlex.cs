// Stand-in for the T-FLEX CAD API (the host that loads 020_IOSOPlugin); not the CAD system. Only the
// members that the plug-in calls, plus Plugin.CallRestCallback, by which a host hands a REST request to
// a plug-in. A document is this stand-in's own text file, one item a line:
//   [hidden] var <name> = <expression> [; <comment>]   a variable (a number is a constant, else a formula)
//   study FEM|MDA <study name>: <variable> = <expression>   a study that computes <variable> when solved
// Regenerate recomputes the formulas; exports write small neutral text files and a bitmap preview.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TFlex.Model;
using TFlex.Model.Model3D;
using TFlex.Rest;

namespace TFlex
{
    public abstract class PluginFactory
    {
        public abstract Plugin CreateInstance();
        public abstract Guid ID { get; }
        public abstract string Name { get; }
    }

    public abstract class Plugin
    {
        protected Plugin(PluginFactory factory) { Factory = factory; }
        public PluginFactory Factory { get; }
        protected virtual Response OnCallRestCallback(Request request) { return new Response(ResponseStatus.Fail); }
        /// <summary>The host's call: hands a REST request to the plug-in.</summary>
        public Response CallRestCallback(Request request) { return OnCallRestCallback(request); }
    }

    public static class Application
    {
        /// <summary>Opens a document file; null when there is none.</summary>
        public static Document OpenDocument(string path, bool ready)
        {
            return File.Exists(path) ? new Document(Path.GetFullPath(path)) : null;
        }
    }
}

namespace TFlex.Rest
{
    public enum ResponseStatus { OK, Fail, Error }

    public class Request
    {
        public Request(string id, string data) { Id = id; Data = data; }
        public string Id { get; }
        public string Data { get; }
    }

    public class Response
    {
        public Response(ResponseStatus status) { Status = status; }
        public ResponseStatus Status { get; }
        public string Format { get; set; }
        public string Data { get; set; }
    }
}

namespace TFlex.Model
{
    public struct ObjectId
    {
        readonly int _n;
        public ObjectId(int n) { _n = n; }
        public override string ToString() { return "#" + _n.ToString(CultureInfo.InvariantCulture); }
        public static bool TryParse(string s, out ObjectId id)
        {
            int n = 0;
            bool ok = s != null && s.StartsWith("#") && int.TryParse(s.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out n);
            id = ok ? new ObjectId(n) : default(ObjectId);
            return ok;
        }
    }

    public class Variable
    {
        internal Variable(ObjectId id, string name, string expression, string comment, bool hidden)
        { ObjectId = id; Name = name; Expression = expression; Comment = comment; Hidden = hidden; }

        public ObjectId ObjectId { get; }
        public string Name { get; }
        public string Comment { get; }
        public bool Hidden { get; }
        public bool IsReal { get { return true; } }
        public string Expression { get; internal set; }
        internal double Value;
        /// <summary>Setting a value makes the variable a constant.</summary>
        public double RealValue
        {
            get { return Value; }
            set { Value = value; Expression = value.ToString("R", CultureInfo.InvariantCulture); }
        }
    }

    public class RegenerateOptions
    {
        public bool Full { get; set; }
    }

    public class Diagnostic
    {
        internal Diagnostic(object id, string message) { Id = id; Message = message; }
        public object Id { get; }
        public string Message { get; }
    }

    public class Diagnostics : IEnumerable<Diagnostic>
    {
        internal readonly List<Diagnostic> Items = new List<Diagnostic>();
        public void RemoveAll() { Items.Clear(); }
        public IEnumerator<Diagnostic> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class View
    {
        internal View(Document doc) { Document = doc; }
        internal Document Document { get; }
    }

    public class Document
    {
        readonly List<Variable> _vars = new List<Variable>();
        readonly List<string> _lines = new List<string>();
        readonly List<CAEStudy> _cae = new List<CAEStudy>();
        readonly List<DynamicStudy> _mda = new List<DynamicStudy>();

        internal Document(string path)
        {
            FileName = path;
            FilePath = Path.GetDirectoryName(path);
            Diagnostics = new Diagnostics();
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                _lines.Add(lines[i]);
                bool hidden = line.StartsWith("hidden ");
                if (hidden) line = line.Substring(7).TrimStart();
                if (line.StartsWith("var "))
                {
                    string body = line.Substring(4), comment = "";
                    int sc = body.IndexOf(';');
                    if (sc >= 0) { comment = body.Substring(sc + 1).Trim(); body = body.Substring(0, sc); }
                    int eq = body.IndexOf('=');
                    _vars.Add(new Variable(new ObjectId(i + 1), body.Substring(0, eq).Trim(), body.Substring(eq + 1).Trim(), comment, hidden));
                }
                else if (line.StartsWith("study "))
                {
                    int colon = line.IndexOf(':'), eq = line.IndexOf('=', colon);
                    string[] head = line.Substring(6, colon - 6).Trim().Split(new[] { ' ' }, 2);
                    var result = new Variable(new ObjectId(i + 1), line.Substring(colon + 1, eq - colon - 1).Trim(), "study " + head[1], "", false);
                    _vars.Add(result);
                    string formula = line.Substring(eq + 1).Trim();
                    if (head[0] == "FEM") _cae.Add(new CAEStudy(this, head[1], result, formula));
                    else _mda.Add(new DynamicStudy(this, head[1], result, formula));
                }
            }
            Regenerate(new RegenerateOptions());
        }

        public string FileName { get; }
        public string FilePath { get; }
        public Diagnostics Diagnostics { get; }
        public View ActiveView { get { return new View(this); } }

        public IEnumerable<Variable> GetVariables() { return _vars; }
        public object GetObjectById(ObjectId id) { return _vars.FirstOrDefault(v => v.ObjectId.Equals(id)); }
        public ICollection<CAEStudy> GetCAEStudies() { return _cae; }
        public ICollection<DynamicStudy> GetDynamicStudies() { return _mda; }

        public void Activate() { }
        public void Close() { }
        public void BeginChanges(string name) { }
        public void EndChanges() { }
        public void ShowLastErrorDialog() { Console.Error.WriteLine(Diagnostics.Select(d => d.Message).LastOrDefault()); }

        /// <summary>Recomputes every formula variable from the constants; errors go to Diagnostics.</summary>
        public void Regenerate(RegenerateOptions options)
        {
            var done = new HashSet<Variable>();
            foreach (Variable v in _vars)
            {
                try { Value(v, done, new HashSet<Variable>()); }
                catch (Exception e) { Diagnostics.Items.Add(new Diagnostic(v.ObjectId, v.Name + ": " + e.Message)); done.Add(v); }
            }
        }

        double Value(Variable v, HashSet<Variable> done, HashSet<Variable> path)
        {
            if (done.Contains(v) || v.Expression.StartsWith("study ")) return v.Value;
            if (!path.Add(v)) throw new Exception("circular reference");
            v.Value = Eval(v.Expression, n => Value(Find(n), done, path));
            done.Add(v);
            return v.Value;
        }

        Variable Find(string name)
        {
            Variable v = _vars.FirstOrDefault(x => x.Name == name);
            if (v == null) throw new Exception("unknown variable " + name);
            return v;
        }

        internal double Eval(string expression, Func<string, double> name) { return StandIn.Formula.Eval(expression, name); }
        internal double EvalCurrent(string expression) { return Eval(expression, n => Find(n).Value); }

        /// <summary>Writes the variables back into the document file.</summary>
        public void Save()
        {
            var lines = new List<string>(_lines);
            foreach (Variable v in _vars.Where(x => !x.Expression.StartsWith("study ")))
                lines[int.Parse(v.ObjectId.ToString().Substring(1)) - 1] = (v.Hidden ? "hidden " : "") + "var " + v.Name + " = " + v.Expression + (v.Comment.Length > 0 ? " ; " + v.Comment : "");
            File.WriteAllLines(FileName, lines);
        }

        internal string Describe()
        {
            var sb = new StringBuilder();
            foreach (Variable v in _vars) sb.AppendLine(v.Name + " = " + v.Value.ToString("R", CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        public ExportToIGES ExportToIGES { get { return new ExportToIGES(this); } }
        public ExportToVRML ExportToVRML { get { return new ExportToVRML(this); } }
        public ExportToParasolid ExportToParasolid { get { return new ExportToParasolid(this); } }
        public ExportToSTEP ExportToSTEP { get { return new ExportToSTEP(this); } }
        public ExportToSTL ExportToSTL { get { return new ExportToSTL(this); } }
    }
}

namespace TFlex.Model.Model3D
{
    public abstract class Study
    {
        readonly Document _doc;
        readonly Variable _result;
        readonly string _formula;
        internal Study(Document doc, string name, Variable result, string formula) { _doc = doc; Name = name; _result = result; _formula = formula; }
        public string Name { get; }
        public bool IsActive { get; set; }
        public void ClearResults() { _result.Value = 0; }
        /// <summary>Computes the study's result variable from the current values.</summary>
        public void Solve()
        {
            try { _result.Value = _doc.EvalCurrent(_formula); }
            catch (Exception e) { _doc.Diagnostics.Items.Add(new Diagnostic(_result.ObjectId, Name + ": " + e.Message)); }
        }
    }

    public class CAEStudy : Study
    {
        internal CAEStudy(Document doc, string name, Variable result, string formula) : base(doc, name, result, formula) { }
        public void UpdateMesh() { }
    }

    public class DynamicStudy : Study
    {
        internal DynamicStudy(Document doc, string name, Variable result, string formula) : base(doc, name, result, formula) { }
    }

    /// <summary>Writes the model's variable values into a neutral text file.</summary>
    public abstract class ExportTo
    {
        internal readonly Document Doc;
        readonly string _format;
        internal ExportTo(Document doc, string format) { Doc = doc; _format = format; }
        public virtual bool Export(string path)
        {
            File.WriteAllText(path, "stand-in " + _format + " export of " + Path.GetFileName(Doc.FileName) + "\n" + Doc.Describe());
            return true;
        }
    }

    public class ExportToIGES : ExportTo { internal ExportToIGES(Document d) : base(d, "IGES") { } }
    public class ExportToParasolid : ExportTo { internal ExportToParasolid(Document d) : base(d, "Parasolid") { } }
    public class ExportToSTEP : ExportTo { internal ExportToSTEP(Document d) : base(d, "STEP") { } }
    public class ExportToSTL : ExportTo { internal ExportToSTL(Document d) : base(d, "STL") { } }

    public class ExportToVRML : ExportTo
    {
        internal ExportToVRML(Document d) : base(d, "VRML") { }
        public bool Archive { get; set; }
        public bool ExportDecorations { get; set; }
        public bool ExportLightSources { get; set; }
        public bool CacheObjects { get; set; }
        public bool ExportModelEdges { get; set; }
        public bool ExportMaterials { get; set; }
    }

    /// <summary>Draws the variable values into a bitmap file.</summary>
    public class ExportToBitmap3D : ExportTo
    {
        public ExportToBitmap3D(View view) : base(view.Document, "bitmap") { }
        public override bool Export(string path)
        {
            using (var bmp = new Bitmap(200, 100))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.DrawString(Doc.Describe(), SystemFonts.DefaultFont, Brushes.Black, 4, 4);
                bmp.Save(path, ImageFormat.Bmp);
            }
            return true;
        }
    }
}
