// Stand-in for the FLOW-3D solver and post-processor (the host that 050_TelmeRix's lornetroRunAll.cmd
// and lornetroRunPost.cmd run); not the CFD package. Runs in the project folder:
//   flow3d solve prepin.<ext>              reads the numeric "name=value," entries of the prepin file
//                                          and this stand-in's own flow3d.fml ("name = formula" lines
//                                          of t and the prepin names), steps t = delt, 2*delt, ... up to
//                                          twfin (default 1..10) and writes the table flsgrf.<ext>.
//   flow3d post flsinp.<x> flsgrf.<ext>    prints the variables that flsinp names (xvnam/pvnam) from
//                                          that table into flslnk.tmp: a title block whose line 6 says
//                                          "printing", the column header on line 8, then one row a step.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace StandIn
{
    static class Flow3D
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static int Main(string[] args)
        {
            try
            {
                if (args.Length == 2 && args[0] == "solve") { Solve(args[1]); return 0; }
                if (args.Length == 3 && args[0] == "post") { Post(args[1], args[2]); return 0; }
                Console.Error.WriteLine("usage: flow3d solve prepin.<ext> | flow3d post flsinp.<x> flsgrf.<ext>");
                return 2;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("flow3d: " + e.Message);
                return 1;
            }
        }

        static void Solve(string prepin)
        {
            var prm = new Dictionary<string, double>();
            foreach (Match m in Regex.Matches(File.ReadAllText(prepin), @"([A-Za-z_][A-Za-z_0-9]*)\s*=\s*([-+0-9.eE]+)\s*,"))
            {
                double d;
                if (double.TryParse(m.Groups[2].Value, NumberStyles.Float, Inv, out d)) prm[m.Groups[1].Value] = d;
            }
            var fml = new List<KeyValuePair<string, string>>();
            foreach (string line in File.ReadAllLines("flow3d.fml"))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) fml.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
            }
            double delt = prm.ContainsKey("delt") ? prm["delt"] : 1, twfin = prm.ContainsKey("twfin") ? prm["twfin"] : 10;
            var lines = new List<string> { "t " + string.Join(" ", fml.Select(f => f.Key)) };
            for (int i = 1; i * delt <= twfin + 1e-9; i++)
            {
                var v = new Dictionary<string, double>(prm) { ["t"] = i * delt };
                var row = new List<string> { (i * delt).ToString("R", Inv) };
                foreach (var f in fml)
                {
                    v[f.Key] = Formula.Eval(f.Value, n => { if (!v.ContainsKey(n)) throw new Exception("unknown name " + n); return v[n]; });
                    row.Add(v[f.Key].ToString("R", Inv));
                }
                lines.Add(string.Join(" ", row));
            }
            File.WriteAllLines("flsgrf" + Path.GetExtension(prepin), lines);
        }

        static void Post(string flsinp, string flsgrf)
        {
            var names = Regex.Matches(File.ReadAllText(flsinp), @"[xp]vnam(\(\d+\))?\s*=\s*'([^']*)'").Cast<Match>().Select(m => m.Groups[2].Value).ToList();
            string[] table = File.ReadAllLines(flsgrf);
            string[] head = table[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var cols = names.Select(n => Array.IndexOf(head, n)).ToList();
            if (cols.Contains(-1)) throw new Exception("variable not in " + flsgrf + ": " + names[cols.IndexOf(-1)]);
            var lines = new List<string> { " FLOW-3D stand-in post-processor", " input " + flsinp + ", results " + flsgrf, "", "", "",
                " printing " + names.Count + " variables", "", "  " + string.Join("  ", names) };
            foreach (string row in table.Skip(1))
            {
                string[] v = row.Split(' ');
                lines.Add("  " + string.Join("  ", cols.Select(c => v[c])));
            }
            File.WriteAllLines("flslnk.tmp", lines);
        }
    }
}
