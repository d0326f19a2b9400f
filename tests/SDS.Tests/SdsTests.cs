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
    public void ConvertsInputsSharingALaterTransferSourceWithOneObjective()
    {
        string dir = Run.TempDir(), sds = Path.Combine(dir, "transfer.sds");
        File.WriteAllText(sds, @"Task
  Model
    Name = ""M1""
    ExePath = ""m1.sh""
    InputFile
      Destination = ""in1.txt""
      Parameter
        Name = ""X1""
      End
      Parameter
        Name = ""A""
        TransferSourceName = ""G""
      End
      Parameter
        Name = ""B""
        TransferSourceName = ""G""
      End
    End
    OutputFile
      Destination = ""out1.txt""
      Parameter
        Name = ""F""
      End
    End
  End
  Model
    Name = ""M2""
    ExePath = ""m2.sh""
    InputFile
      Destination = ""in2.txt""
      Parameter
        Name = ""X2""
      End
    End
    OutputFile
      Destination = ""out2.txt""
      Parameter
        Name = ""G""
      End
    End
  End
  Independent
    Parameter = ""X1""
    LowerBound = 0
    UpperBound = 10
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
");
        nmProjInfoCls p = nmProjInfoCls.LoadFromBinaryFile(new welbeVia.lornetroSdsLoader().Convert(sds));
        Assert.Equal(1, p.Tasks.SelectedTask.ParetoPointNumber);
    }

    [Fact]
    public void ParserReadsValuesAndNamesBeforeComments()
    {
        string dir = Run.TempDir(), sds = Path.Combine(dir, "comments.sds");
        File.WriteAllText(sds, "Task\n  Limit = 5// seconds\n  Path = \"C:\\\\dir\\\\\"\n  Name = \"a\" // say \"hi\"\nEnd// task\nNext\nEnd\n");
        SDS.SdsData root = SDS.SdsLoader.Load(sds), task = root.GetItem("Task");
        Assert.Equal(("5", @"C:\dir\", "a", "say \"hi\""), (task.GetItemValueString("Limit"), task.GetItemValueString("Path"), task.GetItemValueString("Name"), task.GetItem("Name").Comment));
        Assert.NotNull(root.GetItem("Next"));   // "End// task" closes Task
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
