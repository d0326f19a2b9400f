using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Collections.Generic;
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

    static IEnumerable<Control> All(Control c)
    {
        foreach (Control child in c.Controls)
        {
            yield return child;
            foreach (Control inner in All(child)) yield return inner;
        }
    }

    [Fact]
    public void ChartOfTwoLinkedModelsShowsTheTransferAndIsExportedAsBmp()
    {
        // Two models; A's output file is transferred to B as its input file.
        var proj = new nmProjInfoCls();
        nmModelInfo a = Model(proj, "ModelA"), b = Model(proj, "ModelB");
        b.InFiles[0].nmdfiTransferFile = a.OutFiles[0];
        proj.Models.Add(a);
        proj.Models.Add(b);
        nmProjInfoCls.ActiveProject = proj;

        string bmpPath = Path.Combine(Tests.Run.TempDir(), "chart.bmp");
        var form = new Form { Width = 900, Height = 500 };
        var chart = new nmChartCtl { Dock = DockStyle.Fill };
        form.Controls.Add(chart);
        form.Shown += (s, e) =>
        {
            try
            {
                chart.ProjInfoUpdate(proj);
                // The user presses the tool bar's transfer button (the third one).
                ToolBar toolBar = (ToolBar)chart.Controls.Find("tbrToolBar", true)[0];
                MethodInfo click = typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance);
                toolBar.Buttons[2].Pushed = true;
                click.Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons[2]) });
                Application.DoEvents();
                // Then the export button (the fifth one); the save dialog gets the file name.
                var t = new Timer { Interval = 200 };
                t.Tick += (s2, e2) =>
                {
                    Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                    if (dlg == null) return;
                    t.Stop();
                    All(dlg).OfType<ComboBox>().First(c => c.Text == "").Text = bmpPath;
                    All(dlg).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
                };
                t.Start();
                click.Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons[4]) });
                t.Stop();
            }
            finally { form.Close(); }
        };
        Application.Run(form);

        // The export shows the six boxes (two models, their files) and the red transfer line between them.
        using (var bmp = new Bitmap(bmpPath))
        {
            int dark = 0, red = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (c.GetBrightness() < 0.3f) dark++;
                    if (c.R > 200 && c.G < 60 && c.B < 60) red++;
                }
            Assert.True(bmp.Width > 6 * 160, bmp.Size.ToString());
            Assert.True(dark > 6 * 400, "dark pixels: " + dark);
            Assert.True(red > 50, "red pixels: " + red);
        }
    }

    // A line drawn and then erased on control move (each on its own Graphics) leaves nothing, not even its arrowhead.
    [Fact]
    public void ErasedLineLeavesNoArrowhead()
    {
        Type type = typeof(nmChartCtl).Assembly.GetType("nmChart.PolyLine");
        object line = Activator.CreateInstance(type, true);
        type.GetMethod("AddPoint").Invoke(line, new object[] { new Point(10, 50) });
        type.GetMethod("AddPoint").Invoke(line, new object[] { new Point(100, 50) });
        using (var bmp = new Bitmap(150, 100))
        {
            using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.White);
            using (Graphics g = Graphics.FromImage(bmp)) type.GetMethod("Draw", new[] { typeof(Graphics), typeof(Point) }).Invoke(line, new object[] { g, Point.Empty });
            using (Graphics g = Graphics.FromImage(bmp)) type.GetMethod("Erase", new[] { typeof(Graphics) }).Invoke(line, new object[] { g });
            int left = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb()) left++;
            Assert.Equal(0, left);
        }
    }

    [Fact]
    public void CallAfterACallOfUnder20MsStarts()
    {
        var chart = new nmChartCtl();
        // The first call completes at once, so the average call time is under 20 ms.
        chart.OnStartCall();
        chart.OnCompleteCall();
        chart.OnStartCall();
        chart.OnCompleteCall();
    }
}
