using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using nmProjInfo;
using Tests;
using Xunit;

public class nmProjInfoTests
{
    static nmProjInfoTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    /// <summary>A project with one model (an input and an output file) and a task, as the program builds it.</summary>
    public static nmProjInfoCls MakeProject(string dir, string modelPath, string inPath, string outPath)
    {
        // The host loads the default settings first (missing files: built-in defaults).
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        nmProjInfoCls p = new nmProjInfoCls();
        nmProjInfoCls.ActiveProject = p;
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = modelPath;
        nmDataFileInfo fin = m.InFiles.AddNew();
        fin.ID = p.IdNew(); fin.Name = "in"; fin.LocalPath = inPath; fin.FileTempate = "W = 1\r\nH = 2";
        foreach (string name in new[] { "W", "H" })
        {
            nmFileParamInfo x = fin.Params.AddNew();
            x.ID = p.IdNew(); x.Name = name; x.Type = nmFileParamType.In;
        }
        nmDataFileInfo fout = m.OutFiles.AddNew();
        fout.ID = p.IdNew(); fout.Name = "out"; fout.LocalPath = outPath; fout.FileTempate = "Mass = 0";
        nmFileParamInfo mass = fout.Params.AddNew();
        mass.ID = p.IdNew(); mass.Name = "Mass"; mass.Type = nmFileParamType.Out;
        nmTaskInfo t = p.Tasks.AddNew();
        t.ID = p.IdNew(); t.Name = "Lightest";
        p.Tasks.Selected = 0;
        p.SynchronizeModels();
        t.InParams.Item(1).LimitBottom = 0.5; t.InParams.Item(1).LimitTop = 4;
        t.OutParams.Item(0).Type = nmOutTaskParamType.Minimized;
        return p;
    }

    [Fact]
    public void SavedProjectLoadsBackWithModelsFilesParamsAndTask()
    {
        string dir = Run.TempDir(), path = Path.Combine(dir, "beam.opm");
        MakeProject(dir, "beam.exe", "in.txt", "out.txt").SaveToBinaryFile(path, false);

        nmProjInfoCls q = nmProjInfoCls.LoadFromBinaryFile(path);
        nmModelInfo m = q.Models[0];
        Assert.Equal("beam.exe", m.LocalPath);
        Assert.Equal("W = 1\r\nH = 2", m.InFiles[0].FileTempate);
        Assert.Equal("H", m.InFiles[0].Params[1].Name);
        Assert.Equal("Mass", m.OutFiles[0].Params[0].Name);
        nmTaskInfo t = q.Tasks.SelectedTask;
        Assert.Equal("Lightest", t.Name);
        Assert.Equal(m.InFiles[0].Params[1].ID, t.InParams.Item(1).RefID);
        Assert.Equal(4, t.InParams.Item(1).LimitTop);
        Assert.Equal(nmOutTaskParamType.Minimized, t.OutParams.Item(0).Type);
    }
    [Fact]
    public void ProjectAndParetoFilesLoadOnlyTheTypesTheProgramWrites()
    {
        string dir = Run.TempDir();
        // A study's bound holds any object: a number loads back, a type that the program never writes is refused.
        foreach (object bound in new object[] { 0.5, new SortedSet<string> { "W" }, new System.Data.DataSet() })
        {
            string path = Path.Combine(dir, bound.GetType().Name + ".opm");
            nmProjInfoCls p = MakeProject(dir, "beam.exe", "in.txt", "out.txt");
            p.AddNewParametricStudy("Sweep", null, new List<PrmValueDef[]> { new[] { new PrmValueDef { sName = "W", oLowerBound = bound } } });
            p.SaveToBinaryFile(path, false);
            if (bound is double)
                Assert.Equal(0.5, nmProjInfoCls.LoadFromBinaryFile(path).GetParametricStudy("Sweep", false).pvdValsDefList[0][0].oLowerBound);
            else
                Assert.Contains("Unexpected type", Assert.ThrowsAny<Exception>(() => nmProjInfoCls.LoadFromBinaryFile(path)).Message);
        }

        nmTaskInfo t = MakeProject(dir, "beam.exe", "in.txt", "out.txt").Tasks[0];
        iosoParetoList pareto = new iosoParetoList(t) { new iosoParetoStorage { Added = new List<int> { 3, 5 } } };
        using (MemoryStream ms = new MemoryStream())
        {
            iosoParetoList.Save(pareto, ms);
            ms.Position = 0;
            Assert.Equal(new[] { 3, 5 }, iosoParetoList.Load(ms, t)[0].Data);
        }
    }

