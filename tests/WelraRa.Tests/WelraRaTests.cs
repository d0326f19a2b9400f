using System.IO;
using pfcls;
using Tests;
using WelraRa;
using Xunit;

public class WelraRaTests
{
    // Under Mono the module's own start of Creo (COM activation by class id, machine environment
    // variables) cannot run: the session is opened on the stand-in as RunCreoParametric and
    // LoadCreoProject would, and the module's enumerator and evaluator do the rest.
    class Creo : nmCreoHelper
    {
        public static string Open()
        {
            string dir = Run.TempDir();
            File.WriteAllText(Path.Combine(dir, "box.prt"),
                "type part\nparam L = 2.0\nparam W = 1.0\nparam V = =L*W*H\ndim PROTRUSION 7 H = 0.5\nvolume = L * W * H\ndensity = 1000\n");
            _asyncConnection = new CCpfcAsyncConnection().Start("parametric.exe", ".");
            _session = _asyncConnection.Session;
            _session.ChangeDirectory(dir);
            _model = _session.OpenFile(new CCpfcModelDescriptor().CreateFromFileName("box.prt")).Model;
            return dir;
        }

        public static void OpenAssembly(string dir)
        {
            File.WriteAllText(Path.Combine(dir, "a.prt"), "type part\nparam L = 1.0\n");
            File.WriteAllText(Path.Combine(dir, "b.prt"), "type part\nparam L = 2.0\n");
            File.WriteAllText(Path.Combine(dir, "unit.asm"), "type assembly\ncomponent a.prt\ncomponent b.prt\n");
            _model = _session.OpenFile(new CCpfcModelDescriptor().CreateFromFileName("unit.asm")).Model;
        }
    }

    [Fact]
    public void SetupListsParametersDimensionsAndMassProperties()
    {
        string dir = Creo.Open();
        string xml = nmCreoEnumerator.enumContent("parametric.exe", Path.Combine(dir, "box.prt"), false);
        Assert.Contains("P|\\box\\L|2|", xml);
        Assert.Contains("D|\\box\\PROTRUSION id 7\\H|0.5|", xml);
        Assert.Contains("MP|\\box\\mass|1000|", xml);
        Assert.False(nmCreoHelper.IsInitialized());
    }

    [Fact]
    public void CalcAppliesInputsRegeneratesAndWritesOutputs()
    {
        string dir = Creo.Open();
        File.WriteAllText(Path.Combine(dir, "in.dat"),
            "FILE|box.prt\nP|\\box\\L|4|\nD|\\box\\PROTRUSION id 7\\H|2|\nOUT|P|\\box\\V|0|\nOUT|MP|\\box\\mass|0|\nIGES|1\n");
        var evaluator = new nmCreoEvaluator();
        Assert.True(evaluator.LoadAndParseInputFile(Path.Combine(dir, "in.dat")));
        Assert.True(evaluator.SetupInputParams2Creo());
        Assert.True(evaluator.Regenerate());
        Assert.True(evaluator.GetOutParamsFromCreoAndSave2OutputFile(Path.Combine(dir, "out.dat")));
        Assert.Equal(new[] { "P|\\box\\V|8|", "MP|\\box\\mass|8000|" }, File.ReadAllLines(Path.Combine(dir, "out.dat")));
        Assert.True(File.Exists(Path.Combine(dir, "box.igs")));
        nmCreoHelper.ReleaseCreo();
    }

    [Fact]
    public void InputOfAnAssemblyGoesToThePartThatItsPathNames()
    {
        string dir = Creo.Open();
        Creo.OpenAssembly(dir);
        File.WriteAllText(Path.Combine(dir, "in.dat"), "FILE|unit.asm\nP|\\unit\\b\\L|5|\nOUT|P|\\unit\\a\\L|0|\nOUT|P|\\unit\\b\\L|0|\n");
        var evaluator = new nmCreoEvaluator();
        Assert.True(evaluator.LoadAndParseInputFile(Path.Combine(dir, "in.dat")));
        Assert.True(evaluator.SetupInputParams2Creo());
        Assert.True(evaluator.GetOutParamsFromCreoAndSave2OutputFile(Path.Combine(dir, "out.dat")));
        Assert.Equal(new[] { "P|\\unit\\a\\L|1|", "P|\\unit\\b\\L|5|" }, File.ReadAllLines(Path.Combine(dir, "out.dat")));
        nmCreoHelper.ReleaseCreo();
    }

    [Fact]
    public void WithoutCreoInstalledEndsWithItsMessage()
    {
        string dir = Run.TempDir();
        foreach (string f in new[] { "WelraRa.exe", "WelraRa.exe.config", "libkernel32shim.so", "pfcls.dll" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        Run.Exe(Path.Combine(dir, "WelraRa.exe"), "/PRJ=box.prt", dir);
        Assert.Equal("1000", File.ReadAllText(Path.Combine(dir, "status.dat")).Trim('\uFEFF', '\r', '\n'));
        Assert.Contains("Creo Parametric", File.ReadAllText(Path.Combine(dir, "log.dat")));
    }
}
