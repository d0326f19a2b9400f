using System.IO;
using Tests;
using Xunit;

public class ValbeVoTests
{
    // Runs a copy of the program in its own folder, where it writes logIntModule.dat and status.dat.
    static (string Dir, string Output) Install(string desc, string args = null)
    {
        string dir = Run.TempDir(), exe = Path.Combine(dir, "ValbeVo.exe");
        File.Copy(Path.Combine(Run.BinDir, "ValbeVo.exe"), exe);
        if (desc != null) File.WriteAllText(Path.Combine(dir, "m.desc"), desc);
        var r = Run.Exe(exe, args ?? $"/instl=\"{Path.Combine(dir, "m.desc")}\"", dir);
        Assert.Equal(0, r.Code);
        return (dir, r.Output);
    }

    static string Status(string dir) => File.ReadAllText(Path.Combine(dir, "status.dat")).Trim('\uFEFF', '\r', '\n');
    static string Log(string dir) => File.ReadAllText(Path.Combine(dir, "logIntModule.dat")).Trim('\uFEFF', '\r', '\n');

    [Fact]
    public void WritesStartScriptThatForwardsTheArguments()
    {
        var (dir, _) = Install("<project file=\"model.prj\" marker=\"%PRJ%\"><solver run_path=\"/opt/solver/run\" arg=\"-b %PRJ%\"/></project>");
        Assert.Equal("/opt/solver/run %*", File.ReadAllText(Path.Combine(dir, "model_strt.cmd")));
        Assert.Equal("0", Status(dir));
        Assert.Equal("No error", Log(dir));
    }

    [Fact]
    public void WithoutArgTheSolverMarkerIsReplacedInRunPath()
    {
        var (dir, _) = Install("<project file=\"a.seq\" marker=\"%PRJ%\"><solver run_path=\"run $P %PRJ%\" project_marker=\"$P\"/></project>");
        Assert.Equal("run a.seq %PRJ%", File.ReadAllText(Path.Combine(dir, "a_strt.cmd")));
        Assert.Equal("0", Status(dir));

        // With no marker on the root or the solver, run_path goes out as it is.
        (dir, _) = Install("<project file=\"a.seq\"><solver run_path=\"run a.seq\"/></project>");
        Assert.Equal("run a.seq", File.ReadAllText(Path.Combine(dir, "a_strt.cmd")));
        Assert.Equal("0", Status(dir));
    }

    [Fact]
    public void MissingDescOrBadFormatGivesStatusOne()
    {
        var (dir, _) = Install(null);
        Assert.Equal("1", Status(dir));
        Assert.Equal("Error: desc not found", Log(dir));

        (dir, _) = Install("<model file=\"a.seq\"/>");
        Assert.Equal("1", Status(dir));
        Assert.Equal("Error: Desc file format error", Log(dir));
    }
}