    /// <summary>The beam project with a second model whose input takes the beam's Mass or Volume by transfer.</summary>
    static nmProjInfoCls MakeLinkedProject(string dir, bool fromVolume)
    {
        nmProjInfoCls p = MakeProject(dir, "beam.exe", "in.txt", "out.txt");
        nmDataFileInfo beamOut = p.Models[0].OutFiles[0];
        nmFileParamInfo volume = beamOut.Params.AddNew();
        volume.ID = p.IdNew(); volume.Name = "Volume"; volume.Type = nmFileParamType.Out;
        nmModelInfo plate = p.Models.AddNew();
        plate.ID = p.IdNew(); plate.Name = "Plate"; plate.LocalPath = "plate.exe";
        nmDataFileInfo fin = plate.InFiles.AddNew();
        fin.ID = p.IdNew(); fin.Name = "load"; fin.LocalPath = "load.txt"; fin.FileTempate = "M = 0";
        nmFileParamInfo load = fin.Params.AddNew();
        load.ID = p.IdNew(); load.Name = "M"; load.Type = nmFileParamType.Transfer;
        load.RefID = fromVolume ? volume.ID : beamOut.Params[0].ID;
        return p;
    }

    [Fact]
    public void ProjectChangeSeesATransferRelinkedToAnotherSource()
    {
        string dir = Run.TempDir();
        nmProjInfoCls before = MakeLinkedProject(dir, false), after = MakeLinkedProject(dir, true);
        Assert.Equal(nmProjInfoCls.ProjectComparisonResult.Differences.None, MakeLinkedProject(dir, false).HasProjectChanged(before).Difference);

        nmProjInfoCls.ProjectComparisonResult res = after.HasProjectChanged(before);
        Assert.Equal(nmProjInfoCls.ProjectComparisonResult.Differences.Partial, res.Difference);
        uint loadID = after.Models[1].InFiles[0].Params[0].ID;
        Assert.Equal(new[] { loadID }, res.ModelParams.Changed.Keys);
        Assert.Equal(after.Models[0].OutFiles[0].Params[1].ID, res.ModelParams.Changed[loadID].New.RefID);
    }

    [Fact]
    public void DefaultsComeBackAfterSaveWithTheMailPasswordKeptOutOfTheIni()
    {
        string dir = Run.TempDir(), ini = Path.Combine(dir, "ioso.ini"), ini2 = Path.Combine(dir, "ioso2.ini");
        nmProjInfoCls.Default.Load(ini, ini2);
        nmProjInfoCls p = nmProjInfoCls.Default.Project;
        p.sSnapshotSendFromEmailPassword = "s3cret=pw";
        p.iGUIRecivePort = 12345;
        p.CrashInfoSettings.ShowType = nmCrashInfoShowType.HideAll;
        p.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly = !p.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly;
        bool filteredOnly = p.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly;
        nmProjInfoCls.Default.Save(ini, ini2);
        Assert.DoesNotContain("s3cret", File.ReadAllText(ini));
        nmProjInfoCls.Default.Load(ini, ini2);
        p = nmProjInfoCls.Default.Project;
        Assert.Equal("s3cret=pw", p.sSnapshotSendFromEmailPassword);
        Assert.Equal(12345, p.iGUIRecivePort);
        Assert.Equal(nmCrashInfoShowType.HideAll, p.CrashInfoSettings.ShowType);
        Assert.Equal(filteredOnly, p.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly);
        // An ini of an older version holds the password in plain text: it still reads.
        File.WriteAllText(ini, "[Snapshot]\r\nSendFromEmailPassword=abcd1234\r\n");
        nmProjInfoCls.Default.Load(ini, ini2);
        Assert.Equal("abcd1234", nmProjInfoCls.Default.Project.sSnapshotSendFromEmailPassword);
    }

