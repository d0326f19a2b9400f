using System.IO;
using Tests;
using Xunit;

/// <summary>The KOMPAS-3D module run in a project folder of its own, with the KOMPAS API stand-in beside it.</summary>
public class WelraLioTests
{
    static string Project()
    {
        string dir = Run.TempDir();
        foreach (string f in new[] { "WelraLio.exe", "WelraLio.exe.config", "KompasAPI.dll", "libkernel32shim.so" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        File.WriteAllLines(Path.Combine(dir, "plate.m3d"), new[] {
            "L = 100 // length", "W = 50", "H = 10", "V = L*W*H",
            "mass: volume = L*W*H; area = 2*(L*W+L*H+W*H); density = 7.85e-6; Xc = L/2" });
        return dir;
    }

    static string Read(string dir, string file) { return File.ReadAllText(Path.Combine(dir, file)).Trim('\uFEFF', '\r', '\n'); }

    [Fact]
    public void SetupListsVariablesAndMassProperties()
    {
        string dir = Project();
        Run.Exe(Path.Combine(dir, "WelraLio.exe"), "/PRJ=plate.m3d", dir);
        Assert.Equal("0", Read(dir, "status.dat"));
        string template = Read(dir, "in_out.dat");
        Assert.Contains("desc=\"length\" value=\"100\" in_outform=\"P|\\plate\\L|100|\"", template);
        Assert.Contains("formula=\"L*W*H\" desc=\"\" value=\"50000\"", template);
        Assert.Contains("in_outform=\"MP|\\plate\\Xc|50|\"", template);
    }

    [Fact]
    public void CalcAppliesInputsRebuildsAndExports()
    {
        string dir = Project();
        File.WriteAllText(Path.Combine(dir, "in.dat"), "FILE|plate.m3d\r\nSAVE_PROJECT|0\r\nIGES|1|plate.igs\r\n" +
            "P|\\plate\\L|120|\r\nP|\\plate\\H|20|\r\nOUT|P|\\plate\\V|0|\r\nOUT|MP|\\plate\\mass|0|\r\nOUT|MP|\\plate\\Xc|0|\r\n");
        Run.Exe(Path.Combine(dir, "WelraLio.exe"), "", dir);
        Assert.Equal("0", Read(dir, "status.dat"));
        Assert.Equal(new[] { "P|\\plate\\V|120000|", "MP|\\plate\\mass|0.942|", "MP|\\plate\\Xc|60|" },
                     File.ReadAllLines(Path.Combine(dir, "out.dat")));
        Assert.Contains("L = 120", Read(dir, "plate.igs"));
    }

    [Fact]
    public void MissingProjectEndsWithStatusAndMessage()
    {
        string dir = Project();
        Run.Exe(Path.Combine(dir, "WelraLio.exe"), "/INSTL=" + Path.Combine(dir, "missing.m3d"), dir);
        Assert.Equal("1", Read(dir, "status.dat"));
        Assert.Contains("missing.m3d", Read(dir, "log.dat"));
    }
}
