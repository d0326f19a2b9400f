// Stand-in for ANSYS Workbench's launcher RunWB2.exe (a host program that is not rebuilt).
// It runs the journal script named by -R<script> (Python, through IronPython) with the few commands the
// modules' scripts call: Open, Update, Save, Parameters, Extensions. A stand-in project file holds one
// parameter a line, "Name|DisplayText|Usage|Expression": an Input's expression is its value, an Output's is a
// Python formula of the parameter names, recomputed by Update(). "-f <project>" lists the project's parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;

namespace RunWB2
{
    public class Parameter
    {
        public string Name { get; set; }
        public string DisplayText { get; set; }
        public string Usage { get; set; }
        public string Expression { get; set; }
        public object Value { get; set; }
    }

    public class ParameterSet
    {
        internal List<Parameter> List = new List<Parameter>();
        public Parameter[] GetAllParameters() { return List.ToArray(); }
        public Parameter GetParameter(string Name)
        {
            Parameter p = List.FirstOrDefault(x => x.Name == Name);
            if (p == null) throw new ArgumentException("Parameter not found: " + Name);
            return p;
        }
    }

    /// <summary>Installed extensions are kept one a line in extensions.lst beside this program.</summary>
    public class ExtensionManager
    {
        static string ListFile { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "extensions.lst"); } }
        static List<string> Load() { return File.Exists(ListFile) ? File.ReadAllLines(ListFile).Where(l => l != "").ToList() : new List<string>(); }
        public void InstallExtension(string IdOrPath)
        {
            List<string> l = Load();
            if (!l.Contains(IdOrPath)) l.Add(IdOrPath);
            File.WriteAllLines(ListFile, l);
            Console.WriteLine("Extension installed: " + IdOrPath);
        }
        public void UninstallExtension(string IdOrPath)
        {
            List<string> l = Load();
            if (!l.Remove(IdOrPath)) throw new ArgumentException("Extension is not installed: " + IdOrPath);
            File.WriteAllLines(ListFile, l);
            Console.WriteLine("Extension removed: " + IdOrPath);
        }
        public string[] GetInstalledExtensions() { return Load().ToArray(); }
    }

    public class Workbench
    {
        readonly ScriptEngine _engine;
        string _projectFile;
        public ParameterSet Parameters = new ParameterSet();
        public ExtensionManager Extensions = new ExtensionManager();

        public Workbench(ScriptEngine engine) { _engine = engine; }

        public void Open(string FilePath)
        {
            if (!File.Exists(FilePath)) throw new FileNotFoundException("Project file not found: " + FilePath);
            _projectFile = FilePath;
            Parameters.List.Clear();
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] f = line.Split('|');
                if (line.StartsWith("#") || f.Length < 4) continue;
                Parameters.List.Add(new Parameter { Name = f[0].Trim(), DisplayText = f[1].Trim(), Usage = f[2].Trim(), Expression = f[3].Trim() });
            }
            Update();
        }

        /// <summary>Evaluates the inputs, then each output's formula in file order.</summary>
        public void Update()
        {
            ScriptScope scope = _engine.CreateScope();
            foreach (Parameter p in Parameters.List)
            {
                p.Value = _engine.Execute(p.Expression, scope);
                scope.SetVariable(p.Name, p.Value);
            }
        }

        public void Save(bool Overwrite = true)
        {
            File.WriteAllLines(_projectFile, Parameters.List.Select(p => p.Name + "|" + p.DisplayText + "|" + p.Usage + "|" + p.Expression));
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            string script = null, project = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-R")) script = args[i].Length > 2 ? args[i].Substring(2) : args[++i];
                else if (args[i] == "-f" && i + 1 < args.Length) project = args[++i];
            }

            ScriptEngine engine = Python.CreateEngine();
            Workbench wb = new Workbench(engine);
            try
            {
                if (project != null)
                {
                    wb.Open(project);
                    foreach (Parameter p in wb.Parameters.List) Console.WriteLine(p.Name + " " + p.DisplayText + " (" + p.Usage + ") = " + p.Value);
                    return 0;
                }
                if (script == null) { Console.WriteLine("Usage: RunWB2 -B -R<script> | -f <project>"); return 1; }

                ScriptScope scope = engine.CreateScope();
                scope.SetVariable("_wb", wb);
                engine.Execute("Open = _wb.Open\nUpdate = _wb.Update\nSave = _wb.Save\nParameters = _wb.Parameters\nExtensions = _wb.Extensions\n", scope);
                engine.Execute(File.ReadAllText(script), scope);
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("Script error: " + engine.GetService<ExceptionOperations>().FormatException(e));
                return 1;
            }
        }
    }
}
