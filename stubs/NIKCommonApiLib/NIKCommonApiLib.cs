// Stand-in for the SolidWorks Flow Simulation API (NIKCommonApiLib), a host add-in that is not rebuilt: the
// members that RenleZa calls. The flow project is kept in the stand-in SolidWorks model file, one item a line:
//   boundary <name> <condition> <Parameter>=<value> ...   e.g. boundary Inlet1 InletMassFlow MassFlowRate=0.5 Temperature=293.2
//   goal <name> = <formula>                               a surface goal, a formula of <boundary>.<Parameter> names
// Solve2 computes the goals from the boundary conditions' current values; LoadResults hands them back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;

namespace NIKCommonApiLib
{
    public enum nikFeaturesTypes_e { nikBoundaryCondition = 1, nikSurfaceGoal = 2, nikVolumeGoal = 3 }

    public enum nikParametersTypes_e
    {
        nikBoundaryConditionType = 1, nikMassFlowRate, nikTemperature, nikAngularVelocity, nikStaticPressure,
        nikEnvironmentPressure, nikTotalPressure, nikVolumeFlowRate, nikVelocity, nikVelocityAlongXdirection,
        nikVelocityAlongYdirection, nikVelocityAlongZdirection, nikMachNumber, nikMachNumberAlongXdirection,
        nikMachNumberAlongYdirection, nikMachNumberAlongZdirection
    }

    public enum nikBoundaryConditionTypes_e
    {
        nikBoundaryConditionType_InletMassFlow = 1, nikBoundaryConditionType_StaticPressure, nikBoundaryConditionType_EnvironmentPressure,
        nikBoundaryConditionType_TotalPressure, nikBoundaryConditionType_InletVolumetricFlow, nikBoundaryConditionType_InletVelocity,
        nikBoundaryConditionType_InletMach, nikBoundaryConditionType_OutletMassFlow, nikBoundaryConditionType_OutletVolumetricFlow,
        nikBoundaryConditionType_OutletVelocity, nikBoundaryConditionType_OutletMach
    }

    [Guid("B6A3B81B-D40F-42DD-9FD6-6BC7646C5171")]
    public class BaseApiObject
    {
        bool _loaded;

        public bool LoadProductAPI2(string ProductName, string Version) { _loaded = ProductName == "Flow Simulation"; return _loaded; }

        public InteractiveApplication Attach2RunningObject2(int ProcessId)
        {
            SldWorks app = _loaded ? SldWorks.Running.FirstOrDefault(a => a.GetProcessID() == ProcessId) : null;
            return app == null ? null : new InteractiveApplication(app);
        }

        public void UnloadProductAPI() { _loaded = false; }
    }

    public class InteractiveApplication
    {
        readonly SldWorks _app;
        internal InteractiveApplication(SldWorks app) { _app = app; }
        public ModelDoc ActiveDocument { get { return _app.ActiveDoc == null ? null : new ModelDoc(_app.ActiveDoc.GetPathName()); } }
    }

    public class ModelDoc
    {
        readonly string _path;
        internal ModelDoc(string path) { _path = path; }
        public ModelConfiguration ActiveConfiguration { get { return new ModelConfiguration(_path); } }
        public bool Rebuild(bool a, bool b, bool c, bool d, bool e) { return true; }
    }

    public class ModelConfiguration
    {
        /// <summary>One flow project a model file for the life of the process, so values set stay until the solve.</summary>
        static readonly Dictionary<string, FDAProject> Projects = new Dictionary<string, FDAProject>();
        readonly string _path;
        internal ModelConfiguration(string path) { _path = path; }

        public FDAProject GetFluidDynamicAnalysisProject()
        {
            FDAProject p;
            if (!Projects.TryGetValue(_path, out p)) { p = FDAProject.Load(_path); Projects[_path] = p; }
            return p;
        }
    }

    public class FDAProject
    {
        internal readonly List<feature> Features = new List<feature>();
        internal readonly List<FDAGoalCalculationResults> Results = new List<FDAGoalCalculationResults>();

