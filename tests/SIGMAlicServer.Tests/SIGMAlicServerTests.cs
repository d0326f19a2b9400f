using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SIGMAlicServer;
using Tests;
using Xunit;

public class SIGMAlicServerTests
{
    const BindingFlags Field = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
    static readonly string History = Path.Combine(Run.BinDir, "LicServerHistory.txt");

    static T Get<T>(object o, string name) { return (T)o.GetType().GetField(name, Field).GetValue(o); }

    static void PumpUntil(Func<bool> done)
    {
        var sw = Stopwatch.StartNew();
        while (!done() && sw.Elapsed.TotalSeconds < 30) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
    }

    /// <summary>The main window connected to a server run with /noservice; the history file is the given one meanwhile.</summary>
    static void WithWindow(string history, Action<Form> test)
    {
        string saved = File.Exists(History) ? File.ReadAllText(History) : null;
        File.WriteAllText(History, history);
        try
        {
            using (new LicServerProcess())
            using (var form = new Sigma.GUI.frmMain())
            {
                form.Show();
                PumpUntil(() => Get<Label>(form, "lblServer").Text.StartsWith("License Server: started"));
                test(form);
                form.Close();
            }
        }
        finally
        {
            if (saved == null) File.Delete(History); else File.WriteAllText(History, saved);
        }
    }

    [Fact]
    public void ShowsTheServerStateAndItsEmptyLicenceList()
    {
        WithWindow("", form =>
        {
            Assert.Equal("Connection: connected", Get<Label>(form, "lblConnection").Text);
            Assert.StartsWith("Activation: not activated", Get<Label>(form, "lblActivation").Text);
            Assert.Equal("License Server: started, port " + LicServerProcess.LicPort, Get<Label>(form, "lblServer").Text);
            Assert.Empty(Get<ListView>(form, "lvLicenses").Items);
        });
    }

    // The engine's stand-in refuses the licence file: the server says so and writes it in the history.
    [Fact]
    public void AnAddedLicenceIsRefusedWithTheEngineAnswer()
    {
        WithWindow("", form =>
        {
            string lic = Path.Combine(Run.TempDir(), "client.lic");
            File.WriteAllText(lic, "licence");
            var client = Get<LicServerClient>(form, "_client");
            string message = null;
            client.ShowMessage += (s, m, c, b, i) => message = m;
            var closer = new Timer() { Interval = 200 };   // the window shows the message in a message box
            closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms) if (f != form) { f.Close(); break; } };
            closer.Start();

            client.SendAddLicense(lic);
            PumpUntil(() => message != null);

            Assert.Equal("The license " + lic + " is not added: (license engine error 0x80040112)", message);
            Assert.Contains("|add|(license engine error 0x80040112)|", client.RequestStatictics());
            Assert.Empty(Get<ListView>(form, "lvLicenses").Items);
            closer.Stop();
        });
    }

    // Rows of the server's history: the table shows them all ("All used licenses"), the chart the usage.
    [Fact]
    public void StatisticsRowsShowInTheTableAndTheChart()
    {
        string history = "2026-03-02 09:00:00.000|1|add||srv|admin|A-1|A-1[31.12.2027] [10/5/2/4]\r\n"
                       + "2026-03-03 10:00:00.000|1|used||pc1|alice|A-1|\r\n"
                       + "2026-03-20 12:00:00.000|1|free||pc1|alice|A-1|\r\n";
        WithWindow(history, form =>
        {
            int rows = -1, points = -1;
            var timer = new Timer() { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is dlgStatistics)
                    {
                        timer.Stop();
                        Get<ComboBox>(f, "cmbLicenseFilter").SelectedIndex = 0;
                        rows = Get<DataGridView>(f, "dgStat").Rows.Count;
                        object chart = Get<object>(Get<LicStatGraphCtl>(f, "graph"), "chart");
                        IList series = (IList)chart.GetType().GetProperty("Series").GetValue(chart);
                        IList pts = (IList)series[0].GetType().GetProperty("Points").GetValue(series[0]);
                        points = pts.Count;
                        f.Close();
                    }
            };
            timer.Start();
            Get<Button>(form, "btnStatistics").PerformClick();

            Assert.Equal(3, rows);
            Assert.True(points > 0);
        });
    }
}
