// Stand-in for the Universal Mechanism solver bin\umsolver.exe (the host that 054_ZenbeVik runs); not
// the simulation package. Run as: umsolver "<project folder>" /c<config>.icf [/b]
// The .icf file in the project folder is this stand-in's own simulation set-up:
//   input = <parameter file>      (lines "name = value", as ZenbeVik writes them)
//   output = <result file>        (XML of <Output Name Functional Comment Value/>, as ZenbeVik reads it)
//   log = <log file>              (errors go here)
//   out <Name> <Functional> "<Comment>" = <formula of the parameters>
// "umsolver /install" records its install folder (the folder above bin) in the registry key where
// the module looks for the package.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;

namespace StandIn
{
    static class UmSolver
    {
        static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "/install")
            {
                string root = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(typeof(UmSolver).Assembly.Location)));
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                    .CreateSubKey(@"SOFTWARE\Universal Mechanism Software\UM\Version\");
                key.SetValue("ApplicationPath", root);
                Console.WriteLine("ApplicationPath = " + root);
                return 0;
            }

            string dir = args.Length > 0 ? args[0].Trim('"') : ".";
            string icf = args.Where(a => a.StartsWith("/c")).Select(a => a.Substring(2)).FirstOrDefault();
            string log = Path.Combine(dir, "um.log");
            try
            {
                if (icf == null) throw new Exception("No simulation configuration (/c<file>.icf) given.");
                var settings = new Dictionary<string, string>();
                var outs = new List<string[]>();
                foreach (string raw in File.ReadAllLines(Path.Combine(dir, icf)))
                {
                    string line = raw.Trim();
                    int eq = line.IndexOf('=');
                    if (line.Length == 0 || line.StartsWith("#") || eq < 0) continue;
                    string left = line.Substring(0, eq).Trim(), right = line.Substring(eq + 1).Trim();
                    if (left.StartsWith("out "))
                    {
                        int q = left.IndexOf('"');
                        string[] nf = left.Substring(4, (q < 0 ? left.Length : q) - 4).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        string comment = q < 0 ? "" : left.Substring(q).Trim('"', ' ');
                        outs.Add(new[] { nf[0], nf[1], comment, right });
                    }
                    else settings[left] = right;
                }
                if (settings.ContainsKey("log")) log = Path.Combine(dir, settings["log"]);

                var values = new Dictionary<string, double>();
                foreach (string raw in File.ReadAllLines(Path.Combine(dir, settings["input"])))
                {
                    string[] w = raw.Split('=');
                    double d;
                    if (w.Length == 2 && double.TryParse(w[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        values[w[0].Trim()] = d;
                }

                var root = new XElement("Outputs");
                foreach (string[] o in outs)
                {
                    double v = Formula.Eval(o[3], n =>
                    {
                        if (!values.ContainsKey(n)) throw new Exception("Unknown parameter " + n);
                        return values[n];
                    });
                    root.Add(new XElement("Output", new XAttribute("Name", o[0]), new XAttribute("Functional", o[1]),
                        new XAttribute("Comment", o[2]), new XAttribute("Value", v.ToString("R", CultureInfo.InvariantCulture))));
                }
                new XDocument(root).Save(Path.Combine(dir, settings["output"]));
                return 0;
            }
            catch (Exception e)
            {
                File.WriteAllText(log, e.Message);
                return 1;
            }
        }
    }
}
