using System.IO;
using nmProjInfo;
using Tests;
using Xunit;

public class iosoTests
{
    // The main program opens a project given on the command line; /EXPORT: runs it hidden as a one-shot
    // server that writes the project's task file (and the project beside it as XML) and exits.
    [Fact]
    public void ExportRunOpensTheProjectAndWritesItsTaskFile()
    {
        string dir = Run.TempDir(), opm = Path.Combine(dir, "beam.opm"), task = Path.Combine(dir, "beam.iosotask");
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        var p = new nmProjInfoCls();
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        p.SaveToBinaryFile(opm, false);

        var r = Run.Exe("ioso.exe", $"/LNG:English /EXPORT:\"{task}\" \"{opm}\"", dir);
        Assert.True(File.Exists(task), r.Output);
        Assert.Contains("Beam", File.ReadAllText(Path.ChangeExtension(task, ".pxml")));
    }
}
