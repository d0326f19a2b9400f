// Stand-in for Siemens NX Open (the host API of 047 TaltaRen and 052 IOSOintNX): a session that opens parts
// from the stand-in's own part file (see Part.Load), keeps their expressions, recomputes them on an update
// and writes a file where an export is asked for. Only the members that the callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NXOpen.Assemblies;
using NXOpen.Features;

namespace NXOpen
{
    public class NXException : Exception
    {
        public NXException(string message) : base(message) { }
    }

    public enum Tag : uint { Null = 0 }

    public class PartLoadStatus { }

    public class Unit
    {
        public string Name { get; set; }
    }

    public class Session
    {
        static Session _session;

        public enum MarkVisibility { Visible, Invisible }

        public enum UndoMarkId { }

        public static Session GetSession() { return _session ?? (_session = new Session()); }

        public PartCollection Parts { get; } = new PartCollection();

        public UpdateManager UpdateManager { get; } = new UpdateManager();

        public DexManager DexManager { get; } = new DexManager();

        int _marks;

        public UndoMarkId SetUndoMark(MarkVisibility visibility, string name) { return (UndoMarkId)(++_marks); }
    }

    public class UpdateManager
    {
        /// <summary>Recomputes every expression of the session's parts; a formula that fails throws.</summary>
        public int DoUpdate(Session.UndoMarkId markId)
        {
            foreach (Part part in Session.GetSession().Parts)
                part.Recompute();
            return 0;
        }
    }

    public class DexManager
    {
        public IgesCreator CreateIgesCreator() { return new IgesCreator(); }
        public StepCreator CreateStepCreator() { return new StepCreator(); }
    }

    /// <summary>An export of the display part: the stand-in writes its solid bodies, one line a body, as UFPs.ExportData.</summary>
    public class DexCreator
    {
        public class ObjectTypeOptions { public bool Solids { get; set; } }

        public ObjectTypeOptions ObjectTypes { get; } = new ObjectTypeOptions();
        public string InputFile { get; set; }
        public string OutputFile { get; set; }
        public bool FileSaveFlag { get; set; }

        public void Commit()
        {
            Part part = Session.GetSession().Parts.Display;
            new UF.UFPs().ExportData(ObjectTypes.Solids ? part.Bodies.Select(b => b.Tag).ToArray() : new Tag[0], OutputFile);
        }

        public void Destroy() { }
    }

    public class IgesCreator : DexCreator
    {
        public enum ExportFromOption { DisplayPart }
        public ExportFromOption ExportFrom { get; set; }
    }

    public class StepCreator : DexCreator
    {
        public enum ExportFromOption { DisplayPart }
        public ExportFromOption ExportFrom { get; set; }
    }

    public class PartCollection : IEnumerable
    {
        readonly List<Part> _parts = new List<Part>();

        public Part Display { get; private set; }
        public Part Work { get; private set; }

        public IEnumerator GetEnumerator() { return _parts.GetEnumerator(); }

        public Part Open(string fileName, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            if (!File.Exists(fileName))
                throw new NXException("File not found: " + fileName);
            Part part = Part.Load(fileName);
            _parts.Add(part);
            return part;
        }

        public void SetDisplay(Part part, bool b1, bool b2, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Display = part;
        }

        public void SetWork(Part part) { Work = part; }
    }

    public class Expression
    {
        internal Part Owner;

        public string Name { get; internal set; }
        public string Description { get; internal set; }
        public string RightHandSide { get; set; }
        public string Type { get { return RightHandSide.StartsWith("\"") ? "String" : "Number"; } }
        public double Value { get; internal set; }
        public int IntegerValue { get { return (int)Value; } }
        public bool BooleanValue { get { return Value != 0; } }
        public string StringValue { get { return RightHandSide.Trim('"'); } }
        public Unit Units { get { return null; } }
    }

    public class BasePart
    {
        public enum SaveComponents { False, True }
        public enum CloseAfterSave { False, True }

        public string Name { get; internal set; }
        public string FullPath { get; internal set; }
        public string Leaf { get { return Path.GetFileName(FullPath.Replace('\\', '/')); } }
        public List<Expression> Expressions { get; } = new List<Expression>();
    }

