using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmChart;
using nmProjInfo;
using Xunit;

public class nmChartTests
{
    static nmChartTests()
    {
        // The MUI library is found in bin/MUI/English, as the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
        {
            string path = Path.Combine(Tests.Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    static nmModelInfo Model(nmProjInfoCls proj, string name)
    {
        var m = new nmModelInfo { ID = proj.IdNew(), Name = name };
        var fin = new nmDataFileInfo { ID = proj.IdNew(), Name = name + "_in", LocalPath = name + ".in" };
        var fout = new nmDataFileInfo { ID = proj.IdNew(), Name = name + "_out", LocalPath = name + ".out" };
        fin.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = name + "_x", Type = nmFileParamType.In });
        fout.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = name + "_y", Type = nmFileParamType.Out });
        m.InFiles.Add(fin);
        m.OutFiles.Add(fout);
        return m;
    }

    [Fact]
    public void ChartOfTwoLinkedModelsIsDrawnAndExportedAsBmp()
    {
        // Two models; B's input parameter takes A's output parameter (a transfer link).
        var proj = new nmProjInfoCls();
        nmModelInfo a = Model(proj, "ModelA"), b = Model(proj, "ModelB");
        nmFileParamInfo link = b.InFiles[0].Params[0];
        link.Type = nmFileParamType.Transfer;
        link.RefID = a.OutFiles[0].Params[0].ID;
        proj.Models.Add(a);
        proj.Models.Add(b);
        nmProjInfoCls.ActiveProject = proj;

        string bmpPath = Path.Combine(Tests.Run.TempDir(), "chart.bmp");
        var form = new Form { Width = 900, Height = 500 };
        var chart = new nmChartCtl { Dock = DockStyle.Fill };
        form.Controls.Add(chart);
        string[] shown = null;
        form.Shown += (s, e) =>
        {
            try
            {
                chart.ProjInfoUpdate(proj);
                Application.DoEvents();
                shown = AllControls(chart).OfType<nmChartElemCtl>().Where(c => c.Visible).Select(c => c.Text).ToArray();
                chart.SaveChartToBitmap(true).Save(bmpPath, ImageFormat.Bmp);
            }
            finally { form.Close(); }
        };
        Application.Run(form);

        // Both models are on the chart, and the export is a picture of the chart with something drawn on it.
        Assert.Equal(2, shown.Count(t => t.StartsWith("Model")));
        using (var bmp = new Bitmap(bmpPath))
        {
            Assert.True(bmp.Width > 100 && bmp.Height > 50, bmp.Size.ToString());
            int dark = 0;
            for (int x = 0; x < bmp.Width; x += 2)
                for (int y = 0; y < bmp.Height; y += 2)
                    if (bmp.GetPixel(x, y).GetBrightness() < 0.5f) dark++;
            Assert.True(dark > 20, "dark pixels: " + dark);
        }
    }

    static System.Collections.Generic.IEnumerable<Control> AllControls(Control c)
    {
        foreach (Control child in c.Controls)
        {
            yield return child;
            foreach (Control inner in AllControls(child)) yield return inner;
        }
    }
}
