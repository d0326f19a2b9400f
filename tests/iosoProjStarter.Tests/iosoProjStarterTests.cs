using System.IO;
using Tests;
using Xunit;

public class iosoProjStarterTests
{
    const string Model = "Task\n  Model\n    Name = \"M\"\n    ExePath = \"m.sh\"\n    InputFile\n      Name = \"in\"\n{0}      Parameter\n        Name = \"X1\"\n      End\n      Parameter\n        Name = \"X2\"\n      End\n    End\n    OutputFile\n      Name = \"out\"\n      Destination = \"out.txt\"\n      Parameter\n        Name = \"F\"\n      End\n    End\n  End\n  Independent\n    Parameter = \"X1\"\n    LowerBound = 0\n    UpperBound = 1\n  End\n  Constraint\n    Parameter = \"F\"\n    UpperBound = 9\n  End\n  Objective\n    Parameter = \"F\"\n    Direction = \"Maximize\"\n  End\nEnd\n";

    [Fact]
    public void ConvertsSdsToOpmAndReportsAMistakenOne()
    {
        string dir = Run.TempDir(), good = Path.Combine(dir, "good.sds"), bad = Path.Combine(dir, "bad.sds");
        File.WriteAllText(good, string.Format(Model, "      Destination = \"in.txt\"\n"));
        File.WriteAllText(bad, string.Format(Model, ""));   // the input file has no Destination

        var r = Run.Exe("iosoProjStarter.exe", $"\"{good}\" /LNG:English", dir);   // a language switch after the file leaves the file to convert
        Assert.Contains("File was converted successfully.", r.Output);
        Assert.True(File.Exists(Path.Combine(dir, "good.opm")));

        r = Run.Exe("iosoProjStarter.exe", $"/LNG:English \"{bad}\"", dir);
        Assert.Contains("Loading or conversion FAILED: Local path is not found for the file (model \"M\"", r.Output);
        Assert.False(File.Exists(Path.Combine(dir, "bad.opm")));
    }
}
