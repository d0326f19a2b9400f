using System;
using System.IO;
using Tests;
using Xunit;

/// <summary>The NX module run in a project folder of its own, with the NX Open stand-in of bin/NX as the NX installation.</summary>
public class IOSOintNXTests
{
    static string Project()
    {
        string dir = Run.TempDir();
        foreach (string f in new[] { "IOSOintNX.exe", "IOSOintNX.exe.config", "TaltaRen.dll", "libkernel32shim.so" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        File.WriteAllLines(Path.Combine(dir, "bracket.prt"), new[] {
            "feature EXTRUDE(1)", "L = 100", "W = 40 // width", "feature", "H = 10", "Vol = L*W*H",
            "body BODY(1): volume = L*W*H; area = 2*(L*W+L*H+W*H); density = 7.85e-6" });
        Environment.SetEnvironmentVariable("UGII_BASE_DIR", Path.Combine(Run.BinDir, "NX"));
        Environment.SetEnvironmentVariable("UGII_MANAGED_DLL_PATH", Path.Combine(Run.BinDir, "NX", "NXBIN", "managed"));
        return dir;
    }

    static string Read(string dir, string file) { return File.ReadAllText(Path.Combine(dir, file)).Trim('\uFEFF', '\r', '\n'); }

    [Fact]
    public void SetupListsExpressionsDimensionsAndMass()
    {
        string dir = Project();
        Run.Exe(Path.Combine(dir, "IOSOintNX.exe"), "/PRJ=bracket.prt", dir);
        Assert.Equal("0", Read(dir, "status.dat"));
        string template = Read(dir, "in_out.dat");
        Assert.Contains("in_outform=\"D|\\bracket.prt\\EXTRUDE(1)\\W|40|\"", template);
        Assert.Contains("formula=\"L*W*H\" desc=\"\" value=\"40000\" in_outform=\"P|\\bracket.prt\\Vol|40000|\"", template);
        Assert.DoesNotContain("P|\\bracket.prt\\W|", template);
        Assert.Contains("in_outform=\"MP|\\bracket.prt\\mass|0.314|\"", template);
    }

    [Fact]
    public void CalcAppliesInputsRebuildsAndExports()
    {
        string dir = Project();
        File.WriteAllText(Path.Combine(dir, "in.dat"), "FILE|bracket.prt\r\nSAVE_PROJECT|1\r\nIGES|1|b.igs\r\nPARASOLID|1|b.x_t\r\nSTLbinary|0|\r\n" +
            "D|\\bracket.prt\\EXTRUDE(1)\\L|150|\r\nP|\\bracket.prt\\H|12|\r\nMP|\\bracket.prt\\mass|0|\r\n" +
            "OUT|P|\\bracket.prt\\Vol|0|\r\nOUT|MP|\\bracket.prt\\mass|0|\r\nOUT|D|\\bracket.prt\\EXTRUDE(1)\\L|0|\r\n");
        Run.Exe(Path.Combine(dir, "IOSOintNX.exe"), "", dir);
        Assert.Equal("0", Read(dir, "status.dat"));
        Assert.Equal(new[] { "P|\\bracket.prt\\Vol|72000|", "MP|\\bracket.prt\\mass|0.5652|", "D|\\bracket.prt\\EXTRUDE(1)\\L|150|" },
                     File.ReadAllLines(Path.Combine(dir, "out.dat")));
        Assert.False(File.Exists(Path.Combine(dir, "in.dat")));
        Assert.Contains("L = 150", Read(dir, "bracket.prt"));
        Assert.Contains("volume = 72000", Read(dir, "b.x_t"));
        Assert.Contains("volume = 72000", Read(dir, "b.igs"));
    }

    [Fact]
    public void MissingProjectEndsWithStatusAndMessage()
    {
        string dir = Project();
        Run.Exe(Path.Combine(dir, "IOSOintNX.exe"), "/INSTL=" + Path.Combine(dir, "missing.prt"), dir);
        Assert.Equal("1", Read(dir, "status.dat"));
        Assert.Contains("missing.prt", Read(dir, "log.dat"));

        File.WriteAllText(Path.Combine(dir, "in.dat"), "FILE|missing.prt\nP|\\missing.prt\\H|1|\nOUT|P|\\missing.prt\\H|0|\n");
        Run.Exe(Path.Combine(dir, "IOSOintNX.exe"), "", dir);
        Assert.Equal("20", Read(dir, "status.dat"));
        Assert.Contains("missing.prt", Read(dir, "log.dat"));
    }
}
