// Stand-in for the Creo Parametric VB API (pfcls, a host reached through COM); not the CAD system.
// Only the members that 049_WelraRa calls. CCpfcAsyncConnection and CCpfcModelDescriptor carry the
// class ids by which the module creates them (a COM registration of this assembly makes them
// reachable). A model is this stand-in's own text file, one item a line:
//   type part|assembly
//   param <name> = <number | "text" | true/false | =formula>     a model parameter
//   dim <feature type> <feature id> <name> = <number | =formula>   a dimension of a feature
//   component <model file>                                        a component (assembly)
//   volume = <formula>   area = <formula>   density = <number>    mass properties (of params and dims)
// Regenerate recomputes every formula; Export writes small neutral text files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace pfcls
{
    public enum EpfcModelType { EpfcMDL_ASSEMBLY, EpfcMDL_PART, EpfcModelType_nil }
    public enum EpfcParamValueType { EpfcPARAM_STRING, EpfcPARAM_INTEGER, EpfcPARAM_BOOLEAN, EpfcPARAM_DOUBLE, EpfcParamValueType_nil }
    public enum EpfcModelItemType { EpfcITEM_FEATURE, EpfcITEM_DIMENSION, EpfcModelItemType_nil }
    public enum EpfcFeatureType { EpfcFEATTYPE_COMPONENT, EpfcFeatureType_nil }

    public interface IpfcUnit { }
    public interface IpfcModelDescriptor { string FileName { get; } }
    public interface IpfcExportInstructions { }
    public interface IpfcGeometryFlags { bool AsSolids { get; set; } }
    public interface IpfcVRMLModelExportInstructions : IpfcExportInstructions { }
    public interface IpfcSTLASCIIExportInstructions : IpfcExportInstructions { }
    public interface IpfcSTLBinaryExportInstructions : IpfcExportInstructions { }

    public interface IpfcAsyncConnection
    {
        IpfcBaseSession Session { get; }
        bool IsRunning();
        void End();
    }

    public interface IpfcBaseSession
    {
        void ChangeDirectory(string Path);
        void SetConfigOption(string Name, string Value);
        IpfcWindow OpenFile(IpfcModelDescriptor MdlDescr);
        IpfcModel RetrieveModel(IpfcModelDescriptor MdlDescr);
    }

    public interface IpfcModel
    {
        string FullName { get; }
        string FileName { get; }
        EpfcModelType Type { get; }
        void Copy(string NewName, object Descr);
        void Export(string FileName, IpfcExportInstructions ExportData);
    }

    public interface IpfcModelItem { int Id { get; } string GetName(); }
    public interface IpfcModelItemOwner { IpfcModelItem GetItemByName(int Type, string Name); }
    public interface IpfcBaseParameter { IpfcParamValue Value { get; set; } bool IsRelationDriven { get; } }
    public interface IpfcBaseDimension { double DimValue { get; set; } EpfcDimensionType DimType { get; } }
    public interface IpfcDimension : IpfcBaseDimension { }

    public interface IpfcFeature
    {
        string FeatTypeName { get; }
        IpfcModelItems ListSubItems(EpfcModelItemType Type);
    }
    public interface IpfcComponentFeat : IpfcFeature { IpfcModelDescriptor ModelDescr { get; } }
    public interface IpfcFeatures { int Count { get; } IpfcFeature this[int Index] { get; } }

    public interface IpfcSolid
    {
        IpfcFeatures ListFeaturesByType(bool VisibleOnly, EpfcFeatureType Type);
        IpfcMassProperty GetMassProperty(object CoordSysName);
        void Regenerate(object Instrs);
    }
    public interface IpfcAssembly : IpfcSolid { }

    public interface IpfcMassProperty
    {
        double Mass { get; }
        double Volume { get; }
        double Density { get; }
        double SurfaceArea { get; }
        CpfcVector3D GravityCenter { get; }
        CpfcInertia CoordSysInertiaTensor { get; }
        CpfcInertia CenterGravityInertiaTensor { get; }
        CpfcVector3D PrincipalMoments { get; }
    }

    public class CpfcVector3D
    {
        readonly double[] _v = new double[3];
        public double this[int Index] { get { return _v[Index]; } set { _v[Index] = value; } }
    }

    public class CpfcInertia
    {
        readonly double[,] _m = new double[3, 3];
        public double this[int Row, int Col] { get { return _m[Row, Col]; } set { _m[Row, Col] = value; } }
    }

    public class CpfcParameters : IpfcParameters
    {
        internal readonly List<IpfcParameter> Items = new List<IpfcParameter>();
        public IpfcParameter this[int lIndex] { get { return Items[lIndex]; } }
        public int Count { get { return Items.Count; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    [ComVisible(true)]
    [Guid("456E0110-2031-3907-AFE5-9201C97A915E")]
    public class CCpfcAsyncConnection
    {
        /// <summary>Starts the stand-in session; the working directory is the text directory.</summary>
        public IpfcAsyncConnection Start(string CmdLine, string TextPath) { return new Connection(); }
    }

    [ComVisible(true)]
    [Guid("74D4E90E-031B-3734-8CE1-36D5730A6728")]
    public class CCpfcModelDescriptor
    {
        public IpfcModelDescriptor CreateFromFileName(string FileName) { return new Descriptor(FileName); }
    }

    public class CMpfcModelItem
    {
        public IpfcParamValue CreateBoolParamValue(bool Value) { return new ParamValue(Value); }
        public IpfcParamValue CreateDoubleParamValue(double Value) { return new ParamValue(Value); }
        public IpfcParamValue CreateIntParamValue(int Value) { return new ParamValue(Value); }
        public IpfcParamValue CreateStringParamValue(string Value) { return new ParamValue(Value); }
    }

    public class CCpfcGeometryFlags
    {
        public IpfcGeometryFlags Create() { return new Flags(); }
        class Flags : IpfcGeometryFlags { public bool AsSolids { get; set; } }
    }

    public class CCpfcIGES3DNewExportInstructions
    {
        public IpfcExportInstructions Create(int Configuration, IpfcGeometryFlags Flags) { return new Export(".igs", "IGES"); }
    }

    public class CCpfcParaSolid3DExportInstructions
    {
        public IpfcExportInstructions Create(int Configuration, IpfcGeometryFlags Flags) { return new Export(".x_t", "Parasolid"); }
    }

    public class CCpfcVRMLModelExportInstructions
    {
        public IpfcVRMLModelExportInstructions Create(string OutputFile) { return new Export(".wrl", "VRML", OutputFile); }
    }

    public class CCpfcSTLASCIIExportInstructions
    {
        public IpfcSTLASCIIExportInstructions Create(object CsysName) { return new Export("", "STL ASCII"); }
    }

    public class CCpfcSTLBinaryExportInstructions
    {
        public IpfcSTLBinaryExportInstructions Create(object CsysName) { return new Export("", "STL binary"); }
    }

    class Export : IpfcVRMLModelExportInstructions, IpfcSTLASCIIExportInstructions, IpfcSTLBinaryExportInstructions
    {
        internal readonly string Ext, Format, File;
        internal Export(string ext, string format, string file = null) { Ext = ext; Format = format; File = file; }
    }

    class Descriptor : IpfcModelDescriptor
    {
        internal Descriptor(string file) { FileName = file; }
        public string FileName { get; }
    }

    class Connection : IpfcAsyncConnection
    {
        Session _session = new Session();
        public IpfcBaseSession Session { get { return _session; } }
        public bool IsRunning() { return _session != null; }
        public void End() { _session = null; }
    }

    class Session : IpfcBaseSession, IpfcWindow
    {
        string _dir = Directory.GetCurrentDirectory();
        readonly Dictionary<string, Model> _models = new Dictionary<string, Model>(StringComparer.OrdinalIgnoreCase);
        IpfcModel _current;
        public void ChangeDirectory(string Path) { _dir = Path; }
        public void SetConfigOption(string Name, string Value) { }
        public IpfcWindow OpenFile(IpfcModelDescriptor MdlDescr) { _current = RetrieveModel(MdlDescr); return this; }
        public IpfcModel Model { get { return _current; } }
        public IpfcModel RetrieveModel(IpfcModelDescriptor MdlDescr)
        {
            string path = Path.Combine(_dir, MdlDescr.FileName);
            Model m;
            if (!_models.TryGetValue(path, out m)) _models[path] = m = new Model(_dir, path);
            return m;
        }
    }

    class ParamValue : IpfcParamValue
    {
        internal ParamValue(object v)
        {
            discr = (int)(v is bool ? EpfcParamValueType.EpfcPARAM_BOOLEAN : v is int ? EpfcParamValueType.EpfcPARAM_INTEGER
                : v is double ? EpfcParamValueType.EpfcPARAM_DOUBLE : EpfcParamValueType.EpfcPARAM_STRING);
            if (v is bool) BoolValue = (bool)v; else if (v is int) IntValue = (int)v; else if (v is double) DoubleValue = (double)v; else StringValue = (string)v;
        }
        public int discr { get; }
        public string StringValue { get; set; }
        public int IntValue { get; set; }
        public bool BoolValue { get; set; }
        public double DoubleValue { get; set; }
        internal double Number { get { return discr == (int)EpfcParamValueType.EpfcPARAM_INTEGER ? IntValue : discr == (int)EpfcParamValueType.EpfcPARAM_BOOLEAN ? (BoolValue ? 1 : 0) : DoubleValue; } }
        internal string Text
        {
            get
            {
                switch ((EpfcParamValueType)discr)
                {
                    case EpfcParamValueType.EpfcPARAM_STRING: return "\"" + StringValue + "\"";
                    case EpfcParamValueType.EpfcPARAM_BOOLEAN: return BoolValue ? "true" : "false";
                    case EpfcParamValueType.EpfcPARAM_INTEGER: return IntValue.ToString(CultureInfo.InvariantCulture);
                    default: return DoubleValue.ToString("R", CultureInfo.InvariantCulture);
                }
            }
        }
    }

    /// <summary>A parameter or a dimension: a value, or a formula recomputed on Regenerate.</summary>
    class Item : IpfcParameter, IpfcNamedModelItem, IpfcModelItem, IpfcDimension
    {
        internal readonly string Kind, FeatType, Formula;
        internal readonly int FeatId;
        internal Item(string kind, string name, int id, string text, string featType = null, int featId = 0)
        {
            Kind = kind; Name = name; Id = id; FeatType = featType; FeatId = featId;
            if (text.StartsWith("=")) { Formula = text.Substring(1).Trim(); Value = new ParamValue(0.0); }
            else if (text.StartsWith("\"")) Value = new ParamValue(text.Trim('"'));
            else if (text == "true" || text == "false") Value = new ParamValue(text == "true");
            else if (kind == "param" && !text.Contains('.') && !text.ToLowerInvariant().Contains('e')) Value = new ParamValue(int.Parse(text, CultureInfo.InvariantCulture));
            else Value = new ParamValue(double.Parse(text, CultureInfo.InvariantCulture));
        }
        public string Name { get; }
        public int Id { get; }
        public string GetName() { return Name; }
        public IpfcParamValue Value { get; set; }
        public bool IsRelationDriven { get { return Formula != null; } }
        public IpfcUnit Units { get { return null; } }
        public IpfcParamValue GetScaledValue() { return Value; }
        public void SetScaledValue(IpfcParamValue _value, object _Units) { Value = _value; }
        public double DimValue
        {
            get { return ((ParamValue)Value).Number; }
            set { Value = new ParamValue(value); }
        }
        public EpfcDimensionType DimType { get { return EpfcDimensionType.EpfcDIM_LINEAR; } }
        internal string Line
        {
            get
            {
                string v = Formula != null ? "=" + Formula : ((ParamValue)Value).Text;
                return Kind == "dim" ? "dim " + FeatType + " " + FeatId + " " + Name + " = " + v : "param " + Name + " = " + v;
            }
        }
    }

    class Feature : IpfcFeature, IpfcModelItem, IpfcComponentFeat
    {
        internal readonly List<Item> Dims = new List<Item>();
        internal Feature(string type, int id, IpfcModelDescriptor descr = null) { FeatTypeName = type; Id = id; ModelDescr = descr; }
        public string FeatTypeName { get; }
        public int Id { get; }
        public string GetName() { return FeatTypeName; }
        public IpfcModelDescriptor ModelDescr { get; }
        public IpfcModelItems ListSubItems(EpfcModelItemType Type) { return new Items(Type == EpfcModelItemType.EpfcITEM_DIMENSION ? Dims.Cast<IpfcModelItem>().ToList() : new List<IpfcModelItem>()); }
    }

    class Items : IpfcModelItems, IpfcFeatures
    {
        readonly IList _list;
        internal Items(IList list) { _list = list; }
        public int Count { get { return _list.Count; } }
        IpfcModelItem IpfcModelItems.this[int lIndex] { get { return (IpfcModelItem)_list[lIndex]; } }
        IpfcFeature IpfcFeatures.this[int Index] { get { return (IpfcFeature)_list[Index]; } }
        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
    }

    class Model : IpfcModel, IpfcAssembly, IpfcModelItemOwner, IpfcParameterOwner, IpfcMassProperty
    {
        readonly string _dir;
        readonly List<Item> _items = new List<Item>();
        readonly List<Feature> _features = new List<Feature>();
        readonly Dictionary<string, string> _mass = new Dictionary<string, string>();
        readonly List<string> _other = new List<string>();

        internal Model(string dir, string path)
        {
            _dir = dir;
            FullName = Path.GetFileNameWithoutExtension(path);
            FileName = Path.GetFileName(path);
            Type = EpfcModelType.EpfcMDL_PART;
            int id = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                string left = (eq < 0 ? line : line.Substring(0, eq)).Trim(), right = eq < 0 ? "" : line.Substring(eq + 1).Trim();
                string[] w = left.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                if (w[0] == "type") Type = w[1] == "assembly" ? EpfcModelType.EpfcMDL_ASSEMBLY : EpfcModelType.EpfcMDL_PART;
                else if (w[0] == "param") _items.Add(new Item("param", w[1], ++id, right));
                else if (w[0] == "dim")
                {
                    int featId = int.Parse(w[2], CultureInfo.InvariantCulture);
                    Feature f = _features.FirstOrDefault(x => x.Id == featId);
                    if (f == null) _features.Add(f = new Feature(w[1], featId));
                    var d = new Item("dim", w[3], ++id, right, w[1], featId);
                    f.Dims.Add(d);
                    _items.Add(d);
                }
                else if (w[0] == "component") _features.Add(new Feature("COMPONENT", ++id, new Descriptor(w[1])));
                else if (eq > 0) _mass[left] = right;
                _other.Add(raw);
            }
            Regenerate(null);
        }

        public string FullName { get; }
        public string FileName { get; }
        public EpfcModelType Type { get; }

        public IpfcParameter GetParam(string _Name) { return _items.FirstOrDefault(i => i.Kind == "param" && i.Name == _Name); }
        public CpfcParameters ListParams()
        {
            var p = new CpfcParameters();
            p.Items.AddRange(_items.Where(i => i.Kind == "param"));
            return p;
        }
        public IpfcModelItem GetItemByName(int Type, string Name)
        {
            return Type == (int)EpfcModelItemType.EpfcITEM_DIMENSION ? _items.FirstOrDefault(i => i.Kind == "dim" && i.Name == Name) : null;
        }
        public IpfcFeatures ListFeaturesByType(bool VisibleOnly, EpfcFeatureType Type)
        {
            return new Items(_features.Where(f => Type == EpfcFeatureType.EpfcFeatureType_nil || (f.ModelDescr != null) == (Type == EpfcFeatureType.EpfcFEATTYPE_COMPONENT)).ToList());
        }

        double Number(string name)
        {
            Item i = _items.FirstOrDefault(x => x.Name == name);
            if (i == null) throw new InvalidOperationException("Unknown name " + name + " in " + FullName);
            return ((ParamValue)i.Value).Number;
        }

        double Mp(string key) { string f; return _mass.TryGetValue(key, out f) ? StandIn.Formula.Eval(f, Number) : 0; }

        /// <summary>Recomputes the formula parameters and dimensions, in file order.</summary>
        public void Regenerate(object Instrs)
        {
            foreach (Item i in _items.Where(x => x.Formula != null))
                i.Value = new ParamValue(StandIn.Formula.Eval(i.Formula, Number));
        }

        public IpfcMassProperty GetMassProperty(object CoordSysName) { return this; }
        public double Volume { get { return Mp("volume"); } }
        public double Density { get { return Mp("density"); } }
        public double Mass { get { return Density * Volume; } }
        public double SurfaceArea { get { return Mp("area"); } }
        public CpfcVector3D GravityCenter { get { return new CpfcVector3D(); } }
        public CpfcInertia CoordSysInertiaTensor { get { return new CpfcInertia(); } }
        public CpfcInertia CenterGravityInertiaTensor { get { return new CpfcInertia(); } }
        public CpfcVector3D PrincipalMoments { get { return new CpfcVector3D(); } }

        string Content()
        {
            return string.Join(Environment.NewLine, _other.Select(raw =>
            {
                string[] w = raw.Trim().Split(new[] { ' ', '=' }, StringSplitOptions.RemoveEmptyEntries);
                Item i = w.Length > 1 && (w[0] == "param" || w[0] == "dim") ? _items.FirstOrDefault(x => x.Name == (w[0] == "dim" ? w[3] : w[1])) : null;
                return i == null ? raw : i.Line;
            })) + Environment.NewLine;
        }

        /// <summary>Writes the model with its current values as "&lt;name&gt;.prt.1" in the session's directory.</summary>
        public void Copy(string NewName, object Descr) { File.WriteAllText(Path.Combine(_dir, NewName + (Type == EpfcModelType.EpfcMDL_ASSEMBLY ? ".asm.1" : ".prt.1")), Content()); }

        public void Export(string FileName, IpfcExportInstructions ExportData)
        {
            var e = (Export)ExportData;
            string file = (FileName ?? e.File) + e.Ext;
            File.WriteAllText(Path.Combine(_dir, file), "stand-in " + e.Format + " export of " + FullName + Environment.NewLine + Content());
        }
    }
}
