using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmProjInfo;
using nmProjSettings;
using Tests;
using Xunit;

public class nmProjSettingsTests
{
    static nmProjSettingsTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
        // The class registration of the network helper's stand-in (043) is made by its module
        // initializer, which Mono runs only once a type of that module is touched.
        System.Runtime.CompilerServices.RuntimeHelpers.RunModuleConstructor(typeof(COMNtwrkHlprLibLib.MathParserClass).Module.ModuleHandle);
    }

    /// <summary>A project with one model (input file "in" with W and H, output file "out" with Mass).</summary>
    static nmProjInfoCls MakeProject(string dir)
    {
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        nmProjInfoCls p = new nmProjInfoCls();
        nmProjInfoCls.ActiveProject = p;
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        nmDataFileInfo fin = m.InFiles.AddNew();
        fin.ID = p.IdNew(); fin.Name = "in"; fin.LocalPath = "in.txt"; fin.FileTempate = "W = 1\r\nH = 2";
        foreach (string name in new[] { "W", "H" })
        {
            nmFileParamInfo x = fin.Params.AddNew();
            x.ID = p.IdNew(); x.Name = name; x.Type = nmFileParamType.In;
        }
        nmDataFileInfo fout = m.OutFiles.AddNew();
        fout.ID = p.IdNew(); fout.Name = "out"; fout.LocalPath = "out.txt"; fout.FileTempate = "Mass = 0";
        nmFileParamInfo mass = fout.Params.AddNew();
        mass.ID = p.IdNew(); mass.Name = "Mass"; mass.Type = nmFileParamType.Out;
        p.SynchronizeModels();
        return p;
    }

    static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
    {
        foreach (TreeNode n in nodes)
        {
            yield return n;
            foreach (TreeNode c in All(n.Nodes)) yield return c;
        }
    }

    // The control makes its network client (nmAsyncRecordRequest) when it is made; the 043 stand-in serves
    // it. Under Mono the control then stops in nmPropertySettings.FindGridViewEdit: Mono's PropertyGrid
    // holds its PropertyGridView inside a border control, not among its own controls, so the view is null.
    [Fact(Skip = "Mono's PropertyGrid: nmPropertySettings.FindGridViewEdit finds no PropertyGridView")]
    public void SettingsControlShowsTheModelsFilesAndParameters()
    {
        string dir = Run.TempDir();
        nmProjInfoCls p = MakeProject(dir);
        Form form = new Form { Width = 1000, Height = 700 };
        nmProjSettingsCtl ctl = new nmProjSettingsCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        string[] texts = null;
        form.Shown += (s, e) =>
        {
            try
            {
                ctl.ProjInfoUpdate(ref p);
                Application.DoEvents();
                TreeView tree = (TreeView)ctl.Controls.Find("trvMain", true).First();
                tree.ExpandAll();
                Application.DoEvents();
                texts = All(tree.Nodes).Select(n => n.Text).ToArray();
                string display = Environment.GetEnvironmentVariable("DISPLAY");
                if (!string.IsNullOrEmpty(display))
                    using (Process shot = Process.Start("import", "-window root \"" + Path.Combine(dir, "settings.png") + "\""))
                        shot.WaitForExit(20000);
            }
            finally { form.Close(); }
        };
        Application.Run(form);

        Assert.Contains("Beam", texts);
        Assert.Contains("in", texts);
        Assert.Contains("out", texts);
        Assert.Contains("W", texts);
        Assert.Contains("Mass", texts);
    }
}
