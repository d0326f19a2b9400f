using System.IO;
using System.Linq;
using Tests;
using Xunit;

public class RenleZaTests
{
    /// <summary>A project folder with the module and the SolidWorks stand-in, and a stand-in part whose volume
    /// follows its global variable W.</summary>
    static string Project()
    {
        string dir = Run.TempDir();
        foreach (string f in new[] { "RenleZa.exe", "RenleZa.exe.config", "SolidWorks.Interop.sldworks.dll", "SolidWorks.Interop.swconst.dll", "NIKCommonApiLib.dll", "libkernel32shim.so" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        File.WriteAllText(Path.Combine(dir, "bracket.sldprt"),
            "dimension D1@Sketch1 = 20\ndimension D2@Boss = 10\nequation \"W\" = 4\nvolume = D1@Sketch1*D2@Boss*W\narea = 1\ndensity = 1\ncenter = 0; 0; 0\nmoments = 1; 1; 1; 0; 0; 0\n");
        return dir;
    }

    static string Line(string dir, string file, string start) { return File.ReadAllLines(Path.Combine(dir, file)).First(l => l.StartsWith(start)); }

    [Fact]
    public void SetupListsTheVariableAndCalcFollowsIt()
    {
        string dir = Project();
        Assert.Equal(0, Run.Exe(Path.Combine(dir, "RenleZa.exe"), "model=bracket.sldprt /nodt", dir).Code);
        Assert.Equal("0", File.ReadAllText(Path.Combine(dir, "status.dat")).Trim());
        Assert.StartsWith("W=4|", Line(dir, "in.dat", "W="));
        Assert.StartsWith("Volume=800|", Line(dir, "out.dat", "Volume="));

        string inDat = Path.Combine(dir, "in.dat");
        File.WriteAllText(inDat, File.ReadAllText(inDat).Replace("W=4|", "W=8|"));
        Assert.Equal(0, Run.Exe(Path.Combine(dir, "RenleZa.exe"), "", dir).Code);
        Assert.Equal("0", File.ReadAllText(Path.Combine(dir, "status.dat")).Trim());
        Assert.StartsWith("Volume=1600|", Line(dir, "out.dat", "Volume="));
    }

    [Fact]
    public void MissingModelEndsWithStatusOne()
    {
        string dir = Project();
        Run.Exe(Path.Combine(dir, "RenleZa.exe"), "model=nothere.sldprt", dir);
        Assert.Equal("1", File.ReadAllText(Path.Combine(dir, "status.dat")).Trim());
        Assert.Contains("Model file does not exist", File.ReadAllText(Path.Combine(dir, "log.dat")));
    }
}
