// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks), a host program that is not rebuilt: the
// members that RenleZa calls. A model is a text file of the stand-in's own, one item a line:
//   dimension <name> = <value>          a model dimension
//   table <dimension> [= <formula>]     a design-table column (a formula column is computed by the table)
//   equation "<name>" = <formula>       an equation: a global variable, or a dimension that it drives
//   property <name> = <text or =formula> a custom property
//   volume = <formula>  area = <formula>  density = <value>  center = <x>; <y>; <z>  moments = <6 formulas>
// Formulas use the dimension and equation names. A rebuild recomputes the table and the equations and
// reports a dimension that is not positive in "What's Wrong"; SaveAs writes the model's state as text.
// "boundary" and "goal" lines are the Flow Simulation project (stubs/NIKCommonApiLib) kept in the model.
// The design table's worksheet (an Excel object reached late-bound) stands here too: Activate, Cells(r, c).HasFormula.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    [ProgId("SldWorks.Application")]
    public class SldWorks
    {
        /// <summary>The running stand-in applications, found by their process through the Flow Simulation stand-in.</summary>
        public static readonly List<SldWorks> Running = new List<SldWorks>();

        public SldWorks() { Running.Add(this); }

        public bool Visible { get; set; }
        public bool UserControl { get; set; }
        public ModelDoc2 ActiveDoc { get; private set; }

        public int GetProcessID() { return Process.GetCurrentProcess().Id; }

        public object GetOpenDocSpec(string FileName) { return new DocumentSpecification { FileName = FileName }; }

        public ModelDoc2 OpenDoc7(DocumentSpecification Specification)
        {
            if (!File.Exists(Specification.FileName)) { Specification.Error = (int)swFileLoadError_e.swFileNotFoundError; return null; }
            try { ActiveDoc = new ModelDoc2(Specification.FileName); }
            catch (FormatException) { Specification.Error = (int)swFileLoadError_e.swGenericError; return null; }
            return ActiveDoc;
        }

        public void CloseAllDocuments(bool IncludeUnsaved) { ActiveDoc = null; }

        public void ExitApp() { ActiveDoc = null; Visible = false; Running.Remove(this); }
    }

    public class DocumentSpecification
    {
        public string FileName { get; set; }
        public int Error { get; set; }
        public int Warning { get; set; }
    }

    public class ModelDoc2
    {
        internal readonly string Path;
        internal readonly List<string[]> Items = new List<string[]>();   // kind, name, expression
        internal readonly Dictionary<string, double> Values = new Dictionary<string, double>();
        internal readonly List<string> Dimensions = new List<string>();
        internal readonly List<string[]> Table = new List<string[]>();   // dimension, formula or null, pending value
        internal readonly List<string[]> Equations = new List<string[]>(); // name, formula
        internal readonly List<string> WhatsWrong = new List<string>();

        public ModelDoc2(string path)
        {
            Path = path;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                int sp = line.IndexOf(' '), eq = line.IndexOf('=');
                string kind = sp > 0 && (eq < 0 || sp < eq) ? line.Substring(0, sp) : "";
                string rest = kind == "" ? line : line.Substring(sp + 1).Trim();
                eq = rest.IndexOf('=');
                string name = (eq < 0 ? rest : rest.Substring(0, eq)).Trim().Trim('"');
                string expr = eq < 0 ? null : rest.Substring(eq + 1).Trim();
                if (kind == "") { kind = name; name = ""; }
                Items.Add(new[] { kind, name, expr });
                if (kind == "dimension") { Dimensions.Add(name); Values[name] = Num(expr); }
                else if (kind == "table") Table.Add(new[] { name, expr, null });
                else if (kind == "equation") Equations.Add(new[] { name, expr });
                else if (!new[] { "property", "volume", "area", "density", "center", "moments", "boundary", "goal" }.Contains(kind))
                    throw new FormatException("Unknown model item: " + line);
            }
            Rebuild();
        }

        internal static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        internal string Item(string kind) { string[] i = Items.FirstOrDefault(x => x[0] == kind); return i == null ? null : i[2]; }

        /// <summary>Evaluates a formula of the model's names; longer names are replaced first.</summary>
        internal double Eval(string expr)
        {
            string s = expr.Replace("\"", "");
            Dictionary<string, double> tokens = new Dictionary<string, double>();
            int n = 0;
            foreach (string name in Values.Keys.OrderByDescending(k => k.Length))
            {
                if (!s.Contains(name)) continue;
                string token = "__" + (n++);
                s = s.Replace(name, token);
                tokens[token] = Values[name];
            }
            return StandIn.Formula.Eval(s, t => { if (!tokens.ContainsKey(t)) throw new FormatException("Unknown name " + t + " in " + expr); return tokens[t]; });
        }

        internal void Rebuild()
        {
            foreach (string[] c in Table.Where(c => c[1] != null)) Values[c[0]] = Eval(c[1]);
            foreach (string[] e in Equations) Values[e[0]] = Eval(e[1]);
            WhatsWrong.Clear();
            foreach (string d in Dimensions.Where(d => Values[d] <= 0)) WhatsWrong.Add(d);
        }

        public ModelDocExtension Extension { get { return new ModelDocExtension(this); } }

        public object GetDesignTable() { return Table.Count > 0 ? new DesignTable(this) : null; }

        public object Parameter(string Name) { return Dimensions.Contains(Name) ? new Dimension() : null; }

        public EquationMgr GetEquationMgr() { return new EquationMgr(this); }

        public string GetPathName() { return Path; }

        public bool ForceRebuild3(bool TopOnly)
        {
            try { Rebuild(); return true; }
            catch (Exception) { return false; }
        }

        /// <summary>Writes the dimensions' and equations' current values back to the model file.</summary>
        public bool Save3(int Options, ref int Errors, ref int Warnings)
        {
            List<string> lines = new List<string>();
            foreach (string[] i in Items)
            {
                if (i[0] == "dimension") lines.Add("dimension " + i[1] + " = " + Values[i[1]].ToString(CultureInfo.InvariantCulture));
                else if (i[0] == "equation") lines.Add("equation \"" + i[1] + "\" = " + Equations.First(e => e[0] == i[1])[1]);
                else lines.Add(i[0] + (i[1] == "" ? "" : " " + i[1]) + (i[2] == null ? "" : " = " + i[2]));
            }
            File.WriteAllLines(Path, lines);
            return true;
        }
    }

    public class ModelDocExtension
    {
        readonly ModelDoc2 _doc;
        internal ModelDocExtension(ModelDoc2 doc) { _doc = doc; }

        public bool HasDesignTable() { return _doc.Table.Count > 0; }

        public int GetWhatsWrongCount() { return _doc.WhatsWrong.Count; }

        public bool GetWhatsWrong(out object Features, out object ErrorCodes, out object Warnings)
        {
            Features = _doc.WhatsWrong.Select(d => new Feature(d)).ToArray();
            ErrorCodes = _doc.WhatsWrong.Select(d => "Dimension " + d + " must be positive").ToArray();
            Warnings = _doc.WhatsWrong.Select(d => false).ToArray();
            return _doc.WhatsWrong.Count > 0;
        }

        /// <summary>Centre of mass x, y, z, volume, area, mass, then six moments; null without a volume formula.</summary>
        public object GetMassProperties(int Accuracy, ref int Status)
        {
            string volume = _doc.Item("volume");
            if (volume == null) { Status = 1; return null; }
            double[] p = new double[12];
            string[] center = (_doc.Item("center") ?? "0;0;0").Split(';');
            string[] moments = (_doc.Item("moments") ?? "0;0;0;0;0;0").Split(';');
            for (int i = 0; i < 3; i++) p[i] = _doc.Eval(center[i]);
            p[3] = _doc.Eval(volume);
            p[4] = _doc.Item("area") == null ? 0 : _doc.Eval(_doc.Item("area"));
            p[5] = p[3] * (_doc.Item("density") == null ? 1 : ModelDoc2.Num(_doc.Item("density")));
            for (int i = 0; i < 6; i++) p[6 + i] = _doc.Eval(moments[i]);
            Status = 0;
            return p;
        }

        public CustomPropertyManager get_CustomPropertyManager(string ConfigName) { return new CustomPropertyManager(_doc); }

        /// <summary>Writes the model's dimensions and mass properties as text, whatever the export's extension.</summary>
        public bool SaveAs(string Name, int Version, int Options, object ExportData, ref int Errors, ref int Warnings)
        {
            try
            {
                List<string> lines = new List<string> { "Stand-in SolidWorks export of " + _doc.Path };
                lines.AddRange(_doc.Values.Select(v => v.Key + " = " + v.Value.ToString(CultureInfo.InvariantCulture)));
                File.WriteAllLines(Name, lines);
                return true;
            }
            catch (Exception) { Errors = 1; return false; }
        }
    }

    public class DesignTable
    {
        readonly ModelDoc2 _doc;
        internal DesignTable(ModelDoc2 doc) { _doc = doc; }

        public bool Attach() { return true; }
        public void Detach() { }

        public object Worksheet { get { return new Worksheet(this); } }

        /// <summary>Row 0 holds the headers, row 1 the values; column 0 is the configuration column.</summary>
        public string GetEntryText(int Row, int Column)
        {
            if (Column == 0) return Row == 1 ? "Default" : "";
            if (Column > _doc.Table.Count || Row > 1) return "";
            string[] c = _doc.Table[Column - 1];
            return Row == 0 ? c[0] : (c[2] ?? _doc.Values[c[0]].ToString(CultureInfo.InvariantCulture));
        }

        public object GetEntryValue(int Row, int Column)
        {
            string text = GetEntryText(Row, Column);
            return Row == 1 && text != "" ? (object)ModelDoc2.Num(text) : null;
        }

        internal bool HasFormula(int Row, int Column) { return Row == 1 && Column >= 1 && Column <= _doc.Table.Count && _doc.Table[Column - 1][1] != null; }

        /// <summary>Column counts the parameters only (0 is the first parameter column); applied by UpdateTable.</summary>
        public bool SetEntryValue(int Row, int Column, bool UseAlias, string Value)
        {
            if (Row != 1 || Column < 0 || Column >= _doc.Table.Count) return false;
            _doc.Table[Column][2] = Value;
            return true;
        }

        public bool UpdateTable(int UpdateOption, bool Interactive)
        {
            try
            {
                foreach (string[] c in _doc.Table.Where(c => c[2] != null)) { _doc.Values[c[0]] = ModelDoc2.Num(c[2]); c[2] = null; }
                _doc.Rebuild();
                return true;
            }
            catch (Exception) { return false; }
        }
    }

    /// <summary>The design table's worksheet: Excel row r, column c is the table's entry (r - 2, c - 1).</summary>
    public class Worksheet
    {
        readonly DesignTable _table;
        internal Worksheet(DesignTable table) { _table = table; }
        public void Activate() { }
        public Range Cells(int Row, int Column) { return new Range { HasFormula = _table.HasFormula(Row - 2, Column - 1) }; }
    }

    public class Range
    {
        public bool HasFormula { get; set; }
    }

    public interface IDimension
    {
        int GetType();
    }

    public class Dimension : IDimension
    {
        int IDimension.GetType() { return 1; }
    }

    public class Feature
    {
        readonly string _name;
        internal Feature(string name) { _name = name; }
        public string GetTypeName2() { return "Dimension " + _name; }
    }

    /// <summary>Equation i reads as "name" = formula; a dimension's equation drives it on rebuild.</summary>
    public class EquationMgr
    {
        readonly ModelDoc2 _doc;
        internal EquationMgr(ModelDoc2 doc) { _doc = doc; }

        public int GetCount() { return _doc.Equations.Count; }
        public string get_Equation(int Index) { return "\"" + _doc.Equations[Index][0] + "\" = " + _doc.Equations[Index][1]; }
        public void set_Equation(int Index, string Equation)
        {
            int eq = Equation.IndexOf('=');
            _doc.Equations[Index] = new[] { Equation.Substring(0, eq).Trim().Trim('"'), Equation.Substring(eq + 1).Trim() };
        }
        public bool get_Suppression(int Index) { return false; }
        public double get_Value(int Index) { return _doc.Eval(_doc.Equations[Index][1]); }
        public int EvaluateAll() { _doc.Rebuild(); return 1; }
    }

    /// <summary>Custom properties: a number is type 5, a text 30; "=formula" resolves to its value.</summary>
    public class CustomPropertyManager
    {
        readonly List<string[]> _props;
        readonly ModelDoc2 _doc;
        internal CustomPropertyManager(ModelDoc2 doc) { _doc = doc; _props = doc.Items.Where(i => i[0] == "property").ToList(); }

        public int Count { get { return _props.Count; } }
        public object GetNames() { return _props.Select(p => p[1]).ToArray(); }

        public int GetType2(string FieldName)
        {
            string v = Resolve(FieldName);
            double d;
            return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? 5 : 30;
        }

        public bool Get3(string FieldName, bool UseCached, out string ValOut, out string ResolvedValOut)
        {
            string[] p = _props.FirstOrDefault(x => x[1] == FieldName);
            ValOut = p == null ? "" : p[2];
            ResolvedValOut = p == null ? "" : Resolve(FieldName);
            return p != null;
        }

        string Resolve(string name)
        {
            string v = _props.First(x => x[1] == name)[2];
            return v.StartsWith("=") ? _doc.Eval(v.Substring(1)).ToString(CultureInfo.InvariantCulture) : v;
        }
    }
}