    [Fact]
    public void AxisGridLineShowComesBackApartFromTheDivisionShow()
    {
        string dir = Run.TempDir(), ini = Path.Combine(dir, "ioso.ini"), ini2 = Path.Combine(dir, "ioso2.ini");
        nmProjInfoCls.Default.Load(ini, ini2);
        nmAxis axis = nmProjInfoCls.Default.Task.GraphSettings.Graps[0].Graph2.Axises.nmaBottom;
        axis.bRenderLineMajor = false;
        axis.DivisionMajor.bDivRender = true;
        nmProjInfoCls.Default.Save(ini, ini2);
        nmProjInfoCls.Default.Load(ini, ini2);
        axis = nmProjInfoCls.Default.Task.GraphSettings.Graps[0].Graph2.Axises.nmaBottom;
        Assert.Equal((false, true), (axis.bRenderLineMajor, axis.DivisionMajor.bDivRender));
    }

    [Fact]
    public void TasksComeBackFromTheProjectXml()
    {
        nmProjInfoCls p = MakeProject(Run.TempDir(), "beam.exe", "in.txt", "out.txt");
        nmProjInfoCls q = new nmProjInfoCls().FromXml(p.ToXml());
        Assert.Equal((1, p.Tasks[0].ID, "Lightest"), (q.Tasks.Count, q.Tasks[0].ID, q.Tasks[0].Name));
    }

    [Fact]
    public void SynchronizingRenamesTheSavedProfileColumnsAndTakesAnAddedParameter()
    {
        nmProjInfoCls p = MakeProject(Run.TempDir(), "beam.exe", "in.txt", "out.txt");
        nmDataFileInfo in2 = p.Models[0].InFiles.AddNew();
        in2.ID = p.IdNew(); in2.Name = "in2"; in2.LocalPath = "in2.txt"; in2.FileTempate = "L = 1";
        nmFileParamInfo l = in2.Params.AddNew();
        l.ID = p.IdNew(); l.Name = "L"; l.Type = nmFileParamType.In;
        p.SynchronizeModels();
        // A results profile saved with the history grid's columns: the call number, then W, H, L and Mass.
        ResultGUIProfile profile = new ResultGUIProfile { History = new nmShared.nmGridStoredSettings() };
        profile.History.ColumnArr = Array.ConvertAll(new[] { "N", "W", "H", "L", "Mass" }, n => new nmShared.nmGridColumnInfo { Name = n, Caption = n });
        p.Tasks[0]._arrResultGUIProfiles.Add(profile);

        // L is renamed to the name of the parameter before it (in another file), and a new parameter is added.
        l.Name = "H";
        nmFileParamInfo d = in2.Params.AddNew();
        d.ID = p.IdNew(); d.Name = "D"; d.Type = nmFileParamType.In;
        p.SynchronizeModels();
        Assert.Equal(new[] { "N", "W", "H", "H", "D" }, Array.ConvertAll(profile.History.ColumnArr, c => c.Caption));
    }

    [Fact]
    public void UnnamedProjectSavesAsOpmxContainerWithItsModelAndLoadsBack()
    {
        // A project made from a model (as the program and iosoProjStarter make it) has no name.
        string dir = Run.TempDir(), path = Path.Combine(dir, "beam.opmx"), exe = Path.Combine(dir, "beam.sh");
        File.WriteAllText(exe, "echo");
        nmProjInfoCls p = MakeProject(dir, exe, "in.txt", "out.txt");
        p.ProjFilePath = Path.Combine(dir, "beam.opm");
        Assert.Equal(path, p.SaveToOpmxFile(null, path, nmProjInfoCls.XmlStorageFlags.IncludeModelsSettings, new[] { p.Models[0] }, new[] { "*.*" }, null, (System.Windows.Documents.FlowDocument)null));

        nmProjInfoCls q = nmProjInfoCls.LoadFromOpmxFile(path, nmProjInfoCls.XmlStorageFlags.All, true);
        Assert.Equal("Mass", q.Models[0].OutFiles[0].Params[0].Name);
        Assert.True(File.Exists(Path.Combine(dir, "beam", "Models", "Beam", "beam.sh")));
    }
}
