using System;
using System.IO;
using System.Reflection;
using nmProjInfo;
using Tests;
using Xunit;

public class iosoTests
{
    static iosoTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    // The main program opens a project given on the command line; /EXPORT: runs it hidden as a one-shot
    // server that writes the project's task file (and the project beside it as XML) and exits.
    [Fact]
    public void ExportRunOpensTheProjectAndWritesItsTaskFile()
    {
        string dir = Run.TempDir(), opm = Path.Combine(dir, "beam.opm"), task = Path.Combine(dir, "beam.iosotask");
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        var p = new nmProjInfoCls();
        p.Name = "Beam project"; // as File > New names every project (the XML export wants a name)
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        p.SaveToBinaryFile(opm, false);

        // Paths relative to the project's folder: on Linux an absolute path begins with '/', which the
        // command line reads as a key.
        var r = Run.Exe("ioso.exe", "/LNG:English /EXPORT:beam.iosotask beam.opm", dir);
        Assert.True(File.Exists(task), r.Output);
        Assert.Contains("Beam", File.ReadAllText(Path.ChangeExtension(task, ".pxml")));
    }
}