    /// <summary>
    /// A part of the stand-in's own text format, one item a line ('#' starts a comment):
    ///   feature NAME                      expressions below belong to this feature ("feature" alone ends it)
    ///   name = right-hand side // text    an expression: a number, a formula of other names, or "a string"
    ///   body NAME: volume = f; area = f; density = f     a solid body, its properties as formulas
    /// </summary>
    public class Part : BasePart
    {
        public List<Feature> Features { get; } = new List<Feature>();
        public List<Body> Bodies { get; } = new List<Body>();
        public ComponentAssembly ComponentAssembly { get; } = new ComponentAssembly();

        public static Part Load(string fileName)
        {
            var part = new Part { FullPath = fileName, Name = Path.GetFileNameWithoutExtension(fileName.Replace('\\', '/')) };
            Feature feature = null;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.Split('#')[0].Trim();
                if (line == "feature") { feature = null; continue; }
                if (line.StartsWith("feature "))
                {
                    part.Features.Add(feature = new Feature { JournalIdentifier = line.Substring(8).Trim() });
                    continue;
                }
                if (line.StartsWith("body "))
                {
                    int colon = line.IndexOf(':');
                    var body = new Body(part, line.Substring(5, colon - 5).Trim());
                    foreach (string item in line.Substring(colon + 1).Split(';'))
                        body.Formulas[item.Split('=')[0].Trim()] = item.Substring(item.IndexOf('=') + 1).Trim();
                    part.Bodies.Add(body);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string rhs = line.Substring(eq + 1), desc = "";
                int slashes = rhs.IndexOf("//");
                if (slashes >= 0) { desc = rhs.Substring(slashes + 2).Trim(); rhs = rhs.Substring(0, slashes); }
                var exp = new Expression { Owner = part, Name = line.Substring(0, eq).Trim(), RightHandSide = rhs.Trim(), Description = desc };
                part.Expressions.Add(exp);
                if (feature != null) feature.Expressions.Add(exp);
            }
            part.Recompute();
            return part;
        }

        /// <summary>The rebuild: every number expression gets the value of its right-hand side.</summary>
        internal void Recompute()
        {
            var done = new Dictionary<string, double>();
            foreach (Expression exp in Expressions)
                if (exp.Type == "Number")
                    exp.Value = ValueOf(exp.Name, done, new HashSet<string>());
        }

        double ValueOf(string name, Dictionary<string, double> done, HashSet<string> busy)
        {
            double value;
            if (done.TryGetValue(name, out value)) return value;
            Expression exp = Expressions.FirstOrDefault(e => e.Name == name);
            if (exp == null) throw new NXException("Unknown expression " + name + " in " + Leaf);
            if (!busy.Add(name)) throw new NXException("Expression " + name + " refers to itself");
            try { value = StandIn.Formula.Eval(exp.RightHandSide, n => ValueOf(n, done, busy)); }
            catch (FormatException e) { throw new NXException("Expression " + name + ": " + e.Message); }
            return done[name] = value;
        }

        internal double Evaluate(string formula)
        {
            return StandIn.Formula.Eval(formula, n => Expressions.First(e => e.Name == n).Value);
        }

        public void LoadFully() { }

        public void LoadThisPartFully() { }

        public void Save(SaveComponents saveComponents, CloseAfterSave close) { SaveAs(FullPath); }

        /// <summary>Writes the part in its own format, with the current right-hand sides, to the file given.</summary>
        public void SaveAs(string fileName)
        {
            var lines = new List<string> { "# " + Leaf };
            Feature feature = null;
            foreach (Expression exp in Expressions)
            {
                Feature owner = Features.FirstOrDefault(f => f.Expressions.Contains(exp));
                if (owner != feature) lines.Add(owner == null ? "feature" : "feature " + owner.JournalIdentifier);
                feature = owner;
                lines.Add(exp.Name + " = " + exp.RightHandSide + (exp.Description == "" ? "" : " // " + exp.Description));
            }
            foreach (Body body in Bodies)
                lines.Add("body " + body.Name + ": " + string.Join("; ", body.Formulas.Select(f => f.Key + " = " + f.Value)));
            File.WriteAllLines(fileName, lines);
        }
    }

    public class Body
    {
        internal static readonly Dictionary<Tag, Body> All = new Dictionary<Tag, Body>();
        internal readonly Dictionary<string, string> Formulas = new Dictionary<string, string>();
        readonly Part _part;

