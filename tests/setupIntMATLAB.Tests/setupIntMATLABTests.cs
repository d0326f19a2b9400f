using System;
using System.IO;
using Tests;
using Xunit;

public class setupIntMATLABTests
{
    // Mono keeps HKLM under MONO_REGISTRY_PATH: one lower-case folder a key, its values in values.xml.
    static void SetValue(string reg, string key, string name, string value)
    {
        string dir = Path.Combine(reg, "LocalMachine", key.ToLowerInvariant().Replace('\\', '/'));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "values.xml"), $"<values>\n<value name=\"{name}\" type=\"string\">{value}</value>\n</values>\n");
    }

    // Runs a copy of the program in its own folder (beside a module file) against its own registry.
    static string Setup(string reg, string args)
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", reg);
        string app = Run.TempDir(), exe = Path.Combine(app, "setupIntMATLAB.exe");
        File.Copy(Path.Combine(Run.BinDir, "setupIntMATLAB.exe"), exe);
        File.WriteAllText(Path.Combine(app, "IOSOintMATLAB.exe"), "module");
        int code = Run.Exe(exe, args, app).Code;
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
        Assert.Equal(0, code);
        return app;
    }

    static string Read(string dir, string file) => File.ReadAllText(Path.Combine(dir, file)).Trim('\uFEFF', '\r', '\n');

    [Fact]
    public void WritesScriptForHighestMatlabAndInstallsIntoProject()
    {
        string reg = Run.TempDir(), ml = Run.TempDir(), prj = Run.TempDir();
        Directory.CreateDirectory(Path.Combine(ml, "R2019", "bin", "win64"));
        Directory.CreateDirectory(Path.Combine(ml, "R2018", "bin", "win64"));
        SetValue(reg, @"SOFTWARE\MathWorks\MATLAB\9.5", "MATLABROOT", Path.Combine(ml, "R2018"));
        SetValue(reg, @"SOFTWARE\MathWorks\MATLAB\9.6", "MATLABROOT", Path.Combine(ml, "R2019"));
        SetValue(reg, @"SOFTWARE\MathWorks\MATLAB\10.0", "OTHER", ml);

        string app = Setup(reg, $"/INSTL={prj}");
        Assert.Equal("SET path=%path%;" + Path.Combine(ml, "R2019") + @"\bin\win64;" + "\n\rIOSOintMATLAB.exe %*", File.ReadAllText(Path.Combine(app, "IOSOintMATLAB.cmd")));
        Assert.True(File.Exists(Path.Combine(prj, "IOSOintMATLAB.exe")));
        Assert.True(File.Exists(Path.Combine(prj, "IOSOintMATLAB.cmd")));
        Assert.False(File.Exists(Path.Combine(prj, "setupIntMATLAB.exe")));
        Assert.Equal("0", Read(app, "status.dat"));
        Assert.Equal("empty", Read(app, "logIntModule.dat"));
    }

    [Fact]
    public void MissingMatlabOrInstallPathGivesStatusOne()
    {
        string app = Setup(Run.TempDir(), "");
        Assert.Equal("1", Read(app, "status.dat"));
        Assert.Equal("MATLAB registry key not found!", Read(app, "logIntModule.dat"));

        string reg = Run.TempDir(), ml = Run.TempDir();
        Directory.CreateDirectory(Path.Combine(ml, "bin", "win32"));
        SetValue(reg, @"SOFTWARE\MathWorks\MATLAB\9.6", "MATLABROOT", ml);
        app = Setup(reg, "-instl=/no/such/project");
        Assert.Contains(@"\bin\win32;", File.ReadAllText(Path.Combine(app, "IOSOintMATLAB.cmd")));
        Assert.Equal("1", Read(app, "status.dat"));
        Assert.Equal("Install path /no/such/project not found!", Read(app, "logIntModule.dat"));
    }
}
