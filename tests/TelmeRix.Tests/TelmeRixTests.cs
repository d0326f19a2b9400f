using System.IO;
using Tests;
using Xunit;

public class TelmeRixTests
{
    // A FLOW-3D project folder with the module and the stand-in solver in it, after one solver run (flslnk.tmp).
    static string Project()
    {
        string dir = Run.TempDir();
        foreach (string f in new[] { "TelmeRix.exe", "TelmeRix.exe.config", "libkernel32shim.so", "flow3d.exe" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        File.WriteAllText(Path.Combine(dir, "prepin.abc"), " &xput\n    twfin=4.0,\n    delt=1.0,\n    dheight=5.0,\n /\n &props\n    height=2.0,\n /\n");
        File.WriteAllText(Path.Combine(dir, "flow3d.fml"), "p = 10 * height * t\n");
        File.WriteAllText(Path.Combine(dir, "flsinp.tmp"), " $flsinp\n    pvnam(1)='p',\n $end\n");
        Assert.Equal(0, Run.Exe("flow3d.exe", "solve prepin.abc", dir).Code);
        Assert.Equal(0, Run.Exe("flow3d.exe", "post flsinp.tmp flsgrf.abc", dir).Code);
        return dir;
    }

    static string Read(string dir, string name) => File.ReadAllText(Path.Combine(dir, name)).Trim('\uFEFF', '\r', '\n');

    [Fact]
    public void SetupListsPrepinAndOutputParameters()
    {
        string dir = Project();
        Run.Exe(Path.Combine(dir, "TelmeRix.exe"), "/PRJ=prepin.abc", dir);
        Assert.Equal("0", Read(dir, "status.dat"));
        Assert.Contains("<PREPIN>prepin.abc</PREPIN>", Read(dir, "in.dat"));
        Assert.Contains("Name =\"height\"   Block =\"props\" Type=\"double\" Oper=\"none\" File=\"\" Value=\"2.0\"", Read(dir, "in.dat"));
        Assert.Contains("Name =\"p\"   Block =\"Output\" Type=\"double\" Oper=\"avrg\" File=\"flsinp.tmp\"", Read(dir, "out.dat"));
    }

    [Fact]
    public void CalcRunsTheScriptsAndAggregatesTheOutputs()
    {
        string dir = Project();
        Run.Exe(Path.Combine(dir, "TelmeRix.exe"), "/PRJ=prepin.abc", dir);
        File.Copy(Path.Combine(dir, "out.dat"), Path.Combine(dir, "in_out.dat"));
        File.WriteAllText(Path.Combine(dir, "in.dat"), Read(dir, "in.dat").Replace("Value=\"2.0\"", "Value=\"3\""));
        Run.Exe(Path.Combine(dir, "TelmeRix.exe"), "", dir);
        Assert.Equal("0", Read(dir, "status.dat"));
        Assert.Contains("height=3,", Read(dir, "prepin.abc"));
        Assert.Contains("dheight=5.0,", Read(dir, "prepin.abc"));
        // p = 10 * 3 * t for t = 1..4, averaged
        Assert.Contains("Name =\"p\"   Block =\"Output\" Type=\"double\" Oper=\"avrg\" File=\"\" Value=\"75\"", Read(dir, "out.dat"));
    }

    [Fact]
    public void MissingProjectFileEndsWithStatus1()
    {
        string dir = Project();
        Run.Exe(Path.Combine(dir, "TelmeRix.exe"), "/PRJ=absent.abc", dir);
        Assert.Equal("1", Read(dir, "status.dat"));
        Assert.Contains("absent.abc", Read(dir, "log.dat"));
    }
}