        internal Body(Part part, string name)
        {
            _part = part;
            Name = name;
            Tag = (Tag)(All.Count + 1);
            All[Tag] = this;
        }

        public string Name { get; }
        public Tag Tag { get; }
        public bool IsSolidBody { get { return true; } }
        public bool IsSheetBody { get { return false; } }

        internal double Property(string name)
        {
            string formula;
            return Formulas.TryGetValue(name, out formula) ? _part.Evaluate(formula) : 0;
        }
    }
}

namespace NXOpen.Features
{
    public class Feature
    {
        internal readonly List<Expression> Expressions = new List<Expression>();

        public string JournalIdentifier { get; internal set; }
        public bool IsInternal { get { return false; } }
        public Expression[] GetExpressions() { return Expressions.ToArray(); }
    }
}

namespace NXOpen.Assemblies
{
    /// <summary>Parts of the stand-in have no components: RootComponent stays null.</summary>
    public class ComponentAssembly
    {
        public Component RootComponent { get; internal set; }
    }

    public class Component
    {
        internal readonly List<Component> Children = new List<Component>();

        public string Name { get; internal set; }
        public bool IsOccurrence { get; internal set; }
        public BasePart Prototype { get; internal set; }
        public object FindOccurrence(Body body) { return body; }
        public Component[] GetChildren() { return Children.ToArray(); }
    }
}

namespace NXOpen.UF
{
    public class UFSession
    {
        static UFSession _session;

        public static UFSession GetUFSession() { return _session ?? (_session = new UFSession()); }

        public UFModl Modl { get; } = new UFModl();
        public UFPs Ps { get; } = new UFPs();
        public UFDisp Disp { get; } = new UFDisp();
    }

    public class UFModl
    {
        /// <summary>
        /// Sums the bodies given by tag into massProps: [0] area, [1] volume, [2] mass (volume * density),
        /// [46] density (mass / volume). The other arguments are not used by the stand-in.
        /// </summary>
        public void AskMassProps3d(Tag[] bodies, int count, int type, int units, double density, int accuracy,
                                   double[] accuracyValues, double[] massProps, double[] statistics)
        {
            double area = 0, volume = 0, mass = 0;
            for (int i = 0; i < count; i++)
            {
                Body body;
                if (!Body.All.TryGetValue(bodies[i], out body)) throw new NXException("Not a body: " + bodies[i]);
                double v = body.Property("volume");
                area += body.Property("area");
                volume += v;
                mass += v * body.Property("density");
            }
            massProps[0] = area;
            massProps[1] = volume;
            massProps[2] = mass;
            massProps[46] = volume > 0 ? mass / volume : 0;
        }
    }

    public class UFPs
    {
        /// <summary>Writes one line a body: its name, volume, area and density.</summary>
        public void ExportData(Tag[] bodies, string fileName)
        {
            File.WriteAllLines(fileName, bodies.Select(t => Body.All[t]).Select(b => string.Format(CultureInfo.InvariantCulture,
                "body {0}: volume = {1}; area = {2}; density = {3}", b.Name, b.Property("volume"), b.Property("area"), b.Property("density"))));
        }
    }

    public class UFDisp
    {
        public enum ImageFormat { Png }
        public enum BackgroundColor { White }

        /// <summary>There is no graphics window: a blank white image is written.</summary>
        public void CreateImage(string fileName, ImageFormat format, BackgroundColor background)
        {
            using (var bmp = new System.Drawing.Bitmap(64, 64))
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp)) g.Clear(System.Drawing.Color.White);
                bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
    }
}

// The callers import these namespaces and take nothing from them: each holds one empty type so the import compiles.
namespace NXOpen.BlockStyler { public static class NamespaceMarker { } }
namespace NXOpen.Utilities { public static class NamespaceMarker { } }
namespace NXOpen.GeometricUtilities { public static class NamespaceMarker { } }
namespace NXOpen.Positioning { public static class NamespaceMarker { } }
namespace NXOpen.VectorArithmetic { public static class NamespaceMarker { } }
namespace NXOpen.Drawings { public static class NamespaceMarker { } }
namespace NXOpen.AssemblyManager { public static class NamespaceMarker { } }
