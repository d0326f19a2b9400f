using System;
using System.IO;
using System.Reflection;
using Tests;
using Xunit;

public class ACT_HelperTests
{
    // Mono reads no machine-level environment variables, so no Workbench is ever found here.
    [Fact]
    public void TestModeExitsOneWhenWorkbenchIsNotFound()
    {
        Assert.Equal(1, Run.Exe("ACT_Helper.exe", "/TEST /VER=180").Code);
    }

    [Fact]
    public void InstallWithoutExtensionIsRefused()
    {
        var r = Run.Exe("ACT_Helper.exe", "/INSTALL /VER=180");
        Assert.Equal(0, r.Code);
        Assert.Contains("Incorrect command-line arguments.", r.Output);
    }

    // The helper's folder may not be writable (for example, installed for all users).
    [Fact]
    public void InstallScriptThatCannotBeWrittenStartsNoWorkbench()
    {
        MethodInfo prepare = Type.GetType("ACT_Helper.Program, ACT_Helper").GetMethod("PrepareWBScript", BindingFlags.NonPublic | BindingFlags.Static);
        string script = Path.Combine(Run.TempDir(), "missing", "installWbex.py");
        Assert.Equal("", prepare.Invoke(null, new object[] { "installWbex.py", "IOSO", script }));
    }
}
