using System.Drawing;
using System.IO;
using System.Reflection;
using nmGraphs;
using nmProjInfo;
using Xunit;

namespace Tests
{
    public class nmGraphsTests
    {
        static int CountPixels(Bitmap bmp, Color c)
        {
            int n = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb())
                        n++;
            return n;
        }

        // An XY plot and a histogram of a few points, drawn to bitmaps: the points of the XY plot
        // in the colour of their marker (the selected one in its own), the columns of the
        // histogram in the colour of the columns that pass the filter.
        [Fact]
        public void XYPlotAndHistogramDrawPoints()
        {
            Ui.Init();
            var xy = new XYPlot();
            xy.m_XYPlotSettings.ptMarkerValid.Color = Color.FromArgb(0, 0, 255);
            xy.m_XYPlotSettings.ptMarkerSelected.Color = Color.FromArgb(0, 255, 0);
            xy.SetXYPlotParamDraw("X", "Y", new[] { 0, 1, 2, 3 }, new[] { 1.0, 2, 3, 4 }, new[] { 10.0, 5, 20, 15 },
                null, null, null, 2, null, null, "", "");
            var hist = new HistPlot();
            hist.m_HistPlotSettings.ColumnValid.ColumnColor = Color.FromArgb(255, 0, 0);
            hist.SetHistPlotParamDraw("X", "", new[] { 0, 1, 2, 3, 4 }, new[] { 1.0, 1.5, 2, 4, 4.2 }, null, null, -1, "");

            using (var bXY = new Bitmap(400, 300))
            using (var bHist = new Bitmap(400, 300))
            {
                var r = new Rectangle(0, 0, 400, 300);
                using (Graphics g = Graphics.FromImage(bXY))
                    xy.DoPaintXYPlot(g, r, r);
                using (Graphics g = Graphics.FromImage(bHist))
                    hist.DoPaintHistPlot(g, r, r);

                Assert.True(CountPixels(bXY, Color.FromArgb(0, 0, 255)) > 20);
                Assert.True(CountPixels(bXY, Color.FromArgb(0, 255, 0)) > 5);
                Assert.True(CountPixels(bHist, Color.FromArgb(255, 0, 0)) > 500);
            }
        }

        // A graph template of the XY plot saved from the property dialog and loaded back into
        // another one brings back its background and marker colours.
        [Fact]
        public void XYPlotTemplateSavedAndLoadedBack()
        {
            Ui.Init();
            string path = Path.Combine(Run.TempDir(), "graphSettings.gxy");
            var settings = new nmGraph1();
            settings.BackColor = Color.FromArgb(255, 255, 0);
            settings.ptMarkerValid.Color = Color.FromArgb(255, 0, 0);
            MethodInfo save = typeof(frmBaseGrphPropDlg).GetMethod("SaveToProfile", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo load = typeof(frmBaseGrphPropDlg).GetMethod("LoadFromProfile", BindingFlags.Instance | BindingFlags.NonPublic);

            using (var dlg = new frmBaseGrphPropDlg())
            {
                dlg.SetGraphData(settings, GraphType.nmgt_XYPlot, 0, true);
                save.Invoke(dlg, new object[] { path });
            }
            Assert.Contains("[Graph_Task_Plot]", File.ReadAllText(path));

            using (var dlg = new frmBaseGrphPropDlg())
            {
                dlg.SetGraphData(new nmGraph1(), GraphType.nmgt_XYPlot, 0, true);
                load.Invoke(dlg, new object[] { path });
                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), dlg.m_gbXYData.BackColor.ToArgb());
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), dlg.m_gbXYData.ptMarkerValid.Color.ToArgb());
            }
        }

        // In the axis digits dialog the user presses the defaults button: the dialog then holds
        // the defaults, and the axis's own settings stay as they were until OK takes them.
        [Fact]
        public void DigitDefaultsLeaveTheAxisSettingsUntilOk()
        {
            Ui.Init();
            var digital = new nmAxisDivisionDigital { Frequance = 5, sFormat = "F1", bUseProjectFormat = false };
            using (var dlg = new frmDigitProp())
            {
                dlg.SetDlgData(digital);
                typeof(frmDigitProp).GetMethod("pbDigitSetDefault_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(dlg, new object[] { null, System.EventArgs.Empty });
                Assert.Equal(1, dlg.m_AxisDivisionDigital.Frequance);
                Assert.True(dlg.m_AxisDivisionDigital.bUseProjectFormat);
            }
            Assert.Equal(5, digital.Frequance);
            Assert.Equal("F1", digital.sFormat);
            Assert.False(digital.bUseProjectFormat);
        }
    }
}
