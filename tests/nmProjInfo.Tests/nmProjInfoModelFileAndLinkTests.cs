using System.Linq;
using System.Runtime.CompilerServices;
using nmProjInfo;
using Tests;
using Xunit;

public class nmProjInfoModelFileAndLinkTests
{
    static nmProjInfoModelFileAndLinkTests()
    {
        // Registers the MUI library resolver of nmProjInfoTests before any project type loads.
        RuntimeHelpers.RunClassConstructor(typeof(nmProjInfoTests).TypeHandle);
    }

    [Fact]
    public void XmlOutputFileOfAPlainModelIsReadByXPath()
    {
        nmProjInfoCls p = nmProjInfoTests.MakeProject(Run.TempDir(), "beam.exe", "in.txt", "out.xml");
        nmModelInfo m = p.Models[0];
        nmDataFileInfo fout = m.OutFiles[0];
        fout.FileFormat = nmDataFileFormat.dftStandartXML;
        fout.Params[0].Separator = "/result/Mass";

        nmParamValueCln values = p.ParamsFromFileText(m, fout, "<result><Mass>12</Mass></result>");

        Assert.Equal(12.0, values.Item(fout.Params[0].ID).Val.dbl);
    }

    [Fact]
    public void TransferCheckSeesACycleThroughALaterInputFile()
    {
        nmProjInfoCls p = nmProjInfoTests.MakeProject(Run.TempDir(), "beam.exe", "in.txt", "out.txt");
        nmModelInfo beam = p.Models[0];
        nmModelInfo source = p.Models.AddNew();
        source.ID = p.IdNew(); source.Name = "Source"; source.LocalPath = "source.exe";
        nmDataFileInfo sourceOut = source.OutFiles.AddNew();
        sourceOut.ID = p.IdNew(); sourceOut.Name = "data"; sourceOut.LocalPath = "data.txt";
        // The plate takes a file from the source first, then the beam's output file.
        nmModelInfo plate = p.Models.AddNew();
        plate.ID = p.IdNew(); plate.Name = "Plate"; plate.LocalPath = "plate.exe";
        foreach (nmDataFileInfo from in new[] { sourceOut, beam.OutFiles[0] })
        {
            nmDataFileInfo fin = plate.InFiles.AddNew();
            fin.ID = p.IdNew(); fin.Name = from.Name; fin.LocalPath = from.LocalPath; fin.nmdfiTransferFile = from;
        }

        // The beam cannot take a transfer from the plate, which already depends on the beam.
        Assert.False(nmProjInfoHelper.CheckTransfer(p, beam, plate));
        Assert.True(nmProjInfoHelper.CheckTransfer(p, source, beam));
    }

    [Fact]
    public void LoopModelsAreCollectedWhenTwoLoopBackTargetsTakeTheLoopOutput()
    {
        nmProjInfoCls p = nmProjInfoTests.MakeProject(Run.TempDir(), "beam.exe", "in.txt", "out.txt");
        nmModelInfo loop = p.Models.AddNew();
        loop.ID = p.IdNew(); loop.Name = "Loop"; loop.ModelTypeGuid = nmModelTypeGuides.Loop;
        nmDataFileInfo loopParams = loop.InFiles.AddNew();
        loopParams.ID = p.IdNew(); loopParams.Name = "params";
        nmDataFileInfo loopOut = loop.OutFiles.AddNew();
        loopOut.ID = p.IdNew(); loopOut.Name = "state"; loopOut.LocalPath = "state.txt";
        // Two models each take the loop's output file and send a file back into the loop.
        foreach (string name in new[] { "A", "B" })
        {
            nmModelInfo m = p.Models.AddNew();
            m.ID = p.IdNew(); m.Name = name; m.LocalPath = name + ".exe";
            nmDataFileInfo fin = m.InFiles.AddNew();
            fin.ID = p.IdNew(); fin.Name = "state"; fin.LocalPath = "state.txt"; fin.nmdfiTransferFile = loopOut;
            nmDataFileInfo back = loop.InFiles.AddNew();
            back.ID = p.IdNew(); back.Name = name;
            loop.LoopBackTransferFiles.Add(back.ID, fin.ID);
        }

        // The two models that send back are the loop's members.
        Assert.Equal(new[] { p.Models[2].ID, p.Models[3].ID }, p.CollectLoopModels(loop).Keys.OrderBy(id => id));
    }

    [Fact]
    public void ReferencePointMissingFromTheTemplateTextGivesNoLine()
    {
        TemplateLinesCash cash = nmRichEditHelper.GetLinesCash("a = 1\nSTEP\nb = 2\n");
        Assert.Equal(1, nmRichEditHelper.GetLineIndexFromRefPoint(cash, new nmRefPoint { Name = "STEP" }));
        Assert.Equal(-1, nmRichEditHelper.GetLineIndexFromRefPoint(cash, new nmRefPoint { Name = "TIME" }));
    }
}
