using System.IO;
using Tests;
using Xunit;

public class ZennoBexTests
{
    /// <summary>A project folder with the module installed in it, properties.ini naming the RunWB2 stand-in,
    /// and a stand-in Workbench project.</summary>
    public static string Project()
    {
        string dir = Run.TempDir();
        foreach (string f in new[] { "ZennoBex.exe", "ZennoBex.exe.config", "WelvoFen.exe", "WelvoFen.exe.config", "libkernel32shim.so" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        File.WriteAllText(Path.Combine(dir, "properties.ini"), "wb1|" + Path.Combine(Run.BinDir, "RunWB2.exe"));
        File.WriteAllText(Path.Combine(dir, "beam.wbpj"), "P1|Length|Input|10\nP2|Width|Input|4\nP3|Area|Output|P1*P2\n");
        return dir;
    }

    public static void WriteInput(string dir, string p1)
    {
        File.WriteAllLines(Path.Combine(dir, "in.dat"), new[] { Path.Combine(dir, "beam.wbpj"), "P1;P2", Path.Combine(Run.BinDir, "RunWB2.exe"), "P1 = " + p1, "P2 = 4" });
    }

    public static string Read(string dir, string file) { return File.ReadAllText(Path.Combine(dir, file)).Trim('\uFEFF', '\r', '\n'); }

    static int RunModule(string dir, string args) { return Run.Exe(Path.Combine(dir, "ZennoBex.exe"), args, dir).Code; }

    [Fact]
    public void SetupListsParametersIntoTemplates()
    {
        string dir = Project();
        Assert.Equal(0, RunModule(dir, "/PRJ=beam.wbpj"));
        Assert.Equal("0", Read(dir, "status.dat"));
        string[] inDat = File.ReadAllLines(Path.Combine(dir, "in.dat"));
        Assert.Equal(new[] { "P1;P2", "P1 = 10", "P2 = 4" }, new[] { inDat[1], inDat[3], inDat[4] });
        Assert.Equal("P3 = 40", Read(dir, "out.dat"));
    }

    [Fact]
    public void CalcWritesOutputsOfTheGivenInputs()
    {
        string dir = Project();
        WriteInput(dir, "2.5");
        Assert.Equal(0, RunModule(dir, ""));
        Assert.Equal("0", Read(dir, "status.dat"));
        Assert.Equal("P3 = 10.0", Read(dir, "out.dat"));
    }

    [Fact]
    public void MissingProjectEndsWithStatusOneAndMessage()
    {
        string dir = Project();
        RunModule(dir, "/PRJ=nothere.wbpj");
        Assert.Equal("1", Read(dir, "status.dat"));
        Assert.Contains("nothere.wbpj", Read(dir, "logIntModule.dat"));
    }
}
