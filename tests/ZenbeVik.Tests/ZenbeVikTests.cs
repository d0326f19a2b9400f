using System.IO;
using Tests;
using Xunit;

public class ZenbeVikTests
{
    // The module in a folder of its own (exe, its Mono .config, the kernel32 stand-in), and a UM project.
    static string Module()
    {
        Assert.Equal(0, Run.Exe("umsolver.exe", "/install").Code);
        string dir = Run.TempDir();
        foreach (string f in new[] { "ZenbeVik.exe", "ZenbeVik.exe.config", "libkernel32shim.so" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        return dir;
    }

    static string Project()
    {
        string dir = Run.TempDir();
        File.WriteAllText(Path.Combine(dir, "model.xml"),
            "<project input=\"param.par\" output=\"results.xml\" file=\"model.icf\"><software logs=\"um.log\"/><solver arg=\" /cmodel.icf /b\"/></project>");
        File.WriteAllText(Path.Combine(dir, "model.icf"), "input = param.par\noutput = results.xml\nout x max \"Deflection\" = F / k\n");
        File.WriteAllText(Path.Combine(dir, "param.par"), "par\nk = 50\nF = 10\n");
        File.WriteAllText(Path.Combine(dir, "input.dat"), "cnst=(k#50#\"stiffness\");\n");
        Assert.Equal(0, Run.Exe("umsolver.exe", $"\"{dir}\" /cmodel.icf").Code);
        return dir;
    }

    static string Status(string dir) => File.ReadAllText(Path.Combine(dir, "status.dat")).Trim('\uFEFF', '\r', '\n');

    [Fact]
    public void InstallWritesDescWithParameters()
    {
        string dir = Project(), module = Module();
        Run.Exe(Path.Combine(module, "ZenbeVik.exe"), $"/INSTL=\"{Path.Combine(dir, "model.xml")}\"", module);
        Assert.Equal("0", Status(module));
        Assert.True(File.Exists(Path.Combine(dir, "ZenbeVik.exe")));
        string desc = File.ReadAllText(Path.Combine(dir, "model.desc"));
        Assert.Contains("name = \"k\" desc = \"stiffness\" id = \"k\" defaultvalue = \"50\"", desc);
        Assert.Contains("id = \"x_max\"", desc);
        Assert.Contains("lornetro_model.in", desc);
    }

    [Fact]
    public void SolveWritesOutputsThatFollowInputs()
    {
        string dir = Project(), module = Module();
        File.WriteAllText(Path.Combine(dir, "lornetro_model.in"), "k=40\nF=20\n");
        Run.Exe(Path.Combine(module, "ZenbeVik.exe"), $"/SOLVE={Path.Combine(dir, "model.xml")}", module);
        Assert.Equal("0", Status(module));
        Assert.Equal("x_max=0.5", File.ReadAllText(Path.Combine(dir, "lornetro_model.out")).Trim('\uFEFF', '\r', '\n'));
        Assert.Contains("k = 40", File.ReadAllText(Path.Combine(dir, "param.par")));
    }

    [Fact]
    public void MissingProjectEndsWithStatus1()
    {
        string dir = Module();
        Run.Exe(Path.Combine(dir, "ZenbeVik.exe"), "/SOLVE=absent.xml", dir);
        Assert.Equal("1", Status(dir));
        Assert.Contains("absent.xml", File.ReadAllText(Path.Combine(dir, "logIntModule.dat")));
    }
}
