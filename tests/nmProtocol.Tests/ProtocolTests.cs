using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmGrid;
using nmProjInfo;
using nmProtocol;
using Tests;
using Xunit;

public class ProtocolTests
{
    static ProtocolTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    /// <summary>A project with one model (input W, output Mass) and five calculated points, iterations 1 to 5.</summary>
    static nmProjInfoCls MakeProject(string dir)
    {
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        nmProjInfoCls p = new nmProjInfoCls();
        nmProjInfoCls.ActiveProject = p;
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        nmDataFileInfo fin = m.InFiles.AddNew();
        fin.ID = p.IdNew(); fin.Name = "in"; fin.LocalPath = "in.txt"; fin.FileTempate = "W = 1";
        nmFileParamInfo w = fin.Params.AddNew();
        w.ID = p.IdNew(); w.Name = "W"; w.Type = nmFileParamType.In;
        nmDataFileInfo fout = m.OutFiles.AddNew();
        fout.ID = p.IdNew(); fout.Name = "out"; fout.LocalPath = "out.txt"; fout.FileTempate = "Mass = 0";
        nmFileParamInfo mass = fout.Params.AddNew();
        mass.ID = p.IdNew(); mass.Name = "Mass"; mass.Type = nmFileParamType.Out;
        for (int i = 1; i <= 5; i++)
        {
            nmCalcProtocolPoint cp = new nmCalcProtocolPoint { IterationIndex = i, CallIndex = i };
            cp.Protocol.InParams = new object[] { (double)i };
            cp.Protocol.OutParams = new object[] { 10.0 * i };
            p.CalcProtocol.Add(cp);
        }
        return p;
    }

    [Fact]
    public void ProtocolPointsShowAndTheFilterKeepsThoseInItsBounds()
    {
        nmProjInfoCls p = MakeProject(Run.TempDir());
        Form form = new Form { Width = 900, Height = 500 };
        nmProtocolCtl ctl = new nmProtocolCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        object[,] all = null, filtered = null;
        form.Shown += (s, e) =>
        {
            try
            {
                nmGridCtl grd = (nmGridCtl)ctl.Controls.Find("grdMain", true).First();
                ctl.ProjInfoUpdate(ref p);
                all = (object[,])grd.ValueArr;
                // Iterations from 3 on, as the filter dialog sets them.
                p.CalcProtocolFilter.InitToNoneByModelInfo(p);
                p.CalcProtocolFilter.m_FilterSettings.arrAddParam[2].bLimitLower = true;
                p.CalcProtocolFilter.m_FilterSettings.arrAddParam[2].dLimitLower = 3;
                p.bIsProtocolFullUpdateIsRequired = true;
                ctl.ProjInfoUpdate(ref p);
                filtered = (object[,])grd.ValueArr;
            }
            finally { form.Close(); }
        };
        Application.Run(form);

        // Row 0 holds the headers; columns: number, task, time, iteration, call, W, Mass.
        Assert.Equal(6, all.GetLength(0));
        Assert.Equal(4.0, Convert.ToDouble(all[4, 5]));
        Assert.Equal(40.0, Convert.ToDouble(all[4, 6]));
        Assert.Equal(4, filtered.GetLength(0));
        Assert.Equal(new[] { 3, 4, 5 }, Enumerable.Range(1, 3).Select(r => Convert.ToInt32(filtered[r, 3])));
    }
}
