using System;
using System.IO;
using System.Reflection;
using nmProjInfo;
using Tests;
using Xunit;

public class ProjInfoDirConverterTests
{
    static ProjInfoDirConverterTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    [Fact]
    public void RelocatesSamplePathsOfSavedProject()
    {
        string dir = Run.TempDir(), work = Path.Combine(dir, "work"), path = Path.Combine(dir, "sample.opm");
        Directory.CreateDirectory(work);
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        nmProjInfoCls p = new nmProjInfoCls();
        nmProjInfoCls.ActiveProject = p;
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = @"c:\LORNETRO_Additional\Samples\Data\beam.exe";
        nmDataFileInfo f = m.InFiles.AddNew();
        f.ID = p.IdNew(); f.Name = "in"; f.LocalPath = @"C:\LORNETRO_Samples\beam\in.txt"; f.FileTempate = "W = 1";
        // A loop model keeps the file its iterations are stored in, moved to the work folder.
        nmModelInfo loop = p.Models.AddNew();
        loop.ID = p.IdNew(); loop.Name = "Loop"; loop.ModelTypeGuid = nmModelTypeGuides.Loop; loop.LocalPath = @"c:\LORNETRO_Additional\Samples\Data\loop";
        loop.LoopStorageFile = @"c:\LORNETRO_Additional\Samples\loop\results.tab";
        p.SaveToBinaryFile(path, false);

        var r = Run.Exe("ProjInfoDirConverter.exe", $"\"{work}\" \"{path}\"");
        Assert.Equal(0, r.Code);

        nmProjInfoCls q = nmProjInfoCls.LoadFromBinaryFile(path);
        Assert.Equal(work + @"\beam.exe", q.Models[0].LocalPath);
        Assert.Equal(work + @"\beam\in.txt", q.Models[0].InFiles[0].LocalPath);
        Assert.Equal(work + @"\loop\results.tab", q.Models[1].LoopStorageFile);

        // A settings file (.ini) only has the old sample folder replaced.
        string ini = Path.Combine(dir, "lornetro.ini");
        File.WriteAllText(ini, @"Path=c:\LORNETRO_Additional\Samples\x.opm");
        Assert.Equal(0, Run.Exe("ProjInfoDirConverter.exe", $"\"{work}\" \"{ini}\"").Code);
        Assert.Equal("Path=" + work + @"\Samples\x.opm", File.ReadAllText(ini));
    }
}
