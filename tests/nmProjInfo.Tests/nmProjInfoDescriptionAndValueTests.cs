using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Linq;
using nmProjInfo;
using Tests;
using Xunit;

public class nmProjInfoDescriptionAndValueTests
{
    // The MUI library is found as nmProjInfoTests sets up.
    static nmProjInfoDescriptionAndValueTests() => RuntimeHelpers.RunClassConstructor(typeof(nmProjInfoTests).TypeHandle);

    [Fact]
    public void StudyPointsStepUpAndStopAtTheUpperBound()
    {
        PrmValueDef pvd = new PrmValueDef { oLowerBound = 0.0, oUpperBound = 1.8, oStep = 0.5, oPointsCount = 5 };
        Assert.Equal(new[] { 0.0, 0.5, 1.0, 1.5, 1.8 }, new[] { pvd.GetVal(0), pvd.GetVal(1), pvd.GetVal(2), pvd.GetVal(3), pvd.GetVal(4) });
    }

    [Fact]
    public void UserBreakCodeGivesItsOwnCaption()
    {
        Assert.Equal(nmMUI.nmMUISupport.csUserBreakErrCaption, nmCrashIncident.MakeAbnormalCaption(-14));
    }

    [Fact]
    public void DeploymentTypesLoadBackAsSaved()
    {
        nmModelDeploymentFilesInfo info = new nmModelDeploymentFilesInfo { ProjectFilesDeplType = nmProjectFilesDeploymentType.pfdtAllProjectFolder };
        info.DedploymentFiles.Add(new nmDeploymentFile { FileType = nmFileDeploymentType.fdtFolder });

        nmModelDeploymentFilesInfo back = new nmModelDeploymentFilesInfo().FromXml(XElement.Parse(info.ToXml().ToString()));
        Assert.Equal(nmProjectFilesDeploymentType.pfdtAllProjectFolder, back.ProjectFilesDeplType);
        Assert.Equal(nmFileDeploymentType.fdtFolder, back.DedploymentFiles[0].FileType);
    }

    [Fact]
    public void BlankLineInAlgorithmDescriptionKeepsLaterParameters()
    {
        var alg = new nmDynamicObject();
        alg.LoadPropertiesFromLORNETROOptDescString("algorithm_parameter#Pop#Population#int#-#20#size\r\n   \r\nalgorithm_parameter#Gen#Generations#int#-#50#count");
        Assert.Contains("Gen=50", alg.GetAlgProperties());

        var model = new nmCAPIPropertiesDescriptor();
        model.InitFromDesc("Mesh#Size#Size#int#-#4#cells\r\n   \r\nMesh#Steps#Steps#int#-#7#count");
        Assert.Contains("Steps=7", model.GetProperties("{0}={1}\n"));
    }

    [Fact]
    public void MalformedParameterLineInDescriptionKeepsLaterParameters()
    {
        var alg = new nmDynamicObject();
        alg.LoadPropertiesFromLORNETROOptDescString("algorithm_parameter#Pop#Population#int#-#many#size\r\nalgorithm_parameter#Gen#Generations#int#-#50#count");
        Assert.Contains("Gen=50", alg.GetAlgProperties());

        var model = new nmCAPIPropertiesDescriptor();
        model.InitFromDesc("Mesh#Size#Size#int#-#many#cells\r\nMesh#Steps#Steps#int#-#7#count");
        Assert.Contains("Steps=7", model.GetProperties("{0}={1}\n"));
    }

    [Fact]
    public void PlmBoundWithDecimalCommaReadsUnderACommaCulture()
    {
        CultureInfo saved = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(0.5, PlmParameter.ToDouble("0,5"));
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = saved;
        }
    }

    [Fact]
    public void FractionalDefaultValueOfADescriptionReadsUnderACommaCulture()
    {
        CultureInfo saved = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            DescData desc = DescData.Parse(Path.Combine(Run.TempDir(), "beam.desc"),
                "<project name='Beam' desc='beam' file='beam.prj'><inputs>" +
                "<parameter name='L' id='L' defaultvalue='1.5'/><parameter name='H' id='H' defaultvalue='2'/></inputs>" +
                "<profiles><profile name='Short' id='short' desc=''><include target_id='L'/><include target_id='H' value='0.25'/></profile></profiles></project>");

            Assert.Equal("L = " + nmShared.nmFormatHelper.GetFormatedValue(1.5, ""), desc.GetTreeNodes()[0].Text);
            Assert.True(desc.SetCurrentProfile("short"));
            Assert.Equal("H = " + nmShared.nmFormatHelper.GetFormatedValue(0.25, ""), desc.GetTreeNodes()[1].Text);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = saved;
        }
    }

    [Fact]
    public void DescriptionWithAFolderAndNoArgumentsLoadsAndGivesCommandLines()
    {
        string dir = Run.TempDir();
        DescData desc = DescData.Parse(Path.Combine(dir, "beam.desc"),
            "<project name='Beam' desc='beam' file='beam.prj' marker='%P%'><solver run_path='solver.exe'/>" +
            "<inputs><folder name='Geometry'/></inputs><installation/></project>");

        Assert.Equal("", desc.GetCMDLineArguments(null));
        Assert.Null(desc.GetInstallCMDLineArguments("beam.prj"));
    }
}
