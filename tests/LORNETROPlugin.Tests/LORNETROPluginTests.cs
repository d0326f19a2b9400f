using System.IO;
using Tests;
using Xunit;

public class LORNETROPluginTests
{
    // A stand-in T-FLEX document: three constants (ids #1..#3), a formula (#4) and a FEM study result (#5).
    static string Document()
    {
        string path = Path.Combine(Run.TempDir(), "beam.grb");
        File.WriteAllText(path, "var L = 2 ; length\nvar F = 1000 ; load\nvar W = 0.0001\nvar M = F * L ; moment\nstudy FEM Static: S = M / W\n");
        return path;
    }

    static string Host(params string[] requests) =>
        Run.Exe("TFlexHost.exe", "LORNETROPlugin.dll " + string.Join(" ", System.Array.ConvertAll(requests, s => "\"" + s.Replace("\"", "\\\"") + "\""))).Output;

    [Fact]
    public void GetDocDataListsInputsOutputsAndStudies()
    {
        string doc = Document();
        string output = Host("CheckStatus", "", "GetDocData", "{\"Document_Path\":\"" + doc + "\"}");
        Assert.Contains("CheckStatus: OK \"active\"", output);
        Assert.Contains(@"<parameter name = \""L\"" desc = \""length\"" id = \""#1\"" defaultvalue = \""2\"" />", output);
        Assert.Contains(@"<parameter name = \""M\"" desc = \""moment\"" id = \""#4\"" defaultvalue = \""2000\"" />", output);
        Assert.Contains("\"CaeStudies\":[\"not used\",\"FEM: Static\"]", output);
    }

    [Fact]
    public void RebuildSetsInputsSolvesTheStudyAndSaves()
    {
        string doc = Document();
        string output = Host("RebuildCADAndSolveStudies",
            "{\"Document_Path\":\"" + doc + "\",\"Inputs\":{\"#1\":3},\"StudyName\":\"FEM: Static\",\"Options\":{\"prj_save\":true,\"stl\":true}}");
        Assert.Contains("RebuildCADAndSolveStudies: OK \"#4=3000\\n#5=30000000\\n\"", output);
        Assert.Contains("var L = 3 ; length", File.ReadAllText(doc));
        Assert.True(File.Exists(Path.ChangeExtension(doc, ".stl")));
    }

    [Fact]
    public void MissingDocumentAnswersError()
    {
        string output = Host("GetDocData", "{\"Document_Path\":\"/nonexistent/beam.grb\"}");
        Assert.Contains("GetDocData: Error \"Не получилось открыть документ  /nonexistent/beam.grb\"", output);
    }
}
