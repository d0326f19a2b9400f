using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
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

    // The main program opens a project given on the command line (a relative path: an argument that
    // begins with "/" is a key); /EXPORT: runs it hidden and writes the project beside the task file
    // as XML. Under Mono the program does not end after the export (its window's close asks to close
    // the project, which the hidden message box refuses), so it is stopped here once the file is there.
    [Fact]
    public void ExportRunOpensTheProjectGivenOnTheCommandLine()
    {
        string dir = Run.TempDir(), opm = Path.Combine(dir, "beam.opm"), task = Path.Combine(dir, "beam.iosotask");
        string pxml = Path.ChangeExtension(task, ".pxml");
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        var p = new nmProjInfoCls { Name = "Plate" };
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        p.SaveToBinaryFile(opm, false);

        var psi = new ProcessStartInfo("mono", $"\"{Path.Combine(Run.BinDir, "ioso.exe")}\" /LNG:English /EXPORT:\"{task}\" beam.opm")
        { UseShellExecute = false, WorkingDirectory = dir };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (var proc = Process.Start(psi))
        {
            for (int i = 0; i < 240 && !proc.HasExited && !File.Exists(pxml); i++)
                Thread.Sleep(500);
            Thread.Sleep(1000);
            if (!proc.HasExited)
                proc.Kill();
        }
        Assert.Contains("<model id=\"1\" name=\"Beam\"", File.ReadAllText(pxml));
    }

    // /EXPORT: to a folder that does not exist: the project cannot be written, and the hidden run reports why (with
    // /L in the program's log beside it) before it exits, instead of ending as an export that succeeded.
    [Fact]
    public void ExportRunToAMissingFolderReportsTheFailure()
    {
        string dir = Run.TempDir(), task = Path.Combine(dir, "none", "beam.iosotask");
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        var p = new nmProjInfoCls { Name = "Plate" };
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        p.SaveToBinaryFile(Path.Combine(dir, "beam.opm"), false);

        var r = Run.Exe("ioso.exe", $"/LNG:English /L /EXPORT:\"{task}\" beam.opm", dir);
        Assert.False(File.Exists(Path.ChangeExtension(task, ".pxml")));
        string log = File.ReadAllText(Path.Combine(Run.BinDir, "IOSO_Log_App.txt"));
        Assert.Contains(Path.Combine(dir, "none", "beam.pxml"), log);
    }
}
