using System.IO;
using nmProjInfo;
using Tests;
using Xunit;

public class SdsTests
{
    static SdsTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        System.AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new System.Reflection.AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? System.Reflection.Assembly.LoadFrom(path) : null;
        };
    }

    const string Sds = @"// Demo task with one model and two input parameters
Task
  Name = ""Demo""
  TimeLimit = 3600
  Model
    Name = ""Model1""
    ExePath = ""model.sh""
    InputFile
      Name = ""in""
      Destination = ""in.txt""
      Parameter
        Name = ""X1""
        Type = ""Double""
        InitialValue = 1.5
      End
      Parameter
        Name = ""X2""
        Type = ""Double""
        InitialValue = 2.5
      End
    End
    OutputFile
      Name = ""out""
      Destination = ""out.txt""
      Parameter
        Name = ""F""
        Type = ""Double""
      End
    End
  End
  Independent
    Parameter = ""X1""
    LowerBound = 0
    UpperBound = 10
  End
  Independent
    Parameter = ""X2""
    LowerBound = -5
    UpperBound = 5
  End
  Constraint
    Parameter = ""F""
    UpperBound = 100
  End
  Objective
    Parameter = ""F""
    Direction = ""Minimize""
  End
End
";

    [Fact]
    public void ConvertsSdsToProjectThatLoadsBack()
    {
        string dir = Run.TempDir(), sds = Path.Combine(dir, "demo.sds");
        File.WriteAllText(sds, Sds);
        string opm = new welbeVia.lornetroSdsLoader().Convert(sds);
        nmProjInfoCls p = nmProjInfoCls.LoadFromBinaryFile(opm);
        Assert.Equal("Model1", p.Models[0].Name);
        nmTaskInfo t = p.Tasks.SelectedTask;
        Assert.Equal(2, t.InParams.Count);
        Assert.Equal("X2", p.IdToFileParamName(t.InParams.Item(1).RefID));
        Assert.Equal(-5, t.InParams.Item(1).LimitBottom);
        Assert.Equal(5, t.InParams.Item(1).LimitTop);
        Assert.Equal(nmOutTaskParamType.Minimized, t.OutParams.Item(0).Type);
    }

    [Fact]
    public void ParserRejectsMalformedLines()
    {
        string dir = Run.TempDir(), sds = Path.Combine(dir, "bad.sds");
        File.WriteAllText(sds, "Task\n  Name = \"a\\qb\"\nEnd\n");   // \q is no escape
        Assert.Contains("Unknown escape subsequent", Assert.ThrowsAny<System.Exception>(() => SDS.SdsLoader.Load(sds)).Message);
        File.WriteAllText(sds, "Task\n  Name = 1 / 2\nEnd\n");        // a single '/' outside quotes
        Assert.Contains("using of single symbol '/' is incorrect", Assert.ThrowsAny<System.Exception>(() => SDS.SdsLoader.Load(sds)).Message);
    }
}
