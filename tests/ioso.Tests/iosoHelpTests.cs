using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using nmMain;
using nmMUI;
using nmProjInfo;
using nmSharedConst;
using Tests;
using Xunit;

// Registration and help, approximation and print of the main program, on the project that iosoRunTests makes and
// opens in the main control; each job through the verb that its menu item (or navigation item) runs.
public class iosoHelpTests
{
    static iosoHelpTests() { Ui.Init(); }

    /// <summary>Polls for a visible form, not open now, that passes match; hands it to act (once).</summary>
    static Timer OnNextForm(Func<Form, bool> match, Action<Form> act)
    {
        Form[] open = Application.OpenForms.Cast<Form>().ToArray();
        var t = new Timer { Interval = 200 };
        t.Tick += (s, e) =>
        {
            Form f = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(x => !open.Contains(x) && x.Visible && match(x));
            if (f == null) return;
            t.Stop();
            act(f);
        };
        t.Start();
        return t;
    }

    static int Lines(string file, string text)
    {
        return File.Exists(file) ? File.ReadAllLines(file).Count(l => l.Contains(text)) : 0;
    }

    // Help > Network license manager (its item stays hidden in the window) asks the licence engine, which refuses:
    // the registration log records the refusal, and the program goes on.
    [Fact]
    public void NetworkLicenceManagerIsRefused()
    {
        string log = Path.Combine(Run.BinDir, nmLogFileName.RegInfo);
        int before = Lines(log, "ManageNetLicense ERROR");
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.CorporativeLicenseManager), string.Join(" | ", boxes));
            ctl.DoMainVerb(nmMainVerbs.CorporativeLicenseManager);
        });
        Assert.Equal(before + 1, Lines(log, "ManageNetLicense ERROR"));
    }

    // Calculation > Error diagnosis: the crash report dialog opens on the project and the choice made is kept.
    [Fact]
    public void CrashReportKeepsTheChoice()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            using (OnNextForm(f => f is dlgCrashInform, f =>
            {
                Ui.Find<RadioButton>(f, r => r.Name == "rbHideAll").Checked = true;
                Ui.Find<Button>(f, b => b.Name == "pbOk").PerformClick();
            }))
                Assert.True(ctl.DoMainVerb(nmMainVerbs.CrashInform), string.Join(" | ", boxes));
            Assert.Equal(nmCrashInfoShowType.HideAll, ctl.ProjInfo.CrashInfoSettings.ShowType);
        });
    }

    // File > Parameters: the error diagnosis chosen and saved with OK is the one ticked when the dialog opens again.
    [Fact]
    public void DefaultSettingsShowTheSavedDiagnosis()
    {
        bool shown = false;
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            using (OnNextForm(f => f is dlgConfigDefaultSettings, f =>
            {
                Ui.Find<RadioButton>(f, r => r.Name == "rbErrors_ShowList").Checked = true;
                Ui.Find<Button>(f, b => b.Name == "pbOk").PerformClick();
            }))
                ctl.DoMainVerb(nmMainVerbs.ConfigDefaultSettings);
            using (OnNextForm(f => f is dlgConfigDefaultSettings, f => { shown = Ui.Find<RadioButton>(f, r => r.Name == "rbErrors_ShowList").Checked; f.Close(); }))
                ctl.DoMainVerb(nmMainVerbs.ConfigDefaultSettings);
        });
        Assert.True(shown);
    }

    // Help > Check for updates (its item stays hidden in the window) sends its request; no update server answers
    // here, and the program says so.
    [Fact]
    public void UpdateCheckReportsThatNoServerAnswers()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            Assert.False(ctl.DoMainVerb(nmMainVerbs.HelpCheckUpdate));
            Assert.Contains(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateDataError, boxes);
        });
    }

    // Project > Approximate starts the approximation program (044) on the project file.
    [Fact]
    public void ApproximationStartsSelteRexOnTheProject()
    {
        string opm = null;
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            opm = ctl.ProjInfo.ProjFilePath;
            // Asked whether to save the changed project first: launch without saving.
            using (OnNextForm(f => f is nmWinControls.dlgQuestion, f =>
            {
                Ui.Find<RadioButton>(f, r => r.Name == "rbNo").Checked = true;
                Ui.Find<Button>(f, b => b.Name == "pbOk").PerformClick();
            }))
                ctl.RunApproximizer();
            Assert.Empty(boxes);
        });
        Process selterex = null;
        for (int i = 0; i < 50 && selterex == null; i++, System.Threading.Thread.Sleep(200))
            selterex = Process.GetProcesses().FirstOrDefault(p =>
            {
                try
                {
                    string cmd = File.ReadAllText("/proc/" + p.Id + "/cmdline").Replace('\0', ' ');
                    return cmd.Contains(Path.Combine(Run.BinDir, "SelteRex.exe ")) && cmd.EndsWith(" " + opm + " ");
                }
                catch (IOException) { return false; }
            });
        Assert.NotNull(selterex);
        selterex.Kill();
    }

    // File > Print opens the print dialog with the project's pages: its settings and its task's settings (printing
    // itself needs a printer, which Mono does not have here).
    [Fact]
    public void PrintDialogListsTheProjectPages()
    {
        string[] pages = null;
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            using (OnNextForm(f => f is nmPrintDlg, f =>
            {
                pages = Ui.Find<ListBox>(f, l => true).Items.Cast<object>().Select(o => o.ToString()).ToArray();
                f.Close();
            }))
                ctl.DoMainVerb(nmMainVerbs.ProjPrint);
        });
        Assert.Equal(new[] { nmMUISupport.nmPrintDlgDocTypeProjectSetting, nmMUISupport.nmPrintDlgDocTypeTaskSetting }, pages);
    }

    // Help > About shows this copy's registration as the licence engine leaves it: the demo limits.
    [Fact]
    public void AboutShowsTheDemoLimits()
    {
        string text = null;
        var frm = new Form();
        Ui.Show(frm, () =>
        {
            using (var dlg = new soldelin.frmAboutInProgDlg(new norteNo.nmRegInfo(frm, false, true), nmProjectMode.Nm))
            using (OnNextForm(f => f == dlg, f => { text = Ui.Find<TextBox>(f, t => true).Text; f.Close(); }))
                dlg.ShowDialog(frm);
        });
        Assert.Contains(string.Format(nmMUISupport.lornetroRegInfoNumberLimit, 5, 5, 2), text);
    }
}