        internal static FDAProject Load(string path)
        {
            FDAProject p = new FDAProject();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("boundary "))
                {
                    string[] f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    ParametrizedFeature bc = new ParametrizedFeature { Type = nikFeaturesTypes_e.nikBoundaryCondition, Name = f[1] };
                    bc.Parameters.Add(new Parameter { Type = nikParametersTypes_e.nikBoundaryConditionType,
                        value = (int)Enum.Parse(typeof(nikBoundaryConditionTypes_e), "nikBoundaryConditionType_" + f[2]) });
                    foreach (string kv in f.Skip(3))
                    {
                        string[] pv = kv.Split('=');
                        bc.Parameters.Add(new Parameter { Type = (nikParametersTypes_e)Enum.Parse(typeof(nikParametersTypes_e), "nik" + pv[0]),
                            value = double.Parse(pv[1], CultureInfo.InvariantCulture) });
                    }
                    p.Features.Add(bc);
                }
                else if (line.StartsWith("goal "))
                {
                    int eq = line.IndexOf('=');
                    p.Features.Add(new Goal { Type = nikFeaturesTypes_e.nikSurfaceGoal, Name = line.Substring(5, eq - 5).Trim(), Formula = line.Substring(eq + 1).Trim() });
                }
            }
            if (p.Features.Count == 0) return null;
            p.Solve2(false, true, true, false);
            return p;
        }

        public EnumFeatures EnumFeatures() { return new EnumFeatures(Features); }

        /// <summary>Computes every goal from the boundary conditions' values, named "boundary.Parameter".</summary>
        public bool Solve2(bool a, bool b, bool c, bool d)
        {
            Dictionary<string, double> names = new Dictionary<string, double>();
            foreach (ParametrizedFeature bc in Features.OfType<ParametrizedFeature>())
                foreach (Parameter prm in bc.Parameters.Skip(1))
                    names[bc.Name + "." + prm.Type.ToString().Substring(3)] = prm.value;
            try
            {
                Results.Clear();
                foreach (Goal g in Features.OfType<Goal>())
                    Results.Add(new FDAGoalCalculationResults(g.Name, StandIn.Formula.Eval(g.Formula, n => names[n])));
                return true;
            }
            catch (Exception) { return false; }
        }

        public FDAResultHandler LoadResults(bool Interactive) { return new FDAResultHandler(Results); }
    }

    public class feature
    {
        public nikFeaturesTypes_e Type { get; internal set; }
        public string Name { get; internal set; }
    }

    public class ParametrizedFeature : feature
    {
        internal readonly List<Parameter> Parameters = new List<Parameter>();
        public EnumParameters EnumParameters() { return new EnumParameters(Parameters); }
    }

    class Goal : feature
    {
        internal string Formula;
    }

    public class Parameter
    {
        public nikParametersTypes_e Type { get; internal set; }
        public double value { get; internal set; }
        public void GetLongValue(out int Value) { Value = (int)value; }
        public void SetValue(double Value) { value = Value; }
    }

    public class EnumFeatures
    {
        readonly List<feature> _items; int _next;
        internal EnumFeatures(List<feature> items) { _items = items; }
        public void Reset() { _next = 0; }
        public feature Next() { return _next < _items.Count ? _items[_next++] : null; }
    }

    public class EnumParameters
    {
        readonly List<Parameter> _items; int _next;
        internal EnumParameters(List<Parameter> items) { _items = items; }
        public void Reset() { _next = 0; }
        public Parameter Next() { return _next < _items.Count ? _items[_next++] : null; }
    }

    public class FDAResultHandler
    {
        readonly List<FDAGoalCalculationResults> _results;
        internal FDAResultHandler(List<FDAGoalCalculationResults> results) { _results = results; }
        public EnumFDAGoalsCalculationResults GetGoalsCalculationResults() { return new EnumFDAGoalsCalculationResults(_results.ToList()); }
    }

    public class EnumFDAGoalsCalculationResults
    {
        readonly List<FDAGoalCalculationResults> _items; int _next;
        internal EnumFDAGoalsCalculationResults(List<FDAGoalCalculationResults> items) { _items = items; }
        public void Reset() { _next = 0; }
        public FDAGoalCalculationResults Next() { return _next < _items.Count ? _items[_next++] : null; }
    }

    public class FDAGoalCalculationResults
    {
        readonly string _name; readonly double _value;
        internal FDAGoalCalculationResults(string name, double value) { _name = name; _value = value; }
        public string GetGoalName() { return _name; }
        public bool IsServiceGoal() { return false; }
        public double GetLastCalculatedValue() { return _value; }
    }
}
